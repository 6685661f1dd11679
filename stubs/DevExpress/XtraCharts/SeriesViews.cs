// Stand-in for DevExpress: how a series is drawn (bars, lines, points, swift plot, pie).
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public class SeriesViewBase : ChartElement, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        internal SeriesViewBase CloneView() => (SeriesViewBase)MemberwiseClone();

        internal virtual ViewType Kind => ViewType.Bar;
        public Color Color { get; set; } = Color.Empty;

        /// <summary>
        /// Every line, area, spline, polar and radar type gives a LineSeriesView here, Bubble a
        /// PointSeriesView, Doughnut and Funnel a PieSeriesView, and Bar a plain BarSeriesView;
        /// DevExpress has a view class per type, such as AreaSeriesView, SplineSeriesView and
        /// SideBySideBarSeriesView for Bar.
        /// </summary>
        internal static SeriesViewBase Create(ViewType type)
        {
            switch (type)
            {
                case ViewType.Line: case ViewType.Spline: case ViewType.StepLine: case ViewType.StackedLine:
                case ViewType.Area: case ViewType.StackedArea: case ViewType.SplineArea: case ViewType.StackedSplineArea:
                case ViewType.PolarLine: case ViewType.PolarArea: case ViewType.RadarLine: case ViewType.RadarArea:
                    return new LineSeriesView(type);
                case ViewType.Point: case ViewType.Bubble: case ViewType.PolarPoint: case ViewType.RadarPoint: return new PointSeriesView();
                case ViewType.SwiftPlot: return new SwiftPlotSeriesView();
                case ViewType.Pie: case ViewType.Doughnut: case ViewType.Funnel: return new PieSeriesView(type);
                default: return new BarSeriesView(type);
            }
        }
    }

    public class BarSeriesView : SeriesViewBase
    {
        readonly ViewType kind;
        public BarSeriesView() : this(ViewType.Bar) { }
        internal BarSeriesView(ViewType kind) { this.kind = kind; }
        internal override ViewType Kind => kind;
        public double BarWidth { get; set; } = 0.6;
    }

    public class SideBySideBarSeriesView : BarSeriesView { }

    public class LineSeriesView : PointSeriesView
    {
        readonly ViewType kind;
        public LineSeriesView() : this(ViewType.Line) { }
        internal LineSeriesView(ViewType kind) { this.kind = kind; }
        internal override ViewType Kind => kind;
        public LineStyle LineStyle { get; } = new LineStyle();
        public MarkerOptions LineMarkerOptions { get; } = new MarkerOptions();
    }

    public class PointSeriesView : SeriesViewBase
    {
        internal override ViewType Kind => ViewType.Point;
        public MarkerOptions PointMarkerOptions { get; } = new MarkerOptions();
    }

    public class SwiftPlotSeriesView : SeriesViewBase
    {
        internal override ViewType Kind => ViewType.SwiftPlot;
        public LineStyle LineStyle { get; } = new LineStyle();
    }

    public class PieSeriesView : SeriesViewBase
    {
        readonly ViewType kind;
        public PieSeriesView() : this(ViewType.Pie) { }
        internal PieSeriesView(ViewType kind) { this.kind = kind; }
        internal override ViewType Kind => kind;
    }
}
