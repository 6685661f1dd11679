/*
 * Wraps a scheduler task so that each operation on it runs under the credentials held in a shared
 * Credenshion. Each such method calls Impersonate, forwards the call to the wrapped task, and
 * calls StopImpersonate in a finally block, so impersonation ends even when the call throws.
 * Property accessors forward straight to the wrapped task with no impersonation. Load is the
 * exception: it does not impersonate itself and relies on its caller, such as
 * TaskScheduler.LoadTasks, already running inside an impersonation scope. Load also caches the
 * exit code, which reads as 0 until Load has run.
 */
using System;
using Quest.Windows.DORMEVAN;

namespace Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap
{
	public class Task
	{
		private Quest.Windows.DORMEVAN.Task m_Task;
		/// <summary>
		/// This is the same Credenshion instance that the creating TaskScheduler holds, so changing
		/// its fields affects every wrapper that shares it.
		/// </summary>
		private Credenshion m_cr;
        private uint m_ExitCode;

		public Task(Quest.Windows.DORMEVAN.Task task, Credenshion cr)
		{
			m_Task = task;
			m_cr = cr;			
		}

		public Credenshion Cred
		{
			get { return m_cr; }
			set { m_cr = value; }
		}

		public Trigger CreateTrigger()
		{
			m_cr.Impersonate();
			try
			{
				return m_Task.CreateTrigger();
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public void DeleteTrigger(int trigger)
		{
			m_cr.Impersonate();
			try
			{
				m_Task.DeleteTrigger(trigger);
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public void Edit()
		{
			m_cr.Impersonate();
			try
			{
				m_Task.Edit();
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public TriggerCollection GetTriggers()
		{
			m_cr.Impersonate();
			try
			{
				return m_Task.GetTriggers();
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public string GetTriggerString(int triggerNum)
		{
			m_cr.Impersonate();
			try
			{
				return m_Task.GetTriggerString(triggerNum);
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public void Refresh()
		{
			m_cr.Impersonate();
			try
			{
				m_Task.Refresh();
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public void Save()
		{
			m_cr.Impersonate();
			try
			{
				m_Task.Save();
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public void Terminate()
		{
			m_cr.Impersonate();
			try
			{
				m_Task.Terminate();
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}
        

		public Quest.Windows.DORMEVAN.Task TaskDORMEVAN
		{
			get { return m_Task; }
		}

		/// <summary>
		/// Failures are logged and swallowed, so a task that fails to load still comes back usable,
		/// but with stale or default values and an ExitCode of 0.
		/// </summary>
		public void Load()
		{
            try
            {
                m_Task.Load();
                LoadExitCode();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteErr(ex);
            }
		}

		public string AppName
		{
			get { return m_Task.AppName; }
			set { m_Task.AppName = value; }
		}

		public string Comment
		{
			get { return m_Task.Comment; }
			set { m_Task.Comment = value; }
		}

		public uint Flags
		{
			get { return m_Task.Flags; }
			set { m_Task.Flags = value; }
		}

		public DateTime MostRecentRunTime
		{
			get { return m_Task.MostRecentRunTime; }
		}

		public string Name
		{
			get { return m_Task.Name; }
		}

		public DateTime NextRunTime
		{
			get { return m_Task.NextRunTime; }
		}

		/// <summary>
		/// Holds the snapshot taken by Load; later runs of the task are not seen until Load is
		/// called again.
		/// </summary>
		public uint ExitCode
		{
			get { return m_ExitCode; }
		}

		public string Parameters
		{
			get { return m_Task.Parameters; }
			set { m_Task.Parameters = value; }
		}

		/// <summary>
		/// Write-only: the password passes through to the wrapped task and cannot be read back
		/// through this wrapper.
		/// </summary>
		public string Password
		{
			set { m_Task.Password = value; }
		}

		public TaskStatuses Status
		{
			get { return m_Task.Status; }
		}

		public string User
		{
			get { return m_Task.User; }
			set { m_Task.User = value; }
		}

		public byte[] UserData
		{
			get { return m_Task.UserData; }
			set { m_Task.UserData = value; }
		}

		public string WorkDir
		{
			get { return m_Task.WorkDir; }
			set { m_Task.WorkDir = value; }
		}

        /// <summary>
        /// A COMException while reading the exit code is logged and turned into 0, so Load still
        /// completes; other exception types go to Load's own handler.
        /// </summary>
        private void LoadExitCode()
        {
            try
            {
                m_ExitCode = m_Task.ExitCode;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Logger.Instance.WriteErr(ex);
                m_ExitCode = 0;
            }
        }
	}

}
