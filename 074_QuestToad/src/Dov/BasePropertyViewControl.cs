/*
 * Shows the first row of the current result in a property grid, one name/value row per column.
 * CheckControl hands back a reused or new view with no categories or fields. The caller then fills
 * Categories, Fields and DefaultCategory. Each TrlUpdated rebuilds the grid from those collections
 * and the result table. Columns that match a field fill that field's row, and every other column
 * gets its own row.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;
using Quest.FastData;
using Quest.Toad.Grid.Vertical;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// Shows the first row of an object's data as name/value pairs: the fields added, under their
	/// categories; the other columns go under the default category (at the top without one).
	/// </summary>
	public class BasePropertyViewControl : DovUserControl
	{
		protected VerticalGridControl verticalGridControl;
		private readonly VerticalGridCategoryCollection categories = new VerticalGridCategoryCollection();
		private readonly VerticalGridFieldCollection fields = new VerticalGridFieldCollection();

		public BasePropertyViewControl()
		{
			verticalGridControl = new VerticalGridControl();
			verticalGridControl.Dock = DockStyle.Fill;
			Controls.Add(verticalGridControl);
		}

		private VGridControl grid
		{
			get { return verticalGridControl.GridControl; }
		}

		/// <summary>The view shown before when it is one of these (emptied), else a new one.</summary>
		public static BasePropertyViewControl CheckControl(ITrl trl, Control oldControl)
		{
			// The exact type check keeps subclasses from being reused as a plain view, since they
			// may hold more state than this method resets.
			BasePropertyViewControl view = oldControl as BasePropertyViewControl;
			if (view == null || view.GetType() != typeof(BasePropertyViewControl))
				return new BasePropertyViewControl();
			// Emptying the collections lets the caller fill them again without keeping rows from
			// the last use.
			view.categories.Clear();
			view.fields.Clear();
			view.DefaultCategory = null;
			return view;
		}

		public VerticalGridCategoryCollection Categories
		{
			get { return categories; }
		}

		public VerticalGridFieldCollection Fields
		{
			get { return fields; }
		}

		public VerticalGridCategory DefaultCategory { get; set; }

		public override Control MainControl
		{
			get { return grid; }
		}

		protected override void TrlUpdated(object sender, EventArgs eventArgs)
		{
			// A Trl that is not a BaseSqlTrl, a missing table or an empty table all lead to null
			// values below, so every row shows empty instead of throwing.
			BaseSqlTrl sqlTrl = Trl as BaseSqlTrl;
			FastTable table = sqlTrl != null ? sqlTrl.FastTable : null;
			FastRow row = table != null && table.Rows.Count > 0 ? table.Rows[0] : null;
			// BeginUpdate/EndUpdate hold back repainting while all rows are removed and added
			// again.
			grid.BeginUpdate();
			grid.Rows.Clear();
			foreach (VerticalGridCategory category in categories)
				grid.Rows.Add(category.Row);
			foreach (VerticalGridField field in fields)
			{
				// Fields are matched to columns by name. A field whose column is missing gets
				// null, as does every field when there is no row.
				int index = table != null ? table.Columns.IndexOf(field.FieldName) : -1;
				field.Row.Properties.Value = row != null && index >= 0 ? row[index] : null;
			}
			// Adds a row for each column that no field covers. With columns A, B, C and a field
			// for B, rows are made for A and C only, using the column's index i to read the value.
			for (int i = 0; table != null && i < table.Columns.Count; i++)
			{
				string name = table.Columns[i].ColumnName;
				bool shown = false;
				foreach (VerticalGridField field in fields)
					shown |= field.FieldName == name;
				if (shown)
					continue;
				VerticalGridField extra = new VerticalGridField(name, null);
				extra.Row.Properties.Value = row != null ? row[i] : null;
				if (DefaultCategory != null)
					DefaultCategory.Row.ChildRows.Add(extra.Row);
				else
					grid.Rows.Add(extra.Row);
			}
			grid.EndUpdate();
		}
	}
}
