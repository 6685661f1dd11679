/*
 * Groups a wrapped scheduler's appointments into one-hour slots bounded by MiscUtils.HourStart and
 * HourEnd, with the base loop stepping one hour at a time.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    class HourSeries : BaseSeries
    {
        public HourSeries(BaseScheduler sch) : base(sch)
        {
        }

        protected override DateTime GetStart(DateTime date)
        {
            return MiscUtils.HourStart(date); 
        }

        protected override DateTime GetEnd(DateTime date)
        {
            return MiscUtils.HourEnd(date); 
        }

        protected override TimeSpan GetTimeScale()
        {
            return new TimeSpan(1, 0, 0);
        }
    }
}
