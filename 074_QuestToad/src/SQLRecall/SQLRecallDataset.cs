/*
 * A typed DataSet with a single table, SQLRecallTable, whose rows are read and written through
 * typed properties. The table's row-type overrides make every row it creates a SQLRecallTableRow.
 * The serialization constructors rebuild both the set and the table from a serialized stream.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

namespace Quest.Toad.SQLRecall
{
	/// <summary>
	/// The SQL recall list: a row a statement run (or saved under a name), with its connection,
	/// when it ran and how long it took.
	/// </summary>
	[Serializable]
	public class SQLRecallDataset : DataSet
	{
		private SQLRecallTableDataTable tableSQLRecallTable;

		public SQLRecallDataset()
		{
			DataSetName = "SQLRecallDataset";
			tableSQLRecallTable = new SQLRecallTableDataTable();
			Tables.Add(tableSQLRecallTable);
		}

		protected SQLRecallDataset(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			// Finds the restored table by the name its constructor gives it, "SQLRecallTable".
			tableSQLRecallTable = (SQLRecallTableDataTable)Tables["SQLRecallTable"];
		}

		public SQLRecallTableDataTable SQLRecallTable
		{
			get { return tableSQLRecallTable; }
		}

		[Serializable]
		public class SQLRecallTableDataTable : DataTable
		{
			public SQLRecallTableDataTable()
				: base("SQLRecallTable")
			{
				Columns.Add("SQLText", typeof(string));
				Columns.Add("Connection", typeof(string));
				Columns.Add("ExecutionDate", typeof(DateTime));
				Columns.Add("ExecutionDuration", typeof(TimeSpan));
				// New rows start as not named. Only rows set to true appear in NamedSQLForm's
				// filtered view.
				Columns.Add("NamedSQL", typeof(bool)).DefaultValue = false;
				Columns.Add("Name", typeof(string));
			}

			protected SQLRecallTableDataTable(SerializationInfo info, StreamingContext context)
				: base(info, context)
			{
			}

			public DataColumn NameColumn
			{
				get { return Columns["Name"]; }
			}

			/// <summary>
			/// The cast succeeds because NewRowFromBuilder creates every row of this table as a
			/// SQLRecallTableRow.
			/// </summary>
			public SQLRecallTableRow NewSQLRecallTableRow()
			{
				return (SQLRecallTableRow)NewRow();
			}

			protected override Type GetRowType()
			{
				return typeof(SQLRecallTableRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new SQLRecallTableRow(builder);
			}
		}

		public class SQLRecallTableRow : DataRow
		{
			internal SQLRecallTableRow(DataRowBuilder builder)
				: base(builder)
			{
			}

			public string SQLText
			{
				get { return this["SQLText"] as string; }
				set { this["SQLText"] = value; }
			}

			public string Connection
			{
				get { return this["Connection"] as string; }
				set { this["Connection"] = value; }
			}

			public DateTime ExecutionDate
			{
				get { return (DateTime)this["ExecutionDate"]; }
				set { this["ExecutionDate"] = value; }
			}

			public TimeSpan ExecutionDuration
			{
				get { return (TimeSpan)this["ExecutionDuration"]; }
				set { this["ExecutionDuration"] = value; }
			}

			public bool NamedSQL
			{
				// A DBNull value reads as false, not as a cast failure.
				get { return !IsNull("NamedSQL") && (bool)this["NamedSQL"]; }
				set { this["NamedSQL"] = value; }
			}

			public string Name
			{
				get { return this["Name"] as string; }
				set { this["Name"] = value; }
			}
		}
	}
}
