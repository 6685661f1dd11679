using System;

namespace Quest.Toad.ImportExport
{
	public class FileOverwriteControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
