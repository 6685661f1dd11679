using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Quest.Toad.Db;
using DevExpress.XtraEditors;

namespace Quest.Toad.PerformanceMonitor
{
    /// <summary>
    /// Class PerformanceController
    /// </summary>
    public abstract class PerformanceController
    {
        public event Action<DateTime> NewDataPoint;

        private List<PerformanceChartControl> _charts;
        private Dictionary<string, PerformanceCounter> _counters = new Dictionary<string, PerformanceCounter>();
        /// <summary>
        /// Null until InitUserCharts runs. CreateChart and CreateCounter rely on it, so they only
        /// work from inside InitCharts.
        /// </summary>
        internal List<PerformanceChartControl> Charts
        {
            get { return _charts; }
        }

        internal List<PerformanceCounter> Counters
        {
            // ToList builds a new list on each call.
            get { return _counters.Values.ToList(); }
        }
        
        /// <summary>
        /// Creates the chart.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="title">The title.</param>
        /// <param name="percentView">if set to <c>true</c> [percent view].</param>
        protected void CreateChart(string name, string title = "", bool percentView = false)
        {
            var PerformanceChartControl = new PerformanceChartControl(percentView);
            PerformanceChartControl.Name = name;
            PerformanceChartControl.ChartTitle = title;
            PerformanceChartControl.Dock = System.Windows.Forms.DockStyle.Top;
            _charts.Add(PerformanceChartControl);
        }

      /// <summary>
      /// Create counter object and add it to Chart object.
      /// </summary>
      /// <param name="chartName"></param>
      /// <param name="name"></param>
      /// <param name="visibleName"></param>
      /// <param name="visibleCategory"></param>
      /// <param name="color"></param>
      /// <param name="valueStringFormat"></param>
      /// <param name="measure"></param>
      /// <param name="needCompareValues"></param>
      /// <param name="lessIsBetter"></param>
      /// <param name="scale"></param>
        protected void CreateCounter(string chartName, string name, string visibleName, string visibleCategory, System.Drawing.Color color, string valueStringFormat = "N2", string measure = "",  bool needCompareValues = false, 
            bool lessIsBetter = false, decimal scale = 1)
        {
            var counter = new PerformanceCounter(name, visibleName, visibleCategory, color, valueStringFormat, measure, needCompareValues, lessIsBetter, scale);
            // A counter is only kept when a chart with that name already exists; otherwise it is
            // dropped without notice. Dictionary.Add throws if the same counter name is registered
            // twice. The name is the key matched against incoming values.
            var chart = _charts.Find(c => c.Name == chartName);
            if (chart != null)
            {
                counter.ChartName = chartName;
                _counters.Add(name, counter);
                chart.AddCounter(counter);
            }
        }

        internal void InitUserCharts()
        {
            // Charts are created by the derived class first. PostInit then runs on each one once
            // all of its counters have been added.
            _charts = new List<PerformanceChartControl>();
            InitCharts();
            _charts.ForEach(chart => chart.PostInit());

        }       
        
        private DateTime _startTime;

        /// <summary>
        /// Prepare for get new server performance data.
        /// </summary>
        internal void PrepareGetData(IConnection connection)
        {         
         
            // Must come before StartGetData. Start, Stop and SetRefreshInterval do nothing while
            // no data source exists.
            _performanceData = GetPerformanceData(connection);            
            _performanceData.PrepareGetData();
            _performanceData.NewDataPoint += PerformanceDataNewDataPoint;            
        }

        /// <summary>
        /// Start grabbing new performance data from server
        /// </summary>
        internal void StartGetData()
        {
            // Resetting to MinValue makes the next data point the zero of the time axis.
            _startTime = DateTime.MinValue;
            if (_performanceData != null)
            {
                _performanceData.Resume();
            }  
        }

        internal void SetRefreshInterval(int milliseconds)
        {
            if (_performanceData != null)
            {
                _performanceData.IntervalTime = milliseconds;
            }
        }

        /// <summary>
        /// Stop grabbing performance data
        /// </summary>
        internal void StopGetData()
        {
            if (_performanceData != null)
            {
                _startTime = DateTime.Now;
                _performanceData.Pause();
            }           
        }



        private void PerformanceDataNewDataPoint(DateTime dateTime, Dictionary<string, double> values)
        {
            // A MinValue time with null values is passed on to listeners without plotting
            // anything.
            if (dateTime == DateTime.MinValue && values == null)
            {
                if(NewDataPoint!=null)
                    NewDataPoint(dateTime);
                return;
            }

            if (_startTime == DateTime.MinValue)
            {
                _startTime = dateTime;
            }

            // The point that set the start time has an offset of zero, so it is neither plotted
            // nor announced. If the first point arrives at 10:00:00 it is skipped, and one at
            // 10:00:02 is plotted at 2 seconds. Keys with no matching counter are ignored.
            var time = dateTime - _startTime;
            if (time != TimeSpan.Zero)
            {
                foreach (var value in values)
                {
                    PerformanceCounter performanceCounter;
                    if (_counters.TryGetValue(value.Key, out performanceCounter))
                        performanceCounter.AddPoint(time, value.Value);
                }
                if (NewDataPoint != null)
                    NewDataPoint(dateTime);
            }
        } 
        
        /// <summary>
        /// Get server performance data.
        /// </summary>
        /// <returns>Server performance data</returns>
        protected abstract IPerformanceData GetPerformanceData(IConnection connection);
        private IPerformanceData _performanceData;

        /// <summary>
        /// Init charts 
        /// </summary>
        protected abstract void InitCharts();

        /// <summary>
        /// Change mode for all charts to compare.
        /// </summary>
        /// <param name="bTurnOn"></param>
        internal void SwitchCompareMode(bool bTurnOn)
        {
            foreach (PerformanceChartControl chart in Charts)
            {
                chart.SwitchCompareMode(bTurnOn);
            }
        }

        /// <summary>
        /// Turn off offline mode for all charts.
        /// </summary>
        internal void TurnOffOfflineMode()
        {
            foreach (PerformanceChartControl chart in Charts)
            {
                chart.TurnOffOfflineMode();
            }
        }

        /// <summary>
        /// Beginning WorkArea for all charts in Offine mode.
        /// </summary>
        internal void TurnOnOfflineModeBegin()
        {
            foreach (PerformanceChartControl chart in Charts)
            {
                chart.TurnOnOfflineModeBegin();
            }
        }

        /// <summary>
        /// Ending WorkArea for all charts in Offine mode.
        /// </summary>
        internal void TurnOnOfflineModeEnd()
        {
            foreach (PerformanceChartControl chart in Charts)
            {
                chart.TurnOnOfflineModeEnd();
            }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal IRangeControlClient RangeControlClient
        {
            // The first chart that can act as a range control client, or null if none can.
            get { return Charts.FirstOrDefault(activityChartControlPar => activityChartControlPar.IsCanIRangeControlClient); }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            // Only the performance data source is released here.
            if (_performanceData != null)
            {
                _performanceData.Dispose();
            }
        }
    }
}
