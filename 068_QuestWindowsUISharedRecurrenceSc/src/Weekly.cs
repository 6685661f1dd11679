using System;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// Value type for Weekly
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public struct Weekly
	{
		/// <summary>
		/// count of weeks
		/// </summary>
		public int				NumberOfWeek;

		/// <summary>
		/// weekdays
		/// </summary>
		public System.DayOfWeek[]	Days;
	}
}
