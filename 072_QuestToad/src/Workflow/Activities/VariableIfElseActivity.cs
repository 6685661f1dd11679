/*
 * Composite workflow activity that runs the first enabled branch whose condition is absent or
 * evaluates true, like an if/else-if chain. Execute evaluates the branches in order, logs each
 * result, and starts the chosen branch after registering for its Closed event; OnEvent then closes
 * this activity. Cancel forwards cancellation to a running branch. Evaluation failures go to
 * HandleException, which either stops the script or records the error and continues, depending on
 * the error action read when the object is created.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Util;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;
using System.Drawing;

namespace Quest.Toad.Workflow.Activities {
    [InstanceNameBase("If_")]
    [Designer(typeof(VariableIfElseActivityDesigner))]
    [ActivityValidator(typeof(VariableIfElseActivityValidator))]
    [SnippetAttribute(typeof(VariableIfElseActivitySnippet))]
    [TypeConverter(typeof(PropertySorter))]
    [ToolboxItem(typeof(SystemToolBoxItem))]
    [Description("Execute included activities if specified condition is true. Use multiple branches to evaluate multiple conditions.")]
    [ToolboxCaption(typeof(VariableIfElseActivity), "If..Condition..")]
    [ToolBoxOrder(3)]
    [ToolboxBitmap(typeof(VariableIfElseActivity), "VariableIfElse.VariableIfElseActivityImage.png")]
    public sealed class VariableIfElseActivity : CompositeActivity, IValidationErrors, IActivityEventListener<ActivityExecutionStatusChangedEventArgs> {

        // Event handler hooked up to Errors, so action is called when the errors are set
        #region Event ValErrors
        ValidateErrors av = null;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event ValidateErrors ValErrors {
            add {
                av += value;
            }
            remove {
                av -= value;
            }
        }
        #endregion

        /// <summary>
        /// The error action is read from the global setting when the activity object is created, so
        /// this instance keeps that value.
        /// </summary>
        ErrorAction _onErrorAction = ScriptErrorHandling.Instance.ContinueOnError;

        public VariableIfElseActivity()
            : base() {
            // The text of the class-level Description attribute becomes the activity's default
            // Description.
            System.ComponentModel.DescriptionAttribute da = (System.ComponentModel.DescriptionAttribute)System.ComponentModel.TypeDescriptor.GetAttributes(this)[typeof(System.ComponentModel.DescriptionAttribute)];
            if (da != null)
                Description = da.Description;
        }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext) {
            if (Global.BatchMode) {
                Toad.ActionManagement.ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
            }
            ActivityExecutionStatus executionStatus = ActivityExecutionStatus.Closed;
            ToadWorkflowService service = executionContext.GetService<ToadWorkflowService>();
            try {
                // Branches are tried in order, and the loop stops at the first match. A branch
                // with a null Condition always matches and acts as an else, so conditions false,
                // null, true run the second branch.
                foreach (VariableIfElseBranchActivity branch in EnabledActivities) {
                    if ((branch.Condition == null) || branch.Evaluate()) {
                        service.LogMessage(80, Global.GetString(typeof(VariableIfElseActivity), "Condition: \"{0}\" evaluated to True", branch.Condition));
                        // Returning Executing keeps this activity open until the branch closes;
                        // the Closed registration routes that event to OnEvent.
                        executionStatus = ActivityExecutionStatus.Executing;
                        branch.RegisterForStatusChange(Activity.ClosedEvent, this);
                        executionContext.ExecuteActivity(branch);
                        break;
                    }
                    else {
                        // A false result is logged for each skipped branch.
                        service.LogMessage(80, Global.GetString(typeof(VariableIfElseActivity), "Condition: \"{0}\" evaluated to False. Child activties will not be executed", branch.Condition));
                    }
                }
            }
            catch (Exception exception) {
                // Evaluation errors are wrapped with a hint about quoting character variables, and
                // the original is kept as the inner exception.
                if (exception is EvaluationException) {
                    ApplicationException exep = new ApplicationException(Global.GetString(typeof(VariableIfElseActivity), "Make sure variables are additionally enclosed in single quotes if variables represent character value ('#variable#')"),exception);
                    HandleException(exep, service);
                }
                else {
                    HandleException(exception, service);
                }
            }

            // If no branch matches, or an error is handled without a rethrow, Closed is returned
            // and no child runs.
            return executionStatus;
        }

        protected override ActivityExecutionStatus Cancel(ActivityExecutionContext executionContext) {
            ActivityExecutionStatus executionStatus = ActivityExecutionStatus.Closed;
            // Cancel returns Canceling while a branch is running, canceling or faulting, and
            // requests cancellation of a running branch; with no active branch the activity closes
            // at once.
            foreach (VariableIfElseBranchActivity branch in EnabledActivities) {
                if (branch.ExecutionStatus == ActivityExecutionStatus.Executing) {
                    executionStatus = ActivityExecutionStatus.Canceling;
                    executionContext.CancelActivity(branch);
                    break;
                }
                else if (branch.ExecutionStatus == ActivityExecutionStatus.Canceling || branch.ExecutionStatus == ActivityExecutionStatus.Faulting) {
                    executionStatus = ActivityExecutionStatus.Canceling;
                    break;
                }
            }

            return executionStatus;
        }

        void IActivityEventListener<ActivityExecutionStatusChangedEventArgs>.OnEvent(object sender, ActivityExecutionStatusChangedEventArgs e) {
            if (sender == null)
                throw new ArgumentNullException("sender");
            if (e == null)
                throw new ArgumentNullException("e");
            // The sender is the execution context used to close this activity once the started
            // branch reports Closed.
            ActivityExecutionContext executionContext = sender as ActivityExecutionContext;
            if (executionContext == null)
                throw new ArgumentException("The sender parameter must be of type ActivityExecutionContext.");

            // We don't need to check the state because a status notification causes
            // the handler to be automatically unregistered
            executionContext.CloseActivity();
        }

        ValidationErrorCollection errors = null;
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationErrorCollection Errors {
            get {
                return errors;
            }
            set {
                // Setting Errors calls every handler added through ValErrors with the new
                // collection.
                errors = value;
                if (av != null) {
                    av(errors);
                }
            }
        }

        void HandleException(Exception exe, ToadWorkflowService service) {
            // With stop-on-error, the service is marked failed, exit code 999 is set, and a new
            // ApplicationException carrying only the message is thrown out of Execute.
            if (_onErrorAction == ErrorAction.stopOnError) {
                service.ExecutionStatus = ExecuteStatus.ExecutionException;
                service.LogError(exe);
                Global.ExitCode = 999;
                throw new ApplicationException(exe.Message);
            }
            else {
                // Otherwise exit code 111 and completed-with-errors are recorded, the error is
                // logged as ignored, and the script continues.
                Global.ExitCode = 111;
                service.ExecutionStatus = ExecuteStatus.CompletedWithErrors;
                service.LogIgnoreError(exe);
                service.LogMessage(331, Global.GetString(typeof (BaseActivity), "Continuing after error"));
            }
        }
    }
}
