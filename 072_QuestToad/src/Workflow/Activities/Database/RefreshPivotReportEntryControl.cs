/*
 * Edits a RefreshPivotReportActivity through a connection picker, a Toad Pivot Grid file box, an
 * export file box, a suffix picker, an overwrite check box and a row-count variable name.
 * LoadActivityValues fills the controls from CurrentActivity with their change handlers detached
 * and the loading flag set, so filling them does not write back. After that, most handlers compare
 * the control's value with the stored one before writing. UpdateValidationErrors maps the
 * activity's validation errors onto the controls by error number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Automation;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database {
    /// <summary>
    /// Entry panel for a RefreshPivotReportActivity; every control writes back to CurrentActivity
    /// through UpdateActivity.
    /// </summary>
    public class RefreshPivotReportEntryControl : BaseEntryControl {

        #region Variables

        /// <summary>
        /// True only while LoadActivityValues runs. The pivot file and overwrite handlers check it
        /// so that values being loaded are not written back; this also covers the pivot file Leave
        /// event, which stays attached.
        /// </summary>
        private bool loading;

        #endregion


        #region Constructor

        public RefreshPivotReportEntryControl() {
            InitializeComponent();

            cmbDBConn.connChanged += ConnChanged;
            cmbDBConn.Focus();
        }

        #endregion


        #region Methods

        #region Private

        private void ConnChanged(ConnectionDescription connDesc) {
            // The handler is detached while updating so that a connChanged raised because of
            // UpdateActivity cannot re-enter it. Only a different ConnectionDescription instance
            // is written; the same object is not written again.
            cmbDBConn.connChanged -= ConnChanged;
            if (!ReferenceEquals(connDesc, ((RefreshPivotReportActivity) CurrentActivity).ConnectionDescription))
                UpdateActivity(GetPropertyDescriptor("ConnectionDescription"), connDesc);
            cmbDBConn.connChanged += ConnChanged;
        }

        /// <summary>
        /// The list is rebuilt on each focus entry. It is cleared, then filled with the project's
        /// .tpg files only when automation settings exist and use the project manager; otherwise it
        /// stays empty.
        /// </summary>
        private void cmbeePivotFile_Enter(object sender, EventArgs e) {
            cmbeePivotFile.Properties.Items.Clear();
            if (AutomationSettings.Instance != null && AutomationSettings.Instance.UseProjectManager) {
                string[] files = Quest.Toad.ProjectManager.ProjectManagerControl.GetProjectFileList(new string[] { ".tpg" });
                foreach (var file in files) {
                    var fileDesc = new FileDescription {FileName = file};
                    cmbeePivotFile.Properties.Items.Add(fileDesc);
                }
            }
        }

        private void cmbeePivotFile_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // Button indexes follow the order set in InitializeComponent: 0 is the drop-down,
            // which the combo handles itself, 1 browses for a file and 2 opens the file in the
            // main form.
            switch (e.Button.Index) {
                case 1: // Browse for file
                    string pivotGridFile = RefreshPivotReportEditor.GetToadPivotGridFile().FileName;
                    // A cancelled or empty browse leaves the current text and tooltip alone.
                    if (!string.IsNullOrEmpty(pivotGridFile)) {
                        cmbeePivotFile.Text = cmbeePivotFile.ToolTip = pivotGridFile;
                    }
                    break;
                case 2: // Edit file
                    // Opening is refused with a warning when the box is empty or the named file
                    // does not exist on disk.
                    if (string.IsNullOrEmpty(cmbeePivotFile.Text)) {
                        ConfirmationForm.Show(ConfirmationButtons.OK,
                                              SystemIcons.Warning,
                                              Global.ApplicationTitle,
                                              Global.GetString(GetType(), "There is no Toad Pivot Grid file to edit."));
                    }
                    else if (!File.Exists(cmbeePivotFile.Text)) {
                        ConfirmationForm.Show(ConfirmationButtons.OK,
                                              SystemIcons.Warning,
                                              Global.ApplicationTitle,
                                              Global.GetString(GetType(), "This Toad Pivot Grid file has not been created."));
                    }
                    else {
                        Global.MainForm.OpenFile(cmbeePivotFile.Text);
                    }
                    break;
            }
        }

        private void cmbeePivotFile_IntervalExpired(object sender, EventArgs e) {
            // This handler is also wired to Leave, so typed text is committed when focus moves
            // away as well as when the interval expires. UpdateActivity runs only if
            // UpdateTextEditControl returns true for the stored PivotGridFile.
            if (!loading && UpdateTextEditControl(cmbeePivotFile, ((RefreshPivotReportActivity) CurrentActivity).PivotGridFile)) {
                UpdateActivity(GetPropertyDescriptor("PivotGridFile"), cmbeePivotFile.Text);
            }
        }

        private void cmbeePivotFile_SelectedValueChanged(object sender, EventArgs e) {
            // When the text is a bare file name and a list item is selected (shown by name), the
            // full path of that item is put back into the text.
            if (!loading && cmbeePivotFile.SelectedIndex >= 0 && cmbeePivotFile.Text.Trim().Equals(Path.GetFileName(cmbeePivotFile.Text.Trim()))) {
                // The handler is detached while the text is replaced so that this assignment does
                // not call it again.
                cmbeePivotFile.SelectedValueChanged -= cmbeePivotFile_SelectedValueChanged;
                cmbeePivotFile.Text = (cmbeePivotFile.Properties.Items[cmbeePivotFile.SelectedIndex] as FileDescription).FileName;
                cmbeePivotFile.SelectedValueChanged += cmbeePivotFile_SelectedValueChanged;
            }
        }

        private void beReportFile_ButtonClick(object sender, ButtonPressedEventArgs e) {
            var file = SelectFileEditor.GetFile(CurrentActivity, GetPropertyDescriptor("ReportFileName"), beReportFile.Text);
            // The text and tooltip change only when the picker returns something other than the
            // current text.
            if (!beReportFile.Text.Equals(file)) {
                beReportFile.Text = beReportFile.ToolTip = file;
            }
        }

        private void beReportFile_EditValueChanged(object sender, EventArgs e) {
            // This handler is buffered with a 1000 ms delay and also runs on Leave. It needs no
            // loading check because LoadActivityValues detaches it while filling the box.
            if (UpdateTextEditControl(beReportFile, ((RefreshPivotReportActivity) CurrentActivity).ReportFileName)) {
                UpdateActivity(GetPropertyDescriptor("ReportFileName"), beReportFile.Text);
            }
        }

        private void cmbsSuffix_SuffixChanged(object sender, EventArgs e) {
            // The suffix is written on every change, without comparing it to the stored value.
            UpdateActivity(GetPropertyDescriptor("Suffix"), cmbsSuffix.Suffix);
        }

        private void chkeOverwrite_CheckedChanged(object sender, EventArgs e) {
            if (!loading) {
                UpdateActivity(GetPropertyDescriptor("Overwrite"), chkeOverwrite.Checked);
            }
        }

        private void teRowCountVarName_EditValueChanged(object sender, EventArgs e) {
            // The text is trimmed before comparing and storing, so "  cnt " is saved as "cnt". A
            // null stored name never equals the text, so the first edit is always written.
            string newValue = teRowCountVarName.Text.Trim();
            if (!newValue.Equals(((RefreshPivotReportActivity)CurrentActivity).RowCountVar)) {
                UpdateActivity(GetPropertyDescriptor("RowCountVar"), newValue);
            }
        }

        #endregion


        #region Protected

        public override void LoadActivityValues() {
            // The flag and the detached handlers together keep the values below from being pushed
            // back into the activity. The flag must be cleared at the end, or later edits to the
            // pivot file and overwrite box are dropped.
            loading = true;

            cmbDBConn.CurrentActivity = (RefreshPivotReportActivity) CurrentActivity;

            // The interval is zeroed while the stored path is written and set back to 1000
            // afterwards, with IntervalExpired detached in between.
            cmbeePivotFile.IntervalExpired -= cmbeePivotFile_IntervalExpired;
            cmbeePivotFile.Interval = 0;
            cmbeePivotFile.Text = cmbeePivotFile.ToolTip = ((RefreshPivotReportActivity) CurrentActivity).PivotGridFile;
            cmbeePivotFile.Interval = 1000;
            cmbeePivotFile.IntervalExpired += cmbeePivotFile_IntervalExpired;

            beReportFile.EditValueChanged -= beReportFile_EditValueChanged;
            beReportFile.Text = beReportFile.ToolTip = ((RefreshPivotReportActivity) CurrentActivity).ReportFileName;
            beReportFile.EditValueChanged += beReportFile_EditValueChanged;

            // The suffix control is handed the activity itself rather than a single value.
            cmbsSuffix.Activity = CurrentActivity;

            chkeOverwrite.CheckedChanged -= chkeOverwrite_CheckedChanged;
            chkeOverwrite.Checked = ((RefreshPivotReportActivity)CurrentActivity).Overwrite;
            chkeOverwrite.CheckedChanged += chkeOverwrite_CheckedChanged;

            teRowCountVarName.EditValueChanged -= teRowCountVarName_EditValueChanged;
            teRowCountVarName.Text = ((RefreshPivotReportActivity) CurrentActivity).RowCountVar;
            teRowCountVarName.EditValueChanged += teRowCountVarName_EditValueChanged;

            loading = false;
        }

        /// <summary>
        /// Errors are grouped by ErrorNumber: 50 goes to the row-count box; 200, 300, 400 and 900
        /// go to the pivot file box; 500 and 600 go to the export file box; and 700 goes to the
        /// suffix picker. Any other number is not shown, and each control is passed its list even
        /// when that list is empty.
        /// </summary>
        public override void UpdateValidationErrors(System.Workflow.ComponentModel.Compiler.ValidationErrorCollection errors) {
            var connIssues = new List<string>();
            var fileIssues = new List<string>();
            var extIssues = new List<string>();
            var rcIssues = new List<string>();
            foreach (System.Workflow.ComponentModel.Compiler.ValidationError error in errors) {
                switch (error.ErrorNumber) {
                    case 50:
                        rcIssues.Add(error.ErrorText);
                        break;

                    case 200:
                    case 300:
                    case 400:
                        connIssues.Add(error.ErrorText);
                        break;

                    case 500:
                    case 600:
                        fileIssues.Add(error.ErrorText);
                        break;

                    case 700:
                        extIssues.Add(error.ErrorText);
                        break;

                    case 900:
                        connIssues.Add(error.ErrorText);
                        break;
                }
            }
            SetControlErrors(connIssues, cmbeePivotFile);
            SetControlErrors(fileIssues, beReportFile);
            SetControlErrors(extIssues, cmbsSuffix);
            SetControlErrors(rcIssues, teRowCountVarName);
        }

        #endregion

        #endregion


        #region IDisposable

        /// <summary>
        /// components is disposed only when disposing is true and it exists; base.Dispose runs in
        /// every case.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RefreshPivotReportEntryControl));
            this.tlblPivotFile = new Toad.Controls.ToadLabel();
            this.tlblExportFile = new Toad.Controls.ToadLabel();
            this.tlblSuffix = new Toad.Controls.ToadLabel();
            this.toadLabel7 = new Toad.Controls.ToadLabel();
            this.cmbDBConn = new Quest.Toad.Workflow.Activities.Database.DatabaseConnectionComboBox();
            this.cmbeePivotFile = new Quest.Toad.Workflow.Activities.ComboBoxEditEx();
            this.chkeOverwrite = new DevExpress.XtraEditors.CheckEdit();
            this.beReportFile = new DevExpress.XtraEditors.ButtonEdit();
            this.tlblRowCountVarNameLabel = new Toad.Controls.ToadLabel();
            this.cmbsSuffix = new Quest.Toad.Workflow.Activities.ComboBoxSuffix();
            this.teRowCountVarName = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeePivotFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlblPivotFile
            // 
            this.tlblPivotFile.AutoSize = true;
            this.tlblPivotFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblPivotFile.Location = new System.Drawing.Point(15, 46);
            this.tlblPivotFile.Name = "tlblPivotFile";
            this.tlblPivotFile.Size = new System.Drawing.Size(50, 13);
            this.tlblPivotFile.TabIndex = 4;
            this.tlblPivotFile.Text = "Pivot file:";
            this.tlblPivotFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblExportFile
            // 
            this.tlblExportFile.AutoSize = true;
            this.tlblExportFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblExportFile.Location = new System.Drawing.Point(15, 71);
            this.tlblExportFile.Name = "tlblExportFile";
            this.tlblExportFile.Size = new System.Drawing.Size(56, 13);
            this.tlblExportFile.TabIndex = 5;
            this.tlblExportFile.Text = "Export file:";
            this.tlblExportFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblSuffix
            // 
            this.tlblSuffix.AutoSize = true;
            this.tlblSuffix.Location = new System.Drawing.Point(15, 98);
            this.tlblSuffix.Name = "tlblSuffix";
            this.tlblSuffix.Size = new System.Drawing.Size(82, 13);
            this.tlblSuffix.TabIndex = 15;
            this.tlblSuffix.Text = "File name suffix:";
            this.tlblSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toadLabel7
            // 
            this.toadLabel7.AutoSize = true;
            this.toadLabel7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toadLabel7.Location = new System.Drawing.Point(17, 17);
            this.toadLabel7.Name = "toadLabel7";
            this.toadLabel7.Size = new System.Drawing.Size(64, 13);
            this.toadLabel7.TabIndex = 19;
            this.toadLabel7.Text = "Connection:";
            this.toadLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbDBConn
            // 
            this.cmbDBConn.BackColor = System.Drawing.SystemColors.Control;
            this.cmbDBConn.CurrentActivity = null;
            this.cmbDBConn.InitialText = "Use current connection or select a different connection...";
            this.cmbDBConn.Location = new System.Drawing.Point(153, 13);
            this.cmbDBConn.Name = "cmbDBConn";
            this.cmbDBConn.Size = new System.Drawing.Size(418, 22);
            this.cmbDBConn.TabIndex = 1;
            // 
            // cmbeePivotFile
            // 
            this.cmbeePivotFile.EditValue = "Browse to select Toad Pivot Grid file (*.tpg)";
            this.cmbeePivotFile.Interval = 0;
            this.cmbeePivotFile.Location = new System.Drawing.Point(153, 41);
            this.cmbeePivotFile.Name = "cmbeePivotFile";
            this.cmbeePivotFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Choose from files in Project Manager", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Browse for Toad Pivot file", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, ((System.Drawing.Image)(resources.GetObject("cmbeePivotFile.Properties.Buttons"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Edit Toad Pivot file", null, null, true)});
            this.cmbeePivotFile.Size = new System.Drawing.Size(418, 22);
            this.cmbeePivotFile.TabIndex = 2;
            this.cmbeePivotFile.ToolTipController = this.toolTipController;
            this.cmbeePivotFile.IntervalExpired += new System.EventHandler(this.cmbeePivotFile_IntervalExpired);
            this.cmbeePivotFile.SelectedValueChanged += new System.EventHandler(this.cmbeePivotFile_SelectedValueChanged);
            this.cmbeePivotFile.Enter += new System.EventHandler(this.cmbeePivotFile_Enter);
            this.cmbeePivotFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cmbeePivotFile_ButtonClick);
            this.cmbeePivotFile.Leave += new System.EventHandler(this.cmbeePivotFile_IntervalExpired);
            // 
            // chkeOverwrite
            // 
            this.chkeOverwrite.Location = new System.Drawing.Point(448, 95);
            this.chkeOverwrite.Name = "chkeOverwrite";
            this.chkeOverwrite.Properties.AutoWidth = true;
            this.chkeOverwrite.Properties.Caption = "Overwrite export file";
            this.chkeOverwrite.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkeOverwrite.Size = new System.Drawing.Size(123, 19);
            this.chkeOverwrite.TabIndex = 5;
            this.chkeOverwrite.CheckedChanged += new System.EventHandler(this.chkeOverwrite_CheckedChanged);
            // 
            // beReportFile
            // 
            this.beReportFile.AllowDrop = true;
            this.beReportFile.EditValue = "Browse to select file path and export type";
            this.beReportFile.Location = new System.Drawing.Point(153, 68);
            this.beReportFile.Name = "beReportFile";
            this.beReportFile.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.beReportFile.Properties.Appearance.Options.UseBackColor = true;
            this.beReportFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beReportFile.Properties.EditValueChangedDelay = 1000;
            this.beReportFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beReportFile.Size = new System.Drawing.Size(418, 20);
            this.beReportFile.TabIndex = 3;
            this.beReportFile.ToolTipController = this.toolTipController;
            this.beReportFile.EditValueChanged += new System.EventHandler(this.beReportFile_EditValueChanged);
            this.beReportFile.Leave += new System.EventHandler(this.beReportFile_EditValueChanged);
            this.beReportFile.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.beReportFile_ButtonClick);
            // 
            // tlblRowCountVarNameLabel
            // 
            this.tlblRowCountVarNameLabel.AutoSize = true;
            this.tlblRowCountVarNameLabel.Location = new System.Drawing.Point(17, 124);
            this.tlblRowCountVarNameLabel.Name = "tlblRowCountVarNameLabel";
            this.tlblRowCountVarNameLabel.Size = new System.Drawing.Size(129, 13);
            this.tlblRowCountVarNameLabel.TabIndex = 26;
            this.tlblRowCountVarNameLabel.Text = "RowCount variable name:";
            this.tlblRowCountVarNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbsSuffix
            // 
            this.cmbsSuffix.AutoSize = true;
            this.cmbsSuffix.Location = new System.Drawing.Point(153, 92);
            this.cmbsSuffix.Name = "cmbsSuffix";
            this.cmbsSuffix.Size = new System.Drawing.Size(267, 25);
            this.cmbsSuffix.TabIndex = 4;
            this.cmbsSuffix.SuffixChanged += new System.EventHandler(this.cmbsSuffix_SuffixChanged);
            // 
            // teRowCountVarName
            // 
            this.teRowCountVarName.Location = new System.Drawing.Point(153, 120);
            this.teRowCountVarName.Name = "teRowCountVarName";
            this.teRowCountVarName.Properties.EditValueChangedDelay = 1000;
            this.teRowCountVarName.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.teRowCountVarName.Size = new System.Drawing.Size(267, 20);
            this.teRowCountVarName.TabIndex = 6;
            this.teRowCountVarName.EditValueChanged += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            this.teRowCountVarName.Leave += new System.EventHandler(this.teRowCountVarName_EditValueChanged);
            // 
            // RefreshPivotReportEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.teRowCountVarName);
            this.Controls.Add(this.cmbsSuffix);
            this.Controls.Add(this.tlblRowCountVarNameLabel);
            this.Controls.Add(this.beReportFile);
            this.Controls.Add(this.chkeOverwrite);
            this.Controls.Add(this.cmbeePivotFile);
            this.Controls.Add(this.toadLabel7);
            this.Controls.Add(this.cmbDBConn);
            this.Controls.Add(this.tlblSuffix);
            this.Controls.Add(this.tlblExportFile);
            this.Controls.Add(this.tlblPivotFile);
            this.Name = "RefreshPivotReportEntryControl";
            this.Size = new System.Drawing.Size(605, 150);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeePivotFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeOverwrite.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beReportFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teRowCountVarName.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Toad.Controls.ToadLabel tlblPivotFile;
        private Toad.Controls.ToadLabel tlblExportFile;
        private Toad.Controls.ToadLabel tlblSuffix;
        private Toad.Controls.ToadLabel toadLabel7;
        private DatabaseConnectionComboBox cmbDBConn;
        private ComboBoxEditEx cmbeePivotFile;
        private CheckEdit chkeOverwrite;
        private ButtonEdit beReportFile;
        private Toad.Controls.ToadLabel tlblRowCountVarNameLabel;
        private ComboBoxSuffix cmbsSuffix;
        private TextEdit teRowCountVarName;
    }
}
