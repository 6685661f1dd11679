// Stand-in for Windows Workflow Foundation 3 (System.Workflow.Runtime): the runtime keeps its
// services, validates and creates workflow instances and runs each started instance on its own
// thread, raising WorkflowStarted, then WorkflowCompleted (root closed) or WorkflowTerminated
// (Terminate, or an exception out of an activity).
using System.Collections.Generic;
using System.Threading;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Runtime.Hosting;

namespace System.Workflow.Runtime
{
    public class WorkflowRuntime : IServiceProvider, IDisposable
    {
        readonly List<object> services = new List<object>();
        readonly Dictionary<Guid, WorkflowInstance> instances = new Dictionary<Guid, WorkflowInstance>();

        public WorkflowRuntime() { }

        public event EventHandler<WorkflowEventArgs> WorkflowStarted;
        public event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;
        public event EventHandler<WorkflowTerminatedEventArgs> WorkflowTerminated;

        public bool IsStarted { get; private set; }

        public void AddService(object service)
        {
            if (service == null) throw new ArgumentNullException(nameof(service));
            if (services.Contains(service)) throw new InvalidOperationException("The service is already added.");
            services.Add(service);
        }

        public void RemoveService(object service) => services.Remove(service);

        public object GetService(Type serviceType)
        {
            foreach (var s in services)
                if (serviceType.IsInstanceOfType(s)) return s;
            return null;
        }

        public T GetService<T>() => (T)GetService(typeof(T));

        /// <summary>
        /// This only sets the flag, whereas Windows Workflow Foundation 3 starts each added
        /// WorkflowRuntimeService and raises the runtime's Started event.
        /// </summary>
        public void StartRuntime() => IsStarted = true;

        public void StopRuntime() => IsStarted = false;

        /// <summary>Creates the workflow and validates its activities; errors (not warnings) fail
        /// the creation with WorkflowValidationFailedException.</summary>
        public WorkflowInstance CreateWorkflow(Type workflowType)
        {
            if (workflowType == null) throw new ArgumentNullException(nameof(workflowType));
            StartRuntime();
            var root = (Activity)Activator.CreateInstance(workflowType);
            var errors = new ValidationManager(this).ValidateTree(root);
            if (errors.HasErrors) throw new WorkflowValidationFailedException("The workflow failed validation.", errors);
            var instance = new WorkflowInstance(this, root);
            lock (instances) instances[instance.InstanceId] = instance;
            return instance;
        }

        public WorkflowInstance GetWorkflow(Guid instanceId)
        {
            lock (instances)
                if (instances.TryGetValue(instanceId, out var instance)) return instance;
            throw new InvalidOperationException("Workflow with id " + instanceId + " not found.");
        }

        internal void OnStarted(WorkflowInstance instance) => WorkflowStarted?.Invoke(this, new WorkflowEventArgs(instance));

        internal void OnEnded(WorkflowInstance instance, Exception fault)
        {
            lock (instances) instances.Remove(instance.InstanceId);
            if (fault == null) WorkflowCompleted?.Invoke(this, new WorkflowCompletedEventArgs(instance));
            else WorkflowTerminated?.Invoke(this, new WorkflowTerminatedEventArgs(instance, fault));
        }

        public void Dispose() => StopRuntime();
    }

    public sealed class WorkflowInstance
    {
        readonly WorkflowScheduler scheduler;
        internal readonly WorkflowQueuingService queuing;

        internal WorkflowInstance(WorkflowRuntime runtime, Activity root)
        {
            WorkflowRuntime = runtime;
            InstanceId = Guid.NewGuid();
            queuing = new WorkflowQueuingService(this);
            scheduler = new WorkflowScheduler(root, new InstanceServices(this));
            Root = root;
        }

        public Guid InstanceId { get; }
        public WorkflowRuntime WorkflowRuntime { get; }
        internal Activity Root { get; }
        internal WorkflowScheduler Scheduler => scheduler;

        public Activity GetWorkflowDefinition() => Root;

        public void Start()
        {
            // Each Start gets its own background thread here, while the real runtime's default
            // scheduler service runs instances on CLR thread-pool threads.
            var thread = new Thread(() =>
            {
                WorkflowEnvironment.current = InstanceId;
                WorkflowRuntime.OnStarted(this);
                scheduler.Run();
                WorkflowRuntime.OnEnded(this, scheduler.Completed && scheduler.Fault == null ? null : scheduler.Fault ?? new WorkflowTerminatedException());
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Terminate(string error) => scheduler.Terminate(new WorkflowTerminatedException(error));

        /// <summary>Hands an item to the named queue of this instance; its listeners run on the workflow's thread.</summary>
        public void EnqueueItem(IComparable queueName, object item, IPendingWork pendingWork, object workItem) => queuing.GetWorkflowQueue(queueName).Enqueue(item);

        sealed class InstanceServices : IServiceProvider
        {
            readonly WorkflowInstance instance;
            public InstanceServices(WorkflowInstance instance) { this.instance = instance; }
            public object GetService(Type serviceType) =>
                serviceType == typeof(WorkflowQueuingService) ? instance.queuing : instance.WorkflowRuntime.GetService(serviceType);
        }
    }

    public static class WorkflowEnvironment
    {
        [ThreadStatic] internal static Guid current;
        public static Guid WorkflowInstanceId => current;
    }

    public class WorkflowEventArgs : EventArgs
    {
        internal WorkflowEventArgs(WorkflowInstance instance) { WorkflowInstance = instance; }
        public WorkflowInstance WorkflowInstance { get; }
    }

    public class WorkflowCompletedEventArgs : WorkflowEventArgs
    {
        internal WorkflowCompletedEventArgs(WorkflowInstance instance) : base(instance) { }
        /// <summary>
        /// OutputParameters always stays empty in this stub, whereas Windows Workflow Foundation 3
        /// fills it with the values of the root activity's public readable properties when the
        /// workflow completes.
        /// </summary>
        public Dictionary<string, object> OutputParameters { get; } = new Dictionary<string, object>();
        public Activity WorkflowDefinition => WorkflowInstance.Root;
    }

    public class WorkflowTerminatedEventArgs : WorkflowEventArgs
    {
        internal WorkflowTerminatedEventArgs(WorkflowInstance instance, Exception exception) : base(instance) { Exception = exception; }
        public Exception Exception { get; }
    }

    public class WorkflowTerminatedException : Exception
    {
        public WorkflowTerminatedException() : base("The workflow was terminated.") { }
        public WorkflowTerminatedException(string message) : base(message) { }
    }

    public interface IPendingWork
    {
        void Commit(System.Transactions.Transaction transaction, ICollection<object> items);
        void Complete(bool succeeded, ICollection<object> items);
        bool MustCommit(ICollection<object> items);
    }

    public class WorkflowQueuingService
    {
        readonly WorkflowInstance instance;
        readonly Dictionary<IComparable, WorkflowQueue> queues = new Dictionary<IComparable, WorkflowQueue>();

        internal WorkflowQueuingService(WorkflowInstance instance) { this.instance = instance; }

        /// <summary>
        /// The transactional flag is ignored here, whereas the real service makes a transactional
        /// queue's contents follow the outcome of the workflow's transaction.
        /// </summary>
        public WorkflowQueue CreateWorkflowQueue(IComparable queueName, bool transactional)
        {
            lock (queues)
            {
                if (queues.ContainsKey(queueName)) throw new InvalidOperationException("Queue " + queueName + " already exists.");
                return queues[queueName] = new WorkflowQueue(instance, queueName);
            }
        }

        public WorkflowQueue GetWorkflowQueue(IComparable queueName)
        {
            lock (queues)
                if (queues.TryGetValue(queueName, out var q)) return q;
            throw new InvalidOperationException("Queue " + queueName + " does not exist.");
        }

        public bool Exists(IComparable queueName)
        {
            lock (queues) return queues.ContainsKey(queueName);
        }

        public void DeleteWorkflowQueue(IComparable queueName)
        {
            lock (queues) queues.Remove(queueName);
        }
    }

    public class WorkflowQueue
    {
        readonly WorkflowInstance instance;
        readonly Queue<object> items = new Queue<object>();
        readonly List<IActivityEventListener<QueueEventArgs>> listeners = new List<IActivityEventListener<QueueEventArgs>>();

        internal WorkflowQueue(WorkflowInstance instance, IComparable queueName) { this.instance = instance; QueueName = queueName; }

        public IComparable QueueName { get; }

        public int Count
        {
            get { lock (items) return items.Count; }
        }

        public object Dequeue()
        {
            lock (items)
            {
                if (items.Count == 0) throw new InvalidOperationException("Queue " + QueueName + " is empty.");
                return items.Dequeue();
            }
        }

        public object Peek()
        {
            lock (items) return items.Peek();
        }

        internal void Enqueue(object item)
        {
            lock (items) items.Enqueue(item);
            IActivityEventListener<QueueEventArgs>[] current;
            lock (listeners) current = listeners.ToArray();
            foreach (var listener in current)
            {
                var sender = instance.Scheduler.ContextFor(listener as Activity ?? instance.Root);
                instance.Scheduler.Schedule(() => listener.OnEvent(sender, new QueueEventArgs(QueueName)));
            }
        }

        public void RegisterForQueueItemAvailable(IActivityEventListener<QueueEventArgs> eventListener)
        {
            lock (listeners) listeners.Add(eventListener);
        }

        public void UnregisterForQueueItemAvailable(IActivityEventListener<QueueEventArgs> eventListener)
        {
            lock (listeners) listeners.Remove(eventListener);
        }
    }
}

namespace System.Workflow.Runtime.Hosting
{
    /// <summary>
    /// This base class is empty here, while the real WorkflowRuntimeService has Start, Stop and a
    /// Runtime property that the runtime uses to drive its services.
    /// </summary>
    public abstract class WorkflowRuntimeService
    {
        protected WorkflowRuntimeService() { }
    }
}
