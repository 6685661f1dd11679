/*
 * Holds a chosen database connection description for a workflow sequence, turns it into an open
 * connection, and logs the result. Execute fetches the workflow service and, inside a
 * LoopConnectionsActivity, takes the parent's connection description before running the child
 * activities through the base sequence. Connect reuses a matching open connection from
 * Global.Connections or opens a new one, and sets closeConnection only when it opened the
 * connection itself, which CloseConnection checks. The Connection setter derives connectionType
 * from the description's node path, and the Errors setter passes validation results on through
 * ValErrors.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Activities;
using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Automation;
using Quest.Toad.Grouping;
using Quest.Toad.ConnectionManager;
using System.IO;


namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Workflow activity that connects to a database
    /// </summary>
    [ActivityValidator(typeof(DatabaseConnectionActivityValidator))]
    [TypeConverter(typeof(PropertySorter))]
    [ToolboxItem(typeof(DatabaseToolBoxItem))]
    [ToolBoxOrder(13)]
    [Description("Connect to a database")]
    [ToolboxCaption(typeof(DatabaseConnectionActivity), "Database Connection")]
    [InstanceNameBase("Connection_")]
    [Snippet(typeof(DatabaseConnectionActivitySnippet))]
    [ToolboxBitmap(typeof(DatabaseConnectionActivity), "DatabaseConnection.DatabaseConnectionActivityImage.png")]
    [Designer(typeof(DatabaseConnectionActivityDesigner))]
    public class DatabaseConnectionActivity : SequenceActivity, IValidationErrors
    {
        /// <summary>
        /// Validation results for this activity; assigning through Errors also raises ValErrors.
        /// </summary>
        private ValidationErrorCollection errors;
        /// <summary>
        /// Stays "Unknown" until a description with a node path is assigned or ConnectionType
        /// derives it lazily.
        /// </summary>
        private string connectionType = "Unknown";
        private ConnectionDescription connectionDescription;
        private Connection connection;
        private object lockObj = new object();
        /// <summary>
        /// Set at the start of Execute from the execution context and used there to log failures.
        /// </summary>
        private ToadWorkflowService service;
        bool isXQueryConnection;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event ValidateErrors ValErrors;
        /// <summary>
        /// Default Constructor
        /// </summary>
        public DatabaseConnectionActivity()
        {
            // Copies the class-level Description attribute into the activity's Description, so a
            // new instance starts with "Connect to a database".
            DescriptionAttribute att = (DescriptionAttribute)TypeDescriptor.GetAttributes(this)[typeof(DescriptionAttribute)];
            if (att != null)
                Description = att.Description;
        }
        /// <summary>
        /// Runs the activity
        /// </summary>
        /// <param name="executionContext">Executio context</param>
        /// <returns>Status of the execution</returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            service = (ToadWorkflowService)executionContext.GetService<ToadWorkflowService>();
            try
            {
                // Inside a loop, the parent's current description replaces this one. It goes
                // through the setter, so connectionType is recomputed too.
                LoopConnectionsActivity act = Parent as LoopConnectionsActivity;
                if (act != null)
                    Connection = act.ConnectionDescription;

                return base.Execute(executionContext);
            }
            catch (Exception fail)
            {
                // Any failure is logged, Global.ExitCode is set to 999, and the error is rethrown
                // as an ApplicationException carrying only the original message.
                service.LogError(fail);
                Global.ExitCode = 999;
                throw new ApplicationException(fail.Message);
            }
        }
        /// <summary>
        /// Gets or Sets the database connection used
        /// </summary>
        [Browsable(true)]
        [Description("Please specify database connection")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
        [Category("Connection")]
        public ConnectionDescription Connection
        {
            get
            {
                return connectionDescription;
            }
            set
            {
                connectionDescription = value;
                // A null description or empty path leaves connectionType at its previous value.
                // Example: "Oracle\Prod\Sales" gives "Oracle", while "SYBASE\ASE\Srv" gives "ASE"
                // because the Sybase test ignores case and takes the second segment.
                if ((connectionDescription != null) && (!String.IsNullOrEmpty(connectionDescription.NodePath)))
                {
                    string[] arr = connectionDescription.NodePath.Split('\\');
                    if (String.Compare(arr[0], "sybase", true) == 0)
                    {
                        connectionType = arr[1];
                        return;
                    }
                    else
                        connectionType = arr[0];
                }
            }
        }
        /// <summary>
        /// Indicates if the connection is XQuery
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsXQueryConnection
        {
            get
            {
                return isXQueryConnection;
            }
            set
            {
                isXQueryConnection = value;
            }
        }


        /// <summary>
        /// Gets the database connection
        /// </summary>
        internal Connection DatabaseConnection
        {
            get
            {
                return connection;
            }
        }

        /// <summary>
        /// Gets the type of connection
        /// </summary>
        internal string ConnectionType
        {
            get
            {
                // The lazy fallback takes the first path segment only, without the Sybase special
                // case the setter applies.
                if (connectionType.Equals("Unknown") && (Connection != null))
                {
                    string[] arr = Connection.NodePath.Split('\\');
                    connectionType = arr[0];
                }
                return connectionType;
            }
        }
        /// <summary>
        /// Attempts to connect to the database
        /// </summary>
        /// <param name="service">Automation Service</param>
        /// <returns>True if connection succeeded</returns>
        internal bool Connect(ToadWorkflowService service, Activity activity = null)
        {
            // Reset on every call so a connection reused from Global.Connections is never marked
            // as owned.
            closeConnection = false;
            if (IsXQueryConnection)
            {
                if (service != null)
                    service.LogMessage(487,
                        Global.GetString(this.GetType(), "Opening Cross-Query connection")
                        );
                // The cross-query branch keeps the current connection if it is already
                // heterogeneous; otherwise it gets one from the provider and marks it as owned. It
                // skips the success logging and throws nothing on failure, returning only whether
                // a connection exists.
                if ((connection == null) || !connection.Capabilities.Heterogeneous)
                {
                    connection = (Connection)Quest.Toad.Db.Provider.GetHeterogeneousConnection();
                    closeConnection = true;
                }
                return (connection != null);
            }
            // Cleared first so a failed lookup returns false instead of a connection left over
            // from an earlier call.
            connection = null;
            if (connectionDescription != null)
            {
                Node node = connectionDescription.GetNode(connectionDescription);
                bool found = false;
                if (node != null)
                {
                    // The loop does not stop at the first hit, so the last open connection whose
                    // options match wins.
                    foreach (Connection con in Global.Connections)
                    {
                        if (con.ConnectOptions.IsEqual(node.ConnectOptions, true) && con.Open)
                        {
                            connection = con;
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        if (activity == null)
                        {
                            // Without an activity argument, notifications are turned off while
                            // connecting and restored in the finally block even if connecting
                            // throws.
                            bool orignal = node.ConnectOptions.Notification;
                            try
                            {
                                node.ConnectOptions.Notification = false;
                                Global.CreateConnectionDocumentsEnabled = false;
                                // ConnectionFacade is tried first; Provider.Connect is the
                                // fallback when it returns null.
                                connection = ConnectionFacade.GetConnection(node.ConnectOptions, false);
                                if (connection == null)
                                    connection = Provider.Connect(node.ConnectOptions);
                            }
                            finally
                            {
                                node.ConnectOptions.Notification = orignal;
                            }

                        }
                        else
                        {
                            Global.CreateConnectionDocumentsEnabled = false;
                            connection = ConnectionFacade.GetConnection(node.ConnectOptions, false);
                            if (connection == null)
                                connection = Provider.Connect(node.ConnectOptions);
                        }
                        // The connection is marked as owned even when both attempts return null;
                        // CloseConnection's null check covers that case. The working directory
                        // then moves to the current script path when one is known.
                        closeConnection = true;
                        if (!String.IsNullOrEmpty(ToadFile.CurrentScriptPath))
                            Directory.SetCurrentDirectory(ToadFile.CurrentScriptPath);
                    }
                }
            }
            else
            {
                // With no description the method only logs here and then falls into the failure
                // handling below.
                if (service != null)
                    service.LogMessage(487,
                        Global.GetString(this.GetType(), "There is no connection description")
                        );
            }
            // A success logs one normal message with the connection name and then verbose details.
            // The default schema is applied only when a service was passed.
            if (connection != null)
            {
                if (service != null)
                {
                        service.LogMessage(487,
                            Global.GetString(this.GetType(), "Connection to: {0}", connection.Name)
                            );
                        service.LogVerboseMessage(487,
                            Global.GetString(this.GetType(), "Connection successful")
                            );
                        service.LogVerboseMessage(487,
                            Global.GetString(this.GetType(), "Connection logon: {0}", connection.ConnectOptions.UserName)
                            );
                        service.LogVerboseMessage(487,
                            Global.GetString(this.GetType(), "Last schema: {0}", connection.LastSchema)
                            );
                        service.LogVerboseMessage(487,
                            Global.GetString(this.GetType(), "Default schema: {0}", connection.DefaultSchema)
                            );
                        service.LogVerboseMessage(487,
                            Global.GetString(this.GetType(), "Auto Commit: {0}", connection.AutoCommit)
                            );
                    CheckDefaultSchema();
                }
            }
            // When a service is present, failure is logged, a hint is added for a null password,
            // and false is returned. When no service is present, an exception is thrown instead.
            if (connection == null)
            {
                if (service != null)
                {
                    service.LogError(new Exception(
                        Global.GetString(this.GetType(), "Connection failed")
                        ));
                    if ((connectionDescription != null) && connectionDescription.IsNullPassword)
                        service.LogMessage(199,
                            Global.GetString(this.GetType(), "Password is null.  Null may not be valid for this connection")
                            );
                }
                else
                    throw new Exception(Global.GetString(this.GetType(), "Connection failed"));
            }
            return connection != null;
        }
        /// <summary>
        /// If a default schema is set, it changes to it
        /// </summary>
        internal void CheckDefaultSchema()
        {
            // The schema changes only when a default schema is set and differs from the logon
            // user, compared case-sensitively. Example: user APP with default REPORTS switches to
            // REPORTS, while a default of APP does nothing.
            if (!String.IsNullOrEmpty(connection.DefaultSchema) && connection.ConnectOptions.UserName != connection.DefaultSchema)
                connection.ChangeSchema(connection.Db(), connection.DefaultSchema);
        }

        /// <summary>
        /// True only when the last Connect call opened the connection itself rather than reusing
        /// one.
        /// </summary>
        private bool closeConnection = false;
        /// <summary>
        /// Closes the connection
        /// </summary>
        internal void CloseConnection()
        {
            // Cross-query connections are never closed here, even ones Connect created.
            if (closeConnection && (connection != null) && !IsXQueryConnection)
                connection.Close();
        }
        /// <summary>
        /// Saves the activity into a Snippet
        /// </summary>
        /// <param name="fileName">File where activity will be saved into</param>
        /// <returns>Snippet</returns>
        public Snippet SaveSnippet(string fileName)
        {
            // Creates an empty snippet, gives it the file name, and saves this activity's state
            // into it.
            Snippet snippet = ActivatorAdv.CreateInstance<DatabaseConnectionActivitySnippet>(new object[0]);
            snippet.FileName = fileName;
            snippet.Save(this);
            return snippet;
        }
        /// <summary>
        /// Errors registered by the activity
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationErrorCollection Errors
        {
            get
            {
                return errors;
            }
            set
            {
                errors = value;
                // Subscribers get the new collection on every assignment, including null.
                if (ValErrors != null)
                    ValErrors(errors);
            }
        }
    }
}
