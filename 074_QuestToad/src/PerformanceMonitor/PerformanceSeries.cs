/*
 * A DevExpress chart series that also remembers which counter it plots and which chart it belongs
 * to. Both names are fixed at construction and exposed read-only, and the snapshot writer uses
 * them to label saved data. Cloning through CreateObjectForClone creates a new instance with the
 * same two names, so copies keep that identity.
 */
using DevExpress.XtraCharts;

namespace Quest.Toad.PerformanceMonitor
{
    internal sealed class PerformanceSeries : Series // performance series
    {
        internal PerformanceSeries(string counterName, string chartName)
        {
            // Here is saved some extra properties
            // we don't want to re-initialize this every time
            // So we keep it in the class
            _counterName = counterName;
            _chartName = chartName;
        }

        #region IPerformanceSeries Members
        internal void OnEndLoading()
        {
        }
        internal string ChartName
        {
            get
            {
                return _chartName;
            }
        }
        internal string CounterName
        {
            get
            {
                return _counterName;
            }
        }
        #endregion

        #region IChartElement Members
        protected override ChartElement CreateObjectForClone()
        {
            return new PerformanceSeries(_counterName, _chartName);
        }
        #endregion

        private string _counterName = string.Empty;
        private string _chartName = string.Empty;
    }
}
