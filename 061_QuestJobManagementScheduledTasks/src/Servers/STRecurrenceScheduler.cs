/*
 * Wraps a RecurrenceScheduler as an IRecurrenceScheduler, returning it as the control and reading
 * its selected schedule description.
 */
using System.Windows.Forms;
using Quest.JobManagement;
using Quest.Windows.UI.Shared.RecurrenceScheduler;

namespace Quest.JobManagement.ScheduledTasks.PL.Servers
{
	public class STRecurrenceScheduler : IRecurrenceScheduler
	{
        private RecurrenceScheduler m_rs;

		public STRecurrenceScheduler(RecurrenceScheduler rs)
		{
            m_rs = rs;
		}

        public Control Ctrl
        {
            get { return m_rs; }
        }

        public string ScheduleDescription
        {
            // Read from the wrapped scheduler on every access, so it reflects whatever is selected
            // at call time.
            get { return m_rs.SelectedScheduleDescription; }
        }
    }
}
