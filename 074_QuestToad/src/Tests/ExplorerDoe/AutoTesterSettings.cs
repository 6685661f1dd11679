namespace Quest.Toad.Tests.ExplorerDoe
{
	/// <summary>
	/// Options of the explorer auto tests: which tests run, where results and the log go
	/// ({testtype}, {dbname}, {date}, {time} in LogFilePathPattern), and how they run.
	/// </summary>
	public class AutoTesterSettings
	{
		public string ResultsPath = System.IO.Path.GetTempPath();
		public string LogFilePathPattern = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "{testtype}_{dbname}_{date}_{time}.log");
		public bool RunAlterObjectWithNoChangesTest = true;
		public bool RunObjectPrivilegesWithNoChangesTest = true;
		public bool RunMainMenuCreateObjectTest = true;
		public bool LogPassedTests;
		public bool StartInSeparateThread = true;
		public bool ExplorerSelectedNodesOnly;
		public bool CloseErrorDialogs = true;
	}
}
