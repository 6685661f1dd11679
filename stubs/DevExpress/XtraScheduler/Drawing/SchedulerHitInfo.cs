// Stand-in for DevExpress: what lies under a point of a scheduler view.
using System.Drawing;

namespace DevExpress.XtraScheduler.Drawing
{
    public enum SchedulerHitTest { None, Cell, AllDayArea, ResourceHeader, TimeRuler, AppointmentContent }

    public class SchedulerHitInfo
    {
        public SchedulerHitInfo(Point pt, SchedulerHitTest hitTest, SelectableIntervalViewInfo viewInfo) { HitPoint = pt; HitTest = hitTest; ViewInfo = viewInfo; }
        public Point HitPoint { get; }
        public SchedulerHitTest HitTest { get; }
        public SelectableIntervalViewInfo ViewInfo { get; }
    }
}
