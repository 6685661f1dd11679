using System;
using System.Data;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Names the new table to import into and defines its columns: one per file field, of the
	/// import's column type and size, editable in the definition grid.
	/// </summary>
	public class CreateNewTableControl : UserControl
	{
		private readonly TextBox tableName = new TextBox();
		private readonly DataGridView columnGrid = new DataGridView();
		private readonly ImportData import;

		public CreateNewTableControl(Connection connection, ImportData import, object sourceData, Action check)
		{
			this.import = import;
			if (import.NewTableDefinition == null)
			{
				import.InitializeNewTableDefinition();
				DataTable dataTable = sourceData as DataTable;
				FastTable fastTable = sourceData as FastTable;
				int count = dataTable != null ? dataTable.Columns.Count : fastTable != null ? fastTable.Columns.Count : 0;
				string type = string.Format("{0}({1})", import.NewTableColumnType ?? "VARCHAR", import.NewTableColumnSize > 0 ? import.NewTableColumnSize : 255);
				for (int i = 0; i < count; i++)
				{
					string name = dataTable != null ? dataTable.Columns[i].ColumnName : fastTable.Columns[i].ColumnName;
					import.NewTableDefinition.AddRow(new object[] { false, name, type, false, null });
				}
			}
			tableName.Text = import.NewTableName;
			tableName.Dock = DockStyle.Top;
			tableName.TextChanged += delegate { check(); };
			columnGrid.Dock = DockStyle.Fill;
			columnGrid.DataSource = import.NewTableDefinition;
			Controls.Add(columnGrid);
			Controls.Add(tableName);
		}

		/// <summary>A name is given and the table has a column.</summary>
		public bool IsValid
		{
			get { return tableName.Text.Trim().Length > 0 && import.NewTableDefinition.Rows.Count > 0; }
		}

		/// <summary>Hands the name to the import; the column definitions are edited in place.</summary>
		public void GetAllUserInput()
		{
			columnGrid.EndEdit();
			import.NewTableName = tableName.Text.Trim();
		}
	}
}
