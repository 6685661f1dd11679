/*
 * Reuses every per-minute run calculation unchanged and only counts the interval in hours, so a
 * FrequencySubDayInterval of 2 gives runs two hours apart.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Day
{
    class HourFreqSubDay : MinuteFreqSubDay
    {
        public HourFreqSubDay(ISchedule sch)
            : base(sch)
        {
        }

        public override TimeSpanDer GetDurationBetweenRun()
        {
            return new TimeSpanDer(new TimeSpan(0, m_sch.FrequencySubDayInterval, 0, 0));
        }
    }
}
