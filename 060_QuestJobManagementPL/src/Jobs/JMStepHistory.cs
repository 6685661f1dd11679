/*
 * Holds one recorded run of a step: its status, step name, run time, duration, notification text,
 * target server, and the job and step IDs.
 */
using System;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMStepHistory : IStepHistory
	{

		#region Private data members

		private RunStatus		m_Status;
		private	string			m_strStepName;
		private DateTime		m_dtRun;
		private	string			m_strNotified;
		private string			m_strServer;
		private TimeSpan		m_tsDuration;
		private int				m_ID;	//job id
		private int				m_StepID;
		#endregion

		#region IStepHistory Members

		public int ID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

		public RunStatus Status
		{
			get
			{
				return m_Status;
			}
			set
			{
				m_Status = value;
			}
		}

		public string StepName
		{
			get
			{
				return m_strStepName;
			}
			set
			{
				m_strStepName = value;
			}
		}
		/// <summary>
		/// TargetServer has no public setter; only code in the same assembly can set it, through
		/// SetTargetServer.
		/// </summary>
		public string TargetServer
		{
			get
			{
				return m_strServer;
			}
		}

		/// <summary>
		/// Internal so that history loaders inside this assembly can fill in the server name, while
		/// the public interface stays read-only.
		/// </summary>
		internal void SetTargetServer(string ServerValue)
		{
			m_strServer = ServerValue;
		}

		public DateTime Run
		{
			get
			{
				return m_dtRun;
			}
			set
			{
				m_dtRun = value;
			}
		}
		
		public string Notified
		{
			get
			{
				return m_strNotified;
			}
			set
			{
				m_strNotified = value;
			}
		}
		
		public TimeSpan Duration
		{
			get
			{
				return m_tsDuration;
			}
			set
			{
				m_tsDuration = value;
			}
		}

		public int StepID
		{
			get
			{
				return m_StepID;
			}
			set
			{
				m_StepID = value;
			}
		}

		#endregion
	}

}
