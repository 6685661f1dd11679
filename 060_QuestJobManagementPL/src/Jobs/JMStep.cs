/*
 * Plain data holder for one job step: its ID, the owning job ID, name, subsystem, command, and the
 * actions taken on success and on failure.
 */
using System;

namespace Quest.JobManagement.PL.Jobs
{
	public class JMStep : IStep
	{
		#region Private data members

		private int			m_iID; //зарезервировано не используется, нет места
		/// <summary>
		/// String fields start empty rather than null.
		/// </summary>
		private string		m_iIDJob = "";
		private string		m_strName = "";
		private string		m_strSubSystem = "";
		/// <summary>
		/// By default a successful step goes on to the next step, and a failed step quits the job
		/// reporting failure.
		/// </summary>
		private Action		m_SuccessAction = Action.GoToTheNextStep;
		private Action		m_FailureAction = Action.QuitTheJobReportingFailure;
		private string		m_Command = "";
		#endregion

		#region IStep Members

		public int ID
		{
			get
			{
				return m_iID;
			}
			set
			{
				m_iID = value;
			}
		}

		public string IDJob
		{
			get
			{
				return m_iIDJob;
			}
			set
			{
				m_iIDJob = value;
			}
		}

		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				m_strName = value;
			}
		}

		public string SubSystem
		{
			get
			{
				return m_strSubSystem;
			}
			set
			{
				m_strSubSystem = value;
			}
		}

		public Action SuccessAction
		{
			get
			{
				return m_SuccessAction;
			}
			set
			{
				m_SuccessAction = value;
			}
		}

		public Action FailureAction
		{
			get
			{
				return m_FailureAction;
			}
			set
			{
				m_FailureAction = value;
			}
		}

		public string Command
		{
			get
			{
				return m_Command;
			}
			set
			{
				m_Command = value;
			}
		}

		#endregion
	}
}
