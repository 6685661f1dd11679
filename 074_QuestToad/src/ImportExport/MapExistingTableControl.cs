using System;

namespace Quest.Toad.ImportExport
{
	public class MapExistingTableControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
