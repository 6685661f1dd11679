/*
 * Exports rows into a newly created table of the writer's connection, without a file stream.
 * WriteHeader builds the qualified table name, then builds and runs CREATE TABLE from the
 * non-excluded columns, and prepares a matching parameterised INSERT. WriteRow runs that INSERT
 * once per row, taking values by the recorded column indexes. It therefore depends on WriteHeader
 * having run first, and all statements share one lazily opened database connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Trl;

namespace Quest.Toad.ImportExport.Writers
{
	/// <summary>
	/// Exports into a new table of the connection: the header creates the table, a column per
	/// exported column (of its native type when the column has one, else text), and each row
	/// is inserted with its values as parameters.
	/// </summary>
	public sealed class WriterNewTable : WriterBase
	{
		private string tableName;
		/// <summary>
		/// Source column indexes of the exported columns, in table order; parameter i of the insert
		/// takes its value from columns[i].
		/// </summary>
		private List<int> columns;
		private string insertSql;
		private IDbConnection db;

		public WriterNewTable(ITrl tableTrl, object tableObject, ExportOptions options)
			: base(tableTrl, tableObject, options)
		{
		}

		protected override bool CreateStream
		{
			get { return false; }
		}

		public override void WriteHeader(object tableObject)
		{
			Connection target = WriterConnection;
			ITrlScheme scheme = target.Scheme;
			tableName = string.IsNullOrEmpty(options.SchemaName)
				? scheme.Quote(target, options.TableName, true)
				: scheme.Quote(target, options.SchemaName, false) + "." + scheme.Quote(target, options.TableName, true);
			DataTable dataTable = tableObject as DataTable;
			FastTable fastTable = tableObject as FastTable;
			int count = dataTable != null ? dataTable.Columns.Count : fastTable.Columns.Count;
			columns = new List<int>();
			StringBuilder create = new StringBuilder("CREATE TABLE " + tableName + " (");
			StringBuilder names = new StringBuilder();
			StringBuilder values = new StringBuilder();
			for (int i = 0; i < count; i++)
			{
				FastColumn column = dataTable != null ? new FastColumn(dataTable.Columns[i]) : fastTable.Columns[i];
				if (column.ExtendedProperties.ContainsKey("Exclude"))
					continue;
				// No separator is placed before the first kept column, even when earlier columns
				// were excluded.
				string separator = columns.Count > 0 ? ", " : string.Empty;
				string name = scheme.Quote(target, column.ColumnName, true);
				object nativeType = column.ExtendedProperties["NativeDataType"];
				// A column without a native type becomes VARCHAR(4000).
				create.Append(separator).Append(name).Append(' ').Append(nativeType != null ? nativeType.ToString() : "VARCHAR(4000)");
				names.Append(separator).Append(name);
				values.Append(separator).Append('?');
				columns.Add(i);
			}
			// The table is created before insertSql is set, so a failing CREATE throws and leaves
			// the writer with no insert to run.
			target.Execute(Db, create.Append(')').ToString());
			// For example, columns A and B give INSERT INTO T (A, B) VALUES (?, ?).
			insertSql = "INSERT INTO " + tableName + " (" + names + ") VALUES (" + values + ")";
		}

		protected override bool WriteRow(object row)
		{
			DataRow dataRow = row as DataRow;
			FastRow fastRow = row as FastRow;
			object[] parameters = new object[columns.Count];
			for (int i = 0; i < columns.Count; i++)
				parameters[i] = dataRow != null ? dataRow[columns[i]] : fastRow[columns[i]];
			WriterConnection.Execute(Db, insertSql, parameters);
			return false;
		}

		public override void WriteFooter(object tableObject)
		{
		}

		private IDbConnection Db
		{
			// The Application connection is fetched once on first use and then reused for the
			// CREATE and every insert.
			get { return db ?? (db = WriterConnection.Db(ConnectionType.Application)); }
		}
	}
}
