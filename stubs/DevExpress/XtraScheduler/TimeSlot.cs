// Stand-in for DevExpress: a time scale the day view offers (value and name), and the list of them.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class TimeSlot
    {
        public TimeSlot(TimeSpan value, string displayName) { Value = value; DisplayName = displayName; }
        public TimeSpan Value { get; set; }
        public string DisplayName { get; set; }
    }

    public class TimeSlotCollection : List<TimeSlot>
    {
        public int Add(TimeSpan value, string displayName)
        {
            Add(new TimeSlot(value, displayName));
            Sort((a, b) => b.Value.CompareTo(a.Value));
            return FindIndex(s => s.Value == value);
        }
    }

    public class TimeScaleCollection : List<object> { }
}
