using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Quest.Toad.Processing.ExceptionProviders {
	/// <summary>
	/// Fills a <see cref="FormatContext"/> with the default error view for an exception.
	/// Derived classes can adjust the result in <see cref="CustomizeFormat"/>.
	/// </summary>
	public class ExceptionFormatProvider {
		private Exception m_lastException;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public ExceptionFormatProvider() { }

		/// <summary>
		/// Set default values of <paramref name="context"/> for <paramref name="exception"/> and let derived
		/// classes customize them.
		/// </summary>
		public void Format(Exception exception, FormatContext context) {
			// Kept so LastException can report the exception most recently formatted by this
			// provider instance.
			m_lastException = exception;
			// Every field is reset before CustomizeFormat runs, so values left from an earlier
			// exception never carry over and overrides only change what they need.
			context.IsDetailsOpened = false;
			context.Details = exception.Message;
			context.ChangeCaption = true;
			context.Caption = null;
			context.Image = null;
			context.Message = null;
			// By default the error view closes the window and rethrows, with the result Abort.
			context.Result = DialogResult.Abort;
			context.View = ProcessControlViews.ErrorView;
			context.CloseAndRethrow = true;
			CustomizeFormat(exception, context);
		}

		/// <summary>
		/// Override to change the formatted values.
		/// </summary>
		protected virtual void CustomizeFormat(Exception exception, FormatContext context) {
		}

		/// <summary>
		/// Last formatted exception.
		/// </summary>
		public Exception LastException {
			[DebuggerStepThrough]
			get { return m_lastException; }
		}
	}
}
