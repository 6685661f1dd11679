/*
 * Represents one SQL Server Agent job and keeps it in step with msdb through T-SQL strings run on
 * the shared Connection m_cn. UpdateProperties reads the job row from sp_help_job. FillFromServer
 * adds schedules and the last run duration. Steps and StepHistories are loaded on their first
 * access. Start and stop commands arm a polling flag that callers clear by calling
 * UpdateRunningJobStatus until it returns true. Schedule edits, step command changes and
 * delete-level changes are held locally (changedSchedules, originalSteps, DeleteLevelOriginal) and
 * only written back when Save runs.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;


namespace Quest.JobManagement.PL.Jobs
{
    public class JMJob : IJob 
    {
        private Servers.JMServer m_jsServer = null;
        private IScheduleCol	m_scSchedules = null;
		private string m_sName = String.Empty;
		private string m_sID = String.Empty;
        private TimeSpan m_dtDuration;
        private string m_sOwner;
        private string m_sDescription;
        private bool m_bEnabled;
        private bool m_bHasSchedule;
        private DateTime m_sDateCreated;
        private DateTime m_sDateLastModified;
        /// <summary>
        /// DateTime.MaxValue marks a job with no known last run; FillJobHistory and
        /// UpdateRunningJobStatus test for this value before using the date.
        /// </summary>
        private DateTime m_dLastRunDate = DateTime.MaxValue;
        private DateTime m_dNextRunDate = new DateTime();
        private LastResult m_LastResult = LastResult.Unknown;
        /// <summary>
        /// Connection shared by every command builder and fill method below; all msdb queries and
        /// updates in this class go through it.
        /// </summary>
        private Connection m_cn = null;
        private bool m_bIsExecution = false;

        /// <summary>
        /// Defaults to Remote; nothing in this class reads it, it is only stored and exposed
        /// through TypeJob.
        /// </summary>
        private LSTypeJob m_TypeJob = LSTypeJob.Remote;

        protected JMJob(Connection cn, Servers.JMServer jsServer, string sName, string sID)
        {
            Logger.Instance.Write("Start constructor JMJob(Connection cn, JMServer jsServer, String sName, String sID)",
                new string[] { MiscUtils.IsNull(cn),
                                MiscUtils.IsNull(jsServer), sName, sID });
            m_cn = cn;
			m_scSchedules = new JMScheduleCol();
			m_jsServer = jsServer;
			m_sName = sName;
			m_sID = sID;
		    // A new job starts at DeleteLevel.Never until UpdateProperties reads the real value
		    // from the server row.
		    this.DeleteLevel = DeleteLevel.Never;
            Logger.Instance.Write("End constructor JMJob");
        }

        /// <summary>
        /// Protected factory, so instances are created from within this class or a derived one; it
        /// only logs and calls the constructor.
        /// </summary>
        protected static JMJob Instance(Connection cn, Servers.JMServer jsServer, string sName, string sID)
        {
            Logger.Instance.Write("Start method JMJob.Instance",
                        new string[] { MiscUtils.IsNull(cn),
                                    MiscUtils.IsNull(jsServer), sName, sID });
            return new JMJob(cn, jsServer, sName, sID);
        }
        #region IJob Members

        public string Name
		{
			get
			{
				return m_sName;
			}
			set
			{
				m_sName = value;
			}
		}

		public string ID
		{
			get
			{
				return m_sID;
			}
			set
			{
				m_sID = value;
			}
		}

		public IServer Server
		{
			get
			{
				return m_jsServer;
			}
		}

		public IScheduleCol Schedules
		{
			get
			{
				return m_scSchedules;
			}
		}

        public string ExtraInfo
        {
            get
            {
                return String.Empty;
            }
        }

        private IStepCol m_Steps = null;
        public IStepCol Steps
        {
            get
            {
                // Lazy load: the first access creates the collection and then queries the server
                // through FullSteps, which needs m_Steps to be non-null already. Later accesses
                // return the cached collection without a new query.
                if (m_Steps == null)
                {
                    m_Steps = new JMStepCol();
                    FullSteps();
                }
                return m_Steps;
            }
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
                return m_sOwner;
            }
            set
            {
                m_sOwner = value;
            }
        }

        public bool HasSchedule
        {
            get
            {
                return m_bHasSchedule;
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
                return m_sDescription;
            }
            set
            {
                m_sDescription = value;
            }
        }

        public bool Enabled
        {
            get
            {
                return m_bEnabled;
            }
            set
            {
                m_bEnabled = value;
            }
        }

        /// <summary>
        /// Holds the job type as a raw int; it is set either by SetJobType or from the type column
        /// in UpdateProperties.
        /// </summary>
        private int m_jobType = 0;

        public int Type
        {
            get
            {
                return m_jobType;
            }
        }
        internal void SetJobType(int Value)
        {
            m_jobType = Value;
        }
        public DateTime LastRunDate
        {
            get
            {
                return m_dLastRunDate;
            }
            set
            {
                m_dLastRunDate = value;
            }
        }

        public DateTime NextRunDate
        {
            get
            {
                return m_dNextRunDate;
            }
            set
            {
                m_dNextRunDate = value;
            }
        }

        public LastResult LastResult
        {
            get
            {
                return m_LastResult;
            }
            set
            {
                m_LastResult = value;
            }
        }

        public bool IsExecution
        {
            get
            {
                return m_bIsExecution;
            }
            set
            {
                m_bIsExecution = value;
            }
        }

        public bool IsMaintainPlan { get; set; }


        /// <summary>
        /// Starts as local time but is replaced with Server.ServerDateTime in StartMonitoringJob,
        /// so UpdateRunningJobStatus compares server clock values only.
        /// </summary>
        private DateTime MonitoringStartTime = System.DateTime.Now;


        #region private


        private List<IStepHistory> m_StepHistories = null;
        public List<IStepHistory> StepHistories
        {
            get
            {
                // Loaded on first access, like Steps; FillStepHistory clears and fills this list,
                // so the list must exist before that call.
                if (m_StepHistories == null)
                {
                    m_StepHistories = new List<IStepHistory>();
                    FillStepHistory();
           
                }
                return m_StepHistories;
            }
        }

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
		#endregion
		#endregion

		#region Methods


        public DeleteLevel DeleteLevel
        {
            get;
            set;
        }
        
        private DeleteLevel DeleteLevelOriginal;
        /// <summary>
        /// Sets both the current and the baseline level, so Save sees no difference and sends no
        /// sp_update_job for this value.
        /// </summary>
        public void SetDeleteLevel(DeleteLevel level)
        {
            this.DeleteLevelOriginal = level;
            this.DeleteLevel = level;
        }

      
		/// <summary>
		/// Opens the job properties form for this job by name through the server's JobFormCaller
		/// and returns that call's result.
		/// </summary>
		public bool CallChangeJobForm()
        {
            Logger.Instance.Write("Start method JMJob.CallChangeJobForm");
            Logger.Instance.Write("Calling job form for job " + Name + " on server " + m_cn.Server);
            return m_jsServer.JobFormCaller.CallJobProperties(Name, false);
        }

		public bool CallChangeSheduleForm(int iSheduleID)
        {
            Logger.Instance.Write("Start method JMJob.CallChangeSheduleForm(int iSheduleID)",
                new string[] { iSheduleID.ToString() });
            Logger.Instance.Write("Calling scheduler form for job " + Name + " on server " + m_cn.Server);
			return m_jsServer.JobFormCaller.CallScheduleProperties(Name, iSheduleID);
		}

        public bool CallChangeJobStepForm(int iStepID)
        {
            Logger.Instance.Write("Start method JMJob.CallChangeJobStepForm(int iStepID)",
                new string[] { iStepID.ToString() });
            Logger.Instance.Write("Calling step form for job " + Name + " on server " + m_cn.Server);
            return m_jsServer.JobFormCaller.CallJobStepProperties(Name, iStepID);
        }

		/// <summary>
		/// Starts the job by ID with sp_start_job and then arms status polling. A failure is logged
		/// and rethrown, so monitoring is never armed for a start that failed.
		/// </summary>
		public void StartJobOnServer()
		{
			Logger.Instance.Write("Start method JMJob.StartJobOnServer()");
            Logger.Instance.Write("Starting job " + Name + " on server " + m_cn.Server);

            try
            {
                string strCmd = StartJobSQLCmd();
			    m_cn.ExecuteNonQuery(strCmd);
                StartMonitoringJob();
            }
            catch(Exception e)
            {
                Logger.Instance.WriteErr(e);
                throw; 
            }
            Logger.Instance.Write("End method JMJob.StartJobOnServer()");
		}

        /// <summary>
        /// Stops the job with sp_stop_job and rearms polling so the caller can watch the job wind
        /// down. Unlike StartJobOnServer, an exception here is logged and not rethrown.
        /// </summary>
        public void StopJobOnServer()
        {
            Logger.Instance.Write("Start method JMJob.StopJobOnServer()");
            Logger.Instance.Write("Stopping job " + Name + " on server " + m_cn.Server);
            try 
            {
                string strCmd = StopJobSQLCmd();
                m_cn.ExecuteNonQuery(strCmd);
                StartMonitoringJob();
            }
            catch (Exception e)
            {
                Logger.Instance.WriteErr(e);
            } 
            Logger.Instance.Write("End method JMJob.StopJobOnServer()");
        }

        public void EnableJobOnServer()
        {
            Logger.Instance.Write("Enabling job " + Name + " on server " + m_cn.Server);
            string strCmd = EnableJobSQLCmd(true);
            m_cn.ExecuteNonQuery(strCmd);
        }

        /// <summary>
        /// The server rename runs first; the local Name is only changed if ExecuteNonQuery returns
        /// without throwing.
        /// </summary>
        public void RenameJob(string newName)
        {
            Logger.Instance.Write("Renaming job {0} to {1} on server {2}", new string[] { this.Name, newName, m_cn.Server });
            string strCmd = RenameJobSQLCmd(newName);
            m_cn.ExecuteNonQuery(strCmd);
            this.Name = newName;
        }

        public void DisableJobOnServer()
        {
            Logger.Instance.Write("Start method JMJob.DisableJobOnServer()");
            Logger.Instance.Write("Disabling job " + Name + " on server " + m_cn.Server);
            string strCmd = EnableJobSQLCmd(false);
            m_cn.ExecuteNonQuery(strCmd);
            Logger.Instance.Write("End method JMJob.DisableJobOnServer()");
        }

        /// <summary>
        /// Polling flag: true while a start or stop is being watched. UpdateRunningJobStatus clears
        /// it once the job settles.
        /// </summary>
        public bool JobStatusMustBeUpdated { get; set; }
        /// <summary>
        /// Start monitoring current job execution.
        /// </summary>
        private void StartMonitoringJob()
	    {
            try
            {
                // The server clock is used so the start time can be compared with LastRunDate,
                // which is also a server time. If reading it throws, the flag stays false and no
                // polling happens.
                MonitoringStartTime = Server.ServerDateTime;
                JobStatusMustBeUpdated = true;
            }
            catch (Exception ex) 
            {
                Logger.Instance.WriteErr(ex);
                JobStatusMustBeUpdated = false;
            }
	    }

        /// <summary>
        /// Non-Blocking update of job status.
        /// </summary>
        /// <returns><c>true</c> - monitoring completed, <c>false</c> - need to check again chile.</returns>
        public bool UpdateRunningJobStatus()
        {
            // Returns false on every call made while monitoring is armed, including the call that
            // disarms it; only the next call returns true. Callers therefore poll until they get
            // true.
            if (JobStatusMustBeUpdated)
            {
                try
                {
                    bool statusUpdated = false;
                    try
                    {
                        // Any failure while reloading is swallowed here, which leaves
                        // statusUpdated false and ends monitoring in the else branch below.
                        statusUpdated = UpdateProperties();
                    }
                    catch { }
                    if (statusUpdated)
                    {
                        // Monitoring ends when the job has finished a run after monitoring began,
                        // or when more than 30 server seconds have passed with the job idle. For
                        // example, started at 10:00:00 and idle at 10:00:31 ends it. A job that
                        // still reports executing keeps monitoring active however long it runs.
                        if ((LastRunDate != DateTime.MaxValue) && (LastRunDate > MonitoringStartTime) && (!IsExecution))
                        {
                            JobStatusMustBeUpdated = false;
                        }
                        else
                            if ((Server.ServerDateTime.Subtract(MonitoringStartTime).TotalSeconds > 30.0) && (!IsExecution))
                            {
                                JobStatusMustBeUpdated = false;
                            }
                    }
                    else
                    {
                        // No row came back for the job, so there is nothing left to watch.
                        JobStatusMustBeUpdated = false;
                    }
                }
                catch (Exception)
                {
                    // Covers exceptions thrown outside the inner try, such as reading
                    // Server.ServerDateTime.
                    JobStatusMustBeUpdated = false;
                }
                return false;
            }
            return true;
        }

        private bool UpdateProperties()
        {
            // Becomes true only if sp_help_job returned at least one row; FillFromServer treats
            // false as "job does not exist".
            bool isExecution = false;
            Logger.Instance.Write("Start method JMJob.UpdateProperties()");
            string strCmd = GetJobSQLCmd();
            DataSet ds = m_cn.ExecuteDataSetQuery(strCmd);
            Logger.Instance.Write("method JMJob.UpdateProperties() after m_cn.ExecuteDataSetQuery(strCmd)");
            if (ds.Tables.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                foreach (DataRow dr in dt.Rows)
                {
                    Logger.Instance.Write("Filling properties for job " + Name + " on server " + m_cn.Server);
                    // Direct unboxing casts need the exact column types (DateTime, int, and byte
                    // for enabled); any other type throws InvalidCastException.
                    m_sDateCreated = (DateTime)dr[Common.date_created];
                    m_sDateLastModified = (DateTime)dr[Common.date_modified];
                    m_sOwner = dr[Common.owner].ToString();
                    m_bHasSchedule = (int)dr[Common.has_schedule] > 0;
                    m_bEnabled = ((byte)dr[Common.enabled]) == 1;
                    m_sDescription = dr[Common.description].ToString();
                    int iLastRunDate = (int)dr[Common.last_run_date];
                    int iLastRunTime = (int)dr[Common.last_run_time];
                    // LastRunDate only changes when both the date and time integers are nonzero;
                    // otherwise it keeps its earlier value, which starts as MaxValue. NextRunDate
                    // follows the same rule below.
                    if ((iLastRunDate != 0 && iLastRunTime != 0))
                    {
                        LastRunDate = MiscUtils.GetDateTimeFromTwoInts(iLastRunDate, (int)dr[Common.last_run_time]);
                    }
                    int iNextRunDate = (int)dr[Common.next_run_date];
                    int iNextRunTime = (int)dr[Common.next_run_time];
                    if ((iNextRunDate != 0 && iNextRunTime != 0))
                    {
                        NextRunDate = MiscUtils.GetDateTimeFromTwoInts(iNextRunDate, iNextRunTime);
                    }
                    m_jobType = (int)dr[Common.type];
                    // Name and ID are overwritten from the row. A job built with only a name
                    // therefore gets its ID here, which every ID-based command below needs.
                    m_sName = dr[Common.name].ToString();
                    m_sID = dr[Common.job_id].ToString();

                    LastResult = GetLastResult((int)dr[Common.last_run_outcome]);
                    IsExecution = (int)dr[Common.current_execution_status] == 1;

                    // Reading the level also resets the baseline, so a reload drops any unsaved
                    // delete-level change.
                    DeleteLevel = (DeleteLevel)dr[Common.deleteLevel];
                    this.DeleteLevelOriginal = this.DeleteLevel;

                    // Must come after m_sID is set from the row, because the maintenance plan
                    // query filters on ID. Any subplan row marks the job as part of a maintenance
                    // plan.
                    strCmd = GetMaintPlanSQLCmd();
                    DataTable subplans = m_cn.ExecuteTableQuery(strCmd);
                    IsMaintainPlan = subplans.Rows.Count > 0;

                    isExecution = true;
                }
            }
            Logger.Instance.Write("End method JMJob.UpdateProperties()");
            return isExecution;
        }

		public void FillFromServer()
		{
            Logger.Instance.Write("Start method JMJob.FillFromServer()");
			// Schedules and history are only loaded for an existing job. Both depend on the values
			// just read: FillSchedules on HasSchedule and FillJobHistory on LastRunDate.
			bool bIsJobExist = UpdateProperties();
            if (bIsJobExist)
            {
                Logger.Instance.Write("method JMJob.FillFromServer() before FillSchedules()");
                FillSchedules();
                Logger.Instance.Write("method JMJob.FillFromServer() after FillSchedules()");

                Logger.Instance.Write("method JMJob.FillFromServer() before FillJobHistory()");
                FillJobHistory();
                Logger.Instance.Write("method JMJob.FillFromServer() after FillJobHistory()");
            }
            Logger.Instance.Write("End method JMJob.FillFromServer()");
		}

		/// <summary>
		/// Maps a raw last_run_outcome code to LastResult; any value not defined in the enum
		/// becomes Unknown.
		/// </summary>
		static public LastResult GetLastResult(int Value)
		{
            Logger.Instance.Write("Start method JMJob.GetLastResult(int Value)", new string[] { Value.ToString() });
			if (Enum.IsDefined(typeof(LastResult), Value))
			{
				return (LastResult)Value;
			}
			else
			{
				return LastResult.Unknown;
			}
		}


		/// <summary>
		/// Returns a fragment that starts with a comma, so it can be appended as the last argument
		/// list of the sp_update_schedule call built below.
		/// </summary>
		protected virtual string GetEndDateTime(DateTime dt)
        {
            Logger.Instance.Write("Start method JMJob.GetEndDateTime(DateTime dt)",
                        new string[] { dt.ToShortTimeString() });
            string strCmd = "";
            strCmd = String.Format(", @active_end_date = {0}, @active_end_time = {1}",
                MiscUtils.GetDate(dt), MiscUtils.GetTime(dt));
            return strCmd;
        }

        protected virtual string GetUpdateScheduleSQLCommand(ISchedule shedule)
        {
            Logger.Instance.Write("Start method JMJob.GetUpdateScheduleSQLCommand(ISchedule shedule)",
                new string[] { MiscUtils.IsNull(shedule) });
            // Builds sp_update_schedule for the schedule's ID with its active start and the end
            // fragment from GetEndDateTime, which a subclass may override.
            string strCmd =
                string.Format("msdb..sp_update_schedule @schedule_id = {0}, @active_start_date = {1}, @active_start_time = {2}{3}",
                                shedule.ID, MiscUtils.GetDate(shedule.ActiveStartDateTime), MiscUtils.GetTime(shedule.ActiveStartDateTime), 
                                GetEndDateTime(shedule.ActiveEndDateTime));
            return strCmd;
        }

		/// <summary>
		/// Writes the schedule's current active window to the server straight away, without going
		/// through changedSchedules.
		/// </summary>
		public void MoveShedule(ISchedule shedule)
		{
			Logger.Instance.Write("Start method JMJob.MoveShedule(ISchedule shedule)",
                        new string[] { MiscUtils.IsNull(shedule) });
            string strCmd = GetUpdateScheduleSQLCommand(shedule);
			m_cn.ExecuteNonQuery(strCmd);
			Logger.Instance.Write("End method JMJob.MoveShedule(ISchedule shedule)");
		}

		/// <summary>
		/// Moves a schedule to another server by copying the whole job there by name, finding the
		/// matching schedule in the copy, and applying the new active window to it. The ID of
		/// sheduleNew is replaced with the copy's schedule ID.
		/// </summary>
		public void MoveShedule(IServer server, ISchedule sheduleNew)
        {
			Logger.Instance.Write("Start method JMJob.MoveShedule(IServer server, ISchedule sheduleNew)",
				            new string[]{MiscUtils.IsNull(server), MiscUtils.IsNull(sheduleNew)});
            // The old schedule is looked up in this job before the copy, so it can be matched
            // against the target job's schedules later.
            ISchedule sheduleOld = Schedules.GetShedule(sheduleNew.ID);
            JMException msdbException = null;
            try
            {
                Quest.DBAdmin.MsSql.SqlNsJM.Helper.CopyJob.Copy(m_jsServer, server, Name);
            }
            catch (JMException msdbe)
            {
                // FailureID is treated as non-fatal: the move continues and the exception is
                // rethrown only after the schedule has been updated. Any other JMException is
                // rethrown at once.
                if (msdbe.JMResult == JMResult.FailureID)
                {
                    Logger.Instance.WriteWrn(msdbe.Message);
                    msdbException = msdbe; 
                }
                else
                {
                    Logger.Instance.WriteErr(msdbe);
                    throw;
                }
            }

            // Reloads the job on the target server so the lookup by name below sees the copied job
            // and its schedules.
            server.FillJobFromServer(Name);
            IJob job = server.Jobs[Name];
            if (job != null)
            {
                // GetLocalCopy finds the target-side counterpart of the old schedule; when none is
                // found, sheduleNew keeps its own ID.
                ISchedule sh = job.Schedules.GetLocalCopy(sheduleOld);
                if (sh != null)
                {
                    sheduleNew.ID = sh.ID;
                }
                job.MoveShedule(sheduleNew);
            }
            if (msdbException != null)
            {
                Logger.Instance.WriteWrn(msdbException.Message);
                throw msdbException;
            }
			Logger.Instance.Write("End method JMJob.MoveShedule(IServer server, ISchedule sheduleNew)");
		}

		/// <summary>
		/// Returns false when the target server already lists a job with this name; otherwise true.
		/// </summary>
		public bool CanCopyTo(IServer server)
		{
			bool bResult = true;
			if (server.Jobs[this.Name] != null)
			{
				bResult = false;
			}
			return bResult;
		}

		/// <summary>
		/// Copies the job by name to the target server and reloads it there. On a FailureID the
		/// target is still reloaded, so its job list reflects whatever was created; the exception
		/// is rethrown in every case.
		/// </summary>
		public void CopyJob(IServer server)
		{
			Logger.Instance.Write("End method JMJob.CopyJob(IServer server)",
                        new string[] { MiscUtils.IsNull(server) });

            try
            {
                Quest.DBAdmin.MsSql.SqlNsJM.Helper.CopyJob.Copy(m_jsServer, server, Name);
                server.FillJobFromServer(Name);
            }
            catch (JMException msdbe)
            {
                if (msdbe.JMResult == JMResult.FailureID)
                {
                    Logger.Instance.WriteWrn(msdbe.Message);
                    server.FillJobFromServer(Name);
                }
                Logger.Instance.WriteErr(msdbe);
                throw msdbe;
            }

            Logger.Instance.Write("End method JMJob.CopyJob(IServer server)");
		}

		/// <summary>
		/// Copies the job first and only then deletes it from this server and removes it from this
		/// server's list, so the job is not removed after a failed copy.
		/// </summary>
		public void MoveJob(IServer server)
		{
			Logger.Instance.Write("Start method JMJob.MoveJob(IServer server)",
                        new string[] { MiscUtils.IsNull(server) });

            try
            {
                CopyJob(server);
                m_jsServer.DeleteJobFromServer(this);
                m_jsServer.Jobs.Remove(this);
            }
            catch (JMException msdbe)
            {
                // CopyJob rethrows FailureID after reloading the target, so the source job is
                // still deleted here before the exception goes on to the caller.
                if (msdbe.JMResult == JMResult.FailureID)
                {
                    Logger.Instance.WriteWrn(msdbe.Message);
                    m_jsServer.DeleteJobFromServer(this);
                    m_jsServer.Jobs.Remove(this);
                }
                Logger.Instance.WriteErr(msdbe);
                throw msdbe;
            }
			Logger.Instance.Write("End method JMJob.MoveJob(IServer server)");
		}

		/// <summary>
		/// Deletes the schedule on the server, then removes it from the local collection and from
		/// the pending edits, so Save does not run a script for a schedule that no longer exists.
		/// </summary>
		public void DeleteShedule(ISchedule shedule)
		{
			Logger.Instance.Write("Start method JMJob.DeleteShedule(ISchedule shedule))",
                        new string[] { MiscUtils.IsNull(shedule) });
			string strCmd = GetScheduleDelSQLCmd(shedule);
			m_cn.ExecuteNonQuery(strCmd);
			Schedules.Remove(shedule);
			if (changedSchedules.ContainsKey(shedule))
			{
				changedSchedules.Remove(shedule);
			}
			Logger.Instance.Write("End method JMJob.DeleteShedule(ISchedule shedule))");
		}

        /// <summary>
        /// Each ID-based builder uses the upper-cased ID inside quotes. The name-based builders
        /// pass names through MiscUtils.DoubleQuota and place them inside N'...'.
        /// </summary>
        protected virtual string StopJobSQLCmd()
        {
            Logger.Instance.Write("Start method JMJob.StopJobSQLCmd()");
            Logger.Instance.Write("ID :", ID);
            return string.Format("EXEC msdb..sp_stop_job @job_id = '{0}'", ID.ToUpper());
        }

        protected virtual string StartJobSQLCmd()
        {
            Logger.Instance.Write("Start method JMJob.StartJobSQLCmd()");
            Logger.Instance.Write("ID :", ID);
            return String.Format("EXEC msdb..sp_start_job @job_id = '{0}'", ID.ToUpper());
        }

		/// <summary>
		/// Static overload that starts a job by name, for callers that have no JMJob instance.
		/// </summary>
		public static string StartJobSQLCmd(string jobName)
		{
            Logger.Instance.Write("Start method JMJob.StartJobSQLCmd(string jobName)",
                                jobName);
            return String.Format("EXEC msdb..sp_start_job @job_name = N'{0}'", MiscUtils.DoubleQuota(jobName));
		}

		protected virtual string EnableJobSQLCmd(bool bIsEnable)
		{
			Logger.Instance.Write("Start method JMJob.EnableJobSQLCmd(bool bIsEnable)",
				bIsEnable.ToString());
			// The bool is written as 1 or 0 for the @enabled argument.
			return String.Format("EXEC msdb..sp_update_job @job_id = '{0}', @enabled = {1}", ID.ToUpper(), bIsEnable == true ? 1 : 0);
		}

        protected virtual string RenameJobSQLCmd(string newName)
        {
            Logger.Instance.Write("Start method JMJob.RenameJobSQLCmd({0})", newName);
            return String.Format("EXEC msdb..sp_update_job @job_id = '{0}', @new_name = N'{1}'", ID.ToUpper(), MiscUtils.DoubleQuota(newName));
        }

        protected virtual string GetChangeJobCommandSQL(int stepID, string command)
        {
            Logger.Instance.Write("Start method JMJob.GetChangeJobCommandSQL");
            return String.Format("EXEC msdb..sp_update_jobstep @job_id = '{0}', @step_id = {1}, @command = N'{2}'",
                                 ID.ToUpper(), stepID, MiscUtils.DoubleQuota(command));
        }

        /// <summary>
        /// Sends the current DeleteLevel as its integer value; Save calls it only when the level
        /// differs from DeleteLevelOriginal.
        /// </summary>
        protected virtual string GetChangeDeleteLvelCommandSQL()
        {
            return String.Format("msdb.dbo.sp_update_job @job_id = '{0}', @delete_level = {1}",
                                 ID.ToUpper(), (int) DeleteLevel);
        }
		protected virtual string GetJobSchedSQLCmd()
		{
			Logger.Instance.Write("Start method JMJob.GetJobSchedSQLCmd()");
			Logger.Instance.Write("ID :", ID);
			return String.Format("EXEC msdb..sp_help_jobschedule @job_id = '{0}', @include_description = 1", ID.ToUpper());
		}

		protected virtual string GetJobStepsSQLCmd()
		{
			Logger.Instance.Write("Start method JMJob.GetJobStepsSQLCmd()");
			Logger.Instance.Write("ID :", ID);
			return String.Format("EXEC msdb..sp_help_jobstep @job_id = '{0}'", ID.ToUpper());
		}

		/// <summary>
		/// Asks for job-outcome history rows (step_id 0) starting from LastRunDate, so
		/// FillJobHistory reads the latest run first. It is only called when LastRunDate is not
		/// MaxValue.
		/// </summary>
		protected virtual string GetJobHistorySQLCmd()
		{
			Logger.Instance.Write("Start method JMJob.GetJobHistorySQLCmd()");
			Logger.Instance.Write("ID :, LastRunDate: ", ID, LastRunDate.ToShortTimeString());
			return String.Format("EXEC msdb..sp_help_jobhistory @step_id = 0, @job_id = '{0}', @start_run_date = {1}, @start_run_time = {2}"
                ,ID.ToUpper(), MiscUtils.GetDate(LastRunDate), MiscUtils.GetTime(LastRunDate));
		}

		protected virtual string GetJobSQLCmd()
		{
			Logger.Instance.Write("Start method JMJob.GetJobSQLCmd())");
			Logger.Instance.Write("ID :, Name: ", ID, m_sName);
			// Looks the job up by ID when one is known, and by name otherwise, such as for a job
			// created with an empty ID.
			if (m_sID != String.Empty)
			{
				return String.Format("EXEC msdb..sp_help_job @job_id = '{0}'", ID.ToUpper());
			}
			else
			{
				return String.Format("EXEC msdb..sp_help_job @job_name = N'{0}'", MiscUtils.DoubleQuota(m_sName));
			}
		}

        protected virtual string GetMaintPlanSQLCmd()
        {
            Logger.Instance.Write("Start method JMJob.GetMaintPlanSQLCmd()");
            return String.Format("select job_id from msdb.dbo.sysmaintplan_subplans where job_id = '{0}' GROUP BY job_id", ID.ToUpper());
        }

		protected virtual string GetScheduleDelSQLCmd(ISchedule shedule)
		{
			Logger.Instance.Write("Start method JMJob.GetScheduleDelSQLCmd(ISchedule shedule)",
				MiscUtils.IsNull(shedule));
			return String.Format("EXEC msdb..sp_delete_schedule @schedule_id = {0}, @force_delete = 1", shedule.ID);
		}

		/// <summary>
		/// Requests the full history for the job without a step filter; FillStepHistory reads it.
		/// </summary>
		protected virtual string GetStepHistorySQLCmd()
		{
			Logger.Instance.Write("Start method JMJob.GetStepHistorySQLCmd()");
			Logger.Instance.Write("ID :", ID);
			return String.Format("EXEC msdb..sp_help_jobhistory @job_id = '{0}', @mode = N'FULL'", ID.ToUpper());
		}
		#endregion
		/// <summary>
		/// Sets Duration from the first history row only. A job with no recorded run, or a first
		/// row with zero duration, leaves Duration unchanged.
		/// </summary>
		public virtual void FillJobHistory()
		{
			Logger.Instance.Write("Start method JMJob.FillJobHistory()");
			if(LastRunDate != DateTime.MaxValue)
			{
                Logger.Instance.Write("Filling job duration from history for job " + Name + " on server " + m_cn.Server);
                string strCmd = GetJobHistorySQLCmd();
				DataTable dt = m_cn.ExecuteTableQuery(strCmd);
				foreach (DataRow dr in dt.Rows)
				{
					int iRunDuration = (int)dr[Common.run_duration];
					if ( iRunDuration == 0)
					{
						break;
					}
					// run_duration is packed as HHMMSS digits. For example, 13025 gives
					// 13025/10000 = 1 hour, (13025 % 10000)/100 = 30 minutes and 13025 % 100 = 25
					// seconds.
					Duration = (new TimeSpan(iRunDuration / 10000, 
						(iRunDuration % 10000) / 100, iRunDuration % 100) );
					break;
				}
			}
			Logger.Instance.Write("End method JMJob.FillJobHistory()");
		}

		/// <summary>
		/// Rebuilds the schedule collection from the server and drops any pending schedule edits,
		/// because changedSchedules is cleared at the end.
		/// </summary>
		public virtual void FillSchedules()
		{
			Logger.Instance.Write("Start method JMJob.FillSchedules()");
			// Cleared even when HasSchedule is false, so a job with no schedule ends up with an
			// empty collection.
			Schedules.Clear();
			if (HasSchedule)
			{
                string strCmd = GetJobSchedSQLCmd();
                DataTable dt = m_cn.ExecuteTableQuery(strCmd);
				foreach (DataRow dr in dt.Rows)
				{
					string strName = dr[Common.schedule_name].ToString();
					Logger.Instance.Write("Filling properties for schedule " + strName + " of job " + Name + " on server " + m_cn.Server);
					DateTime activeStart = MiscUtils.GetDateTimeFromTwoInts((int)dr[Common.active_start_date], (int)dr[Common.active_start_time]);
					DateTime activeEnd = MiscUtils.GetDateTimeFromTwoInts((int)dr[Common.active_end_date], (int)dr[Common.active_end_time]);
					// Schedules whose active end is already past on the server clock are skipped.
					// Missing freq_* enum values fall back to First, Once and OneTime through the
					// GetXFromInt helpers.
					if (activeEnd >= Server.ServerDateTime)
					{
						JMSchedule shedule = new JMSchedule(this, strName);
						shedule.ID = (int)dr[Common.schedule_id];
						shedule.ActiveStartDateTime = activeStart;
						shedule.ActiveEndDateTime = activeEnd;
						shedule.FrequencyInterval = (int)dr[Common.freq_interval];
						shedule.FrequencyRecurrenceFactor = (int)dr[Common.freq_recurrence_factor];
						shedule.FrequencySubDayInterval = (int)dr[Common.freq_subday_interval];
						int iFRI = (int)dr[Common.freq_relative_interval];
						shedule.FrequencyRelativeInterval = GetFRIFromInt(iFRI);
						int iFSD = (int)dr[Common.freq_subday_type];
						shedule.FrequencySubDay = GetFSDFromInt(iFSD);
						int iFT = (int)dr[Common.freq_type];
						shedule.FrequencyType = GetFTFromInt(iFT);
						shedule.IsEnabled = ((int)dr[Common.enabled] == 1) ? true : false;
						Schedules.Add(shedule);
					}
				}
			}
			changedSchedules.Clear();
			Logger.Instance.Write("End method JMJob.FillSchedules()");
		}

        /// <summary>
        /// Snapshot of each loaded step's command, keyed by the step object. Save compares the
        /// current Command against it to decide which steps to update.
        /// </summary>
        readonly Dictionary<IStep, string> originalSteps = new Dictionary<IStep, string>();
        /// <summary>
        /// Requires m_Steps to be non-null; the Steps getter creates it before calling. Reloading
        /// clears both the collection and the snapshot.
        /// </summary>
        protected void FullSteps()
        {
            Logger.Instance.Write("Start method JMJob.FullSteps");
            originalSteps.Clear();
            m_Steps.Clear();

            string strCmd = GetJobStepsSQLCmd();
            DataTable dt = m_cn.ExecuteTableQuery(strCmd);
            foreach (DataRow dr in dt.Rows)
            {
                string strStepName = dr[Common.step_name].ToString();
                Logger.Instance.Write("Filling properties for step " + strStepName + " of job " + Name + " on server " + m_cn.Server);
                JMStep jmstep = new JMStep();
                jmstep.ID = (int)dr[Common.step_id];
                jmstep.IDJob = ID;
                jmstep.Name = strStepName;
                jmstep.SubSystem = dr[Common.subsystem].ToString();
                jmstep.SuccessAction = (Action)dr[Common.on_success_action];
                jmstep.FailureAction = (Action)dr[Common.on_fail_action];
                jmstep.Command = dr[Common.command].ToString();
                m_Steps.Add(jmstep);

                originalSteps[jmstep] = jmstep.Command;
            }
            Logger.Instance.Write("End method JMJob.FullSteps");
        }

        protected void FillStepHistory()
        {
            Logger.Instance.Write("Start method JMJob.FillStepHistory()");
            m_StepHistories.Clear();

            string strCmd = GetStepHistorySQLCmd();
            DataTable dt = m_cn.ExecuteTableQuery(strCmd);
            bool isAddRun = false;
            foreach (DataRow dr in dt.Rows)
            {
                JMStepHistory jmStepHistory = new JMStepHistory();
                int id = -1;
                // TryParse sets id to 0 when parsing fails, so an empty or non-numeric instance_id
                // counts as 0, the same as a real 0.
                Int32.TryParse(dr[Common.instance_id].ToString(), out id);
                jmStepHistory.ID = id;

                // A row with instance_id 0 triggers renumbering of the whole list after loading.
                if (id == 0)
                    isAddRun = true;

                jmStepHistory.StepName = dr[Common.step_name].ToString();
                id = -1;
                Int32.TryParse(dr[Common.step_id].ToString(), out id);
                jmStepHistory.StepID = id;
                id = -1;
                Int32.TryParse(dr[Common.run_status].ToString(), out id);
                jmStepHistory.Status = (RunStatus)id;
                Int32 iRIDate = (int)dr[Common.run_date];
                Int32 iRITime = (int)dr[Common.run_time];
                // A zero run_date leaves Run unset for that entry.
                if (iRIDate != 0)
                {
                    jmStepHistory.Run = MiscUtils.GetDateTimeFromTwoInts(iRIDate, iRITime);
                }
                jmStepHistory.Notified = dr[Common.message].ToString();
                Int32 iDuration = (Int32)dr[Common.run_duration];
                jmStepHistory.Duration = MiscUtils.GetTimeSpan(iDuration);
                jmStepHistory.SetTargetServer(dr[Common.target_server_name].ToString());
                
                m_StepHistories.Add(jmStepHistory);
            }

            // When renumbering is triggered, entries are sorted by Run and given IDs 1..n. For
            // example, three entries at 09:00, 08:00 and 10:00 get IDs 2, 1 and 3.
            if (isAddRun)
            {
                m_StepHistories.Sort(delegate(IStepHistory a,IStepHistory b) { return a.Run.CompareTo(b.Run); }); 
                int i = 1;
                foreach (JMStepHistory stepHistory in m_StepHistories)
                {
                    stepHistory.ID = i++; }
            }
            Logger.Instance.Write("End method JMJob.FillStepHistory()");
        }

		/// <summary>
		/// Turns a raw freq_relative_interval into the enum, with First as the fallback for
		/// undefined values.
		/// </summary>
		protected ScheduleFrequencyRelativeInterval GetFRIFromInt(int iValue)
		{
			Logger.Instance.Write("Start method JMJob.GetFRIFromInt(int iValue)", iValue.ToString());
			if ( Enum.IsDefined(typeof(ScheduleFrequencyRelativeInterval), iValue) )
			{
				return (ScheduleFrequencyRelativeInterval)iValue;
			}
			else
			{
				return ScheduleFrequencyRelativeInterval.First;
			}
		}

        /// <summary>
        /// Turns a raw freq_subday_type into the enum, with Once as the fallback for undefined
        /// values.
        /// </summary>
        protected ScheduleFrequencySubDay GetFSDFromInt(int iValue)
        {
            Logger.Instance.Write("Start method JMJob.GetFSDFromInt(int iValue)", iValue.ToString());
            if (Enum.IsDefined(typeof(ScheduleFrequencySubDay), iValue))
            {
                return (ScheduleFrequencySubDay)iValue;
            }
            else
            {
                return ScheduleFrequencySubDay.Once;
            }
        }

		/// <summary>
		/// Turns a raw freq_type into the enum, with OneTime as the fallback for undefined values.
		/// </summary>
		protected ScheduleFrequencyType GetFTFromInt(int iValue)
		{
			Logger.Instance.Write("Start method JMJob.GetFTFromInt(int iValue)", iValue.ToString());
			if ( Enum.IsDefined(typeof(ScheduleFrequencyType), iValue) )
			{
				return (ScheduleFrequencyType)iValue;
			}
			else
			{
				return ScheduleFrequencyType.OneTime;
			}
		}

        /// <summary>
        /// Schedule edits made through EditSchedule that have not been saved yet. Save runs their
        /// scripts, and FillSchedules and DeleteShedule discard them.
        /// </summary>
        readonly Dictionary<ISchedule, ScheduleProperties> changedSchedules = new Dictionary<ISchedule, ScheduleProperties>();

        public void EditSchedule(ISchedule schedule)
        {
            ScheduleProperties prop;
            // A schedule that already has a pending edit reopens the form from that edit's XML, so
            // repeated edits build on each other instead of restarting from the server copy.
            if (changedSchedules.ContainsKey(schedule))
            {
                prop = m_jsServer.JobFormCaller.CallSchedulePropertiesWithoutSave(changedSchedules[schedule].SchedulerXml());
            }
            else
            {
                prop = m_jsServer.JobFormCaller.CallSchedulePropertiesWithoutSave(Name, schedule.ID);
            }

            // A null result leaves any earlier pending edit for this schedule in place.
            if (prop != null)
            {
                changedSchedules[schedule] = prop;
            }
        }

        /// <summary>
        /// Shows the pending edit's description when there is one, so the caller sees unsaved
        /// changes.
        /// </summary>
        public string ScheduleDescription(ISchedule schedule)
        {
            if (changedSchedules.ContainsKey(schedule))
            {
                return changedSchedules[schedule].Description;
            }

            return schedule.Description;
        }

        /// <summary>
        /// Writes pending changes in a fixed order: schedule scripts, then changed step commands,
        /// then the delete level. An exception stops the remaining writes.
        /// </summary>
        public void Save()
        {
            Logger.Instance.Write("Editing job " + Name + " on server " + m_cn.Server);
            if (changedSchedules.Count > 0)
            {
                foreach (ScheduleProperties prop in changedSchedules.Values)
                {
                    m_cn.ExecuteNonQuery(prop.Script);
                }

                // Runs only after every script has succeeded; if one throws, the pending edits
                // stay buffered.
                changedSchedules.Clear();
            }

            // Only steps whose Command now differs from the loaded snapshot are sent, through
            // sp_update_jobstep by step ID.
            foreach (var step in originalSteps)
            {
                if (String.Compare(step.Key.Command, step.Value) != 0)
                {
                    string strCmd = GetChangeJobCommandSQL(step.Key.ID, step.Key.Command);
                    m_cn.ExecuteNonQuery(strCmd);
                }
            }

            // Compared against the baseline set by SetDeleteLevel or UpdateProperties, so an
            // unchanged level sends no command.
            if (this.DeleteLevel != this.DeleteLevelOriginal)
            {
                string strCmd = GetChangeDeleteLvelCommandSQL();
                m_cn.ExecuteNonQuery(strCmd);
            }
        }
    }
}
