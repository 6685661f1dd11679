using System;

namespace Quest.Toad.Util
{
	public enum Quarter
	{
	}
}
