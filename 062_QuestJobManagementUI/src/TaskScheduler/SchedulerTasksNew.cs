using Quest.JobManagement.UI.Console.SchedulerNew;

namespace Quest.JobManagement.UI.TaskScheduler
{
	/// <summary>
	/// The calendar of the scheduled tasks console.
	/// </summary>
	public class SchedulerTasksNew : SchedulerDetailsNew
	{
	}
}
