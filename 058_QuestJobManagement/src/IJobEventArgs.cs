/*
 * Job event data contract identifying a job by server name, job name and job ID, all settable.
 */
namespace Quest.JobManagement
{
	public interface IJobEventArgs
	{
		string ServerName 
		{
			get;
			set;
		}
		string JobName 
		{
			get;
			set;
		}
		string JobID
		{
			get;
			set;
		}
	}
}
