// Stand-in for DevExpress: a part of the day (start and length) that a day view shows.
using System;

namespace DevExpress.XtraScheduler
{
    public class TimeOfDayInterval
    {
        public TimeOfDayInterval() : this(TimeSpan.Zero, TimeSpan.FromHours(24)) { }
        public TimeOfDayInterval(TimeSpan start, TimeSpan end) { Start = start; Duration = end - start; }

        public TimeSpan Start { get; set; }
        public TimeSpan Duration { get; set; }
        public TimeSpan End => Start + Duration;
    }
}
