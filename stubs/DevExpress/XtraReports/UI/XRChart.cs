// Stand-in for DevExpress: a chart placed on a report: its data source and series (kept).
using DevExpress.XtraCharts;

namespace DevExpress.XtraReports.UI
{
    public class XRChart : XRControl, IChartContainer
    {
        public object DataSource { get; set; }
        public string DataMember { get; set; } = "";
        public SeriesCollection Series { get; } = new SeriesCollection();
        public Legend Legend { get; } = new Legend();
        public Diagram Diagram { get; set; } = new XYDiagram();
    }
}
