// Stand-in for DevExpress: the chart's enumerations.
namespace DevExpress.XtraCharts
{
    /// <summary>
    /// Only some of DevExpress's view types are listed; CandleStick and Stock, for example, are
    /// absent.
    /// </summary>
    public enum ViewType
    {
        Bar, StackedBar, FullStackedBar, SideBySideStackedBar, Point, Bubble, Line, Spline, StepLine, StackedLine, Area, StackedArea,
        SplineArea, StackedSplineArea, Pie, Doughnut, Funnel, RangeBar, SideBySideRangeBar, Gantt, SideBySideGantt,
        PolarPoint, PolarLine, PolarArea, RadarPoint, RadarLine, RadarArea, SwiftPlot
    }
    public enum ScaleType { Qualitative, Numerical, DateTime, Auto }
    public enum SortingMode { None, Ascending, Descending }
    public enum SeriesPointKey { Argument, Value_1, Value_2, Value_3, Value_4 }
    public enum DateTimeMeasurementUnit { Millisecond, Second, Minute, Hour, Day, Week, Month, Quarter, Year }
    public enum DateTimeScaleMode { Manual, AutomaticAverage, AutomaticIntegral }
    public enum CursorType { None, Hand, ZoomIn, ZoomOut, ZoomLimit }
    public enum DataFilterCondition { Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual }
    public enum NumericFormat { General, Scientific, FixedPoint, Currency, Percent, Number }
}
namespace DevExpress.XtraCharts.Printing
{
    public enum PrintSizeMode { None, Stretch, Zoom }
}
