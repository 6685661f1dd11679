using System;

namespace Quest.Toad.ImportExport
{
	public class CreateNewTableControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
