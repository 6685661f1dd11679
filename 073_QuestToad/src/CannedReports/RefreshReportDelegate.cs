/*
 * Declares the callback shape used to ask for a canned report file to be refreshed.
 */
namespace Quest.Toad.CannedReports
{
	using System.IO;
	
	public delegate void RefreshReportDelegate(FileInfo report);
} // Namespace
