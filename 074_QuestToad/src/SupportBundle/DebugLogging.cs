using System;
using System.IO;
using Quest.Toad.Util;

namespace Quest.Toad.SupportBundle
{
	/// <summary>
	/// Appends debug, warning and error lines, each with its time and module, to Debug.log in the
	/// application data folder, which the support bundle collects. Failures to write are ignored.
	/// </summary>
	public static class DebugLogging
	{
		private static readonly object fileLock = new object();

		public static void Debug(string module, string format, params object[] args)
		{
			Write("DEBUG", module, format, args);
		}

		public static void Warning(string module, string format, params object[] args)
		{
			Write("WARNING", module, format, args);
		}

		public static void Error(string module, string format, params object[] args)
		{
			Write("ERROR", module, format, args);
		}

		private static void Write(string level, string module, string format, object[] args)
		{
			try
			{
				string text = args == null || args.Length == 0 ? format : string.Format(format, args);
				lock (fileLock)
				{
					using (StreamWriter writer = new StreamWriter(Path.Combine(Global.ApplicationDataDirectory, "Debug.log"), true))
						writer.WriteLine("{0:yyyy-MM-dd HH:mm:ss} {1} [{2}] {3}", DateTime.Now, level, module, text);
				}
			}
			catch (IOException)
			{
			}
			catch (UnauthorizedAccessException)
			{
			}
		}
	}
}
