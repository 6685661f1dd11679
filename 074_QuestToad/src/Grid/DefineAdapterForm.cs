using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// Lets the user say how the rows of a result are written back when the query itself gives no
	/// update statement: the table, its key columns and the columns to update. The choice is kept
	/// per query in the grid settings (<see cref="GridSettings.AdapterContext"/>), and the
	/// adapter's insert, update and delete commands are built from it.
	/// </summary>
	public class DefineAdapterForm : BaseDialogForm
	{
		private readonly TextBox tableName = new TextBox();
		private readonly CheckedListBox keyColumns = new CheckedListBox();
		private readonly CheckedListBox dataColumns = new CheckedListBox();

		private DefineAdapterForm(FastTable table, CustomAdapter customAdapter)
		{
			Text = Global.GetString(typeof(DefineAdapterForm), "Define Editing");
			TableLayoutPanel layout = new TableLayoutPanel();
			layout.Dock = DockStyle.Fill;
			layout.ColumnCount = 2;
			layout.RowCount = 3;
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
			AddRow(layout, "Table", tableName);
			AddRow(layout, "Key columns", keyColumns);
			AddRow(layout, "Updated columns", dataColumns);

			tableName.Text = customAdapter.Tablename;
			if (string.IsNullOrEmpty(tableName.Text) && table.ExtendedProperties["TableName"] != null)
			{
				tableName.Text = table.ExtendedProperties["TableName"].ToString();
			}
			foreach (FastColumn column in table.Columns)
			{
				keyColumns.Items.Add(column.ColumnName, customAdapter.KeyColumns != null && customAdapter.KeyColumns.Contains(column.ColumnName));
				// With no columns chosen yet, every column is updated.
				dataColumns.Items.Add(column.ColumnName, customAdapter.DataColumns == null || customAdapter.DataColumns.Count == 0 || customAdapter.DataColumns.Contains(column.ColumnName));
			}

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(DefineAdapterForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(DefineAdapterForm), "OK");
			ok.DialogResult = DialogResult.OK;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(layout);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(420, 360);
		}

		private static void AddRow(TableLayoutPanel layout, string label, Control control)
		{
			layout.Controls.Add(new Label { Text = Global.GetString(typeof(DefineAdapterForm), label), AutoSize = true });
			control.Dock = DockStyle.Fill;
			layout.Controls.Add(control);
		}

		/// <summary>
		/// Asks for the table and columns of the adapter's query, keeps the answer and builds the
		/// adapter's commands from it. Returns true when the rows can be written back.
		/// </summary>
		public static bool DefineAdapter(ToadDataAdapter adapter, FastTable table, TrlCollection columnDescriptors)
		{
			if (adapter == null || table == null)
				return false;

			CustomAdapter customAdapter = GridSettings.Instance.AdapterContext[adapter.Connection, adapter.DbDataAdapter] ?? new CustomAdapter();
			using (DefineAdapterForm form = new DefineAdapterForm(table, customAdapter))
			{
				if (form.ShowDialog(Global.MainForm) != DialogResult.OK)
					return false;

				customAdapter.Tablename = form.tableName.Text.Trim();
				customAdapter.KeyColumns = new System.Collections.Specialized.StringCollection();
				foreach (string column in form.keyColumns.CheckedItems)
					customAdapter.KeyColumns.Add(column);
				customAdapter.DataColumns = new System.Collections.Specialized.StringCollection();
				foreach (string column in form.dataColumns.CheckedItems)
					customAdapter.DataColumns.Add(column);
				customAdapter.ReadOnly = false;
			}

			GridSettings.Instance.AdapterContext[adapter.Connection, adapter.DbDataAdapter] = customAdapter;
			return PredefinedAdapter(adapter, table);
		}

		/// <summary>
		/// Builds the adapter's insert, update and delete commands from what the user defined for
		/// its query. Returns false when nothing (or no table and key) was defined.
		/// </summary>
		public static bool PredefinedAdapter(ToadDataAdapter adapter, FastTable table)
		{
			if (adapter == null || table == null || adapter.Connection == null)
				return false;

			CustomAdapter customAdapter = GridSettings.Instance.AdapterContext[adapter.Connection, adapter.DbDataAdapter];
			if (customAdapter == null || string.IsNullOrEmpty(customAdapter.Tablename) || customAdapter.KeyColumns == null || customAdapter.KeyColumns.Count == 0)
				return false;

			List<string> updated = new List<string>();
			foreach (FastColumn column in table.Columns)
			{
				if (customAdapter.DataColumns == null || customAdapter.DataColumns.Count == 0 || customAdapter.DataColumns.Contains(column.ColumnName))
					updated.Add(column.ColumnName);
			}
			if (updated.Count == 0)
				return false;

			Connection connection = adapter.Connection;
			IDbDataAdapter dbAdapter = adapter.DbDataAdapter;
			IDbConnection dbConnection = dbAdapter.SelectCommand.Connection;

			IDbCommand insert = NewCommand(dbConnection);
			StringBuilder names = new StringBuilder();
			StringBuilder values = new StringBuilder();
			foreach (string column in updated)
			{
				Separate(names, ", ").Append(connection.Scheme.Quote(connection, column, true));
				Separate(values, ", ").Append(AddParameter(connection, insert, column, DataRowVersion.Current));
			}
			insert.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", customAdapter.Tablename, names, values);

			IDbCommand update = NewCommand(dbConnection);
			StringBuilder set = new StringBuilder();
			foreach (string column in updated)
				Separate(set, ", ").Append(connection.Scheme.Quote(connection, column, true)).Append(" = ").Append(AddParameter(connection, update, column, DataRowVersion.Current));
			update.CommandText = string.Format("UPDATE {0} SET {1} WHERE {2}", customAdapter.Tablename, set, KeyCondition(connection, update, customAdapter));

			IDbCommand delete = NewCommand(dbConnection);
			delete.CommandText = string.Format("DELETE FROM {0} WHERE {1}", customAdapter.Tablename, KeyCondition(connection, delete, customAdapter));

			dbAdapter.InsertCommand = insert;
			dbAdapter.UpdateCommand = update;
			dbAdapter.DeleteCommand = delete;
			return true;
		}

		private static IDbCommand NewCommand(IDbConnection dbConnection)
		{
			IDbCommand command = dbConnection.CreateCommand();
			command.Connection = dbConnection;
			return command;
		}

		private static string KeyCondition(Connection connection, IDbCommand command, CustomAdapter customAdapter)
		{
			StringBuilder where = new StringBuilder();
			foreach (string column in customAdapter.KeyColumns)
				Separate(where, " AND ").Append(connection.Scheme.Quote(connection, column, true)).Append(" = ").Append(AddParameter(connection, command, column, DataRowVersion.Original));
			return where.ToString();
		}

		/// <summary>
		/// Adds a parameter that takes its value from the column (in the given row version) and
		/// returns its marker for the statement text.
		/// </summary>
		private static string AddParameter(Connection connection, IDbCommand command, string column, DataRowVersion version)
		{
			IDbDataParameter parameter = command.CreateParameter();
			parameter.ParameterName = connection.ParameterName("p" + command.Parameters.Count);
			parameter.SourceColumn = column;
			parameter.SourceVersion = version;
			command.Parameters.Add(parameter);
			return parameter.ParameterName;
		}

		private static StringBuilder Separate(StringBuilder text, string separator)
		{
			return text.Length > 0 ? text.Append(separator) : text;
		}
	}
}
