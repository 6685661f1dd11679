using System;
using System.Collections.Generic;

namespace Quest.Toad.DataCleansing.CleansingControls.Duplicates
{
	/// <summary>
	/// Options of a find duplicates action: the columns rows are matched on, what is done with the
	/// duplicates (0 keeps one row of each match, 1 excludes them all and exports them to
	/// ExportFileName).
	/// </summary>
	[Serializable()]
	public class DuplicateOptions
	{
		public List<string> KeyColumns = new List<string>();
		public int DupAction;
		public string ExportFileName = string.Empty;
	}
}
