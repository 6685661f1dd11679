using System.Security;

namespace Quest.JobManagement.ScheduledTasks
{
	/// <summary>
	/// Interface that provides features for control the job "SQDXXX" in "Scheduled Tasks".
	/// or ISTSchedule
	/// </summary>
	public interface ISTSchedule : ISchedule
	{
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		//                     P R O P E R T I E S           -
		//- - - - - - - - - - - - - - - - - - - - - - - - - - -
		// - - - - - - - - - Public - - - - - - - - - - - - - -

		/// <summary>
		/// Gets or sets the maximum number of milliseconds that the job will continue to execute
		/// </summary>
		int Duration { get; set; }
	}
}
