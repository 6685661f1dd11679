using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.Activities;

using Quest.Toad.Controls;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.Workflow.Activities
{
	public partial class ArchiveEntryControl
	{

		private IContainer components = null;
		private CheckEdit chkOverwrite;
		private ToadLabel tlblSuffix;
		private ButtonEdit beDirectory;
		private ButtonEdit beArchiveName;
		private TextEdit txtPassword;
		private ToadLabel tlblPassword;
		private ToadLabel tlblDirectory;
		private ToadLabel tlblArchiveName;
		private ComboBoxEdit cbEncryption;
		private ToadLabel tlblEncryption;
		private CheckEdit chkHidePassword;
		private ToadLabel tlblSourceFiles;
		private ListBoxControl lbxSourceFiles;
        private SimpleButton btnRemoveFiles;
        private SimpleButton btnAddFiles;
        private ComboBoxSuffix cmbsSuffix;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            this.chkOverwrite = new DevExpress.XtraEditors.CheckEdit();
            this.beDirectory = new DevExpress.XtraEditors.ButtonEdit();
            this.beArchiveName = new DevExpress.XtraEditors.ButtonEdit();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.cbEncryption = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkHidePassword = new DevExpress.XtraEditors.CheckEdit();
            this.lbxSourceFiles = new DevExpress.XtraEditors.ListBoxControl();
            this.btnRemoveFiles = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddFiles = new DevExpress.XtraEditors.SimpleButton();
            this.cmbsSuffix = new ComboBoxSuffix();
            this.tlblSourceFiles = new Quest.Toad.Controls.ToadLabel();
            this.tlblEncryption = new Quest.Toad.Controls.ToadLabel();
            this.tlblSuffix = new Quest.Toad.Controls.ToadLabel();
            this.tlblPassword = new Quest.Toad.Controls.ToadLabel();
            this.tlblDirectory = new Quest.Toad.Controls.ToadLabel();
            this.tlblArchiveName = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverwrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDirectory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beArchiveName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEncryption.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkHidePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxSourceFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // chkOverwrite
            // 
            this.chkOverwrite.Location = new System.Drawing.Point(15, 110);
            this.chkOverwrite.Name = "chkOverwrite";
            this.chkOverwrite.Properties.AutoWidth = true;
            this.chkOverwrite.Properties.Caption = "Overwrite destination file";
            this.chkOverwrite.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.chkOverwrite.Size = new System.Drawing.Size(144, 19);
            this.chkOverwrite.TabIndex = 3;
            this.chkOverwrite.CheckedChanged += new System.EventHandler(this.chkOverwrite_CheckedChanged);
            // 
            // beDirectory
            // 
            this.beDirectory.AllowDrop = true;
            this.beDirectory.Location = new System.Drawing.Point(359, 29);
            this.beDirectory.Name = "beDirectory";
            this.beDirectory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "Please specify the program path", null, null, true)});
            this.beDirectory.Properties.EditValueChangedDelay = 1000;
            this.beDirectory.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beDirectory.Size = new System.Drawing.Size(311, 20);
            this.beDirectory.TabIndex = 7;
            this.beDirectory.ToolTipController = this.toolTipController;
            this.beDirectory.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beDirectory_ButtonClick);
            this.beDirectory.EditValueChanged += new System.EventHandler(this.beDirectory_EditValueChanged);
            this.beDirectory.Leave += new System.EventHandler(this.beDirectory_EditValueChanged);
            // 
            // beArchiveName
            // 
            this.beArchiveName.AllowDrop = true;
            this.beArchiveName.Location = new System.Drawing.Point(17, 29);
            this.beArchiveName.Name = "beArchiveName";
            this.beArchiveName.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "Please specify the program path", null, null, true)});
            this.beArchiveName.Properties.EditValueChangedDelay = 1000;
            this.beArchiveName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beArchiveName.Size = new System.Drawing.Size(311, 20);
            this.beArchiveName.TabIndex = 1;
            this.beArchiveName.ToolTipController = this.toolTipController;
            this.beArchiveName.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beArchiveName_ButtonClick);
            this.beArchiveName.EditValueChanged += new System.EventHandler(this.beArchiveName_EditValueChanged);
            this.beArchiveName.Leave += new System.EventHandler(this.beArchiveName_EditValueChanged);
            // 
            // txtPassword
            // 
            this.txtPassword.AllowDrop = true;
            this.txtPassword.Location = new System.Drawing.Point(80, 145);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.EditValueChangedDelay = 1000;
            this.txtPassword.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.txtPassword.Size = new System.Drawing.Size(144, 20);
            this.txtPassword.TabIndex = 4;
            this.txtPassword.EditValueChanged += new System.EventHandler(this.txtPassword_EditValueChanged);
            this.txtPassword.Leave += new System.EventHandler(this.txtPassword_EditValueChanged);
            // 
            // cbEncryption
            // 
            this.cbEncryption.Location = new System.Drawing.Point(80, 178);
            this.cbEncryption.Name = "cbEncryption";
            this.cbEncryption.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbEncryption.Properties.Items.AddRange(new object[] {
            "Standard",
            "AES_128",
            "AES_256"});
            this.cbEncryption.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbEncryption.Size = new System.Drawing.Size(144, 20);
            this.cbEncryption.TabIndex = 6;
            this.cbEncryption.SelectedIndexChanged += new System.EventHandler(this.cbEncryption_SelectedIndexChanged);
            // 
            // chkHidePassword
            // 
            this.chkHidePassword.Location = new System.Drawing.Point(236, 146);
            this.chkHidePassword.Name = "chkHidePassword";
            this.chkHidePassword.Properties.AutoWidth = true;
            this.chkHidePassword.Properties.Caption = "Hide password";
            this.chkHidePassword.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkHidePassword.Size = new System.Drawing.Size(93, 19);
            this.chkHidePassword.TabIndex = 5;
            this.chkHidePassword.CheckedChanged += new System.EventHandler(this.chkHidePassword_CheckedChanged);
            // 
            // lbxSourceFiles
            // 
            this.lbxSourceFiles.HorizontalScrollbar = true;
            this.lbxSourceFiles.Location = new System.Drawing.Point(359, 78);
            this.lbxSourceFiles.Name = "lbxSourceFiles";
            this.lbxSourceFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxSourceFiles.Size = new System.Drawing.Size(311, 91);
            this.lbxSourceFiles.SortOrder = System.Windows.Forms.SortOrder.Ascending;
            this.lbxSourceFiles.TabIndex = 8;
            this.lbxSourceFiles.SelectedIndexChanged += new System.EventHandler(this.lbxSourceFiles_SelectedIndexChanged);
            this.lbxSourceFiles.DoubleClick += new System.EventHandler(this.lbxSourceFiles_DoubleClick);
            this.lbxSourceFiles.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lbxSourceFiles_KeyDown);
            // 
            // btnRemoveFiles
            // 
            this.btnRemoveFiles.Location = new System.Drawing.Point(585, 175);
            this.btnRemoveFiles.Name = "btnRemoveFiles";
            this.btnRemoveFiles.Size = new System.Drawing.Size(85, 23);
            this.btnRemoveFiles.TabIndex = 10;
            this.btnRemoveFiles.Text = "Remove File(s)";
            this.btnRemoveFiles.Click += new System.EventHandler(this.btnRemoveFiles_Click);
            // 
            // btnAddFiles
            // 
            this.btnAddFiles.Location = new System.Drawing.Point(359, 175);
            this.btnAddFiles.Name = "btnAddFiles";
            this.btnAddFiles.Size = new System.Drawing.Size(85, 23);
            this.btnAddFiles.TabIndex = 9;
            this.btnAddFiles.Text = "Add File(s)";
            this.btnAddFiles.Click += new System.EventHandler(this.btnAddFiles_Click);
            // 
            // cmbsSuffix
            // 
            this.cmbsSuffix.AutoSize = true;
            this.cmbsSuffix.Location = new System.Drawing.Point(17, 78);
            this.cmbsSuffix.Name = "cmbsSuffix";
            this.cmbsSuffix.Size = new System.Drawing.Size(311, 25);
            this.cmbsSuffix.TabIndex = 2;
            this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
            // 
            // tlblSourceFiles
            // 
            this.tlblSourceFiles.AutoSize = true;
            this.tlblSourceFiles.Location = new System.Drawing.Point(359, 60);
            this.tlblSourceFiles.Name = "tlblSourceFiles";
            this.tlblSourceFiles.Size = new System.Drawing.Size(62, 13);
            this.tlblSourceFiles.TabIndex = 79;
            this.tlblSourceFiles.Text = "Source files";
            this.tlblSourceFiles.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblEncryption
            // 
            this.tlblEncryption.AutoSize = true;
            this.tlblEncryption.Location = new System.Drawing.Point(14, 181);
            this.tlblEncryption.Name = "tlblEncryption";
            this.tlblEncryption.Size = new System.Drawing.Size(60, 13);
            this.tlblEncryption.TabIndex = 76;
            this.tlblEncryption.Text = "Encryption:";
            this.tlblEncryption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblSuffix
            // 
            this.tlblSuffix.AutoSize = true;
            this.tlblSuffix.Location = new System.Drawing.Point(14, 60);
            this.tlblSuffix.Name = "tlblSuffix";
            this.tlblSuffix.Size = new System.Drawing.Size(33, 13);
            this.tlblSuffix.TabIndex = 74;
            this.tlblSuffix.Text = "Suffix";
            this.tlblSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblPassword
            // 
            this.tlblPassword.AutoSize = true;
            this.tlblPassword.Location = new System.Drawing.Point(14, 148);
            this.tlblPassword.Name = "tlblPassword";
            this.tlblPassword.Size = new System.Drawing.Size(56, 13);
            this.tlblPassword.TabIndex = 73;
            this.tlblPassword.Text = "Password:";
            this.tlblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblDirectory
            // 
            this.tlblDirectory.AutoSize = true;
            this.tlblDirectory.Location = new System.Drawing.Point(359, 12);
            this.tlblDirectory.Name = "tlblDirectory";
            this.tlblDirectory.Size = new System.Drawing.Size(129, 13);
            this.tlblDirectory.TabIndex = 72;
            this.tlblDirectory.Text = "Zip all files in this directory";
            this.tlblDirectory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblArchiveName
            // 
            this.tlblArchiveName.AutoSize = true;
            this.tlblArchiveName.Location = new System.Drawing.Point(14, 12);
            this.tlblArchiveName.Name = "tlblArchiveName";
            this.tlblArchiveName.Size = new System.Drawing.Size(72, 13);
            this.tlblArchiveName.TabIndex = 71;
            this.tlblArchiveName.Text = "Archive name";
            this.tlblArchiveName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ArchiveEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbsSuffix);
            this.Controls.Add(this.btnRemoveFiles);
            this.Controls.Add(this.btnAddFiles);
            this.Controls.Add(this.tlblSourceFiles);
            this.Controls.Add(this.lbxSourceFiles);
            this.Controls.Add(this.chkHidePassword);
            this.Controls.Add(this.tlblEncryption);
            this.Controls.Add(this.cbEncryption);
            this.Controls.Add(this.chkOverwrite);
            this.Controls.Add(this.tlblSuffix);
            this.Controls.Add(this.beDirectory);
            this.Controls.Add(this.beArchiveName);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.tlblPassword);
            this.Controls.Add(this.tlblDirectory);
            this.Controls.Add(this.tlblArchiveName);
            this.Name = "ArchiveEntryControl";
            this.Size = new System.Drawing.Size(695, 212);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkOverwrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDirectory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beArchiveName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbEncryption.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkHidePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lbxSourceFiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
		}
	}
}
