/*
 * Routes automation script messages to the application's output pane and to a persistent log. The
 * persistent log is either an appended text file or the Windows event log, depending on the
 * current log type. All state is static, and every call reads the current file name, directory,
 * level and type, so changing them through the properties redirects later messages at once.
 * LogMessage is the entry point: it forwards to SendToOutPut for display and to LogToFile or
 * LogToEventViewer for persistence. After LogToFile fails once, it sends later file-type messages
 * to the event log instead.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Data;
using System.Diagnostics;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Quest.Toad.Util;
using OutputCategory = Quest.Toad.Notification.OutputEventArgs.OutputCategory;
using Quest.Toad.Notification;
using System.IO;


#endregion

namespace Quest.Toad.Automation
{
    public static class AutomationLogging
    {
        #region Fields

        /// <summary>
        /// Name only; it is joined to logFileDir on each write, and the LogName setter adds the
        /// extension.
        /// </summary>
        static string logFilename = "AutomationScript.log";
        /// <summary>
        /// Read once from the settings singleton when the class is first used, so later changes to
        /// the setting reach this class only if LogFileDir is assigned.
        /// </summary>
        static string logFileDir = AutomationSettings.Instance.LogFileDir;
        static string logDisplayPath = String.Empty;

        /// <summary>
        /// Starts at None, so until LogLevel is set to Basic or Verbose, LogToFile sends messages
        /// to the event log rather than the file.
        /// </summary>
        static LoggingLevelEnum loglevel = LoggingLevelEnum.None;
        static LoggingTypeEnum logtype = LoggingTypeEnum.File;

        static bool attachlogfile = true;
        static bool compiling = false;
        static bool truncateLog = true;

        /// <summary>
        /// Serialises LogToFile so two threads never hold the log file open for appending at the
        /// same time.
        /// </summary>
        static readonly object lockObj = new object();

        #endregion

        #region Public Methods

        /// <summary>
        /// Formats a full path so only the 1st node and the last node (filename)
        /// are visible.  Replaces the rest of the path with "..\"
        /// </summary>
        /// <param name="path"></param>
        public static string SetDisplayPath(string path)
        {
            string newPath = string.Empty;

            // For "C:\Scripts\Nightly\run.log" the first backslash is at 2 and the second at 10,
            // giving "C:\Scripts\...\run.log".
            int firstSpace = path.IndexOf("\\");
            int nextSpace = path.IndexOf("\\", firstSpace + 1);

            // With fewer than two backslashes the second IndexOf returns -1, so a path like
            // "C:\run.log" or a bare file name comes back unchanged.
            if (nextSpace > 0)
            {
                newPath = Path.Combine(path.Substring(0, nextSpace), "...\\" + Path.GetFileName(path));
            }
            else
            {
                newPath = path;
            }

            return newPath;
        }

        public static void LogMessage(object sender, int icon, string message)
        {
            if (AutomationSettings.Instance.DisplayMessages)
            {
                // Icons 30 and 31 are kept out of the output pane only; the message is still
                // persisted below.
                if (icon != 30 &&
                    icon != 31)
                {
                    SendToOutPut(sender, icon, message);
                }
            }

            // These checks ignore the display setting, so messages are persisted even when not
            // shown; a log type that is neither File nor Event persists nothing.
            if (logtype == LoggingTypeEnum.File)
            {
                LogToFile(logFilename, message);
            }

            if (logtype == LoggingTypeEnum.Event)
            {
                LogToEventViewer(logFilename, message);
            }
        }

        public static void LogMessage(int icon, string template, string linkText, string linkData, OutputLinkHandler linkDelegate)
        {
            if (AutomationSettings.Instance.DisplayMessages)
            {
                // The output pane gets the template with its clickable link, while the persisted
                // copy below has the plain link text in place of the "<link>" placeholder.
                SendToOutPut(icon, template, linkText, linkData, linkDelegate);
            }

            if (logtype == LoggingTypeEnum.File)
            {
                // For example, template "See <link> for details" with linkText "errors" is stored
                // as "See errors for details".
                LogToFile(logFilename, template.Replace("<link>", linkText));
            }

            if (logtype == LoggingTypeEnum.Event)
            {
                LogToEventViewer(logFilename, template.Replace("<link>", linkText));
            }
        }


        private static void LogToEventViewer(string filename, string message)
        {
            try
            {
                // Writes only when the named log already exists; the log is never created here.
                if (EventLog.Exists(Global.EventLogName))
                {
                    // The log name prefixes the text, e.g. "--Script: AutomationScript.log: Done".
                    string msg = String.Format("--Script: {0}: {1}", filename, message);

                    //Attach the message text as raw event data
                    using (EventLog eventLog = new EventLog(Global.EventLogName, Environment.MachineName, Global.EventLogSourceName))
                    {
                        byte[] rawData = Encoding.UTF8.GetBytes(msg);
                        // The same text is attached as UTF-8 raw data, with event ID and category
                        // both 0.
                        eventLog.WriteEntry(msg, EventLogEntryType.Information, 0, 0, rawData);
                    }
                }
            }
            catch (System.Security.SecurityException)
            {
                //just eat the exceptions
            }
            catch (Exception)
            {
                //just eat the exceptions
            }

        }

        public static void SendToOutPut(int icon, string template, string linkText, string linkData, OutputLinkHandler linkDelegate)
        {
            NotificationManager.SendOutput(
                null,
                icon,
                new OutputCategory(Global.GetString(typeof(AutomationLogging), "Automation Logging")),
                template, linkText, linkDelegate, linkData);
            // Pumps pending UI messages so the new output can be drawn while the caller keeps
            // working.
            Application.DoEvents();
        }

        public static void SendToOutPut(object sender, int icon, string message)
        {
            // A null or empty message skips the output, but the message queue is still pumped.
            if (!String.IsNullOrEmpty(message))
            {
                NotificationManager.SendOutput(
                                    sender,
                                    icon,
                                    new OutputCategory(Global.GetString(typeof(AutomationLogging), "Automation Logging")),
                                    message);
            }

            Application.DoEvents();
        }

        public static void LogToFile(string fileName, string message)
        {
            lock (lockObj)
            {
                // Only Basic and Verbose write the file; any other level, including the None set
                // after a failure below, diverts to the event log.
                if (loglevel == LoggingLevelEnum.Basic || loglevel == LoggingLevelEnum.Verbose)
                {
                    try
                    {
                        if (!Directory.Exists(logFileDir))
                        {
                            Directory.CreateDirectory(logFileDir);
                        }

                        string fullpath = Path.Combine(logFileDir, fileName);
                        // AppendText creates a missing file and appends to an existing one; an
                        // empty message still creates the file but writes no line.
                        using (StreamWriter writer = File.AppendText(fullpath))
                        {
                            if (!String.IsNullOrEmpty(message))
                            {
                                writer.WriteLine("-- {0}: {1}: {2}", DateTime.Now, fileName, message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //turn off logging
                        AutomationSettings.Instance.LogLevel = LoggingLevelEnum.None;
                        // The saved setting and the cached level are both cleared, so later calls
                        // take the event-log branch instead of retrying the file until LogLevel is
                        // set again.
                        loglevel = LoggingLevelEnum.None;

                        //Report problem
                        if (!Global.BatchMode)
                        {
                            // The dialog is suppressed in batch mode, but the two output messages
                            // below are sent in either mode.
                            Gui.Confirmations.ConfirmationForm.Show(Global.ApplicationTitle,
                                Global.GetString(typeof(AutomationLogging), "Couldn't open file for Automation Log. Disabling logging.\n{0}", ex.Message));
                        }

                        NotificationManager.SendOutput(
                                            null,
                                            330,
                                            new OutputCategory(Global.GetString(typeof(AutomationLogging), "Automation Logging")),
                                            Global.GetString(typeof(AutomationLogging), "Couldn't open file for Automation Log. Disabling logging."));

                        NotificationManager.SendOutput(
                                            null,
                                            330,
                                            new OutputCategory(Global.GetString(typeof(AutomationLogging), "Automation Logging")),
                                            ex.Message);
                    }
                }
                else
                {
                    LogToEventViewer(fileName, message);
                }
            }
        }

        public static void ShowLog()
        {
            Editor.EditorForm editor = new Editor.EditorForm();
            // Uses the current directory and name, so it opens whichever file is being written
            // now.
            editor.DoFileOpen(Path.Combine(logFileDir, logFilename));
            Global.MainForm.AddDocument(editor);
        }

        public static void DeleteLog()
        {
            string fullpath = Path.Combine(logFileDir, logFilename);

            // A missing file makes this a no-op.
            if (File.Exists(fullpath))
            {
                File.Delete(fullpath);
            }
        }
        #endregion

        #region Properties

        public static LoggingLevelEnum LogLevel
        {
            set { loglevel = value; }
            get { return loglevel; }
        }

        public static LoggingTypeEnum LogType
        {
            set { logtype = value; }
            get { return logtype; }
        }

        public static string LogName
        {
            // "Nightly" is stored as "Nightly.log"; because the getter returns the extended name,
            // assigning LogName to itself yields "Nightly.log.log".
            set { logFilename = value + ".log"; }
            get { return logFilename; }
        }

        public static string LogFileDir
        {
            set { logFileDir = value; }
            get { return logFileDir; }
        }

        public static bool TruncateLog
        {
            set { truncateLog = value; }
            get { return truncateLog; }
        }

        public static bool AttachLogFile
        {
            set { attachlogfile = value; }
            get { return attachlogfile; }
        }

        public static System.Windows.Forms.Form PluginForm
        {
            get
            {
                return Quest.Toad.Util.Global.MainForm;
            }
        }

        public static bool Compiling
        {
            get
            {
                return compiling;
            }
            set
            {
                compiling = value;
            }
        }


        #endregion
    }
}
