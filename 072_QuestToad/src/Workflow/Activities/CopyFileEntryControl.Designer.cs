namespace Quest.Toad.Workflow.Activities
{
  partial class CopyFileEntryControl
  {
    private System.ComponentModel.IContainer components = null;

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
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
      DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
      this.beCopyToFolder = new DevExpress.XtraEditors.ButtonEdit();
      this.beSourceFile = new DevExpress.XtraEditors.ButtonEdit();
      this.teCopyName = new DevExpress.XtraEditors.TextEdit();
      this.tlblSuffix = new Quest.Toad.Controls.ToadLabel();
      this.tlblCopyName = new Quest.Toad.Controls.ToadLabel();
      this.tlblCopyToFolder = new Quest.Toad.Controls.ToadLabel();
      this.tlblSourceFile = new Quest.Toad.Controls.ToadLabel();
      this.chkeOverwrite = new DevExpress.XtraEditors.CheckEdit();
      this.chkeDeleteSourceFile = new DevExpress.XtraEditors.CheckEdit();
      this.cmbsSuffix = new ComboBoxSuffix();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.beCopyToFolder.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.beSourceFile.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.teCopyName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkeDeleteSourceFile.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // beCopyToFolder
      // 
      this.beCopyToFolder.AllowDrop = true;
      this.beCopyToFolder.Location = new System.Drawing.Point(110, 41);
      this.beCopyToFolder.Name = "beCopyToFolder";
      this.beCopyToFolder.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Please specify the destination folder", null, null, true)});
      this.beCopyToFolder.Properties.EditValueChangedDelay = 1000;
      this.beCopyToFolder.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
      this.beCopyToFolder.Size = new System.Drawing.Size(360, 20);
      this.beCopyToFolder.TabIndex = 2;
      this.beCopyToFolder.ToolTipController = this.toolTipController;
      this.beCopyToFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beCopyToFolder_ButtonClick);
      this.beCopyToFolder.EditValueChanged += new System.EventHandler(this.beCopyToFolder_EditValueChanged);
      this.beCopyToFolder.Leave += new System.EventHandler(this.beCopyToFolder_EditValueChanged);
      // 
      // beSourceFile
      // 
      this.beSourceFile.AllowDrop = true;
      this.beSourceFile.Location = new System.Drawing.Point(110, 15);
      this.beSourceFile.Name = "beSourceFile";
      this.beSourceFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "Please specify the source file", null, null, true)});
      this.beSourceFile.Properties.EditValueChangedDelay = 1000;
      this.beSourceFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
      this.beSourceFile.Size = new System.Drawing.Size(360, 20);
      this.beSourceFile.TabIndex = 1;
      this.beSourceFile.ToolTipController = this.toolTipController;
      this.beSourceFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beSourceFile_ButtonClick);
      this.beSourceFile.EditValueChanged += new System.EventHandler(this.beSourceFile_EditValueChanged);
      this.beSourceFile.Leave += new System.EventHandler(this.beSourceFile_EditValueChanged);
      // 
      // teCopyName
      // 
      this.teCopyName.AllowDrop = true;
      this.teCopyName.Location = new System.Drawing.Point(110, 65);
      this.teCopyName.Name = "teCopyName";
      this.teCopyName.Properties.EditValueChangedDelay = 1000;
      this.teCopyName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
      this.teCopyName.Size = new System.Drawing.Size(360, 20);
      this.teCopyName.TabIndex = 3;
      this.teCopyName.EditValueChanged += new System.EventHandler(this.teCopyName_EditValueChanged);
      this.teCopyName.Leave += new System.EventHandler(this.teCopyName_EditValueChanged);
      // 
      // tlblSuffix
      // 
      this.tlblSuffix.AutoSize = true;
      this.tlblSuffix.Location = new System.Drawing.Point(17, 96);
      this.tlblSuffix.Name = "tlblSuffix";
      this.tlblSuffix.Size = new System.Drawing.Size(77, 13);
      this.tlblSuffix.TabIndex = 63;
      this.tlblSuffix.Text = "Copy file suffix:";
      this.tlblSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlblCopyName
      // 
      this.tlblCopyName.AutoSize = true;
      this.tlblCopyName.Location = new System.Drawing.Point(17, 69);
      this.tlblCopyName.Name = "tlblCopyName";
      this.tlblCopyName.Size = new System.Drawing.Size(63, 13);
      this.tlblCopyName.TabIndex = 61;
      this.tlblCopyName.Text = "Copy name:";
      this.tlblCopyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlblCopyToFolder
      // 
      this.tlblCopyToFolder.AutoSize = true;
      this.tlblCopyToFolder.Location = new System.Drawing.Point(17, 45);
      this.tlblCopyToFolder.Name = "tlblCopyToFolder";
      this.tlblCopyToFolder.Size = new System.Drawing.Size(75, 13);
      this.tlblCopyToFolder.TabIndex = 60;
      this.tlblCopyToFolder.Text = "Copy to folder:";
      this.tlblCopyToFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // tlblSourceFile
      // 
      this.tlblSourceFile.AutoSize = true;
      this.tlblSourceFile.Location = new System.Drawing.Point(17, 19);
      this.tlblSourceFile.Name = "tlblSourceFile";
      this.tlblSourceFile.Size = new System.Drawing.Size(60, 13);
      this.tlblSourceFile.TabIndex = 59;
      this.tlblSourceFile.Text = "Source file:";
      this.tlblSourceFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // chkeOverwrite
      // 
      this.chkeOverwrite.Location = new System.Drawing.Point(382, 93);
      this.chkeOverwrite.Name = "chkeOverwrite";
      this.chkeOverwrite.Properties.AutoWidth = true;
      this.chkeOverwrite.Properties.Caption = "Overwrite file";
      this.chkeOverwrite.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.chkeOverwrite.Size = new System.Drawing.Size(88, 19);
      this.chkeOverwrite.TabIndex = 5;
      this.chkeOverwrite.CheckedChanged += new System.EventHandler(this.chkeOverwrite_CheckedChanged);
      // 
      // chkeDeleteSourceFile
      // 
      this.chkeDeleteSourceFile.Location = new System.Drawing.Point(110, 118);
      this.chkeDeleteSourceFile.Name = "chkeDeleteSourceFile";
      this.chkeDeleteSourceFile.Properties.AutoWidth = true;
      this.chkeDeleteSourceFile.Properties.Caption = "Delete source file";
      this.chkeDeleteSourceFile.Size = new System.Drawing.Size(106, 19);
      this.chkeDeleteSourceFile.TabIndex = 6;
      this.chkeDeleteSourceFile.CheckedChanged += new System.EventHandler(this.chkeDeleteSourceFile_CheckedChanged);
      // 
      // cmbsSuffix
      // 
      this.cmbsSuffix.AutoSize = true;
      this.cmbsSuffix.Location = new System.Drawing.Point(110, 90);
      this.cmbsSuffix.Name = "cmbsSuffix";
      this.cmbsSuffix.Size = new System.Drawing.Size(240, 25);
      this.cmbsSuffix.TabIndex = 64;
      this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
      // 
      // CopyFileEntryControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.cmbsSuffix);
      this.Controls.Add(this.chkeDeleteSourceFile);
      this.Controls.Add(this.chkeOverwrite);
      this.Controls.Add(this.tlblSuffix);
      this.Controls.Add(this.beCopyToFolder);
      this.Controls.Add(this.beSourceFile);
      this.Controls.Add(this.teCopyName);
      this.Controls.Add(this.tlblCopyName);
      this.Controls.Add(this.tlblCopyToFolder);
      this.Controls.Add(this.tlblSourceFile);
      this.Name = "CopyFileEntryControl";
      this.Size = new System.Drawing.Size(500, 142);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.beCopyToFolder.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.beSourceFile.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.teCopyName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkeDeleteSourceFile.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private DevExpress.XtraEditors.ButtonEdit beCopyToFolder;
    private DevExpress.XtraEditors.ButtonEdit beSourceFile;
    private DevExpress.XtraEditors.TextEdit teCopyName;
    private Quest.Toad.Controls.ToadLabel tlblCopyName;
    private Quest.Toad.Controls.ToadLabel tlblCopyToFolder;
    private Quest.Toad.Controls.ToadLabel tlblSourceFile;
    private Quest.Toad.Controls.ToadLabel tlblSuffix;
    private DevExpress.XtraEditors.CheckEdit chkeOverwrite;
    private DevExpress.XtraEditors.CheckEdit chkeDeleteSourceFile;
    private ComboBoxSuffix cmbsSuffix;
  }
}
