/*
 * Base for the helpers that turn a relative monthly rule into a day number; the default answers
 * day 1, and subclasses read m_sch to pick another.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.MonthlyRelativeHelper
{
    public class MonthlyRelativeHelperBase
    {
        protected ISchedule m_sch;

        public MonthlyRelativeHelperBase(ISchedule sch)
        {
            m_sch = sch;            
        }

        public virtual int GetDayOfMonth(DateTime date)
        {
            return 1;
        }

    }
}
