namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Kind of a task trigger (TASK_TRIGGER_TYPE).
	/// </summary>
	public enum TriggerTypes
	{
		Once = 0,
		Daily = 1,
		Weekly = 2,
		MonthlyDate = 3,
		MonthlyDow = 4,
		When_IdleTime = 5,
		At_SystemStart = 6,
		At_Logon = 7
	}
}
