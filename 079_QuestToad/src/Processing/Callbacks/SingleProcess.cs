using System;
using System.Diagnostics;

namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Represents the process in the mult process.
    /// </summary>
    internal sealed class SingleProcess
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Int32 m_factor;
        /// <summary>
        /// Occurs when the percent of the current process changes.
        /// </summary>
        public event EventHandler<MultiProcess.InternalPercentCallBackEventArgs> InternalCallBack;


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly CallBack m_callback;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Int32 m_id = -1;

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleProcess"/> class.
        /// </summary>
        /// <param name="id">Single process identifier.</param>
        /// <param name="factor">The factor of this process in the multiprocess.</param>
        /// <exception cref="ArgumentException"><paramref name="id"/> is less then 0 or <paramref name="factor"/> is 0.</exception>
        public SingleProcess(Int32 id, Int32 factor)
        {
            // The id is also the index into the owner's process list: MultiProcess passes the
            // current list count, so ids run 0, 1, 2 in the order processes are added, and the
            // strategies index by it.
            if (id < 0)
                throw new ArgumentException(@"Id for single process can't less then 0.", "id");

            // A zero factor is rejected because StepByStep and Parallel divide by the sum of all
            // factors.
            if (factor == 0)
                throw new ArgumentException(@"Factor for single process can't equal or less then 0.", "factor");

            m_id = id;
            m_factor = factor;

            // Each process owns its own CallBack. Percent changes on it are passed on through
            // InternalCallBack, tagged with this process's Id.
            m_callback = new CallBack();
            m_callback.PercentChange += callback_PercentChange;
        }

        /// <summary>
        /// Gets the id of the current process.
        /// </summary>
        public Int32 Id { [DebuggerStepThrough] get { return m_id; } }
        /// <summary>
        /// Gets the factor of the current process. 
        /// If all multiprocesses are running in parallel, the crowd expansion of this process will be this factor to the total factor for all processed.
        /// </summary>
        public Int32 Factor { [DebuggerStepThrough] get { return m_factor; } }
        /// <summary>
        /// Gets an instance of the <see cref="CallBack"/> prepared for this process.
        /// </summary>
        public CallBack CallBack { [DebuggerStepThrough] get { return m_callback; } }

        #region Events for internal callback

        /// <summary>
        /// Adds this process's Id to the percent so the strategy knows which subprocess reported.
        /// Nothing is raised when no one has subscribed.
        /// </summary>
        private void callback_PercentChange(Object sender, CallBackEventArgs e)
        {
            if (!ReferenceEquals(InternalCallBack, null))
                InternalCallBack(this, new MultiProcess.InternalPercentCallBackEventArgs(Id, e.Percent));
        }

        #endregion
    }

}
