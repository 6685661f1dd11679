/*
 * Non-modal dialog that takes an XML file path, typed or chosen in a SaveFileDialog, and writes
 * the global connection hierarchy to it through ConnectionHierarchyStorage. Export closes the form
 * only after the save call returns. Close closes it without saving.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Writes the connection tree, with its folders, to a file that ImportConnectionForm reads.
	/// </summary>
	public sealed class ExportConnectionForm : BaseDialogForm
	{
		private readonly TextBox fileBox = new TextBox();
		private readonly Button browseButton = new Button();
		private readonly Button exportButton = new Button();
		private readonly Button closeButton = new Button();

		public ExportConnectionForm()
		{
			Text = Global.GetString(typeof(ExportConnectionForm), "Export Connections");
			ClientSize = new Size(400, 80);
			fileBox.SetBounds(12, 12, 295, 20);
			browseButton.SetBounds(313, 10, 75, 23);
			browseButton.Text = Global.GetString(typeof(ExportConnectionForm), "Browse...");
			browseButton.Click += browseButton_Click;
			exportButton.SetBounds(232, 45, 75, 23);
			exportButton.Text = Global.GetString(typeof(ExportConnectionForm), "Export");
			exportButton.Click += exportButton_Click;
			closeButton.SetBounds(313, 45, 75, 23);
			closeButton.Text = Global.GetString(typeof(ExportConnectionForm), "Close");
			closeButton.Click += delegate { Close(); };
			Controls.AddRange(new Control[] { fileBox, browseButton, exportButton, closeButton });
		}

		private void browseButton_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				// The filter string is translated too, so a translation has to keep the
				// description|pattern form.
				dialog.Filter = Global.GetString(typeof(ExportConnectionForm), "XML files (*.xml)|*.xml");
				if (dialog.ShowDialog(this) == DialogResult.OK)
					fileBox.Text = dialog.FileName;
			}
		}

		private void exportButton_Click(object sender, EventArgs e)
		{
			// A blank path does nothing and leaves the form open. The path is trimmed both for
			// this test and for the save, so surrounding spaces never reach the file name.
			if (fileBox.Text.Trim().Length == 0)
				return;
			ConnectionHierarchyStorage.Instance.Save(Global.ConnHierarchy, fileBox.Text.Trim());
			Close();
		}
	}
}
