/*
 * Groups a wrapped scheduler's appointments into 5-minute slots: MiscUtils.PartHourStart and
 * PartHourEnd with 5 give each slot's bounds, and the base loop steps 5 minutes.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    class FiveMinSeries : BaseSeries
    {
        public FiveMinSeries(BaseScheduler sch) : base(sch)
        {
        }

        protected override DateTime GetStart(DateTime date)
        {
            return MiscUtils.PartHourStart(date, 5); 
        }

        protected override DateTime GetEnd(DateTime date)
        {
            return MiscUtils.PartHourEnd(date, 5); 
        }

        protected override TimeSpan GetTimeScale()
        {
            return new TimeSpan(0, 5, 0);
        }
    }
}
