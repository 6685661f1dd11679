using System;

namespace Quest.Toad.Notification
{
	/// <summary>
	/// Event args for exception event.
	/// </summary>
	public sealed class ExceptionEventArgs : EventArgs
	{
		/// <summary>
		/// Exception for the event.
		/// </summary>
		private Exception exception;
		public Exception Exception
		{
			get { return exception; }
			set { exception = value; }
		}

        /// <summary>
		/// Indicates that this event was processed and that stop processing
		/// this exception further.
		/// </summary>
		private bool handled = false;
		/// <summary>
		/// Starts false. A handler sets it to stop further processing of this exception.
		/// </summary>
		public bool Handled
		{
			get { return handled; }
			set { handled = value; }
		}

		/// <summary>
		/// This event is raised twice, once before processing and the second time
		/// after. This property indicates that the event was raised for the 
		/// pre-processing phase and the application have no chance to suppress the 
		/// exception.
		/// </summary>
		public readonly bool OnlyPreProcess = false;

        /// <summary>
        /// Indicates whether the exception dialog is forced to be shown or suppressed.
        /// </summary>
        private ExceptionDialogForce dialogForce;
		/// <summary>
		/// Keeps the enum's default value unless the three-argument constructor sets it.
		/// </summary>
		public ExceptionDialogForce DialogForce
		{
			get { return dialogForce; }
		}

		public ExceptionEventArgs(Exception exception)
		{
			Exception = exception;	// this call handles NULL in Exception
		}

		public ExceptionEventArgs(Exception exception, bool onlyPreProcess)
		{
			Exception = exception;	// this call handles NULL in Exception
			OnlyPreProcess = onlyPreProcess;
		}

		public ExceptionEventArgs(Exception exception, bool onlyPreProcess, bool showDialog)
		{
			Exception = exception;	// this call handles NULL in Exception
			OnlyPreProcess = onlyPreProcess;
			// Only this constructor forces a choice. True forces the dialog to show, false
			// suppresses it.
			if (showDialog)
				dialogForce = ExceptionDialogForce.Show;
			else
				dialogForce = ExceptionDialogForce.Suppress;
		}
	}
}
