/*
 * Implements the schedule-control contract for a run-at-system-startup option that has no inputs.
 * Schedule always hands back a fresh SystemStartup value and ignores assignment, and StartTime
 * reads as the current time. Setting StartTime is the only thing that raises ValueChanged.
 */
using System;
using System.Windows.Forms;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
    public class AtSystemStartup : System.Windows.Forms.UserControl, IScheduleCtrl
    {
        #region IScheduleCtrl Members

        /// <summary>
        /// Handle for value changed event.
        /// </summary>
        public event EventHandler ValueChanged;

        public string GroupBoxName
        {
            set 
            {
            }
        }

        public ValueType Schedule
        {
            get 
            {
                return new SystemStartup();
            }//SystemStartup
            set 
            {
            }//SystemStartup
        }

        public DateTime StartTime
        {
            get 
            {
                return DateTime.Now;
            }//DateTime.Now
            set 
            {
                // if you select - At system startup, then, enable.
                if (null != ValueChanged)
                {
                    // The sender is a new plain object rather than this control, so a handler
                    // cannot use sender to find out which control fired.
                    ValueChanged(new object(), new EventArgs() );
                }
            }//set
        }

        public string Banner
        {
            get 
            {
                return "Run at system startup";
            }
        }

        public new void Dispose()
        {
            base.Dispose();   
        }
        #endregion
    }
}
