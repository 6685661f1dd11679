using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Represents the simple multiprocess using CallBack.
    /// </summary>
    public sealed class MultiProcess : ClassWithCallBack
    {
        /// <summary>
        /// Represents the percent callback event arguments.
        /// </summary>
        internal class InternalPercentCallBackEventArgs : CallBackEventArgs
        {
            /// <summary>
            /// The id equals the SingleProcess's index in the process list, and the strategies use
            /// it directly as a list index.
            /// </summary>
            private readonly Int32 m_id = -1;

            /// <summary>
            /// Initializes a new instance of the <see cref="InternalPercentCallBackEventArgs"/> class.
            /// </summary>
            /// <param name="processId">The process id.</param>
            /// <param name="pCurrentPercent">The current percent.</param>
            public InternalPercentCallBackEventArgs(Int32 processId, Int32 pCurrentPercent)
                : base(pCurrentPercent)
            {
                m_id = processId;
            }

            /// <summary>
            /// Gets the id of the subprocess.
            /// </summary>
            public Int32 Id { [DebuggerStepThrough] get { return m_id; } }
        }

        /// <summary>
        /// Represents the callback clalculation strategy.
        /// </summary>
        private abstract class CallBackStrategy
        {
            /// <summary>
            /// This is the same list MultiProcess holds, not a copy. Processes added after a
            /// strategy is built appear here too, but weight totals computed in constructors are
            /// not recalculated.
            /// </summary>
            private readonly List<SingleProcess> m_processes;

            /// <summary>Initializes a new instance of the <see cref="CallBackStrategy"/> class.
            /// </summary>
            /// <exception cref="ArgumentNullException"><paramref name="processes"/></exception>
            /// <exception cref="ArgumentException"><paramref name="processes"/></exception>
            protected CallBackStrategy(List<SingleProcess> processes)
            {
                if (ReferenceEquals(processes, null))
                    throw new ArgumentNullException("processes");
                if (processes.Count == 0)
                    throw new ArgumentException("Processes list is empty", "processes");

                m_processes = processes;
            }

            #region Abstract members

            /// <summary>Calculates the percent according to the current strategy.
            /// </summary>
            /// <param name="e">The callback event args for the single process.</param>
            /// <returns></returns>
            public abstract Int32 Calculate(InternalPercentCallBackEventArgs e);

            /// <summary>
            /// Gets the current process object.
            /// </summary>
            /// <exception cref="NotSupportedException"></exception>
            public virtual SingleProcess CurrentProcess
            {
                // Only the step-by-step strategies track a current process. With Parallel,
                // MultiProcess.CurrentProcess and MultiProcess.NextProcess throw
                // NotSupportedException once a strategy exists.
                get { throw new NotSupportedException(); }
            }

            /// <summary>Increments the current process to 1.
            /// </summary>
            /// <exception cref="NotSupportedException">Can't use implemented method.</exception>
            public virtual bool NextProcess()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Gets the processes.
            /// </summary>
            protected List<SingleProcess> Processes
            {
                [DebuggerStepThrough]
                get { return m_processes; }
            }

            #endregion
        }

        /// <summary>
        /// Represents the step-by-step multiprocess work and calculates percent according to them.
        /// </summary>
        private abstract class StepByStepBase : CallBackStrategy
        {
            /// <summary>Initializes a new instance of the <see cref="StepByStepBase"/> class.
            /// </summary>
            protected StepByStepBase(List<SingleProcess> processes)
                : base(processes)
            {
                // Starts at the first process. The base constructor has already rejected an empty
                // list, so index 0 exists.
                m_currentProcess = processes[0];
            }

            /// <summary>Increments the current process to 1.
            /// </summary>
            public override bool NextProcess()
            {
                if (ReferenceEquals(m_currentProcess, null))
                    return false;

                // The last process has Id Count - 1. At that point false is returned and the
                // current process does not change.
                if (m_currentProcess.Id == Processes.Count - 1)
                    return false;

                // Relies on Id being equal to the list index.
                m_currentProcess = Processes[m_currentProcess.Id + 1];
                return true;
            }

            /// <summary>
            /// Gets the current process object.
            /// </summary>
            public sealed override SingleProcess CurrentProcess
            {
                [DebuggerStepThrough]
                get { return m_currentProcess; }
            }

            /// <summary>
            /// The current process in the base of current percent calculation.
            /// </summary>
            protected SingleProcess m_currentProcess;
        }

        /// <summary>
        /// Represents the step-by-step multiprocess work and calculates percent according to them.
        /// </summary>
        private sealed class StepByStep : StepByStepBase
        {
            private Int32 m_completedProcessPercent;
            /// <summary>
            /// Sum of all factors, fixed when the strategy is created. For example, factors 1 and 3
            /// give 4.
            /// </summary>
            private readonly Int32 m_allProcessWeight;

            /// <summary>Initializes a new instance of the <see cref="StepByStep"/> class.
            /// </summary>
            public StepByStep(List<SingleProcess> processes)
                : base(processes)
            {
                m_completedProcessPercent = 0;
                m_allProcessWeight = 0;
                foreach (SingleProcess process in processes)
                {
                    m_allProcessWeight += process.Factor;
                }
            }

            /// <summary>Increments the current process to 1.
            /// </summary>
            public override Boolean NextProcess()
            {
                Boolean retval = base.NextProcess();
                if (retval)
                {
                    m_completedProcessPercent = 0;
                    for (Int32 i = 0; i < CurrentProcess.Id; i++)
                    {
                        // Each term is rounded down separately. For example, with factors 1 and 2
                        // (total 3), finishing process 0 gives 100*1/3 = 33. Process 1 at 100%
                        // adds 100*2/3 = 66, so the total reaches 99.
                        m_completedProcessPercent += 100 * Processes[i].Factor / m_allProcessWeight;
                    }
                }

                return retval;
            }

            /// <summary>Calculates the percent according to the current strategy.
            /// </summary>
            /// <param name="e">The callback event args for the single process.</param>
            /// <returns></returns>
            public override Int32 Calculate(InternalPercentCallBackEventArgs e)
            {
                if (m_currentProcess.Id < e.Id)
                {
                    // A report from a later process moves to that process without NextProcess
                    // being called. The base is rebuilt from every earlier process, so skipped
                    // processes count as finished.
                    m_completedProcessPercent = 0;
                    for (Int32 i = 0; i < e.Id; i++)
                    {
                        m_completedProcessPercent += 100 * Processes[i].Factor / m_allProcessWeight;
                    }
                    m_currentProcess = Processes[e.Id];
                }

                // The result is the finished share plus the current process's share. For example,
                // with factors 1 and 3 (total 4) and process 1 at 50%: 25 + 50*3/4 = 25 + 37 = 62.
                return m_completedProcessPercent +
                       e.Percent * m_currentProcess.Factor / m_allProcessWeight;
            }
        }

        /// <summary>
        /// Represents the step-by-step multiprocess work and calculates percent according to the percent limits.
        /// </summary>
        private sealed class StepByStepPercentLimit : StepByStepBase
        {
            /// <summary>
            /// Here Factor is a cumulative percent limit, not a weight: process i runs from the
            /// previous process's Factor up to its own. The overall percent therefore ends at the
            /// last Factor.
            /// </summary>
            private Int32 m_currentInterval;
            private Int32 m_currentPercentLimit;

            /// <summary>Initializes a new instance of the <see cref="StepByStepPercentLimit"/> class.
            /// </summary>
            public StepByStepPercentLimit(List<SingleProcess> processes)
                : base(processes)
            {
                m_currentPercentLimit = 0;
                // The first process covers 0 up to its own Factor.
                m_currentInterval = CurrentProcess.Factor;
            }

            /// <summary>Increments the current process to 1.
            /// </summary>
            public override Boolean NextProcess()
            {
                Boolean retval = base.NextProcess();
                if (retval)
                {
                    m_currentInterval = CurrentProcess.Factor - Processes[CurrentProcess.Id - 1].Factor;
                    m_currentPercentLimit = Processes[CurrentProcess.Id - 1].Factor;
                }

                return retval;
            }

            /// <summary>Calculates the percent according to the current strategy.
            /// </summary>
            /// <param name="e">The callback event args for the single process.</param>
            /// <returns></returns>
            public override Int32 Calculate(InternalPercentCallBackEventArgs e)
            {
                // A report from a later process moves to that process. e.Id is at least 1 here, so
                // e.Id - 1 is a valid index.
                if (m_currentProcess.Id < e.Id)
                {
                    m_currentProcess = Processes[e.Id];

                    // For example, with limits 30 and 100 and process 1 at 50%: interval 70, base
                    // 30, result 30 + 50*70/100 = 65.
                    m_currentInterval = m_currentProcess.Factor - Processes[e.Id - 1].Factor;
                    m_currentPercentLimit = Processes[e.Id - 1].Factor;
                }

                return m_currentPercentLimit + ((e.Percent * m_currentInterval) / 100);
            }
        }

        /// <summary>
        /// Represents the parallel multiprocess work and calculates percent according to them.
        /// </summary>
        private sealed class Parallel : CallBackStrategy
        {
            private readonly Int32 m_allProcessWeight;

            /// <summary>Initializes a new instance of the <see cref="Parallel"/> class.
            /// </summary>
            public Parallel(List<SingleProcess> processes)
                : base(processes)
            {
                m_allProcessWeight = 0;
                foreach (SingleProcess process in processes)
                {
                    m_allProcessWeight += process.Factor;
                }
            }

            /// <summary>Calculates the percent according to the current strategy.
            /// </summary>
            /// <param name="e">The callback event args for the single process.</param>
            /// <returns></returns>
            public override Int32 Calculate(InternalPercentCallBackEventArgs e)
            {
                // The reporting process is not used; the total is recomputed from each process's
                // CallBack.CurrentPercent, weighted by Factor. For example, factors 1 and 3 at
                // 100% and 20% give (100 + 60) / 4 = 40.
                Int32 allProcessPercent = 0;
                foreach (SingleProcess process in Processes)
                {
                    allProcessPercent += process.CallBack.CurrentPercent * process.Factor;
                }

                // There is a single integer division at the end, so rounding happens only once.
                return allProcessPercent / m_allProcessWeight;
            }
        }


        /// <summary>
        /// Null until InitProcessList or the first AddProcess runs; Clear sets it back to null.
        /// </summary>
        private List<SingleProcess> m_processes;
        /// <summary>
        /// Set to Processing when a strategy is built and reset by EndProcess. Percent reports are
        /// dropped while it is None.
        /// </summary>
        private MultiProcessStatuses m_status;
        private CallBackStrategy m_strategy;

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiProcess"/> class.
        /// </summary>
        public MultiProcess(MultiProcessTypes type)
            : this(type, null)
        {

        }

        /// <summary>
        /// This is only a field default; the constructor always overwrites it with the given type.
        /// </summary>
        private readonly MultiProcessTypes m_type = MultiProcessTypes.StepByStep;
        /// <summary>
        /// Keeps EndProcess from resetting the status while a percent is being forwarded.
        /// </summary>
        private readonly object m_parallelSyncObj = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiProcess"/> class.
        /// </summary>
        /// <param name="callBack">The callback object.</param>
        /// <param name="type"></param>
        public MultiProcess(MultiProcessTypes type, ICallBack callBack)
            : base(callBack)
        {
            m_type = type;
        }

        /// <summary>
        /// Gets the current callback of the nested process.
        /// </summary>
        public ICallBack CurrentProcess
        {
            get
            {
                // Null before BeginProcess or NextProcess, and again after EndProcess or Clear.
                if (ReferenceEquals(m_strategy, null))
                    return null;

                return m_strategy.CurrentProcess.CallBack;
            }
        }

        /// <summary>
        /// Gets the nested process callback by <paramref name="index"/>.
        /// </summary>
        /// <param name="index">The index of the process callback.</param>
        /// <returns></returns>
        public ICallBack this[Int32 index]
        {
            // index is the value AddProcess returned. This fails while no process list exists.
            [DebuggerStepThrough]
            get { return m_processes[index].CallBack; }
        }

        /// <summary>
        /// Initializes the process list.
        /// </summary>
        /// <param name="capacity">The capacity.</param>
        /// <exception cref="ApplicationException"><see cref="ApplicationException"/>.</exception>
        /// 
        public void InitProcessList(Int32 capacity)
        {
            // Replacing the list is refused only while processing. Afterwards it is allowed and
            // discards every process added so far.
            if (m_status == MultiProcessStatuses.Processing)
                throw new ApplicationException("Can't use this method. MultiProcess already started.");

            m_processes = new List<SingleProcess>(capacity);
        }

        /// <summary>
        /// Adds the nested process to the stack and returns the index of the process.
        /// </summary>
        /// <returns></returns>
        public Int32 AddProcess()
        {
            // Weight 1, so processes added this way share the total equally.
            return AddProcess(1);
        }

        /// <summary>
        /// Adds the nested process to the <see cref="MultiProcess"/>.
        /// </summary>
        /// <param name="processWeightOrPercentLimit">The current process weight.</param>
        /// <returns></returns>
        /// <remarks>If the current process under multiprocess is running in parallel, 
        /// then the weight of this process in overall percentage display is: <![CDATA[<current process weight>/(weight of all processes)]]>. For exanple: process with index '0' has weight '1' and process with indenx '1' has weight '3' than in complete percent display process '0' is '25%', process '1' is '75%'.<br/>
        /// If the processes will be running step-by-step than the weight of each process will be a percent interval (for that process) between the end of this and the begining of the next one processes. For example: process with index '0' has weight '1' and process with indenx '1' has weight '3' than in complete percent display process '0' is '1 / (1+3)' = '25%', process '1' is '(3 - 1)/(3 + 1)' = (2/4) = '50%'.
        /// </remarks>
        public Int32 AddProcess(Int32 processWeightOrPercentLimit)
        {
            if (ReferenceEquals(m_processes, null))
                InitProcessList(1);

            // The new process's Id is its index in the list, which the strategies depend on.
            var process = new SingleProcess(m_processes.Count, processWeightOrPercentLimit);
            process.InternalCallBack += singleProgress_PercentCallBack;
            // Subprocesses take their cancellation state from this MultiProcess's Cancelled.
            process.CallBack.CancelMethod = CallBackCancelMethod;
            // Text from any subprocess goes straight to the parent callback, while percent goes
            // through the strategy.
            process.CallBack.TextChange += (sender, e) => CallBack.SendText(e.Text);
            m_processes.Add(process);
            return m_processes.Count - 1;
        }

        /// <summary>
        /// Adds the set of nested processes to the stack.
        /// </summary>
        /// <param name="count">The number of processes that you need to add.</param>
        public void AddProcesses(Int32 count)
        {
            // A count of zero or less adds nothing.
            for (Int32 i = 0; i < count; i++)
            {
                AddProcess();
            }
        }

        /// <summary>
        /// Adds the nested process to the <see cref="MultiProcess"/>.
        /// </summary>
        /// <param name="processWeightOrPercentLimits">The weights of the process to be added.</param>
        public void AddRangeProcess(params Int32[] processWeightOrPercentLimits)
        {
            // An empty call changes nothing and does not even create the list.
            if (processWeightOrPercentLimits.Length == 0)
                return;

            // The capacity is set only when no list exists yet; otherwise the new processes are
            // appended.
            if (ReferenceEquals(m_processes, null))
                InitProcessList(processWeightOrPercentLimits.Length);

            for (var i = 0; i < processWeightOrPercentLimits.Length; i++)
            {
                AddProcess(processWeightOrPercentLimits[i]);
            }
        }

        #region Overrides

        public override void BeginProcess()
        {
            base.BeginProcess();

            // The strategy is built after the parent callback starts. When no processes were
            // added, this throws after the parent has already begun.
            m_strategy = GetStrategy();
        }

        /// <summary>
        /// Returns next <see cref="ICallBack"/> from callback stack.
        /// </summary>
        /// <remarks>If no process was started yet, starts with the first one; 
        /// otherwise moves to the next process or returns <code>Null</code> after the last one.</remarks>
        /// <exception cref="ApplicationException">No processes were added.</exception>
        public ICallBack NextProcess()
        {
            // Only when no strategy exists does this return the first process without advancing.
            // After BeginProcess, the first call here already moves to the second process.
            if (ReferenceEquals(m_strategy, null))
            {
                m_strategy = GetStrategy();
                return m_strategy.CurrentProcess.CallBack;
            }

            // After the last process, this returns null and the strategy stays on the last one.
            return m_strategy.NextProcess() ? m_strategy.CurrentProcess.CallBack : null;
        }

        /// <summary>
        /// Ends the process.
        /// </summary>
        public override void EndProcess()
        {
            var lockTaken = false;
            try
            {
                // Status and strategy are cleared under the same lock the percent handler takes
                // before sending, so a report that passes its first check sends nothing once this
                // has run.
                Monitor.Enter(m_parallelSyncObj, ref lockTaken);
                m_status = MultiProcessStatuses.None;
                m_strategy = null;
                base.EndProcess();
            }
            finally
            {
                if (lockTaken) Monitor.Exit(m_parallelSyncObj);
            }
        }

        #endregion

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // The parent callback is not ended here and the status is left unchanged.
            m_processes = null;
            m_strategy = null;
        }

        private Boolean CallBackCancelMethod()
        {
            return CallBack.Cancelled;
        }

        private CallBackStrategy GetStrategy()
        {
            m_status = MultiProcessStatuses.Processing;
            if (ReferenceEquals(m_processes, null) || m_processes.Count == 0)
                throw new ApplicationException("Initialize and add processes before use multi process");

            switch (m_type)
            {
                case MultiProcessTypes.Parallel:
                    return new Parallel(m_processes);
                case MultiProcessTypes.StepByStep:
                    return new StepByStep(m_processes);
                case MultiProcessTypes.StepByStepPercentLimit:
                    return new StepByStepPercentLimit(m_processes);
                default:
                    throw new ApplicationException("Wrong logical branch.");
            }
        }

        #region Events for internal callback

        private void singleProgress_PercentCallBack(Object sender, InternalPercentCallBackEventArgs e)
        {
            // After the overall percent has reached 100, or outside processing, further reports
            // are ignored.
            var strategy = m_strategy;
            if (CurrentPercent == 100 || m_status == MultiProcessStatuses.None || ReferenceEquals(strategy, null))
                return;

            Int32 percent = strategy.Calculate(e);
            // The first check skips the lock when not processing. The second, under the lock,
            // makes sure EndProcess has not run in between.
            if (m_status == MultiProcessStatuses.Processing)
            {
                var lockTaken = false;
                try
                {
                    Monitor.Enter(m_parallelSyncObj, ref lockTaken);
                    if (m_status == MultiProcessStatuses.Processing)
                        SendPercent(percent);
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(m_parallelSyncObj);
                }
            }
        }

        #endregion
    }
}
