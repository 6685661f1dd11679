/*
 * Edits an ArchiveActivity by binding its archive name, suffix, overwrite flag, password,
 * hide-password flag, encryption type, source directory and file list to editor controls.
 * LoadActivityValues copies the activity's values into the controls, and the change handlers write
 * each edit back through UpdateActivity with the matching property descriptor. The loading flag
 * and the detach-and-reattach of handlers stop values being loaded from being written straight
 * back. UpdateValidationErrors sorts validation errors by number and shows each group on the
 * control it belongs to.
 */
using System;
using System.Collections.Generic;
using System.Workflow.ComponentModel.Compiler;
using System.Windows.Forms;

using Quest.Toad.Controls;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
	public partial class ArchiveEntryControl : BaseEntryControl
	{
		/// <summary>
		/// True while the constructor or LoadActivityValues is filling controls; the two checkbox
		/// handlers test it so that loading a value does not push it back into the activity.
		/// </summary>
		private bool loading = false;
		/// <summary>
		/// Holds only 1 or 2, cast to SortOrder, where 1 is Ascending and 2 is Descending; it
		/// starts at 1 to match the designer's Ascending setting.
		/// </summary>
		private int sortOrder = 1;

		public ArchiveEntryControl()
		{
			loading = true;
			this.InitializeComponent();

			this.lbxSourceFiles.Items.Clear();
			this.lbxSourceFiles.SortOrder = (SortOrder) this.sortOrder;
			this.beArchiveName.Focus();

			loading = false;
		}

		public override void LoadActivityValues()
		{
			loading = true;

			// Each handler is detached while its control is set and reattached afterwards, so
			// filling the control does not call UpdateActivity; the tooltip shows the full name
			// even when the box is too narrow.
			this.beArchiveName.EditValueChanged -= new EventHandler(this.beArchiveName_EditValueChanged);
			this.beArchiveName.Text = this.beArchiveName.ToolTip = ((ArchiveActivity) this.CurrentActivity).ArchiveName;
			this.beArchiveName.EditValueChanged += new EventHandler(this.beArchiveName_EditValueChanged);

            this.cmbsSuffix.Activity = this.CurrentActivity;

			this.chkOverwrite.CheckedChanged -= new EventHandler(this.chkOverwrite_CheckedChanged);
			this.chkOverwrite.Checked = ((ArchiveActivity) this.CurrentActivity).Overwrite;
			this.chkOverwrite.CheckedChanged += new EventHandler(this.chkOverwrite_CheckedChanged);

			this.txtPassword.EditValueChanged -= new EventHandler(this.txtPassword_EditValueChanged);
			this.txtPassword.Text = ((ArchiveActivity) this.CurrentActivity).Password;
			this.txtPassword.EditValueChanged += new EventHandler(this.txtPassword_EditValueChanged);

			this.chkHidePassword.CheckedChanged -= new EventHandler(this.chkHidePassword_CheckedChanged);
			this.chkHidePassword.Checked = ((ArchiveActivity) this.CurrentActivity).HidePassword;
			this.chkHidePassword.CheckedChanged += new EventHandler(this.chkHidePassword_CheckedChanged);

			this.cbEncryption.SelectedIndexChanged -= new EventHandler(this.cbEncryption_SelectedIndexChanged);
			// The enum's integer value is used as the combo index, so the items Standard, AES_128
			// and AES_256 must stay in the same order as the ZipType values; the handler below
			// casts the index back the same way.
			this.cbEncryption.SelectedIndex = (int) ((ArchiveActivity) this.CurrentActivity).Encryption;
			this.cbEncryption.SelectedIndexChanged += new EventHandler(this.cbEncryption_SelectedIndexChanged);

			this.beDirectory.EditValueChanged -= new EventHandler(this.beDirectory_EditValueChanged);
			this.beDirectory.Text = ((ArchiveActivity) this.CurrentActivity).ArchiveThisDirectory;
			this.beDirectory.EditValueChanged += new EventHandler(this.beDirectory_EditValueChanged);

			this.lbxSourceFiles.Items.Clear();
			this.lbxSourceFiles.Items.AddRange(((ArchiveActivity) this.CurrentActivity).Files.ToArray());
			this.lbxSourceFiles.SelectedIndex = 0;
			// Remove is enabled only while something is selected, the same rule the
			// SelectedIndexChanged handler keeps.
			this.btnRemoveFiles.Enabled = this.lbxSourceFiles.SelectedItems.Count > 0;

			loading = false;
		}

		// Control events	
		private void beArchiveName_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			string file = SelectFileEditor.GetFile(this.CurrentActivity, GetPropertyDescriptor("ArchiveName"),
				this.beArchiveName.Text);
			// Text is reassigned only when the picked file differs, so a cancelled or unchanged
			// pick raises no edit event.
			if (!this.beArchiveName.Text.Equals(file))
			{
				this.beArchiveName.Text = this.beArchiveName.ToolTip = file;
			}
		}

		private void beArchiveName_EditValueChanged(object sender, EventArgs e)
		{
			// Event is firing too often, so ignore if not needed
			if (UpdateTextEditControl(beArchiveName, ((ArchiveActivity) CurrentActivity).ArchiveName))
				UpdateActivity(GetPropertyDescriptor("ArchiveName"), beArchiveName.Text);
		}

		private void cmbsSuffix_SuffixChanged(object sender, EventArgs e)
		{
            UpdateActivity(GetPropertyDescriptor("Suffix"), cmbsSuffix.Suffix);
		}

		private void chkOverwrite_CheckedChanged(object sender, EventArgs e)
		{
			if (!this.loading)
				UpdateActivity(GetPropertyDescriptor("Overwrite"), this.chkOverwrite.Checked);
		}

		private void txtPassword_EditValueChanged(object sender, EventArgs e)
		{
			// The text is trimmed before the comparison, so typing "abc " when the stored password
			// is "abc" causes no update, and a changed value is stored trimmed.
			string password = this.txtPassword.Text.Trim();

			if (!((ArchiveActivity) this.CurrentActivity).Password.Equals(password))
				UpdateActivity(GetPropertyDescriptor("Password"), password);
		}

		private void chkHidePassword_CheckedChanged(object sender, EventArgs e)
		{
			if (!loading)
				UpdateActivity(GetPropertyDescriptor("HidePassword"), this.chkHidePassword.Checked);
		}

		private void cbEncryption_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Compares indexes so that reselecting the current encryption does not send a
			// redundant update.
			if ((int) ((ArchiveActivity) this.CurrentActivity).Encryption != this.cbEncryption.SelectedIndex)
				UpdateActivity(GetPropertyDescriptor("Encryption"), (ZipType) this.cbEncryption.SelectedIndex);
		}

		private void beDirectory_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// Browse for dir
			FolderBrowserDialog folder = new FolderBrowserDialog();
			folder.ShowNewFolderButton = false;
			// Starts at the last folder used and falls back to the project manager directory when
			// none has been stored yet.
			folder.SelectedPath = String.IsNullOrEmpty(AutomationSettings.Instance.LastFileOpenPath)
				? Toad.Settings.AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;

			if (folder.ShowDialog() == DialogResult.OK)
			{
				// Stores the parent of the chosen folder, so after picking \data\logs the next
				// browse opens at \data.
				AutomationSettings.Instance.LastFileOpenPath = System.IO.Path.GetDirectoryName(folder.SelectedPath);
				// Setting Text raises the buffered EditValueChanged handler, which writes the
				// directory to the activity.
				this.beDirectory.Text = folder.SelectedPath;
			}
		}

		private void beDirectory_EditValueChanged(object sender, EventArgs e)
		{
			string directory = this.beDirectory.Text.Trim();

			// The stored value is trimmed as well, so whitespace on either side never counts as a
			// change.
			if (!((ArchiveActivity) this.CurrentActivity).ArchiveThisDirectory.Trim().Equals(directory))
				UpdateActivity(GetPropertyDescriptor("ArchiveThisDirectory"), directory);
		}

		private void lbxSourceFiles_DoubleClick(object sender, EventArgs e)
		{
			// Pre-increments and wraps: 1 becomes 2 (Descending), and 2 becomes 3, which is over
			// 2, so it resets to 1 (Ascending).
			this.sortOrder = (++this.sortOrder > 2) ? 1 : this.sortOrder;
			this.lbxSourceFiles.SortOrder = (SortOrder) this.sortOrder;
			this.lbxSourceFiles.Refresh();
		}

		private void lbxSourceFiles_KeyDown(object sender, KeyEventArgs e)
		{
			// Ctrl+A selects all files, Insert opens the add dialog, and Delete removes the
			// selected files.
			if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
			{
				this.lbxSourceFiles.SelectAll();
			}
			else if (e.KeyCode == Keys.Insert)
			{
				this.AddFiles();
			}
			else if (e.KeyCode == Keys.Delete)
			{
				this.RemoveFiles();
			}
		}

		private void lbxSourceFiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.btnRemoveFiles.Enabled = this.lbxSourceFiles.SelectedItems.Count > 0;
		}

        private void btnAddFiles_Click(object sender, EventArgs e)
        {
            AddFiles();
        }

        private void btnRemoveFiles_Click(object sender, EventArgs e)
        {
            RemoveFiles();
        }

		private void AddFiles()
		{
			// The dialog is given the activity and, on OK, its whole list replaces the list box
			// contents instead of being appended to them.
			AutomationFileCollectionForm form = new AutomationFileCollectionForm();
			form.FileControl.Activity = (ArchiveActivity) this.CurrentActivity;
            form.FileControl.AttachmentCaption = "Files to Archive";

			if (form.ShowDialog() == DialogResult.OK)
			{
				this.lbxSourceFiles.Items.Clear();
				this.lbxSourceFiles.Items.AddRange(form.FileControl.EmailAttachments.ToArray());
				this.lbxSourceFiles.SelectedIndex = 0;

				((ArchiveActivity)this.CurrentActivity).Files.Clear();

				// The activity's Files are rebuilt from the list box items, so they take the
				// list's sorted order; each item must be a FileDescription.
				foreach (FileDescription fd in this.lbxSourceFiles.Items)
					((ArchiveActivity)this.CurrentActivity).Files.Add(fd);

				this.UpdateActivity();
			}
		}

		private void RemoveFiles()
		{
			// With no selection nothing is removed and the activity is not updated.
			if (this.lbxSourceFiles.SelectedIndices.Count > 0)
			{
				// Since a collection changes as it removes items,
				// start by removing the highest selected index to the lowest
				for (int i = this.lbxSourceFiles.SelectedIndices.Count - 1; i >= 0; i--)
					this.lbxSourceFiles.Items.RemoveAt(this.lbxSourceFiles.SelectedIndices[i]);

				((ArchiveActivity)this.CurrentActivity).Files.Clear();

				// Files is rebuilt from the remaining items, as in AddFiles, before the activity
				// is refreshed.
				foreach (FileDescription fd in this.lbxSourceFiles.Items)
					((ArchiveActivity)this.CurrentActivity).Files.Add(fd);

				this.UpdateActivity();
			}
		}

		public override void UpdateValidationErrors(ValidationErrorCollection errors)
		{
			List<string> zipDir = new List<string>();
			List<string> suffix = new List<string>();
			List<string> saveDir = new List<string>();
			List<string> sourceFiles = new List<string>();

			// Each error number maps to one control: 100 to 300 to the archive name, 400 to the
			// suffix, 500 to 700 to the directory and 800 to 1000 to the file list; any other
			// number is ignored.
			foreach (ValidationError ve in errors)
			{
				switch (ve.ErrorNumber)
				{
					case 100:
					case 200:
					case 300:
						zipDir.Add(ve.ErrorText);
						break;
					case 400:
						suffix.Add(ve.ErrorText);
						break;
					case 500:
					case 600:
					case 700:
						saveDir.Add(ve.ErrorText);
						break;
					case 800:
					case 900:
					case 1000:
						sourceFiles.Add(ve.ErrorText);
						break;
				}
			}

			// All four lists are passed even when empty, so every control receives its current set
			// of errors on each call.
			this.SetControlErrors(zipDir, this.beArchiveName);
			this.SetControlErrors(suffix, this.cmbsSuffix);
			this.SetControlErrors(saveDir, this.beDirectory);
			this.SetControlErrors(sourceFiles, this.lbxSourceFiles);
		}
	}
}
