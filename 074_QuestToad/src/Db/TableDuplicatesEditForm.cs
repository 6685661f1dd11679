using System;
using System.Windows.Forms;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	/// <summary>
	/// A document with the duplicate rows of a table in a grid: the provider's form finds them,
	/// writes back what the user changed or deleted when the grid posts, and finds them again on
	/// Refresh.
	/// </summary>
	public abstract class TableDuplicatesEditForm : DocumentForm
	{
		protected readonly ToadGridControl toadGridControl1 = new ToadGridControl();
		protected readonly Button btnRefresh = new Button();

		protected TableDuplicatesEditForm()
		{
			Caption = Global.GetString(typeof(TableDuplicatesEditForm), "Duplicate Rows");
			btnRefresh.Text = Global.GetString(typeof(TableDuplicatesEditForm), "Refresh");
			btnRefresh.Dock = DockStyle.Top;
			btnRefresh.Click += delegate(object sender, EventArgs e) { btnRefresh_click(sender, e); };
			toadGridControl1.Dock = DockStyle.Fill;
			Controls.Add(toadGridControl1);
			Controls.Add(btnRefresh);
		}

		/// <summary>The column that tells the duplicate rows apart.</summary>
		public string KeyColumn { get; set; }

		/// <summary>Finds the duplicate rows of the table and shows them; returns how many.</summary>
		protected abstract int GetDuplicateRows(ITrl table);

		protected abstract void toadGridControl1_CustomPostChanges(object sender, ToadGridControl.CustomPostChangesEventArgs args);

		protected abstract void btnRefresh_click(object sender, EventArgs e);
	}
}
