/*
 * Event arguments carrying an arbitrary data object together with a ThreadUtil.DelegateWrapper, so
 * a handler receives both the payload and its delegate. Both properties start null and have plain
 * setters that assign only when the new reference differs.
 */
#region Using Directives

using System;

#endregion


namespace Quest.Compare.General.Sys.ThreadUtils
{
    #region Thread Event Argument Class

    public class ThreadEventArgs : EventArgs
    {
        private object m_Data;
        private ThreadUtil.DelegateWrapper m_WrapperDelegate;

        #region Constructor

        public ThreadEventArgs()
        {
        }

        #endregion

        #region Properties

        public object Data
        {
            get { return m_Data; }
            set
            {
                if (m_Data != value)
                {
                    m_Data = value;
                }
            }
        }

        public ThreadUtil.DelegateWrapper WrapperDelegate
        {
            get { return m_WrapperDelegate; }
            set
            {
                if (m_WrapperDelegate != value)
                {
                    m_WrapperDelegate = value;
                }
            }
        }

        #endregion
    }

    #endregion
}
