/*
 * Nine statuses for a group run, from Idle through connecting and running to Success, Error,
 * Canceled or Retrieving.
 */
namespace Quest.Toad.Grouping
{
	public enum GroupExecuteStatus
	{
        Idle,
        Connecting,
        Connected,
        ConnectionFailed,
        Running,
        Success,
        Error,
        Canceled,
        Retrieving
	}
}
