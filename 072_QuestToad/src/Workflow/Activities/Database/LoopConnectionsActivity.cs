/*
 * Runs one child activity of a workflow once for each connection in a configured list, and
 * provides a property-grid drop-down for adding connections to that list. Execute saves the
 * current global connection, sets the loop index and starts the first pass through ExecuteBody.
 * Each pass fills the single predefined variable with a one-row table describing the connection,
 * opens a fresh execution context for the child and listens for its Closed event. OnEvent saves
 * the child's properties, completes that context and then either starts the next pass or closes
 * the loop. OnClosed puts the saved connection back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Db;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;
using Cursors=System.Windows.Forms.Cursors;
using DevExpress.XtraEditors;
using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Workflow.Activities.Database {
    [ToolBoxOrder(14), Designer(typeof(LoopConnectionsActivityDesigner)), ToolboxItem(typeof(DatabaseToolBoxItem))]
    [TypeConverter(typeof(PropertySorter))]
    [ActivityValidator(typeof(LoopConnectionsActivityValidator))]
    [Snippet(typeof(LoopConnectionsActivitySnippet)), ToolboxBitmap(typeof(LoopConnectionsActivity), "LoopConnections.LoopConnectionsActivityImage.png"), ToolboxCaption(typeof(LoopConnectionsActivity), "Loop Connections"), InstanceNameBase("Loop_connections_")]
    [Description("Loop through a set of connections and execute included activities")]
    public sealed class LoopConnectionsActivity : CompositeActivity, IValidationErrors, IActivityEventListener<ActivityExecutionStatusChangedEventArgs> {
        private ValidationErrorCollection errors;
        private ToadWorkflowService service;
        private LoopConnectionsBranchActivity branch;
        private List<ConnectionDescription> connectionDescriptions = new List<ConnectionDescription>();
        private ConnectionDescription connectionDescription;
        /// <summary>
        /// -99 marks a loop with no connections; Execute sets -1 when there are connections, so the
        /// first increment in ExecuteBody lands on index 0.
        /// </summary>
        private int connIndex = -99;
        /// <summary>
        /// Connection that was current when the loop started, put back by OnClosed.
        /// </summary>
        private Connection initConn;
        /// <summary>
        /// Child property values saved after each pass and restored onto the next pass's new child
        /// instance, so values carry from one connection to the next.
        /// </summary>
        private Dictionary<string, object> activityProps = new Dictionary<string, object>();
        private List<VariableDescription> variables = new List<VariableDescription>();
        private ErrorAction onErrorAction = ScriptErrorHandling.Instance.ContinueOnError;

        public LoopConnectionsActivity() {
            // Copies the class-level Description attribute text into the activity's Description
            // property.
            DescriptionAttribute descriptionAttribute = (DescriptionAttribute)TypeDescriptor.GetAttributes(this)[typeof(DescriptionAttribute)];
            if(descriptionAttribute != null) {
                Description = descriptionAttribute.Description;
            }
        }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext) {
            if(Global.BatchMode) {
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }
            service = executionContext.GetService<ToadWorkflowService>();
            try {
                if(Global.CurrentConnection != null) {
                    initConn = Global.CurrentConnection;
                }
                // With no enabled children this indexer throws, and the catch below sends the
                // exception to HandleException.
                branch = EnabledActivities[0] as LoopConnectionsBranchActivity;
                // For example, with three connections the index starts at -1, and ExecuteBody
                // moves it through 0, 1 and 2 before closing.
                connIndex = connectionDescriptions.Count == 0 ? -99 : -1;
                if(branch != null && connectionDescriptions != null && connectionDescriptions.Count > 0) {
                    service.LogMessage(12, Global.GetString(typeof(LoopConnectionsActivity), "Begin loop connections"));
                    ExecuteBody(executionContext);
                    // Returning Executing keeps the activity open until ExecuteBody or OnEvent
                    // calls CloseActivity.
                    return ActivityExecutionStatus.Executing;
                }
            } catch (Exception ex) {
                HandleException(ex, service);
            }
            // Reached with an empty list, a missing branch or an error handled under
            // continue-on-error; under stop-on-error HandleException throws instead.
            return ActivityExecutionStatus.Closed;
        }

        protected override void OnClosed(IServiceProvider provider) {
            // If no connection was current at the start, Global.CurrentConnection is left as the
            // loop left it.
            if(initConn != null) {
                Global.CurrentConnection = initConn;
            }
        }

        protected override ActivityExecutionStatus Cancel(ActivityExecutionContext executionContext) {
            ActivityExecutionStatus status = ActivityExecutionStatus.Closed;
            // Cancels the first child context still executing and reports Canceling. A child
            // already canceling or faulting also yields Canceling. Otherwise the activity reports
            // Closed at once.
            foreach(ActivityExecutionContext childContext in executionContext.ExecutionContextManager.ExecutionContexts) {
                Activity activity = childContext.Activity;
                if(activity.ExecutionStatus == ActivityExecutionStatus.Executing) {
                    status = ActivityExecutionStatus.Canceling;
                    executionContext.CancelActivity(activity);
                    break;
                }
                if(activity.ExecutionStatus == ActivityExecutionStatus.Canceling || activity.ExecutionStatus == ActivityExecutionStatus.Faulting) {
                    status = ActivityExecutionStatus.Canceling;
                    break;
                }
            }
            return status;
        }

        private void ExecuteBody(ActivityExecutionContext context) {
            connIndex++;
            // Out-of-range indexes close the loop, including -99, which becomes -98 after the
            // increment.
            if(connIndex >= 0 && connIndex < connectionDescriptions.Count) {
                // ConnectionDescriptionSet copies the list into a new array on each read, so this
                // takes one element of a fresh copy.
                ConnectionDescription = ConnectionDescriptionSet[connIndex];
                FastTable ft = new FastTable();
                int i = 0;
                // Column order here must match the order of values in the row added below.
                ft.Columns.Insert(i++, new FastColumn("DescriptionLong", typeof(string)));
                ft.Columns.Insert(i++, new FastColumn("ProviderType", typeof(string)));
                ft.Columns.Insert(i++, new FastColumn("HostName", typeof(string)));
                ft.Columns.Insert(i++, new FastColumn("UserName", typeof(string)));
                ft.Columns.Insert(i++, new FastColumn("TrueUserName", typeof(string)));
                ft.Columns.Insert(i++, new FastColumn("Database", typeof(string)));
                var cm = ConnectionDescription.GetNode(ConnectionDescription).ConnectOptions;
                ft.Rows.Add(new object[]{cm.DescriptionLong, cm.ProviderType, cm.HostName, cm.UserName, cm.TrueUserName, cm.Database});
                // Variables[0] is the variable named by ConnectionVar; replacing its value with
                // this one-row table lets the child read the current connection's details.
                Variables[0].Variable_ObjectValue = ft;
                ActivityExecutionContextManager manager = context.ExecutionContextManager;
                // Each pass gets a new execution context cloned from the child template, which
                // lets the same child run once per connection.
                ActivityExecutionContext newExecContext = manager.CreateExecutionContext(((CompositeActivity)context.Activity).Activities[0]);
                Activity exeActivity = newExecContext.Activity;
                // OnEvent is called when this pass's child closes; that call drives the next
                // iteration.
                exeActivity.RegisterForStatusChange(Activity.ClosedEvent, this);
                // Applies the property values saved from the previous pass.
                Quest.Toad.Workflow.UI.Helpers.RestoreActivityProperties(exeActivity, ref activityProps);
                service.LogMessage(12, Global.GetString(typeof(LoopConnectionsActivity), "Executing activity {0} using connection {1}", exeActivity.Name, ConnectionDescription.Description));
                newExecContext.ExecuteActivity(exeActivity);
            } else {
                // Index past the end: every connection has been processed.
                context.CloseActivity();
                service.LogMessage(12, Global.GetString(typeof(LoopConnectionsActivity), "No more connections to process"));
            }
        }

        void IActivityEventListener<ActivityExecutionStatusChangedEventArgs>.OnEvent(object sender, ActivityExecutionStatusChangedEventArgs e) {
            ActivityExecutionContext context = (ActivityExecutionContext)sender;
            // Unregisters first so this pass's child does not notify the loop again.
            e.Activity.UnregisterForStatusChange(Activity.ClosedEvent, this);
            // Saves the child's properties before its context is completed, so they can be
            // restored onto the next pass's instance.
            activityProps = Quest.Toad.Workflow.UI.Helpers.SaveActivityProperties(e.Activity);
            ActivityExecutionContextManager manager = context.ExecutionContextManager;
            ActivityExecutionContext newExecContext = manager.GetExecutionContext(e.Activity);
            // The finished context is completed before ExecuteBody creates another one from the
            // same template.
            manager.CompleteExecutionContext(newExecContext);
            // During cancellation ExecutionStatus is no longer Executing, so the loop closes
            // instead of moving to the next connection.
            if(ExecutionStatus == ActivityExecutionStatus.Executing && branch != null) {
                ExecuteBody(context);
            } else {
                context.CloseActivity();
                service.LogMessage(12, Global.GetString(typeof(LoopConnectionsActivity), "End loop connections"));
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<VariableDescription> Variables {
            get {
                // Makes sure the predefined variable exists, so Variables[0] is always valid for
                // callers.
                InitializePredefinedVars();
                return variables;
            }
        }

        [DisplayName("Connection Descriptions"), Description("Please specify connections to loop through")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(true)]
        [Editor(typeof(ConnectionListPropertyEditor), typeof(UITypeEditor)), PropertyOrder(1)]
        public List<ConnectionDescription> ConnectionDescriptions {
            // Hidden from serialization; ConnectionDescriptionSet below is the persisted form of
            // the same list.
            get { return connectionDescriptions; }
            set { connectionDescriptions = value; }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(false)]
        public ConnectionDescription[] ConnectionDescriptionSet {
            get { return connectionDescriptions.ToArray(); }
            // Clears and refills the existing list rather than replacing it, so the list instance
            // the property editor edits stays the same.
            set { connectionDescriptions.Clear(); connectionDescriptions.AddRange(value); }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public ConnectionDescription ConnectionDescription {
            get { return connectionDescription;  }
            set { connectionDescription = value; }
        }

        [Description("Please specify Connection variable name"), DisplayName("ConnectionVar Variable"), PropertyOrder(2), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible), Browsable(true)]
        public string ConnectionVar {
            get { InitializePredefinedVars(); return Variables[0].Variable_Name; }
            // Null or empty input falls back to the default name, e.g. Loop1_CONN for an activity
            // named Loop1.
            set { InitializePredefinedVars(); Variables[0].Variable_Name = !string.IsNullOrEmpty(value) ? value : Name + "_CONN"; }
        }

        private void InitializePredefinedVars() {
            // Only runs while the list is empty, so one variable is created. Its name uses the
            // activity name at that moment, and its value stays an empty table until ExecuteBody
            // fills it.
            if(variables.Count == 0) {
                VariableDescription vd = new VariableDescription();
                vd.Variable_Name = Name + "_CONN";
                vd.Variable_Type = VarType.Sql;
                vd.Variable_ObjectValue = new FastTable();
                variables.Add(vd);
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationErrorCollection Errors {
            get { return errors; }
            // Raises ValErrors with the new collection when there are subscribers.
            set { errors = value; if(ValErrors != null) { ValErrors(errors); } }
        }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public event ValidateErrors ValErrors;

        private void HandleException(Exception exe, ToadWorkflowService service) {
            // Stop-on-error marks the run as failed, sets exit code 999 and throws an
            // ApplicationException that carries only the original message.
            if(onErrorAction == ErrorAction.stopOnError) {
                service.ExecutionStatus = ExecuteStatus.ExecutionException;
                service.LogError(exe);
                Global.ExitCode = 999;
                throw new ApplicationException(exe.Message);
            }
            // Any other setting sets exit code 111, marks the run as completed with errors, logs
            // the exception as ignored and lets the loop continue.
            Global.ExitCode = 111;
            service.ExecutionStatus = ExecuteStatus.CompletedWithErrors;
            service.LogIgnoreError(exe);
            service.LogMessage(331, Global.GetString(typeof(LoopConnectionsActivity), "Continuing after error"));
        }
    }

    #region PropertyEditor

    /// <summary>
    /// Shows a drop-down with a prompt entry followed by the configured connections. Picking the
    /// prompt opens a connection dialog, and a new connection it returns is added to the edited
    /// list.
    /// </summary>
    public sealed class ConnectionListPropertyEditor : UITypeEditor {
        private IWindowsFormsEditorService service;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) {
            LoopConnectionsActivity activity = context.Instance as LoopConnectionsActivity;
            // Kept in a field so the click handler can close the drop-down.
            service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if(service != null) {
                ImageListBoxControl fileListControl = new ImageListBoxControl();
                fileListControl.ImageList = Global.ImageList;
                // Any click closes the drop-down, and the clicked item becomes the selection read
                // below.
                fileListControl.MouseClick += new MouseEventHandler(fileListControl_MouseClick);
                fileListControl.Items.Add("Select connections to loop through...", 45);
                foreach(ConnectionDescription cd in activity.ConnectionDescriptions) {
                    fileListControl.Items.Add(cd, 40);
                }
                // The prompt is preselected, so closing the drop-down without choosing another
                // item also opens the dialog.
                fileListControl.SelectedIndex = 0;
                service.DropDownControl(fileListControl);
                if(fileListControl.SelectedItem.ToString().Equals("Select connections to loop through...")) {
                    DatabaseConnectionForm cf = new DatabaseConnectionForm();
                    if(cf.ShowDialog() == DialogResult.OK) {
                        // Skips a connection that is already in the list, so repeats are not
                        // added.
                        if(cf.ConnectionDescription != null && !activity.ConnectionDescriptions.Contains(cf.ConnectionDescription)) {
                            ((List<ConnectionDescription>)value).Add(cf.ConnectionDescription);
                            // Refreshes the grid, revalidates the activity and marks the file as
                            // modified so the change is shown and saved.
                            AutomationForm.RefreshPropertyGrid(activity);
                            AutomationForm.ValidateCurrentActivity();
                            AutomationForm.FileIsModified = true;
                        }
                    }
                }
            }
            // Returns the same list instance, whether or not it was changed.
            return value;
        }

        private void fileListControl_MouseClick(object sender, MouseEventArgs e) {
            // Closes the drop-down, which returns control to EditValue after its DropDownControl
            // call.
            if(service != null) {
                service.CloseDropDown();
            }
        }
    }

    #endregion
}
