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
        public int Add(TimeSpan value, string displayName, string menuCaption) => Add(value, displayName);

        public int Add(TimeSpan value, string displayName)
        {
            Add(new TimeSlot(value, displayName));
            Sort((a, b) => b.Value.CompareTo(a.Value));
            return FindIndex(s => s.Value == value);
        }
    }

    public class TimeScaleCollection : List<TimeScale>
    {
        // A timeline's scales from the coarsest (year) to the finest (15 minutes); days are shown.
        public TimeScaleCollection()
        {
            foreach (double hours in new double[] { 365 * 24, 91 * 24, 31 * 24, 7 * 24, 24, 1, 0.25 })
                Add(new TimeScale(TimeSpan.FromHours(hours)) { Enabled = hours == 24 });
        }
    }
}
