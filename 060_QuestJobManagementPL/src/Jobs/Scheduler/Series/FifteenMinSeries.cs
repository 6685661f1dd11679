/*
 * Groups a wrapped scheduler's appointments into 15-minute slots: MiscUtils.PartHourStart and
 * PartHourEnd with 15 give each slot's bounds, and the base loop steps 15 minutes.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    class FifteenMinSeries : BaseSeries
    {
        public FifteenMinSeries(BaseScheduler sch) : base(sch)
        {
        }

        protected override DateTime GetStart(DateTime date)
        {
            return MiscUtils.PartHourStart(date, 15); 
        }

        protected override DateTime GetEnd(DateTime date)
        {
            return MiscUtils.PartHourEnd(date, 15); 
        }

        protected override TimeSpan GetTimeScale()
        {
            return new TimeSpan(0, 15, 0);
        }
    }
}
