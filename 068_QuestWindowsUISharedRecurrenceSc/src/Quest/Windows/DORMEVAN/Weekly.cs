namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Payload of a weekly trigger: the days (DaysOfWeekFlags) of every WeeksInterval weeks.
	/// </summary>
	public class Weekly
	{
		public short WeeksInterval;
		public ushort DaysOfWeeks;

		public Weekly(int weeksInterval, ushort daysOfWeeks)
		{
			WeeksInterval = (short)weeksInterval;
			DaysOfWeeks = daysOfWeeks;
		}
	}
}
