// Stand-in for DevExpress: the event arguments and handlers of reports.
using System;
using System.Collections;
using System.ComponentModel;

namespace DevExpress.XtraReports.UI
{
    public class DataSourceRowEventArgs : EventArgs
    {
        public DataSourceRowEventArgs(int currentRow, int rowCount) { CurrentRow = currentRow; RowCount = rowCount; }
        public int CurrentRow { get; }
        public int RowCount { get; }
    }
    public delegate void DataSourceRowEventHandler(object sender, DataSourceRowEventArgs e);

    /// <summary>A clicked element of a report preview: the control and the link it leads to.</summary>
    public class PreviewBrick
    {
        public PreviewBrick(XRControl control) { Control = control; Url = control?.NavigateUrl; Text = control?.Text; }
        public XRControl Control { get; }
        public string Url { get; set; }
        public string Text { get; set; }
    }

    public class PreviewMouseEventArgs : EventArgs
    {
        public PreviewMouseEventArgs(PreviewBrick brick) { Brick = brick; }
        public PreviewBrick Brick { get; }
    }
    public delegate void PreviewMouseEventHandler(object sender, PreviewMouseEventArgs e);

    public class FilterControlPropertiesEventArgs : EventArgs
    {
        public FilterControlPropertiesEventArgs(XRControl control, IDictionary properties) { Control = control; Properties = properties; }
        public XRControl Control { get; }
        public IDictionary Properties { get; }
    }
    public delegate void FilterControlPropertiesEventHandler(object sender, FilterControlPropertiesEventArgs e);

    public enum PageBreak { None, BeforeBand, AfterBand }
    public enum VerticalAnchorStyles { None, Top, Bottom, Both }
}
