using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.PerformanceMonitor
{
    /// <summary>
    /// One chart of the performance monitor: a header with its title and the buttons that move it
    /// up or down among the charts, and the chart of its counters' series (arguments are ticks from
    /// the capture's start). While capturing it shows the last minutes of live data; once stopped
    /// (offline) it shows a capture or snapshot whole, the mouse wheel zooms it, and in compare mode
    /// the compared snapshot's series are drawn beside it. A chart none of whose counters is shown
    /// hides itself.
    /// </summary>
    internal sealed class PerformanceChartControl : BaseUserControl, IRangeControlClient
    {
        private const int LiveMinutes = 10;
        private const int TrimIntervalInMs = 60 * 1000;

        private PanelControl panelHeader;
        private LabelControl lblTitle;
        private SimpleButton btnUp;
        private SimpleButton btnDown;
        private ChartControl chartControl;

        private readonly bool _percentView;
        private readonly List<PerformanceCounter> _counters = new List<PerformanceCounter>();
        private readonly List<PerformanceSeries> _compareSeries = new List<PerformanceSeries>();
        private bool _compareMode;

        public event Action<PerformanceChartControl, bool> PositionChange;
        public event ClientRangeChangedEventHandler RangeChanged;
        public event ChartScrollEventHandler CompareChanged;

        public PerformanceChartControl(bool percentView)
        {
            _percentView = percentView;
            InitializeComponent();
            IsCanIRangeControlClient = true;
        }

        private void InitializeComponent()
        {
            this.panelHeader = new PanelControl();
            this.lblTitle = new LabelControl();
            this.btnUp = new SimpleButton();
            this.btnDown = new SimpleButton();
            this.chartControl = new ChartControl();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Controls.Add(this.lblTitle);
            this.panelHeader.Controls.Add(this.btnUp);
            this.panelHeader.Controls.Add(this.btnDown);
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(400, 24);
            this.lblTitle.Location = new System.Drawing.Point(6, 4);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(300, 16);
            this.btnUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnUp.Location = new System.Drawing.Point(348, 2);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(24, 20);
            this.btnUp.Text = "\u25B2";
            this.btnUp.ToolTip = Global.GetString(typeof(PerformanceChartControl), "Move the chart up");
            this.btnUp.Click += (s, e) => RaisePositionChange(true);
            this.btnDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnDown.Location = new System.Drawing.Point(374, 2);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(24, 20);
            this.btnDown.Text = "\u25BC";
            this.btnDown.ToolTip = Global.GetString(typeof(PerformanceChartControl), "Move the chart down");
            this.btnDown.Click += (s, e) => RaisePositionChange(false);
            // 
            // chartControl
            // 
            this.chartControl.Dock = DockStyle.Fill;
            this.chartControl.Name = "chartControl";
            this.chartControl.MouseWheel += new MouseEventHandler(this.chartControl_MouseWheel);
            // 
            // PerformanceChartControl
            // 
            this.Controls.Add(this.chartControl);
            this.Controls.Add(this.panelHeader);
            this.Name = "PerformanceChartControl";
            this.Size = new System.Drawing.Size(400, 200);
            this.ResumeLayout(false);
        }

        public string ChartTitle
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        /// <summary>
        /// The series on the chart: the counters' (live or a loaded snapshot's) and those of a
        /// compared snapshot.
        /// </summary>
        public SeriesCollection Series
        {
            get { return chartControl.Series; }
        }

        public bool IsOfflineMode { get; private set; }

        /// <summary>
        /// Whether the range control may follow this chart (the charts that are shown).
        /// </summary>
        public bool IsCanIRangeControlClient { get; set; }

        private XYDiagram Diagram
        {
            get { return (XYDiagram)chartControl.Diagram; }
        }

        public void AddCounter(PerformanceCounter counter)
        {
            PerformanceSeries series = PerformanceSnapshotManager.CreateSeries(counter.Name, counter.VisibleName, Name);
            counter.PaletteEntry = new PaletteEntry();
            counter.Series = series;
            counter.Color = counter.Color;
            series.Visible = counter.Visible;
            counter.AxisXRangeMinutes = LiveMinutes;
            counter.VisibleIntervalInMs = TrimIntervalInMs;
            counter.PointAdded += OnPointAdded;
            counter.ScaleChanged += RefreshChart;
            counter.SeriesVisibleChanged += visible => UpdateVisibility();
            _counters.Add(counter);
            chartControl.Series.Add(series);
        }

        /// <summary>
        /// Runs once all the counters are added.
        /// </summary>
        public void PostInit()
        {
            if (_percentView)
            {
                Diagram.AxisY.Range.SetMinMaxValues(0, 100);
            }
            chartControl.Legend.Visible = _counters.Count > 1;
            UpdateVisibility();
        }

        public void SetStateUpButton(bool enabled)
        {
            btnUp.Enabled = enabled;
        }

        public void SetStateDownButton(bool enabled)
        {
            btnDown.Enabled = enabled;
        }

        public void SwitchCompareMode(bool turnOn)
        {
            _compareMode = turnOn;
            foreach (PerformanceSeries series in _compareSeries)
            {
                series.Visible = turnOn && IsCounterVisible(series.CounterName);
            }
            RefreshChart();
        }

        /// <summary>
        /// Back to live data: the axis follows the newest points again.
        /// </summary>
        public void TurnOffOfflineMode()
        {
            IsOfflineMode = false;
            Diagram.AxisX.Range.Auto = true;
            RefreshChart();
        }

        public void TurnOnOfflineModeBegin()
        {
            IsOfflineMode = true;
        }

        /// <summary>
        /// Shows the whole of what the chart now holds, and tells the range control.
        /// </summary>
        public void TurnOnOfflineModeEnd()
        {
            double min, max, minAxis, maxAxis;
            if (GetRangeX(out min, out max, out minAxis, out maxAxis))
            {
                Diagram.AxisX.Range.SetInternalMinMaxValues(minAxis, maxAxis);
                RaiseRangeChanged(minAxis, maxAxis);
            }
            RefreshChart();
        }

        /// <summary>
        /// The shown range of the X axis (value) and the range of all the points (axis), in
        /// ticks; false when the chart has no points.
        /// </summary>
        public bool GetRangeX(out double minValue, out double maxValue, out double minAxisValue, out double maxAxisValue)
        {
            var arguments = chartControl.Series.Cast<Series>().Where(s => s.Visible).SelectMany(s => s.Points).Select(p => p.NumericalArgument).ToList();
            if (arguments.Count == 0)
            {
                minValue = maxValue = minAxisValue = maxAxisValue = 0;
                return false;
            }
            minAxisValue = arguments.Min();
            maxAxisValue = arguments.Max();
            AxisRange range = Diagram.AxisX.Range;
            minValue = range.Auto ? minAxisValue : range.MinValueInternal;
            maxValue = range.Auto ? maxAxisValue : range.MaxValueInternal;
            return true;
        }

        public void SetRangeX(double minValue, double maxValue, double minAxisValue, double maxAxisValue)
        {
            Diagram.AxisX.Range.ScrollingRange.SetInternalMinMaxValues(minAxisValue, maxAxisValue);
            Diagram.AxisX.Range.SetInternalMinMaxValues(minValue, maxValue);
            RefreshChart();
        }

        /// <summary>
        /// Shows the given part of the X axis (from another chart or the range control).
        /// </summary>
        public void SetRange(object minValue, object maxValue)
        {
            Diagram.AxisX.Range.SetInternalMinMaxValues(Convert.ToDouble(minValue), Convert.ToDouble(maxValue));
            RefreshChart();
        }

        /// <summary>
        /// Follows the comparison another chart moved to.
        /// </summary>
        public void SetCompare(PerformanceChartControl primary, ChartScrollEventArgs e)
        {
            Diagram.AxisX.Range.SetInternalMinMaxValues(e.NewAxisXRange.MinValueInternal, e.NewAxisXRange.MaxValueInternal);
            RefreshChart();
        }

        /// <summary>
        /// Prepares the chart for a snapshot captured from the given time: nothing compared yet.
        /// </summary>
        public void Activate(DateTime startTime)
        {
            _compareSeries.Clear();
            _compareMode = false;
            Diagram.AxisX.Title.Text = startTime.ToString("g");
        }

        /// <summary>
        /// Puts a snapshot's series on the chart: a copy, as the chart's own data (cloneSeries), or
        /// the series themselves, to compare with (shown in compare mode).
        /// </summary>
        public void AddSnapshot(PerformanceChartSnapshot chartSnapshot, bool cloneSeries)
        {
            foreach (PerformanceSeries series in chartSnapshot.SeriesList)
            {
                PerformanceSeries added = cloneSeries ? (PerformanceSeries)series.Clone() : series;
                if (!cloneSeries)
                {
                    added.Visible = _compareMode && IsCounterVisible(added.CounterName);
                    _compareSeries.Add(added);
                }
                chartControl.Series.Add(added);
            }
            RefreshChart();
        }

        /// <summary>
        /// The counters take the chart's series of their names as their data.
        /// </summary>
        public void ActivateCounters()
        {
            foreach (PerformanceCounter counter in _counters)
            {
                PerformanceSeries series = chartControl.Series.OfType<PerformanceSeries>()
                    .FirstOrDefault(s => !_compareSeries.Contains(s) && s.CounterName == counter.Name);
                if (series != null)
                {
                    counter.Series = series;
                    counter.Color = counter.Color;
                }
            }
        }

        /// <summary>
        /// The snapshot's series on the chart show as their counters are set to: shown or hidden.
        /// </summary>
        public void ActivateSnapshotFromCounters(PerformanceSnapshot snapshot)
        {
            foreach (PerformanceCounter counter in _counters)
            {
                if (counter.Series != null)
                {
                    counter.Series.Visible = counter.Visible;
                }
            }
            RefreshChart();
        }

        /// <summary>
        /// Each counter compares its data with the snapshot's series of its name, drawn in its
        /// colour; the axis spans the longer of the two.
        /// </summary>
        public void CompareWithSnapshot(PerformanceChartSnapshot chartSnapshot, PerformanceSnapshot currentSnapshot)
        {
            foreach (PerformanceCounter counter in _counters)
            {
                counter.Snapshot = chartSnapshot;
                if (counter.SnapshotSeries != null)
                {
                    counter.SnapshotSeries.View.Color = counter.Color;
                }
            }
            long ticks = Math.Max(currentSnapshot.Duration.Ticks, chartSnapshot.OwnerSnapshot.Duration.Ticks);
            Diagram.AxisX.Range.SetInternalMinMaxValues(0, ticks);
        }

        public void RemoveSnapshot(PerformanceChartSnapshot chartSnapshot)
        {
            foreach (PerformanceSeries series in chartSnapshot.SeriesList)
            {
                chartControl.Series.Remove(series);
                _compareSeries.Remove(series);
            }
            RefreshChart();
        }

        public void RemoveSeries()
        {
            chartControl.Series.Clear();
            _compareSeries.Clear();
            RefreshChart();
        }

        public void ClearPoints()
        {
            foreach (PerformanceCounter counter in _counters)
            {
                if (counter.Series != null)
                {
                    counter.Series.Points.Clear();
                }
            }
            RefreshChart();
        }

        private bool IsCounterVisible(string counterName)
        {
            PerformanceCounter counter = _counters.FirstOrDefault(c => c.Name == counterName);
            return counter == null || counter.Visible;
        }

        /// <summary>
        /// A counter shown or hidden shows or hides its series; with none of its counters shown the
        /// chart hides.
        /// </summary>
        private void UpdateVisibility()
        {
            foreach (PerformanceCounter counter in _counters)
            {
                if (counter.SnapshotSeries != null)
                {
                    counter.SnapshotSeries.Visible = _compareMode && counter.Visible;
                }
            }
            Visible = _counters.Count == 0 || _counters.Any(c => c.Visible);
            RefreshChart();
        }

        /// <summary>
        /// Live data: the axis shows the last minutes up to the newest point.
        /// </summary>
        private void OnPointAdded(TimeSpan time)
        {
            if (!IsOfflineMode)
            {
                double end = time.Ticks;
                Diagram.AxisX.Range.SetInternalMinMaxValues(Math.Max(0, end - TimeSpan.FromMinutes(LiveMinutes).Ticks), end);
            }
            RefreshChart();
        }

        /// <summary>
        /// Offline, the wheel zooms the shown range about its middle; the other charts and the
        /// range control follow.
        /// </summary>
        private void chartControl_MouseWheel(object sender, MouseEventArgs e)
        {
            double min, max, minAxis, maxAxis;
            if (!IsOfflineMode || !GetRangeX(out min, out max, out minAxis, out maxAxis))
                return;
            double middle = (min + max) / 2;
            double half = (max - min) / 2 * (e.Delta > 0 ? 0.8 : 1.25);
            min = Math.Max(minAxis, middle - half);
            max = Math.Min(maxAxis, middle + half);
            Diagram.AxisX.Range.SetInternalMinMaxValues(min, max);
            RefreshChart();
            RaiseRangeChanged(min, max);
            if (_compareMode && CompareChanged != null)
            {
                CompareChanged(this, new ChartScrollEventArgs(Diagram.AxisX.Range, Diagram.AxisY.Range));
            }
        }

        private void RaiseRangeChanged(double min, double max)
        {
            if (RangeChanged != null)
            {
                RangeChanged(this, new RangeControlClientRangeEventArgs(new RangeControlRange(min, max)));
            }
        }

        private void RaisePositionChange(bool up)
        {
            if (PositionChange != null)
            {
                PositionChange(this, up);
            }
        }

        /// <summary>
        /// Points arrive on the data source's thread; the chart is drawn again on its own.
        /// </summary>
        private void RefreshChart()
        {
            if (IsHandleCreated && InvokeRequired)
            {
                BeginInvoke(new Action(RefreshChart));
                return;
            }
            chartControl.Invalidate();
        }
    }
}
