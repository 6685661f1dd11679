// Stand-in for DevExpress: the chart control's event arguments and handlers.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraCharts
{
    public class ChartScrollEventArgs : EventArgs
    {
        public ChartScrollEventArgs(AxisRange x, AxisRange y) { NewAxisXRange = x; NewAxisYRange = y; }
        public AxisRange NewAxisXRange { get; }
        public AxisRange NewAxisYRange { get; }
    }
    public delegate void ChartScrollEventHandler(object sender, ChartScrollEventArgs e);

    public class ChartZoomEventArgs : ChartScrollEventArgs
    {
        public ChartZoomEventArgs(AxisRange x, AxisRange y) : base(x, y) { }
    }
    public delegate void ChartZoomEventHandler(object sender, ChartZoomEventArgs e);

    public class HotTrackEventArgs : EventArgs
    {
        public HotTrackEventArgs(object obj, object additionalObject) { Object = obj; AdditionalObject = additionalObject; }
        public object Object { get; }
        public object AdditionalObject { get; }
        /// <summary>
        /// Nothing in this stub reads Cancel, while in DevExpress setting it stops the hot-tracking
        /// or selection.
        /// </summary>
        public bool Cancel { get; set; }
    }
    public delegate void HotTrackEventHandler(object sender, HotTrackEventArgs e);

    public class QueryCursorEventArgs : EventArgs
    {
        public QueryCursorEventArgs(CursorType cursorType, Cursor cursor) { CursorType = cursorType; Cursor = cursor; }
        public CursorType CursorType { get; }
        public Cursor Cursor { get; set; }
    }
    public delegate void QueryCursorEventHandler(object sender, QueryCursorEventArgs e);
}
