using System;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// Value Type for Idle
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public struct Idle
	{
		/// <summary>
		/// Minutes to wait for idle; unchecked.
		/// </summary>
		public int IdleMinutes;
	}
}
