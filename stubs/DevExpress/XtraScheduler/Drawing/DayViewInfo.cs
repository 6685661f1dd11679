// Stand-in for DevExpress: the layout of a day view: a header, a time ruler on the left and one row a
// time scale from the top row time down to the control's bottom.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevExpress.XtraScheduler.Drawing
{
    public class DayViewInfo : SchedulerViewInfoBase
    {
        /// <summary>
        /// Fixed pixel sizes here; DevExpress measures its header, time ruler and rows from fonts
        /// and appearance.
        /// </summary>
        internal const int HeaderHeight = 20, RulerWidth = 50, RowHeight = 18;

        public DayViewInfo(DayView view) : base(view) { }

        public new DayView View => (DayView)base.View;

        public DayViewRowCollection Rows => BuildRows(false);
        public DayViewRowCollection VisibleRows => BuildRows(true);

        public List<TimeRulerViewInfo> TimeRulers
        {
            get
            {
                var list = new List<TimeRulerViewInfo>();
                var rulers = new List<TimeRuler>(View.TimeRulers);
                if (rulers.Count == 0) rulers.Add(new TimeRuler());
                int x = 0;
                foreach (TimeRuler r in rulers)
                {
                    var vi = new TimeRulerViewInfo(r) { Bounds = new Rectangle(x, HeaderHeight, RulerWidth, Math.Max(0, Control.ClientSize.Height - HeaderHeight)) };
                    TimeSpan now = DateTime.Now.TimeOfDay;
                    foreach (DayViewRow row in VisibleRows)
                        if (now >= row.Interval.Start && now < row.Interval.Start + View.TimeScale)
                            vi.CurrentTimeItems.Add(new ViewInfoItem { Bounds = new Rectangle(x, row.Bounds.Top, RulerWidth, row.Bounds.Height) });
                    list.Add(vi);
                    x += RulerWidth;
                }
                return list;
            }
        }

        DayViewRowCollection BuildRows(bool visibleOnly)
        {
            var rows = new DayViewRowCollection();
            TimeSpan scale = View.TimeScale > TimeSpan.Zero ? View.TimeScale : TimeSpan.FromMinutes(30);
            DateTime day = Control.Start.Date;
            TimeSpan t = visibleOnly ? View.TopRowTime : View.VisibleTime.Start;
            int y = HeaderHeight, width = Math.Max(0, Control.ClientSize.Width - RulerWidth);
            while (t < View.VisibleTime.End && (!visibleOnly || y < Control.ClientSize.Height))
            {
                var row = new DayViewRow { Resource = CurrentResource, Bounds = new Rectangle(RulerWidth, y, width, RowHeight) };
                ((SelectableIntervalViewInfo)row).Interval = new TimeInterval(day + t, day + t + scale);
                rows.Add(row);
                t += scale; y += RowHeight;
            }
            return rows;
        }

        public override SchedulerHitInfo CalcHitInfo(Point pt, bool layoutOnly)
        {
            foreach (DayViewRow row in VisibleRows)
                if (row.Bounds.Contains(pt)) return new SchedulerHitInfo(pt, SchedulerHitTest.Cell, row);
            return new SchedulerHitInfo(pt, pt.X < RulerWidth ? SchedulerHitTest.TimeRuler : SchedulerHitTest.None, null);
        }
    }
}
