/*
 * Concrete job event data: server name, job name, job ID and optional user data bytes. One of
 * several constructors fills them, and all stay settable.
 */
using Quest.JobManagement.Events;

namespace Quest.JobManagement
{
	public class JobEventArgs : IJobEventArgs
	{
		private byte[] m_UserData;
		/// <summary>
		/// The strings start as "", so a constructor that skips a field leaves it empty rather than
		/// null. m_UserData stays null unless the byte[] constructor or the setter supplies it.
		/// </summary>
		private string m_sServerName = "", m_sJobName = "", m_sJobID = "";
		public JobEventArgs(string sServerName, string sJobName  )
		{
			m_sServerName = sServerName;
			m_sJobName = sJobName;
		}

		public JobEventArgs(string sServerName, string sJobName, byte[] userData )
		{
			m_sServerName = sServerName;
			m_sJobName = sJobName;
			m_UserData = userData;
		}
		/// <summary>
		/// The third string here is taken as the job ID, whereas the overload with byte[] sets user
		/// data instead.
		/// </summary>
		public JobEventArgs(string sServerName, string sJobName, string ID )
		{
			m_sServerName = sServerName;
			m_sJobName = sJobName;
			m_sJobID = ID;
		}
		/// <summary>
		/// Reads job.Server.Name, job.Name and job.ID, so the job and its Server must be non-null.
		/// </summary>
		public JobEventArgs(IJob job )
		{
			m_sServerName = job.Server.Name;
			m_sJobName = job.Name;
			m_sJobID = job.ID;
		}
		public JobEventArgs(){}
		public string ServerName
		{
			get { return m_sServerName; }
			set {m_sServerName = value;}
		}
		public string JobName
		{
			get { return m_sJobName; }
			set {m_sJobName = value;}
		}
		public string JobID
		{
			get { return m_sJobID; }
			set {m_sJobID = value;}
		}
		public byte[] UserData
		{
			get { return m_UserData; }
			set {m_UserData = value;}
		}

	}
}
