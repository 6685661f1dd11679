/*
 * Groups a wrapped scheduler's appointments into 10-minute slots: MiscUtils.PartHourStart and
 * PartHourEnd with 10 give each slot's bounds, and the base loop steps 10 minutes.
 */
using System;

namespace Quest.JobManagement.PL.Jobs.Scheduler.Series
{
    class TenMinSeries : BaseSeries
    {
        public TenMinSeries(BaseScheduler sch) : base(sch)
        {
        }

        protected override DateTime GetStart(DateTime date)
        {
            return MiscUtils.PartHourStart(date, 10); 
        }

        protected override DateTime GetEnd(DateTime date)
        {
            return MiscUtils.PartHourEnd(date, 10); 
        }

        protected override TimeSpan GetTimeScale()
        {
            return new TimeSpan(0, 10, 0);
        }
    }
}
