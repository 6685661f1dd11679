// Stand-in for DevExpress: the layout of a scheduler view: one cell a visible day across the control.
using System.Drawing;
using System.Linq;

namespace DevExpress.XtraScheduler.Drawing
{
    public class SchedulerViewInfoBase
    {
        public SchedulerViewInfoBase(SchedulerViewBase view) { View = view; }

        public SchedulerViewBase View { get; }
        protected SchedulerControl Control => View.Control;
        protected Resource CurrentResource => Control.SelectedResource ?? Control.Storage?.Resources.Items.FirstOrDefault();

        /// <summary>
        /// This stub ignores layoutOnly and finds only whole-day cells or None; DevExpress also
        /// reports appointments, headers and time cells.
        /// </summary>
        public virtual SchedulerHitInfo CalcHitInfo(Point pt, bool layoutOnly)
        {
            TimeIntervalCollection days = View.GetVisibleIntervals();
            if (days.Count == 0 || !Control.ClientRectangle.Contains(pt)) return new SchedulerHitInfo(pt, SchedulerHitTest.None, null);
            int w = System.Math.Max(1, Control.ClientSize.Width / days.Count), i = System.Math.Min(days.Count - 1, pt.X / w);
            var cell = new SelectableIntervalViewInfo { Interval = days[i], Resource = CurrentResource, Bounds = new Rectangle(i * w, 0, w, Control.ClientSize.Height) };
            return new SchedulerHitInfo(pt, SchedulerHitTest.Cell, cell);
        }
    }
}
