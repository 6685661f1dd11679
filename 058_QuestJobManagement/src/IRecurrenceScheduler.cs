/*
 * Recurrence editor contract exposing its control and a read-only schedule description.
 */
namespace Quest.JobManagement
{
	using System.Windows.Forms;
	public interface IRecurrenceScheduler
	{
		string ScheduleDescription {get;}
		Control Ctrl {get;}		
	}

}
