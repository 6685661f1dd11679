/*
 * Hosts the performance monitor: a toolbar, a stack of charts supplied by the controller behind
 * the ITrl, a range control bound to one of those charts, and a counter grid. Start and stop
 * toggle a capture whose points arrive through NewDataPoint, possibly off the UI thread, and are
 * marshalled back before the charts and toolbar are touched. Each stop saves a snapshot and, when
 * an earlier snapshot from this control exists, shows the two side by side in compare mode.
 * _pausedFlag is the shared state that ties this together: 1 means stopped, 0 means capturing, and
 * SetPausedFlag throws if asked for the state it is already in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Extensions;

namespace Quest.Toad.PerformanceMonitor
{
    public partial class PerformanceControl : BaseUserControl, Dov.IDov
    {
        /// <summary>
        /// A TimeSpan custom format: hh is only the hours component, so days are not shown (26
        /// hours prints as 02:00:00).
        /// </summary>
        internal static readonly string TimeFormat = @"hh\:mm\:ss";
        private static readonly string TextDuration = Global.GetString(typeof (PerformanceControl), "Duration ");

        /// <summary>
        /// Used directly only by the designer; the public constructor chains here. It starts in the
        /// stopped state (_pausedFlag = 1) with no start or stop time, so SetBarButtonsParameters
        /// below draws the "Start capturing" layout.
        /// </summary>
        private PerformanceControl()
        {
            // To allow desinger have some joy with inits
            _pausedFlag = 1;
            _startTime = DateTime.MinValue;
            _stopTimeLocal = DateTime.MinValue;

            _counters = new Dictionary<string, PerformanceCounter>();

            InitializeComponent();

            helpTopicProvider.SetHelpFile(this, "toad.chm");
            helpTopicProvider.SetHelpTopic(this, "1142");

            // The image indexes set below are positions in Global.ImageList, so they only work
            // once this list is assigned.
            barManager.Images = Global.ImageList;

            barSubItemRefreshIntervals.ImageIndex = 12;
            barSubItemRefreshIntervals.Caption = string.Format(Global.GetString(GetType(), "{0} Seconds"),
                                                               PerformanceMonitorSettings.Instance.
                                                                   PerformanceMonitorRefreshInterval);

            barSubItemRecordTimer.Caption = barbtnTenMin.Caption;
            // The default capture length is read from the ten-minute button's Tag (600 seconds),
            // so the caption and the value stay in step.
            _selectedCaptureDurationInSeconds = (int) barbtnTenMin.Tag;

            barSubItemRecordTimer.ImageIndex = 245;
            barbtnManageSnapshots.ImageIndex = 108;

            SetBarButtonsParameters();
            // Keeps lblInfo centred whenever the control is resized.
            Resize += delegate
                          {
                              SetInfoPosition();
                          };
        }

        /// <summary>
        /// Builds the charts and counters from the controller that the ITrl exposes, and then
        /// prepares it to fetch data on the trl's connection. The trl must implement
        /// IPerformanceMonitorTrl, or the cast throws.
        /// </summary>
        public PerformanceControl(ITrl trl)
            : this()
        {
            _performanceController = ((IPerformanceMonitorTrl) trl).GetPermormanceMonitorController();
            _trl = trl;

            _performanceController.InitUserCharts();
            foreach (var counter in _performanceController.Counters)
            {
                counter.Properties.Name = counter.Name;
                // Counters are keyed by name, and Dictionary.Add throws if two counters share a
                // name.
                _counters.Add(counter.Name, counter);
            }
            foreach (var chart in _performanceController.Charts)
            {
                // Any chart being shown or hidden changes how many visible charts share the panel
                // height.
                chart.VisibleChanged += (s, e) => CountChartSizes();
                chart.PositionChange += OnChartPositionChange;
                panelCharts.Controls.Add(chart);
            }

            CountChartSizes();

            // Saved settings are applied by counter name, and saved entries with no matching
            // counter are skipped. With nothing saved, the current defaults are written out
            // instead, so the next run finds them.
            if (PerformanceMonitorSettings.Instance.CountersProperties != null &&
                PerformanceMonitorSettings.Instance.CountersProperties.Length > 0)
            {
                foreach (CounterProperties props in PerformanceMonitorSettings.Instance.CountersProperties)
                {
                    PerformanceCounter counter;
                    if (_counters.TryGetValue(props.Name, out counter) && counter != null)
                        counter.CopyCustomSettingsFrom(props);
                }
            }
            else
            {
                SaveCounterProperties();
            }

            FindAndAssignRangeControlClient();

            performanceGridCountesControl.Init(_performanceController.Counters);

            _iConnection = trl.Connection;

            _performanceController.NewDataPoint += OnNewDataPoint;

            // The setting is stored in seconds and the controller takes milliseconds: 5 becomes
            // 5000.
            _performanceController.SetRefreshInterval(PerformanceMonitorSettings.Instance.PerformanceMonitorRefreshInterval*1000);
            _performanceController.PrepareGetData(_iConnection);

            // The info panel is hidden while the label is centred and the charts are sized, and
            // shown again afterwards.
            panelInfo.Visible = false;

            foreach (var chart in _performanceController.Charts)
            {
                chart.RangeChanged += OnRangeChanged;
                chart.CompareChanged += OnCompareChanged;
            }

            SetInfoPosition();
            CountChartSizes();
            panelInfo.Visible = true;
        }

        /// <summary>
        /// The deferred action subscribes OnChartVisibleChanged and binds the range control only
        /// after the pending UI messages have been processed, so the constructor's own visibility
        /// changes do not trigger range copying.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            Global.BeginInvoke(new Action(() =>
                                              {
                                                  _performanceController.Charts.ForEach(
                                                      activityChartControlPar => activityChartControlPar
                                                                                     .VisibleChanged +=
                                                                                 OnChartVisibleChanged);
                                                  rangeControl.Client = _performanceController.RangeControlClient;
                                              }));
        }

        /// <summary>
        /// Copies each counter's Properties into the settings in dictionary order, replacing the
        /// stored array as a whole.
        /// </summary>
        public void SaveCounterProperties()
        {
            var list = new List<CounterProperties>();
            foreach (var kvp in _counters)
            {
                list.Add(kvp.Value.Properties);
            }
            PerformanceMonitorSettings.Instance.CountersProperties = list.ToArray();
        }

        /// <summary>
        /// Loads two saved captures in place of the live data: main becomes the current snapshot
        /// and addon the one it is compared with. The range control is detached during the rebuild
        /// and reattached at the end, and the offline-mode begin and end calls bracket the loading
        /// of series.
        /// </summary>
        internal void CompareSnapshots(PerformanceSnapshot performanceSnapshotMain,
                                      PerformanceSnapshot performanceSnapshotAddon)
        {
            if (this.IsNotDisposingOrDisposed())
            {
                panelInfo.Visible = false;

                using (new Busy())
                {
                    // Resetting the counter first and then setting it to the main snapshot's point
                    // count lets the Stop button state reflect the loaded data.
                    _pointsRecorded = 0;
                    IRangeControlClient rangeControlClient = rangeControl.Client;
                    rangeControl.Client = null;

                    _performanceController.SwitchCompareMode(false);
                    performanceGridCountesControl.SwitchGridCompareMode(false, null, null);
                    _performanceController.TurnOffOfflineMode();

                    // Clears every chart's series and unlinks the counters from them, so nothing
                    // from a live capture or an earlier comparison remains.
                    RemoveSeries();
                    _performanceSnapshot = null;
                    _performanceSnapshotPrevious = null;

                    // Charts are activated at the main snapshot's own start time, so its time axis
                    // lines up with the recorded points.
                    _startTime = performanceSnapshotMain.StartPoint;
                    foreach (var performanceChartControl in _performanceController.Charts)
                    {
                        performanceChartControl.Activate(_startTime);
                    }

                    // The main snapshot is added with cloneSeries true; the addon goes through
                    // AddSnapshotToCompare, which passes false.
                    AddSnapshot(performanceSnapshotMain, true);
                    _pointsRecorded = performanceSnapshotMain.PointsCount;

                    _performanceController.TurnOnOfflineModeBegin();
                    
                    foreach (var performanceChartControl in _performanceController.Charts)
                    {
                        performanceChartControl.ActivateCounters();
                    }

                    foreach (var performanceChartControl in _performanceController.Charts)
                    {
                        performanceChartControl.ActivateSnapshotFromCounters(performanceSnapshotMain);
                    }

                    _performanceSnapshot = performanceSnapshotMain;
                    _performanceSnapshotPrevious = performanceSnapshotAddon;
                    AddSnapshotToCompare(_performanceSnapshotPrevious, _performanceSnapshot);
                    _performanceController.SwitchCompareMode(true);
                    performanceGridCountesControl.SwitchGridCompareMode(true, _performanceSnapshot,
                                                                        _performanceSnapshotPrevious);
                    _performanceController.TurnOnOfflineModeEnd();

                    rangeControl.Client = rangeControlClient;
                    RefreshRangeControlRange();
                }
            }
        }

        /// <summary>
        /// Gives each chart its part of the snapshot, looked up by the chart's Name, which is also
        /// the key CreateSnapshot stores it under.
        /// </summary>
        internal void AddSnapshot(PerformanceSnapshot performanceSnapshot, bool cloneSeries)
        {
            foreach (PerformanceChartControl control in _performanceController.Charts)
            {
                PerformanceChartSnapshot performanceChartSnapshot =
                    performanceSnapshot.GetSnapshot(control.Name);
                control.AddSnapshot(performanceChartSnapshot, cloneSeries);
            }
        }

        /// <summary>
        /// Splits panelCharts' height evenly among the visible charts with integer division, so the
        /// remainder is left unused: 305 pixels over 2 charts gives 152 each. Hidden charts get the
        /// same height, so they fit when shown. With no visible chart nothing is done, which also
        /// keeps First and Last in SetChartButtonsPositionState from throwing.
        /// </summary>
        private void CountChartSizes()
        {
            int count = _performanceController.Charts.Count(chart => chart.Visible);
            if (count > 0)
            {
                int height = panelCharts.Height/count;

                foreach (var chart in _performanceController.Charts)
                {
                    if (chart.Height != height)
                        chart.Height = height;
                }

                SetChartButtonsPositionState();
            }
        }

        /// <summary>
        /// Moves a chart one place up or down in the controller's list and redraws the arrow
        /// buttons. For example, with three charts, moving the one at index 2 up reinserts it at
        /// index 1.
        /// </summary>
        private void OnChartPositionChange(PerformanceChartControl performanceChartControl, bool up)
        {
            int index = _performanceController.Charts.IndexOf(performanceChartControl);

            // Every arrow is enabled first; SetChartButtonsPositionState then disables the outer
            // ones.
            _performanceController.Charts.ForEach(chart => chart.SetStateDownButton(true));
            _performanceController.Charts.ForEach(chart => chart.SetStateUpButton(true));

            if (up && index > 0)
                --index;
            else if (index < _performanceController.Charts.Count - 1)
                ++index;

            _performanceController.Charts.Remove(performanceChartControl);
            _performanceController.Charts.Insert(index, performanceChartControl);
            SetChartButtonsPositionState();

            // These are the two moves that change which chart is first (moved into slot 0, or
            // moved down out of it into slot 1), so the range control is re-bound to the
            // controller's current client.
            if (up && index == 0 || !up && index == 1)
                FindAndAssignRangeControlClient();
        }

        /// <summary>
        /// Clearing the client before assigning it makes the range control rebind even when the
        /// controller returns the same object.
        /// </summary>
        private void FindAndAssignRangeControlClient()
        {
            rangeControl.Client = null;
            rangeControl.Client = _performanceController.RangeControlClient;
        }

        /// <summary>
        /// Reassigns the client the range control already has, so it reloads that client's data,
        /// for example after compare offsets change.
        /// </summary>
        private void RefreshRangeControlClient()
        {
            IRangeControlClient rangeControlClientCurrent = rangeControl.Client;
            rangeControl.Client = null;
            rangeControl.Client = rangeControlClientCurrent;
        }

        /// <summary>
        /// BringToFront is called on each chart in list order, so the charts' z-order follows their
        /// list order. The up arrow of the first visible chart and the down arrow of the last
        /// visible chart are then disabled. First and Last throw when no chart is visible.
        /// </summary>
        private void SetChartButtonsPositionState()
        {
            _performanceController.Charts.ForEach(chart =>
            {
                chart.SetStateDownButton(true);
                chart.SetStateUpButton(true);
                chart.BringToFront();
            });

            _performanceController.Charts.First(chart => chart.Visible).SetStateUpButton(false);
            _performanceController.Charts.Last(chart => chart.Visible).SetStateDownButton(false);
        }

        /// <summary>
        /// Seconds left until _stopTimeLocal, rounded to the nearest second by adding 0.5 before
        /// truncating (12.3 gives 12, 12.6 gives 13). It never goes below 0, so an overdue stop
        /// reads as 0.
        /// </summary>
        private int CaptureRemainedSeconds
        {
            get
            {
                var remainedTimeSpan = (int) ((_stopTimeLocal - DateTime.Now).TotalSeconds + 0.5);

                if (remainedTimeSpan >= 0)
                    return remainedTimeSpan;

                return 0;
            }
        }

        /// <summary>
        /// A chart that becomes visible takes the X range of the chart that currently feeds the
        /// range control, so it opens at the same zoom. Only visible charts are marked as able to
        /// act as the range control client.
        /// </summary>
        private void OnChartVisibleChanged(Object sender, EventArgs e)
        {
            var chart = (PerformanceChartControl) sender;

            if (chart.Visible)
            {
                // got from another chart;
                var performanceChartControl = (PerformanceChartControl) _performanceController.RangeControlClient;

                if (performanceChartControl != null)
                {
                    double minValueDouble;
                    double maxValueDouble;
                    double minAxisValueDouble;
                    double maxAxisValueDouble;
                    // got visible range
                    if (performanceChartControl.GetRangeX(out minValueDouble, out maxValueDouble, out minAxisValueDouble,
                                                          out maxAxisValueDouble))
                        chart.SetRangeX(minValueDouble, maxValueDouble, minAxisValueDouble, maxAxisValueDouble);
                }
                chart.IsCanIRangeControlClient = true;
            }
            else
            {
                chart.IsCanIRangeControlClient = false;
            }
        }
        
        /// <summary>
        /// Guards against re-entry, because calling SetRange on the other charts can raise
        /// RangeChanged on them again.
        /// </summary>
        private bool _insideOnRangeChanged;

        /// <summary>
        /// Spreads a range change from one chart to all others that are in offline mode, and moves
        /// the range control's selection when the source chart is offline. Live charts are left
        /// alone. The finally block resets the guard even if a chart throws.
        /// </summary>
        private void OnRangeChanged(object sender, RangeControlClientRangeEventArgs rangeEventArgs)
        {
            if (_insideOnRangeChanged)
                return;

            _insideOnRangeChanged = true;
            try
            {
                var localPerformanceChartControl = (PerformanceChartControl) sender;

                foreach (var performanceChartControl in _performanceController.Charts)
                {
                    if (!ReferenceEquals(performanceChartControl, localPerformanceChartControl))
                        if (performanceChartControl.IsOfflineMode)
                            performanceChartControl.SetRange(rangeEventArgs.Range.Minimum, rangeEventArgs.Range.Maximum);
                }
                if (localPerformanceChartControl.IsOfflineMode)
                    RefreshRangeControlRange(rangeEventArgs.Range);
            }
            finally
            {
                _insideOnRangeChanged = false;
            }
        }

        /// <summary>
        /// Applies one chart's compare scroll to every other chart, then reloads the range control
        /// so it shows the shifted data.
        /// </summary>
        private void OnCompareChanged(object sender, ChartScrollEventArgs e)
        {
            PerformanceChartControl chartPrimary = (PerformanceChartControl) sender;

            foreach (var chart in _performanceController.Charts)
            {
                if (!ReferenceEquals(chartPrimary, chart))
                    chart.SetCompare(chartPrimary, e);
            }

            RefreshRangeControlClient();
        }

        /// <summary>
        /// Handles each new data point from the controller. DateTime.MinValue signals a failed
        /// fetch and stops the capture as an error on the UI thread. Points that arrive while
        /// stopped are dropped. A point that arrives off the UI thread is re-posted, and the flag
        /// is checked again when it runs.
        /// </summary>
        private void OnNewDataPoint(DateTime dateTime)
        {
            if (dateTime == DateTime.MinValue)
            {
                Global.Invoke(new Action(StopCaptureByError));
                return;
            }

            // An atomic read of the flag, because this may run on the controller's thread while
            // SetPausedFlag writes it on the UI thread.
            int pausedFlag = Interlocked.CompareExchange(ref _pausedFlag, 0, 0);
            if (pausedFlag == 0)
            {
                if (InvokeRequired)
                {
                    Global.BeginInvoke(new Action<DateTime>(OnNewDataPoint),
                                       dateTime);
                    return;
                }

                // This runs before the first-point branch, so on the first point _stopTimeLocal is
                // still MinValue and no stop is requested yet.
                ProcessCaptureAndRequestStopAutoIfNeed();

                if (_pointsRecorded == 0)
                {
                    // The stop deadline is set from the first point, not from the Start click. A
                    // duration of 0 or less (Manual stop is -1) leaves it at MinValue, so no
                    // auto-stop takes place. With 600 seconds the deadline is now plus 10 minutes.
                    _stopTimeLocal = _selectedCaptureDurationInSeconds <= 0
                                        ? DateTime.MinValue
                                        : DateTime.Now + TimeSpan.FromSeconds(_selectedCaptureDurationInSeconds);
                    _pointsRecorded = 1;
                }
                else
                {
                    ++_pointsRecorded;
                    // Stop becomes available only from the second point on (see SetStopEnabled).
                    if (_pointsRecorded == 2)
                    {
                        SetStopEnabled();
                    }
                }

                SetDurationValue(TextDuration + ": " + TimeSpan.FromTicks(DateTime.Now.Ticks - _startTime.Ticks).ToString(TimeFormat));
            }
        }

        private void SetDurationValue(string duration)
        {
            barStaticItemDuration.Visibility = BarItemVisibility.Always;
            barStaticItemDuration.Caption = duration;
        }

        /// <summary>
        /// When no range is given, the selection is copied from the chart that is the controller's
        /// range control client. If that chart cannot report a range, the current selection is
        /// kept.
        /// </summary>
        private void RefreshRangeControlRange(RangeControlRange rangeControlRange = null)
        {
            if (rangeControlRange == null)
            {
                var performanceChartControl = (PerformanceChartControl) _performanceController.RangeControlClient;

                if (performanceChartControl != null)
                {
                    double minValueDouble;
                    double maxValueDouble;
                    double minAxisValueDouble;
                    double maxAxisValueDouble;
                    if (performanceChartControl.GetRangeX(out minValueDouble, out maxValueDouble, out minAxisValueDouble,
                                                          out maxAxisValueDouble))
                        rangeControlRange = new RangeControlRange(minValueDouble, maxValueDouble);
                }
            }

            if (rangeControlRange != null)
                rangeControl.SelectedRange = rangeControlRange;
        }

        #region Capture

        /// <summary>
        /// The Start/Stop button toggles: stopped (1) starts a capture, and anything else stops it
        /// manually.
        /// </summary>
        private void PauseClick()
        {
            if (_pausedFlag == 1)
                StartCapture();
            else
                StopCaptureManual();
        }

        private void StopCaptureManual()
        {
            StopCaptureInternal(false);
        }

        private void StopCaptureAuto()
        {
            StopCaptureInternal(false);
        }

        private void StopCaptureByError()
        {
            StopCaptureInternal(true);
        }

        /// <summary>
        /// Sets the flag first, so that points still arriving are ignored; this throws if the
        /// capture is already stopped. After a normal stop the new capture becomes the current
        /// snapshot and the old current one becomes the one it is compared against, so each stop is
        /// compared with the stop before it. An error stop saves no snapshot and does not enter
        /// compare mode.
        /// </summary>
        private void StopCaptureInternal(bool byError)
        {
            if (this.IsNotDisposingOrDisposed())
            {
                SetPausedFlag(true);

                using (new Busy())
                {
                    // Cleared so that ProcessCaptureAndRequestStopAutoIfNeed does not schedule
                    // another stop.
                    _stopTimeLocal = DateTime.MinValue;

                    _performanceController.StopGetData();

                    _performanceController.TurnOnOfflineModeBegin();

                    if (!byError)
                    {
                        _performanceSnapshotPrevious = _performanceSnapshot;
                        _performanceSnapshot = CreateSnapshot();

                        if (_performanceSnapshotPrevious != null)
                        {
                            AddSnapshotToCompare(_performanceSnapshotPrevious, _performanceSnapshot);
                            _performanceController.SwitchCompareMode(true);
                            performanceGridCountesControl.SwitchGridCompareMode(true, _performanceSnapshot,
                                                                                _performanceSnapshotPrevious);
                        }
                    }
                    _performanceController.TurnOnOfflineModeEnd();

                    // The client was detached in StartCapture and is bound again now that the
                    // charts hold offline data.
                    rangeControl.Client = _performanceController.RangeControlClient;
                    RefreshRangeControlRange();

                    panelInfo.Visible = false;

                    SetBarButtonsParameters();
                }
            }
        }

        /// <summary>
        /// The addon's series are added without cloning, and each chart is then told to compare
        /// that part against the whole current snapshot.
        /// </summary>
        private void AddSnapshotToCompare(PerformanceSnapshot snapshotAddon, PerformanceSnapshot snapshotCurrent)
        {
            AddSnapshot(snapshotAddon, false);

            foreach (PerformanceChartControl control in _performanceController.Charts)
            {
                PerformanceChartSnapshot performanceChartSnapshot = snapshotAddon.GetSnapshot(control.Name);
                control.CompareWithSnapshot(performanceChartSnapshot, snapshotCurrent);
            }
        }


        /// <summary>
        /// Sets the flag first, so this throws if a capture is already running. If a previous
        /// capture exists, compare mode is left, the older snapshot's series are removed, and the
        /// chart points are cleared. The current snapshot stays and becomes the comparison base at
        /// the next stop.
        /// </summary>
        private void StartCapture()
        {
            SetPausedFlag(false);

            // This runs before a deadline is set: _stopTimeLocal is still MinValue here and the
            // first data point sets it.
            InitCaptureProgress();

            _startTime = DateTime.Now;

            _pointsRecorded = 0;

            // The range control stays unbound while live data is coming in.
            rangeControl.Client = null;

            if (_performanceSnapshot != null)
            {
                _performanceController.SwitchCompareMode(false);
                performanceGridCountesControl.SwitchGridCompareMode(false, null, null);
                RemoveSnapshotFromCompare();
                ClearPoints();
            }

            _performanceController.TurnOffOfflineMode();

            _performanceController.StartGetData();

            panelInfo.Visible = true;

            SetInfoPosition();

            SetBarButtonsParameters();
        }

        /// <summary>
        /// Groups every chart's series under the chart's Name, then has the snapshot manager build
        /// and save the snapshot with the capture start time and connection. If two charts share a
        /// name, the later one's list replaces the earlier one's.
        /// </summary>
        private PerformanceSnapshot CreateSnapshot()
        {
            PerformanceSnapshot result;

            var dataDictionary = new Dictionary<string, List<PerformanceSeries>>();
            foreach (PerformanceChartControl control in _performanceController.Charts)
            {
                dataDictionary[control.Name] = new List<PerformanceSeries>();
                foreach (PerformanceSeries performanceSeries in control.Series)
                {
                    dataDictionary[control.Name].Add(performanceSeries);
                }
            }

            result =
                PerformanceSnapshotManager.CreateAndSaveSnapshot(_startTime, _iConnection,
                                                                 dataDictionary);
            return result;
        }

        /// <summary>
        /// Removes the older snapshot's series only when both snapshots exist, but always forgets
        /// the older one.
        /// </summary>
        private void RemoveSnapshotFromCompare()
        {
            if (_performanceSnapshot != null && _performanceSnapshotPrevious != null)
            {
                foreach (PerformanceChartControl control in _performanceController.Charts)
                {
                    control.RemoveSnapshot(_performanceSnapshotPrevious.GetSnapshot(control.Name));
                }
            }

            _performanceSnapshotPrevious = null;
        }

        private void RemoveSeries()
        {
            foreach (PerformanceChartControl control in _performanceController.Charts)
            {
                control.RemoveSeries();
            }

            foreach (var counterPair in _counters)
            {
                counterPair.Value.Series = null;
            }
        }



        private void ClearPoints()
        {
            foreach (var control in _performanceController.Charts)
            {
                control.ClearPoints();
            }
        }

        /// <summary>
        /// Swaps the flag between 0 and 1 and throws InvalidOperationException when the request
        /// matches the current state. From capturing (0), paused true gives 1, while paused false
        /// throws. From stopped (1), paused false gives 0, while paused true throws.
        /// Interlocked.Exchange publishes the value to the reader in OnNewDataPoint.
        /// </summary>
        private void SetPausedFlag(bool paused)
        {
            int intPaused = _pausedFlag == 0 ? 1 : 0;

            string exceptionMessage = null;

            if (intPaused == 0 && paused)
                exceptionMessage = "Trying to stop capture when it has been already stoped";
            else if (intPaused == 1 && paused == false)
                exceptionMessage = "Trying to start capture when it has been already start";

            if (exceptionMessage != null)
            {
                throw new InvalidOperationException(exceptionMessage);
            }

            Interlocked.Exchange(ref _pausedFlag, intPaused);
        }

        /// <summary>
        /// With a capture length set, the progress bar runs from 0 to that many seconds;
        /// OnNewDataPoint later moves it through ProcessCaptureAndRequestStopAutoIfNeed.
        /// </summary>
        private void InitCaptureProgress()
        {
            if (_selectedCaptureDurationInSeconds > 0)
            {
                SetInfoPosition();

                repItemProgressBarDuration.Maximum = _selectedCaptureDurationInSeconds;

                repItemProgressBarDuration.Step = CaptureRemainedSeconds;
                repItemProgressBarDuration.Minimum = 0;
            }
            else
            {
                repItemProgressBarDuration.Step = repItemProgressBarDuration.Minimum;
            }
        }

        /// <summary>
        /// Runs on the UI thread for each point while a deadline is set. When it reaches 0, the
        /// deadline is cleared first, so the auto-stop is posted only once. Otherwise the bar shows
        /// elapsed seconds: with 600 selected and 450 left it shows 150.
        /// </summary>
        private void ProcessCaptureAndRequestStopAutoIfNeed()
        {
            if (_stopTimeLocal != DateTime.MinValue)
            {
                int remained = CaptureRemainedSeconds;

                if (remained == 0)
                {
                    _stopTimeLocal = DateTime.MinValue;
                    Global.BeginInvoke(new Action(StopCaptureAuto));
                }
                else
                {
                    barEditProgressDuration.EditValue = _selectedCaptureDurationInSeconds - remained;
                }
            }
        }

        #endregion

        /// <summary>
        /// Centres lblInfo in panelInfo with integer division: a 975 by 60 panel and an 82 by 20
        /// label give (446, 20).
        /// </summary>
        private void SetInfoPosition()
        {
            int x = (panelInfo.Width/2) - (lblInfo.Width/2);
            int y = (panelInfo.Height/2) - (lblInfo.Height/2);
            lblInfo.Location = new Point(x, y);
        }

        private void PanelChartsResize(object sender, EventArgs e)
        {
            CountChartSizes();
        }

        public void SetNewRefreshInterval(int milliseconds)
        {
            _performanceController.SetRefreshInterval(milliseconds);
        }

        /// <summary>
        /// Redraws the toolbar for the state in _pausedFlag. While capturing, the interval,
        /// duration and captures menus are locked, and the progress bar appears only for a timed
        /// capture. When stopped, the settings are unlocked and the progress bar is hidden.
        /// </summary>
        private void SetBarButtonsParameters()
        {
            if (_pausedFlag == 0)
            {
                // is in capture state;
                barbtnStopStart.ImageIndex = 295;
                barbtnStopStart.Hint = barbtnStopStart.Caption = Global.GetString(GetType(), "Stop capturing");

                SetStopEnabled();

                barSubItemRecordTimer.Enabled = barSubItemRefreshIntervals.Enabled = false;
                barbtnManageSnapshots.Enabled = false;
                SetDurationValue(Global.GetString(GetType(), "Duration: 00:00:00"));

                if (_selectedCaptureDurationInSeconds > 0)
                {
                    barEditProgressDuration.Visibility = BarItemVisibility.Always;
                }
            }
            else
            {
                SetDurationValue(Global.GetString(GetType(), "Capture settings: "));

                barbtnStopStart.ImageIndex = 294;
                barbtnStopStart.Hint = barbtnStopStart.Caption = Global.GetString(GetType(), "Start capturing");

                SetStopEnabled();

                barSubItemRecordTimer.Enabled = barSubItemRefreshIntervals.Enabled = true;
                barbtnManageSnapshots.Enabled = true;
                barEditProgressDuration.Visibility = BarItemVisibility.Never;
            }
        }

        private void SetStopEnabled()
        {
            // Stop is enabled only after at least two points are recorded, while Start is always
            // enabled.
            barbtnStopStart.Enabled = _pausedFlag != 0 || (_pausedFlag == 0 && _pointsRecorded >= 2);
        }

        private void BarbtnStopStartItemClick(object sender, ItemClickEventArgs e)
        {
            peRangeControlImage.Visible = false;
            PauseClick();
        }

        /// <summary>
        /// Each interval button's Tag holds its interval in seconds. The value is saved to settings
        /// in seconds, passed to the controller in milliseconds (10 becomes 10000), and shown as
        /// the submenu caption.
        /// </summary>
        private void RefreshButtonClicked(object sender, ItemClickEventArgs e)
        {
            if (e.Item.Tag != null)
            {
                PerformanceMonitorSettings.Instance.PerformanceMonitorRefreshInterval = (int) e.Item.Tag;
                SetNewRefreshInterval((int) e.Item.Tag*1000);
                barSubItemRefreshIntervals.Caption = e.Item.Caption;
            }
        }

        /// <summary>
        /// The Tag is the capture length in seconds (600 for 10 minutes, -1 for Manual stop). It
        /// takes effect at the next Start, since this menu is disabled during a capture.
        /// </summary>
        private void RecordDurationClicked(object sender, ItemClickEventArgs e)
        {
            if (e.Item.Tag != null)
            {
                _selectedCaptureDurationInSeconds = (int) e.Item.Tag;
                barSubItemRecordTimer.Caption = e.Item.Caption;
            }
        }

        private void ManageSnapshotsClicked(object sender, ItemClickEventArgs e)
        {
            ManageSnapshots();
        }

        /// <summary>
        /// Opens the snapshot manager in a Slider over this control; the captures chosen there are
        /// compared through CompareSnapshots.
        /// </summary>
        private void ManageSnapshots()
        {
            var snapshotManagetControl =
                new PerformanceSnapshotManagerControl();

            var slider = new Slider(this, snapshotManagetControl, true)
                             {
                                 Text =
                                     Global.GetString(GetType(),
                                                      "Select two captures and press compare in order to get comparison of your performance metrics"),
                             };
            slider.Open();
        }

        /// <summary>
        /// Shows the range-selection hint whenever the tooltip controller asks about the range
        /// control.
        /// </summary>
        private void ToolTipGetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            RangeControl rangeControl = e.SelectedControl as RangeControl;
            if (rangeControl != null)
            {
                toolTip.ShowHint(
                    Global.GetString(typeof(PerformanceControl),
                                     "Specify the chart range to review the magnified fragment of the chart you are interested in"),
                    Control.MousePosition);
            }
        }

        #region Variables
        private readonly IConnection _iConnection;

        public ITrl Trl
        {
            get { return _trl; }
        }

        public void ReleaseLocks()
        {
        }

        /// <summary>
        /// 1 means stopped and 0 means capturing. It is an int so that Interlocked can read and
        /// write it across threads.
        /// </summary>
        private int _pausedFlag;
        private int _pointsRecorded; // stop can be made when number of points recorded more than one
        /// <summary>
        /// Set at Start, or to the loaded snapshot's start point. It is used for the duration text
        /// and is saved with each snapshot.
        /// </summary>
        private DateTime _startTime;
        private Dictionary<string, PerformanceCounter> _counters;
        private int _selectedCaptureDurationInSeconds;
        /// <summary>
        /// The local time at which a timed capture stops by itself; DateTime.MinValue means no stop
        /// is scheduled.
        /// </summary>
        private DateTime _stopTimeLocal;
        /// <summary>
        /// The last capture saved or loaded. _performanceSnapshotPrevious below is the one shown
        /// beside it in compare mode.
        /// </summary>
        private PerformanceSnapshot _performanceSnapshot;
        private PerformanceSnapshot _performanceSnapshotPrevious;
        private ITrl _trl;

        private PerformanceController _performanceController;
        #endregion
    }
}
