/*
 * Month names numbered from 1, so January is 1 and December is 12, matching DateTime.Month.
 */
namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// Month enum
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum Months
	{
		January = 1,
		February,
		March,
		April,
		May,
		June,

		July,
		August,
		September,
		October,
		November,
		December
	}
}
