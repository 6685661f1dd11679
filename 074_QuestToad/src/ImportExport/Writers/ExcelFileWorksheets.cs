using System;

namespace Quest.Toad.ImportExport.Writers
{
	public class ExcelFileWorksheets
	{
	}
}
