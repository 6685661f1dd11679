/*
 * Wraps either a schedule or a job execution, together with scheduler storage, a check state and a
 * list of durations whose average it reports. Each constructor sets only one of Schedule or
 * JobExecute, and the other stays null. The schedule constructor starts with no durations, so the
 * average is zero until AddDuration is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraScheduler;
using System.Windows.Forms.VisualStyles;

namespace Quest.JobManagement.UI.Console
{
    public class AppointmentContainer
    {
        ISchedule m_schedule;
        SchedulerStorage m_storage;
        IJobExecute m_jobExecute;
        List<TimeSpan> m_durations;
        private System.Windows.Forms.CheckState m_state;

        public AppointmentContainer(ISchedule schedule, SchedulerStorage storage)
        {
            m_durations = new List<TimeSpan>();

            m_schedule = schedule;
            m_storage = storage;
        }

        /// <summary>
        /// Seeds the list with the job's own duration, so AverageDuration returns it before any
        /// AddDuration call.
        /// </summary>
        public AppointmentContainer(IJobExecute jobExecute, SchedulerStorage storage)
        {
            m_durations = new List<TimeSpan>();
            m_durations.Add(jobExecute.Duration);

            m_jobExecute = jobExecute;
            m_storage = storage;
        }

        public ISchedule Schedule
        {
            get { return m_schedule; }
        }

        public SchedulerStorage Storage
        {
            get { return m_storage; }
            set { m_storage = value; }
        }

        public IJobExecute JobExecute
        {
            get { return m_jobExecute; }
        }

        public System.Windows.Forms.CheckState State
        {
            get { return m_state; }
            set { m_state = value; }
        }

        public TimeSpan AverageDuration
        {
            get
            {
                TimeSpan actualTimeSpan = TimeSpan.Zero;

                foreach (TimeSpan item in m_durations)
                    actualTimeSpan += item;

                // An empty list would otherwise divide by zero.
                if (m_durations.Count == 0)
                    return TimeSpan.Zero;

                // Integer tick division truncates: durations of 1 min and 2 min sum to 180 s and
                // average to 90 s.
                actualTimeSpan = new TimeSpan(actualTimeSpan.Ticks / m_durations.Count);

                // Rebuilding from days, hours, minutes and seconds drops sub-second ticks, so an
                // average of 1.7 s reports as 1 s.
                return new TimeSpan(actualTimeSpan.Days, actualTimeSpan.Hours, actualTimeSpan.Minutes, actualTimeSpan.Seconds);

            }
        }

        public void AddDuration(TimeSpan duration)
        {
            m_durations.Add(duration);
        }
    }
}
