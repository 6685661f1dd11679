/*
 * Modal editor for an object list's name and its object locations. DefineList opens it and copies
 * the results back into the ObjectListDefinition only when the user confirms, so cancelling leaves
 * the list unchanged.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.DatabaseBrowser.Tabs.ObjectList
{
	/// <summary>
	/// Names an object list and keeps its objects: objects dragged from the browser are added,
	/// selected ones removed.
	/// </summary>
	public sealed class ObjectListDefinitionForm : BaseModalForm
	{
		/// <summary>
		/// Custom drag-and-drop format under which dragged objects carry their locations as a
		/// StringCollection.
		/// </summary>
		private const string TrlLocationFormat = "x-application/toad-trl-location";
		private readonly TextBox nameBox = new TextBox();
		private readonly ListBox objectList = new ListBox();

		private ObjectListDefinitionForm(ObjectListDefinition list, IConnection connection)
		{
			Text = Global.GetString(typeof(ObjectListDefinitionForm), "Object List");
			ClientSize = new Size(400, 320);
			StartPosition = FormStartPosition.CenterParent;
			nameBox.SetBounds(12, 12, 376, 20);
			nameBox.Text = list.Name;
			objectList.SetBounds(12, 40, 376, 236);
			objectList.SelectionMode = SelectionMode.MultiExtended;
			objectList.AllowDrop = true;
			objectList.DragEnter += delegate(object sender, DragEventArgs e) {
				// The copy cursor is shown only for drags that carry trl locations, so other data
				// cannot be dropped.
				e.Effect = e.Data.GetDataPresent(TrlLocationFormat) ? DragDropEffects.Copy : DragDropEffects.None;
			};
			objectList.DragDrop += delegate(object sender, DragEventArgs e) {
				// Dropped locations that are already listed are skipped, so the list holds no
				// duplicates.
				StringCollection locations = e.Data.GetData(TrlLocationFormat) as StringCollection;
				if (locations != null)
					foreach (string location in locations)
						if (!objectList.Items.Contains(location))
							objectList.Items.Add(location);
			};
			foreach (string location in list.Locations)
				objectList.Items.Add(location);
			Button remove = new Button();
			remove.Text = Global.GetString(typeof(ObjectListDefinitionForm), "Remove");
			remove.SetBounds(12, 286, 75, 23);
			remove.Click += delegate {
				// Selected items are removed from the highest index down, so removing one does not
				// shift the indices still to be removed. For example, with items 1 and 3 selected,
				// 3 is removed before 1.
				for (int i = objectList.SelectedIndices.Count - 1; i >= 0; i--)
					objectList.Items.RemoveAt(objectList.SelectedIndices[i]);
			};
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(ObjectListDefinitionForm), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(232, 286, 75, 23);
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(ObjectListDefinitionForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(313, 286, 75, 23);
			// OK is enabled only for a name that is not blank after trimming, both at startup and
			// on every edit.
			nameBox.TextChanged += delegate { ok.Enabled = nameBox.Text.Trim().Length > 0; };
			ok.Enabled = nameBox.Text.Trim().Length > 0;
			Controls.AddRange(new Control[] { nameBox, objectList, remove, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>Edits the list; true when the user confirmed the changes.</summary>
		public static bool DefineList(ObjectListDefinition list, IConnection connection)
		{
			using (ObjectListDefinitionForm form = new ObjectListDefinitionForm(list, connection))
			{
				if (form.ShowDialog(Global.MainForm) != DialogResult.OK)
					return false;
				// The trimmed name is stored, and the old locations are replaced by the listed
				// ones in their displayed order.
				list.Name = form.nameBox.Text.Trim();
				list.Locations.Clear();
				foreach (string location in form.objectList.Items)
					list.Locations.Add(location);
				return true;
			}
		}
	}
}
