// Stand-in for DevExpress: a span of time with a start and an end (the scheduler).
using System;

namespace DevExpress.XtraScheduler
{
    public class TimeInterval
    {
        public TimeInterval() { }
        public TimeInterval(DateTime start, DateTime end) { Start = start; End = end; }
        public TimeInterval(DateTime start, TimeSpan duration) { Start = start; End = start + duration; }

        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public TimeSpan Duration { get => End - Start; set => End = Start + value; }
        public bool Contains(DateTime d) => d >= Start && d < End;
    }
}
