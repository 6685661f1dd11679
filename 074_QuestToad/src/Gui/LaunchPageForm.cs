using System;

namespace Quest.Toad.Gui
{
	public class LaunchPageForm : Quest.Toad.Gui.BaseForm
	{
	}
}
