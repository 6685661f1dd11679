using System;
using System.Collections.Generic;
using Quest.JobManagement;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Schedule;
using System.Collections;
using System.Xml.Serialization;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Schedule.Resources;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties
{
    /// <summary>
    /// Base for one job schedule's settings. It renders them as a readable description and as an
    /// msdb add or update call, and keeps snapshots so edits can be rolled back. Derived classes
    /// supply the execution.
    /// </summary>
    [Serializable]
    public abstract class SchedulePropertiesBase
    {
        protected int m_ActiveStartTimeOfDay;
        protected bool m_IsJobSchedule;

        //string command that include code for execution of schedule in SQL server
        protected string m_SQLCommand;

        protected string[] m_ExistedSchedulesNames;
        protected string[] m_ExistedDescriptions;

        protected bool m_ByID;


        public abstract void ExecuteSchedule();

        /// <summary>
        /// Executes SQL commnd
        /// </summary>
        public abstract void ExecuteScript();

        /// <summary>
        /// Constructor with initialization for Job Shedule
        /// </summary>
        /// <param name="JobScheduleName">name of snhedule</param>
        /// <param name="isNewSchedule">if it is new schedule or edit</param>
        /// <param name="JobName">name of job in database</param>
        /// <param name="JobID">job ID in database</param>
        /// <param name="ExistedSchedulesNames"></param>
        public SchedulePropertiesBase(string JobScheduleName, bool isNewSchedule, string JobName, string JobID, string[] ExistedSchedulesNames)
            :
            this()
        {
            // A null name becomes empty, so later ToLower and compare calls have a string to work
            // on.
            this.ScheduleName = JobScheduleName ?? "";
            this.m_JobName = JobName;
            this.m_JobID = JobID;
            this.IsNewSchedule = isNewSchedule;
            this.m_IsJobSchedule = true;
            // The array may be null. CheckExistedScheduleName then finds no duplicates.
            this.m_ExistedSchedulesNames = ExistedSchedulesNames;
        }

        /// <summary>
        /// Constructor with initialization for Job Shedule
        /// </summary>
        /// <param name="JobScheduleID">ID of Shedule</param>
        /// <param name="isNewSchedule">if it is new schedule or edit</param>
        /// <param name="JobName">name of job in database</param>
        /// <param name="JobID">job ID in database</param>
        /// <param name="ExistedSchedulesNames"></param>
        public SchedulePropertiesBase(int JobScheduleID, bool isNewSchedule, string JobName, string JobID, string[] ExistedSchedulesNames)
            :
            this()
        {
            // Here the name starts empty. The ID is stored only when editing, and a new schedule
            // keeps the default of 0.
            m_ByID = true;
            this.ScheduleName = "";
            if (!isNewSchedule)
                this.JobScheduleID = JobScheduleID;
            this.m_JobName = JobName;
            this.m_JobID = JobID;
            this.IsNewSchedule = isNewSchedule;
            this.m_IsJobSchedule = true;
            this.m_ExistedSchedulesNames = ExistedSchedulesNames;
        }

        /// <summary>
        /// Constructor with initialization for command execution
        /// </summary>
        /// <param name="SQLCommand">SQL command</param>
        public SchedulePropertiesBase(string SQLCommand)
            :
            this()
        {
            // A command-only instance. It is marked new and not a job schedule, and it has no job
            // name or ID.
            this.m_SQLCommand = SQLCommand;
            this.m_JobName = "";
            this.IsNewSchedule = true;
            this.ScheduleName = "";
            this.m_IsJobSchedule = false;
        }

        public SchedulePropertiesBase(string scheduleName, bool isNewSchedule)
            : this()
        {
            this.ScheduleName = scheduleName;
            this.m_JobName = string.Empty;
            // The JobID getter reads m_JobID, which still holds its field initializer at this
            // point.
            this.m_JobID = JobID;
            this.IsNewSchedule = isNewSchedule;
            this.m_IsJobSchedule = true;
        }

        //name of job that optionally includes schedule
        protected string m_JobName = "";

        //ID of the job in the database
        protected string m_JobID = "";
       
        protected string m_dateCreated = "";
        /// <summary>
        /// Start values are taken from the clock when the object is built, not when it is saved.
        /// </summary>
        protected int m_ActiveStartDate = DateTimeFormat.DateTimeToIntDate(DateTime.Now);
        /// <summary>
        /// The default end date comes from DateTime.MaxValue. Description relies on this value to
        /// show an open-ended schedule.
        /// </summary>
        protected int m_ActiveEndDate = DateTimeFormat.DateTimeToIntDate(DateTime.MaxValue);
        /// <summary>
        /// Time of day is held as an integer, here 23:59:59, so the default window runs to the end
        /// of the day.
        /// </summary>
        protected int m_ActiveEndTimeOfDay = 235959;
        protected DateTime m_RecurringStartDate = DateTimeFormat.IntDateTimeToDateTime(DateTimeFormat.DateTimeToIntDate(DateTime.Now), 0);
        protected DateTime m_RecurringStartTime = DateTimeFormat.IntDateTimeToDateTime(DateTimeFormat.DateTimeToIntDate(DateTime.Now), 0);
        protected DateTime m_OneTimeStartDate = DateTime.Now;
        /// <summary>
        /// A one-time run defaults to one hour after construction.
        /// </summary>
        protected DateTime m_OneTimeStartTime = DateTime.Now.AddHours(1);
        private int m_indexInArray = -1;

        /// <summary>
        /// Constructor for schedule - sets default values
        /// </summary>
        public SchedulePropertiesBase()
        {
            this.ScheduleName = "";
            // Defaults describe a weekly schedule, running every week, once per day at the start
            // time, with interval and relative values set to 1 or First.
            FrequencyType = ScheduleFrequencyType.Weekly;

            FrequencySubDay = ScheduleFrequencySubDay.Once;
            FrequencySubDayInterval = 1;

            FrequencyRelativeInterval = (int)ScheduleFrequencyRelativeInterval.First;
            FrequencyInterval = 1;
            FrequencyRecurrenceFactor = 1;
            Enabled = true;
            // Zero until an existing schedule's ID is assigned by the ID-based constructor.
            JobScheduleID = 0;
        }
       
        /// <summary>
        /// Returns a string description for a job schedule, like "Occurs Every Day at 8:00:00 AM. Schedule will be used starting on 7/13/2005" 
        /// </summary>
        /// <returns></returns>
        public string Description()
        {
            // AUTO_START, ON_IDLE and Once return early. Only the recurring types go on to get the
            // time-of-day part and the date-range part.
            string res = ProjectStrings.Occurs;
            switch (FrequencyType)
            {
                case ScheduleFrequencyType.Autostart:
                    return GetFromResource("Auto");
                case ScheduleFrequencyType.OnIdle:
                    return GetFromResource("Idle");
                case ScheduleFrequencyType.OneTime:
                    res = res + ProjectStrings.don + DateTimeFormat.DateTimeToString(ActiveStartDate, DateFormat.DateShort) + GetFromResource("dat") + DateTimeFormat.DateTimeToString(ActiveStartTimeOfDay, DateFormat.Time);
                    return res;
                case ScheduleFrequencyType.Monthly:
                    res = res + GetFromResource("devery") + FrequencyRecurrenceFactor +GetFromResource("dmonths") ;
                    res = res + GetFromResource("don_day") + FrequencyInterval + GetFromResource("dof_that_month") ;
                    break;
                
                case ScheduleFrequencyType.Weekly:
                    ArrayList dayNames = new ArrayList();
                    res = res + GetFromResource("devery") + FrequencyRecurrenceFactor + GetFromResource("dweeks");

                    // FrequencyInterval is a day bitmask here, and each set bit adds one day name
                    // in Sunday-to-Saturday order. For example, with the masks listed on
                    // FrequencyInterval, 0x05 yields Sunday and Tuesday.
                    if ((FrequencyInterval & (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Sunday) == (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Sunday)
                    {
                        dayNames.Add(GetFromResource("dSunday"));
                    }
                    if ((FrequencyInterval & (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Monday) == (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Monday)
                    {
                        dayNames.Add(GetFromResource("dMonday"));
                    }
                    if ((FrequencyInterval & (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Tuesday) == (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Tuesday)
                    {
                        dayNames.Add(GetFromResource("dTuesday"));
                    }
                    if ((FrequencyInterval & (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Wednesday) == (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Wednesday)
                    {
                        dayNames.Add(GetFromResource("dWednesday"));
                    }
                    if ((FrequencyInterval & (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Thursday) == (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Thursday)
                    {
                        dayNames.Add(GetFromResource("dThursday"));
                    }
                    if ((FrequencyInterval & (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Friday) == (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Friday)
                    {
                        dayNames.Add(GetFromResource("dFriday"));
                    }
                    if ((FrequencyInterval & (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Saturday) == (int)SQLDMO_WEEKDAY_TYPE.SQLDMOWeek_Saturday)
                    {
                        dayNames.Add(GetFromResource("dSaturday"));
                    }
                    res = res + GetFromResource("don");
                    if (dayNames.Count > 0)
                    {
                       
                        // Cuts the last character of the text built so far, which is the end of
                        // the "don" resource, before the day names are appended. Each day name is
                        // followed by a comma.
                        res = res.Remove(res.Length - 1, 1);
                        foreach (string s in dayNames)
                            res = res + s + ",";
                        // Drops the trailing comma left after the last day name.
                        res = res.Remove(res.Length - 1, 1);
                    }
                    else{
                        // With no day bits set, the last three characters are cut instead and no
                        // day list is shown.
                        res = res.Remove(res.Length - 3, 3);
                    }
                    break;
                case ScheduleFrequencyType.Daily:
                    res = res + GetFromResource("devery") + FrequencyInterval + GetFromResource("ddays");
                    break;
                case ScheduleFrequencyType.MonthlyRelative:
                    res = res + GetFromResource("devery") + FrequencyRecurrenceFactor + GetFromResource("dmonths");
                    res = res + GetFromResource("don_the");
                    // Unused, or any value not listed, adds no ordinal to the text.
                    switch (FrequencyRelativeInterval)
                    {
                        case (int)ScheduleFrequencyRelativeInterval.First:
                            res = res + GetFromResource("d1st");
                            break;
                        case (int)ScheduleFrequencyRelativeInterval.Second:
                            res = res + GetFromResource("d2nd");
                            break;
                        case (int)ScheduleFrequencyRelativeInterval.Third:
                            res = res + GetFromResource("d3rd");
                            break;
                        case (int)ScheduleFrequencyRelativeInterval.Fourth:
                            res = res + GetFromResource("d4th");
                            break;
                        case (int)ScheduleFrequencyRelativeInterval.Last:
                            res = res + GetFromResource("dLast");
                            break;
                        case (int)ScheduleFrequencyRelativeInterval.Unused:
                            break;
                    }
                    // For MonthlyRelative this is read as a single value from 1 to 10, Sunday
                    // through weekend day, not as a bitmask. Any other value adds no day text.
                    switch (FrequencyInterval)
                    {
                        case 1:
                            res = res + GetFromResource("dSunday");
                            break;
                        case 2:
                            res = res + GetFromResource("dMonday");
                            break;
                        case 3:
                            res = res + GetFromResource("dTuesday");
                            break;
                        case 4:
                            res = res + GetFromResource("dWednesday");
                            break;
                        case 5:
                            res = res + GetFromResource("dThursday");
                            break;
                        case 6:
                            res = res + GetFromResource("dFriday");
                            break;
                        case 7:
                            res = res + GetFromResource("dSaturday");
                            break;
                        case 8:
                            res = res + GetFromResource("dDay");
                            break;
                        case 9:
                            res = res + GetFromResource("dWeekDay");
                            break;
                        case 10:
                            res = res + GetFromResource("dWeekEndDay");
                            break;
                    }
                    res = res + GetFromResource("dof_that_month");
                    break;
            }
            switch (FrequencySubDay)
            {
                case ScheduleFrequencySubDay.Once:
                    res = res + GetFromResource("d,at") + DateTimeFormat.DateTimeToString(ActiveStartTimeOfDay, DateFormat.Time);
                    break;
                case ScheduleFrequencySubDay.Minute:
                    res = res + GetFromResource("d,every") + " "
                    
                        + FrequencySubDayInterval + GetFromResource("dminutes") + GetFromResource("dbetween") + DateTimeFormat.DateTimeToString(ActiveStartTimeOfDay, DateFormat.Time) + GetFromResource("dand")
                        + DateTimeFormat.DateTimeToString(ActiveEndTimeOfDay, DateFormat.Time);
                    break;
                case ScheduleFrequencySubDay.Hour:
                    res = res + GetFromResource("d,every") + " "
                        + FrequencySubDayInterval + GetFromResource("dhours")+GetFromResource("dbetween")+ DateTimeFormat.DateTimeToString(ActiveStartTimeOfDay, DateFormat.Time) + GetFromResource("dand")
                        + DateTimeFormat.DateTimeToString(ActiveEndTimeOfDay, DateFormat.Time);
                    break;
            }
            // Only the date part of the end is compared. An end date still at its
            // DateTime.MaxValue default gives the open-ended "since" wording rather than a range.
            if (DateTimeFormat.DateTimeToIntDate(ActiveEndTimeOfDay) == DateTimeFormat.DateTimeToIntDate(DateTime.MaxValue))
                // not us ActiveEnd, because it has unknown format with no date
            {
                res = res + " " + GetFromResource("since") + " " + DateTimeFormat.DateTimeToString(ActiveStartTimeOfDay, DateFormat.DateShort);
            }
            else
            {
                res = res + " " + GetFromResource("dbetween") + " " + DateTimeFormat.DateTimeToString(ActiveStartTimeOfDay, DateFormat.DateShort) + " " + GetFromResource("and") + " " + DateTimeFormat.DateTimeToString(ActiveEndTimeOfDay, DateFormat.DateShort);
            }
            return res;
        }


        /// <summary>
        /// Every text value placed inside an N'...' literal goes through this first. Any new text
        /// parameter added to the script should do the same.
        /// </summary>
        private static string QuoteReplace(string script)
        {
            return ScriptFormat.TextFieldsReplaceQuotes(script);
        }
        /// <summary>
        /// Returns a string script that schedule should be saved on server with given job
        /// </summary>
        /// <param name="useJobID">true to address the job by its ID or name; false to use the @JobID variable</param>
        /// <returns>Script</returns>
        public string GenerateScript(bool useJobID)
        {
            string SQLCommand = "";
            // For an existing schedule with no edits since SetDefaults, an empty string is
            // returned and nothing is sent to the server.
            if (IsNewSchedule)
                SQLCommand += "msdb.dbo.sp_add_jobschedule ";
            else if (IsChanged)
                SQLCommand += "msdb.dbo.sp_update_jobschedule ";
            else return string.Empty;

            // With useJobID false, the text refers to a @JobID variable that the surrounding batch
            // must declare. Otherwise the job is addressed by ID, or by name when no ID is held.
            if (!useJobID)
                SQLCommand += "\r\n@job_id = @JobID";
            else
            {
                // m_JobID is written directly after 0x, so it must hold the job ID as hex digits.
                // When it is null or empty, the job name is quoted instead.
                if (!string.IsNullOrEmpty(m_JobID))
                    SQLCommand += "\r\n@job_id = 0x" + m_JobID;
                else
                    SQLCommand += "\r\n@job_name = N'" + QuoteReplace(m_JobName) + "'";
            }

            if (IsNewSchedule)
                SQLCommand += ", \r\n@name = N'" + QuoteReplace(ScheduleName) + "'";
            else if (IsChanged)
            {
                // An update finds the schedule by the name it had when SetDefaults ran. The
                // current name goes into @new_name only when it differs. defaultState must
                // therefore be set before an existing schedule is scripted.
                SQLCommand += ", \r\n@name = N'" + QuoteReplace(defaultState.Name) + "'";
                if (IsNameChanged)
                    SQLCommand += ", \r\n@new_name = N'" + QuoteReplace(ScheduleName) + "'";

            }
            // The server expects enabled as 1 or 0, not as a boolean literal.
            SQLCommand += ", \r\n@enabled = " + (Enabled ? 1 : 0);
            SQLCommand += ", \r\n@freq_type = " + (int)FrequencyType;

            // AUTO_START and ON_IDLE schedules take no start date or time. Those parameters are
            // left out for them.
            if (FrequencyType != ScheduleFrequencyType.Autostart &&
                FrequencyType != ScheduleFrequencyType.OnIdle)
            {
                SQLCommand += ", \r\n@active_start_date = " + m_ActiveStartDate;
                SQLCommand += ", \r\n@active_start_time = " + m_ActiveStartTimeOfDay;
            }

            // Once needs only the start date and time. Interval, sub-day, recurrence and end
            // values are sent only for the recurring types.
            if (FrequencyType != ScheduleFrequencyType.Autostart &&
                FrequencyType != ScheduleFrequencyType.OneTime &&
                FrequencyType != ScheduleFrequencyType.OnIdle)
            {
                SQLCommand += ", \r\n@freq_interval = " + FrequencyInterval;
                SQLCommand += ", \r\n@freq_subday_type = " + (int)FrequencySubDay;
                SQLCommand += ", \r\n@freq_subday_interval = " + FrequencySubDayInterval;
                SQLCommand += ", \r\n@freq_relative_interval = " + FrequencyRelativeInterval;
                SQLCommand += ", \r\n@freq_recurrence_factor = " + FrequencyRecurrenceFactor;

                SQLCommand += ", \r\n@active_end_date = " + m_ActiveEndDate;
                SQLCommand += ", \r\n@active_end_time = " + m_ActiveEndTimeOfDay;

            };


            return SQLCommand;
        }
     
        public bool CheckExistedScheduleName()
        {
            // A new schedule always counts as renamed, so its name is always checked against the
            // existing names. The match ignores case.
            if (this.IsNameChanged && m_ExistedSchedulesNames != null)
            {
                foreach (string s in m_ExistedSchedulesNames)
                {
                    if (s.ToLower() == this.ScheduleName.ToLower())
                        return true;
                }
            }
            return false;
        }
        public int CheckExistedScheduleDescription(string DescriptionUI)
        {
            {
                if (m_ExistedDescriptions != null)
                {
                    for (int i = 0; i < m_ExistedDescriptions.Length; i++)
                    {
                        // Skips this schedule's own slot, so an unchanged description is not
                        // reported as its own duplicate. Returns the index of the first other
                        // match, or -1.
                        if (m_ExistedDescriptions[i].ToLower() == DescriptionUI.ToLower() && m_indexInArray != i)
                            return i;
                    }
                }
            }
            return -1;
        }
        private class ScheduleState : IComparable<ScheduleState>
        {
            public string Name { get; set; }
            public bool Enabled { get; set; }
            public ScheduleFrequencyType FrequencyType { get; set; }
            public int ActiveStartDate { get; set; }
            public int ActiveEndDate { get; set; }
            public int ActiveStartTimeOfDay { get; set; }
            public int ActiveEndTimeOfDay { get; set; }
            public int FrequencyInterval { get; set; }
            public int FrequencyRecurrenceFactor { get; set; }
            public int FrequencyRelativeInterval { get; set; }
            public ScheduleFrequencySubDay FrequencySubDay { get; set; }
            public int FrequencySubDayInterval { get; set; }

            #region IComparable<ScheduleState> Members

            /// <summary>
            /// Returns only 0 or -1, never 1, so it serves as an equality test and not as an
            /// ordering. Any new field added to ScheduleState must also be compared here, or edits
            /// to it will not mark the schedule as changed.
            /// </summary>
            public int CompareTo(ScheduleState other)
            {
                if (this.Name.CompareTo (other.Name)!=0)
                    return -1;
                if (this.Enabled != other.Enabled)
                    return -1;
                if (this.FrequencyType != other.FrequencyType)
                    return -1;
                if (this.ActiveStartDate != other.ActiveStartDate)
                    return -1;
                if (this.ActiveEndDate != other.ActiveEndDate)
                    return -1;
                if (this.ActiveStartTimeOfDay != other.ActiveStartTimeOfDay)
                    return -1;
                if (this.ActiveEndTimeOfDay != other.ActiveEndTimeOfDay)
                    return -1;

                if (this.FrequencyInterval != other.FrequencyInterval)
                    return -1;
                if (this.FrequencyRecurrenceFactor != other.FrequencyRecurrenceFactor)
                    return -1;
                if (this.FrequencyRelativeInterval != other.FrequencyRelativeInterval)
                    return -1;

                if (this.FrequencySubDay != other.FrequencySubDay)
                    return -1;
                if (this.FrequencySubDayInterval != other.FrequencySubDayInterval)
                    return -1;
                return 0;
            }

            #endregion
        }

        /// <summary>
        /// Two snapshots. defaultState is the schedule as first captured by SetDefaults, and
        /// IsChanged, IsNameChanged and the update script compare against it. uiState is the last
        /// SaveUIState snapshot, and rollback prefers it when present.
        /// </summary>
        private ScheduleState uiState = null;
        private ScheduleState defaultState = null;

        /// <summary>
        /// Saves current state of job schedules. Any changes to any paramets
        /// where the UIScheduleProperties object will be assigned to the job step
        /// (i.e. the "OK" button is not pushed on the both Schedule Properties and
        /// Job Step Properties dialogs) will erase the last save state. Please refer
        /// to note about interaction b/w Schedule and Job Step Properties dialogs on the top
        /// </summary>
        public void SaveUIState()
        {
            // Each call overwrites the previous UI snapshot.
            uiState = GetCurrentState();
        }

        /// <summary>
        /// Rolls back to default or last saved state of job schedules
        /// </summary>
        public void RollBackToDefaults()
        {
            // A UI snapshot wins over the defaults when both exist. With neither set, the state
            // passed on is null.
            if (uiState != null)
            {
                RollbackToState(uiState);
            }
            else
            {
                RollbackToState(defaultState);
            }
        }

        /// <summary>
        /// Saves the current state of job schedules as default state
        /// Can be applied only to the most recently created new job schedule
        /// user should call it after edit is finished
        /// any changes to UI done after calling the method won't be reflected
        /// </summary>
        public void SetDefaults()
        {
            // Only the first call takes a snapshot. Later calls leave the baseline alone, so edits
            // made afterwards remain visible as changes.
            if (defaultState == null)
                defaultState = GetCurrentState();
        }

        /// <summary>
        /// Returns the current state of job schedules; actualy snapshot of all fields
        /// </summary>
        /// <returns></returns>
        private ScheduleState GetCurrentState()
        {
            ScheduleState state = new ScheduleState();
            state.Name = this.ScheduleName;
            state.Enabled = this.Enabled;
            state.FrequencyType = this.FrequencyType;
            state.ActiveStartDate = this.m_ActiveStartDate;
            state.ActiveEndDate = this.m_ActiveEndDate;
            state.ActiveStartTimeOfDay = this.m_ActiveStartTimeOfDay;
            state.ActiveEndTimeOfDay = this.m_ActiveEndTimeOfDay;
            state.FrequencyInterval = this.FrequencyInterval;
            state.FrequencyRecurrenceFactor = this.FrequencyRecurrenceFactor;
            state.FrequencyRelativeInterval = this.FrequencyRelativeInterval;
            state.FrequencySubDay = this.FrequencySubDay;
            state.FrequencySubDayInterval = this.FrequencySubDayInterval;
            return state;
        }

        /// <summary>
        /// Rolls the state back to the one saved in ScheduleState object
        /// </summary>
        /// <param name="state"></param>
        private void RollbackToState(ScheduleState state)
        {
            this.ScheduleName = state.Name;
            this.Enabled = state.Enabled;
            this.FrequencyType = state.FrequencyType;
            this.m_ActiveStartDate = state.ActiveStartDate;
            this.m_ActiveEndDate = state.ActiveEndDate;
            this.m_ActiveStartTimeOfDay = state.ActiveStartTimeOfDay;
            this.m_ActiveEndTimeOfDay = state.ActiveEndTimeOfDay;
            this.FrequencyInterval = state.FrequencyInterval;
            this.FrequencyRecurrenceFactor = state.FrequencyRecurrenceFactor;
            this.FrequencyRelativeInterval = state.FrequencyRelativeInterval;
            this.FrequencySubDay = state.FrequencySubDay;
            this.FrequencySubDayInterval = state.FrequencySubDayInterval;
        }

        /// <summary>
        /// Schedule name
        /// </summary>
        public string ScheduleName { get; set; }
        /// <summary>
        /// If it is new schedule or edit
        /// </summary>
        public bool IsNewSchedule { get; set; }
        /// <summary>
        /// how often to execute job
        /// </summary>
        public ScheduleFrequencyType FrequencyType { get; set; }
        /// <summary>
        /// indicator is job schedule enabled 
        /// </summary>
        public bool Enabled { get; set; }
        /// <summary>
        /// Start date of the job schedule in date format
        /// </summary>
        public DateTime ActiveStartDate
        {
            get
            {
                return DateTimeFormat.IntDateTimeToDateTime(m_ActiveStartDate, 0);
            }
            set
            {
                // Only the date part is stored. The time of day is kept separately in
                // m_ActiveStartTimeOfDay.
                int x = DateTimeFormat.DateTimeToIntDate(value);
                m_ActiveStartDate = x;
            }
        }
        /// <summary>
        /// End date of job schedule execution in date format
        /// </summary>
        public DateTime ActiveEndDate
        {
            get
            {
                return DateTimeFormat.IntDateTimeToDateTime(m_ActiveEndDate, 0);
            }
            set
            {
                int x = DateTimeFormat.DateTimeToIntDate(value);
                m_ActiveEndDate = x;
            }
        }
        /// <summary>
        /// schedule/job start time
        /// </summary>
        public DateTime ActiveStartTimeOfDay
        {
            get
            {
                // Combines the stored start date with the stored time. The setter below keeps only
                // the time part of the value it is given.
                return DateTimeFormat.IntDateTimeToDateTime(m_ActiveStartDate, m_ActiveStartTimeOfDay);
            }
            set
            {
                int x = DateTimeFormat.DateTimeToIntTime(value);
                m_ActiveStartTimeOfDay = x;
            }
        }
        /// <summary>
        /// schedule/job end time
        /// </summary>
        public DateTime ActiveEndTimeOfDay
        {
            get
            {
                // Same pairing for the end: the end date plus the end time.
                return DateTimeFormat.IntDateTimeToDateTime(m_ActiveEndDate, m_ActiveEndTimeOfDay);
            }
            set
            {
                int x = DateTimeFormat.DateTimeToIntTime(value);
                m_ActiveEndTimeOfDay = x;
            }
        }
        /// <summary>
        /// how often the job will be executed - depends on FrequencyType property
        ///     
        ///     OneTime - N/A
        ///     Daily - every N days
        ///     Weekly - bitmask for every day of week. Example: Sun, Mon, Tue:
        ///			0x01 + 0x02 + 0x04 = 0x7
        ///  Monthly - date of execution in a months: 
        ///          1  3  5  28:
        ///			0x02000000 +
        ///			0x00000008 +
        ///			0x00000020 +
        ///			0x08000000 = 0x0A000028
        ///  MonthlyRelative - Weekday in a month on which to run the schedule:
        ///			0x00000001 (__SUN__day), 0x00000002 (__MON__day), 0x00000004 (__TUE__sday),
        ///			0x00000008 (__WED__nesday), 0x00000010 (__THU__rsday), 0x00000020 (__FRI__day),
        ///			0x00000040 (__SAT__urday), 0x00000080 (__DAY__), 0x00000100 (__WEEKDAY__), 
        ///			0x00000200 (__WEEK__end)
        /// </summary>
        public int FrequencyInterval { get; set; }
        /// <summary>
        /// defines recurrency - every N days/weeks/months to execute job schedule
        /// </summary>
        public int FrequencyRecurrenceFactor { get; set; }
        /// <summary>
        /// Scheduled day in the month on which to run the schedule, 
        /// in combination with the FrequencyInterval
        /// what one scheduled day means is different in various Frequency Types:
        ///	1 (__FIRST__) - first day in a month
        ///	2 (__SECOND__) - second ...
        ///	4 (__THIRD__) - ...
        ///	8 (__FOURTH__) - ...
        ///	16 (_LAST_) - last day in a month
        /// </summary>
        public int FrequencyRelativeInterval { get; set; }
        /// <summary>
        /// Used to schedule a job to execute multiple times within the day
        /// (after initial execution has been made at ActiveStartTimeOfDay):
        ///              {_once or 0x01_} (ActiveStartTimeOfDay)
        ///              {_every_minute or  0x04_}(ActiveStartTimeOfDay -
        ///              ActiveEndTimeOfDay)
        ///              {_every_hour  or 0x08_}(ActiveStartTimeOfDay -
        ///              ActiveEndTimeOfDay)
        /// </summary>
        public ScheduleFrequencySubDay FrequencySubDay { get; set; }
        /// <summary>
        /// Used to specify an interval for executions of a job in combination with
        /// FrequencySubDay
        ///      Valid Only if FrequencySubDay is:
        ///              {_once or 0x01_}   - Sets only the time the job will execute
        ///              {_every_minute or  0x04_} (ActiveStartTimeOfDay -
        ///              ActiveEndTimeOfDay) - Sets minute interval
        ///              {_every_hour  or 0x08_} (ActiveStartTimeOfDay -
        ///              ActiveEndTimeOfDay) - Sets hour interval
        /// </summary>
        public int FrequencySubDayInterval { get; set; }
        /// <summary>
        /// Id of job schedule in database
        /// </summary>
        [XmlIgnore]
        public int JobScheduleID
        {
            get;
            protected set;
        }
        /// <summary>
        /// indicator is schedulle changed (default values)
        /// </summary>
        public bool IsChanged
        {
            get
            {
                // A new schedule is always treated as changed, so GenerateScript always emits
                // sp_add_jobschedule for it.
                if (IsNewSchedule)
                    return true;
                var currentState = GetCurrentState();
                if (currentState.CompareTo(defaultState) != 0)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// indicator is name schedulle changed (default value)
        /// </summary>
        public bool IsNameChanged
        {
            get
            {
                if (IsNewSchedule)
                    return true;
                // This comparison is case-sensitive, while CheckExistedScheduleName ignores case.
                // A change of case alone therefore counts as a rename and is sent as @new_name.
                if (string.Compare(ScheduleName, defaultState.Name, false) == 0)
                    return false;
                return true;
            }
        }

        public DateTime RecurringStartDate
        {
            get
            {
                return m_RecurringStartDate;
            }
            set
            {
                m_RecurringStartDate = value;
            }
        }
        public DateTime RecurringStartTime
        {
            get
            {
                return m_RecurringStartTime;
            }
            set
            {
                m_RecurringStartTime = value;
            }
        }
        public DateTime OneTimeStartDate
        {
            get
            {
                return m_OneTimeStartDate;
            }
            set
            {
                m_OneTimeStartDate = value;
            }
        }
        public DateTime OneTimeStartTime
        {
            get
            {
                return m_OneTimeStartTime;
            }
            set
            {
                m_OneTimeStartTime = value;
            }
        }
        public bool IsJobSchedule
        {
            get
            {
                return m_IsJobSchedule;
            }
        }

        /// <summary>
        /// Job name
        /// </summary>
        public string JobName
        {
            set
            {
                m_JobName = value;
            }
            get
            {
                return m_JobName;
            }
        }
        /// <summary>
        /// Job ID
        /// </summary>
        public string JobID
        {
            set
            {
                m_JobID = value;
            }
            get
            {
                return m_JobID;
            }
        }
        /// <summary>
        /// Names of all job schedules
        /// </summary>
        public string[] ExistedSchedulesNames
        {
            get
            {
                return m_ExistedSchedulesNames;
            }
            set
            {
                m_ExistedSchedulesNames = value;
            }
        }
        /// <summary>
        /// Descriptions of all job schedules
        /// </summary>
        public string[] ExistedDescriptions
        {
            get
            {
                return m_ExistedDescriptions;
            }
            set
            {
                m_ExistedDescriptions = value;
            }
        }

        /// <summary>
        /// Index of this schedule in the descriptions of all job schedules
        /// </summary>
        public int indexInArray
        {
            // Set this to this schedule's position in ExistedDescriptions so the duplicate check
            // skips it. The default of -1 skips nothing.
            set
            {
                m_indexInArray = value;
            }
        }

        /// <summary>
        /// Looks up display text by key from the schedule resources.
        /// </summary>
        protected static string GetFromResource(string m_Param)
        {
            return Settings.Resource.Schedule.GetResString(m_Param);
        }

        #region Logging
        protected static string GetCurNameLog(string m_Param)
        {
            return Settings.Resource.Schedule.GetResString(m_Param);
        }

        protected static void InformLog(string m_pName)
        {
            Settings.Logger.Write(GetCurNameLog(m_pName), SeverityLevels.Information, Settings.ScheduleUnitName);
        }

        protected static void InformLog(string m_pName, string m_dop)
        {
            Settings.Logger.Write(GetCurNameLog(m_pName) + m_dop, SeverityLevels.Information, Settings.ScheduleUnitName);
        }

        protected static void WarningLog(string m_pName, Exception m_ex)
        {
            // The log entry is the resource text, then the resource's exception label, then the
            // exception message.
            Settings.Logger.Write(GetCurNameLog(m_pName) + GetCurNameLog("loggerException") + m_ex.Message, SeverityLevels.Warning, Settings.ScheduleUnitName);
        }

        protected static void WarningLog(string m_pName)
        {
            Settings.Logger.Write(GetCurNameLog(m_pName), SeverityLevels.Warning, Settings.ScheduleUnitName);
        }

        protected static void ErrorLog(string m_pName, Exception m_ex)
        {
            // Same layout as WarningLog, at error severity.
            Settings.Logger.Write(GetCurNameLog(m_pName) + GetCurNameLog("loggerException") + m_ex.Message, SeverityLevels.Error, Settings.ScheduleUnitName);
        }
        #endregion


    }
}
