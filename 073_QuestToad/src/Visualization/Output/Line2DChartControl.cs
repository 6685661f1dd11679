/*
 * Shows a document's query result as a two-dimensional line chart. DisplayDocument picks one
 * visible dimension as the X argument and records its bounds in an XAxisData record. It then adds
 * one series for each aggregate of each visible measurement, adds titles for the argument and for
 * range filters, and passes control to SetupDiagram. SetupDiagram styles the axes and moves X and
 * Y ranges between the chart and the shared XYDiagramOptions; the zoom and scroll handlers keep
 * those options current afterwards. Clicking a point builds a range-limited copy of the argument
 * column, and a timer hands it to the container as a drill-down once the mouse button is released.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using DevExpress.XtraCharts;
using Quest.FastData;
using Quest.Toad.LocalStorage;

namespace Quest.Toad.Visualization.Output {
/// <summary>
/// User control that renders a visualization document as a DevExpress XY line chart. Derived
/// classes can change the series view, the diagram setup and the zoom or scroll handling through
/// the protected virtual members.
/// </summary>
public class Line2DChartControl : Quest.Toad.Controls.BaseUserControl, IVisualizationControl {

#region Constructor

    /// <summary>
    /// Zoom, Scroll and QueryCursor are hooked here, while ObjectSelected and ObjectHotTracked are
    /// hooked in InitializeComponent. Stretch print mode scales the chart to fill the printed page.
    /// </summary>
    public Line2DChartControl() {
        InitializeComponent();

        chartControl.Zoom += new DevExpress.XtraCharts.ChartZoomEventHandler(this.chartControl_Zoom);
        chartControl.Scroll += new DevExpress.XtraCharts.ChartScrollEventHandler(this.chartControl_Scroll);
        chartControl.QueryCursor += new DevExpress.XtraCharts.QueryCursorEventHandler(this.chartControl_QueryCursor);
        this.chartControl.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Stretch;
    }

#endregion

    /// <summary> Clean up any resources being used. </summary>
    protected override void Dispose(bool disposing) {
        // Only the designer container is disposed here; the chart control is a child control, so
        // the base Dispose releases it.
        if(disposing && (components != null))
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the chart with default settings. Data is not re-read on repaint, and runtime
    /// selection is on, which is what lets ObjectSelected fire when the user clicks a point. The
    /// series template's label and legend options are only defaults, because each series is built
    /// by CreateSerie.
    /// </summary>
    private void InitializeComponent() {
        DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
        DevExpress.XtraCharts.PointOptions pointOptions = new DevExpress.XtraCharts.PointOptions();
        this.chartControl = new DevExpress.XtraCharts.ChartControl();
        ((System.ComponentModel.ISupportInitialize)(this.chartControl)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel)).BeginInit();
        this.SuspendLayout();
        // 
        // chartControl
        // 
        this.chartControl.Dock = System.Windows.Forms.DockStyle.Fill;
        helpTopicProvider.SetHelpFile(this.chartControl, "");
        helpTopicProvider.SetHelpTopic(this.chartControl, "");
        this.chartControl.Location = new System.Drawing.Point(0, 0);
        this.chartControl.Name = "chartControl";
        this.chartControl.RefreshDataOnRepaint = false;
        this.chartControl.RuntimeSelection = true;
        this.chartControl.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
        sideBySideBarSeriesLabel.LineVisible = true;
        this.chartControl.SeriesTemplate.Label = sideBySideBarSeriesLabel;
        this.chartControl.SeriesTemplate.LegendPointOptions = pointOptions;
        this.chartControl.SeriesTemplate.SynchronizePointOptions = false;
        this.chartControl.Size = new System.Drawing.Size(396, 281);
        this.chartControl.TabIndex = 0;
        this.chartControl.ObjectSelected += new DevExpress.XtraCharts.HotTrackEventHandler(this.chartControl_ObjectSelected);
        this.chartControl.ObjectHotTracked += new DevExpress.XtraCharts.HotTrackEventHandler(this.chartControl_ObjectHotTracked);
        // 
        // Line2DChartControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.chartControl);
        helpTopicProvider.SetHelpFile(this, "");
        helpTopicProvider.SetHelpTopic(this, "");
        this.Name = "Line2DChartControl";
        this.Size = new System.Drawing.Size(396, 281);
        ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.chartControl)).EndInit();
        this.ResumeLayout(false);
    }

    #region Fields

    /// <summary>
    /// Designer container, released in Dispose when it is not null.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Protected so that derived chart controls can adjust the same chart.
    /// </summary>
    protected DevExpress.XtraCharts.ChartControl chartControl;
    
    /// <summary>
    /// Host set through VisualizationContainer. It receives drill-down requests, and when it is a
    /// VisualizationForm it supplies the active document whose ColumnMoved flag and display options
    /// this control reads and writes.
    /// </summary>
    private IVisualizationContainer visualizationContainer;

    /// <summary>
    /// State about the X axis, rebuilt on each DisplayDocument call. CreateSerie reads it to bind
    /// series, SetupDiagram reads it to scale the axes, and the hover and click handlers read it to
    /// describe or filter the chosen point.
    /// </summary>
    protected class XAxisData {
        public string ArgumentColumnName;
        public ColumnObject ArgumentColumn;
        /// <summary>
        /// Min and max start at opposite extremes, so the first comparison always takes the column
        /// info's own bounds; for example, a first MinimumValue of 3.5 replaces Double.MaxValue at
        /// once.
        /// </summary>
        public DateTime MinDate = DateTime.MaxValue;
        public DateTime MaxDate = DateTime.MinValue;
        public double MinValue = Double.MaxValue;
        public double MaxValue = Double.MinValue;
        /// <summary>
        /// When set, series aggregate with a SUM summary function instead of binding raw values,
        /// and the Avg and StdDev series are skipped.
        /// </summary>
        public bool OnlySums;
        /// <summary>
        /// When not null, every measurement series is split into one series per value in this set,
        /// filtered on SeriesColumnName.
        /// </summary>
        public HashSet<string> Series;
        public string SeriesColumnName;
        public ColumnObject SeriesColumn;
    }

    /// <summary>
    /// Replaced with a fresh record at the start of every DisplayDocument call, so no bounds carry
    /// over from an earlier document.
    /// </summary>
    private XAxisData xAxis;

    protected XAxisData XAxis {
        get {
            return xAxis;
        }
    }

#endregion

    /// <summary>
    /// Rebuilds the chart for a document: binds the table, clears old series and titles, chooses
    /// the argument column, creates series inside a BeginInit/EndInit batch, adds titles and then
    /// configures the diagram. columnInfos links each ColumnObject to its statistics, and
    /// document.ColumnIndex maps a column, with an optional aggregate, to a table column index,
    /// where a negative result means the table has no such column. displayOptions is expected to be
    /// XYDiagramOptions; other types arrive in the helpers as null.
    /// </summary>
    public void DisplayDocument(VisualizationDocument document, Quest.FastData.FastTable table, VisualizedColumnInfo[] columnInfos, Quest.Toad.GlobalizedProperties.GlobalizedObject displayOptions) {
        chartControl.DataSource = table;
        chartControl.Series.Clear();
        chartControl.Titles.Clear();

        // Series are added while the chart is in init mode and are committed together at EndInit
        // below.
        chartControl.BeginInit();
        xAxis = new XAxisData();

        // Dimensions flagged as Range act as filters; each one becomes an extra chart title
        // further down.
        List <ColumnObject> Ranges = new List<ColumnObject>();
        foreach(ColumnObject columnObject1 in document.Columns) {
            if(columnObject1.ColumnType == ColumnTypeEnum.Dimension) {
                // Every branch of the visible check below ends the loop, so only dimensions up to
                // and including the first usable visible one are checked for Range.
                if (columnObject1.Range)
                    Ranges.Add(columnObject1);
                if (columnObject1.Visible) {
                    VisualizedColumnInfo columnInfo = null;
                    foreach (VisualizedColumnInfo ci in columnInfos) {
                        if (ci.Column == columnObject1) {
                            columnInfo = ci;
                            break;
                        }
                    }
                    // A visible dimension that has no column info cannot act as the argument, so
                    // the chart falls back to summed values.
                    if (columnInfo == null || xAxis.ArgumentColumn != null) {
                        xAxis.OnlySums = true;
                        continue;
                    }
                    xAxis.ArgumentColumn = columnObject1;
                    if (columnObject1.ColumnDataType == ColumnDatatypeEnum.DateTime) {
                        if (xAxis.MinDate > columnInfo.MinimumDate)
                            xAxis.MinDate = columnInfo.MinimumDate;
                        if (xAxis.MaxDate < columnInfo.MaximumDate)
                            xAxis.MaxDate = columnInfo.MaximumDate;
                        break; // we only process one DateTime column
                    } else if (columnObject1.ColumnDataType == ColumnDatatypeEnum.Numerical) {
                        if (xAxis.MinValue > columnInfo.MinimumValue)
                            xAxis.MinValue = columnInfo.MinimumValue;
                        if (xAxis.MaxValue < columnInfo.MaximumValue)
                            xAxis.MaxValue = columnInfo.MaximumValue;
                        break; // we only process one numerical column
                    } else
                        break; // we don't know how to handle string columns
                }
            }
        }
        // The table column name found here is what each series binds as its argument data member;
        // a negative index leaves ArgumentColumnName null.
        int argumentColumnIndex = document.ColumnIndex(xAxis.ArgumentColumn, columnInfos);
        if(argumentColumnIndex >= 0)
            xAxis.ArgumentColumnName = table.Columns[argumentColumnIndex].ColumnName;
        // Second pass over the columns, which handles only measurements; dimensions were used
        // above.
        foreach(ColumnObject columnObject in document.Columns) {
            if(columnObject.ColumnType == ColumnTypeEnum.Dimension)
                continue;
            // The matching info may stay null; it is passed to CreateSeries as it is.
            VisualizedColumnInfo columnInfo = null;
            foreach(VisualizedColumnInfo ci in columnInfos) {
                if(ci.Column == columnObject) {
                    columnInfo = ci;
                    break;
                }
            }
            // Aggregates are tried in a fixed order (Count, Sum, Max, Min, SumOfSquare, then Avg
            // and StdDev), which sets the order series are added in. An aggregate gets a series
            // only when the table has a column for it.
            if(columnObject.ColumnType == ColumnTypeEnum.Measurement && columnObject.Visible) {
                int columnIndex;
                columnIndex = document.ColumnIndex(columnObject, MeasurementTypeEnum.Count, columnInfos);
                if(columnIndex >= 0) {
                    FastColumn column = table.Columns[columnIndex];
                    CreateSeries(column, columnInfo, columnObject, Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "Count"), displayOptions as XYDiagramOptions);
                }
                columnIndex = document.ColumnIndex(columnObject, MeasurementTypeEnum.Sum, columnInfos);
                if(columnIndex >= 0) {
                    FastColumn column = table.Columns[columnIndex];
                    CreateSeries(column, columnInfo, columnObject, Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "Sum"), displayOptions as XYDiagramOptions);
                }
                columnIndex = document.ColumnIndex(columnObject, MeasurementTypeEnum.Max, columnInfos);
                if(columnIndex >= 0) {
                    FastColumn column = table.Columns[columnIndex];
                    CreateSeries(column, columnInfo, columnObject, Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "Max"), displayOptions as XYDiagramOptions);
                }
                columnIndex = document.ColumnIndex(columnObject, MeasurementTypeEnum.Min, columnInfos);
                if(columnIndex >= 0) {
                    FastColumn column = table.Columns[columnIndex];
                    CreateSeries(column, columnInfo, columnObject, Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "Min"), displayOptions as XYDiagramOptions);
                }
                columnIndex = document.ColumnIndex(columnObject, MeasurementTypeEnum.SumOfSquare, columnInfos);
                if(columnIndex >= 0) {
                    FastColumn column = table.Columns[columnIndex];
                    CreateSeries(column, columnInfo, columnObject, Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "SumofSquare"), displayOptions as XYDiagramOptions);
                }
                // Avg and StdDev are left out under OnlySums, because series then aggregate with
                // SUM, and a sum of averages or deviations is not a combined figure.
                if(!xAxis.OnlySums) {
                    columnIndex = document.ColumnIndex(columnObject, MeasurementTypeEnum.Average, columnInfos);
                    if(columnIndex >= 0) {
                        FastColumn column = table.Columns[columnIndex];
                        CreateSeries(column, columnInfo, columnObject, Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "Avg"), displayOptions as XYDiagramOptions);
                    }
                    columnIndex = document.ColumnIndex(columnObject, MeasurementTypeEnum.StdDev, columnInfos);
                    if(columnIndex >= 0) {
                        FastColumn column = table.Columns[columnIndex];
                        CreateSeries(column, columnInfo, columnObject, Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "StdDev"), displayOptions as XYDiagramOptions);
                    }
                }
            }
        }

        // The argument column's info is passed to SetupDiagram, which sets the date grid only when
        // this lookup succeeds.
        VisualizedColumnInfo argumentColumnInfo = null;
        foreach (VisualizedColumnInfo info1 in columnInfos) {
            if (info1.Column == xAxis.ArgumentColumn) {
                argumentColumnInfo = info1;
                break;
            }
        }
        
        // Ends the batch begun above, so the series are in place before titles are added and
        // before the diagram is read.
        chartControl.EndInit();
        ChartTitleCollection titles = chartControl.Titles;
        // The first title is the argument column caption in bold; the chart's text markup renders
        // the <b> tags.
        if (xAxis.ArgumentColumn != null) {
            ChartTitle item = new ChartTitle();
            item.Text = string.Format("<b>{0}</b>", xAxis.ArgumentColumn.Caption);
            titles.Add(item);
        }
        // Each range filter gets its own title line. For example, a filter with minimum 10 and
        // maximum 20 reads "Caption between 10 and 20", with the values in italics; a filter with
        // only a maximum of 20 reads "Caption < 20".
        foreach (ColumnObject col in Ranges) {

            StringBuilder title = new StringBuilder("<b>" + col.Caption + "</b>");
            // Equal bounds are checked first, so a single-value filter shows "= value" rather than
            // "between value and value".
            if (col.MinimumValue != null && col.MinimumValue.Equals(col.MaximumValue))
                title.AppendFormat(" = {0}",
                                   FormatValue(col.MinimumValue)
                    );
            else if (col.MinimumValue != null && col.MaximumValue != null)
                title.AppendFormat(" between {0} and {1}",
                                   FormatValue(col.MinimumValue),
                                   FormatValue(col.MaximumValue)
                    );
            else if (col.MinimumValue != null)
                title.AppendFormat(" >= {0}",
                                   FormatValue(col.MinimumValue)
                    );
            else if (col.MaximumValue != null)
                title.AppendFormat(" < {0}",
                                   FormatValue(col.MaximumValue)
                    );

            // ExtraTitle carries the " - series = value" suffix that ObjectSelected adds when a
            // point is clicked, so the drilled view states which value was chosen.
            if (!string.IsNullOrEmpty(col.ExtraTitle))
                title.Append(col.ExtraTitle);

            ChartTitleCollection titles1 = chartControl.Titles;
            ChartTitle item1 = new ChartTitle();
            item1.Text = title.ToString();
            // Range titles use a fixed 12-point size in the control's own font family.
            item1.Font = new Font(Font.FontFamily, 12);
            titles1.Add(item1);
        }

        // The warning is shown only when the schema's Init flag is already false and the chart has
        // no diagram, as when no series was added. On the pass where Init is still true, an empty
        // chart returns quietly after Init is cleared below.
        if (!document.StarSchema.Init && chartControl.Diagram == null) {
            Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(
                Quest.Toad.Gui.Confirmations.Confirmations.OkMessageBox,
                "Warning...",
                "No diagram to show. Please make sure that there is at least one Dimension and one Measurement"
            );
            return;
        }


        // Cleared on every pass that reaches this point, so a later display with no diagram shows
        // the warning.
        document.StarSchema.Init = false;
        if(chartControl.Diagram != null) {
            this.SetupDiagram(argumentColumnInfo, displayOptions as XYDiagramOptions);
        }
    }

    /// <summary>
    /// Formats a filter bound for a title, wrapped in italic markup. A DateTime at exactly midnight
    /// prints as a short date alone, and any other time prints in full; values that are not dates
    /// use their default string form.
    /// </summary>
    private static object FormatValue(object val) {
        if (val is DateTime) {
            DateTime tempDateTime = (DateTime)val;
            if (tempDateTime.Hour == 0 && tempDateTime.Minute == 0 && tempDateTime.Second == 0)
                return string.Format("<i>{0}</i>", tempDateTime.ToShortDateString());
            else
                return string.Format("<i>{0}</i>", tempDateTime);
        }
        return string.Format("<i>{0}</i>", val);


    }

#region IVisualizationControl Members

    /// <summary>
    /// Set by the host. SetupDiagram and the zoom and scroll handlers cast it to VisualizationForm,
    /// so a host of another type fails those casts.
    /// </summary>
    public IVisualizationContainer VisualizationContainer {
        get {
            return this.visualizationContainer;
        }
        set {
            this.visualizationContainer = value;
        }
    }

#endregion

    /// <summary>
    /// Applies display options to the XY diagram and keeps the X and Y ranges in step with the
    /// options. When the active document's ColumnMoved flag is set, both axes return to automatic
    /// ranges, and the resulting bounds are written into the options. Otherwise any stored ranges
    /// are applied back to the axes. When displayOptions is null, each "?? new XYDiagramOptions()"
    /// builds a fresh default object, so reads get defaults and writes to it are not kept.
    /// </summary>
    protected virtual void SetupDiagram(VisualizedColumnInfo columnInfo, XYDiagramOptions displayOptions) {
        XYDiagram diagram = chartControl.Diagram as XYDiagram;

        bool doRange;
        // Without a container the document cannot be reached, so stored ranges are treated as
        // valid.
        if (VisualizationContainer != null)
            doRange = ((VisualizationForm)VisualizationContainer).activeDocument.ColumnMoved;
        else
            doRange = false;

        // On the first pass the options record the chart's current palette; on later passes the
        // palette held in the options is applied, so a user's choice survives a redraw.
        if (displayOptions.CurrentPalette == null)
            displayOptions.CurrentPalette = this.chartControl.PaletteName;
        else
            this.chartControl.PaletteName = displayOptions.CurrentPalette;

        // Scrolling and zooming on both axes raise the Scroll and Zoom events that copy the
        // visible ranges back into the options.
        diagram.EnableAxisXScrolling = true;
        diagram.EnableAxisXZooming = true;
        diagram.EnableAxisYScrolling = true;
        diagram.EnableAxisYZooming = true;

        var axisY = diagram.AxisY;
        var axisX = diagram.AxisX;

        axisX.Label.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;
        axisY.Label.EnableAntialiasing = DevExpress.Utils.DefaultBoolean.True;


        // Number format, precision and log scale for the Y axis come from the options, with
        // defaults when there are none.
        axisY.NumericOptions.Format = (displayOptions ?? new XYDiagramOptions()).FormatType;

        axisY.NumericOptions.Precision = (displayOptions ?? new XYDiagramOptions()).Precision;

        axisY.Logarithmic = (displayOptions ?? new XYDiagramOptions()).Logarithmic;
        axisY.LogarithmicBase = (displayOptions ?? new XYDiagramOptions()).LogarithmicBase;

        // Usage hints for zooming, shown as the title of an axis.
        StringBuilder zoomNotes = new StringBuilder();
        zoomNotes.Append("- Press and hold CTRL and + to zoom in or CTRL and – to zoom out.");
        zoomNotes.Append(Environment.NewLine);
        zoomNotes.Append("- Hold SHIFT and, with the mouse, select the area you want to zoom into. To zoom out, press ALT and click anywhere on the graph.");
        zoomNotes.Append(Environment.NewLine);
        zoomNotes.Append("- Use your mouse wheel to zoom in or out.");
        

        // In a rotated diagram the axes swap places, so the hints and the 45-degree labels go on
        // the Y axis instead of the X axis. Each branch sizes its title font at 8 points and
        // borrows the font family from the other axis's title.
        if (displayOptions != null && displayOptions.RotateAxis) {
            diagram.Rotated = true;
            axisY.Label.Angle = 45;
            axisY.Title.Text = zoomNotes.ToString();
            axisY.Title.Visible = true;
            axisY.Title.Font = new Font(axisX.Title.Font.FontFamily, 8);
        } else {
            axisX = diagram.AxisX;
            axisX.Label.Angle = 45;
            axisX.Title.Text = zoomNotes.ToString();
            axisX.Title.Visible = true;
            axisX.Title.Font = new Font(axisY.Title.Font.FontFamily, 8);
        }
        // Grid spacing follows the span of the argument dates. For example, MinDate and MaxDate 89
        // days apart give a span above 50 but not above 100, so the grid aligns by month; a span
        // of 2 days or less aligns by hour.
        if(columnInfo != null && xAxis.ArgumentColumn.ColumnDataType == ColumnDatatypeEnum.DateTime) {
            int days;
            days = (int)(xAxis.MaxDate.Subtract(xAxis.MinDate)).TotalDays;
            axisX.DateTimeScaleMode = DateTimeScaleMode.Manual;
            if(days > 365)
                axisX.DateTimeGridAlignment = DevExpress.XtraCharts.DateTimeMeasurementUnit.Year;
            else if(days > 100)
                axisX.DateTimeGridAlignment = DevExpress.XtraCharts.DateTimeMeasurementUnit.Quarter;
            else if(days > 50)
                axisX.DateTimeGridAlignment = DevExpress.XtraCharts.DateTimeMeasurementUnit.Month;
            else if(days > 2)
                axisX.DateTimeGridAlignment = DevExpress.XtraCharts.DateTimeMeasurementUnit.Day;
            else
                axisX.DateTimeGridAlignment = DevExpress.XtraCharts.DateTimeMeasurementUnit.Hour;
        }

        // doDimensionRange asks for a stored X range to be applied.
        bool doRange1 = (displayOptions ?? new XYDiagramOptions()).doDimensionRange;

        (displayOptions ?? new XYDiagramOptions()).ActiveDimension = this.XAxis.ArgumentColumn.ColumnDataType;
        // A stored X range is applied only when one is requested and no column was moved, since
        // after a move the old bounds may not fit the new argument.
        if(doRange1 && !doRange) {
            object min = null;
            object max = null;
            bool needToCallSetMinMaxValue = true;
            switch(this.XAxis.ArgumentColumn.ColumnDataType) {
                // String axes keep two forms of the range: the category values and the axis's
                // internal numeric positions. doByString restores from the strings and records the
                // internal positions that result; doByNum restores from the internal positions and
                // records the strings. Each path clears both flags, so a restore runs once until
                // the flags are set again.
                case ColumnDatatypeEnum.String:
                    if ((displayOptions ?? new XYDiagramOptions()).doByString) {
                        min = (displayOptions ?? new XYDiagramOptions()).MinimumDimensionString ?? axisX.Range.MinValue;
                        (displayOptions ?? new XYDiagramOptions()).MinimumDimensionString = (string) min;
                        max = (displayOptions ?? new XYDiagramOptions()).MaximumDimensionString ?? axisX.Range.MaxValue;
                        (displayOptions ?? new XYDiagramOptions()).MaximumDimensionString = (string) max;

                        (displayOptions ?? new XYDiagramOptions()).doByString = false;
                        // A range whose ends are equal is not applied, which leaves the axis range
                        // as it is.
                        if (!Equals(min, max)) {
                            axisX.Range.SetMinMaxValues(min, max);
                        }
                        (displayOptions ?? new XYDiagramOptions()).MinimumDimensionStringInternal =
                            axisX.Range.MinValueInternal;
                        (displayOptions ?? new XYDiagramOptions()).MaximumDimensionStringInternal =
                            axisX.Range.MaxValueInternal;
                        (displayOptions ?? new XYDiagramOptions()).doByNum = false;
                    } else if ((displayOptions ?? new XYDiagramOptions()).doByNum) {
                        // These internal values are unboxed as double below, so they must hold
                        // doubles when doByNum is set.
                        min = (displayOptions ?? new XYDiagramOptions()).MinimumDimensionStringInternal;
                        max = (displayOptions ?? new XYDiagramOptions()).MaximumDimensionStringInternal;

                        (displayOptions ?? new XYDiagramOptions()).doByNum = false;
                        if ((double) min != (double) max) {
                            axisX.Range.SetInternalMinMaxValues((double) min, (double) max);
                        }
                        (displayOptions ?? new XYDiagramOptions()).MinimumDimensionString =
                            (string) axisX.Range.MinValue;
                        (displayOptions ?? new XYDiagramOptions()).MaximumDimensionString =
                            (string) axisX.Range.MaxValue;
                        (displayOptions ?? new XYDiagramOptions()).doByString = false;
                    }
                    break;
                // A bound flagged as initialized is taken from the options; otherwise the axis's
                // current bound is used and is then stored in the options, so later passes keep
                // it.
                case ColumnDatatypeEnum.Numerical:
                    min = (displayOptions ?? new XYDiagramOptions()).MinDNumInit
                              ? (displayOptions ?? new XYDiagramOptions()).MinimumDimensionNumerical
                              : axisX.Range.MinValue;
                    (displayOptions ?? new XYDiagramOptions()).MinimumDimensionNumerical = (double) min;
                    max = (displayOptions ?? new XYDiagramOptions()).MaxDNumInit
                              ? (displayOptions ?? new XYDiagramOptions()).MaximumDimensionNumerical
                              : axisX.Range.MaxValue;

                    (displayOptions ?? new XYDiagramOptions()).MaximumDimensionNumerical = (double) max;
                    // Equal ends mean there is nothing to set, so the axis keeps its own range.
                    if ((double) min == (double) max)
                        needToCallSetMinMaxValue = false;
                    break;
                case ColumnDatatypeEnum.DateTime:
                    min = (displayOptions ?? new XYDiagramOptions()).MinDDateInit
                              ? (displayOptions ?? new XYDiagramOptions()).MinimumDimensionDateTime
                              : axisX.Range.MinValue;
                    (displayOptions ?? new XYDiagramOptions()).MinimumDimensionDateTime = (DateTime) min;
                    max = (displayOptions ?? new XYDiagramOptions()).MaxDDateInit
                              ? (displayOptions ?? new XYDiagramOptions()).MaximumDimensionDateTime
                              : axisX.Range.MaxValue;

                    (displayOptions ?? new XYDiagramOptions()).MaximumDimensionDateTime = (DateTime) max;
                    if ((DateTime) min == (DateTime) max)
                        needToCallSetMinMaxValue = false;
                    break;
                // Boolean or other data types have no range handling here.
                default:
                    throw new NotSupportedException();
            }
            // String ranges were already set inside their own case, so only numeric and date
            // ranges are applied here.
            if (this.XAxis.ArgumentColumn.ColumnDataType != ColumnDatatypeEnum.String) {
                if(needToCallSetMinMaxValue) {
                    axisX.Range.SetMinMaxValues(min, max);
                }
            }
        }
        // The Y range follows the same pattern: stored bounds where flagged, otherwise the axis's
        // current bounds, which are written back into the options.
        if(!doRange) {
            object minRange = (displayOptions ?? new XYDiagramOptions()).MinRInit ? (displayOptions ?? new XYDiagramOptions()).MinimumMeasure : axisY.Range.MinValue;
            
            (displayOptions ?? new XYDiagramOptions()).MinimumMeasure = (double)minRange;
            object maxRange = (displayOptions ?? new XYDiagramOptions()).MaxRInit ? (displayOptions ?? new XYDiagramOptions()).MaximumMeasure : axisY.Range.MaxValue;
           
            (displayOptions ?? new XYDiagramOptions()).MaximumMeasure = (double)maxRange;
            
            // Equals compares the boxed doubles by value, so a zero-width range such as 5 to 5 is
            // never applied.
            if(!Equals(minRange, maxRange))
                axisY.Range.SetMinMaxValues(minRange, maxRange);
        }
        
        // After a column move, both axes return to automatic ranges, and the bounds the chart
        // picks are saved as the new options.
        if(doRange) {
            axisX.Range.Auto = true;
            axisY.Range.Auto = true;

            (displayOptions ?? new XYDiagramOptions()).MinimumMeasure = (double)axisY.Range.MinValue;
            (displayOptions ?? new XYDiagramOptions()).MaximumMeasure = (double)axisY.Range.MaxValue;

            switch((displayOptions ?? new XYDiagramOptions()).ActiveDimension) {
                case ColumnDatatypeEnum.String:
                    (displayOptions ?? new XYDiagramOptions()).MinimumDimensionString = (string)axisX.Range.MinValue;
                    (displayOptions ?? new XYDiagramOptions()).MaximumDimensionString = (string)axisX.Range.MaxValue;
                    (displayOptions ?? new XYDiagramOptions()).MinimumDimensionStringInternal = axisX.Range.MinValueInternal;
                    (displayOptions ?? new XYDiagramOptions()).MaximumDimensionStringInternal = axisX.Range.MaxValueInternal;
                    (displayOptions ?? new XYDiagramOptions()).doByNum = false;
                    (displayOptions ?? new XYDiagramOptions()).doByString = false;
                    break;
                case ColumnDatatypeEnum.Numerical:
                    (displayOptions ?? new XYDiagramOptions()).MinimumDimensionNumerical = (double)axisX.Range.MinValue;
                    (displayOptions ?? new XYDiagramOptions()).MaximumDimensionNumerical = (double)axisX.Range.MaxValue;
                    break;
                case ColumnDatatypeEnum.DateTime:
                    (displayOptions ?? new XYDiagramOptions()).MinimumDimensionDateTime = (DateTime)axisX.Range.MinValue;
                    (displayOptions ?? new XYDiagramOptions()).MaximumDimensionDateTime = (DateTime)axisX.Range.MaxValue;
                    break;
                default:
                    throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Copies the new visible X and Y ranges into the active document's options and refreshes the
    /// property grid, so the grid shows the zoomed bounds and a later SetupDiagram can restore
    /// them. It does nothing without a container, an active document or options; an ActiveDimension
    /// type that has no case throws.
    /// </summary>
    protected virtual void chartControl_Zoom(object sender, DevExpress.XtraCharts.ChartZoomEventArgs e) {
        if (VisualizationContainer == null || ((VisualizationForm) VisualizationContainer).activeDocument ==
            null) return;
        
        XYDiagramOptions diagramOptions = (XYDiagramOptions)((VisualizationForm)VisualizationContainer).activeDocument.VisualizationDisplayOptions;
        if (diagramOptions == null) return;
       
        diagramOptions.MinimumMeasure = (double)e.NewAxisYRange.MinValue;
        diagramOptions.MaximumMeasure = (double)e.NewAxisYRange.MaxValue;
        
        switch (diagramOptions.ActiveDimension) {
            case ColumnDatatypeEnum.String:
                diagramOptions.MinimumDimensionString = (string)e.NewAxisXRange.MinValue;
                diagramOptions.MaximumDimensionString = (string)e.NewAxisXRange.MaxValue;
                // For string axes the internal positions are kept as well, and both restore flags
                // are cleared so that SetupDiagram does not reapply an older range.
                diagramOptions.MinimumDimensionStringInternal = e.NewAxisXRange.MinValueInternal;
                diagramOptions.MaximumDimensionStringInternal = e.NewAxisXRange.MaxValueInternal;
                diagramOptions.doByNum = false;
                diagramOptions.doByString = false;
                break;
            case ColumnDatatypeEnum.Numerical:
                diagramOptions.MinimumDimensionNumerical = (double)e.NewAxisXRange.MinValue;
                diagramOptions.MaximumDimensionNumerical = (double)e.NewAxisXRange.MaxValue;
                break;
            case ColumnDatatypeEnum.DateTime:
                diagramOptions.MinimumDimensionDateTime = (DateTime)e.NewAxisXRange.MinValue;
                diagramOptions.MaximumDimensionDateTime = (DateTime)e.NewAxisXRange.MaxValue;
                break;
            default:
                throw new NotSupportedException();
        }
        ((VisualizationForm)VisualizationContainer).RefreshPropertyGrid();
    }

    /// <summary>
    /// Same bookkeeping as the zoom handler, applied after the user scrolls the chart.
    /// </summary>
    protected virtual void chartControl_Scroll(object sender, DevExpress.XtraCharts.ChartScrollEventArgs e) {
        if (VisualizationContainer == null || ((VisualizationForm)VisualizationContainer).activeDocument ==
            null) return;
        
        XYDiagramOptions diagramOptions = (XYDiagramOptions)((VisualizationForm)VisualizationContainer).activeDocument.VisualizationDisplayOptions;
        if (diagramOptions == null) return;
        
        diagramOptions.MinimumMeasure = (double)e.NewAxisYRange.MinValue;
        diagramOptions.MaximumMeasure = (double)e.NewAxisYRange.MaxValue;

        switch (diagramOptions.ActiveDimension) {
            case ColumnDatatypeEnum.String:
                diagramOptions.MinimumDimensionString = (string)e.NewAxisXRange.MinValue;
                diagramOptions.MaximumDimensionString = (string) e.NewAxisXRange.MaxValue;
                diagramOptions.MinimumDimensionStringInternal = e.NewAxisXRange.MinValueInternal;
                diagramOptions.MaximumDimensionStringInternal = e.NewAxisXRange.MaxValueInternal;
                diagramOptions.doByNum = false;
                diagramOptions.doByString = false;
                break;
            case ColumnDatatypeEnum.Numerical:
                diagramOptions.MinimumDimensionNumerical = (double)e.NewAxisXRange.MinValue;
                diagramOptions.MaximumDimensionNumerical = (double)e.NewAxisXRange.MaxValue;
                break;
            case ColumnDatatypeEnum.DateTime:
                diagramOptions.MinimumDimensionDateTime = (DateTime)e.NewAxisXRange.MinValue;
                diagramOptions.MaximumDimensionDateTime = (DateTime)e.NewAxisXRange.MaxValue;
                break;
            default:
                throw new NotSupportedException();
        }
        ((VisualizationForm)VisualizationContainer).RefreshPropertyGrid();
    }

    /// <summary>
    /// Replaces the zoom-in and zoom-out cursors with the default arrow; other cursors are left to
    /// the chart.
    /// </summary>
    private void chartControl_QueryCursor(object sender, DevExpress.XtraCharts.QueryCursorEventArgs e) {
        if(e.CursorType == DevExpress.XtraCharts.CursorType.ZoomIn || e.CursorType == DevExpress.XtraCharts.CursorType.ZoomOut)
            e.Cursor = System.Windows.Forms.Cursors.Default;
    }

    /// <summary>
    /// Returns the start of the next group after a given argument value, which serves as the upper
    /// bound of a drill-down range. A date grouped by week moves 7 days, and a numeric value of 10
    /// grouped by interval 5 becomes 15. Dates with any other grouping, numbers with any other
    /// grouping, and string values come back unchanged.
    /// </summary>
    protected virtual object NextArgument(object minimumValue) {
        if(xAxis.ArgumentColumn.ColumnDataType == ColumnDatatypeEnum.DateTime) {
            DateTime dateTime = (DateTime)minimumValue;
            switch(xAxis.ArgumentColumn.DateGrouping) {
                case DateGroupingEnum.Day:
                    return dateTime.AddDays(1);
                case DateGroupingEnum.Hour:
                    return dateTime.AddHours(1);
                case DateGroupingEnum.Minute:
                    return dateTime.AddMinutes(1);
                case DateGroupingEnum.Month:
                    return dateTime.AddMonths(1);
                case DateGroupingEnum.Second:
                    return dateTime.AddSeconds(1);
                case DateGroupingEnum.Week:
                    return dateTime.AddDays(7);
                case DateGroupingEnum.Year:
                    return dateTime.AddYears(1);
                default:
                    return dateTime;
            }
        } else if(xAxis.ArgumentColumn.ColumnDataType == ColumnDatatypeEnum.Numerical) {
            double d = Convert.ToDouble(minimumValue);
            if(xAxis.ArgumentColumn.NumberGrouping == NumericGroupingEnum.Integer)
                return d + 1;
            if(xAxis.ArgumentColumn.NumberGrouping == NumericGroupingEnum.Interval)
                return d + xAxis.ArgumentColumn.NumberInterval;
        }
        return minimumValue;
    }

    /// <summary>
    /// Adds the series for one aggregate column. When xAxis.Series holds values, one series is
    /// created per value in sorted order, each named from a localized pattern joining the value and
    /// the base name, and each filtered to rows where SeriesColumnName equals that value. Otherwise
    /// a single series is created.
    /// </summary>
    protected virtual void CreateSeries(FastColumn column, VisualizedColumnInfo columnInfo, ColumnObject columnObject, string type, XYDiagramOptions displayOptions) {
        if(xAxis.Series != null) {
            List<string> l = new List<string>(xAxis.Series);
            l.Sort();
            foreach(string s in l) {
                Series serie;
                serie = CreateSerie(column, columnInfo, columnObject, type, displayOptions);
                serie.Name = Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "{0} - {1}", s, serie.Name);
                serie.DataFilters.Add(new DataFilter(xAxis.SeriesColumnName, "System.String", DataFilterCondition.Equal, s));
                chartControl.Series.Add(serie);
            }
        } else{
            Series serie;
            serie = CreateSerie(column, columnInfo, columnObject, type, displayOptions);
            chartControl.Series.Add(serie);
        }
    }

    /// <summary>
    /// Builds one series named from the measurement caption and the aggregate label. The series
    /// binds its argument to the X column, picks its argument and value scale types from the data
    /// types, and takes label, format, marker and line settings from the options.
    /// </summary>
    protected virtual Series CreateSerie(FastColumn column, VisualizedColumnInfo columnInfo, ColumnObject columnObject, string type, XYDiagramOptions displayOptions) {
        Series serie = new Series(Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "{0} ({1})", columnObject.Caption, type), GetSeriesViewType(columnObject, xAxis, columnInfo));
        serie.ArgumentDataMember = xAxis.ArgumentColumnName;
        // A string argument gives a qualitative axis, so each distinct value becomes its own
        // category.
        switch(xAxis.ArgumentColumn.ColumnDataType) {
            case ColumnDatatypeEnum.DateTime:
                serie.ArgumentScaleType = ScaleType.DateTime;
                break;
            case ColumnDatatypeEnum.Numerical:
                serie.ArgumentScaleType = ScaleType.Numerical;
                break;
            case ColumnDatatypeEnum.String:
                serie.ArgumentScaleType = ScaleType.Qualitative;
                break;
        }
        switch (columnObject.ColumnDataType) {
            case ColumnDatatypeEnum.DateTime:
                serie.ValueScaleType = ScaleType.DateTime;
                break;
            case ColumnDatatypeEnum.Numerical:
                serie.ValueScaleType = ScaleType.Numerical;
                break;
            case ColumnDatatypeEnum.String:
                serie.ValueScaleType = ScaleType.Qualitative;
                break;
        }
        if(serie.Label != null)
            serie.LabelsVisibility = (displayOptions ?? new XYDiagramOptions()).PointLabels ? DevExpress.Utils.DefaultBoolean.True : DevExpress.Utils.DefaultBoolean.False;
        // Under OnlySums the chart sums the column for each argument, for example two rows for the
        // same date with values 3 and 4 plot as a single point at 7; otherwise each row's value is
        // bound directly.
        if (xAxis.OnlySums)
            serie.SummaryFunction = string.Format("SUM([{0}])", column.ColumnName);
        else
            serie.ValueDataMembers.AddRange(new string[] {
														 column.ColumnName});

        serie.Label.PointOptions.ValueNumericOptions.Format = (displayOptions ?? new XYDiagramOptions()).FormatType;
        serie.Label.PointOptions.ValueNumericOptions.Precision = (displayOptions ?? new XYDiagramOptions()).Precision;
        
        // Markers exist only on point-style views and thickness only on line views, so each
        // setting is applied only when the view supports it. Options that are not
        // LineDiagramOptions fall back to LineDiagramOptions defaults.
        PointSeriesView pointSeries = serie.View as PointSeriesView;
        if(pointSeries != null) {
            LineDiagramOptions options = displayOptions as LineDiagramOptions ?? new LineDiagramOptions();
            pointSeries.PointMarkerOptions.Size = options.MarkerSize;

            LineSeriesView lineSeries = pointSeries as LineSeriesView;
            if(lineSeries != null) {
                lineSeries.LineStyle.Thickness = options.LineWidth;
            }
        }
        return serie;
    }

    /// <summary>
    /// Line view in this control; derived classes can override it to choose another view for each
    /// measurement.
    /// </summary>
    protected virtual ViewType GetSeriesViewType(ColumnObject columnObject, XAxisData xAxis, VisualizedColumnInfo columnInfo) {
        return DevExpress.XtraCharts.ViewType.Line;
    }

    /// <summary>
    /// Shows a two-line hint for a hovered point, with the argument caption and value on the first
    /// line and the series name and formatted value on the second. Date arguments show only the
    /// short date. Hovering anything other than a point of a series hides the hint.
    /// </summary>
    private void chartControl_ObjectHotTracked(object sender, DevExpress.XtraCharts.HotTrackEventArgs e) {
        SeriesPoint seriesPoint = e.AdditionalObject as SeriesPoint;
        Series series = e.Object as Series;

        if(seriesPoint != null && series != null) {
            StringBuilder sb = new StringBuilder(xAxis.ArgumentColumn.Caption);
            if(xAxis.ArgumentColumn.ColumnDataType == ColumnDatatypeEnum.DateTime)
                sb.Append(string.Format(": {0}", seriesPoint.DateTimeArgument.ToShortDateString()));
            else
                sb.Append(string.Format(": {0}", seriesPoint.Argument));
            sb.AppendLine();

            sb.AppendFormat("{0}: {1}", series != null ? series.Name : Quest.Toad.Util.Global.GetString(typeof(Line2DChartControl), "Value"), DevExpress.Charts.Native.PointOptionsHelper.ConstructText(seriesPoint, series, series.LegendPointOptions, new DevExpress.Charts.Native.SeriesInteractionData(), null));
            toolTip.ShowHint(sb.ToString(), System.Windows.Forms.Control.MousePosition);
        } else
            toolTip.HideHint();
    }

    /// <summary>
    /// Turns a clicked point into a drill-down filter: a copy of the argument column limited from
    /// the point's argument up to the start of the next group, marked as a range and normally
    /// hidden. The drill-down itself waits for the mouse button to be released.
    /// </summary>
    private void chartControl_ObjectSelected(object sender, DevExpress.XtraCharts.HotTrackEventArgs e) {
        SeriesPoint seriesPoint = e.AdditionalObject as SeriesPoint;
        Series series = e.Object as Series;
        if(seriesPoint != null) {
            ColumnObject columnObject = xAxis.ArgumentColumn.Clone();
            bool setVisibleToFalse = true;
            switch(xAxis.ArgumentColumn.ColumnDataType) {
                case ColumnDatatypeEnum.DateTime:
                    columnObject.MinimumDateTime = seriesPoint.DateTimeArgument;
                    columnObject.MaximumDateTime = (DateTime)NextArgument(seriesPoint.DateTimeArgument);
                    break;
                case ColumnDatatypeEnum.Numerical:
                    columnObject.MinimumDouble = seriesPoint.NumericalArgument;
                    columnObject.MaximumDouble = (double)NextArgument(seriesPoint.NumericalArgument);
                    break;
                case ColumnDatatypeEnum.String:
                    // With first-character grouping, the point for "A" covers "A" up to "B", since
                    // the character code is raised by one. Grouping is then cleared and the column
                    // stays visible, so the next view lists the full strings under that letter.
                    if(columnObject.StringGrouping == StringGroupingEnum.FirstCharacter) {
                        columnObject.StringGrouping = StringGroupingEnum.None;
                        columnObject.MinimumString = seriesPoint.Argument;
                        columnObject.MaximumString = new string((char)(seriesPoint.Argument[0] + 1), 1);
                        setVisibleToFalse = false;
                    } else {
                        columnObject.MinimumString = seriesPoint.Argument;
                        columnObject.MaximumString = (string)NextArgument(seriesPoint.Argument);
                    }
                    break;
            }
            // The series name and point value are stored as the title suffix that DisplayDocument
            // appends to the range title.
            if(series != null)
                columnObject.ExtraTitle = string.Format(" - {0} = {1}", series.Name, DevExpress.Charts.Native.PointOptionsHelper.ConstructText(seriesPoint, series, series.LegendPointOptions, new DevExpress.Charts.Native.SeriesInteractionData(), null));
            if (setVisibleToFalse)
                columnObject.Visible = false;
            columnObject.Range = true;

            // Only one polling timer runs at a time; a further click while a drill-down is pending
            // just replaces the column, so the last point clicked wins.
            if (drillDownColumn == null) {
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Tick += checkMouseUp;
                timer.Start();
            }
            
            drillDownColumn = columnObject;
        }
    }
    
    /// <summary>
    /// Filter column waiting for checkMouseUp; it is null when no drill-down is pending.
    /// </summary>
    ColumnObject drillDownColumn;

    /// <summary>
    /// Polls until no mouse button is held, then disposes its timer, clears the pending column and
    /// asks the container to drill down with it, so the view is rebuilt only after the click that
    /// chose the point has finished.
    /// </summary>
    private void checkMouseUp(object sender, EventArgs e) {
        if (System.Windows.Forms.Control.MouseButtons == System.Windows.Forms.MouseButtons.None) {
            ((System.Windows.Forms.Timer) sender).Dispose();
            ColumnObject column = drillDownColumn;
            drillDownColumn = null;
            visualizationContainer.DrillDown(new ColumnObject[] { column });
        }
    }

    /// <summary>
    /// Sends the chart control to the shared print service; prompt is not passed on.
    /// </summary>
    public void DoPrint(bool prompt) {
        Printing.PrintServices.PrintDevExPrintable(this.chartControl);
    }

    /// <summary>
    /// Exposes the chart itself as the printable object, so the export and print paths receive what
    /// is shown on screen.
    /// </summary>
    public DevExpress.XtraPrinting.IPrintable Printable {
        get {
            return this.chartControl;
        }
    }
}
}
