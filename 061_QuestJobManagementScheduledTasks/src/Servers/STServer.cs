/*
 * Connects to one named remote machine's task scheduler and exposes its scheduled tasks as jobs of
 * a server. TestConnection builds m_TaskScheduler from the stored credentials and name; every
 * member that touches the scheduler (loading, creating, deleting, reading server time) depends on
 * it having run first. FillFromServer loads all tasks, wraps each in an STJob, fills its schedules
 * and keeps those the filter accepts, then swaps the job collection under refreshStatusLock.
 * RefreshStartedJobStatuses, called through IBackgroundThread, takes the same lock while it walks
 * the jobs. The creation overloads add and save a task, optionally set its command, trigger or
 * account, and then either open the scheduler's edit dialog or just save. The SQL-style script and
 * schedule-form members either return empty or null values or throw NotSupportedException.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Windows.UI.Shared.RecurrenceScheduler;
using Quest.Windows.DORMEVAN;
using Quest.Windows.DORMEVAN.RecSchedEditor;
using Quest.JobManagement;
using Quest.JobManagement.ScheduledTasks.PL.Jobs;
using Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap;
using Task = Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap.Task;
using TaskScheduler = Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap.TaskScheduler;
using TaskCollection = Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap.TaskCollection;
using Quest.JobManagement.PL;
using Quest.JobManagement.PL.Jobs;
using Quest.Windows.UI.Shared;


namespace Quest.JobManagement.ScheduledTasks.PL.Servers
{
  /// <summary>
  /// Represents a server published jobs
  /// </summary>
  public class STServer : ISTServer, IServer, IBackgroundThread
  {
    #region Conctructor

    /// <summary>
    /// STServer contruktor
    /// </summary>
    /// <param name="strName">Name server</param>
    public STServer(string strName)
    {
      // Only the name is stored here. m_TaskScheduler stays null until TestConnection runs, so
      // scheduler-backed calls made before then throw. ServerDateTime catches that and returns its
      // cached value.
      m_strName = strName;
    }

    #endregion

    #region Fileds
    /// <summary>
    /// Checked property 
    /// </summary>
    private bool m_bChecked;

    /// <summary>
    /// From this value J-Exp will determine if it needs to refresh ServerDateTime
    /// </summary>
    private bool m_isNeedToRefreshServerDateTime;

    /// <summary>
    /// Value of the job mask prefix. J-Exp will filter jobs by it. Batch Job with this prefix will filtered from the
    /// scan.
    /// </summary>
    private string m_sMaskPrefixToFilterJobs;

    /// <summary>
    /// This field is user object for UI
    /// </summary>
    private object m_tag;

    /// <summary>
    /// Name server property
    /// </summary>
    private string m_strName = String.Empty;

    /// <summary>
    /// Connection Title property
    /// </summary>
    private string m_connectionTitle = String.Empty;

    /// <summary>
    /// Login property
    /// </summary>
    private string m_strLogin = String.Empty;

    /// <summary>
    /// Password property
    /// </summary>
    private string m_strPassword = String.Empty;

    /// <summary>
    /// Win authentication property
    /// </summary>
    private bool m_bIsWinAuthentication = true;

    /// <summary>
    /// Job collection property
    /// </summary>
    private IJobCol m_jcJobs = new JMJobCol();

    /// <summary>
    /// History collection property
    /// </summary>
    private IJobHistoryCol m_jhcHistories = new JMJobHistoryCol();

    /// <summary>
    /// Info server data time
    /// </summary>
    private DateTime m_serverDateTime = DateTime.MinValue;

    /// <summary>
    /// Use Current Credentials(Integrated mode)
    /// </summary>
    private bool m_bUseCurrentCrd = true;

    /// <summary>
    /// Domain property
    /// </summary>
    private string m_strDomain = "";

    /// <summary>
    /// TaskScheduler object that help to conect and work with Scheduler
    /// </summary>
    private TaskScheduler m_TaskScheduler;

    private bool m_bIsSavePwd;

    /// <summary>
    /// The filter that FillFromServer applies to each loaded job. The MaskPrefixToFilterJobs setter
    /// writes its MaskName.
    /// </summary>
    private IJMFilter m_flt = new JMFilter();

    /// <summary>
    /// Guards the Jobs collection. FillFromServer clears and refills it inside this lock, and
    /// RefreshStartedJobStatuses enumerates it inside the same lock, so the enumeration never runs
    /// while the collection is half rebuilt.
    /// </summary>
    private readonly object refreshStatusLock = new object();

    #endregion

    #region Properties

    /// <summary>
    /// Tag property 
    /// </summary>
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

    /// <summary>
    /// IsExpress property , false for non-express servers
    /// </summary>
    public bool IsExpress
    {
      // Always false for this server type.
      get { return false; }
    }

    /// <summary>
    /// Prefix Mask for jobs property
    /// </summary>
    public string MaskPrefixToFilterJobs
    {
      get
      {
        return m_sMaskPrefixToFilterJobs;
      }
      set
      {
        m_sMaskPrefixToFilterJobs = value;
        // The mask is pushed into whichever filter is current at the time of the call. A filter
        // assigned to JMFilter later does not get this mask unless the property is set again.
        JMFilter.MaskName = value;
      }
    }

    /// <summary>
    /// Replacing the filter affects only the next FillFromServer. Jobs already in Jobs are not
    /// filtered again.
    /// </summary>
    public IJMFilter JMFilter
    {
      get
      {
        return m_flt;
      }
      set
      {
        m_flt = value;
      }
    }

    /// <summary>
    /// Title property
    /// </summary>
    public string Title
    {
      get
      {
        return m_connectionTitle;
      }
      set
      {
        m_connectionTitle = value;
      }
    }

    /// <summary>
    /// Checked property
    /// </summary>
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

    /// <summary>
    /// Name property
    /// </summary>
    public string Name
    {
      get { return m_strName; }
      set { m_strName = value; }
    }

    /// <summary>
    /// Login property
    /// </summary>
    public string Login
    {
      get { return m_strLogin; }
      set { m_strLogin = value; }
    }

    /// <summary>
    /// Password property
    /// </summary>
    public string Password
    {
      get { return m_strPassword; }
      set { m_strPassword = value; }
    }

    /// <summary>
    /// Win authentication property
    /// </summary>
    public bool IsWinAuthentication
    {
      get { return m_bIsWinAuthentication; }
      set { m_bIsWinAuthentication = value; }
    }

    /// <summary>
    /// Connection string property
    /// </summary>
    public string ConnStr
    {
      get
      {
        // This server holds no SQL connection, so ConnStr is always empty and SQLVer is always
        // Unknown.
        return "";
      }
    }

    /// <summary>
    /// SQL version property
    /// </summary>
    public SQLVer SQLVer
    {
      get
      {
        return SQLVer.Unknown;
      }
    }

    /// <summary>
    /// Job collection property
    /// </summary>
    public IJobCol Jobs
    {
      get
      {
        return m_jcJobs;
      }
    }

    /// <summary>
    /// History collection property
    /// </summary>
    public IJobHistoryCol Histories
    {
      get
      {
        return m_jhcHistories;
      }
    }

    /// <summary>
    /// Info server data time property
    /// </summary>
    public DateTime ServerDateTime
    {
      get
      {
        Logger.Instance.Write("Start get property STServer.ServerDateTime");
        Logger.Instance.Write("Get DateTime from server " + Name);
        try
        {
          // The remote time is fetched only on the first read (the field is still MinValue) or
          // after FillFromServer has set the refresh flag. Any other read returns the stored
          // value, which does not advance with the clock.
          if (m_serverDateTime == DateTime.MinValue || m_isNeedToRefreshServerDateTime)
          {
            // Name goes through MiscUtils.AddDoubleSlh, the same form that TestConnection passes
            // to SetTargetComputer.
            TimeOfDayInfo serverInfo = m_TaskScheduler.GetRemoteTimeOfDay(MiscUtils.AddDoubleSlh(Name));

            m_serverDateTime = new DateTime(
               (int)serverInfo.tod_year,
               (int)serverInfo.tod_month,
               (int)serverInfo.tod_day,
               (int)serverInfo.tod_hours,
               (int)serverInfo.tod_mins,
               (int)serverInfo.tod_secs);
            // tod_timezone is subtracted as minutes. If the fields read 12:00 and tod_timezone is
            // 60, the result is 11:00; if tod_timezone is -120, the result is 14:00.
            m_serverDateTime = m_serverDateTime.AddMinutes(-1 * serverInfo.tod_timezone);
            m_isNeedToRefreshServerDateTime = false;
          }
        }
        catch (Exception e)
        {
          Logger.Instance.WriteErr(e);
          // The flag is cleared on failure as well. Later reads therefore return the old value,
          // which is MinValue if no fetch ever succeeded, without retrying until FillFromServer
          // sets the flag again.
          m_isNeedToRefreshServerDateTime = false;
        }

        Logger.Instance.Write("End get property STServer.ServerDateTime");
        return m_serverDateTime;
      }
    }

    /// <summary>
    /// Server time minus local time. A server reading 10:05 against a local 10:00 gives +5 minutes.
    /// Reading this may trigger the remote fetch in ServerDateTime.
    /// </summary>
    public TimeSpan ServerTimeDelta
    {
      get
      {
        return ServerDateTime.Subtract( DateTime.Now );
      }
    }

    /// <summary>
    /// Is save login and password property
    /// </summary>
    public bool IsSavePwd
    {
      get
      {
        return m_bIsSavePwd;
      }
      set
      {
        m_bIsSavePwd = value;
      }
    }

    public bool UseCurrentCrd
    {
      get
      {
        return m_bUseCurrentCrd;
      }
      set
      {
        m_bUseCurrentCrd = value;
      }
    }

    public string Domain
    {
      get
      {
        return m_strDomain;
      }
      set
      {
        m_strDomain = value;
      }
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

    #endregion

    #region CmpEquals
    /// <summary>
    /// Backing field for Data. The value is stored and returned as given.
    /// </summary>
    private object m_Data;

    /// <summary>
    /// Two servers are equal when their Name strings match exactly (ordinal, case-sensitive). Any
    /// IServer can match, and title, credentials, filter and jobs are ignored.
    /// </summary>
    public override bool Equals(object obj)
    {
      Logger.Instance.Write("Start method STServer.Equals(object obj)", MiscUtils.IsNull(obj));
      bool retVal = false;
      IServer server = obj as IServer;
      if (server != null)
      {
        if (Name == server.Name)
        {
          retVal = true;
        }
      }      
      Logger.Instance.Write("End method STServer.Equals(object obj)");
      return retVal;
    }

    /// <summary>
    /// Null on both sides gives true. Null on the left only gives false. A null right side reaches
    /// Equals, where the as-cast yields null and the result is false.
    /// </summary>
    public static bool operator ==(STServer server1, STServer server2)
    {            
      if (ReferenceEquals(server1, null))
      {
        return ReferenceEquals(server2, null);
      }
      return server1.Equals(server2);
    }

    public static bool operator !=(STServer server1, STServer server2)
    {      
      return !(server1 == server2);
    }

    #endregion

    #region Methods
    /// <summary>
    /// Creat copy this server object
    /// </summary>
    /// <returns>return clone server IServer</returns>
    public IServer Clone()
    {
      // Only Name and the mask prefix are copied. Credentials, title, filter settings, jobs and
      // the scheduler are not, so the copy needs its own credentials and TestConnection before
      // use. Setting the mask on the copy also writes it into the copy's fresh JMFilter.
      Logger.Instance.Write("Start method STServer.Clone()");
      STServer copy = new STServer(Name);
      copy.MaskPrefixToFilterJobs = MaskPrefixToFilterJobs;
      Logger.Instance.Write("End method STServer.Clone()");
      return copy;
    }

    /// <summary>
    /// Uses to required 
    /// </summary>
    /// <returns>0</returns>
    public int GetJobCount()
    {      
      // Always 0, whatever Jobs currently holds.
      return 0;
    }

    /// <summary>
    /// Refresh ServerTime
    /// </summary>
    public void RefreshServerDateTime()
    {
    }

    /// <summary>
    /// This methods fill server object published jobs from target server
    /// </summary>
    public void FillFromServer()
    {
      Logger.Instance.Write("Start method STServer.FillFromServer()");
      Logger.Instance.Write("Filling jobs objects from server " + Name);

      List<IJob> filledJobs = new List<IJob>();
      // Set before loading so the next ServerDateTime read fetches the time again from the server.
      m_isNeedToRefreshServerDateTime = true;
      TaskCollection tasks = m_TaskScheduler.LoadTasks();
      foreach (Task task in tasks)
      {
        Logger.Instance.Write("Get task in STServer.FillFromServer()", task.Name);
        // Each STJob's JobChanged is routed to stJob_JobChanged, which re-raises it as this
        // server's ScheduleChanged.
        STJob stJob = new STJob(this, task, m_TaskScheduler);
        stJob.JobChanged += new JobEventHandler(stJob_JobChanged);
        try
        {
          // Exceptions from schedule filling or filter matching are caught per task. A failing
          // task is logged and left out, and the loop goes on with the remaining tasks.
          stJob.FillSchedules();
          if (JMFilter.IsMatch(stJob))
          {
            filledJobs.Add(stJob);
          }
        }
        catch (Exception e)
        {
          Logger.Instance.WriteErr(e);
        }
      }
      // The new list is built before the lock, so the lock covers only the clear-and-refill. If
      // LoadTasks throws, the method exits before this point and Jobs keeps its previous contents.
      lock (refreshStatusLock)
      {
        (Jobs as ICollection<IJob>).Clear();
        foreach (IJob job in filledJobs)
        {
          (Jobs as ICollection<IJob>).Add(job);
        }
      }
      Logger.Instance.Write("End method STServer.FillFromServer()");
      Logger.Instance.Write("End Filling jobs objects from server " + Name);
    }

    /// <summary>
    /// Forwards the original sender (the STJob) and arguments unchanged to ScheduleChanged
    /// subscribers.
    /// </summary>
    private void stJob_JobChanged(object sender, JobEventArgs args)
    {
      Logger.Instance.Write("Start method STServer.stJob_JobChanged(object sender, JobEventArgs args)", MiscUtils.IsNull(args));
      if (ScheduleChanged != null)
      {
        ScheduleChanged(sender, args);
      }
      Logger.Instance.Write("End method STServer.stJob_JobChanged(object sender, JobEventArgs args)");
    }

    /// <summary>
    /// Looks up one task by name in a fresh task list and appends its STJob to Jobs without
    /// applying JMFilter and without clearing or checking for an existing entry. If the name is not
    /// found, nothing is added. If schedule filling throws, the job is still added.
    /// </summary>
    public void FillJobFromServer(String JobName)
    {
      Logger.Instance.Write("Start method STServer.FillJobFromServer(String JobName)", JobName);      
      TaskCollection tasks = m_TaskScheduler.LoadTasks();
      Task currentTask = tasks[JobName];
      if (currentTask != null)
      {
        STJob stJob = new STJob(this, currentTask, m_TaskScheduler);
        stJob.JobChanged += new JobEventHandler(stJob_JobChanged);
        try
        {
          stJob.FillSchedules();
        }
        catch (Exception e)
        {
          Logger.Instance.WriteErr(e);
        }
        (Jobs as ICollection<IJob>).Add(stJob);
      }

      Logger.Instance.Write("End method STServer.FillJobFromServer(String JobName)");
    }

    public void FillJobHistoriesForPeriod(DateTime dtStart, DateTime dtEnd)
    {
    }

    /// <summary>
    /// The base name is mask[0], or the "strNewTask" resource when no mask is given. i == 0 means
    /// no suffix, and 1 is promoted to 2, so " 1" is never produced. Each candidate is compared
    /// case-insensitively with every task name after RemoveDoteJob; on a clash the method recurses
    /// with the next number and reloads the task list. Example with mask "Backup" and existing
    /// tasks "Backup" and "backup 2": "Backup" clashes, i becomes 1 and then 2, "Backup 2" clashes,
    /// and "Backup 3" is returned.
    /// </summary>
    protected string GetNewTaskName(int i, params string[] mask)
    {
      Logger.Instance.Write("Start method STServer.GetNewTaskName(int i, params string[] mask)", i.ToString(), MiscUtils.IsNull(mask));
      string s = mask.Length == 0 ? ResourceExtractor.GetStringFromResources("strNewTask") : mask[0];
      if (i == 1)
      {
        i = 2;
      }
      s = String.Format("{0}{1}", s, (i == 0 ? "" : " " + i));
      TaskCollection tasks = m_TaskScheduler.LoadTasks();
      foreach (Task task in tasks)
      {
        if (String.Compare(MiscUtils.RemoveDoteJob(task.Name), s, true) == 0)
        {
          string ss = GetNewTaskName(++i, mask);
          return ss;
        }
      }      
      Logger.Instance.Write("End method STServer.GetNewTaskName(int i, params string[] mask)");
      return s;
    }

    /// <summary>
    /// Starting at 0 returns the mask itself when no task already uses that name.
    /// </summary>
    public string GenerateTaskNameByMask(string mask)
    {
      Logger.Instance.Write("Start method STServer.GenerateTaskNameByMask(string mask)", mask);
      int index = 0;
      return GetNewTaskName(index, mask);
    }

    public bool CallCreateJobForm()
    {
      Logger.Instance.Write("Start method STServer.CallCreateJobForm()");
      Logger.Instance.Write("Calling job form for create job on server " + Name);

      // The generated name avoids clashes with existing tasks. The task is then created and saved
      // before the dialog opens, which is why the cancel path has something to delete.
      string jobName = GetNewTaskName(0);

      Task t = AddTask(jobName);

      Logger.Instance.Write("End method STServer.CallCreateJobForm()");
      return CallCreateJobForm(t);
    }

    public bool CallCreateJobForm(DateTime dtSchedule)
    {
      Logger.Instance.Write("Start method STServer.CallCreateJobForm(DateTime dtSchedule)", dtSchedule.ToShortTimeString());
      Logger.Instance.Write("Calling job form for create job on server " + Name);

      string jobName = GetNewTaskName(0);

      Task t = AddTask(jobName);

      // Uses a one-time (TriggerTypes.Once) trigger at the given start date, hour and minute.
      // Seconds are dropped.
      CreateTrigger(t, dtSchedule);

      Logger.Instance.Write("End method STServer.CallCreateJobForm(DateTime dtSchedule)");
      return CallCreateJobForm(t);
    }

    public bool CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir)
    {
      Logger.Instance.Write("Start method STServer.CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir)", taskName, strCmd, parameters, workDir);
      Logger.Instance.Write("Calling job form for create job on server " + Name);
      // Unlike the overloads that generate a name, this uses taskName as given, without a
      // uniqueness check. The command fields are saved before the dialog shows them.
      Task task = AddTask(taskName);

      task.AppName = strCmd;
      task.Parameters = parameters;
      task.WorkDir = workDir;

      task.Save();

      Logger.Instance.Write("End method STServer.CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir)");
      return CallCreateJobForm(task);
    }

    public bool CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir, DateTime dtSchedule)
    {
      Logger.Instance.Write("Start method STServer.CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir, DateTime dtSchedule)", taskName, strCmd, parameters, workDir, dtSchedule.ToShortTimeString());
      Logger.Instance.Write("Calling job form for create job on server " + Name);
      Task task = AddTask(taskName);

      task.AppName = strCmd;
      task.Parameters = parameters;
      task.WorkDir = workDir;

      task.Save();

      // Unlike the overload without a command, this one uses a daily trigger.
      CreateTrigger(task, dtSchedule, TriggerTypes.Daily);

      Logger.Instance.Write("Start method STServer.CallCreateJobForm(string taskName, string strCmd, string parameters, string workDir, DateTime dtSchedule)");
      return CallCreateJobForm(task);
    }

    public IScheduleProperties CallCreateSheduleForm(string jobname)
    {
      return null;
    }

    /// <summary>
    /// Does nothing. Running-job status updates go through RefreshStartedJobStatuses.
    /// </summary>
    public void RefreshJobStatuses()
    {
    }

    public IScheduleProperties CallCreateScheduleForm(string jobname, DateTime startTime, string scheduleName)
    {
      return null;
    }

    /// <summary>
    /// These script builders all return an empty string, like ConnStr.
    /// </summary>
    public string GetJobScript(string jobname, string description, bool IsShowGo)
    {
      return "";
    }

    public string GetJobStepScript(string jobname, string stepname, string command, bool IsShowGo)
    {
      return "";
    }

    public string GetJobStepScript(string jobname, string stepname, string command, bool movetonext, bool IsShowGo)
    {
      return "";
    }

    public string GetJobScript(string jobname, bool IsShowGo)
    {
      return "";
    }

    public string GetJobScript(string jobname, string description, DeleteLevel delete, bool IsShowGo)
    {
      return "";
    }

    public string GetJobScript(string jobaName, Quest.JobManagement.Jobs.JobScriptProperties properties)
    {
      return "";
    }

    public string GetStartJobScript(string jobname)
    {
      return "";
    }


    /// <summary>
    /// job must not be null, because job.Name is read right away. It is also expected to implement
    /// ISTJob, because the event arguments read its UserData. The task is removed from the
    /// scheduler only; the entry in Jobs stays until the next FillFromServer.
    /// </summary>
    public void DeleteJobFromServer(IJob job)
    {
      Logger.Instance.Write("Start method STServer.DeleteJobFromServer(IJob job)", MiscUtils.IsNull(job));
      Logger.Instance.Write("Calling scheduler form for job " + job.Name + " on server " + Name);

      m_TaskScheduler.DeleteTask(job.Name);
      if (null != JobDeleted)
      {
        JobDeleted(this, new JobEventArgs(Name, job.Name, (job as ISTJob).UserData));
      }

      Logger.Instance.Write("End method STServer.DeleteJobFromServer(IJob job)");
    }
    /// <summary>
    /// The task is saved as soon as it is created, so it exists on the server before the caller
    /// sets any fields. Callers that change fields then call Save again.
    /// </summary>
    protected Task AddTask(string strJobName)
    {
      Logger.Instance.Write("Start method STServer.AddTask(string strJobName)", strJobName);
      Task ret = m_TaskScheduler.AddTask(strJobName);
      ret.Save();

      Logger.Instance.Write("End method STServer.AddTask(string strJobName)");
      return ret;
    }

    protected bool CallCreateJobForm(Task task)
    {
      Logger.Instance.Write("Start method STServer.CallCreateJobForm(Task task)", MiscUtils.IsNull(task));
      DialogResult res = m_TaskScheduler.EditTask(task);

      if (res == DialogResult.OK)
      {
        // JobAdded is raised only when the dialog returns OK, with the job's name (as STJob.Name gives it).
        OnJobAdded(new JobEventArgs(this.Name, MiscUtils.RemoveDoteJob(task.Name)));
      }
      else if (res == DialogResult.Cancel)
      {
        // Cancel removes the placeholder that AddTask created. A result other than OK or Cancel
        // leaves the task on the server and returns false.
        m_TaskScheduler.DeleteTask(task.Name);
      }

      Logger.Instance.Write("End method STServer.CallCreateJobForm(Task task)");
      return res == DialogResult.OK;
    }

    /// <summary>
    /// Uses a generated name and sets WorkDir and AppName, but not Parameters, before opening the
    /// dialog.
    /// </summary>
    public bool CallCreateJobForm(string strCmd, string workDir)
    {
      Logger.Instance.Write("Start method STServer.CallCreateJobForm(string strCmd, string workDir)", strCmd, workDir);
      Logger.Instance.Write("Calling job form for create job on server " + Name);

      string jobName = GetNewTaskName(0);

      Task t = AddTask(jobName);
      t.WorkDir = workDir;
      t.AppName = strCmd;
      t.Save();
      Logger.Instance.Write("End method STServer.CallCreateJobForm(string strCmd, string workDir)");
      return CallCreateJobForm(t);
    }

    private void SetAccountInformation(Task task, string domain, string user, string password)
    {
      Logger.Instance.Write("Start method STServer.SetAccountInformation(Task task, string domain, string user, string password)", MiscUtils.IsNull(task), domain, user, "***");
      string strUser = string.Empty;
      if (!String.IsNullOrEmpty(user))
      {
        if (!String.IsNullOrEmpty(domain))
        {
          strUser += domain;
          strUser += '\\';
        }
        strUser += user;
        task.User = strUser;
        task.Password = password;
      }
      Logger.Instance.Write("End method STServer.SetAccountInformation(Task task, string domain, string user, string password)");
    }

    /// <summary>
    /// No dialog is shown and no JobAdded is raised. schedEditor must be the RecurrenceScheduler
    /// returned by GetSchedulerEditorControl, whose Schedules are converted into the task's
    /// triggers. The final Save runs after the account has been set.
    /// </summary>
    public void CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir, string domain, string user, string password)
    {

      Logger.Instance.Write("Start method STServer.CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir, string domain, string user, string password)", taskName, MiscUtils.IsNull(schedEditor), strCmd, parameters, workDir, domain, user, "***");
      Logger.Instance.Write("Creating job for create job on server " + Name);
      Task t = AddTask(taskName);
      Converter.FillTaskWithSchedulerTimes(t.TaskDORMEVAN, (schedEditor as Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler).Schedules);
      t.WorkDir = workDir;
      t.AppName = strCmd;
      t.Parameters = parameters;
      SetAccountInformation(t, domain, user, password);
      t.Save();
      Logger.Instance.Write("Start method STServer.CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir, string domain, string user, string password)");
    }

    public void CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir)
    {
      Logger.Instance.Write("Start method STServer.CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir)", taskName, MiscUtils.IsNull(schedEditor), strCmd, parameters, workDir);
      // Passing nulls leaves the task's account untouched, as SetAccountInformation skips an empty
      // user.
      CreateTask(taskName, schedEditor, strCmd, parameters, workDir, null, null, null);
      Logger.Instance.Write("End method STServer.CreateTask(string taskName, Control schedEditor, string strCmd, string parameters, string workDir)");
    }

    public void CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir, string domain, string user, string password)
    {

      Logger.Instance.Write("Start method STServer.CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir, string domain, string user, string password)", taskName, startDateTime.ToShortTimeString(), strCmd, parameters, workDir, domain, user, "***");
      Logger.Instance.Write("Creating job for create job on server " + Name);
      Task t = AddTask(taskName);
      t.WorkDir = workDir;
      t.AppName = strCmd;
      t.Parameters = parameters;
      // Adds a one-time trigger, which CreateTrigger saves by itself, before the account is set
      // and the task is saved.
      CreateTrigger(t, startDateTime);
      SetAccountInformation(t, domain, user, password);
      t.Save();
      Logger.Instance.Write("Start method STServer.CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir, string domain, string user, string password)");
    }

    public void CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir)
    {
      Logger.Instance.Write("Start method STServer.CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir)", taskName, startDateTime.ToShortTimeString(), strCmd, parameters, workDir);
      // Same as the overload above, with no account set.
      CreateTask(taskName, startDateTime, strCmd, parameters, workDir, null, null, null);
      Logger.Instance.Write("End method STServer.CreateTask(string taskName, DateTime startDateTime, string strCmd, string parameters, string workDir)");
    }

    public void TestConnection()
    {
      Logger.Instance.Write("Start method STServer.TestConnection()");
      Logger.Instance.Write("TestConnection " + Name);
      // A new scheduler object replaces any earlier one on each call, so changes to credentials or
      // Name take effect only after calling this again. The first Credenshion argument is the
      // inverse of UseCurrentCrd. Exceptions from these calls reach the caller.
      m_TaskScheduler = new Quest.JobManagement.ScheduledTasks.PL.DORMEVANWrap.TaskScheduler(new Credenshion(!m_bUseCurrentCrd, m_strLogin, m_strPassword, m_strDomain));
      m_TaskScheduler.SetTargetComputer(MiscUtils.AddDoubleSlh(m_strName));
      Logger.Instance.Write("End TestConnection " + Name);
      Logger.Instance.Write("End method STServer.TestConnection()");
    }

    public Control GetSchedulerEditorControl()
    {
      Logger.Instance.Write("Start method STServer.GetSchedulerEditorControl()");
      // An advanced RecurrenceScheduler starting with an empty schedule list. This is the control
      // type that the CreateTask overloads taking schedEditor cast to.
      Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler editor = new Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler();

      editor.IsAdvanced = true;

      editor.Schedules = new ArrayList();
      Logger.Instance.Write("End method STServer.GetSchedulerEditorControl()");
      return editor;
    }

    public IRecurrenceScheduler GetRecurrenceScheduler()
    {
      Logger.Instance.Write("Start method STServer.GetRecurrenceScheduler()");
      // Builds the same editor as GetSchedulerEditorControl but returns it wrapped in
      // STRecurrenceScheduler.
      Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler editor = new Quest.Windows.UI.Shared.RecurrenceScheduler.RecurrenceScheduler();

      editor.IsAdvanced = true;

      editor.Schedules = new ArrayList();
      Logger.Instance.Write("End method STServer.GetRecurrenceScheduler()");
      return new STRecurrenceScheduler(editor);
    }

    public ISTJob GetTaskFromFile(string strPath)
    {
      try
      {
        Logger.Instance.Write("Start method STServer.GetTaskFromFile(string strPath)", strPath);
        // Only the file name is used, and the file itself is not read. After RemoveDoteJob, that
        // name is looked up in the already loaded Jobs. The result is null when the entry is not
        // an ISTJob or when any step throws.
        FileInfo fileinfo = new FileInfo(strPath);
        string jobName = MiscUtils.RemoveDoteJob(fileinfo.Name);
        Logger.Instance.Write("End method STServer.GetTaskFromFile(string strPath)");
        return m_jcJobs[jobName] as ISTJob;
      }
      catch (Exception e)
      {
        Logger.Instance.WriteErr(e);
        return null;
      }
    }

    public bool IsHistoryPeriod(DateTime start)
    {
      // True when start is earlier than the server time, which may be the cached value described
      // at ServerDateTime.
      return ServerDateTime > start;
    }

    #endregion


    #region CreateTrigger

    protected void CreateTrigger(Task task, DateTime dt, TriggerTypes type)
    {
      Logger.Instance.Write("Start method STServer.CreateTrigger(Task task, DateTime dt, TriggerTypes type)", MiscUtils.IsNull(task), dt.ToShortTimeString(), type.ToString());

      Trigger trg = task.CreateTrigger();
      // Clearing the disabled bit keeps the trigger enabled whatever flags it starts with. The
      // date comes from dt and the time keeps only hour and minute, so 14:37:59 becomes 14:37.
      trg.Flags &= ~(UInt32)(TaskTriggerFlags.TASK_TRIGGER_FLAG_DISABLED);
      trg.TriggerType = type;
      trg.BeginYear = dt.Year;
      trg.BeginMonth = dt.Month;
      trg.BeginDay = dt.Day;
      trg.StartHour = dt.Hour;
      trg.StartMinute = dt.Minute;
      trg.Save();

      Logger.Instance.Write("End method STServer.CreateTrigger(Task task, DateTime dt, TriggerTypes type)");
    }

    protected void CreateTrigger(Task task, DateTime dt)
    {
      Logger.Instance.Write("Start method STServer.CreateTrigger(Task task, DateTime dt)", MiscUtils.IsNull(task), dt.ToShortTimeString());

      // The default trigger fires once.
      CreateTrigger(task, dt, TriggerTypes.Once);

      Logger.Instance.Write("End method STServer.CreateTrigger(Task task, DateTime dt)");
    }
    #endregion


    #region Events
    protected void OnJobAdded(JobEventArgs args)
    {
      Logger.Instance.Write("Start method STServer.OnJobAdded(JobEventArgs args)", MiscUtils.IsNull(args));
      // Raised only from CallCreateJobForm(Task) after the dialog returns OK.
      if (JobAdded != null)
      {
        JobAdded(this, args);
      }
      Logger.Instance.Write("End method STServer.OnJobAdded(JobEventArgs args)");
    }

    /// <summary>
    /// JobAdded and JobDeleted are raised with this server as sender. ScheduleChanged is forwarded
    /// with the STJob as sender.
    /// </summary>
    public event JobEventHandler JobAdded;
    public event JobEventHandler JobChanged;
    public event JobEventHandler ScheduleChanged;
    public event JobEventHandler JobDeleted;
    #endregion


    #region IBackgroundThread Members

    public bool RefreshStartedJobStatuses()
    {
      bool updated = false;
      // Every job's UpdateRunningJobStatus is called, even after one reports a change. The result
      // is true if any job did. Holding the lock makes a concurrent FillFromServer swap wait until
      // this pass ends.
      lock (refreshStatusLock)
      {
        foreach (IJob i in Jobs)
        {
          if (i.UpdateRunningJobStatus())
            updated = true;
        }
      }
      return updated;
    }
       
    #endregion
    #region Progress

    public event ProgressEventHandler Progress;

    /// <summary>
    /// Builds ProgressArgs from the message and position increment, and raises Progress only when
    /// it has subscribers.
    /// </summary>
    void RaiseProgress(String sMessage, Int32 iPositionInc)
    {
      Logger.Instance.Write("Start method STServer.RaiseProgress(String sMessage, Int32 iPositionInc)", sMessage, iPositionInc.ToString());
      if (Progress != null)
      {
        ProgressArgs args = new ProgressArgs();
        args.Message = sMessage;
        args.PositionIncrement = iPositionInc;
        Progress(this, args);
      }
      Logger.Instance.Write("End method STServer.RaiseProgress(String sMessage, Int32 iPositionInc)");
    }


    #endregion
    #region IServer Members


    /// <summary>
    /// Unlike the script methods above, which return empty strings, these IServer members throw
    /// NotSupportedException, so callers must not invoke them on this server type.
    /// </summary>
    public IScheduleProperties CallCreateSheduleForm()
    {
      throw new NotSupportedException();
    }

    public string GetJobScript(IScheduleProperties schedule, string script, string jobNameMask, string jobDescription)
    {
      throw new NotSupportedException();
    }

    public string GetJobScript(IScheduleProperties schedule, string script, string jobNameMask, string jobDescription, bool IsShowGo)
    {
      throw new NotSupportedException();
    }

    public string GetJobScript(IScheduleProperties schedule, List<string> scripts, string jobNameMask, string jobDescription)
    {
      throw new NotSupportedException();
    }

    public List<string> GetJobScripts(IScheduleProperties schedule, string command, string jobNameMask, string jobDescription)
    {
      throw new NotSupportedException();
    }

    public List<string> GetJobScripts(IScheduleProperties schedule, List<string> commands, string jobNameMask, string jobDescription)
    {
      throw new NotSupportedException();
    }

    public List<string> GetJobScript(IScheduleProperties schedule, Quest.JobManagement.Jobs.JobScriptProperties scriptProperties)
    {
      throw new NotSupportedException();
    }

    #endregion
  }
}
