// Stand-in for Windows Workflow Foundation 3 (System.Workflow.Activities): a sequence runs its
// enabled children one after another, each when the one before has closed; a parallel activity
// starts all its branches and closes when the last has closed.
using System.Workflow.ComponentModel;
using System.Workflow.Runtime.Hosting;

namespace System.Workflow.Activities
{
    public class SequenceActivity : CompositeActivity, IActivityEventListener<ActivityExecutionStatusChangedEventArgs>
    {
        public SequenceActivity() { }
        public SequenceActivity(string name) : base(name) { }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ExecuteFrom(executionContext, 0) ? ActivityExecutionStatus.Executing : ActivityExecutionStatus.Closed;
        }

        bool ExecuteFrom(ActivityExecutionContext context, int index)
        {
            var children = EnabledActivities;
            if (index >= children.Count || ExecutionStatus != ActivityExecutionStatus.Executing) return false;
            children[index].RegisterForStatusChange(ClosedEvent, this);
            context.ExecuteActivity(children[index]);
            return true;
        }

        protected override ActivityExecutionStatus Cancel(ActivityExecutionContext executionContext)
        {
            foreach (var child in EnabledActivities)
                if (child.ExecutionStatus == ActivityExecutionStatus.Executing)
                {
                    executionContext.CancelActivity(child);
                    return ActivityExecutionStatus.Canceling;
                }
            return ActivityExecutionStatus.Closed;
        }

        void IActivityEventListener<ActivityExecutionStatusChangedEventArgs>.OnEvent(object sender, ActivityExecutionStatusChangedEventArgs e)
        {
            var context = (ActivityExecutionContext)sender;
            e.Activity.UnregisterForStatusChange(ClosedEvent, this);
            if (ExecutionStatus == ActivityExecutionStatus.Canceling || !ExecuteFrom(context, EnabledActivities.IndexOf(e.Activity) + 1))
                context.CloseActivity();
        }
    }

    public class SequentialWorkflowActivity : SequenceActivity
    {
        public SequentialWorkflowActivity() { }
        public SequentialWorkflowActivity(string name) : base(name) { }
    }

    /// <summary>
    /// In this stub any enabled child is a branch and the class has no Cancel override; WF3's
    /// ParallelActivity accepts only SequenceActivity branches and cancels its running branches
    /// when canceled.
    /// </summary>
    public class ParallelActivity : CompositeActivity, IActivityEventListener<ActivityExecutionStatusChangedEventArgs>
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            var children = EnabledActivities;
            foreach (var child in children)
            {
                child.RegisterForStatusChange(ClosedEvent, this);
                executionContext.ExecuteActivity(child);
            }
            return children.Count == 0 ? ActivityExecutionStatus.Closed : ActivityExecutionStatus.Executing;
        }

        void IActivityEventListener<ActivityExecutionStatusChangedEventArgs>.OnEvent(object sender, ActivityExecutionStatusChangedEventArgs e)
        {
            e.Activity.UnregisterForStatusChange(ClosedEvent, this);
            foreach (var child in EnabledActivities)
                if (child.ExecutionStatus != ActivityExecutionStatus.Closed) return;
            ((ActivityExecutionContext)sender).CloseActivity();
        }
    }

    /// <summary>The host's data exchange service; the automation registers it and exchanges nothing through it.</summary>
    public class ExternalDataExchangeService : WorkflowRuntimeService
    {
        public ExternalDataExchangeService() { }
    }
}
