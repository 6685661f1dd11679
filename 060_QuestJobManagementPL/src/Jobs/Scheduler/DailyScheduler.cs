/*
 * Decides whether a date is a daily run day, counting days from the schedule's active start day
 * and matching every FrequencyInterval-th day.
 */
using System;
using Quest.JobManagement.PL.Jobs.Scheduler.Day;

namespace Quest.JobManagement.PL.Jobs.Scheduler
{
	internal class DailyScheduler : BaseSchedulerDer
	{
		#region construction & destruction

		public DailyScheduler(ISchedule sch,FreqSubDayBase dayActivity)
            : base(sch,dayActivity)
		{
        }
		#endregion


        protected override bool CheckFrequency(DateTime date)
        {
		   DateTime dtCurr = MiscUtils.DayStart(date);
		   DateTime dtBase = MiscUtils.DayStart(m_sch.ActiveStartDateTime);			
		   var dTotalDaysFromBaseDate= (dtCurr - dtBase).TotalDays;
			
		   // With interval 3, dates 0, 3 or 6 days after the start day match, while 4 days after
		   // does not.
		   var res = dTotalDaysFromBaseDate % m_sch.FrequencyInterval == 0;
		   return res;
        }
    }
}
