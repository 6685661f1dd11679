/*
 * Holds one SQL Server Agent operator read from msdb, tracks edits to it, and writes those edits
 * back as stored procedure calls. A constructor or ReloadOperator calls LoadInitData, which opens
 * the connection, reads the operator row, its alert notifications and the jobs that notify it,
 * then disconnects. Property setters put edited values into m_changes while the loaded fields keep
 * what was read, and getters return the pending value when there is one. generateScript turns
 * m_changes and the changed SendAlertTo items into statements; ApplyingChanges runs them in one
 * transaction, and GenerateScript joins them into a text script. Progress and the result of
 * applying are reported through events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using System.Threading;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties
{
    /// <summary>
    /// The class contain methods and properties for working with Operators and also to
    /// make sql statement for operator changes
    /// </summary>
    public class OperatorProperties
    {
        #region Variables, Constructors
        /// <summary>
        /// Pending edits keyed by property name ("Name", "EMail", "PagerDays" and so on), plus the
        /// marker key "SendAlertToChanged"; an entry here overrides the loaded field in every
        /// getter, and generateScript picks which parameters to emit by which keys are present.
        /// </summary>
        private Hashtable m_changes = new Hashtable();          //contain all changes in Operator properties
        /// <summary>
        /// Shared by all methods; each database operation opens it through ADOHelper and closes it
        /// again before returning.
        /// </summary>
        private SqlConnection con;

        /// <summary>
        /// Filled by LoadInitData from the open connection; empty until the first load.
        /// </summary>
        private string m_ServerName = string.Empty;

        #region Operator Properties Param
        private string m_name = "";
        private bool m_enabled = true;

        private string m_email = "";
        private string m_netaddress = "";
        private string m_pager = "";

        private DateTime m_WeekdayPagerStartTime;
        private DateTime m_WeekdayPagerEndTime;

        private DateTime m_SaturdayPagerStartTime;
        private DateTime m_SaturdayPagerEndTime;

        private DateTime m_SundayPagerStartTime;
        private DateTime m_SundayPagerEndTime;

        private PagerWorkingDays m_PagerDays;

        private DateTime m_lastEmailDate;
        private DateTime m_lastPagerDate;
        private DateTime m_lastNetDate;

        /// <summary>
        /// Built in LoadInitData by adding 1 for a recorded e-mail, 2 for a pager and 4 for a net
        /// send notification to OperatorNotifyType.Never, so each channel adds its own step.
        /// </summary>
        private OperatorNotifyType wasEverNotifiedBy;

        /// <summary>
        /// Stays -1 for an operator that has not been read from the server; ReloadOperator(string)
        /// with an empty name reloads by this value.
        /// </summary>
        private int m_ID = -1;
        #endregion
        /// <summary>
        /// One entry per alert: for an existing operator, the alerts from sp_help_notification with
        /// their channel flags; for a new one, every alert on the server with no channel set. Edits
        /// to these items are found by IsChangesWereMade, not through m_changes.
        /// </summary>
        private List<SendAlertTo> m_sendAlertToArray = new List<SendAlertTo>();
        /// <summary>
        /// Jobs whose e-mail, net send or pager operator column equals the loaded name; left empty
        /// for a new operator.
        /// </summary>
        private List<JobNotifyType> m_jobNotifyArray = new List<JobNotifyType>();
        /// <summary>
        /// Filled only when m_LoadOperatorList is true; IsOperatorExistsOnJobServer searches it.
        /// </summary>
        private List<string> m_OperatorsList = new List<string>();              //names of existing operators on server

        private string m_testNetSendAddress = string.Empty;                     //to store recipients of test message

        private bool NewOperator = false;                                       //if true then this Operator doesn't exist and will be created

        private bool m_LoadOperatorList = false;                                //true - if need to load names of exsiting operators, false - don't load

        #region Events
        /// <summary>
        /// Raised by ApplyingChanges after a successful commit, and also when there is nothing to
        /// apply.
        /// </summary>
        public event Utils.ApplyHandler OnApplySuccessful;
        /// <summary>
        /// With no subscriber, ApplyingChanges rethrows the exception instead of raising this
        /// event.
        /// </summary>
        public event Utils.ApplyHandler OnApplyError;
        /// <summary>
        /// Receives the percentages reported while loading, applying and generating a script.
        /// </summary>
        public event Utils.ProgressBarMoveHandler OnUpdateProgress;
        #endregion

        /// <summary>
        /// Operator Constructor
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="OperatorName"></param>
        /// <param name="LoadOperatorList">true - load names of existing operators, false - don't load</param>
        public OperatorProperties(SqlConnection connection, string OperatorName, bool LoadOperatorList)
        {
            con = connection;
            // An empty name marks the operator as one to be created, so LoadInitData fills
            // defaults instead of reading it from msdb.
            NewOperator = OperatorName.Equals(string.Empty);
            m_LoadOperatorList = LoadOperatorList;
            // Loads by name; the -1 ID is ignored on this path.
            LoadInitData(true, OperatorName, -1);
        }

		/// <summary>
		/// Operator Constructor
		/// </summary>
		/// <param name="connection"></param>
        /// <param name="OperatorID"></param>
		/// <param name="LoadOperatorsList">true - load names of existing operators, false - don't load</param>
		public OperatorProperties(SqlConnection connection, int OperatorID, bool LoadOperatorsList)
		{
			con = connection;
			NewOperator = false;
			m_LoadOperatorList = LoadOperatorsList;
            // Loads by ID; if no row comes back, LoadInitData throws PLException and no object is
            // produced.
            LoadInitData(false, null, OperatorID);
		}

		/// <summary>
		/// For an operator to be created: defaults are set and every alert on the server is read so
		/// notifications can be assigned.
		/// </summary>
		public OperatorProperties(SqlConnection connection, bool LoadOperatorsList)
		{
			con = connection;
			NewOperator = true;
			m_LoadOperatorList = LoadOperatorsList;
			LoadInitData(true, string.Empty, -1);
		}

		#endregion

        #region Properties

        public string Name
        {
            get
            {
                // Returns the pending name if edited, else the name read from the server;
                // generateScript finds the operator by the loaded m_name and sends this value as
                // the new name.
                if (m_changes.Contains("Name"))
                {
                    return (string)m_changes["Name"];
                }
                return m_name;
            }
            set
            {
                // A value equal to the loaded one removes the pending change, so restoring a field
                // does not count as an edit. If no change is pending, the equal value is not
                // stored either.
                if (value == m_name)
                {
                    m_changes.Remove("Name");
                    return;
                }
                SetValue("Name", value);
            }
        }

        public int ID
        {
            get
            {
                return m_ID;
            }
        }

        public string ServerName
        {
            get
            {
                return m_ServerName;
            }
        }

        public string EMail
        {
            get
            {
                if (m_changes.Contains("EMail"))
                {
                    return (string)m_changes["EMail"];
                }
                return m_email;
            }
            set
            {
                // Going back to the loaded value drops a pending change; in every other case the
                // value is recorded in m_changes.
                if (value == m_email && m_changes.Contains("EMail"))
                {
                    m_changes.Remove("EMail");
                    return;
                }
                SetValue("EMail", value);
            }
        }

        public string NetAddress
        {
            get
            {
                if (m_changes.Contains("NetAddress"))
                {
                    return (string)m_changes["NetAddress"];
                }
                return m_netaddress;
            }
            set
            {
                // Same rule as EMail: the loaded value drops a pending change, anything else is
                // recorded.
                if (value == m_netaddress && m_changes.Contains("NetAddress"))
                {
                    m_changes.Remove("NetAddress");
                    return;
                }
                SetValue("NetAddress", value);
            }
        }

        public string Pager
        {
            get
            {
                if (m_changes.Contains("Pager"))
                {
                    return (string)m_changes["Pager"];
                }
                return m_pager;
            }
            set
            {
                // Same rule as EMail.
                if (value == m_pager && m_changes.Contains("Pager"))
                {
                    m_changes.Remove("Pager");
                    return;
                }
                SetValue("Pager", value);
            }
        }

        public bool Enabled
        {
            get
            {
                if (m_changes.Contains("Enabled"))
                {
                    return (bool)m_changes["Enabled"];
                }
                return m_enabled;
            }
            set
            {
                // Same rule as EMail; the getter casts the stored object back to bool.
                if (value == m_enabled && m_changes.Contains("Enabled"))
                {
                    m_changes.Remove("Enabled");
                    return;
                }
                SetValue("Enabled", value);
            }
        }

        public DateTime WeekdayPagerStartTime
        {
            get
            {
                if (m_changes.Contains("WeekdayPagerStartTime"))
                {
                    return (DateTime)m_changes["WeekdayPagerStartTime"];
                }
                return m_WeekdayPagerStartTime;
            }
            set
            {
                // Compared with the current value from the getter, not with the loaded field, so
                // setting the value already shown does nothing while any different value is
                // recorded.
                if (value != WeekdayPagerStartTime)
                {
                    SetValue("WeekdayPagerStartTime", value);
                }
            }
        }

        public DateTime WeekdayPagerEndTime
        {
            get
            {
                if (m_changes.Contains("WeekdayPagerEndTime"))
                {
                    return (DateTime)m_changes["WeekdayPagerEndTime"];
                }
                return m_WeekdayPagerEndTime;
            }
            set
            {
                // Same comparison as WeekdayPagerStartTime.
                if (value != WeekdayPagerEndTime)
                {
                    SetValue("WeekdayPagerEndTime", value);
                }
            }
        }

        public DateTime SaturdayPagerStartTime
        {
            get
            {
                if (m_changes.Contains("SaturdayPagerStartTime"))
                {
                    return (DateTime)m_changes["SaturdayPagerStartTime"];
                }
                return m_SaturdayPagerStartTime;
            }
            set
            {
                // Same comparison as WeekdayPagerStartTime.
                if (value != SaturdayPagerStartTime)
                {
                    SetValue("SaturdayPagerStartTime", value);
                }
            }
        }

        public DateTime SaturdayPagerEndTime
        {
            get
            {
                if (m_changes.Contains("SaturdayPagerEndTime"))
                {
                    return (DateTime)m_changes["SaturdayPagerEndTime"];
                }
                return m_SaturdayPagerEndTime;
            }
            set
            {
                // Same comparison as WeekdayPagerStartTime.
                if (value != SaturdayPagerEndTime)
                {
                    SetValue("SaturdayPagerEndTime", value);
                }
            }
        }

        public DateTime SundayPagerStartTime
        {
            get
            {
                if (m_changes.Contains("SundayPagerStartTime"))
                {
                    return (DateTime)m_changes["SundayPagerStartTime"];
                }
                return m_SundayPagerStartTime;
            }
            set
            {
                // Same comparison as WeekdayPagerStartTime.
                if (value != SundayPagerStartTime)
                {
                    SetValue("SundayPagerStartTime", value);
                }
            }
        }

        public DateTime SundayPagerEndTime
        {
            get
            {
                if (m_changes.Contains("SundayPagerEndTime"))
                {
                    return (DateTime)m_changes["SundayPagerEndTime"];
                }
                return m_SundayPagerEndTime;
            }
            set
            {
                // Same comparison as WeekdayPagerStartTime.
                if (value != SundayPagerEndTime)
                {
                    SetValue("SundayPagerEndTime", value);
                }
            }
        }

        /// <summary>
        /// Read-only: set from the server at load and never part of m_changes.
        /// </summary>
        public DateTime LastEmailDate
        {
            get
            {
                return m_lastEmailDate;
            }
        }

        public DateTime LastPagerDate
        {
            get
            {
                return m_lastPagerDate;
            }
        }

        public DateTime LastNetDate
        {
            get
            {
                return m_lastNetDate;
            }
        }

        /// <summary>
        /// The combined value built in LoadInitData from the three notification dates.
        /// </summary>
        public OperatorNotifyType LastWasNotifiedBy
        {
            get
            {
                return wasEverNotifiedBy;
            }
        }

        public PagerWorkingDays PagerDays
        {
            get
            {
                if (m_changes.Contains("PagerDays"))
                {
                    return (PagerWorkingDays)m_changes["PagerDays"];
                }
                return m_PagerDays;
            }
            set
            {
                // A value equal to the loaded one removes any pending entry, so PagerDays can
                // return to unchanged.
                if (value == m_PagerDays)
                {
                    if (m_changes.Contains("PagerDays"))
                    {
                        m_changes.Remove("PagerDays");
                    }
                }
                else
                {
                    SetValue("PagerDays", value);
                }
            }
        }

        public List<string> OperatorsList
        {
            get
            {
                // Returns the list itself, which is refilled in place by loadOperatorList.
                return m_OperatorsList;
            }
        }

        public List<SendAlertTo> sendAlertToArray
        {
            get
            {
                // Callers edit the returned SendAlertTo items directly; IsChangesWereMade and
                // generateScript then read those edits from this same list.
                return m_sendAlertToArray;
            }
        }

        public List<JobNotifyType> JobNotifyArray
        {
            get
            {
                return m_jobNotifyArray;
            }
        }

        public string NetSendAddressToTest
        {
            set
            {
                m_testNetSendAddress = value;
            }
        }

        #endregion

        #region Initialization Function

        /// <summary>
        /// Read Data from MS SQL Server and sets all properties to this values
        /// </summary>
        /// <param name="OperatorName"></param>
        private void LoadInitData(bool LoadOperatorByName, string OperatorName, int OperatorID)
        {
            SqlDataReader drd = null;
            try
            {
                // Opens the connection here; both the normal end and the catch block disconnect,
                // so the connection is closed again whether loading succeeds or fails.
                ADOHelper.Connect(con);
                UpdateProgress(20);
                m_ServerName = ADOHelper.GetServerName(con);

                // The NewOperator flag, not LoadOperatorByName, chooses between reading the server
                // and filling defaults.
                if (!NewOperator)
                {                   //if this operator isn't new  - read its properties from SQL Server
                    if (LoadOperatorByName)
                    {
                        WriteLog(GetMessage("ReadingOperatorProperties") + " " + OperatorName, SeverityLevels.Information);
                    }
                    else
                    {
                        WriteLog(GetMessage("ReadingOperatorPropertiesByID") + " " + OperatorID.ToString(), SeverityLevels.Information);
                    }
                    con.ChangeDatabase("msdb");                                                                 //use msdb database for all MS SQL Server operations

                    if (m_LoadOperatorList)                                                                      //if need to load names of existing opertors on server
                    {
                        loadOperatorList();                                                                     //load operator names
                    }

                    string comm;
                    if (LoadOperatorByName)
                    {
                        // Quotes in the name are handled by ScriptFormat before it goes into the
                        // N'...' literal; the ID path formats an integer and needs no quoting.
                        comm = String.Format("exec sp_help_operator @operator_name = N'{0}'",
                            ScriptFormat.TextFieldsReplaceQuotes(OperatorName));
                    }
                    else
                    {
                        comm = String.Format("exec sp_help_operator @operator_id = {0}", OperatorID);
                    }
                    
                    drd = ADOHelper.ExecuteReader(con, comm);
                    // No row means no operator exists under that name or ID.
                    if (!drd.Read())
                    {
                        string msg = string.Format(Settings.Resource.OperatorProperties.GetResString("OperatorDeletedException"),OperatorName);
                        throw new PLException(msg, true);
                    }
                    // Columns are read by position in the sp_help_operator result: 0 ID, 1 name, 2
                    // enabled, 3 e-mail, 6 pager, 16 net send address; the remaining positions are
                    // read below.
                    m_name = drd.GetString(1);
                    m_ID = drd.GetInt32(0);

                    // NULL addresses become empty strings, so the address properties hold no null
                    // after a load.
                    m_email = drd.IsDBNull(3) ? string.Empty : drd.GetString(3);
                    m_netaddress = drd.IsDBNull(16) ? string.Empty : drd.GetString(16);
                    m_pager = drd.IsDBNull(6) ? string.Empty : drd.GetString(6);

                    m_enabled = (drd.GetByte(2) == 1);                               //if equals to 1 then Enabled

                    // Starts at Never and gains 1, 2 or 4 per channel; for example, a recorded
                    // e-mail and net send with no pager give Never + 5.
                    wasEverNotifiedBy = OperatorNotifyType.Never;
                    m_lastEmailDate = DateTimeFormat.IntDateTimeToDateTime(drd.GetInt32(4), drd.GetInt32(5));
                    // Dates at or before Settings.OperatorMinDate count as no notification sent.
                    if (m_lastEmailDate > Settings.OperatorMinDate)
                    {
                        wasEverNotifiedBy++;
                    }

                    m_lastPagerDate = DateTimeFormat.IntDateTimeToDateTime(drd.GetInt32(7), drd.GetInt32(8));
                    if (m_lastPagerDate > Settings.OperatorMinDate)
                    {
                        wasEverNotifiedBy += 2;
                    }

                    // Net send is tested on column 17 itself rather than on the converted date: 0
                    // or less means none, and the field is then set to OperatorMinDate so it
                    // compares like the other two dates.
                    if (drd.GetInt32(17) > 0)
                    {
                        wasEverNotifiedBy += 4;
                        m_lastNetDate = DateTimeFormat.IntDateTimeToDateTime(drd.GetInt32(17), drd.GetInt32(18));
                    }
                    else
                    {
                        m_lastNetDate = Settings.OperatorMinDate;
                    }


                    // Columns 9 to 14 hold weekday, Saturday and Sunday start and end times as
                    // integers; DateTimeToIntTime turns them back into integers when
                    // generateScript writes them.
                    m_WeekdayPagerStartTime = DateTimeFormat.IntTimeToDateTime(drd.GetInt32(9));
                    m_WeekdayPagerEndTime = DateTimeFormat.IntTimeToDateTime(drd.GetInt32(10));

                    m_SaturdayPagerStartTime = DateTimeFormat.IntTimeToDateTime(drd.GetInt32(11));
                    m_SaturdayPagerEndTime = DateTimeFormat.IntTimeToDateTime(drd.GetInt32(12));

                    m_SundayPagerStartTime = DateTimeFormat.IntTimeToDateTime(drd.GetInt32(13));
                    m_SundayPagerEndTime = DateTimeFormat.IntTimeToDateTime(drd.GetInt32(14));

                    m_PagerDays = (PagerWorkingDays)drd.GetByte(15);

                    // Each reader is closed before the next command runs on the same connection.
                    drd.Close();
                    drd = null;

                    UpdateProgress(40);

                    //sp_help_notification
                    sendAlertToArray.Clear();
                    // Method 7 is passed so every channel is listed; for each row, column 1 is the
                    // alert name, columns 2 to 4 fill the Initial flags and columns 5 to 7 the Use
                    // flags.
                    string sqlstat = String.Format("exec msdb..sp_help_notification @object_type = 'ALERTS', @name = N'{0}', @enum_type = 'ALL', @notification_method =7",
                     ScriptFormat.TextFieldsReplaceQuotes(m_name));
                    drd = ADOHelper.ExecuteReader(con, sqlstat);
                    while (drd.Read())
                    {
                        SendAlertTo item = new SendAlertTo(drd.GetString(1));
                        item.InitialEmail = (drd.GetInt32(2) == 1);
                        item.InitialPager = (drd.GetInt32(3) == 1);
                        item.InitialNet = (drd.GetInt32(4) == 1);

                        item.UseEmail = (drd.GetInt32(5) == 1);
                        item.UsePager = (drd.GetInt32(6) == 1);
                        item.UseNet = (drd.GetInt32(7) == 1);

                        sendAlertToArray.Add(item);
                    }
                    drd.Close();
                    drd = null;
                }
                else
                {                   //if New Operator - set initial properties
                    // A new operator pages from 08:00 to 18:00 on today's date, and Saturday and
                    // Sunday copy those times.
                    WriteLog(GetMessage("SetInitialOperatorData"), Common.Sys.SeverityLevels.Information);
                    m_WeekdayPagerStartTime = new DateTime(DateTime.Now.Year,
                    DateTime.Now.Month, DateTime.Now.Day, 8, 0, 0);
                    m_WeekdayPagerEndTime = new DateTime(DateTime.Now.Year, 
                        DateTime.Now.Month, DateTime.Now.Day, 18, 0, 0);
                    // The getters return the fields here because m_changes is empty: constructors
                    // start with none and ReloadOperator clears it before loading.
                    m_SaturdayPagerStartTime = this.WeekdayPagerStartTime;
                    m_SaturdayPagerEndTime = this.WeekdayPagerEndTime;
                    m_SundayPagerStartTime = this.WeekdayPagerStartTime;
                    m_SundayPagerEndTime = this.WeekdayPagerEndTime;
                    m_PagerDays = PagerWorkingDays.Always;

                    UpdateProgress(40);

                    sendAlertToArray.Clear();
                    // The msdb.. prefix is needed because this branch never switches the
                    // connection to msdb; only the alert name in column 1 is taken, so every alert
                    // starts with no channel.
                    string sqlstat = String.Format("exec msdb..sp_help_alert");
                    drd = ADOHelper.ExecuteReader(con, sqlstat);
                    while (drd.Read())
                    {
                        SendAlertTo item = new SendAlertTo(drd.GetString(1));
                        sendAlertToArray.Add(item);
                    }
                    drd.Close();
                    drd = null;
                }


                WriteLog(GetMessage("ReadingAlertsJobs"), SeverityLevels.Information);

                /////read jobs notifies
                UpdateProgress(60);
                // Cleared for both kinds of operator, so a new operator has no job notifications.
                JobNotifyArray.Clear();

                if (!NewOperator)
                {
                    // Runs in msdb, which the existing-operator branch selected above.
                    string comm = "exec sp_help_job";
                    drd = ADOHelper.ExecuteReader(con, comm);
                    while (drd.Read())
                    {
                        // Columns 12, 13 and 14 hold the operator names for e-mail, net send and
                        // pager; a job is kept when any of them equals m_name under case-sensitive
                        // string equality.
                        bool isEmail = m_name == drd.GetString(12);
                        bool isNet = m_name == drd.GetString(13);
                        bool isPager = m_name == drd.GetString(14);
                        if (isEmail || isPager || isNet)
                        {
                            // Column 2 is the job name; columns 9, 11 and 10 are passed in that
                            // order.
                            JobNotifyType item = new JobNotifyType(drd.GetString(2),
                                drd.GetInt32(9), drd.GetInt32(11), drd.GetInt32(10));
                            JobNotifyArray.Add(item);
                        }
                    }
                    drd.Close();
                    drd = null;
                }

                UpdateProgress(80);
            }
            catch (Exception exc)
            {
                // Logs, closes the connection and rethrows; fields assigned before the failure
                // keep their new values, and a reload has already cleared m_changes.
                WriteLog(exc.Message, SeverityLevels.Error);
                DisconnectFromServer();
                throw exc;
            }
            DisconnectFromServer();
        }
        #endregion

        #region Changes managment
        /// <summary>
        /// set or overwrite value to the key
        /// </summary>
        /// <param name="key"></param>
        /// <param name="obj"></param>
        private void SetValue(string key, object obj)
        {
            // Adds the key or overwrites it, so each property has at most one pending entry.
            if (m_changes.Contains(key))
            {
                m_changes[key] = obj;
            }
            else
            {
                m_changes.Add(key, obj);
            }
        }

        /// <summary>
        /// Get message by key from language file
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetMessage(string key)
        {
            return Settings.Resource.OperatorPropertiesLog.GetResString(key);
        }
        #endregion

        #region MSSQLWork

        private void ConnectToServer()
        {
            ADOHelper.Connect(con);
        }

        private void DisconnectFromServer()
        {
            ADOHelper.Disconnect(con);
        }

        private void WriteLog(string message, Common.Sys.SeverityLevels level)
        {
            Settings.Logger.Write(message, level, Settings.OperatorPropertiesUnitName);
        }

        private void UpdateProgress(int val)
        {
            // Progress is reported only when a handler is attached.
            if (OnUpdateProgress != null)
            {
                OnUpdateProgress(new Utils.ProgressBarMoveEventArgs(val));
            }
        }

        private bool IsOperatorExistsOnJobServer(string OperatorName)
        {
            // Reloads the names from the server first so the check sees operators added since this
            // object was loaded; names are collected only when m_LoadOperatorList is true.
            loadOperatorList();
            foreach (string item in m_OperatorsList)
            {
                // Case-insensitive comparison: a name that differs only in letter case counts as
                // existing.
                if (String.Compare(OperatorName, item, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Load List of Operators from Server
        /// Stored in m_OperatorsList
        /// </summary>
        private void loadOperatorList()
        {
            // Cleared even when m_LoadOperatorList is false, in which case the list stays empty.
            m_OperatorsList.Clear();
            SqlDataReader drd = null;
            try
            {
                string sqlstat = "exec sp_help_operator";

                con.ChangeDatabase("msdb");
                drd = ADOHelper.ExecuteReader(con, sqlstat);
                while (drd.Read())
                {
                    if (m_LoadOperatorList)
                    {
                        m_OperatorsList.Add(drd.GetString(1));
                    }
                }
                drd.Close();
            }
            catch (Exception)
            {
                // Closes the reader on failure and rethrows the original exception; the connection
                // is left as it was.
                if (drd != null) drd.Close();
                throw;
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Read data from MS SQL Server and set properties to this values 
        /// data can be loaded by operatorname or by operatorid
        /// </summary>
        /// <param name="NameOfOperator"></param>
        public void ReloadOperator(string NameOfOperator)
        {
            WriteLog(GetMessage("RefreshingData"), SeverityLevels.Information);
            // Pending edits are discarded before reading, so afterwards the object shows only
            // server values.
            m_changes.Clear();
            string tmp = NameOfOperator;
            // An empty name reloads the current operator by its ID, or resets the defaults for a
            // new one; NewOperator is not changed here, so it alone decides whether LoadInitData
            // reads the server.
            if (NameOfOperator.Equals(string.Empty))
            {
                if (!NewOperator)
                {
                    tmp = m_name;
                    LoadInitData(false, string.Empty, m_ID);
                }
                else
                {
                    LoadInitData(true, tmp, -1);
                }                             //load from current server if user not set name
            }
            else
            {
                // For an existing operator this reads the named operator and replaces all fields
                // and lists with its data.
                LoadInitData(true, tmp, -1);
            }
        }

        public void ReloadOperator(int OperatorID)
        {
            WriteLog(GetMessage("RefreshingData"), SeverityLevels.Information);
            m_changes.Clear();
            // Loads by ID; NewOperator keeps its value.
            LoadInitData(false, null, OperatorID);
        }

        /// <summary>
        /// apply changes and save Operator properties to MS SQL Server
        /// </summary>
        public void ApplyingChanges()
        {
            WriteLog(GetMessage("ApplyingChangesToOperator"), SeverityLevels.Information);
            SqlTransaction tr = null;
            // With nothing pending, no connection is opened and OnApplySuccessful is still raised
            // at the end.
            if (IsChangesWereMade())
            {						//if there are some changes
                bool isAtConnection = false;
                try
                {
                    ConnectToServer();
                    isAtConnection = true;
                    UpdateProgress(20);

                    foreach (string key in m_changes.Keys)
                    {
                        WriteLog(GetMessage("ParameterWasChanged") + "  '" + key + "' ", SeverityLevels.Information);
                    }

                    // A rename is checked against the server's current operator names before
                    // anything is written; a new operator's name is not checked here.
                    if (!NewOperator && m_changes.Contains("Name"))
                    {        //if user change name of Operator
                        if (IsOperatorExistsOnJobServer(Name))
                        {      //operator with this name already exists on server
                            string msgbox = string.Format(Settings.Resource.OperatorProperties.GetResString("OperatorExists"), Name);               
                            WriteLog(msgbox, SeverityLevels.Warning);
							// The catch below treats PLException as an expected error: it is not
							// logged again and ApplyResult gets false as its second argument.
							throw new PLException(msgbox, false);
                        }
                    }

                    ///////////////operator properties changed
                    string[] parts = generateScript();                        
                    

                    // All statements run in one transaction in msdb; if any fails, the catch
                    // blocks roll back the ones already run.
                    con.ChangeDatabase("msdb");
                    tr = con.BeginTransaction();


                    for (int i = 0; i < parts.Length; i++)
                    {
                        ADOHelper.ExecuteNonQuery(con, parts[i], tr);
                        // Spreads progress over 30 to 90 in integer steps: with 3 statements 60 /
                        // 3 = 20, giving 30, 50 and 70; with no statements the loop body never
                        // runs.
                        UpdateProgress(30 + i * (60 / parts.Length));
                    }

                    tr.Commit();
                    // Cleared so a later failure in this try does not roll back a committed
                    // transaction.
                    tr = null;
                    UpdateProgress(90);

                    DisconnectFromServer();
                }
                catch (ThreadAbortException Exc)
                {
                    // An aborted thread rolls back, disconnects and reports an aborted result
                    // through OnApplyError when it has a subscriber; without one the exception is
                    // rethrown.
                    WriteLog(Exc.Message, SeverityLevels.Information);
                    if (tr != null) tr.Rollback();
                    if (isAtConnection)
                    {
                        DisconnectFromServer();
                    }
                    if (OnApplyError != null)
                    {
                        ApplyResult args = new ApplyResult(Settings.Resource.Utils.GetResString("msgAborted"), false,
                            CurrentThreadOperation.ApplyingChanges);
                        args.Aborted = true;
                        OnApplyError(args);
                    }
                    else
                    {
                        throw Exc;
                    }

                    return;
                }
                catch (Exception exc)
                {									                
                    if (tr != null) tr.Rollback();
                    if (isAtConnection)
                    {
                        DisconnectFromServer();
                    }
                    
					if (!(exc is PLException)) // log all exceptions except PLException
					{
						WriteLog(exc.Message, SeverityLevels.Warning);
						WriteLog(Settings.Resource.OperatorProperties.GetResString("WritingOperatorException"), SeverityLevels.Error);
					}

                    if (OnApplyError != null)
                    {
                        // The second argument is true for unexpected exceptions and false for
                        // PLException.
                        OnApplyError(new ApplyResult(exc.Message, !(exc is PLException), CurrentThreadOperation.ApplyingChanges));
                    }
                    else
                    {
                        throw exc;
                    }

                    // Returns so OnApplySuccessful is not raised after an error.
                    return;
                }
            }
            else
            {
                WriteLog(GetMessage("NoChanges"), SeverityLevels.Information);
            }

            if (OnApplySuccessful != null)
            {
                OnApplySuccessful(new ApplyResult(CurrentThreadOperation.ApplyingChanges));
            }
        }

        /// <summary>
        /// Procedure send one email to specified address
        /// </summary>
        /// <param name="mail"></param>
        public void CheckMail(string mail)
        {
            bool isAtConnection = false;
            try
            {
                ConnectToServer();
                isAtConnection = true;

                // Runs xp_sqlagent_notify with the given address as its last argument; quotes in
                // the address are handled before it goes into the N'...' literal.
                string tmpstr = "EXECUTE master.dbo.xp_sqlagent_notify 'N', NULL, NULL, NULL, 'E', N'"+ScriptFormat.TextFieldsReplaceQuotes(mail)+"'";
                ADOHelper.ExecuteNonQuery(con, tmpstr);

                DisconnectFromServer();

            }
            catch (ThreadAbortException Exc)
            {
                // An abort becomes a PLException with Aborted set; any other failure becomes a
                // PLException carrying only the message, after the connection is closed.
                WriteLog(Exc.Message, SeverityLevels.Information);
                if (isAtConnection)
                {
                    DisconnectFromServer();
                }
                PLException ex = new PLException(Settings.Resource.Utils.GetResString("msgAborted"), false);
                ex.Aborted = true;
                throw ex;
            }
            catch (Exception Exc)
            {
                if (isAtConnection)
                {
                    DisconnectFromServer();
                }
                throw new PLException(Exc.Message, false);
            }
        }

        /// <summary>
        /// Chech if SQL Server Agent is Running
        /// </summary>
        /// <returns></returns>
        public bool IsSQLServerAgentRunning()
        {
            bool isAtConnection = false;
            bool retVal = false;
            try
            {
                ConnectToServer();
                isAtConnection = true;
                string tmpstr = "master.dbo.xp_servicecontrol N'QUERYSTATE', N'SQLSERVERAGENT'";
                string tmpvar = (string)ADOHelper.ExecuteScalar(con, tmpstr);

                // The agent counts as running only when xp_servicecontrol returns exactly
                // "Running."; any other text, a null result or an exception gives false.
                retVal = tmpvar == "Running.";

                DisconnectFromServer();
            }
            catch (Exception Exc)
            {
                // Errors are logged as warnings and not rethrown, so a caller gets false for both
                // a stopped agent and a failed query.
                WriteLog(Exc.Message, SeverityLevels.Warning);
                if (isAtConnection)
                {
                    DisconnectFromServer();
                }
            }
            return retVal;
        }

        /// <summary>
        /// if at least one property was changed return true
        /// </summary>
        /// <returns></returns>
        public bool IsChangesWereMade()
        {
            // Adds the marker "SendAlertToChanged" once when any alert item reports a change; the
            // marker then stays until ReloadOperator clears m_changes, and the result is true when
            // m_changes holds any key.
            if (!m_changes.Contains("SendAlertToChanged"))
            {
                foreach (SendAlertTo item in sendAlertToArray)
                {
                    if (item.IsSmthChanged())
                    {
                        bool val = true;
                        m_changes.Add("SendAlertToChanged", val);
                        break;
                    }
                }
            }
            return (m_changes.Count > 0);
        }


		public string[] generateScript()
		{
			List<string> parts = new List<string>();
			/////////////commands
			if (Name == string.Empty) 
			{
				string msgbox = Settings.Resource.OperatorProperties.GetResString("OperatorNameEmpty");                    
                throw new PLException(msgbox, false);				
			}                
			// Called for its side effect of adding the alert marker, so the checks below see alert
			// edits.
			IsChangesWereMade();

			// The operator statement is needed only when some key other than the alert marker is
			// pending: {"SendAlertToChanged"} alone gives none, {"EMail", "SendAlertToChanged"}
			// gives one.
			if ((m_changes.Count > 1) || ((m_changes.Count == 1) && (!m_changes.Contains("SendAlertToChanged")))) 
			{
				if (NewOperator)
				{
					// A new operator gets one sp_add_operator call with every pager setting,
					// because the defaults set by LoadInitData never enter m_changes.
					string comm = "EXEC msdb.dbo.sp_add_operator @name = N'";
					comm += ScriptFormat.TextFieldsReplaceQuotes(Name) + "', @enabled = ";
					if (Enabled)
					{
						comm += "1";
					}
					else
					{
						comm += "0";
					}
					comm += ", @weekday_pager_start_time = " + DateTimeFormat.DateTimeToIntTime(WeekdayPagerStartTime);
					comm += ", @weekday_pager_end_time = " + DateTimeFormat.DateTimeToIntTime(WeekdayPagerEndTime);
					comm += ", @saturday_pager_start_time = " + DateTimeFormat.DateTimeToIntTime(SaturdayPagerStartTime);
					comm += ", @saturday_pager_end_time = " + DateTimeFormat.DateTimeToIntTime(SaturdayPagerEndTime);
					comm += ", @sunday_pager_start_time = " + DateTimeFormat.DateTimeToIntTime(SundayPagerStartTime);
					comm += ", @sunday_pager_end_time = " + DateTimeFormat.DateTimeToIntTime(SundayPagerEndTime);
					comm += ", @pager_days = " + (int)PagerDays;

					// Empty addresses are left out of the call.
					if (EMail != string.Empty) comm += ", @email_address = N'" + ScriptFormat.TextFieldsReplaceQuotes(EMail) + "'";
					if (Pager != string.Empty) comm += ", @pager_address = N'" + ScriptFormat.TextFieldsReplaceQuotes(Pager) + "'";
					if (NetAddress != string.Empty) comm += ", @netsend_address = N'" + ScriptFormat.TextFieldsReplaceQuotes(NetAddress) + "'";

					parts.Add(comm);
				}
				else
				{

					// The operator is found by the loaded name m_name, and only parameters whose
					// keys are pending are appended.
					string comm = "EXEC msdb.dbo.sp_update_operator @name = N'" + ScriptFormat.TextFieldsReplaceQuotes(m_name) + "'";
					if (m_changes.Contains("Name"))
					{
						comm += ", @new_name = N'" + ScriptFormat.TextFieldsReplaceQuotes(Name) + "'";
					}
					if (m_changes.Contains("Enabled"))
					{
						comm += ", @enabled = ";
						if (Enabled)
						{
							comm += "1";
						}
						else
						{
							comm += "0";
						}
					}

					if (m_changes.Contains("EMail")) comm += ", @email_address = N'" + ScriptFormat.TextFieldsReplaceQuotes(EMail) + "'";
					if (m_changes.Contains("Pager")) comm += ", @pager_address = N'" + ScriptFormat.TextFieldsReplaceQuotes(Pager) + "'";

					if (m_changes.Contains("WeekdayPagerStartTime")) comm += ", @weekday_pager_start_time = " + DateTimeFormat.DateTimeToIntTime(WeekdayPagerStartTime);
					if (m_changes.Contains("WeekdayPagerEndTime")) comm += ", @weekday_pager_end_time = " + DateTimeFormat.DateTimeToIntTime(WeekdayPagerEndTime);

					if (m_changes.Contains("SaturdayPagerStartTime")) comm += ", @saturday_pager_start_time = " + DateTimeFormat.DateTimeToIntTime(SaturdayPagerStartTime);
					if (m_changes.Contains("SaturdayPagerEndTime")) comm += ", @saturday_pager_end_time = " + DateTimeFormat.DateTimeToIntTime(SaturdayPagerEndTime);

					if (m_changes.Contains("SundayPagerStartTime")) comm += ", @sunday_pager_start_time = " + DateTimeFormat.DateTimeToIntTime(SundayPagerStartTime);
					if (m_changes.Contains("SundayPagerEndTime")) comm += ", @sunday_pager_end_time = " + DateTimeFormat.DateTimeToIntTime(SundayPagerEndTime);

					if (m_changes.Contains("PagerDays")) comm += ", @pager_days = " + (int)PagerDays;

					if (m_changes.Contains("NetAddress")) comm += ", @netsend_address = N'" + ScriptFormat.TextFieldsReplaceQuotes(NetAddress) + "'";

					parts.Add(comm);
				}
			}

			// These statements follow the operator statement in parts, so after a rename or
			// creation the operator already exists under Name when they run in the same
			// transaction.
			if (m_changes.Contains("SendAlertToChanged"))
			{
				foreach (SendAlertTo item in sendAlertToArray)
				{
					if (item.IsSmthChanged())
					{                       //if it was changed
						// For each changed alert: an existing notification with no channel left is
						// deleted, one with channels is updated to the method from GetAlertType,
						// and one that did not exist is added.
						if (item.IsExisted())
						{
							if (!item.IsSmthExist())
							{
								parts.Add("EXEC msdb.dbo.sp_delete_notification @alert_name=N'" + ScriptFormat.TextFieldsReplaceQuotes(item.Name) + 
									"', @operator_name=N'" + ScriptFormat.TextFieldsReplaceQuotes(Name) + "'");
							}
							else
							{
								parts.Add(string.Format("EXEC msdb.dbo.sp_update_notification N'{0}', @operator_name=N'{1}', @notification_method={2}",
									ScriptFormat.TextFieldsReplaceQuotes(item.Name), ScriptFormat.TextFieldsReplaceQuotes(Name), (int) item.GetAlertType()));
							}
						}
						else
						{
							parts.Add(string.Format("EXEC msdb.dbo.sp_add_notification N'{0}', @operator_name=N'{1}', @notification_method={2}",
								ScriptFormat.TextFieldsReplaceQuotes(item.Name), ScriptFormat.TextFieldsReplaceQuotes(Name),(int)item.GetAlertType()));
						}
					}
				}
			}


			return parts.ToArray();
		}

        /// <summary>
        /// generate sql statement to apply changes
        /// </summary>
        /// <returns></returns>
        public string GenerateScript()
        {
			// Stays null, and null is returned, when nothing is pending.
			string command = null;
			if (Name == string.Empty) 
			{
				string msgbox = Settings.Resource.OperatorProperties.GetResString("OperatorNameEmpty");                    
				throw new PLException(msgbox, false);				
			}                
			IsChangesWereMade();
			// The count is checked after IsChangesWereMade, so edits to alert items alone still
			// produce a script.
			if (m_changes.Count > 0) 
			{
                // The script starts with USE [msdb], and Settings.ScriptDivider follows it and
                // each statement, in the order ApplyingChanges would run them.
                command = "USE [msdb]" + Settings.ScriptDivider;
				UpdateProgress(5);

				foreach(string item in generateScript())
				{
					command += item;
					command += Settings.ScriptDivider;
				}
			}
			// Reports 80 even when no script is generated.
			UpdateProgress(80);
			return command;
        }
        #endregion
    }
}
