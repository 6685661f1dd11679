namespace Quest.Compare.General.SysInterfaces
{
	/// <summary>
	/// Marks the states a finished command ends in.
	/// </summary>
	public interface IEndState : IProgressiveState
	{
	}
}
