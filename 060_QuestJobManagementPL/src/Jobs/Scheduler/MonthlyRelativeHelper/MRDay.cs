/*
 * Picks the day number in a month for a relative monthly rule that names a plain day: First to
 * Fourth give days 1 to 4, and Last asks MiscUtils.GetLastDayOfMonth for the month of date.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.MonthlyRelativeHelper
{
    public class MRDay : MonthlyRelativeHelperBase
    {
        public MRDay(ISchedule sch) : base(sch)
        {

        }

        public override int  GetDayOfMonth(System.DateTime date)
        {
            // Any other relative interval value falls back to day 1.
            int retVal = 1; 
            switch (m_sch.FrequencyRelativeInterval)
            {
                case ScheduleFrequencyRelativeInterval.First :
                    retVal = 1; 
                    break;
                case ScheduleFrequencyRelativeInterval.Second :
                    retVal = 2; 
                    break;
                case ScheduleFrequencyRelativeInterval.Third :
                    retVal = 3; 
                    break;
                case ScheduleFrequencyRelativeInterval.Fourth :
                    retVal = 4; 
                    break;
                case ScheduleFrequencyRelativeInterval.Last :
                    retVal = MiscUtils.GetLastDayOfMonth(date);
                    break;
            }

            return retVal; 
        }
    }
}
