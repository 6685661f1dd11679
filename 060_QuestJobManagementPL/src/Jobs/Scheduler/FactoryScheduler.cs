/*
 * Builds the scheduler object for a schedule. CreateFreqSubDayBase picks the pattern within a day
 * from FrequencySubDay, and CreateNotSeries pairs it with a day-level scheduler chosen by
 * FrequencyType. CreateSeries wraps that result in the grouping class that matches the time scale.
 * CreateTypeScheduler chooses between the two by m_IsSeries, which each constructor sets
 * differently, and CreateMonthlyRelativeHelper serves MonthlyRelativeScheduler, which builds a
 * factory from the schedule alone.
 */
using System;
using System.Runtime.CompilerServices; 

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    public class FactoryScheduler
    {
        protected ISchedule m_sch;
        protected bool m_IsSeries;   
        /// <summary>
        /// Stays TimeSpan.Zero unless the time-scale constructor sets it, so a factory built with
        /// IsSeries true but no scale gets the plain scheduler back from CreateSeries.
        /// </summary>
        private TimeSpan m_timeScale; 

        public FactoryScheduler(ISchedule sch, bool IsSeries)
        {
            m_sch = sch;
            m_IsSeries = IsSeries;
        }

        public FactoryScheduler(ISchedule sch, TimeSpan timeScale)
        {
            m_sch = sch;
            m_timeScale = timeScale;             
            m_IsSeries = IsSeries(timeScale); 
        }

        /// <summary>
        /// Leaves m_IsSeries false and the scale at zero; this is enough for
        /// CreateMonthlyRelativeHelper and CreateFreqSubDayBase, which read only the schedule.
        /// </summary>
        public FactoryScheduler(ISchedule sch)
        {
            m_sch = sch;
        }

        public virtual BaseSchedulerDer CreateNotSeries()
        {
            BaseSchedulerDer sch;
            Day.FreqSubDayBase FactoryScheduler = CreateFreqSubDayBase();

            switch (m_sch.FrequencyType)
            {
                // One-time schedules get no sub-day pattern, because OneTimeScheduler makes its
                // own base pattern.
                case ScheduleFrequencyType.OneTime:
                    sch = new OneTimeScheduler(m_sch);
                    break;
                case ScheduleFrequencyType.Daily:
                    sch = new DailyScheduler(m_sch, FactoryScheduler);
                    break;
                case ScheduleFrequencyType.Weekly:
                    sch = new WeeklyScheduler(m_sch, FactoryScheduler);
                    break;
                case ScheduleFrequencyType.Monthly:
                    sch = new MonthlyScheduler(m_sch, FactoryScheduler);
                    break;
                case ScheduleFrequencyType.MonthlyRelative :
                    sch = new MonthlyRelativeHelper.MonthlyRelativeScheduler(m_sch, FactoryScheduler);
                    break;
                default:
                    sch = new BaseSchedulerDer(m_sch, FactoryScheduler);
                    break;
            }

            return sch;
        }

        public virtual BaseScheduler CreateTypeScheduler()
        {
            if (m_IsSeries)
                return CreateSeries();
            else
                return CreateNotSeries();
        }

        public virtual BaseScheduler CreateSeries()
        {
            // The series classes only group appointments, so the plain scheduler is built first
            // and handed to them.
            BaseSchedulerDer iframeSch = CreateNotSeries(); 

            // Only these six scales have a grouping class; any other scale returns the
            // non-series scheduler.
            if (m_timeScale == new TimeSpan(0, 5, 0))
                return new Series.FiveMinSeries(iframeSch);
            else 
                if (m_timeScale == new TimeSpan(0, 10, 0))
                    return new Series.TenMinSeries(iframeSch);
                else if (m_timeScale == new TimeSpan(0, 15, 0))
                    return new Series.FifteenMinSeries(iframeSch);
                else if (m_timeScale == new TimeSpan(0, 30, 0))
                    return new Series.ThirtyMinSeries(iframeSch);
                else if (m_timeScale == new TimeSpan(1, 0, 0))
                    return new Series.HourSeries(iframeSch);
                else if (m_timeScale == new TimeSpan(1, 0, 0, 0))
                    return new Series.DaySeries(iframeSch);
                else 
                    return iframeSch; 
        }

        public virtual Day.FreqSubDayBase CreateFreqSubDayBase()
        {
            Day.FreqSubDayBase freqSubDayBase;
            // A sub-day type other than Once, Minute or Hour gets the base pattern, whose interval
            // is zero and whose appointment lists are empty.
            switch (m_sch.FrequencySubDay)
            {
                case ScheduleFrequencySubDay.Once:
                    freqSubDayBase = new Day.OnceFreqSubDay(m_sch);
                    break;
                case ScheduleFrequencySubDay.Minute:
                    freqSubDayBase = new Day.MinuteFreqSubDay(m_sch);
                    break;
                case ScheduleFrequencySubDay.Hour:
                    freqSubDayBase = new Day.HourFreqSubDay(m_sch);
                    break;
                default:
                    freqSubDayBase = new Day.FreqSubDayBase(m_sch);
                    break;
            }
            return freqSubDayBase;
        }

        public virtual MonthlyRelativeHelper.MonthlyRelativeHelperBase CreateMonthlyRelativeHelper()
        {
            MonthlyRelativeHelper.MonthlyRelativeHelperBase mrhelper;

            // FrequencyInterval 1 to 7 selects MRDayOfWeek, 8 selects MRDay, 9 selects MRWeekDay
            // and 10 selects MRWeekEndDay; any other value throws SchedulerException.
            if (m_sch.FrequencyInterval <= 7 && m_sch.FrequencyInterval >= 1)              
                mrhelper = new MonthlyRelativeHelper.MRDayOfWeek(m_sch);
            else if (m_sch.FrequencyInterval == 8)
                mrhelper = new MonthlyRelativeHelper.MRDay(m_sch);
            else if (m_sch.FrequencyInterval == 9)
                mrhelper = new MonthlyRelativeHelper.MRWeekDay(m_sch);
            else if (m_sch.FrequencyInterval == 10)
                mrhelper = new MonthlyRelativeHelper.MRWeekEndDay(m_sch);
            else
                throw new SchedulerException("Exception in FactoryScheduler.MonthlyRelativeHelperBase MonthlyRelativeHelper()"); 
            return mrhelper;
        }

        /// <summary>
        /// Decides whether runs are dense enough to group. This is never true for one-time or
        /// once-a-day schedules; otherwise it is true when the run interval is no longer than the
        /// scale. Runs every 10 minutes on a 15-minute scale form a series, while runs every 2
        /// hours on a 1-hour scale do not. A zero interval from the base pattern counts as a series
        /// for any non-negative scale.
        /// </summary>
        private bool IsSeries(TimeSpan timeScale)
        {
            bool retVal = false;
            if ((m_sch.FrequencyType == ScheduleFrequencyType.OneTime) || (m_sch.FrequencySubDay == ScheduleFrequencySubDay.Once))
                retVal = false;
            else
                retVal = CreateFreqSubDayBase().GetDurationBetweenRun() <= timeScale;

            return retVal; 
        }
    }
}
