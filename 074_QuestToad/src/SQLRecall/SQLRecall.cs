using System;
using System.IO;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.SQLRecall
{
	/// <summary>
	/// The SQL recall list of the application (SQLRecall\SQLRecall.xml in the application data
	/// directory): statements that ran well, newest kept up to the maximum count of the
	/// settings, and statements saved under a name, which are never dropped.
	/// </summary>
	public sealed class SQLRecall
	{
		private static SQLRecall instance;
		private static readonly object instanceLock = new object();

		private readonly SQLRecallDataset dataSet = new SQLRecallDataset();

		public event EventHandler ExecutedSQLAdded;
		public event SQLRecallEventHandler NamedSQLAdded;
		public event EventHandler SqlRecallBeginUpdateHandler;
		public event EventHandler SqlRecallEndUpdateHandler;

		private SQLRecall()
		{
			if (File.Exists(FileName))
			{
				dataSet.SQLRecallTable.BeginLoadData();
				try
				{
					dataSet.ReadXml(FileName);
				}
				catch (Exception)
				{
				}
				finally
				{
					dataSet.SQLRecallTable.EndLoadData();
				}
				dataSet.AcceptChanges();
			}
		}

		public static SQLRecall Instance
		{
			get
			{
				lock (instanceLock)
				{
					if (instance == null)
					{
						instance = new SQLRecall();
					}
					return instance;
				}
			}
		}

		public static string FileName
		{
			get { return Path.Combine(Path.Combine(Global.ApplicationDataDirectory, "SQLRecall"), "SQLRecall.xml"); }
		}

		public SQLRecallDataset SQLRecallDataSet
		{
			get { return dataSet; }
		}

		/// <summary>Adds a statement that ran, and drops the oldest beyond the maximum.</summary>
		public static void AddMRUSQLText(CommandResult result)
		{
			SQLRecall recall = Instance;
			recall.Add(result, false);
			recall.TruncateMRUDatasetToMax();
			recall.WriteDataSet();
			EventHandler handler = recall.ExecutedSQLAdded;
			if (handler != null)
			{
				handler(recall, EventArgs.Empty);
			}
		}

		/// <summary>Adds a statement saved under a name (the user names it in the list).</summary>
		public static void AddNamedSQLText(CommandResult result)
		{
			SQLRecall recall = Instance;
			SQLRecallDataset.SQLRecallTableRow row = recall.Add(result, true);
			recall.WriteDataSet();
			SQLRecallEventHandler handler = recall.NamedSQLAdded;
			if (handler != null)
			{
				SQLRecallEventArgs args = new SQLRecallEventArgs();
				args.EventDataRow = row;
				handler(recall, args);
			}
		}

		/// <summary>
		/// A statement that ran again on the same connection is the most recent use of the one
		/// already listed, which takes the new time (the script engine reports a fetched statement
		/// more than once); named statements are always added.
		/// </summary>
		private SQLRecallDataset.SQLRecallTableRow Add(CommandResult result, bool named)
		{
			lock (dataSet)
			{
				string connection = result.Connection != null ? result.Connection.Name : null;
				SQLRecallDataset.SQLRecallTableRow row = null;
				if (!named)
				{
					foreach (SQLRecallDataset.SQLRecallTableRow existing in dataSet.SQLRecallTable.Rows)
					{
						if (!existing.NamedSQL && existing.SQLText == result.Command && existing.Connection == connection)
						{
							row = existing;
							break;
						}
					}
				}
				bool added = row == null;
				if (added)
					row = dataSet.SQLRecallTable.NewSQLRecallTableRow();
				row.SQLText = result.Command;
				row.Connection = connection;
				row.ExecutionDate = result.ExecutionTime;
				row.ExecutionDuration = result.ExecutionDuration;
				row.NamedSQL = named;
				row.Name = named ? Global.GetString(typeof(SQLRecall), "New SQL") : null;
				if (added)
					dataSet.SQLRecallTable.Rows.Add(row);
				dataSet.SQLRecallTable.AcceptChanges();
				return row;
			}
		}

		/// <summary>Drops the oldest statements that ran beyond the maximum count of the settings.</summary>
		public void TruncateMRUDatasetToMax()
		{
			Raise(SqlRecallBeginUpdateHandler);
			try
			{
				lock (dataSet)
				{
					SQLRecallDataset.SQLRecallTableDataTable table = dataSet.SQLRecallTable;
					System.Data.DataRow[] executed = table.Select("NamedSQL = false", "ExecutionDate DESC");
					for (int i = SQLRecallSettings.Instance.MaximumMRUCount; i < executed.Length; i++)
					{
						table.Rows.Remove(executed[i]);
					}
					table.AcceptChanges();
				}
			}
			finally
			{
				Raise(SqlRecallEndUpdateHandler);
			}
		}

		/// <summary>Saves the list.</summary>
		public void WriteDataSet()
		{
			lock (dataSet)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(FileName));
				dataSet.WriteXml(FileName);
			}
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
