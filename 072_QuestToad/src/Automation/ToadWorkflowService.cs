using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Workflow.Runtime;
using MailBee;
using MailBee.SmtpMail;
using MailBee.Mime;
using Quest.Toad.Plugin;
using Quest.Toad.Workflow;
using Quest.Toad.Util;
using Quest.Toad.Notification;


namespace Quest.Toad.Automation
{
    /// <summary>
    /// Workflow service that collects automation log output and sends email for running scripts
    /// </summary>
    public sealed class ToadWorkflowService : WorkflowService
    {
        #region logging methods

        /// <summary>
        /// Exceptions passed to LogError; LogIgnoreError also adds inner exceptions here, so this
        /// list can hold entries from ignored errors.
        /// </summary>
        private readonly List<Exception> exceptions = new List<Exception>();
        /// <summary>
        /// Top-level exceptions passed to LogIgnoreError. ClearExceptions and ClearMessages empty
        /// this list, OnPreExecution does not.
        /// </summary>
        private readonly List<Exception> ignoreexception = new List<Exception>();
        /// <summary>
        /// Every line sent to the output through this service, in order, including error text and
        /// stack traces.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Returns the messages which have been sent to the logger
        /// </summary>
        /// <returns></returns>
        public String[] GetMessages()
        {
            // Returns a copy, so the caller can keep it while logging goes on.
            return messages.ToArray();
        }

        /// <summary>
        /// Returns the exceptions which have been sent to the logger
        /// </summary>
        /// <returns></returns>
        public Exception[] GetExceptions()
        {
            return exceptions.ToArray();
        }

        /// <summary>
        /// Returns the ignored exceptions which have been sent to the logger
        /// </summary>
        /// <returns></returns>
        public Exception[] GetIgnoreExceptions()
        {
            return ignoreexception.ToArray();
        }
            
            /// <summary>
        /// Clears out the logged exceptions list
        /// </summary>
        public void ClearExceptions()
        {
            // Both exception lists are emptied, but the messages list is kept.
            exceptions.Clear();
            ignoreexception.Clear();
        }


        ExecuteStatus executionStatus;
        /// <summary>
        /// The status of the script after the execution is completed
        /// </summary>
        public ExecuteStatus ExecutionStatus
        {
            get { return executionStatus; }
            set { executionStatus = value; }
        }

        /// <summary>
        /// Logs a message to the appropriate output
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="message"></param>
        public void LogMessage(Int32 icon, String message)
        {
            // The message goes to the shared output first and is then kept in the local message
            // list.
            AutomationLogging.LogMessage(this, icon, message);
            messages.Add(message);
        }

        /// <summary>
        /// Logs a message to the appropriate output only if the logging level is set to verbose
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="message"></param>
        public void LogVerboseMessage(Int32 icon, String message)
        {
            // Below the verbose level the message is neither shown nor stored.
            if (AutomationLogging.LogLevel == LoggingLevelEnum.Verbose)
            {
                LogMessage(icon, message);
            }
        }

        /// <summary>
        /// Sends each line of a text file to the output as a separate message. A missing file is
        /// skipped with no output, and a read error is logged rather than thrown.
        /// </summary>
        public void AppendFile(Int32 icon, String path)
        {
            try
            {
                if (File.Exists(path))
                {
                    using (var srm = new StreamReader(path))
                    {
                        string line;
                        while ((line = srm.ReadLine()) != null)
                        {
                            LogMessage(icon, line);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Logs a message with a link to the appropriate output if the appropriate plug-in is installed
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="template">a string that has somewhere the string "&lt;link&gt;" in it - this is where the linkText is displayed</param>
        /// <param name="linkText">the link clickable text</param>
        /// <param name="linkData">the information passed to the delegate when the link is clicked</param>
        /// <param name="linkDelegate">the delegate - if null then the default output link delegate is used</param>
        public void LogMessage(Int32 icon, String template, String linkText, String linkData, OutputLinkHandler linkDelegate)
        {
            AutomationLogging.LogMessage(icon, template, linkText, linkData, linkDelegate);
            // The stored copy puts the link text in place of the "<link>" marker, so GetMessages
            // returns plain text. A null template throws here, after the output call has already
            // been made.
            messages.Add(template.Replace("<link>", linkText));
        }

        /// <summary>
        /// Logs a message with a link to the appropriate output if the appropriate plug-in is installed only if the messaging level is set to verbose
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="template">a string that has somewhere the string "&lt;link&gt;" in it - this is where the linkText is displayed</param>
        /// <param name="linkText">the link clickable text</param>
        /// <param name="linkData">the information passed to the delegate when the link is clicked</param>
        /// <param name="linkDelegate">the delegate - if null then the default output link delegate is used</param>
        public void LogVerboseMessage(Int32 icon, String template, String linkText, String linkData, OutputLinkHandler linkDelegate)
        {
            if (AutomationLogging.LogLevel == LoggingLevelEnum.Verbose)
            {
                LogMessage(icon, template, linkText, linkData, linkDelegate);
            }
        }

        /// <summary>
        /// Logs the exception message, the inner exception message and the stack trace
        /// </summary>
        /// <param name="exception"></param>
        public void LogError(Exception exception)
        {
            string msg = exception.Message;
            // Messages of this form are passed through TrlParser.Decode before they are shown and
            // stored. Other messages are used as they stand.
            if (msg.StartsWith("Could not resolve connection for TRL"))
            {
                msg = Trl.TrlParser.Decode(exception.Message);
            }
            // Each error part is written with icon 330, which the e-mail callbacks also use for
            // their errors.
            AutomationLogging.LogMessage(this, 330, msg);
            exceptions.Add(exception);
            messages.Add(msg);
            // Only one level of inner exception is logged. Deeper inner exceptions are not shown.
            if(exception.InnerException != null)
            {
                AutomationLogging.LogMessage(this, 330, exception.InnerException.Message);
                exceptions.Add(exception.InnerException);
                messages.Add(exception.InnerException.Message);
            }
            // The stack trace is shown and stored as a message, but it is not counted as an
            // exception.
            if (exception.StackTrace != null)
            {
                AutomationLogging.LogMessage(this, 330, exception.StackTrace);
                messages.Add(exception.StackTrace);
            }
        }

        /// <summary>
        /// Same output as LogError, but the top-level exception goes to the ignored list. Its inner
        /// exception still goes to the main exceptions list.
        /// </summary>
        public void LogIgnoreError(Exception exception)
        {
          
            string msg = exception.Message;
            if (msg.StartsWith("Could not resolve connection for TRL"))
            {
                msg = Trl.TrlParser.Decode(exception.Message);
            }
            AutomationLogging.LogMessage(this, 330, msg);
            ignoreexception.Add(exception);
            messages.Add(msg);
            if (exception.InnerException != null)
            {
                AutomationLogging.LogMessage(this, 330, exception.InnerException.Message);
                exceptions.Add(exception.InnerException);
                messages.Add(exception.InnerException.Message);
            }
            if (exception.StackTrace != null)
            {
                AutomationLogging.LogMessage(this, 330, exception.StackTrace);
                messages.Add(exception.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// Send off an email
        /// </summary>
        /// <param name="server">The email server definition</param>
        /// <param name="email">The email definition</param>
        /// <param name="resultQueueName">The thread queue to send the results to</param>
        /// <param name="logging">Whether to capture debug logging</param>
        public void SendEmail(IComparable resultQueueName, SmtpServer server, MailBee.Mime.MailMessage email, bool logging)
        {
            // The instance id and queue name are captured now, on the workflow thread, because the
            // callback runs later on another thread where WorkflowEnvironment cannot be used.
            WorkflowState state = new WorkflowState(WorkflowEnvironment.WorkflowInstanceId, resultQueueName);
            try
            {
                Smtp client = new Smtp();
                if (logging)
                {
                    client.Log.Enabled = true;
                    client.Log.Filename = Path.Combine(Global.ApplicationDataDirectory, "Automation\\MailBeeLog.txt");
                    // Caps the size of the debug log. When the cap is reached, the older content
                    // is moved to the backup file.
                    client.Log.MaxSize = 8192;
                    client.Log.OldFilename = Path.Combine(Global.ApplicationDataDirectory, "Automation\\MailBeeLog-bak.txt");
                }
                client.Message = email;
                client.SmtpServers.Add(server);
                // The state must be stored before BeginSend; otherwise a fast callback would not
                // find its client in the dictionary.
                lock (mailClientState)
                {
                    mailClientState.Add(client, state);
                }
                LogVerboseMessage(487, "Begin email send");
                // The client is passed as the async state, so SendCallback can look up the
                // matching workflow state. Every send, with or without logging, finishes in
                // SendCallback.
                client.BeginSend(null, null, new AsyncCallback(SendCallback), client);
            }
            catch (Exception ex)
            {
                LogVerboseMessage(487, Global.GetString(typeof(ToadWorkflowService), "Error when sending email: {0}", ex.Message));
                // If setup fails, the exception itself is queued so the waiting script does not
                // block. A success or a failed send instead queues a List<Exception>. If the
                // failure happens after line 229, the client entry is never removed.
                WorkflowInstance instance = Runtime.GetWorkflow(state.instanceId);
                instance.EnqueueItem(state.resultQueueName, ex, null, null);
            }
        }
        /// <summary>
        /// Keyed by client instance and holds only sends still in progress. SendCallback removes
        /// each entry when its send completes.
        /// </summary>
        private readonly Dictionary<Smtp, WorkflowState> mailClientState = new Dictionary<Smtp, WorkflowState>();

        /// <summary>
        /// Clears out any error messages before an execution
        /// </summary>
        protected internal override void OnPreExecution()
        {
            // Only the main exception list is cleared; messages and ignored exceptions stay from
            // earlier runs.
            exceptions.Clear();
        }

        /// <summary>
        /// Sets up events to monitor workflow execution
        /// </summary>
        public override WorkflowRuntime Runtime
        {
            get
            {
                return base.Runtime;
            }
            set
            {
                // Handlers are moved from the old runtime to the new one, so each event is handled
                // once and only by the current runtime.
                WorkflowRuntime old = base.Runtime;
                if (old != null)
                {
                    old.WorkflowStarted -= new EventHandler<WorkflowEventArgs>(ProcessStarted);
                    old.WorkflowCompleted -= new EventHandler<WorkflowCompletedEventArgs>(ProcessEnded);
                    old.WorkflowTerminated -= new EventHandler<WorkflowTerminatedEventArgs>(ProcessTerminated);
                }
                // ProcessEnded has an empty body, so this call and the event handlers below have
                // no effect yet.
                ProcessEnded(null, null);
                base.Runtime = value;
                if (value != null)
                {
                    value.WorkflowStarted += new EventHandler<WorkflowEventArgs>(ProcessStarted);
                    value.WorkflowCompleted += new EventHandler<WorkflowCompletedEventArgs>(ProcessEnded);
                    value.WorkflowTerminated += new EventHandler<WorkflowTerminatedEventArgs>(ProcessTerminated);
                }
            }
        }

        private void ProcessTerminated(object sender, WorkflowTerminatedEventArgs e1)
        {
            ProcessEnded(null, null);
        }

        private void ProcessEnded(object sender, WorkflowCompletedEventArgs e1)
        {
        }

        private void ProcessStarted(object sender, WorkflowEventArgs e1)
        {
            ProcessEnded(null, null);
        }

        /// <summary>
        /// Opens an Excel file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OpenExcelFile(object sender, OutputLinkArgs args)
        {
            String fileName = args.Tag as string;
            var form = new Analyst.AnalystExcelForm();
            form.DoFileOpen(fileName);
            Global.MainForm.AddDocument(form);
        }

        /// <summary>
        /// Runs an export for automation using the given template file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public static void OpenExportTemplateFile(object sender, OutputLinkArgs args)
        {
            String fileName = args.Tag as string;

            if (fileName != null)
                ImportExport.ExportWizard.ExportForAutomation(fileName, Global.CurrentConnection);
        }


        /// <summary>
        /// Opens a file (SQL, ERD, or Excel XLS) or run the program the file is associated with
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void OpenFile(object sender, OutputLinkArgs args)
        {
            // Throws if the Tag is null. The extension is upper-cased, so matching ignores case.
            string ext = Path.GetExtension(args.Tag.ToString()).ToUpper();
            switch (ext)
            {
                case ".XLS":
                case ".XLSX":
                case ".CSV":
                    Version excelVersion = ImportExport.ExcelExportUserControl.ExcelVersionFromRegistry();
                    // A major version of 0 is read as "Excel not installed", and the user is told
                    // instead of getting an error.
                    if (excelVersion.Major == 0)
                    {
                        ConfirmationForm.Show(Global.GetString(typeof(ToadWorkflowService), "Can not open file. Excel does not seem to be installed."));
                        return;
                    }
                    // Only the Excel types reach the code below this switch. Every other case has
                    // already returned.
                    break;
                case ".SQL":
                case ".TSM":
                case ".TIM":
                case ".TXP":
                case ".TEF":
                case ".TAS":
                case ".TDR":
                case ".TER":
                case ".TPG":
                case ".TPF":
                case ".XSD":
                    Global.MainForm.OpenFile(args.Tag as string);
                    return;
                default:
                    shellOpen(args.Tag as string);
                    return;
            }
            // A CSV file opens in its associated program, while XLS and XLSX files open in the
            // internal Excel form.
            if (ext == ".CSV")
            {
                shellOpen(args.Tag as string);
            }
            else
            {
                OpenExcelFile(sender, args);
            }
        }

        private void shellOpen(string command)
        {
            // The command is started through the shell, so a file path opens in its associated
            // program. Start errors are logged, not thrown.
            ProcessStartInfo si = new ProcessStartInfo(command);
            si.CreateNoWindow = true;
            try
            {
                Process.Start(si);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }


        /// <summary>
        /// Runs on a MailBee worker thread when a send completes. The waiting script gets a list of
        /// errors, which is empty on success.
        /// </summary>
        private void SendCallback(IAsyncResult result)
        {
            Smtp client = (Smtp)result.AsyncState;
            List<Exception> error = new List<Exception>();
            try
            {
                LogVerboseMessage(487, "End sending email");
                // Only MailBeeException is caught. Any other exception leaves the state entry in
                // place and no result is queued.
                client.EndSend();
            }
            catch (MailBeeException bee)
            {
                LogVerboseMessage(330, Global.GetString(typeof(ToadWorkflowService), "Email Error: {0}", bee.Message));
                error.Add(bee);
                // A socket still open after the failure is closed. A failure while closing is
                // added to the same error list.
                if (client.IsConnected)
                {
                    try
                    {
                        client.Disconnect();
                    }
                    catch (MailBeeException cEx)
                    {
                        LogVerboseMessage(330, Global.GetString(typeof(ToadWorkflowService), "Email Closing Error: {0}", cEx.Message));
                        error.Add(cEx);
                    }
                }
            }
            // The dictionary is used under a lock, from the thread of this callback.
            WorkflowState state;
            lock (mailClientState)
            {
                state = mailClientState[client];
                mailClientState.Remove(client);
            }
            client.Dispose();
            WorkflowInstance instance = Runtime.GetWorkflow(state.instanceId);
            // Queuing the result wakes the script waiting on this queue. This is the only reply
            // the script gets.
            instance.EnqueueItem(state.resultQueueName, error, null, null);
            if (AutomationLogging.LogLevel == LoggingLevelEnum.Verbose)
            {
                // The whole MailBee log file is copied to the output, including entries from
                // earlier sends.
                AppendFile(207, Path.Combine(Global.ApplicationDataDirectory, "Automation\\MailBeeLog.txt"));
            }
        }

        /// <summary>
        /// Same as SendCallback but does not append the MailBee log. SendEmail always uses
        /// SendCallback instead.
        /// </summary>
        private void SendCallbackNoLogging(IAsyncResult result)
        {
            Smtp client = (Smtp)result.AsyncState;
            List<Exception> error = new List<Exception>();
            try
            {
                LogVerboseMessage(487, "End sending email");
                client.EndSend();
            }
            catch (MailBeeException bee)
            {
                LogVerboseMessage(330, Global.GetString(typeof(ToadWorkflowService), "Email Error: {0}", bee.Message));
                error.Add(bee);
                if (client.IsConnected)
                {
                    try
                    {
                        client.Disconnect();
                    }
                    catch (MailBeeException cEx)
                    {
                        LogVerboseMessage(330, Global.GetString(typeof(ToadWorkflowService), "Email Closing Error: {0}", cEx.Message));
                        error.Add(cEx);
                    }
                }
            }
            WorkflowState state = mailClientState[client];
            mailClientState.Remove(client);
            client.Dispose();
            WorkflowInstance instance = Runtime.GetWorkflow(state.instanceId);
            instance.EnqueueItem(state.resultQueueName, error, null, null);
        }

        internal void ClearMessages()
        {
            // Resets all three lists, unlike ClearExceptions, which keeps messages.
            exceptions.Clear();
            messages.Clear();
            ignoreexception.Clear();
        }
    }
}
