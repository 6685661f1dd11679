/*
 * Copies in-memory FastTables into local-storage database tables named TLS followed by a number,
 * leaving the SQL dialect to subclasses through abstract hooks. Plain, background and star-schema
 * loads all convert rows into import tables. Each full chunk goes onto a shared queue that one
 * worker thread drains in order by calling ProcessLoadChunk, and a second queue and worker run
 * statements passed to ScheduleChunkSql. SyncChunkLoading blocks until both queues are empty and
 * both workers have exited, and every load calls it before releasing its connection. The two
 * queues use their own lists as monitors, the identifier counter is guarded by the instance lock,
 * and the local-storage connection is opened lazily and shared.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.LocalStorage.Dialogs;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Text.RegularExpressions;
using System.Text;
using System.Drawing;
using Quest.Toad.Gui.Confirmations;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
using System.Threading;

namespace Quest.Toad.LocalStorage
    {
    /// <summary>
    /// Subclasses supply table and snapshot creation, column, key and index scripts, object
    /// bookkeeping and ProcessLoadChunk. This class allocates identifiers, converts rows, cuts them
    /// into chunks and runs the two worker queues.
    /// </summary>
    public abstract class BaseLocalStorageProvider : ILocalStorageProvider
        {
        /// <summary>
        /// Matches whole identifiers such as "TLS42" or "tls42" and captures the digits. It seeds
        /// the counter from existing objects and keeps it ahead of identifiers that callers choose.
        /// </summary>
        private static readonly Regex parseIdentifier = new Regex(@"^TLS(\d+)$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Backpressure limit. A producer that finds more than this many entries queued, counting
        /// the one in progress, waits once for the worker to pulse before it returns.
        /// </summary>
        private const int maxPendingChunks = 10;
        private readonly ConnectMediator connectMediator;
        private IConnection connection;
        /// <summary>
        /// -1 means the counter has not yet been seeded from GetAvailableObjects. It is read and
        /// changed only under lock(this).
        /// </summary>
        private long nextIdentifier = -1;
        /// <summary>
        /// Statements run in order by loadSql. The list itself is the monitor for the queue,
        /// scheduledSqlThread and scheduledSqlDone.
        /// </summary>
        private List<ScheduledSql> scheduledSql = new List<ScheduledSql>();
        /// <summary>
        /// Null while no SQL worker runs. ScheduleChunkSql sets it and loadSql clears it on exit.
        /// </summary>
        private Thread scheduledSqlThread;
        /// <summary>
        /// Set by SyncChunkLoading to ask an idle SQL worker to end.
        /// </summary>
        private bool scheduledSqlDone;
        /// <summary>
        /// Chunk queue consumed by loadChunks, with the same monitor protocol as the SQL queue.
        /// </summary>
        private List<ScheduledChunk> scheduledChunks = new List<ScheduledChunk>();
        private Thread scheduledChunkThread;
        private bool scheduledChunkDone;

        protected BaseLocalStorageProvider(IConnectMediator connectMediator)
            {
            // The cast means only ConnectMediator instances are accepted. Any other
            // IConnectMediator throws InvalidCastException here.
            this.connectMediator = (ConnectMediator) connectMediator;
            }

        #region ILocalStorageProvider Interface

        /// <summary>
        /// Rows per chunk handed to the worker. Every loader flushes its buffer when the row count
        /// reaches exactly this value.
        /// </summary>
        protected virtual int ImportChunkSize
            {
            get
                {
                return 2000;
                }
            }

        /// <summary>
        /// Schema used by IdentifierToObject and by the overloads that take no database name.
        /// </summary>
        protected virtual string LocalStorageSchema
            {
            get
                {
                return "_TOADLS";
                }
            }

        /// <summary>
        /// Entry limit after which a dimension loader drops its in-memory value-to-id map and looks
        /// ids up in the stored table instead.
        /// </summary>
        protected virtual int MaxDimensionDictionary
            {
            get
                {
                return 100000;
                }
            }

        /// <summary>
        /// Overloads without a database name use LocalStorageSchema, and those without inAutomation
        /// pass false.
        /// </summary>
        public virtual bool CanRefreshObject(string identifier)
            {
            return CanRefreshObject(LocalStorageSchema, identifier);
            }

        public virtual void RefreshObject(string identifier)
            {
            RefreshObject(LocalStorageSchema, identifier, false);
            }

        public virtual void RefreshObject(string database, string identifier)
            {
            RefreshObject(database, identifier, false);
            }

        public virtual void RefreshObject(string identifier, bool inAutomation)
            {
            RefreshObject(LocalStorageSchema, identifier, inAutomation);
            }

        /// <summary>
        /// Builds the schema-qualified name, for example "_TOADLS.TLS7" for "TLS7" with the default
        /// schema. Lookups made during loading pass updateAccess false so they are not recorded
        /// through RecordObjectAccess.
        /// </summary>
        protected virtual string IdentifierToObject(string identifier, bool updateAccess)
            {
            if (updateAccess)
                {
                RecordObjectAccess(identifier);
                }
            return LocalStorageSchema + '.' + identifier;
            }

        /// <summary>
        /// The public form always records an access.
        /// </summary>
        public string IdentifierToObject(string identifier)
            {
            return IdentifierToObject(identifier, true);
            }

        /// <summary>
        /// Creates a table under a fresh TLS name and records it. Each time ShouldRetryCreate
        /// accepts a failure, a new name is tried. Example: TLS13 fails, the subclass asks for a
        /// retry, so TLS14 is tried. A failure it rejects is rethrown, and nothing is recorded.
        /// </summary>
        public string CreateObject(IConnection connection, FastTable fastTable, string description)
            {
            bool retry;
            string identifier;
            do
                {
                retry = false;
                identifier = GenerateIdentifier();
                try
                    {
                    CreateTable(identifier, connection, fastTable);
                    }
                catch (Exception exc)
                    {
                    // The assignment both decides and sets the loop condition. continue jumps to
                    // the while test, which then sees retry as true.
                    if (retry = ShouldRetryCreate(exc))
                        continue;
                    throw;
                    }
                }
            while (retry);
            RecordCreatedObject(identifier, description);
            return identifier;
            }

        /// <summary>
        /// Creates a table under a name the caller chooses. If the name has the TLS form, its
        /// number raises the counter, so creating TLS20 makes the next generated name at least
        /// TLS21.
        /// </summary>
        public virtual void CreateObject(string identifier, IConnection connection, FastTable fastTable, string description)
            {
            lock (this)    
                {
                Match match = parseIdentifier.Match(identifier);
                if (match.Success)
                    {
                    int intValue = Int32.Parse(match.Groups[1].Value);
                    // Raising the counter also makes it non-negative, so a later
                    // GenerateIdentifier no longer scans GetAvailableObjects.
                    if (intValue > nextIdentifier)
                        nextIdentifier = intValue;
                    }
                }
            // Table creation runs outside the lock; only the counter update is serialized.
            CreateTable(identifier, connection, fastTable);
            RecordCreatedObject(identifier, description);
            }

        /// <summary>
        /// The Snapshot action goes to CreateSnapshot. Every other action creates a table, with
        /// dropTable passed through to the subclass.
        /// </summary>
        public virtual void CreateObject(string databaseName, string identifier, IConnection connection, FastTable fastTable, bool dropTable, LocalStorageAction localStorageAction)
            {
            if (localStorageAction == LocalStorageAction.Snapshot)
                {
                CreateSnapshot(databaseName, identifier, connection, fastTable);
                }
            else
                {
                CreateTable(databaseName, identifier, connection, fastTable, dropTable);
                }
            }

        /// <summary>
        /// Goes through the Connection property, so the first call may open and initialize the
        /// local-storage connection.
        /// </summary>
        public virtual IDbConnection AllocConnection(ConnectionType type)
            {
            return Connection.Db(type);
            }

        public virtual void ReleaseConnection(IDbConnection connection)
            {
            Connection.Release(connection);
            }

        /// <summary>
        /// Copies every row of fastTable into an existing object and returns the row count once the
        /// rows are stored. Full chunks are queued on a dedicated connection. SyncChunkLoading then
        /// waits for all queued work, so the connection is not released while chunks still use it.
        /// Example with the default size: 4,500 rows give chunks of 2,000, 2,000 and 500 and a
        /// result of 4,500. An empty table queues nothing and returns 0.
        /// </summary>
        public virtual long FillObject(string identifier, FastTable fastTable)
            {
            IDbConnection dbConnection = AllocConnection(ConnectionType.NewConnection);
            try
                {
                // Records the object's definition with no active storage source.
                SetObjectDefinition(LocalStorageSchema, identifier, null);
                // This connection autocommits each statement. Star loads instead commit once in
                // FinishStarObjectLoad.
                this.Connection.SetConnectionAutoCommit(dbConnection, true);
                FastTable importTable = CreateImportFastTable(fastTable);
                long count = 0;
                FastRowCollection rows = ((FastTable) fastTable).Rows;
                int countInChunk = 0;
                foreach (FastRow row in rows)
                    {
                    Object[] itemArray = row.ItemArray;
                    LoadImportRow(fastTable, importTable, itemArray);
                    if (++countInChunk == ImportChunkSize)
                        {
                        // The queued table now belongs to the worker. Later rows go into a clone
                        // so the chunk is not changed while it is processed.
                        AsyncLoadChunk(identifier, dbConnection, importTable, fastTable, null, null);
                        importTable = importTable.Clone();
                        count += countInChunk;
                        countInChunk = 0;
                        }
                    }
                // Flushes the partial last chunk.
                if (countInChunk > 0)
                    {
                    count += countInChunk;
                    AsyncLoadChunk(identifier, dbConnection, importTable, fastTable, null, null);
                    }
                SyncChunkLoading();
                return count;
                }
            finally
                {
                ReleaseConnection(dbConnection);
                }
            }

        /// <summary>
        /// Synchronous wrapper over BackgroundFillObject. Off the UI thread it simply blocks. On
        /// the UI thread it waits in slices of IdleSpanMilliseconds and calls DoEvents between them
        /// so the window stays responsive while rows stream in.
        /// </summary>
        public virtual long FillObject(string identifier, FastTable fastTable, IActiveStorageSource adapter, bool destructive)
            {
            IAsyncResult result = BackgroundFillObject(identifier, fastTable, adapter, destructive);
            if (Global.InvokeRequired)
                {
                WaitHandle.WaitAny(new[] { result.AsyncWaitHandle });
                }
            else
                {
                // ToadDataAdapter.WaitIdle is switched off while waiting and restored in finally,
                // even if the wait throws.
                bool waitIdle = ToadDataAdapter.WaitIdle;
                if (waitIdle)
                    ToadDataAdapter.WaitIdle = false;
                try
                    {
                    while (!result.IsCompleted)
                        {
                        WaitHandle.WaitAny(new[] { result.AsyncWaitHandle }, Global.Settings.IdleSpanMilliseconds);
                        Application.DoEvents();
                        }
                    }
                finally
                    {
                    ToadDataAdapter.WaitIdle = waitIdle;
                    }
                }
            // AsyncState is the loader's rowsRead boxed as a long: the number of rows it queued in
            // chunks.
            return (long) result.AsyncState;
            }

        /// <summary>
        /// Each overload builds a loader that starts its own thread at once. The notifyOnComplete
        /// overload also shows a confirmation through NotifyDone when the load finishes.
        /// </summary>
        public virtual IAsyncResult BackgroundFillObject(string identifier, FastTable fastTable, IActiveStorageSource adapter, bool destructive)
            {
            return new LocalStorageBackgroundLoader(identifier, fastTable, adapter, this, destructive);
            }

        public virtual IAsyncResult BackgroundFillObject(string databaseName, string identifier, FastTable fastTable, IActiveStorageSource adapter, bool destructive)
            {
            return new LocalStorageBackgroundLoader(databaseName, identifier, fastTable, adapter, this, destructive);
            }

        public virtual IAsyncResult BackgroundFillObject(string databaseName, string identifier, FastTable fastTable, IActiveStorageSource adapter, bool destructive, bool notifyOnComplete)
            {
            return new LocalStorageBackgroundLoader(databaseName, identifier, fastTable, adapter, this, destructive, notifyOnComplete);
            }

        /// <summary>
        /// Builds a two-column dimension table: a non-null id marked PK, then the converted
        /// dimension column marked unique. The id is named "tid" when the dimension column is
        /// itself called id in any case, to avoid a clash. CreateMeasurementIdCommand and
        /// AddDimension rely on this order: id at column 0, value at column 1.
        /// </summary>
        public virtual FastTable CreateStarDimensionTable(FastColumn dimensionColumn)
            {
            FastTable fastTable = new FastTable();
            FastColumn fastColumn = CreateDimensionIDColumn(false);
            if (String.Compare(dimensionColumn.ColumnName, "id", true) == 0)
                fastColumn.ColumnName = "tid";
            else
                fastColumn.ColumnName = "id";
            fastColumn.ExtendedProperties["PK"] = 1;
            fastTable.Columns.Add(fastColumn);
            fastColumn = SystemDatatypeConversion.ConvertColumn(dimensionColumn);
            fastColumn.Unique = true;
            fastTable.Columns.Add(fastColumn);
            return fastTable;
            }

        /// <summary>
        /// Builds a distinct table of dimension ids followed by the measurement value. With two
        /// dimensions the columns are id1, id2 and the converted measurement column, and all three
        /// are marked PK.
        /// </summary>
        public FastTable CreateStarDistinctTable(FastColumn[] dimensionColumns, FastColumn measurementColumn)
			{
			FastTable fastTable = new FastTable();
			for (int i = 1; i <= dimensionColumns.Length; i++)
				{
                FastColumn fastColumn = CreateDimensionIDColumn(true);
                fastColumn.ColumnName = String.Format("id{0}", i);
				fastColumn.ExtendedProperties["PK"] = 1;
				fastTable.Columns.Add(fastColumn);
				}
            measurementColumn = SystemDatatypeConversion.ConvertColumn(measurementColumn);
            measurementColumn.ExtendedProperties["PK"] = 1;
            fastTable.Columns.Add(measurementColumn);
            return fastTable;
			}

        /// <summary>
        /// Builds the fact table: id1 to idN, each marked PK and Index, then one Double column per
        /// aggregate part. The prefixes are c count, t total, s sum of squares, i minimum and a
        /// maximum. Example: "qty" with Average gives cqty and tqty; with StdDev it gives cqty,
        /// tqty and sqty. AddMeasurement runs the same flag tests in the same order and must stay
        /// in step with this layout.
        /// </summary>
        public FastTable CreateStarMeasurementTable(FastColumn[] dimensionColumns, FastColumn[] measurementColumns, MeasurementTypeEnum[] measurementTypes)
            {
            FastTable fastTable = new FastTable();
            for (int i = 1; i <= dimensionColumns.Length; i++)
                {
                FastColumn fastColumn = CreateDimensionIDColumn(true);
                fastColumn.ColumnName = String.Format("id{0}", i);
                fastColumn.ExtendedProperties["PK"] = 1;
                fastColumn.ExtendedProperties["Index"] = 1;
                fastTable.Columns.Add(fastColumn);
                }
            int measurementIndex = 0;
            while (measurementIndex < measurementColumns.Length)
                {
                FastColumn measurementColumn = measurementColumns[measurementIndex];
                MeasurementTypeEnum measurementType = measurementTypes[measurementIndex];
                // Average and StdDev both need a count and a total, and StdDev also needs a sum of
                // squares, so one measurement can add up to five columns.
                if ((measurementType & (MeasurementTypeEnum.Count | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                    {
                    FastColumn countColumn = CreateMeasurementColumn(measurementColumn);
                    countColumn.ColumnName = "c" + measurementColumn.ColumnName;
                    fastTable.Columns.Add(countColumn);
                    }
                if ((measurementType & (MeasurementTypeEnum.Sum | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                    {
                    FastColumn totalColumn = CreateMeasurementColumn(measurementColumn);
                    totalColumn.ColumnName = "t" + measurementColumn.ColumnName;
                    fastTable.Columns.Add(totalColumn);
                    }
                if ((measurementType & (MeasurementTypeEnum.StdDev | MeasurementTypeEnum.SumOfSquare)) != 0)
                    {
                    FastColumn sumOfSquareColumn = CreateMeasurementColumn(measurementColumn);
                    sumOfSquareColumn.ColumnName = "s" + measurementColumn.ColumnName;
                    fastTable.Columns.Add(sumOfSquareColumn);
                    }
                // Min and Max use equality tests, so they match only when every bit of their flag
                // value is present.
                if ((measurementType & MeasurementTypeEnum.Min) == MeasurementTypeEnum.Min)
                    {
                    FastColumn minColumn = CreateMeasurementColumn(measurementColumn);
                    minColumn.ColumnName = "i" + measurementColumn.ColumnName;
                    fastTable.Columns.Add(minColumn);
                    }
                if ((measurementType & MeasurementTypeEnum.Max) == MeasurementTypeEnum.Max) 
                    {
                    FastColumn maxColumn = CreateMeasurementColumn(measurementColumn);
                    maxColumn.ColumnName = "a" + measurementColumn.ColumnName;
                    fastTable.Columns.Add(maxColumn);
                    }
                measurementIndex++;
                }
            return fastTable;
            }

        /// <summary>
        /// Flushes and disposes every dimension and distinct loader and then the measurement
        /// loader. Each Dispose waits for all queued work. The measurement connection, which the
        /// other loaders share, is committed and released only after that.
        /// </summary>
        public void FinishStarObjectLoad(StarSchemaAdapter adapter)
            {
            LocalStorageMeasurementLoader measurementLoader = (LocalStorageMeasurementLoader) adapter.MeasurementObject;
            // Distinct loaders occupy the slots after the dimensions, so this count covers both
            // kinds.
            int dimensionCount = adapter.Dimensions.Length + adapter.DistinctIdentifiers.Length;
            for (int dimensionIndex = 0; dimensionIndex < dimensionCount; dimensionIndex++)
                {
                Object dimensionOpaque;
                FastTable sourceTable;
                String identifier;
                adapter.GetDimensionObject(dimensionIndex, out sourceTable, out identifier, out dimensionOpaque);
                if (dimensionOpaque != null)
                    {
                    IDisposable dimensionLoader = (IDisposable) dimensionOpaque;
                    dimensionLoader.Dispose();
                    // Clearing the slot makes a later AddMeasurement build a new loader instead of
                    // reusing the disposed one.
                    adapter.SetDimensionObject(dimensionIndex, null);
                    }
                }
            if (measurementLoader != null)
                {
                IDbConnection dbConnection = measurementLoader.DbConnection;
                measurementLoader.Dispose();
                this.Connection.CommitConnection(dbConnection);
                ReleaseConnection(measurementLoader.DbConnection);
                // With the slot cleared, the next AddMeasurement on this adapter starts over with
                // a new connection and loader.
                adapter.MeasurementObject = null;
                }
            }
        #endregion

        /// <summary>
        /// Opens the local-storage connection on demand when none is held or the held one is
        /// closed. The new connection is stored only after InitializeLocalStorage returns, so a
        /// failed initialization leaves the field as it was and the next access tries again.
        /// Mediator notifications are off during the open and turned back on in finally.
        /// </summary>
        public virtual IConnection Connection
            {
            get
                {
                // The cast requires the held IConnection to be a Connection.
                if (connection == null || !((Connection) connection).Open)
                    {
                    try
                        {    
                        connectMediator.Notification = false;
                        IConnection conn = Quest.Toad.ConnectionManager.ConnectionFacade.GetConnection(connectMediator, true);
                        InitializeLocalStorage(conn);
                        connection = conn;
                        }
                    finally
                        {
                        connectMediator.Notification = true;
                        }
                    }
                return connection;
                }
            }

        /// <summary>
        /// Adds one fact row to a star schema. The first call allocates a connection and a
        /// measurement loader, which the dimension and distinct loaders then share. Dimension
        /// values are converted, rows outside a dimension range are dropped, visible dimensions
        /// become ids, and each measurement expands into its aggregate parts before the row is
        /// queued. Distinct values then go to their own tables.
        /// </summary>
        public void AddMeasurement(StarSchemaAdapter starAdapter, FastTable sourceTable, Object[] dimensions, Object[] values, Object[] distinctValues)
            {
            FastTable importTable = starAdapter.MeasurementTable;
            string identifier = starAdapter.MeasurementIdentifier;
            LocalStorageMeasurementLoader measurementLoader = (LocalStorageMeasurementLoader) starAdapter.MeasurementObject;
            IDbConnection dbConnection;
            if (measurementLoader == null)
                {
                dbConnection = AllocConnection(ConnectionType.NewConnection);
                List<int> measurementColumns = new List<int>();
                List<MeasurementTypeEnum> measurementTypes = new List<MeasurementTypeEnum>();
                int measurementColumnIndex;
                // Measurement columns start after the id columns of the dimensions that appear in
                // the table. Example: three dimensions with the second hidden give 2, so an
                // Average measurement maps to import columns 2 for count and 3 for sum.
                if (starAdapter.DimensionSpecifications == null)
                    {
                    measurementColumnIndex = starAdapter.Dimensions.Length;
                    }
                else
                    {
                    measurementColumnIndex = 0;
                    for (int i = 0; i < starAdapter.Dimensions.Length; i++)
                        {
                        if (starAdapter.DimensionSpecifications[i] == null || starAdapter.DimensionSpecifications[i].Visible)
                            {
                            measurementColumnIndex++;
                            }
                        }
                    }
                // These lists tell the chunk processor which import column holds which aggregate
                // part, with one entry per part rather than per measurement.
                for (int i = 0; i < starAdapter.Measurements.Length; i++)
                    {
                    MeasurementTypeEnum measurementType = starAdapter.MeasurementTypes[i];
                    if ((measurementType & (MeasurementTypeEnum.Count | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                        {
                        measurementColumns.Add(measurementColumnIndex++);
                        measurementTypes.Add(MeasurementTypeEnum.Count);
                        }
                    if ((measurementType & (MeasurementTypeEnum.Sum | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                        {
                        measurementColumns.Add(measurementColumnIndex++);
                        measurementTypes.Add(MeasurementTypeEnum.Sum);
                        }
                    if ((measurementType & (MeasurementTypeEnum.StdDev | MeasurementTypeEnum.SumOfSquare)) != 0)
                        {
                        measurementColumns.Add(measurementColumnIndex++);
                        measurementTypes.Add(MeasurementTypeEnum.SumOfSquare);
                        }
                    if ((measurementType & MeasurementTypeEnum.Min) == MeasurementTypeEnum.Min)
                        {
                        measurementColumns.Add(measurementColumnIndex++);
                        measurementTypes.Add(MeasurementTypeEnum.Min);
                        }
                    if ((measurementType & MeasurementTypeEnum.Max) == MeasurementTypeEnum.Max)
                        {
                        measurementColumns.Add(measurementColumnIndex++);
                        measurementTypes.Add(MeasurementTypeEnum.Max);
                        }
                    }
                measurementLoader = new LocalStorageMeasurementLoader(this, dbConnection, identifier, importTable, sourceTable, measurementColumns.ToArray(), measurementTypes.ToArray());
                starAdapter.MeasurementObject = measurementLoader;
                }
            else
                {
                dbConnection = measurementLoader.DbConnection;
                }                            
            int columnIndex = 0;
            Object[] importData = new Object[importTable.Columns.Count];
            dimensions = SystemDatatypeConversion.ConvertItems(dimensions);
            // A dimension with a minimum or maximum is rounded by its grouping, then compared. If
            // the value does not implement IComparable, is at or above MaximumValue, or is below
            // MinimumValue, the method returns and the whole row is dropped. Example: minimum 10
            // and maximum 20 keep 10 and 19.9 but drop 20. Hidden dimensions are checked too.
            if (starAdapter.HasDimensionRange)
                {
                for (int i = 0; i < dimensions.Length; i++)
                    {
                    DimensionSpecification dimensionSpecification;
                    if (starAdapter.DimensionSpecifications != null)
                        {
                        dimensionSpecification = starAdapter.DimensionSpecifications[i];
                        }
                    else
                        {
                        dimensionSpecification = null;
                        }
                    if (dimensionSpecification != null)
                        {
                        if (dimensionSpecification.MaximumValue != null || dimensionSpecification.MinimumValue != null)
                            {
                            IComparable rounded = dimensions[i] as IComparable;
                            if (rounded == null)
                                {
                                return;
                                }
                            if (dimensionSpecification.Grouping != null)
                                {
                                rounded = (IComparable)dimensionSpecification.Grouping.RoundObject(rounded);
                                }
                            if (dimensionSpecification.MaximumValue != null && rounded.CompareTo(dimensionSpecification.MaximumValue) >= 0)
                                {
                                return;
                                }
                            if (dimensionSpecification.MinimumValue != null && rounded.CompareTo(dimensionSpecification.MinimumValue) < 0)
                                {
                                return;
                                }
                            }
                        }
                    }
                }
            // Only visible dimensions get a column. A null or DBNull value is written as id 0. Any
            // other value is mapped through that dimension's loader, created on first use with the
            // shared connection.
            for (int i = 0; i < dimensions.Length; i++)
                {
                if (starAdapter.DimensionSpecifications == null || starAdapter.DimensionSpecifications[i] == null || starAdapter.DimensionSpecifications[i].Visible)
                    {
                    Object dimension = dimensions[i];
                    if (dimension != null && !(dimension is DBNull))
                        {
                        FastTable dimensionSourceTable;
                        string dimIdentifier;
                        Object dimOpaque;
                        starAdapter.GetDimensionObject(i, out dimensionSourceTable, out dimIdentifier, out dimOpaque);
                        LocalStorageDimensionLoader dimensionLoader = (LocalStorageDimensionLoader) dimOpaque;
                        if (dimensionLoader == null)
                            {
                            dimensionLoader = new LocalStorageDimensionLoader(this, starAdapter, dbConnection, dimIdentifier, i, dimensionSourceTable);
                            starAdapter.SetDimensionObject(i, dimensionLoader);
                            }
                        importData[columnIndex++] = dimensionLoader.AddDimension(dimensions[i]);
                        }
                    else
                        {
                        importData[columnIndex++] = 0;
                        }
                    }
                }
            values = SystemDatatypeConversion.ConvertItems(values);
            // A null measurement gives count 0, total 0, square 0 and null minimum and maximum, so
            // it adds nothing to the aggregates. A value of 4 with StdDev and Min gives 1, 4, 16
            // and 4. The order mirrors CreateStarMeasurementTable.
            for (int i = 0; i < values.Length; i++)
                {
                MeasurementTypeEnum measurementType = starAdapter.MeasurementTypes[i];
                if (values[i] == null || values[i] is DBNull)
                    {
                    if ((measurementType & (MeasurementTypeEnum.Count | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                        importData[columnIndex++] = 0;
                    if ((measurementType & (MeasurementTypeEnum.Sum | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                        importData[columnIndex++] = 0;
                    if ((measurementType & (MeasurementTypeEnum.StdDev | MeasurementTypeEnum.SumOfSquare)) != 0)
                        importData[columnIndex++] = 0;
                    if ((measurementType & MeasurementTypeEnum.Min) == MeasurementTypeEnum.Min)
                        importData[columnIndex++] = null;
                    if ((measurementType & MeasurementTypeEnum.Max) == MeasurementTypeEnum.Max) 
                        importData[columnIndex++] = null;
                    }
                else
                    {
                    double doubleValue = Convert.ToDouble(values[i]);                    
                    if ((measurementType & (MeasurementTypeEnum.Count | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                        importData[columnIndex++] = 1;
                    if ((measurementType & (MeasurementTypeEnum.Sum | MeasurementTypeEnum.Average | MeasurementTypeEnum.StdDev)) != 0)
                        importData[columnIndex++] = doubleValue;
                    if ((measurementType & (MeasurementTypeEnum.StdDev | MeasurementTypeEnum.SumOfSquare)) != 0)
                        importData[columnIndex++] = doubleValue * doubleValue;
                    if ((measurementType & MeasurementTypeEnum.Min) == MeasurementTypeEnum.Min)
                        importData[columnIndex++] = doubleValue;
                    if ((measurementType & MeasurementTypeEnum.Max) == MeasurementTypeEnum.Max)
                        importData[columnIndex++] = doubleValue;
                    }
                }
            measurementLoader.AddMeasurement(importData);
            // The distinct rows reuse importData cut down to dimensions.Length + 1 entries. They
            // take the dimension ids followed by the distinct value. Their loaders follow the
            // dimension loaders on the adapter.
            if (distinctValues.Length > 0)
                {
                Array.Resize(ref importData, dimensions.Length + 1);
                for (int i = 0; i < distinctValues.Length; i++)
                    {
                    FastTable dimensionSourceTable;
                    string dimensionIdentifier;
                    object opaque;
                    // Distinct loaders are measurement loaders with no part lists, created on
                    // first use with the shared connection.
                    starAdapter.GetDimensionObject(dimensions.Length + i, out dimensionSourceTable, out dimensionIdentifier, out opaque);
                    LocalStorageMeasurementLoader dimensionLoader = (LocalStorageMeasurementLoader)opaque;
                    if (dimensionLoader == null)
                        {
                        dimensionLoader = new LocalStorageMeasurementLoader(this, dbConnection, dimensionIdentifier, dimensionSourceTable, sourceTable, null, null);
                        starAdapter.SetDimensionObject(dimensions.Length + i, dimensionLoader);
                        }
                    importData[dimensions.Length] = distinctValues[i];
                    dimensionLoader.AddMeasurement(importData);
                    }
                }
            }

        public abstract bool CanRefreshObject(string database, string identifier);
        public abstract void RefreshObject(string database, string identifier, bool inAutomation);
        protected abstract void CreateTable(string databaseName, string identifier, IConnection connection, FastTable fastTable, bool dropTable);
        protected abstract void CreateSnapshot(string databaseName, string identifier, IConnection connection, FastTable fastTable);
        public abstract IEnumerable<ILocalObjectInfo> GetAvailableObjects();
        public abstract void DropObject(string identifier);
        protected abstract void SetObjectDefinition(string database, string identifier, IActiveStorageSource source);
        /// <summary>
        /// Passes an empty database name and false for dropTable.
        /// </summary>
        protected virtual void CreateTable(string identifier, IConnection connection, FastTable fastTable)
            {
            CreateTable(string.Empty, identifier, connection, fastTable, false);
            }
        /// <summary>
        /// Ids are non-null uint columns. This default ignores the flag, so dimension, distinct and
        /// fact tables get the same id type.
        /// </summary>
        protected virtual FastColumn CreateDimensionIDColumn(bool measurementTable)
            {
            return new FastColumn(String.Empty, typeof(uint)) { AllowDBNull = false };
            }
        /// <summary>
        /// Every aggregate part is a nullable Double whatever the source type, because
        /// AddMeasurement writes null into the minimum and maximum columns for missing values.
        /// </summary>
        protected virtual FastColumn CreateMeasurementColumn(FastColumn measurementColumn)
            {
            return new FastColumn(measurementColumn.ColumnName, typeof(Double)) { AllowDBNull = true };
            }
        public abstract ToadDataAdapter StarSchemaQuery(ResultStarSchema starSchema, FastColumn[] dimensions, DimensionSpecification[] dimensionSpecifications, FastColumn[] measurements, MeasurementTypeEnum[] measurementTypes);
        public abstract String GetColumnMappedDataType(IConnection connection, FastColumn column);
        /// <summary>
        /// Returns the next TLS name. On first use the counter is seeded with the highest number
        /// among existing objects that match the pattern: with TLS5 and TLS12 present the result is
        /// TLS13. Later calls just increment under the lock. Names that don't match are ignored, so
        /// with none matching the first name is TLS1.
        /// </summary>
        protected virtual string GenerateIdentifier()
            {
            long tryIdentifier;
            lock (this)    
                {
                if (nextIdentifier < 0)
                    {
                    // Initialize the nextIdentifier.
                    nextIdentifier = 0;
                    foreach (ILocalObjectInfo info in GetAvailableObjects())
                        {
                        Match match = parseIdentifier.Match(info.Identifier);
                        if (match.Success)
                            {
                            int intValue = Int32.Parse(match.Groups[1].Value);
                            if (intValue > nextIdentifier)
                                nextIdentifier = intValue;
                            }
                        }
                    }
                tryIdentifier = ++nextIdentifier;
                }
            return string.Concat("TLS", tryIdentifier);
            }
        protected abstract void InitializeLocalStorage(IConnection connection);
        protected abstract void RecordObjectAccess(string identifier);
        protected abstract void RecordCreatedObject(string identifier, string description);
        protected abstract bool ShouldRetryCreate(Exception exc);
        /// <summary>
        /// Joins the primary-key clause, then one non-unique index clause per index column, then
        /// one unique clause per unique column, separated by ", ". It returns null when nothing was
        /// written. Example: key [a], index [b], unique [c] gives the key clause, the index on b
        /// and the unique index on c. first becomes true once any clause is written, so it means a
        /// separator is needed.
        /// </summary>
        protected virtual string CreateExtraColumnScript(FastTable table, List<FastColumn> pkColumns, List<FastColumn> indexColumns, List<FastColumn> uniqueColumns)
            {
            StringBuilder sb = new StringBuilder();
            bool first = false;
            if (pkColumns != null && pkColumns.Count > 0)
                {
                first = true;
                sb.Append(CreateObjectPrimaryKey(pkColumns));
                }
            if (indexColumns != null)
                {
                foreach (FastColumn column in indexColumns)
                    {
                    if (first)
                        {
                        sb.Append(", ");
                        }
                    else
                        {
                        first = true;
                        }
                    sb.Append(CreateObjectIndex(false, column));
                    }
                }
            if (uniqueColumns != null)
                {
                foreach (FastColumn column in uniqueColumns)
                    {
                    if (first)
                        {
                        sb.Append(", ");
                        }
                    else
                        {
                        first = true;
                        }
                    sb.Append(CreateObjectIndex(true, column));
                    }
                }
            if (sb.Length > 0)
                return sb.ToString();
            return null;
            }
        protected abstract string CreateObjectColumn(IConnection connection, FastTable table, FastColumn column);
        protected virtual string CreateExtraTableScript(FastTable table)
            {
            return null;
            }
        protected abstract string CreateObjectIndex(bool unique, FastColumn indexColumn);
        protected abstract string CreateObjectPrimaryKey(List<FastColumn> columns);
        /// <summary>
        /// Import tables take the converted column types of the source. LoadImportRow converts each
        /// set of values into that shape and adds the row as accepted.
        /// </summary>
        protected virtual FastTable CreateImportFastTable(FastTable source)
            {
            return (FastTable) SystemDatatypeConversion.DatatypeCreateFastTable(source);
            }
        protected virtual void LoadImportRow(FastTable sourceTable, FastTable targetTable, Object[] itemArray)
            {
            targetTable.AddRowAccepted(SystemDatatypeConversion.DatatypeLoadFastRow(targetTable, sourceTable, itemArray));
            }
        protected abstract void ProcessLoadChunk(string identifier, IDbConnection dbConnection, FastTable importTable, FastTable sourceTable, int[] measurementColumns, MeasurementTypeEnum[] measurementTypes);
        /// <summary>
        /// Queues a statement for loadSql. The first call starts the worker; later calls wake it.
        /// With more than maxPendingChunks entries queued, the caller waits once, with the monitor
        /// released, until the worker pulses. Errors are stored on the given table, not thrown to
        /// the caller.
        /// </summary>
        protected void ScheduleChunkSql(IDbConnection dbConnection, String sql, FastTable importTable)
            {
            lock(scheduledSql)
                {
                ScheduledSql scheduled = new ScheduledSql(dbConnection, sql, importTable);
                scheduledSql.Add(scheduled);
                if (scheduledSqlThread == null)
                    {
                    scheduledSqlThread = Plugin.Plugin.CreateThread(new ThreadStart(loadSql));
                    scheduledSqlThread.Start();
                    }
                else
                    {
                    Monitor.PulseAll(scheduledSql);
                    }
                if (scheduledSql.Count > maxPendingChunks)
                    {
                    Monitor.Wait(scheduledSql);
                    }
                }
            }

        /// <summary>
        /// Stores the exception on the table under "ScheduledException", replacing any earlier one.
        /// It is also shown through NotificationManager unless HideScheduledExceptions has marked
        /// the table. A hidden error can still be read with GetScheduledException.
        /// </summary>
        protected void AddScheduledException(Boolean show, FastTable importTable, Exception exc)
            {
            if (show && !importTable.ExtendedProperties.ContainsKey("DelayScheduledExceptions"))
                {
                NotificationManager.Exception(this, exc);
                }
            importTable.ExtendedProperties["ScheduledException"] = exc;
            }

        public void HideScheduledExceptions(FastTable importTable)
            {
            importTable.ExtendedProperties["DelayScheduledExceptions"] = true;
            }

        /// <summary>
        /// Reads and removes the stored exception, so a later call finds nothing until another
        /// failure is stored.
        /// </summary>
        public Exception GetScheduledException(FastTable importTable)
            {
            Exception exc = importTable.ExtendedProperties["ScheduledException"] as Exception;
            importTable.ExtendedProperties.Remove("ScheduledException");
            return exc;
            }

        /// <summary>
        /// One queued statement, the connection it must run on, and the table that receives any
        /// error.
        /// </summary>
        class ScheduledSql
            {
            public IDbConnection DbConnection;
            public String Sql;
            public FastTable Table;

            public ScheduledSql(IDbConnection dbConnection, String sql, FastTable table)
                {
                DbConnection = dbConnection;
                Sql = sql;
                Table = table;
                }
            }

        /// <summary>
        /// Worker loop for the SQL queue. It holds the monitor except while running a statement,
        /// and pulses on every pass so waiting producers and SyncChunkLoading can check again. An
        /// entry is removed only after it has run, so a count above zero means work is still
        /// pending. The thread ends only when it wakes with an empty queue after scheduledSqlDone
        /// was set.
        /// </summary>
        private void loadSql()
            {
            try
                {
                Monitor.Enter(scheduledSql);
                for (; ; )
                    {
                    Monitor.PulseAll(scheduledSql);
                    while (scheduledSql.Count == 0)
                        {
                        Monitor.Wait(scheduledSql);
                        if (scheduledSqlDone)
                            {
                            scheduledSqlThread = null;
                            Monitor.PulseAll(scheduledSql);
                            Monitor.Exit(scheduledSql);
                            return;
                            }
                        }
                    // A done request is cleared as soon as the worker takes on new work.
                    scheduledSqlDone = false;
                    ScheduledSql scheduled = scheduledSql[0];
                    Monitor.Exit(scheduledSql);
                    try
                        {
                        // The statement runs on the entry's own connection. A failure is stored on
                        // the entry's table and the loop goes on with the next entry.
                        Connection.Execute(scheduled.DbConnection, scheduled.Sql);
                        }
                    catch (Exception exc)
                        {
                        AddScheduledException(true, scheduled.Table, exc);
                        }
                    Monitor.Enter(scheduledSql);
                    scheduledSql.RemoveAt(0);
                    }
                }
            catch (Exception exc)
                {
                // Only an error outside the handling of a single entry reaches this catch and ends
                // the thread.
                NotificationManager.Exception(this, exc);
                }
            }

        /// <summary>
        /// Arguments for one ProcessLoadChunk call. The measurement arrays are null for plain and
        /// dimension loads.
        /// </summary>
        class ScheduledChunk
            {
            public string Identifier;
            public IDbConnection DbConnection;
            public FastTable ImportTable;
            public FastTable SourceTable;
            public int[] MeasurementColumns;
            public MeasurementTypeEnum[] MeasurementTypes;

            public ScheduledChunk(string identifier, IDbConnection dbConnection, FastTable importTable, FastTable sourceTable, int[] measurementColumns, MeasurementTypeEnum[] measurementTypes)
                {
                Identifier = identifier;
                DbConnection = dbConnection;
                ImportTable = importTable;
                SourceTable = sourceTable;
                MeasurementColumns = measurementColumns;
                MeasurementTypes = measurementTypes;
                }
            }

        /// <summary>
        /// Same protocol as loadSql. Errors are stored on SourceTable, so every chunk of one load
        /// reports to the table that was loaded.
        /// </summary>
        private void loadChunks()
            {
            try
                {
                Monitor.Enter(scheduledChunks);
                for (; ; )
                    {
                    Monitor.PulseAll(scheduledChunks);
                    while (scheduledChunks.Count == 0)
                        {
                        Monitor.Wait(scheduledChunks);
                        if (scheduledChunkDone)
                            {
                            scheduledChunkThread = null;
                            Monitor.PulseAll(scheduledChunks);
                            Monitor.Exit(scheduledChunks);
                            return;
                            }
                        }
                    scheduledChunkDone = false;
                    ScheduledChunk scheduled = scheduledChunks[0];
                    Monitor.Exit(scheduledChunks);
                    try
                        {
                        ProcessLoadChunk(scheduled.Identifier, scheduled.DbConnection, scheduled.ImportTable, scheduled.SourceTable, scheduled.MeasurementColumns, scheduled.MeasurementTypes);
                        }
                    catch (Exception exc)
                        {
                        // Passing true means the failure is also shown unless
                        // HideScheduledExceptions marked the source table.
                        AddScheduledException(true, scheduled.SourceTable, exc);
                        }
                    Monitor.Enter(scheduledChunks);
                    scheduledChunks.RemoveAt(0);
                    }
                }
            catch (Exception exc)
                {
                NotificationManager.Exception(this, exc);
                }
            }

        /// <summary>
        /// Waits until both workers have drained their queues and exited. For each queue it waits
        /// for it to empty, sets the done flag, wakes the idle worker and waits for it to clear its
        /// thread field and pulse back. Chunks are drained first, so statements queued through
        /// ScheduleChunkSql while chunks run are also waited for. Both queues belong to the
        /// provider, so this also waits for work from other loads.
        /// </summary>
        protected virtual void SyncChunkLoading()
            {
            lock (scheduledChunks)
                {
                while (scheduledChunkThread != null)
                    {
                    while (scheduledChunks.Count > 0)
                        {
                        Monitor.Wait(scheduledChunks);
                        }
                    scheduledChunkDone = true;
                    Monitor.PulseAll(scheduledChunks);
                    Monitor.Wait(scheduledChunks);
                    }
                }
            lock (scheduledSql)
                {
                while (scheduledSqlThread != null)
                    {
                    while (scheduledSql.Count > 0)
                        {
                        Monitor.Wait(scheduledSql);
                        }
                    scheduledSqlDone = true;
                    Monitor.PulseAll(scheduledSql);
                    Monitor.Wait(scheduledSql);
                    }
                }
            }

        /// <summary>
        /// Starting, waking and backpressure work as in ScheduleChunkSql. Callers must not add rows
        /// to importTable afterwards, which is why every caller switches to a clone.
        /// </summary>
        protected virtual void AsyncLoadChunk(string identifier, IDbConnection dbConnection, FastTable importTable, FastTable sourceTable, int[] measurementColumns, MeasurementTypeEnum[] measurementTypes)
            {
            lock (scheduledChunks)
                {
                ScheduledChunk scheduled = new ScheduledChunk(identifier, dbConnection, importTable, sourceTable, measurementColumns, measurementTypes);
                scheduledChunks.Add(scheduled);
                if (scheduledChunkThread == null)
                    {
                    scheduledChunkThread = Plugin.Plugin.CreateThread(new ThreadStart(loadChunks));
                    scheduledChunkThread.Start();
                    }
                else
                    {
                    Monitor.PulseAll(scheduledChunks);
                    }
                if (scheduledChunks.Count > maxPendingChunks)
                    {
                    Monitor.Wait(scheduledChunks);
                    }
                }
            }

        /// <summary>
        /// An IAsyncResult that copies a FastTable into local storage on its own thread. It copies
        /// the rows already present, then rows the adapter fetches later through its PrePostProcess
        /// event. SignalDone ends the load once: it flushes and drains the queues, releases the
        /// connection and sets adapter to null, which IsCompleted reports.
        /// </summary>
        class LocalStorageBackgroundLoader : IAsyncResult
            {
            private readonly IConnection connection;
            private readonly bool destructive;
            private readonly string identifier;
            private readonly string databaseName;
            private readonly string tableName;
            private readonly BaseLocalStorageProvider provider;
            private readonly FastTable sourceTable;
            private IDbConnection dbConnection;
            private IActiveStorageSource adapter;
            private FastTable importTable;
            private long rowsRead;
            private AutoResetEvent waitHandle;
            private SimpleBackgroundTask task;
            private BackgroundProcess process;
            private bool notifyOnComplete;
            public LocalStorageBackgroundLoader(string identifier, FastTable sourceTable, IActiveStorageSource adapter, BaseLocalStorageProvider provider, bool destructive)
                {
                this.provider = provider; 
                this.sourceTable = sourceTable;
                // The single-name form quotes only the identifier. The other constructors quote
                // the database and identifier and join them with a dot.
                this.identifier = provider.Connection.Scheme.Quote(provider.Connection, identifier, true);
                this.adapter = adapter;
                this.destructive = destructive;
                provider.SetObjectDefinition(databaseName, identifier, adapter);
                this.connection = provider.Connection;
                // The background task shows progress for the initial copy. It is disposed when
                // that copy ends or in SignalDone.
                task = new SimpleBackgroundTask("Loading data from table into local storage");
                process = new BackgroundProcess(task);
                this.notifyOnComplete = false;
                this.importTable = provider.CreateImportFastTable(sourceTable);
                // The thread starts last because LoadInitial reads every field set above.
                Thread thread = Plugin.Plugin.CreateThread(new ThreadStart(LoadInitial));
                thread.Start();
                }
            public LocalStorageBackgroundLoader(string databaseName, string identifier, FastTable sourceTable, IActiveStorageSource adapter, BaseLocalStorageProvider provider, bool destructive)
                {
                this.provider = provider;
                this.sourceTable = sourceTable;
                this.identifier = String.Format("{0}.{1}", provider.Connection.Scheme.Quote(provider.Connection, databaseName, true), provider.Connection.Scheme.Quote(provider.Connection, identifier, true));
                this.adapter = adapter;
                this.destructive = destructive;
                provider.SetObjectDefinition(databaseName, identifier, adapter);
                this.connection = provider.Connection;
                task = new SimpleBackgroundTask("Loading data from table into local storage");
                process = new BackgroundProcess(task);
                this.notifyOnComplete = false;
                this.importTable = provider.CreateImportFastTable(sourceTable);
                Thread thread = Plugin.Plugin.CreateThread(new ThreadStart(LoadInitial));
                thread.Start();
                }
            public LocalStorageBackgroundLoader(string databaseName, string identifier, FastTable sourceTable, IActiveStorageSource adapter, BaseLocalStorageProvider provider, bool destructive, bool notifyOnComplete)
                {
                this.provider = provider;
                this.sourceTable = sourceTable;
                this.databaseName = databaseName;
                this.tableName = identifier;
                this.identifier = String.Format("{0}.{1}", provider.Connection.Scheme.Quote(provider.Connection, databaseName, true), provider.Connection.Scheme.Quote(provider.Connection, identifier, true));
                this.adapter = adapter;
                this.destructive = destructive;
                this.notifyOnComplete = notifyOnComplete;
                provider.SetObjectDefinition(databaseName, identifier, adapter);
                this.connection = provider.Connection;
                task = new SimpleBackgroundTask("Loading data from table into local storage");
                process = new BackgroundProcess(task);
                this.importTable = provider.CreateImportFastTable(sourceTable);
                Thread thread = Plugin.Plugin.CreateThread(new ThreadStart(LoadInitial));
                thread.Start();
                }
            /// <summary>
            /// Copies the existing rows in chunks while holding the source table's lock. TotalSteps
            /// comes from the adapter's row count when there is an adapter. With destructive set,
            /// the source rows are cleared once copied. Any failure is stored on the source table,
            /// the buffered rows are discarded and completion is still signalled.
            /// </summary>
            private void LoadInitial()
                {
                try
                    {
                    lock (sourceTable)
                        {
                        dbConnection = connection.Db(ConnectionType.NewConnection);
                        try
                            {
                            FastRowCollection rows = sourceTable.Rows;
                            task.TotalSteps = adapter != null ? adapter.RowsRead : rows.Count;
                            if (adapter != null)
                                {
                                // Handlers lock args.Table. Subscribing while this lock is held
                                // makes handlers for this table wait until the existing rows are
                                // copied.
                                adapter.PrePostProcess += new ToadDataAdapter.PrePostProcessHandler(adapter_PrePostProcess);
                                }
                            foreach (FastRow row in rows)
                                {
                                task.FinishedSteps++;
                                provider.LoadImportRow(sourceTable, importTable, row.ItemArray);
                                if (importTable.Rows.Count == provider.ImportChunkSize)
                                    {
                                    provider.AsyncLoadChunk(identifier, dbConnection, importTable, sourceTable, null, null);
                                    rowsRead += importTable.Rows.Count;
                                    importTable = importTable.Clone();
                                    }
                                }
                            // From here on, rows arriving through PrePostProcess no longer add to
                            // FinishedSteps.
                            task.TotalSteps = -1;
                            if (destructive)
                                sourceTable.Rows.Clear();
                            }
                        catch
                            {
                            connection.Release(dbConnection);
                            throw;
                            }
                        if (process != null)
                            {
                            process.Dispose();
                            process = null;
                            }
                        if (adapter != null)
                            adapter.Done += new EventHandler(adapter_Done);
                        // With no adapter, or one that is no longer alive, the load completes
                        // here. Otherwise Done or PrePostProcess completes it later.
                        if (adapter == null || !adapter.IsAlive)
                            {
                            SignalDone();
                            }
                        else if (adapter != null && adapter.IsAlive)
                            {
                            // Sets adapter.ReadRows to -1 while the load stays open for rows the
                            // adapter delivers later.
                            adapter.ReadRows = -1;
                            }
                        }
                    }
                catch (Exception exc)
                    {
                    provider.AddScheduledException(true, sourceTable, exc);
                    // Discarding the buffer keeps SignalDone from queueing rows after a failed
                    // copy.
                    importTable.Clear();
                    SignalDone();
                    }
                }

            #region IAsyncResult Members
            /// <summary>
            /// True once SignalDone has cleared adapter.
            /// </summary>
            public bool IsCompleted
                {
                get 
                    {
                    lock (importTable)
                        {
                        return adapter == null;
                        }
                    }
                }
            /// <summary>
            /// Created on demand. If the load has already finished it starts signalled, so a late
            /// waiter does not block. SignalDone sets it if it exists.
            /// </summary>
            public WaitHandle AsyncWaitHandle
                {
                get 
                    {
                    lock (importTable)
                        {
                        if (waitHandle == null)
                            {
                            waitHandle = new AutoResetEvent(adapter == null);
                            }
                        return waitHandle;
                        }
                    }
                }
            public object AsyncState
                {
                get 
                    {
                    return rowsRead;
                    }
                }
            /// <summary>
            /// Always false, even when the load finishes during construction.
            /// </summary>
            public bool CompletedSynchronously
                {
                get 
                    {
                    return false;
                    }
                }
            #endregion
            
            /// <summary>
            /// Runs at most once, because it clears dbConnection at the end and does nothing when
            /// it is already null. Later calls from Done, PrePostProcess or the error path are
            /// therefore ignored. When notifyOnComplete is set it finally calls NotifyDone, through
            /// BeginInvoke when off the UI thread.
            /// </summary>
            private void SignalDone()
                {
                lock (this)
                    {
                    if (dbConnection != null)
                        {
                        if (waitHandle != null)
                            {
                            waitHandle.Set();
                            }
                        if (adapter != null)
                            {
                            adapter.PrePostProcess -= new ToadDataAdapter.PrePostProcessHandler(adapter_PrePostProcess);
                            adapter.Done -= new EventHandler(adapter_Done);
                            }
                        if (importTable.Rows.Count > 0)
                            {
                            // Flushes the partial last chunk; rowsRead then includes every row
                            // queued by this loader.
                            provider.AsyncLoadChunk(identifier, dbConnection, importTable, sourceTable, null, null);
                            rowsRead += importTable.Rows.Count;
                            }
                        // Waits for all queued chunks and SQL before the connection they run on is
                        // released.
                        provider.SyncChunkLoading();
                        connection.Release(dbConnection);
                        adapter = null;
                        dbConnection = null;
                        if (process != null)
                            {
                            process.Dispose();
                            process = null;
                            }
                        // Without notifyOnComplete the method ends here.
                        if (!notifyOnComplete)
                            {
                            return;
                            }
                        if (Global.InvokeRequired)
                        {
                            Global.BeginInvoke(new MethodInvoker(NotifyDone));
                        } 
                        else
                        {
                            NotifyDone();    
                        }
                       
                        }
                    }
                }

            private void NotifyDone()
            {
                provider.NotifyDone(databaseName, tableName);
            }

            /// <summary>
            /// Takes the import table lock, which IsCompleted and AsyncWaitHandle also take, so
            /// completion cannot run while either is being read.
            /// </summary>
            void adapter_Done(object sender, EventArgs e)
                {
                if (importTable != null)
                    {
                    lock (importTable)
                        {
                        SignalDone();
                        }
                    }
                }
            /// <summary>
            /// Called for each row the adapter processes. An event for a different table ends this
            /// load. Rows for the source table are converted and chunked as in LoadInitial. With
            /// destructive set, args.Data is set to null once the row is copied.
            /// </summary>
            void adapter_PrePostProcess(object sender, ToadDataAdapter.PrePostProcessArgs args)
                {
                lock (args.Table)
                    {
                    if (args.Table != sourceTable)
                        {
                        SignalDone();
                        }
                    else
                        {
                        if (task.TotalSteps >= 0)
                            task.FinishedSteps++;
                        provider.LoadImportRow(sourceTable, importTable, args.Data);
                        if (importTable.Rows.Count == provider.ImportChunkSize)
                            {
                            provider.AsyncLoadChunk(identifier, dbConnection, importTable, sourceTable, null, null);
                            rowsRead += importTable.Rows.Count;
                            importTable = importTable.Clone();
                            }
                        if (destructive)
                            {
                            args.Data = null;
                            }
                        }
                    }
                }
            }

        /// <summary>
        /// Turns dimension values into numeric ids and writes id and value rows to the dimension
        /// table. While the map is complete, ids come only from memory, starting at 1. After a
        /// chunk flush with more than MaxDimensionDictionary entries the map is cleared. From then
        /// on values are looked up in the stored table by query, and a value with no matching row
        /// takes the next id from the counter.
        /// </summary>
        class LocalStorageDimensionLoader : IDisposable
            {
            private readonly StarSchemaAdapter adapter;
            private readonly IDbConnection dbConnection;
            private readonly int dimensionIndex;
            private readonly string identifier;
            private FastTable importTable;
            private FastTable sourceTable;
            private readonly BaseLocalStorageProvider provider;
            private Dictionary<object, long> dictionary;
            private IDbCommand command;
            private bool completeDictionary;
            private long id = 0;

            public LocalStorageDimensionLoader(BaseLocalStorageProvider provider, StarSchemaAdapter adapter, IDbConnection dbConnection, string identifier, int dimensionIndex, FastTable sourceTable)
                {
                this.provider = provider;
                this.dbConnection = dbConnection;
                this.identifier = identifier;
                this.dimensionIndex = dimensionIndex;
                this.adapter = adapter;
                this.sourceTable = sourceTable;
                completeDictionary = true;
                importTable = provider.CreateImportFastTable(sourceTable);
                dictionary = new Dictionary<object, long>();
                }

            /// <summary>
            /// Values are first rounded by the adapter for this dimension, so values that round
            /// together share one id. Example: in complete mode, values A, B, A get ids 1, 2 and 1.
            /// </summary>
            public long AddDimension(Object value)
                {
                value = adapter.RoundDimension(dimensionIndex, value);
                long valueId;
                if (completeDictionary)
                    {
                    if (!dictionary.TryGetValue(value, out valueId))
                        {
                        valueId = ++id;
                        dictionary[value] = valueId;
                        }
                    }
                else if (!dictionary.TryGetValue(value, out valueId))
                    {
                    if (command == null)
                        {
                        // The lookup command is built on first use and reused for every later
                        // query until Dispose.
                        command = provider.CreateMeasurementIdCommand(dbConnection, identifier, importTable);
                        }
                    IDataParameter parameter = (IDataParameter) command.Parameters[0];
                    // A parameter typed Object, as CreateMeasurementIdCommand sets it up, gets its
                    // value through the connection's AssignParameterValue. Any other type is
                    // assigned directly.
                    if (parameter.DbType == DbType.Object)
                        {
                        ((Connection) this.provider.Connection).AssignParameterValue(parameter, value);
                        }
                    else
                        {
                        parameter.Value = value;
                        }
                    IDataReader reader = command.ExecuteReader();
                    try
                        {
                        if (reader.Read())
                            {
                            // Reads the id, which the query selects as its first column.
                            valueId = reader.GetInt64(0);
                            }
                        else
                            {
                            valueId = ++id;
                            }
                        }
                    finally
                        {
                        if (reader != null)
                            {
                            reader.Dispose();
                            }
                        }
                    }
                provider.LoadImportRow(this.importTable, this.importTable, new object[]{valueId, value});
                if (importTable.Rows.Count == provider.ImportChunkSize)
                    {
                    provider.AsyncLoadChunk(identifier, dbConnection, importTable, sourceTable, null, null);
                    importTable = importTable.Clone();
                    // The switch to query mode is checked only when a chunk is flushed, so the map
                    // may grow up to one chunk past the limit.
                    if (completeDictionary && dictionary.Count > provider.MaxDimensionDictionary)
                        {
                        completeDictionary = false;
                        dictionary.Clear();
                        }
                    }
                return valueId;
                }
                
            #region IDisposable Members
            /// <summary>
            /// Flushes the partial chunk, waits for all queued work and disposes the lookup
            /// command. The shared connection is left for FinishStarObjectLoad to commit and
            /// release.
            /// </summary>
            public void Dispose()
                {
                if (importTable.Rows.Count > 0)
                    {
                    provider.AsyncLoadChunk(identifier, dbConnection, importTable, sourceTable, null, null);
                    }
                provider.SyncChunkLoading();
                if (command != null)
                    {
                    command.Dispose();
                    }
                }
            #endregion
            }

        /// <summary>
        /// Buffers fact rows, or distinct rows when built with null part lists, and queues each
        /// full chunk with its part mapping. DbConnection exposes the shared connection so
        /// FinishStarObjectLoad can commit and release it.
        /// </summary>
        class LocalStorageMeasurementLoader : IDisposable
            {
            private readonly IDbConnection dbConnection;
            private readonly string identifier;
            private FastTable importTable;
            private FastTable sourceTable;
            private readonly int[] measurementColumns;
            private readonly MeasurementTypeEnum[] measurementTypes;
            private readonly BaseLocalStorageProvider provider;

            public LocalStorageMeasurementLoader(BaseLocalStorageProvider provider, IDbConnection dbConnection, string identifier, FastTable importTable, FastTable sourceTable, int[] measurementColumns, MeasurementTypeEnum[] measurementTypes)
                {
                this.dbConnection = dbConnection;
                this.provider = provider;
                this.identifier = identifier;
                this.importTable = importTable;
                this.sourceTable = sourceTable;
                this.measurementColumns = measurementColumns;
                this.measurementTypes = measurementTypes;
                }

            public IDbConnection DbConnection
                {
                get
                    {
                    return dbConnection;
                    }
                }

            public void AddMeasurement(object[] importData)
                {
                this.provider.LoadImportRow(this.importTable, this.importTable, importData);
                // A full chunk is queued with the part mapping, and later rows go into a clone.
                if (importTable.Rows.Count == provider.ImportChunkSize)
                    {
                    provider.AsyncLoadChunk(identifier, dbConnection, importTable, sourceTable, measurementColumns, measurementTypes);
                    importTable = importTable.Clone();
                    }
                }
                
            #region IDisposable Members
            /// <summary>
            /// Flushes the rest and waits for all queued work. Disposing does not commit.
            /// </summary>
            public void Dispose()
                {
                if (importTable.Rows.Count > 0)
                    {
                    provider.AsyncLoadChunk(identifier, dbConnection, importTable, sourceTable, measurementColumns, measurementTypes);
                    }
                provider.SyncChunkLoading();
                }
            #endregion
            }

        #region Async Chunk Processing

        /// <summary>
        /// Builds a query that selects column 0 (the id) where column 1 (the value) equals the
        /// parameter, against the object resolved without recording an access. Column names are
        /// quoted only when the scheme requires it. If the command holds no parameter, one named
        /// through ParameterName(":f1") is added. Either way the parameter is typed Object, so
        /// AddDimension passes values through AssignParameterValue.
        /// </summary>
        protected virtual IDbCommand CreateMeasurementIdCommand(IDbConnection dbConnection, string identifier, FastTable importTable)
            {
            FastColumn column = importTable.Columns[0];
            String columnName = column.ColumnName;
            if (Connection.Scheme.NeedsQuoteInSql(Connection, columnName))
                {
                columnName = Connection.Scheme.Quote(Connection, columnName, true);
                }
            FastColumn column2 = importTable.Columns[1];
            String columnName2 = column2.ColumnName;
            if (Connection.Scheme.NeedsQuoteInSql(Connection, columnName2))
                {
                columnName2 = Connection.Scheme.Quote(Connection, columnName2, true);
                }
            IDbCommand command = Connection.CreateCommand(dbConnection, String.Format("SELECT {0} FROM {1} WHERE {2} = {3}", 
                columnName,
                IdentifierToObject(identifier, false),
                columnName2,
                connection.ParameterName(":f1")));
            if (command.Parameters.Count == 0)
                {
                IDataParameter parameter = Connection.CreateParameter(null, null);
                parameter.ParameterName = Connection.ParameterName(":f1");
                parameter.DbType = DbType.Object;
                command.Parameters.Add(parameter);
                }
            else
                {
                ((IDataParameter)command.Parameters[0]).DbType = DbType.Object;
                }
            return command;
            }

        #endregion

        #region NotifyDone

        /// <summary>
        /// Runs after a background load made with notifyOnComplete. The TRL type is SNAPSHOT when
        /// CanRefreshObject reports the target as refreshable, and TABLE otherwise. It is given to
        /// the confirmation control shown in the export-finished dialog.
        /// </summary>
        protected virtual void NotifyDone(String databaseName, String tableName)
            {
            bool snapShot = this.CanRefreshObject(databaseName, tableName);
            ITrl trl = TrlScheme.CreateTrl(snapShot ? "SNAPSHOT" : "TABLE", databaseName, tableName, this.Connection);
            LocalStorageConfirmationControl control = new LocalStorageConfirmationControl();
            control.Trl = trl;
            ConfirmationForm.Show(
                Confirmations.ExportFinished, 
                ConfirmationButtons.OK, 
                SystemIcons.Exclamation, 
                Global.ApplicationTitle, 
                Global.GetString(typeof(BaseLocalStorageProvider), String.Format("Data was exported successfully to '{0}.{1}' in Local Storage.", databaseName, tableName)), 
                null, 
                control);
            }
        #endregion
        }
    }
