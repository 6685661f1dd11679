using System;
using System.IO;
using System.Runtime.Serialization;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.PerformanceMonitor
{
    /// <summary>
    /// The performance monitor's settings: the refresh interval in seconds, each counter's colour,
    /// visibility and compare weight, and where captures are saved as snapshots.
    /// </summary>
    [Serializable]
    public sealed class PerformanceMonitorSettings : ModuleSettings
    {
        private int performanceMonitorRefreshInterval = 5;
        private CounterProperties[] countersProperties;

        public PerformanceMonitorSettings()
        {
        }

        public PerformanceMonitorSettings(SerializationInfo sinfo, StreamingContext sc)
            : base(sinfo, sc)
        {
        }

        public static PerformanceMonitorSettings Instance
        {
            get { return (PerformanceMonitorSettings)GetInstance(typeof(PerformanceMonitorSettings)); }
        }

        /// <summary>
        /// Seconds between two data points.
        /// </summary>
        [System.ComponentModel.DefaultValue(5)]
        public int PerformanceMonitorRefreshInterval
        {
            get { return performanceMonitorRefreshInterval; }
            set { performanceMonitorRefreshInterval = value; }
        }

        public CounterProperties[] CountersProperties
        {
            get { return countersProperties; }
            set { countersProperties = value; }
        }

        /// <summary>
        /// The folder of the saved snapshots, under the application's data folder; made when
        /// missing.
        /// </summary>
        public string PerformanceMonitorSnapshotFolderPath
        {
            get
            {
                string path = Path.Combine(Global.ApplicationDataDirectory, "PerformanceSnapshots");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
