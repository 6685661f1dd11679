namespace Quest.Compare.General.SysInterfaces
{
	/// <summary>
	/// The state of a logical command; states are shared between threads.
	/// </summary>
	public interface ILogicalState : ISynchronizedObj
	{
	}
}
