using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using Quest.FastData;
using Quest.Toad.Db;

namespace Quest.Toad.Grid.Vertical
{
	/// <summary>
	/// The program's vertical grid: one row per column of its data source, showing the first
	/// record (property views, the master-detail view's properties of the focused row). It holds
	/// the grid settings its users set; the rows are read-only unless Editable is set.
	/// </summary>
	public class VerticalGridControl : UserControl
	{
		private readonly VGridControl grid = new VGridControl();
		private object dataSource;

		public VerticalGridControl()
		{
			grid.Dock = DockStyle.Fill;
			Controls.Add(grid);
		}

		/// <summary>The grid that shows the rows.</summary>
		public VGridControl GridControl
		{
			get { return grid; }
		}

		/// <summary>
		/// The data shown (a FastTable): with AutoPopulateRows its columns become the rows, with
		/// the values of its first record.
		/// </summary>
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				object old = dataSource;
				dataSource = value;
				grid.BeginUpdate();
				grid.Rows.Clear();
				FastTable table = value as FastTable;
				if (table != null && AutoPopulateRows)
				{
					FastRow row = table.Rows.Count > 0 ? table.Rows[0] : null;
					for (int i = 0; i < table.Columns.Count; i++)
					{
						VerticalGridField column = new VerticalGridField(table.Columns[i].ColumnName, null);
						column.Row.Properties.ReadOnly = !Editable;
						column.Row.Properties.Value = row != null ? row[i] : null;
						(DefaultCategory != null ? DefaultCategory.Row.ChildRows : grid.Rows).Add(column.Row);
					}
					if (DefaultCategory != null)
						grid.Rows.Add(DefaultCategory.Row);
				}
				grid.EndUpdate();
				System.IDisposable disposable = old as System.IDisposable;
				if (DisposeOldSource && disposable != null && old != value)
					disposable.Dispose();
			}
		}

		public bool AutoPopulateRows { get; set; }
		public bool Editable { get; set; }
		public bool DisposeOldSource { get; set; }
		public VerticalGridCategory DefaultCategory { get; set; }
		public IConnection Connection { get; set; }
		public string DefaultSchema { get; set; }
		public bool AllowDeleteRow { get; set; }
		public bool AllowInsertRow { get; set; }
		public bool ForceLeftAlignment { get; set; }
		public bool ForceSingleClickEditing { get; set; }
		public bool ShowContextMenu { get; set; }
		public SettingOverride ShowNavigatorPanel { get; set; }
		public bool ShowNavigatorPanelEditButtons { get; set; }
		public bool UseEmbeddedNavigator { get; set; }

		public LayoutViewStyle LayoutStyle
		{
			get { return grid.LayoutStyle; }
			set { grid.LayoutStyle = value; }
		}
	}
}
