/*
 * Groups a document can belong to. Each member has an explicit value from 0 to 24, so every name
 * keeps a fixed number; None is 0 and Other is 24.
 */
namespace Quest.Toad.Gui.DocumentGroup
{
	public enum DocumentGroupEnum
	{
		None = 0,
		Overview = 1,
		Understand = 2,
		Query = 3,
		Analyze = 4,
		Report = 5,
		Automate = 6,
		Unknown = 7,
		OverviewGroup = 8,
		UnderstandGroup = 9,
		QueryGroup = 10,
		ReportGroup = 11,
		AutomateGroup = 12,
		Automation = 13,
		Tools = 14,
		ApplicationDocument = 15,
		Connection = 16,
		CurrentReports = 17,
		DatabaseBrowser = 18,
		MasterDetail = 19,
		PivotTables = 20,
		ReportDesigner = 21,
		SqlDocument = 22,
		Startup = 23,
		Other = 24,
	}
}
