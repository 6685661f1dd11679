/*
 * Bit flags for the days of a weekly or monthly day-of-week trigger.
 */
namespace Quest.Windows.DORMEVAN
{
	[System.Flags]
	public enum DaysOfWeekFlags
	{
		Sunday = 0x1,
		Monday = 0x2,
		Tuesday = 0x4,
		Wednesday = 0x8,
		Thursday = 0x10,
		Friday = 0x20,
		Saturday = 0x40
	}
}
