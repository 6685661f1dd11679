using System;

namespace Quest.Toad.Gui
{
	public class ShortcutProvider
	{
	}
}
