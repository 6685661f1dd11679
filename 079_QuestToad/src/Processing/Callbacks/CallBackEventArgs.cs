using System;
using System.Diagnostics;

namespace Quest.Toad.Processing.Callbacks
{
    /// <summary>
    /// Represents the callback client event args.
    /// </summary>
    [Serializable]
    public class CallBackEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CallBackEventArgs"/> class.
        /// </summary>
        /// <param name="percent">The percent.</param>
        public CallBackEventArgs(Int32 percent)
        {
            // The value is not range-checked and is passed through as given.
            m_percent = percent;
        }

        /// <summary>
        /// Gets or sets the percent.
        /// </summary>
        public Int32 Percent
        {
            [DebuggerStepThrough]
            get { return m_percent; }
            // Handlers of the same event share this instance, so a handler that changes Percent
            // changes what later handlers see.
            [DebuggerStepThrough]
            set { m_percent = value; }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Int32 m_percent;
    }
}
