/*
 * Runs the contained branch once for each row of a FastTable dataset. Execute chooses the table
 * either by running the locally defined SQL variable or by looking up an earlier variable named by
 * DatasetIndex, writes the row count into the second predefined variable, then starts the first
 * row. Each row gets a fresh execution context for the first child; when that child closes,
 * OnEvent saves its properties, completes the context and calls ExecuteBody again, which advances
 * rowIndex until the rows run out and then closes the activity. The dataset variable (index 0) and
 * row-count variable (index 1) are created lazily by InitializePredefinedVars, which the property
 * accessors call before touching Variables.
 */
using System;
using System.Collections.Generic;
using System.Workflow.Activities;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow;
using System.Drawing;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;
using Quest.FastData;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Activity for looping dataset
    /// </summary>
    [ToolboxItem(typeof(SystemToolBoxItem))]
    [ToolBoxOrder(4)]
    [ToolboxBitmap(typeof(VariableLoopDatasetActivity), "VariableLoopDataset.VariableLoopDatasetActivityImage.png")]
    [ToolboxCaption(typeof(VariableLoopDatasetActivity), "Loop Dataset")]
    [Quest.Toad.Workflow.UI.InstanceNameBase("Loop_data_")]
    [Description("Loop through result set and execute included activities")]
    [ActivityValidator(typeof(VariableLoopDatasetActivityValidator))]
    [Designer(typeof(VariableLoopDatasetActivityDesigner))]
    [Snippet(typeof(VariableLoopDatasetActivitySnippet))]
    [TypeConverter(typeof(PropertySorter))]
    public sealed class VariableLoopDatasetActivity : CompositeActivity, IValidationErrors, IActivityEventListener<ActivityExecutionStatusChangedEventArgs>
    {

 
        #region Data Members
        /// <summary>
        /// Backing store for Errors; assigning it through the property also raises ValErrors.
        /// </summary>
        private ValidationErrorCollection errors;
        /// <summary>
        /// Captured in Execute and reused by SetDataTable, ExecuteBody and OnEvent for logging, so
        /// it is null until the activity first executes.
        /// </summary>
        private ToadWorkflowService service;

        /// <summary>
        /// Set in Execute; OnEvent keeps looping only while this is non-null.
        /// </summary>
        private VariableLoopDatasetBranchActivity branch;
        /// <summary>
        /// Dataset being iterated; null when neither the local SQL nor the looked-up variable
        /// yielded a FastTable.
        /// </summary>
        private FastTable table;
        #endregion // Data Members

        #region IValidationErrors Members
#pragma warning disable 8009
        /// <summary>
        /// Sets and retrieves the errors for this instance
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
                Browsable(false)]
        public ValidationErrorCollection Errors
        {
            get { return errors; }
            set
            {
                errors = value;
                // Listeners are told about every assignment, including a null collection.
                if (ValErrors != null)
                    ValErrors(errors);
            }
        }
#pragma warning restore 8009


        /// <summary>
        /// Raised when the validation errors are set
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public event ValidateErrors ValErrors;
            #endregion
        #region Constructor
        /// <summary>
        /// Default constructor for this class.
        /// </summary>
        public VariableLoopDatasetActivity()
        {
            // Copies the class-level Description attribute text into the activity's Description so
            // new instances show it.
            DescriptionAttribute da = (DescriptionAttribute)TypeDescriptor.GetAttributes(this)[typeof(DescriptionAttribute)];
            if (da != null)
            {
                Description = da.Description;
            }
        }
        #endregion // Constructor

        #region Property handling

        /// <summary>
        /// Name of the variable whose value is looped over; when empty, the DatasetIndex accessors
        /// default it to DataTable.
        /// </summary>
        private string datasetIndex = string.Empty;


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<VariableDescription> Variables
        {
            get
            {
                // Guarantees the list holds both predefined entries before callers index [0] or
                // [1].
                InitializePredefinedVars();
                return variables;
            }
        }
        List<VariableDescription> variables = new List<VariableDescription>();

        [Description("Please specify dataset variable name"), DisplayName("Dataset Variable"), PropertyOrder(1)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string DataTable
        {
            get
            {
                InitializePredefinedVars();
                return Variables[0].Variable_Name;
            }
            set
            {
                InitializePredefinedVars();
                // Records whether the working dataset was following the local variable's name, so
                // a rename can carry it along. Example: DataTable and DatasetIndex both
                // "Loop_data_1_SQL"; setting DataTable to "Orders" gives prev true, so
                // datasetIndex becomes "Orders". If DatasetIndex named another variable, it is
                // left unchanged.
                bool prev = Variables[0].Variable_Name.Equals(DatasetIndex);
                // An empty or null value falls back to Name + "_SQL".
                Variables[0].Variable_Name = !string.IsNullOrEmpty(value) ? value : Name + "_SQL";
                // The && binds tighter than ||, so datasetIndex is also filled in when it is still
                // empty and DataTable has a name.
                if (prev || string.IsNullOrEmpty(datasetIndex) && !string.IsNullOrEmpty(DataTable))
                    datasetIndex = DataTable;
            }
        }

        [Editor(typeof(VariableDatasetEditor), typeof(UITypeEditor))]
        [Description("Please select SQL variable to use in current Loop Dataset activity")]
        [DisplayName("Working Dataset"), PropertyOrder(2)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string DatasetIndex
        {
            get
            {
                InitializePredefinedVars();
                // Lazy default: an unset working dataset resolves to the local dataset variable.
                if (string.IsNullOrEmpty(datasetIndex) && !string.IsNullOrEmpty(DataTable))
                    datasetIndex = DataTable;
                return datasetIndex;
            }
            set
            {
                // Assigned first so that clearing the value resets it to the local variable name
                // below.
                datasetIndex = value;
                InitializePredefinedVars();
                if (string.IsNullOrEmpty(datasetIndex) && !string.IsNullOrEmpty(DataTable))
                    datasetIndex = DataTable;
            }
        }

        [Editor(typeof(ConnectionPropertyEditorEx), typeof(UITypeEditor))]
        [Description("Please specify connection to use with SQL script.")]
        [DisplayName("Connection Description"), PropertyOrder(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public ConnectionDescription ConnectDesc
        {
            get
            {
                InitializePredefinedVars();
                // Connection lives on the local dataset variable, so it only matters when the
                // local SQL is run.
                return Variables[0].ConnectDesc;
            }
            set
            {
                InitializePredefinedVars();
                Variables[0].ConnectDesc = value;
            }
        }

        [Editor(typeof(SelectSqlEditor), typeof(UITypeEditor))]
        [Browsable(true), Description("Please specify SQL to be executed"), DisplayName("SQL"), PropertyOrder(4)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Sql
        {
            get
            {
                InitializePredefinedVars();
                return Variables[0].Sql;
            }
            set
            {
                InitializePredefinedVars();
                Variables[0].Sql = value;
            }
        }

        [Browsable(true)]
        [DisplayName("RowCount Variable")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("Please specify RowCount variable name"), PropertyOrder(5)]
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
                // An empty or null value falls back to Name + "_RCOUNT".
                Variables[1].Variable_Name = !string.IsNullOrEmpty(value) ? value : Name + "_RCOUNT";
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int RowIndex
        {
            get
            {
                return rowIndex;
            }
        }

        /// <summary>
        /// -99 means no row is available; SetDataTable sets -1 when rows exist so the first
        /// increment in ExecuteBody lands on row 0.
        /// </summary>
        private int rowIndex = -99;
        /// <summary>
        /// Carries child property values across iterations: OnEvent saves them from the finished
        /// instance and ExecuteBody restores them into the next fresh one.
        /// </summary>
        private Dictionary<string, object> activityProps = new Dictionary<string, object>();


        /// <summary>
        /// Read only by HandleException to decide between rethrowing and continuing.
        /// </summary>
        private ErrorAction onErrorAction = ScriptErrorHandling.Instance.ContinueOnError;

        #endregion // Property handling

        /// <summary>
        /// Executes the loop over the rows of the dataset.
        /// </summary>
        /// <param name="executionContext">ActivityExecutionContext</param>
        /// <returns>ExecutionStatus</returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (Global.BatchMode)
               {
                Quest.Toad.ActionManagement.ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
                }
              
            // Must be obtained before SetDataTable, which logs through it.
            service = executionContext.GetService<ToadWorkflowService>();
            
            try
            {
                // The as-cast yields null when the first enabled child is not a loop branch, which
                // makes Execute skip the loop and close.
                this.branch = this.EnabledActivities[0] as VariableLoopDatasetBranchActivity;
                SetDataTable();

                if (branch != null && this.table != null)
                {
                    service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Begin loop dataset"));
                    ExecuteBody(executionContext);
                    // Returning Executing keeps the activity open; it is closed later by
                    // ExecuteBody or OnEvent when rows run out or looping stops.
                    return ActivityExecutionStatus.Executing; // So causes event to be registered
                }
            }
            catch (Exception exe)
            {
                // When HandleException does not throw, control falls through and the activity
                // closes.
                HandleException(exe, service);
            }
            return ActivityExecutionStatus.Closed;
        }


        /// <summary>
        /// Resolves the table and row counter. A DatasetIndex equal to the local variable's name
        /// means run the local SQL; any other name means reuse an existing variable's value.
        /// </summary>
        private void SetDataTable()
        {
            table = null;
            if (DatasetIndex.Equals(Variables[0].Variable_Name))
            {
                // With empty SQL nothing runs and table stays null, so the loop is skipped.
                if (!string.IsNullOrEmpty(Variables[0].Sql))
                {
                    service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Locally defined data set variable '{0}' will be used in the '{1}' activity", DatasetIndex, this.Name));
                    // The query result is also stored on the variable so later activities can read
                    // it by name.
                    Variables[0].Variable_ObjectValue = Variables[0].GetSqlResults(this);
                    this.table = Variables[0].Variable_ObjectValue as Quest.FastData.FastTable;
                    if (this.table != null)
                        service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Sql executed and {0} rows returned", this.table.Rows.Count));
                }
            }
            else
            {
                service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Previously defined data set variable '{0}' will be used in the '{1}' activity", DatasetIndex, this.Name));

                // Lookup is by name relative to this activity; a miss leaves table null.
                VariableDescription vda = BindVariableCheck.FindVariable(this, DatasetIndex);
                if (vda == null)
                {
                    service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Selected dataset variable \"{0}\" is not found.", DataTable));
                }
                else
                {
                    this.table = vda.Variable_ObjectValue as FastTable;
                }
            }
            // Reset on every call so a run without data cannot reuse a counter from an earlier
            // run.
            this.rowIndex = -99;
            if (this.table == null)
            {
                service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Sql didn't return data set."));
                return;
            }
            // The row count is stored both as an object and as text on the row-count variable.
            Variables[1].Variable_ObjectValue = this.table.Rows.Count;
            Variables[1].Variable_Value = this.table.Rows.Count.ToString();
            // Example: 3 rows gives -1, so ExecuteBody visits rows 0, 1 and 2. 0 rows gives -99,
            // which after incrementing is still negative, so ExecuteBody closes at once.
            this.rowIndex = this.table.Rows.Count == 0 ? -99 : -1;
            service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Sql executed and {0} rows returned", this.table.Rows.Count));
        }

        /// <summary>
        /// So if we executes this activity in loop, it can be interrupted.
        /// </summary>
        /// <param name="executionContext">ActivityExecutionContext</param>
        /// <returns>ActivityExecutionStatus</returns>
        protected override ActivityExecutionStatus Cancel(ActivityExecutionContext executionContext)
        {
            // With no child running, the activity can close immediately.
            ActivityExecutionStatus status = ActivityExecutionStatus.Closed;

            foreach (ActivityExecutionContext childContext in executionContext.ExecutionContextManager.ExecutionContexts)
            {
                Activity branch = childContext.Activity;
                // Cancels the first running child and reports Canceling so the runtime waits for
                // it to close.
                if (branch.ExecutionStatus == ActivityExecutionStatus.Executing)
                {
                    status = ActivityExecutionStatus.Canceling;
                    executionContext.CancelActivity(branch);
                    break;
                }
                // A child already canceling or faulting also needs to finish before this activity
                // may close.
                if (branch.ExecutionStatus == ActivityExecutionStatus.Canceling ||
                    branch.ExecutionStatus == ActivityExecutionStatus.Faulting)
                {
                    status = ActivityExecutionStatus.Canceling;
                    break;
                }
            }

            return (status);
        }

        private void ExecuteBody(ActivityExecutionContext context)
        {
            // Incremented before the check. Example with 3 rows: -1 becomes 0, 1, 2 on successive
            // calls; the fourth call reaches 3, fails the bound and closes the activity.
            this.rowIndex++;
            if (rowIndex >= 0 && rowIndex < this.table.Rows.Count)
            {
                ActivityExecutionContextManager manager = context.ExecutionContextManager;

                // Each row runs in a new context created from the template child, so every
                // iteration gets its own instance of the branch.
                ActivityExecutionContext ctx = manager.CreateExecutionContext(((VariableLoopDatasetActivity)context.Activity).Activities[0]);

                Activity activity = ctx.Activity;
                // Without this registration OnEvent would never fire and the loop would stop after
                // one row.
                activity.RegisterForStatusChange(Activity.ClosedEvent, this);
                // Restore activity
                Helpers.RestoreActivityProperties(activity, ref this.activityProps);
                // rowIndex is zero-based, so one is added for a one-based row number in the log.
                service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "Executing activity {0} using row {1}", activity.Name, rowIndex + 1));
                ctx.ExecuteActivity(activity);
            }
            else
            {
                context.CloseActivity();
                service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "No more rows to process"));
            }
        }

        void IActivityEventListener<ActivityExecutionStatusChangedEventArgs>.OnEvent(object sender, ActivityExecutionStatusChangedEventArgs e)
        {
            // The sender is the context in which this loop activity runs; its manager owns the
            // child contexts.
            ActivityExecutionContext context = (ActivityExecutionContext)sender;
            //Unsubscribe from the e.Activity
            e.Activity.UnregisterForStatusChange(Activity.ClosedEvent, this);
            // Properties are saved before the context is completed, because the finished instance
            // goes away with it.
            activityProps = Helpers.SaveActivityProperties(e.Activity);
            ActivityExecutionContextManager manager = context.ExecutionContextManager;
            ActivityExecutionContext ctx = manager.GetExecutionContext(e.Activity);
            // Completing each child context once its row is done keeps only one iteration context
            // open at a time.
            manager.CompleteExecutionContext(ctx);
            // A cancel request changes ExecutionStatus away from Executing, which ends the loop
            // here instead of starting another row.
            if (this.ExecutionStatus == ActivityExecutionStatus.Executing && this.branch != null)
            {
                ExecuteBody(context);
            }
            else
            {
                context.CloseActivity();
                service.LogMessage(80, Global.GetString(typeof(VariableLoopDatasetActivity), "End while loop"));
            }
        }


        /// <summary>
        /// Only acts when the list is empty, so both variables take their names from Name at the
        /// moment of first access: index 0 is the Sql dataset variable with an empty FastTable,
        /// index 1 the Number row-count variable with -1.
        /// </summary>
        private void InitializePredefinedVars()
        {
            //fix for existing activities - load them with missing variable
            if (variables.Count == 0)
            {
                VariableDescription VDSql = new VariableDescription();
                VDSql.Variable_Name = Name + "_SQL";
                VDSql.Variable_Type = VarType.Sql;
                VDSql.Variable_ObjectValue = new FastTable();
                variables.Add(VDSql);
                VariableDescription VDCount = new VariableDescription();
                VDCount.Variable_Name = Name + "_RCOUNT";
                VDCount.Variable_Type = VarType.Number;
                VDCount.Variable_ObjectValue = -1;
                variables.Add(VDCount);
            }
        }

        /// <summary>
        /// Under stopOnError it records an execution exception and exit code 999, then throws an
        /// ApplicationException carrying only the message. Otherwise it sets exit code 111, marks
        /// the run as completed with errors, logs the ignored error and returns.
        /// </summary>
        private void HandleException(Exception exe, ToadWorkflowService service)
        {
            if (this.onErrorAction == ErrorAction.stopOnError)
            {
                service.ExecutionStatus = ExecuteStatus.ExecutionException;
                service.LogError(exe);
                Global.ExitCode = 999;
                throw new ApplicationException(exe.Message);
            }
            else
            {
                Global.ExitCode = 111;
                service.ExecutionStatus = ExecuteStatus.CompletedWithErrors;
                service.LogIgnoreError(exe);
                service.LogMessage(331, Global.GetString(typeof(VariableLoopDatasetActivity), "Continuing after error"));
            }
        }

    }
}
