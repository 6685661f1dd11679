/*
 * Provides the schedule control for the logon trigger, which has no settings of its own. Its
 * schedule, start time and banner are fixed values, and its setters store nothing.
 */
using System;
using System.Windows.Forms;

namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
    public class AtLogonCtrl : UserControl, IScheduleCtrl 
    {
        
        public AtLogonCtrl()
        {
        }

        // Events
        public event EventHandler ValueChanged;
    
        // Properties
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
                // A new Logon value is built and boxed on every read, and any value assigned to
                // Schedule is ignored.
                return new Logon();
            }
            set
            {
            }
        }


        public DateTime StartTime
        {
            get
            {
                return DateTime.Now;
            }
            set
            {
                // Setting the start time stores nothing but still notifies ValueChanged
                // subscribers, with a new object as sender.
                if (this.ValueChanged != null)
                {
                    this.ValueChanged(new object(), new EventArgs());
                }
            }
        }


        public string Banner
        {
            get
            {
                return "Run at user logon";
            }
        }
        public new void Dispose()
        {
            base.Dispose();
        }
    }
}
