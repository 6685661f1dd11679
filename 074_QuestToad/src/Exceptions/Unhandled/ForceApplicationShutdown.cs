using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Exceptions.Unhandled
{
	/// <summary>
	/// Ends the application: normally (closing the open forms and returning the exit code) or,
	/// after an unhandled exception, by writing what is known about it and terminating the
	/// process.
	/// </summary>
	public static class ForceApplicationShutdown
	{
		private static readonly List<Exception> unhandled = new List<Exception>();
		private static IntPtr topFormHandle;
		private static int shuttingDown;

		/// <summary>
		/// Shuts down; with closeForms the open forms are closed first (the main window last),
		/// with force the process ends at once. Returns the application's exit code.
		/// </summary>
		public static int Shutdown(bool force, bool closeForms)
		{
			if (closeForms)
			{
				List<Form> forms = new List<Form>();
				foreach (Form form in Application.OpenForms)
					forms.Add(form);
				for (int i = forms.Count - 1; i >= 0; i--)
				{
					if (!forms[i].IsDisposed && !ReferenceEquals(forms[i], Global.MainForm))
						forms[i].Close();
				}
				if (Global.MainForm != null && !Global.MainForm.IsDisposed)
					Global.MainForm.Close();
			}
			if (force)
				Environment.Exit(Global.ExitCode);
			return Global.ExitCode;
		}

		/// <summary>
		/// Adds an exception to the report of the shutdown that is running.
		/// </summary>
		public static void AddUnhandledExceptionInfo(Exception e)
		{
			lock (unhandled)
			{
				if (e != null && !unhandled.Contains(e))
					unhandled.Add(e);
			}
		}

		/// <summary>
		/// The window that is closed first when the application has to be stopped.
		/// </summary>
		public static void SetTopFormHandle(IntPtr handle)
		{
			topFormHandle = handle;
		}

		/// <summary>
		/// Starts the thread that writes the unhandled exceptions (this one and those added
		/// while it waits) into UnhandledExceptions.log in the application data folder and then
		/// kills the process. Only the first call starts it.
		/// </summary>
		public static Thread ProcessUnhandledExcsAndShutdownApplication(Exception e)
		{
			AddUnhandledExceptionInfo(e);
			Thread thread = new Thread(new ThreadStart(WriteAndExit));
			thread.Name = "Forced shutdown";
			thread.IsBackground = true;
			if (Interlocked.Exchange(ref shuttingDown, 1) == 0)
				thread.Start();
			else
				thread = new Thread(delegate() { });
			return thread;
		}

		private static void WriteAndExit()
		{
			// Gives the callers a moment to add the inner exceptions.
			Thread.Sleep(500);
			try
			{
				string file = Path.Combine(Global.ApplicationDataDirectory, "UnhandledExceptions.log");
				using (StreamWriter writer = new StreamWriter(file, true))
				{
					writer.WriteLine("{0:u} unhandled exception, application stopped", DateTime.Now);
					lock (unhandled)
					{
						foreach (Exception ex in unhandled)
							writer.WriteLine(ex.ToString());
					}
					writer.WriteLine();
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
			// Killed rather than Environment.Exit: under Mono, Exit called here waits for ever on
			// the thread that sits in the unhandled-exception handler joining this one.
			System.Diagnostics.Process.GetCurrentProcess().Kill();
		}
	}
}
