/*
 * Reports progress through PercentChange and TextChange events and holds a cancel flag or an
 * optional cancel delegate. Suspend blocks the worker thread: raising an event or reading
 * Cancelled first waits on a ManualResetEvent until Resume sets it. While suspended, a timer polls
 * for cancellation and resumes the worker once it is requested, so a cancelled worker is not left
 * blocked.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Quest.Toad.Processing.Callbacks {
    public class CallBack : ICallBack{
        public event EventHandler<CallBackEventArgs> PercentChange;
        public event EventHandler<TextCallBackEventArgs> TextChange;

        private readonly static object ms_syncObj = new object();

        public const int DefaultRightBorder = 100;
        public const int DefaultRightBorderIncrementStep = 10;
        
        
        /// <summary>
        /// A null callback is replaced through the ref parameter; BeginProcess then resets the
        /// percent to 0 and raises PercentChange.
        /// </summary>
        public static void InitCallBack(ref ICallBack callback) {
            if (ReferenceEquals(callback, null)) {
                callback = new CallBack();
            }
            callback.BeginProcess();
        }
        
        public static void InitCallBack(ref ICallBack callback, bool beginProcess) {
            if (ReferenceEquals(callback, null)) {
                callback = new CallBack();
            }
            if (beginProcess) {
                callback.BeginProcess();
            }
        }


        #region Events Calling

        private void OnPercentChange() {
            CheckSuspend();
            if (!ReferenceEquals(PercentChange, null)) {
                PercentChange(this, new CallBackEventArgs(CurrentPercent));
            }
        }

        private void OnTextCallBack(string text) {
            CheckSuspend();
            if (!ReferenceEquals(TextChange, null)) {
                TextChange(this, new TextCallBackEventArgs(text));
            }
        }
        
        #endregion

        /// <summary>
        /// Created signalled, so CheckSuspend returns at once until Suspend resets it.
        /// </summary>
        private readonly ManualResetEvent m_suspendEvent;
        private Timer m_suspendTimer;

		/// <summary>
		/// Default constructor
		/// </summary>
		public CallBack() {
            m_suspendEvent = new ManualResetEvent(true);
		}

        #region Public Properties

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_allowDecreasePercent = false;
		public bool AllowDecreasePercent {
			[DebuggerStepThrough]
			set { m_allowDecreasePercent = value; }
			[DebuggerStepThrough]
			get { return m_allowDecreasePercent; }
		}


		private int m_currentPercent = 0;
		public int CurrentPercent {
			[DebuggerStepThrough]
			get { return m_currentPercent; }
		}

        public bool Cancelled {
            get {
                CheckSuspend();
                return GetIsAborted();
            }
        }

		private ProcessCancelDelegate m_cancelMethod = null;
		public ProcessCancelDelegate CancelMethod {
			[DebuggerStepThrough]
			get { return m_cancelMethod; }
			[DebuggerStepThrough]
			set { m_cancelMethod = value; }
		}

        #endregion

        #region Callback control

		/// <summary>
		/// Resets the state without raising any event, unlike BeginProcess.
		/// </summary>
		public void Initialize() {
			m_currentPercent = 0;
			m_cancel = false;
		}

		public void BeginProcess() {
			m_currentPercent = 0;
            OnPercentChange();
		}

		private bool m_cancel = false;
		public void CancelProcess() {
			m_cancel = true;
		}

		public void EndProcess() {
			SendPercent(DefaultRightBorder);
		}
		#endregion

        public void SendPercent(int percent) {
			// With the current value at 40, SendPercent(30) or SendPercent(40) is ignored unless
			// AllowDecreasePercent is set.
			if (m_currentPercent < percent || m_allowDecreasePercent) {
				m_currentPercent = percent;
                OnPercentChange();
			}
		}


        public void SendText(string text) {
            OnTextCallBack(text);
        }

        public void Suspend() {
            m_suspendEvent.Reset();
            // The timer fires at once and then every 100 ms, reusing DefaultRightBorder as the
            // period.
            m_suspendTimer = new Timer(Timer_Tick, null, 0, DefaultRightBorder);
        }

        public void Resume() {
            if (!ReferenceEquals(m_suspendTimer, null)) {
                // Rechecked under the static lock so that the timer and a caller resuming together
                // dispose the timer only once.
                lock (ms_syncObj) {
                    if (!ReferenceEquals(m_suspendTimer, null)) {
                        m_suspendTimer.Dispose();
                        m_suspendTimer = null;
                    }
                }
            }
            m_suspendEvent.Set();
        }

        public void CheckSuspend() {
            m_suspendEvent.WaitOne();
        }

        private bool GetIsAborted() {
            // && binds tighter than ||, so this is true when the flag is set or the delegate
            // returns true.
            return m_cancel || !ReferenceEquals(CancelMethod, null) && CancelMethod();
        }

        private void Timer_Tick(object state) {
            // Releases the blocked worker so that it can observe Cancelled.
            if (GetIsAborted()) {
                Resume();
            }
        }
    }
}
