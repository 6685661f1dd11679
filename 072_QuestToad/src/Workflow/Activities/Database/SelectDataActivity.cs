/*
 * Runs a SQL script against a database connection as a workflow activity, stores the query result
 * and its row count in two workflow variables, and can also copy the result to Local Storage or
 * publish it to Intelligence Central. Execute picks the connection, builds the final SQL text and
 * bind values, and hands them to a ScriptEngine whose CommandExecuted event is routed to
 * engine_CommandExecuted. That handler fills the variables and runs the optional export. The
 * fields service, process, engine, sql and bindVars are set in Execute and read later by the
 * handler and by Cancel. Properties shown in the designer mostly read and write the two predefined
 * entries of Variables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;

using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using System.Drawing.Design;
using Quest.Toad.LocalStorage;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Quest.FastData;
using Quest.Toad.Map;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Processing;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// The Snippet attribute and SnippetType both name SelectDataActivitySnippet, so changing one
    /// without the other makes them disagree.
    /// </summary>
    [ToolBoxOrder(2)]
    [Designer(typeof(SelectDataActivityDesigner)), ToolboxItem(typeof(DatabaseToolBoxItem)),
    ToolboxCaption(typeof(SelectDataActivity), "Execute Script"),
    Description("Execute a SQL script and save result in a variable"),
    Snippet(typeof(SelectDataActivitySnippet)),
    ActivityValidator(typeof(SelectDataActivityValidator)),
    ToolboxBitmap(typeof(SelectDataActivity), "SelectData.SelectDataActivityImage.png"),
    InstanceNameBase("Execute_")]
    public sealed class SelectDataActivity : BaseActivity, IDatabaseActivity, IBackgroundTaskExtended
    {
        /// <summary>
        /// Backing field for Connection. The constructor fills it with a standalone connection
        /// activity, and Execute replaces it with the parent when the activity is nested in a
        /// DatabaseConnectionActivity.
        /// </summary>
        private DatabaseConnectionActivity dBConnectionActivity;
        /// <summary>
        /// When true, SqlScriptEmbed is passed to GetSql and to the XQuery check in place of a
        /// second copy of SqlScript.
        /// </summary>
        private bool linkFile = false;
        /// <summary>
        /// Set at the start of each Execute and used by engine_CommandExecuted for all of its
        /// logging, so the handler relies on Execute having run first.
        /// </summary>
        private ToadWorkflowService service;
        /// <summary>
        /// Created anew for each Execute. It is disposed either in Execute's finally block or by
        /// Cancel, and the reference is set to null so it is not disposed twice.
        /// </summary>
        private BackgroundProcess process;
        /// <summary>
        /// Exists only while Execute runs, so Cancel can stop the running script. Outside a run it
        /// is null and Cancel skips it.
        /// </summary>
        private ScriptEngine engine;
        /// <summary>
        /// Bind values produced in Execute. They go to the engine, and later to the Local Storage
        /// adapter. A non-empty array blocks both export branches.
        /// </summary>
        private object[] bindVars;

        /// <summary>
        /// Target connection for Intelligence Central publishing. When it is null, that export
        /// branch does nothing.
        /// </summary>
        private ConnectionDescription connectionDescriptionTS;

        private StorageType saveDestinationType;

        public SelectDataActivity()
            : base()
        {
            // Creating a connection activity here keeps Connection non-null, which the
            // ConnectionDescription setter depends on when it writes through to
            // Connection.Connection.
            Connection = new DatabaseConnectionActivity();
        }

        protected override void Initialize(IServiceProvider provider)
        {
            base.Initialize(provider);
        }

        /// <summary>
        /// Sequence: pick the connection, connect, check for SQL, substitute variables, bind
        /// parameters, then run the script. Any exception goes to HandleException, and the method
        /// returns Closed whenever it returns.
        /// </summary>
        protected override System.Workflow.ComponentModel.ActivityExecutionStatus Execute(System.Workflow.ComponentModel.ActivityExecutionContext executionContext)
        {
            // In batch mode, the concrete activity type name is written to the automation log
            // before any other work.
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }
            service = executionContext.GetService<ToadWorkflowService>();
            process = new BackgroundProcess(this);
            ActivityExecutionStatus result = ActivityExecutionStatus.Executing;
            try
            {
                // Setting the process-wide current directory to the current script's folder
                // affects how every relative path resolves from here on, not only the paths in
                // this activity.
                if (!string.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                {
                    Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                }
                //Make sure the connection has been set
                if (Parent != null && Parent is DatabaseConnectionActivity)
                {
                    // A parent DatabaseConnectionActivity takes priority over this activity's own
                    // description, so nested activities share the parent's connection object.
                    Connection = this.Parent as DatabaseConnectionActivity;
                }
                else if (Connection != null && this.ConnectionDescription != null && !string.IsNullOrEmpty(this.ConnectionDescription.Description))
                {
                    // Used only when the description has non-empty Description text. Otherwise
                    // Connection keeps whatever connection it already holds.
                    Connection.Connection = ConnectionDescription;
                }

                if (MapValidation.IsAnalystsApp())
                {
                    bool hasADHoc = false;
                    // Only in the analyst application does the connection get flagged as an XQuery
                    // connection based on the script text. The hasADHoc output is ignored.
                    Connection.IsXQueryConnection = Quest.Toad.Util.SqlCheck.CheckforXQuerySQL(this.SqlScript, LinkFile ? this.SqlScriptEmbed : this.SqlScript, ref hasADHoc);
                }

                // A failed connect becomes an ApplicationException, which the catch below hands to
                // HandleException.
                if (!Connection.Connect(service)) { throw new ApplicationException(Global.GetString(this.GetType(), "Connection failed")); }

                // Variables[0].Sql is the same storage as SqlScript. When LinkFile is true this
                // still tests SqlScript, not SqlScriptEmbed.
                if (string.IsNullOrEmpty(Variables[0].Sql))
                {
                    throw new ApplicationException(Global.GetString(this.GetType(), "SQL not found"));
                }

                // GetSql picks the script text and SubstituteVarsAndCheck replaces workflow
                // variables in it. The result is kept in the sql field because the handler reuses
                // it for the adapter and for publishing.
                sql = BindVariableCheck.SubstituteVarsAndCheck(this, BindVariableCheck.GetSql(SqlScript, LinkFile ? this.SqlScriptEmbed : this.SqlScript));
                // EvaluateParameters reads parameters from the statement through the live
                // connection. ProcessParameters returns their values and may rewrite sql through
                // the ref argument, so sql must not be reused from before this line.
                bindVars = BindVariableCheck.ProcessParameters(this, SqlFunction.EvaluateParameters(Connection.DatabaseConnection, sql), ref sql);

                // A new engine is built over the already open DatabaseConnection for each run.
                engine = new ScriptEngine(Connection.DatabaseConnection, ConnectionType.None);

                service.LogVerboseMessage(LogLevel.Session, Global.GetString(this.GetType(), "Executing script: {0}", SqlScript));
                // The handler is attached before ExecuteScript so that every executed command
                // reaches it. A failed command makes the handler roll back and rethrow.
                engine.CommandExecuted += new ScriptEngineEventHandler(engine_CommandExecuted);
                engine.ExecuteScript(sql, bindVars);
                service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "Script execution complete"));
            }
            catch (Exception ex)
            {
                // Connection, missing-SQL, substitution and script errors all end up here, and no
                // exception leaves this method before the finally block runs.
                HandleException(ex, service);
            }
            finally
            {
                // Per-run resources are released and their fields set to null, so a Cancel that
                // arrives after the run finds nothing to stop.
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
                if (engine != null)
                {
                    engine.Dispose();
                    engine = null;
                }
                // Setting Closed in finally closes the activity even after a failure has been
                // passed to HandleException.
                result = ActivityExecutionStatus.Closed;
            }
            return result;
        }

        protected override void OnClosed(IServiceProvider provider)
        {
            // When the activity is nested, Connection is the parent activity object, so this calls
            // CloseConnection on the parent's connection activity.
            Connection.CloseConnection();
        }

        /// <summary>
        /// Called once for each command the engine runs. Failures are logged, rolled back and
        /// rethrown. On success, a FastTable result updates the variables and may then be exported.
        /// </summary>
        void engine_CommandExecuted(object sender, ScriptEngineEventArgs args)
        {
            if (args.Result != null && args.Result.Exception != null)
            {
                if (args.Result.Command != null)
                {
                    service.LogMessage(LogLevel.ErrorMessage, Global.GetString(this.GetType(), "Execution SQL: {0}", args.Result.Command));
                }
                service.LogMessage(LogLevel.ErrorMessage, Global.GetString(this.GetType(), "Executing rollback"));
                if (Connection.DatabaseConnection != null)
                {
                    // The rollback is skipped when no DatabaseConnection is present, but the
                    // exception is still rethrown below.
                    Connection.DatabaseConnection.Rollback();
                }
                // Rethrowing from inside the event handler ends the processing of this result. No
                // variables are updated for the failed command.
                throw args.Result.Exception;
            }

            service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "Executed Statement"));
            if (args.Result.Command != null)
            {
                service.LogVerboseMessage(LogLevel.Session, Global.GetString(this.GetType(), "Executed: {0}", args.Result.Command));
            }

            // Only a FastTable result changes the variables. Other result types leave the previous
            // values, which start as an empty FastTable and -1.
            if (args.Result != null && args.Result.Result != null)
            {
                //Get a fast table
                FastTable tbl = args.Result.Result as FastTable;
                if (tbl != null)
                {
                    Variables[0].Variable_ObjectValue = tbl;
                    // Example: a query returning 25 rows sets Variables[1] to 25 and Variables[0]
                    // to the table itself.
                    Variables[1].Variable_ObjectValue = tbl.Rows.Count;
                    service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "Query returned {0} rows", tbl.Rows.Count));
                }

                // Exports run only in the AnalystPro edition, and only after a non-null result for
                // the command.
                if (MapValidation.IsAnalystProEdition)
                {
                    //The save to local storage
                    if (SaveDestinationType == StorageType.LocalStorage)
                    {
                        // Without both a database name and a table name, the Local Storage export
                        // is skipped without any log message.
                        if (!string.IsNullOrEmpty(DatabaseName) && !string.IsNullOrEmpty(TableName))
                        {
                            #region validate if it is a parametrized query
                            // Parameterized queries are refused with an error log and an early
                            // return, not an exception. The variables set above keep their new
                            // values.
                            if (bindVars.Length > 0)
                            {
                                service.LogMessage(LogLevel.ErrorMessage, Global.GetString(this.GetType(), "Currently, export to Locale Storage is not supported if query uses parameters."));
                                return;
                            }
                            #endregion

                            service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "Start saving to Local Storage"));

                            #region check if the table with that name exists
                            // Within one Local Storage database, tables and snapshots share one
                            // set of names. Snapshot with truncate: an existing table is replaced,
                            // with a warning. Snapshot without truncate: any existing object
                            // throws. Table with truncate: an existing snapshot is replaced, with
                            // a warning. Table without truncate: a snapshot throws, and an
                            // existing table is appended to, with a warning.
                            if (this.IsSnapshot)
                            {
                                if (this.TruncateTable)
                                {
                                    if (LocalStorage.LocalStorage.ObjectExists("TABLE", DatabaseName, TableName))
                                    {
                                        service.LogMessage(LogLevel.Warning, Global.GetString(this.GetType(), "Warning: A table and a snapshot cannot have the same name within one database in Local Storage. The existing table '{0}.{1}' is replaced by the new snapshot.", DatabaseName, TableName));
                                    }
                                }
                                else
                                {
                                    // This branch is reached only if TruncateTable was set to
                                    // false after IsSnapshot became true, because the IsSnapshot
                                    // setter forces truncation on.
                                    if (LocalStorage.LocalStorage.ObjectExists("SNAPSHOT", DatabaseName, TableName))
                                    {
                                        // These exceptions are thrown from the event handler and
                                        // are not caught inside this method.
                                        throw new Exception(Global.GetString(this.GetType(), "A table and a snapshot cannot have the same name within one database in Local Storage. The existing snapshot '{0}.{1}' cannot be replaced.", DatabaseName, TableName));
                                    }

                                    if (LocalStorage.LocalStorage.ObjectExists("TABLE", DatabaseName, TableName))
                                    {
                                        throw new Exception(Global.GetString(this.GetType(), "A table and a snapshot cannot have the same name within one database in Local Storage. The existing table '{0}.{1}' cannot be replaced.", DatabaseName, TableName));
                                    }
                                }
                            }
                            else
                            {
                                if (this.TruncateTable)
                                {
                                    if (LocalStorage.LocalStorage.ObjectExists("SNAPSHOT", DatabaseName, TableName))
                                    {
                                        service.LogMessage(LogLevel.Warning, Global.GetString(this.GetType(), "Warning: A table and a snapshot cannot have the same name within one database in Local Storage. The existing snapshot '{0}.{1}' is replaced by the new table.", DatabaseName, TableName));
                                    }
                                }
                                else
                                {
                                    if (LocalStorage.LocalStorage.ObjectExists("SNAPSHOT", DatabaseName, TableName))
                                    {
                                        throw new Exception(Global.GetString(this.GetType(), "A table and a snapshot cannot have the same name within one database in Local Storage. The existing snapshot '{0}.{1}' cannot be replaced.", DatabaseName, TableName));
                                    }

                                    if (LocalStorage.LocalStorage.ObjectExists("TABLE", DatabaseName, TableName))
                                    {
                                        service.LogMessage(LogLevel.Warning, Global.GetString(this.GetType(), "Appening to an existing table '{0}.{1}'.", DatabaseName, TableName));
                                    }
                                }
                            }
                            #endregion

                            #region acquire an adapter to obtain query metadata

                            // The data to save is read through a new adapter built from the same
                            // sql and bindVars, not from the FastTable received above.
                            ToadDataAdapter adapter = Connection.DatabaseConnection.Adapter(sql, bindVars);

                            // The sender's non-public Context property is looked up by reflection.
                            // When it exists, its SpecialExecuteContext.Sql replaces the adapter's
                            // command text. When it does not exist, the adapter keeps sql. A value
                            // of another type fails the cast.
                            PropertyInfo spcExecuteContextProp = sender.GetType().GetProperty("Context", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                            if (spcExecuteContextProp != null)
                            {
                                adapter.DbDataAdapter.SelectCommand.CommandText = ((Quest.Toad.Db.SpecialExecuteContext)spcExecuteContextProp.GetValue(sender, null)).Sql;
                            }
                            #endregion

                            #region save
                            LocalStorage.LocalStorage.SaveLocalStorageHelper(this, adapter, DatabaseName, IsSnapshot, TableName, TruncateTable);
                            service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "Saving to Local Storage is done"));
                            #endregion
                            
                            // The return ends the handler after the Local Storage save, so the
                            // Intelligence Central branch cannot also run for the same result.
                            return;
                        }
                    }
                    else //...save to Intelligence Central.
                    {
                        // Every SaveDestinationType other than LocalStorage leads here. Publishing
                        // needs both a target connection and a dataset name, or nothing happens.
                        if (ConnectionDescriptionTS != null && !String.IsNullOrEmpty(DatasetName)) 
                        {
                            #region validate if it is a parametrized query
                            // Parameterized queries are refused with an error log, as in the Local
                            // Storage branch.
                            if (bindVars.Length > 0)
                            {
                                service.LogMessage(LogLevel.ErrorMessage, Global.GetString(this.GetType(), "Currently, export to Intelligence Central is not supported if query uses parameters."));
                                return;
                            }
                            #endregion

                            service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "Start saving to Intelligence Central (publishing {0}).", this.DatasetName));

                            #region publish
                            Toad.Publishing.IPublishingEngine publishConnection = Toad.Publishing.PublishingEngineFactory.CreatePublishingEngine();
                            // GetNode resolves the stored description to a connection node. A null
                            // node means the target cannot be used, and publishing stops with an
                            // exception.
                            Quest.Toad.Grouping.Node TSNode = connectionDescriptionTS.GetNode(connectionDescriptionTS);

                            if (TSNode != null)
                            {
                                // The connection is fetched with the second argument false and
                                // cast with as, so a result that is not an IConnection leaves
                                // TargetConnection null.
                                publishConnection.TargetConnection = Quest.Toad.ConnectionManager.ConnectionFacade.GetConnection(TSNode.ConnectOptions, false) as IConnection;
                            }
                            else
                            {
                                throw new Exception(Global.GetString(this.GetType(), "'{0}' is not available.\n'{1}' was not published on Intelligence Central.", this.connectionDescriptionTS.Description, this.DatasetName));
                            }

                            // The source is the live database connection, and the source schema is
                            // taken from its configured database.
                            publishConnection.SourceConnection = Connection.DatabaseConnection;
                            publishConnection.SourceSchema = publishConnection.SourceConnection.ConnectOptions.Database;

                            // The dataset is published from the sql text, not from the FastTable
                            // already fetched. TruncateDataset is passed through. A false result
                            // throws with the engine's PublishingResults text.
                            if (publishConnection.PublishDataset(sql, this.DatasetName, TruncateDataset))
                            {
                                service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "'{0}' was published successfully on Intelligence Central.", this.DatasetName));
                            }
                            else
                            {
                                throw new Exception(Global.GetString(this.GetType(), "'{0}' was not published on Intelligence Central: {1}", this.DatasetName, publishConnection.PublishingResults));
                            }
                            #endregion

                            service.LogMessage(LogLevel.Session, Global.GetString(this.GetType(), "Saving to Intelligence Central is done ({0} was published).", this.DatasetName));
                        }
                    }
                }
            }
        }

        public override Type SnippetType()
        {
            return typeof(SelectDataActivitySnippet);
        }

        /// <summary>
        /// Lazily filled by InitializePredefinedVars with exactly two entries: [0] the result table
        /// and [1] the row count. Nothing in this class adds more entries.
        /// </summary>
        private List<VariableDescription> variables = new List<VariableDescription>();

        /// <summary>
        /// Gets variables used in the workflow; [0] is always the result variable and [1] is always the row count variable
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public List<VariableDescription> Variables
        {
            get
            {
                // The two entries are created before the list is returned, so callers can index
                // [0] and [1] without checking.
                InitializePredefinedVars();
                return variables;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)]
        public DatabaseConnectionActivity Connection
        {
            get { return dBConnectionActivity; }
            // Execute can overwrite this value at run time with the parent connection activity.
            set { dBConnectionActivity = value; }
        }

        /// <summary>
        /// Get/set connection info of the SQL script
        /// </summary>
        [Description("Please specify connection to use with SQL script or Query Builder file."),
        PropertyOrder(1),
        Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("Connection Description"),
        Category("SQL Script")]
        public ConnectionDescription ConnectionDescription
        {
            get
            {
                InitializePredefinedVars();
                // The description is stored on the result variable, not in a field of this class.
                return Variables[0].ConnectDesc;
            }
            set
            {
                InitializePredefinedVars();
                // The chained assignment pushes the value into the runtime connection activity
                // first and then into Variables[0].ConnectDesc, so both hold the same description.
                Variables[0].ConnectDesc = Connection.Connection = value;
            }
        }

        /// <summary>
        /// Get/set link-file option of the SQL script
        /// </summary>
        [Description("Link SQL file?"),
        PropertyOrder(2),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("Link SQL File"),
        Category("SQL Script")]
        public bool LinkFile
        {
            get { return linkFile; }
            set { linkFile = value; }
        }

        /// <summary>
        /// Gets or sets the SQL Statement for the activity. This class can be Bound to.
        /// </summary>
        [Description("Please specify SQL script or Query Builder file."),
        PropertyOrder(3),
        Editor(typeof(SelectSqlScriptEditor), typeof(UITypeEditor)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("SQL"),
        Category("SQL Script")]
        public string SqlScript
        {
            get
            {
                InitializePredefinedVars();
                return Variables[0].Sql;
            }
            set
            {
                InitializePredefinedVars();
                // The SQL text lives in Variables[0].Sql, which Execute checks before it runs
                // anything.
                Variables[0].Sql = value;
            }
        }

        /// <summary>
        /// Gets or sets the variable Name of RowCount variable; make sure it is [1]
        /// </summary>
        [Description("Please specify RowCount variable name"),
        PropertyOrder(4),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("RowCount Variable"),
        Category("SQL Script")]
        public string RowCountVar
        {
            get
            {
                InitializePredefinedVars();
                return Variables[1].Variable_Name;
            }
            set
            {
                InitializePredefinedVars();
                // A null or empty value falls back to the default name. For example, an activity
                // named Execute_1 gets Execute_1_RCOUNT.
                Variables[1].Variable_Name = !string.IsNullOrEmpty(value) ? value : Name + "_RCOUNT";
            }
        }

        /// <summary>
        /// Gets or sets the variable Name of FastTable variable; make sure it is [0]
        /// </summary>
        [Description("Please specify result variable name"),
        PropertyOrder(5),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("Result Variable"),
        Category("SQL Script")]
        public string ResultVariable
        {
            get
            {
                InitializePredefinedVars();
                return Variables[0].Variable_Name;
            }
            set
            {
                InitializePredefinedVars();
                // A null or empty value falls back to Name + "_SQL", for example Execute_1_SQL.
                Variables[0].Variable_Name = !string.IsNullOrEmpty(value) ? value : Name + "_SQL";
            }
        }

        private void InitializePredefinedVars()
        {
            // This runs only while the list is empty. The default names come from Name at the time
            // of the first call, so renaming the activity later does not rename these variables
            // unless their setters are used.
            if (variables.Count == 0)
            {
                VariableDescription vdescr = new VariableDescription();
                vdescr.Variable_Name = Name + "_SQL";
                vdescr.Variable_Type = VarType.Sql;
                // The result variable starts as an empty FastTable, so readers never see a null
                // table before the first run.
                vdescr.Variable_ObjectValue = new FastTable();
                variables.Add(vdescr);

                vdescr = new VariableDescription();
                vdescr.Variable_Name = Name + "_RCOUNT";
                vdescr.Variable_Type = VarType.Number;
                // -1 stays in place until a command returns a FastTable.
                vdescr.Variable_ObjectValue = -1;
                variables.Add(vdescr);
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(false)]
        public string SqlScriptEmbed
        {
            // Hidden in the property grid but still serialized. It is read in place of SqlScript
            // as GetSql's second argument when LinkFile is true.
            get { return sqlScriptEmbed; }
            set { sqlScriptEmbed = value; }
        }

        /// <summary>
        /// Gets or sets Local Storage database.
        /// </summary>
        [Description("Please specify Local Storage database name."),
        PropertyOrder(5),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Editor(typeof(DatabaseNamePropertyEditor), typeof(UITypeEditor)),
        Browsable(true),
        DisplayName("Database"),
        Category("Save to Local Storage")]
        public string DatabaseName
        {
            get { return databaseName; }
            set { databaseName = value; }
        }

        /// <summary>
        /// Gets or sets Local Storage database table.
        /// </summary>
        [Description("Please specify Local Storage table name."),
        PropertyOrder(6),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Editor(typeof(TableNamePropertyEditor), typeof(UITypeEditor)),
        Browsable(true),
        DisplayName("Table"),
        Category("Save to Local Storage")]
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        /// <summary>
        /// Gets or sets if snapshot creation is requested.
        /// </summary>
        [Description("Please specify if save to a snapshot or a table."),
        PropertyOrder(7),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("Snapshot?"),
        Category("Save to Local Storage")]
        public bool IsSnapshot
        {
            get { return isSnapshot; }
            set {
                isSnapshot = value;
                // Choosing a snapshot forces truncation on. Setting this to false leaves
                // TruncateTable unchanged.
                if (isSnapshot) truncateTable = true;
            }
        }

        /// <summary>
        /// Gets or sets if Table Mode is requested.
        /// </summary>
        [Description("Please specify if existing table should be truncated or re-created."),
        PropertyOrder(8),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("Truncate Table"),
        Category("Save to Local Storage")]
        public bool TruncateTable
        {
            get { return truncateTable; }
            set { truncateTable = value; }
        }

        [Description("Please specify select data result storage type."),
        PropertyOrder(9),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        TypeConverter(typeof(EnumDescriptionConverter)),
        DisplayName("Storage Type"),
        Category("Save")]
        public StorageType SaveDestinationType
        {
            get { return saveDestinationType; }
            // With no assignment, the field holds the enum's default value.
            set { saveDestinationType = value; }
        }

        /// <summary>
        /// Gets or sets Intelligence Central connection.
        /// </summary>
        [Description("Please specify connection to Intelligence Central to publish a dataset."),
        PropertyOrder(10),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Editor(typeof(ConnectionTSPropertyEditor), typeof(UITypeEditor)),
        Browsable(true),
        DisplayName("Intelligence Central Connection"),
        Category("Save to Intelligence Central")]
        public ConnectionDescription ConnectionDescriptionTS
        {
            get { return connectionDescriptionTS; }
            // A null value turns off the Intelligence Central branch in engine_CommandExecuted.
            set { connectionDescriptionTS = value; }
        }

        /// <summary>
        /// Gets or sets Intelligence Central dataset name.
        /// </summary>
        [Description("Please specify Intelligence Central dataset name."),
        PropertyOrder(11),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Editor(typeof(DatasetNamePropertyEditor), typeof(UITypeEditor)),
        Browsable(true),
        DisplayName("Dataset"),
        Category("Save to Intelligence Central")]
        public string DatasetName
        {
            get { return datasetName; }
            set { datasetName = value; }
        }

        /// <summary>
        /// Gets or sets if dataset is going to be re-created or truncated.
        /// </summary>
        [Description("Please specify if existing dataset should be truncated or re-created."),
        PropertyOrder(12),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Browsable(true),
        DisplayName("Truncate Dataset"),
        Category("Save to Intelligence Central")]
        public bool TruncateDataset
        {
            get { return truncateDataset; }
            set { truncateDataset = value; }
        }

        /// <summary>
        /// The defaults have isSnapshot and truncateTable both true, which matches the rule in the
        /// IsSnapshot setter.
        /// </summary>
        private string sqlScriptEmbed = string.Empty;
        private string databaseName = string.Empty;
        private bool isSnapshot = true;
        private string tableName = string.Empty;
        private bool truncateTable = true;
        private string datasetName = string.Empty;
        private bool truncateDataset = true;
        /// <summary>
        /// Holds the last SQL built by Execute. The handler reads it after execution for the
        /// adapter and for PublishDataset.
        /// </summary>
        private string sql = string.Empty;

        #region IBackgroundTaskExtended implementation (need it for console run)

        #region DisposeOnFinished (Browsable(false)]
        /// <summary>
        /// Gets if task should be disposed after execution.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisposeOnFinished
        {
            // Always true, so whoever runs this background task may dispose it after it finishes.
            get { return true; }
        }
        #endregion

        #region Visible[Browsable(false)]
        /// <summary>
        /// Gets if activity can generate automation console output
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Visible
        {
            get { return true; }
        }
        #endregion

        #region FileName
        /// <summary>
        /// Gets storage file name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string FileName
        {
            get { return string.Empty; }
        }
        #endregion

        #region CanClicked, TaskClicked
        /// <summary>
        /// Gets if windows activity task can be clicked to show user interface.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanClicked
        {
            get { return true; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void TaskClicked()
        {
            // Clicking the task in the console cancels the running script.
            Cancel();
        }
        #endregion

        #region CanCancel
        /// <summary>
        /// Gets if Cancel is possible.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanCancel
        {
            get { return true; }
        }
        #endregion

        #region Cancel()
        /// <summary>
        /// Cancels a task.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public void Cancel()
        {
            // Stops the engine if a run is active and disposes the background process. Every
            // exception is swallowed, so Cancel never throws. The engine itself is disposed by
            // Execute's finally block.
            try
            {
                if (engine != null) engine.Cancel();
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
            }
            catch { }
        }
        #endregion

        #region TotalSteps
        /// <summary>
        /// Gets total steps.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TotalSteps
        {
            // A value of 0 means this task reports no step-based progress.
            get { return 0; }
        }
        #endregion

        #region FinishedSteps
        /// <summary>
        /// Gets number of finished steps.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int FinishedSteps
        {
            // Stays 0 during and after a run, like TotalSteps.
            get { return 0; }
        }
        #endregion

        #region Processing
        /// <summary>
        /// Gets if task is initializing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Processing { get { return true; } }
        #endregion

        #region IBackgroundTask Members
        string IBackgroundTask.Description
        {
            // The explicit interface member returns this activity's Description property.
            get { return Description; }
        }
        #endregion

        #endregion

    }
}
