using System;

namespace Quest.Toad.Analyst
{
    /// <summary>
    /// Provides the EventArgs used in the <see cref="SchedulingServiceProvider.OnSchedule"/>
    /// Event.
    /// </summary>
    public sealed class SchedulingServiceEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor; the class is sealed and exposes no setter, so the task
        /// reference never changes.
        /// </summary>
        private IWindowsTask task;

        /// <summary>
        /// Creates a new instance of the object.
        /// </summary>
        /// <param name="task"></param>
        public SchedulingServiceEventArgs(IWindowsTask task)
        {
            this.task = task;
        }

        /// <summary>
        /// The task that has been scheduled.
        /// </summary>
        public IWindowsTask Task
        {
            get { return task; }
        }
    }
}
