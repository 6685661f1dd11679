/*
 * Finds the day number of the first to fourth, or the last, occurrence of a given weekday in the
 * month of date, for a relative monthly rule. The weekday is taken from FrequencyInterval and the
 * position from FrequencyRelativeInterval.
 */
using System;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;

namespace Quest.JobManagement.PL.Jobs.Scheduler.MonthlyRelativeHelper
{
    public class MRDayOfWeek : MonthlyRelativeHelperBase
    {
        public MRDayOfWeek(ISchedule sch) : base(sch)
        {

        }

        public override int  GetDayOfMonth(System.DateTime date)
        {
            // Day 1 is returned for a relative interval outside the five handled cases.
            int retVal = 1;
            // FrequencyInterval is cast to SQLDMO_MONTHDAY_TYPE and mapped to a DayOfWeek; a value
            // that is none of the seven day members makes GetDayOfWeek throw SchedulerException.
            DayOfWeek day = SchedulerUtils.GetDayOfWeek((SQLDMO_MONTHDAY_TYPE)m_sch.FrequencyInterval);
            switch (m_sch.FrequencyRelativeInterval)
            {
                case ScheduleFrequencyRelativeInterval.First :
                    retVal = MiscUtils.GetDayOfWeekOfMonth(1, date, day);
                    break;
                case ScheduleFrequencyRelativeInterval.Second :
                    retVal = MiscUtils.GetDayOfWeekOfMonth(2, date, day);
                    break;
                case ScheduleFrequencyRelativeInterval.Third :
                    retVal = MiscUtils.GetDayOfWeekOfMonth(3, date, day);
                    break;
                case ScheduleFrequencyRelativeInterval.Fourth :
                    retVal = MiscUtils.GetDayOfWeekOfMonth(4, date, day);
                    break;
                case ScheduleFrequencyRelativeInterval.Last :
                    retVal = MiscUtils.GetLastDayOfWeekOfMonth(date, day);
                    break;
            }

            return retVal; 
        }
    }
}
