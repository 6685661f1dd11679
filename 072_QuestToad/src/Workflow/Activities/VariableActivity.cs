/*
 * Defines a workflow activity that sets one or more variables when it runs. It holds a list of
 * VariableDescription entries that starts with one empty entry. Execute walks the list, evaluates
 * each entry as a macro expression or, for the Sql type, through the entry's own query, converts
 * the result to the entry's declared type, stores it on the entry and logs a success line naming
 * the variable and value. Variables and SetVariables expose the same list for the editor and for
 * serialization, and four more properties read and write only the first entry.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Serialization;
using Quest.Toad.ActionManagement;
using Quest.Toad.Util;
using System.Collections.Generic;
using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using System.Drawing;
using Quest.FastData;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// It is used to evaluate an SQL statement, MacroEngine expression or
    /// a constant statement.
    /// </summary>
    [Description("Create and set one or more variables")]
    [Snippet(typeof(VariableActivitySnippet))]
    [ToolboxItem(typeof(SystemToolBoxItem))]
    [Designer(typeof(VariableActivityDesigner))]
    [ToolBoxOrder(1)]
    [ToolboxCaption(typeof(VariableActivity), "Set Variable")]
    [ActivityValidator(typeof(VariableActivityValidator))]
    [ToolboxBitmap(typeof(VariableActivity), @"Variable.VariableActivityImage.png")]
    [InstanceNameBase("Set_Variable_")]
    public sealed class VariableActivity : BaseActivity
    {
        /// <summary>
        /// The Variables setter swaps this list for another one, while SetVariables refills the
        /// existing list.
        /// </summary>
        private List<VariableDescription> variables = new List<VariableDescription>();

        /// <summary>
        /// Constructor.
        /// </summary>
        public VariableActivity()
            : base()
        {
            // Starts with one entry, so the first-entry properties below have a target on a new
            // activity.
            variables.Add(new VariableDescription());
        }

        /// <summary>
        /// Executes the activity.
        /// </summary>
        /// <param name="executionContext"></param>
        /// <returns></returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            #region Check if in Batch mode and log the activities

            // In batch mode a log entry made of Automation. and the executing activity's type name
            // is appended before any variable is evaluated.
            if (Global.BatchMode)
            {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }

            #endregion

            ToadWorkflowService svc = executionContext.GetService<ToadWorkflowService>();
            // Holds the current entry's raw result; it is reassigned for each entry before use.
            object results = null;

            foreach (VariableDescription vd in variables)
            {
                // Each entry has its own try, so a failed evaluation or conversion is handed to
                // HandleException with the workflow service for that entry alone.
                try
                {
                    // Every type other than Sql, including String, Number, Boolean and DateTime,
                    // evaluates Variable_Value as a macro expression.
                    if (vd.Variable_Type != VarType.Sql)
                    {
                        // "normal" evaluated variables
                        results = BindVariableCheck.EvaluateMacroExpression(this, vd.Variable_Value);
                    }
                    else
                    {
                        // SQL evaluated variables
                        results = vd.GetSqlResults( this );
                    }
                    string message = "Variable \"{0}\" set to {1}";
                    string theValue = String.Empty;

                    // The raw result is converted to the declared type and kept in
                    // Variable_ObjectValue; a result that cannot be converted, such as
                    // Convert.ToDecimal on the text abc, throws and lands in the catch.
                    switch (vd.Variable_Type)
                    {
                        case VarType.Number:
                            vd.Variable_ObjectValue = Convert.ToDecimal(results);
                            theValue = Global.GetString(this.GetType(), @"{0}", vd.Variable_ObjectValue);
                            break;

                        case VarType.Boolean:
                            vd.Variable_ObjectValue = Convert.ToBoolean(results);
                            theValue = Global.GetString(this.GetType(), @"{0}", vd.Variable_ObjectValue);
                            break;

                        case VarType.DateTime:
                            vd.Variable_ObjectValue = Convert.ToDateTime(results);
                            theValue = Global.GetString(this.GetType(), @"{0}", vd.Variable_ObjectValue);
                            break;

                        case VarType.String:
                            vd.Variable_ObjectValue = results.ToString();
                            // String values are wrapped in single quotes in the log text, so abc
                            // logs as 'abc', while numbers, booleans and dates appear bare.
                            theValue = Global.GetString(this.GetType(), @"'{0}'", vd.Variable_ObjectValue);
                            break;

                        case VarType.Sql:
                            {
                                // The whole table is stored as the value; only the log text
                                // depends on its shape.
                                vd.Variable_ObjectValue = results;
                                // Anything but exactly one column and one row is logged by row
                                // count: a 3-row, 2-column result logs a result set of 3 row(s),
                                // and an empty result logs 0 row(s).
                                bool lessThan1 = ((FastTable)results).Columns.Count != 1 || ((FastTable)results).Rows.Count != 1;
                                if (lessThan1)
                                {
                                    theValue = Global.GetString(this.GetType(), @"a result set of {0} row(s)", ((FastTable)vd.Variable_ObjectValue).Rows.Count);
                                }
                                else
                                {
                                    if (results is FastTable)
                                    {
                                        var table = results as FastTable;
                                        // For a single cell the column type is converted and
                                        // mapped to a .NET type, so the log quotes string values
                                        // as in the String case and shows other types with
                                        // ToString.
                                        FastColumn column = SystemDatatypeConversion.ConvertColumn(table.Columns[0]);
                                        Type t = BindVariableCheck.MapType(column.DataType);
                                        if (t == typeof(decimal))
                                        {
                                            theValue = Global.GetString(this.GetType(), @"{0}", table.Rows[0][0].ToString());
                                        }
                                        else if (t == typeof(string))
                                        {
                                            theValue = Global.GetString(this.GetType(), @"'{0}'", table.Rows[0][0]);
                                        }
                                        else
                                        {
                                            theValue = Global.GetString(this.GetType(), @"{0}", table.Rows[0][0].ToString());
                                        }
                                    }
                                }
                            }
                            break;
                    }

                    // The message names the entry and its formatted value, e.g. Variable "Total"
                    // set to 5.
                    svc.LogMessage(ActionResult.Success, Global.GetString(typeof(VariableActivity), @message,
                        vd.Variable_Name,
                        theValue));
                }
                catch (Exception ex)
                {
                    HandleException(ex, svc);
                }
            }
            // The activity completes synchronously and reports Closed once the loop ends.
            return ActivityExecutionStatus.Closed;
        }

        public override System.Type SnippetType()
        {
            return typeof(VariableActivitySnippet);
        }

        /// <summary>
        /// Hidden from designer serialization; the list is persisted through SetVariables instead.
        /// </summary>
        [Editor(typeof(VariableActivityEditor), typeof(UITypeEditor))]
        [Description("Please specify variables and values.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]
        public List<VariableDescription> Variables
        {
            get { return variables; }
            set { variables = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        [Description("Define or set variables.")]
        public VariableDescription[] SetVariables
        {
            // Returns a new array, so changing that array leaves the list as it is; the setter
            // clears the list and adds the given items in their order.
            get { return variables.ToArray(); }
            set
            {
                variables.Clear();
                variables.AddRange(value);
            }
        }

        /// <summary>
        /// Forwards to the first entry: the getter gives an empty string when the list is empty,
        /// and the setter ignores null or empty values, so it can never clear a name.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Variable_Name
        {
            get { return variables.Count > 0 ? variables[0].Variable_Name : string.Empty; }
            set
            {
                if (variables.Count > 0)
                {
                    if (!string.IsNullOrEmpty(value))
                        variables[0].Variable_Name = value;
                }
            }
        }

        /// <summary>
        /// Same first-entry forwarding for the value text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(false)]
        public string Variable_Value
        {
            get { return variables.Count > 0 ? variables[0].Variable_Value : string.Empty; }
            set
            {
                if (variables.Count > 0)
                {
                    if (!string.IsNullOrEmpty(value))
                        variables[0].Variable_Value = value;
                }
            }
        }
        /// <summary>
        /// Same first-entry forwarding for the query text.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Sql
        {
            get { return variables.Count > 0 ? variables[0].Sql : string.Empty; }
            set
            {
                if (variables.Count > 0)
                {
                    if (!string.IsNullOrEmpty(value))
                        variables[0].Sql = value;
                }
            }
        }
        /// <summary>
        /// Same pattern for the first entry's connection; the getter returns null on an empty list
        /// and a null value is ignored.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Database.ConnectionDescription ConnectDesc
        {
            get { return variables.Count > 0 ? variables[0].ConnectDesc : null; }
            set
            {
                if (variables.Count > 0)
                {
                    if (value != null)
                        variables[0].ConnectDesc = value;
                }
            }
        }
    }
}
