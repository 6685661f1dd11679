/*
 * Describes a command that holds a state and an array of data, can be started, executed against a
 * command queue and stopped, and raises Start and Stop events. Its setters return a value instead
 * of void.
 */
namespace Quest.Compare.General.SysInterfaces
{
	public interface ILogicalCommand : ISynchronizedObj
	{
		event CommandStopEventHandler Stop;
		event CommandStartEventHandler Start;
		
		ILogicalState GetState();
		ILogicalState SetState(ILogicalState value);
		
		object[] GetCommandData();
		object[] SetCommandData(object[] value);
		
		object GetCommandData(int nIndex);
		object SetCommandData(int nIndex, object value);
		
		ExecuteResult StartCommand();
		
		ExecuteResult StopCommand(ExecuteResult executeresult);

		ExecuteResult ExecuteCommand(ICommandQueue icmdqueue);

        ExecuteResult RaiseStart();

        ExecuteResult RaiseStop(ExecuteResult executeresult);
    }
}
