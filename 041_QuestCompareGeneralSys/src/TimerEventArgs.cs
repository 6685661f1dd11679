/*
 * Event arguments for DelayedMessage.SendObject, carrying the object whose delay ran out;
 * DelayedObject starts null and is filled in just before the event is raised.
 */
#region Using Directives

using System;

#endregion

namespace Quest.Compare.General.Sys
{
    public class TimerEventArgs : EventArgs
    {
        #region Private Members

        private object m_DelayedObject;

        #endregion

        #region Constructor

        public TimerEventArgs()
        {
        }

        #endregion

        #region Properties

        public object DelayedObject
        {
            get { return m_DelayedObject; }
            set
            {
                if (m_DelayedObject != value)
                {
                    m_DelayedObject = value;
                }
            }
        }

        #endregion
    }
}
