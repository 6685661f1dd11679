/*
 * Builds and keeps a star-schema description of a query result: numeric columns become
 * measurements, and date columns and string columns with repeating values become dimensions. A
 * StarSchemaAdapter stores them in LocalStorage.Provider. The constructor samples the running
 * fetch, classifies the columns, and then either warns or starts the adapter. adapter_Done records
 * the created object identifiers, the provider id and the clean flag, then raises RefreshDone.
 * Refresh and RefreshAuto rerun the saved query, and adapter_SchemaReady drops the old objects and
 * builds new ones once the new table's schema is known. Changing dimensions or measurements
 * disposes any running adapter and clears clean.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Quest.Toad.Db;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Plugin;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.LocalStorage
{
    [Serializable]
    public class ResultStarSchema : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Raised from adapter_Done only when the current StarSchemaAdapter finishes. The backing
        /// field is NonSerialized, so subscriptions do not survive serialization.
        /// </summary>
        public event EventHandler RefreshDone
        {
            add { refreshDone += value; }
            remove { refreshDone -= value; }
        }

        /// <summary>
        /// The number of rows the constructor waits for, and the most rows it samples when checking
        /// whether a string column repeats.
        /// </summary>
        private const int MinCount = 1000;

        private bool init = true;

        private readonly IConnectMediator mediator;
        private readonly string defaultSchema;

        private readonly string query;
        /// <summary>
        /// Set true only in adapter_Done and cleared by every configuration change or new schema.
        /// Clean also requires providerId to match the current provider.
        /// </summary>
        private bool clean = false;

        private FastColumn[] columns;

        private string[] dimensionIdentifiers;
        private FastColumn[] dimensions;

        private string[] distinctIdentifiers;
        private FastColumn[] distinctMeasurements;

        /// <summary>
        /// Identifiers of the objects created in the provider, copied from the finished adapter.
        /// Remove drops them by these names.
        /// </summary>
        private string measurementIdentifier;

        private FastColumn[] measurements;
        private MeasurementTypeEnum[] measurementTypes;

        private DimensionSpecification[] dimensionSpecifications;

        private string name;

        /// <summary>
        /// The provider ID at the time the objects were created. Remove and Clean compare it with
        /// LocalStorage.ProviderID.
        /// </summary>
        private int providerId;
        private string connectionType;

        [NonSerialized]
        private EventHandler refreshDone;

        /// <summary>
        /// The StarSchemaAdapter currently building provider objects, or null when idle. IsAlive is
        /// true only while one is running.
        /// </summary>
        [NonSerialized]
        private StarSchemaAdapter activeAdapter;

        /// <summary>
        /// The query adapter started by Refresh or RefreshAuto. It is held here until its schema is
        /// ready and it is handed to a StarSchemaAdapter.
        /// </summary>
        [NonSerialized]
        private ToadDataAdapter adapter;

        public string Query
        {
            get { return query; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public bool IsAlive
        {
            get { return this.activeAdapter != null; }
        }

        public FastColumn[] Columns
        {
            get { return columns; }
        }

        public FastColumn[] Dimensions
        {
            get { return dimensions; }
        }

        public DimensionSpecification[] DimensionSpecifications
        {
            get { return dimensionSpecifications; }
        }

        /// <summary>
        /// New dimensions invalidate the stored objects, so clean is cleared and both adapters are
        /// disposed and nulled. A Done event arriving later from the disposed StarSchemaAdapter
        /// then no longer matches activeAdapter and changes no state. Existing provider objects are
        /// not dropped here; Remove runs when a later refresh reaches adapter_SchemaReady.
        /// </summary>
        public void SetDimensions(FastColumn[] dimensions, DimensionSpecification[] specifications)
        {
            this.dimensions = dimensions;
            this.dimensionSpecifications = specifications;

            clean = false;

            if (adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }

            if (activeAdapter != null)
            {
                activeAdapter.Dispose();
                activeAdapter = null;
            }
        }

        public FastColumn[] Measurements
        {
            get { return measurements; }
        }

        public MeasurementTypeEnum[] MeasurementTypes
        {
            get { return measurementTypes; }
        }

        /// <summary>
        /// Same invalidation as SetDimensions: clean is cleared and any running adapters are
        /// disposed and forgotten.
        /// </summary>
        public void SetMeasurements(FastColumn[] measurements, MeasurementTypeEnum[] measurementTypes)
        {
            this.measurements = measurements;
            this.measurementTypes = measurementTypes;

            clean = false;

            if (adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }

            if (activeAdapter != null)
            {
                activeAdapter.Dispose();
                activeAdapter = null;
            }
        }

        public FastColumn[] DistinctMeasurements
        {
            get { return distinctMeasurements; }
            // Assigning distinct measurements invalidates the schema exactly as SetDimensions and
            // SetMeasurements do.
            set
            {
                distinctMeasurements = value;

                clean = false;

                if (adapter != null)
                {
                    adapter.Dispose();
                    adapter = null;
                }

                if (activeAdapter != null)
                {
                    activeAdapter.Dispose();
                    activeAdapter = null;
                }
            }
        }

        public string[] DimensionIdentifiers
        {
            get { return dimensionIdentifiers; }
        }

        public string[] DistinctIdentifiers
        {
            get { return distinctIdentifiers; }
        }

        public string MeasurementIdentifier
        {
            get { return measurementIdentifier; }
        }

        /// <summary>
        /// Reports whether the star schema is placed in the current Provider and has
        /// not been changed since it was last placed.
        /// </summary>
        public bool Clean
        {
            // Both the flag and the provider must match. After the provider changes, for example,
            // this returns false even though clean is still true.
            get { return (providerId == LocalStorage.ProviderID) && clean; }
        }

        public bool Init
        {
            get { return init; }
            set { init = value; }
        }

        /// <summary>
        /// Reruns the saved query after discarding any running adapters. Bind values come from
        /// Global.StatementParameters for the query, and the fill runs in the background.
        /// Rebuilding continues in adapter_SchemaReady.
        /// </summary>
        public void Refresh()
        {
            if (this.adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }

            if (this.activeAdapter != null)
            {
                activeAdapter.Dispose();
                activeAdapter = null;
            }

            // If no connection is returned, nothing starts, and the old adapters are already gone.
            Connection con = ConnectionFacade.GetConnection((ConnectMediator)mediator, true);

            if (con != null)
            {
                object[] binds = Global.StatementParameters(con, query);

                adapter = con.AdapterSpecialExecute(ConnectionType.Data, query, binds);

                // For connections that are not heterogeneous, the adapter's own database
                // connection is switched to the schema saved with the result.
                if (defaultSchema != null && !con.Capabilities.Heterogeneous)
                {
                    con.ChangeSchema(adapter.DbDataAdapter.SelectCommand.Connection, defaultSchema);
                }

                // SchemaReady is what moves the rebuild into the provider; Done only disposes an
                // adapter that was never handed over.
                adapter.SchemaReady += new FastTableHandler(adapter_SchemaReady);
                adapter.FillBackground();
                adapter.Done += new EventHandler(toadAdapter_Done);
            }
        }

        public Quest.Toad.Db.Connection GetConnection()
        {
            return ConnectionFacade.GetConnection((ConnectMediator)mediator, true);
        }

        /// <summary>
        /// Same as Refresh, but uses the caller's bind values and a synchronous Fill instead of
        /// FillBackground.
        /// </summary>
        public void RefreshAuto(object[] binds)
        {
            if (this.adapter != null)
            {
                adapter.Dispose();
                adapter = null;
            }

            if (this.activeAdapter != null)
            {
                activeAdapter.Dispose();
                activeAdapter = null;
            }

            Connection con = ConnectionFacade.GetConnection((ConnectMediator)mediator, true);

            if (con != null)
            {
                this.adapter = con.AdapterSpecialExecute(ConnectionType.Data, query, binds);

                if (defaultSchema != null && !con.Capabilities.Heterogeneous)
                {
                    con.ChangeSchema(adapter.DbDataAdapter.SelectCommand.Connection, defaultSchema);
                }


                adapter.SchemaReady += new FastTableHandler(adapter_SchemaReady);
                adapter.Done += new EventHandler(toadAdapter_Done);

                adapter.Fill();
            }
        }

        /// <summary>
        /// Disposes a query adapter that finishes while it is still subscribed. adapter_SchemaReady
        /// removes this handler from the adapter it hands over.
        /// </summary>
        private void toadAdapter_Done(object sender, EventArgs e)
        {
            ((ToadDataAdapter)sender).Dispose();
        }

        /// <summary>
        /// Acts only for the current query adapter; schema events from replaced adapters are
        /// ignored. It drops the previous provider objects, detaches both handlers so the adapter
        /// passed to the StarSchemaAdapter is no longer disposed by toadAdapter_Done, and starts a
        /// destructive build from the new table.
        /// </summary>
        private void adapter_SchemaReady(object sender, FastTableArgs args)
        {
            if (sender == adapter)
            {
                Remove();
                ((ToadDataAdapter)sender).SchemaReady -= new FastTableHandler(adapter_SchemaReady);
                ((ToadDataAdapter)sender).Done -= new EventHandler(toadAdapter_Done);

                clean = false;

                activeAdapter = new StarSchemaAdapter(LocalStorage.Provider, args.Table, adapter, this);
                activeAdapter.Destructive = true;
                // Cleared so that a later Refresh or Set call does not dispose the adapter now
                // passed to activeAdapter.
                adapter = null;

                // We dispose one way or another in adapter_Done.
                activeAdapter.Done += new EventHandler(adapter_Done);
                activeAdapter.CreateObject();
            }
        }

        /// <summary>
        /// Marshals to the UI thread through Global.Invoke when needed. Results are recorded only
        /// if the sender is still activeAdapter. A stale sender, one replaced or discarded by a Set
        /// call or a refresh, is just disposed.
        /// </summary>
        private void adapter_Done(object sender, EventArgs e)
        {
            if (Global.InvokeRequired)
            {
                Global.Invoke(new EventHandler(adapter_Done), new object[] { sender, e });
                return;
            }

            StarSchemaAdapter nextAdapter = (StarSchemaAdapter)sender;

            if (nextAdapter == this.activeAdapter)
            {
                // Stamps the current provider, so Clean and Remove refer to the objects just
                // created.
                this.providerId = LocalStorage.ProviderID;
                this.dimensionIdentifiers = activeAdapter.DimensionIdentifiers;
                this.distinctIdentifiers = activeAdapter.DistinctIdentifiers;
                this.measurementIdentifier = activeAdapter.MeasurementIdentifier;
                this.clean = true;
                // Nulled before raising the event, so handlers already see IsAlive as false.
                this.activeAdapter = null;

                if (refreshDone != null)
                {
                    refreshDone(this, EventArgs.Empty);
                }
            }

            nextAdapter.Dispose();
        }

        /// <summary>
        /// Drops the objects only when they belong to the current provider; otherwise the
        /// identifiers are left untouched. Null entries are skipped. Each field is nulled after its
        /// objects are dropped, so a second call does nothing.
        /// </summary>
        public void Remove()
        {
            if (LocalStorage.ProviderID == providerId)
            {
                if (dimensionIdentifiers != null)
                {
                    foreach (string s in dimensionIdentifiers)
                    {
                        if (s != null)
                        {
                            LocalStorage.Provider.DropObject(s);
                        }
                    }
                    dimensionIdentifiers = null;
                }

                if (distinctIdentifiers != null)
                {
                    foreach (string s in distinctIdentifiers)
                    {
                        if (s != null)
                        {
                            LocalStorage.Provider.DropObject(s);
                        }
                    }
                    distinctIdentifiers = null;
                }

                if (measurementIdentifier != null)
                {
                    LocalStorage.Provider.DropObject(measurementIdentifier);
                    measurementIdentifier = null;
                }
            }
        }

        /// <summary>
        /// Blocks until the source has at least MinCount rows or stops, then classifies the columns
        /// from that sample. A StarSchemaAdapter is started only if at least one measurement and
        /// one dimension are found.
        /// </summary>
        public ResultStarSchema(string name, string defaultSchema, string query, IConnection connection,
            FastTable table, IActiveStorageSource storageSource, bool destructive)
        {
            this.name = name;
            this.defaultSchema = defaultSchema;

            this.query = query;
            this.mediator = connection.ConnectOptions;
            this.connectionType = connection.Type;



            // For the prototype we'll just wait until this is done..., asynchrony
            // would be just slightly more complicated...

            if (storageSource != null && storageSource.IsAlive)
            {
                ToadDataAdapter toad = storageSource as ToadDataAdapter;

                if (toad != null && toad.IsPaused)
                {
                    toad.ReadRows = -1;
                }

                // Polls every 100 ms and pumps messages with DoEvents only when already on the UI
                // thread. For example, a 300-row result ends the loop once the source is no longer
                // alive.
                while (storageSource.IsAlive && table.Rows.Count < MinCount)
                {
                    System.Threading.Thread.Sleep(100);

                    if (!Global.InvokeRequired)
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }

            // Columns are converted to system types, and Guid columns become string. Guid columns
            // are therefore then tested as possible string dimensions.
            columns = table.Columns.ToArray();



            for (int index = 0; index < columns.Length; index++)
            {
                FastColumn column = SystemDatatypeConversion.ConvertColumn(columns[index]);

                if (column.DataType == typeof(Guid))
                {
                    column.DataType = typeof(string);
                }

                columns[index] = column;
            }

            List<FastColumn> measurements = new List<FastColumn>();
            List<MeasurementTypeEnum> mtypes = new List<MeasurementTypeEnum>();
            List<FastColumn> dimensions = new List<FastColumn>();
            List<DimensionSpecification> specifications = new List<DimensionSpecification>();

            // Numeric columns become measurements with Count and Sum. Date columns become
            // dimensions grouped by month. String columns become dimensions only if a non-null
            // value repeats within the first MinCount rows. All other types are ignored.
            foreach (FastColumn column in columns)
            {
                if (Connection.IsNumericType(column.DataType, null))
                {
                    measurements.Add(column);
                    mtypes.Add(MeasurementTypeEnum.Count | MeasurementTypeEnum.Sum);
                }
                else if (Connection.IsDateTime(column.DataType, null))
                {
                    dimensions.Add(column);
                    specifications.Add(new DimensionSpecification
                        {
                            Grouping = new Grouping.DateTimeMonthGrouping(),
                        });
                }
                else if (column.DataType == typeof(string))
                {
                    HashSet<string> s = new HashSet<string>();
                    double cardinality = 0;
                    // The value's position is found by column name in the original table, because
                    // the entry in columns is the converted column.
                    int index = table.Columns.IndexOf(column.ColumnName);
                    DimensionSpecification current = null;

                    for (int i = 0; i < table.Rows.Count && i < MinCount; i++)
                    {
                        object o = table.Rows[i][index];

                        if (o != null && !(o is DBNull))
                        {
                            string str = o.ToString();

                            // The first repeated value adds the dimension. Once current is set,
                            // further repeats add nothing, so each column is added at most once.
                            if (!s.Add(str) && current == null)
                            {
                                dimensions.Add(column);
                                specifications.Add(current = new DimensionSpecification());
                            }

                            cardinality++;
                        }
                    }

                    if (current != null)
                    {
                        if (cardinality > 0)
                        {
                            // The ratio of distinct to non-null values sampled. For example, 1000
                            // non-null values with 40 distinct give 40 / 1000 = 0.04. The integer
                            // count is divided by a double, so the fraction is kept.
                            current.Cardinality = s.Count / cardinality;
                        }
                        else
                        {
                            current.Cardinality = 1;
                        }
                    }
                }
            }

            this.measurements = measurements.ToArray();

            this.dimensionSpecifications = specifications.ToArray();
            this.dimensions = dimensions.ToArray();
            this.measurementTypes = mtypes.ToArray();

            // Distinct measurements start empty; only the DistinctMeasurements setter fills them.
            this.distinctMeasurements = new FastColumn[0];

            {
                // The requirements message is shown, unless in batch mode, when either list is
                // empty. In that case no adapter starts, so the schema stays not clean and IsAlive
                // stays false.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Toad was unable to visualize the data. To be visualized, the data must include:");
                sb.AppendLine("1. At least one numerical column to provide the measurement (y-axis)");
                sb.AppendLine("2. At least one character or date column, values should be non-unique for grouping into dimensions (x-axis)");

                if (this.measurements.Length == 0)
                {
                    if (!Global.BatchMode)
                    {
                        ConfirmationForm.Show(Confirmations.GenericInformationExceptions,
                            Global.GetString(typeof(ResultStarSchema), "Warning"),
                            Global.GetString(typeof(ResultStarSchema), sb.ToString()));
                    }
                }
                else if (this.dimensions.Length == 0)
                {
                    if (!Global.BatchMode)
                    {
                        ConfirmationForm.Show(Confirmations.GenericInformationExceptions,
                            Global.GetString(typeof(ResultStarSchema), "Warning"),
                            Global.GetString(typeof(ResultStarSchema), sb.ToString()));
                    }
                }
                else
                {

                    // Now that we've determined that we're interesting, we create 
                    // appropriate stores in the provider.

                    this.activeAdapter = new StarSchemaAdapter(LocalStorage.Provider, table, storageSource, this);
                    // The caller decides whether the build is destructive; rebuilds from
                    // adapter_SchemaReady always set it to true.
                    this.activeAdapter.Destructive = destructive;

                    // We dispose no matter what.
                    this.activeAdapter.Done += new EventHandler(adapter_Done);
                    activeAdapter.CreateObject();
                }
            }
        }

        /// <summary>
        /// Derives the query text from the running adapter: OriginalSql for heterogeneous or "Cloud
        /// Database" connections, otherwise the select command's text. The default schema is taken
        /// from CommandResult when present. The adapter also serves as the storage source that is
        /// waited on.
        /// </summary>
        public ResultStarSchema(string name, FastTable table, ToadDataAdapter adapter, bool destructive)
            : this(name, adapter.CommandResult != null ? adapter.CommandResult.DefaultSchema : null,
            adapter.Connection.Capabilities.Heterogeneous || adapter.Connection.Type.Equals("Cloud Database") ? adapter.OriginalSql : adapter.DbDataAdapter.SelectCommand.CommandText,
	    adapter.Connection, table, adapter, destructive)
        {
        }

#region Implementation of ISerializable

        /// <summary>
        /// Reads the fields under the same keys that GetObjectData writes and rebuilds the mediator
        /// from its XML. If reading connectionType throws, for example because the key is absent,
        /// the mediator's ProviderType is used. Field initializers still run, so init is true and
        /// no adapter is active.
        /// </summary>
        public ResultStarSchema(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            name = info.GetString("name");
            columns = (FastColumn[])info.GetValue("columns", typeof(FastColumn[]));

            dimensions = (FastColumn[])info.GetValue("dimensions", typeof(FastColumn[]));
            dimensionSpecifications = (DimensionSpecification[]) info.GetValue("dimensionSpecifications", typeof (DimensionSpecification[]));

            measurements = (FastColumn[])info.GetValue("measurements", typeof(FastColumn[]));
            measurementTypes = (MeasurementTypeEnum[])info.GetValue("measurementTypes", typeof(MeasurementTypeEnum[]));
            distinctMeasurements = (FastColumn[])info.GetValue("distinctMeasurements", typeof(FastColumn[]));

            dimensionIdentifiers = (string[])info.GetValue("dimensionIdentifiers", typeof(string[]));
            distinctIdentifiers = (string[])info.GetValue("distinctIdentifiers", typeof(string[]));
            measurementIdentifier = (string)info.GetValue("measurementIdentifier", typeof(string));

            clean = info.GetBoolean("clean");

            this.mediator = ConnectMediator.CreateInstance(info.GetString("mediator"));

            query = info.GetString("query");
            defaultSchema = info.GetString("defaultSchema");
            providerId = info.GetInt32("providerId");

            try
            {
                this.connectionType = info.GetString("connectionType");
            }
            catch
            {
                this.connectionType = this.mediator.ProviderType;
            }
        }

        /// <summary>
        /// The event handler, the adapters and init are not written, so a deserialized schema is
        /// idle until the next refresh.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
        {
            info.AddValue("name", name);
            info.AddValue("columns", columns);

            info.AddValue("dimensions", dimensions);
            info.AddValue("dimensionSpecifications", dimensionSpecifications);

            info.AddValue("measurements", measurements);
            info.AddValue("measurementTypes", measurementTypes);
            info.AddValue("distinctMeasurements", distinctMeasurements);

            info.AddValue("dimensionIdentifiers", dimensionIdentifiers);
            info.AddValue("distinctIdentifiers", distinctIdentifiers);
            info.AddValue("measurementIdentifier", measurementIdentifier);

            info.AddValue("clean", clean);

            
            // SavePassword is switched off while the connection XML is produced. The finally block
            // restores it even if reading Xml throws.
            bool save = this.mediator.SavePassword;
            this.mediator.SavePassword = false;
            try
            {
                info.AddValue("mediator", this.mediator.Xml);
            }
            finally
            {
                this.mediator.SavePassword = save;
            }
            

            info.AddValue("query", query);
            info.AddValue("defaultSchema", defaultSchema);

            info.AddValue("providerId", providerId);
            info.AddValue("connectionType", connectionType);
        }

#endregion
    }
}
