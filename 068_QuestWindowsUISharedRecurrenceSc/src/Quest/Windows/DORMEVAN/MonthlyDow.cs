namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Payload of a monthly trigger by day of week: the week, DaysOfWeekFlags and MonthsFlags.
	/// </summary>
	public class MonthlyDow
	{
		public Weeks WhichWeek;
		public ushort DaysOfWeek;
		public ushort Months;

		public MonthlyDow(ushort whichWeek, ushort daysOfWeek, ushort months)
		{
			WhichWeek = (Weeks)whichWeek;
			DaysOfWeek = daysOfWeek;
			Months = months;
		}
	}
}
