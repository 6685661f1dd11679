/*
 * Disposable source of timestamped samples, each a map of names to values raised through
 * NewDataPoint, with pause, resume and interval control.
 */
using System;
using System.Collections.Generic;

namespace Quest.Toad.PerformanceMonitor
{
    public interface IPerformanceData : IDisposable
    {
        event Action<DateTime, Dictionary<string, double>> NewDataPoint;
        void PrepareGetData();
        void Pause();
        void Resume();
        int IntervalTime { get; set; }
    }
}
