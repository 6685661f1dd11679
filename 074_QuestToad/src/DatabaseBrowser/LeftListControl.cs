using System;

namespace Quest.Toad.DatabaseBrowser
{
	public class LeftListControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
