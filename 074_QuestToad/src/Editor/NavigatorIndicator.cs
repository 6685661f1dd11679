using System;

namespace Quest.Toad.Editor
{
	public class NavigatorIndicator
	{
	}
}
