/*
 * Writes debug messages to DataCleansing.log in the application data directory and deletes any
 * earlier copy on the first write. Init sets Logging to true, so the first write turns logging on
 * whatever it was set to before.
 */
using System.IO;
using Quest.Toad.Util;

namespace Quest.Toad.DataCleansing
{
	public static class DCDebugLogging
	{
	    private static bool logging = false;
		private static string logName;
		private static bool initialized = false;

		private static StreamWriter sw;

	    public static bool Logging
	    {
	        get { return logging; }
	        set { logging = value; }
	    }

		private static void Init()
		{
			logName = @"DataCleansing.log";
			Logging = true;
			logName = logName.Insert(0,Global.ApplicationDataDirectory + @"\");

			if (File.Exists(logName))
				File.Delete(logName);

			initialized = true;
		}

		public static void WriteToLog(string message)
		{
			if (!initialized) Init();
			
			if (Logging)
			{
				try
				{
					if (sw == null)
						sw = new StreamWriter(logName);
					else
						sw = File.AppendText(logName);

					sw.WriteLine(message);
					// The writer is closed after every line, so each later call reopens the file
					// in append mode.
					sw.Close();
				}
				catch {}
			}
		}
	}
}
