using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Manages cancelable background tasks.
    /// Task controller allows to run UI-unrelated function in a dedicated thread to keep UI responsive.
    /// Also it can communicate with user using standard progress bar (with activation in background processes window)
    /// TaskController class cannot be used for complicated async processes due several reasons.
    /// There can bean only one task at any moment, it has to bean separate class with certain interface to communicate
    /// with task function and provide task configuration
    /// TaskController has typed reference point. All events (callbacks) are raised in this reference point thread.
    /// It means that all members (other than callbacks) have to be called in the same thread.
    /// Also methods in this class cannot run concurrently.
    /// </summary>
    public class TaskController
    {
        /// <summary>
        /// Implements IProcessControlCallBack for TaskController
        /// </summary>
        protected sealed class TaskControllerCallBack : IProcessControlCallBack
        {
            /// <summary>
            /// Set to null by Release. Every member below then acts as for a finished task:
            /// Cancelled is true, CurrentPercent is 0, decreases are disallowed and sends are
            /// ignored.
            /// </summary>
            private TaskController m_controller;
            /// <summary>
            /// Creates new instance of TaskControllerCallBack
            /// </summary>
            /// <param name="controller">TaskController for which this callback is created</param>
            public TaskControllerCallBack(TaskController controller)
            {
                if (object.ReferenceEquals(controller, null))
                    throw new ArgumentNullException("controller");

                this.m_controller = controller;
            }


            #region ICallBack
            //-----------------------------------------------------------
            /// <summary>
            /// This event is raised every time when SendPercent method called.
            /// This event is allways raised in reference point thread.
            /// </summary>
            public event EventHandler<CallBackEventArgs> PercentChange;
            /// <summary>
            /// This event is raised every time when SendText method called.
            /// This event is allways raised in reference point thread.
            /// </summary>
            public event EventHandler<TextCallBackEventArgs> TextChange;
            //-----------------------------------------------------------
            /// <summary>
            /// Raises PercentChange event
            /// </summary>
            private void OnPercentChange()
            {
                // Raised synchronously on the thread that called SendPercent. It reports the
                // controller's value after filtering, so with current 40 a rejected
                // SendPercent(30) still reports 40.
                if (!object.ReferenceEquals(PercentChange, null))
                    PercentChange(this, new CallBackEventArgs(CurrentPercent));
            }
            //-----------------------------------------------------------
            /// <summary>
            /// Raises TextChange event
            /// </summary>
            private void OnTextChange(string text)
            {
                if (!object.ReferenceEquals(TextChange, null))
                    TextChange(this, new TextCallBackEventArgs(text));
            }
            //-----------------------------------------------------------
            #region ICallBack Members
            /// <summary>
            /// Gets value indicating that cancellation pending. For more see BackgroundProcess class
            /// </summary>
            public bool Cancelled
            {
                get
                {
                    if (object.ReferenceEquals(m_controller, null))
                        return true;
                    return m_controller.Cancelled;
                }
            }
            /// <summary>
            /// Gets last current percent value. For more see SendPercent method
            /// </summary>
            public int CurrentPercent
            {
                get
                {
                    if (object.ReferenceEquals(m_controller, null))
                        return 0;
                    return m_controller.CurrentPercent;
                }
            }
            /// <summary>
            /// Returns true if task controller allows to decrease progress
            /// </summary>
            public bool AllowDecreasePercent
            {
                get
                {
                    if (object.ReferenceEquals(m_controller, null))
                        return false;
                    return m_controller.AllowDecreasePercent;
                }
            }
            /// <summary>
            /// Legal to be called only by task functions, of course
            /// </summary>
            public void SendPercent(int percent)
            {
                TaskController controller = m_controller;
                if (object.ReferenceEquals(controller, null))
                    return;

                controller.SendPercent(percent);

                OnPercentChange();
            }
            /// <summary>
            /// Legal to be called only by task functions, of course
            /// </summary>
            public void SendText(string text)
            {
                TaskController controller = m_controller;
                if (object.ReferenceEquals(controller, null))
                    return;

                controller.SendText(text);

                OnTextChange(text);
            }
            /// <summary>
            /// Legal to be called only by task functions, of course
            /// </summary>
            public void BeginProcess()
            {
                if (object.ReferenceEquals(m_controller, null))
                    return;

                // Assigning the field and then calling SetCurrentPercent bypasses the SendPercent
                // filter. A restart therefore resets to 0 even when decreasing is not allowed, and
                // the task and any override's display are updated too.
                m_controller.m_currentPercent = 0;
                m_controller.SetCurrentPercent(0);

                OnPercentChange();
            }
            /// <summary>
            /// Legal to be called only by task functions, of course
            /// </summary>
            public void EndProcess()
            {
                if (object.ReferenceEquals(m_controller, null))
                    return;

                // Sets 100 directly, without the no-decrease check.
                m_controller.SetCurrentPercent(100);

                OnPercentChange();
            }
            /// <summary>
            /// Legal to be called only by task functions, of course
            /// </summary>
            public void SendCaption(string caption)
            {
            }
            #endregion
            #endregion
            //-----------------------------------------------------------
            /// <summary>
            /// Releases the reference to TaskController
            /// </summary>
            public void Release()
            {
                this.m_controller = null;
            }
        }
        //-----------------------------------------------------------
        private SimpleBackgroundTask m_task;
        private TaskControllerCallBack m_callback;
        private BackgroundProcess m_process;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int m_currentPercent;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TaskConfig m_configuration;

        #region Events
        /// <summary>
        /// Raised when Configuration property changed
        /// </summary>
        public event EventHandler ConfigurationChanged;
        //-----------------------------------------------------------
        private void OnConfigurationChanged()
        {
            if (!object.ReferenceEquals(ConfigurationChanged, null))
                ConfigurationChanged(this, EventArgs.Empty);
        }
        #endregion

        /// <summary>
        /// Gets a value indicating whether task is started
        /// </summary>
        public bool IsBusy
        {
            get
            {
                // Busy is tied to m_process, which is assigned late in BeginTask and cleared in
                // EndTask.
                return !object.ReferenceEquals(m_process, null);
            }
        }
        /// <summary>
        /// Gets a value indicating whether task was canceled
        /// </summary>
        public bool Cancelled
        {
            [DebuggerStepThrough]
            get
            {
                // Without a running task this reports false, even if the last task was cancelled.
                if (!IsBusy)
                    return false;

                return m_task.Cancelled;
            }
        }
        /// <summary>
        /// Gets current task percent. This value may be decreased or not.
        /// It depends on AllowDecreasePercent property
        /// </summary>
        public int CurrentPercent
        {
            [DebuggerStepThrough]
            get
            {
                // Not reset by EndTask; keeps the last task's value until the next BeginTask sets
                // 0.
                return m_currentPercent;
            }
        }
        /// <summary>
        /// Gets or sets TaskConfig of task
        /// </summary>
        public TaskConfig Configuration
        {
            [DebuggerStepThrough]
            get
            {
                return m_configuration;
            }
            [DebuggerStepThrough]
            set
            {
                // Applies to the current task, if any, before listeners are told. Each flag setter
                // below goes through here, so every single flag change raises
                // ConfigurationChanged.
                m_configuration = value;
                ApplyConfiguration();
                OnConfigurationChanged();
            }
        }
        /// <summary>
        /// Get or sets value indicating whether task is allowed to decrease percentage
        /// </summary>
        public bool AllowDecreasePercent
        {
            [DebuggerStepThrough]
            get
            {
                return (m_configuration & TaskConfig.AllowDecreasePercent) == TaskConfig.AllowDecreasePercent;
            }
            [DebuggerStepThrough]
            set
            {
                Configuration = (TaskConfig)(value ? ((int)Configuration) | ((int)TaskConfig.AllowDecreasePercent) : ((int)Configuration) & ~((int)TaskConfig.AllowDecreasePercent));
            }
        }
        /// <summary>
        /// Get or sets value indicating whether task can be canceled
        /// </summary>
        public bool CanCancel
        {
            [DebuggerStepThrough]
            get
            {
                return (m_configuration & TaskConfig.CanCancel) == TaskConfig.CanCancel;
            }
            [DebuggerStepThrough]
            set
            {
                Configuration = (TaskConfig)(value ? ((int)Configuration) | ((int)TaskConfig.CanCancel) : ((int)Configuration) & ~((int)TaskConfig.CanCancel));
            }
        }
        /// <summary>
        /// Get or sets value indicating whether task will wait till ether task function finish its job after cancelation (by user)
        /// </summary>
        public bool WaitCancelationPending
        {
            [DebuggerStepThrough]
            get
            {
                return (m_configuration & TaskConfig.WaitCancelationPending) == TaskConfig.WaitCancelationPending;
            }
            [DebuggerStepThrough]
            set
            {
                Configuration = (TaskConfig)(value ? ((int)Configuration) | ((int)TaskConfig.WaitCancelationPending) : ((int)Configuration) & ~((int)TaskConfig.WaitCancelationPending));
            }
        }
        /// <summary>
        /// Get or sets value indicating whether task can presents in Background processes window
        /// </summary>
        public bool VisibleInBackgroundProcesses
        {
            [DebuggerStepThrough]
            get
            {
                // Stored inverted, so TaskConfig.None leaves the task visible.
                return (m_configuration & TaskConfig.InvisibleInBackgroundProcesses) == 0;
            }
            [DebuggerStepThrough]
            set
            {
                Configuration = (TaskConfig)(!value ? ((int)Configuration) | ((int)TaskConfig.InvisibleInBackgroundProcesses) : ((int)Configuration) & ~((int)TaskConfig.InvisibleInBackgroundProcesses));
            }
        }
        /// <summary>
        /// Get or sets value indicating that task is critical and user will see warning message before close application
        /// </summary>
        public bool CriticalSection
        {
            [DebuggerStepThrough]
            get
            {
                return (m_configuration & TaskConfig.CriticalSection) == TaskConfig.CriticalSection;
            }
            [DebuggerStepThrough]
            set
            {
                Configuration = (TaskConfig)(value ? ((int)Configuration) | ((int)TaskConfig.CriticalSection) : ((int)Configuration) & ~((int)TaskConfig.CriticalSection));
            }
        }
        /// <summary>
        /// Creates and starts task with TaskConfig.None configuration.
        /// Only one task can be started at any time.
        /// </summary>
        /// <returns>TaskController interface to task function use to communicate with TaskController</returns>
        public IProcessControlCallBack BeginTask()
        {
            return BeginTask(TaskConfig.None);
        }
        /// <summary>
        /// Creates and starts task.
        /// Only one task can be started at any time.
        /// </summary>
        /// <param name="config">TaskConfig of task</param>
        /// <returns>TaskController interface to task function use to communicate with TaskController</returns>
        public virtual IProcessControlCallBack BeginTask(TaskConfig config)
        {
            // Only one task at a time; EndTask must run before the next BeginTask.
            if (IsBusy)
                throw new ApplicationException("Task controller is busy");

            // This runs while m_task is still null, so ApplyConfiguration inside the setter does
            // nothing. The explicit call below applies the flags once the task exists.
            Configuration = config;

            m_task = new SimpleBackgroundTask("Processing");
            // With 100 total steps, FinishedSteps equals the percent: 40 percent is 40 of 100
            // steps.
            m_task.TotalSteps = 100;

            SetCurrentPercent(0);
            ApplyConfiguration();

            m_process = new BackgroundProcess(m_task);
            m_callback = new TaskControllerCallBack(this);

            return m_callback;
        }
        /// <summary>
        /// Cancels task we were started
        /// </summary>
        public virtual void CancelTask()
        {
            // Valid only between BeginTask and EndTask; m_task is null otherwise.
            m_task.Cancel();
        }
        /// <summary>
        /// Ends current task. This method has to be called every time task is ended
        /// ether it was fail or successful
        /// </summary>
        public virtual void EndTask()
        {
            // Without a running task, or on a second call, this does nothing.
            if (object.ReferenceEquals(m_callback, null))
                return;

            // Releasing the callback first turns later calls from the task function into no-ops
            // that report cancelled, even if the worker is still running.
            m_callback.Release();

            m_process.Dispose();

            m_task = null;
            m_process = null;
            m_callback = null;
        }
        /// <summary>
        /// Sets currect percent if it is not decreased or AllowDecreasePercent set by true
        /// </summary>
        protected virtual void SendPercent(int percent)
        {
            // Strict comparison: with current 40, SendPercent(40) and SendPercent(30) are both
            // ignored unless AllowDecreasePercent is set. Values are not checked against 0 to 100.
            if (m_currentPercent < percent || AllowDecreasePercent)
                SetCurrentPercent(percent);
        }
        /// <summary>
        /// Sets steps text. It will be visible in Background processes window
        /// </summary>
        protected virtual void SendText(string text)
        {
            SimpleBackgroundTask task = m_task;
            if (!object.ReferenceEquals(task, null))
                task.Description = text;
        }
        /// <summary>
        /// Sets current percnet
        /// </summary>
        protected virtual void SetCurrentPercent(int percent)
        {
            // The field is kept even with no task, so CurrentPercent works before a task exists.
            m_currentPercent = percent;
            SimpleBackgroundTask task = m_task;
            if (!object.ReferenceEquals(task, null))
                task.FinishedSteps = percent;
        }
        /// <summary>
        /// Applies configuration to task
        /// </summary>
        protected virtual void ApplyConfiguration()
        {
            if (object.ReferenceEquals(m_task, null))
                return;

            m_task.CanCancel = CanCancel;
            m_task.Visible = VisibleInBackgroundProcesses;
        }
    }
}
