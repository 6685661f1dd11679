/*
 * Returns the day number, in the month of date, of the first to fourth or the last weekend day as
 * MiscUtils.GetWeekEndDayOfMonth and GetLastWeekEndDayOfMonth reckon them. The choice is driven by
 * FrequencyRelativeInterval.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.MonthlyRelativeHelper
{
    public class MRWeekEndDay : MonthlyRelativeHelperBase
    {
        public MRWeekEndDay(ISchedule sch)
            : base(sch)
        {

        }

        public override int  GetDayOfMonth(System.DateTime date)
        {
            // A relative interval outside the five cases leaves day 1; the four ordinals are
            // passed to MiscUtils as 1 to 4.
            int retVal = 1;
            switch (m_sch.FrequencyRelativeInterval)
            {
                case ScheduleFrequencyRelativeInterval.First :
                    retVal = MiscUtils.GetWeekEndDayOfMonth(1, date);
                    break;
                case ScheduleFrequencyRelativeInterval.Second :
                    retVal = MiscUtils.GetWeekEndDayOfMonth(2, date);
                    break;
                case ScheduleFrequencyRelativeInterval.Third :
                    retVal = MiscUtils.GetWeekEndDayOfMonth(3, date);
                    break;
                case ScheduleFrequencyRelativeInterval.Fourth :
                    retVal = MiscUtils.GetWeekEndDayOfMonth(4, date);
                    break;
                case ScheduleFrequencyRelativeInterval.Last :
                    retVal = MiscUtils.GetLastWeekEndDayOfMonth(date);
                    break;
            }

            return retVal; 
        }
    }
}
