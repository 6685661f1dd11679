using System;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// Event data of the Theme Changed Event.
	/// </summary>
	public class ThemeEventArgs : EventArgs
	{
	}
}
