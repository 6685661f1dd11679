/*
 * Adds an Executing event and access to progress to ISafeCommand.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface IProgressiveCommand : ISafeCommand
    {
        event CommandExecutingEventHandler Executing;

        ICommandProgress GetProgress();
    }
}
