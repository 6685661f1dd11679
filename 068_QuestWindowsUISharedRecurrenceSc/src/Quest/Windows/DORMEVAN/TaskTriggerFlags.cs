namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Flags of a trigger (TASK_TRIGGER_FLAG_*).
	/// </summary>
	public enum TaskTriggerFlags : uint
	{
		TASK_TRIGGER_FLAG_HAS_END_DATE = 0x1,
		TASK_TRIGGER_FLAG_KILL_AT_DURATION_END = 0x2,
		TASK_TRIGGER_FLAG_DISABLED = 0x4
	}
}
