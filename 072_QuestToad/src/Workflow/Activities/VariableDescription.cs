/*
 * Holds one workflow variable's name, type and value expression, and for SQL variables a
 * connection description and query that it runs into a FastTable. Setting the type to Sql picks a
 * connection description if none is set, while any other type clears it. GetSqlResults connects
 * through Connect, strips trailing semicolons, substitutes variables and bind parameters from the
 * running activity, and then executes. Failures are logged, not thrown, except for an empty query.
 * Connect and GetConnection share the cached connection object.
 */
using System;
using System.Text;
using System.Data;
using System.Drawing.Design;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

using System.Windows.Forms;

using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.Xml.Serialization;

using Quest.FastData;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Map;
using Quest.Toad.Workflow;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Describes a workflow variable.
    /// </summary>
    [Serializable]
    public sealed class VariableDescription
    {
        private string varName = string.Empty;
        private string varValue = string.Empty;
        private VarType varType;
        private string sql = string.Empty;
        private object varObjectValue;
        ConnectionDescription connectionDescription;
        /// <summary>
        /// Typed as object because it may hold a heterogeneous connection, a connection resolved
        /// from the TRL, or null. Callers test for a Connection that reports Connected before using
        /// it.
        /// </summary>
        object connection;

        /// <summary>
        /// Requests the current Sql result to be retrieved into Fast table.
        /// </summary>
        /// <param name="act">Activity object that runs this method.</param>
        /// <returns>Sql results in Fast table.</returns>
        public FastTable GetSqlResults(Activity act)
        {
            // This table is returned on every logged path, so callers get an empty table rather
            // than null when the type isn't Sql, the connection fails or execution throws.
            FastTable fi = new FastTable();

            if (Variable_Type == VarType.Sql)
            {
                // Connect runs before the SQL check, so an empty query still opens a connection
                // before the exception is thrown.
                if (Connect())
                {
                    if (String.IsNullOrEmpty(Sql))
                    {
                        throw new ApplicationException(Global.GetString(typeof(VariableDescription), "No Sql to execute."));
                    }
                    string current_Sql = Sql;
                    // TrimEnd removes every trailing semicolon; for example, "select 1;;" becomes
                    // "select 1".
                    if (current_Sql.EndsWith(";"))
                    {
                        current_Sql = current_Sql.TrimEnd(';');
                    }

                    // Substitution runs before parameter evaluation, so EvaluateParameters parses
                    // text that already has the variables replaced. ProcessParameters can also
                    // rewrite current_Sql through ref, and it returns the bind values that are
                    // passed to execution.
                    current_Sql = BindVariableCheck.SubstituteVarsAndCheck(act, current_Sql);
                    object[] binds = BindVariableCheck.ProcessParameters(act, SqlFunction.EvaluateParameters((IConnection)connection, current_Sql), ref current_Sql);
                    try
                    {
                        ToadDataAdapter adapter = ((Connection)connection).AdapterSpecialExecute(ConnectionType.Adhoc, current_Sql, binds);
                        adapter.Fill((IFastTable)fi);
                        adapter.DbDataAdapter.SelectCommand.Parameters.Clear();
                    }
                    catch (Exception exc)
                    {
                        // PreProcessException produces the exception whose message is logged. The
                        // error is not rethrown, so the caller still receives fi.
                        Exception e = ((Connection)connection).PreProcessException(exc);
                        AutomationLogging.LogMessage(this, LogEntryType.VariableError, e.Message);
                    }
                }
                else
                {
                    AutomationLogging.LogMessage(this, LogEntryType.VariableLog, Global.GetString(typeof(VariableDescription), "Connection failed"));
                }
            }
            else
            {
                AutomationLogging.LogMessage(this, LogEntryType.VariableLog, Global.GetString(typeof(VariableDescription), "Getting SQL results only makes sense for Sql variables"));
            }
            return fi;
        }

        /// <summary>
        /// Gets the connection for SQL variables.
        /// </summary>
        /// <returns>Connection for SQL variables. Null, if it's not a SQL variable, or connection hasn't been made.</returns>
        public object GetConnection()
        {
            // Unlike Connect, this method never takes the heterogeneous path. It returns the
            // cached connection as long as that connection reports Connected.
            if (Variable_Type != VarType.Sql)
                return null;
            if (connection is Connection && ((Connection)connection).Connected)
                return connection;
            // With no description, the cached value (possibly null or disconnected) is returned as
            // it is. For a scheme that needs no connection, the cache is reset to null.
            if (connectionDescription != null)
            {
                TrlScheme trl = TrlScheme.SchemeHandler(TrlParser.GetScheme(connectionDescription.Trl));
                if (trl.NeedConnection)
                    connection = TrlScheme.ResolveConnection(connectionDescription.Trl, true);
                else
                    connection = null;
            }
            return connection;
        }

        /// <summary>
        /// Chooses the heterogeneous connection only when the analysts-app check finds that the SQL
        /// passes CheckforXQuerySQL; otherwise it resolves a connection from the TRL. Any
        /// exception, including one from a null connectionDescription in the log call, is
        /// swallowed, and the result then reflects whatever connection is already cached.
        /// </summary>
        bool Connect()
        {
            try
            {
                AutomationLogging.LogMessage(this, LogEntryType.VariableLog, Global.GetString(typeof(VariableDescription), "Connecting to {0}", connectionDescription.Description));
                bool ret = false;
                if (MapValidation.IsAnalystsApp())
                {
                    bool fCheckOnly = false;
                    ret = Quest.Toad.Util.SqlCheck.CheckforXQuerySQL(sql, sql, ref fCheckOnly);
                }

                if (ret == true)
                {
                    connection = Provider.GetHeterogeneousConnection();
                }
                else
                {
                    TrlScheme trl = TrlScheme.SchemeHandler(TrlParser.GetScheme(connectionDescription.Trl));
                    if (trl.NeedConnection)
                        connection = TrlScheme.ResolveConnection(connectionDescription.Trl, true);
                    else
                        connection = null;
                }
            }
            catch { }
            // Success requires a Connection that reports Connected, so the null from a
            // connectionless scheme counts as a failure.
            return connection is Connection && ((Connection)connection).Connected;
        }

        /// <summary>
        /// Gets or sets the Variable name property.
        /// </summary>
        [Description("Please specify name of variable")]
        [DisplayName("Name")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [PropertyOrder(1)]
        public string Variable_Name
        {
            get { return varName; }
            set { varName = value; }
        }

        /// <summary>
        /// Gets or sets the Variable type property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DisplayName("Type")]
        [Description("Please specify type of variable")]
        [Browsable(true)]
        [PropertyOrder(2)]
        public VarType Variable_Type
        {
            get { return varType; }
            // Switching to Sql keeps an existing description or gets one from
            // Helpers.DetermineConnection, and any other type discards it. For example, switching
            // from Sql to String and back replaces the chosen connection with a newly determined
            // one.
            set
            {
                varType = value;

                if (varType != VarType.Sql)
                {
                    connectionDescription = null;
                }
                else
                {
                    connectionDescription = connectionDescription == null ? Helpers.DetermineConnection() : connectionDescription;
                }
            }
        }

        /// <summary>
        /// Gets or sets the Variable value property.
        /// </summary>
        [Browsable(true)]
        [DisplayName("Value")]
        [Description("Please specify variable value expression")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(BindVariableEditor), typeof(UITypeEditor))]
        [PropertyOrder(3)]
        public string Variable_Value
        {
            get { return varValue; }
            set { varValue = value; }
        }

        /// <summary>
        /// Gets or sets the Connection property.
        /// </summary>
        [Category("SQL Variable")]
        [Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
        [PropertyOrder(4)]
        [DisplayName("Connection Description")]
        [Description("Please specify connection to use with SQL script.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public ConnectionDescription ConnectDesc
        {
            get { return connectionDescription; }
            // The description is assigned without checking the type, so a non-SQL variable can
            // hold one until Variable_Type is set again.
            set { connectionDescription = value; }
        }

        /// <summary>
        /// Gets or sets the Sql property.
        /// </summary>
        [Category("SQL Variable")]
        [PropertyOrder(5)]
        [DisplayName("SQL")]
        [Description("Please specify SQL to be executed.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Editor(typeof(SelectSqlEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        public string Sql
        {
            get { return sql; }
            set { sql = value; }
        }

        /// <summary>
        /// Gets or sets the VariableObject property.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Object Variable_ObjectValue
        {
            get { return varObjectValue; }
            set { varObjectValue = value; }
        }
    }
}
