/*
 * Builds an ordered list of file paths in a list box. Paths are added through a multi-select
 * open-file dialog and removed by selection. Callers fill Files before showing the dialog and read
 * it back after it closes with Execute (OK) or Cancel. The list box holds the only state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.Grouping
{
	/// <summary>
	/// The script files a group execution runs one after another, in the order listed.
	/// </summary>
	public class GroupExecuteFilesDialog : BaseModalForm
	{
		private readonly ListBox fileList = new ListBox();

		public GroupExecuteFilesDialog()
		{
			Text = Global.GetString(typeof(GroupExecuteFilesDialog), "Execute Files");
			ClientSize = new Size(460, 300);
			StartPosition = FormStartPosition.CenterParent;
			fileList.SetBounds(12, 12, 354, 276);
			fileList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			fileList.SelectionMode = SelectionMode.MultiExtended;
			Controls.Add(fileList);
			AddButton(Global.GetString(typeof(GroupExecuteFilesDialog), "Add..."), 12, delegate { AddFiles(); });
			AddButton(Global.GetString(typeof(GroupExecuteFilesDialog), "Remove"), 41, delegate {
				// Removes from the last selected index down, so each removal leaves the lower
				// selected indices where they were. For example, with 1 and 3 selected, item 3
				// goes first and item 1 is still at 1.
				for (int i = fileList.SelectedIndices.Count - 1; i >= 0; i--)
					fileList.Items.RemoveAt(fileList.SelectedIndices[i]);
			});
			// Execute and Cancel have no click handler; their DialogResult closes the modal form.
			Button ok = AddButton(Global.GetString(typeof(GroupExecuteFilesDialog), "Execute"), 236, null);
			ok.DialogResult = DialogResult.OK;
			Button cancel = AddButton(Global.GetString(typeof(GroupExecuteFilesDialog), "Cancel"), 265, null);
			cancel.DialogResult = DialogResult.Cancel;
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The files, as full paths.</summary>
		public IList<string> Files
		{
			get
			{
				// Each read builds a new list, so changing what is returned does not change the
				// dialog.
				List<string> files = new List<string>();
				foreach (string file in fileList.Items)
					files.Add(file);
				return files;
			}
			set
			{
				fileList.Items.Clear();
				foreach (string file in value)
					fileList.Items.Add(file);
			}
		}

		/// <summary>
		/// Puts a 75x23 button in the right-hand column at x 373. It is anchored top-right so it
		/// follows the right edge when the dialog is resized.
		/// </summary>
		private Button AddButton(string text, int top, EventHandler click)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(373, top, 75, 23);
			button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			if (click != null)
				button.Click += click;
			Controls.Add(button);
			return button;
		}

		private void AddFiles()
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				dialog.Multiselect = true;
				dialog.Filter = Global.GetString(typeof(GroupExecuteFilesDialog), "SQL files (*.sql)|*.sql|All files (*.*)|*.*");
				// Only on OK are the chosen paths appended after those already listed; the same
				// file can be listed twice.
				if (dialog.ShowDialog(this) == DialogResult.OK)
					fileList.Items.AddRange(dialog.FileNames);
			}
		}
	}
}
