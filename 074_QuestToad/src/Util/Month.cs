using System;

namespace Quest.Toad.Util
{
	/// <summary>
	/// The months, numbered from 1 as DateTime.Month.
	/// </summary>
	public enum Month
	{
		January = 1,
		February,
		March,
		April,
		May,
		June,
		July,
		August,
		September,
		October,
		November,
		December
	}
}
