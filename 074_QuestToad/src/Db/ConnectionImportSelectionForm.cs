/*
 * Builds a checklist of every connection the given importers found, one row for each importer and
 * connection pair, with every row checked at the start. Confirming removes each unchecked
 * connection from its own importer's list and closes with OK, so the caller imports only what the
 * importers still hold. Cancel leaves every list untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Db
{
	/// <summary>
	/// Lists the connections found in other tools' files; OK imports the checked ones (the
	/// unchecked ones are dropped from their importers).
	/// </summary>
	public sealed class ConnectionImportSelectionForm : BaseModalForm
	{
		private readonly CheckedListBox list = new CheckedListBox();
		/// <summary>
		/// Runs parallel to the list box items: entry i names the importer and connection of row i,
		/// so a row index finds the list to remove from. Both are filled together in the
		/// constructor and are never reordered.
		/// </summary>
		private readonly List<KeyValuePair<ConnectionImporter, ConnectMediator>> items = new List<KeyValuePair<ConnectionImporter, ConnectMediator>>();

		public ConnectionImportSelectionForm(List<ConnectionImporter> importers)
		{
			Text = Global.GetString(typeof(ConnectionImportSelectionForm), "Import Connections");
			ClientSize = new Size(400, 300);
			StartPosition = FormStartPosition.CenterParent;
			list.SetBounds(12, 12, 376, 240);
			list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			list.CheckOnClick = true;
			foreach (ConnectionImporter importer in importers)
				foreach (ConnectMediator mediator in importer.ConnectMediators)
				{
					items.Add(new KeyValuePair<ConnectionImporter, ConnectMediator>(importer, mediator));
					list.Items.Add(mediator.Name, true);
				}
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(ConnectionImportSelectionForm), "Import");
			ok.SetBounds(232, 265, 75, 23);
			ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			ok.Click += ok_Click;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(ConnectionImportSelectionForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(313, 265, 75, 23);
			cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange(new Control[] { list, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private void ok_Click(object sender, EventArgs e)
		{
			// Works by row index over the pairs. Removing from an importer's own list does not
			// shift the list box rows, so the indexes stay aligned. Example: with rows A, B and C
			// and only B unchecked, only A and C remain with their importers.
			for (int i = 0; i < items.Count; i++)
				if (!list.GetItemChecked(i))
					items[i].Key.ConnectMediators.Remove(items[i].Value);
			DialogResult = DialogResult.OK;
		}
	}
}
