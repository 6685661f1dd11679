// Stand-in for DevExpress: the intervals a scheduler view shows; Start and End span them all.
using System;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.XtraScheduler
{
    public class TimeIntervalCollection : List<TimeInterval>
    {
        public DateTime Start => Count == 0 ? DateTime.MinValue : this.Min(i => i.Start);
        public DateTime End => Count == 0 ? DateTime.MinValue : this.Max(i => i.End);
    }
}
