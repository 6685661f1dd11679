using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Util;
using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Workflow.Activities;


namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Composite step that runs its first enabled child, a VariableWhileBranchActivity, again and
    /// again while the branch condition is true and fewer than LoopLimit passes have finished. Each
    /// pass runs in a new execution context. The step stays Executing between passes and is closed
    /// from OnEvent.
    /// </summary>
    [ToolboxItem(typeof(SystemToolBoxItem)),
    ActivityValidatorAttribute(typeof(VariableWhileActivityValidator)),
    Designer(typeof(VariableWhileActivityDesigner)),
    ToolBoxOrder(5), InstanceNameBase("While_"), Description("Execute included activities while specified condition is true"),
    System.Drawing.ToolboxBitmap(typeof(VariableWhileActivity), "VariableWhile.VariableWhileActivityImage.png"),
    ToolboxCaption(typeof(VariableWhileActivity), "While.."),
    Snippet(typeof(VariableWhileActivitySnippet)),
    TypeConverter(typeof(PropertySorter))                                                                                                                                                                
    ]
    public sealed class VariableWhileActivity : CompositeActivity, IValidationErrors, IActivityEventListener<ActivityExecutionStatusChangedEventArgs>
    {
        #region private fields

        private ValidationErrorCollection errors = null;
        private ToadWorkflowService service = null;
        private VariableWhileBranchActivity branch = null;
        /// <summary>
        /// Number of finished body passes. It is reset to zero in Execute and raised once in
        /// OnEvent after each pass, so a LoopLimit of 3 allows at most three passes.
        /// </summary>
        private int count;

        #endregion

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public event ValidateErrors ValErrors;

        #region public methods

        public VariableWhileActivity()
        {
            // Copies the class Description attribute into the instance, so a new step starts with
            // that text.
            DescriptionAttribute daAtt = (DescriptionAttribute)TypeDescriptor.GetAttributes(this)[typeof(DescriptionAttribute)];
            if (daAtt != null)
                this.Description = daAtt.Description;
        }

        /// <summary>
        /// Performs an execution step of the activity.
        /// </summary>
        /// <param name="executionContext">The context in which the activity executes.</param>
        /// <returns>An instance of ActivityExecutionStatus that 
        /// represents the status of the activity when execution is finished.
        /// </returns>
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            if (Global.BatchMode)
                ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);

            // Kept in a field because OnEvent and HandleException log through it after Execute has
            // returned.
            service = (ToadWorkflowService)executionContext.GetService(typeof(ToadWorkflowService));

            try
            {
                branch = EnabledActivities[0] as VariableWhileBranchActivity;
                count = 0;
                // The condition is checked before the first pass, so the body can run zero times.
                // A LoopLimit of zero or less also stops any pass.
                if (branch != null && branch.Evaluate() && count < branch.LoopLimit)
                {
                    service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "Begin while loop"));
                    ExecuteBody(executionContext);
                    // Executing keeps the step open until OnEvent closes it.
                    return ActivityExecutionStatus.Executing;
                }
                else
                {
                    // count is still zero here, so the limit message appears only when LoopLimit
                    // is zero.
                    if (count == branch.LoopLimit)
                        service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "Loop limit reached"));
                    else
                        service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "Condition evaluated to false"));
                    service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "End while loop"));
                }
            }
            catch (Exception e)
            {
                // A failed condition evaluation is wrapped with a hint about quoting character
                // variables. The original is kept as the inner exception.
                if (e is EvaluationException)
                {
                    ApplicationException exe = new ApplicationException(Global.GetString(typeof(VariableWhileActivity), "Make sure variables are additionally enclosed in single quotes if variables represent character value ('#variable#')"), e);
                    HandleException(exe, service);
                }
                else
                {
                    HandleException(e, service);
                }
            }

            // Reached when no pass runs or after an error was ignored. In abort mode
            // HandleException throws instead.
            return ActivityExecutionStatus.Closed;
        }

        /// <summary>
        /// Cancels execution of a child SequentialActivity.
        /// </summary>
        /// <param name="executionContext">The context in which the activity executes.</param>
        /// <returns>An instance of the ActivityExecutionStatus enumeration that 
        /// represents the status of the activity when execution is finished.
        /// </returns>
        protected override ActivityExecutionStatus Cancel(ActivityExecutionContext executionContext)
        {
            // Closed is returned only when no child is executing, canceling or faulting. Otherwise
            // the runtime calls Cancel again.
            ActivityExecutionStatus status = ActivityExecutionStatus.Closed;

            // Cancel the executing child 
            foreach (ActivityExecutionContext childContext in executionContext.ExecutionContextManager.ExecutionContexts)
            {
                Activity activity = childContext.Activity;
                if (activity.ExecutionStatus == ActivityExecutionStatus.Executing)
                {
                    // You should understand that it takes a while for the cancellation request to make its way through the scheduling infrastructure. 
                    // Therefore, you should not assume that cancellation is complete just because you have called the CancelActivity method. 
                    // The Cancel method is, therefore, called multiple times on a composite activity. 
                    // Each time Cancel is called, it should return a value that indicates whether the execution is complete. 
                    // The child activity cancels before continuing on to the next child. The parent activity is closed only when all the child activities are closed.
                    status = ActivityExecutionStatus.Canceling;
                    executionContext.CancelActivity(activity);
                    break;
                }
                else if (activity.ExecutionStatus == ActivityExecutionStatus.Canceling
                    || activity.ExecutionStatus == ActivityExecutionStatus.Faulting)
                {
                    status = ActivityExecutionStatus.Canceling;
                    break;
                }
            }

            return status;
        }

        /// <summary>
        /// Executes the first child activity as the loop body in a new execution context.
        /// </summary>
        /// <param name="context">The context in which the activity runs.</param>

        Dictionary<string, object> activityProps = new Dictionary<string, object>();
        private void ExecuteBody(ActivityExecutionContext context)
        {
            ActivityExecutionContextManager manager = context.ExecutionContextManager;

            // A workflow activity instance cannot run again once closed, so each pass gets a fresh
            // body from a new context. The Closed registration goes on that body, so the new body
            // reports back to OnEvent and nothing builds up on the template.
            ActivityExecutionContext childActivityContext = manager.CreateExecutionContext(((CompositeActivity)context.Activity).Activities[0]);

            Activity body = childActivityContext.Activity;
            //Register for suspending the loop
            body.RegisterForStatusChange(Activity.ClosedEvent, this);
            // Carries property values saved from the previous pass into the new body. Before any
            // pass has finished on this instance the dictionary is empty.
            Helpers.RestoreActivityProperties(body, ref activityProps);
            // execute the single loop
            service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "Condition is true - executing activity {0}", body.Name));
            childActivityContext.ExecuteActivity(body);
        }

        #endregion

        #region IActivityEventListener<ActivityExecutionStatusChangedEventArgs> Members

        ///When the loop body closes, the OnEvent method is called, unregister the event listener so that the OnEvent will not be called redundantly
        ///It then runs the body again while the condition holds and the loop limit is not reached, otherwise the activity is closed
        void IActivityEventListener<ActivityExecutionStatusChangedEventArgs>.OnEvent(object sender, ActivityExecutionStatusChangedEventArgs e)
        {
            ActivityExecutionContext context = (ActivityExecutionContext)sender;
            e.Activity.UnregisterForStatusChange(Activity.ClosedEvent, this);

            // Saved before the context is completed, because the next pass starts from a new body
            // instance.
            activityProps = Helpers.SaveActivityProperties(e.Activity);

            // find the manager that created this context
            ActivityExecutionContextManager manager = context.ExecutionContextManager;

            // The next condition check runs against the body instance that just closed.
            branch = e.Activity as VariableWhileBranchActivity;

            // remove this context from the list of oustanding contexts
            ActivityExecutionContext removingContext = manager.GetExecutionContext(e.Activity);
            // Releases the finished pass's context. ExecuteBody creates the next one.
            manager.CompleteExecutionContext(removingContext);

            // Counted after the pass closes, so count equals the number of passes run so far.
            count++;

            // call to reexecute the loop body and start the loop again
            if (this.ExecutionStatus == ActivityExecutionStatus.Executing && branch != null && branch.Evaluate() && count < branch.LoopLimit)
            {
                //start the loop again
                ExecuteBody(context);
                return;
            }
            // context.Activity is this step, so the loop ends here. This also covers a step that
            // is no longer Executing, for example while canceling.
            context.CloseActivity();
            // count equals LoopLimit only when the limit ended the loop. A false condition or a
            // cancel with fewer passes logs the false-condition message.
            if (count == branch.LoopLimit)
                service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "Loop limit reached"));
            else
                service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "Condition evaluated to false"));
            service.LogMessage(LogEvent.Notification, Global.GetString(typeof(VariableWhileActivity), "End while loop"));
        }

        #endregion

        #region IValidationErrors Members

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ValidationErrorCollection Errors
        {
            get { return errors; }
            set
            {
                errors = value;
                // Listeners are told on every set, including a set to null.
                if (ValErrors != null)
                    ValErrors(errors);
            }
        }

        #endregion

        #region private fields
        /// <summary>
        /// Read once when the step is constructed, not when it runs.
        /// </summary>
        private ErrorAction onErrorAction = ScriptErrorHandling.Instance.ContinueOnError;
        #endregion

        #region private methods
        private void HandleException(Exception exe, ToadWorkflowService service)
        {
            // Abort marks the run failed, sets exit code 999 and rethrows with the message only,
            // so the inner exception is not kept. Otherwise exit code 111 is set, the run is
            // marked completed with errors, and execution goes on.
            if (onErrorAction == ErrorAction.stopOnError)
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
                service.LogMessage(LogEvent.Information, Global.GetString(typeof(VariableWhileActivity), "Continuing after error"));
            }
        }
        #endregion

    }

}
