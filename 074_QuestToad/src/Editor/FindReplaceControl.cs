using System;

namespace Quest.Toad.Editor
{
	public class FindReplaceControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
