/*
 * Exposes one scheduler task as an ISTJob: most properties read and write straight through to the
 * wrapped Task, and the schedules are rebuilt from that task's triggers. FillFromServer reloads
 * the task by name from the scheduler and then rebuilds Schedules, so it has to run before
 * Schedules or HasSchedule reflect the server. Copy and move create a same-named task on the
 * target server through a new TaskScheduler that uses that server's credentials, copy its fields
 * and triggers, save it, and then ask the target server to load the job. StartJobOnServer arms a
 * flag that a caller clears by polling UpdateRunningJobStatus.
 */
namespace Quest.JobManagement.ScheduledTasks.PL.Jobs
{
	using System; 
    using System.Collections.Generic; 
	using System.IO;
	using System.Windows.Forms;
    using Quest.JobManagement;
	using Quest.JobManagement.PL;
    using Quest.JobManagement.PL.Jobs;
	using Quest.JobManagement.ScheduledTasks.PL.Servers;
	using Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap;
	using Quest.Windows.DORMEVAN;
	using Task = Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap.Task;
	using TaskScheduler = Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap.TaskScheduler;
	using TaskCollection = Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap.TaskCollection;

	/// <summary>
	/// Holds the task together with the scheduler that loaded it; RenameJob and UpdateTask replace
	/// m_task, so every pass-through property follows whichever task object was loaded last.
	/// </summary>
	public class STJob: ISTJob
	{
		private string m_Name = ""; 
		private string m_sID = "";
		private byte[] m_btUserData;
		private TimeSpan m_dtDuration;
		private bool m_bEnabled;
		/// <summary>
		/// Rebuilt by FillSchedules from the task's triggers; DeleteShedule also removes entries
		/// from it.
		/// </summary>
		private IScheduleCol m_scSchedules = new JMScheduleCol();
		/// <summary>
		/// Returned by Steps; nothing in this class adds entries to it.
		/// </summary>
		private IStepCol     m_Steps = new JMStepCol();
		private bool m_bHasSchedule;
		private DateTime m_sDateCreated;
		private DateTime m_sDateLastModified;
		private STServer m_stServer = null;
        private bool m_IsMaintainPlan = false;
        /// <summary>
        /// Every pass-through property reads or writes this object, but its changes reach the
        /// server only when Save is called on it.
        /// </summary>
        private Task m_task = null;
		private TaskScheduler m_TaskScheduler = null;

        private LastResult m_LastResult = LastResult.Succeeded;
        private LSTypeJob m_TypeJob = LSTypeJob.Local;
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="stServer">STServer object.</param>
		/// <param name="task">Task object.</param>
		/// <param name="taskScheduler">TaskScheduler object</param>
		public STJob(STServer stServer, Task task, TaskScheduler taskScheduler)
		{
			// The arguments are only logged as null or not; a null task makes the first
			// pass-through property access throw a NullReferenceException.
			Logger.Instance.Write("Start method STJob.STJob(STServer stServer, Task task, TaskScheduler taskScheduler)", MiscUtils.IsNull(stServer), MiscUtils.IsNull(task), MiscUtils.IsNull(taskScheduler));
			m_stServer      = stServer;
			m_task           = task;
			m_TaskScheduler = taskScheduler;
			Logger.Instance.Write("End method STJob.STJob(STServer stServer, Task task, TaskScheduler taskScheduler)");
		}		    

		#region Properties
		/// <summary>
		/// Application or script name.
		/// </summary>
		public string AppName
		{
			get 
			{
				return m_task.AppName; 
			}
			set 
			{
				m_task.AppName = value;
			}
		}

		/// <summary>
		/// Parameters for running application or script.
		/// </summary>
		public string Parameters
		{
			get 
			{
				return m_task.Parameters; 
			}
			set 
			{
				m_task.Parameters = value;
			}
		}

		/// <summary>
		/// Additional binary data stored for application/script.
		/// </summary>
		public byte[] UserData
		{
			get 
			{
				return m_task.UserData; 
			}
			set 
			{
				m_task.UserData = value;
			}
		}

		/// <summary>
		/// Working directory.
		/// </summary>
		public string WorkDir
		{
			get 
			{
				return m_task.WorkDir; 
			}
			set 
			{
				m_task.WorkDir = value;
			}
		}


		/// <summary>
		/// The status of the job.
		/// Values can be until Quest.Windows.DORMEVAN.TaskStatuses.
		/// </summary>
		public string Status
		{
			get 
			{
				// The status enum name is split into words at its capital letters by GetStatus, so
				// the result is display text rather than a parseable enum name.
				return GetStatus(m_task.Status); 
			}
			set
			{
			}
		}
		#endregion

		#region IJob Members

        public LSTypeJob TypeJob
        {
            get
            {
                return m_TypeJob;
            }
            set
            {
                m_TypeJob = value;
            }
        }

		public string Name
		{
			get 
			{
				// The name comes from the task's name after MiscUtils.RemoveDoteJob, not from
				// m_Name, so assigning Name does not change what this getter returns.
				return MiscUtils.RemoveDoteJob(m_task.Name);
			}
			set
			{
				m_Name = value;
			}
		}

		public int Type
		{
			get
			{
				// This job type has no numeric type code and always reports -1.
				return -1;
			}
		}

		public string ExtraInfo
        {
			get
			{
				// Returns the same spaced status text as Status.
				return Status;
			}
		}
		#endregion
		
		/// <summary>
		/// Rename job on server.
		/// </summary>
		/// <param name="JobName">New name.</param>
		public void RenameJob(string JobName)
		{
		    // Passes empty strings, so the renamed task is saved with an empty run-as user and
		    // password.
		    RenameJob(JobName, string.Empty, string.Empty);
		}

        public void RenameJob(string JobName, string runAs, string password)
        {
            Logger.Instance.Write("Start method STJob.RenameJob(String JobName)", JobName);
            // The old name has to be captured first, because Name reads m_task and m_task is
            // replaced by the renamed task a few lines below.
            string szOldJobName = Name;
            // The clone is created under the new name, and the task list is then reloaded so that
            // the clone can be fetched as a live task object.
            m_TaskScheduler.CloneTask(m_task, JobName);

            TaskCollection tasks = m_TaskScheduler.LoadTasks();
            // From here on this object points at the renamed task, even if the save or the delete
            // below fails.
            m_task = tasks[JobName];
            try
            {
                m_task.User = runAs;
                m_task.Password = password;
                m_task.Save();
                // The old task is deleted only after the new one has been saved; an exception in
                // any of these steps is logged and swallowed, which can leave both tasks on the
                // server.
                m_TaskScheduler.DeleteTask(szOldJobName);
            }
            catch (Exception e)
            {
                Logger.Instance.WriteErr(e);
            }
            Logger.Instance.Write("End method STJob.RenameJob(String JobName)", JobName);
        }
		/// <summary>
		/// Copy job to another server.
		/// </summary>
		/// <param name="server">IServer where to copy job.</param>
		public void CopyJob(IServer server, string runAs, string password)
		{
			Logger.Instance.Write("Start method STJob.CopyJob(IServer server, string runAs, string password)", MiscUtils.IsNull(server));
			// The credentials of the target server are read through ISTServer; the negation of
			// UseCurrentCrd is passed as the first argument of Credenshion.
			ISTServer stServer = server as ISTServer;
            TaskScheduler taskScheduler = new TaskScheduler(new Credenshion(!stServer.UseCurrentCrd, stServer.Login, stServer.Password, stServer.Domain));
			// The target computer name is passed through MiscUtils.AddDoubleSlh before the
			// scheduler connects to it.
			taskScheduler.SetTargetComputer(MiscUtils.AddDoubleSlh(server.Name));

			// The copy keeps the source task's name, so the target server can find it again by
			// this job's Name after the save.
			Task copy = taskScheduler.AddTask(m_task.Name);
			copy.AppName		= m_task.AppName;
			copy.Comment		= m_task.Comment;
			copy.Flags          = m_task.Flags;
			copy.Parameters		= m_task.Parameters;
			copy.UserData		= m_task.UserData;
			copy.WorkDir		= m_task.WorkDir;

            // The supplied run-as account replaces the source's user on the copy only; the source
            // task is not changed.
            copy.User = runAs;
            copy.Password = password;

			// Each source trigger is recreated on the copy by CreateTrigger before the copy is
			// saved once.
			TriggerCollection triggers = m_task.GetTriggers();
			foreach(Trigger trigger in triggers) 
			{
				CreateTrigger(copy, trigger);
			}
			copy.Save();
			// The target server loads the new job into its own Jobs collection; MoveShedule
			// depends on this to find the copied job there.
			server.FillJobFromServer(this.Name);
			
			Logger.Instance.Write("End method STJob.CopyJob(IServer server, string runAs, string password)");
		}

		/// <summary>
		/// Move job to another server.
		/// </summary>
		/// <param name="server">IServer where to move job.</param>
		public void MoveJob(IServer server, string runAs, string password)
		{
			Logger.Instance.Write("Start method STJob.MoveJob(IServer server, string runAs, string password)", MiscUtils.IsNull(server));
			// The copy runs first, so if it throws, the source job is neither deleted from the
			// server nor removed from the list.
			CopyJob(server, runAs, password);
			m_stServer.DeleteJobFromServer(this);
			// The in-memory list is updated only after the server-side delete has returned.
			m_stServer.Jobs.Remove(this);
			Logger.Instance.Write("End method STJob.MoveJob(IServer server, string runAs, string password)");
		}

		#region IScheduledTask Members

		public string ID
		{
			set
			{
				m_sID = value; 
			}
			get
			{
				return m_sID; 
			}
		}

		public IServer Server
		{
			get
            {
				return m_stServer;
			}
		}

		public IScheduleCol Schedules
		{
            get { return m_scSchedules; }
		}

		public IStepCol Steps
		{
			get { return m_Steps; }
		}

		public TimeSpan Duration
		{
			get 
			{ 
				return m_dtDuration;
			}
			set 
			{ 
				m_dtDuration = value; 
			}
		}

		public DateTime DateCreated
		{
			get 
			{ 
				return m_sDateCreated; 
			}
			set 
			{ 
				m_sDateCreated = value; 
			}
		}

		public DateTime DateLastModified
		{
			get 
			{
				return m_sDateLastModified;
			}
			set 
			{
				m_sDateLastModified = value;
			}
		}

		public string Owner
		{
			get 
			{ 
				return m_task.User; 
			}
			set 
			{ 
				m_task.User = value; 
			}
		}

		public bool HasSchedule
		{
			get
            {
                // This is computed from the current Schedules count, so it is false until
                // FillSchedules has added at least one schedule.
                return Schedules.Count > 0;
			}
			set
			{
				m_bHasSchedule = value;
			}
		}
        
		public string Description
		{
			get 
			{ 
				return m_task.Comment; 
			}
			set 
			{ 
                m_task.Comment = value;
            }
		}

		public bool Enabled
		{
			get 
			{ 
				// The job counts as enabled whenever the Disabled bit in the task flags is clear.
				return (m_task.Flags & Flags.Disabled) == 0; 
			}
			set 
			{ 
				m_bEnabled = value; 
			}
		}

		public DateTime LastRunDate
		{
			get 
			{
                return m_task.MostRecentRunTime;
			}
			set
			{
			}
		}

		public DateTime NextRunDate
		{
			get 
			{
                return m_task.NextRunTime;
			}
			set
			{
			}
		}

        public DeleteLevel DeleteLevel
        {
            get;
            set;
        }

		public uint ExitCode
        {
			get 
			{
				return m_task.ExitCode;
			}
		}

	    public LastResult LastResult
		{
		    get
			{
				// The task exit code is mapped to a result: 0 gives Succeeded, 1 gives Failed and
				// 3 gives DoesNotExists, while any other code, such as 2, gives Unknown.
				LastResult stLastResult = LastResult.Unknown;
		        switch(m_task.ExitCode)
		        {
                    case 0:
		                stLastResult = LastResult.Succeeded;
		                break;
                    case 1:
                        stLastResult = LastResult.Failed;
                        break;
                    case 3:
                        stLastResult = LastResult.DoesNotExists;
                        break;
                    default:
		                stLastResult = LastResult.Unknown;
		                break;
		        }
				return stLastResult;
			}
            set
            {
                m_LastResult = value;
            }
		}

        // Is execution on job or not
        public bool IsExecution
        {
            get
            {
                // True only while the task's status is exactly Running.
                return (m_task.Status == TaskStatuses.Running);
            }
            set
            {

            }
        }
        public bool IsMaintainPlan
        {
            get
            {
                return m_IsMaintainPlan;
            }
            set
            {
                m_IsMaintainPlan = value;
            }

        }
      
        public List<IStepHistory> StepHistories
        {
            get
            {
                // This job keeps no step history and always returns null.
                return null;
            }
        }

        public string FileName
        {
            get
            {
                // The path is built as the windir environment variable, then Tasks, then the raw
                // task name; with windir C:\Windows and a task named T this gives
                // C:\Windows\Tasks\T. If windir is unset, Path.Combine throws.
                string windir = Path.Combine(Environment.GetEnvironmentVariable("windir"), "Tasks");                
                return Path.Combine(windir, m_task.Name);
            }
        }

		/// <summary>
		/// Call job form for change job.
		/// </summary>
		/// <returns>Always <B>true</B>.</returns>
		public bool CallChangeJobForm()
		{
			Logger.Instance.Write("Start method STJob.CallChangeJobForm()");
			Logger.Instance.Write("Calling job form for job " + Name + " on server " + m_stServer.Name);
			// EditTask shows the scheduler's own task dialog, and JobChanged is raised only when
			// that dialog returns OK.
			DialogResult rt = m_TaskScheduler.EditTask(m_task);
			if(rt == DialogResult.OK)
			{
				OnJobChanged(new JobEventArgs(m_stServer.Name, Name));
			}
			Logger.Instance.Write("End method STJob.CallChangeJobForm()");
			return true;
		}

        protected void OnJobChanged(JobEventArgs args)
        {
            Logger.Instance.Write("Start method STJob.OnJobChanged(JobEventArgs args)", MiscUtils.IsNull(args));
            // The null check means no event is raised when nothing has subscribed.
            if (JobChanged != null)
            {
                JobChanged(this, args);
            }
            Logger.Instance.Write("End method STJob.OnJobChanged(JobEventArgs args)");
        }

		/// <summary>
		/// A task's triggers are edited together in its dialog, which saves them on OK.
		/// </summary>
		public void EditSchedule(ISchedule schedule)
		{
			// The schedule's ID is passed along but used only for logging, so the whole task
			// dialog is opened.
			CallChangeSheduleForm(schedule.ID);
		}

		public string ScheduleDescription(ISchedule schedule)
		{
			return schedule.Description;
		}

		public void Save()
		{
			m_task.Save();
		}

		public bool CallChangeSheduleForm(int iSheduleID)
		{
			Logger.Instance.Write("Start method STJob.CallChangeSheduleForm(int iSheduleID)", iSheduleID.ToString());
			// The schedule ID is only logged; the full job form is shown, and this method returns
			// true whatever the dialog result.
			CallChangeJobForm();
			Logger.Instance.Write("End method STJob.CallChangeSheduleForm(int iSheduleID)");
			return true;
		}

		public bool CallChangeJobStepForm(int iStepID)
		{
			// This job type has no steps, so nothing is opened and true is returned.
			return true;
		}

		/// <summary>
		/// Start job on server.
		/// </summary>
		public void StartJobOnServer()
		{
			Logger.Instance.Write("Start method STJob.StartJobOnServer()");
			Logger.Instance.Write("Starting job " + Name + " on server " + m_stServer.Name);
			try
			{
				// The task is run by its raw task name; monitoring is armed only if RunTask does
				// not throw.
				m_TaskScheduler.RunTask(m_task.Name);
                StartMonitoringJob();
			}
			catch(Exception e)
			{
				Logger.Instance.WriteErr(e);
			}
			Logger.Instance.Write("End method STJob.StartJobOnServer()");
		}

		/// <summary>
		/// Stop job on server.
		/// </summary>
		public void StopJobOnServer()
		{
		    Logger.Instance.Write("Start method STJob.StopJobOnServer()");
			Logger.Instance.Write("Stopping job " + Name + " on server " + m_stServer.Name);
			try
			{
                // Any failure to terminate is logged and not rethrown.
                m_task.Terminate();
			}
			catch(Exception e)
			{
				Logger.Instance.WriteErr(e);
			}
			Logger.Instance.Write("End method STJob.StopJobOnServer()");
		}

		/// <summary>
		/// Enable job on server.
		/// </summary>
		public void EnableJobOnServer()
		{
			try
			{
				Logger.Instance.Write("Start method STJob.EnableJobOnServer()");
				Logger.Instance.Write("Enabling job " + Name + " on server " + m_stServer.Name);
                // Clearing only the Disabled bit keeps all the other task flags as they were.
                m_task.Flags &= ~Flags.Disabled;
                m_task.Comment = m_task.Comment;
                m_task.Save();
				Logger.Instance.Write("End method STJob.EnableJobOnServer()");
			}
			catch(System.Runtime.InteropServices.COMException e)
			{
				Logger.Instance.WriteErr(e);

				// A COMException with this one ErrorCode is logged and ignored, and any other
				// COMException is rethrown; other exception types are not caught here.
				if(e.ErrorCode != -2147216620)
				{
				    throw e;
				}
			}
		}

		/// <summary>
		/// Disable job on server.
		/// </summary>
		public void DisableJobOnServer()
		{
			try
			{
				Logger.Instance.Write("Start method STJob.DisableJobOnServer()");
				Logger.Instance.Write("Enabling job " + Name + " on server " + m_stServer.Name);
                // Setting only the Disabled bit keeps all the other task flags as they were.
                m_task.Flags |= Flags.Disabled;
				m_task.Comment = m_task.Comment;
				m_task.Save();
				Logger.Instance.Write("End method STJob.DisableJobOnServer()");
			}
			catch(System.Runtime.InteropServices.COMException e)
			{
				Logger.Instance.WriteErr(e);

				// Same rule as in EnableJobOnServer: this ErrorCode is ignored, and other COM
				// errors are rethrown.
				if(e.ErrorCode != -2147216620)
				{
					throw e;
				}
			}
		}

		/// <summary>
		/// Move schedule for job on server. 
		/// </summary>
		/// <param name="shedule">ISchedule object(job schedule).</param>
		public void MoveShedule(ISchedule shedule)
		{
			Logger.Instance.Write("Start method STJob.MoveShedule(ISchedule shedule)", MiscUtils.IsNull(shedule));
			TriggerCollection triggers = m_task.GetTriggers();
			// The schedule ID is used as an index into the trigger collection; FillSchedules
			// assigns the IDs as trigger positions, counting skipped triggers too, so they line up
			// with this index.
			Trigger trigger = triggers[shedule.ID] as Trigger;

			// Only the time of day is moved; the date parts of the schedule's start and end are
			// ignored.
			trigger.StartHour		= shedule.ActiveStartDateTime.Hour;
			trigger.StartMinute		= shedule.ActiveStartDateTime.Minute;
			// The duration is end minus start in minutes since midnight: a start of 08:30 and an
			// end of 17:15 give 1035 - 510 = 525. An end earlier in the day than the start gives a
			// negative value.
			trigger.MinutesDuration = (shedule.ActiveEndDateTime.Hour * 60 + shedule.ActiveEndDateTime.Minute) - 
				(shedule.ActiveStartDateTime.Hour * 60 + shedule.ActiveStartDateTime.Minute);
			// The trigger is saved outside the try block, so its errors propagate, while errors
			// from saving the task are only logged.
			trigger.Save();
			try
			{
				m_task.Save();				
			}
			catch(Exception e)
			{
				Logger.Instance.WriteErr(e);
			}

			Logger.Instance.Write("End method STJob.MoveShedule(ISchedule shedule)");
		}

		/// <summary>
		/// Copy the job to another server and move the schedule there.
		/// </summary>
		/// <param name="server">Destination server.</param>
		/// <param name="shedule">Schedule for moving.</param>
		public void MoveShedule(IServer server, ISchedule shedule)
		{
			Logger.Instance.Write("Start method STJob.MoveShedule(IServer server, ISchedule shedule)", MiscUtils.IsNull(server),
				MiscUtils.IsNull(shedule));
			// The job is copied without run-as credentials, then the copied job is looked up on
			// the target by Name and the schedule is moved there, so the source task keeps its
			// trigger unchanged.
			CopyJob(server);
			server.Jobs[this.Name].MoveShedule(shedule);
			Logger.Instance.Write("End method STJob.MoveShedule(IServer server, ISchedule shedule)");
		}

        public void MoveShedule(IServer server, ISchedule shedule, string runAs, string password)
        {
            Logger.Instance.Write("Start method STJob.MoveShedule(IServer server, ISchedule shedule)", MiscUtils.IsNull(server),
                MiscUtils.IsNull(shedule));
            // Same as the two-argument overload, except that the copy is saved with the given
            // run-as account.
            CopyJob(server, runAs, password);
            server.Jobs[this.Name].MoveShedule(shedule);
            Logger.Instance.Write("End method STJob.MoveShedule(IServer server, ISchedule shedule)");
        }

		#endregion

		public bool CanCopyTo(IServer server)
		{
			return true;
		}
		
		/// <summary>
		/// Copy job to another server.
		/// </summary>
		/// <param name="server">IServer where to copy job.</param>
		public void CopyJob(IServer server)
		{
			Logger.Instance.Write("Start method STJob.CopyJob(IServer server)", MiscUtils.IsNull(server));
			ISTServer stServer = server as ISTServer;
            // This matches the credentialed CopyJob except that the copy's user and password are
            // never set.
            TaskScheduler taskScheduler = new TaskScheduler(new Credenshion(!stServer.UseCurrentCrd, stServer.Login, stServer.Password, stServer.Domain));
			taskScheduler.SetTargetComputer(MiscUtils.AddDoubleSlh(server.Name));

			Task copy = taskScheduler.AddTask(m_task.Name);
			copy.AppName		= m_task.AppName;
			copy.Comment		= m_task.Comment;
			copy.Flags          = m_task.Flags;
			copy.Parameters		= m_task.Parameters;
			copy.UserData		= m_task.UserData;
			copy.WorkDir		= m_task.WorkDir;


			TriggerCollection triggers = m_task.GetTriggers();
			foreach(Trigger trigger in triggers) 
			{
				CreateTrigger(copy, trigger);
			}
			copy.Save();
			server.FillJobFromServer(this.Name);
			
			Logger.Instance.Write("End method STJob.CopyJob(IServer server)");
		}

		/// <summary>
		/// Create trigger for task.
		/// </summary>
		/// <param name="task">Task object.</param>
		/// <param name="triggerCopy">Trigger for copy.</param>
		protected void CreateTrigger(Task task, Trigger triggerCopy)
		{
			Logger.Instance.Write("Start method STJob.CreateTrigger(Task task, Trigger triggerCopy))", MiscUtils.IsNull(task), MiscUtils.IsNull(triggerCopy));
			// A new trigger is created on the target task and its scheduling fields are copied
			// from the source one by one, then saved; the caller still has to save the task
			// itself.
			Trigger trigger = task.CreateTrigger();
			trigger.BeginDay			= triggerCopy.BeginDay;
			trigger.BeginMonth			= triggerCopy.BeginMonth;
			trigger.BeginYear			= triggerCopy.BeginYear;
			trigger.EndDay				= triggerCopy.EndDay;
			trigger.EndMonth			= triggerCopy.EndMonth;
			trigger.EndYear				= triggerCopy.EndYear;
			trigger.Flags				= triggerCopy.Flags;
			trigger.InvokeInfo			= triggerCopy.InvokeInfo;
			trigger.MinutesDuration		= triggerCopy.MinutesDuration;
			trigger.MinutesInterval		= triggerCopy.MinutesInterval;
			trigger.RandomMinutesInterval = triggerCopy.RandomMinutesInterval;
			trigger.StartHour			= triggerCopy.StartHour;
			trigger.StartMinute			= triggerCopy.StartMinute;
			trigger.TriggerType			= triggerCopy.TriggerType;
			trigger.Save();
			Logger.Instance.Write("End method STJob.CreateTrigger(Task task, Trigger triggerCopy))");
		}

		/// <summary>
		/// Moves job to another server.
		/// </summary>
		/// <param name="server">Server to  which it is necessary to move the job.</param>
		public void MoveJob(IServer server)
		{
		    Logger.Instance.Write("Start method STJob.MoveJob(IServer server)", MiscUtils.IsNull(server));
			// The job is copied first and the source is deleted only if the copy returns normally.
			CopyJob(server);
			m_stServer.DeleteJobFromServer(this);
			m_stServer.Jobs.Remove(this);
			Logger.Instance.Write("End method STJob.MoveJob(IServer server)");
		}

		/// <summary>
		/// Delete schedule from job.
		/// </summary>
		/// <param name="shedule">Schedule for delete.</param>
		public void DeleteShedule(ISchedule shedule)
		{
		    Logger.Instance.Write("Start method STJob.DeleteShedule(ISchedule shedule)", MiscUtils.IsNull(shedule));
			try
			{			
				// The trigger is removed, then the schedule is dropped from the list, then the
				// task is saved; if any step fails, the rest are skipped and the error is only
				// logged.
				m_task.DeleteTrigger(shedule.ID);
				Schedules.Remove(shedule);
				m_task.Save();
			}
			catch(Exception e)
			{
				Logger.Instance.WriteErr(e);
			}
			Logger.Instance.Write("End method STJob.DeleteShedule(ISchedule shedule)");
		}

		private void UpdateTask()
		{
			// All tasks are reloaded and this one is picked out by Name; any exception propagates,
			// and UpdateRunningJobStatus relies on that.
			TaskCollection tasks = m_TaskScheduler.LoadTasks();
			m_task = tasks[Name];
		}
		/// <summary>
		/// Fill properties of current object from the server.
		/// </summary>
		public void FillFromServer()
		{
			Logger.Instance.Write("Start method STJob.FillFromServer())");
			// The task has to be reloaded before FillSchedules so that the schedules are built
			// from the current triggers rather than from a stale task object.
			UpdateTask();
			Logger.Instance.Write("Before FillSchedules() in method STJob.FillFromServer()");
			FillSchedules();
			Logger.Instance.Write("After FillSchedules() in method STJob.FillFromServer()");
						
			Logger.Instance.Write("End method STJob.FillFromServer())");
		}
	
		private static string GetStatus(TaskStatuses ts)
		{
			string status = ts.ToString(); 
			string temp = status;
			int i = 0;
			// j starts at 1 so a leading capital gets no space; j indexes the original text, and i
			// counts the spaces already inserted to shift the insert position. For a name like
			// NoMoreRuns, a space goes at 2, giving No MoreRuns, then at 6 + 1 = 7, giving No More
			// Runs.
			for(int j = 1; j < temp.Length; j++)
			{
				if(Char.IsUpper(temp[j]))
				{
					status = status.Insert(j + i++ , " " );
				}
			}	
			return status;
		}

		/// <summary>
		/// Fills schedules from the task's triggers.
		/// </summary>
		public void FillSchedules()
		{
			Logger.Instance.Write("Start method STJob.FillSchedules()");
            // Clearing first lets FillSchedules run again without duplicating schedules.
            Schedules.Clear();
			int i = 0;
			TriggerCollection triggers = m_task.GetTriggers();
			foreach(Trigger trigger in triggers)
			{
				Logger.Instance.Write("Get trigger in method STJob.FillSchedules()");
				// Each schedule ID is the trigger's position in the collection, and MoveShedule
				// depends on that.
				string id = i.ToString();
				Logger.Instance.Write("Filling properties for schedule " + id + " of job " + Name + " on server " + m_stServer.Name);
				
				DateTime tmStartDate = MiscUtils.GetDateTimeFromTwoInts(trigger.BeginYear, trigger.BeginMonth, 
					trigger.BeginDay, trigger.StartHour, trigger.StartMinute);

				DateTime tmEndDate;
				// With an end date, the schedule ends at 23:59:59 on that day; without one, it
				// ends at 23:59:59 on the last day of DateTime.MaxValue.
				if((trigger.Flags & (uint)TaskTriggerFlags.TASK_TRIGGER_FLAG_HAS_END_DATE) != 0)
				{
					tmEndDate = MiscUtils.GetDateTimeFromTwoInts(trigger.EndYear, trigger.EndMonth, 
						trigger.EndDay, 23, 59, 59);
				}
				else
				{
                    tmEndDate = MiscUtils.GetDateTimeFromTwoInts(DateTime.MaxValue.Year, DateTime.MaxValue.Month, 
						DateTime.MaxValue.Day, 23, 59, 59);
				}

                // For a repeating trigger, the end time is start plus MinutesDuration, and it is
                // merged into the end date only if it falls on the same day. A 09:00 start with
                // 120 minutes gives 11:00 and is merged; a 23:00 start with 120 minutes crosses
                // midnight and leaves the end unchanged.
                if (trigger.MinutesInterval > 0)
				{
					DateTime tmEndDateConst = tmStartDate.AddMinutes(trigger.MinutesDuration);
                    if (tmEndDateConst.Day == tmStartDate.Day)
                    {
						tmEndDate = MiscUtils.CreateDate(tmEndDate, tmEndDateConst);
					}
				}

                Server.RefreshServerDateTime();
                // Triggers that have already ended by server time are skipped, but i still
                // increases, so the IDs stay equal to trigger positions.
                if (tmEndDate >= Server.ServerDateTime)
                {
                    STSchedule stSchedule = new STSchedule(this, id, m_task);
                    stSchedule.ID = i;
                    stSchedule.ActiveStartDateTime = tmStartDate;
                    stSchedule.ActiveEndDateTime = tmEndDate;
                    // Duration and sub-day frequency are set only when the trigger repeats within
                    // the day; otherwise they are 0 and Once.
                    stSchedule.Duration = trigger.MinutesInterval > 0 ? trigger.MinutesDuration : 0;
                    SetFI(trigger, stSchedule);
                    stSchedule.FrequencySubDayInterval = trigger.MinutesInterval;
                    stSchedule.FrequencySubDay = trigger.MinutesInterval > 0 ? ScheduleFrequencySubDay.Minute : ScheduleFrequencySubDay.Once;
                    stSchedule.FrequencyType = GetFT(trigger.TriggerType);
                    // Every schedule added here is marked enabled, whatever the trigger's own
                    // flags say.
                    stSchedule.IsEnabled = true;

                    Schedules.Add(stSchedule);
                }
				i++;
			}
			Logger.Instance.Write("End method STJob.FillSchedules()");
		}

        public void FillJobHistory()
        {
        }	

		/// <summary>
		/// Sets frequency interval.
		/// </summary>
		/// <param name="trigger">Trigger object.</param>
		/// <param name="jmSchedule">JMSchedule object.</param>
	    protected void SetFI(Trigger trigger, JMSchedule jmSchedule)
	    {
			Logger.Instance.Write("Start method STJob.SetFI(Trigger trigger, JMSchedule jmSchedule)", MiscUtils.IsNull(trigger), MiscUtils.IsNull(jmSchedule));
			// Only the Daily, Weekly and monthly trigger types set fields here; other types, or
			// InvokeInfo of an unexpected type, leave the schedule's frequency fields untouched.
			switch(trigger.TriggerType)
			{
			   case TriggerTypes.Daily:
				{
					Daily daily = trigger.InvokeInfo as Daily;
					if (daily != null)
					{
					jmSchedule.FrequencyInterval = daily.DaysInterval;
					}
				   break;
				}
			   case TriggerTypes.Weekly:
				{
					Weekly weekly = trigger.InvokeInfo as Weekly;
					if (weekly != null)
					{
					// The days-of-week value is stored as a plain integer, unchanged.
					jmSchedule.FrequencyInterval = (int)weekly.DaysOfWeeks;
					jmSchedule.FrequencyRecurrenceFactor = weekly.WeeksInterval;
					}
				   break;
				}
			   case TriggerTypes.MonthlyDate:
				{
					MonthlyDate monthlyDate = trigger.InvokeInfo as MonthlyDate;
					if (monthlyDate != null)
					{
					// Taking log2 and adding 1 turns the highest set bit into a 1-based position:
					// 16 gives 4, then 5. With several bits set only the highest counts, so 20
					// also gives 5.
					double log = Math.Log((double)monthlyDate.Days, 2);
					jmSchedule.FrequencyInterval = (int)log + 1;
					jmSchedule.FrequencyRecurrenceFactor = (int)monthlyDate.Months;
					}
				   break;
				}
			   case TriggerTypes.MonthlyDow:
				{
					MonthlyDow monthlyDow = trigger.InvokeInfo as MonthlyDow;
					if (monthlyDow != null)
					{
					// The same highest-bit rule is applied to the days-of-week value as to monthly
					// dates.
					double log = Math.Log((double)monthlyDow.DaysOfWeek, 2);
					jmSchedule.FrequencyInterval = (int)log + 1;
					jmSchedule.FrequencyRecurrenceFactor = (int)monthlyDow.Months;
					// The WhichWeek number n becomes the single bit 1 << (n - 1), so week 3 maps
					// to 4.
					jmSchedule.FrequencyRelativeInterval = (ScheduleFrequencyRelativeInterval)(1 << ((int)monthlyDow.WhichWeek - 1));
					}
				   break;
				}

			}
			Logger.Instance.Write("End method STJob.SetFI(Trigger trigger, JMSchedule jmSchedule)");
		}

		/// <summary>
		/// Gets frequency type.
		/// </summary>
		/// <param name="FT">Trigger type of the task.</param>
		/// <returns><B>ScheduleFrequencyType.</B></returns>
        protected ScheduleFrequencyType GetFT(TriggerTypes FT)
	    {
		    Logger.Instance.Write("Start method STJob.GetFT(TriggerTypes FT)", FT.ToString());
			ScheduleFrequencyType rt;
			switch(FT)
			{
				case TriggerTypes.At_Logon:
					rt = ScheduleFrequencyType.EventAtLogon;
					break;
				case TriggerTypes.At_SystemStart:
					rt = ScheduleFrequencyType.Autostart;
					break;
			    case TriggerTypes.When_IdleTime:
					rt = ScheduleFrequencyType.OnIdle;
					break;
			    case TriggerTypes.Daily:
					rt = ScheduleFrequencyType.Daily;
					break;
			    case TriggerTypes.MonthlyDate:
					rt = ScheduleFrequencyType.Monthly;
					break;
			    case TriggerTypes.MonthlyDow:
					rt = ScheduleFrequencyType.MonthlyRelative;
					break;
			    case TriggerTypes.Once:
					rt = ScheduleFrequencyType.OneTime;
					break;
			    case TriggerTypes.Weekly:
					rt = ScheduleFrequencyType.Weekly;
					break;
				default:
					// An unmapped trigger type throws, and the exception propagates out of
					// FillSchedules, leaving Schedules only partly filled.
					throw new Exception("Error in STJob.GetFTFromInt.");
			}
			Logger.Instance.Write("End method STJob.GetFT(TriggerTypes FT)");
			return rt;
		}

        #region DORMEVAN SENSOR CODES
        /// <summary>
        /// Raised by OnJobChanged after the task dialog closes with OK.
        /// </summary>
        public event JobEventHandler JobChanged;        

        /// <summary>
        /// Job Status changed flag.
        /// </summary>
        public bool JobStatusMustBeUpdated
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as the local time but is replaced with server time by StartMonitoringJob, so that
        /// later comparisons use the server's clock.
        /// </summary>
        private DateTime MonitoringStartTime = DateTime.Now;
        /// <summary>
        /// Start to monitor the job status
        /// </summary>
        private void StartMonitoringJob()
        {
            try
            {
                MonitoringStartTime = Server.ServerDateTime;
                // If the server time cannot be read, monitoring is not armed and the error is
                // logged.
                JobStatusMustBeUpdated = true;
            }
            catch (Exception e)
            {
                Logger.Instance.WriteErr(e);
                JobStatusMustBeUpdated = false;
            }
        }

        /// <summary>
        /// Update the job status until LastRunTime 
        /// </summary>
        /// <returns></returns>
        public bool UpdateRunningJobStatus()
        {
            // Returns true when monitoring was armed on entry and false otherwise; each armed call
            // reloads the task. A successful reload ends monitoring at once. If the reload throws,
            // monitoring stops only once the job is not running and either its last run is after
            // the monitoring start or more than 30 seconds of server time have passed. Any other
            // exception also ends monitoring.
            if (JobStatusMustBeUpdated)
            {
                try
                {
                    bool qinishedDruingSomeSeconds = false;
                    try
                    {
                        this.UpdateTask();
                    }
                    catch
                    {
                        qinishedDruingSomeSeconds = true;
                    }
                    if (qinishedDruingSomeSeconds)
                    {
                        if (LastRunDate > MonitoringStartTime && !IsExecution)
                        {
                            JobStatusMustBeUpdated = false;
                        }
                        else if (Server.ServerDateTime.Subtract(MonitoringStartTime).TotalSeconds > 30
                            && !IsExecution)
                        {
                            JobStatusMustBeUpdated = false;
                        }
                    }
                    else
                    {
                        JobStatusMustBeUpdated = false;
                    }
                }
                catch (Exception)
                {                 
                    JobStatusMustBeUpdated = false;
                }
                return true;
            }
            else
            {
                return false;
            }                
        }
        #endregion
    }
}
