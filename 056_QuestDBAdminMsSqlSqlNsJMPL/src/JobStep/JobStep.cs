/*
 * Models one SQL Server Agent job step so a caller can load it, edit it and write it back to msdb
 * on the supplied connection. LoadInitData fills the baseline m_ fields from msdb stored
 * procedures, or fills them with defaults for a new step, and it caches database, subsystem,
 * linked-server and user lists. Each property setter records an edit in m_changes under a string
 * key, and each getter prefers that edit over the baseline. ApplyingChanges validates the step,
 * can syntax-check T-SQL, and builds an sp_add_jobstep or sp_update_jobstep call through
 * m_GenerateString, which writes only the parameters the change keys select. Progress and outcomes
 * reach the caller through events rather than return values, and the connection is opened and
 * closed around each operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using System.Data.SqlClient;
using System.Data;
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
    /// <summary>
    /// Several constructors run LoadInitData, so a JobStep is usable as soon as it exists; the m_
    /// fields hold the server baseline and m_changes holds the pending edits.
    /// </summary>
    public class JobStep
    {
        string m_Name = string.Empty;
        /// <summary>
        /// Pending edits keyed by property name (the Type property uses the key "JobStepType"). A
        /// key is present only while its value differs from the baseline, except for the defaults
        /// that a new step seeds into it.
        /// </summary>
        Hashtable m_changes = new Hashtable();
        /// <summary>
        /// True when this object describes a step that does not yet exist in msdb; it makes
        /// LoadInitData seed defaults and makes m_GenerateString choose sp_add_jobstep.
        /// </summary>
        bool m_NewStep;
        /// <summary>
        /// The connection belongs to the caller; the class only opens and closes it through
        /// ADOHelper around each operation.
        /// </summary>
        SqlConnection con;
        string m_JobName;
        /// <summary>
        /// Baseline step id as loaded or defaulted; IsStepIDChanged compares it with the effective
        /// ID.
        /// </summary>
        int m_ID;
        string m_SubSystemType;
        string m_DatabaseName;
        string m_DatabaseUserName;
        int m_SuccessCode;
        string m_Command;
        string m_ScriptType;
        int m_FailStep;
        JOBSTEPACTION_TYPE m_OnFail;
        int m_SuccessStep;
        JOBSTEPACTION_TYPE m_OnSuccess;
        int m_RetryAttempts;
        int m_RetryInterval;
        string m_OutputFileName;
        bool m_FileOverWriteMode;
        bool m_AppendOutputToStepHistory;
        string m_ServerName;
        /// <summary>
        /// True when the three-list constructor supplied the steps, job id and lookup lists, so
        /// LoadInitData skips the sp_help_job query and does not assign a default id.
        /// </summary>
        bool m_WorkInJobMode;
        /// <summary>
        /// Set by LoadInitData when the step's stored database could not be read for users and the
        /// step was switched to master instead.
        /// </summary>
        bool m_SpecifiedDatabaseNotFound;

        /// <summary>
        /// Set by MakePropertiesSnapShot when edits already existed at snapshot time; it makes
        /// m_GenerateString script only keys that differ from the snapshot.
        /// </summary>
        bool m_PropertiesWereChangedBefore;

        /// <summary>
        /// Job id as 32 hexadecimal characters without dashes; m_GenerateString inserts the dashes
        /// again when it builds the SET statement.
        /// </summary>
        string m_JobID;
        string[] m_DatabaseList;
        string[] m_RemoteServers;
        ArrayList m_SubSystems;
        /// <summary>
        /// Cache of user-name arrays keyed by database name, filled by supportReadUserNames and
        /// read by SetUserNamesIfExists.
        /// </summary>
        Hashtable m_UserLists;
        /// <summary>
        /// Steps of the owning job as id and name pairs; a new step outside job mode takes its
        /// default id from the length of this array.
        /// </summary>
        JobStepInfo[] m_Steps;
        public string[] Databases
        {
            get { return m_DatabaseList; }
        }

        public JobStepInfo[] Steps
        {
            get { return m_Steps; }
            set { m_Steps = value; }
        }
        string[] m_DatabaseUsers;

        public ArrayList SubSystems
        {
            get { return m_SubSystems; }
        }
        public string[] DatabaseUsers
        {
            get { return m_DatabaseUsers; }
        }
        /// <summary>
        /// Name of the database whose users were read last, or empty while a read is in progress or
        /// after one failed.
        /// </summary>
        string m_LoadedUserNames = string.Empty;
        public string LoadedUserNames
        {
            get { return m_LoadedUserNames; }
        }
        public bool NewStep
        {
            get { return m_NewStep; }
        }

        /// <summary>
        /// Copy of m_changes taken by MakePropertiesSnapShot; CheckValueIsChanged compares the live
        /// table against it.
        /// </summary>
        Hashtable m_SnapShotOfm_changes = new Hashtable();
        /// <summary>
        /// Cleared by ApplyingChanges once a syntax-error handler chooses to continue, so later
        /// applies skip the T-SQL parse.
        /// </summary>
        bool m_NeedParseSQL = true;
        public bool NeedParseSQL
        {
            get { return m_NeedParseSQL; }
            set { m_NeedParseSQL = value; }
        }
        public string[] RemoteServers
        {
            get { return m_RemoteServers; }
        }
        /// <summary>
        /// Every editable property below follows the same pattern: the getter returns the pending
        /// edit if one exists, otherwise the baseline field.
        /// </summary>
        public string Name
        {
            get
            {
                if (m_changes.Contains("Name"))
                {
                    return (string)m_changes["Name"];
                }
                else
                {
                    return m_Name;
                }
            }
            set
            {
                // Example: the loaded baseline is "Backup" and the step is renamed to "Nightly",
                // so "Nightly" is stored. Setting "Nightly" again ends here, and nothing changes.
                if (value == Name)
                {
                    return;
                }
                else
                {
                    // Setting the value back to the baseline drops the pending edit instead of
                    // storing a duplicate. In the example, setting "Backup" removes the key, and
                    // IsChangesWereMade no longer counts the name.
                    if (value == m_Name && m_changes.Contains("Name"))
                    {
                        m_changes.Remove("Name");
                        return;
                    }
                    // Any other value adds the edit or overwrites it.
                    SetValue("Name", value);
                }
            }
        }


        public string Type
        {
            get
            {
                if (m_changes.Contains("JobStepType"))
                {
                    return (string)m_changes["JobStepType"];
                }
                else
                {
                    return m_SubSystemType;
                }
            }
            set
            {
                if (value == Type)
                {
                    return;
                }
                else
                {
                    if (value == m_SubSystemType && m_changes.Contains("JobStepType"))
                    {
                        m_changes.Remove("JobStepType");
                        return;
                    }
                    SetValue("JobStepType", value);
                }
            }
        }


        public string DatabaseName
        {
            get
            {
                if (m_changes.Contains("DatabaseName"))
                {
                    return (string)m_changes["DatabaseName"];
                }
                else
                {
                    return m_DatabaseName;
                }
            }
            set
            {
                if (value == DatabaseName)
                {
                    return;
                }
                else
                {
                    if (value == m_DatabaseName && m_changes.Contains("DatabaseName"))
                    {
                        m_changes.Remove("DatabaseName");
                        return;
                    }
                    SetValue("DatabaseName", value);
                }
            }
        }

        /// <summary>
        /// The pending edit is stored boxed, so the getter unboxes it as int; the setter always
        /// stores int for this key.
        /// </summary>
        public int SuccessCode
        {
            get
            {
                if (m_changes.Contains("SuccessCode"))
                {
                    return (int)m_changes["SuccessCode"];
                }
                else
                {
                    return m_SuccessCode;
                }
            }
            set
            {
                if (value == SuccessCode)
                {
                    return;
                }
                else
                {
                    if (value == m_SuccessCode && m_changes.Contains("SuccessCode"))
                    {
                        m_changes.Remove("SuccessCode");
                        return;
                    }
                    SetValue("SuccessCode", value);
                }
            }
        }

        public string Command
        {
            get
            {
                if (m_changes.Contains("Command"))
                {
                    return (string)m_changes["Command"];
                }
                else
                {
                    return m_Command;
                }
            }
            set
            {
                if (value == Command)
                {
                    return;
                }
                else
                {
                    if (value == m_Command && m_changes.Contains("Command"))
                    {
                        m_changes.Remove("Command");
                        return;
                    }
                    SetValue("Command", value);
                }
            }
        }
        /// <summary>
        /// Writing a value other than the loaded id records an "ID" edit, which makes
        /// IsStepIDChanged true and forces a full parameter list in m_GenerateString.
        /// </summary>
        public int ID
        {
            get
            {
                if (m_changes.Contains("ID"))
                {
                    return (int)m_changes["ID"];
                }
                else
                {
                    return m_ID;
                }
            }
            set
            {
                if (value == ID)
                {
                    return;
                }
                else
                {
                    if (value == m_ID && m_changes.Contains("ID"))
                    {
                        m_changes.Remove("ID");
                        return;
                    }
                    SetValue("ID", value);
                }
            }
        }

        public string ScriptType
        {
            get
            {
                if (m_changes.Contains("ScriptType"))
                {
                    return (string)m_changes["ScriptType"];
                }
                else
                {
                    return m_ScriptType;
                }
            }
            set
            {
                if (value == ScriptType)
                {
                    return;
                }
                else
                {
                    if (value == m_ScriptType && m_changes.Contains("ScriptType"))
                    {
                        m_changes.Remove("ScriptType");
                        return;
                    }
                    SetValue("ScriptType", value);
                }
            }
        }
        public int FailStep
        {
            get
            {
                if (m_changes.Contains("FailStep"))
                {
                    return (int)m_changes["FailStep"];
                }
                else
                {
                    return m_FailStep;
                }
            }
            set
            {
                if (value == FailStep)
                {
                    return;
                }
                else
                {
                    if (value == m_FailStep && m_changes.Contains("FailStep"))
                    {
                        m_changes.Remove("FailStep");
                        return;
                    }
                    SetValue("FailStep", value);
                }
            }
        }
        public JOBSTEPACTION_TYPE OnFail
        {
            get
            {
                if (m_changes.Contains("OnFail"))
                {
                    return (JOBSTEPACTION_TYPE)m_changes["OnFail"];
                }
                else
                {
                    return m_OnFail;
                }
            }
            set
            {
                if (value == OnFail)
                {
                    return;
                }
                else
                {
                    if (value == m_OnFail && m_changes.Contains("OnFail"))
                    {
                        m_changes.Remove("OnFail");
                        return;
                    }
                    SetValue("OnFail", value);
                }
            }
        }
        public int SuccessStep
        {
            get
            {
                if (m_changes.Contains("SuccessStep"))
                {
                    return (int)m_changes["SuccessStep"];
                }
                else
                {
                    return m_SuccessStep;
                }
            }
            set
            {
                if (value == SuccessStep)
                {
                    return;
                }
                else
                {
                    if (value == m_SuccessStep && m_changes.Contains("SuccessStep"))
                    {
                        m_changes.Remove("SuccessStep");
                        return;
                    }
                    SetValue("SuccessStep", value);
                }
            }
        }
        public JOBSTEPACTION_TYPE OnSuccess
        {
            get
            {
                if (m_changes.Contains("OnSuccess"))
                {
                    return (JOBSTEPACTION_TYPE)m_changes["OnSuccess"];
                }
                else
                {
                    return m_OnSuccess;
                }
            }
            set
            {
                if (value == OnSuccess)
                {
                    return;
                }
                else
                {
                    if (value == m_OnSuccess && m_changes.Contains("OnSuccess"))
                    {
                        m_changes.Remove("OnSuccess");
                        return;
                    }
                    SetValue("OnSuccess", value);
                }
            }
        }
        public int RetryAttempts
        {
            get
            {
                if (m_changes.Contains("RetryAttempts"))
                {
                    return (int)m_changes["RetryAttempts"];
                }
                else
                {
                    return m_RetryAttempts;
                }
            }
            set
            {
                if (value == RetryAttempts)
                {
                    return;
                }
                else
                {
                    if (value == m_RetryAttempts && m_changes.Contains("RetryAttempts"))
                    {
                        m_changes.Remove("RetryAttempts");
                        return;
                    }
                    SetValue("RetryAttempts", value);
                }
            }
        }
        public int RetryInterval
        {
            get
            {
                if (m_changes.Contains("RetryInterval"))
                {
                    return (int)m_changes["RetryInterval"];
                }
                else
                {
                    return m_RetryInterval;
                }
            }
            set
            {
                if (value == RetryInterval)
                {
                    return;
                }
                else
                {
                    if (value == m_RetryInterval && m_changes.Contains("RetryInterval"))
                    {
                        m_changes.Remove("RetryInterval");
                        return;
                    }
                    SetValue("RetryInterval", value);
                }
            }
        }
        /// <summary>
        /// A null value still enters the script as an empty quoted string because the text passes
        /// through ScriptFormat.TextFieldsReplaceQuotes.
        /// </summary>
        public string DatabaseUserName
        {
            get
            {
                if (m_changes.Contains("DatabaseUserName"))
                {
                    return (string)m_changes["DatabaseUserName"];
                }
                else
                {
                    return m_DatabaseUserName;
                }
            }
            set
            {
                {
                    if (value == DatabaseUserName)
                    {
                        return;
                    }
                    else
                    {
                        if (value == m_DatabaseUserName && m_changes.Contains("DatabaseUserName"))
                        {
                            m_changes.Remove("DatabaseUserName");
                            return;
                        }
                        SetValue("DatabaseUserName", value);
                    }
                }
            }
        }
        public string OutputFileName
        {
            get
            {
                if (m_changes.Contains("OutputFileName"))
                {
                    return (string)m_changes["OutputFileName"];
                }
                else
                {
                    return m_OutputFileName;
                }
            }
            set
            {
                if (value == OutputFileName)
                {
                    return;
                }
                else
                {
                    if (value == m_OutputFileName && m_changes.Contains("OutputFileName"))
                    {
                        m_changes.Remove("OutputFileName");
                        return;
                    }
                    SetValue("OutputFileName", value);
                }
            }
        }
        public bool FileOverWriteMode
        {
            get
            {
                if (m_changes.Contains("FileOverWriteMode"))
                {
                    return (bool)m_changes["FileOverWriteMode"];
                }
                else
                {
                    return m_FileOverWriteMode;
                }
            }
            set
            {
                {
                    if (value == FileOverWriteMode)
                    {
                        return;
                    }
                    else
                    {
                        if (value == m_FileOverWriteMode && m_changes.Contains("FileOverWriteMode"))
                        {
                            m_changes.Remove("FileOverWriteMode");
                            return;
                        }
                        SetValue("FileOverWriteMode", value);
                    }
                }
            }
        }
        public bool AppendOutputToStepHistory
        {
            get
            {
                if (m_changes.Contains("AppendOutputToStepHistory"))
                {
                    return (bool)m_changes["AppendOutputToStepHistory"];
                }
                else
                {
                    return m_AppendOutputToStepHistory;
                }
            }
            set
            {
                if (value == AppendOutputToStepHistory)
                {
                    return;
                }
                else
                {
                    if (value == m_AppendOutputToStepHistory && m_changes.Contains("AppendOutputToStepHistory"))
                    {
                        m_changes.Remove("AppendOutputToStepHistory");
                        return;
                    }
                    SetValue("AppendOutputToStepHistory", value);
                }
            }
        }
        public string ServerName
        {
            get
            {
                if (m_changes.Contains("ServerName"))
                {
                    return (string)m_changes["ServerName"];
                }
                else
                {
                    return m_ServerName;
                }
            }
            set
            {
                if (value == ServerName)
                {
                    return;
                }
                else
                {
                    if (value == m_ServerName && m_changes.Contains("ServerName"))
                    {
                        m_changes.Remove("ServerName");
                        return;
                    }
                    SetValue("ServerName", value);
                }
            }
        }

        /// <summary>
        /// Lets the caller tell the user that the step's database was replaced by master during
        /// loading.
        /// </summary>
        public bool SpecifiedDatabaseNotFound
        {
            get { return m_SpecifiedDatabaseNotFound; }
        }

        #region HandleSyntaxCheck
        /// <summary>
        /// The handler's return value decides whether ApplyingChanges goes on after a failed T-SQL
        /// parse: true continues and false stops the apply.
        /// </summary>
        public delegate bool SyntaxCheckErrorHandler(ApplyResult arg);
        SyntaxCheckErrorHandler m_SyntaxCheckErrorHandler;
        /// <summary>
        /// This Event generates when checking Syntax throws an exception
        /// </summary>
        public event SyntaxCheckErrorHandler OnSyntaxCheckError
        {
            add { m_SyntaxCheckErrorHandler = (SyntaxCheckErrorHandler)Delegate.Combine(m_SyntaxCheckErrorHandler, value); }
            remove { m_SyntaxCheckErrorHandler = (SyntaxCheckErrorHandler)Delegate.Remove(m_SyntaxCheckErrorHandler, value); }
        }

        /// <summary>
        /// With no subscriber the result is true, so a parse error never stops an apply.
        /// </summary>
        bool SynaxCheckError(ApplyResult a)
        {
            return (m_SyntaxCheckErrorHandler == null) ? true : m_SyntaxCheckErrorHandler(a);
        }

        /// <summary>
        /// Receives progress percentages (5 to 90) from loading, script generation, applying and
        /// user reads.
        /// </summary>
        ProgressBarMoveHandler m_UpdateProgressHandler;
        public event ProgressBarMoveHandler OnUpdateProgress
        {
            add { m_UpdateProgressHandler = (ProgressBarMoveHandler)Delegate.Combine(m_UpdateProgressHandler, value); }
            remove { m_UpdateProgressHandler = (ProgressBarMoveHandler)Delegate.Remove(m_UpdateProgressHandler, value); }
        }

        /// <summary>
        /// Raised after an apply with no pending changes, after a successful apply and after a
        /// successful user-name read.
        /// </summary>
        ApplyHandler m_ApplySuccessfulHandler;
        public event ApplyHandler OnApplySuccessful
        {
            add { m_ApplySuccessfulHandler = (ApplyHandler)Delegate.Combine(m_ApplySuccessfulHandler, value); }
            remove { m_ApplySuccessfulHandler = (ApplyHandler)Delegate.Remove(m_ApplySuccessfulHandler, value); }
        }
        /// <summary>
        /// Raised for apply failures, aborted applies, failed user reads and a syntax error that
        /// the handler chose not to ignore.
        /// </summary>
        ApplyHandler m_ApplyErrorHandler;
        public event ApplyHandler OnApplyError
        {
            add { m_ApplyErrorHandler = (ApplyHandler)Delegate.Combine(m_ApplyErrorHandler, value); }
            remove { m_ApplyErrorHandler = (ApplyHandler)Delegate.Remove(m_ApplyErrorHandler, value); }
        }
        /// <summary>
        /// Raised only by CheckSQLSyntax; an empty message in the result means the parse passed.
        /// </summary>
        ApplyHandler m_CheckSyntaxEndHandler;
        public event ApplyHandler OnCheckSyntaxEnd
        {
            add { m_CheckSyntaxEndHandler = (ApplyHandler)Delegate.Combine(m_CheckSyntaxEndHandler, value); }
            remove { m_CheckSyntaxEndHandler = (ApplyHandler)Delegate.Remove(m_CheckSyntaxEndHandler, value); }
        }
        /// <summary>
        /// The raise helpers below call the handler only when someone has subscribed.
        /// </summary>
        void CheckSyntaxEnd(ApplyResult a)
        {
            if (m_CheckSyntaxEndHandler != null)
                m_CheckSyntaxEndHandler(a);
        }

        void UpdateProgress(int Value)
        {
            if (m_UpdateProgressHandler != null)
                m_UpdateProgressHandler(new ProgressBarMoveEventArgs(Value));
        }
        void ApplySuccessful(ApplyResult Result)
        {
            if (m_ApplySuccessfulHandler != null)
                m_ApplySuccessfulHandler(Result);
        }
        void ApplyError(ApplyResult Result)
        {
            if (m_ApplyErrorHandler != null)
                m_ApplyErrorHandler(Result);
        }
        #endregion

        /// <summary>
        /// Fills the cached lists and the baseline fields on the open connection, reporting
        /// progress from 10 to 90. LoadByName picks a lookup by step name or by step id. The
        /// parameters Name and ID hide the properties of the same names in this method. Any failure
        /// is logged, the connection is closed and the exception is rethrown.
        /// </summary>
        void LoadInitData(bool LoadByName, string Name, int ID)
        {
            WriteLog(GetMessage("Init"), SeverityLevels.Information);
            SqlDataReader dr = null;
            try
            {
                UpdateProgress(10);
                ConnectToServer();
                // In job mode the lists arrive already filled from the constructor, so each block
                // below queries only what is still null.
                if (m_DatabaseList == null)
                {
                    List<ListObject> lst;

                    lst = ADOHelper.LoadDatabases(con);

                    m_DatabaseList = new string[lst.Count];
                    int i = 0;
                    foreach (ListObject obj in lst)
                    {
                        m_DatabaseList[i++] = obj.Name;
                    }
                }

                UpdateProgress(30);
                if (m_SubSystems == null)
                {
                    m_SubSystems = new ArrayList();
                    // Each subsystem row gives a name in column 0 and a server description in
                    // column 1.
                    dr = ADOHelper.ExecuteReader(con, "exec msdb..sp_enum_sqlagent_subsystems");
                    while (dr.Read())
                    {
                        string name = dr.GetString(0);
                        string Description;
                        // A localized description from the resources replaces the server text when
                        // one exists for "SubSystem" plus the name.
                        if (Settings.Resource.JobStep.CheckResStringExists("SubSystem" + name))
                            Description = Settings.Resource.JobStep.GetResString("SubSystem" + name);
                        else
                            Description = dr.GetString(1);
                        SubSystemInfo info = new SubSystemInfo(name, Description);
                        // TSQL is moved to the front of the list, whatever order the server
                        // returns, so it comes first when the list is shown.
                        if (name.ToUpper() == "TSQL")
                        {
                            m_SubSystems.Insert(0, info);
                        }
                        else
                        {
                            m_SubSystems.Add(info);
                        }
                    }
                    dr.Close();
                    dr = null;
                }

                UpdateProgress(40);
                if (m_RemoteServers == null)
                {
                    List<ListObject> lstServers;
                    lstServers = ADOHelper.LoadLinkedServers(con);
                    m_RemoteServers = new string[lstServers.Count];
                    int i = 0;
                    foreach (ListObject obj in lstServers)
                    {
                        m_RemoteServers[i++] = obj.Name;
                    }
                }

                UpdateProgress(50);
                if (m_UserLists == null)
                {
                    m_UserLists = new Hashtable();
                }
                if (!m_WorkInJobMode)
                {
                    // sp_help_job returns the job row first; its first column is the job GUID,
                    // stored as 32 hex digits without dashes.
                    dr = ADOHelper.ExecuteReader(con, string.Format("msdb.dbo.sp_help_job @job_name=N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(m_JobName)));
                    if (dr.Read())
                    {
                        m_JobID = dr.GetGuid(0).ToString().Replace("-", "");
                    }
                    // The second result set lists the job's steps, with the step id in column 0
                    // and the name in column 1.
                    dr.NextResult();
                    List<JobStepInfo> infList = new List<JobStepInfo>();
                    while (dr.Read())
                    {
                        JobStepInfo inf = new JobStepInfo();
                        inf.StepName = dr.GetString(1);
                        inf.StepID = dr.GetInt32(0);

                        infList.Add(inf);
                    }
                    m_Steps = infList.ToArray();
                    dr.Close();
                    dr = null;
                }

                UpdateProgress(60);
                // For a new step each default set here is written both to the baseline and into
                // m_changes. IsChangesWereMade is therefore true from the start, and the whole
                // step gets scripted on apply.
                if (m_NewStep)
                {
                    m_Name = string.Empty;
                    SetValue("Name", m_Name);

                    m_SubSystemType = "TSQL";
                    SetValue("JobStepType", m_SubSystemType);

                    m_ScriptType = null;
                    SetValue("ScriptType", m_ScriptType);

                    m_DatabaseName = "master";
                    SetValue("DatabaseName", m_DatabaseName);

                    // Users are read for master only when the server returned at least one
                    // database.
                    if (m_DatabaseList.Length > 0)
                    {
                        m_DatabaseUsers = supportReadUserNames(m_DatabaseName);
                    }
                    m_SuccessCode = 0;
                    SetValue("SuccessCode", m_SuccessCode);

                    m_Command = null;
                    SetValue("Command", m_Command);

                    m_FailStep = 0;
                    SetValue("FailStep", m_FailStep);

                    m_OnFail = JOBSTEPACTION_TYPE.QuitWithFailure;
                    SetValue("OnFail", m_OnFail);

                    m_SuccessStep = 0;
                    SetValue("SuccessStep", m_SuccessStep);

                    m_OnSuccess = JOBSTEPACTION_TYPE.GotoNextStep;
                    SetValue("OnSuccess", m_OnSuccess);

                    m_RetryAttempts = 0;
                    SetValue("RetryAttempts", m_RetryAttempts);

                    m_RetryInterval = 1;
                    SetValue("RetryInterval", m_RetryInterval);

                    m_DatabaseUserName = null;
                    SetValue("DatabaseUserName", m_DatabaseUserName);

                    m_OutputFileName = null;
                    SetValue("OutputFileName", m_OutputFileName);

                    m_FileOverWriteMode = true;
                    SetValue("FileOverWriteMode", m_FileOverWriteMode);

                    m_AppendOutputToStepHistory = false;
                    SetValue("AppendOutputToStepHistory", m_AppendOutputToStepHistory);

                    m_ServerName = null;
                    SetValue("ServerName", m_ServerName);
                    if (!m_WorkInJobMode)
                    {
                        // The new step goes after the existing ones: a job with 3 steps gives the
                        // new step id 4.
                        m_ID = m_Steps.Length + 1;
                        SetValue("ID", m_ID);
                    }
                }
                else
                {
                    string cmd;
                    // Name and ID here are the method's parameters, not the properties.
                    if (LoadByName)
                    {
                        cmd = string.Format("msdb..sp_help_jobstep @job_name=N'{0}', @step_name=N'{1}'",
                            ScriptFormat.TextFieldsReplaceQuotes(m_JobName), ScriptFormat.TextFieldsReplaceQuotes(Name));
                    }
                    else
                    {
                        cmd = string.Format("msdb..sp_help_jobstep @job_name=N'{0}', @step_id={1}",
                            ScriptFormat.TextFieldsReplaceQuotes(m_JobName), ID);
                    }
                    dr = ADOHelper.ExecuteReader(con, cmd);
                    // If no row matches, the baseline fields keep their earlier values and the
                    // reader is simply closed.
                    if (dr.Read())
                    {
                        m_ID = dr.GetInt32(0);
                        m_Name = dr.GetString(1);
                        m_SubSystemType = dr.GetString(2);
                        // Column 11 holds the script language for ActiveScripting steps and the
                        // database for TSQL and QueueReader steps; other subsystems leave both
                        // fields as they were.
                        if (m_SubSystemType.ToUpper() == "ACTIVESCRIPTING")
                        {
                            m_ScriptType = dr.GetString(11);
                        }
                        else if (m_SubSystemType.ToUpper() == "TSQL" || m_SubSystemType.ToUpper() == "QUEUEREADER")
                        {
                            m_DatabaseName = dr.GetString(11);
                        }
                        m_DatabaseUserName = dr.IsDBNull(12) ? null : dr.GetString(12);
                        m_SpecifiedDatabaseNotFound = false;
                        m_SuccessCode = dr.GetInt32(5);
                        m_Command = dr.IsDBNull(3) ? null : dr.GetString(3);
                        m_FailStep = dr.GetInt32(9);
                        // The action columns come back as bytes and are cast straight to the enum.
                        m_OnFail = (JOBSTEPACTION_TYPE)dr.GetByte(8);
                        m_SuccessStep = dr.GetInt32(7);
                        m_OnSuccess = (JOBSTEPACTION_TYPE)dr.GetByte(6);
                        m_RetryAttempts = dr.GetInt32(13);
                        m_RetryInterval = dr.GetInt32(14);
                        m_OutputFileName = dr.IsDBNull(16) ? null : dr.GetString(16);
                        // Column 4 holds flags. Bit 2 clears FileOverWriteMode and bit 4 sets
                        // AppendOutputToStepHistory, so flags 6 gives FileOverWriteMode false and
                        // AppendOutputToStepHistory true.
                        m_FileOverWriteMode = !((dr.GetInt32(4) & 2) == 2);
                        m_AppendOutputToStepHistory = ((dr.GetInt32(4) & 4) == 4);
                        m_ServerName = dr.IsDBNull(10) ? null : dr.GetString(10);
                    }
                    dr.Close();
                    dr = null;
                    // Only TSQL steps read a user list; if the stored database is missing, the
                    // users are read from master.
                    if (m_SubSystemType.ToUpper() == "TSQL")
                    {
                        if (m_DatabaseName != null)
                        {
                            try
                            {
                                m_DatabaseUsers = supportReadUserNames(m_DatabaseName);
                            }
                            catch (Exception ex)
                            {
                                WriteLog(ex.Message, SeverityLevels.Warning);
                                m_DatabaseUsers = supportReadUserNames("master");
                                m_SpecifiedDatabaseNotFound = true;
                                DatabaseName = "master";
                                DatabaseUserName = null;
                            }
                        }
                        else
                        {
                            m_DatabaseUsers = supportReadUserNames("master");
                        }
                    }
                }
                // The connection is closed on success here and in the catch on failure, so it
                // stays closed when loading ends.
                UpdateProgress(90);
                DisconnectFromServer();
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, SeverityLevels.Error);
                DisconnectFromServer();
                throw ex;
            }
        }
        /// <summary>
        /// Looks up a log message text by key in the job-step log resources.
        /// </summary>
        string GetMessage(string key)
        {
            return Settings.Resource.JobStepLog.GetResString(key);
        }
        /// <summary>
        /// Every log entry is tagged with the job-step unit name from Settings.
        /// </summary>
        void WriteLog(string message, SeverityLevels level)
        {

            Settings.Logger.Write(message, level, Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.JobStepUnitName);
        }
        void ConnectToServer()
        {
            ADOHelper.Connect(con);
        }
        void DisconnectFromServer()
        {
            ADOHelper.Disconnect(con);
        }
        /// <summary>
        /// Adds the key, or overwrites its value when it is already present, so each key appears
        /// only once.
        /// </summary>
        void SetValue(string key, object obj)
        {
            if (m_changes.Contains(key))
                m_changes[key] = obj;
            else
                m_changes.Add(key, obj);
        }
        /// <summary>
        /// A key counts as changed when it is present in only one of the two tables, or when the
        /// objects stored under it are not the same reference.
        /// </summary>
        bool CheckValueIsChanged(string key)
        {
            if (m_changes.Contains(key) != m_SnapShotOfm_changes.Contains(key))
                return true;

            if (m_changes.Contains(key))
                if (m_changes[key] != m_SnapShotOfm_changes[key])
                    return true;
            return false;
        }
        /// <summary>
        /// When FromExecuting is true, every pending key is scripted; otherwise only keys that
        /// differ from the last snapshot are scripted.
        /// </summary>
        bool WhetherToAddToScript(bool FromExecuting, string key)
        {
            return (((FromExecuting) && (m_changes.Contains(key))) || (CheckValueIsChanged(key)));
        }
        /// <summary>
        /// Runs before any script is built: an empty name, or a QueueReader step whose database is
        /// blank after trimming, throws a PLException with a resource message.
        /// </summary>
        void CheckStepCondition()
        {
            if (Name == string.Empty)
            {
                string s = Settings.Resource.JobStep.GetResString("JobStepNameEmpty");
                throw new PLException(s, false);
            }
            if ((Type.ToUpper() == "QUEUEREADER") && (DatabaseName.Trim() == string.Empty))
            {
                string s = Settings.Resource.JobStep.GetResString("JobStepDatabaseEmpty");
                throw new PLException(s, false);
            }
        }
        /// <summary>
        /// Compiles the command in the step's database without running it. SET NOEXEC ON makes the
        /// server check the batch but not execute it. The command text first passes through
        /// MiscUtils.GetSQLCommand.
        /// </summary>
        void checkSyntax()
        {
            try
            {
                con.ChangeDatabase(DatabaseName);

                ADOHelper.ExecuteNonQuery(con, "SET NOEXEC ON");
                ADOHelper.ExecuteNonQuery(con, MiscUtils.GetSQLCommand(this.Command));
                ADOHelper.ExecuteNonQuery(con, "SET NOEXEC OFF");

            }
            catch (System.Exception)
            {
                // Turns NOEXEC back off before rethrowing, so the connection is not left in
                // compile-only mode; a failure of that reset is ignored and the original error is
                // thrown.
                try
                {
                    ADOHelper.ExecuteNonQuery(con, "SET NOEXEC OFF");
                }
                catch { }
                throw;
            }
        }

        /// <summary>
        /// Writes the pending edits to msdb. Results come only through events: OnApplySuccessful on
        /// success or when nothing changed, and OnApplyError on failure when a handler exists;
        /// without one, failures are rethrown.
        /// </summary>
        public void ApplyingChanges()
        {
            WriteLog(GetMessage("ApplyingChangesToJobStep"), SeverityLevels.Information);
            // With no pending edits, no connection is opened and success is still reported.
            if (IsChangesWereMade())
            {

                bool IsConnectedToServer = false;
                try
                {

                    // Validation runs before connecting; a failure there reaches the general catch
                    // as a PLException and is reported as a user-facing message.
                    CheckStepCondition();
                    ConnectToServer();
                    IsConnectedToServer = true;

                    UpdateProgress(10);
                    // The parse happens only for steps whose type is exactly "TSQL" (a
                    // case-sensitive comparison here) that have a command, and only while
                    // NeedParseSQL is true.
                    if (NeedParseSQL)
                        if (Type == "TSQL" && Command != null)
                        {
                            try
                            {
                                checkSyntax();
                            }
                            catch (System.Exception ex)
                            {

                                // A handler that returns false cancels the apply and raises
                                // OnApplyError. One that returns true lets the apply go on and
                                // turns off parsing for later applies on this object.
                                if (!SynaxCheckError(new ApplyResult(ex.Message, false, CurrentThreadOperation.CheckingSQLScript)))
                                {
                                    DisconnectFromServer();
                                    ApplyError(new ApplyResult(CurrentThreadOperation.CheckingSQLScript));
                                    return;
                                }
                                else
                                    NeedParseSQL = false;
                            }
                        }
                    foreach (string str in m_changes.Keys)
                    {
                        WriteLog(GetMessage("ParameterWasChanged") + " '" + str + "'", SeverityLevels.Information);
                    }

                    UpdateProgress(40);

                    // The flag is cleared only while the script is built, so m_GenerateString
                    // treats every pending key as changed and scripts all of them. The finally
                    // block restores it even if generation throws.
                    bool changedBefore = m_PropertiesWereChangedBefore;
                    string script;
                    m_PropertiesWereChangedBefore = false;
                    try
                    {
                        // Passing m_NewStep as AddStep makes a new step use sp_add_jobstep with
                        // every parameter.
                        script = m_GenerateString(true, m_NewStep, null);
                    }
                    finally
                    {
                        m_PropertiesWereChangedBefore = changedBefore;
                    }
                    ADOHelper.ExecuteNonQuery(con, script);
                    WriteLog(GetMessage("JobStepName") + " " + Name, SeverityLevels.Information);

                    UpdateProgress(80);
                    DisconnectFromServer();
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    WriteLog(ex.Message, SeverityLevels.Information);
                    if (IsConnectedToServer)
                        DisconnectFromServer();

                    if (m_ApplyErrorHandler != null)
                    {
                        ApplyResult r = new ApplyResult(Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.Resource.Utils.GetResString("msgAborted"), false, CurrentThreadOperation.ApplyingChanges);
                        r.Aborted = true;
                        m_ApplyErrorHandler(r);
                        return;
                    }
                    else
                        throw ex;

                }
                catch (System.Exception ex)
                {
                    if (IsConnectedToServer)
                        DisconnectFromServer();

                    // PLException messages are shown as they are. Any other exception is logged as
                    // unexpected, and the ApplyResult gets true as its second argument instead of
                    // false.
                    bool ForUser = true;

                    if (!(ex is PLException))
                    {
                        WriteLog(ex.Message, SeverityLevels.Warning);

                        WriteLog(Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.Resource.JobStepLog.GetResString("WritingException"), SeverityLevels.Error);
                        ForUser = false;
                    }
                    if (m_ApplyErrorHandler != null)
                    {
                        m_ApplyErrorHandler(new ApplyResult(ex.Message, !ForUser, CurrentThreadOperation.ApplyingChanges));
                        return;
                    }
                    else
                        throw ex;
                }
            }

            else
            {
                WriteLog(GetMessage("NoChanges"), SeverityLevels.Information);
            }
            // Reached only on success or when there was nothing to apply; every error path above
            // returns or throws first.
            ApplySuccessful(new ApplyResult(CurrentThreadOperation.ApplyingChanges));
        }

        /// <summary>
        /// Drops all edits and caches, then reloads from the server. An empty name reloads the
        /// current step by its baseline id, or reseeds defaults for a new step; any other name
        /// loads that step by name.
        /// </summary>
        public void ReloadJobStep(string NameOfStep)
        {
            WriteLog(GetMessage("RefreshingData"), SeverityLevels.Information);
            // Discards every pending edit so the reload starts from server values. In job mode,
            // the user-list cache cleared next is the same table object the caller passed to the
            // constructor.
            m_changes.Clear();
            // Cleared so the user lists are read again from the server.
            m_UserLists.Clear();
            // Setting the linked-server list to null makes LoadInitData query it again; the
            // database and subsystem lists are kept.
            m_DatabaseUsers = null;
            m_RemoteServers = null;
            try
            {
                if (NameOfStep == string.Empty)
                {
                    if (!m_NewStep)
                        LoadInitData(false, string.Empty, m_ID);
                    else
                        LoadInitData(true, string.Empty, -1);
                }

                else
                {
                    LoadInitData(true, NameOfStep, -1);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }

        string m_CheckSQLSyntaxData;
        public string CheckSQLSyntaxData
        {
            get { return m_CheckSQLSyntaxData; }
            set { m_CheckSQLSyntaxData = value; }
        }
        /// <summary>
        /// Parses the T-SQL command and reports only through OnCheckSyntaxEnd. An empty message
        /// means the parse passed. Steps of any other type are not parsed and report an empty
        /// message.
        /// </summary>
        public void CheckSQLSyntax()
        {
            bool Aborted = false;
            WriteLog(GetMessage("CheckingSQLSyntax"), SeverityLevels.Information);
            string s = "";
            bool IsConnectedToServer = false;
            
            try
            {
                if (Type.ToUpper() == "TSQL")
                {
                    ConnectToServer();
                    IsConnectedToServer = true;
                    checkSyntax();
                    DisconnectFromServer();
                }
                s = string.Empty;
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                WriteLog(ex.Message, SeverityLevels.Information);
                if (IsConnectedToServer)
                    DisconnectFromServer();

                s = Settings.Resource.Utils.GetResString("msgAborted");
                Aborted = true;
            }
            catch (System.Exception ex)
            {
                if (IsConnectedToServer)
                    DisconnectFromServer();
                WriteLog(ex.Message, SeverityLevels.Information);
                s = ex.Message;
            }
            ApplyResult a = new ApplyResult(s, false, CurrentThreadOperation.CheckingSQLScript);
            a.Aborted = Aborted;
            CheckSyntaxEnd(a);
        }

        /// <summary>
        /// Checks an ActiveX script by loading it into the MSScriptControl COM object and returns a
        /// result code; ErrorMessage carries the text to show.
        /// </summary>
        public ActiveXParseResult CheckActiveXScriptSyntax(string ScriptLanguage, string Script, out string ErrorMessage)
        {
            WriteLog(GetMessage("CheckingActiveXSyntax"), SeverityLevels.Information);
            MSScriptControl.ScriptControlClass s;
            try
            {
                // Creating the control fails when the COM library is not registered, which is
                // reported as ScriptControlLibraryIsNotInstalled.
                s = new MSScriptControl.ScriptControlClass();
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, SeverityLevels.Warning);
                ErrorMessage = Settings.Resource.JobStep.GetResString("ScriptControlIsNotInstalled");
                ErrorMessage = ErrorMessage + Environment.NewLine;
                ErrorMessage = ErrorMessage + Settings.Resource.JobStep.GetResString("ScriptControlIsNotInstalled2");
                ErrorMessage = ErrorMessage + Environment.NewLine;
                ErrorMessage = ErrorMessage + Settings.Resource.JobStep.GetResString("ScriptControlIsNotInstalled");
                WriteLog(ErrorMessage, SeverityLevels.Warning);
                return ActiveXParseResult.ScriptControlLibraryIsNotInstalled;
            }
            // The control runs in its safe subset and may not show any user interface while the
            // script is parsed.
            s.UseSafeSubset = true;
            s.AllowUI = false;
            try
            {
                // Setting an unknown language throws, and a blank language is thrown on purpose,
                // so both give ScriptLanguageIsNotInstalled.
                s.Language = ScriptLanguage;
                if (ScriptLanguage.Trim() == string.Empty)
                {
                    throw new Exception();
                }
            }
            catch
            {
                string msg = Settings.Resource.JobStep.GetResString("SelectedScriptLanguageIsNotInstalled");
                WriteLog(msg, SeverityLevels.Warning);
                ErrorMessage = msg;
                return ActiveXParseResult.ScriptLanguageIsNotInstalled;
            }
            try
            {
                // AddCode parses the script; on failure the control's Error object supplies the
                // number, source, description, line and text for the message.
                s.AddCode(Script);
            }
            catch
            {
                // When the control reports no error text, the failure is not treated as a syntax
                // error and the method goes on to return Successful.
                if (s.Error.Text != null)
                {

                    ErrorMessage = Settings.Resource.JobStep.GetResString("SyntaxErrorDetected");
                    ErrorMessage = ErrorMessage + Environment.NewLine;
                    ErrorMessage = ErrorMessage + String.Format("{0} {1}", Settings.Resource.JobStep.GetResString("ErrorCode"), s.Error.Number.ToString());
                    ErrorMessage = ErrorMessage + Environment.NewLine;
                    ErrorMessage = ErrorMessage + String.Format("{0} {1}", Settings.Resource.JobStep.GetResString("ErrorSource"), s.Error.Source);
                    ErrorMessage = ErrorMessage + Environment.NewLine;
                    ErrorMessage = ErrorMessage + String.Format("{0} {1}", Settings.Resource.JobStep.GetResString("ErrorDescription"), s.Error.Description);
                    ErrorMessage = ErrorMessage + Environment.NewLine;
                    ErrorMessage = ErrorMessage + String.Format("{0} {1}", Settings.Resource.JobStep.GetResString("ErrorLine"), s.Error.Line.ToString());
                    ErrorMessage = ErrorMessage + Environment.NewLine;
                    ErrorMessage = ErrorMessage + String.Format("{0} {1}", Settings.Resource.JobStep.GetResString("ErrorText"), s.Error.Text);

                    WriteLog(ErrorMessage, SeverityLevels.Information);
                    return ActiveXParseResult.SyntaxError;
                }
            }
            ErrorMessage = string.Empty;
            return ActiveXParseResult.Successful;
        }

        /// <summary>
        /// Returns true and sets DatabaseUsers from the cache when users for the current
        /// DatabaseName were read before; otherwise it returns false and leaves DatabaseUsers as it
        /// was.
        /// </summary>
        public bool SetUserNamesIfExists()
        {
            try
            {
                if (m_UserLists.Contains(DatabaseName))
                {
                    WriteLog("ReadingFromHashtable", SeverityLevels.Information);
                    m_DatabaseUsers = (string[])m_UserLists[DatabaseName];
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                WriteLog(ex.Message, SeverityLevels.Warning);
                throw ex;
            }
        }
        /// <summary>
        /// Fills DatabaseUsers for the current DatabaseName, from the cache when possible or else
        /// from the server, then raises OnApplySuccessful or OnApplyError.
        /// </summary>
        public void LoadUserNamesForDatabase()
        {
            string Error = string.Empty;
            bool Aborted = false;
            WriteLog(GetMessage("ReadUserNames") + " " + DatabaseName, SeverityLevels.Information);
            if (!SetUserNamesIfExists())
            {
                string[] a = null;
                bool IsConnectedToServer = false;
                try
                {
                    ConnectToServer();
                    IsConnectedToServer = true;
                    UpdateProgress(30);
                    a = supportReadUserNames(this.DatabaseName);
                    UpdateProgress(70);
                    DisconnectFromServer();
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    WriteLog(ex.Message, SeverityLevels.Information);
                    if (IsConnectedToServer)
                        this.DisconnectFromServer();

                    Error = Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.Resource.Utils.GetResString("msgAborted");
                }
                catch (System.Exception ex)
                {
                    if (IsConnectedToServer)
                        DisconnectFromServer();
                    WriteLog(ex.Message, SeverityLevels.Error);
                    Error = ex.Message;
                }
                // After a failed read this is null, which selects the error branch below with the
                // caught message.
                this.m_DatabaseUsers = a;

            }
            if (this.m_DatabaseUsers != null)
                ApplySuccessful(new ApplyResult(CurrentThreadOperation.ReadingUserNames));
            else
            {
                ApplyResult a = new ApplyResult(Error, false, CurrentThreadOperation.ReadingUserNames);
                a.Aborted = Aborted;
                ApplyError(a);
            }
        }

        /// <summary>
        /// Stores the list in the cache, replacing any list already cached for the database.
        /// LoadedUserNames stays empty until the read succeeds, then holds the database name.
        /// </summary>
        string[] supportReadUserNames(string DatabaseName)
        {
            // The connection must already be open; the caller opens it. A failure in GetUsers
            // leaves LoadedUserNames empty and the cache untouched.
            m_LoadedUserNames = string.Empty;
            List<string> l = new List<string>();
            List<ListObject> list = ADOHelper.GetUsers(con, DatabaseName, true);
            foreach (ListObject u in list)
            {
                l.Add(u.Name);
            }
            // The cache and the caller receive two separate arrays, because ToArray runs twice.
            m_UserLists[DatabaseName] = l.ToArray();
            m_LoadedUserNames = DatabaseName;
            return l.ToArray();
        }
        /// <summary>
        /// Builds the body of one sp_add_jobstep or sp_update_jobstep call, adding one parameter
        /// for each property selected by AddStep or by the change keys. It returns null when no
        /// parameter was counted.
        /// </summary>
        string m_GenerateString(bool CallFromJobStepControl, bool AddStep, string NameForJobStep)
        {
            WriteLog(GetMessage("GeneratingScript"), SeverityLevels.Information);
            string res = string.Empty;
            CheckStepCondition();
            int FieldCounter = 0;
            bool IsNewStep;
            UpdateProgress(5);
            // Called from the control, the script declares and sets the job id variable and starts
            // with EXEC. A step whose properties were already edited before the last snapshot then
            // scripts only the keys that changed since that snapshot.
            if (CallFromJobStepControl)
            {
                IsNewStep = (!m_PropertiesWereChangedBefore);
                res += "DECLARE ";
                res += Settings.JobIDVariableName;
                res += " BINARY(16)" + Settings.ScriptNewLine;
                // With no job id the SET line is commented out and given
                // Settings.JobStepValueForJobIDFieldInScript as its value.
                if (m_JobID == string.Empty)
                    res += "--";
                res += "SET ";
                res += Settings.JobIDVariableName;
                res += " = ";
                if (m_JobID != string.Empty)
                {
                    // Restores GUID form from the 32 hex digits: characters 0-7, 8-11, 12-15,
                    // 16-19 and 20-31 are joined with dashes, giving the 8-4-4-4-12 layout.
                    res += String.Format("CAST('{0}-{1}-{2}-{3}-{4}' AS uniqueidentifier)", m_JobID.Substring(0, 8),
                        m_JobID.Substring(8, 4), m_JobID.Substring(12, 4), m_JobID.Substring(16, 4), m_JobID.Substring(20, 12));
                }
                else
                {
                    res += Settings.JobStepValueForJobIDFieldInScript;
                }
                res += Settings.ScriptNewLine;
                res += "EXEC ";
            }
            else
            {
                // Outside the control every pending key counts as changed.
                IsNewStep = true;
            }
            // sp_add_jobstep is chosen for a new step that is scripted in full, or whenever the
            // caller forces AddStep; everything else is an update.
            if (((NewStep) && (IsNewStep)) || (AddStep))
            {
                //Генерируем строку скрипта для создания шага
                res += "msdb.dbo.sp_add_jobstep @job_id = ";
            }
            else
            {
                res += "msdb.dbo.sp_update_jobstep @job_id = ";
            }
            // A changed step id is checked after the procedure has been chosen, so an update still
            // uses sp_update_jobstep but now writes every parameter. Example: moving a loaded step
            // from id 2 to 5 writes @step_id = 5 followed by the full list.
            if (IsStepIDChanged)
                AddStep = true;
            res += Settings.JobIDVariableName;
            UpdateProgress(20);
            res += ", @step_id = ";
            // The step id is always written but counts toward FieldCounter only when the ID key is
            // scripted.
            res += ID.ToString();
            if (WhetherToAddToScript(IsNewStep, "ID"))
                FieldCounter++;
            // A non-empty NameForJobStep replaces the step's own name and is always written.
            if ((NameForJobStep != string.Empty) && (NameForJobStep != null))
            {
                res += ", @step_name = N'";
                res += ScriptFormat.TextFieldsReplaceQuotes(NameForJobStep);
                res += "'";
                FieldCounter++;
            }
            else
                if ((AddStep) || (WhetherToAddToScript(IsNewStep, "Name")))
                {
                    res += ", @step_name = N'";
                    res += ScriptFormat.TextFieldsReplaceQuotes(Name);
                    res += "'";
                    FieldCounter++;
                }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "Command")))
            {
                res += ", @command = N'";
                res += ScriptFormat.TextFieldsReplaceQuotes(Command);
                res += "'";
                FieldCounter++;
            }
            // A change to either key writes @database_name. It carries the script language for
            // ActiveScripting, the database for TSQL and QueueReader, and an empty string for
            // other types.
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "DatabaseName")) || (WhetherToAddToScript(IsNewStep, "ScriptType")))
            {
                res += ", @database_name = N'";
                if (Type.ToUpper() == "ACTIVESCRIPTING")
                    res += ScriptFormat.TextFieldsReplaceQuotes(ScriptType);
                else
                    if (Type.ToUpper() == "TSQL" || Type.ToUpper() == "QUEUEREADER")
                        res += ScriptFormat.TextFieldsReplaceQuotes(DatabaseName);
                res += "'";
                FieldCounter++;
            }
            UpdateProgress(40);
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "ServerName")))
            {
                res += ", @server = N'";
                res += ScriptFormat.TextFieldsReplaceQuotes(ServerName);
                res += "'";
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "DatabaseUserName")))
            {
                res += ", @database_user_name = N'";
                res += ScriptFormat.TextFieldsReplaceQuotes(DatabaseUserName);
                res += "'";
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "JobStepType")))
            {
                res += ", @subsystem = N'";
                res += ScriptFormat.TextFieldsReplaceQuotes(Type);
                res += "'";
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "SuccessCode")))
            {
                res += ", @cmdexec_success_code = ";
                res += SuccessCode.ToString();
                FieldCounter++;
            }

            UpdateProgress(60);
            // The two flag properties are tested for presence in m_changes directly, not against
            // the snapshot. The value adds 2 when overwrite is off and 4 when history is on, so
            // false and true give 6, and true and false give 0.
            if ((AddStep) || (m_changes.Contains("FileOverWriteMode")) || (m_changes.Contains("AppendOutputToStepHistory")))
            {
                int val = 0;
                val += FileOverWriteMode ? 0 : 2;
                val += AppendOutputToStepHistory ? 4 : 0;
                res += ", @flags = ";
                res += val.ToString();
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "RetryAttempts")))
            {
                res += ", @retry_attempts = ";
                res += RetryAttempts.ToString();
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "RetryInterval")))
            {
                res += ", @retry_interval = ";
                res += string.Format("{0}", RetryInterval);
                FieldCounter++;
            }
            UpdateProgress(80);
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "OutputFileName")))
            {
                res += ", @output_file_name = N'";
                res += ScriptFormat.TextFieldsReplaceQuotes(OutputFileName);
                res += "'";
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "SuccessStep")))
            {
                res += ", @on_success_step_id = ";
                res += SuccessStep.ToString();
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "OnSuccess")))
            {
                res += ", @on_success_action = ";
                res += ((int)OnSuccess).ToString();
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "FailStep")))
            {
                res += ", @on_fail_step_id = ";
                res += FailStep.ToString();
                FieldCounter++;
            }
            if ((AddStep) || (WhetherToAddToScript(IsNewStep, "OnFail")))
            {
                res += ", @on_fail_action = ";
                res += ((int)OnFail).ToString();
                FieldCounter++;
            }
            // The procedure name and step id alone do not count, so an update with nothing
            // selected yields null.
            if (FieldCounter == 0)
            {
                return null;
            }
            return res;
        }
        /// <summary>
        /// Returns the generated call, or null when nothing would be written. For the control it is
        /// wrapped in USE [msdb] and the Settings script divider.
        /// </summary>
        public string GenerateScript(bool CallFromJobStepControl, bool AddStep, string NameForJobStep)
        {
            string res = string.Empty;
            string temp = m_GenerateString(CallFromJobStepControl, AddStep, NameForJobStep);
            if (temp == null)
                return null;
            if (CallFromJobStepControl)
            {
                res = "USE [msdb]" + Settings.ScriptDivider;
                res += temp;
                res += Settings.ScriptDivider;
            }
            else
            {
                res = temp;
            }
            return res;
        }
        /// <summary>
        /// True when any key is present in m_changes. Because setters remove keys that return to
        /// the baseline, this counts only real edits, plus the defaults seeded for a new step.
        /// </summary>
        public bool IsChangesWereMade()
        {
            bool res = (m_changes.Count > 0);
            return res;
        }
        /// <summary>
        /// Loads an existing step by name, or seeds a new one when IsNewStepName is true, querying
        /// every list from the server.
        /// </summary>
        public JobStep(SqlConnection connection, string JobName, string JobStepName, bool IsNewStepName)
        {
            m_NewStep = IsNewStepName;
            this.con = connection;
            m_JobName = JobName;
            m_WorkInJobMode = false;
            LoadInitData(true, JobStepName, -1);
        }
        /// <summary>
        /// Loads an existing step by id; no name is passed.
        /// </summary>
        public JobStep(SqlConnection connection, string JobName, int JobStepID, bool IsNewStepName)
        {
            m_NewStep = IsNewStepName;
            this.con = connection;
            m_JobName = JobName;
            m_WorkInJobMode = false;
            LoadInitData(false, null, JobStepID);
        }
        /// <summary>
        /// Job-mode constructor: the caller's arrays and tables are stored as they are and shared,
        /// and an empty step name means a new step.
        /// </summary>
        public JobStep(SqlConnection connection, string JobName, string JobID, string JobStepName, int CurrentStepID, JobStepInfo[] Steps,
            string[] DBList, string[] RemoteSrv, ArrayList SubSys, Hashtable UserLst)
        {
            m_NewStep = (JobStepName == string.Empty);
            this.con = connection;
            m_JobName = JobName;
            m_WorkInJobMode = true;
            m_Steps = Steps;
            m_JobID = JobID;
            m_DatabaseList = DBList;
            m_RemoteServers = RemoteSrv;
            m_SubSystems = SubSys;
            m_UserLists = UserLst;
            LoadInitData(true, JobStepName, -1);
            // Goes through the property after loading, so an id that differs from the baseline
            // becomes a pending edit. For a new step the baseline id stays 0, so a CurrentStepID
            // of 3 records "ID" as 3.
            ID = CurrentStepID;
        }
        /// <summary>
        /// Records whether edits already exist and copies m_changes so that later scripts from the
        /// control include only changes made after this point.
        /// </summary>
        public void MakePropertiesSnapShot()
        {
            if ((m_changes.Count == 0))
            {
                m_PropertiesWereChangedBefore = false;
            }
            else
            {
                m_PropertiesWereChangedBefore = true;
            }
            // Hashtable.Clone copies the table but not the objects stored in it.
            this.m_SnapShotOfm_changes = (Hashtable)(this.m_changes.Clone());
        }
        /// <summary>
        /// Restores the edits from the last snapshot and reloads the database list from the server;
        /// on failure the error is logged, the connection is closed and the exception is rethrown.
        /// </summary>
        public void RevertPropertiesSnapShot()
        {
            this.m_changes = (Hashtable)(this.m_SnapShotOfm_changes.Clone());
            try
            {
                ADOHelper.Connect(con);
                List<ListObject> lst;

                lst = ADOHelper.LoadDatabases(con);

                this.m_DatabaseList = new string[lst.Count];
                int i = 0;
                foreach (ListObject obj in lst)
                {
                    this.m_DatabaseList[i++] = obj.Name;
                }

                ADOHelper.Disconnect(con);
            }
            catch (Exception ex)
            {
                Settings.Logger.Write(ex.Message, SeverityLevels.Error);
                ADOHelper.Disconnect(con);
                throw;
            }
        }

        /// <summary>
        /// Для определения шага по ID, чтобы можно было изменить его ID.
        /// </summary>
        public bool IsStepIDChanged
        {
            // Example: a step loaded with id 2 whose ID was set to 5 returns true, and setting it
            // back to 2 removes the edit and returns false.
            get
            {
                return !(this.m_ID == this.ID);
            }
        }
    }


}
