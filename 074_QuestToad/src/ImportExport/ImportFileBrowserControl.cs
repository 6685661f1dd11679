using System;

namespace Quest.Toad.ImportExport
{
	public class ImportFileBrowserControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
