// Stand-in for DevExpress: one time row of a day view, and the list of them.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler.Drawing
{
    public class DayViewRow : SelectableIntervalViewInfo
    {
        /// <summary>The part of the day the row covers.</summary>
        public new TimeOfDayInterval Interval => new TimeOfDayInterval(base.Interval.Start.TimeOfDay, base.Interval.End - base.Interval.Start.Date);
    }

    public class DayViewRowCollection : List<DayViewRow> { }
}
