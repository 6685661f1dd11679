/*
 * Credenshion decides whether scheduler calls run under another account, and TaskScheduler
 * forwards each operation to the underlying scheduler inside an Impersonate/StopImpersonate pair.
 * Every Task wrapper it creates receives the same Credenshion reference, so the tasks and the
 * scheduler impersonate the same account. Tasks come from AddTask or LoadTasks; RunTask reloads
 * the whole list and runs the tasks that match by name.
 */
using Quest.Windows.DORMEVAN;
using System.Windows.Forms;

namespace Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap
{
	public class Credenshion
	{
		/// <summary>
		/// When false, Impersonate and StopImpersonate do nothing and calls run under the process's
		/// current identity.
		/// </summary>
		public bool UseImpersonate = false;
		public string Login = "";
		public string Password = "";
		public string Domain = "";
		/// <summary>
		/// Each Credenshion owns one Impersonator, so the start and stop of one scope must go
		/// through the same instance.
		/// </summary>
		Impersonator m_Impersonator = new Impersonator();

		public Credenshion(bool bUseImpersonate, string strLogin, string strPassword, string strDomain)
		{
			UseImpersonate = bUseImpersonate;
			Login = strLogin;
			Password = strPassword;
			Domain = strDomain;
		}

		public Credenshion()
		{
		}

		public void Impersonate()
		{
			if (UseImpersonate)
			{
				m_Impersonator.Impersonate(this.Domain, this.Login, this.Password);
			}
		}

		public void StopImpersonate()
		{
			if (UseImpersonate)
			{
				m_Impersonator.StopImpersonate();
			}
		}
	}


	public class TaskScheduler
	{
		private Quest.Windows.DORMEVAN.TaskScheduler m_sh;
		
		private Credenshion m_cr;

		public TaskScheduler(Credenshion cr)
		{
			m_sh = new Quest.Windows.DORMEVAN.TaskScheduler();
			m_cr = cr;
		}

		public Credenshion Cred
		{
			// Only wrappers created after the change use the new credentials; existing wrappers
			// keep the reference they were given.
			set {m_cr = value;}
		}


		public Task AddTask(string name)
		{
			m_cr.Impersonate();
			try
			{
				Quest.Windows.DORMEVAN.Task task = m_sh.AddTask(name);
				DORMEVANWrap.Task taskWrap = new DORMEVANWrap.Task(task, m_cr);
				return taskWrap;
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public void CloneTask(Task task, string newName)
		{
			m_cr.Impersonate();
			try
			{
				m_sh.CloneTask(task.TaskDORMEVAN, newName);
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public void DeleteTask(string name)
		{
			m_cr.Impersonate();
			try
			{
				m_sh.DeleteTask(name);
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public DialogResult EditTask(Task task)
		{
			m_cr.Impersonate();
			try
			{
				return Quest.Windows.DORMEVAN.TaskScheduler.EditTask(task.TaskDORMEVAN);
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public TimeOfDayInfo GetRemoteTimeOfDay(string serverName)
		{
			m_cr.Impersonate();
			try
			{
				return Quest.Windows.DORMEVAN.TaskScheduler.GetRemoteTimeOfDay(serverName);
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		public string GetTargetComputer()
		{
			m_cr.Impersonate();
			try
			{
				return m_sh.GetTargetComputer();
			}
			finally
			{
				m_cr.StopImpersonate();
			}
		}

		/// <summary>
		/// Each wrapper's Load runs inside this method's impersonation scope, which is needed
		/// because Task.Load does not impersonate. A task whose Load fails is logged and still
		/// added.
		/// </summary>
		public TaskCollection LoadTasks()
		{
			m_cr.Impersonate();
			try
			{
				Quest.Windows.DORMEVAN.TaskCollection tasks = m_sh.LoadTasks();
				TaskCollection localTasks = new TaskCollection();
				DORMEVANWrap.Task taskNew;
				foreach (Quest.Windows.DORMEVAN.Task task in tasks)
				{
					taskNew = new Task(task, m_cr);
					taskNew.Load();
					localTasks.Add(taskNew);
				}

				return localTasks;
			}
			finally
			{
				m_cr.StopImpersonate();
			}

		}

		public void SetTargetComputer(string name)
		{
			m_cr.Impersonate();
			try
			{
				m_sh.SetTargetComputer(name);
			}
			finally
			{
				m_cr.StopImpersonate();
			}
        }

        /// <summary>
        /// Matching here uses the full Name and is case-sensitive, unlike the TaskCollection
        /// indexer. There is no break, so every task with that exact name is run. LoadTasks
        /// finishes and stops its own impersonation before each matched task starts a new one.
        /// </summary>
        public void RunTask(string taskName)
        {
            TaskCollection tasks = LoadTasks();
            foreach (Task task in tasks)
            {
                if (string.Compare(task.Name, taskName) == 0)
                {
                    try
                    {
                        // Impersonate is inside the try here, so StopImpersonate runs even if
                        // Impersonate throws.
                        task.Cred.Impersonate();
                        task.TaskDORMEVAN.Run();
                    }
                    finally
                    {
                        task.Cred.StopImpersonate();
                    }
                }
            }
        }

	}
}
