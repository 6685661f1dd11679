/*
 * Manages the SQL Server Agent jobs of one server through its Connection, mostly by running msdb
 * procedures and queries. FillFromServer loads sp_help_job rows into job objects, keeps those that
 * pass JMFilter, and marks those that belong to maintenance plans. RefreshStartedJobStatuses later
 * updates the run state of those same objects, and FillJobHistoriesForPeriod groups
 * sp_help_jobhistory rows into per-job histories. The server clock is read once and then tracked
 * as an offset from the local clock. The GetJobScript family builds T-SQL that creates a job, its
 * steps, its schedule and its server binding; the job name is chosen against a fresh reload of
 * Jobs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Text;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;
using Quest.JobManagement.Jobs;
using Quest.JobManagement.PL.Jobs;
using Quest.JobManagement.PL.Resources;
using Quest.Windows.UI.Shared;
namespace Quest.JobManagement.PL.Servers
{
    /// <summary>
    /// A server is identified by its name, authentication mode, login and password, all read from
    /// m_cn. Job, history and form events are raised with this server as the sender.
    /// </summary>
    public class JMServer : IServer, IBackgroundThread
    {
        /// <summary>
        /// Hands the maintenance-plan queries and checks to a server built from the same connection
        /// during TestConnection. TestConnection must run before any of the three overrides below,
        /// because m_Server is assigned only there and is null until then.
        /// </summary>
        public class JMServerUnknown : JMServer
        {
            private JMServer m_Server;

            public JMServerUnknown(Connection cn)
                : base(cn)
            {
            }

            public override void TestConnection()
            {
                base.TestConnection();
                // The base check runs first, so if it throws, m_Server keeps its previous value.
                // Each successful test builds a new delegate.
                m_Server = JMServer2000.Instance(m_cn);
            }

            protected override string GetMaintPlanSQLCmd()
            {
                return m_Server.GetMaintPlanSQLCmd();
            }

            protected override void MaintainPlanException(IJob job)
            {
                m_Server.MaintainPlanException(job);
            }

            protected override string GetMaintainPlanSQLCmd(string id)
            {
                return m_Server.GetMaintainPlanSQLCmd(id);
            }
        }

        private const string m_TempJobName = "TempNameJob";

        private bool m_bChecked;

        /// <summary>
        /// When true, the next read of ServerDateTime or ServerTimeDelta queries the server clock
        /// again; GetServerTime sets it back to false after a successful read.
        /// </summary>
        private bool m_isNeedToRefreshServerDateTime;

        /// <summary>
        /// Stored here and also pushed into the current filter by the property setter.
        /// </summary>
        private string m_sMaskPrefixToFilterJobs;

        private FormsCaller m_FormCaller;

        private object m_tag;

        protected Connection m_cn;

        /// <summary>
        /// Filled by FillFromServer and FillJobFromServer. Read by RefreshStartedJobStatuses and by
        /// GetNewJobName when it looks for a free name.
        /// </summary>
        private IJobCol m_jcJobs = new JMJobCol();

        private object m_Data;

        /// <summary>
        /// Histories grouped by job name, rebuilt by FillJobHistoriesForPeriod.
        /// </summary>
        private IJobHistoryCol m_jhcHistories = new JMJobHistoryCol();

        /// <summary>
        /// Server time at the last clock read. default(DateTime) means the clock has not been read
        /// yet.
        /// </summary>
        private DateTime m_serverDateTime = default(DateTime);

        /// <summary>
        /// Server clock minus local clock, taken at the last read; ServerDateTime adds it to
        /// DateTime.Now.
        /// </summary>
        private TimeSpan m_ServerTimeDelta = default(TimeSpan);

        private IJMFilter m_flt = new JMFilter();

        /// <summary>
        /// Set together with m_SQLVer: SERVERPROPERTY('edition') for Yukon and later, otherwise
        /// empty.
        /// </summary>
        private string m_strEdition = string.Empty;

        /// <summary>
        /// Unknown means the version has not been fetched yet; the SQLVer getter fills it on first
        /// read.
        /// </summary>
        private SQLVer m_SQLVer = SQLVer.Unknown;

        /// <summary>
        /// Makes concurrent calls of RefreshStartedJobStatuses run one at a time.
        /// </summary>
        private readonly object refreshStatusLock = new object();

        public object Tag
        {
            get
            {
                return m_tag;
            }
            set
            {
                m_tag = value;
            }
        }

        public string MaskPrefixToFilterJobs
        {
            get
            {
                return m_sMaskPrefixToFilterJobs;
            }
            set
            {
                m_sMaskPrefixToFilterJobs = value;
                // The mask goes into whichever filter is current now. A filter assigned later
                // through JMFilter does not receive it.
                JMFilter.MaskName = value;
            }
        }

        public IJMFilter JMFilter
        {
            get
            {
                return m_flt;
            }
            set
            {
                // The new filter is used as given; MaskPrefixToFilterJobs is not copied into it.
                m_flt = value;
            }
        }

        public string Title
        {
            get
            {
                // Title always follows the connection's name; the setter stores nothing.
                return m_cn.ConnectionName;
            }
            set
            {
            }
        }

        public bool Checked
        {
            get
            {
                return m_bChecked;
            }
            set
            {
                m_bChecked = value;
            }
        }

        public string Name
        {
            get
            {
                // Name returns an empty string when there is no connection. Login, Password,
                // IsWinAuthentication and ConnStr read m_cn without such a check.
                if (m_cn == null)
                {
                    return string.Empty;
                }
                return m_cn.Server;
            }
            set
            {
                m_cn.Server = value;
            }
        }

        public string Login
        {
            get
            {
                return m_cn.Login;
            }
            set
            {
                m_cn.Login = value;
            }
        }

        public string Password
        {
            get
            {
                return m_cn.Password;
            }
            set
            {
                m_cn.Password = value;
            }
        }

        public bool IsWinAuthentication
        {
            get
            {
                return m_cn.IsWinAuthentication;
            }
            set
            {
                m_cn.IsWinAuthentication = value;
            }
        }

        public string ConnStr
        {
            get
            {
                return m_cn.ConnStr;
            }
        }

        public SQLVer SQLVer
        {
            get
            {
                Logger.Instance.Write("Start get property JMServer.SQLVer");
                // The version is fetched only while the cached value is Unknown. If GetSQLVer
                // itself returns Unknown, the lookup repeats on the next read.
                if (m_SQLVer == SQLVer.Unknown)
                {
                    m_SQLVer = m_cn.GetSQLVer();
                    // Versions older than Yukon leave the edition empty, so IsExpress reports
                    // false for them.
                    if (m_SQLVer >= SQLVer.Yukon)
                    {
                        object obj = m_cn.ExecuteScalarQuery("select SERVERPROPERTY('edition') as Edition");
                        m_strEdition = obj.ToString();
                    }
                    else
                    {
                        m_strEdition = string.Empty;
                    }
                }
                return m_SQLVer;
            }
        }

        public bool IsExpress
        {
            get
            {
                // Reading SQLVer makes sure m_strEdition has been loaded before it is tested.
                m_SQLVer = SQLVer;
                // The match ignores case, so any edition text that contains "express" in any
                // casing counts.
                return m_strEdition.ToLower().Contains("express");
            }
        }

        public IJobCol Jobs
        {
            get
            {
                return m_jcJobs;
            }
        }

        public IJobHistoryCol Histories
        {
            get
            {
                return m_jhcHistories;
            }
        }

        public DateTime ServerDateTime
        {
            get
            {
                // The server is queried only on the first read or when a refresh is flagged. After
                // that, server time is the local clock shifted by the cached delta. For example,
                // if the server read 10:00:05 while the local clock read 10:00:00, the delta is +5
                // s, and at local 10:30:00 this returns 10:30:05.
                if (m_serverDateTime == default(DateTime) || m_isNeedToRefreshServerDateTime)
                {
                    GetServerTime();
                }
                return DateTime.Now + m_ServerTimeDelta;
            }
        }

        public TimeSpan ServerTimeDelta
        {
            get
            {
                // Same lazy read as ServerDateTime, so the delta is valid even if this property is
                // read first.
                if (m_serverDateTime == default(DateTime) || m_isNeedToRefreshServerDateTime)
                {
                    GetServerTime();
                }
                return m_ServerTimeDelta;
            }
        }

        public FormsCaller JobFormCaller
        {
            get
            {
                Logger.Instance.Write("Start get property JMServer.JobFormCaller");
                // Built once on first use. Without a connection, the caller has no server and no
                // handlers are attached, so form actions then raise none of this server's job
                // events.
                if (m_FormCaller == null)
                {
                    if (m_cn == null)
                    {
                        m_FormCaller = new FormsCaller();
                    }
                    else
                    {
                        m_FormCaller = new FormsCaller(this);
                        // Form events are forwarded as this server's JobAdded, JobChanged and
                        // ScheduleChanged events with the same arguments.
                        m_FormCaller.JobAdded += m_FormCaller_JobAdded;
                        m_FormCaller.JobChanged += m_FormCaller_JobChanged;
                        m_FormCaller.ScheduleChanged += m_FormCaller_ScheduleChanged;
                    }
                }
                return m_FormCaller;
            }
        }

        /// <summary>
        /// Protected; instances come from Instance or from derived classes.
        /// </summary>
        protected JMServer(Connection cn)
        {
            m_cn = cn;
        }

        protected static JMServer Instance(Connection cn)
        {
            return new JMServer(cn);
        }

        /// <summary>
        /// Reads GETDATE() once and stores both the raw server time and its offset from the local
        /// clock. On any failure the error is logged and the local clock is used with zero offset.
        /// m_serverDateTime then holds the local time, which is not the default, so later reads do
        /// not retry unless the refresh flag is set.
        /// </summary>
        private void GetServerTime()
        {
            try
            {
                Logger.Instance.Write("Get DateTime from server " + m_cn.Server);
                string sqlCmd = "SELECT GETDATE()";
                // The cast expects the scalar to be a DateTime. Any other result throws, and the
                // catch below applies the fallback.
                m_serverDateTime = (DateTime)m_cn.ExecuteScalarQuery(sqlCmd);
                m_isNeedToRefreshServerDateTime = false;
                // The local time is taken after the query returns, so the offset is lower by
                // however long the result took to arrive.
                m_ServerTimeDelta = m_serverDateTime - DateTime.Now;
            }
            catch (Exception err)
            {
                Logger.Instance.WriteErr(err);
                m_serverDateTime = DateTime.Now;
                m_ServerTimeDelta = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Returns false without querying when no job is flagged with JobStatusMustBeUpdated.
        /// Otherwise it reruns the full job listing and copies run dates, last outcome and
        /// execution state onto jobs already in m_jcJobs; server rows with no matching job are
        /// ignored. Returns true only when the whole update succeeds. Flags are left untouched on
        /// success and cleared on failure.
        /// </summary>
        public bool RefreshStartedJobStatuses()
        {
            bool result = false;
            lock (refreshStatusLock)
            {
                bool isMustUpdate = false;
                foreach (IJob job in m_jcJobs.ToArray())
                {
                    if (job.JobStatusMustBeUpdated)
                    {
                        isMustUpdate = true;
                    }
                }
                if (isMustUpdate)
                {
                    try
                    {
                        Logger.Instance.Write("Start method JMServer.RefreshStartedJobStatuses()");
                        string sqlCmd = GetAllJobsSQLCmd();
                        DataTable dtJobs = m_cn.ExecuteTableQuery(sqlCmd);
                        foreach (DataRow row in dtJobs.Rows)
                        {
                            Guid jobid = (Guid)row[Common.job_id];
                            // The collection is looked up by Guid, so only jobs loaded earlier are
                            // updated.
                            if (m_jcJobs[jobid] != null)
                            {
                                int iDate = (int)row[Common.last_run_date];
                                // sp_help_job reports 0 when there is no last run or no next run.
                                // In that case the stored date is left as it was rather than
                                // replaced.
                                if (iDate != 0)
                                {
                                    m_jcJobs[jobid].LastRunDate = MiscUtils.GetDateTimeFromTwoInts(iDate, (int)row[Common.last_run_time]);
                                }
                                int iNextRunDate = (int)row[Common.next_run_date];
                                int iNextRunTime = (int)row[Common.next_run_time];
                                if (iNextRunDate != 0)
                                {
                                    m_jcJobs[jobid].NextRunDate = MiscUtils.GetDateTimeFromTwoInts(iNextRunDate, iNextRunTime);
                                }
                                m_jcJobs[jobid].LastResult = JMJob.GetLastResult((int)row[Common.last_run_outcome]);
                                // A current_execution_status of 1 is Agent's "executing" state;
                                // every other value is treated as not running.
                                m_jcJobs[jobid].IsExecution = (int)row[Common.current_execution_status] == 1;
                            }
                        }
                        Logger.Instance.Write("End method JMServer.RefreshStartedJobStatuses()");
                        result = true;
                    }
                    catch (Exception err)
                    {
                        Logger.Instance.Write("Exception on trying to refresh running job statuses");
                        Logger.Instance.WriteErr(err);
                        // Clearing every flag after a failure stops later calls from querying
                        // again until some job sets its flag anew.
                        foreach (IJob job in m_jcJobs)
                        {
                            job.JobStatusMustBeUpdated = false;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// job must not be null, since its Name is read before anything else. The delete command is
        /// built first, but it runs only if MaintainPlanException returns normally. JobDeleted is
        /// raised only after ExecuteNonQuery returns, so a failed delete raises no event.
        /// </summary>
        public virtual void DeleteJobFromServer(IJob job)
        {
            Logger.Instance.Write("Start method JMServer.DeleteJobFromServer(IJob job)", MiscUtils.IsNull(job));
            Logger.Instance.Write("Deleting job " + job.Name + " on server " + m_cn.Server);
            string sqlCmd = DeleteJobSQLCmd(job.ID);
            if (job.IsMaintainPlan)
            {
                // Throws MaintaintPlanExc when the job belongs to a maintenance plan, which stops
                // the delete before anything is executed.
                MaintainPlanException(job);
            }
            m_cn.ExecuteNonQuery(sqlCmd);
            if (this.JobDeleted != null)
            {
                this.JobDeleted(this, new JobEventArgs(m_cn.Server, job.Name, job.ID));
            }
            Logger.Instance.Write("End method JMServer.DeleteJobFromServer(IJob job)");
        }

        /// <summary>
        /// Looks up the plan whose subplan runs this job. If any row comes back, it throws using
        /// the first row's plan id and name, with a message built from Resource.errDelJob, the job
        /// name and the plan name. With no rows it simply returns.
        /// </summary>
        protected virtual void MaintainPlanException(IJob job)
        {
            Logger.Instance.Write("Start method JMServer.MaintainPlanException(IJob job)", MiscUtils.IsNull(job));
            string sqlCmd = GetMaintainPlanSQLCmd(job.ID);
            DataTable dtMaintplan = m_cn.ExecuteTableQuery(sqlCmd);
            if (dtMaintplan.Rows.Count > 0)
            {
                string planId = dtMaintplan.Rows[0]["plan_id"].ToString();
                string planname = (string)dtMaintplan.Rows[0]["plan_name"];
                string sMsg = string.Format(Resource.errDelJob, job.Name, planname);
                throw new MaintaintPlanExc(new JobEventArgs(job), planId, JMResult.Failure, sMsg);
            }
            Logger.Instance.Write("End method JMServer.MaintainPlanException(IJob job)");
        }

        public object Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }

        public override bool Equals(object obj)
        {
            Logger.Instance.Write("Start method JMServer.Equals(object obj)", MiscUtils.IsNull(obj));
            bool result = false;
            IServer server = obj as IServer;
            // The comparison accepts any IServer and is case-sensitive on name, login and
            // password. Title, masks and loaded jobs play no part.
            if (server != null && Name == server.Name && IsWinAuthentication == server.IsWinAuthentication && Login == server.Login && Password == server.Password)
            {
                result = true;
            }
            Logger.Instance.Write("End method JMServer.Equals(object obj)");
            return result;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(JMServer server1, JMServer server2)
        {
            // Null operands are compared by reference; otherwise Equals on the left operand decides.
            return object.Equals(server1, server2);
        }

        public static bool operator !=(JMServer server1, JMServer server2)
        {
            // Mirrors == by negating object.Equals, which ends in Equals on the left operand.
            return !object.Equals(server1, server2);
        }

        /// <summary>
        /// The clone is built from this server's m_cn. Only the mask prefix is carried over, and
        /// through the setter it lands in the clone's own filter. Jobs, histories, cached version
        /// and time, and event handlers are not copied.
        /// </summary>
        public IServer Clone()
        {
            Logger.Instance.Write("Start method JMServer.Clone()");
            JMServer clone = JMServer2000.Instance(m_cn);
            clone.MaskPrefixToFilterJobs = MaskPrefixToFilterJobs;
            return clone;
        }

        /// <summary>
        /// Counts every row sp_help_job returns, before JMFilter applies. After FillFromServer,
        /// this number can be larger than Jobs.Count.
        /// </summary>
        public int GetJobCount()
        {
            Logger.Instance.Write("Start method JMServer.GetJobCount()");
            Logger.Instance.Write("Filling jobs objects from server " + m_cn.Server);
            string sqlCmd = GetAllJobsSQLCmd();
            DataTable dtJobs = m_cn.ExecuteTableQuery(sqlCmd);
            Logger.Instance.Write("End method JMServer.GetJobCount()");
            return dtJobs.Rows.Count;
        }

        public void RefreshServerDateTime()
        {
            return;
        }

        /// <summary>
        /// Rebuilds Jobs from a fresh sp_help_job listing. Jobs is cleared before any query, so if
        /// a query throws, the collection stays empty. One progress event is raised for every
        /// server job, including jobs the filter later rejects. Only matching jobs get their
        /// maintenance-plan flag and schedules and are added.
        /// </summary>
        public void FillFromServer()
        {
            Logger.Instance.Write("Start method JMServer.FillFromServer()");
            Logger.Instance.Write("Filling jobs objects from server " + m_cn.Server);
            Jobs.Clear();
            string sqlCmd = GetAllJobsSQLCmd();
            DataTable dtJobs = m_cn.ExecuteTableQuery(sqlCmd);
            // Loads the ids of all maintenance-plan jobs in one query, so the loop below needs no
            // extra round trips to set IsMaintainPlan.
            string sqlCmdMaintPlan = GetMaintPlanSQLCmd();
            DataTable dtMaintPlan = m_cn.ExecuteTableQuery(sqlCmdMaintPlan);
            foreach (DataRow rw in dtJobs.Rows)
            {
                string sJobName = rw[Common.name].ToString();
                RaiseProgress(ResourceExtractor.GetStringFromResources("strReadJob", sJobName), 1);
                Guid jobId = (Guid)rw[Common.job_id];
                JMJob job = JMJob2000.Instance(m_cn, this, sJobName, jobId.ToString());
                job.DateCreated = (DateTime)rw[Common.date_created];
                job.DateLastModified = (DateTime)rw[Common.date_modified];
                job.Owner = rw[Common.owner].ToString();
                job.HasSchedule = (int)rw[Common.has_schedule] > 0;
                // enabled is read as a byte and has_schedule as an int. These casts rely on the
                // column types sp_help_job returns; any other type throws InvalidCastException.
                job.Enabled = (byte)rw[Common.enabled] == 1;
                job.Description = rw[Common.description].ToString();
                job.SetJobType((int)rw[Common.type]);
                job.SetDeleteLevel((DeleteLevel)rw[Common.deleteLevel]);
                int iDate = (int)rw[Common.last_run_date];
                // A date of 0 means the job has never run, so LastRunDate keeps its default.
                if (iDate != 0)
                {
                    job.LastRunDate = MiscUtils.GetDateTimeFromTwoInts(iDate, (int)rw[Common.last_run_time]);
                }
                int iNextRunDate = (int)rw[Common.next_run_date];
                int iNextRunTime = (int)rw[Common.next_run_time];
                if (iNextRunDate != 0)
                {
                    job.NextRunDate = MiscUtils.GetDateTimeFromTwoInts(iNextRunDate, iNextRunTime);
                }
                job.LastResult = JMJob.GetLastResult((int)rw[Common.last_run_outcome]);
                job.IsExecution = (int)rw[Common.current_execution_status] == 1;
                // Jobs that fail the filter are built and then dropped here, before any per-job
                // query.
                if (JMFilter.IsMatch(job))
                {
                    foreach (DataRow row in dtMaintPlan.Rows)
                    {
                        string ID = row[Common.job_id].ToString();
                        // The ids are compared as strings with case ignored, because both sides
                        // come from Guid text that may differ only in letter case.
                        if (string.Compare(job.ID, ID, true) == 0)
                        {
                            job.IsMaintainPlan = true;
                            break;
                        }
                    }
                    Logger.Instance.Write("Before Start method jmJob.FillSchedules()");
                    // Schedules are loaded only for jobs that pass the filter.
                    job.FillSchedules();
                    Logger.Instance.Write("After Start method jmJob.FillSchedules()");
                    Logger.Instance.Write("Before Start method jmJob.FillJobHistory()");
                    Logger.Instance.Write("After Start method jmJob.FillJobHistory()");
                    Jobs.Add(job);
                }
            }
            Logger.Instance.Write("End method JMServer.FillFromServer()");
        }

        /// <summary>
        /// Builds a job from its name alone with an empty id and lets the job load itself. The
        /// result is added without checking JMFilter or whether a job of that name is already in
        /// Jobs.
        /// </summary>
        public void FillJobFromServer(string JobName)
        {
            Logger.Instance.Write("Start method JMServer.FillJobFromServer(String JobName)", JobName);
            Logger.Instance.Write("Filling job " + JobName + " from server " + m_cn.Server);
            JMJob job = JMJob2000.Instance(m_cn, this, JobName, "");
            job.FillFromServer();
            Jobs.Add(job);
            Logger.Instance.Write("End method JMServer.FillJobFromServer(String JobName)");
        }

        /// <summary>
        /// Does nothing, and keeps the previous histories, when dtStart is not earlier than the
        /// server's current time. The query covers whole days, from 000000 on the start date to
        /// 235959 (HHMMSS) on the end date. Histories are cleared only after the query succeeds, so
        /// a failed query leaves the old ones in place.
        /// </summary>
        public void FillJobHistoriesForPeriod(DateTime dtStart, DateTime dtEnd)
        {
            Logger.Instance.Write("Start method JMServer.FillJobHistoriesForPeriod(DateTime dtStart, DateTime dtEnd)", dtStart.ToShortTimeString(), dtEnd.ToShortTimeString());
            if (IsHistoryPeriod(dtStart))
            {
                RaiseProgress(ResourceExtractor.GetStringFromResources("strReadHis"), 1);
                string sqlCmd = GetJobHistorySQLCmd(GetIntFromDate(dtStart), 0, GetIntFromDate(dtEnd), 235959);
                DataTable dtHistory = m_cn.ExecuteTableQuery(sqlCmd);
                m_jhcHistories.Clear();
                foreach (DataRow rw in dtHistory.Rows)
                {
                    Guid jobId = (Guid)rw[Common.job_id];
                    string sJobName = rw[Common.job_name].ToString();
                    Logger.Instance.Write("Filling history for job " + sJobName + " from server " + m_cn.Server);
                    // In sp_help_jobhistory a run_status of 1 means the run succeeded, which is
                    // what the third JMJobExecute argument records.
                    int iStatus = (int)rw[Common.run_status];
                    int iDate = (int)rw[Common.run_date];
                    int iTime = (int)rw[Common.run_time];
                    int iDuration = (int)rw[Common.run_duration];
                    if (JMFilter.IsMatch(sJobName, jobId.ToString()))
                    {
                        // Rows are grouped by job name. The first row for a name creates the
                        // history, and later rows only add executions to it.
                        IJobHistory job = m_jhcHistories[sJobName];
                        if (job == null)
                        {
                            job = new JMJobHistory(sJobName, jobId.ToString(), this);
                            m_jhcHistories.Add(job);
                        }
                        JMJobExecute execute = new JMJobExecute(MiscUtils.GetDateTimeFromTwoInts(iDate, iTime), MiscUtils.GetTimeSpan(iDuration), iStatus == 1, job);
                        job.Executes.Add(execute);
                    }
                }
            }
            Logger.Instance.Write("End method JMServer.FillJobHistoriesForPeriod(DateTime dtStart, DateTime dtEnd)");
        }

        public bool CallCreateJobForm()
        {
            Logger.Instance.Write("Start method JMServer.CallCreateJobForm()");
            Logger.Instance.Write("Calling job form for create job on server " + m_cn.Server);
            // The form caller is created on first use. If this server has no connection, the forms
            // run without this server and its events are not raised.
            return JobFormCaller.CallJobProperties("", true);
        }

        public bool CallCreateJobForm(DateTime dtSchedule)
        {
            Logger.Instance.Write("Start method JMServer.CallCreateJobForm(DateTime dtSchedule)", dtSchedule.ToShortTimeString());
            Logger.Instance.Write("Calling job form for create job on server " + m_cn.Server);
            return JobFormCaller.CallJobProperties("", ResourceExtractor.GetStringFromResources("newScheduler"), dtSchedule);
        }

        public bool CallCreateJobForm(string strCmd, string workDir)
        {
            return true;
        }

        /// <summary>
        /// JMServerUnknown extends this check, and its plan-related overrides depend on it having
        /// run first.
        /// </summary>
        public virtual void TestConnection()
        {
            Logger.Instance.Write("Start method JMServer.TestConnection()");
            m_cn.IsOpenConnection();
        }

        /// <summary>
        /// Reloads Jobs from the server, which clears and refills the collection, and then returns
        /// the first free name for the mask. Only jobs that pass JMFilter end up in Jobs, so only
        /// their names are checked for clashes.
        /// </summary>
        public string GenerateTaskNameByMask(string mask)
        {
            Logger.Instance.Write("Start method JMServer.GenerateTaskNameByMask(string mask)", mask);
            FillFromServer();
            return GetNewJobName(0, mask);
        }

        public bool IsHistoryPeriod(DateTime start)
        {
            // Uses the server's current time, so the local clock's offset from the server does not
            // change the answer.
            return ServerDateTime > start;
        }

        protected virtual string DeleteJobSQLCmd(string ID)
        {
            Logger.Instance.Write("Start method JMServer.DeleteJobSQLCmd(string ID)", ID);
            // The id is upper-cased and any single quote is doubled before it is placed inside the
            // quoted literal.
            return string.Format("EXEC msdb..sp_delete_job @job_id = '{0}'", ID.ToUpper().Replace("'", "''"));
        }

        protected virtual string GetAllJobsSQLCmd()
        {
            Logger.Instance.Write("Start method JMServer.GetAllJobsSQLCmd()");
            return "EXEC msdb..sp_help_job";
        }

        protected virtual string GetMaintPlanSQLCmd()
        {
            Logger.Instance.Write("Start method JMServer.GetMaintPlanSQLCmd()");
            // The union returns each job id once, whether it is linked through maintenance
            // subplans, through sysdbmaintplan_jobs, or both.
            return "select job_id from msdb.dbo.sysmaintplan_subplans " + "union " + "select job_id from msdb.dbo.sysdbmaintplan_jobs " + "GROUP BY job_id";
        }

        protected virtual string GetJobHistorySQLCmd(int iDateStart, int iTimeStart, int iDateEnd, int iTimeEnd)
        {
            Logger.Instance.Write("Start method JMServer.GetJobHistorySQLCmd(int iDateStart, int iTimeStart, int iDateEnd, int iTimeEnd)", iDateStart.ToString(), iTimeStart.ToString(), iDateEnd.ToString(), iTimeEnd.ToString());
            // step_id = 0 limits the result to job-outcome rows, one per run, rather than one row
            // per step. Dates and times are passed as plain integers in yyyymmdd and HHMMSS form.
            return string.Format("EXEC msdb..sp_help_jobhistory @step_id = 0, @start_run_date = {0}, @start_run_time = {1}, @end_run_date = {2}, @end_run_time = {3}", iDateStart, iTimeStart, iDateEnd, iTimeEnd);
        }

        protected virtual string GetMaintainPlanSQLCmd(string id)
        {
            Logger.Instance.Write("Start method JMServer.GetMaintainPlanSQLCmd(string id)", id);
            // Joins plans to their subplans and keeps those run by this job id. The id is
            // upper-cased and quotes are doubled, as in DeleteJobSQLCmd.
            return string.Format("select mpl.id as plan_id, mpl.[name] as plan_name, spl.[subplan_name] " + "from msdb.dbo.sysmaintplan_plans as mpl " + "inner join msdb.dbo.sysmaintplan_subplans as spl on mpl.id = spl.plan_id " + "where spl.job_id = '{0}'", id.ToUpper().Replace("'", "''"));
        }

        private void m_FormCaller_JobChanged(object sender, JobEventArgs args)
        {
            Logger.Instance.Write("Start method JMServer.m_FormCaller_JobChanged(object sender, JobEventArgs args)", MiscUtils.IsNull(args));
            if (this.JobChanged != null)
            {
                this.JobChanged(this, args);
            }
            Logger.Instance.Write("End method JMServer.m_FormCaller_JobChanged(object sender, JobEventArgs args)");
        }

        private void m_FormCaller_JobAdded(object sender, JobEventArgs args)
        {
            Logger.Instance.Write("Start method JMServer.m_FormCaller_JobAdded(object sender, JobEventArgs args)", MiscUtils.IsNull(args));
            if (this.JobAdded != null)
            {
                this.JobAdded(this, args);
            }
            Logger.Instance.Write("End method JMServer.m_FormCaller_JobAdded(object sender, JobEventArgs args)");
        }

        private void m_FormCaller_ScheduleChanged(object sender, JobEventArgs args)
        {
            Logger.Instance.Write("Start method JMServer.m_FormCaller_ScheduleChanged(object sender, JobEventArgs args)", MiscUtils.IsNull(args));
            if (this.ScheduleChanged != null)
            {
                this.ScheduleChanged(this, args);
            }
            Logger.Instance.Write("End method JMServer.m_FormCaller_ScheduleChanged(object sender, JobEventArgs args)");
        }

        /// <summary>
        /// Uses mask[0] or, with no mask, the resource name "strNewJob", adds " i" when i is above
        /// 0, and recurses while any job in Jobs has that name with case ignored. For example, with
        /// mask "Backup" and jobs "Backup" and "backup 1", it tries "Backup", then "Backup 1", then
        /// returns "Backup 2". Suffixes therefore start at 1, and each step rescans every job.
        /// </summary>
        protected string GetNewJobName(int i, params string[] mask)
        {
            Logger.Instance.Write("Start method JMServer.GetNewJobName(int i, params string[] mask)", i.ToString(), MiscUtils.IsNull(mask));
            string sResult = mask.Length == 0 ? ResourceExtractor.GetStringFromResources("strNewJob") : mask[0];
            sResult = string.Format("{0}{1}", sResult, (i == 0) ? "" : (" " + i));
            foreach (IJob job in Jobs)
            {
                if (string.Compare(job.Name, sResult, true) == 0)
                {
                    return GetNewJobName(++i, mask);
                }
            }
            Logger.Instance.Write("End method JMServer.GetNewJobName(int i, params string[] mask)");
            return sResult;
        }

        /// <summary>
        /// Opens the schedule form for the placeholder job "TempNameJob" and returns the schedule
        /// properties that go with it. Without a connection these are built offline; with one, they
        /// get a new SQLNSConnection made from this server's name and credentials, not m_cn.
        /// GetJobScripts later swaps the placeholder in the schedule script for the real job name.
        /// Errors are logged and rethrown.
        /// </summary>
        public IScheduleProperties CallCreateSheduleForm()
        {
            Logger.Instance.Write("Start method JMServer.CallCreateSheduleForm(string jobname)", "TempNameJob");
            Logger.Instance.Write("Calling scheduler form for job TempNameJob on server " + Name);
            try
            {
                JobFormCaller.CallScheduleProperties("TempNameJob", "");
                ScheduleProperties result;
                if (m_cn == null)
                {
                    result = new ScheduleProperties("", true);
                }
                else
                {
                    result = new ScheduleProperties(new SQLNSConnection(Name, IsWinAuthentication, Login, Password), "TempNameJob", "");
                }
                return result;
            }
            catch (Exception err)
            {
                Logger.Instance.WriteErr(err);
                throw err;
            }
        }

        public string GetJobScript(string jobname, string description, bool IsShowGo)
        {
            Logger.Instance.Write("Start method JMServer.GetJobScript(string jobname, string description, bool IsShowGo)", jobname, description, IsShowGo.ToString());
            return GetJobScript(jobname, description, DeleteLevel.Never, IsShowGo);
        }

        public string GetJobScript(string jobname, bool IsShowGo)
        {
            Logger.Instance.Write("Start method JMServer. GetJobScript(string jobname, bool IsShowGo)", jobname, IsShowGo.ToString());
            // Adds the job to a target server with sp_add_jobserver. The procedure name carries no
            // EXEC, which works when the call starts a batch; the combining GetJobScript adds EXEC
            // when the script is not split by GO. GO is a batch separator for client tools such as
            // sqlcmd, not a T-SQL statement.
            return string.Format("msdb.dbo.sp_add_jobserver \r\n@job_name = N'{0}' {1}", MiscUtils.DoubleQuota(jobname), IsShowGo ? "\r\nGO" : "");
        }

        public string GetJobScript(string jobname, string description, DeleteLevel delete, bool IsShowGo)
        {
            Logger.Instance.Write("Start method JMServer.GetJobScript(string jobname, string description, DeleteLevel delete, bool IsShowGo)", jobname, description, delete.ToString(), IsShowGo.ToString());
            // The delete level is written as its integer value. Both texts pass through
            // MiscUtils.DoubleQuota before being placed in N'...' literals.
            return string.Format("msdb.dbo.sp_add_job \r\n@job_name = N'{0}', \r\n@description = N'{1}', \r\n@delete_level = {2} {3}", MiscUtils.DoubleQuota(jobname), MiscUtils.DoubleQuota(description), (int)delete, IsShowGo ? "\r\nGO" : "");
        }

        /// <summary>
        /// Sets prop.JobName on the object passed in, so the caller sees the change. Only settings
        /// that are present are written: the description when it is not empty, and each notify
        /// level with its operator only when the level is not Never. The delete level is always
        /// written.
        /// </summary>
        public string GetJobScript(string jobname, JobScriptProperties prop)
        {
            prop.JobName = jobname;
            Logger.Instance.Write("Start method JMServer.GetJobScript(JobScriptProperties)");
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("msdb.dbo.sp_add_job \r\n@job_name = N'{0}'", MiscUtils.DoubleQuota(jobname));
            if (!string.IsNullOrEmpty(prop.Description))
            {
                sb.AppendFormat(", \r\n@description = N'{0}'", MiscUtils.DoubleQuota(prop.Description));
            }
            sb.AppendFormat(", \r\n@delete_level = {0}", (int)prop.Delete);
            if (prop.NotifyEmail.Level != JobNotifyLevel.Never)
            {
                sb.AppendFormat(", \r\n@notify_level_email={0}, \r\n@notify_email_operator_name = N'{1}'", (int)prop.NotifyEmail.Level, MiscUtils.DoubleQuota(prop.NotifyEmail.OperatorName));
            }
            if (prop.NotifyNetSend.Level != JobNotifyLevel.Never)
            {
                sb.AppendFormat(", \r\n@notify_level_netsend={0}, \r\n@notify_netsend_operator_name = N'{1}'", (int)prop.NotifyNetSend.Level, MiscUtils.DoubleQuota(prop.NotifyNetSend.OperatorName));
            }
            if (prop.NotifyPager.Level != JobNotifyLevel.Never)
            {
                sb.AppendFormat(", \r\n@notify_level_page={0}, \r\n@notify_page_operator_name = N'{1}'", (int)prop.NotifyPager.Level, MiscUtils.DoubleQuota(prop.NotifyPager.OperatorName));
            }
            if (prop.IsShowGo)
            {
                sb.Append("\r\nGO");
            }
            return sb.ToString();
        }

        public string GetStartJobScript(string jobname)
        {
            Logger.Instance.Write("Start method JMServer.GetStartJobScript(string jobname)", jobname);
            return JMJob.StartJobSQLCmd(jobname);
        }

        public string GetJobStepScript(string jobname, string stepname, string command, bool IsShowGo)
        {
            // Steps from this overload do not chain to the next step.
            return GetJobStepScript(jobname, stepname, command, false, IsShowGo);
        }

        public string GetJobStepScript(string jobname, string stepname, string command, bool movetonext, bool IsShowGo)
        {
            Logger.Instance.Write("Start method JMServer.GetJobStepScript()", jobname, stepname, command, IsShowGo.ToString());
            // movetonext sets both the success and failure actions to 3, which in msdb means "go
            // to the next step", so the job runs on to the next step whatever the outcome. Without
            // it the step keeps Agent's default actions.
            return string.Format("msdb.dbo.sp_add_jobstep \r\n@job_name = N'{0}', \r\n@step_name = N'{1}', \r\n@subsystem = N'TSQL', {2}" + "\r\n@command = N'{3}' {4}", new object[5]
            {
                MiscUtils.DoubleQuota(jobname),
                MiscUtils.DoubleQuota(stepname),
                movetonext ? "\r\n@on_success_action = 3, \r\n@on_fail_action = 3, " : string.Empty,
                MiscUtils.DoubleQuota(command),
                IsShowGo ? "\r\nGO" : ""
            });
        }

        public event JobEventHandler JobAdded;

        public event JobEventHandler JobChanged;

        public event JobEventHandler ScheduleChanged;

        public event JobEventHandler JobDeleted;

        public static int GetIntFromDate(DateTime dtDate)
        {
            Logger.Instance.Write("Start method JMServer.GetIntFromDate(DateTime dtDate)", dtDate.ToShortTimeString());
            // Packs a date as yyyymmdd digits, the form msdb uses for run dates; the time of day
            // is ignored.
            return dtDate.Year * 10000 + dtDate.Month * 100 + dtDate.Day;
        }

        public static int GetIntFromTime(DateTime dtTime)
        {
            Logger.Instance.Write("Start method JMServer.GetIntFromTime(DateTime dtTime)", dtTime.ToShortTimeString());
            // Packs a time as HHMMSS digits; for example, 14:05:09 gives 140509.
            return dtTime.Hour * 10000 + dtTime.Minute * 100 + dtTime.Second;
        }

        private void RaiseProgress(string sMessage, int iPositionInc)
        {
            Logger.Instance.Write("Start method JMServer.RaiseProgress(String sMessage, Int32 iPositionInc)", sMessage, iPositionInc.ToString());
            // Does nothing when there are no subscribers. Each event gets new arguments.
            if (this.Progress != null)
            {
                ProgressArgs args = new ProgressArgs();
                args.Message = sMessage;
                args.PositionIncrement = iPositionInc;
                this.Progress(this, args);
            }
        }

        public event ProgressEventHandler Progress;

        public string GetJobScript(IScheduleProperties schedule, string command, string jobNameMask, string jobDescription)
        {
            // Defaults to GO-separated output.
            return GetJobScript(schedule, command, jobNameMask, jobDescription, true);
        }

        public string GetJobScript(IScheduleProperties schedule, string script, string jobNameMask, string jobDescription, bool IsShowGo)
        {
            return GetJobScript(schedule, new List<string>
			{
				script
			}, jobNameMask, jobDescription, IsShowGo);
        }

        public string GetJobScript(IScheduleProperties schedule, List<string> commands, string jobNameMask, string jobDescription)
        {
            // Defaults to GO-separated output.
            return GetJobScript(schedule, commands, jobNameMask, jobDescription, true);
        }

        private string GetJobScript(IScheduleProperties schedule, List<string> commands, string jobNameMask, string jobDescription, bool IsShowGo)
        {
            // Each script is followed by a batch separator when IsShowGo is set, otherwise by a
            // blank line, and then each procedure call is prefixed with EXEC.
            string GO = (IsShowGo ? "\r\nGO\r\n" : "\r\n\r\n");
            string commandstrip = "";
            List<string> liCommands = GetJobScripts(schedule, commands, jobNameMask, jobDescription);
            foreach (string command in liCommands)
            {
                // With GO each command begins its own batch, so a bare procedure name runs as
                // written. Without GO all commands share one batch, so EXEC is added to any
                // command that does not already start with it, in any case. For example,
                // "msdb.dbo.sp_add_job ..." becomes "EXEC msdb.dbo.sp_add_job ..." followed by a
                // blank line.
                commandstrip = commandstrip + (IsShowGo || command.TrimStart().StartsWith("EXEC", StringComparison.OrdinalIgnoreCase) ? command : "EXEC " + command) + GO;
            }
            return commandstrip;
        }

        /// <summary>
        /// Wraps a single command as a one-step job.
        /// </summary>
        public List<string> GetJobScripts(IScheduleProperties schedule, string command, string jobNameMask, string jobDescription)
        {
            List<string> cmds = new List<string>();
            cmds.Add(command);
            return GetJobScripts(schedule, cmds, jobNameMask, jobDescription);
        }

        /// <summary>
        /// Produces the statements in the order they must run: sp_add_job, one sp_add_jobstep for
        /// each command, the schedule script, and then sp_add_jobserver. Every step except the last
        /// is chained to the next. For two commands this gives five entries, with steps named from
        /// Resource.strStepName with 1 and 2. The name comes from GenerateTaskNameByMask, so Jobs
        /// is reloaded from the server first.
        /// </summary>
        public List<string> GetJobScripts(IScheduleProperties schedule, List<string> commands, string jobNameMask, string jobDescription)
        {
            string jobname = GenerateTaskNameByMask(jobNameMask);
            // Quotes in the name are doubled before it replaces the placeholder, because the
            // schedule script receives the name as plain text.
            string schedulecmd = schedule.Script.Replace("TempNameJob", jobname.Replace("'", "''"));
            List<string> li = new List<string>();
            li.Add(GetJobScript(jobname, jobDescription, false));
            for (int i = 0; i < commands.Count; i++)
            {
                li.Add(GetJobStepScript(jobname, string.Format(Resource.strStepName, i + 1), commands[i], i != commands.Count - 1, false));
            }
            li.Add(schedulecmd);
            li.Add(GetJobScript(jobname, false));
            return li;
        }

        /// <summary>
        /// Single-step variant driven by JobScriptProperties. It reloads Jobs to pick the name,
        /// writes the step unchained, and uses IsShowGo to decide whether each part ends with GO.
        /// </summary>
        public List<string> GetJobScript(IScheduleProperties schedule, JobScriptProperties scriptProperties)
        {
            string jobname = GenerateTaskNameByMask(scriptProperties.NameMask);
            string schedulecmd = schedule.Script.Replace("TempNameJob", jobname.Replace("'", "''"));
            return new List<string>
			{
				GetJobScript(jobname, scriptProperties),
				GetJobStepScript(jobname, string.Format(Resource.strStepName, "1"), scriptProperties.Command, scriptProperties.IsShowGo),
				schedulecmd,
				GetJobScript(jobname, scriptProperties.IsShowGo)
			};
        }
    }
}
