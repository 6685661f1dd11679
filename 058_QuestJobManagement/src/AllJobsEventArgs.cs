/*
 * Carries a whole job collection together with the server name, event kind and run-as account and
 * password, for events that act on several jobs at once. Job is a shortcut to the collection's
 * first element.
 */
namespace Quest.JobManagement
{
	public class AllJobsEventArgs
	{
		/// <summary>
		/// Password and RunAs start as empty strings, so they read back as "" rather than null when
		/// never set; the server name stays null until assigned.
		/// </summary>
		private string m_sServerName, m_Password="",m_RunAs="";
		private EventKind m_ekEventKind;
		private IJobCol m_jobs;
		public AllJobsEventArgs(IJobCol jobs )
		{
			m_jobs = jobs;
		}

		public IJob Job
		{
			get 
			{ 
				return m_jobs[0];
			}
			set 
			{
				// When the collection is empty the job is appended, so the getter then reads it
				// back at index 0; otherwise the first job is replaced in place.
				if (m_jobs.Count == 0) 
					m_jobs.Add(value);
				else
					m_jobs[0] = value;
			}
		}
		public IJobCol Jobs
		{
			get { return m_jobs; }
			set {m_jobs = value;}
		}
		public string ServerName
		{
			get { return m_sServerName; }
			set {m_sServerName = value;}
		}
		public EventKind KindOfEvent
		{
			get { return m_ekEventKind; }
			set {m_ekEventKind = value;}
		}
		public string Password
		{
			get { return m_Password; }
			set {m_Password = value;}
		}
		public string RunAs
		{
			get { return m_RunAs; }
			set {m_RunAs = value;}
		}
	}
}
