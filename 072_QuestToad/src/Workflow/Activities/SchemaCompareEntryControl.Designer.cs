namespace Quest.Toad.Workflow.Activities
{
    sealed partial class SchemaCompareEntryControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemaCompareEntryControl));
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtpgCompareReports = new DevExpress.XtraTab.XtraTabPage();
            this.tlblDetailReports = new Quest.Toad.Controls.ToadLabel();
            this.cmbsSuffix = new global::Quest.Toad.Workflow.Activities.ComboBoxSuffix();
            this.beReportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.tlblReportFile = new Quest.Toad.Controls.ToadLabel();
            this.ceOverwrite = new DevExpress.XtraEditors.CheckEdit();
            this.tlblReportFileSuffix = new Quest.Toad.Controls.ToadLabel();
            this.beDetailReportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.xtpgSynchronization = new DevExpress.XtraTab.XtraTabPage();
            this.beSyncScript = new DevExpress.XtraEditors.ButtonEdit();
            this.ceExecuteSyncScript = new DevExpress.XtraEditors.CheckEdit();
            this.tlblSyncScript = new Quest.Toad.Controls.ToadLabel();
            this.beProjectFile = new DevExpress.XtraEditors.ButtonEdit();
            this.tlblProjectFile = new Quest.Toad.Controls.ToadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtpgCompareReports.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOverwrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDetailReportFile.Properties)).BeginInit();
            this.xtpgSynchronization.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beSyncScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceExecuteSyncScript.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beProjectFile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.xtraTabControl1.Appearance.Options.UseBackColor = true;
            this.xtraTabControl1.AppearancePage.Header.BackColor = System.Drawing.Color.White;
            this.xtraTabControl1.AppearancePage.Header.Options.UseBackColor = true;
            this.xtraTabControl1.AppearancePage.PageClient.BackColor = System.Drawing.SystemColors.Control;
            this.xtraTabControl1.AppearancePage.PageClient.Options.UseBackColor = true;
            this.xtraTabControl1.BorderStylePage = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.xtraTabControl1.Location = new System.Drawing.Point(19, 45);
            this.xtraTabControl1.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtpgCompareReports;
            this.xtraTabControl1.Size = new System.Drawing.Size(574, 160);
            this.xtraTabControl1.TabIndex = 2;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtpgCompareReports,
            this.xtpgSynchronization});
            // 
            // xtpgCompareReports
            // 
            this.xtpgCompareReports.Controls.Add(this.tlblDetailReports);
            this.xtpgCompareReports.Controls.Add(this.cmbsSuffix);
            this.xtpgCompareReports.Controls.Add(this.beReportFile);
            this.xtpgCompareReports.Controls.Add(this.tlblReportFile);
            this.xtpgCompareReports.Controls.Add(this.ceOverwrite);
            this.xtpgCompareReports.Controls.Add(this.tlblReportFileSuffix);
            this.xtpgCompareReports.Controls.Add(this.beDetailReportFile);
            this.xtpgCompareReports.Name = "xtpgCompareReports";
            this.xtpgCompareReports.Size = new System.Drawing.Size(568, 132);
            this.xtpgCompareReports.Text = "Compare reports";
            // 
            // tlblDetailReports
            // 
            this.tlblDetailReports.AutoSize = true;
            this.tlblDetailReports.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblDetailReports.Location = new System.Drawing.Point(14, 43);
            this.tlblDetailReports.Name = "tlblDetailReports";
            this.tlblDetailReports.Size = new System.Drawing.Size(67, 13);
            this.tlblDetailReports.TabIndex = 33;
            this.tlblDetailReports.Text = "Detail report:";
            this.tlblDetailReports.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbsSuffix
            // 
            this.cmbsSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbsSuffix.AutoSize = true;
            this.cmbsSuffix.Location = new System.Drawing.Point(134, 65);
            this.cmbsSuffix.Name = "cmbsSuffix";
            this.cmbsSuffix.Size = new System.Drawing.Size(409, 25);
            this.cmbsSuffix.TabIndex = 5;
            this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
            // 
            // beReportFile
            // 
            this.beReportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.beReportFile.EditValue = "";
            this.beReportFile.Location = new System.Drawing.Point(134, 13);
            this.beReportFile.Name = "beReportFile";
            this.beReportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Browse to select file path and report type", null, null, true)});
            this.beReportFile.Properties.EditValueChangedDelay = 1000;
            this.beReportFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beReportFile.Size = new System.Drawing.Size(409, 20);
            this.beReportFile.TabIndex = 3;
            this.beReportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beReportFile_ButtonClick);
            this.beReportFile.EditValueChanged += new System.EventHandler(this.beReportFile_EditValueChanged);
            this.beReportFile.Leave += new System.EventHandler(this.beReportFile_EditValueChanged);
            // 
            // tlblReportFile
            // 
            this.tlblReportFile.AutoSize = true;
            this.tlblReportFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblReportFile.Location = new System.Drawing.Point(14, 17);
            this.tlblReportFile.Name = "tlblReportFile";
            this.tlblReportFile.Size = new System.Drawing.Size(83, 13);
            this.tlblReportFile.TabIndex = 30;
            this.tlblReportFile.Text = "Summary report:";
            this.tlblReportFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ceOverwrite
            // 
            this.ceOverwrite.Location = new System.Drawing.Point(132, 96);
            this.ceOverwrite.Name = "ceOverwrite";
            this.ceOverwrite.Properties.AutoWidth = true;
            this.ceOverwrite.Properties.Caption = "Overwrite files";
            this.ceOverwrite.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ceOverwrite.Size = new System.Drawing.Size(93, 19);
            this.ceOverwrite.TabIndex = 6;
            this.ceOverwrite.CheckedChanged += new System.EventHandler(this.ceOverwrite_CheckedChanged);
            // 
            // tlblReportFileSuffix
            // 
            this.tlblReportFileSuffix.AutoSize = true;
            this.tlblReportFileSuffix.Location = new System.Drawing.Point(14, 71);
            this.tlblReportFileSuffix.Name = "tlblReportFileSuffix";
            this.tlblReportFileSuffix.Size = new System.Drawing.Size(58, 13);
            this.tlblReportFileSuffix.TabIndex = 31;
            this.tlblReportFileSuffix.Text = "Files suffix:";
            this.tlblReportFileSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // beDetailReportFile
            // 
            this.beDetailReportFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.beDetailReportFile.EditValue = "";
            this.beDetailReportFile.Location = new System.Drawing.Point(134, 39);
            this.beDetailReportFile.Name = "beDetailReportFile";
            this.beDetailReportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Browse to select file path and report type", null, null, true)});
            this.beDetailReportFile.Properties.EditValueChangedDelay = 1000;
            this.beDetailReportFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beDetailReportFile.Size = new System.Drawing.Size(409, 20);
            this.beDetailReportFile.TabIndex = 4;
            this.beDetailReportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beDetailReportFile_ButtonClick);
            this.beDetailReportFile.EditValueChanged += new System.EventHandler(this.beDetailReportFile_EditValueChanged);
            this.beDetailReportFile.Leave += new System.EventHandler(this.beDetailReportFile_EditValueChanged);
            // 
            // xtpgSynchronization
            // 
            this.xtpgSynchronization.Controls.Add(this.beSyncScript);
            this.xtpgSynchronization.Controls.Add(this.ceExecuteSyncScript);
            this.xtpgSynchronization.Controls.Add(this.tlblSyncScript);
            this.xtpgSynchronization.Name = "xtpgSynchronization";
            this.xtpgSynchronization.Size = new System.Drawing.Size(568, 132);
            this.xtpgSynchronization.Text = "Synchronization";
            // 
            // beSyncScript
            // 
            this.beSyncScript.EditValue = "";
            this.beSyncScript.Location = new System.Drawing.Point(134, 10);
            this.beSyncScript.Name = "beSyncScript";
            this.beSyncScript.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Browse to select file path and report type", null, null, true)});
            this.beSyncScript.Properties.EditValueChangedDelay = 1000;
            this.beSyncScript.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beSyncScript.Size = new System.Drawing.Size(409, 20);
            this.beSyncScript.TabIndex = 7;
            this.beSyncScript.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beSyncScript_ButtonClick);
            this.beSyncScript.EditValueChanged += new System.EventHandler(this.beSyncScript_EditValueChanged);
            this.beSyncScript.Leave += new System.EventHandler(this.beSyncScript_EditValueChanged);
            // 
            // ceExecuteSyncScript
            // 
            this.ceExecuteSyncScript.Enabled = false;
            this.ceExecuteSyncScript.Location = new System.Drawing.Point(132, 36);
            this.ceExecuteSyncScript.Name = "ceExecuteSyncScript";
            this.ceExecuteSyncScript.Properties.AutoWidth = true;
            this.ceExecuteSyncScript.Properties.Caption = "Execute script";
            this.ceExecuteSyncScript.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Default;
            this.ceExecuteSyncScript.Size = new System.Drawing.Size(91, 19);
            this.ceExecuteSyncScript.TabIndex = 8;
            this.ceExecuteSyncScript.CheckedChanged += new System.EventHandler(this.ceExecuteSyncScript_CheckedChanged);
            // 
            // tlblSyncScript
            // 
            this.tlblSyncScript.AutoSize = true;
            this.tlblSyncScript.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblSyncScript.Location = new System.Drawing.Point(14, 14);
            this.tlblSyncScript.Name = "tlblSyncScript";
            this.tlblSyncScript.Size = new System.Drawing.Size(113, 13);
            this.tlblSyncScript.TabIndex = 29;
            this.tlblSyncScript.Text = "Synchronization script:";
            this.tlblSyncScript.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // beProjectFile
            // 
            this.beProjectFile.AllowDrop = true;
            this.beProjectFile.EditValue = "";
            this.beProjectFile.Location = new System.Drawing.Point(195, 11);
            this.beProjectFile.Name = "beProjectFile";
            this.beProjectFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Browse to select Schema Compare project file (*.scpx)", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("beProjectFile.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Synchronization options", null, null, true)});
            this.beProjectFile.Properties.EditValueChangedDelay = 1000;
            this.beProjectFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beProjectFile.Size = new System.Drawing.Size(351, 22);
            this.beProjectFile.TabIndex = 1;
            this.beProjectFile.ToolTipController = this.toolTipController;
            this.beProjectFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beProjectFile_ButtonClick);
            this.beProjectFile.EditValueChanged += new System.EventHandler(this.beProjectFile_EditValueChanged);
            this.beProjectFile.Leave += new System.EventHandler(this.beProjectFile_EditValueChanged);
            // 
            // tlblProjectFile
            // 
            this.tlblProjectFile.AutoSize = true;
            this.tlblProjectFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblProjectFile.Location = new System.Drawing.Point(34, 15);
            this.tlblProjectFile.Name = "tlblProjectFile";
            this.tlblProjectFile.Size = new System.Drawing.Size(151, 13);
            this.tlblProjectFile.TabIndex = 20;
            this.tlblProjectFile.Text = "Schema compare project:";
            this.tlblProjectFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SchemaCompareEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.tlblProjectFile);
            this.Controls.Add(this.beProjectFile);
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "SchemaCompareEntryControl";
            this.Size = new System.Drawing.Size(607, 209);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtpgCompareReports.ResumeLayout(false);
            this.xtpgCompareReports.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOverwrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beDetailReportFile.Properties)).EndInit();
            this.xtpgSynchronization.ResumeLayout(false);
            this.xtpgSynchronization.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beSyncScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceExecuteSyncScript.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beProjectFile.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtpgCompareReports;
        private DevExpress.XtraTab.XtraTabPage xtpgSynchronization;
        private Quest.Toad.Controls.ToadLabel tlblDetailReports;
        private ComboBoxSuffix cmbsSuffix;
        private DevExpress.XtraEditors.ButtonEdit beReportFile;
        private Quest.Toad.Controls.ToadLabel tlblReportFile;
        private DevExpress.XtraEditors.CheckEdit ceOverwrite;
        private Quest.Toad.Controls.ToadLabel tlblReportFileSuffix;
        private DevExpress.XtraEditors.ButtonEdit beDetailReportFile;
        private DevExpress.XtraEditors.ButtonEdit beSyncScript;
        private DevExpress.XtraEditors.CheckEdit ceExecuteSyncScript;
        private Quest.Toad.Controls.ToadLabel tlblSyncScript;
        private DevExpress.XtraEditors.ButtonEdit beProjectFile;
        private Quest.Toad.Controls.ToadLabel tlblProjectFile;
    }
}
