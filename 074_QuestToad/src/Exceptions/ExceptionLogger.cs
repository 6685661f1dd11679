using System;
using System.IO;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.Exceptions
{
	/// <summary>
	/// Writes every exception reported through the notification manager into Exceptions.log in
	/// the application data folder, but those of threads that the runtime stops once the program
	/// has ended. It handles none of them: it is a pre-process sink.
	/// </summary>
	public sealed class ExceptionLogger : IExceptionEventSink
	{
		private static readonly object fileLock = new object();

		public Type HandledType
		{
			get { return null; }
		}

		public void HandleException(object sender, ExceptionEventArgs args)
		{
			if (args.Exception == null || args.Exception is IgnoredException || Environment.HasShutdownStarted)
				return;
			try
			{
				WriteException(args.Exception);
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}

		/// <summary>
		/// Appends the exception, with its time and thread, to the log.
		/// </summary>
		public static void WriteException(Exception e)
		{
			string file = Path.Combine(Global.ApplicationDataDirectory, "Exceptions.log");
			lock (fileLock)
			{
				using (StreamWriter writer = new StreamWriter(file, true))
				{
					writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, System.Threading.Thread.CurrentThread.Name, e);
					writer.WriteLine();
				}
			}
		}
	}
}
