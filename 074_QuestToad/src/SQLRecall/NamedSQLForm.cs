/*
 * A dialog that lists the rows of the SQL recall table marked as named, sorted by name, and shows
 * the text of the selected one. Closing with OK requires a selection; NamedSQL and SQLText then
 * read the chosen row.
 */
using System.Data;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.SQLRecall
{
	/// <summary>
	/// Picks one of the named statements of SQL Recall: its name and its text.
	/// </summary>
	public class NamedSQLForm : BaseDialogForm
	{
		private readonly ListBox list = new ListBox();
		private readonly TextBox sqlText = new TextBox();
		private readonly DataView named;

		public NamedSQLForm()
		{
			Text = Global.GetString(typeof(NamedSQLForm), "Named SQL");
			// The view holds only rows whose boolean NamedSQL column is true, sorted by Name. The
			// list is filled in this same order, so list index i always maps to named[i].
			named = new DataView(SQLRecall.Instance.SQLRecallDataSet.SQLRecallTable, "NamedSQL", "Name", DataViewRowState.CurrentRows);
			foreach (DataRowView row in named)
				list.Items.Add(row["Name"] as string ?? string.Empty);
			list.Dock = DockStyle.Left;
			list.Width = 180;
			list.SelectedIndexChanged += delegate { sqlText.Text = SQLText; };
			// Double-clicking empty space with nothing selected does not close the dialog.
			list.DoubleClick += delegate { if (list.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
			sqlText.Dock = DockStyle.Fill;
			sqlText.Multiline = true;
			sqlText.ReadOnly = true;
			sqlText.ScrollBars = ScrollBars.Both;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(NamedSQLForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(NamedSQLForm), "OK");
			ok.Click += delegate { if (list.SelectedIndex >= 0) DialogResult = DialogResult.OK; };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			// The Fill control is added first so it is docked last, taking only the space that the
			// left list and the bottom button panel leave.
			Controls.Add(sqlText);
			Controls.Add(list);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(520, 300);
		}

		/// <summary>The name of the statement chosen.</summary>
		public string NamedSQL
		{
			get { return list.SelectedItem as string; }
		}

		/// <summary>The text of the statement chosen.</summary>
		public string SQLText
		{
			// Returns null when nothing is selected.
			get { return list.SelectedIndex >= 0 ? named[list.SelectedIndex]["SQLText"] as string : null; }
		}
	}
}
