/*
 * Keeps a recorded set of performance chart series together with a header (ID, name, start point,
 * duration), and reads such a recording back from a binary stream. A snapshot is built from a
 * dictionary of series lists keyed by chart name. Each list becomes a PerformanceChartSnapshot
 * through PerformanceSnapshotManager, and the header duration is then set to the longest duration
 * over every series of every chart. SnapshotProperties wraps a header object so it can be shown
 * and edited apart from the series, and Initialize copies such a header into a snapshot. The
 * header's name is stored twice: once as entered, and once as a fixed 256-character zero-padded
 * form that is serialized and compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using DevExpress.XtraCharts;

namespace Quest.Toad.PerformanceMonitor
{
    /// <summary>
    /// Snapshot of performance chart series with its header data
    /// </summary>
    internal sealed class PerformanceSnapshot
    {

        #region Constants and Data declaration

        internal const String SnapshotFileExtention = "psnp";
        /// <summary>
        /// Maximum number of name characters kept in the padded header name; padding to 256
        /// characters means at least one zero always follows them.
        /// </summary>
        internal const int NameLenghtLimit = 255;

        /// <summary>
        /// Holds the ID, name, start point and duration; the ID, Name, StartPoint and Duration
        /// members of the snapshot read or write through it.
        /// </summary>
        private PerformanceSnapshotHeaderData _snapshotHeaderData = null;

        /// <summary>
        /// Chart snapshots keyed by chart name, filled by InitFromConstructor from the keys of the
        /// input dictionary.
        /// </summary>
        private Dictionary<string, PerformanceChartSnapshot> _chartSnapshots = null;

        #endregion

        #region Public contsructors

        /// <summary>
        /// Builds a new snapshot around a fresh header with the given ID; the name stays null and
        /// the start point DateTime.MinValue until they are set.
        /// </summary>
        internal PerformanceSnapshot(Guid guidId, Dictionary<string, List<PerformanceSeries>> typeSeries, bool doNotCloneData)
        {
            // Construct Snapshot in runtime
            _snapshotHeaderData = new PerformanceSnapshotHeaderData(guidId);
            InitFromConstructor(typeSeries, doNotCloneData);
        }

        /// <summary>
        /// Takes the header as object so callers that cannot name the private header type can pass
        /// one obtained from GetSerializableHeader; an object of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        internal PerformanceSnapshot(Object snapshotHeaderData, Dictionary<string, List<PerformanceSeries>> seriesByCharts, bool doNotCloneData)
        {
            //Construct from public deserializer
            _snapshotHeaderData = (PerformanceSnapshotHeaderData)snapshotHeaderData;
            InitFromConstructor(seriesByCharts, doNotCloneData);
        }

        /// <summary>
        /// Must run after _snapshotHeaderData is set, because CalculateDuration writes its result
        /// into the header; the clone flag is handed to the manager unchanged for each chart.
        /// </summary>
        private void InitFromConstructor(Dictionary<string, List<PerformanceSeries>> series, bool doNotCloneData)
        {
            _chartSnapshots = new Dictionary<string, PerformanceChartSnapshot>();
            foreach (KeyValuePair<string, List<PerformanceSeries>> pair in series)
            {
                // Passing this gives each chart snapshot its back reference, exposed as
                // OwnerSnapshot.
                _chartSnapshots[pair.Key] = PerformanceSnapshotManager.CreateChartSnapshot(this,
                                                                          pair.Value, doNotCloneData);
            }
            CalculateDuration();
        }

        /// <summary>
        /// Replaces the header with a copy of the one held by the properties, ID included, so later
        /// edits through those properties do not reach this snapshot; the copied duration also
        /// replaces the computed one until CalculateDuration runs again.
        /// </summary>
        internal void Initialize(SnapshotProperties snapshotProperties)
        {
            PerformanceSnapshotHeaderData snapshotHeaderDataFrom = (PerformanceSnapshotHeaderData)snapshotProperties.GetSerializableHeader();
            PerformanceSnapshotHeaderData snapshotHeaderDataClone = (PerformanceSnapshotHeaderData)snapshotHeaderDataFrom.CloneDeepWOID();        

            _snapshotHeaderData = snapshotHeaderDataClone;
        }

        #endregion

        #region Public members

        /// <summary>
        /// ID
        /// </summary>
        internal Guid ID
        {
            get
            {
                return _snapshotHeaderData.ID;
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        internal String Name
        {
            get
            {
                return _snapshotHeaderData.Name;
            }
            set
            {
                _snapshotHeaderData.Name = value;
            }
        }

        /// <summary>
        /// Snapshot start point
        /// </summary>
        internal DateTime StartPoint
        {
            get
            {
                return _snapshotHeaderData.StartPoint;
            }
            set
            {
                _snapshotHeaderData.StartPoint = value;
            }
        }

        internal IEnumerable<PerformanceChartSnapshot> Snapshots
        {
            get
            {
                return _chartSnapshots.Values;
            }
        }

        internal int PointsCount
        {
            get
            {
                // Reads the count of the first series of the first chart only; First throws
                // InvalidOperationException when there are no charts.
                return _chartSnapshots.Values.First().PointsCount;
            }
        }

        internal TimeSpan Duration
        {
            get
            {
                return _snapshotHeaderData.Duration;
            }
        }

        /// <summary>
        /// Returns the chart snapshot with the given name
        /// </summary>        
        internal PerformanceChartSnapshot GetSnapshot(string name)
        {
            // An unknown name throws KeyNotFoundException rather than returning null.
            return _chartSnapshots[name];
        }

        /// <summary>
        /// Takes the largest value PerformanceSnapshotManager.CalculateDuration yields across all
        /// series of all charts, so charts recorded for 10 and 12 minutes give 12 minutes.
        /// </summary>
        internal void CalculateDuration()
        {
            _snapshotHeaderData.Duration =
                SnapshotsDatas.Max(PerformanceSnapshotManager.CalculateDuration);
        }

        internal object GetSerializableHeader()
        {
            return GetCompactHeader();
        }


        /// <summary>
        /// Deserialize from binary stream
        /// </summary>        
        /// <returns>Deserialized snapshot</returns>
        internal static PerformanceSnapshot Deserialize(Version versionAssembly , object headerData, Stream stream)
        {
            // Log IDs per chart name in stream order; that order also fixes the column order of
            // each value row.
            var idLogsList = new Dictionary<string, string[]>();
            // Values per log ID keyed by time; the key is the log ID alone, so one ID listed under
            // two charts shares a single dictionary.
            var logData = new Dictionary<string, Dictionary<double, double>>();

            // Disposing the BinaryReader at the end of this block also closes the stream passed
            // in.
            using (var br = new BinaryReader(stream))
            {
                // Layout: chart count (int32); then per chart its name (string), log ID count n
                // (int32), n IDs (strings), row count (int32), and per row a time (double)
                // followed by n values (double). One chart with 2 IDs and 3 rows holds 3 × (1 + 2)
                // = 9 doubles.
                int cntLineIds = br.ReadInt32();
                for (int rowID = 0; rowID < cntLineIds; rowID++)
                {
                    var keyName = br.ReadString();
                    int cntIdLogs = br.ReadInt32();
                    idLogsList[keyName] = new string[cntIdLogs];
                    for (int c = 0; c < cntIdLogs; c++)
                    {
                        idLogsList[keyName][c] = br.ReadString();
                    }

                    int cntLogData = br.ReadInt32();
                    for (int logIdx = 0; logIdx < cntLogData; logIdx++)
                    {
                        var logTime = br.ReadDouble();

                        for (int c = 0; c < cntIdLogs; c++)
                        {
                            var value = br.ReadDouble();
                            if (!logData.ContainsKey(idLogsList[keyName][c]))
                                logData[idLogsList[keyName][c]] = new Dictionary<double, double>();

                            // Add throws ArgumentException when a time repeats for the same log
                            // ID, including the same ID appearing under two charts with a shared
                            // time.
                            logData[idLogsList[keyName][c]].Add(logTime, value);
                        }
                    }
                }
                
            }

            // Rebuilds one series per log ID, grouped under the chart names read above, with an
            // empty string as the second CreateSeries argument.
            var lstTypeSeries = new Dictionary<string, List<PerformanceSeries>>();
            foreach (var keyPair in idLogsList)
            {
                lstTypeSeries[keyPair.Key] = new List<PerformanceSeries>();
                foreach (var log in keyPair.Value)
                {
                    var serie = PerformanceSnapshotManager.CreateSeries(log, "", keyPair.Key);
                    var valuesByTime = logData[log].ToList();
                    // Walks the collected pairs from last to first, so points are added in the
                    // reverse of the dictionary's enumeration order.
                    for (int i = valuesByTime.Count - 1; i >= 0; i--)
                    {
                        var ValueByTime = valuesByTime[i];
                        serie.Points.Add(new SeriesPoint(ValueByTime.Key, ValueByTime.Value));
                    }
                    lstTypeSeries[keyPair.Key].Add(serie);
                }
            }

            // Asks for the new series lists to be used without cloning; in
            // PerformanceChartSnapshot that path also leaves point times unshifted.
            PerformanceSnapshot performanceSnapshot
                = PerformanceSnapshotManager.CreateSnapshot(headerData, lstTypeSeries, true);


            // Recomputes the duration from the loaded series, overwriting the duration carried in
            // the stored header.
            performanceSnapshot.CalculateDuration();
          
            return performanceSnapshot;
        }


        /// <summary>
        /// Create properties from header data
        /// </summary>        
        /// <returns>Deserialized properties</returns>
        internal static SnapshotProperties DeserializeToProperties(Version versionAssembly, object oActivitySnapshotHeaderData)
        {
            // Only the header is needed here; no series data is read.
            SnapshotProperties snapshotProperties = PerformanceSnapshotManager.CreateProperties(oActivitySnapshotHeaderData);
            return snapshotProperties;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Returns the snapshot header
        /// </summary>
        private PerformanceSnapshotHeaderData GetCompactHeader()
        {
            return _snapshotHeaderData;
        }

        /// <summary>
        /// Flattens the series of all chart snapshots into one lazy sequence, built anew on each
        /// read.
        /// </summary>
        private IEnumerable<PerformanceSeries> SnapshotsDatas
        {
            get
            {
                return _chartSnapshots.Aggregate(Enumerable.Empty<PerformanceSeries>(),
                                                 (ieseriesPar, activityChartSnashotPar) => ieseriesPar.Concat(activityChartSnashotPar.Value.SeriesList));
            }
        }

        #endregion

        #region SnapshotProperties

        /// <summary>
        /// Header-only view of a snapshot; Checked and FileSpec exist only in this object and are
        /// not part of the serialized header.
        /// </summary>
        public sealed class SnapshotProperties
        {
            private PerformanceSnapshotHeaderData _performanceSnapshotHeaderData = null;
            private bool _isChecked = false;
            private string _fileSpec = null;

            /// <summary>
            /// Keeps the given header by reference, so setting Name or StartPoint here changes that
            /// very object; Initialize copies it before a snapshot takes it over.
            /// </summary>
            public SnapshotProperties(object snapshotHeaderData)
            {
                _performanceSnapshotHeaderData = (PerformanceSnapshotHeaderData)snapshotHeaderData;
            }

            /// <summary>
            /// ID
            /// </summary>
            public Guid ID
            {
                get
                {
                    return _performanceSnapshotHeaderData.ID;
                }
            }

            /// <summary>
            /// Name
            /// </summary>
            public String Name
            {
                get
                {
                    return _performanceSnapshotHeaderData.Name;
                }
                set
                {
                    _performanceSnapshotHeaderData.Name = value;
                }
            }

            /// <summary>
            /// Snapshot start point
            /// </summary>
            public DateTime StartPoint
            {
                get
                {
                    return _performanceSnapshotHeaderData.StartPoint;
                }
                set
                {
                    _performanceSnapshotHeaderData.StartPoint = value;
                }
            }

            internal bool IsSerializedFromDifferentVersion
            {
                get
                {
                    return _performanceSnapshotHeaderData.IsSerializedFromDifferentVersion;
                }
            }

            public TimeSpan Duration
            {
                get
                {
                    return _performanceSnapshotHeaderData.Duration;
                }
            }
            public bool Checked
            {
                get
                {
                    return _isChecked;
                }
                set
                {
                    _isChecked = value;
                }
            }
            public String FileSpec
            {
                get
                {
                    return _fileSpec;
                }
                set
                {
                    _fileSpec = value;
                }
            }

            /// <summary>
            /// Compares padded names, start points and durations; IDs are ignored, so two snapshots
            /// with different IDs but matching headers count as equal.
            /// </summary>
            internal bool EqualsByMainProperties(SnapshotProperties snapshotProperties)
            {                
                return _performanceSnapshotHeaderData.EqualsByMainProperties(snapshotProperties.GetCompactHeader());
            }

            internal object GetSerializableHeader()
            {
                return GetCompactHeader();
            }

            private PerformanceSnapshotHeaderData GetCompactHeader()
            {
                return _performanceSnapshotHeaderData;
            }
        }

        #endregion

        #region PerformanceSnapshotHeaderData

        /// <summary>
        /// Only the ID, padded name, start point and duration are serialized; the two NonSerialized
        /// fields are rebuilt in OnDeserialized.
        /// </summary>
        [Serializable]
        private sealed class PerformanceSnapshotHeaderData : ICloneable
        {
            #region Data

            /// <summary>
            /// Length of the padded name: NameLenghtLimit characters plus one terminating zero.
            /// </summary>
            private const Int32 NameDataLength = 256;
            private const char ZeroDelimiter = '\x0';

            #endregion

            #region Data members

            private Guid _guidID = Guid.Empty;
            private String _name = null;
            [NonSerialized]
            private String _nameNotNormalized = null;
            private DateTime _startPoint = DateTime.MinValue;
            /// <summary>
            /// Stays at TimeSpan.MinValue until a duration is assigned.
            /// </summary>
            private TimeSpan _duration = TimeSpan.MinValue;
            [NonSerialized]
            private bool _isSerializedFromDifferentVersion = false;

            #endregion

            #region Constructors

            internal PerformanceSnapshotHeaderData(Guid guidId)
            {
                _guidID = guidId;
            }

            #endregion

            #region Deserialization

            /// <summary>
            /// A stored name of exactly 256 characters ending in zero is taken as padded, and its
            /// readable form is recovered by trimming trailing zeros. Any other form, null
            /// included, is flagged as from a different version and sent through the Name setter,
            /// which turns null into an empty name and pads as usual.
            /// </summary>
            [OnDeserialized]
            private void OnDeserialized(StreamingContext streamingContext)
            {
                int len = _name == null ? 0 : _name.Length;
                if (_name != null && len == NameDataLength && _name[len - 1] == 0x0)
                {
                    _nameNotNormalized = _name.TrimEnd(new char[] { (char)0 });
                }
                else
                {
                    _isSerializedFromDifferentVersion = true;
                    Name = _name;
                }
                return;
            }

            #endregion

            #region Public members

            internal Guid ID
            {
                get
                {
                    return _guidID;
                }
                private set
                {
                    _guidID = value;
                }
            }
            /// <summary>
            /// Get returns the name as last set, which may exceed 255 characters; only the padded
            /// _name is serialized and compared.
            /// </summary>
            internal String Name
            {
                get
                {
                    return _nameNotNormalized;
                }
                set
                {
                    _nameNotNormalized = value == null ? String.Empty : value;
                    // A 300-character name keeps its first 255 characters; "CPU" stays as it is.
                    String nameNormalized = _nameNotNormalized.Length >= NameLenghtLimit ? _nameNotNormalized.Substring(0, NameLenghtLimit) : _nameNotNormalized;
                    // "CPU" becomes its 3 letters followed by 253 zero characters; a 255-character
                    // name gets exactly one zero.
                    _name = nameNormalized.PadRight(NameDataLength, ZeroDelimiter);
                }
            }
            internal DateTime StartPoint
            {
                get
                {
                    return _startPoint;
                }
                set
                {
                    _startPoint = value;
                }
            }
            internal TimeSpan Duration
            {
                get
                {
                    return _duration;
                }
                set
                {
                    _duration = value;
                }
            }
            internal bool IsSerializedFromDifferentVersion
            {
                get
                {
                    return _isSerializedFromDifferentVersion;
                }
            }

            #endregion
            /// <summary>
            /// Clone deep, but doesn't touch ID
            /// </summary>
            internal Object CloneDeepWOID()
            {
                PerformanceSnapshotHeaderData newPerformanceSnapshotHeaderData = CloneDeep();
                newPerformanceSnapshotHeaderData.ID = this.ID;
                return newPerformanceSnapshotHeaderData;
            }
            /// <summary>
            /// Clone deep
            /// </summary>
            private PerformanceSnapshotHeaderData CloneDeep()
            {
                return (PerformanceSnapshotHeaderData)Clone();
            }

            #region EqualsByMainProperties

            /// <summary>
            /// Uses the padded names, so names differing only after the 255th character compare
            /// equal; the argument's fields are read directly and must not be null.
            /// </summary>
            internal bool EqualsByMainProperties(PerformanceSnapshotHeaderData performanceSnapshotHeaderData)
            {
                return _name == performanceSnapshotHeaderData._name
                    && _startPoint == performanceSnapshotHeaderData._startPoint
                    && _duration == performanceSnapshotHeaderData._duration;
            }

            #endregion

            /// <summary>
            /// Copies every field, including the NonSerialized ones, so the copy keeps the readable
            /// name and the version flag; strings are shared as references.
            /// </summary>
            public object Clone()
            {
                return new PerformanceSnapshotHeaderData(this._guidID)
                {
                    Duration = this._duration,
                    ID = this.ID,
                    _isSerializedFromDifferentVersion = this._isSerializedFromDifferentVersion,
                    _name = this._name,
                    _nameNotNormalized = this._nameNotNormalized,
                    _startPoint = this._startPoint
                };
            }
        }

        #endregion

    }
    /// <summary>
    /// One chart's series list within a PerformanceSnapshot, with a back reference to that
    /// snapshot.
    /// </summary>
    public sealed class PerformanceChartSnapshot
    {
        private readonly PerformanceSnapshot _ownerSnapshot;
        private readonly List<PerformanceSeries> _seriesList;

        internal PerformanceChartSnapshot(PerformanceSnapshot snapshot, List<PerformanceSeries> seriesList, bool doNotCloneData)
        {
            _ownerSnapshot = snapshot;
            // With doNotCloneData the caller's list itself is kept, so later changes to it show
            // here, and point times are left as given.
            if (doNotCloneData)
            {
                _seriesList = seriesList;
            }
            else
            {
                _seriesList = new List<PerformanceSeries>();
                foreach (var serie in seriesList)
                {
                    _seriesList.Add((PerformanceSeries)serie.Clone());
                }

                // Largest first-point argument over all non-empty series; stays 0 when every
                // series is empty.
                double ticksForSnapShot = 0;
                foreach (var serie in _seriesList)
                {
                    if (serie.Points.Count > 0)
                    {
                        ticksForSnapShot = Math.Max(ticksForSnapShot, serie.Points[0].NumericalArgument);
                    }
                }

                // When the manager deems this offset non-zero, it is subtracted from every point
                // of every cloned series: first arguments 1000 and 1200 give an offset of 1200,
                // leaving first points at -200 and 0.
                if (PerformanceSnapshotManager.IsIntervalNotZeroTicks(ticksForSnapShot))
                {
                    foreach (var serie in _seriesList)
                    {
                        foreach (SeriesPoint dataPoint in serie.Points)
                        {
                            dataPoint.NumericalArgument -= ticksForSnapShot;
                        }
                    }
                }
            }
        }

        internal PerformanceSnapshot OwnerSnapshot
        {
            get
            {
                return _ownerSnapshot;
            }
        }

        internal List<PerformanceSeries> SeriesList
        {
            get
            {
                return _seriesList;
            }
        }

        /// <summary>
        /// Counts the first series only; an empty series list makes the indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal int PointsCount
        {
            get
            {
                return _seriesList[0].Points.Count;
            }
        }
    }
}
