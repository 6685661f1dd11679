/*
 * Holds the editable settings of one SQL Server Agent alert kept in msdb, and turns edits into
 * stored-procedure calls. A constructor records whether the alert is new, then LoadInitData
 * connects, fills the lookup lists (databases, jobs, performance counters), reads the alert row
 * and its operator notifications, and disconnects. Property setters put edited values into the
 * shared m_changes table, while the m_ fields keep the loaded values, and getters return the
 * pending value when there is one. generateScript builds sp_add_alert, sp_update_alert and
 * notification calls from m_changes. GenerateScript returns them as text, ApplyingChanges runs
 * them in one transaction and reports through the events, and ReloadAlert discards pending edits
 * and reads again.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.AlertProperties
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;

    using COMException = System.Runtime.InteropServices.COMException;

    using Quest.DBAdmin.MsSql.SqlNsJM.PL;
    using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
    using Quest.DBAdmin.Common.Sys;
    using Quest.JobManagement;

    /// <summary>
    /// This class allows fetching, modification, and application of properties of an alert.
    /// </summary>
    public class AlertProperties
    {
        /// <summary>
        /// Indents the alert properties change event.
        /// </summary>
        public event ProgressBarMoveHandler OnUpdateProgress;
        /// <summary>
        /// Indents the alert properties apply changes event.
        /// </summary>
        public event ApplyHandler OnApplySuccessful;
        /// <summary>
        /// Indents the alert properties apply error event.
        /// </summary>
        public event ApplyHandler OnApplyError;
        
        /// <summary>
        /// Connection supplied by the caller; each load, message check and apply wraps its work in
        /// ConnectToServer and DisconnectFromServer on it.
        /// </summary>
        SqlConnection con;
        /// <summary>
        /// Pending edits keyed by property name; a key's presence means that property was modified.
        /// Most values are the new property values, but "OperatorNotify" and "ResetCounter" only
        /// hold true as flags. Count &gt; 0 is what IsChangesWereMade reports.
        /// </summary>
        private Hashtable m_changes = new Hashtable();
        /// <summary>
        /// Set only by the constructors. It chooses sp_add_alert over sp_update_alert, whether
        /// LoadInitData reads an alert row or fills defaults, and whether the new ID is queried
        /// after apply.
        /// </summary>
        private bool NewAlert;
        /// <summary>
        /// When true, LoadInitData fills m_AlertList for an existing alert;
        /// IsAlertExistsOnJobServer refills that list regardless of this flag.
        /// </summary>
        private bool m_CreateAlertList;
        /// <summary>
        /// Database names in the order ADOHelper.LoadDatabases returns them; cleared and refilled
        /// on each load.
        /// </summary>
        private ArrayList m_DBNames = new ArrayList();
        private List<string> m_AlertList = new List<string>();
        /// <summary>
        /// Job names, sorted after each load so callers get them alphabetically.
        /// </summary>
        private ArrayList m_JobList = new ArrayList();
        /// <summary>
        /// Filled from master.dbo.sysperfinfo; Clear on reload removes rows but keeps the columns,
        /// so later Fill calls reuse the same schema.
        /// </summary>
        private DataTable m_PerformanceConditions = new DataTable();

        // Public Properties
        /// <summary>
        /// Holds an ArrayList of all database names on the server that this alert is defined
        /// on.
        /// </summary>
        public ArrayList DatabaseNames { get { return m_DBNames; } }
        /// <summary>
        /// Holds a DataTable of all performance counters available on the server.
        /// </summary>
        public DataTable PerformanceNames { get { return m_PerformanceConditions; } }
        /// <summary>
        /// Holds a sorted ArrayList of all job names on the server.
        /// </summary>
        public ArrayList JobList { get { return m_JobList; } }
        #region Available for all events
        /// <summary>
        /// Name as loaded from the server. Update scripts address the alert by this value because
        /// the server still knows the old name until the rename statement has run.
        /// </summary>
        private string m_name = "";
        private string m_ServerName;
        // Notification: Gets and sets the name of the alert
        public string Name
        {
            // Every tracked setter follows this pattern: a value equal to the current effective
            // value does nothing, a value equal to the loaded field drops the pending entry, and
            // anything else is stored in m_changes. Example: loaded "A", set "B" stores "B";
            // setting "A" again removes the entry, so IsChangesWereMade can fall back to false.
            set
            {
                // Compares against the getter, so it sees the pending value when one exists.
                if (value == Name)
                    return;

                if (value == m_name)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("Name"))
                        m_changes.Remove("Name");
                }
                else
                {
                    SetValue("Name", value);
                }
            }
            get
            {
                // The pending edit wins over the loaded value.
                if (m_changes.Contains("Name"))
                    return (string)m_changes["Name"];
                return m_name;
            }
        }

        private int m_ID;
        // Notification: Retrieves the ID of the alert
        public int ID
        {
            // -1 for a new alert until ApplyingChanges looks the ID up after committing.
            get { return m_ID; }
        }

        private bool m_enabled;
        // Notification: Gets and sets whether the alert is enabled (true) or disabled (false)
        public bool Enabled
        {
            // Same undo-aware tracking as Name, keyed "Enabled".
            set
            {
                if (value == Enabled)
                    return;

                if (value == m_enabled)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("Enabled"))
                        m_changes.Remove("Enabled");
                }
                else
                {
                    SetValue("Enabled", value);
                }
            }
            get
            {
                if (m_changes.Contains("Enabled"))
                    return (bool)m_changes["Enabled"];
                return m_enabled;
            }
        }

        /// <summary>
        /// Null after loading when the column is NULL, and for new alerts; the initial empty string
        /// is overwritten by every load.
        /// </summary>
        private string m_DBName = string.Empty;
        // Notification: Gets and sets the name of the database where a user event will be detected
        public string DatabaseName
        {
            set
            {
                // Null and empty string differ here, so setting "" on a loaded null value counts
                // as a change.
                if (value == DatabaseName)
                    return;

                if (value == m_DBName)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("DatabaseName"))
                        m_changes.Remove("DatabaseName");
                }
                else
                {
                    SetValue("DatabaseName", value);
                }
            }
            get
            {
                if (m_changes.Contains("DatabaseName"))
                    return (string)m_changes["DatabaseName"];
                return m_DBName;
            }
        }

        /// <summary>
        /// A zero message ID together with a severity outside 1–25 and no performance condition
        /// makes generateScript reject the alert.
        /// </summary>
        private int m_MessageID;
        // Notification: Gets and sets the message identifier for the alert
        public int MessageID
        {
            set
            {
                if (value == MessageID)
                    return;

                if (value == m_MessageID)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("MessageID"))
                        m_changes.Remove("MessageID");
                }
                else
                {
                    SetValue("MessageID", value);
                }
            }
            get
            {
                if (m_changes.Contains("MessageID"))
                    return (int)m_changes["MessageID"];
                return m_MessageID;
            }
        }

        private int m_Severity;
        // Notification: Gets and sets alert severity
        public int Severity
        {
            set
            {
                if (value == Severity)
                    return;

                if (value == m_Severity)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("Severity"))
                        m_changes.Remove("Severity");
                }
                else
                {
                    SetValue("Severity", value);
                }
            }
            get
            {
                if (m_changes.Contains("Severity"))
                    return (int)m_changes["Severity"];
                return m_Severity;
            }
        }

        /// <summary>
        /// Loaded from column 16; a null value is written as an empty N'' literal when the property
        /// has been changed.
        /// </summary>
        private string m_EventDescriptionKeyword = string.Empty;
        // Notification: Gets and sets the event description keyword for the alert
        public string EventDescriptionKeyword
        {
            set
            {
                if (value == EventDescriptionKeyword)
                    return;

                if (value == m_EventDescriptionKeyword)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("EventDescriptionKeyword"))
                        m_changes.Remove("EventDescriptionKeyword");
                }
                else
                {

                    SetValue("EventDescriptionKeyword", value);
                }
            }
            get
            {
                if (m_changes.Contains("EventDescriptionKeyword"))
                    return (string)m_changes["EventDescriptionKeyword"];
                return m_EventDescriptionKeyword;
            }
        }

        /// <summary>
        /// For new alerts the job is written only if this property was set, unlike severity or
        /// delay, which are always written.
        /// </summary>
        private string m_JobName;
        // Notification: Gets and sets the name of the Microsoft® SQL Server™ 2000 job this alert will execute response for
        public string JobName
        {
            set
            {
                if (value == JobName)
                    return;

                if (value == m_JobName)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("JobName"))
                        m_changes.Remove("JobName");
                }
                else
                {

                    SetValue("JobName", value);
                }
            }
            get
            {
                if (m_changes.Contains("JobName"))
                    return (string)m_changes["JobName"];
                return m_JobName;
            }
        }

        /// <summary>
        /// A null value here is what makes generateScript require a severity or a message ID
        /// instead.
        /// </summary>
        private string m_PerformanceCondition = string.Empty;
        // Notification: Gets and sets a performance condition for the alert
        public string PerformanceCondition
        {
            set
            {
                if (value == PerformanceCondition)
                    return;

                if (value == m_PerformanceCondition)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("PerformanceCondition"))
                        m_changes.Remove("PerformanceCondition");
                }
                else
                {
                    SetValue("PerformanceCondition", value);
                }
            }
            get
            {
                if (m_changes.Contains("PerformanceCondition"))
                    return (string)m_changes["PerformanceCondition"];
                return m_PerformanceCondition;
            }
        }

        /// <summary>
        /// Loaded from a seconds count through IntSecondsTimeToDateTime and written back through
        /// DateTimeToIntSecondsCountTime. New alerts default to today's date at 00:01:00.
        /// </summary>
        private DateTime m_DelayBetweenResponses;
        // Notification: Gets and sets the amount of time to delay between responding to alerts for this alert
        public DateTime DelayBetweenResponses
        {
            set
            {
                // DateTime equality compares the date as well as the time, so a value with the
                // same time on another date still counts as a change.
                if (value == DelayBetweenResponses)
                    return;

                if (value == m_DelayBetweenResponses)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("DelayBetweenResponses"))
                        m_changes.Remove("DelayBetweenResponses");
                }
                else
                {
                    SetValue("DelayBetweenResponses", value);
                }
            }
            get
            {
                if (m_changes.Contains("DelayBetweenResponses"))
                    return (DateTime)m_changes["DelayBetweenResponses"];
                return m_DelayBetweenResponses;
            }
        }

        /// <summary>
        /// Loaded by casting a byte column straight to the enum; written after conversion by
        /// ConvertNotifyType.OperatorWasNotifiedToSQLDMONotifyType.
        /// </summary>
        private OperatorNotifyType m_IncludeEventDescription;
        // Notification: Gets and sets whether event description text is included in notifications sent to the operator
        public OperatorNotifyType IncludeEventDescription
        {
            set
            {
                if (value == IncludeEventDescription)
                    return;

                if (value == m_IncludeEventDescription)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("IncludeEventDescription"))
                        m_changes.Remove("IncludeEventDescription");
                }
                else
                {
                    SetValue("IncludeEventDescription", value);
                    return;
                }
            }
            get
            {
                if (m_changes.Contains("IncludeEventDescription"))
                    return (OperatorNotifyType)m_changes["IncludeEventDescription"];
                return m_IncludeEventDescription;
            }
        }

        /// <summary>
        /// Read from column 13; a null value is written as an empty string when changed.
        /// </summary>
        private string m_NotificationMessage;
        // Notification: Gets and sets the message to include in notifications sent to the operator when the alert occurs
        public string NotificationMessage
        {
            set
            {
                if (value == NotificationMessage)
                    return;

                if (value == m_NotificationMessage)
                {
                    // Someone re-sets the field to original value - delete changed flag                
                    if (m_changes.Contains("NotificationMessage"))
                        m_changes.Remove("NotificationMessage");
                }
                else
                {

                    SetValue("NotificationMessage", value);
                }
            }
            get
            {
                if (m_changes.Contains("NotificationMessage"))
                    return (string)m_changes["NotificationMessage"];
                return m_NotificationMessage;
            }
        }

        /// <summary>
        /// Operator edits are not stored in m_changes; IsChangesWereMade scans these SendAlertTo
        /// items and adds the "OperatorNotify" flag. Replacing the list through the setter is not
        /// tracked.
        /// </summary>
        private ArrayList m_OperatorNotify = new ArrayList();
        // Notification: Contains array of SendAlertTo objects
        public ArrayList OperatorNotify
        {
            get { return m_OperatorNotify; }
            set { m_OperatorNotify = value; }
        }

        /// <summary>
        /// The statistics fields below are filled only when an existing alert is read; the
        /// new-alert branch leaves them untouched.
        /// </summary>
        private DateTime m_LastOccurrenceDate;
        // Notification: Retrieves date of last occurance of this alert
        public DateTime LastOccurrenceDate
        {
            get { return m_LastOccurrenceDate; }
        }

        private DateTime m_LastResponseDate;
        // Notification: Retrieves Date and time this alert last executed
        public DateTime LastResponseDate
        {
            get { return m_LastResponseDate; }
        }

        private int m_OccurrenceCount;
        // Notification: Retrieves Number of time the alert has occurred since CountResetDate
        public int OccurrenceCount
        {
            get { return m_OccurrenceCount; }
        }

        private DateTime m_CountResetDate;
        // Notification: Retrieves Date and time of the last occurrence count reset
        public DateTime CountResetDate
        {
            get { return m_CountResetDate; }
        }

        /// <summary>
        /// Write-only. True adds the flag entry, false removes it, and generateScript emits the
        /// reset statement only when both the flag and m_ResetCounter are set. The reload methods
        /// clear it.
        /// </summary>
        private bool m_ResetCounter;
        // Notification: Indicates if OccurrenceCount must be reset
        public bool ResetCounter
        {
            set
            {
                m_ResetCounter = value;
                if (value)
                {
                    if (!m_changes.Contains("ResetCounter"))
                        m_changes.Add("ResetCounter", true);
                }
                else
                {
                    if (m_changes.Contains("ResetCounter"))
                        m_changes.Remove("ResetCounter");
                }
            }
        }
        
        /// <summary>
        /// Not tracked in m_changes. ApplyingChanges checks it separately and, after the alert
        /// statements, changes logging for the message in MessageID.
        /// </summary>
        private bool m_MakeMessageLogged;
        // Notification: Indicates if error message, on which this alert is based, must be logged
        public bool MakeMessageLogged
        {
            get { return m_MakeMessageLogged; }
            set { m_MakeMessageLogged = value; }
        }

        // Notification: String, the name of the server the alert is defined on
        public string ServerName
        {
            // Refreshed from ADOHelper.GetServerName on each load.
            get { return m_ServerName; }
        }

        // Notification: Return list of alert names from all alerts for the server
        // You must specify option to loadAlertList before you can use this property
        public List<string> AlertList
        {
            // Filled during load only when the constructor asked for it and the alert exists;
            // IsAlertExistsOnJobServer also refreshes it during apply.
            get { return m_AlertList; }
        }

        #endregion

        #region Loading data methods
        // Load initial data from SQL Server
        private void LoadInitData(bool LoadAlertByName, string AlertName, int AlertID)
        {
            // Resets the operator list and both flags so a reload starts fresh; m_changes is
            // cleared by ReloadAlert, and the constructors start with it empty.
            m_OperatorNotify.Clear();

            m_ResetCounter = false;
            m_MakeMessageLogged = false;
            
            string sqlString;
            SqlDataReader sqlDataReader1 = null;
            try
            {
                if (LoadAlertByName)
                    WriteLog(GetMessage("LoadingAlertByName") + " " + AlertName, SeverityLevels.Information);
                else
                    WriteLog(GetMessage("LoadingAlertByID") + " " + AlertID, SeverityLevels.Information);

                // The connection is opened here and closed at the end of either path below,
                // including the catch.
                ConnectToServer();
                m_ServerName = Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ADOHelper.GetServerName(con);

                // The steps report 10, 30, 40, 55, 80 and 90 in turn to OnUpdateProgress
                // subscribers.
                UpdateProgress(10);

                // Cleared so repeated loads do not duplicate entries.
                m_DBNames.Clear();
                m_JobList.Clear();

                foreach (Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ListObject database in Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ADOHelper.LoadDatabases(con))
                    m_DBNames.Add(database.Name);

                UpdateProgress(30);

                foreach (Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ListObject job in Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ADOHelper.ListJobs(con))
                    m_JobList.Add(job.Name);
                m_JobList.Sort();

                UpdateProgress(40);

                m_PerformanceConditions.Clear();
                SqlDataAdapter sqlDataAdapter1 = new SqlDataAdapter();
                // The rows are ordered by object, counter and instance, the three parts a caller
                // combines into a performance condition.
                sqlDataAdapter1.SelectCommand = new SqlCommand(
                    "SELECT object_name, counter_name, instance_name FROM master.dbo.sysperfinfo ORDER BY object_name, counter_name, instance_name", con);
                sqlDataAdapter1.Fill(m_PerformanceConditions);

                UpdateProgress(55);

                // Load alert info
                if (!NewAlert)
                {
                    // The alert name list is loaded only on the existing-alert path.
                    if (m_CreateAlertList)
                        LoadAlertList();
                    // Loading by name embeds the name through ScriptFormat.TextFieldsReplaceQuotes
                    // inside an N'...' literal; loading by ID embeds the integer.
                    if (LoadAlertByName)
                        sqlString = String.Format("msdb.dbo.sp_help_alert @alert_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(AlertName));
                    else
                        sqlString = String.Format("msdb.dbo.sp_help_alert @alert_id = {0}", AlertID);
                    sqlDataReader1 = ADOHelper.ExecuteReader(con, sqlString);

                    // Only the first row is used. The ordinals below must match the column order
                    // that sp_help_alert returns.
                    if (sqlDataReader1.Read())
                    {
                        m_name = sqlDataReader1.GetString(1);
                        m_ID = sqlDataReader1.GetInt32(0);
                        m_MessageID = sqlDataReader1.GetInt32(5);
                        m_Severity = sqlDataReader1.GetInt32(6);
                        // Each date comes from a pair of integer columns (date, time) that
                        // IntDateTimeToDateTime combines.
                        m_LastOccurrenceDate = Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateTimeFormat.IntDateTimeToDateTime(sqlDataReader1.GetInt32(9), sqlDataReader1.GetInt32(10));
                        m_LastResponseDate = Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateTimeFormat.IntDateTimeToDateTime(sqlDataReader1.GetInt32(11), sqlDataReader1.GetInt32(12));
                        m_OccurrenceCount = sqlDataReader1.GetInt32(17);
                        m_CountResetDate = Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateTimeFormat.IntDateTimeToDateTime(sqlDataReader1.GetInt32(18), sqlDataReader1.GetInt32(19));
                        m_DelayBetweenResponses = Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateTimeFormat.IntSecondsTimeToDateTime(sqlDataReader1.GetInt32(8));
                        // Only byte 1 means enabled; any other value gives false.
                        m_enabled = (sqlDataReader1.GetByte(7) == 1);
                        // NULL columns become null rather than empty strings; the setters and
                        // generateScript treat null and "" differently.
                        m_DBName = sqlDataReader1.IsDBNull(15) ? null : sqlDataReader1.GetString(15);
                        m_EventDescriptionKeyword = sqlDataReader1.IsDBNull(16) ? null : sqlDataReader1.GetString(16);
                        m_PerformanceCondition = sqlDataReader1.IsDBNull(24) ? null : sqlDataReader1.GetString(24);
                        m_JobName = sqlDataReader1.IsDBNull(21) ? null : sqlDataReader1.GetString(21);
                        m_NotificationMessage = sqlDataReader1.IsDBNull(13) ? null : sqlDataReader1.GetString(13);
                        m_IncludeEventDescription = (OperatorNotifyType)sqlDataReader1.GetByte(14);
                    }
                    else
                    {
                        // No row means the alert no longer exists. The PLException is caught
                        // below, logged, and rethrown after disconnecting.
                        String message = String.Format(Settings.Resource.AlertProperties.GetResString("AlertDeletedException"), AlertName);
                        throw new PLException(message, true);
                    }

                    // The reader is closed before the next command, because a connection with an
                    // open DataReader cannot run another command unless multiple active result
                    // sets are enabled.
                    sqlDataReader1.Close();
                    sqlDataReader1 = null;

                    UpdateProgress(80);

                    // Load operators
                    OperatorNotify.Clear();

                    // notification_method 7 asks for e-mail, pager and net send together, and
                    // enum_type 'ALL' lists every operator, not only the ones already notified, so
                    // the UI can offer all of them.
                    sqlString = String.Format("exec msdb.dbo.sp_help_notification @object_type = 'OPERATORS', @name = N'{0}', @enum_type = 'ALL', @notification_method =7", ScriptFormat.TextFieldsReplaceQuotes(m_name));
                    sqlDataReader1 = ADOHelper.ExecuteReader(con, sqlString);

                    while (sqlDataReader1.Read())
                    {
                        // Column 1 is the operator name. Columns 2–4 set the Initial flags and 5–7
                        // the Use flags, with 1 meaning true.
                        SendAlertTo sendAlertTo = new SendAlertTo(sqlDataReader1.GetString(1));

                        sendAlertTo.InitialEmail = (sqlDataReader1.GetInt32(2) == 1);
                        sendAlertTo.InitialPager = (sqlDataReader1.GetInt32(3) == 1);
                        sendAlertTo.InitialNet = (sqlDataReader1.GetInt32(4) == 1);

                        sendAlertTo.UseEmail = (sqlDataReader1.GetInt32(5) == 1);
                        sendAlertTo.UsePager = (sqlDataReader1.GetInt32(6) == 1);
                        sendAlertTo.UseNet = (sqlDataReader1.GetInt32(7) == 1);

                        OperatorNotify.Add(sendAlertTo);
                    }
                    sqlDataReader1.Close();
                    sqlDataReader1 = null;
                }
                else
                {
                    // Defaults for a new alert; -1 marks it as not yet saved.
                    m_ID = -1;
                    m_enabled = true;
                    m_DelayBetweenResponses = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 1, 0);
                    m_DBName = null;
                    m_EventDescriptionKeyword = null;
                    m_PerformanceCondition = null;
                    m_JobName = null;
                    m_NotificationMessage = null;
                    m_IncludeEventDescription = OperatorNotifyType.Never;

                    UpdateProgress(80);
                    // Load operators

                    OperatorNotify.Clear();

                    // Every operator becomes a SendAlertTo with default flags, since a new alert
                    // has no notifications yet.
                    sqlString = String.Format("exec msdb.dbo.sp_help_operator");
                    sqlDataReader1 = Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ADOHelper.ExecuteReader(con, sqlString);

                    while (sqlDataReader1.Read())
                    {
                        SendAlertTo sendAlertTo = new SendAlertTo(sqlDataReader1.GetString(1));
                        OperatorNotify.Add(sendAlertTo);
                    }
                    sqlDataReader1.Close();
                    sqlDataReader1 = null;
                }

                UpdateProgress(90);

                WriteLog(GetMessage("FinishLoading"), SeverityLevels.Information);

                // Disconnects on success; the catch below disconnects on failure.
                DisconnectFromServer();
            }
            catch (Exception exception1)
            {
                // Closes a half-read reader, logs, disconnects and rethrows, so a failing load
                // makes the constructor or ReloadAlert throw.
                if (sqlDataReader1 != null)
                    sqlDataReader1.Close();

                WriteLog(exception1.Message, SeverityLevels.Error);
                DisconnectFromServer();
                throw exception1;
            }
        }

        /// <summary>
        /// Does nothing without subscribers; values are passed on as-is.
        /// </summary>
        private void UpdateProgress(int val)
        {
            if (OnUpdateProgress != null)
            {
                OnUpdateProgress(new ProgressBarMoveEventArgs(val));
            }
        }
        #endregion

        #region Changes notification methods
        /// <summary>
        /// Operator edits are detected here: the first call that finds a changed SendAlertTo adds
        /// the "OperatorNotify" flag. The flag stays until a reload clears m_changes, even if the
        /// operator change is undone.
        /// </summary>
        public bool IsChangesWereMade()
        {
            if (!m_changes.Contains("OperatorNotify"))
            {
                bool changed;
                foreach (SendAlertTo sendAlertTo in OperatorNotify)
                {
                    if (sendAlertTo.IsSmthChanged())
                    {
                        changed = true;
                        m_changes.Add("OperatorNotify", changed);
                        break;
                    }
                }
            }
            // Also true when only the ResetCounter flag is present.
            return (m_changes.Count > 0);
        }
        #endregion

        #region Helper Functions
        // Notification: Checks if alert with given name exists among other alerts
        private bool IsAlertExistsOnJobServer(string AlertName)
        {
            // Refreshes m_AlertList from the server, which also changes what AlertList returns. It
            // needs the connection already open, as it is inside ApplyingChanges.
            LoadAlertList();

            foreach (string existsAlertName in m_AlertList)
            {
                // Case-insensitive, so "Disk Full" matches "disk full".
                if (String.Compare(AlertName, existsAlertName, true) == 0)
                    return true;
            }

            return false;
        }

        // Tool: Loads all alerts for server
        private void LoadAlertList()
        {
            // Clears before filling, so repeated calls never duplicate names.
            m_AlertList.Clear();
            foreach (ListObject alert in ADOHelper.ListAlerts(con))
                m_AlertList.Add(alert.Name);
        }

        // Notification: Retrieves message from class-specific resource class
        private string GetMessage(string key)
        {
            return Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.Resource.AlertPropertiesLog.GetResString(key);
        }

        
        private void WriteLog(string message, SeverityLevels level)
        {
            Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.Logger.Write(message, level, Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.AlertPropertiesUnitName);
        }

        private void ConnectToServer()
        {
            ADOHelper.Connect(con);
        }
        private void DisconnectFromServer()
        {
            ADOHelper.Disconnect(con);
        }

        // Notification: Stores changes to Hashtable
        private void SetValue(string key, object obj)
        {
            // Inserts the key or overwrites the earlier pending value, so m_changes only ever
            // holds the latest edit for a property.
            if (m_changes.Contains(key))
            {
                m_changes[key] = obj;
            }
            else
            {
                m_changes.Add(key, obj);
            }
        }
        #endregion

        // Notification: Determines whether specified message is logged
        public bool IsSelectedMessageLogged(int MessageNumber)
        {
            // Returns whether sysmessages marks the message as logged: dlevel 128 or a severity
            // above 18. Example: a message with severity 19 returns true. A message number with no
            // row ends in PLException ErrorMessageNotExist, which is thrown after the try, so it
            // is not logged as an error.
            WriteLog(GetMessage("IsLogged"), SeverityLevels.Information);
            ConnectToServer();
            SqlDataReader sqlDataReader1 = null;
            try
            {
                // MessageNumber is an int, so only digits reach the query text.
                String sqlString = String.Format("SELECT cast((CASE WHEN (dlevel = 128) OR (severity > 18) THEN 1 ELSE 0 END) as bit) logged FROM master.dbo.sysmessages sm WHERE error = {0}", MessageNumber);
                sqlDataReader1 = ADOHelper.ExecuteReader(con, sqlString);
                // Reads one row; with no row the reader is closed and control falls through to the
                // exception after the try.
                if ((sqlDataReader1.Read()) && (sqlDataReader1.FieldCount > 0))
                {
                    bool messageLogged = sqlDataReader1.GetBoolean(0);
                    sqlDataReader1.Close();
                    sqlDataReader1 = null;
                    DisconnectFromServer();
                    return messageLogged;
                }
                else
                {
                    sqlDataReader1.Close();
                    sqlDataReader1 = null;
                    DisconnectFromServer();
                }
            }
            catch (Exception exception1)
            {
                // Closes the reader, logs, disconnects and rethrows.
                if (sqlDataReader1 != null)
                {
                    sqlDataReader1.Close();
                    sqlDataReader1 = null;
                }
                WriteLog(exception1.Message, SeverityLevels.Error);
                DisconnectFromServer();
                throw (exception1);
            }
            String Message = String.Format(Settings.Resource.AlertProperties.GetResString("ErrorMessageNotExist"), MessageNumber.ToString());
            throw new PLException(Message, false);
        }

        // Tells to the class to apply changes
        public void ApplyingChanges()
        {
            // Runs the statements from generateScript in one transaction, then optionally changes
            // message logging. Results go to OnApplySuccessful or OnApplyError; with no error
            // subscriber, the exception propagates instead.
            WriteLog(GetMessage("BeginingApplyingChanges"), SeverityLevels.Information);

            // Tracks whether the catch blocks must disconnect, since a failed connect leaves
            // nothing to close.
            bool IsConnected = false;
            
            // Create transaction to ensure that the alert changes are applied in full
            SqlTransaction trans = null;

            SqlDataReader sqlDataReader1 = null;

            // make changes in JobServer
            if (IsChangesWereMade() || this.m_MakeMessageLogged)
            {
                WriteLog(GetMessage("ApplyingChangesToAlert"), SeverityLevels.Information);
                UpdateProgress(20);
                try
                {
                    ConnectToServer();
                    IsConnected = true;
                    // Check if any changes were made
                    if (IsChangesWereMade())
                    {
                        // write changes
                        foreach (string propertyName in m_changes.Keys)
                        {
                            WriteLog("  '" + propertyName + "' " + GetMessage("ParameterWasChanged"), SeverityLevels.Information);
                        }
                        // A changed name, including the first name given to a new alert, must not
                        // match an existing alert. The PLException goes to the catch below and is
                        // reported without extra error logging.
                        if (m_changes.Contains("Name") && (IsAlertExistsOnJobServer(Name)))
                        {
                            String Message = String.Format(Settings.Resource.AlertProperties.GetResString("AlertExists"), Name);
                            WriteLog(Message, SeverityLevels.Warning);
                            throw new PLException(Message, false);
                        }
                        
                        // Scripts are built before the transaction starts, so validation failures
                        // in generateScript happen before any statement runs.
                        String[] scripts = generateScript();
                        
                        // All statements share one transaction, so a failing statement rolls back
                        // the earlier ones.
                        trans = con.BeginTransaction();
                        foreach (string script in scripts)
                        {
                            ADOHelper.ExecuteNonQuery(con, script, trans);
                        }
                        trans.Commit();
                        // Cleared after commit so the catch blocks do not roll back work that is
                        // already committed.
                        trans = null;

                        // A new alert's ID is looked up by its name after commit; if no row comes
                        // back, m_ID keeps -1.
                        if (NewAlert)
                        { // get database new alert ID
                            sqlDataReader1 = ADOHelper.ExecuteReader(con, String.Format("msdb.dbo.sp_help_alert @alert_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(Name)));
                            if (sqlDataReader1.Read())
                                m_ID = sqlDataReader1.GetInt32(0);
                            sqlDataReader1.Close();
                        }
                    }

                    // Runs after the commit and outside the transaction, so a failure here leaves
                    // the alert changes saved.
                    if (m_MakeMessageLogged)
                    {
                        UpdateProgress(75);
                        ErrorMessageSearchPL.ChangeLoggingForServer2005(con, MessageID, true);
                    }

                    UpdateProgress(80);
                    DisconnectFromServer();
                }
                catch (System.Threading.ThreadAbortException e)
                {
                    WriteLog(e.Message, SeverityLevels.Information);
                    if (sqlDataReader1 != null)
                        sqlDataReader1.Close();
                    if (trans != null)
                        trans.Rollback();
                    if (IsConnected)
                        DisconnectFromServer();

                    if (OnApplyError != null)
                    {
                        ApplyResult applyResult = new ApplyResult(Settings.Resource.Utils.GetResString("msgAborted"), false, CurrentThreadOperation.ApplyingChanges);
                        applyResult.Aborted = true;
                        OnApplyError(applyResult);
                        return;
                    }
                    else
                        throw e;
                }
                catch (Exception exception1)
                {
                    // Rolls back only if the failure happened before the commit.
                    if (trans != null)
                        trans.Rollback();

                    if (IsConnected)
                        DisconnectFromServer();

                    string MessageToUser;
                    bool log = false;

                    // This one COM error code gets the ExceptionStringIfAlertIsDefinedForCondition
                    // text followed by the original message, and is logged.
                    if (exception1 is COMException && (exception1 as COMException).ErrorCode == -2147207003)
                    {
                        WriteLog(exception1.Message, SeverityLevels.Warning);
                        WriteLog(Settings.Resource.AlertPropertiesLog.GetResString("WritingOperatorException"), SeverityLevels.Error);
                        MessageToUser = Settings.Resource.AlertProperties.GetResString("ExceptionStringIfAlertIsDefinedForCondition");
                        MessageToUser += Environment.NewLine;
                        MessageToUser += exception1.Message;
                        log = true;
                    }
                    else
                    {
                        MessageToUser = exception1.Message;
                        // PLException messages come from this class's own checks and go to the
                        // user unlogged; other exceptions are logged as a warning plus an error
                        // line, and log is set to true.
                        if (!(exception1 is PLException))
                        {
                            WriteLog(exception1.Message, SeverityLevels.Warning);
                            WriteLog(Settings.Resource.AlertPropertiesLog.GetResString("WritingOperatorException"), SeverityLevels.Error);
                            log = true;
                        }
                    }

                    // When the error is reported through the event, the method returns, so
                    // OnApplySuccessful is not raised.
                    if (OnApplyError != null)
                    {
                        OnApplyError(new ApplyResult(MessageToUser, log, CurrentThreadOperation.ApplyingChanges));
                        return;
                    }
                    else
                        throw (exception1);
                }
            }
            else
            { // no changes were made
                WriteLog(GetMessage("NoChanges"), SeverityLevels.Information);
            }
            // Raised for both successful applies and no-op applies. m_changes is not cleared here;
            // ReloadAlert does that.
            if (OnApplySuccessful != null)
            {
                OnApplySuccessful(new ApplyResult(CurrentThreadOperation.ApplyingChanges));
            }
            WriteLog(GetMessage("ApplyingChangesSuccessfully"), SeverityLevels.Information);
        } //end of ApplyingChanges

        /// <summary>
        /// Reloads alert properties.
        /// </summary>
        /// <param name="NameOfAlert">Name of the alert.</param>
        public void ReloadAlert(string NameOfAlert)
        {
            // Drops every pending edit and both flags, then reads again. An empty name reloads the
            // current alert by ID, or the new-alert defaults; a non-empty name loads by that name.
            WriteLog(GetMessage("RefreshingData"), SeverityLevels.Information);
            // clear all changes
            m_changes.Clear();
            m_ResetCounter = false;
            m_MakeMessageLogged = false;

            if (NameOfAlert == string.Empty)
            {
                if (!NewAlert)
                    // set all parameters to database values
                    LoadInitData(false, string.Empty, m_ID);
                else
                    LoadInitData(true, string.Empty, -1);
            }
            else
            {
                LoadInitData(true, NameOfAlert, -1);
            }

        }

        /// <summary>
        /// Reloads alert properties.
        /// </summary>
        public void ReloadAlert()
        {
            // Same as ReloadAlert(string.Empty): reloads by the stored ID, or rebuilds the
            // new-alert defaults.
            WriteLog(GetMessage("RefreshingData"), SeverityLevels.Information);
            // clear all changes
            m_changes.Clear();
            m_ResetCounter = false;
            m_MakeMessageLogged = false;

            if (!NewAlert)
                // set all parameters to database values
                LoadInitData(false, string.Empty, m_ID);
            else
                LoadInitData(true, string.Empty, -1);
        }

        // Tells to the class to reload alert with specified identifier
        public void ReloadAlert(int AlertID)
        {
            // Drops pending edits and flags, then loads the alert with the given ID through the
            // by-ID path.
            WriteLog(GetMessage("RefreshingData"), SeverityLevels.Information);
            // clear all changes
            m_changes.Clear();
            m_ResetCounter = false;
            m_MakeMessageLogged = false;

            LoadInitData(false, null, AlertID);
        }

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the AlertProperties class.
        /// </summary>
        /// <param name="connection">SqlConnection object.</param>
        /// <param name="AlertName">Alert name to load this alert properties on. If not specified this constructor will prepare this class for definition of a new alert.</param>
        /// <param name="LoadAlertList">Whether list of all alert names for this server must be loaded to the object.</param>
        public AlertProperties(SqlConnection connection, string AlertName, bool LoadAlertList)
        {
            // Only an empty name marks a new alert. The load runs inside the constructor, so the
            // connection must be usable, and load failures make the constructor throw.
            NewAlert = (AlertName == String.Empty) ? true : false;
            con = connection;
            m_CreateAlertList = LoadAlertList;
            LoadInitData(true, AlertName, -1);
        }

        /// <summary>
        /// Initializes a new instance of the AlertProperties class.
        /// </summary>
        /// <param name="connection">SqlConnection object.</param>
        /// <param name="ID">Identifier of the alert to load this alert properties on.</param>
        /// <param name="LoadAlertList">Whether list of all alert names for this server must be loaded to the object.</param>
        public AlertProperties(SqlConnection connection, int ID, bool LoadAlertList)
        {
            // Loads an existing alert by ID; NewAlert is always false here.
            WriteLog(GetMessage("Initialization") , SeverityLevels.Information);
            NewAlert = false;
            con = connection;
            m_CreateAlertList = LoadAlertList;
            LoadInitData(false, String.Empty, ID);
        }

        /// <summary>
        /// Initializes a new instance of the AlertProperties class.
        /// </summary>
        /// <param name="connection">SqlConnection object.</param>
        /// <param name="LoadAlertList">Whether list of all alert names for this server must be loaded to the object.</param>
        public AlertProperties(SqlConnection connection, bool LoadAlertList)
        {
            // Prepares defaults and the full operator list for an alert not yet on the server.
            WriteLog(GetMessage("Initialization"), SeverityLevels.Information);
            NewAlert = true;
            con = connection;
            m_CreateAlertList = LoadAlertList;
            LoadInitData(true, String.Empty, -1);
        }
        #endregion

        #region Script generating methods

        /// <summary>Generates and returns Transact-SQL script to alter database objects to aconnect all defined changes.</summary>      
        /// <returns>Transact-SQL script to alter database objects to aconnect all defined changes.</returns>      
        public string GenerateScript()
        {
            // Returns the statements as one text block instead of executing them. Example: an
            // existing alert "A" with only Enabled changed gives "USE [msdb]", a divider, "EXEC
            // msdb.dbo.sp_update_alert @name = N'A', @enabled = 0" and another divider.
            WriteLog(GetMessage("GeneratingScript"), SeverityLevels.Information);
            string script = String.Empty;
            this.UpdateProgress(5);
            
            // Called before the Count check below, because generateScript runs IsChangesWereMade,
            // which may add the "OperatorNotify" flag to m_changes.
            String[] scripts = generateScript();

            // The USE prefix appears only when there is at least one pending change; otherwise the
            // result is empty.
            if (m_changes.Count > 0)
                script = "USE [msdb]" + Settings.ScriptDivider;

            this.UpdateProgress(50);

            foreach(string s in scripts)
            {
                script += s;
                script += Settings.ScriptDivider;
            }

            UpdateProgress(90);

            return script;
        }

        private string[] generateScript()
        {
            // Statements are added in the order reset counter, add or update alert, then one per
            // changed operator; ApplyingChanges runs them in that order.
            List<string> scripts = new List<string>();
            string script = null;
            string Message;
            
            // check properties before script generating
            if (Name == String.Empty)
            {
                Message = Settings.Resource.AlertProperties.GetResString("AlertNameEmpty");
                throw new PLException(Message, false);
            }

            // Determine whether changes were made
            IsChangesWereMade();

            // Without a performance condition, the alert needs a severity from 1 to 25 or a
            // nonzero message ID. Example: severity 0 and message 0 throw
            // AlertConditionNotDefined; severity 17 with message 0 passes.
            if (this.PerformanceCondition == null)
            {
                if (((this.Severity > 25) || (this.Severity < 1)) && (this.MessageID == 0))
                {
                    Message = Settings.Resource.AlertProperties.GetResString("AlertConditionNotDefined");
                    throw new PLException(Message, false);
                }
            }

            // The two flag entries do not map to alert parameters, so they are left out of the
            // count. Example: only ResetCounter and OperatorNotify pending gives 0, and no add or
            // update statement is built.
            int changeCount = m_changes.Count;
            if (m_changes.Contains("OperatorNotify"))
                changeCount--;
            if (m_changes.Contains("ResetCounter"))
                changeCount--;
            // Builds the current date as an integer in yyyymmdd form (CONVERT style 112) and the
            // time as hhmmss; for example, 14:05:09 gives 14*10000 + 5*100 + 9 = 140509. It uses
            // the loaded name because it runs before any rename statement.
            if (m_changes.Contains("ResetCounter") && m_ResetCounter)
            {
                script = "DECLARE @curr_date INT, @curr_time INT" + Settings.ScriptNewLine;
                script += "SELECT @curr_date = CONVERT(INT, CONVERT(CHAR, GETDATE(), 112)), @curr_time = (DATEPART(hh, GETDATE()) * 10000) + (DATEPART(mi, GETDATE()) * 100) + (DATEPART(ss, GETDATE()))" + Settings.ScriptNewLine;
                script += String.Format("EXECUTE msdb.dbo.sp_update_alert @name = N'{0}', @count_reset_date = @curr_date, @count_reset_time = @curr_time, @occurrence_count = 0",
                    ScriptFormat.TextFieldsReplaceQuotes(m_name));
                scripts.Add(script);
            }


            if ( changeCount > 0)

            {
                script = String.Empty;
                // A new alert is created under the edited Name; an existing one is addressed by
                // its loaded name, with @new_name added when a rename is pending.
                if (NewAlert)
                {
                    script += String.Format("EXEC msdb.dbo.sp_add_alert @name = N'{0}'", 
                        ScriptFormat.TextFieldsReplaceQuotes(Name));
                }
                else
                {
                    script += String.Format("EXEC msdb.dbo.sp_update_alert @name = N'{0}'", 
                        ScriptFormat.TextFieldsReplaceQuotes(m_name));
                    if (m_changes.Contains("Name"))
                        script += String.Format(", @new_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(Name));
                }

                // For new alerts, enabled, severity, message ID, performance condition, delay and
                // event-description setting are always written; the four parameters further down
                // are written only when changed.
                if (m_changes.Contains("Enabled") || NewAlert)
                    script += String.Format(", @enabled = {0}", (this.Enabled ? "1" : "0"));

                if (m_changes.Contains("Severity") || NewAlert)
                    script += String.Format(", @severity={0}", this.Severity);

                if (m_changes.Contains("MessageID") || NewAlert)
                    script += String.Format(", @message_id={0}", this.MessageID);

                // A null condition is sent as an empty N'' literal.
                if (m_changes.Contains("PerformanceCondition") || NewAlert)
                    script += String.Format(", @performance_condition=N'{0}'", (PerformanceCondition == null ? "" : ScriptFormat.TextFieldsReplaceQuotes(PerformanceCondition)));

                // Converts the DateTime back to the seconds value the procedure takes.
                if (m_changes.Contains("DelayBetweenResponses") || NewAlert)
                    script += String.Format(", @delay_between_responses={0}", Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateTimeFormat.DateTimeToIntSecondsCountTime(DelayBetweenResponses));

                // Maps the enum to the numeric notification type before formatting.
                if (m_changes.Contains("IncludeEventDescription") || NewAlert)
                    script += String.Format(", @include_event_description_in={0}", (int)ConvertNotifyType.OperatorWasNotifiedToSQLDMONotifyType(IncludeEventDescription));

                // Null values of the remaining text parameters are written as empty literals.
                if (m_changes.Contains("DatabaseName"))
                    script += String.Format(", @database_name=N'{0}'", (DatabaseName == null ? "" : ScriptFormat.TextFieldsReplaceQuotes(DatabaseName)));

                if (m_changes.Contains("NotificationMessage"))
                    script += String.Format(", @notification_message=N'{0}'", (NotificationMessage == null ? "" : ScriptFormat.TextFieldsReplaceQuotes(NotificationMessage)));

                if (m_changes.Contains("EventDescriptionKeyword"))
                    script += String.Format(", @event_description_keyword=N'{0}'", (EventDescriptionKeyword == null ? "" : ScriptFormat.TextFieldsReplaceQuotes(EventDescriptionKeyword)));

                if (m_changes.Contains("JobName"))
                    script += String.Format(", @job_name=N'{0}'", (JobName == null ? "" : ScriptFormat.TextFieldsReplaceQuotes(JobName)));

                scripts.Add(script);
            }

            // generate script of changes in operator list
            if (m_changes.Contains("OperatorNotify"))
            {
                foreach (SendAlertTo sendAlertTo in OperatorNotify)
                {
                    script = String.Empty;
                    // Unchanged operators produce no statement.
                    if (sendAlertTo.IsSmthChanged())
                    {
                        // An operator that already had a notification is deleted when no method is
                        // left and updated otherwise; an operator without one gets a new
                        // notification. The method value comes from GetAlertType.
                        if (sendAlertTo.IsExisted())
                        {
                            if (!sendAlertTo.IsSmthExist())
                                script += String.Format("EXEC msdb.dbo.sp_delete_notification @alert_name=N'{0}', @operator_name=N'{1}'",
                                    ScriptFormat.TextFieldsReplaceQuotes(Name), ScriptFormat.TextFieldsReplaceQuotes(sendAlertTo.Name));
                            else
                                script += String.Format("EXEC msdb.dbo.sp_update_notification N'{0}', @operator_name=N'{1}', @notification_method={2}",
                                    ScriptFormat.TextFieldsReplaceQuotes(Name), ScriptFormat.TextFieldsReplaceQuotes(sendAlertTo.Name), (int)sendAlertTo.GetAlertType());
                        }
                        else
                        {
                            script += String.Format("EXEC msdb.dbo.sp_add_notification N'{0}', @operator_name=N'{1}', @notification_method={2}",
                                ScriptFormat.TextFieldsReplaceQuotes(Name), ScriptFormat.TextFieldsReplaceQuotes(sendAlertTo.Name), (int)sendAlertTo.GetAlertType());
                        }

                        scripts.Add(script);
                    }
                }
            }
            // An empty array is possible, for example when only MakeMessageLogged is set.
            return scripts.ToArray();
        }
        #endregion

    }
}
