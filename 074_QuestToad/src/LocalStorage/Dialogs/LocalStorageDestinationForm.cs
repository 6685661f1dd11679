/*
 * A modal dialog that collects the destination for saving an adapter's rows into local storage.
 * The private constructor lays out its controls with fixed bounds and prefills the name with the
 * source table's name. The static Show method is the only way in: it shows the dialog, reads the
 * choices back from the controls, and returns them as out values along with the dialog result. The
 * adapter is handed back as the storage source. Only on OK is its initial table fetched as the
 * table to fill.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.LocalStorage.Dialogs
{
	/// <summary>
	/// Asks where in the local storage a result goes: a snapshot, a new table or an existing
	/// one (emptied first, or added to), in which database and under which name.
	/// </summary>
	public sealed class LocalStorageDestinationForm : BaseModalForm
	{
		private readonly RadioButton snapshotButton = new RadioButton();
		private readonly RadioButton newTableButton = new RadioButton();
		/// <summary>
		/// The three radio buttons share the form as their container, so checking one clears the
		/// others.
		/// </summary>
		private readonly RadioButton existingTableButton = new RadioButton();
		private readonly TextBox databaseBox = new TextBox();
		private readonly TextBox tableBox = new TextBox();
		/// <summary>
		/// Always enabled, whatever action is chosen; the caller decides whether it applies.
		/// </summary>
		private readonly CheckBox truncateBox = new CheckBox();

		private LocalStorageDestinationForm(string tableName)
		{
			Text = Global.GetString(typeof(LocalStorageDestinationForm), "Save to Local Storage");
			ClientSize = new Size(340, 210);
			StartPosition = FormStartPosition.CenterParent;
			snapshotButton.Text = Global.GetString(typeof(LocalStorageDestinationForm), "Snapshot");
			newTableButton.Text = Global.GetString(typeof(LocalStorageDestinationForm), "New table");
			existingTableButton.Text = Global.GetString(typeof(LocalStorageDestinationForm), "Existing table");
			truncateBox.Text = Global.GetString(typeof(LocalStorageDestinationForm), "Remove its rows first");
			snapshotButton.SetBounds(12, 12, 100, 20);
			newTableButton.SetBounds(118, 12, 100, 20);
			existingTableButton.SetBounds(224, 12, 110, 20);
			// Snapshot is the default choice.
			snapshotButton.Checked = true;
			Label databaseLabel = new Label();
			databaseLabel.Text = Global.GetString(typeof(LocalStorageDestinationForm), "Database:");
			databaseLabel.SetBounds(12, 48, 90, 20);
			databaseBox.SetBounds(108, 45, 220, 20);
			Label tableLabel = new Label();
			tableLabel.Text = Global.GetString(typeof(LocalStorageDestinationForm), "Name:");
			tableLabel.SetBounds(12, 78, 90, 20);
			tableBox.SetBounds(108, 75, 220, 20);
			tableBox.Text = tableName;
			truncateBox.SetBounds(108, 105, 220, 20);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(LocalStorageDestinationForm), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(172, 175, 75, 23);
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(LocalStorageDestinationForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(253, 175, 75, 23);
			Controls.AddRange(new Control[] { snapshotButton, newTableButton, existingTableButton, databaseLabel, databaseBox, tableLabel, tableBox, truncateBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private LocalStorageAction Action
		{
			get
			{
				// Existing table is tested first, then new table, and anything else counts as a
				// snapshot.
				if (existingTableButton.Checked)
					return LocalStorageAction.ExistingTable;
				return newTableButton.Checked ? LocalStorageAction.NewTable : LocalStorageAction.Snapshot;
			}
		}

		/// <summary>
		/// Asks for the destination of the adapter's rows; the table to create is the adapter's
		/// first table, and the adapter is the source that fills it.
		/// </summary>
		public static DialogResult Show(IConnection connection, ToadDataAdapter adapter, FastTable table, out LocalStorageAction action,
			out string databaseName, out string tableName, out bool truncate, out FastTable newTable, out IActiveStorageSource newSource)
		{
			// A null table leaves the name box empty.
			using (LocalStorageDestinationForm form = new LocalStorageDestinationForm(table != null ? table.TableName : null))
			{
				DialogResult result = form.ShowDialog(Global.MainForm);
				// The choices are read back even when the user cancels, so callers must check the
				// returned result before using them.
				action = form.Action;
				// Names are trimmed; a blank box yields an empty string, not null.
				databaseName = form.databaseBox.Text.Trim();
				tableName = form.tableBox.Text.Trim();
				truncate = form.truncateBox.Checked;
				// The adapter must implement IActiveStorageSource, otherwise this cast throws
				// InvalidCastException whatever the user chose.
				newSource = (IActiveStorageSource)adapter;
				// The initial table is only fetched on OK; on Cancel newTable is null.
				newTable = result == DialogResult.OK ? newSource.GetInitialTable() : null;
				return result;
			}
		}
	}
}
