namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Payload of a monthly trigger by date: day bits (bit 0 is day 1) and MonthsFlags.
	/// </summary>
	public class MonthlyDate
	{
		public uint Days;
		public ushort Months;

		public MonthlyDate(uint days, ushort months)
		{
			Days = days;
			Months = months;
		}
	}
}
