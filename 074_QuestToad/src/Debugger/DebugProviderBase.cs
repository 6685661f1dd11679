using System;
using System.Data;
using System.Threading;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Plugin;

namespace Quest.Toad.Debugger
{
    /// <summary>
    /// Runs a debugging session on its own inspecting thread and exposes it to callers through
    /// IDebugProvider. The abstract hooks supply the database-specific work. Initialize or
    /// StartExecution starts the thread and waits until it holds the monitor of the
    /// inspectingThread object. StartExecution then stores the start info, wakes the thread and
    /// blocks until the target connection has been opened and started. On the thread,
    /// DoWaitForBreakLoop waits for each break, marks the session paused and posts
    /// ExecutionFinished to the UI. ContinueExecute resumes the session. Public query methods run
    /// only while paused. They wrap their hook call in Lock.Acquire/Lock.Release on the thread
    /// object. The fields start, paused, cancel and executionState are shared between the calling
    /// thread and the inspecting thread.
    /// </summary>
    public abstract class DebugProviderBase : IDebugProvider, IBackgroundTask, IDisposable
    {
        protected Connection connection;
        protected IDbConnection targetConnection;
        protected IDbConnection inspectingConnection;
        protected ToadDataAdapter adapter;
        protected Thread inspectingThread;
        /// <summary>
        /// Pulsed by the inspecting thread once it holds its own monitor, which releases the Wait
        /// in Initialize and StartExecution.
        /// </summary>
        private object initLock = new object();
        /// <summary>
        /// Pulsed after the target execution has been started, which releases the Wait in
        /// StartExecution.
        /// </summary>
        private object initializedLock = new object();
        /// <summary>
        /// Non-null while a session has been requested or is running. Started is derived from it,
        /// and the thread clears it when the break loop ends.
        /// </summary>
        protected DebugStart start;
        /// <summary>
        /// Set by ContinueExecute in PauseAfterBreak mode and read by the inspecting thread after
        /// it wakes; Unknown means no continue has been requested.
        /// </summary>
        private ExecutionState executionState;
        protected bool cancel;
        /// <summary>
        /// Running is the negation of this flag. It is false until the thread finishes
        /// InitializeImplementation, so every public call that requires !Running returns early
        /// before then.
        /// </summary>
        private bool paused;
        private BackgroundProcess process;

        public DebugProviderBase()
        {
            NotificationManager.AddSubscriber(this);
        }

        /// <summary>
        /// Both dispose paths go through Cancel; only Dispose(true) suppresses finalization.
        /// </summary>
        ~DebugProviderBase()
        {
            NotificationManager.RemoveSubscriber(this);
            Dispose(false);
        }

        protected virtual void Dispose(bool disp)
        {
            Cancel();
            if (disp)
                GC.SuppressFinalize(this);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Breakpoints can only change while the thread is idle or stopped at a break; otherwise
        /// this returns false without calling the hook.
        /// </summary>
        public bool ApplyBreakpoint(CodeLocation breakpoint)
        {
            if (!Running)
            {
                Lock.Acquire(inspectingThread);

                try
                    { return ApplyBreakpointImplementation(breakpoint); }
                finally
                    { Lock.Release(inspectingThread); }
            }
            else return false;
        }

        public bool ClearBreakpoint(CodeLocation breakpoint)
        {
            if (!Running)
            {
                Lock.Acquire(inspectingThread);

                try
                    { return ClearBreakpointImplementation(breakpoint); }
                finally
                    { Lock.Release(inspectingThread); }
            }
            else return false;
        }

        public Connection Connection { get { return connection; } }

        public bool CanStepBack { get { return false; } }

        /// <summary>
        /// Requires a started session stopped at a break; otherwise returns null.
        /// </summary>
        public object GetWatch(Watch watch)
        {
            if (!Running && Started)
            {
                Lock.Acquire(inspectingThread);

                try
                    { return GetWatchImplementation(watch); }
                finally
                    { Lock.Release(inspectingThread); }
            }
            else return null;
        }

        public void ContinueExecute(ExecutionState executionState)
        {
            if (!Running && Started)
            {
                if (PauseAfterBreak) // for singleproc, the thread will wait for 800ms before getting executed, even without this lock we can proceed
                {
                    // The thread is blocked in the untimed Wait of DoWaitForBreakLoop. It picks up
                    // this state after the pulse and calls ContinueExecuteImplementation itself.
                    this.executionState = executionState;

                    // Pulse needs the monitor, and lock can only take it while the inspecting
                    // thread has released it inside Wait.
                    lock (inspectingThread)
                        Monitor.Pulse(inspectingThread);
                }
                else if (executionState != ExecutionState.Unknown) // We need to keep this lock, problem case: user steps over a function with break at the end, PauseAfterBreak returns true, thread doesn't lock as first statement, UI thread thinks program is finished.
                {
                    lock (inspectingThread)
                    {
                        // In the polling mode the caller resumes execution itself, under the
                        // monitor, while the thread is between 800 ms waits.
                        paused = false;
                        ContinueExecuteImplementation(executionState);
                    }
                }
            }
        }

        public CallStack GetCurrentCallStack()
        {
            if (Started && !Running)
            {
                Lock.Acquire(inspectingThread);

                try
                    { return GetCurrenCallStackImplementation(); }
                finally
                    { Lock.Release(inspectingThread); }
            }
            else return null;
        }

        public Watch[] GetAllWatches(ContextType contextType, int contextLevel)
        {
            if (Started && !Running)
            {
                Lock.Acquire(inspectingThread);

                try
                    { return GetAllWatchesImplementation(contextType, contextLevel); }
                finally
                    { Lock.Release(inspectingThread); }
            }
            else return null;
        }

        public bool Running { get {return !paused;} }

        public bool Started { get { return start != null; } }

        /// <summary>
        /// Holds the monitor of inspectingThread for its whole life, giving it up only inside
        /// Monitor.Wait. Other threads can therefore lock it only while this thread waits.
        /// </summary>
        private void InspectingThread()
        {
            try
            {
                lock (inspectingThread)
                {
                    // Initialize and StartExecution hold initLock while they start this thread, so
                    // this lock succeeds only once they are inside Wait, and the pulse cannot be
                    // lost.
                    lock (initLock)
                        Monitor.Pulse(initLock);

                    InitializeImplementation();

                    paused = true;
                    // The untimed Wait always returns true, so the loop ends only through one of
                    // the breaks below or an exception.
                    while (Monitor.Wait(inspectingThread))
                    {
                        if (process != null)
                            process.Dispose();
                        // Each session gets a new BackgroundProcess, and any earlier one is
                        // disposed first.
                        process = new BackgroundProcess(this);

                        paused = false;

                        // A wake without start info, such as the pulse from Cancel, or with cancel
                        // set, ends the thread.
                        if (start == null || cancel) break;

                        connection = (Connection)start.CodeTrl.Connection;
                        if (connection == null) break;

                        // Releases any connections left from an earlier session before new ones
                        // are opened.
                        CleanUpConnections();

                        inspectingConnection = connection.Db(InspectingConnectionType);
                        {
                            string sessionId = string.Empty;
                            // For connection types containing "DB2", the target connection is
                            // opened with the version and the id returned by StartDebugSessionMgr,
                            // which is empty unless overridden.
                            if (connection.Type.Contains("DB2"))
                            {
                                sessionId = this.StartDebugSessionMgr();
                                targetConnection = connection.Db(TargetConnectionType, connection.Version, sessionId);
                            }
                            else
                                targetConnection = connection.Db(TargetConnectionType);
                        }

                        executionState = ExecutionState.Unknown;

                        StartTargetConnection();

                        // Releases the Wait in StartExecution now that the target execution has
                        // been started.
                        lock (initializedLock)
                            Monitor.PulseAll(initializedLock);

                        // start is cleared even if the loop throws, so Started turns false in
                        // every case.
                        try
                            { DoWaitForBreakLoop(); }
                        finally
                            { start = null; }
                        if (cancel) break;

                        if (process != null)
                        {
                            process.Dispose();
                            process = null;
                        }

                        CleanUpConnections();

                        // Back to idle, waiting for the next StartExecution pulse.
                        paused = true;
                    }
                }
            }
            catch (ThreadAbortException)
                { Thread.ResetAbort(); }
            catch (Exception exc)
                { NotificationManager.Exception(this, exc); }
            finally
            {
                // Pulsing both locks here releases any caller still waiting in Initialize or
                // StartExecution, even when the thread fails. The Wait in StartExecution has no
                // timeout.
                CleanUpConnections();

                lock (initLock) Monitor.PulseAll(initLock);
                lock (initializedLock) Monitor.PulseAll(initializedLock);

                start = null;
                if (process != null)
                {
                    process.Dispose();
                    process = null;
                }
            }
        }

        /// <summary>
        /// Runs on the inspecting thread while it holds its own monitor. WaitForBreak returning
        /// Error ends the session. A state of Unknown posts no notification.
        /// </summary>
        private void DoWaitForBreakLoop()
        {
            while (!cancel)
            {
                DebugExecutionArgs args = WaitForBreak();
                
                if (args.State == ExecutionState.Error)
                    break;
                else if (args.State != ExecutionState.Unknown)
                {
                    // Set before the UI is notified, so the query methods are already allowed when
                    // ExecutionFinished runs.
                    paused = true;

                    if (cancel) break;

                    Util.Global.BeginInvoke(new NotificationManager.DebugStopHandler(ExecutionFinished),
                        this, args);
                }

                // Wait releases the monitor, which is the only time UI-thread calls can get in.
                // Without PauseAfterBreak the thread wakes every 800 ms and polls WaitForBreak
                // again.
                if (PauseAfterBreak)
                    Monitor.Wait(inspectingThread);
                else
                    Monitor.Wait(inspectingThread, 800);

                if (cancel)
                    break;

                // Only a state stored by ContinueExecute in PauseAfterBreak mode leads here, and
                // the thread resumes execution itself.
                if (executionState != ExecutionState.Unknown)
                {
                    paused = false;
                    ContinueExecuteImplementation(executionState);
                }
            }

            // start is still set at this point, because the caller clears it only after this
            // method returns, so the Done notification carries it.
            Util.Global.BeginInvoke(new NotificationManager.DebugStopHandler(ExecutionFinished),
                this, new DebugExecutionArgs(start, ExecutionState.Done));
        }

        protected abstract bool PauseAfterBreak { get; }
        protected abstract Watch[] GetAllWatchesImplementation(ContextType contextType, int contextLevel);
        protected abstract void ContinueExecuteImplementation(ExecutionState state);
        protected abstract object GetWatchImplementation(Watch watch);
        protected abstract DebugExecutionArgs WaitForBreak();
        protected abstract CallStack GetCurrenCallStackImplementation();
        protected abstract int[] BreakableLinesImplementation(ITrl trl);
        protected abstract bool CancelImplementation();
        protected abstract bool ApplyBreakpointImplementation(CodeLocation breakpoint);
        protected abstract bool ClearBreakpointImplementation(CodeLocation breakpoint);
        protected abstract void InitializeImplementation();
        protected abstract string TargetExecutionSql(DebugStart start);
        protected abstract IDataParameter[] TargetExecutionParameters(DebugStart start);
        public abstract IDataParameter[] CallbackParameters(CodeLocation location);
        public abstract string DefaultCallback(CodeLocation location, IDataParameter[] param);

        /// <summary>
        /// The target connection is committed only when not cancelled and
        /// CommitAfterTargetExecution is true (false by default); otherwise it is rolled back. The
        /// inspecting connection is always committed. Both are released, and both fields are nulled
        /// even if a step throws.
        /// </summary>
        private void CleanUpConnections()
        {
            try
            {
                if (targetConnection != null)
                    lock (targetConnection)
                    {
                        if (!cancel && CommitAfterTargetExecution)
                            connection.CommitConnection(targetConnection);
                        else
                            connection.RollbackConnection(targetConnection);
                        connection.Release(targetConnection);
                    }
            }
            catch
            {
                // eats exceptions due to race conditions
            }
            try
            {
                if (inspectingConnection != null)
                    lock (inspectingConnection)
                    {
                        connection.CommitConnection(inspectingConnection);
                        connection.Release(inspectingConnection);
                    }
            }
            catch
            {
                // eats exceptions due to race conditions
            }
            inspectingConnection = targetConnection = null;
        }

        /// <summary>
        /// Runs through BeginInvoke after the break; does nothing once Removed is set.
        /// </summary>
        private void ExecutionFinished(object sender, DebugExecutionArgs args)
        {
            if (Removed)
                return;

            DebugClient.ExecutionFinished(this, args);
        }

        protected virtual ConnectionType InspectingConnectionType { get { return ConnectionType.Debugging; } }
        protected virtual bool CommitAfterTargetExecution { get { return false; } }
        protected virtual ConnectionType TargetConnectionType { get { return ConnectionType.Debugging; } }

		protected virtual void StartTargetConnection()
		{
            // Each executed command is reported to DebugClient.ShowCommandResultCallback.
            Quest.Toad.Db.ScriptEngine scriptEngine = new Quest.Toad.Db.ScriptEngine(connection, targetConnection);

			scriptEngine.CommandExecuted +=
				new Quest.Toad.Db.ScriptEngineEventHandler(DebugClient.ShowCommandResultCallback);

            // Runs the SQL from TargetExecutionSql for the current start info on the target
            // connection.
            scriptEngine.BackgroundExecuteScript(TargetExecutionSql(start));
		}
        protected virtual string StartDebugSessionMgr() { return string.Empty; }

        #region IBackgroundTask Members

        public bool CanCancel
        {
            get { return true; }
        }

        public int TotalSteps
        {
            get { return -1; }
        }

        public bool Processing
        {
            get { return Running; }
        }

        public int FinishedSteps
        {
            get { return 0; }
        }

        public void Cancel()
        {
            // Waits at most 5000 ms for the thread's lock; if it stays busy the cancel is silently
            // skipped. A provider whose initialization was refused (the debugger's server objects
            // not created) has no thread and nothing to cancel.
            if (inspectingThread != null && Monitor.TryEnter(inspectingThread, 5000))
            {
                try
                {
                    // cancel is set only if the hook accepts the cancel. The pulse wakes the break
                    // loop or the idle wait, and both of these then see cancel and stop.
                    if (CancelImplementation())
                    {
                        cancel = true;
                        if (adapter != null)
                        {
                            adapter.Dispose();
                            adapter = null;
                        }
                        // notify inspecting thread that there are no more breaks coming
                        if (this.Started == true)
                        {
                            Monitor.Pulse(inspectingThread);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(inspectingThread);
                }
            }
        }

        /// <summary>
        /// initLock is held while the thread starts, so its pulse cannot arrive before this Wait.
        /// The Wait gives up after 5000 ms.
        /// </summary>
        public virtual void Initialize(Connection connection)
        {
            this.connection = connection;

            inspectingThread = Plugin.Plugin.CreateThread(new ThreadStart(InspectingThread));

			lock (initLock)
			{
				inspectingThread.Start();
				Monitor.Wait(initLock, 5000);
			}
        }

        public void StartExecution(DebugStart startInfo)
        {
            // A thread that ended after an earlier cancel or failure is Stopped and is replaced by
            // a new one here.
            cancel = false;

            if (inspectingThread == null || inspectingThread.ThreadState == ThreadState.Stopped)
            {
                inspectingThread = Plugin.Plugin.CreateThread(new ThreadStart(InspectingThread));

                lock (initLock)
                {
                    inspectingThread.Start();
                    Monitor.Wait(initLock, 5000);
                }

                connection = (Connection)startInfo.CodeTrl.Connection;
            }

            // Must be set before the pulse, because the thread reads start as soon as it wakes.
            start = startInfo;

            // Holding initializedLock while pulsing makes the thread's PulseAll on it wait until
            // this method is inside Wait, so the signal cannot be missed.
            lock (initializedLock) // Initialize compatibility
            {
                Lock.Acquire(inspectingThread);

                try
                    { Monitor.PulseAll(inspectingThread); }
                finally
                    { Lock.Release(inspectingThread); }

                Monitor.Wait(initializedLock);
            }
        }

        public int[] BreakableLines(ITrl trl)
        {
            if (Started && !Running)
            {
                Lock.Acquire(inspectingThread);

                try
                    { return BreakableLinesImplementation(trl); }
                finally
                    { Lock.Release(inspectingThread); }
            }
            else return null;
        }

        public string Description
        {
            get { return Global.GetString(typeof(DebugProviderBase), "{0} debugger", connection.Name); }
        }

        /// <summary>
        /// Checked by ExecutionFinished so that a removed provider no longer reports to
        /// DebugClient.
        /// </summary>
        public bool Removed
        {
            get; set;
        }
        #endregion
    }
}
