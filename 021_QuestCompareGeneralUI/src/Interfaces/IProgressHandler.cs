/*
 * Lets a component receive a progress adapter and report the step count of a named operation.
 */
namespace Quest.Compare.General.UI.Interfaces
{
	public interface IProgressHandler
	{
		IProgressAdapter ProgressAdapter{set;}
		int GetStepCount(string operationName);
	}		

}
