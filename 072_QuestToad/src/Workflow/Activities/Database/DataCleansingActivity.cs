/*
 * Runs a data cleansing project file as a workflow step. Execute reads the project and
 * deserializes it into a CleansingEngine, picks a database connection and binds the engine's SQL
 * variables. It then asks the engine to export to a temporary CSV file, to a Local Storage table
 * or snapshot, or to both. Completion is handled in engine_Export_Done, which logs errors or
 * per-action summaries, stores the summed row count in the first variable and moves the temporary
 * CSV to the final report name. The engine, service and tempName fields carry state from Execute
 * into that handler. result is the status Execute returns, and the handler switches it to Closed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using Quest.Toad.Processing;
using System.Drawing;
using Quest.Toad.Db;
using System.Workflow.ComponentModel.Serialization;
using System.ComponentModel.Design;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ActionManagement;
using System.IO;
using System.ComponentModel;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Util;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Quest.Toad.Gui;
using Quest.Toad.Editor;
using Quest.Toad.LocalStorage;
using Quest.Toad.DataCleansing;
using Quest.Toad.Notification;
using Quest.Toad.Automation;
using Quest.Toad.Map;

namespace Quest.Toad.Workflow.Activities.Database
{
    [ToolBoxOrder(8)]
    [SnippetAttribute(typeof(DataCleansingActivitySnippet))]
    [Quest.Toad.Workflow.UI.InstanceNameBase("Clean_")]
    [System.ComponentModel.Designer(typeof(Quest.Toad.Workflow.Activities.Database.DataCleansingActivityDesigner))]
    [System.ComponentModel.ToolboxItem(typeof(DatabaseToolBoxItem))]
    [System.ComponentModel.Description("Execute a Toad Data Cleansing project file (.tdc) and export results to a file")]
    [System.Drawing.ToolboxBitmap(typeof(DataCleansingActivity), "DataCleansing.DataCleansingActivityImage.png")]
    [ToolboxCaption(typeof(DataCleansingActivity), "Clean Data")]
    [System.Workflow.ComponentModel.Compiler.ActivityValidator(typeof(DataCleansingActivityValidator))]
    public sealed class DataCleansingActivity : BaseRowCountActivity, IAttachment, IDatabaseActivity, IBackgroundTaskExtended
    {
        /// <summary>
        /// Connection used for the run. Execute replaces it with the parent activity when nested
        /// inside a DatabaseConnectionActivity, and OnClosed closes it.
        /// </summary>
        private DatabaseConnectionActivity dBConnectionActivity;
        private ToadWorkflowService service;
        /// <summary>
        /// Background task wrapper created on each Execute call. It is disposed by Execute's
        /// finally block or by Cancel, whichever runs first; both reset it to null so the other
        /// skips it.
        /// </summary>
        private BackgroundProcess process;
        private ConnectionDescription connectionDescription;
        /// <summary>
        /// Held in the form the property setter gets from ToadFile.GenerateRelativePath.
        /// </summary>
        private string dcFileName = string.Empty;
        private string dataCleansingXml = string.Empty;
        private string resultFileName = string.Empty;
        private string suffix = string.Empty;
        private bool fileOverwrite = true;
        /// <summary>
        /// Deserialized project, kept as a field because engine_Export_Done reads its Errors,
        /// ActionsToExecute and ExportActions after the export.
        /// </summary>
        private CleansingEngine engine;
        /// <summary>
        /// Status returned by Execute: set to Executing at the start of a run and to Closed by
        /// engine_Export_Done.
        /// </summary>
        private ActivityExecutionStatus result;
        private string databaseName = string.Empty;
        /// <summary>
        /// Defaults are snapshot on with truncation on, which matches the IsSnapshot setter forcing
        /// truncation whenever snapshot is switched on.
        /// </summary>
        private bool isSnapshot = true;
        private string tableName = string.Empty;
        private bool truncateTable = true;
        /// <summary>
        /// Final report path built in engine_Export_Done from ResultFileName and Suffix.
        /// </summary>
        private string generatedResultFileName = string.Empty;

        /// <summary>
        /// Creates a default connection so that the ConnectionDescription setter, which writes
        /// through to it, has a target.
        /// </summary>
        public DataCleansingActivity()
        {
            Connection = new DatabaseConnectionActivity();
        }

        /// <summary>
        /// Steps run in a fixed order: set the working directory, resolve the connection, load the
        /// project, connect, bind the SQL, subscribe to ExportDone, then start each requested
        /// export. Any exception goes to HandleException, and the background process is disposed in
        /// every case. The returned status is Closed only if engine_Export_Done has run by the time
        /// Execute returns; otherwise it is still Executing.
        /// </summary>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            try
            {
                if (Quest.Toad.Util.Global.BatchMode)
                {
                    ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
                }
                result = ActivityExecutionStatus.Executing;
                process = new BackgroundProcess(this);
                service = executionContext.GetService<ToadWorkflowService>();

                // Changing the current directory first makes a relative DataCleansingFileName
                // resolve against the script's folder. It also decides where the temporary CSV is
                // created below.
                if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                {
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                }
                // A parent connection activity takes precedence. ConnectionDescription is pushed
                // into the activity's own Connection only when there is no such parent and the
                // description text is non-empty.
                if (Parent != null && Parent is DatabaseConnectionActivity)
                {
                    Connection = Parent as DatabaseConnectionActivity;
                }
                else
                {
                    if (Connection != null && ConnectionDescription != null && !string.IsNullOrEmpty(ConnectionDescription.Description))
                    {
                        Connection.Connection = ConnectionDescription;
                    }
                }

                List<CommandResult> commandResults;
                string charsetName, fileContent;
                // OpenFile fills commandResults, fileContent and charsetName; fileContent is the
                // project XML deserialized next.
                ToadEditorFormat.OpenFile(null, null, DataCleansingFileName, out commandResults, out fileContent, out charsetName, null);
                XmlSerializer xs = new XmlSerializer(typeof(CleansingEngine));
                // The reader settings reject a DTD and resolve no external resources while the XML
                // is mapped to CleansingEngine.
                engine = (CleansingEngine)xs.Deserialize(System.Xml.XmlReader.Create(new StringReader(fileContent), new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }));
                if (MapValidation.IsAnalystsApp())
                {
                    bool bindvariable = false;
                    // Only in the analysts app is the connection flagged as XQuery, based on
                    // whether the engine's SQL is detected as XQuery SQL.
                    Connection.IsXQueryConnection = Quest.Toad.Util.SqlCheck.CheckforXQuerySQL(engine.SQL, engine.SQL, ref bindvariable);
                }
                // When OpenFile returns exactly two command results, the Result of the second one
                // becomes the engine's input table. With any other count, no input table is set
                // here.
                if (commandResults.Count == 2)
                {
                    engine.SetInputTable(commandResults[1].Result);
                }
                // When Connect returns false nothing is exported, and Execute returns the
                // Executing status without raising an error of its own.
                if (Connection.Connect(service, this))
                {
                    // Workflow variables are substituted into the SQL first. ProcessParameters
                    // then collects parameter values and may rewrite sql through ref, so the
                    // engine receives the final text together with the matching parameter array.
                    string sql = BindVariableCheck.SubstituteVarsAndCheck(this, BindVariableCheck.GetSql(engine.SQL, engine.SQL));
                    object[] parametersQuery = BindVariableCheck.ProcessParameters(this, SqlFunction.EvaluateParameters(Connection.DatabaseConnection, sql), ref sql);
                    engine.SQL = sql;
                    engine.AutomationBindParameters = parametersQuery;
                    engine.UsedByAutomation = true;
                    // The handler is attached before either ExportHelper call, so it can catch a
                    // completion raised during the export.
                    engine.ExportDone += new EventHandler(engine_Export_Done);
                    
                    service.LogMessage((int)MessageType.Info, Global.GetString(GetType(), "Executing {0} Data Cleansing", Name));

                    // The report is written first under a random name in the current directory
                    // with the extension changed to .csv (for example "abcdefgh.ijk" becomes
                    // "abcdefgh.csv"). engine_Export_Done later moves it to the resolved
                    // ResultFileName, so an existing target is only touched once the export has
                    // finished.
                    if (!string.IsNullOrEmpty(ResultFileName))
                    {
                        service.LogMessage((int)MessageType.Info, Global.GetString(GetType(), "Started generating report"));
                        tempName = Path.Combine(Directory.GetCurrentDirectory(), Path.ChangeExtension(Path.GetRandomFileName(), ".csv"));
                        engine.ExportHelper(tempName);
                    }

                    // Local Storage export runs only when both DatabaseName and TableName are set,
                    // whether or not a report file was also requested.
                    if (!string.IsNullOrEmpty(DatabaseName) && !string.IsNullOrEmpty(TableName))
                    {
                        service.LogMessage((int)MessageType.Info, Global.GetString(GetType(), "Start saving to Local Storage"));
                        // With truncation, an existing object of the other kind (a table when
                        // saving a snapshot, a snapshot when saving a table) only produces a
                        // warning and is replaced. Without truncation, any existing table or
                        // snapshot of that name stops the run with an exception. An existing
                        // object of the same kind raises nothing here when truncation is on.
                        if (IsSnapshot)
                        {
                            if (TruncateTable)
                            {
                                if (Quest.Toad.LocalStorage.LocalStorage.ObjectExists("TABLE", DatabaseName, TableName))
                                {
                                    service.LogMessage((int)MessageType.Warning, Global.GetString(GetType(), "Warning: A table and a snapshot cannot have the same name within one database in Local Storage. The existing table '{0}.{1}' is replaced by the new snapshot.",DatabaseName, TableName));
                                }
                            }
                            else
                            {
                                // This branch is reachable when TruncateTable was set false after
                                // IsSnapshot became true, because the IsSnapshot setter forces
                                // truncation only at the moment it is set.
                                if (Quest.Toad.LocalStorage.LocalStorage.ObjectExists("SNAPSHOT", DatabaseName, TableName))
                                {
                                    throw new Exception(Global.GetString(GetType(), "A table and a snapshot cannot have the same name within one database in Local Storage. The existing snapshot '{0}.{1}' cannot be replaced.", DatabaseName, TableName));
                                }
                                if (Quest.Toad.LocalStorage.LocalStorage.ObjectExists("TABLE", DatabaseName, TableName))
                                {
                                    throw new Exception(Global.GetString(GetType(), "A table and a snapshot cannot have the same name within one database in Local Storage. The existing table '{0}.{1}' cannot be replaced.", DatabaseName, TableName));
                                }
                            }
                        }
                        else
                        {
                            if (TruncateTable)
                            {
                                if (Quest.Toad.LocalStorage.LocalStorage.ObjectExists("SNAPSHOT", DatabaseName, TableName))
                                {
                                    service.LogMessage((int)MessageType.Warning, Global.GetString(GetType(), "Warning: A table and a snapshot cannot have the same name within one database in Local Storage. The existing snapshot '{0}.{1}' is replaced by the new table.", DatabaseName, TableName));
                                }
                            }
                            else
                            {
                                if (Quest.Toad.LocalStorage.LocalStorage.ObjectExists("SNAPSHOT", DatabaseName, TableName))
                                {
                                    throw new Exception(Global.GetString(GetType(), "A table and a snapshot cannot have the same name within one database in Local Storage. The existing snapshot '{0}.{1}' cannot be replaced.", DatabaseName, TableName));
                                }
                                if (Quest.Toad.LocalStorage.LocalStorage.ObjectExists("TABLE", DatabaseName, TableName))
                                {
                                    throw new Exception(Global.GetString(GetType(), "A table and a snapshot cannot have the same name within one database in Local Storage. The existing table '{0}.{1}' cannot be replaced.", DatabaseName, TableName));
                                }
                            }
                        }
                        // Reached only after the name-clash checks above have passed.
                        engine.ExportHelper(DatabaseName, IsSnapshot, TableName, TruncateTable);
                        service.LogMessage((int)MessageType.Info, Global.GetString(GetType(), "Saving to Local Storage is done"));
                    }
                }
            }
            catch (Exception e)
            {
                // Covers failures from reading the file, deserializing, connecting, binding and
                // the clash checks above.
                HandleException(e, service);
            }
            finally
            {
                // The null check covers the case where Cancel has already disposed the process.
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
            }
            return result;
        }

        /// <summary>
        /// Closes whichever activity Connection holds at that point. After Execute has adopted a
        /// parent, that is the parent connection activity.
        /// </summary>
        protected override void OnClosed(IServiceProvider provider)
        {
            Connection.CloseConnection();
        }

        /// <summary>
        /// Runs when the engine raises ExportDone. It relies on engine and service set by Execute,
        /// and on tempName when a CSV was exported.
        /// </summary>
        void engine_Export_Done(object sender, EventArgs e)
        {
            // Each engine error is logged as a separate exception. The success message appears
            // only when the error list is empty, but the action summaries and row count below are
            // logged either way.
            if (engine.Errors.Count > 0)
            {
                foreach (string msg in engine.Errors)
                {
                    service.LogError(new Exception(msg));
                }
            }
            else
            {
                service.LogMessage((int)MessageType.Info, Global.GetString(GetType(), "{0} Data Cleansing successfully complete.", Name));
            }
            // The row count is the sum over all executed actions; for example, actions reporting
            // 120 and 30 rows set the variable to 150.
            int totalRows = 0;
            foreach (CleansingAction cleansingAction in engine.ActionsToExecute)
            {
                service.LogMessage((int)MessageType.Info, Global.GetString(GetType(), "{0} - {1}", cleansingAction.Description, cleansingAction.ApplySummary));
                totalRows += Convert.ToInt32(cleansingAction.RowsProcessed);
            }
            // Assumes the activity has at least one variable; the first one receives the total.
            Variables[0].Variable_ObjectValue = totalRows;
            service.LogMessage((int)MessageType.Info, Global.GetString(typeof(DataCleansingActivity), "Row count variable {0} set to {1} rows", Variables[0].Variable_Name, Variables[0].Variable_ObjectValue));

            // This branch depends on the engine's ExportCsvFile, not on ResultFileName, and it
            // moves tempName, so it expects the temporary CSV to have been written.
            if (!string.IsNullOrEmpty(engine.ExportActions.ExportCsvFile))
            {
                // Variables are substituted into the target name, the result is made a full path,
                // and then Suffix is applied, so a suffix can give each run a distinct file name.
                generatedResultFileName = ToadFile.GenerateFullPath(BindVariableCheck.SubstituteVarsAndCheck(this, ResultFileName));
                generatedResultFileName = BindVariableCheck.GenerateSuffixBasedFileName(this, generatedResultFileName, Suffix);
                // With overwrite on, any existing file is deleted first so that File.Move, which
                // fails on an existing target, can proceed. With overwrite off, an existing file
                // raises an ApplicationException and the temporary CSV is left where it is.
                if (FileOverwrite)
                {
                    File.Delete(generatedResultFileName);
                }
                else
                {
                    if (File.Exists(generatedResultFileName))
                    {
                        throw new System.ApplicationException(Global.GetString(GetType(), "File {0} exists.", new object[] { generatedResultFileName }));
                    }
                }
                File.Move(tempName, generatedResultFileName);
                // Items[0] is the attachment, updated to the final path. The log message carries a
                // link that opens the file through service.OpenFile.
                Items[0].FileName = generatedResultFileName;
                service.LogMessage((int)MessageType.Info, Global.GetString(GetType(), "Report Finished, click <link> to view file."), Path.GetFileName(generatedResultFileName), ToadFile.GenerateFullPath(generatedResultFileName), service.OpenFile);
            }

            // Marks the activity finished; Execute returns this value if the handler ran before
            // Execute returned.
            result = ActivityExecutionStatus.Closed;
        }

        public override Type SnippetType()
        {
            return typeof(DataCleansingActivitySnippet);
        }

        /// <summary>
        /// Reads only the SQL from the project file and executes nothing. It returns empty when no
        /// file is set or the file does not exist. It uses ReadFile rather than OpenFile, so no
        /// command results or input table are involved, and a relative path resolves against the
        /// current directory at call time.
        /// </summary>
        internal string EngineSQL
        {
            get
            {
                if (string.IsNullOrEmpty(DataCleansingFileName))
                {
                    return string.Empty;
                }
                else
                {
                    if (!File.Exists(DataCleansingFileName))
                    {
                        return string.Empty;
                    }
                    string content = ToadEditorFormat.ReadFile(DataCleansingFileName);
                    XmlSerializer xs = new XmlSerializer(typeof(CleansingEngine));
                    return ((CleansingEngine)xs.Deserialize(System.Xml.XmlReader.Create(new StringReader(content), new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))).SQL;                    
                }
            }
        }

        #region Properties

        /// <summary>
        /// The setter writes through to Connection, so Connection must not be null when it is
        /// assigned. Execute ignores this value when the parent is a connection activity.
        /// </summary>
        [System.ComponentModel.Editor(typeof(ConnectionPropertyEditorEx), typeof(System.Drawing.Design.UITypeEditor)), System.ComponentModel.Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), System.ComponentModel.Description("Please specify what connection is to be used."), System.ComponentModel.DisplayName("Connection Description")]
        public ConnectionDescription ConnectionDescription
        {
            get
            {
                return connectionDescription;
            }
            set
            {
                connectionDescription = value;
                dBConnectionActivity.Connection = connectionDescription;
            }
        }

        /// <summary>
        /// Stored in the form GenerateRelativePath returns; Execute and EngineSQL open it as
        /// stored.
        /// </summary>
        [System.ComponentModel.Editor(typeof(DataCleansingPropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), System.ComponentModel.Browsable(true), PropertyOrder(1), System.ComponentModel.Description("Please specify Data Cleansing file"), System.ComponentModel.DisplayName("Data Cleansing File")]
        public string DataCleansingFileName
        {
            get
            {
                return dcFileName;
            }
            set
            {
                dcFileName = ToadFile.GenerateRelativePath(value);
            }
        }

        /// <summary>
        /// Hidden from the property grid but still serialized with the workflow.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string DataCleansingXml
        {
            get
            {
                return dataCleansingXml;
            }
            set
            {
                dataCleansingXml = value;
            }
        }

        /// <summary>
        /// Also stored through GenerateRelativePath. At completion it is variable-substituted and
        /// turned back into a full path, and a non-empty value is what makes Execute produce the
        /// temporary CSV.
        /// </summary>
        [System.ComponentModel.Editor(typeof(SelectFileEditor), typeof(System.Drawing.Design.UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Save to File"), System.ComponentModel.Browsable(true), PropertyOrder(2), System.ComponentModel.Description("Please specify result file name"), System.ComponentModel.DisplayName("Save Report As")]
        public string ResultFileName
        {
            get
            {
                return resultFileName;
            }
            set
            {
                resultFileName = ToadFile.GenerateRelativePath(value);
            }
        }

        /// <summary>
        /// Passed to GenerateSuffixBasedFileName together with the resolved report path in
        /// engine_Export_Done.
        /// </summary>
        [System.ComponentModel.Editor(typeof(SuffixPropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Save to File"), System.ComponentModel.Browsable(true), PropertyOrder(3), System.ComponentModel.Description("Please specify file suffix. Suffix is used to generate unique name."), System.ComponentModel.DisplayName("Suffix")]
        public string Suffix
        {
            get
            {
                return suffix;
            }
            set
            {
                suffix = value;
            }
        }

        /// <summary>
        /// When true, an existing report file is deleted before the move. When false, an existing
        /// file stops the handler with an exception.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Save to File"), PropertyOrder(4), System.ComponentModel.Browsable(true), System.ComponentModel.Description("Please specify if result file should be overwritten."), System.ComponentModel.DisplayName("Overwrite File")]
        public bool FileOverwrite
        {
            get
            {
                return fileOverwrite;
            }
            set
            {
                fileOverwrite = value;
            }
        }

        /// <summary>
        /// Both this and TableName must be non-empty for Execute to save to Local Storage.
        /// </summary>
        [System.ComponentModel.Editor(typeof(DatabaseNamePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Save to Local Storage"), System.ComponentModel.Browsable(true), PropertyOrder(5), System.ComponentModel.Description("Please specify Local Storage database name."), System.ComponentModel.DisplayName("Database")]
        public string DatabaseName
        {
            get
            {
                return databaseName;
            }
            set
            {
                databaseName = value;
            }
        }

        /// <summary>
        /// Setting true also forces TruncateTable to true, while setting false leaves TruncateTable
        /// as it was. A false TruncateTable applied before IsSnapshot is set true is therefore
        /// lost.
        /// </summary>
        [Category("Save to Local Storage"), System.ComponentModel.Browsable(true), PropertyOrder(6), System.ComponentModel.Description("Please specify if save to a snapshot or a table."), System.ComponentModel.DisplayName("Snapshot?"), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsSnapshot
        {
            get
            {
                return isSnapshot;
            }
            set
            {
                isSnapshot = value;
                if (isSnapshot)
                {
                    truncateTable = true;
                }
            }
        }

        [System.ComponentModel.Editor(typeof(TableNamePropertyEditor), typeof(System.Drawing.Design.UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Save to Local Storage"), System.ComponentModel.Browsable(true), PropertyOrder(7), System.ComponentModel.Description("Please specify Local Storage table name."), System.ComponentModel.DisplayName("Table")]
        public string TableName
        {
            get
            {
                return tableName;
            }
            set
            {
                tableName = value;
            }
        }

        /// <summary>
        /// With truncation, a clashing object of the other kind is replaced after a warning.
        /// Without it, any existing object of that name makes Execute throw.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Category("Save to Local Storage"), System.ComponentModel.Browsable(true), PropertyOrder(8), System.ComponentModel.Description("Please specify if existing table should be truncated or re-created."), System.ComponentModel.DisplayName("Truncate Table")]
        public bool TruncateTable
        {
            get
            {
                return truncateTable;
            }
            set
            {
                truncateTable = value;
            }
        }
    
        #endregion

        /// <summary>
        /// Example: Name "Clean_1" with ResultFileName "out\report.csv" gives "Clean_1:
        /// report.csv"; an empty ResultFileName gives "Clean_1: ".
        /// </summary>
        protected override string GetItemDescription()
        {
            return Name + ": " + Path.GetFileName(ResultFileName);
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int ActivityIcon
        {
            get { return 10; }
        }

        #region IBackgroundTaskExtended Members

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisposeOnFinished
        {
            get { return true; }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Visible
        {
            get { return true; }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FileName
        {
            get { return string.Empty; }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanClicked
        {
            get { return true; }
        }

        /// <summary>
        /// Clicking the task goes straight to Cancel.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void TaskClicked()
        {
            Cancel();
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCancel
        {
            get { return true; }
        }

        /// <summary>
        /// Both step counts are constant zero while Processing stays true, so the task reports no
        /// progress fraction.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TotalSteps
        {
            get { return 0; }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Processing
        {
            get { return true; }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FinishedSteps
        {
            get { return 0; }
        }

        /// <summary>
        /// Does not stop the engine. It shows a notice that the activity cannot be cancelled and
        /// disposes the background process, and swallows any exception from either step. Execute's
        /// finally block then finds process null and skips disposal.
        /// </summary>
        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void Cancel()
        {
            try
            {
                ConfirmationForm.Show(SystemIcons.Warning, Global.GetString(GetType(), "Data Cleansing activities cannot be cancelled."));
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
            }
            catch { }
        }

        [System.ComponentModel.Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Quest.Toad.Workflow.Activities.Database.DatabaseConnectionActivity Connection
        {
            get
            {
                return dBConnectionActivity;
            }
            set
            {
                dBConnectionActivity = value;
            }
        }

        /// <summary>
        /// Explicit interface implementation that returns the activity's own Description.
        /// </summary>
        string IBackgroundTask.Description
        {
            get { return Description; }
        }
        #endregion

        private delegate Exception GenerateReportCallback(XtraReport report, Quest.Toad.Db.Connection connection, PredefinedParameterCollection bindVars);

        /// <summary>
        /// Path of the temporary CSV created in Execute and moved by engine_Export_Done; it stays
        /// empty when no report file was requested.
        /// </summary>
        private string tempName = string.Empty;
    }
}
