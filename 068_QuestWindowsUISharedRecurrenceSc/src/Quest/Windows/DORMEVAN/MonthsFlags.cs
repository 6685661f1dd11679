/*
 * Bit flags for the months of a monthly trigger, January as the lowest bit.
 */
namespace Quest.Windows.DORMEVAN
{
	[System.Flags]
	public enum MonthsFlags
	{
		January = 0x1,
		February = 0x2,
		March = 0x4,
		April = 0x8,
		May = 0x10,
		June = 0x20,
		July = 0x40,
		August = 0x80,
		September = 0x100,
		October = 0x200,
		November = 0x400,
		December = 0x800
	}
}
