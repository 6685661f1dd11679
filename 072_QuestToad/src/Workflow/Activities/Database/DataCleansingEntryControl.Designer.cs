using Quest.Toad.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
    partial class DataCleansingEntryControl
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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataCleansingEntryControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            this.cmbDBConn = new DatabaseConnectionComboBox();
            this.grpToFile = new System.Windows.Forms.GroupBox();
            this.cmbsSuffix = new ComboBoxSuffix();
            this.beReportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.ceOverwrite = new DevExpress.XtraEditors.CheckEdit();
            this.tlblFileName = new Quest.Toad.Controls.ToadLabel();
            this.tlblSuffix = new Quest.Toad.Controls.ToadLabel();
            this.grpToLocalStorage = new System.Windows.Forms.GroupBox();
            this.chkeTable = new DevExpress.XtraEditors.CheckEdit();
            this.chkeSnapshot = new DevExpress.XtraEditors.CheckEdit();
            this.cmbeeTable = new ComboBoxEditEx();
            this.cmbeeDatabase = new ComboBoxEditEx();
            this.chkeOverwriteExistingTable = new DevExpress.XtraEditors.CheckEdit();
            this.tlblDatabase = new Quest.Toad.Controls.ToadLabel();
            this.tlblConnection = new Quest.Toad.Controls.ToadLabel();
            this.tlblCleaningFile = new Quest.Toad.Controls.ToadLabel();
            this.cmbeeDataCleansingFile = new ComboBoxEditEx();
            this.tlblRowCountVarNameLabel = new Quest.Toad.Controls.ToadLabel();
            this.teRowCountVarName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.grpToFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOverwrite.Properties)).BeginInit();
            this.grpToLocalStorage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeSnapshot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingTable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDataCleansingFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbDBConn
            // 
            this.cmbDBConn.BackColor = System.Drawing.SystemColors.Control;
            this.cmbDBConn.CurrentActivity = null;
            this.cmbDBConn.InitialText = "Use current connection or select a different connection...";
            this.cmbDBConn.Location = new System.Drawing.Point(84, 12);
            this.cmbDBConn.Name = "cmbDBConn";
            this.cmbDBConn.Size = new System.Drawing.Size(352, 22);
            this.cmbDBConn.TabIndex = 1;
            // 
            // grpToFile
            // 
            this.grpToFile.Controls.Add(this.cmbsSuffix);
            this.grpToFile.Controls.Add(this.beReportFile);
            this.grpToFile.Controls.Add(this.ceOverwrite);
            this.grpToFile.Controls.Add(this.tlblFileName);
            this.grpToFile.Controls.Add(this.tlblSuffix);
            this.grpToFile.Location = new System.Drawing.Point(8, 100);
            this.grpToFile.Name = "grpToFile";
            this.grpToFile.Size = new System.Drawing.Size(428, 97);
            this.grpToFile.TabIndex = 33;
            this.grpToFile.TabStop = false;
            this.grpToFile.Text = "Export to a file";
            // 
            // cmbsSuffix
            // 
            this.cmbsSuffix.AutoSize = true;
            this.cmbsSuffix.Location = new System.Drawing.Point(76, 45);
            this.cmbsSuffix.Name = "cmbsSuffix";
            this.cmbsSuffix.Size = new System.Drawing.Size(332, 25);
            this.cmbsSuffix.TabIndex = 5;
            this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
            // 
            // beReportFile
            // 
            this.beReportFile.Location = new System.Drawing.Point(76, 18);
            this.beReportFile.Name = "beReportFile";
            this.beReportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "Browse to select report file path", null, null, true)});
            this.beReportFile.Properties.EditValueChangedDelay = 1000;
            this.beReportFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beReportFile.Size = new System.Drawing.Size(332, 20);
            this.beReportFile.TabIndex = 4;
            this.beReportFile.ToolTipController = this.toolTipController;
            this.beReportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beReportFile_ButtonClick);
            this.beReportFile.EditValueChanged += new System.EventHandler(this.beReportFile_EditValueChanged);
            this.beReportFile.Leave += new System.EventHandler(this.beReportFile_EditValueChanged);
            // 
            // ceOverwrite
            // 
            this.ceOverwrite.EditValue = true;
            this.ceOverwrite.Location = new System.Drawing.Point(320, 73);
            this.ceOverwrite.Name = "ceOverwrite";
            this.ceOverwrite.Properties.Appearance.ForeColor = System.Drawing.Color.Black;
            this.ceOverwrite.Properties.Appearance.Options.UseForeColor = true;
            this.ceOverwrite.Properties.AutoWidth = true;
            this.ceOverwrite.Properties.Caption = "Overwrite file";
            this.ceOverwrite.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.ceOverwrite.Size = new System.Drawing.Size(88, 19);
            this.ceOverwrite.TabIndex = 6;
            this.ceOverwrite.CheckedChanged += new System.EventHandler(this.ceOverwrite_CheckedChanged);
            // 
            // tlblFileName
            // 
            this.tlblFileName.AutoSize = true;
            this.tlblFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblFileName.Location = new System.Drawing.Point(5, 22);
            this.tlblFileName.Name = "tlblFileName";
            this.tlblFileName.Size = new System.Drawing.Size(55, 13);
            this.tlblFileName.TabIndex = 5;
            this.tlblFileName.Text = "File name:";
            this.tlblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblSuffix
            // 
            this.tlblSuffix.AutoSize = true;
            this.tlblSuffix.Location = new System.Drawing.Point(5, 51);
            this.tlblSuffix.Name = "tlblSuffix";
            this.tlblSuffix.Size = new System.Drawing.Size(65, 13);
            this.tlblSuffix.TabIndex = 15;
            this.tlblSuffix.Text = "Name suffix:";
            this.tlblSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpToLocalStorage
            // 
            this.grpToLocalStorage.Controls.Add(this.chkeTable);
            this.grpToLocalStorage.Controls.Add(this.chkeSnapshot);
            this.grpToLocalStorage.Controls.Add(this.cmbeeTable);
            this.grpToLocalStorage.Controls.Add(this.cmbeeDatabase);
            this.grpToLocalStorage.Controls.Add(this.chkeOverwriteExistingTable);
            this.grpToLocalStorage.Controls.Add(this.tlblDatabase);
            this.grpToLocalStorage.Location = new System.Drawing.Point(442, 100);
            this.grpToLocalStorage.Name = "grpToLocalStorage";
            this.grpToLocalStorage.Size = new System.Drawing.Size(343, 97);
            this.grpToLocalStorage.TabIndex = 36;
            this.grpToLocalStorage.TabStop = false;
            this.grpToLocalStorage.Text = "Export to Local Storage";
            // 
            // chkeTable
            // 
            this.chkeTable.Location = new System.Drawing.Point(6, 73);
            this.chkeTable.Name = "chkeTable";
            this.chkeTable.Properties.AutoWidth = true;
            this.chkeTable.Properties.Caption = "Table:";
            this.chkeTable.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkeTable.Properties.RadioGroupIndex = 2;
            this.chkeTable.Size = new System.Drawing.Size(53, 19);
            this.chkeTable.TabIndex = 45;
            this.chkeTable.TabStop = false;
            // 
            // chkeSnapshot
            // 
            this.chkeSnapshot.EditValue = true;
            this.chkeSnapshot.Location = new System.Drawing.Point(6, 46);
            this.chkeSnapshot.Name = "chkeSnapshot";
            this.chkeSnapshot.Properties.AutoWidth = true;
            this.chkeSnapshot.Properties.Caption = "Snapshot:";
            this.chkeSnapshot.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.chkeSnapshot.Properties.RadioGroupIndex = 2;
            this.chkeSnapshot.Size = new System.Drawing.Size(72, 19);
            this.chkeSnapshot.TabIndex = 44;
            this.chkeSnapshot.CheckedChanged += new System.EventHandler(this.chkeSnapshot_CheckedChanged);
            // 
            // cmbeeTable
            // 
            this.cmbeeTable.Interval = 0;
            this.cmbeeTable.Location = new System.Drawing.Point(84, 45);
            this.cmbeeTable.Name = "cmbeeTable";
            this.cmbeeTable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "Select a table", null, null, true)});
            this.cmbeeTable.Properties.Sorted = true;
            this.cmbeeTable.Size = new System.Drawing.Size(235, 20);
            this.cmbeeTable.TabIndex = 9;
            this.cmbeeTable.IntervalExpired += new System.EventHandler(this.cmbeeTable_IntervalExpired);
            this.cmbeeTable.Enter += new System.EventHandler(this.cmbeeTable_Enter);
            this.cmbeeTable.Leave += new System.EventHandler(this.cmbeeTable_IntervalExpired);
            // 
            // cmbeeDatabase
            // 
            this.cmbeeDatabase.Interval = 0;
            this.cmbeeDatabase.Location = new System.Drawing.Point(84, 19);
            this.cmbeeDatabase.Name = "cmbeeDatabase";
            this.cmbeeDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.DropDown, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "Select a database", null, null, true)});
            this.cmbeeDatabase.Properties.Sorted = true;
            this.cmbeeDatabase.Size = new System.Drawing.Size(235, 20);
            this.cmbeeDatabase.TabIndex = 7;
            this.cmbeeDatabase.IntervalExpired += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
            this.cmbeeDatabase.SelectedValueChanged += new System.EventHandler(this.cmbeeDatabase_SelectedValueChanged);
            this.cmbeeDatabase.Enter += new System.EventHandler(this.cmbeeDatabase_Enter);
            this.cmbeeDatabase.Leave += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
            // 
            // chkeOverwriteExistingTable
            // 
            this.chkeOverwriteExistingTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkeOverwriteExistingTable.Location = new System.Drawing.Point(161, 73);
            this.chkeOverwriteExistingTable.Name = "chkeOverwriteExistingTable";
            this.chkeOverwriteExistingTable.Properties.AutoWidth = true;
            this.chkeOverwriteExistingTable.Properties.Caption = "Overwrite existing snapshot";
            this.chkeOverwriteExistingTable.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkeOverwriteExistingTable.Size = new System.Drawing.Size(158, 19);
            this.chkeOverwriteExistingTable.TabIndex = 10;
            this.chkeOverwriteExistingTable.CheckedChanged += new System.EventHandler(this.chkeOverwriteExistingTable_CheckedChanged);
            // 
            // tlblDatabase
            // 
            this.tlblDatabase.AutoSize = true;
            this.tlblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblDatabase.Location = new System.Drawing.Point(5, 22);
            this.tlblDatabase.Name = "tlblDatabase";
            this.tlblDatabase.Size = new System.Drawing.Size(56, 13);
            this.tlblDatabase.TabIndex = 40;
            this.tlblDatabase.Text = "Database:";
            this.tlblDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblConnection
            // 
            this.tlblConnection.AutoSize = true;
            this.tlblConnection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblConnection.Location = new System.Drawing.Point(5, 17);
            this.tlblConnection.Name = "tlblConnection";
            this.tlblConnection.Size = new System.Drawing.Size(64, 13);
            this.tlblConnection.TabIndex = 17;
            this.tlblConnection.Text = "Connection:";
            this.tlblConnection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblCleaningFile
            // 
            this.tlblCleaningFile.AutoSize = true;
            this.tlblCleaningFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblCleaningFile.Location = new System.Drawing.Point(5, 45);
            this.tlblCleaningFile.Name = "tlblCleaningFile";
            this.tlblCleaningFile.Size = new System.Drawing.Size(67, 13);
            this.tlblCleaningFile.TabIndex = 4;
            this.tlblCleaningFile.Text = "Cleaning file:";
            this.tlblCleaningFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeDataCleansingFile
            // 
            this.cmbeeDataCleansingFile.EditValue = "";
            this.cmbeeDataCleansingFile.Interval = 0;
            this.cmbeeDataCleansingFile.Location = new System.Drawing.Point(84, 40);
            this.cmbeeDataCleansingFile.Name = "cmbeeDataCleansingFile";
            this.cmbeeDataCleansingFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "Choose from files in Project Manager", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, "Browse for Data Cleansing file", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("cmbeeDataCleansingFile.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject6, "Edit Data Cleansing file", null, null, true)});
            this.cmbeeDataCleansingFile.Size = new System.Drawing.Size(352, 22);
            this.cmbeeDataCleansingFile.TabIndex = 2;
            this.cmbeeDataCleansingFile.ToolTipController = this.toolTipController;
            this.cmbeeDataCleansingFile.IntervalExpired += new System.EventHandler(this.cmbeeDataCleansingFile_IntervalExpired);
            this.cmbeeDataCleansingFile.SelectedValueChanged += new System.EventHandler(this.cmbeeDataCleansingFile_SelectedValueChanged);
            this.cmbeeDataCleansingFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmbeeDataCleansingFile_ButtonClick);
            this.cmbeeDataCleansingFile.Enter += new System.EventHandler(this.cmbeeDataCleansingFile_Enter);
            this.cmbeeDataCleansingFile.Leave += new System.EventHandler(this.cmbeeDataCleansingFile_IntervalExpired);
            // 
            // tlblRowCountVarNameLabel
            // 
            this.tlblRowCountVarNameLabel.AutoSize = true;
            this.tlblRowCountVarNameLabel.Location = new System.Drawing.Point(84, 74);
            this.tlblRowCountVarNameLabel.Name = "tlblRowCountVarNameLabel";
            this.tlblRowCountVarNameLabel.Size = new System.Drawing.Size(129, 13);
            this.tlblRowCountVarNameLabel.TabIndex = 37;
            this.tlblRowCountVarNameLabel.Text = "RowCount variable name:";
            this.tlblRowCountVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // teRowCountVarName
            // 
            this.teRowCountVarName.Location = new System.Drawing.Point(230, 70);
            this.teRowCountVarName.Name = "teRowCountVarName";
            this.teRowCountVarName.Properties.EditValueChangedDelay = 1000;
            this.teRowCountVarName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teRowCountVarName.Size = new System.Drawing.Size(206, 20);
            this.teRowCountVarName.TabIndex = 3;
            this.teRowCountVarName.EditValueChanged += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            this.teRowCountVarName.Leave += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            // 
            // DataCleansingEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.teRowCountVarName);
            this.Controls.Add(this.tlblRowCountVarNameLabel);
            this.Controls.Add(this.cmbeeDataCleansingFile);
            this.Controls.Add(this.grpToLocalStorage);
            this.Controls.Add(this.grpToFile);
            this.Controls.Add(this.tlblConnection);
            this.Controls.Add(this.cmbDBConn);
            this.Controls.Add(this.tlblCleaningFile);
            this.Name = "DataCleansingEntryControl";
            this.Size = new System.Drawing.Size(794, 232);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.grpToFile.ResumeLayout(false);
            this.grpToFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceOverwrite.Properties)).EndInit();
            this.grpToLocalStorage.ResumeLayout(false);
            this.grpToLocalStorage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeSnapshot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwriteExistingTable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDataCleansingFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private Quest.Toad.Controls.ToadLabel tlblCleaningFile;
        private DatabaseConnectionComboBox cmbDBConn;
        private Quest.Toad.Controls.ToadLabel tlblConnection;
        private Quest.Toad.Controls.ToadLabel tlblSuffix;
        private Quest.Toad.Controls.ToadLabel tlblFileName;
        private System.Windows.Forms.GroupBox grpToFile;
        private System.Windows.Forms.GroupBox grpToLocalStorage;
        private Quest.Toad.Controls.ToadLabel tlblDatabase;
        private DevExpress.XtraEditors.CheckEdit ceOverwrite;
        private DevExpress.XtraEditors.CheckEdit chkeOverwriteExistingTable;
        private ComboBoxEditEx cmbeeDataCleansingFile;
        private ComboBoxEditEx cmbeeDatabase;
        private ComboBoxEditEx cmbeeTable;
        private DevExpress.XtraEditors.ButtonEdit beReportFile;
        private DevExpress.XtraEditors.CheckEdit chkeTable;
        private DevExpress.XtraEditors.CheckEdit chkeSnapshot;
        private Quest.Toad.Controls.ToadLabel tlblRowCountVarNameLabel;
        private ComboBoxSuffix cmbsSuffix;
        private DevExpress.XtraEditors.TextEdit teRowCountVarName;
    }
}
