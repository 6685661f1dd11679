// Stand-in for Windows Workflow Foundation 3 (System.Workflow.ComponentModel): activities, their
// properties and the status changes their parents listen to.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("System.Workflow.Runtime")]

namespace System.Workflow.ComponentModel
{
    public sealed class DependencyProperty
    {
        internal DependencyProperty(string name, Type ownerType) { Name = name; OwnerType = ownerType; }
        public string Name { get; }
        public Type OwnerType { get; }
        public override string ToString() => Name;
    }

    public abstract class DependencyObject : IComponent
    {
        readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        readonly Hashtable userData = new Hashtable();

        public object GetValue(DependencyProperty dependencyProperty)
        {
            // A property that was never set gives null in this stub, whereas Workflow Foundation
            // returns the default value from the property's metadata.
            values.TryGetValue(dependencyProperty, out var value);
            return value;
        }

        public void SetValue(DependencyProperty dependencyProperty, object value) => values[dependencyProperty] = value;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDictionary UserData => userData;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISite Site { get; set; }

        public event EventHandler Disposed;

        public void Dispose() => Disposed?.Invoke(this, EventArgs.Empty);
    }

    public enum ActivityExecutionStatus { Initialized, Executing, Canceling, Closed, Compensating, Faulting }

    public interface IActivityEventListener<T> where T : EventArgs
    {
        void OnEvent(object sender, T e);
    }

    public sealed class ActivityExecutionStatusChangedEventArgs : EventArgs
    {
        internal ActivityExecutionStatusChangedEventArgs(Activity activity) { Activity = activity; ExecutionStatus = activity.ExecutionStatus; }
        public Activity Activity { get; }
        public ActivityExecutionStatus ExecutionStatus { get; }
    }

    public class QueueEventArgs : EventArgs
    {
        internal QueueEventArgs(IComparable queueName) { QueueName = queueName; }
        public IComparable QueueName { get; }
    }

    public class Activity : DependencyObject
    {
        public static readonly DependencyProperty ClosedEvent = new DependencyProperty("Closed", typeof(Activity));
        internal readonly List<IActivityEventListener<ActivityExecutionStatusChangedEventArgs>> closedListeners = new List<IActivityEventListener<ActivityExecutionStatusChangedEventArgs>>();
        string name;

        public Activity() { }
        public Activity(string name) { this.name = name; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Name
        {
            get => name ?? Site?.Name;
            set => name = value;
        }

        public string Description { get; set; }

        [DefaultValue(true)]
        public bool Enabled { get; set; } = true;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ActivityExecutionStatus ExecutionStatus { get; internal set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CompositeActivity Parent { get; internal set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string QualifiedName => Name;

        internal Activity Root
        {
            get
            {
                Activity a = this;
                while (a.Parent != null) a = a.Parent;
                return a;
            }
        }

        /// <summary>The activity of that name in this activity's workflow.</summary>
        public Activity GetActivityByName(string activityQualifiedName) => Find(Root, activityQualifiedName);

        static Activity Find(Activity a, string name)
        {
            if (a.Name == name) return a;
            if (a is CompositeActivity c)
                foreach (Activity child in c.Activities)
                {
                    var found = Find(child, name);
                    if (found != null) return found;
                }
            return null;
        }

        public void RegisterForStatusChange(DependencyProperty dependencyProp, IActivityEventListener<ActivityExecutionStatusChangedEventArgs> activityStatusChangeListener)
        {
            // Only ClosedEvent is recorded and any other property is silently ignored here,
            // whereas Workflow Foundation also accepts the other status events and throws
            // ArgumentException for a property that is none of them.
            if (dependencyProp == ClosedEvent) closedListeners.Add(activityStatusChangeListener);
        }

        public void UnregisterForStatusChange(DependencyProperty dependencyProp, IActivityEventListener<ActivityExecutionStatusChangedEventArgs> activityStatusChangeListener)
        {
            if (dependencyProp == ClosedEvent) closedListeners.Remove(activityStatusChangeListener);
        }

        protected internal virtual void Initialize(IServiceProvider provider) { }

        protected internal virtual ActivityExecutionStatus Execute(ActivityExecutionContext executionContext) => ActivityExecutionStatus.Closed;

        protected internal virtual ActivityExecutionStatus Cancel(ActivityExecutionContext executionContext) => ActivityExecutionStatus.Closed;

        protected virtual void OnClosed(IServiceProvider provider) { }

        internal void RaiseOnClosed(IServiceProvider provider) => OnClosed(provider);

        public override string ToString() => Name + " [" + GetType().FullName + "]";
    }

    public class CompositeActivity : Activity
    {
        public CompositeActivity() { Activities = new ActivityCollection(this); }
        public CompositeActivity(string name) : base(name) { Activities = new ActivityCollection(this); }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ActivityCollection Activities { get; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReadOnlyCollection<Activity> EnabledActivities
        {
            get
            {
                // Every enabled child is listed here, handler activities such as
                // FaultHandlersActivity included, whereas Workflow Foundation's EnabledActivities
                // leaves those handler activities out.
                var list = new List<Activity>();
                foreach (Activity a in Activities)
                    if (a.Enabled) list.Add(a);
                return list.AsReadOnly();
            }
        }
    }

    public sealed class ActivityCollection : Collection<Activity>
    {
        readonly CompositeActivity owner;
        public ActivityCollection(Activity owner) { this.owner = (CompositeActivity)owner; }

        protected override void InsertItem(int index, Activity item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, Activity item)
        {
            item.Parent = owner;
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
        }
    }

    public sealed class FaultHandlerActivity : CompositeActivity
    {
        public Type FaultType { get; set; }
    }

    public sealed class FaultHandlersActivity : CompositeActivity { }

    public abstract class WorkflowChangeAction { }

    public abstract class ActivityChangeAction : WorkflowChangeAction
    {
        public string OwnerActivityDottedPath { get; protected set; }
    }
}
