/*
 * Decides whether a date is a monthly run day, with FrequencyInterval as the day of month and
 * FrequencyRecurrenceFactor as the month step; IsValidDay and CheckFrequency both measure from the
 * first run month.
 */
using System;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;
namespace Quest.JobManagement.PL.Jobs.Scheduler
{
    public class MonthlyScheduler : BaseSchedulerDer
    {
        public MonthlyScheduler(ISchedule sch, FreqSubDayBase dayActivity): base(sch, dayActivity)
        {
        }

        protected virtual DateTime GetFirstRunMonth()
        {
            DateTime retVal = MiscUtils.MonthStart(m_sch.ActiveStartDateTime);

            // A start after the chosen day leaves no run that month: starting on the 20th with day
            // 15 moves the first run a month later.
            if (m_sch.FrequencyInterval < m_sch.ActiveStartDateTime.Day)
            {
                retVal = retVal.AddMonths(1);
            }
            return retVal;
        }

        protected override bool IsValidDay(DateTime date)
        {
            bool retVal = base.IsValidDay(date);
            if (retVal)
            {
                retVal = date >= GetFirstRunMonth();
            }
            
            return retVal;
        }

        protected virtual int GetDayOfMonth(DateTime date)
        {
            return m_sch.FrequencyInterval;
        }

        protected override bool CheckFrequency(DateTime date)
        {
            bool retVal = false;
            DateTime firstRunMonth = GetFirstRunMonth();

            DateTime currMonth = MiscUtils.MonthStart(date);
            int numMonth = MiscUtils.GetNumMonth(firstRunMonth, currMonth); 
            // With a factor of 3, months 0, 3 and 6 after the first run month pass.
            retVal = ((numMonth % m_sch.FrequencyRecurrenceFactor) == 0);
            if (retVal)
            {
                retVal = date.Day == GetDayOfMonth(date);
            }
            return retVal;
        }
    }
}
