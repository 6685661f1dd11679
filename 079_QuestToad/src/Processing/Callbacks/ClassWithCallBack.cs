using System;
using System.Diagnostics;

namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Simple base implementation for class with callback.
    /// </summary>
    public abstract class ClassWithCallBack : IClassWithCallBack
    {
        /// <summary>
        /// Occures when inner percent of the class's work have changed.
        /// </summary>
        public event EventHandler<CallBackEventArgs> PercentChange
        {
            // Subscriptions go straight to the wrapped callback, so handlers added here are the
            // ones that callback raises.
            add { m_callBack.PercentChange += value; }
            remove { m_callBack.PercentChange -= value; }
        }
        /// <summary>
        /// Occurs when the name of the central event of the class changed.
        /// </summary>
        public event EventHandler<TextCallBackEventArgs> TextChange
        {
            add { m_callBack.TextChange += value; }
            remove { m_callBack.TextChange -= value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ClassWithCallBack"/> class.
        /// </summary>
        /// <param name="callBack">The callback object.</param>
        protected ClassWithCallBack(ICallBack callBack)
        {
            // A null callback is replaced by a new CallBack, so m_callBack is never null and every
            // member can delegate without checks.
            m_callBack = callBack ?? new CallBack();
        }

        /// <summary>
        /// All process state, such as percent and cancellation, lives in this callback; this class
        /// keeps none of its own.
        /// </summary>
        private readonly ICallBack m_callBack;

        #region IClassWithCallBack Members

        /// <summary>
        /// Gets the current callback.
        /// </summary>
        public ICallBack CallBack { [DebuggerStepThrough]get { return m_callBack; } }
        /// <summary>
        /// Gets a value indicating whether ths process is canceled.
        /// </summary>
        public virtual Boolean Cancelled { [DebuggerStepThrough]get { return m_callBack.Cancelled; } }
        /// <summary>
        /// Gets the current percent value of process.
        /// </summary>
        public Int32 CurrentPercent { [DebuggerStepThrough]get { return m_callBack.CurrentPercent; } }
        /// <summary>
        /// Gets a value indicating whether descreasing the percent of process is allowed.
        /// </summary>
        public Boolean AllowDecreasePercent { [DebuggerStepThrough]get { return m_callBack.AllowDecreasePercent; } }
        /// <summary>
        /// Sets the central names of the process stages.
        /// </summary>
        public virtual void BeginProcess()
        {
            // Overrides that don't call this must start the wrapped callback themselves.
            // MultiCallBack does so by looping over all its callbacks, and the first of them is
            // this one.
            m_callBack.BeginProcess();
        }
        /// <summary>
        /// Sets the end of process.
        /// </summary>
        public virtual void EndProcess()
        {
            m_callBack.EndProcess();
        }
        /// <summary>
        /// Sends the percent of the module process.
        /// </summary>
        [DebuggerStepThrough]
        public virtual void SendPercent(Int32 percent)
        {
            m_callBack.SendPercent(percent);
        }
        /// <summary>
        /// Sends the text event to parent objects.
        /// </summary>
        /// <param name="text">The text.</param>
        public virtual void SendText(String text)
        {
            m_callBack.SendText(text);
        }

        #endregion
    }
}
