/*
 * Holds one monitored metric and the chart series that plots it, plus an optional saved snapshot
 * series for comparison. Samples pass through AddPoint, which scales them, appends them to the
 * live series, trims points outside the time window now and then, and raises PointAdded. Min, max,
 * average and the snapshot comparison are computed lazily from the series points and cached until
 * ResetCachedValues runs; AddPoint, a scale change and assigning the series or snapshot all call
 * it. Color, visibility, scale and compare weight live in a CounterProperties object, which
 * CopyCustomSettingsFrom fills.
 */
using System;
using System.Diagnostics;
using System.Linq;
using DevExpress.XtraCharts;
using System.Drawing;

namespace Quest.Toad.PerformanceMonitor
{
    public class PerformanceCounter
    {
        /// <summary>
        /// Chart view of the live series, taken from Series when it is assigned; it is null until
        /// then, which the Color setter checks.
        /// </summary>
        private SwiftPlotSeriesView _pointSeriesView;

        private string _valueStringFormat = "N2";
        /// <summary>
        /// The constructor always overwrites this with its lessIsBetter argument, which defaults to
        /// false.
        /// </summary>
        private bool _lessIsBetter = true;

        internal event Action<TimeSpan> PointAdded;
        internal event Action ScaleChanged;
        internal event Action<bool> SeriesVisibleChanged;

        private void RaisePointAdded(TimeSpan timeSpan)
        {
            if (PointAdded != null)
            {
                PointAdded(timeSpan);
            }
        }

        /// <summary>
        /// Cached comparison result; null means it has not been computed since the last reset.
        /// </summary>
        private int? _snapshotIsBetter = null;
        private CounterProperties _properties = new CounterProperties();

        public int CompareWeight
        {
            get { return _properties.CompareWeight; }
            set { _properties.CompareWeight = value; }
        }

        private void RaiseVisibleChanged()
        {
            if (SeriesVisibleChanged != null)
            {
                SeriesVisibleChanged(Visible);
            }
        }

        /// <summary>
        /// Compares the averages of the snapshot series and the live series: 1 when the snapshot
        /// average is lower, -1 when it is higher, 0 when they are equal, and the sign flips when
        /// larger values are better. E.g. a snapshot average of 5 against a live average of 8 gives
        /// 1, or -1 when LessIsBetter is false. A missing or empty series averages 0.
        /// </summary>
        public int SnapshotIsBetter 
        {
            get 
            {
                if (_snapshotIsBetter == null)
                {
                    var snapshotAvgVal = GetSeriesAvgValue(SnapshotSeries);
                    var myAvgVal = GetSeriesAvgValue(Series);

                    if (snapshotAvgVal < myAvgVal)
                    {
                        _snapshotIsBetter = 1;
                    }
                    else if (snapshotAvgVal > myAvgVal)
                    {
                        _snapshotIsBetter = -1;
                    }
                    else
                        _snapshotIsBetter = 0;

                    if (!_lessIsBetter)
                        _snapshotIsBetter *= -1;
                }
                return _snapshotIsBetter.Value;
            }
        }

        private bool _needValuesCompare;

        public bool NeedValuesCompare
        {
            get { return _needValuesCompare; }
            set { _needValuesCompare = value; }
        }

        internal bool LessIsBetter
        {
            get { return _lessIsBetter; }
            set { _lessIsBetter = value; }
        }

        internal string ValueStringFormat
        {
            get { return _valueStringFormat; }
            set { _valueStringFormat = value; }
        }
        
        public PerformanceCounter(string name, string visibleName, string visibleCategory, Color color, string valueStringFormat = "N2", string measure = "", bool needCompareValues = false, bool lessIsBetter = false, decimal scale = 1m)
        {
            _name = name;
            _visibleName = visibleName;
            _visibleCategory = visibleCategory;
            this.Color = color;
            _measure = measure;
            // Scale is assigned through its setter, so OnScaleChanged runs here; no series exists
            // yet, so only the caches are reset and ScaleChanged is raised.
            Scale = scale;
            _needValuesCompare = needCompareValues;
            _lessIsBetter = lessIsBetter;
            _valueStringFormat = valueStringFormat;
        }

        internal void AddPoint(TimeSpan timeSpan, double value)
        {
            // Caches are cleared first so that the statistics include the new point.
            ResetCachedValues();
            _lastPointTime = timeSpan;
            // Values are stored already scaled; e.g. a raw 0.5 with Scale 100 is stored as 50.
            double val = value * Convert.ToDouble(Scale);
            PerformanceSnapshotManager.AddPointToSeries(timeSpan, val, _series);

            // Trimming runs at most once per VisibleIntervalInMs, measured with
            // Environment.TickCount against the time of the last trim.
            if (Environment.TickCount - _lastPointsRemovingInMs > _visibleIntervalInMs)
            {
                RemoveOldPoints(timeSpan);
            }
            RaisePointAdded(timeSpan);
        }

        /// <summary>
        /// Rescales every stored point in both series from the old scale to the new one by dividing
        /// out the previous factor; e.g. 200 stored at scale 2 becomes 50 at scale 0.5.
        /// </summary>
        private void OnScaleChanged(decimal previousScale)
        {
            double previousScaleVal = Convert.ToDouble(previousScale);
            double currentScaleVal = Convert.ToDouble(Scale);
            if (Series != null)
            {
                foreach (SeriesPoint point in Series.Points)
                {
                    point.Values[0] = (point.Values[0] / previousScaleVal) * currentScaleVal;
                }

            }
            if (SnapshotSeries != null)
            {
                foreach (SeriesPoint point in SnapshotSeries.Points)
                {
                    point.Values[0] = (point.Values[0] / previousScaleVal) * currentScaleVal;
                }

            }
            ResetCachedValues();
            if (ScaleChanged != null)
            {
                ScaleChanged();
            }
        }

        void ResetCachedValues()
        {
            _snapshotIsBetter = null;
            // An empty string marks each formatted statistic as not yet computed, so the getters
            // below rebuild it on the next read.
            _snapshotMinValue = _snapshotAvgValue = _snapshotMaxValue = _minValue = _maxValue = _avgValue = string.Empty;
        }

        public TimeSpan Duration
        {
            get
            {
                if (Series != null)
                {
                    // PerformanceSnapshotManager computes the duration from the series points;
                    // with no series the duration is zero.
                    return PerformanceSnapshotManager.CalculateDuration(Series);
                }
                return TimeSpan.FromTicks(0);
            }
        }

        public TimeSpan DurationSnapshot
        {
            get
            {
                // The snapshot's duration comes from its owner, not from its series points.
                if (Snapshot != null)
                    return Snapshot.OwnerSnapshot.Duration;
                return TimeSpan.FromTicks(0);
            }

        }

        private string _minValue;

        /// <summary>
        /// Gets min value from counter's points
        /// </summary>
        public string MinValue
        {            
            get 
            {
                // The string is formatted once with ValueStringFormat and reused until the next
                // reset.
                if (string.IsNullOrEmpty(_minValue))
                {
                    _minValue = GetSeriesMinValue(Series).ToString(_valueStringFormat);
                }
                return _minValue;
            }
        }

        internal DevExpress.XtraCharts.PaletteEntry PaletteEntry
        {
            get { return _paletteEntry; }
            set { _paletteEntry = value; }
        }

        private string _maxValue;

        /// <summary>
        /// Gets max value from counter's points
        /// </summary>
        public string MaxValue
        {
            get
            {
                if (string.IsNullOrEmpty(_maxValue))
                {
                    _maxValue = GetSeriesMaxValue(Series).ToString(_valueStringFormat);
                }
                return _maxValue;
            }
        }

        private string _measure;

        public string Measure
        {
            get { return _measure; }
            set { _measure = value; }
        }

        private string _avgValue;
        /// <summary>
        /// Gets average value from counter's points
        /// </summary>
        public string AvgValue
        {
            get
            {
                if (String.IsNullOrEmpty(_avgValue))
                {
                    _avgValue = GetSeriesAvgValue(Series).ToString(_valueStringFormat);
                }
                return _avgValue;
            }
        }

        private string _snapshotAvgValue;

        public string AvgSnapshotValue
        {
            get
            {
                if (String.IsNullOrEmpty(_snapshotAvgValue))
                {
                    _snapshotAvgValue = GetSeriesAvgValue(SnapshotSeries).ToString(_valueStringFormat);
                }
                return _snapshotAvgValue;
            }
        }

        private string _snapshotMaxValue;

        /// <summary>
        /// Gets max value from snapshot's counter points
        /// </summary>
        public string MaxSnapshotValue
        {            
            get 
            {
                if (String.IsNullOrEmpty(_snapshotMaxValue))
                {
                    _snapshotMaxValue = GetSeriesMaxValue(SnapshotSeries).ToString(_valueStringFormat);
                }
                return _snapshotMaxValue;
            }
        }

        private string _snapshotMinValue;

        public string MinSnapshotValue
        {
            get 
            {
                if (String.IsNullOrEmpty(_snapshotMinValue))
                {
                    _snapshotMinValue = GetSeriesMinValue(SnapshotSeries).ToString(_valueStringFormat);
                }
                return _snapshotMinValue;
            }
        }

        private double GetSeriesMinValue(Series series)
        {
            // A null or empty series yields 0, so the formatted minimum shows 0 rather than
            // double.MaxValue.
            if (series != null && series.Points.Count > 0)
            {
                var minValue = double.MaxValue;
                foreach (SeriesPoint point in series.Points)
                {
                    // Only the first value of each point is used, here and in the other
                    // statistics.
                    if (minValue > point.Values[0])
                    {
                        minValue = point.Values[0];
                    }
                }
                return minValue;
            }
            return 0d;
        }

        private double GetSeriesMaxValue(Series series)
        {
            if (series != null && series.Points.Count > 0)
            {
                var maxValue = double.MinValue;
                foreach (SeriesPoint point in series.Points)
                {
                    if (maxValue < point.Values[0])
                    {
                        maxValue = point.Values[0];
                    }
                }
                return maxValue;
            }
            return 0d;
        }

        private double GetSeriesAvgValue(Series series)
        {
            if (series != null && series.Points.Count > 0)
            {
                var sum = 0d;
                foreach (SeriesPoint point in series.Points)
                {
                    sum += point.Values[0];
                }
                // Plain arithmetic mean; e.g. points 2, 4 and 9 average 5.
                return sum / series.Points.Count;
            }
            return 0d;
        }

        public string LastValue
        {
            get
            {
                // With no series or no points this reports "0" as text; otherwise the last point
                // in list order is formatted.
                if (this.Series == null || this.Series.Points.Count == 0)
                    return "0";
                return this.Series.Points[this.Series.Points.Count - 1].Values[0].ToString(_valueStringFormat);
            }
        }

        public string Caption
        {
            // E.g. name CPU with measure % gives "CPU, %"; an empty measure leaves just the name.
            get { return string.IsNullOrEmpty(_measure) ? Name : Name+ ", " + _measure; }
        }

        public bool Visible
        {
            get { return _properties.Visible; }
            // Series must be assigned before this is set, since it is used without a null check;
            // the snapshot series is optional and follows the same visibility.
            set
            {
                _properties.Visible = value;
                Series.Visible = value;
                if (SnapshotSeries != null)
                {
                    SnapshotSeries.Visible = value;
                }
                RaiseVisibleChanged();
            }
        }        

        internal DevExpress.XtraCharts.SwiftPlotSeriesView View
        {
            get { return _pointSeriesView; }
        }

        /// <summary>
        /// Sets or gets the color
        /// </summary>
        public Color Color
        {
            get { return _properties.Color; }
            set
            {
                _properties.Color = value;
                // Views exist only after Series is assigned, and until then the color is only
                // stored; PaletteEntry must be set whenever a view exists.
                if (this.View != null)
                {
                    this.View.Color = _properties.Color;
                    this.PaletteEntry.Color = _properties.Color;
                    if (this.SnapshotSeries != null && SnapshotSeries.View != null)
                    {
                        SnapshotSeries.View.Color = _properties.Color;
                    }
                }
            }
        }

        private string _name;

        internal string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal PerformanceSeries Series
        {
            get { return _series; }
            set
            {
                _series = value;
                if (_series != null)
                {
                    // The series view must be a SwiftPlotSeriesView, or the cast throws
                    // InvalidCastException.
                    _pointSeriesView = (DevExpress.XtraCharts.SwiftPlotSeriesView)_series.View;
                }
                ResetCachedValues();
            }
        }

        internal PerformanceChartSnapshot Snapshot
        {
            get { return _activitySnapshot;}
            set
            {
                _activitySnapshot = value;
                // Picks the first snapshot series whose CounterName equals this counter's Name, or
                // null when none matches, so Name must be set before Snapshot.
                _snapshotSeries = _activitySnapshot.SeriesList.FirstOrDefault(seriesPar => seriesPar.CounterName == Name);
                ResetCachedValues();
            }
        }

        internal PerformanceSeries SnapshotSeries
        {
            get { return _snapshotSeries; }
        }

        public decimal Scale
        {
            get { return _properties.Scale; }
            set 
            {
                // The old scale is captured before the new one is stored, so that OnScaleChanged
                // can divide it back out.
                decimal scale = _properties.Scale;
                _properties.Scale = value;
                OnScaleChanged(scale);
            }
        }

        private string _chartName;

        internal string ChartName
        {
            get { return _chartName; }
            set { _chartName = value; }
        }
        
        private string _visibleCategory;

        public string Category
        {
            get { return _visibleCategory; }
        }

        internal int AxisXRangeMinutes { get; set; }
        
        /// <summary>
        /// Drops leading points older than the last added point's time minus AxisXRangeMinutes.
        /// When newer points remain, it keeps the newest of those old points, so one point before
        /// the cutoff stays. E.g. points at minutes 1 to 5 with a 2-minute range give a cutoff of
        /// 3: points 1 and 2 are old, one is kept, and only point 1 is removed. When every point is
        /// old, all of them are removed.
        /// </summary>
        internal void RemoveOldPoints(TimeSpan tsArgumentLast)
        {
            _lastPointsRemovingInMs = Environment.TickCount;
            // Point arguments are compared as tick counts, so the cutoff is converted to ticks.
            double minRange = (_lastPointTime - TimeSpan.FromMinutes(this.AxisXRangeMinutes)).Ticks;
            int numbertToRemove = 0;
            // Points are taken to be in time order, and the scan stops at the first point inside
            // the window.
            foreach (SeriesPoint point in _series.Points)
            {
                if (!(point.NumericalArgument < minRange))
                {
                    break;
                }
                numbertToRemove++;
            }
            if (numbertToRemove < _series.Points.Count)
            {
                numbertToRemove--;
            }
            if (numbertToRemove > 0)
            {
                _series.Points.RemoveRange(0, numbertToRemove);
            }
        }

        /// <summary>
        /// Gets the counters visible name.
        /// </summary>
        public string VisibleName
        {
            get { return _visibleName; }
            set { _visibleName = value; }
        }

        internal CounterProperties Properties
        {
            get { return _properties; }
        }

        private PerformanceSeries _series;

        private PerformanceChartSnapshot _activitySnapshot;
        private PerformanceSeries _snapshotSeries;
        private string _visibleName;
        /// <summary>
        /// Minimum time, in milliseconds, between trims of old points in AddPoint.
        /// </summary>
        private int _visibleIntervalInMs;
        private DevExpress.XtraCharts.PaletteEntry _paletteEntry;
        /// <summary>
        /// TickCount value recorded at the last trim, which AddPoint compares against.
        /// </summary>
        private int _lastPointsRemovingInMs;
        private TimeSpan _lastPointTime;

        internal int VisibleIntervalInMs
        {
            get { return _visibleIntervalInMs; }
            set { _visibleIntervalInMs = value; }
        }

        /// <summary>
        /// Copies color, visibility and weight into the stored properties only. Unlike the property
        /// setters, it does not update series visibility or view colors, and SeriesVisibleChanged
        /// is the only event raised.
        /// </summary>
        public void CopyCustomSettingsFrom(CounterProperties counterSetting)
        {
            _properties.Color = counterSetting.Color;
            _properties.Visible = counterSetting.Visible;
            _properties.CompareWeight = counterSetting.CompareWeight;
            RaiseVisibleChanged();
        }
    }
}
