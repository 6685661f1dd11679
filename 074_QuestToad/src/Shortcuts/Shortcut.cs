using System;

namespace Quest.Toad.Shortcuts
{
	public class Shortcut
	{
	}
}
