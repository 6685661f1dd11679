// Stand-in for DevExpress: the laid-out time ruler of a day view.
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraScheduler.Drawing
{
    public class TimeRulerViewInfo : ViewInfoItem
    {
        public TimeRulerViewInfo(TimeRuler ruler) { Ruler = ruler; }
        public TimeRuler Ruler { get; }
        public Graphics Graphics { get; set; }
        /// <summary>The marks of the current time on the ruler.</summary>
        public List<ViewInfoItem> CurrentTimeItems { get; } = new List<ViewInfoItem>();
    }
}
