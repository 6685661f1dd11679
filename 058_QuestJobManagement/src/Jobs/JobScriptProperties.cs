/*
 * Bundles the options for building a job script, as passed to the IServer.GetJobScript overloads
 * that take it.
 */
namespace Quest.JobManagement.Jobs
{
	public class JobScriptProperties
	{
		/// <summary>
		/// Defaults are: never delete, empty description, no GO, and one NotifyType per channel
		/// (email, pager, net) at level Never. JobName is not set here and stays null until
		/// assigned.
		/// </summary>
		public JobScriptProperties(string jobNamemask, string command)
		{
			this.NameMask = jobNamemask;
			Delete = DeleteLevel.Never;
			Description = string.Empty;;
			IsShowGo = false;;
			Command = command;
			NotifyEmail = new NotifyType(JobNotificationType.ByEmail);
			NotifyPager = new NotifyType(JobNotificationType.ByPager);
			NotifyNetSend = new NotifyType(JobNotificationType.ByNet);
		}
		public string NameMask { get; set; }
		public string Description { get; set; }
		public string Command { get; set; }
		public bool IsShowGo { get; set; }
		public DeleteLevel Delete { get; set; }
		/// <summary>
		/// Each notifier object is fixed once built, but its Level and OperatorName stay writable.
		/// </summary>
		public NotifyType NotifyEmail { get; private set; }
		public NotifyType NotifyPager { get; private set; }
		public NotifyType NotifyNetSend { get; private set; }
		public string JobName { get; set; }
	}

	
}
