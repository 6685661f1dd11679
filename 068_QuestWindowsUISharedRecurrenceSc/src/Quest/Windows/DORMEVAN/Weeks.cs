namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Week of the month of a monthly day-of-week trigger.
	/// </summary>
	public enum Weeks
	{
		First = 1,
		Second = 2,
		Third = 3,
		Fourth = 4,
		Last = 5
	}
}
