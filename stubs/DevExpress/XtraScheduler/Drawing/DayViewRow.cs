// Stand-in for DevExpress: one time row of a day view, and the list of them.
using System.Collections.Generic;

namespace DevExpress.XtraScheduler.Drawing
{
    public class DayViewRow : SelectableIntervalViewInfo { }

    public class DayViewRowCollection : List<DayViewRow> { }
}
