using System;

namespace Quest.Toad.Debugger
{
	public class Watch
	{
	}
}
