// Stand-in for DevExpress: how a pattern appointment repeats.
using System;

namespace DevExpress.XtraScheduler
{
    public enum RecurrenceType { Daily, Weekly, Monthly, Yearly, Minutely, Hourly }
    public enum RecurrenceRange { NoEndDate, OccurrenceCount, EndByDate }

    public class RecurrenceInfo
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public RecurrenceType Type { get; set; }
        public RecurrenceRange Range { get; set; }
        public int Periodicity { get; set; } = 1;
        public int OccurrenceCount { get; set; } = 1;
    }
}
