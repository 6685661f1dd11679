/*
 * Settings for one notification channel: a fixed channel type, a level starting at Never and an
 * empty operator name.
 */
namespace Quest.JobManagement.Jobs
{
	public class NotifyType
	{
		public NotifyType(JobNotificationType notificationType)
		{
			NotificationType = notificationType;
			OperatorName = string.Empty;
			Level = JobNotifyLevel.Never;
		}

		public JobNotificationType NotificationType { get; private set; }
		public JobNotifyLevel Level { get; set; }
		public string OperatorName { get; set; }
	}

}
