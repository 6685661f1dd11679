using System;
using System.Data;
using System.Text;

using Quest.Toad.Grid;

namespace Quest.Toad.Db
{
	/// <summary>
	/// Builds an adapter's update command anew for a set of columns: the table of the adapter's
	/// generated update, setting only the given data columns, found by the given key columns.
	/// </summary>
	internal sealed class DefineAdapterObject : IDisposable
	{
		private readonly Connection connection;
		private readonly IDbDataAdapter adapter;
		private readonly CustomAdapter columns;
		private IDbCommand command;

		public DefineAdapterObject(Connection connection, IDbDataAdapter adapter, CustomAdapter columns)
		{
			this.connection = connection;
			this.adapter = adapter;
			this.columns = columns;
		}

		/// <summary>
		/// "UPDATE table SET c = ? ... WHERE k = ? ..." with a parameter for each column.
		/// </summary>
		public IDbCommand CreateUpdateCommand()
		{
			IDbCommand original = adapter.UpdateCommand;
			string text = original.CommandText;
			int set = text.IndexOf(" SET ", StringComparison.OrdinalIgnoreCase);
			StringBuilder sql = new StringBuilder(text.Substring(0, set));
			command = original.Connection != null ? original.Connection.CreateCommand() : adapter.SelectCommand.Connection.CreateCommand();
			command.Transaction = original.Transaction;
			string separator = " SET ";
			foreach (string column in columns.DataColumns)
			{
				sql.Append(separator).Append(Quote(column)).Append(" = ").Append(Bind(column, column, DataRowVersion.Current));
				separator = ", ";
			}
			separator = " WHERE ";
			foreach (string column in columns.KeyColumns)
			{
				sql.Append(separator).Append(Quote(column)).Append(" = ").Append(Bind("Original_" + column, column, DataRowVersion.Original));
				separator = " AND ";
			}
			command.CommandText = sql.ToString();
			return command;
		}

		private string Quote(string column)
		{
			return connection.Scheme.Quote(connection, column, false);
		}

		private string Bind(string name, string column, DataRowVersion version)
		{
			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = connection.ParameterName(name);
			parameter.SourceColumn = column;
			parameter.SourceVersion = version;
			command.Parameters.Add(parameter);
			return connection.BindingString(name) ?? "?";
		}

		/// <summary>The command belongs to the caller; nothing else is held.</summary>
		public void Dispose()
		{
		}
	}
}
