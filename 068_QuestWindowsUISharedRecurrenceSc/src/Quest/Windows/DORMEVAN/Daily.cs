namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Payload of a daily trigger: every DaysInterval days.
	/// </summary>
	public class Daily
	{
		public short DaysInterval;

		public Daily(int daysInterval)
		{
			DaysInterval = (short)daysInterval;
		}
	}
}
