/*
 * Copies a SQL Server Agent job from one server to another: it reads the job's definition and
 * schedules from the source msdb and runs one transactional script on the target. Copy opens both
 * connections, resolves the owner and calls GenerateScript. GenerateScript emits sp_add_job, the
 * sorted sp_add_jobstep calls, sp_update_job, sp_add_jobserver and optional sp_add_jobschedule
 * calls, leaving a placeholder where the notification arguments belong. It also stores the source
 * notify levels and operator names in fields. Copy then picks operator names, checks each on the
 * target, sets missing ones to level 0, fills the placeholder and executes the script.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobProperties;
using System.Data.SqlClient;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs
{
    /// <summary>
    /// Holds the copy options and per-copy notification state. Options are set before Copy is
    /// called, and fields written during one Copy stay until a later Copy overwrites them.
    /// </summary>
    public class JobCopyPL
    {
        /// <summary>
        /// Marker appended right after the sp_add_job arguments in GenerateScript. Once the target
        /// operators are known, Copy replaces every occurrence of it with the notification
        /// arguments.
        /// </summary>
        private static readonly string NotificationConstant = "$QuestNotifyOperatorsReplacement$";
        /// <summary>
        /// Agent notify level 0 means never. A channel at this level has its operator name emitted
        /// empty.
        /// </summary>
        private const int NotifyLevelNever = 0;

        private bool m_Notification = true;
        private string m_scr = string.Empty;
        private bool m_SetCurrentUserAsJobOwner = false;
        private bool m_CopySchedules = true;
        private string m_Owner = string.Empty;
        /// <summary>
        /// Operator names per channel. They start as the caller's choice; Copy replaces a null or
        /// empty one with the source job's operator.
        /// </summary>
        private string operatorForMail = null;
        /// <summary>
        /// Notify levels per channel. GenerateScript reads them from the source job, or forces them
        /// to 0 when notification copying is off. Copy lowers a level to 0 when that operator is
        /// missing on the target.
        /// </summary>
        private int operatorMailLevel = 0;
        private string operatorForPager = null;
        private int operatorPagerLevel = 0;
        private string operatorForNetsend = null;
        private int operatorNetSendLevel = 0;
        /// <summary>
        /// Operator names of the source job; each is empty for a channel whose level is 0.
        /// </summary>
        private string mailOnSource = null;
        private string pageOnSource = null;
        private string netOnSource = null;
        /// <summary>
        /// These flags start true and turn false only when Copy checks a channel with a nonzero
        /// level and finds no such operator on the target. A channel that is not checked keeps its
        /// earlier value.
        /// </summary>
        private bool mailExists = true;
        private bool pageExists = true;
        private bool netExists = true;

        #region properties
        /// <summary>
        /// Occurs when object is updating a progress bar.
        /// </summary>
        public event ProgBarHandler Progress;
        /// <summary>
        /// Gets or sets a value indicating if notification data must be copied.
        /// </summary>
        public bool CopyNotification
        {
            get
            {
                return m_Notification;
            }
            set
            {
                m_Notification = value;
            }
        }

        /// <summary>
        /// Gets a string containg all T-SQL scripts.
        /// </summary>
        public string Script
        {
            get
            {
                return m_scr;
            }

        }
        /// <summary>
        /// Gets or sets a value indicating if current user must be set as the owner of the job.
        /// </summary>
        public bool SetCurrentUserAsJobOwner
        {
            get
            {
                return m_SetCurrentUserAsJobOwner;
            }
            set
            {
                m_SetCurrentUserAsJobOwner = value;
            }
        }
        /// <summary>
        /// Gets or sets a value indicating if schedules must be copied.
        /// </summary>
        public bool CopySchedules
        {
            get
            {
                return m_CopySchedules;
            }
            set
            {
                m_CopySchedules = value;
            }
        }

        public bool MailExists
        {
            get
            {
                return mailExists;
            }
        }
        public bool PageExists
        {
            get
            {
                return pageExists;
            }

        }
        public bool NetSendExists
        {
            get
            {
                return netExists;
            }
        }

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public JobCopyPL()
        {

        }

        /// <summary>
        /// Generates the scripts necessary to make copy of a job.
        /// </summary>
        /// <param name="SourceSrv">Connection to the source server.</param>
        /// <param name="TargetSrv">Connection to the target server.</param>
        /// <param name="JobName">Job name.</param>
        /// <param name="operatorMail">Mail Operator</param>
        /// <param name="operatorPager">Pager Operator</param>
        /// <param name="operatorNetsend">Netsend Operator</param>
        public void Copy(SqlConnection SourceSrv, SqlConnection TargetSrv, string JobName, string operatorMail, string operatorPager, string operatorNetsend)
        {
            WriteLogResourceMessage("JobCopyStarting", SeverityLevels.Information);
            // These flags record which connections were opened, so the catch block disconnects
            // only those.
            bool targetConnected = false;
            bool sourecConnected = false;

            operatorForMail = operatorMail;
            operatorForNetsend = operatorNetsend;
            operatorForPager = operatorPager;

            try
            {
                ADOHelper.Connect(SourceSrv);
                sourecConnected = true;

                ADOHelper.Connect(TargetSrv);
                targetConnected = true;

                // With the flag set, the login of the target connection becomes the new owner.
                // Otherwise m_Owner is emptied and GenerateScript keeps the source job's owner.
                if (m_SetCurrentUserAsJobOwner)
                {
                    m_Owner = ADOHelper.GetUserName(TargetSrv);
                }
                else
                {
                    m_Owner = string.Empty;
                }

                // The target's server name feeds sp_add_jobserver. This call also fills the notify
                // level and source operator fields that the code below depends on, so it must come
                // first.
                m_scr = GenerateScript(SourceSrv, JobName, ADOHelper.GetServerName(TargetSrv));




                // copy notification

                if (string.IsNullOrEmpty(operatorForMail)) { operatorForMail = mailOnSource; }
                // A caller-supplied operator name wins. A null or empty one falls back to the
                // source job's operator for that channel, which is itself empty when the level is
                // 0.
                if (string.IsNullOrEmpty(operatorForPager)) { operatorForPager = pageOnSource; }
                if (string.IsNullOrEmpty(operatorForNetsend)) { operatorForNetsend = netOnSource; }

                // Only channels that will notify are checked. Example: source mail level 2 with an
                // operator absent on the target makes CheckMail return false. The level then drops
                // to 0, and the emitted arguments become @notify_level_email = 0 with an empty
                // name.
                if (operatorMailLevel != NotifyLevelNever)
                {
                    mailExists = CheckMail(TargetSrv, operatorForMail);
                    if (!mailExists)
                    {
                        operatorMailLevel = NotifyLevelNever;
                    }

                }
                if (operatorPagerLevel != NotifyLevelNever)
                {
                    // CheckMail only asks whether an operator of that name exists, so the same
                    // call serves the pager and net send channels.
                    pageExists = CheckMail(TargetSrv, operatorForPager);
                    if (!pageExists)
                    {
                        operatorPagerLevel = NotifyLevelNever;
                    }

                }
                if (operatorNetSendLevel != NotifyLevelNever)
                {
                    netExists = CheckMail(TargetSrv, operatorForNetsend);
                    if (!netExists)
                    {
                        operatorNetSendLevel = NotifyLevelNever;
                    }

                }


                // The placeholder sits inside the sp_add_job call, so the notification arguments
                // become part of that call. This step must follow the level adjustments above,
                // because generateNotificationScript reads those levels.
                m_scr = m_scr.Replace(NotificationConstant, generateNotificationScript());

                // write to job

                ADOHelper.ExecuteNonQuery(TargetSrv, m_scr);


                // Connections are closed here only on success; the catch block handles the failure
                // path.
                WriteLogResourceMessage("JobCopyFinishedSuccessfully", SeverityLevels.Information);
                ADOHelper.Disconnect(SourceSrv);
                ADOHelper.Disconnect(TargetSrv);
                
            }
            catch (Exception e)
            {
                // Failures in connecting, reading the source or executing on the target are all
                // logged with message and stack trace. They are then rethrown with throw; so the
                // original stack is kept.
                WriteLog(Settings.Resource.Job.GetResString("JobCopyScriptGenerationFailed"), SeverityLevels.Error);
                WriteLog(e.Message, SeverityLevels.Error);
                WriteLog(e.StackTrace, SeverityLevels.Error);
                if (targetConnected)
                {
                    ADOHelper.Disconnect(TargetSrv);
                }
                if (sourecConnected)
                {
                    ADOHelper.Disconnect(SourceSrv);
                }
                
                throw;
            }
        }

        /// <summary>
        /// Returns true when sp_help_operator runs on the target for the given name without an
        /// exception. Any exception, whatever its cause, yields false rather than propagating.
        /// </summary>
        private bool CheckMail(SqlConnection TargetSrv, string operatorName)
        {
            bool res = false;
            try
            {
                ADOHelper.ExecuteNonQuery(TargetSrv, string.Format("msdb..sp_help_operator N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(operatorName)));
                res = true;

            }
            catch
            {
            }
            return res;
        }

        /// <summary>
        /// Gets the what Mail Operator REAL name
        /// </summary>
        public string OperatorForMail
        {
            get
            {
                return operatorForMail;
            }
        }
        /// <summary>
        /// Gets the what Pager Operator REAL name.
        /// </summary>
        public string OperatorForPager
        {
            get
            {
                return operatorForPager;
            }

        }
        /// <summary>
        /// Gets the what Netsend Operator REAL name.
        /// </summary>
        public string OperatorForNetsend
        {
            get
            {
                return operatorForNetsend;
            }


        }

        /// <summary>
        /// Builds the six notify arguments appended to sp_add_job, always in the order email, net
        /// send, page. Each channel gets a level followed by an operator name.
        /// </summary>
        private string generateNotificationScript()
        {
            StringBuilder sb = new StringBuilder();
            // A channel at level 0 gets an empty operator name, even when a name was resolved for
            // it.
            string mailName = operatorMailLevel == NotifyLevelNever ? string.Empty : operatorForMail;
            string pagerName = operatorPagerLevel == NotifyLevelNever ? string.Empty : operatorForPager;
            string netsendName = operatorNetSendLevel == NotifyLevelNever ? string.Empty : operatorForNetsend;

            if (m_Notification)
            {
                sb.Append(string.Format(", @notify_level_email = {0}", operatorMailLevel.ToString()));
                sb.Append(string.Format(", @notify_email_operator_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(mailName)));
                sb.Append(string.Format(", @notify_level_netsend = {0}", operatorNetSendLevel.ToString()));
                sb.Append(string.Format(", @notify_netsend_operator_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(netsendName)));
                sb.Append(string.Format(", @notify_level_page = {0}", operatorPagerLevel.ToString()));
                sb.Append(string.Format(", @notify_page_operator_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(pagerName)));
            }
            else
            {
                // With notification copying off, every channel is written as level 0 with an empty
                // name, regardless of the fields.
                sb.Append(string.Format(", @notify_level_email = {0}", NotifyLevelNever.ToString()));
                sb.Append(string.Format(", @notify_email_operator_name = N''"));
                sb.Append(string.Format(", @notify_level_netsend = {0}", NotifyLevelNever.ToString()));
                sb.Append(string.Format(", @notify_netsend_operator_name = N''"));
                sb.Append(string.Format(", @notify_level_page = {0}", NotifyLevelNever.ToString()));
                sb.Append(string.Format(", @notify_page_operator_name = N''"));
            }
            return sb.ToString();
        }


        /// <summary>
        /// Gets the script that can be run to make copy of the job.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="jobName"></param>
        /// <exception cref="Exception">Throws an exception when cannot read job.</exception>
        /// <returns></returns>
        private string GenerateScript(SqlConnection connection, string jobName, string ServerTrueName)
        {
            // Declared outside the try so the catch block can close whichever reader is open when
            // an exception occurs.
            SqlDataReader r = null;
            // Receives the source job's start step id, which is written into sp_update_job after
            // all steps exist.
            int currStepId = -1;

            try
            {
                StringBuilder sb = new StringBuilder(); // final SQL generated script

                

                // insert JOB into targeserver
                sb.Append(string.Format("BEGIN TRANSACTION{0}DECLARE @JobID BINARY(16){0}DECLARE @ReturnCode INT {0}SELECT @ReturnCode = 0 {0}EXECUTE @ReturnCode = msdb.dbo.sp_add_job @job_id = @JobID OUTPUT ", Settings.ScriptNewLine));

                // Progress values rise from 10 to 99 through this method. Handlers run on the
                // calling thread before the script building continues.
                ProgressBarMove(new ProgBarEventArgs(10));
                //  [@JobName varchar (100)], [@owner_login_name varchar(20)], @description sysname, @enabled tinyint, @notify_level_eventlog int, @notify_level_page int, @notify_level_netsend int, @notify_level_email int, @notify_email_operator_name sysname, @notify_netsend_operator_name sysname, @notify_page_operator_name sysname, @category_name sysname, @start_step_id int, @delete_level int
                r = ADOHelper.ExecuteReader(connection, string.Format("msdb..sp_help_job @job_name=N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(jobName)));

                //  job_id, originating_server_id, name, enabled, description, 
                //                              start_step_id, category_id, owner, notify_level_eventlog, notify_level_email, 
                //                          notify_level_netsend, notify_level_page, notify_email_operator_id, notify_netsend_operator_id, notify_page_operator_id, 
                //                          delete_level   
                if (r.Read() == false)
                {
                    // When sp_help_job returns no row for the name, the copy stops here. The
                    // exception reaches Copy, which logs and rethrows it.
                    Exception t = new Exception(string.Format(Quest.DBAdmin.MsSql.SqlNsJM.PL.JobProperties.Resources.ProjectStrings.CannotReadJob, jobName));
                    throw t;
                }
                sb.Append(string.Format(", @job_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(jobName)));
                // Result columns are read by ordinal, so the server's sp_help_job output must have
                // this layout. enabled is read as a byte and the other numeric columns as Int32.
                sb.Append(string.Format(", @enabled = {0}", r.GetByte(3)));
                // The owner is the target login from Copy when SetCurrentUserAsJobOwner is set,
                // and otherwise the source owner at ordinal 7.
                sb.Append(string.Format(", @owner_login_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(this.SetCurrentUserAsJobOwner == true ? m_Owner : r.GetString(7))));
                sb.Append(string.Format(", @description = N'{0}'", r.IsDBNull(4) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(4))));
                sb.Append(string.Format(", @category_name = N'{0}'", r.IsDBNull(6) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(6))));
                // The start step id is held back until the steps are added, since sp_update_job is
                // emitted after them.
                currStepId = r.GetInt32(5);
                ProgressBarMove(new ProgBarEventArgs(20));
                sb.Append(string.Format(", @notify_level_eventlog = {0}", r.GetInt32(8).ToString()));
                sb.Append(string.Format(", @delete_level = {0}", r.GetInt32(15).ToString()));

                if (this.m_Notification)
                {
                    // Levels come from ordinal 9 for mail, 11 for pager and 10 for net send, which
                    // is not column order.
                    operatorMailLevel = r.GetInt32(9);
                    operatorPagerLevel = r.GetInt32(11);
                    operatorNetSendLevel = r.GetInt32(10);
                }
                else
                {
                    operatorMailLevel = NotifyLevelNever;
                    operatorPagerLevel = NotifyLevelNever;
                    operatorNetSendLevel = NotifyLevelNever;
                }
                // Source operator names come from ordinals 12, 14 and 13 respectively. Each is
                // read only for a channel with a nonzero level.
                mailOnSource = operatorMailLevel == NotifyLevelNever ? string.Empty : r.GetString(12);
                pageOnSource = operatorPagerLevel == NotifyLevelNever ? string.Empty : r.GetString(14);
                netOnSource = operatorNetSendLevel == NotifyLevelNever ? string.Empty : r.GetString(13);


                // Placeholder for the notification arguments; Copy resolves it after checking the
                // target operators.
                sb.Append(NotificationConstant);


                // The reader is closed before the next ExecuteReader on the same connection. A
                // SqlConnection needs this unless multiple active result sets are enabled.
                r.Close();
                r = null;


                ProgressBarMove(new ProgBarEventArgs(35));
                sb.Append(Settings.ScriptNewLine);



                // Each following EXECUTE is prefixed with a check of the previous statement, so
                // the first step's prefix also checks sp_add_job. The prefix ends in EXECUTE
                // @ReturnCode =, so the return code of each appended procedure call lands in
                // @ReturnCode.
                string addJobStepScriptErrorCheckString = string.Format("IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback{0}EXECUTE @ReturnCode = ", Settings.ScriptNewLine);

                ProgressBarMove(new ProgBarEventArgs(40));

                // jobs steps
                List<JobCopyStepScript> scripts = new List<JobCopyStepScript>();

                // Steps are collected first and emitted after sorting, so the script adds them in
                // ascending step id.
                r = ADOHelper.ExecuteReader(connection, string.Format("msdb.dbo.sp_help_jobstep @job_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(jobName)));

                //step_id, step_name, subsystem, command, flags, cmdexec_success_code, on_success_action, on_success_step_id, 
                //                            on_fail_action, on_fail_step_id, server, database_name, database_user_name, retry_attempts, retry_interval, 
                //                            os_run_priority, output_file_name, last_run_outcome, last_run_duration, last_run_retries, last_run_date, 
                //                            last_run_time, proxy_id

                while (r.Read())
                {
                    System.Text.StringBuilder s = new System.Text.StringBuilder();

                    // Settings.JobIDVariableName must name the @JobID variable declared at the top
                    // of the script, or the steps will not attach to the new job.
                    s.Append("msdb.dbo.sp_add_jobstep @job_id = " + Settings.JobIDVariableName);
                    s.Append(string.Format(", @step_id = {0}", r.GetInt32(0).ToString()));
                    s.Append(string.Format(", @step_name = N'{0}'", r.IsDBNull(1) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(1))));
                    s.Append(string.Format(", @command = N'{0}'", r.IsDBNull(3) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(3))));
                    s.Append(string.Format(", @database_name = N'{0}'", r.IsDBNull(11) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(11))));
                    s.Append(string.Format(", @server = N'{0}'", r.IsDBNull(10) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(10))));
                    s.Append(string.Format(", @database_user_name = N'{0}'", r.IsDBNull(12) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(12))));
                    s.Append(string.Format(", @subsystem = N'{0}'", r.IsDBNull(2) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(2))));
                    s.Append(string.Format(", @cmdexec_success_code = {0}", r.GetInt32(5).ToString()));
                    s.Append(string.Format(", @flags = {0}", r.GetInt32(4).ToString()));
                    s.Append(string.Format(", @retry_attempts = {0}", r.GetInt32(13).ToString()));
                    s.Append(string.Format(", @retry_interval = {0}", r.GetInt32(14).ToString()));
                    s.Append(string.Format(", @output_file_name = N'{0}'", r.IsDBNull(16) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(16))));
                    s.Append(string.Format(", @on_success_step_id = {0}", r.GetInt32(7).ToString()));
                    // Action columns are read as bytes and step id columns as Int32, so the column
                    // types returned must match or the reader throws.
                    s.Append(string.Format(", @on_success_action = {0}", r.GetByte(6).ToString()));
                    s.Append(string.Format(", @on_fail_step_id = {0}", r.GetInt32(9).ToString()));
                    s.Append(string.Format(", @on_fail_action = {0}", r.GetByte(8).ToString()));


                    // Ordinal 0 is read again as the sort key.
                    JobCopyStepScript jobStep = new JobCopyStepScript(r.GetInt32(0), s.ToString());
                    scripts.Add(jobStep);

                }
                r.Close();
                r = null;

                // Sorting uses JobCopyStepScript.CompareTo. Example: steps read in the order 3, 1,
                // 2 are added as 1, 2, 3.
                scripts.Sort();

                foreach (JobCopyStepScript s in scripts)
                {
                    sb.Append(addJobStepScriptErrorCheckString);
                    sb.Append(s.Script);
                    sb.Append(Settings.ScriptNewLine);
                }


                // The start step is set only after every step exists, using the id captured from
                // sp_help_job.
                sb.Append(string.Format("{0}msdb.dbo.sp_update_job @job_id = @JobID, @start_step_id = {1}{2}", addJobStepScriptErrorCheckString, currStepId.ToString(), Settings.ScriptNewLine));
                ProgressBarMove(new ProgBarEventArgs(90));

                // job server - target server always assigned
                sb.Append(string.Format("{0}msdb.dbo.sp_add_jobserver @job_id = @JobID, @server_name = N'{1}', @automatic_post = 0{2}", addJobStepScriptErrorCheckString, ScriptFormat.TextFieldsReplaceQuotes(ServerTrueName), Settings.ScriptNewLine));

                // distribution servers - should not be copied...

                ProgressBarMove(new ProgBarEventArgs(95));
                // schedules

                if (m_CopySchedules == true)
                {

                    // Schedules are read only when CopySchedules is set. Each row becomes one
                    // sp_add_jobschedule call with its own error-check prefix.
                    r = ADOHelper.ExecuteReader(connection, string.Format("msdb.dbo.sp_help_jobschedule @job_name = N'{0}'", ScriptFormat.TextFieldsReplaceQuotes(jobName)));


                    //  name, enabled,    freq_type, freq_interval, freq_subday_type, 
                    //                              freq_subday_interval, freq_relative_interval, freq_recurrence_factor, active_start_date, active_end_date, 
                    //                          active_start_time, active_end_time,

                    while (r.Read())
                    {
                        sb.Append(addJobStepScriptErrorCheckString);
                        sb.Append("msdb.dbo.sp_add_jobschedule @job_id = @JobID");
                        // The name is read from ordinal 1 and the numeric fields from ordinals 2
                        // to 12, all as Int32.
                        sb.Append(string.Format(", @name = N'{0}'", r.IsDBNull(1) ? string.Empty : ScriptFormat.TextFieldsReplaceQuotes(r.GetString(1))));
                        sb.Append(string.Format(", @enabled = {0}", r.GetInt32(2).ToString()));
                        sb.Append(string.Format(", @freq_type = {0}", r.GetInt32(3)));
                        sb.Append(string.Format(", @active_start_date = {0}", r.GetInt32(9).ToString()));
                        sb.Append(string.Format(", @active_start_time = {0}", r.GetInt32(11).ToString()));

                        sb.Append(string.Format(", @freq_interval = {0}", r.GetInt32(4).ToString()));
                        sb.Append(string.Format(", @freq_subday_type = {0}", r.GetInt32(5).ToString()));
                        sb.Append(string.Format(", @freq_subday_interval = {0}", r.GetInt32(6).ToString()));
                        sb.Append(string.Format(", @freq_relative_interval = {0}", r.GetInt32(7).ToString()));
                        sb.Append(string.Format(", @freq_recurrence_factor = {0}", r.GetInt32(8).ToString()));
                        sb.Append(string.Format(", @active_end_date = {0}", r.GetInt32(10)));
                        sb.Append(string.Format(", @active_end_time = {0}", r.GetInt32(12).ToString()));
                        sb.Append(Settings.ScriptNewLine);

                    }
                    r.Close();
                    r = null;

                }


                // The closing block checks the last EXECUTE, commits and jumps past
                // QuitWithRollback. Any earlier failed check lands on that label and rolls back if
                // a transaction is open.
                ProgressBarMove(new ProgBarEventArgs(99));
                // final check if everything ok...
                sb.Append(string.Format("IF (@@ERROR <> 0 OR @ReturnCode <> 0) GOTO QuitWithRollback{0}COMMIT TRANSACTION{0}GOTO   EndSave{0}QuitWithRollback:{0}IF (@@TRANCOUNT > 0) ROLLBACK TRANSACTION{0}EndSave:", Settings.ScriptNewLine));



                return sb.ToString();
            }
            catch
            {
                // Closes a reader left open by the failure, then rethrows so that Copy can log and
                // disconnect.
                if (r != null)
                {
                    r.Close();
                }
                throw;
            }
        }


        /// <summary>
        /// Calls a ProgressBarHandler event.
        /// </summary>
        /// <param name="args">Arguments to call.</param>
        private void ProgressBarMove(ProgBarEventArgs args)
        {
            // The event is raised only when a handler is attached, and the argument is passed
            // unchanged.
            if (Progress != null) { Progress.Invoke(args); }
        }

        /// <summary>
        /// Writes a msg to an associated logger.
        /// </summary>
        /// <param name="msg">Message to write</param>
        /// <param name="sev">The severity level to log with.</param>
        private void WriteLog(string msg, SeverityLevels sev)
        {
            // Messages are tagged with Settings.JobCopyUnitName as the unit.
            Settings.Logger.Write(msg, sev, Settings.JobCopyUnitName);
        }

        /// <summary>
        /// Writes a resource message to an associated logger.
        /// </summary>
        /// <param name="msg">Message to write.</param>
        /// <param name="sev">The severity level to log with.</param>
        private void WriteLogResourceMessage(string msg, SeverityLevels sev)
        {
            // msg is a resource key looked up in the job log resources, not the message text
            // itself.
            Settings.Logger.Write(Settings.Resource.JobLog.GetResString(msg), sev, Settings.JobCopyUnitName);
        }

    }


}
