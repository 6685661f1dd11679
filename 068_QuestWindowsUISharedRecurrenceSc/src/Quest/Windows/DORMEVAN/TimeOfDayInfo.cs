namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// A computer's clock (TIME_OF_DAY_INFO): UTC fields, tod_timezone in minutes west of UTC.
	/// </summary>
	public struct TimeOfDayInfo
	{
		public uint tod_hours;
		public uint tod_mins;
		public uint tod_secs;
		public int tod_timezone;
		public uint tod_day;
		public uint tod_month;
		public uint tod_year;
	}
}
