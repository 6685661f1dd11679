using System;
namespace Quest.JobManagement.Jobs
{
	/// <summary>
	/// Describes how email notifications are handled
	/// </summary>
	[Flags]
	public enum JobNotificationType
	{
		/// <summary>
		/// by excange mail
		/// </summary>
		ByEmail = 1,
		/// <summary>
		/// by net send
		/// </summary>
		ByPager = 2,
		/// <summary>
		/// use event logs for notify
		/// </summary>
		ByNet = 4
	}

	/// <summary>
	/// Level that determines when Microsoft SQL Server notifies an operator with e-mail notification.
	/// </summary>
	public enum JobNotifyLevel
	{
		/// <summary>
		/// Indicates that notification will never occur for the job.
		/// </summary>
		Never = 0,
		/// <summary>
		/// Indicates that the job produces a notification when it completes successfully.
		/// </summary>
		OnSuccess = 1,
		/// <summary>
		/// Indicates that the job produces a notification when it fails.
		/// </summary>
		OnFailure = 2,
		/// <summary>
		/// Indicates that the job produces a notification whenever it completes.
		/// </summary>
		Always = 3
	}

}
