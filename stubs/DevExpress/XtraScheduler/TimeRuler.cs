// Stand-in for DevExpress: a time ruler of the day view, and the list of them.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraScheduler
{
    public class TimeRuler
    {
        public string Caption { get; set; }
        public bool ShowMinutes { get; set; }
        public bool Visible { get; set; } = true;
        public TimeZoneInfo TimeZone { get; set; } = TimeZoneInfo.Local;
    }

    public class TimeRulerCollection : List<TimeRuler> { }
}
