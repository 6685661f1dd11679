namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Simple implementation of <see cref="IClassWithCallBack"/> interface with multi callbacks support.
    /// </summary>
    /// <typeparam name="T">Callback type.</typeparam>
    public class MultiCallBack<T> : ClassWithCallBack where T : ICallBack
    {
        /// <summary>
        /// The first element is also the callback the base class wraps, so CurrentPercent,
        /// AllowDecreasePercent and the events reflect callBacks[0] only.
        /// </summary>
        private readonly T[] m_callBacks;

        /// <summary>Initializes a new instance of the <see cref="MultiCallBack{T}"/> class.</summary>
        public MultiCallBack(params T[] callBacks)
            : base(callBacks.Length > 0 ? (ICallBack)callBacks[0] : null)
        {
            // The base call has already run, so an empty array reached it as null. A null array
            // throws NullReferenceException at Length in that base call, before this check.
            if (callBacks.Length == 0)
                throw new System.ArgumentException("Can't be empty", "callBacks");

            // The caller's array is stored as is, so changes to its elements change where calls
            // go.
            m_callBacks = callBacks;
        }

        /// <summary>
        /// Gets all callback class instances.
        /// </summary>
        public T[] CallBacks
        {
            [System.Diagnostics.DebuggerStepThrough]
            get { return m_callBacks; }
        }

        #region Overrides

        /// <summary>Sets the central names of the process stages.
        /// </summary>
        public override void BeginProcess()
        {
            // Calls go to every callback in array order, starting with the one the base class
            // wraps.
            for (var i = 0; i < m_callBacks.Length; i++)
            {
                T callback = m_callBacks[i];
                callback.BeginProcess();
            }
        }

        /// <summary>Sets the end of process.
        /// </summary>
        public override void EndProcess()
        {
            for (var i = 0; i < m_callBacks.Length; i++)
            {
                T callback = m_callBacks[i];
                callback.EndProcess();
            }
        }

        /// <summary>Sends the percent of the module process.
        /// </summary>
        public override void SendPercent(int percent)
        {
            for (var i = 0; i < CallBacks.Length; i++)
            {
                T callback = CallBacks[i];
                callback.SendPercent(percent);
            }
        }

        /// <summary>Sends the text event to parent objects.
        /// </summary>
        /// <param name="text">The text.</param>
        public override void SendText(string text)
        {
            for (var i = 0; i < CallBacks.Length; i++)
            {
                T callback = m_callBacks[i];
                callback.SendText(text);
            }
        }

        /// <summary>
        /// Gets a value indicating whether ths process is canceled.
        /// </summary>
        public override bool Cancelled
        {
            get
            {
                bool retval = false;
                // True as soon as any callback reports cancellation; the loop stops at the first
                // one.
                for (var i = 0; i < CallBacks.Length; i++)
                {
                    T callback = CallBacks[i];
                    retval |= callback.Cancelled;
                    if (retval)
                        break;
                }

                return retval;
            }
        }


        #endregion
    }
}
