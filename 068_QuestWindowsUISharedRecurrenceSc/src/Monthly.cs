using System;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// Value Type for Monthly
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public struct Monthly
	{
		/// <summary>
		/// if IsDate == true - is Date 
		/// if IsDate == false - is WeekDay
		/// </summary>
		public bool				IsDate;

		/// <summary>
		/// if IsDate == true - is Day Number (1..31)
		/// </summary>
		public  int				DayNumber;

		/// <summary>
		/// if IsDate == false - is WeekDay
		/// </summary>
		public System.DayOfWeek	WeekDay;
		
		/// <summary>
		/// if IsDate == false - is weeknumber day inmonth (1 - First, 2 - Second, 3 - Third, 4 - Fourth, 5 - Last)
		/// </summary>
		public WeekNumber		weekNumber;

		/// <summary>
		/// Monthes order
		/// </summary>
		public Months[]			Months;
	}
}
