namespace Quest.Windows.DORMEVAN
{
	/// <summary>
	/// Flags of a task (TASK_FLAG_*).
	/// </summary>
	public class Flags
	{
		public const uint Disabled = 0x4;
	}
}
