using System.Collections.Generic;

namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>The sheets and named ranges of a workbook, where an export can put its data.</summary>
	internal sealed class ExcelFileWorksheets
	{
		private readonly List<NamedRangeForFile> nameRanges = new List<NamedRangeForFile>();
		private readonly List<string> worksheets = new List<string>();

		public List<NamedRangeForFile> NameRandes
		{
			get { return nameRanges; }
		}

		public List<string> Worksheets
		{
			get { return worksheets; }
		}
	}
}
