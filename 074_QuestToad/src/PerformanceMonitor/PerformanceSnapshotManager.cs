/*
 * Builds, stores and reloads performance monitor snapshots, and creates and adjusts the chart
 * series they hold. A snapshot file holds an assembly version and a header object written with
 * BinaryFormatter, followed by point data written with a BinaryWriter on the same stream. Loading
 * reads the version and header back through a formatter with a custom binder, then hands the rest
 * of the stream to PerformanceSnapshot.Deserialize. Property edits go through a temp file that
 * replaces the original: same-version files get a new header over a copy, other files are fully
 * reloaded and rewritten. Series points use elapsed ticks as their numerical argument, which
 * ShiftSeries and CalculateDuration rely on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quest.Toad.Db;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using DevExpress.XtraCharts;
using System.Runtime.Serialization;
using Quest.Toad.Notification;

namespace Quest.Toad.PerformanceMonitor
{
    internal static class PerformanceSnapshotManager
    {
        /// <summary>
        /// Creates a snapshot with a fresh GUID and writes it to a new .psnp file in the configured
        /// snapshot folder; the generated name ends in another new GUID, so each call targets its
        /// own file.
        /// </summary>
        internal static PerformanceSnapshot CreateAndSaveSnapshot(DateTime startPoint, IConnection iconnection, Dictionary<string, List<PerformanceSeries>> typeSeries)
        {
            string sSnapshotName;
            string sSnapshotFilespec;
            PerformanceSnapshot activitySnapshot = CreateSnapshot(Guid.NewGuid(), startPoint, iconnection, typeSeries, false, out sSnapshotName, out sSnapshotFilespec);

            string sFileSpec = Path.Combine(PerformanceMonitorSettings.Instance.PerformanceMonitorSnapshotFolderPath, sSnapshotFilespec + "." + "psnp");
            SaveSnapshot(sFileSpec, activitySnapshot);

            return activitySnapshot;
        }

        /// <summary>
        /// snapshotName receives the host and start-time prefix, and fileNameToCreate is that
        /// prefix plus "_" and a 32-character GUID, with no folder or extension; doNotCloneData is
        /// passed straight to the snapshot constructor.
        /// </summary>
        internal static PerformanceSnapshot CreateSnapshot(Guid guidId, DateTime startPoint, IConnection iconnection, Dictionary<string, List<PerformanceSeries>> typeSeries, bool doNotCloneData, out string snapshotName, out string fileNameToCreate)
        {
            fileNameToCreate = GenerateSnapshotFilename(iconnection.ConnectOptions, startPoint, out snapshotName);

            return new PerformanceSnapshot(guidId, typeSeries, doNotCloneData)
            {
                Name = snapshotName,
                StartPoint = startPoint
            };
        }

        internal static PerformanceSnapshot CreateSnapshot(object activitySnapshotHeaderData, Dictionary<string, List<PerformanceSeries>> seriesByCharts, bool doNotCloneData)
        {
            return new PerformanceSnapshot(activitySnapshotHeaderData, seriesByCharts, doNotCloneData);
        }

        internal static PerformanceSnapshot.SnapshotProperties CreateProperties(object oActivitySnapshotHeaderData)
        {
            return new PerformanceSnapshot.SnapshotProperties(oActivitySnapshotHeaderData);
        }

        internal static PerformanceChartSnapshot CreateChartSnapshot(PerformanceSnapshot activitySnapshot, List<PerformanceSeries> seriesList, bool doNotCloneData)
        {
            return new PerformanceChartSnapshot(activitySnapshot, seriesList, doNotCloneData);
        }

        /// <summary>
        /// FileMode.CreateNew makes the save throw IOException instead of overwriting an existing
        /// file, and FileShare.Read lets other readers open it while it is written.
        /// </summary>
        internal static void SaveSnapshot(string fileSpec, PerformanceSnapshot activitySnapshot)
        {
            using (FileStream fileStreamForSaving = File.Open(fileSpec, FileMode.CreateNew, FileAccess.Write, FileShare.Read))
            {
                SaveSnapshot(fileStreamForSaving, activitySnapshot);
            }
        }

        /// <summary>
        /// The write order (version, header object, then chart data) is the order LoadSnapshot and
        /// LoadProperties read back. Because SerializeData disposes its BinaryWriter, the stream is
        /// closed when this returns.
        /// </summary>
        internal static void SaveSnapshot(Stream stream, PerformanceSnapshot activitySnapshot)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();

            SerializeHeader(stream, binaryFormatter, activitySnapshot.GetSerializableHeader());
            SerializeData(stream, activitySnapshot.Snapshots);
        }

        /// <summary>
        /// Layout: chart count; then per chart its name (from the first series), series count, each
        /// counter name, point count, and for every point its argument followed by each series'
        /// first value. Example: a chart of 2 series and 3 points writes 3 rows of argument, value,
        /// value. Every series is indexed up to PointsCount, and the first series supplies the name
        /// and arguments.
        /// </summary>
        private static void SerializeData(Stream stream, IEnumerable<PerformanceChartSnapshot> snapshots)
        {
            using (BinaryWriter binaryWriter = new BinaryWriter(stream))
            {
                binaryWriter.Write(snapshots.Count());

                foreach (PerformanceChartSnapshot chartSnapshot in snapshots)
                {
                    binaryWriter.Write(chartSnapshot.SeriesList[0].ChartName);
                    binaryWriter.Write(chartSnapshot.SeriesList.Count);

                    for (int iSeries = 0; iSeries < chartSnapshot.SeriesList.Count; iSeries++)
                    {
                        binaryWriter.Write(chartSnapshot.SeriesList[iSeries].CounterName);
                    }

                    binaryWriter.Write(chartSnapshot.PointsCount);

                    // Points are written from the last index down to the first, so the reader
                    // receives them in reverse order.
                    for (int iPoint = chartSnapshot.PointsCount - 1; iPoint >= 0; iPoint--)
                    {
                        binaryWriter.Write(chartSnapshot.SeriesList[0].Points[iPoint].NumericalArgument);
                        for (int iSeries = 0; iSeries < chartSnapshot.SeriesList.Count; iSeries++)
                        {
                            binaryWriter.Write(chartSnapshot.SeriesList[iSeries].Points[iPoint].Values[0]);
                        }
                    }
                }
            }
        }


        internal static PerformanceSnapshot LoadSnapshot(string fileSpec)
        {
            PerformanceSnapshot activitySnapshot;
            // FileShare.ReadWrite | FileShare.Delete lets the file stay open here while other
            // handles write to, rename or delete it.
            using (FileStream fileStreamForLoading = File.Open(fileSpec, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                activitySnapshot = LoadSnapshot(fileStreamForLoading);
            }
            return activitySnapshot;
        }


        internal static PerformanceSnapshot LoadSnapshot(Stream stream)
        {
            // The formatter resolves type names through a FilterFileBinder wrapping a
            // LazyTypeBinder, the same setup LoadProperties uses.
            BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new Util.LazyTypeBinder()) };
            // The first object is the writer's assembly version from SerializeHeader; the cast
            // throws if the stream starts with anything else.
            Version version = (Version)binaryFormatter.Deserialize(stream);

            object dataPropertiesObject = binaryFormatter.Deserialize(stream);

            // The stream is now positioned after the header, at the data SerializeData wrote.
            PerformanceSnapshot loadedSnapshot = PerformanceSnapshot.Deserialize(version, dataPropertiesObject, stream);

            return loadedSnapshot;
        }

        /// <summary>
        /// Rewrites a snapshot file's header only when its main properties differ from those
        /// stored. The result becomes true once the temp file is opened; it stays false when
        /// nothing changed or an earlier step throws inside the try.
        /// </summary>
        public static bool SaveProperties(PerformanceSnapshot.SnapshotProperties snapshotProperties, string fileSpec = null)
        {
            bool isSuccessfullySaved = false;

            // A null fileSpec falls back to the path LoadListProperties stored on the properties.
            if (fileSpec == null)
            {
                fileSpec = snapshotProperties.FileSpec;
            }

            Version versionLoadedUnused;
            // The stored header is read both for the change check and to learn whether the file
            // came from a different version.
            PerformanceSnapshot.SnapshotProperties oldProperties = LoadProperties(fileSpec, out versionLoadedUnused);

            if (!snapshotProperties.EqualsByMainProperties(oldProperties)) // do not write to file if nothing is changed
            {
                string fileNamePart = Path.GetFileNameWithoutExtension(fileSpec);
                // Stored names end in a 32-character "N" GUID from GenerateSnapshotFilename, which
                // is cut off here; a name of 40 characters keeps its first 8. A name shorter than
                // 32 characters makes Substring throw before the try, so the exception reaches the
                // caller.
                int guidStringLength = Guid.NewGuid().ToString("N").Length;
                fileNamePart = fileNamePart.Substring(0, fileNamePart.Length - guidStringLength);

                // The temp file sits in the same folder with the same prefix and extension but a
                // new GUID, so it also matches the "*.psnp" listing while it exists.
                string tempFileSpec = Path.Combine(Path.GetDirectoryName(fileSpec), fileNamePart + Guid.NewGuid().ToString("N") + Path.GetExtension(fileSpec));

                bool isCreatedFromTheSameVersion = !oldProperties.IsSerializedFromDifferentVersion;
                try
                {
                    PerformanceSnapshot loadedSnapshot = null;
                    // Same version: the file is copied byte for byte and only its header is
                    // replaced. Otherwise the whole snapshot is loaded now, before the temp file
                    // exists, so it can be rewritten in the current format.
                    if (isCreatedFromTheSameVersion)
                    {
                        bool overwriteTempFileIfExist = false;
                        File.Copy(fileSpec, tempFileSpec, overwriteTempFileIfExist);
                    }
                    else
                    {
                        loadedSnapshot = LoadSnapshot(fileSpec);
                    }

                    // The copy is opened in place, while the other branch creates a fresh file;
                    // FileShare.Delete is what permits the rename below while this stream may
                    // still be open.
                    using (FileStream fileStreamForSaving = File.Open(tempFileSpec, isCreatedFromTheSameVersion ? FileMode.Open : FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Delete))
                    {
                        isSuccessfullySaved = true;
                        if (isCreatedFromTheSameVersion)
                        {
                            // The stream is at position 0, so the new version and header are
                            // written over the start of the copy and the bytes after them stay as
                            // they were.
                            SaveProperties(fileStreamForSaving, null, snapshotProperties);
                        }
                        else
                        {
                            // The new properties are applied to the reloaded snapshot before it is
                            // saved in full.
                            loadedSnapshot.Initialize(snapshotProperties);
                            SaveSnapshot(fileStreamForSaving, loadedSnapshot);
                        }

                        // The original is removed first because File.Move does not overwrite an
                        // existing target.
                        File.Delete(fileSpec);
                        File.Move(tempFileSpec, fileSpec);
                    }
                }
                catch (Exception exc)
                {
                    // Failures are reported through NotificationManager and not rethrown.
                    NotificationManager.Exception(null, exc);
                }
                finally
                {
                    // Removes a temp file left by a failure; after a successful move the name no
                    // longer exists.
                    if (File.Exists(tempFileSpec))
                    {
                        File.Delete(tempFileSpec);
                    }
                }
            }

            return isSuccessfullySaved;
        }

        /// <summary>
        /// A null formatter is replaced by a new BinaryFormatter; only the version and header are
        /// written, at the stream's current position.
        /// </summary>
        internal static void SaveProperties(Stream stream, IFormatter iformatter, PerformanceSnapshot.SnapshotProperties snapshotProperties)
        {
            if (iformatter == null)
            {
                iformatter = new BinaryFormatter();
            }

            SerializeHeader(stream, iformatter, snapshotProperties.GetSerializableHeader());
        }

        private static void SerializeHeader(Stream stream, IFormatter formatter, object snapshotHeaderData)
        {
            // The executing assembly's version is stored so readers can tell which version wrote
            // the header.
            formatter.Serialize(stream, Assembly.GetExecutingAssembly().GetName().Version);
            formatter.Serialize(stream, snapshotHeaderData);
        }

        internal static PerformanceSnapshot.SnapshotProperties LoadProperties(string sFileSpec, out Version version)
        {
            PerformanceSnapshot.SnapshotProperties properties = null;
            using (FileStream fileStreamForLoading = File.Open(sFileSpec, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                properties = LoadProperties(fileStreamForLoading, out version);
            }
            return properties;
        }

        /// <summary>
        /// Reads only the version and header and leaves the data unread, which keeps listing files
        /// cheap.
        /// </summary>
        internal static PerformanceSnapshot.SnapshotProperties LoadProperties(Stream stream, out Version version)
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter { Binder = new DatabaseBrowser.ObjectPaletteControl.FilterFileBinder(new Util.LazyTypeBinder()) };
            version = (Version)binaryFormatter.Deserialize(stream);
            PerformanceSnapshot.SnapshotProperties properties = PerformanceSnapshot.DeserializeToProperties(version, binaryFormatter.Deserialize(stream));
            return properties;
        }

        /// <summary>
        /// Yields lazily, so each file is opened only as the caller enumerates, and only the top
        /// folder is scanned. The File.Exists check skips files deleted after enumeration; a file
        /// that fails to parse throws out of the loop. FileSpec is set here for later
        /// SaveProperties and RemoveSnapshots calls.
        /// </summary>
        internal static IEnumerable<PerformanceSnapshot.SnapshotProperties> LoadListProperties(string sPath)
        {
            foreach (var sFileSpec in Directory.EnumerateFiles(sPath, "*." + "psnp", SearchOption.TopDirectoryOnly))
            {
                if (File.Exists(sFileSpec))
                {
                    Version versionUnused;
                    PerformanceSnapshot.SnapshotProperties properties = LoadProperties(sFileSpec, out versionUnused);
                    properties.FileSpec = sFileSpec;
                    yield return properties;
                }
            }
        }

        /// <summary>
        /// Creates a swift-plot series with labels shown and a line thickness of 2. The BeginInit
        /// and EndInit pairs bracket the property changes on the series, label and view.
        /// </summary>
        internal static PerformanceSeries CreateSeries(string counterName, string visibleName, string chartName)
        {
            PerformanceSeries realTimeSeries = new PerformanceSeries(counterName, chartName);

            PointSeriesLabel pointSeriesLabel_1 = new PointSeriesLabel();
            SwiftPlotSeriesView swiftPlotSeriesView_1 = new SwiftPlotSeriesView();

            ((System.ComponentModel.ISupportInitialize)(realTimeSeries)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(pointSeriesLabel_1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(swiftPlotSeriesView_1)).BeginInit();

            realTimeSeries.ArgumentScaleType = ScaleType.Numerical; // in ticks
            pointSeriesLabel_1.LineVisible = false;
            realTimeSeries.LabelsVisibility = DevExpress.Utils.DefaultBoolean.True;
            swiftPlotSeriesView_1.LineStyle.Thickness = 2;
            realTimeSeries.Label = pointSeriesLabel_1;
            realTimeSeries.Name = visibleName;
            realTimeSeries.View = swiftPlotSeriesView_1;

            ((ISupportInitialize)(pointSeriesLabel_1)).EndInit();
            ((ISupportInitialize)(swiftPlotSeriesView_1)).EndInit();
            ((ISupportInitialize)(realTimeSeries)).EndInit();

            return realTimeSeries;
        }

        internal static SeriesPoint AddPointToSeries(TimeSpan timeSpan, double value, Series series)
        {
            // Example: a time span of 1.5 seconds gives an argument of 15,000,000 ticks.
            double argument = timeSpan.Ticks;
            SeriesPoint point = new SeriesPoint(argument, new double[] { value });
            series.Points.Add(point);
            return (point);
        }

        // Shifts the series to be aligned relative to the global series
        internal static void ShiftSeries(double dDifferenceTicks, SeriesPointCollection seriesPointCollection)
        {
            // BeginUpdate and EndUpdate group all argument changes into one update of the
            // collection.
            seriesPointCollection.BeginUpdate();

            for (int iPoint = 0; iPoint < seriesPointCollection.Count; iPoint++)
            {
                // Each argument gets the difference plus 0.5; for example, 100 ticks shifted by 20
                // become 120.5.
                seriesPointCollection[iPoint].NumericalArgument = seriesPointCollection[iPoint].NumericalArgument + dDifferenceTicks + 0.5;
            }

            seriesPointCollection.EndUpdate();
        }

        internal static TimeSpan CalculateDuration(Series series)
        {
            SeriesPointCollection spc = series.Points;
            int countPoints = spc.Count;
            // Fewer than two points yield zero. Otherwise the last argument minus the first is
            // rounded by adding 0.5 before the truncating cast, so 0 and 30,000,000.4 give
            // 30,000,000 ticks, or 3 seconds.
            return TimeSpan.FromTicks(countPoints <= 1 ? 0 : (long)(spc[countPoints - 1].NumericalArgument - spc[0].NumericalArgument + 0.5));
        }

        internal static string GenerateSnapshotFilename(Db.IConnectMediator iconnectMediator, DateTime startPoint, out string namePrefix)
        {
            // The sortable "s" time format contains colons, which Windows file names do not allow;
            // the whole prefix goes through ReplaceInvalidFileNameChars.
            namePrefix = Util.TextUtils.ReplaceInvalidFileNameChars(iconnectMediator.HostName + "_" + startPoint.ToString("s"));
            return namePrefix + "_" + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Files already gone are skipped, so duplicate or stale entries cause no error.
        /// </summary>
        internal static void RemoveSnapshots(IEnumerable<PerformanceSnapshot.SnapshotProperties> snapshotProperties)
        {
            foreach (PerformanceSnapshot.SnapshotProperties properties in snapshotProperties)
            {
                if (File.Exists(properties.FileSpec))
                {
                    File.Delete(properties.FileSpec);
                }
            }
        }

        /// <summary>
        /// True only when the difference is at least one tick either way; 0.6 gives false and -1
        /// gives true.
        /// </summary>
        internal static bool IsIntervalNotZeroTicks(double differenceTicks)
        {
            return differenceTicks <= -1 || 1 <= differenceTicks;
        }
    }
}
