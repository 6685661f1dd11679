/*
 * Opens modal property dialogs for operators, jobs, job steps and schedules, and passes on what
 * the user did in them. Each Call method builds a new SQLNSConnection from the name,
 * authentication flag, login and password of the IServer in m_cn. It subscribes the dialog's
 * events to private handlers and shows the dialog owned by the static Parent control. The handlers
 * turn ActionEventArgs into JobEventArgs and raise JobAdded, JobChanged or ScheduleChanged, while
 * script events overwrite Script. Failures are logged through Logger.Instance and then thrown
 * again to the caller.
 */
using System;
using System.Windows.Forms;
using Quest.JobManagement;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Helper
{
	public class FormsCaller
	{
		/// <summary>
		/// Source of the connection details for every dialog. It stays null when the parameterless
		/// constructor is used, and only CallScheduleProperties checks for that; every other Call
		/// method reads its members directly, so those methods need the IServer constructor.
		/// </summary>
		IServer m_cn;
		/// <summary>
		/// Chains to the empty parameterless constructor first, then stores the server.
		/// </summary>
		public FormsCaller(IServer cn):this()
		{
			m_cn = cn; 
		}

        /// <summary>
        /// JobAdded and JobChanged are raised with a null sender, while ScheduleChanged is raised
        /// with this instance as sender.
        /// </summary>
        public event JobEventHandler JobAdded;
        public event JobEventHandler JobChanged;
        public event JobEventHandler ScheduleChanged;

        /// <summary>
        /// Static, so one owner control is shared by every FormsCaller and is passed to each
        /// ShowDialog call.
        /// </summary>
        private static Control m_Parent;
        public static Control Parent
        {
            get { return m_Parent; }
            set { m_Parent = value; }
        }

        /// <summary>
        /// Write-only and static; the value goes straight into Settings.ApplicationName.
        /// </summary>
        public static string ApplicationName
        {
            set { Quest.DBAdmin.MsSql.SqlNsJM.Helper.Settings.ApplicationName = value; }
        }

        /// <summary>
        /// Holds the last script reported by any dialog opened through this instance. It starts
        /// empty and is never reset between calls, so after a dialog that reports no script it
        /// still holds the previous one.
        /// </summary>
        private string m_Script=String.Empty;
        public string Script
        {
            get { return m_Script; }
        }


        public FormsCaller()
		{ }

		/// <summary>
		/// Passes isNew through and fixes WithOperatorsList to true. The result is true only when
		/// the dialog closes with OK.
		/// </summary>
		public bool CallOperatorProperties(string operatorName, bool isNew )
		{
			try
			{
                OperatorProperties op = new OperatorProperties(new SQLNSConnection(m_cn.Name, m_cn.IsWinAuthentication, m_cn.Login, m_cn.Password), operatorName, isNew, true);
                op.ScriptChanges += new Quest.JobManagement.Events.ScriptHandler(obj_ScriptChanges);
                op.ObjectCreated += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectCreated);
                op.ObjectAltered += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectAltered);
				return (op.ShowDialog( m_Parent ) == DialogResult.OK);
			}
			catch( Exception e )
			{
                Logger.Instance.WriteErr(e);
				// Rethrows the same exception object once it has been logged, so the caller still
				// sees the failure.
				throw(e);
			}
		}

        /// <summary>
        /// WithJobsList is fixed to false; bNewJob chooses between creating a job and editing the
        /// job named sJobName.
        /// </summary>
        public bool CallJobProperties(string sJobName, bool bNewJob)
        {
            try
            {
                JobProperties job = new JobProperties(new SQLNSConnection(m_cn.Name, m_cn.IsWinAuthentication, m_cn.Login, m_cn.Password), sJobName, false, bNewJob);
                job.ScriptChanges += new Quest.JobManagement.Events.ScriptHandler(obj_ScriptChanges);
                job.ObjectCreated += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectCreated);
                job.ObjectAltered += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectAltered);
                return (job.ShowDialog(m_Parent) == DialogResult.OK);
            }
            catch (Exception e)
            {
                Logger.Instance.WriteErr(e);
                throw(e);
            }
        }

        /// <summary>
        /// Opens the job dialog for a new job that is prefilled with a schedule name and date,
        /// through the second JobProperties constructor.
        /// </summary>
        public bool CallJobProperties(string strJobName, string strScheduleName, DateTime dtSchedule)
        {
            try
            {
                JobProperties job = new JobProperties(new SQLNSConnection(m_cn.Name, m_cn.IsWinAuthentication, m_cn.Login, m_cn.Password), strJobName, strScheduleName, dtSchedule);
                job.ScriptChanges += new Quest.JobManagement.Events.ScriptHandler(obj_ScriptChanges);
                job.ObjectCreated += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectCreated);
                job.ObjectAltered += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectAltered);
                return (job.ShowDialog(m_Parent) == DialogResult.OK);
            }
            catch (Exception e)
            {
                Logger.Instance.WriteErr(e);
                throw(e);
            }
        }

        /// <summary>
        /// Only ObjectAltered is wired here, and it goes to schedule_Changed, so edits raise
        /// ScheduleChanged rather than JobChanged and Script is not updated.
        /// </summary>
        public bool CallScheduleProperties(string strJobName, int iScheduleID)
        {
            try
            {
                ScheduleProperties schedule = new ScheduleProperties(new SQLNSConnection(m_cn.Name, m_cn.IsWinAuthentication, m_cn.Login, m_cn.Password), iScheduleID, false, strJobName);
                schedule.ObjectAltered += new Quest.JobManagement.Events.SomeActionHandler(schedule_Changed);
                return (schedule.ShowDialog(m_Parent) == DialogResult.OK);
            }
            catch (Exception e)
            {
                Quest.JobManagement.Logger.Instance.WriteErr(e);
                throw(e);
            }
        }

        /// <summary>
        /// Sets ExecOnExit to false before showing the dialog and hands back the dialog object on
        /// OK, so the caller can read the edited schedule. On any other result it returns null.
        /// </summary>
        public ScheduleProperties CallSchedulePropertiesWithoutSave(string strJobName, int iScheduleID)
        {
            try
            {
                ScheduleProperties schedule = new ScheduleProperties(new SQLNSConnection(m_cn.Name, m_cn.IsWinAuthentication, m_cn.Login, m_cn.Password), iScheduleID, false, strJobName);
                schedule.ExecOnExit = false;
                schedule.ObjectAltered += new Quest.JobManagement.Events.SomeActionHandler(schedule_Changed);
                if (schedule.ShowDialog(m_Parent) == DialogResult.OK)
                {
                    return schedule;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Quest.JobManagement.Logger.Instance.WriteErr(e);
                throw;
            }
        }

        /// <summary>
        /// Builds the schedule dialog from an XML string without any connection, so this overload
        /// does not use m_cn at all.
        /// </summary>
        public ScheduleProperties CallSchedulePropertiesWithoutSave(string xml)
        {
            try
            {
                ScheduleProperties schedule = new ScheduleProperties(xml);
                schedule.ExecOnExit = false;
                schedule.ObjectAltered += new Quest.JobManagement.Events.SomeActionHandler(schedule_Changed);
                if (schedule.ShowDialog(m_Parent) == DialogResult.OK)
                {
                    return schedule;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                Quest.JobManagement.Logger.Instance.WriteErr(e);
                throw;
            }
        }

        /// <summary>
        /// Shows no dialog; it only builds and returns the schedule object. When m_cn is null it
        /// uses the connectionless (scheduleName, true) constructor and jobName is ignored.
        /// </summary>
        public IScheduleProperties CallScheduleProperties(string jobName, string scheduleName )
        {
            try
            {
                Logger.Instance.Write("Start method FormsCaller.CallScheduleProperties(string scheduleName, bool isNew)", scheduleName );
                ScheduleProperties schedule = m_cn == null ? new ScheduleProperties(scheduleName, true) : new ScheduleProperties(new SQLNSConnection(m_cn.Name, m_cn.IsWinAuthentication, m_cn.Login, m_cn.Password), jobName, scheduleName);
                Logger.Instance.Write("End method FormsCaller.CallScheduleProperties(string scheduleName, bool isNew)");
                return schedule;
            }
            catch( Exception e )
            {
                Logger.Instance.WriteErr(e);
                throw(e);
            }
        }

        /// <summary>
        /// Opens an existing step by its ID; the false passed here fills the WithStepsList
        /// parameter of JobStepProperties.
        /// </summary>
        public bool CallJobStepProperties( string strJobName, int iStepID )
        {
            try
            {
                JobStepProperties step = new JobStepProperties(new SQLNSConnection(m_cn.Name, m_cn.IsWinAuthentication, m_cn.Login, m_cn.Password), strJobName, iStepID, false);
                step.ScriptChanges += new Quest.JobManagement.Events.ScriptHandler(obj_ScriptChanges);
                step.ObjectCreated += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectCreated);
                step.ObjectAltered += new Quest.JobManagement.Events.SomeActionHandler(obj_ObjectAltered);
                return (step.ShowDialog(m_Parent) == DialogResult.OK);
            }
            catch (Exception e)
            {
                Logger.Instance.WriteErr(e);
                throw(e);
            }
        }

        /// <summary>
        /// Copies the altered object's ID, name and server into JobEventArgs; JobID and JobName
        /// therefore carry the values of whatever object the schedule dialog reports.
        /// </summary>
        private void schedule_Changed(object sender, Quest.JobManagement.Events.ActionEventArgs e)
        {
            if (ScheduleChanged != null)
            {
                JobEventArgs jea = new JobEventArgs();
                jea.JobID = e.Object.ID.ToString();
                jea.JobName = e.Object.Name;
                jea.ServerName = e.ServerName;
                ScheduleChanged(this, jea);
            }
        }

        /// <summary>
        /// Raised only when someone has subscribed, with a null sender; ID.ToString() turns the
        /// object's ID into the string that JobEventArgs.JobID expects.
        /// </summary>
        private void obj_ObjectCreated(object sender, Quest.JobManagement.Events.ActionEventArgs e)
        {
            if (JobAdded != null)
            {
                JobEventArgs ea = new JobEventArgs();
                ea.JobID = e.Object.ID.ToString();
                ea.JobName = e.Object.Name;
                ea.ServerName = e.ServerName;

                JobAdded(null, ea);
            }
        }

        private void obj_ObjectAltered(object sender, Quest.JobManagement.Events.ActionEventArgs e)
        {
            if (JobChanged != null)
            {
                JobEventArgs ea = new JobEventArgs();
                ea.JobID = e.Object.ID.ToString();
                ea.JobName = e.Object.Name;
                ea.ServerName = e.ServerName;

                JobChanged(null, ea);
            }
        }

        /// <summary>
        /// Overwrites rather than appends, so only the most recent script survives.
        /// </summary>
        private void obj_ScriptChanges(object sender, Quest.JobManagement.Events.ScriptEventArgs e)
        {
            m_Script = e.Script;
        }
	}
}
