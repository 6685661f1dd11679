using System;

namespace Quest.Toad.ImportExport
{
	public class ExcelExportUserControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
