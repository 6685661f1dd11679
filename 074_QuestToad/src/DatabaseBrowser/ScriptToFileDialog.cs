/*
 * Modal form that collects a target path, a choice between one file and one file per object, and
 * an overwrite flag. After the form closes, callers read these back through the FullPath,
 * MultipleFiles and OverwriteFiles properties.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.DatabaseBrowser
{
	/// <summary>
	/// Where the scripts of several objects go: one file, or one file per object (named after
	/// it) in a folder, overwriting existing files or asking first.
	/// </summary>
	public sealed class ScriptToFileDialog : BaseModalForm
	{
		private readonly TextBox pathBox = new TextBox();
		private readonly RadioButton singleFileButton = new RadioButton();
		private readonly RadioButton multipleFilesButton = new RadioButton();
		private readonly CheckBox overwriteBox = new CheckBox();

		/// <summary>
		/// Controls are placed at fixed pixel bounds, and One file is checked by default. OK and
		/// Cancel close the form through their DialogResult, and AcceptButton and CancelButton bind
		/// them to Enter and Escape.
		/// </summary>
		public ScriptToFileDialog()
		{
			Text = Global.GetString(typeof(ScriptToFileDialog), "Save Scripts");
			ClientSize = new Size(420, 150);
			StartPosition = FormStartPosition.CenterParent;
			pathBox.SetBounds(12, 12, 315, 20);
			Button browse = new Button();
			browse.Text = Global.GetString(typeof(ScriptToFileDialog), "Browse...");
			browse.SetBounds(333, 10, 75, 23);
			browse.Click += browse_Click;
			singleFileButton.Text = Global.GetString(typeof(ScriptToFileDialog), "One file");
			singleFileButton.SetBounds(12, 44, 180, 20);
			singleFileButton.Checked = true;
			multipleFilesButton.Text = Global.GetString(typeof(ScriptToFileDialog), "One file per object, in a folder");
			multipleFilesButton.SetBounds(12, 68, 300, 20);
			overwriteBox.Text = Global.GetString(typeof(ScriptToFileDialog), "Overwrite existing files");
			// The overwrite box is indented under the radio buttons.
			overwriteBox.SetBounds(30, 92, 280, 20);
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(ScriptToFileDialog), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(252, 118, 75, 23);
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(ScriptToFileDialog), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(333, 118, 75, 23);
			Controls.AddRange(new Control[] { pathBox, browse, singleFileButton, multipleFilesButton, overwriteBox, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The file, or with MultipleFiles the folder.</summary>
		public string FullPath
		{
			get { return pathBox.Text; }
			set { pathBox.Text = value; }
		}

		public bool MultipleFiles
		{
			get { return multipleFilesButton.Checked; }
		}

		public bool OverwriteFiles
		{
			get { return overwriteBox.Checked; }
		}

		private void browse_Click(object sender, EventArgs e)
		{
			// The picker depends on the option checked when Browse is pressed: a folder browser
			// for several files, a save dialog otherwise. The current text seeds the dialog, and
			// cancelling leaves it unchanged.
			if (MultipleFiles)
			{
				using (FolderBrowserDialog dialog = new FolderBrowserDialog())
				{
					dialog.SelectedPath = FullPath;
					if (dialog.ShowDialog(this) == DialogResult.OK)
						FullPath = dialog.SelectedPath;
				}
			}
			else
			{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					dialog.FileName = FullPath;
					// The filter string alternates label and pattern, separated by bars. SQL files
					// come first and are therefore the default choice.
					dialog.Filter = Global.GetString(typeof(ScriptToFileDialog), "SQL files (*.sql)|*.sql|All files (*.*)|*.*");
					if (dialog.ShowDialog(this) == DialogResult.OK)
						FullPath = dialog.FileName;
				}
			}
		}
	}
}
