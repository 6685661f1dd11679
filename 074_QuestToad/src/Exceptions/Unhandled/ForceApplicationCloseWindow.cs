using System;

namespace Quest.Toad.Exceptions.Unhandled
{
	public class ForceApplicationCloseWindow
	{
	}
}
