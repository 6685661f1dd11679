/*
 * Runs a data export from an XML template, normally on its own STA thread, and reports progress
 * through IBackgroundTask. Template parsing (ProcessExportData, then ProcessSchemas and
 * ProcessNode, then ProcessQuery, ProcessTable and ProcessSchema) fills trlList for one export
 * node at a time. BuildExportList then turns trlList, or the model objects given to a constructor,
 * into ExportObjectData items in exportList. ExportThread runs those items in order through
 * Export, which records each one in exportedList, carries the ExcelLimitDialogResult choice
 * between items and decides whether to go on after an error. Log lines go to a per-run file whose
 * text becomes the summary shown when the run ends.
 */
namespace Quest.Toad.ImportExport
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Linq;
	using System.Text.RegularExpressions;
	using System.Threading;
	using Quest.Toad.Db;
	using Quest.Toad.Parser;
	using Quest.Toad.Util;
	using Quest.Toad.Util.Iterators;
	using Quest.Toad.Processing;
	using System.Windows.Forms;
	using System.Xml;
    using Quest.Toad.Trl;
    using Quest.Toad.Notification;
    using Quest.Toad.Gui.Confirmations;

    /// <summary>
    /// Exposes Description, CanCancel, TotalSteps, FinishedSteps and Cancel for the
    /// BackgroundProcess that ExportThread creates around this engine, so the progress fields below
    /// are read from another thread while the export runs.
    /// </summary>
    public sealed class ExportEngine : IBackgroundTask
    {
        #region Statics
        internal static string EXPORTIMPORT_CAPTION = Global.GetString(typeof(ExportEngine), "Import/Export Report");
        #endregion
        #region Vars 

        #region reference variables
        /// <summary>
        /// When true, timing lines go to the log: START, Build List done, BEGIN and END per item,
        /// and the build and complete times. Begin also switches it on when the exportbenchmark
        /// command-line argument is "1".
        /// </summary>
        private bool verbose = false;
        /// <summary>
        /// Set by InitLogging to a unique file under logDir. WriteLog also locks on this string, so
        /// it must not be null while the engine logs.
        /// </summary>
        string logFileName;
        string logDir = Path.Combine(Global.ApplicationDataDirectory,"ImportExport");
        /// <summary>
        /// Used for verbose timing only. The build time written at the end is buildDone minus
        /// start.
        /// </summary>
        DateTime start;
        DateTime buildDone;
        /// <summary>
        /// Captured in Begin from Global.CurrentConnection and handed to FastTable and FastSet
        /// items. BeginExportNotInThread does not set it, so it stays null on that path.
        /// </summary>
        Quest.FastData.IFastConversion startConnection;
        string xmlCommand;
        /// <summary>
        /// Holds the trls parsed from the current export node. ExportThread clears it before each
        /// node, and BuildTrlExportList reads it under its own lock.
        /// </summary>
        TrlCollection trlList;
        /// <summary>
        /// exportList holds the items still to run and doubles as a lock object. exportedList holds
        /// every item that was started or cancelled, in that order, and is what the summary lists.
        /// </summary>
        List<StatusObject> exportList;
        List<StatusObject> exportedList;
        /// <summary>
        /// Model-based input: when tableObjects is not null, BuildObjectExportList uses it instead
        /// of trlList, and columnOrders[i] gives the column order for tableObjects[i].
        /// </summary>
        object[] tableObjects;
        int[][] columnOrders;
        /// <summary>
        /// totalSteps stays -1 until the first export node has been built. finishedSteps counts
        /// items that returned from Export without throwing.
        /// </summary>
        int finishedSteps;
        int totalSteps = -1;
        /// <summary>
        /// building is true while template parsing and list building run, and Description and the
        /// step properties depend on it.
        /// </summary>
        bool building = true;
        bool processing = false;
        bool waiting = false;
        /// <summary>
        /// Volatile because Cancel can set it from another thread while the export thread checks it
        /// between items and while building lists.
        /// </summary>
        volatile bool cancelled = false;

        internal class Statement
        {
            public string Sql;
            public IParserChunk Chunk;

            public Statement(string sql, IParserChunk chunk)
            {
                this.Sql = sql;
                this.Chunk = chunk;
            }
        }

        /// <summary>
        /// By default only tables of a schema are exported. ProcessSchemas overwrites all three
        /// flags from the attributes of a Schemas node.
        /// </summary>
        bool userIncludesTables = true;
        bool userIncludesViews = false;
        bool userIncludesSynonyms = false;

        Thread thread;
        /// <summary>
        /// exception holds the most recent failure and is read through ExportException. parameters
        /// is supplied through the Parameters property and searched by GetParams.
        /// </summary>
        Exception exception;
        List<IDataParameter> parameters;

        /// <summary>
        /// Both flags stay set for the rest of the run once raised. They choose the finish status
        /// message, make ShowFinishedForm show its dialog and are passed to TablesDone.
        /// </summary>
        bool hadWarning = false;
        bool hadError = false;

        /// <summary>
        /// Carries the user's answer to an item's ExcelLimitDialogResult prompt over to the next
        /// item. Export keeps it only when it is AddAsNeededAll or SkipObjectAll.
        /// </summary>
        ExcelLimitDialogResult excelLimitDialogResult;

        string fileformatType;

        /// <summary>
        /// Named event shared by engines that use an ExcelInstance format. The first engine creates
        /// it, and later ones wait on it in ProcessExportData.
        /// </summary>
        EventWaitHandle excelWaitHandle;

        /// <summary>
        /// Backing delegate for OnTablesDone. TablesDone invokes it once and then sets it to null.
        /// </summary>
        EventHandler tablesDoneHandler;

        /// <summary>
        /// Starts as a placeholder so that LogEvent has an object to lock. At the end of
        /// ExportThread it is replaced by the full text of the log file.
        /// </summary>
        string summary = "summary";

        SortedList<string, FieldOptionCollection> fieldOptions = new SortedList<string, FieldOptionCollection>();

        /// <summary>
        /// Chooses the behaviour of a run. Automation suppresses dialogs and most status messages
        /// and keeps the log file, ExportWizard always shows the finished dialog, and
        /// VersionControl shows it only when a status file exists.
        /// </summary>
        EntryPointType entryPointType = EntryPointType.ExportWizard;

        #endregion

        #region strings
        /// <summary>
        /// Localized message templates. Names ending in _1 or _2 take that many format arguments.
        /// The {0} in the started message gets a timestamp in the log but a managed thread id in
        /// the status bar.
        /// </summary>
        string EXPORT_STARTED_1 = Global.GetString(typeof(ExportEngine), "Export Started [{0}]");
        string EXPORT_FINISHED_1 = Global.GetString(typeof(ExportEngine), "Export Finished [{0}]\r\n");
        string EXPORT_FINISHED_LINK_1 = Global.GetString(typeof(ExportEngine), "Export Finished [{0}], click <link> for summary");
        string EXPORT_FINISHED_WARNINGS_LINK_1 = Global.GetString(typeof(ExportEngine), "Export Finished [{0}], warnings detected, click <link> for summary.");
        string EXPORT_FINISHED_ERRORS_LINK_1 = Global.GetString(typeof(ExportEngine), "Export Finished [{0}], errors detected, click <link> for summary.");
        string EXPORT_ERROR = Global.GetString(typeof(ExportEngine), "Export Wizard error processing objects, export halted.");
        string EXPORT_VIEW_REPORT = Global.GetString(typeof(ExportEngine), "View Report");
        string EXPORT_SUMMARY_BEGIN_1 = Global.GetString(typeof(ExportEngine), "Object {0} started.");
        string EXPORT_SUMMARY_END_1 = Global.GetString(typeof(ExportEngine), "Object {0} finished.\r\n");
        string EXPORT_SUMMARY_END_ERROR_2 = Global.GetString(typeof(ExportEngine), "Object {0} finished with error: {1}");
        string EXPORT_DATA_ERROR = Global.GetString(typeof(ExportEngine), "Export Data Error");
        string EXPORT_ERROR_CONTINUE_1 = Global.GetString(typeof(ExportEngine), "Error during export of {0}\r\nDo you want to continue exporting subsequent object(s)?");
        string EXPORT_OUT_OF_MEMORY_ERROR = Global.GetString(typeof(ExportEngine), "The application has run out of memory or disk space while exporting the results. Please limit your result set or use a more efficient export type such as CSV(Comma Separated Values).");
        string INVALID_TRL_0 = Global.GetString(typeof(ExportEngine), "Invalid Object TRL: {0}");
        string DESC_BUILDING = Global.GetString(typeof(ExportEngine), "Export Wizard: Building object list");
        /// <summary>
        /// Formatted with a 1-based position. For example, with finishedSteps 2 and totalSteps 5 it
        /// reads "Exporting Data (3 of 5)".
        /// </summary>
        string DESC_EXPORTING = Global.GetString(typeof(ExportEngine), "Exporting Data ({0} of {1})");
        string DESC_WAITING = Global.GetString(typeof(ExportEngine), "Export is waiting for Excel OLE to be available");
        string EXPORT_ERROR_CANCEL = Global.GetString(typeof(ExportEngine), "Export is cancelled.");
        string TABLE_NAME_QUERY = Global.GetString(typeof(ExportEngine), "Query");
        #endregion

        #endregion

        #region Ctor
        /// <summary>
        /// Creates neither the export lists nor a template. ExportThread, Export and Cancel rely on
        /// exportList and exportedList, which only the other constructors create.
        /// </summary>
        public ExportEngine()
        {
            this.trlList = new TrlCollection();

            this.InitLogging();
        }

        /// <summary>
        /// When log is true, records the start time and writes a first log line. A verbose run sets
        /// start again when the export thread begins.
        /// </summary>
        public ExportEngine(string wizardXml, bool log)
        {
            this.InitLogging();

            this.trlList = new TrlCollection();
            this.exportList = new List<StatusObject>();
            this.exportedList = new List<StatusObject>();

            this.xmlCommand = wizardXml;

            if (log)
            {
                this.start = DateTime.Now;
                this.WriteLog("Adding Export Notification Subscriber {0}", this.start);
            }
        }

        public ExportEngine(string wizardXml)
        {
            this.InitLogging();

            this.trlList = new TrlCollection();
            this.exportList = new List<StatusObject>();
            this.exportedList = new List<StatusObject>();

            this.xmlCommand = wizardXml;
        }

        /// <summary>
        /// Sets up a model-based export. Entries that are not QueryTrl read columnOrders[i] without
        /// a length check, so columnOrders must have an element for each such index.
        /// </summary>
        public ExportEngine(string wizardXml, object [] tableObjects, int[][] columnOrders)
        {
            this.InitLogging();

            this.exportList = new List<StatusObject>();
            this.exportedList = new List<StatusObject>();
            trlList = new TrlCollection();
            this.tableObjects = tableObjects;
            this.columnOrders = columnOrders;
            this.xmlCommand = wizardXml;
        }
        #endregion

        /// <summary>
        /// The entry point has to be set before the thread starts, because dialogs, status messages
        /// and log deletion all branch on it.
        /// </summary>
        public void BeginExport(EntryPointType entryPointType)
        {
            this.entryPointType = entryPointType;
            this.Begin();
        }

        /// <summary>
        /// True in batch mode or for automation. Error prompts are then skipped, and Export keeps
        /// its default Yes result, so the run goes on after a failed item.
        /// </summary>
        private bool SupressDialogs 
        {
            get
            {
                return Global.BatchMode || this.entryPointType == EntryPointType.Automation;
            }
        }

        /// <summary>
        /// Runs the whole export synchronously on the caller's thread. Unlike Begin, it does not
        /// read exportbenchmark, set the STA apartment or capture startConnection.
        /// </summary>
        public void BeginExportNotInThread(EntryPointType entryPointType)
        {
            this.entryPointType = entryPointType;
            ExportThread();
        }

        #region  Logging
        /// <summary>
        /// Builds a unique log name from a temporary file name; for example, a temp file
        /// tmpA1B2.tmp gives exportlog_tmpA1B2.txt. Path.GetTempFileName also creates that empty
        /// temporary file on disk.
        /// </summary>
        private void InitLogging()
        {
            if (!Directory.Exists(logDir))
            {
                Directory.CreateDirectory(logDir);
            }

            logFileName = Path.Combine(logDir, string.Format("exportlog_{0}.txt", Path.GetFileNameWithoutExtension(Path.GetTempFileName())));
        }

        /// <summary>
        /// The apartment state must be set before Start, since it cannot change once the thread is
        /// running. STA is required for the Clipboard.Clear call and for the forms shown during the
        /// export.
        /// </summary>
        private void Begin()
        {
            this.verbose = Global.CommandLineArguments["exportbenchmark"] == "1" || this.verbose;

            this.thread = Plugin.Plugin.CreateThread(new ThreadStart(this.ExportThread));
            this.thread.SetApartmentState(ApartmentState.STA);
            this.startConnection = Global.CurrentConnection;
            this.thread.Start();
        }

        /// <summary>
        /// Windows working-set call. Passing -1 for both sizes asks the system to trim the process
        /// working set; ExportThread does this once the export has finished.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize(IntPtr handle, int minimumWorkingSetSize, int maximumWorkingSetSize);

        /// <summary>
        /// Parses every export node and builds its items, then exports the items in order. The
        /// finally block runs on every exit, whether normal, on error, on an empty template or on
        /// cancel, and releases connections, builds the summary, shows status and calls TablesDone.
        /// </summary>
        private void ExportThread()
        {
            building = true;

            // Registering this engine with a BackgroundProcess makes its progress visible. The
            // process is disposed at the end of the finally block.
            BackgroundProcess backgroundProcess = new Quest.Toad.Processing.BackgroundProcess(this);
            this.processing = true;

            // Shared with every ExportObjectData.Begin call so that items can reuse database
            // connections. Each connection in it is released in the finally block.
            Dictionary<IConnection, IDbConnection> connections = new Dictionary<IConnection, IDbConnection>();
            try
            {
                //replacement of connection string happens before any other preprocessing
                this.ReplaceConnection();

                // An empty template returns straight into the finally block, so the finish
                // message, TablesDone and log deletion still happen.
                if (this.xmlCommand == null || this.xmlCommand.Length == 0)
                    return;

                XmlDocument doc = new XmlDocument();

                doc.InnerXml = this.xmlCommand;
                XmlElement rootElem = doc.DocumentElement;

                // A template either wraps several engine elements in ExportList or has a single
                // engine element at its root. The second query covers the single-element case.
                XmlNodeList exportNodes = rootElem.SelectNodes("/ExportList/Quest.Toad.ImportExport.ExportEngine");
                if (exportNodes.Count == 0)
                {
                    exportNodes = doc.SelectNodes("/Quest.Toad.ImportExport.ExportEngine");
                }

                this.LogEvent(EXPORT_STARTED_1, DateTime.Now.ToString());

                if (this.verbose)
                {
                    this.start = DateTime.Now;
                    this.WriteLog("** START ** ", this.start);
                }

                // Items from every node go into the same exportList. After each node, totalSteps
                // is reset to the running count; for example, nodes building 2 and 3 items end
                // with totalSteps 5.
                foreach (XmlNode exportNode in exportNodes)
                {
                    try
                    {
                        // Clearing trlList means each node builds only from its own tables and
                        // queries, while the items already in exportList are kept.
                        if (this.trlList != null)
                        {
                            this.trlList.Clear();
                        }
                        this.ProcessExportData(exportNode);
                        this.BuildExportList(exportNode.OuterXml);
                    }
                    catch (Exception ex)
                    {
                        (this).hadError = true;
                        this.exception = ex;
                        if (this.verbose)
                        {
                            this.WriteLog(string.Format("Error parsing Export template: {0}", ex.Message), DateTime.Now);
                        }

                        LogEvent(this.EXPORT_ERROR);
                        string desc = Global.GetString(typeof(ExportEngine), "Error parsing Export template: {0}", ex.Message);
                        LogEvent(desc);
                        return;
                    }

                    // Updated under the same lock that the list builders and Cancel use. From here
                    // on, Description and the step properties report export progress instead of
                    // building.
                    lock (this.exportList)
                    {
                        totalSteps = this.exportList.Count;
                        finishedSteps = 0;
                        building = false;
                    }

                    if (this.verbose)
                    {
                        this.buildDone = DateTime.Now;
                        this.WriteLog("Build List done.", this.buildDone);
                    }

                    if (this.entryPointType != EntryPointType.Automation)
                    {
                        Global.DisplayStatusMessage(string.Format(this.EXPORT_STARTED_1, Thread.CurrentThread.ManagedThreadId));
                    }
                }

                // If any item targets the clipboard, the clipboard is emptied once before the
                // first item runs, so clipboard output does not start on top of earlier content.
                int fileAppends = this.exportList.Cast<ExportObjectData>().Where(e => e.Clipboard).Count();
                if (fileAppends > 0)
                {
                    Clipboard.Clear();
                }
                // The cancel check runs before each item, so Cancel, a No answer in Export, a
                // failed file delete in CheckFile or a CancelExport limit answer stops the loop
                // before the next item.
                foreach (ExportObjectData exportObject in new IterIsolate(this.exportList))
                {
                    try
                    {
                        // The text is updated before the cancel check, so on a stop it can already
                        // name the item that never ran.
                        description = string.Format(DESC_EXPORTING, finishedSteps + 1, totalSteps);
                        this.LogEvent(description);
                        if (cancelled)
                        {
                            break;
                        }
                        Export(exportObject, connections);
                    }
                    catch (WizardAbortException ex)
                    {
                        if (this.verbose)
                        {
                            this.WriteLog(string.Format("Abort: {0}", ex.Message), DateTime.Now);
                        }
                        LogEvent(ex.Message);
                        NotificationManager.Exception(this, ex);
                        break;
                    }
                    catch (Exception ex)
                    {
                        (this).hadError = true;
                        if (this.verbose)
                        {
                            this.WriteLog(string.Format("Exception: {0}", ex.Message), DateTime.Now);
                        }

                        LogEvent(this.EXPORT_ERROR);
                        LogEvent(ex.Message);
                        LogEvent(ex.StackTrace);
                        string indentation = "  ";
                        Exception innerException = ex.InnerException;
                        while (innerException != null)
                        {
                            LogEvent(indentation + innerException.Message);
                            LogEvent(indentation + innerException.StackTrace);
                            innerException = innerException.InnerException;
                            indentation += "  ";
                        }
                        break;
                    }

                    // Counted only when Export returned normally, so the reported progress never
                    // includes an item that threw.
                    this.finishedSteps++;
                }
            }
            finally
            {
                // Runs on every exit, including a template error, cancellation and an empty
                // template.
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
                LogEvent(this.EXPORT_FINISHED_1, DateTime.Now.ToString());

                // Returns every database connection that the items took during the run to the
                // IConnection it came from.
                lock (connections)
                {
                    foreach (KeyValuePair<Quest.Toad.Db.IConnection, System.Data.IDbConnection> kvp in connections)
                    {
                        kvp.Key.Release(kvp.Value);
                    }
                }

                // Builds a separate list of new StatusObject instances for the report link, since
                // TablesDone and ShowFinishedForm may clear exportedList later.
                List<StatusObject> outerExportedListCopy = new List<StatusObject>();
                foreach (StatusObject item in this.exportedList)
                {
                    outerExportedListCopy.Add(new StatusObject(item));
                }
                if (this.verbose)
                {
                    DateTime end = DateTime.Now;
                    // In this overload the message is a format string, and the TimeSpan fills its
                    // {0}.
                    this.WriteLog("  Build Time {0}", (this.buildDone - this.start));
                    this.WriteLog("  Complete Time {0}", (end - this.start));
                    this.WriteLog("** END ** ", end);
                }

                try
                {
                    // Read before DeleteLog removes the file below, so the summary keeps the log
                    // text even for runs whose file is deleted.
                    this.summary = File.ReadAllText(logFileName);
                }
                catch
                {
                    this.summary = string.Format("Error reading log file, please check {0}", logFileName);
                }

                // An error takes precedence over a warning. In batch mode both of those branches
                // are skipped, so a batch run that is not automation ends in the plain finished
                // link even after errors.
                if (this.hadError && !Global.BatchMode)
                {
                    Global.DisplayStatusMessage(null, string.Format(this.EXPORT_FINISHED_ERRORS_LINK_1, Thread.CurrentThread.ManagedThreadId), this.EXPORT_VIEW_REPORT, new OutputLinkHandler(ViewReport), new object[] { outerExportedListCopy, this.summary });
                }
                else if (this.hadWarning && !Global.BatchMode)
                {
                    Global.DisplayStatusMessage(null, string.Format(this.EXPORT_FINISHED_WARNINGS_LINK_1, Thread.CurrentThread.ManagedThreadId), this.EXPORT_VIEW_REPORT, new OutputLinkHandler(ViewReport), new object[] { outerExportedListCopy, this.summary });
                }
                else if (this.entryPointType != EntryPointType.Automation)
                {
                    Global.DisplayStatusMessage(null, string.Format(this.EXPORT_FINISHED_LINK_1, Thread.CurrentThread.ManagedThreadId), this.EXPORT_VIEW_REPORT, new OutputLinkHandler(ViewReport), new object[] { outerExportedListCopy, this.summary });
                }

                // Called after the status message, so OnTablesDone handlers see the final
                // hadError. processing turns false only after it returns.
                this.TablesDone(this.hadError);

                this.processing = false;

                backgroundProcess.Dispose();

                // Automation runs keep their log file; other entry points delete it now that its
                // text is held in summary.
                if (this.entryPointType != EntryPointType.Automation)
                {
                    DeleteLog();
                }
            }
        }

        /// <summary>
        /// Handler for the report link. Tag is the object[] built in ExportThread, holding the
        /// copied status list and the summary text; missing entries become null or an empty string.
        /// </summary>
        private static void ViewReport(object sender, OutputLinkArgs args)
        {
            object[] reportParams = args.Tag as object[];
            if (reportParams != null)
            {
                List<StatusObject> summary = reportParams.Length > 0 ? reportParams[0] as List<StatusObject> : null;
                string strFftSummary = reportParams.Length > 1 ? reportParams[1] as string : string.Empty;
                SummaryForm dlg = new SummaryForm(summary, null, strFftSummary);
                Global.MainForm.AddDocument(dlg);
            }
        }

        /// <summary>
        /// Signature of the callback passed to ExportObjectData.Begin, which LogEventFromObject
        /// matches.
        /// </summary>
        internal delegate void LogEventHandler(string message, LogEventType eventType, params object[] args);

        /// <summary>
        /// Lets an item log through the engine. Warning and Error events also set the flags that
        /// choose the finish message and dialog.
        /// </summary>
        internal void LogEventFromObject(string message, LogEventType eventType, params object[] args)
        {
            if (eventType == LogEventType.Warning)
                this.hadWarning = true;

            if (eventType == LogEventType.Error)
                this.hadError = true;

            this.LogEvent(message, args);
        }

        /// <summary>
        /// Formats the message when args are given and appends it to the log. Every exception is
        /// swallowed, so a logging failure never stops the export.
        /// </summary>
        private void LogEvent(string message, params object[] args)
        {
            lock (this.summary)
            {
                try
                {
                    if (args != null && args.Length > 0)
                    {
                        this.WriteLog(string.Format(message, args), DateTime.Now);
                    }
                    else if (args == null)
                    {
                        this.WriteLog(message, DateTime.Now);
                    }
                    else
                    {
                        this.WriteLog(string.Format(message, args), DateTime.Now);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Opens the file, appends one line and closes it again on every call, so the log on disk
        /// holds every line written so far. Each line reads as the long time, then "Thread (id)",
        /// then the message.
        /// </summary>
        private void WriteLog(string message, DateTime time)
        {
            lock (this.logFileName)
            {
                try
                {
                    // Automation runs outside batch mode with verbose on also send each line to
                    // the "Automation Logging" output category through NotificationManager.
                    if (this.entryPointType == EntryPointType.Automation && !Global.BatchMode && this.verbose)
                    {
                        NotificationManager.SendOutput(this,
                            new OutputEventArgs.OutputCategory(Global.GetString(typeof(ExportEngine), "Automation Logging")), message);
                    }

                    TextWriter output = new StreamWriter(this.logFileName, true);
                    try
                    {
                        output.Write("{0} Thread ({1}) ", time.ToLongTimeString(), System.Threading.Thread.CurrentThread.ManagedThreadId);
                        output.WriteLine(message);
                    }
                    catch (FormatException f)
                    {
                    }
                    finally
                    {
                        output.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Writes durations. For example, "  Build Time {0}" with 2.5 seconds writes "  Build Time
        /// 00:00:02.5000000", the default TimeSpan format.
        /// </summary>
        private void WriteLog(string message, TimeSpan time)
        {
            lock (this.logFileName)
            {
                try
                {
                    TextWriter output = new StreamWriter(this.logFileName, true);
                    try
                    {
                        output.Write("Thread ({0}) ", System.Threading.Thread.CurrentThread.ManagedThreadId);
                        output.WriteLine(message, time);
                    }
                    finally
                    {
                        output.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Assigning a new value redirects later log writes, and WriteLog locks on whatever value
        /// is current at the time.
        /// </summary>
        public string LogFileName
        {
            get
            {
                return this.logFileName;
            }
            set
            {
                logFileName = value;
            }
        }

        /// <summary>
        /// Deletes the given file if it exists, independently of this engine's own log file.
        /// </summary>
        public void DeleteLog(string logfile)
        {
            if (File.Exists(logfile))
            {
                File.Delete(logfile);
            }
        }

        private void DeleteLog()
        {
            if (File.Exists(logFileName))
            {
                File.Delete(logFileName);
            }
        }
        #endregion

        /// <summary>
        /// Model objects, when a constructor supplied them, take precedence over the trls parsed
        /// from the template.
        /// </summary>
        private void BuildExportList(string xml)
        {
            this.LogEvent(DESC_BUILDING);

            if (tableObjects != null) //model based export 
                BuildObjectExportList(xml);
            else
                BuildTrlExportList(xml);
        }

        /// <summary>
        /// Builds at most one item per supplied object, in order. QueryTrl entries get an optional
        /// column order and the query table name, FastTable and FastSet entries also get
        /// startConnection, DataTable and DataView entries go in as a DataTable, and any other type
        /// is skipped.
        /// </summary>
        private void BuildObjectExportList(string xml)
        {
            lock (this.tableObjects)
            {
                for (int i = 0; i < tableObjects.Length; i++)
                {
                    if (cancelled)
                    {
                        break;
                    }

                    QueryTrl queryTrl = tableObjects[i] as QueryTrl;
                    if (queryTrl != null)
                    {
                        ExportObjectData exportObject = null;
                        if (this.columnOrders != null && i < this.columnOrders.Length)
                        {
                            exportObject = new ExportObjectData(this.entryPointType, queryTrl, xml, this.columnOrders[i]);
                        }
                        else
                        {
                            exportObject = new ExportObjectData(this.entryPointType, queryTrl, xml);
                        }

                        exportObject.OnTableDone += new EventHandler(this.Trl_OnTableDone);
                        exportObject.OnTableUpdate += new EventHandler(this.Trl_OnTableUpdate);
                        exportObject.TableName = TABLE_NAME_QUERY;
                        lock (this.exportList)
                        {
                            (this.exportList).Add(exportObject);
                        }
                        continue;
                    }

                    Quest.FastData.FastTable ft = tableObjects[i] as Quest.FastData.FastTable;
                    Quest.FastData.FastSet fs = this.tableObjects[i] as Quest.FastData.FastSet;
                    // A grid bound to a DataTable hands on a DataView: its rows as the view shows them.
                    DataTable dt = this.tableObjects[i] as DataTable ?? (this.tableObjects[i] as DataView)?.ToTable();

                    ExportObjectData exportObjectData = null;
                    if (ft != null)
                    {
                        exportObjectData = new ExportObjectData(this.entryPointType, ft, xml, this.columnOrders[i], this.startConnection);
                    }
                    else if (fs != null)
                    {
                        exportObjectData = new ExportObjectData(this.entryPointType, fs, xml, this.columnOrders[i], this.startConnection);
                    }
                    else if (dt != null)
                    {
                        exportObjectData = new ExportObjectData(this.entryPointType, dt, xml, this.columnOrders[i]);
                    }

                    if (exportObjectData != null)
                    {
                        exportObjectData.OnTableDone += new EventHandler(this.DataTable_OnTableDone);
                        exportObjectData.OnTableUpdate += new EventHandler(this.DataTable_OnTableUpdate);

                        lock (this.exportList)
                        {
                            (this.exportList).Add(exportObjectData);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands trlList into items. A QueryTrl gives one item. A trl whose parser type equals
        /// the connection's schema trl type is a schema whose child lists are filtered by the
        /// table, view and synonym flags. Any other trl gives one object item.
        /// </summary>
        private void BuildTrlExportList(string xml)
        {
            lock (this.trlList)
            {
                // Counter for fallback directory names, shared by all three branches; for example,
                // two schema names that both fail path parsing become ODBC1 and ODBC2.
                int n = 0;
                for (int i = 0; i < this.trlList.Count; i++)
                {
                    object o = this.trlList[i];

                    if (cancelled)
                    {
                        break;
                    }

                    ITrl itrl = o as ITrl;
                    QueryTrl query = o as QueryTrl;

                    if (query != null)
                    {
                        ExportObjectData exportObject = new ExportObjectData(this.entryPointType, itrl, xml);
                        // i is the index in trlList, so every query after the first entry appends
                        // to the same output file; for example, trlList [query, query] gives
                        // FileAppend false and then true.
                        exportObject.FileAppend = i > 0;

                        exportObject.OnTableDone += new EventHandler(Trl_OnTableDone);
                        exportObject.OnTableUpdate += new EventHandler(Trl_OnTableUpdate);
                        exportObject.TableName = TABLE_NAME_QUERY;

                        lock (this.exportList)
                        {
                            (this.exportList).Add(exportObject);
                        }
                        continue;
                    }

                    TrlParser parser = new TrlParser(itrl);
                    if (parser.Type == itrl.Connection.SchemaTrl.Parser.Type)
                    {
                        // ResolveTrlName gives this connection's trl type names for table, view
                        // and synonym lists. These names are compared with the type of each child
                        // list in the schema.
                        string tableType = ((Connection)itrl.Connection).Scheme.ResolveTrlName(itrl.Connection, ToadObjectType.Table);
                        string viewType = ((Connection)itrl.Connection).Scheme.ResolveTrlName(itrl.Connection, ToadObjectType.View);
                        string synonymType = ((Connection)itrl.Connection).Scheme.ResolveTrlName(itrl.Connection, ToadObjectType.Synonym);

                        foreach (ITrl trl in ((ITrlList)itrl).GetTrls())
                        {
                            ITrlList list = trl as ITrlList;

                            if (list != null)
                            {
                                TrlParser listParser = new TrlParser(trl);
                                // Only one type branch handles a list: continue skips the view and
                                // synonym checks once the tables branch has run.
                                if (this.userIncludesTables && listParser.Type == tableType)
                                {
                                    foreach (ITrl listTrl in list.GetTrls())
                                    {
                                        if (this.cancelled)
                                        {
                                            break;
                                        }

                                        TrlParser tableListParser = new TrlParser(listTrl);
                                        ExportObjectData exportObject = new ExportObjectData(this.entryPointType, listTrl, xml);

                                        // The schema name becomes the subdirectory for this item's
                                        // file. For tables, invalid path characters are replaced
                                        // with '_' before the rooted-path check.
                                        string appendDirectory = tableListParser.Schema;
                                        char[] invalids = System.IO.Path.GetInvalidPathChars();
                                        //remove invalid chars from the directory name so the files can be written
                                        foreach (char ch in invalids)
                                        {
                                            appendDirectory = appendDirectory.Replace(ch, '_');
                                        }

                                        // A rooted schema name, such as a file path, is cut down
                                        // to its last segment; for example, C:\data\sales.db
                                        // becomes sales.db. If that throws, the name becomes ODBC
                                        // followed by the next counter value.
                                        if (System.IO.Path.IsPathRooted(appendDirectory))
                                        {
                                            //if path is rooted, use only the filename if it is valid...
                                            try
                                            {
                                                appendDirectory = System.IO.Path.GetFileName(appendDirectory);
                                            }
                                            catch (Exception ex)
                                            {
                                                n++;
                                                appendDirectory = "ODBC"+n.ToString();
                                            }
                                        }
                                        exportObject.AppendDirectory = appendDirectory;

                                        exportObject.SchemaName = tableListParser.Schema;
                                        // UserName is the second element of Extra when there is
                                        // one, and empty otherwise.
                                        exportObject.UserName = tableListParser.Extra != null && tableListParser.Extra.Length > 1 ? tableListParser.Extra[1] : string.Empty;
                                        exportObject.TableName = tableListParser.DatabaseObject;

                                        exportObject.OnTableDone += new EventHandler(this.Trl_OnTableDone);
                                        exportObject.OnTableUpdate += new EventHandler(this.Trl_OnTableUpdate);

                                        lock (this.exportList)
                                        {
                                            (this.exportList).Add(exportObject);
                                        }
                                    }
                                    continue;
                                }

                                // Views handle directories the same way as tables, except that the
                                // rooted-path check runs before invalid characters are replaced.
                                if (this.userIncludesViews && listParser.Type == viewType)
                                {
                                    foreach (ITrl listTrl in list.GetTrls())
                                    {
                                        if (this.cancelled)
                                        {
                                            break;
                                        }

                                        TrlParser viewListParser = new TrlParser(listTrl);
                                        ExportObjectData exportObject = new ExportObjectData(this.entryPointType, listTrl, xml);

                                        string appendDirectory = viewListParser.Schema;
                                        if (System.IO.Path.IsPathRooted(appendDirectory))
                                        {
                                            //if path is rooted, use only the filename if it is valid...
                                            try
                                            {
                                                appendDirectory = System.IO.Path.GetFileName(appendDirectory);
                                            }
                                            catch (Exception ex)
                                            {
                                                n++;
                                                appendDirectory = "ODBC" + n.ToString();
                                            }
                                        }
                                        char[] invalids = System.IO.Path.GetInvalidPathChars();
                                        foreach (char ch in invalids)
                                        {
                                            appendDirectory = appendDirectory.Replace(ch, '_');
                                        }
                                        exportObject.AppendDirectory = appendDirectory;

                                        exportObject.SchemaName = viewListParser.Schema;
                                        exportObject.UserName = viewListParser.Extra != null && viewListParser.Extra.Length > 1 ? viewListParser.Extra[1] : string.Empty;
                                        exportObject.TableName = viewListParser.DatabaseObject;

                                        exportObject.OnTableDone += new EventHandler(this.Trl_OnTableDone);
                                        exportObject.OnTableUpdate += new EventHandler(this.Trl_OnTableUpdate);

                                        lock (this.exportList)
                                        {
                                            (this.exportList).Add(exportObject);
                                        }
                                    }
                                    continue;
                                }

                                // Only synonyms that QueryBuilder.IsTypeSupported accepts become
                                // items. No continue is needed here, since this is the last type
                                // check.
                                if (this.userIncludesSynonyms && listParser.Type == synonymType)
                                {
                                    foreach (ITrl listTrl in list.GetTrls())
                                    {
                                        if (this.cancelled)
                                        {
                                            break;
                                        }

                                        if (Quest.Toad.QueryBuilder.QueryBuilder.IsTypeSupported(listTrl))
                                        {
                                            TrlParser synonymListParser = new TrlParser(listTrl);
                                            ExportObjectData exportObject = new ExportObjectData(this.entryPointType, listTrl, xml);

                                            string appendDirectory = synonymListParser.Schema;
                                            if (System.IO.Path.IsPathRooted(appendDirectory))
                                            {
                                                //if path is rooted, use only the filename if it is valid...
                                                try
                                                {
                                                    appendDirectory = System.IO.Path.GetFileName(appendDirectory);
                                                }
                                                catch (Exception ex)
                                                {
                                                    n++;
                                                    appendDirectory = "ODBC" + n.ToString();
                                                }
                                            }
                                            char[] invalids = System.IO.Path.GetInvalidPathChars();
                                            foreach (char ch in invalids)
                                            {
                                                appendDirectory = appendDirectory.Replace(ch, '_');
                                            }
                                            exportObject.AppendDirectory = appendDirectory;

                                            exportObject.SchemaName = synonymListParser.Schema;
                                            exportObject.UserName = synonymListParser.Extra != null && synonymListParser.Extra.Length > 1 ? synonymListParser.Extra[1] : string.Empty;
                                            exportObject.TableName = synonymListParser.DatabaseObject;

                                            exportObject.OnTableDone += new EventHandler(this.Trl_OnTableDone);
                                            exportObject.OnTableUpdate += new EventHandler(this.Trl_OnTableUpdate);

                                            lock (this.exportList)
                                            {
                                                (this.exportList).Add(exportObject);
                                            }
                                        }
                                    }
                                }

                                // Stops walking the remaining child lists once cancelled; the
                                // outer loop checks the flag again.
                                if (this.cancelled)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A single table, view or other object trl gives one item, named from its
                        // own parser.
                        ExportObjectData exportObject = new ExportObjectData(this.entryPointType, itrl, xml);
                        exportObject.OnTableDone += new EventHandler(Trl_OnTableDone);
                        exportObject.OnTableUpdate += new EventHandler(Trl_OnTableUpdate);
                        exportObject.SchemaName = parser.Schema;
                        exportObject.UserName = parser.Extra != null && parser.Extra.Length > 1 ? parser.Extra[1] : string.Empty;
                        exportObject.TableName = parser.DatabaseObject;
                        lock (this.exportList)
                        {
                            (this.exportList).Add(exportObject);
                        }
                    }
                    if (this.cancelled)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Exports one item. It is recorded in exportedList before it runs, so it appears in the
        /// summary even if it fails. The finally block brings back the limit choice, logs the
        /// outcome and decides whether the run goes on.
        /// </summary>
        private void Export(ExportObjectData exportObject, Dictionary<IConnection, System.Data.IDbConnection> connections)
        {
            lock (this.exportedList)
            {
                // Guards against a duplicate entry, since Cancel may already have added this item.
                if (!exportedList.Contains(exportObject))
                {
                    this.exportedList.Add(exportObject);
                }
            }

            if (exportObject != null)
            {
                if (this.verbose)
                {
                    this.WriteLog(string.Format("BEGIN {0} :", exportObject.TableName), DateTime.Now);
                }
                this.LogEvent(this.EXPORT_SUMMARY_BEGIN_1, exportObject.SummaryName);

                try
                {
                    // The previous item's answer is handed in before Begin, so an All answer given
                    // once covers every later item.
                    exportObject.ExcelLimitDialogResult = this.excelLimitDialogResult;
                    exportObject.Begin(LogEventFromObject, connections, this);
                }
                finally
                {
                    this.excelLimitDialogResult = exportObject.ExcelLimitDialogResult;

                    // Only AddAsNeededAll and SkipObjectAll are carried over; any other answer is
                    // reset to None before the next item starts.
                    if (this.excelLimitDialogResult != ExcelLimitDialogResult.AddAsNeededAll &&
                        this.excelLimitDialogResult != ExcelLimitDialogResult.SkipObjectAll)
                        this.excelLimitDialogResult = ExcelLimitDialogResult.None;

                    if (this.verbose)
                    {
                        this.WriteLog(string.Format("END {0} : ", exportObject.TableName), DateTime.Now);
                    }

                    if (exportObject.Exception == null)
                    {
                        this.LogEvent(this.EXPORT_SUMMARY_END_1, exportObject.SummaryName);
                    }
                    else
                    {
                        LogEvent(this.EXPORT_SUMMARY_END_ERROR_2, exportObject.SummaryName, exportObject.Exception.Message);
                        this.LogEvent(exportObject.Exception.StackTrace);
                        string indentation = "  ";
                        this.exception = exportObject.Exception.InnerException;
                        Exception innerException = exportObject.Exception.InnerException;
                        while (innerException != null)
                        {
                            LogEvent(indentation + innerException.Message);
                            LogEvent(indentation + innerException.StackTrace);
                            innerException = innerException.InnerException;
                            indentation += "  ";
                        }
                    }

                    // An out-of-memory error shows an OK warning. If this is the only item, or
                    // every item has now started, an OK message is shown; otherwise a Yes/No
                    // continue prompt appears. For example, with 3 items a failure on the second
                    // asks, while a failure on the third just informs. OK or No cancels the rest,
                    // and suppressed dialogs leave the result at Yes.
                    if (exportObject.Exception != null)
                    {
                        this.hadError = true;
                        this.exception = exportObject.Exception;
                        DialogResult result = DialogResult.Yes;
                        OutOfMemoryException outEx = this.exception as OutOfMemoryException;
                        if (outEx != null && !this.SupressDialogs)
                        {
                            result = ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, 
                                EXPORT_DATA_ERROR, outEx.Message + "  " + this.EXPORT_OUT_OF_MEMORY_ERROR);
                        }
                        else if (!this.SupressDialogs)
                        {
                            if (this.exportList.Count == 1 || this.exportedList.Count == this.exportList.Count)
                            {
                                result = ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning,
                                    EXPORT_ERROR_CANCEL, exportObject.Exception.Message + "  Export is cancelled.");
                            }
                            else
                            {
                                result = ConfirmationForm.Show(Confirmations.ExportErrorContinue, ConfirmationButtons.YesNo, SystemIcons.Warning, 
                                    EXPORT_DATA_ERROR,
                                    string.Format(this.EXPORT_ERROR_CONTINUE_1, exportObject.SummaryName),
                                    null, exportObject.Exception.Message);
                            }
                        }
                        if (result == DialogResult.No || result == DialogResult.OK)
                        {
                            this.Cancel();
                        }
                    }

                    // A CancelExport answer stops everything: each pending item is cancelled and
                    // moved to exportedList, and exportList is emptied. The locks are taken
                    // exportList first and exportedList second, the same order Cancel uses.
                    if (exportObject.ExcelLimitDialogResult == ExcelLimitDialogResult.CancelExport)
                    {
                        cancelled = true;
                        lock (this.exportList)
                        {
                            lock (this.exportedList)
                            {
                                foreach (ExportObjectData eod in this.exportList)
                                {
                                    eod.Cancel();
                                    if (!this.exportedList.Contains(eod))
                                        this.exportedList.Add(eod);
                                }
                                this.exportList.Clear();
                            }
                        }
                    }
                }
                // Rethrown only after the finally block's bookkeeping, so ExportThread's loop ends
                // the run.
                if (exportObject.Exception is WizardAbortException)
                {
                    throw exportObject.Exception;
                }
            }
        }

        private void DataTable_OnTableDone(object sender, EventArgs e)
        {
        }

        private void DataTable_OnTableUpdate(object sender, EventArgs e)
        {
        }

        private void Trl_OnTableDone(object sender, EventArgs e)
        {
        }

        private void Trl_OnTableUpdate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Finishing sequence. It disposes the spreadsheet writer instances tied to this engine,
        /// signals the named event, raises OnTablesDone, copies exportedList into
        /// OuterExportedList, and then either shows the finished form or clears exportedList.
        /// </summary>
        private void TablesDone(bool hadError)
        {
            Writers.WriterExcelInstance.DisposeInstances(this);

            try
            {
                // Set releases one engine blocked in ProcessExportData's WaitOne, since the event
                // resets itself automatically. If no such event exists, the exception is ignored.
                EventWaitHandle exportEngineEventWaitHandle = EventWaitHandle.OpenExisting("Toad.ExportEngineThread");
                exportEngineEventWaitHandle.Set();
            }
            catch (WaitHandleCannotBeOpenedException handleException)
            {
            }
            
            try
            {
                ExportEngineEventArgs e = new ExportEngineEventArgs(hadError);
                if (this.tablesDoneHandler != null)
                {
                    this.tablesDoneHandler(this, e);
                }

                this.exportList.Clear();

                if (this.outerExportedList != null)
                {
                    this.outerExportedList.Clear();
                    foreach (StatusObject status in this.exportedList)
                    {
                        this.outerExportedList.Add(status);
                    }
                }

                // The finished form must run on the UI thread. From the export thread it is posted
                // with BeginInvoke, so it runs after TablesDone has returned.
                if (!this.SupressDialogs)
                {
                    if (Global.InvokeRequired)
                        Global.MainForm.BeginInvoke(new MethodInvoker(ShowFinishedForm));
                    else
                        ShowFinishedForm();
                }
                else
                {
                    this.exportedList.Clear();
                }
            }
            finally
            {
                // A full collection is forced only after an out-of-memory failure. The handler is
                // dropped so that a later run of this engine does not call earlier subscribers.
                if (hadError && this.exception is OutOfMemoryException)
                    System.GC.Collect();
                this.tablesDoneHandler = null;
            }
        }

        /// <summary>
        /// The dialog is shown for wizard runs, after any warning or error, or for VersionControl
        /// runs where some item's StatusFileName exists on disk. Otherwise exportedList is just
        /// cleared.
        /// </summary>
        private void ShowFinishedForm()
        {
            bool showDialog = this.entryPointType == EntryPointType.ExportWizard || this.hadWarning || this.hadError;

            if (!showDialog && this.entryPointType == EntryPointType.VersionControl &&
                this.exportedList != null)
            {
                foreach (ExportObjectData eod in this.exportedList)
                {
                    if (!string.IsNullOrEmpty(eod.StatusFileName) &&
                            File.Exists(eod.StatusFileName))
                    {
                        showDialog = true;
                        break;
                    }
                }
            }
            if (showDialog)
            {
                List<StatusObject> showExportedList = new List<StatusObject>();
                foreach(StatusObject so in this.exportedList)
                {
                    // Items whose StatusState is "Unknown" are left out of the list shown in the
                    // dialog.
                    if(so.StatusState!="Unknown")
                        showExportedList.Add(so);
                }
                ConfirmationForm.Show(Confirmations.ExportFinished, ConfirmationButtons.OK, 
                    SystemIcons.Information, Global.GetString(typeof(ExportEngine), "Export Finished"),
                    Global.GetString(typeof(ExportEngine), "Export data summary results:"), null, 
                    new FinishedControl(showExportedList, null, this.summary, this.hadWarning, this.hadError));
            }
            else
            {
                this.exportedList.Clear();
            }
        }

        private Regex connExp = new Regex("[a-zA-Z0-9]+://[^@]*@[^/]*");

        /// <summary>
        /// Filled by CheckXmlAgainstCurrentConnection and read by ReplaceConnection.
        /// </summary>
        private string orgConnStr;
        private string currConnStr;
        private bool useCurrentConn;

        /// <summary>
        /// When true, ReplaceConnection swaps the template's connection prefix for the current one.
        /// It does nothing unless CheckXmlAgainstCurrentConnection has first filled both prefixes.
        /// </summary>
        public bool UseCurrentConnection
        {
            get 
            {
                return this.useCurrentConn;
            }
            set
            {
                this.useCurrentConn = value;
            }
        }

        /// <summary>
        /// Returns true only when the template and the current connection both yield a prefix and
        /// the two compare equal under the culture-sensitive string.CompareTo. With no current
        /// connection, currConnStr keeps its earlier value.
        /// </summary>
        public bool CheckXmlAgainstCurrentConnection()
        {
            orgConnStr = connExp.Match(this.xmlCommand).Value;

            if (Global.CurrentConnection != null)
            {
                currConnStr = connExp.Match(Global.CurrentConnection.TypeTrlPath).Value;
            }
            if (!string.IsNullOrEmpty(orgConnStr) && !string.IsNullOrEmpty(currConnStr) && 
                orgConnStr.CompareTo(currConnStr)==0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// string.Replace changes every occurrence of the template prefix, not just the first one,
        /// so every trl in the template moves to the current connection.
        /// </summary>
        private void ReplaceConnection()
        {
            //if current connection is set as connection in export templates, replace connection
            if (useCurrentConn && !string.IsNullOrEmpty(orgConnStr) && !string.IsNullOrEmpty(currConnStr))
            {
                WriteLog(Global.GetString(typeof(ExportEngine), "Replacing the connection {0} in template with current connection {1}.", orgConnStr, currConnStr), DateTime.Now);

                string newXml = xmlCommand.Replace(orgConnStr, currConnStr);
                this.xmlCommand = newXml;
            }
        }

        private void ProcessXml()
        {
            //replacement of connection string happens before any other preprocessing
            this.ReplaceConnection();

            if (this.xmlCommand == null || this.xmlCommand.Length == 0)
                return;

            var doc = new XmlDocument();

            doc.InnerXml = this.xmlCommand;
            var rootElem = doc.DocumentElement;

            var exportNodes = rootElem.SelectNodes("/ExportList/Quest.Toad.ImportExport.ExportEngine");
            if (exportNodes.Count == 0)
            {
                exportNodes = doc.SelectNodes("/Quest.Toad.ImportExport.ExportEngine");
            }

            foreach (XmlNode exportNode in exportNodes)
            {
                this.ProcessExportData(exportNode);
                this.BuildExportList(exportNode.InnerXml);
            }
        }

        /// <summary>
        /// Reads the node's FileConfiguration and, for ExcelInstance formats, makes engines take
        /// turns. The first engine creates the named event unsignaled; a later engine opens it and
        /// blocks in WaitOne until the first one's TablesDone calls Set. Once excelWaitHandle is
        /// held, later nodes do not wait again.
        /// </summary>
        private void ProcessExportData(XmlNode exportNode)
        {
            var fileConfigurationNode = exportNode.SelectSingleNode("FileConfiguration");
            var fileTypeAttribute = fileConfigurationNode != null ? fileConfigurationNode.Attributes.GetNamedItem("FileFormatType") : null;
            this.fileformatType = fileTypeAttribute.Value;

            if (fileTypeAttribute.Value.StartsWith(FileFormatType.ExcelInstance.ToString()) && this.excelWaitHandle == null)
            {
                try
                {
                    EventWaitHandle exportEngineEventWaitHandle = EventWaitHandle.OpenExisting("Toad.ExportEngineThread");
                    exportEngineEventWaitHandle.WaitOne();
                    this.excelWaitHandle = exportEngineEventWaitHandle;
                }
                catch (WaitHandleCannotBeOpenedException handleException)
                {
                    // The handle is kept in a field so the named event stays alive while this
                    // engine runs.
                    this.excelWaitHandle = new EventWaitHandle(false, EventResetMode.AutoReset, "Toad.ExportEngineThread");
                }
            }

            // The engine's ToString is its full type name, which is the element name used in the
            // XPath queries above. Sources are read in the order schemas, tables, queries, query
            // files, and that order carries into trlList.
            if (this.ToString() == exportNode.Name)
            {
                this.ProcessSchemas(exportNode.SelectSingleNode("Schemas"));
                this.ProcessNode(exportNode.SelectSingleNode("Tables"));
                this.ProcessNode(exportNode.SelectSingleNode("Queries"));
                this.ProcessNode(exportNode.SelectSingleNode("QueryFiles"));
            }

            // The target file is checked after the sources are parsed, so a failed delete cancels
            // a run whose trls are already listed.
            if (fileConfigurationNode != null)
                CheckFile(fileConfigurationNode);                
        }

        /// <summary>
        /// With overwrite on and clipboard off, deletes the existing target file before the export;
        /// for example, directory C:\out, name data and extension csv give C:\out\data.csv. accdb
        /// and mdb targets return early. bool.Parse throws on values other than True or False.
        /// </summary>
        private void CheckFile(XmlNode node)
        {
            var fileNameRaw = string.Empty;
            var fileDirRaw = string.Empty;
            var fileExtensionRaw = string.Empty;
            var clipboard = false;
            var overwrite = false;

            foreach (XmlAttribute attribute in node.Attributes)
            {
                switch (attribute.Name)
                {
                    case "FileName":
                        fileNameRaw = attribute.Value;
                        break;
                    case "FileDirectory":
                        fileDirRaw = attribute.Value;
                        break;
                    case "FileExtension":
                        fileExtensionRaw = attribute.Value;
                        break;
                    case "FileOverwrite":
                        overwrite = bool.Parse(attribute.Value);
                        break;
                    case "Clipboard":
                        clipboard = bool.Parse(attribute.Value);
                        break;
                }
            }

            if (fileExtensionRaw.Equals("accdb", StringComparison.InvariantCultureIgnoreCase) ||
                fileExtensionRaw.Equals("mdb", StringComparison.InvariantCultureIgnoreCase))
                return;

            if (overwrite && !clipboard)
            {
                string fileName = Path.Combine(fileDirRaw, fileNameRaw + "." + fileExtensionRaw);
                if (File.Exists(fileName))
                {
                    try
                    {
                        File.Delete(fileName);
                    }
                    catch (IOException ioe)
                    {
                        // A file that cannot be deleted cancels the run and records the error. The
                        // build loops and the export loop stop on the cancelled flag.
                        if (!this.SupressDialogs)
                        {
                            ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error,
                                EXPORT_DATA_ERROR, ioe.Message + "  " + this.EXPORT_ERROR_CANCEL);
                        }
                        this.Cancel();
                        (this).hadError = true;
                        this.exception = ioe;
                    }
                }
            }
        }

        /// <summary>
        /// Each flag is true only when its attribute's text is exactly "True", the way
        /// bool.ToString writes it; a lowercase "true" or a missing attribute turns that type off,
        /// tables included.
        /// </summary>
        private void ProcessSchemas(XmlNode node)
        {
            if (node != null && node.Name == "Schemas")
            {
                XmlAttribute tablesAttribute = node.Attributes["Tables"];
                XmlAttribute viewsAttribute = node.Attributes["Views"];
                XmlAttribute synonymsAttribute = node.Attributes["Synonyms"];

                this.userIncludesTables = tablesAttribute != null && tablesAttribute.Value == true.ToString();
                this.userIncludesViews = viewsAttribute != null && viewsAttribute.Value == true.ToString();
                this.userIncludesSynonyms = synonymsAttribute != null && synonymsAttribute.Value == true.ToString();

                this.ProcessNode(node);
            }
        }

        /// <summary>
        /// Queries and QueryFiles may name their own connection through ConnectionTypeTrl;
        /// otherwise the current connection is used. Child nodes are handled by element name, and
        /// names not listed below are ignored.
        /// </summary>
        private void ProcessNode(XmlNode node)
        {
            if (node == null)
                return;

            Connection connection = Global.CurrentConnection;

            if (node.Name == "Queries" || node.Name == "QueryFiles")
            {
                XmlNode connectionType = node.Attributes.GetNamedItem("ConnectionTypeTrl");
                if (connectionType != null && !string.IsNullOrEmpty(connectionType.Value))
                {
                    ITrl connectionTypeTrl = TrlScheme.CreateTrl(connectionType.Value, true);
                    if (connectionTypeTrl != null)
                    {
                        connection = (Connection)connectionTypeTrl.Connection;
                    }
                }
            }

            if (connection != null)
                this.LogEvent("Export using connection: {0}", connection.Description);

            foreach (XmlNode subNode in node.ChildNodes)
            {
                switch (subNode.Name)
                {
                    case "Query":
                        string schema = connection.LastSchema;
                        string query = string.Empty;
                        if (subNode.ChildNodes.Count > 0)
                        {
                            XmlNode defaultSchema = subNode.Attributes.GetNamedItem("DefaultSchema");
                            // A DefaultSchema attribute overrides the connection's LastSchema for
                            // this query.
                            schema = defaultSchema != null && defaultSchema.Value != null ? defaultSchema.Value : connection.LastSchema;
                            query = subNode.ChildNodes[0].InnerText;
                        }

                        this.ProcessQuery(schema, connection, query);
                        break;
                    case "QueryFile":
                        var queryFileNode = subNode.Attributes.GetNamedItem("FilePath");
                        var sql = string.Empty;
                        // The file's text comes from ExportWizard.GetSql and runs under the
                        // connection's LastSchema.
                        sql = ExportWizard.GetSql(queryFileNode.Value);
                        this.ProcessQuery(connection.LastSchema, connection, sql);
                        break;
                    case "Table":
                        this.ProcessTable(subNode);
                        break;
                    case "Schema":
                        this.ProcessSchema(subNode);
                        break;
                    case "Tablespace":
                        ProcessTablespace(subNode);
                        break;
                }
            }
        }

        /// <summary>
        /// Splits the script into parser chunks. Blank, Comment and SqlPlusCommand chunks are
        /// dropped, and each other chunk with text becomes a QueryTrl with its matched parameters;
        /// for example, two statements with a comment between them give two QueryTrl entries. The
        /// borrowed normal connection is rolled back and released in finally.
        /// </summary>
        private void ProcessQuery(string schema, Connection connection, string query)
        {
            bool heterogenous = false; 
            IDbConnection glue = null;
            if (heterogenous)
            {
                connection = (Connection)Provider.GetHeterogeneousConnection();
                glue = connection.Db(ConnectionType.Normal);
            }
            else
            {
                glue = connection.Db(ConnectionType.Normal);
            }

            try
            {

                foreach (IParserChunk chunk in connection.Parser.Chunks(query))
                {
                    switch (chunk.ChunkType)
                    {
                        case Quest.QP5.ChunkTypes.Blank:
                        case Quest.QP5.ChunkTypes.Comment:
                        case Quest.QP5.ChunkTypes.SqlPlusCommand:
                            break;
                        default:
                            string sqlst = chunk.Text.Trim();
                            if (!string.IsNullOrEmpty(sqlst))
                            {
                                QueryTrl trl = new QueryTrl(schema, sqlst, GetParams(connection, sqlst), connection);
                                this.trlList.Add(trl);
                            }
                            break;
                    }
                }
            }
            finally
            {
                connection.RollbackConnection(glue);
                connection.Release(glue);
            }
        }

        /// <summary>
        /// Asks SqlFunction which parameters the SQL uses and takes the first supplied parameter
        /// with the same name for each one; for example, if the SQL uses a and b but only b is
        /// supplied, the result is [b]. Parameters must be set whenever a statement has parameters.
        /// </summary>
        private List<IDataParameter> GetParams(Connection connection, string sql)
        {
            List<IDataParameter> ret = new List<IDataParameter>();

            object[] p = SqlFunction.EvaluateParameters(connection, sql);

            foreach (IDataParameter param in p)
            {
                foreach (IDataParameter inParam in this.parameters)
                {
                    if (inParam.ParameterName == param.ParameterName)
                    {
                        ret.Add(inParam);
                        break;
                    }
                }
            }
            return ret;
        }

        private SpecialExecuteContext CheckContext(Connection connection, IDbConnection dbConnection,
            IParserChunk chunk, Quest.QP5.IParsable piece, string sql)
        {
            SpecialExecuteContext specialExecuteContext = new SpecialExecuteContext(connection);
            specialExecuteContext.DbConnection = dbConnection;
            specialExecuteContext.AllowProcessing = false;
            try
            {
                specialExecuteContext.Processing =
                    SpecialExecuteContext.SpecialExecuteProcessing.PassThrough;
                specialExecuteContext.Chunk = chunk;
                if (piece != null)
                {
                    foreach (IParserChunk childChunk in connection.Parser.Chunks(sql))
                    {
                        specialExecuteContext.Chunk = childChunk;
                        break;
                    }
                }
                specialExecuteContext.SetSql(sql);
                specialExecuteContext.Parameters = null;
                specialExecuteContext.Result = null;
                connection.SpecialExecute(specialExecuteContext);
            }
            catch (Quest.Toad.Exceptions.DatabaseException dataEx)
            {
                specialExecuteContext.Processing =
                    SpecialExecuteContext.SpecialExecuteProcessing.Ignore;
            }

            return specialExecuteContext;
        }

        private void ProcessTable(XmlNode node)
        {
            if (node.InnerText.Length > 0)
            {
                ITrl trl = TrlScheme.CreateTrl(node.InnerText, true);
                // An ODBC trl whose text ends with a slash is created again without that slash,
                // and the second result replaces the first.
                if (trl != null && trl.Connection.Type == "Odbc" && node.InnerText.EndsWith(@"/"))
                {
                    trl = TrlScheme.CreateTrl(node.InnerText.Substring(0, node.InnerText.Length - 1), true);
                }

                // An unparsable trl is skipped. The log line is written only when dialogs are not
                // suppressed.
                if (trl == null)
                {
                    if (!this.SupressDialogs)
                    {
                        this.LogEvent(this.INVALID_TRL_0, node.InnerText);
                    }
                    return;
                }
                this.trlList.Add(trl);
            }
        }

        private void ProcessSchema(XmlNode node)
        {
            if (node.InnerText.Length > 0)
            {
                // A schema trl is expanded later, in BuildTrlExportList, into its child lists.
                ITrl trl = TrlScheme.CreateTrl(node.InnerText, true);
                this.trlList.Add(trl);
            }
        }

        private static void ProcessTablespace(XmlNode node)
        {
        }

        #region IBackgroundTask Members
        private string description;
        /// <summary>
        /// Building takes precedence over waiting. Otherwise the text last formatted in
        /// ExportThread is shown.
        /// </summary>
        public string Description
        {
            get
            {
                if (this.building)
                {
                    return DESC_BUILDING;
                }
                else if (this.waiting)
                {
                    return this.DESC_WAITING;
                }
                else
                {
                    return this.description;
                }
            }
        }

        public bool CanCancel
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Reports -1 while building or after a cancel, and the item count otherwise.
        /// </summary>
        public int TotalSteps
        {
            get
            {
                return (this.building || this.cancelled) ? -1 : this.totalSteps;
            }
        }

        /// <summary>
        /// Capped at totalSteps; for example, 6 finished steps against 5 total report 5.
        /// </summary>
        public int FinishedSteps
        {
            get
            {
                return (this.building || this.cancelled) ? -1 : Math.Min(this.finishedSteps, this.totalSteps);
            }
        }
        #endregion

        #region Custom methods
        public bool Verbose
        {
            get
            {
                return this.verbose;
            }
            set
            {
                this.verbose = value;
            }
        }

        /// <summary>
        /// Can be called from the UI or, on the export thread, from Export and CheckFile. Items
        /// that have not started are cancelled and added to exportedList so they show in the
        /// summary; started ones are cancelled unless already Finished. The locks are taken
        /// exportList first, then exportedList.
        /// </summary>
        public void Cancel()
        {
            this.cancelled = true;
            lock (this.exportList)
            {
                lock (this.exportedList)
                {
                    foreach (ExportObjectData eo in this.exportList)
                    {
                        if (!this.exportedList.Contains(eo))
                        {
                            eo.Cancel();
                            this.exportedList.Add(eo);
                        }
                        else if (eo.State != ObjectDataState.Finished)
                            eo.Cancel();
                    }
                    this.exportList.Clear();
                }
            }
            this.waiting = false;
        }

        public bool Processing
        {
            get
            {
                return processing;
            }
        }

        /// <summary>
        /// Adds and removes subscribers without a lock. Each pass combines with the delegate it
        /// read and retries CompareExchange until no other thread has changed the field in between.
        /// </summary>
        public event EventHandler OnTablesDone
        {
            add
            {
                EventHandler current = this.tablesDoneHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler combined = (EventHandler)Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.tablesDoneHandler, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                EventHandler current = this.tablesDoneHandler;
                EventHandler previous;
                do
                {
                    previous = current;
                    EventHandler remaining = (EventHandler)Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.tablesDoneHandler, remaining, previous);
                }
                while (current != previous);
            }
        }

        public bool HadError
        {
            get
            {
                return this.hadError;
            }
        }

        /// <summary>
        /// The most recent failure recorded: a template error, an item's exception or a failed file
        /// delete.
        /// </summary>
        public Exception ExportException
        {
            get
            {
                return exception;
            }
        }

        List<StatusObject> outerExportedList;
        /// <summary>
        /// Caller-owned list that TablesDone fills with the contents of exportedList. Setting a new
        /// list clears the previous one first.
        /// </summary>
        public List<StatusObject> OuterExportedList
        {
            get
            {
                return this.outerExportedList;
            }
            set
            {
                if (this.outerExportedList != null)
                {
                    this.outerExportedList.Clear();
                }
                this.outerExportedList = value;
            }
        }

        /// <summary>
        /// Supplies the values that GetParams matches by name for each parsed statement.
        /// </summary>
        public List<IDataParameter> Parameters
        {
            get
            {
                return this.parameters;
            }
            set
            {
                this.parameters = value;
            }
        }
        #endregion
    }
}
