// Stand-in for DevExpress: one scale of a timeline view (its length and whether it is shown).
using System;

namespace DevExpress.XtraScheduler
{
    public class TimeScale
    {
        public TimeScale(TimeSpan value) { Value = value; }

        public TimeSpan Value { get; }
        public bool Enabled { get; set; }
    }
}
