using System;

namespace Quest.Toad.Util
{
	/// <summary>
	/// The quarters of a year, numbered from 1.
	/// </summary>
	public enum Quarter
	{
		First = 1,
		Second,
		Third,
		Fourth
	}
}
