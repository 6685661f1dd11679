using System;
using Quest.Toad.Notification;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Stands in a list for the objects that could not be read, named by the error.
	/// </summary>
	public sealed class ExceptionTrl : BaseTrl
	{
		private readonly Exception exception;

		public ExceptionTrl(Exception exception)
			: base("error:///")
		{
			this.exception = NotificationManager.PreProcessException(exception);
			Name = this.exception.Message;
		}

		public Exception Exception
		{
			get { return exception; }
		}
	}
}
