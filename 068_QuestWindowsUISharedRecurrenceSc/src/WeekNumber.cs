/*
 * Ordinal week within a month, from First = 1 through Last = 5.
 */
namespace Quest.Windows.UI.Shared.RecurrenceScheduler
{
	/// <summary>
	/// WeekNumber enum
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public enum WeekNumber
	{
		First = 1,
		Second,
		Third,
		Fourth,
		Last
	}
}
