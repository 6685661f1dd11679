/*
 * Answers the job manager's msdb queries from two in-memory tables. The constructor shapes Jobs
 * and Schedules, AddJob and AddSchedule fill them, and ExecuteTableQuery chooses what to return by
 * which procedure name appears in the command text. Non-query statements are only appended to
 * Executed for tests to inspect. The remaining members return fixed values, and IsOpenConnection
 * always reports true.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Quest.JobManagement;

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// The server side of the job manager's connection: answers the msdb procedures from tables
    /// the test fills, and records the statements it is given.
    /// </summary>
    public class FakeMsdb : Connection
    {
        public readonly DataTable Jobs = new DataTable(), Schedules = new DataTable();
        public readonly List<string> Executed = new List<string>();

        public FakeMsdb()
        {
            // Column order matters: AddJob and AddSchedule fill rows by position, so a column
            // added or moved here must be matched in their value lists.
            foreach (string c in "name description owner".Split(' ')) Jobs.Columns.Add(c, typeof(string));
            Jobs.Columns.Add("job_id", typeof(Guid));
            Jobs.Columns.Add("date_created", typeof(DateTime));
            Jobs.Columns.Add("date_modified", typeof(DateTime));
            Jobs.Columns.Add("enabled", typeof(byte));
            foreach (string c in "has_schedule type delete_level last_run_date last_run_time next_run_date next_run_time last_run_outcome current_execution_status".Split(' '))
                Jobs.Columns.Add(c, typeof(int));
            Schedules.Columns.Add("job_id", typeof(Guid));
            Schedules.Columns.Add("schedule_name", typeof(string));
            foreach (string c in "schedule_id enabled freq_type freq_interval freq_subday_type freq_subday_interval freq_relative_interval freq_recurrence_factor active_start_date active_end_date active_start_time active_end_time".Split(' '))
                Schedules.Columns.Add(c, typeof(int));
        }

        public Guid AddJob(string name)
        {
            Guid id = Guid.NewGuid();
            // By position: enabled 1, has_schedule 1, type 1, delete_level and every run date and
            // time 0, last_run_outcome 5, current_execution_status 4.
            Jobs.Rows.Add(name, "", "sa", id, DateTime.Now, DateTime.Now, (byte)1, 1, 1, 0, 0, 0, 0, 0, 5, 4);
            return id;
        }

        public void AddSchedule(Guid job, string name, int freqType, int interval, int subdayType, int subdayInterval,
            int relative, int recurrence, int startDate, int startTime, int endDate = 99991231, int endTime = 235959)
        {
            // schedule_id is the row count plus one, so ids run 1, 2, 3 in insert order. endDate
            // is placed before startTime to follow the column order start date, end date, start
            // time, end time.
            Schedules.Rows.Add(job, name, Schedules.Rows.Count + 1, 1, freqType, interval, subdayType, subdayInterval, relative,
                recurrence, startDate, endDate, startTime, endTime);
        }

        public override DataTable ExecuteTableQuery(string strCommand)
        {
            // Checked before sp_help_job, whose name is a prefix of this one. Only rows whose
            // job_id, upper-cased, appears in the command are copied, so the caller must write the
            // id in upper case.
            if (strCommand.Contains("sp_help_jobschedule"))
            {
                DataTable t = Schedules.Clone();
                foreach (DataRow r in Schedules.Rows)
                    if (strCommand.Contains(r["job_id"].ToString().ToUpper()))
                        t.ImportRow(r);
                return t;
            }
            // The history and step procedures also contain sp_help_job, so they are excluded and
            // fall through to the empty result. Copy gives the caller its own table, so changes do
            // not reach Jobs.
            if (strCommand.Contains("sp_help_job") && !strCommand.Contains("sp_help_jobhistory") && !strCommand.Contains("sp_help_jobstep"))
                return Jobs.Copy();
            // Every other query gets a table with only a job_id column and no rows.
            DataTable empty = new DataTable();
            empty.Columns.Add("job_id", typeof(Guid));
            return empty;
        }

        public override object ExecuteScalarQuery(string strCommand)
        {
            // Queries asking for the server's date get the local clock; every other scalar is
            // answered with the edition text.
            if (strCommand.Contains("GETDATE"))
                return DateTime.Now;
            return "Developer Edition";
        }

        public override void ExecuteNonQuery(string strCommand) { Executed.Add(strCommand); }
        /// <summary>
        /// The data set holds the same table ExecuteTableQuery returns for that command.
        /// </summary>
        public override DataSet ExecuteDataSetQuery(string strCommand) { DataSet ds = new DataSet(); ds.Tables.Add(ExecuteTableQuery(strCommand)); return ds; }
        public override void ExecuteReaderQuery(string strCommand) { }
        public override SQLVer GetSQLVer() { return SQLVer.SQL2008; }
        public override bool IsOpenConnection() { return true; }
        public override string ConnectionName { get { return "fake"; } }
        public override string ConnectionString { get { return "Data Source=sqlfake;Integrated Security=SSPI"; } }
        public override string ConnStr { get { return ConnectionString; } }
        public override string Database { get; set; }
        public override string Server { get; set; } = "sqlfake";
        public override string Login { get; set; }
        public override string Password { get; set; }
        public override bool IsWinAuthentication { get; set; } = true;
        public override event ResultParseDelegate ParseResult { add { } remove { } }
    }
}
