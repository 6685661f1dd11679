using System;
using Quest.Toad.Gui.StickerWindow;
using Quest.Toad.Processing.ExceptionProviders;
using System.Diagnostics;

namespace Quest.Toad.Processing {
	/// <summary>
	/// ProcessControlConfig.
	/// </summary>
	public sealed class ProcessControlConfig {
		/// <summary>
		/// Defult cofinguration for <see cref="ProcessControl"/>. Some properties may have value
		/// <see langword="null"/>.
		/// You can change properties of ProcessControlConfig but you cannot set new instance of ProcessControlConfig.
		/// This peoperty can't be <see langword="null"/>.
		/// </summary>
		public static ProcessControlConfig Default {
			// Returns a copy, so changing the result never alters the shared default; callers must
			// assign it back to change the default.
			[DebuggerStepThrough]
			get { return ms_default.Clone(); }
			// The assigned config is copied and its unset values are filled from the current
			// default, so the stored default always has every value set.
			set {
				if (ReferenceEquals(value, null)) {
					throw new ArgumentNullException("value");
				}
				// Copying first keeps the caller's instance from becoming the shared default and
				// from being changed by Resolve.
				value = value.Clone();
				value.Resolve(ms_default);
				ms_default = value;
			}
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DefaultBoolean m_waitCancelationPending, m_showMessageDots, m_showResultAfterRun,
		                       m_canCancel, m_showCaption;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_startMessage, m_startCaption;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ExceptionFormatProvider m_exceptionProvider;
		private byte? m_countMessageDots;
		private int? m_dotTimerInterval;

		/// <summary>
		/// Every value is set here, so the Real properties can always fall back to a concrete value
		/// and .Value on the byte and int never throws.
		/// </summary>
		private static ProcessControlConfig ms_default = new ProcessControlConfig {
			WaitCancelationPending = DefaultBoolean.False,
			CanCancel = DefaultBoolean.True,
			ShowCaption = DefaultBoolean.False,
			ShowMessageDots = DefaultBoolean.True,
			ShowResultAfterRun = DefaultBoolean.False,
			StartMessage = String.Empty,
			StartCaption = String.Empty,
			ExceptionProvider = new ExceptionFormatProvider(),
			MessageDotsCount = 5,
			MessageDotsTimeInterval = 200
		};

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ProcessControlConfig() { }

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="original">Orginal config.</param>
		public ProcessControlConfig(ProcessControlConfig original) {
			// The copy is shallow: ExceptionProvider is the same instance as in the original.
			WaitCancelationPending = original.WaitCancelationPending;
			ShowMessageDots = original.ShowMessageDots;
			ShowResultAfterRun = original.ShowResultAfterRun;
			CanCancel = original.CanCancel;
			ShowCaption = original.ShowCaption;
			ExceptionProvider = original.ExceptionProvider;
			StartMessage = original.StartMessage;
			StartCaption = original.StartCaption;
			MessageDotsCount = original.MessageDotsCount;
			MessageDotsTimeInterval = original.MessageDotsTimeInterval;
		}

		/// <summary>
		/// Set if operation should wait to cancelation is complited.
		/// </summary>
		/// <remarks>Default value <see langword="false"/>.</remarks>
		public DefaultBoolean WaitCancelationPending {
			[DebuggerStepThrough]
			get { return m_waitCancelationPending; }
			[DebuggerStepThrough]
			set { m_waitCancelationPending = value; }
		}

		/// <summary>
		/// Set if dynamic (growing) dots at end of message should be shown.
		/// </summary>
		/// <remarks>Default value <see langword="true"/>.</remarks>
		public DefaultBoolean ShowMessageDots {
			[DebuggerStepThrough]
			get { return m_showMessageDots; }
			[DebuggerStepThrough]
			set { m_showMessageDots = value; }
		}

		/// <summary>
		/// Set if result dialog will be shown after the runner has finished an operation. If there is an exception
		/// result message will be shown regardless of this setting.
		/// </summary>
		/// <remarks>Default value <see langword="false"/>.</remarks>
		public DefaultBoolean ShowResultAfterRun {
			[DebuggerStepThrough]
			get { return m_showResultAfterRun; }
			[DebuggerStepThrough]
			set { m_showResultAfterRun = value; }
		}

		/// <summary>
		/// Set if cancel button will be shown on InProgress message.
		/// </summary>
		/// <remarks>Default value <see langword="true"/>.</remarks>
		public DefaultBoolean CanCancel {
			[DebuggerStepThrough]
			get { return m_canCancel; }
			[DebuggerStepThrough]
			set { m_canCancel = value; }
		}

		/// <summary>
		/// Set if caption will be shown on InProgress message.
		/// </summary>
		/// <remarks>Default value <see langword="False"/>.</remarks>
		public DefaultBoolean ShowCaption {
			[DebuggerStepThrough]
			get { return m_showCaption; }
			[DebuggerStepThrough]
			set { m_showCaption = value; }
		}

		/// <summary>
		/// Set message shown on InProgress message. If message ends with doubel dots, one message dot will be removed and
		/// used as message dot in InProgress message.
		/// </summary>
		/// <remarks>Default value is empty <see cref="String"/>. May be set to <see langword="null"/> even by Default.</remarks>
		public string StartMessage {
			[DebuggerStepThrough]
			get { return m_startMessage; }
			[DebuggerStepThrough]
			set { m_startMessage = value; }
		}

		/// <summary>
		/// Set caption shown on InProgress message.
		/// </summary>
		/// <remarks>Default value is empty <see cref="String"/>. May be set to <see langword="null"/> even by Default.</remarks>
		public string StartCaption {
			[DebuggerStepThrough]
			get { return m_startCaption; }
			[DebuggerStepThrough]
			set { m_startCaption = value; }
		}


		/// <summary>
		/// Get or set exception provider implementation.
		/// </summary>
		/// <remarks>Default <see cref="ExceptionFormatProvider"/>. May be set to <see langword="null"/> even by Default.</remarks>
		public ExceptionFormatProvider ExceptionProvider {
			[DebuggerStepThrough]
			get { return m_exceptionProvider; }
			[DebuggerStepThrough]
			set { m_exceptionProvider = value; }
		}

		/// <summary>
		/// Count of dots at the end of InProgress message.
		/// </summary>
		/// <remarks>Default 5.</remarks>
		public byte? MessageDotsCount {
			[DebuggerStepThrough]
			get { return m_countMessageDots; }
			[DebuggerStepThrough]
			set { m_countMessageDots = value; }
		}

		/// <summary>
		/// Time in milisecond between last message dots repaint.
		/// </summary>
		/// <remarks>Default 200 ms.</remarks>
		public int? MessageDotsTimeInterval {
			[DebuggerStepThrough]
			get { return m_dotTimerInterval; }
			[DebuggerStepThrough]
			set { m_dotTimerInterval = value; }
		}

		#region Value of property succeed of null default value, which is taken from static Default config.
		/// <summary>
		/// Properties left at DefaultBoolean.Default or null take their value from the static
		/// Default, which is read again on each call, so later changes to Default show through.
		/// </summary>
		public bool RealWaitCancelationPending {
			[DebuggerStepThrough]
			get { return (WaitCancelationPending == DefaultBoolean.Default
			              	? Default.WaitCancelationPending
			              	: WaitCancelationPending) == DefaultBoolean.True; }
		}

		public bool RealShowMessageDots {
			[DebuggerStepThrough]
			get { return (ShowMessageDots == DefaultBoolean.Default
			              	? Default.ShowMessageDots
			              	: ShowMessageDots) == DefaultBoolean.True; }
		}

		public bool RealShowResultAfterRun {
			[DebuggerStepThrough]
			get { return (ShowResultAfterRun == DefaultBoolean.Default
			              	? Default.ShowResultAfterRun
			              	: ShowResultAfterRun) == DefaultBoolean.True; }
		}

		public bool RealCanCancel {
			[DebuggerStepThrough]
			get { return (CanCancel == DefaultBoolean.Default ? Default.CanCancel : CanCancel) == DefaultBoolean.True; }
		}

		public bool RealShowCaption {
			[DebuggerStepThrough]
			get { return (ShowCaption == DefaultBoolean.Default ? Default.ShowCaption : ShowCaption) == DefaultBoolean.True; }
		}

		public ExceptionFormatProvider RealExceptionProvider {
			[DebuggerStepThrough]
			get { return ExceptionProvider ?? Default.ExceptionProvider; }
		}

		public string RealStartMessage {
			[DebuggerStepThrough]
			get { return StartMessage ?? Default.StartMessage; }
		}

		public string RealStartCaption {
			[DebuggerStepThrough]
			get { return StartCaption ?? Default.StartCaption; }
		}

		/// <summary>
		/// Safe to call .Value because the stored Default always has a dots count, as the Default
		/// setter resolves every value.
		/// </summary>
		public byte RealMessageDotsCount {
			[DebuggerStepThrough]
			get { return (MessageDotsCount ?? Default.MessageDotsCount).Value; }
		}

		public int RealMessageDotsTimeInterval {
			[DebuggerStepThrough]
			get { return (MessageDotsTimeInterval ?? Default.MessageDotsTimeInterval).Value; }
		}

		#endregion

		/// <summary>
		/// Fills only unset values from defaultConfig; values already set are kept. The dot count
		/// and interval come from the static Default rather than from defaultConfig.
		/// </summary>
		public void Resolve(ProcessControlConfig defaultConfig) {
			WaitCancelationPending = WaitCancelationPending == DefaultBoolean.Default
			                         	? defaultConfig.WaitCancelationPending
			                         	: WaitCancelationPending;
			ShowMessageDots = ShowMessageDots == DefaultBoolean.Default
			                  	? defaultConfig.ShowMessageDots
			                  	: ShowMessageDots;
			ShowResultAfterRun = ShowResultAfterRun == DefaultBoolean.Default
			                     	? defaultConfig.ShowResultAfterRun
			                     	: ShowResultAfterRun;
			CanCancel = CanCancel == DefaultBoolean.Default ? defaultConfig.CanCancel : CanCancel;
			ShowCaption = ShowCaption == DefaultBoolean.Default ? defaultConfig.ShowCaption : ShowCaption;
			StartCaption = StartCaption ?? defaultConfig.StartCaption;
			StartMessage = StartMessage ?? defaultConfig.StartMessage;
			ExceptionProvider = ExceptionProvider ?? defaultConfig.ExceptionProvider;
			// Reads Default, which clones ms_default; when called from the Default setter this is
			// the old default, the same object as defaultConfig.
			MessageDotsCount = MessageDotsCount.HasValue ? MessageDotsCount : Default.MessageDotsCount;
			MessageDotsTimeInterval = MessageDotsTimeInterval.HasValue
			                          	? MessageDotsTimeInterval
			                          	: Default.MessageDotsTimeInterval;
		}

		/// <summary>
		/// Create shallow copy.
		/// </summary>
		public ProcessControlConfig Clone() {
			return new ProcessControlConfig(this);
		}

	}
}
