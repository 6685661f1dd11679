// Stand-in for Windows Workflow Foundation 3 (System.Workflow.ComponentModel): execution of an
// activity tree. One scheduler per workflow instance runs its work items in order on the
// instance's thread; an activity whose Execute returns Closed is closed at once and the listeners
// of its Closed event (its parent) are called next. An exception out of an activity faults the
// whole workflow (it is terminated with that exception).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace System.Workflow.ComponentModel
{
    public sealed class ActivityExecutionContext : IServiceProvider, IDisposable
    {
        internal readonly WorkflowScheduler scheduler;

        internal ActivityExecutionContext(WorkflowScheduler scheduler, Activity activity)
        {
            this.scheduler = scheduler;
            Activity = activity;
        }

        public Activity Activity { get; }

        public ActivityExecutionContextManager ExecutionContextManager => new ActivityExecutionContextManager(this);

        public object GetService(Type serviceType) => scheduler.GetService(serviceType);

        public T GetService<T>() => (T)GetService(typeof(T));

        public void ExecuteActivity(Activity activity)
        {
            activity.ExecutionStatus = ActivityExecutionStatus.Executing;
            scheduler.Schedule(() =>
            {
                ActivityExecutionStatus status;
                try { status = activity.Execute(new ActivityExecutionContext(scheduler, activity)); }
                // A faulting activity closes too (its OnClosed lets go of what it holds, such as a
                // step's connection), then the fault ends the run.
                catch { scheduler.CloseFaulted(activity); throw; }
                if (status == ActivityExecutionStatus.Closed)
                    scheduler.Close(activity);
            });
        }

        public void CancelActivity(Activity activity)
        {
            activity.ExecutionStatus = ActivityExecutionStatus.Canceling;
            scheduler.Schedule(() =>
            {
                if (activity.Cancel(new ActivityExecutionContext(scheduler, activity)) == ActivityExecutionStatus.Closed)
                    scheduler.Close(activity);
            });
        }

        /// <summary>Closes this context's activity (one that returned Executing from Execute).</summary>
        public void CloseActivity() => scheduler.Close(Activity);

        public void Dispose() { }
    }

    /// <summary>
    /// Contexts for running a child again (loops): the stand-in re-runs the same child instance,
    /// set back to Initialized with its whole subtree.
    /// </summary>
    public sealed class ActivityExecutionContextManager
    {
        readonly ActivityExecutionContext context;
        internal ActivityExecutionContextManager(ActivityExecutionContext context) { this.context = context; }

        public ActivityExecutionContext CreateExecutionContext(Activity activity)
        {
            Reset(activity);
            var childContext = new ActivityExecutionContext(context.scheduler, activity);
            context.scheduler.OpenContexts(context.Activity).Add(childContext);
            return childContext;
        }

        /// <summary>The contexts made by CreateExecutionContext and not yet completed.</summary>
        public ReadOnlyCollection<ActivityExecutionContext> ExecutionContexts => context.scheduler.OpenContexts(context.Activity).AsReadOnly();

        public ActivityExecutionContext GetExecutionContext(Activity activity) => new ActivityExecutionContext(context.scheduler, activity);

        public void CompleteExecutionContext(ActivityExecutionContext childContext) =>
            context.scheduler.OpenContexts(context.Activity).RemoveAll(c => c.Activity == childContext.Activity);

        static void Reset(Activity activity)
        {
            activity.ExecutionStatus = ActivityExecutionStatus.Initialized;
            if (activity is CompositeActivity c)
                foreach (Activity child in c.Activities) Reset(child);
        }
    }

    /// <summary>Runs one workflow instance's work items; the runtime drives it.</summary>
    internal sealed class WorkflowScheduler
    {
        readonly Queue<Action> work = new Queue<Action>();
        readonly Dictionary<Activity, List<ActivityExecutionContext>> openContexts = new Dictionary<Activity, List<ActivityExecutionContext>>();
        readonly IServiceProvider services;
        readonly Activity root;
        bool done;

        internal WorkflowScheduler(Activity root, IServiceProvider services)
        {
            this.root = root;
            this.services = services;
        }

        internal Exception Fault { get; private set; }
        internal bool Completed => root.ExecutionStatus == ActivityExecutionStatus.Closed;

        internal object GetService(Type serviceType) => services.GetService(serviceType);

        internal ActivityExecutionContext ContextFor(Activity activity) => new ActivityExecutionContext(this, activity);

        internal List<ActivityExecutionContext> OpenContexts(Activity parent)
        {
            if (!openContexts.TryGetValue(parent, out var list))
                openContexts[parent] = list = new List<ActivityExecutionContext>();
            return list;
        }

        internal void Schedule(Action item)
        {
            lock (work)
            {
                work.Enqueue(item);
                Monitor.PulseAll(work);
            }
        }

        /// <summary>Stops the run: the workflow ends with this exception.</summary>
        internal void Terminate(Exception reason)
        {
            lock (work)
            {
                if (done) return;
                Fault = reason;
                done = true;
                Monitor.PulseAll(work);
            }
        }

        internal void CloseFaulted(Activity activity)
        {
            activity.ExecutionStatus = ActivityExecutionStatus.Closed;
            activity.RaiseOnClosed(services);
        }

        internal void Close(Activity activity)
        {
            activity.ExecutionStatus = ActivityExecutionStatus.Closed;
            activity.RaiseOnClosed(services);
            var args = new ActivityExecutionStatusChangedEventArgs(activity);
            foreach (var listener in activity.closedListeners.ToArray())
            {
                var sender = ContextFor(listener as Activity ?? (Activity)activity.Parent ?? activity);
                Schedule(() => listener.OnEvent(sender, args));
            }
            if (activity == root)
                lock (work)
                {
                    done = true;
                    Monitor.PulseAll(work);
                }
        }

        static void Initialize(Activity activity, IServiceProvider provider)
        {
            activity.Initialize(provider);
            if (activity is CompositeActivity c)
                foreach (Activity child in c.Activities) Initialize(child, provider);
        }

        /// <summary>Runs the workflow to its end (closed root, fault or termination), waiting for
        /// work that other threads hand in (queue items) while the root is still executing.</summary>
        internal void Run()
        {
            try
            {
                Initialize(root, services);
                ContextFor(root).ExecuteActivity(root);
                while (true)
                {
                    Action item;
                    lock (work)
                    {
                        while (work.Count == 0 && !done) Monitor.Wait(work);
                        if (done) return;
                        item = work.Dequeue();
                    }
                    item();
                }
            }
            catch (Exception ex)
            {
                Terminate(ex);
            }
        }
    }
}
