using System;

namespace Quest.Toad.ImportExport
{
	public class MacroListControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
