/*
 * Adds get and set access to an ICommandProgress to ILogicalState.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface IProgressiveState : ILogicalState
    {
        ICommandProgress GetProgress();
        ICommandProgress SetProgress(ICommandProgress value);
    }
}
