namespace Quest.Toad.Workflow.Activities.Database
{
    partial class ExecuteToEditorEntryControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject7 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject8 = new DevExpress.Utils.SerializableAppearanceObject();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExecuteToEditorEntryControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject9 = new DevExpress.Utils.SerializableAppearanceObject();
            this.baseSQLEntryControl1 = new BaseSQLEntryControl();
            this.tlblResultSavedInEditorFile = new Quest.Toad.Controls.ToadLabel();
            this.ceAppendResults = new DevExpress.XtraEditors.CheckEdit();
            this.tlblSuffix = new Quest.Toad.Controls.ToadLabel();
            this.cmbeeToadEditorFile = new Quest.Toad.Workflow.Activities.ComboBoxEditEx();
            this.tlblRowCountVarNameLabel = new Quest.Toad.Controls.ToadLabel();
            this.cmbsSuffix = new Quest.Toad.Workflow.Activities.ComboBoxSuffix();
            this.teRowCountVarName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAppendResults.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeToadEditorFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).BeginInit();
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
            this.baseSQLEntryControl1.Size = new System.Drawing.Size(412, 213);
            this.baseSQLEntryControl1.Sql = "";
            this.baseSQLEntryControl1.TabIndex = 1;
            // 
            // tlblResultSavedInEditorFile
            // 
            this.tlblResultSavedInEditorFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblResultSavedInEditorFile.AutoSize = true;
            this.tlblResultSavedInEditorFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblResultSavedInEditorFile.Location = new System.Drawing.Point(431, 71);
            this.tlblResultSavedInEditorFile.Name = "tlblResultSavedInEditorFile";
            this.tlblResultSavedInEditorFile.Size = new System.Drawing.Size(129, 13);
            this.tlblResultSavedInEditorFile.TabIndex = 15;
            this.tlblResultSavedInEditorFile.Text = "Result saved in Editor file:";
            this.tlblResultSavedInEditorFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ceAppendResults
            // 
            this.ceAppendResults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ceAppendResults.Location = new System.Drawing.Point(431, 170);
            this.ceAppendResults.Name = "ceAppendResults";
            this.ceAppendResults.Properties.AutoWidth = true;
            this.ceAppendResults.Properties.Caption = "Append results (add Editor Results tab)";
            this.ceAppendResults.Size = new System.Drawing.Size(212, 19);
            this.ceAppendResults.TabIndex = 5;
            this.ceAppendResults.CheckedChanged += new System.EventHandler(this.ceAppendResults_CheckedChanged);
            // 
            // tlblSuffix
            // 
            this.tlblSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblSuffix.AutoSize = true;
            this.tlblSuffix.Location = new System.Drawing.Point(431, 123);
            this.tlblSuffix.Name = "tlblSuffix";
            this.tlblSuffix.Size = new System.Drawing.Size(82, 13);
            this.tlblSuffix.TabIndex = 25;
            this.tlblSuffix.Text = "File name suffix:";
            this.tlblSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeToadEditorFile
            // 
            this.cmbeeToadEditorFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeToadEditorFile.EditValue = "Browse to select Toad Editor file (*.tef)";
            this.cmbeeToadEditorFile.Interval = 0;
            this.cmbeeToadEditorFile.Location = new System.Drawing.Point(431, 87);
            this.cmbeeToadEditorFile.Name = "cmbeeToadEditorFile";
            this.cmbeeToadEditorFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Foreward, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject7, "Choose from files in Project Manager", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject8, "Browse to select Toad Editor file (*.tef)", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("cmbeeToadEditorFile.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject9, "Open Toad Editor file in the Editor", null, null, true)});
            this.cmbeeToadEditorFile.Size = new System.Drawing.Size(281, 22);
            this.cmbeeToadEditorFile.TabIndex = 3;
            this.cmbeeToadEditorFile.ToolTipController = this.toolTipController;
            this.cmbeeToadEditorFile.IntervalExpired += new System.EventHandler(this.cmbeeToadEditorFile_IntervalExpired);
            this.cmbeeToadEditorFile.SelectedValueChanged += new System.EventHandler(this.cmbeeToadEditorFile_SelectedValueChanged);
            this.cmbeeToadEditorFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmbeeToadEditorFile_ButtonClick);
            this.cmbeeToadEditorFile.Enter += new System.EventHandler(this.cmbeeToadEditorFile_Enter);
            this.cmbeeToadEditorFile.Leave += new System.EventHandler(this.cmbeeToadEditorFile_IntervalExpired);
            // 
            // tlblRowCountVarNameLabel
            // 
            this.tlblRowCountVarNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tlblRowCountVarNameLabel.AutoSize = true;
            this.tlblRowCountVarNameLabel.Location = new System.Drawing.Point(431, 32);
            this.tlblRowCountVarNameLabel.Name = "tlblRowCountVarNameLabel";
            this.tlblRowCountVarNameLabel.Size = new System.Drawing.Size(129, 13);
            this.tlblRowCountVarNameLabel.TabIndex = 26;
            this.tlblRowCountVarNameLabel.Text = "RowCount variable name:";
            this.tlblRowCountVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbsSuffix
            // 
            this.cmbsSuffix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbsSuffix.AutoSize = true;
            this.cmbsSuffix.Location = new System.Drawing.Point(431, 139);
            this.cmbsSuffix.Name = "cmbsSuffix";
            this.cmbsSuffix.Size = new System.Drawing.Size(281, 25);
            this.cmbsSuffix.TabIndex = 45;
            this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
            // 
            // teRowCountVarName
            // 
            this.teRowCountVarName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.teRowCountVarName.Location = new System.Drawing.Point(573, 28);
            this.teRowCountVarName.Name = "teRowCountVarName";
            this.teRowCountVarName.Properties.EditValueChangedDelay = 1000;
            this.teRowCountVarName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teRowCountVarName.Size = new System.Drawing.Size(139, 20);
            this.teRowCountVarName.TabIndex = 2;
            this.teRowCountVarName.EditValueChanged += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            this.teRowCountVarName.Leave += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            // 
            // ExecuteToEditorEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.teRowCountVarName);
            this.Controls.Add(this.cmbsSuffix);
            this.Controls.Add(this.tlblRowCountVarNameLabel);
            this.Controls.Add(this.cmbeeToadEditorFile);
            this.Controls.Add(this.tlblSuffix);
            this.Controls.Add(this.ceAppendResults);
            this.Controls.Add(this.tlblResultSavedInEditorFile);
            this.Controls.Add(this.baseSQLEntryControl1);
            this.Name = "ExecuteToEditorEntryControl";
            this.Size = new System.Drawing.Size(738, 213);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceAppendResults.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeToadEditorFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public BaseSQLEntryControl baseSQLEntryControl1;
        private Quest.Toad.Controls.ToadLabel tlblResultSavedInEditorFile;
        private DevExpress.XtraEditors.CheckEdit ceAppendResults;
        private Quest.Toad.Controls.ToadLabel tlblSuffix;
        private Quest.Toad.Workflow.Activities.ComboBoxEditEx cmbeeToadEditorFile;
        private Quest.Toad.Controls.ToadLabel tlblRowCountVarNameLabel;
        private Quest.Toad.Workflow.Activities.ComboBoxSuffix cmbsSuffix;
        private DevExpress.XtraEditors.TextEdit teRowCountVarName;
    }
}
