namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// State of a task (SCHED_S_TASK_*).
	/// </summary>
	public enum TaskStatuses
	{
		Ready = 0x41300,
		Running = 0x41301,
		Disabled = 0x41302,
		HasNotRun = 0x41303
	}
}
