using System.Diagnostics;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Trace output of the version control core, under the "VersionControl" category of the
	/// .NET trace listeners.
	/// </summary>
	internal static class VCLogger
	{
		private const string Category = "VersionControl";

		/// <summary>
		/// Without arguments the message is written as it is, so text holding braces needs no
		/// escaping.
		/// </summary>
		public static void WriteTrace(string message, params object[] args)
		{
			Trace.WriteLine(args.Length == 0 ? message : string.Format(message, args), Category);
		}

		public static void WriteError(string message)
		{
			Trace.TraceError("{0}: {1}", Category, message);
		}
	}
}
