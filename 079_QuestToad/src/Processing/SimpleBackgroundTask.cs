using System;

namespace Quest.Toad.Processing
{
    /// <summary>
    /// Implements basic IBackgroundTask with all setable properties
    /// and cancelation support
    /// </summary>
    public class SimpleBackgroundTask : IBackgroundTaskExtended
    {
        /// <summary>
        /// All fields except tag and visible are read and written under lock(this), so a worker
        /// thread can update progress while the UI reads it.
        /// </summary>
        private string description;
        private bool canCancel;
        private int totalSteps;
        private bool processing;
        private int finishedSteps;
        private bool cancelled = false;
        private object tag;
        private bool visible = true;

        private event EventHandler m_CancelInvoked;
        private event EventHandler m_ClickInvoked;


        /// <summary>
        /// Initializes new instance of SimpleBackgroundTask,
        /// </summary>
        /// <param name="description">Initial description of task</param>
        /// <param name="totalSteps">setps of task. It should be set if task total progress is
        /// determined (see Processing property) </param>
        public SimpleBackgroundTask(string description, int totalSteps)
        {
            this.description = description;
            this.totalSteps = totalSteps;
            // A new task starts with Processing true. The single-argument constructor passes -1 as
            // totalSteps, meaning no step count is known.
            this.processing = true;
        }

        /// <summary>
        /// Initializes new instance of SimpleBackgroundTask,
        /// </summary>
        /// <param name="description">Initial description of task</param>
        public SimpleBackgroundTask(string description)
            : this(description, -1)
        {
        }


        /// <summary>
        /// Get or sets the task description
        /// </summary>
        virtual public string Description
        {
            get { lock (this) return description; }
            set { lock (this) description = value; }
        }
        /// <summary>
        /// Get or sets value indicates than cancelation is allowed
        /// </summary>
        public bool CanCancel
        {
            get { lock (this) return canCancel; }
            set { lock (this) canCancel = value; }
        }
        /// <summary>
        /// Gets step count if total progress is determined
        /// </summary>
        virtual public int TotalSteps
        {
            get { lock (this) return totalSteps; }
            set { lock (this) totalSteps = value; }
        }
        /// <summary>
        /// Gets or sets value indicates that total progress is determined.
        /// If it is true, progress will be visualized as indeterminate progress (progress bar runs forever)
        /// </summary>
        public bool Processing
        {
            get { lock (this) return processing; }
            set { lock (this) processing = value; }
        }

        /// <summary>
        /// Gets or sets steps made so far
        /// </summary>
        virtual public int FinishedSteps
        {
            get { lock (this) return finishedSteps; }
            set { lock (this) finishedSteps = value; }
        }

        /// <summary>
        /// Cancels the task by user
        /// </summary>
        public void Cancel()
        {
            // Cancellation is one-way and idempotent: only the first call sets the flag and raises
            // CancelInvoked, with null as event args. Handlers run on the caller's thread while
            // the lock is held.
            lock (this)
            {
                if (cancelled)
                    return;

                cancelled = true;
                if (m_CancelInvoked != null)
                    m_CancelInvoked(this, null);
            }
        }

        /// <summary>
        /// Gets a value indicates that the task has been canceled by user
        /// </summary>
        public bool Cancelled
        {
            get { lock (this) return cancelled; }
        }

        /// <summary>
        /// Gets or sets provider-specific task data
        /// </summary>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Returns true
        /// </summary>
        public bool DisposeOnFinished
        {
            get { return true; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public string FileName { get; set; }

        public bool CanClicked
        {
            // True only while at least one ClickInvoked handler is attached; Dispose makes it
            // false.
            get { return this.m_ClickInvoked != null; }
        }

        /// <summary>
        /// This event is raised when user canceled the task
        /// </summary>
        public event EventHandler CancelInvoked
        {
            add { m_CancelInvoked += value; }
            remove { m_CancelInvoked -= value; }
        }

        public event EventHandler ClickInvoked
        {
            add { this.m_ClickInvoked += value; }
            remove { this.m_ClickInvoked -= value; }
        }

        virtual public void TaskClicked()
        {
            if (this.m_ClickInvoked != null)
                this.m_ClickInvoked(this, EventArgs.Empty);
        }

        /// <summary>
        /// Implements IDisposable
        /// In this implementation it just removes any event handler from CancelInvoked 
        /// </summary>
        virtual public void Dispose()
        {
            // After Dispose, Cancel still sets the flag but notifies nobody, and TaskClicked does
            // nothing.
            m_CancelInvoked = null;
            m_ClickInvoked = null;
        }
    }
}
