namespace Quest.Toad.Workflow.Activities.Database
{
    partial class SelectDataEntryControl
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
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            this.baseSQLEntryControl1 = new BaseSQLEntryControl();
            this.grpToLocalStorage = new System.Windows.Forms.GroupBox();
            this.chkeTeamServer = new DevExpress.XtraEditors.CheckEdit();
            this.chkeLocalStorage = new DevExpress.XtraEditors.CheckEdit();
            this.pnlcLocalStorage = new DevExpress.XtraEditors.PanelControl();
            this.chkeTable = new DevExpress.XtraEditors.CheckEdit();
            this.chkeSnapshot = new DevExpress.XtraEditors.CheckEdit();
            this.chkeOverwriteExistingTable = new DevExpress.XtraEditors.CheckEdit();
            this.tlblDatabase = new Quest.Toad.Controls.ToadLabel();
            this.cmbeeTable = new ComboBoxEditEx();
            this.cmbeeDatabase = new ComboBoxEditEx();
            this.pnlcTeamServer = new DevExpress.XtraEditors.PanelControl();
            this.cmbConnTS = new DatabaseConnectionComboBox();
            this.chkeOverwriteExistingDataset = new DevExpress.XtraEditors.CheckEdit();
            this.tlblDataset = new Quest.Toad.Controls.ToadLabel();
            this.cmbeeDataset = new ComboBoxEditEx();
            this.tlblSelectDatasetLabel = new Quest.Toad.Controls.ToadLabel();
            this.tlblRowCountVarNameLabel = new Quest.Toad.Controls.ToadLabel();
            this.teRowCountVar = new DevExpress.XtraEditors.TextEdit();
            this.teSelectDatasetVar = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpToLocalStorage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeTeamServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeLocalStorage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcLocalStorage)).BeginInit();
            this.pnlcLocalStorage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeSnapshot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcTeamServer)).BeginInit();
            this.pnlcTeamServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingDataset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDataset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVar.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSelectDatasetVar.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // baseSQLEntryControl1
            // 
            this.baseSQLEntryControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.baseSQLEntryControl1.BackColor = System.Drawing.SystemColors.Control;
            this.baseSQLEntryControl1.CurrentActivity = null;
            this.baseSQLEntryControl1.Location = new System.Drawing.Point(0, 0);
            this.baseSQLEntryControl1.Name = "baseSQLEntryControl1";
            this.baseSQLEntryControl1.Padding = new System.Windows.Forms.Padding(0, 0, 30, 0);
            this.baseSQLEntryControl1.Size = new System.Drawing.Size(374, 209);
            this.baseSQLEntryControl1.Sql = "";
            this.baseSQLEntryControl1.TabIndex = 1;
            // 
            // grpToLocalStorage
            // 
            this.grpToLocalStorage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grpToLocalStorage.Controls.Add(this.chkeTeamServer);
            this.grpToLocalStorage.Controls.Add(this.chkeLocalStorage);
            this.grpToLocalStorage.Controls.Add(this.pnlcLocalStorage);
            this.grpToLocalStorage.Controls.Add(this.pnlcTeamServer);
            this.grpToLocalStorage.Location = new System.Drawing.Point(396, 69);
            this.grpToLocalStorage.Name = "grpToLocalStorage";
            this.grpToLocalStorage.Size = new System.Drawing.Size(344, 135);
            this.grpToLocalStorage.TabIndex = 4;
            this.grpToLocalStorage.TabStop = false;
            this.grpToLocalStorage.Text = "Export to Local Storage/Intelligence Central";
            // 
            // chkeTeamServer
            // 
            this.chkeTeamServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkeTeamServer.Location = new System.Drawing.Point(199, 20);
            this.chkeTeamServer.Name = "chkeTeamServer";
            this.chkeTeamServer.Properties.AutoWidth = true;
            this.chkeTeamServer.Properties.Caption = "Intelligence Central";
            this.chkeTeamServer.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkeTeamServer.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkeTeamServer.Properties.RadioGroupIndex = 1;
            this.chkeTeamServer.Size = new System.Drawing.Size(116, 19);
            this.chkeTeamServer.TabIndex = 6;
            this.chkeTeamServer.TabStop = false;
            // 
            // chkeLocalStorage
            // 
            this.chkeLocalStorage.EditValue = true;
            this.chkeLocalStorage.Location = new System.Drawing.Point(13, 20);
            this.chkeLocalStorage.Name = "chkeLocalStorage";
            this.chkeLocalStorage.Properties.AutoWidth = true;
            this.chkeLocalStorage.Properties.Caption = "Local Storage";
            this.chkeLocalStorage.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkeLocalStorage.Properties.RadioGroupIndex = 1;
            this.chkeLocalStorage.Size = new System.Drawing.Size(88, 19);
            this.chkeLocalStorage.TabIndex = 5;
            this.chkeLocalStorage.CheckedChanged += new System.EventHandler(this.chkeLocalStorage_CheckedChanged);
            // 
            // pnlcLocalStorage
            // 
            this.pnlcLocalStorage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlcLocalStorage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlcLocalStorage.Controls.Add(this.chkeTable);
            this.pnlcLocalStorage.Controls.Add(this.chkeSnapshot);
            this.pnlcLocalStorage.Controls.Add(this.chkeOverwriteExistingTable);
            this.pnlcLocalStorage.Controls.Add(this.tlblDatabase);
            this.pnlcLocalStorage.Controls.Add(this.cmbeeTable);
            this.pnlcLocalStorage.Controls.Add(this.cmbeeDatabase);
            this.pnlcLocalStorage.Location = new System.Drawing.Point(3, 41);
            this.pnlcLocalStorage.Name = "pnlcLocalStorage";
            this.pnlcLocalStorage.Size = new System.Drawing.Size(338, 91);
            this.pnlcLocalStorage.TabIndex = 7;
            // 
            // chkeTable
            // 
            this.chkeTable.Location = new System.Drawing.Point(10, 60);
            this.chkeTable.Name = "chkeTable";
            this.chkeTable.Properties.AutoWidth = true;
            this.chkeTable.Properties.Caption = "Table:";
            this.chkeTable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkeTable.Properties.RadioGroupIndex = 2;
            this.chkeTable.Size = new System.Drawing.Size(53, 19);
            this.chkeTable.TabIndex = 10;
            this.chkeTable.TabStop = false;
            // 
            // chkeSnapshot
            // 
            this.chkeSnapshot.EditValue = true;
            this.chkeSnapshot.Location = new System.Drawing.Point(10, 34);
            this.chkeSnapshot.Name = "chkeSnapshot";
            this.chkeSnapshot.Properties.AutoWidth = true;
            this.chkeSnapshot.Properties.Caption = "Snapshot:";
            this.chkeSnapshot.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkeSnapshot.Properties.RadioGroupIndex = 2;
            this.chkeSnapshot.Size = new System.Drawing.Size(72, 19);
            this.chkeSnapshot.TabIndex = 9;
            this.chkeSnapshot.CheckedChanged += new System.EventHandler(this.chkeSnapshot_CheckedChanged);
            // 
            // chkeOverwriteExistingTable
            // 
            this.chkeOverwriteExistingTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkeOverwriteExistingTable.Location = new System.Drawing.Point(157, 60);
            this.chkeOverwriteExistingTable.Name = "chkeOverwriteExistingTable";
            this.chkeOverwriteExistingTable.Properties.AutoWidth = true;
            this.chkeOverwriteExistingTable.Properties.Caption = "Overwrite existing snapshot";
            this.chkeOverwriteExistingTable.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkeOverwriteExistingTable.Size = new System.Drawing.Size(158, 19);
            this.chkeOverwriteExistingTable.TabIndex = 12;
            this.chkeOverwriteExistingTable.CheckedChanged += new System.EventHandler(this.chkeOverwriteExistingTable_CheckedChanged);
            // 
            // tlblDatabase
            // 
            this.tlblDatabase.AutoSize = true;
            this.tlblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblDatabase.Location = new System.Drawing.Point(10, 9);
            this.tlblDatabase.Name = "tlblDatabase";
            this.tlblDatabase.Size = new System.Drawing.Size(56, 13);
            this.tlblDatabase.TabIndex = 46;
            this.tlblDatabase.Text = "Database:";
            this.tlblDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeTable
            // 
            this.cmbeeTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeTable.EditValue = "";
            this.cmbeeTable.Interval = 0;
            this.cmbeeTable.Location = new System.Drawing.Point(95, 33);
            this.cmbeeTable.Name = "cmbeeTable";
            this.cmbeeTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Select a table", null, null, true)});
            this.cmbeeTable.Properties.Sorted = true;
            this.cmbeeTable.Size = new System.Drawing.Size(220, 20);
            this.cmbeeTable.TabIndex = 11;
            this.cmbeeTable.IntervalExpired += new System.EventHandler(this.cmbeeTable_IntervalExpired);
            this.cmbeeTable.Enter += new System.EventHandler(this.cmbeeTable_Enter);
            this.cmbeeTable.Leave += new System.EventHandler(this.cmbeeTable_IntervalExpired);
            // 
            // cmbeeDatabase
            // 
            this.cmbeeDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeDatabase.Interval = 0;
            this.cmbeeDatabase.Location = new System.Drawing.Point(95, 5);
            this.cmbeeDatabase.Name = "cmbeeDatabase";
            this.cmbeeDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "Select a database", null, null, true)});
            this.cmbeeDatabase.Properties.Sorted = true;
            this.cmbeeDatabase.Size = new System.Drawing.Size(220, 20);
            this.cmbeeDatabase.TabIndex = 8;
            this.cmbeeDatabase.IntervalExpired += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
            this.cmbeeDatabase.SelectedValueChanged += new System.EventHandler(this.cmbeeDatabase_SelectedValueChanged);
            this.cmbeeDatabase.Enter += new System.EventHandler(this.cmbeeDatabase_Enter);
            this.cmbeeDatabase.Leave += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
            // 
            // pnlcTeamServer
            // 
            this.pnlcTeamServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlcTeamServer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlcTeamServer.Controls.Add(this.cmbConnTS);
            this.pnlcTeamServer.Controls.Add(this.chkeOverwriteExistingDataset);
            this.pnlcTeamServer.Controls.Add(this.tlblDataset);
            this.pnlcTeamServer.Controls.Add(this.cmbeeDataset);
            this.pnlcTeamServer.Location = new System.Drawing.Point(3, 41);
            this.pnlcTeamServer.Name = "pnlcTeamServer";
            this.pnlcTeamServer.Size = new System.Drawing.Size(338, 91);
            this.pnlcTeamServer.TabIndex = 42;
            // 
            // cmbConnTS
            // 
            this.cmbConnTS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConnTS.BackColor = System.Drawing.SystemColors.Control;
            this.cmbConnTS.CurrentActivity = null;
            this.cmbConnTS.InitialText = "Select a destination";
            this.cmbConnTS.Location = new System.Drawing.Point(13, 5);
            this.cmbConnTS.Name = "cmbConnTS";
            this.cmbConnTS.Size = new System.Drawing.Size(302, 20);
            this.cmbConnTS.TabIndex = 47;
            // 
            // chkeOverwriteExistingDataset
            // 
            this.chkeOverwriteExistingDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkeOverwriteExistingDataset.Location = new System.Drawing.Point(164, 60);
            this.chkeOverwriteExistingDataset.Name = "chkeOverwriteExistingDataset";
            this.chkeOverwriteExistingDataset.Properties.AutoWidth = true;
            this.chkeOverwriteExistingDataset.Properties.Caption = "Overwrite existing dataset";
            this.chkeOverwriteExistingDataset.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkeOverwriteExistingDataset.Size = new System.Drawing.Size(151, 19);
            this.chkeOverwriteExistingDataset.TabIndex = 45;
            this.chkeOverwriteExistingDataset.CheckedChanged += new System.EventHandler(this.chkeOverwriteExistingDataset_CheckedChanged);
            // 
            // tlblDataset
            // 
            this.tlblDataset.AutoSize = true;
            this.tlblDataset.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblDataset.Location = new System.Drawing.Point(10, 37);
            this.tlblDataset.Name = "tlblDataset";
            this.tlblDataset.Size = new System.Drawing.Size(47, 13);
            this.tlblDataset.TabIndex = 46;
            this.tlblDataset.Text = "Dataset:";
            this.tlblDataset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeDataset
            // 
            this.cmbeeDataset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeDataset.EditValue = "";
            this.cmbeeDataset.Interval = 0;
            this.cmbeeDataset.Location = new System.Drawing.Point(95, 33);
            this.cmbeeDataset.Name = "cmbeeDataset";
            this.cmbeeDataset.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "Select a table", null, null, true)});
            this.cmbeeDataset.Properties.Sorted = true;
            this.cmbeeDataset.Size = new System.Drawing.Size(220, 20);
            this.cmbeeDataset.TabIndex = 44;
            this.cmbeeDataset.IntervalExpired += new System.EventHandler(this.cmbeeDataset_IntervalExpired);
            this.cmbeeDataset.Enter += new System.EventHandler(this.cmbeeDataset_Enter);
            this.cmbeeDataset.Leave += new System.EventHandler(this.cmbeeDataset_IntervalExpired);
            // 
            // tlblSelectDatasetLabel
            // 
            this.tlblSelectDatasetLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblSelectDatasetLabel.AutoSize = true;
            this.tlblSelectDatasetLabel.Location = new System.Drawing.Point(397, 31);
            this.tlblSelectDatasetLabel.Name = "tlblSelectDatasetLabel";
            this.tlblSelectDatasetLabel.Size = new System.Drawing.Size(131, 13);
            this.tlblSelectDatasetLabel.TabIndex = 39;
            this.tlblSelectDatasetLabel.Text = "Save result set in variable:";
            this.tlblSelectDatasetLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblRowCountVarNameLabel
            // 
            this.tlblRowCountVarNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblRowCountVarNameLabel.AutoSize = true;
            this.tlblRowCountVarNameLabel.Location = new System.Drawing.Point(397, 4);
            this.tlblRowCountVarNameLabel.Name = "tlblRowCountVarNameLabel";
            this.tlblRowCountVarNameLabel.Size = new System.Drawing.Size(129, 13);
            this.tlblRowCountVarNameLabel.TabIndex = 40;
            this.tlblRowCountVarNameLabel.Text = "RowCount variable name:";
            this.tlblRowCountVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // teRowCountVar
            // 
            this.teRowCountVar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.teRowCountVar.Location = new System.Drawing.Point(539, 0);
            this.teRowCountVar.Name = "teRowCountVar";
            this.teRowCountVar.Properties.EditValueChangedDelay = 1000;
            this.teRowCountVar.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teRowCountVar.Size = new System.Drawing.Size(172, 20);
            this.teRowCountVar.TabIndex = 2;
            this.teRowCountVar.EditValueChanged += new System.EventHandler(this.teRowCountVar_EditValueChanged);
            this.teRowCountVar.Leave += new System.EventHandler(this.teRowCountVar_EditValueChanged);
            // 
            // teSelectDatasetVar
            // 
            this.teSelectDatasetVar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.teSelectDatasetVar.Location = new System.Drawing.Point(539, 27);
            this.teSelectDatasetVar.Name = "teSelectDatasetVar";
            this.teSelectDatasetVar.Properties.EditValueChangedDelay = 1000;
            this.teSelectDatasetVar.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teSelectDatasetVar.Size = new System.Drawing.Size(172, 20);
            this.teSelectDatasetVar.TabIndex = 3;
            this.teSelectDatasetVar.EditValueChanged += new System.EventHandler(this.teSelectDatasetVar_EditValueChanged);
            this.teSelectDatasetVar.Leave += new System.EventHandler(this.teSelectDatasetVar_EditValueChanged);
            // 
            // SelectDataEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.teSelectDatasetVar);
            this.Controls.Add(this.teRowCountVar);
            this.Controls.Add(this.tlblRowCountVarNameLabel);
            this.Controls.Add(this.tlblSelectDatasetLabel);
            this.Controls.Add(this.grpToLocalStorage);
            this.Controls.Add(this.baseSQLEntryControl1);
            this.Name = "SelectDataEntryControl";
            this.Size = new System.Drawing.Size(742, 209);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpToLocalStorage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkeTeamServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeLocalStorage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcLocalStorage)).EndInit();
            this.pnlcLocalStorage.ResumeLayout(false);
            this.pnlcLocalStorage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeSnapshot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcTeamServer)).EndInit();
            this.pnlcTeamServer.ResumeLayout(false);
            this.pnlcTeamServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingDataset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDataset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVar.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSelectDatasetVar.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public BaseSQLEntryControl baseSQLEntryControl1;
        private System.Windows.Forms.GroupBox grpToLocalStorage;
        private DevExpress.XtraEditors.CheckEdit chkeTeamServer;
        private DevExpress.XtraEditors.CheckEdit chkeLocalStorage;
        private DevExpress.XtraEditors.PanelControl pnlcLocalStorage;
        private DevExpress.XtraEditors.CheckEdit chkeTable;
        private DevExpress.XtraEditors.CheckEdit chkeSnapshot;
        private DevExpress.XtraEditors.CheckEdit chkeOverwriteExistingTable;
        private Quest.Toad.Controls.ToadLabel tlblDatabase;
        private ComboBoxEditEx cmbeeTable;
        private ComboBoxEditEx cmbeeDatabase;
        private DevExpress.XtraEditors.PanelControl pnlcTeamServer;
        private DevExpress.XtraEditors.CheckEdit chkeOverwriteExistingDataset;
        private Quest.Toad.Controls.ToadLabel tlblDataset;
        private ComboBoxEditEx cmbeeDataset;
        private DatabaseConnectionComboBox cmbConnTS;
        private Quest.Toad.Controls.ToadLabel tlblSelectDatasetLabel;
        private Quest.Toad.Controls.ToadLabel tlblRowCountVarNameLabel;
        private DevExpress.XtraEditors.TextEdit teRowCountVar;
        private DevExpress.XtraEditors.TextEdit teSelectDatasetVar;
    }
}
