/*
 * Debounces a stream of values: each new object assigned to DelayedObject restarts a timer, and
 * SendObject is raised with the latest value only once the interval passes with no further change.
 * The Elapsed handler runs on a thread-pool thread, so subscribers are called there.
 */
#region Using Directives

using System;
using System.Threading;
using System.Timers;
#endregion

// this class wraps up the capture control enter and long tap events into a single event that is fired after a delay if 
// another event is not fired over the same control

namespace Quest.Compare.General.Sys
{
    public class DelayedMessage
    {
        #region Delegate Event Declarations
        public event TimerEventHandler SendObject;
        #endregion

        private System.Timers.Timer m_EventTimer;
        private object m_DelayedObject;
        private int m_DelayedPeriod;

        public DelayedMessage()
        {
            EventTimer = new System.Timers.Timer();
            EventTimer.Elapsed += new ElapsedEventHandler(EventTimer_Elapsed);
            // The default wait, in milliseconds, between the last change and the event.
            DelayedPeriod = 500;
            EventTimer.Interval = DelayedPeriod;
        }

        #region Properties

        protected System.Timers.Timer EventTimer
        {
            get { return m_EventTimer; }
            set
            {
                if (m_EventTimer != value)
                {
                    m_EventTimer = value;
                }
            }
        }

        public object DelayedObject
        {
            get { return m_DelayedObject; }
            set
            {
                if (m_DelayedObject != value)
                {
                    Interlocked.Exchange(ref m_DelayedObject, value);
                    // Stop then Start resets the countdown, so values set less than 500 ms apart
                    // push the event back and only the last one is sent; assigning the same
                    // reference again does not restart it.
                    EventTimer.Stop();
                    EventTimer.Start();
                }
            }
        }

        protected int DelayedPeriod
        {
            get { return m_DelayedPeriod; }
            set
            {
                if (m_DelayedPeriod != value)
                {
                    m_DelayedPeriod = value;
                }
            }
        }
		#endregion

        private void EventTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping here makes each countdown fire once, since the timer otherwise repeats.
            EventTimer.Stop();

            // A null value cancels delivery: the timer still runs out, but nothing is raised.
            if (DelayedObject == null) return;

            if (SendObject != null)
            {
                TimerEventArgs eData = new TimerEventArgs();

                eData.DelayedObject = DelayedObject;

                SendObject(this, eData);
            }
        }
    }
}
