// Stand-in for DevExpress: the parts of a chart: elements, titles, legend, axes and their ranges,
// diagrams, line and marker styles, labels, point options and palette entries.
using System.Collections.ObjectModel;
using System.Drawing;

namespace DevExpress.XtraCharts
{
    public class ChartElement
    {
        public object Tag { get; set; }
    }

    public class ChartTitle : ChartElement
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; }
        public bool Visible { get; set; } = true;
    }

    public class ChartTitleCollection : Collection<ChartTitle>
    {
        public void AddRange(ChartTitle[] titles) { foreach (var t in titles) Add(t); }
    }

    public class Legend : ChartElement
    {
        public bool Visible { get; set; } = true;
        /// <summary>
        /// Stored only; the stub's legend always spaces its items 16 pixels apart.
        /// </summary>
        public bool EquallySpacedItems { get; set; } = true;
    }

    public class AxisRange : ChartElement
    {
        public object MinValue { get; set; }
        public object MaxValue { get; set; }
        /// <summary>
        /// These values are independent of MinValue and MaxValue here, so setting one pair leaves
        /// the other unchanged, unlike DevExpress, which keeps them in step.
        /// </summary>
        public double MinValueInternal { get; set; }
        public double MaxValueInternal { get; set; }
        public bool Auto { get; set; } = true;
        public bool SideMarginsEnabled { get; set; } = true;
        public AxisRange ScrollingRange => scrollingRange ?? (scrollingRange = new AxisRange());
        AxisRange scrollingRange;
        public void SetMinMaxValues(object min, object max) { MinValue = min; MaxValue = max; Auto = false; }
        public void SetInternalMinMaxValues(double min, double max) { MinValueInternal = min; MaxValueInternal = max; Auto = false; }
    }

    public class Axis : ChartElement
    {
        public AxisRange Range { get; } = new AxisRange();
        public bool Visible { get; set; } = true;
        public AxisTitle Title { get; } = new AxisTitle();
        public DateTimeMeasurementUnit DateTimeMeasureUnit { get; set; } = DateTimeMeasurementUnit.Day;
        public DateTimeScaleMode DateTimeScaleMode { get; set; }
        public DateTimeMeasurementUnit DateTimeGridAlignment { get; set; } = DateTimeMeasurementUnit.Day;
        public AxisLabel Label { get; } = new AxisLabel();
        public NumericOptions NumericOptions { get; } = new NumericOptions();
        /// <summary>
        /// Logarithmic, LogarithmicBase, the label and the numeric options are only stored; this
        /// stub's drawing reads none of them, while DevExpress applies them to the axis.
        /// </summary>
        public bool Logarithmic { get; set; }
        public double LogarithmicBase { get; set; } = 10;
    }

    public class AxisTitle : ChartElement
    {
        public string Text { get; set; } = "";
        public bool Visible { get; set; }
        public System.Drawing.Font Font { get; set; } = System.Drawing.SystemFonts.DefaultFont;
    }

    /// <summary>A named set of series colours.</summary>
    public class Palette : ChartElement
    {
        public Palette(string name) { Name = name; }
        public string Name { get; }
    }

    public class AxisLabel : ChartElement
    {
        public int Angle { get; set; }
        public bool Visible { get; set; } = true;
        public DevExpress.Utils.DefaultBoolean EnableAntialiasing { get; set; }
    }

    public class NumericOptions : ChartElement
    {
        public NumericFormat Format { get; set; }
        public int Precision { get; set; } = 2;
    }

    public class AxisX : Axis { }
    /// <summary>The value axis: its automatic range reads as numbers (0 to 0 until bounds are set).</summary>
    public class AxisY : Axis { public AxisY() { Range.MinValue = Range.MaxValue = 0D; } }

    public class Diagram : ChartElement { }

    public class XYDiagram : Diagram
    {
        public AxisX AxisX { get; } = new AxisX();
        public AxisY AxisY { get; } = new AxisY();
        public bool Rotated { get; set; }
        public bool EnableAxisXScrolling { get; set; }
        public bool EnableAxisYScrolling { get; set; }
        public bool EnableAxisXZooming { get; set; }
        public bool EnableAxisYZooming { get; set; }
    }

    public class Diagram3D : Diagram
    {
        public bool RuntimeRotation { get; set; }
        public bool RuntimeScrolling { get; set; }
        public bool RuntimeZooming { get; set; }
    }

    public class LineStyle : ChartElement
    {
        public int Thickness { get; set; } = 1;
    }

    public class MarkerOptions : ChartElement
    {
        public int Size { get; set; } = 8;
        public bool Visible { get; set; } = true;
    }

    public class SeriesLabelBase : ChartElement, System.ComponentModel.ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public bool Visible { get; set; } = true;
        public bool LineVisible { get; set; } = true;
        public PointOptions PointOptions { get; } = new PointOptions();
    }

    public class SideBySideBarSeriesLabel : SeriesLabelBase { }
    public class PointSeriesLabel : SeriesLabelBase { }

    public class PointOptions : ChartElement
    {
        public string Pattern { get; set; } = "";
        public NumericOptions ValueNumericOptions { get; } = new NumericOptions();
        public NumericOptions ArgumentNumericOptions { get; } = new NumericOptions();
    }

    public class PaletteEntry : ChartElement
    {
        public Color Color { get; set; }
        public Color Color2 { get; set; }
    }

    public class DataFilter : ChartElement
    {
        public DataFilter() { }
        public DataFilter(string columnName, string dataType, DataFilterCondition condition, object value) { ColumnName = columnName; DataType = dataType; Condition = condition; Value = value; }
        public string ColumnName { get; set; }
        public string DataType { get; set; }
        public DataFilterCondition Condition { get; set; }
        public object Value { get; set; }
    }

    public interface IChartContainer
    {
    }
}
