/*
 * Shows a modal dialog that lists an object's revisions in one grid and, below it, the files of
 * the selected revision. Each revision row keeps its RevisionRecord in Tag. Selecting a row
 * resolves the object's repository folder through its manager and asks the supplied callback for
 * that revision's files. Execute creates the form, shows it and disposes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Gui;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// The revisions of one object, newest first (revision, date, author, comment); the files
	/// of the selected revision are listed below, read through the given callback.
	/// </summary>
	public sealed class RevisionHistoryForm : BaseModalForm
	{
		private readonly Func<string, string, IList<IRevisionInfo>> _getRevisionItems;
		private readonly ListView _revisions = new ListView();
		private readonly ListView _items = new ListView();

		private RevisionHistoryForm(string name, IList<RevisionRecord> records, Func<string, string, IList<IRevisionInfo>> getRevisionItems)
		{
			_getRevisionItems = getRevisionItems;
			Text = Global.GetString(typeof(RevisionHistoryForm), "History: {0}", name);
			FormBorderStyle = FormBorderStyle.Sizable;
			ClientSize = new Size(640, 420);

			SetupList(_revisions, DockStyle.Fill, "Revision", "Date", "Author", "Comment");
			SetupList(_items, DockStyle.Bottom, "File", "Status");
			_items.Height = 130;
			foreach (RevisionRecord record in records)
			{
				// Rows appear in the order the records are given, and the timestamp uses the short
				// general date and time format.
				ListViewItem item = new ListViewItem(new[] { record.Revision, record.Timestamp.ToString("g"), record.Author, record.Comment });
				item.Tag = record;
				_revisions.Items.Add(item);
			}
			// Fires on deselection as well, which ShowItems handles by leaving the file list
			// empty.
			_revisions.SelectedIndexChanged += delegate { ShowItems(); };

			Button close = new Button { Text = Global.GetString(typeof(RevisionHistoryForm), "Close"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
			CancelButton = close;
			Controls.Add(_revisions);
			Controls.Add(_items);
			Controls.Add(close);
		}

		private static void SetupList(ListView list, DockStyle dock, params string[] columns)
		{
			list.View = View.Details;
			list.FullRowSelect = true;
			list.MultiSelect = false;
			list.HideSelection = false;
			list.Dock = dock;
			foreach (string column in columns)
				list.Columns.Add(Global.GetString(typeof(RevisionHistoryForm), column), 140);
		}

		/// <summary>The files changed in the selected revision, in the folder of the object's script.</summary>
		private void ShowItems()
		{
			_items.Items.Clear();
			// The list is cleared first, so a deselection, a missing callback or a failed lookup
			// leaves it empty rather than showing the previous revision's files.
			if (_revisions.SelectedItems.Count == 0 || _getRevisionItems == null)
				return;
			RevisionRecord record = (RevisionRecord)_revisions.SelectedItems[0].Tag;
			RepositoryManager manager = record.Trl.VCGetManager();
			string folder, path;
			// Returns without files when the object has no repository manager or its location
			// cannot be resolved. Otherwise the callback receives the resolved folder and the
			// revision string.
			if (manager == null || !manager.GetTrlLocation(record.Trl, out folder, out path, false))
				return;
			foreach (IRevisionInfo info in _getRevisionItems(folder, record.Revision))
				_items.Items.Add(new ListViewItem(new[] { info.Name, info.Status.ToString() }));
		}

		/// <summary>Shows the revisions in a dialog.</summary>
		public static void Execute(string name, IList<RevisionRecord> records, Func<string, string, IList<IRevisionInfo>> getRevisionItems)
		{
			using (RevisionHistoryForm form = new RevisionHistoryForm(name, records, getRevisionItems))
				form.ShowDialog(Global.MainForm);
		}
	}
}
