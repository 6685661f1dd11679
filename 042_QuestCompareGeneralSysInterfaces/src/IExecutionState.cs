namespace Quest.Compare.General.SysInterfaces
{
	/// <summary>
	/// Marks the state of a command while it runs.
	/// </summary>
	public interface IExecutionState : IProgressiveState
	{
	}
}
