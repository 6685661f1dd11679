/*
 * Reuses MonthlyScheduler but replaces its day-of-month rule with a relative helper, and starts
 * counting months from MonthStart of the active start date.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.MonthlyRelativeHelper
{
    public class MonthlyRelativeScheduler : MonthlyScheduler
    {
        private MonthlyRelativeHelperBase m_mrhelper; 
        public MonthlyRelativeScheduler(ISchedule sch, Jobs.Scheduler.Day.FreqSubDayBase dayActivity)
            : base(sch, dayActivity)
        {
            // Runs after the base constructor has set m_sch; the factory throws SchedulerException
            // here when FrequencyInterval is outside 1 to 10.
            m_mrhelper = new FactoryScheduler(m_sch).CreateMonthlyRelativeHelper(); 
        }

        protected override DateTime GetFirstRunMonth()
        {
            DateTime retVal = MiscUtils.MonthStart(m_sch.ActiveStartDateTime); 
            return retVal; 
        }

        protected override int GetDayOfMonth(DateTime date)
        {
            return m_mrhelper.GetDayOfMonth(date);
        }
    }
}
