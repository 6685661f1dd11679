/*
 * A dialog with a single editor whose text is the chosen folder path, exposed through Value;
 * callers set Value before showing it and read it back after OK. The editor's button opens a
 * folder browser as an alternative to typing.
 */
namespace Quest.VersionControl.CommandTemplate
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Text;
	using System.Windows.Forms;
	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using Quest.VersionControl.Common;
	using Quest.VersionControl.Controls;

	internal sealed class SelectServerForm : VersionControlDialogForm
	{
		private IContainer components;
		private ButtonPanelControl label1;
		private ButtonEdit buttonEdit;
		private LabelControl labelControl1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectServerForm));
			this.label1 = new ButtonPanelControl();
			this.buttonEdit = new ButtonEdit();
			this.labelControl1 = new LabelControl();
			((ISupportInitialize)(this.buttonEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.ButtonDistance = 8;
			this.label1.ButtonMargin = 4;
			this.label1.ButtonOkExtendedSizeOn = false;
			this.label1.ButtonType = ButtonPanelType.OkCancel;
			this.label1.DefaultResult = DialogResult.OK;
			resources.ApplyResources(this.label1, "label1");
			this.label1.DrawSeparator = true;
			this.label1.Expanded = false;
			this.label1.Name = "label1";
			// 
			// buttonEdit
			// 
			resources.ApplyResources(this.buttonEdit, "buttonEdit");
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
			this.buttonEdit.ButtonClick += new ButtonPressedEventHandler(this.buttonEdit1_ButtonClick);
			// 
			// labelControl1
			// 
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// SelectServerForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.labelControl1);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.label1);
			this.Name = "SelectServerForm";
			((ISupportInitialize)(this.buttonEdit.Properties)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		public SelectServerForm()
		{
			InitializeComponent();
		}

		private void buttonEdit1_ButtonClick(object sender, ButtonPressedEventArgs e)
		{
			using (FolderBrowserDialog fb = new FolderBrowserDialog())
			{
				fb.RootFolder = Environment.SpecialFolder.Desktop;
				// The browser starts at the current text when there is some, and a cancelled
				// browse leaves the text unchanged.
				if (!String.IsNullOrEmpty(this.buttonEdit.Text))
				{
					fb.SelectedPath = this.buttonEdit.Text;
				}
				fb.Description = Util.GetString(typeof(SelectServerForm), "Select working copy root.");
				fb.ShowNewFolderButton = false;

				if (fb.ShowDialog() == DialogResult.OK)
				{
					this.buttonEdit.Text = fb.SelectedPath;
				}
			}
		}

		public string Value
		{
			get
			{
				return this.buttonEdit.Text;
			}
			set
			{
				this.buttonEdit.Text = value;
			}
		}
	}
}
