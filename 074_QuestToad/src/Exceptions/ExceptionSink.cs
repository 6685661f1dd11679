using System;
using Quest.Toad.Notification;

namespace Quest.Toad.Exceptions
{
	/// <summary>
	/// The last handler of every exception: shows it in the error dialog, unless it is an
	/// IgnoredException, the report asks for no dialog, or the program has ended (Mono then
	/// aborts the background threads, where Windows stops them without raising anything).
	/// </summary>
	public sealed class ExceptionSink : IExceptionEventSink
	{
		public Type HandledType
		{
			get { return typeof(Exception); }
		}

		public void HandleException(object sender, ExceptionEventArgs args)
		{
			args.Handled = true;
			if (args.Exception == null || args.Exception is IgnoredException || args.DialogForce == ExceptionDialogForce.Suppress || Environment.HasShutdownStarted)
				return;
			ExceptionForm.ShowDialog(args.Exception);
		}
	}
}
