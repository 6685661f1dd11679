/*
 * Groups a wrapped scheduler's appointments into 30-minute slots: MiscUtils.PartHourStart and
 * PartHourEnd with 30 give each slot's bounds, and the base loop steps 30 minutes.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    class ThirtyMinSeries : BaseSeries
    {
        public ThirtyMinSeries(BaseScheduler sch) : base(sch)
        {
        }

        protected override DateTime GetStart(DateTime date)
        {
            return MiscUtils.PartHourStart(date, 30); 
        }

        protected override DateTime GetEnd(DateTime date)
        {
            return MiscUtils.PartHourEnd(date, 30); 
        }

        protected override TimeSpan GetTimeScale()
        {
            return new TimeSpan(0, 30, 0);
        }
    }
}
