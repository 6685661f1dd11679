using System;
using System.Threading;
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
		private readonly FastTable schemaTable;
		private readonly ToadDataAdapter source;
		private readonly ResultStarSchema schema;
		private string[] dimensionIdentifiers;
		private string[] distinctIdentifiers;
		private string measurementIdentifier;
		private bool disposed;

		public event EventHandler Done;

		public StarSchemaAdapter(ILocalStorageProvider provider, FastTable schemaTable, ToadDataAdapter source, ResultStarSchema schema)
		{
			this.provider = provider;
			this.schemaTable = schemaTable;
			this.source = source;
			this.schema = schema;
		}

		/// <summary>Replaces objects of the same names rather than adding to them.</summary>
		public bool Destructive { get; set; }

		public string[] DimensionIdentifiers { get { return dimensionIdentifiers; } }
		public string[] DistinctIdentifiers { get { return distinctIdentifiers; } }
		public string MeasurementIdentifier { get { return measurementIdentifier; } }

		/// <summary>Creates the star schema's tables and starts loading them.</summary>
		public void CreateObject()
		{
			FastColumn[] dimensions = schema.Dimensions ?? new FastColumn[0];
			FastColumn[] distinct = schema.DistinctMeasurements ?? new FastColumn[0];
			dimensionIdentifiers = new string[dimensions.Length];
			for (int i = 0; i < dimensions.Length; i++)
				dimensionIdentifiers[i] = provider.CreateObject(provider.Connection, provider.CreateStarDimensionTable(dimensions[i]), dimensions[i].ColumnName);
			distinctIdentifiers = new string[distinct.Length];
			for (int i = 0; i < distinct.Length; i++)
				distinctIdentifiers[i] = provider.CreateObject(provider.Connection, provider.CreateStarDistinctTable(dimensions, distinct[i]), distinct[i].ColumnName);
			measurementIdentifier = provider.CreateObject(provider.Connection,
				provider.CreateStarMeasurementTable(dimensions, schema.Measurements ?? new FastColumn[0], schema.MeasurementTypes), schema.Name);
			Thread thread = Plugin.Plugin.CreateThread(new ThreadStart(Load));
			thread.IsBackground = true;
			thread.Start();
		}

		private void Load()
		{
			try
			{
				FastTable table = schemaTable.Clone();
				source.Fill(table);
				FastColumn[] dimensions = schema.Dimensions ?? new FastColumn[0];
				FastColumn[] measurements = schema.Measurements ?? new FastColumn[0];
				FastColumn[] distinct = schema.DistinctMeasurements ?? new FastColumn[0];
				foreach (FastRow row in table.Rows)
				{
					if (disposed)
						return;
					provider.AddMeasurement(this, table, Values(row, dimensions), Values(row, measurements), Values(row, distinct));
				}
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

		private static object[] Values(FastRow row, FastColumn[] columns)
		{
			object[] values = new object[columns.Length];
			for (int i = 0; i < columns.Length; i++)
				values[i] = row[columns[i].ColumnName];
			return values;
		}

		public void Dispose()
		{
			disposed = true;
			source.Dispose();
		}
	}
}
