using System;

namespace Quest.Toad.Grouping
{
	public class GroupSelectionControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
