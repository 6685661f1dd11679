/*
 * Base for the patterns of runs within one day: it holds the schedule and supplies defaults that
 * subclasses override, namely empty appointment lists, a default DateTime as first run, a zero
 * interval and no series flag. CheckDates and CheckDuration are guards the subclasses call before
 * they build appointments.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Day
{
    public class FreqSubDayBase
    {
        protected ISchedule m_sch;
        public FreqSubDayBase(ISchedule sch)
        {
            m_sch = sch; 
        }

        public virtual AppList GetAppointments(DateTime date)
        {
            return new AppList();
        }

        public virtual AppList GetAppointments(DateTime start, DateTime end, bool isCombineDaylyFrequentAppointments)
        {
            return new AppList();
        }

        /// <summary>
        /// Throws SchedulerException when end precedes start or the two fall on different days, so
        /// a range query always covers part of a single day.
        /// </summary>
        public void CheckDates(DateTime start, DateTime end)
        {
            if ((end < start) || (!MiscUtils.IsTheSameDay(start, end)))
                throw new SchedulerException("Exception in FreqSubDayBase.CheckDates(DateTime start, DateTime end)"); 
        }

        /// <summary>
        /// Clips a run so it does not pass end: start 10:00, duration 2 h and end 11:00 give 1 h,
        /// while a run that already finishes before end keeps its duration.
        /// </summary>
        public TimeSpan CheckDuration(DateTime start, DateTime end, TimeSpan duration)
        {
            if (start + duration > end) 
                duration = end - start; 

            return duration; 
        }

        /// <summary>
        /// With no repeat interval, the last run is the active start time on date.
        /// </summary>
        public virtual DateTime GetLastRun(DateTime date)
        {
            return MiscUtils.CreateDate(date, m_sch.ActiveStartDateTime);
        }

        public virtual DateTime GetFirstRun(DateTime date)
        {
            return new DateTime();
        }

        public virtual TimeSpanDer GetDurationBetweenRun()
        {
            return new TimeSpanDer(TimeSpan.Zero);
        }

        public virtual bool IsSeries
        {
            get { return false; }
        }
    }
}
