using System;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.LocalStorage
{
	/// <summary>
	/// Loads a query result into the local storage as a star schema: a table of the values of
	/// each dimension, a table of the distinct values of each distinct measurement, and the
	/// measurement table, filled row by row on a worker thread. Done tells when it is loaded.
	/// </summary>
	public class StarSchemaAdapter : IDisposable
	{
		private readonly ILocalStorageProvider provider;
		private readonly IFastTable schemaTable;
		private readonly IActiveStorageSource source;
		private readonly ResultStarSchema schema;
		private string[] dimensionIdentifiers;
		private string[] distinctIdentifiers;
		private string measurementIdentifier;
		private FastTable[] dimensionTables = new FastTable[0];
		private object[] dimensionObjects = new object[0];
		private FastTable measurementTable;
		private bool disposed;
		private bool finished;

		public event EventHandler Done;

		public StarSchemaAdapter(ILocalStorageProvider provider, IFastTable schemaTable, IActiveStorageSource source, ResultStarSchema schema)
		{
			this.provider = provider;
			this.schemaTable = schemaTable;
			this.source = source;
			this.schema = schema;
		}

		public bool Destructive { get; set; }

		public string[] DimensionIdentifiers { get { return dimensionIdentifiers; } }
		public string[] DistinctIdentifiers { get { return distinctIdentifiers; } }
		public string MeasurementIdentifier { get { return measurementIdentifier; } }

		/// <summary>
		/// Creates the dimension, distinct and measurement objects in the local storage, then
		/// adds the rows the source has read and each row it reads, and finishes the load when the
		/// source is done (at once when it has ended already).
		/// </summary>
		public void CreateObject()
		{
			FastColumn[] dimensions = schema.Dimensions ?? new FastColumn[0];
			FastColumn[] distinct = schema.DistinctMeasurements ?? new FastColumn[0];
			dimensionIdentifiers = new string[dimensions.Length];
			dimensionTables = new FastTable[dimensions.Length + distinct.Length];
			dimensionObjects = new object[dimensionTables.Length];
			for (int i = 0; i < dimensions.Length; i++)
			{
				dimensionTables[i] = provider.CreateStarDimensionTable(dimensions[i]);
				dimensionIdentifiers[i] = provider.CreateObject(provider.Connection, dimensionTables[i], dimensions[i].ColumnName);
			}
			distinctIdentifiers = new string[distinct.Length];
			for (int i = 0; i < distinct.Length; i++)
			{
				FastTable distinctTable = provider.CreateStarDistinctTable(dimensions, distinct[i]);
				dimensionTables[dimensions.Length + i] = distinctTable;
				distinctIdentifiers[i] = provider.CreateObject(provider.Connection, distinctTable, distinct[i].ColumnName);
			}
			measurementTable = provider.CreateStarMeasurementTable(dimensions, Measurements, MeasurementTypes);
			measurementIdentifier = provider.CreateObject(provider.Connection, measurementTable, schema.Name ?? schemaTable.TableName);
			// The rows read already are added under the table's lock, which the row handler takes
			// too, so that no row is missed or added twice.
			lock (schemaTable)
			{
				FastTable table = (FastTable)schemaTable;
				foreach (FastRow row in table.Rows)
					AddMeasurement(table, row.ItemArray);
				source.PrePostProcess += source_PrePostProcess;
			}
			source.Done += source_Done;
			if (!source.IsAlive)
				source_Done(source, EventArgs.Empty);
		}

		private void source_PrePostProcess(object sender, ToadDataAdapter.PrePostProcessArgs args)
		{
			if (disposed || args.Data == null)
				return;
			lock (schemaTable)
				AddMeasurement(args.Table, args.Data);
		}

		private void AddMeasurement(FastTable table, object[] data)
		{
			provider.AddMeasurement(this, table, Values(table, data, schema.Dimensions), Values(table, data, schema.Measurements), Values(table, data, schema.DistinctMeasurements));
		}

		private void source_Done(object sender, EventArgs e)
		{
			// Once only: the source may end between the check in CreateObject and its event.
			lock (this)
			{
				if (finished)
					return;
				finished = true;
			}
			source.PrePostProcess -= source_PrePostProcess;
			source.Done -= source_Done;
			try
			{
				if (!disposed)
					provider.FinishStarObjectLoad(this);
			}
			catch (Exception x)
			{
				Notification.NotificationManager.Exception(this, x);
			}
			EventHandler handler = Done;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		public FastColumn[] Dimensions { get { return schema.Dimensions ?? new FastColumn[0]; } }
		public DimensionSpecification[] DimensionSpecifications { get { return schema.DimensionSpecifications; } }
		public FastColumn[] Measurements { get { return schema.Measurements ?? new FastColumn[0]; } }
		public MeasurementTypeEnum[] MeasurementTypes { get { return schema.MeasurementTypes; } }

		/// <summary>The measurement table as made in the local storage.</summary>
		public FastTable MeasurementTable { get { return measurementTable; } }

		/// <summary>What the provider keeps while it loads the measurements.</summary>
		public object MeasurementObject { get; set; }

		/// <summary>Some dimension only takes values within a minimum and maximum.</summary>
		public bool HasDimensionRange
		{
			get
			{
				foreach (DimensionSpecification specification in DimensionSpecifications ?? new DimensionSpecification[0])
				{
					if (specification != null && (specification.MinimumValue != null || specification.MaximumValue != null))
						return true;
				}
				return false;
			}
		}

		/// <summary>A dimension's table and identifier, and what the provider keeps while it loads it;
		/// the distinct measurements follow the dimensions.</summary>
		public void GetDimensionObject(int index, out FastTable sourceTable, out string identifier, out object opaque)
		{
			sourceTable = dimensionTables[index];
			identifier = index < dimensionIdentifiers.Length ? dimensionIdentifiers[index] : distinctIdentifiers[index - dimensionIdentifiers.Length];
			opaque = dimensionObjects[index];
		}

		public void SetDimensionObject(int index, object opaque)
		{
			dimensionObjects[index] = opaque;
		}

		/// <summary>The value as the dimension's grouping rounds it (unchanged without one).</summary>
		public object RoundDimension(int index, object value)
		{
			DimensionSpecification[] specifications = DimensionSpecifications;
			if (specifications == null || specifications[index] == null || specifications[index].Grouping == null)
				return value;
			return specifications[index].Grouping.RoundObject(value);
		}

		/// <summary>The row's values of the columns, found by name in the row's table.</summary>
		private static object[] Values(FastTable table, object[] data, FastColumn[] columns)
		{
			columns = columns ?? new FastColumn[0];
			object[] values = new object[columns.Length];
			for (int i = 0; i < columns.Length; i++)
			{
				int index = table.Columns.IndexOf(columns[i].ColumnName);
				values[i] = index >= 0 && index < data.Length ? data[index] : null;
			}
			return values;
		}

		/// <summary>Stops taking rows; a source still reading is cancelled.</summary>
		public void Dispose()
		{
			if (disposed)
				return;
			disposed = true;
			source.PrePostProcess -= source_PrePostProcess;
			source.Done -= source_Done;
			if (source.IsAlive)
				source.Cancel();
		}
	}
}
