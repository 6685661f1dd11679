/*
 * Hosts a console that shows jobs from one or more connected servers, both in a job grid and in a
 * calendar-style scheduler. It reads server data on worker threads while a modal progress form is
 * open, and collects each server's outcome in m_refreshingServersNames. m_ActionType records which
 * operation is running, and the thread-pool callbacks use it to decide how to update the views,
 * the server list and that outcome list. The UI side of job operations (create, edit, delete,
 * start, stop, enable, disable, copy, move) handles failures with message boxes and then redraws
 * the grid. Two timers drive background updates: an optional full refresh and a poll of
 * running-job statuses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraScheduler;
using Quest.JobManagement.UI.Console.ProgressForm;
using Quest.JobManagement.UI.Resources;
using Resource = Quest.JobManagement.UI.Resources.Resource;
using Quest.Windows.UI.Shared;
using Quest.JobManagement.UI.OptionPages;
using Quest.JobManagement.Factory;
using Quest.DBAdmin.MsSql.SqlNsJM.Helper;

namespace Quest.JobManagement.UI.Console
{
    public class ConsoleCtrl : UserControl
    {
        /// <summary>
        /// Names the background operation in progress. None means idle; the auto-refresh tick runs
        /// only then.
        /// </summary>
        public enum ActionType
        {
            None,
            Add,
            Remove,
            Refresh,
            DeleteServer,
            DisabledJobs
        } ;

        #region IEvents
        /// <summary>
        /// JMResultEvent hands subscribers m_refreshingServersNames, which holds the per-server
        /// state of the last operation, such as Connect, Fail or Abort.
        /// </summary>
        public delegate void JMResultDelegate(JMServerCol servers);
        public event JMResultDelegate JMResultEvent;
        public event EventHandler ProgressFormClosed;
        public event JobEventHandler JobChanged;
        public event JobEventHandler JobDeleted;
        public event IsShowWarningMaintainPlan ShowWarningMaintainPlan;
        #endregion

        /// <summary>
        /// One JMServer wrapper per server in the current operation, looked up by server name. It
        /// is rebuilt at the start of each refresh or delete, and worker threads and callbacks
        /// write their outcome into it.
        /// </summary>
        protected JMServerCol m_refreshingServersNames = new JMServerCol();

        /// <summary>
        /// Name of the job being edited. The change handlers use it to find the local job object
        /// because the server event may report a new name after a rename.
        /// </summary>
        protected string m_sChangingJobName;
        /// <summary>
        /// Servers whose job history has been loaded for the scheduler. ShowSheduler skips these so
        /// that switching views does not reload them.
        /// </summary>
        protected readonly IServerCol schedulerHistoryLoadedServers = JMFactory.Factory.ServerColCreate();
        protected string m_strMask = "";
        protected IJMFilter m_JMFilter = JMFactory.Factory.JMFilterCreate();
        /// <summary>
        /// Default task kind for this console.
        /// </summary>
        protected Tasks m_WhatType = Tasks.SQL;

        /// <summary>
        /// The scheduler that the zoom, paging and view-mode commands act on. A null value disables
        /// all of them.
        /// </summary>
        protected SchedulerNew.SchedulerDetailsNew m_FocusedScheduler;

        protected Quest.JobManagement.UI.Console.ProgressForm.Progress m_ProgressForm;
        protected string m_actionLabel;
        protected ActionType m_ActionType;
        /// <summary>
        /// Last seen value of the ShowDisabledJobs option, kept so that an options change can tell
        /// whether that value actually changed.
        /// </summary>
        protected bool m_ShowApsForDisabledJobs;

        /// <summary>
        /// Runs one read per server on worker threads and reports Complete, CompleteAll and
        /// ExceptionOccurred back to this control.
        /// </summary>
        private QuestThreadPool m_threadPool;

        // child controls
        protected Sheduler m_monthCalendar;
        protected ServerJobs m_serverJobs;
        protected SchedulerNew.SchedulerDetailsNew m_schedulerDetails;
        protected IServerCol m_servers;
        private OptionPages.General m_jmOptions = null;
        protected WhatLoad m_WhatLoad;
        protected bool m_bIsToad;
        protected FilterDer m_filter;
        protected System.Windows.Forms.Timer m_refreshTimer;
        protected BarButtonItem m_refreshButton;
        /// <summary>
        /// These fields carry the arguments of a pending operation to the progress-form activation
        /// handlers, which have no other way to receive them. They must be set before ShowDialog is
        /// called.
        /// </summary>
        private IServerCol m_serversForProgress;
        private DateTime m_startForProgress;
        private DateTime m_endForProgress;
        private bool m_showDiabledJobsForProgress;
        /// <summary>
        /// When true, a refresh reads only job history and skips the second server and job read in
        /// FillFromServerAndAddApps.
        /// </summary>
        private bool m_IsOnlyHistory;
        /// <summary>
        /// When true, a refresh also loads job history for the period and records the server in
        /// schedulerHistoryLoadedServers.
        /// </summary>
        private bool m_refreshHistory;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer timerRunningStatusRefresh;

        /// <summary>
        /// The designer part creates the status-polling timer. MyInitializeComponent then builds
        /// the child views, the thread pool and the option handling that depend on it.
        /// </summary>
        public ConsoleCtrl()
        {
            InitializeComponent();
            MyInitializeComponent();
        }

        /// <summary>
        /// The order of steps matters here. m_servers must exist before the job grid and the
        /// scheduler receive it, and m_refreshTimer must exist before StartOrStopRefreshTimer runs.
        /// Wiring the calendar to the scheduler's control lets calendar navigation drive the
        /// visible scheduler period. The grid layout is restored here and again when the grid
        /// loads.
        /// </summary>
        protected virtual void MyInitializeComponent()
        {
            m_servers = JMFactory.Factory.ServerColCreate();
            m_monthCalendar = GetSheduler();
            m_monthCalendar.Dock = DockStyle.Fill;

            m_serverJobs = GetServerJobs();
            m_serverJobs.SetGrouping();
            m_serverJobs.Dock = DockStyle.Fill;
            m_serverJobs.ShowSteps(Options.Instance.IsShowSteps, Options.Instance.IsBottomOfView);
            m_serverJobs.ShowStepHistory(Options.Instance.IsShowHistory, Options.Instance.IsOnDemand);
            m_serverJobs.Servers = m_servers;
            m_serverJobs.JobEvent += m_serverJobs_JobEvent;

            m_schedulerDetails = createSchedulerNew();
            m_FocusedScheduler = m_schedulerDetails;

            m_schedulerDetails.Dock = DockStyle.Fill;
            m_monthCalendar.Calendar.SchedulerControl = m_schedulerDetails.Scheduler;
            m_monthCalendar.Calendar.DateTime = DateTime.Today;

            m_threadPool = new QuestThreadPoolSTA(this, Options.Instance.MaxCountThreads);
            m_threadPool.CompleteAll += m_threadPool_CompleteAll;
            m_threadPool.Complete += m_threadPool_Complete;
            m_threadPool.ExceptionOccurred += m_threadPool_ExceptionOccurred;

            Options.OptionsChanged += Options_OptionsChanged;
            m_ShowApsForDisabledJobs = Options.Instance.ShowDisabledJobs;

            m_filter = getFilter();
            m_filter.SwitchFilter += m_filter_SwitchFilter;

            SqlNsObjectBase.HelpRequest += FormsCaller_HelpRequest;

            m_refreshTimer = new System.Windows.Forms.Timer();
            m_refreshTimer.Tick += m_refreshTimer_Tick;
            StartOrStopRefreshTimer();

            m_refreshButton = new BarButtonItem();
            m_refreshButton.CategoryGuid = new Guid("0b20de54-c9f0-4fc2-ae56-7196d358d06e");
            m_refreshButton.ItemClick += m_refreshButton_ItemClick;
            m_serverJobs.Load += new System.EventHandler(this.m_serverJobs_Load);
	    m_serverJobs.RestoreLayoutFromXml(m_serverJobs.SettingsFileName, m_serverJobs.SettingsDir);
	}
        /// <summary>
        /// Restores the saved column layout once the grid has loaded, then repaints the grid and
        /// its children so the layout becomes visible.
        /// </summary>
        void m_serverJobs_Load(object sender, EventArgs e)
        {
            m_serverJobs.RestoreLayoutFromXml(m_serverJobs.SettingsFileName, m_serverJobs.SettingsDir);
	        m_serverJobs.Invalidate(true);
	    }

        protected void StartOrStopRefreshTimer()
        {
            // The option holds seconds. For example, 30 becomes a 30000 ms interval.
            m_refreshTimer.Interval = (int)Options.Instance.IntervalRefresh * 1000;
            // The timer starts only when both the option and the virtual IsAutoRefresh are true,
            // and the base class returns false. If the option is on but IsAutoRefresh is false,
            // the timer is neither started nor stopped and keeps its current state.
            if (Options.Instance.IsAutoRefresh && IsAutoRefresh)
                m_refreshTimer.Start();
            if (!Options.Instance.IsAutoRefresh)
                m_refreshTimer.Stop();
        }

        /// <summary>
        /// Derived consoles override this to take part in auto-refresh.
        /// </summary>
        protected virtual bool IsAutoRefresh
        {
            get { return false; }
        }

        void m_refreshTimer_Tick(object sender, EventArgs e)
        {
            // Refreshes only when a progress form has been created before, is now hidden, and no
            // operation is running. Until the first refresh has created a progress form, ticks do
            // nothing. The refresh runs with a background-style progress form.
            if (m_ProgressForm != null
                && m_ProgressForm.Visible == false && m_ActionType == ActionType.None)
                RefreshAll(true);
        }

        void m_filter_SwitchFilter(object sender, EventArgs e)
        {
            // When filtering is switched off, an empty mask is applied. Either way the NameMask
            // setter starts a full refresh if any servers are loaded.
            NameMask = m_filter.DoFilter ? m_filter.Value : String.Empty;
        }

        static void FormsCaller_HelpRequest(object sender, string helpTopic)
        {
            HelpFile.Instance.ShowHelp(helpTopic);
        }

        /// <summary>
        /// Returns the schedule stored in the appointment's "Tag" custom field. The result is null
        /// for a null appointment, a missing tag, or a tag that is not an AppointmentContainer.
        /// </summary>
        protected virtual ISchedule getScheduleByAppointment(Appointment app)
        {
            if (app == null)
                return null;
            AppointmentContainer container = app.CustomFields["Tag"] as AppointmentContainer;
            if (container == null)
                return null;
            return container.Schedule;
        }

        protected virtual void OnJMResultEvent()
        {
            if (JMResultEvent != null)
                JMResultEvent(m_refreshingServersNames);
        }

        void m_refreshButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            RefreshAll();
        }

        #region Options

        /// <summary>
        /// Reapplies every option to the child views. A change in disabled-job visibility starts a
        /// reload only when servers are loaded and the value differs from the cached one. The cache
        /// is updated afterwards, so each change is acted on once.
        /// </summary>
        void Options_OptionsChanged(object sender, EventArgs e)
        {
            m_serverJobs.SetGrouping();
            if (m_ShowApsForDisabledJobs != Options.Instance.ShowDisabledJobs && m_servers.Count != 0)
            {
                RaiseChangeDisabledJobsVisibility(Options.Instance.ShowDisabledJobs);
            }
            m_ShowApsForDisabledJobs = Options.Instance.ShowDisabledJobs;

            // Takes effect for threads the pool starts after this point.
            m_threadPool.MaxThreads = Options.Instance.MaxCountThreads;
            m_serverJobs.ShowSteps(Options.Instance.IsShowSteps, Options.Instance.IsBottomOfView);
            m_serverJobs.ShowStepHistory(Options.Instance.IsShowHistory, Options.Instance.IsOnDemand);

            m_schedulerDetails.ShowVisiblePeriod();

            m_serverJobs.RestoreLayoutFromXml(m_serverJobs.SettingsFileName, m_serverJobs.SettingsDir);
        }
        #endregion

        /// <summary>
        /// These virtual factories let derived consoles substitute their own scheduler, calendar,
        /// job grid and filter. By default the job grid is an SQLJobs view.
        /// </summary>
        protected virtual SchedulerNew.SchedulerDetailsNew GetSchedulerDetails()
        {
            return new SchedulerNew.SchedulerDetailsNew();
        }

        protected virtual Sheduler GetSheduler()
        {
            return new Sheduler();
        }

        protected virtual ServerJobs GetServerJobs()
        {
            return new SQLJobs();
        }

        protected virtual FilterDer getFilter()
        {
            return new FilterDer();
        }

        /// <summary>
        /// Connects the scheduler's context commands to this control's job and schedule operations,
        /// so the scheduler and the grid share one code path per action.
        /// </summary>
        private SchedulerNew.SchedulerDetailsNew createSchedulerNew()
        {
            SchedulerNew.SchedulerDetailsNew sch = GetSchedulerDetails();
            sch.Servers = m_servers;
            sch.VisibleAreaChanged += m_SchedulerDetails_VisibleAreaChanged;
            sch.RefreshPressed += sch_RefreshPressed;
            sch.JobAdd += ret_JobAdd;
            sch.JobEdit += ret_JobEdit;
            sch.JobDelete += ret_JobDelete;
            sch.JobStart += ret_JobStart;
            sch.JobStop += ret_JobStop;
            sch.SchedulerEdit += ret_SchedulerEdit;
            sch.SchedulerDelete += ret_SchedulerDelete;
            return sch;
        }

        void sch_StopReading(object sender, EventArgs e)
        {
            m_threadPool.AbortTreads(true);
            if (m_ActionType == ActionType.Add)
            {
                m_schedulerDetails.Storage.BeginUpdate();
                foreach (JMServer server in m_refreshingServersNames)
                {
                    if (server.ServerState != ServerState.Connect)
                        m_servers.Remove(m_servers[server.Server.Name]);
                }
                m_schedulerDetails.Storage.EndUpdate();

                m_serverJobs.RefreshJobList();
                this.Enabled = true;
                OnJMResultEvent();
            }
            m_threadPool_CompleteAll(sender, e);
        }

        void m_schedulerDetails_JobMoved(IJob job, IServer server)
        {
            if (job == null)
                return;
            refreshJob(job);
        }

        /// <summary>
        /// Wraps the job behind the appointment in a one-item collection so that StopJob's shared
        /// handling, including cursor, errors and grid refresh, is reused. Appointments with no job
        /// are ignored.
        /// </summary>
        void m_schedulerDetails_JobStopping(object sender, AppEventArgs args)
        {
            IJob job = MiscUtils.GetJobByAppointment(args.App);
            if (job == null)
                return;

            IJobCol jobs = JMFactory.Factory.JobColCreate();
            jobs.Add(job);
            StopJob(jobs);
        }

        void m_schedulerDetails_JobStarting(object sender, AppEventArgs args)
        {
            IJob job = MiscUtils.GetJobByAppointment(args.App);
            if (job == null)
                return;

            IJobCol jobs = JMFactory.Factory.JobColCreate();
            jobs.Add(job);
            StartJob(jobs);
        }


        /// <summary>
        /// Follows the appointment's "Tag" container to the schedule, returning if any link is
        /// missing. Once confirmed, it deletes the schedule through its owning job. The finally
        /// block refreshes the grid even when the user answers No.
        /// </summary>
        private void m_shcedulerDetails_ScheduleDeleting(object sender, AppEventArgs args)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (args.App == null)
                return;

            AppointmentContainer container = args.App.CustomFields["Tag"] as AppointmentContainer;
            if (container == null)
                return;

            if (container.Schedule == null)
                return;

            try
            {
                if (MessageQuestion(Resource.qesDeleteSchedule, container.Schedule.Name, container.Schedule.Job.Name) != DialogResult.Yes)
                    return;
                container.Schedule.Job.DeleteShedule(container.Schedule);
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
                m_serverJobs.RefreshJobList();
            }
        }

        /// <summary>
        /// Deletes a schedule after confirmation and redraws the scheduler. The grid is refreshed
        /// in finally, whatever the outcome.
        /// </summary>
        protected virtual void SchedulerDelete(ISchedule sch)
        {
            try
            {
                if (MessageQuestion(Resource.qesDeleteSchedule, sch.Name, sch.Job.Name) != DialogResult.Yes)
                    return;
                sch.Job.DeleteShedule(sch);
                m_schedulerDetails.ShowVisiblePeriod();
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            finally
            {
                m_serverJobs.RefreshJobList();
            }
        }

        void sch_RefreshPressed(object sender, EventArgs e)
        {
            RefreshAll();
        }

        void sch_DateChanged(object sender, EventArgs e)
        {
        }

        void RemoveScheduler(IServer isServer, bool bSameScheduler)
        {
        }

        #region When user : delete; starts; stops; change;

        /// <summary>
        /// Dispatches grid commands. The server is looked up by name up front and is used only by
        /// New, Copy and Move. Edit and View both open the edit form after recording the job name
        /// for the change handlers.
        /// </summary>
        private void m_serverJobs_JobEvent(object sender, AllJobsEventArgs args)
        {
            var srv = m_servers[args.ServerName];
            switch (args.KindOfEvent)
            {
                case EventKind.Delete:
                    DeleteJob(args.Jobs);
                    break;
                case EventKind.Edit:
                case EventKind.View:
                    m_sChangingJobName = args.Job.Name;
                    ChangeJob(args.Job);
                    break;
                case EventKind.New:
                    AddJob(srv);
                    break;
                case EventKind.Enable:
                    EnableJob(args.Jobs);
                    break;
                case EventKind.Disable:
                    DisableJob(args.Jobs);
                    break;
                case EventKind.Start:
                    StartJob(args.Jobs);
                    break;
                case EventKind.Stop:
                    StopJob(args.Jobs);
                    break;
                case EventKind.Copy:
                    copyJob(args.Job, srv);
                    break;
                case EventKind.Move:
                    moveJob(args.Job, srv);
                    break;
            }
        }

        /// <summary>
        /// Copies the job to the target server. A JMException carrying MaintainWindow is shown as a
        /// warning and any other failure as an error. Because the catches swallow the exception,
        /// the cursor is reset and the grid refreshed in every case.
        /// </summary>
        public virtual void copyJob(IJob job, IServer targetServer)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                job.CopyJob(targetServer);
            }
            catch (JMException e)
            {
                if (e.JMResult == JMResult.MaintainWindow)
                {
                    MiscUtils.MessageWarning(e.Message, this.ParentForm);
                }
                else
                {
                    MiscUtils.MessageError(e.Message, this.ParentForm);
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
            }
            Cursor.Current = Cursors.Arrow;
            m_serverJobs.RefreshJobList();
        }

        /// <summary>
        /// Moves the job to the target server, with the same error handling and cleanup as copyJob.
        /// </summary>
        public virtual void moveJob(IJob job, IServer targetServer)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                job.MoveJob(targetServer);
            }
            catch (JMException e)
            {
                if (e.JMResult == JMResult.MaintainWindow)
                {
                    MiscUtils.MessageWarning(e.Message, this.ParentForm);
                }
                else
                {
                    MiscUtils.MessageError(e.Message, this.ParentForm);
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
            }
            Cursor.Current = Cursors.Arrow;
            m_serverJobs.RefreshJobList();
        }

        /// <summary>
        /// Opens the new-job form for the clicked server, using the appointment's start time.
        /// </summary>
        void m_SchedulerDetails_JobAdding(object sender, AppEventArgs args)
        {
            AddJob(m_servers[args.ServerName], args.App.Start);
        }

        void m_SchedulerDetails_JobChanging(object sender, AppEventArgs args)
        {
            IJob job = MiscUtils.GetJobByAppointment(args.App);
            if (job == null)
                return;
            m_sChangingJobName = job.Name;
            ChangeJob(job);
        }

        /// <summary>
        /// Opens the schedule form for the clicked appointment. The call is skipped unless both the
        /// job and the schedule can be resolved from it.
        /// </summary>
        void sch_ScheduleChanging(object sender, AppEventArgs args)
        {
            IJob job = MiscUtils.GetJobByAppointment(args.App);
            ISchedule sch = getScheduleByAppointment(args.App);
            if(job == null || sch == null)
                return;
            m_sChangingJobName = job.Name;
            ChangeJob(job, sch.ID);
        }

        void m_SchedulerDetails_JobDeleting(object sender, AppEventArgs args)
        {
            IJobCol jobs = JMFactory.Factory.JobColCreate();
            jobs.Add(MiscUtils.GetJobByAppointment(args.App));
            DeleteJob(jobs);
        }
        #endregion

        /// <summary>
        /// DataBase thread event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="ex"></param>
        private void m_threadPool_ExceptionOccurred(object sender, Exception ex)
        {
            // The code uses the sender's string form as the server name, which is the key given to
            // AddThread. The same name indexes m_servers and m_refreshingServersNames.
            string serverName = sender.ToString();
            // Serialises this handler with the scheduler rebuild in m_threadPool_Complete, which
            // also locks this.
            lock (this)
            {
                switch (m_ActionType)
                {
                    case ActionType.Remove:
                        RemoveScheduler(m_servers[serverName], Options.Instance.ShowJobsInTheSameScheduler);
                        break;
                    case ActionType.DeleteServer:
                        RemoveScheduler(m_servers[serverName], Options.Instance.ShowJobsInTheSameScheduler);
                        m_servers.Remove(m_servers[serverName]);
                        break;
                    // When an add fails, the server leaves the console and its entry is marked
                    // Fail and unchecked, so JMResultEvent subscribers can see it did not connect.
                    // During a Refresh the server stays loaded.
                    case ActionType.Add:
                        RemoveScheduler(m_servers[serverName], Options.Instance.ShowJobsInTheSameScheduler);
                        m_servers.Remove(m_servers[serverName]);
                        m_refreshingServersNames[serverName].ServerState = ServerState.Fail;
                        m_refreshingServersNames[serverName].Checked = false;
                        break;
                }
            }
            // Records the failure on the progress form and re-enables the console so the user can
            // act.
            m_ProgressForm.AddException(serverName, ex);
            m_serverJobs.RefreshJobList();
            this.Enabled = true;
        }

        /// <summary>
        /// Runs after every queued thread has finished. It closes the progress form and resets
        /// m_ActionType to None, which allows the next auto-refresh. It also re-enables the console
        /// and raises JMResultEvent. In list view, ShowListView is called again to re-sync the grid
        /// and hide the calendar.
        /// </summary>
        protected virtual void m_threadPool_CompleteAll(object sender, EventArgs arg)
        {
            switch (m_ActionType)
            {
                case ActionType.Remove:
                    foreach (JMServer server in m_refreshingServersNames)
                    {
                        RemoveScheduler(m_servers[server.Server.Name], Options.Instance.ShowJobsInTheSameScheduler);
                    }
                    break;
                case ActionType.DeleteServer:
                    foreach (JMServer server in m_refreshingServersNames)
                    {
                        RemoveScheduler(m_servers[server.Server.Name], Options.Instance.ShowJobsInTheSameScheduler);
                        m_servers.Remove(m_servers[server.Server.Name]);
                    }
                    break;
            }
            m_ProgressForm.Close();
            m_ActionType = ActionType.None;
            if (m_WhatLoad == WhatLoad.ListView)
                ShowListView();
            m_serverJobs.RefreshJobList();
            this.Enabled = true;
            OnJMResultEvent();
        }
        /// <summary>
        /// Runs once per finished server.
        /// </summary>
        protected virtual void m_threadPool_Complete(object sender, object retVal)
        {
            switch (m_ActionType)
            {
                case ActionType.Refresh:
                case ActionType.Add:
                    string server_name = sender.ToString();
                    JMServer jm_server = m_refreshingServersNames[server_name];
                    // The enum's default value is treated like the scheduler view here, so the
                    // scheduler is rebuilt before any view has been chosen.
                    if (m_WhatLoad == WhatLoad.Sheduler || m_WhatLoad == default(WhatLoad))
                    {
                        // Clears and re-adds this server's appointments between BeginUpdate and
                        // EndUpdate, so the control redraws once per server.
                        lock (this)
                        {
                            m_schedulerDetails.Scheduler.BeginUpdate();
                            m_schedulerDetails.ClearAppointmentsForServer(m_servers[server_name]);
                            m_schedulerDetails.AddAppointmentsForServer(m_servers[server_name]);
                            m_schedulerDetails.Scheduler.EndUpdate();
                        }
                    }
                    break;
            }
            // Advances the progress form only while it is shown.
            if (m_ProgressForm != null && m_ProgressForm.Visible == true)
                m_ProgressForm.CompleteOneTask();
        }

        /// <summary>
        /// Aborts the worker threads. For an add, every server being added is removed and marked
        /// Abort, unless it is already marked Fail. For a refresh, only the console is re-enabled:
        /// loaded servers and the progress form are not changed here.
        /// </summary>
        protected void m_ProgressForm_CancelClick(object sender, EventArgs e)
        {
            m_threadPool.AbortTreads(true);
            switch (m_ActionType)
            {
                case ActionType.Add:
                    m_schedulerDetails.Storage.BeginUpdate();
                    foreach (JMServer server in m_refreshingServersNames)
                    {
                        m_schedulerDetails.ClearAppointmentsForServer(m_servers[server.Server.Name]);
                    }
                    m_schedulerDetails.Storage.EndUpdate();
                    foreach (JMServer server in m_refreshingServersNames)
                    {
                        if (server.ServerState != ServerState.Fail)
                            server.ServerState = ServerState.Abort;
                        m_servers.Remove(m_servers[server.Server.Name]);
                    }
                    m_serverJobs.RefreshJobList();
                    this.Enabled = true;
                    OnJMResultEvent();
                    break;
                case ActionType.Refresh:
                    this.Enabled = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stops reading but keeps what succeeded. For an add, servers that reached Connect get
        /// their appointments redrawn and all others are dropped. CompleteAll then closes the
        /// progress form and resets the action.
        /// </summary>
        protected void m_ProgressForm_InterruptClick(object sender, EventArgs e)
        {
            m_threadPool.AbortTreads(true);
            if (m_ActionType == ActionType.Add)
            {
                m_schedulerDetails.Storage.BeginUpdate();
                foreach (JMServer server in m_refreshingServersNames)
                {
                    m_schedulerDetails.ClearAppointmentsForServer(m_servers[server.Server.Name]);
                    if (server.ServerState == ServerState.Connect)
                        m_schedulerDetails.AddAppointmentsForServer(m_servers[server.Server.Name]);
                    else
                        m_servers.Remove(m_servers[server.Server.Name]);
                }
                m_schedulerDetails.Storage.EndUpdate();
                m_serverJobs.RefreshJobList();
                this.Enabled = true;
                OnJMResultEvent();
            }
            m_threadPool_CompleteAll(sender, e);
        }

        #region IterminaRead event's

        /// <summary>
        /// OnProgress is raised on reading threads. It re-enters itself on the UI thread through
        /// Invoke, which blocks the worker until the form has been updated.
        /// </summary>
        delegate void OnProgressDelegate(ProgressArgs args);
        private void OnProgress(ProgressArgs args)
        {
            if (InvokeRequired)
            {
                OnProgressDelegate d = OnProgress;
                Invoke(d, new object[] { args });
                return;
            }
            // Positions accumulate. For example, a position of 10 plus an increment of 2 becomes
            // 12.
            m_ProgressForm.Position = m_ProgressForm.Position + args.PositionIncrement;
            m_ProgressForm.Message = args.Message;
        }

        #endregion

        #region RefreshServers ..
        /// <summary>
        /// Wraps each server in a fresh JMServer, dropping the states left by the previous
        /// operation.
        /// </summary>
        private void makeRefreshingServersCollection(IServerCol servers)
        {
            m_refreshingServersNames.Clear();
            foreach (var server in servers)
            {
                m_refreshingServersNames.Add(new JMServer(server));
            }
        }

        /// <summary>
        /// Sums the jobs already loaded on each server. A server with no loaded jobs contributes 0.
        /// </summary>
        private int getJobsCount(IServerCol servers)
        {
            int countOfJobs = 0;
            foreach (IServer server in servers)
            {
                countOfJobs += server.Jobs.Count;
            }
            return countOfJobs;
        }

        /// <summary>
        /// The short overload shows a foreground progress form and reloads both jobs and history.
        /// It loads history into the scheduler only when the scheduler is the current view.
        /// </summary>
        protected void RaiseFillFromServerAndRefreshApps(IServerCol servers, DateTime Start, DateTime End)
        {
            RaiseFillFromServerAndRefreshApps(servers, Start, End, false, false, m_WhatLoad == WhatLoad.Sheduler);
        }

        /// <summary>
        /// An empty collection does nothing, so callers can pass a filtered list safely. The
        /// console stays disabled while the modal progress form is open. The reads start from
        /// m_ProgressForm_Activated1 and finish in the thread-pool callbacks.
        /// </summary>
        protected void RaiseFillFromServerAndRefreshApps(IServerCol servers, DateTime Start, DateTime End, bool IsBackgroundProgress, bool IsOnlyHistory, bool refreshHistory)
        {
            if (servers.Count == 0) return;

            this.Enabled = false;
            makeRefreshingServersCollection(servers);
            m_ActionType = ActionType.Refresh;
            // For example, two servers with 10 and 5 loaded jobs give a maximum of (15 * 2) + 2 =
            // 32, with a task count of 2.
            createProgressForm(getJobsCount(servers) * 2 + 2, servers.Count, IsBackgroundProgress);
            m_ProgressForm.OnActivated += m_ProgressForm_Activated1;
            m_serversForProgress = servers;
            m_startForProgress = Start;
            m_endForProgress = End;
            m_IsOnlyHistory = IsOnlyHistory;
            m_refreshHistory = refreshHistory;
            // Blocks here until the progress form closes. The activation handler runs from inside
            // this call, so the stored fields above must already be set.
            m_ProgressForm.ShowDialog(this);
            m_ProgressForm.OnActivated -= m_ProgressForm_Activated1;
        }

        /// <summary>
        /// Queues one read per server, keyed by server name, so completions and exceptions can be
        /// matched back to that server.
        /// </summary>
        void m_ProgressForm_Activated1(object sender, EventArgs e)
        {
            foreach (var server in m_serversForProgress)
            {
                var thr = new addDelegate(FillFromServerAndAddApps);
                m_threadPool.AddThread(server.Name, thr, new object[] { server, m_startForProgress, m_endForProgress });
            }
            m_threadPool.InvokeThreads();
        }

        /// <summary>
        /// Runs on a worker thread. The state is set to Abort first, so an exception part-way
        /// through leaves Abort, unless the add path in ExceptionOccurred changes it to Fail.
        /// Express Edition servers are rejected with an exception because they cannot manage jobs.
        /// </summary>
        private void FillFromServerAndAddApps(IServer server, DateTime Start, DateTime End)
        {
            m_refreshingServersNames[server.Name].ServerState = ServerState.Abort;
            server.TestConnection();

            if (server.IsExpress)
                throw new Exception(String.Format("SQL Server {0} is Express Edition which cannot manage jobs", server.Name));

            server.RefreshServerDateTime();
            server.TestConnection();
            server.FillFromServer();
            server.FillJobHistoriesForPeriod(Start, End);

            // At this point the server's jobs and the requested history are loaded.
            m_refreshingServersNames[server.Name].ServerState = ServerState.Connect;
            if (!m_IsOnlyHistory)
            {
                server.RefreshServerDateTime();
                server.FillFromServer();
            }
            // Recording the server here lets ShowSheduler skip it when the view is shown later.
            if (m_refreshHistory)
            {
                server.FillJobHistoriesForPeriod(Start, End);
                if (!schedulerHistoryLoadedServers.Contains(server))
                    schedulerHistoryLoadedServers.Add(server);
            }
            m_refreshingServersNames[server.Name].ServerState = ServerState.Connect;
        }

        /// <summary>
        /// Reloads every server with the new disabled-job visibility under a progress form whose
        /// maximum and task count both equal the number of servers. The refreshing-server list is
        /// emptied, so no per-server state is reported.
        /// </summary>
        void RaiseChangeDisabledJobsVisibility(bool ShowDisabledJobs)
        {
            this.Enabled = false;
            m_refreshingServersNames.Clear();
            m_ActionType = ActionType.DisabledJobs;
            createProgressForm(m_servers.Count, m_servers.Count);
            m_ProgressForm.OnActivated += m_ProgressForm_Activated2;
            m_serversForProgress = m_servers;
            m_showDiabledJobsForProgress = ShowDisabledJobs;
            m_ProgressForm.ShowDialog(this);
            m_ProgressForm.OnActivated -= m_ProgressForm_Activated2;
        }

        /// <summary>
        /// Queues a single thread under an empty key that handles the whole server collection at
        /// once.
        /// </summary>
        void m_ProgressForm_Activated2(object sender, EventArgs e)
        {
            m_threadPool.AddThread("", new changeDisabledDelegate(ChangeDisabledJobsVisibility),
                                   new object[] { m_serversForProgress, m_showDiabledJobsForProgress });
            m_threadPool.InvokeThreads();
        }

        private void ChangeDisabledJobsVisibility(IServerCol servers, bool ShowDisabledJobs)
        {
        }

        void m_ProgressForm_Activated3(object sender, EventArgs e)
        {
            m_threadPool.AddThread("", new deleteDelegate(DeleteAppsAndClearJobs),
                                       new object[] { m_serversForProgress });
            m_threadPool.InvokeThreads();
        }
        #endregion

        /// <summary>
        /// Runs synchronously on the UI thread with no progress form. It removes the servers'
        /// appointments and jobs, marks each of them Abort, and reports through JMResultEvent. The
        /// action stays DeleteServer afterwards, and the console is left disabled for the caller to
        /// re-enable.
        /// </summary>
        protected void RaiseDeleteAppsAndDeleteServer(IServerCol servers)
        {
            this.Enabled = false;
            makeRefreshingServersCollection(servers);
            m_ActionType = ActionType.DeleteServer;
            m_serversForProgress = servers;
            DeleteAppsAndClearJobs(m_serversForProgress);
            foreach(var server in m_refreshingServersNames)
            {
                server.ServerState = ServerState.Abort;
            }
            OnJMResultEvent();
        }

        protected virtual void createProgressForm(int progressMax, int countOfServers)
        {
            createProgressForm(progressMax, countOfServers, false);
        }

        /// <summary>
        /// Each call creates a new progress form and wires its Cancel, Interrupt and
        /// HandleDestroyed events to this control.
        /// </summary>
        protected virtual void createProgressForm(int progressMax, int countOfServers, bool IsBackgroundProgress)
        {
            m_ProgressForm = Quest.JobManagement.UI.Console.ProgressForm.Progress.CreateProgress(IsBackgroundProgress);
            m_ProgressForm.CountOfTasks = countOfServers;
            m_ProgressForm.CancelClick += m_ProgressForm_CancelClick;
            m_ProgressForm.InterruptClick += m_ProgressForm_InterruptClick;
            m_ProgressForm.HandleDestroyed += m_ProgressForm_HandleDestroyed;
            m_ProgressForm.MaxPosition = progressMax;
        }

        /// <summary>
        /// Forwards the progress form's window teardown as ProgressFormClosed.
        /// </summary>
        protected void m_ProgressForm_HandleDestroyed(object sender, EventArgs e)
        {
            if (ProgressFormClosed != null) ProgressFormClosed(sender, e);
        }

        /// <summary>
        /// Clears each server's local jobs and history. When all servers share one scheduler,
        /// appointments are left in place, because clearing them for one server is skipped in that
        /// mode.
        /// </summary>
        protected void DeleteAppsAndClearJobs(IServerCol servers)
        {
            foreach (IServer server in servers)
            {
                m_schedulerDetails.Storage.BeginUpdate();
                if (!Options.Instance.ShowJobsInTheSameScheduler)
                    m_schedulerDetails.ClearAppointmentsForServer(server);
                m_schedulerDetails.Storage.EndUpdate();
                server.Jobs.Clear();
                // History can be absent on a server that never loaded it.
                if(server.Histories != null)
                    server.Histories.Clear();
            }
            m_serverJobs.RefreshJobList();
        }

        /// <summary>
        /// Each AddJob overload returns the create form's result, and returns false if showing the
        /// form throws.
        /// </summary>
        public virtual bool AddJob(IServer sServer)
        {
            try
            {
                return sServer.CallCreateJobForm();
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return false;
            }
        }

        /// <summary>
        /// Resolves the server by name. It returns false without showing a form when no loaded
        /// server has that name.
        /// </summary>
        public bool CreateJob(string server)
        {
            IServer sServer = m_servers[server];
            if (sServer == null)
                return false;
            return AddJob(sServer);
        }

        public virtual bool AddJob(IServer sServer, DateTime start)
        {
            try
            {
                return sServer.CallCreateJobForm(start);
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return false;
            }
        }

        public virtual bool AddJob(IServer sServer, string strCmd, string workDir)
        {
            bool bRes = false;
            try
            {
                bRes = sServer.CallCreateJobForm(strCmd, workDir);
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return false;
            }
            return bRes;
        }


        public virtual bool ChangeJob(IJob job)
        {
            try
            {
                return job.CallChangeJobForm();
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return false;
            }
        }

        public virtual void ChangeJob(IJob job, int scheduleId)
        {
            try
            {
                job.CallChangeSheduleForm(scheduleId);
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
            }
        }

        /// <summary>
        /// A single job is confirmed by job name and server name, and several jobs with one generic
        /// question.
        /// </summary>
        protected virtual DialogResult MessageQuestion(IJobCol jobs)
        {
            if (jobs.Count == 1)
                return MiscUtils.MessageQuestion(Resource.qesDeleteJob, this.ParentForm, jobs[0].Name, jobs[0].Server.Name);
            return MiscUtils.MessageQuestion(Resource.qesDeleteJobs, this.ParentForm);
        }

        protected virtual DialogResult MessageQuestion(String stringformat, params string[] param)
        {
            return MiscUtils.MessageQuestion(stringformat, this.ParentForm, param);
        }

        /// <summary>
        /// Deletes each job on its server and then removes it locally, together with its history
        /// entry under the job name. A failure stops the loop, and jobs deleted before it stay
        /// deleted. The finally block refreshes the grid even when the user declines.
        /// </summary>
        public virtual void DeleteJob(IJobCol jobs)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                if (MessageQuestion(jobs) != DialogResult.Yes)
                    return;

                foreach (IJob job in jobs)
                {
                    job.Server.DeleteJobFromServer(job);
                    job.Server.Jobs.Remove(job);
                    job.Server.Histories.Remove(job.Name);

                    m_schedulerDetails.ShowVisiblePeriod();
                }
            }
            catch (MaintaintPlanExc ex)
            {
                bool isShow = true;
                // A subscriber can suppress the maintenance-plan warning by returning false.
                // Without a subscriber, the warning is always shown.
                if (ShowWarningMaintainPlan != null)
                    isShow = ShowWarningMaintainPlan(this, ex.Job, ex.Plan_Id);
                if (isShow)
                    MiscUtils.MessageWarning(ex.Message, this.ParentForm);
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
                m_serverJobs.RefreshJobList();
            }
        }

        /// <summary>
        /// Only jobs that are not already running are started. The first failure stops the loop and
        /// is reported.
        /// </summary>
        public virtual void StartJob(IJobCol jobs)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                foreach (IJob job in jobs)
                {
                    if (!job.IsExecution)
                        job.StartJobOnServer();
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
                m_serverJobs.RefreshJobList();
            }
        }

        /// <summary>
        /// Only running jobs are stopped, so idle jobs in a mixed selection are skipped.
        /// </summary>
        public virtual void StopJob(IJobCol jobs)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                foreach (IJob job in jobs)
                {
                    if (job.IsExecution)
                        job.StopJobOnServer();
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
                m_serverJobs.RefreshJobList();
            }
        }

        /// <summary>
        /// All jobs are enabled on the server before any is re-read, so a failure while enabling
        /// skips every re-read. Unlike start and stop, this method does not refresh the grid.
        /// </summary>
        public virtual void EnableJob(IJobCol jobs)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                foreach (IJob job in jobs)
                {
                    job.EnableJobOnServer();
                }
                // Re-reads each job so its local copy reflects the new state.
                foreach (IJob job in jobs)
                {
                    job.FillFromServer();
                }
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Same two-pass pattern as EnableJob, first disabling every job on the server and then
        /// re-reading each one.
        /// </summary>
        public virtual void DisableJob(IJobCol jobs)
        {
            Cursor.Current = Cursors.WaitCursor;
            try 
            {
                foreach (IJob job in jobs)
                {
                    job.DisableJobOnServer();
                }
                foreach (IJob job in jobs)
                {
                    job.FillFromServer();
                }
            }
            catch(Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            finally
            {
                Cursor.Current = Cursors.Arrow;
            }
        }

        public virtual void RefreshAll()
        {
            RefreshAll(false);
        }

        /// <summary>
        /// Reloads every loaded server for the scheduler's visible range. History is loaded only
        /// when the scheduler is the active view.
        /// </summary>
        public virtual void RefreshAll(bool IsBackgroundProgress)
        {
            RaiseFillFromServerAndRefreshApps(m_servers, m_schedulerDetails.Start, m_schedulerDetails.End, IsBackgroundProgress, false, m_WhatLoad == WhatLoad.Sheduler);
        }

        #region Add & Remove new server
        /// <summary>
        /// Server names are unique in the console, so a server whose name is already loaded is
        /// rejected with false. Otherwise the server's job, schedule, delete and progress events
        /// are wired before it is added.
        /// </summary>
        protected bool AddServerInCol(IServer server)
        {
            if (m_servers[server.Name] != null)
            {
                return false;
            }
            server.JobAdded += server_JobAdded;
            server.JobChanged += server_JobChanged;
            server.ScheduleChanged += server_ScheduleChanged;
            server.JobDeleted += server_JobDeleted;
            server.Progress += ConsoleCtrl_Progress;
            m_servers.Add(server);
            return true;
        }
        /// <summary>
        /// adds new server to list of servers
        /// </summary>
        /// <param name="server"></param>
        public void AddServer(IServer server)
        {
            // The return value of AddServerInCol is ignored, so a refresh starts for this server
            // whether or not it was newly added.
            try
            {
                AddServerInCol(server);
            }
            catch (Exception ex)
            {
                MiscUtils.MessageError(ex.Message, this.ParentForm);
                return;
            }
            IServerCol servers = JMFactory.Factory.ServerColCreate();
            servers.Add(server);
            RaiseFillFromServerAndRefreshApps(servers, m_schedulerDetails.Start, m_schedulerDetails.End);
        }
        /// <summary>
        /// add servers
        /// </summary>
        /// <param name="servers"></param>
        public void AddServers(IServerCol servers)
        {
            // Only servers that were newly added are refreshed, and they are refreshed together in
            // one progress session.
            IServerCol neededServers = JMFactory.Factory.ServerColCreate();
            foreach (IServer server in servers)
            {
                try
                {
                    if (AddServerInCol(server))
                    {
                        neededServers.Add(server);
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends the whole call. Servers added before it stay in the list
                    // but are not refreshed.
                    MiscUtils.MessageError(ex.Message, this.ParentForm);
                    return;
                }
            }
            if (neededServers.Count > 0)
            {
                RaiseFillFromServerAndRefreshApps(neededServers, m_schedulerDetails.Start, m_schedulerDetails.End);
            }
        }

        /// <summary>
        /// Matches names case-insensitively, and if several servers match, the last one wins. After
        /// the appointments and jobs are cleared, the console is re-enabled because
        /// RaiseDeleteAppsAndDeleteServer leaves it disabled.
        /// </summary>
        public void RemoveServer(IServer server)
        {
            IServer serverToRemove = null;
            foreach (var cur_server in m_servers)
            {
                if (String.Compare(cur_server.Name, server.Name, true) == 0)
                {
                    serverToRemove = cur_server;
                }
            }
            if (serverToRemove != null)
            {
                // Unhooks the handlers so a removed server no longer drives this console.
                serverToRemove.JobAdded -= server_JobAdded;
                serverToRemove.JobChanged -= server_JobChanged;
                serverToRemove.Progress -= ConsoleCtrl_Progress;
                m_servers.Remove(serverToRemove);
                if (schedulerHistoryLoadedServers.Contains(serverToRemove))
                    schedulerHistoryLoadedServers.Remove(serverToRemove);
                var servers = JMFactory.Factory.ServerColCreate();
                servers.Add(serverToRemove);
                RaiseDeleteAppsAndDeleteServer(servers);
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Looks each server up by name, detaches and removes those found, and clears them in one
        /// batch. Names that are not loaded are ignored.
        /// </summary>
        public virtual void RemoveServers(IServerCol servers)
        {
            IServerCol neededServers = JMFactory.Factory.ServerColCreate();
            foreach (var server in servers)
            {
                var serverToRemove = m_servers[server.Name];
                if (serverToRemove != null)
                {
                    serverToRemove.JobAdded -= server_JobAdded;
                    serverToRemove.JobChanged -= server_JobChanged;
                    serverToRemove.Progress -= ConsoleCtrl_Progress;
                    m_servers.Remove(serverToRemove);
                    if (schedulerHistoryLoadedServers.Contains(serverToRemove))
                        schedulerHistoryLoadedServers.Remove(serverToRemove);
                    neededServers.Add(serverToRemove);
                }
            }
            if (neededServers.Count > 0)
            {
                RaiseDeleteAppsAndDeleteServer(neededServers);
            }
            this.Enabled = true;
        }
        #endregion
        
        #region JobChanged
        protected void ConsoleCtrl_Progress(object sender, ProgressArgs args)
        {
            OnProgress(args);
        }

        /// <summary>
        /// Raises JobChanged with the local job's ID filled in. Nothing is raised when no
        /// subscriber exists or the saved name no longer matches a job.
        /// </summary>
        protected void OnJobChanged(object sender, JobEventArgs args)
        {
            if (JobChanged != null)
            {
                // The job is looked up by the saved name, which is updated to the new name when
                // the edit renamed it.
                IJob job = m_servers[args.ServerName].Jobs[m_sChangingJobName];
                if (job != null)
                {
                    args.JobID = job.ID;
                    JobChanged(sender, args);
                }
            }
        }

        protected virtual void server_ScheduleChanged(object sender, JobEventArgs args)
        {
            // Re-reads the job that is being edited and redraws both views before telling
            // subscribers.
            IJob job = m_servers[args.ServerName].Jobs[m_sChangingJobName];
            refreshJob(job);
            OnJobChanged(sender, args);
        }

        protected void refreshJob(IJob job)
        {
            job.FillFromServer();
            m_schedulerDetails.ShowVisiblePeriod();
            m_serverJobs.RefreshJobList();
        }

        protected virtual void server_JobDeleted(object sender, JobEventArgs args)
        {
            if (JobDeleted != null)
                JobDeleted(sender, args);
        }

        /// <summary>
        /// If the reported name differs from the saved one, the job was renamed. For example, when
        /// "Backup" is saved as "BackupNightly", the old object is dropped, "BackupNightly" is read
        /// from the server, and the saved name is updated. The update has to happen before
        /// OnJobChanged, which looks the job up by the saved name.
        /// </summary>
        protected virtual void server_JobChanged(object sender, JobEventArgs args)
        {
            IJob job = m_servers[args.ServerName].Jobs[m_sChangingJobName];
            if (m_sChangingJobName != args.JobName)
            {
                m_servers[args.ServerName].Jobs.Remove(job);
                m_servers[args.ServerName].FillJobFromServer(args.JobName);
                m_sChangingJobName = args.JobName;
                m_schedulerDetails.ShowVisiblePeriod();
                m_serverJobs.RefreshJobList();
            }
            else
                refreshJob(job);
            OnJobChanged(sender, args);
        }

        /// <summary>
        /// Reads the newly created job from its server by name, then redraws both views.
        /// </summary>
        protected virtual void server_JobAdded(object sender, JobEventArgs args)
        {
            IServer server = m_servers[args.ServerName];
            server.FillJobFromServer(args.JobName);
            m_schedulerDetails.ShowVisiblePeriod();
            m_serverJobs.RefreshJobList();
        }
        #endregion

        #region IMainFirm members
        /// <summary>
        /// Switching to the list view hides the calendar, while the scheduler keeps its data.
        /// </summary>
        public void ShowListView()
        {
            WhatLoad = WhatLoad.ListView;
            m_serverJobs.RefreshJobList();
            m_monthCalendar.Visible = false;
        }

        /// <summary>
        /// Only servers whose history was never loaded for the scheduler are read, with names
        /// compared case-insensitively. If every server is already loaded, the collection is empty
        /// and the refresh returns at once.
        /// </summary>
        public void ShowSheduler()
        {
            m_WhatLoad = WhatLoad.Sheduler;
            m_schedulerDetails.ShowVisiblePeriod();
            m_monthCalendar.Visible = true;
            IServerCol servers = JMFactory.Factory.ServerColCreate();
            bool isNewServer = true;
            foreach (var newServer in m_servers)
            {
                isNewServer = true;
                foreach (var oldServer in schedulerHistoryLoadedServers)
                {
                    if (String.Compare(newServer.Name, oldServer.Name, true) == 0)
                    {
                        isNewServer = false;
                    }
                }
                if (isNewServer)
                {
                    servers.Add(newServer);
                }
            }
            // Reads history only (IsOnlyHistory true) and records the servers as loaded
            // (refreshHistory true).
            RaiseFillFromServerAndRefreshApps(servers, m_schedulerDetails.Start, m_schedulerDetails.End, false, true, true);
            m_monthCalendar.Visible = true;
        }

        /// <summary>
        /// Applies one look-and-feel to all three child views.
        /// </summary>
        public DevExpress.LookAndFeel.UserLookAndFeel Style
        {
            set
            {
                m_serverJobs.Style = value;
                m_schedulerDetails.Style = value;
                m_monthCalendar.Style = value;
            }
        }

        /// <summary>
        /// Because this property hides Control.Parent with new, FormsCaller.Parent follows only
        /// when the parent is assigned through a ConsoleCtrl-typed reference.
        /// </summary>
        public new Control Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
                FormsCaller.Parent = value;
            }
        }

        public IServerCol Servers
        {
            get
            {
                return m_servers;
            }
        }

        /// <summary>
        /// These zoom and paging flags follow the focused scheduler and are false when there is
        /// none.
        /// </summary>
        public virtual bool ZoomToFullDayEnabled
        {
            get
            {
                if (m_FocusedScheduler == null)
                    return false;
                else
                    return m_FocusedScheduler.ZoomToFullDayEnabled;
            }
        }

        public virtual bool ZoomInEnabled
        {
            get
            {
                if (m_FocusedScheduler == null)
                    return false;
                else
                    return m_FocusedScheduler.ZoomInEnabled;
            }
        }

        public virtual bool ZoomOutEnabled
        {
            get {
                if (m_FocusedScheduler == null)
                    return false;
                else
                    return m_FocusedScheduler.ZoomOutEnabled;
            }
        }

        public virtual bool PageUpEnabled
        {
            get
            {
                if (m_FocusedScheduler == null)
                    return false;
                else
                    return m_FocusedScheduler.PageUpEnabled;
            }
        }

        public virtual bool PageDownEnabled
        {
            get {
                if (m_FocusedScheduler == null)
                    return false;
                else
                    return m_FocusedScheduler.PageDownEnabled;
            }
        }

        public virtual bool RefreshEnabled
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Passes the limit straight to the thread pool.
        /// </summary>
        public int MaxThreads
        {
            set
            {
                m_threadPool.MaxThreads = value;
            }
        }

        public virtual ServerJobs ServerJobs
        {
            get
            {
                return m_serverJobs;
            }
        }

        public BarButtonItem RefreshButton
        {
            get { return m_refreshButton; }
        }

        public virtual SchedulerNew.SchedulerDetailsNew Scheduler
        {
            get { return m_schedulerDetails; }
        }

        public virtual Sheduler Calendar
        {
            get { return m_monthCalendar; }
        }

        public virtual FilterDer Filter
        {
            get { return m_filter; }
        }

        /// <summary>
        /// Stores the mask, pushes it to every server as the job-name prefix filter, and reloads
        /// everything. With no servers, the mask is only stored.
        /// </summary>
        public string NameMask
        {
            set
            {
                m_strMask = value;
                if (m_servers.Count == 0)
                    return;
                foreach (IServer server in m_servers)
                {
                    server.MaskPrefixToFilterJobs = m_strMask;
                }
                RefreshAll();
            }
        }

        /// <summary>
        /// Each server receives its own clone of the filter, so one server never changes another's
        /// filter. With no servers, the filter is only stored.
        /// </summary>
        public IJMFilter JMFilter
        {
            set
            {
                m_JMFilter = value;
                if (m_servers.Count == 0) return;
                foreach (IServer server in m_servers)
                {
                    server.JMFilter = m_JMFilter.Clone();
                }
                RefreshAll();
            }
        }
        /// <summary>
        /// Creates the options page on the first call. Later calls reuse it and reload its values.
        /// </summary>
        public IOptionControl GetOptions()
        {
            if (m_jmOptions == null)
                m_jmOptions = new OptionPages.General();
            else
                m_jmOptions.OptionsLoad();
            return m_jmOptions;
        }

        public WhatLoad WhatLoad { set { m_WhatLoad = value; } }

        /// <summary>
        /// These commands act on the focused scheduler and do nothing when there is none.
        /// </summary>
        public void ZoomFullDay()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.ZoomFullDay();
        }

        public void ZoomIn()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.ZoomIn();
        }

        public void ZoomOut()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.ZoomOut();
        }

        public void PageUp()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.PageUp();
        }

        public void PageDown()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.PageDown();
        }

        public void DayView()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.ModeShow(ShowMode.Day);
        }

        public void WorkWeekView()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.ModeShow(ShowMode.WorkWeek);
        }

        public void WeekView()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.ModeShow(ShowMode.Week);
        }

        public void MonthView()
        {
            if (m_FocusedScheduler != null)
                m_FocusedScheduler.ModeShow(ShowMode.Month);
        }

        /// <summary>
        /// Keeps the job grid's enabled state in step with the console.
        /// </summary>
        private void ConsoleCtrl_EnabledChanged(object sender, EventArgs e)
        {
            m_serverJobs.Enabled = this.Enabled;
        }

        /// <summary>
        /// Edits the maintenance-window time frames kept under this server name, pre-filling the
        /// dialog when frames exist. On OK it stores and saves the frames and redraws the
        /// scheduler. Any other result leaves the options unchanged.
        /// </summary>
        public virtual DialogResult ShowMaintenWindowDlg(string serverName)
        {
            Quest.JobManagement.UI.MaintanceWindow.FrameSelectorFrm maintenWindows = new Quest.JobManagement.UI.MaintanceWindow.FrameSelectorFrm();
            maintenWindows.Info = Resource.infoMaintenWindowWinTask;
            List<Quest.JobManagement.UI.MaintanceWindow.TimeFrame> curTimeFrames = null;
            if (Options.Instance.MaintenWindowSQL.TryGetValue(serverName, out curTimeFrames))
                maintenWindows.TimeFrames = curTimeFrames;
            DialogResult res = maintenWindows.ShowDialog(this);
            if (res == DialogResult.OK)
            {
                Options.Instance.MaintenWindowSQL[serverName] = maintenWindows.TimeFrames;
                Options.Instance.SaveOptions();
                m_schedulerDetails.Refresh();
            }
            return res;
        }

        #endregion

        private void timerRunningStatusRefresh_Tick(object sender, EventArgs e)
        {
            var isRefreshRequired = false;
            // Running job statuses are polled every 2000 ms; the list is updated only when at
            // least one server reports a change. Not while the servers are read (the console is
            // disabled then): the reading threads fill the job lists this walks.
            if (m_servers != null && Options.Instance.RefreshStartedJobStatues && Enabled)
            {
                foreach (var server in m_servers)
                {
                    if (server.RefreshStartedJobStatuses())
                    {
                        isRefreshRequired = true;
                    }
                }
            }
            // The grid is asked to update statuses only after at least one server reported a
            // change.
            if (isRefreshRequired && m_serverJobs != null)
            {
                m_serverJobs.UpdateJobStatuses();
            }
        }

        /// <summary>
        /// Stops the refresh timer and disposes the shared logger instance. Any exception there is
        /// swallowed, so the components and the base class are still disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                Quest.JobManagement.Logger.Instance.Dispose();
                m_refreshTimer.Stop();
            }
            catch { }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the status-polling timer already enabled, so polling starts as soon as the
        /// control is constructed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConsoleCtrl));
            this.timerRunningStatusRefresh = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerRunningStatusRefresh
            // 
            this.timerRunningStatusRefresh.Enabled = true;
            this.timerRunningStatusRefresh.Interval = 2000;
            this.timerRunningStatusRefresh.Tick += new System.EventHandler(this.timerRunningStatusRefresh_Tick);
            // 
            // ConsoleCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ConsoleCtrl";
            this.EnabledChanged += new System.EventHandler(this.ConsoleCtrl_EnabledChanged);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// When the new range begins inside the history period, history for all servers is reloaded
        /// for that range. Otherwise, all loaded history is dropped. The visible period is then
        /// redrawn.
        /// </summary>
        void m_SchedulerDetails_VisibleAreaChanged(object sender, EventArgs args)
        {
            if (m_servers.IsHistoryPeriod(m_schedulerDetails.Start))
                RaiseFillFromServerAndRefreshApps(m_servers, m_schedulerDetails.Start, m_schedulerDetails.End, false, true, m_WhatLoad == WhatLoad.Sheduler);
            else
                m_servers.ClearHistory();
            m_schedulerDetails.ShowVisiblePeriod();
        }

        /// <summary>
        /// The ret_ handlers adapt scheduler callbacks to the shared job and schedule operations.
        /// The single-job ones wrap the job in a one-item collection.
        /// </summary>
        void ret_SchedulerDelete(ISchedule sch)
        {
            SchedulerDelete(sch);
        }

        /// <summary>
        /// Records the job name before opening the schedule form so the change handlers can find
        /// the job.
        /// </summary>
        void ret_SchedulerEdit(ISchedule sch)
        {
            m_sChangingJobName = sch.Job.Name;
            ChangeJob(sch.Job, sch.ID);
        }

        void ret_JobStop(IJob job)
        {
            IJobCol jobs = JMFactory.Factory.JobColCreate();
            jobs.Add(job);
            StopJob(jobs);
        }

        void ret_JobStart(IJob job)
        {
            IJobCol jobs = JMFactory.Factory.JobColCreate();
            jobs.Add(job);
            StartJob(jobs);
        }

        void ret_JobDelete(IJob job)
        {
            IJobCol jobs = JMFactory.Factory.JobColCreate();
            jobs.Add(job);
            DeleteJob(jobs);
        }

        void ret_JobEdit(IJob job)
        {
            m_sChangingJobName = job.Name;
            ChangeJob(job);
        }

        void ret_JobAdd(IServer server, DateTime start)
        {
            AddJob(server, start);
        }

        /// <summary>
        /// Delegate signatures for the work queued on the thread pool. Their parameters match the
        /// object arrays passed to AddThread.
        /// </summary>
        delegate void addDelegate(IServer server, DateTime Start, DateTime End);
        delegate void changeDisabledDelegate(IServerCol servers, bool ShowDisabledJobs);
        delegate void deleteDelegate(IServerCol servers);
    }
}
