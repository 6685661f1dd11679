/*
 * Edits the properties of a DataCleansingActivity: the cleansing file, row-count variable, result
 * file, suffix, file overwrite, connection and, when the Local Storage group is shown, database,
 * table and snapshot mode. LoadActivityValues copies the activity's values into the controls with
 * `loading` set and each change handler detached, so filling the controls is not reported back as
 * a user edit. After that, every handler that sees a real change writes it back through
 * UpdateActivity with the matching property descriptor. UpdateValidationErrors maps error numbers
 * onto the same controls. CurrentActivity must be a DataCleansingActivity before
 * LoadActivityValues or any handler runs, because each one casts it and reads from it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Db = Quest.Toad.Db;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.ProjectManager;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.LocalStorage;
using System.Data.Odbc;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    public partial class DataCleansingEntryControl : BaseEntryControl
    {
        #region Constructors
        /// <summary>
        /// Sets `loading` around InitializeComponent so that handlers fired while the designer sets
        /// initial values do not write to an activity.
        /// </summary>
        public DataCleansingEntryControl()
        {
            loading = true;
            InitializeComponent();

            // A direct cast, so it throws InvalidCastException if the provider's connection is not
            // a Db.Connection.
            connection = (Db.Connection)LocalStorage.LocalStorage.Provider.Connection;
            // Connection picks in cmbDBConn arrive through ConnChanged, which writes
            // ConnectionDescription to the activity.
            cmbDBConn.connChanged += new ConnectionChanged(ConnChanged);

            cmbDBConn.Focus();
            loading = false;
        }
        #endregion

        #region Public Methods
        public override void LoadActivityValues()
        {
            // Handlers with a `loading` guard skip their write-back until this is cleared at the
            // end of the method.
            this.loading = true;

            // The connection combo needs the activity so it can show and compare that activity's
            // connection.
            cmbDBConn.CurrentActivity = CurrentActivity as DataCleansingActivity;

            // The handler is detached and Interval is zeroed while the text is written, then both
            // are restored with a 1000 interval, so the loaded value does not trigger a delayed
            // write-back.
            cmbeeDataCleansingFile.IntervalExpired -= new EventHandler(cmbeeDataCleansingFile_IntervalExpired);
            cmbeeDataCleansingFile.Interval = 0;
            // The tooltip repeats the text so that a long path can still be read in full.
            cmbeeDataCleansingFile.Text = cmbeeDataCleansingFile.ToolTip = (CurrentActivity as DataCleansingActivity).DataCleansingFileName;
            cmbeeDataCleansingFile.Interval = 1000;
            cmbeeDataCleansingFile.IntervalExpired += new EventHandler(cmbeeDataCleansingFile_IntervalExpired);

            // This handler has no `loading` guard, so detaching it is the only thing that stops
            // this assignment from being written back.
            teRowCountVarName.EditValueChanged -=new EventHandler(teRowCountVarName_EditValueChanged);
            teRowCountVarName.Text = (CurrentActivity as DataCleansingActivity).RowCountVar;
            teRowCountVarName.EditValueChanged +=new EventHandler(teRowCountVarName_EditValueChanged);

            beReportFile.EditValueChanged -= new EventHandler(beReportFile_EditValueChanged);
            beReportFile.Text = beReportFile.ToolTip = (CurrentActivity as DataCleansingActivity).ResultFileName;
            beReportFile.EditValueChanged += new EventHandler(beReportFile_EditValueChanged);

            // The suffix control is handed the activity and keeps its own value in step with it.
            cmbsSuffix.Activity = CurrentActivity;

            ceOverwrite.CheckedChanged -= new System.EventHandler(ceOverwrite_CheckedChanged);
            ceOverwrite.Checked = (CurrentActivity as DataCleansingActivity).FileOverwrite;
            ceOverwrite.CheckedChanged += new System.EventHandler(ceOverwrite_CheckedChanged);

            // While the Local Storage group is hidden, its controls keep their designer values and
            // are not loaded.
            if (this.grpToLocalStorage.Visible)
            {
                cmbeeDatabase.IntervalExpired -= new EventHandler(cmbeeDatabase_IntervalExpired);
                cmbeeDatabase.Interval = 0;
                cmbeeDatabase.Text = (CurrentActivity as DataCleansingActivity).DatabaseName;
                cmbeeDatabase.Interval = 1000;
                cmbeeDatabase.IntervalExpired += new EventHandler(cmbeeDatabase_IntervalExpired);

                chkeSnapshot.CheckedChanged -= new EventHandler(chkeSnapshot_CheckedChanged);
                chkeSnapshot.Checked = (CurrentActivity as DataCleansingActivity).IsSnapshot;
                // Both check edits share radio group 2, and the table option is set to the
                // opposite of the snapshot option so the pair always agrees.
                chkeTable.Checked = !chkeSnapshot.Checked;
                chkeSnapshot.CheckedChanged += new EventHandler(chkeSnapshot_CheckedChanged);

                chkeOverwriteExistingTable.CheckedChanged -= new System.EventHandler(chkeOverwriteExistingTable_CheckedChanged);
                // In snapshot mode, overwrite is forced on and disabled, and the stored
                // TruncateTable is ignored. In table mode, the box shows TruncateTable and can be
                // changed.
                if (chkeSnapshot.Checked)
                {
                    chkeOverwriteExistingTable.Text = "Overwrite existing snapshot";
                    chkeOverwriteExistingTable.Checked = true;
                    chkeOverwriteExistingTable.Enabled = false;
                }
                else
                {
                    chkeOverwriteExistingTable.Text = "Overwrite existing table";
                    chkeOverwriteExistingTable.Checked = (CurrentActivity as DataCleansingActivity).TruncateTable;
                    chkeOverwriteExistingTable.Enabled = true;
                }
                chkeOverwriteExistingTable.CheckedChanged += new System.EventHandler(chkeOverwriteExistingTable_CheckedChanged);

                cmbeeTable.IntervalExpired -= new EventHandler(cmbeeTable_IntervalExpired);
                cmbeeTable.Interval = 0;
                cmbeeTable.Text = (CurrentActivity as DataCleansingActivity).TableName;
                cmbeeTable.Interval = 1000;
                cmbeeTable.IntervalExpired += new EventHandler(cmbeeTable_IntervalExpired);
            }

            loading = false;
        }

        /// <summary>
        /// Sorts validation errors into one list per control by ErrorNumber; for example, error 600
        /// goes to beReportFile. Numbers not in the switch are dropped. Every control is passed its
        /// list, even when the list is empty.
        /// </summary>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> dataCleansingList = new List<string>();
            List<string> resultsList = new List<string>();
            List<string> databaseList = new List<string>();
            List<string> suffixList = new List<string>();
            List<string> tableList = new List<string>();
            List<string> rowCountVarList = new List<string>();

            foreach (ValidationError error in errors)
            {
                switch (error.ErrorNumber)
                {
                    case 50:
                        rowCountVarList.Add(error.ErrorText);
                        break;

                    case 100:
                    case 200:
                    case 300:
                    case 400:
                        dataCleansingList.Add(error.ErrorText);
                        break;

                    case 500:
                    case 600:
                    case 700:
                        resultsList.Add(error.ErrorText);
                        break;

                    case 800:
                        suffixList.Add(error.ErrorText);
                        break;

                    case 900:
                        databaseList.Add(error.ErrorText);
                        break;

                    case 1000:
                        tableList.Add(error.ErrorText);
                        break;
                }
            }

            SetControlErrors(dataCleansingList, cmbeeDataCleansingFile);
            SetControlErrors(resultsList, beReportFile);
            SetControlErrors(suffixList, cmbsSuffix);
            SetControlErrors(databaseList, cmbeeDatabase);
            SetControlErrors(tableList, cmbeeTable);
            SetControlErrors(rowCountVarList, teRowCountVarName);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Rebuilds the drop-down each time focus enters. It lists project files with the .tdc or
        /// .tdb extensions, and the list stays empty when there are no automation settings or the
        /// project manager is off.
        /// </summary>
        private void cmbeeDataCleansingFile_Enter(object sender, System.EventArgs e)
        {
            cmbeeDataCleansingFile.Properties.Items.Clear();
            if (AutomationSettings.Instance != null && AutomationSettings.Instance.UseProjectManager)
            {
                string[] files = ProjectManagerControl.GetProjectFileList(new string[] { ".tdc", ".tdb" });
                foreach (string file in files)
                {
                    FileDescription fd = new FileDescription();
                    fd.FileName = file;
                    cmbeeDataCleansingFile.Properties.Items.Add(fd);
                }
            }
        }

        private void cmbeeDataCleansingFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The indexes follow the designer's button order: 0 is the drop-down, 1 is browse and
            // 2 is edit. Index 0 needs no handling here.
            switch (e.Button.Index)
            {
                case 1://browse button
                    string defaultFileName = DataCleansingPropertyEditor.GetDataCleansingFile(cmbeeDataCleansingFile.Text);
                    // Text is assigned only when the picker returned a different name, so an
                    // unchanged path raises no change event.
                    if (!cmbeeDataCleansingFile.Text.Equals(defaultFileName))
                    {
                        cmbeeDataCleansingFile.Text = cmbeeDataCleansingFile.ToolTip = defaultFileName;
                    }
                    break;

                case 2://edit button
                    // The edit button opens the file in the main window only when the text is not
                    // empty and the file exists on disk. Otherwise it shows a warning and returns.
                    if (string.IsNullOrEmpty(cmbeeDataCleansingFile.Text))
                    {
                        ConfirmationForm.Show(ConfirmationButtons.OK, System.Drawing.SystemIcons.Warning,
                            Global.ApplicationTitle, Global.GetString(this.GetType(), "There is no Data Cleansing file to edit."), null, null);
                        return;
                    }

                    if (!File.Exists(cmbeeDataCleansingFile.Text))
                    {
                        ConfirmationForm.Show(ConfirmationButtons.OK, System.Drawing.SystemIcons.Warning,
                            Global.ApplicationTitle, Global.GetString(this.GetType(), "This Data Cleansing file has not been created."), null, null);
                        return;
                    }
                    Global.MainForm.OpenFile(cmbeeDataCleansingFile.Text);
                    break;
            }
        }

        private void cmbeeDataCleansingFile_IntervalExpired(object sender, System.EventArgs e)
        {
            // The new name is written only after the typing interval or on Leave, and only when
            // UpdateTextEditControl reports a difference from the stored DataCleansingFileName.
            if (!this.loading && UpdateTextEditControl(cmbeeDataCleansingFile, (CurrentActivity as DataCleansingActivity).DataCleansingFileName))
            {
                UpdateActivity(GetPropertyDescriptor("DataCleansingFileName"), cmbeeDataCleansingFile.Text);
            }
        }

        private void cmbeeDataCleansingFile_SelectedValueChanged(object sender, System.EventArgs e)
        {
            // Applies only to a bare name: for example, "rules.tdc" equals Path.GetFileName of
            // itself and is replaced, while "C:\x\rules.tdc" does not match and is left as typed.
            if (!this.loading && cmbeeDataCleansingFile.SelectedIndex >= 0 && cmbeeDataCleansingFile.Text.Trim().Equals(Path.GetFileName(cmbeeDataCleansingFile.Text.Trim())))
            {//its file name only and this should be on projectmanager
                // The handler is detached while Text is rewritten, so the rewrite does not run
                // this method again.
                cmbeeDataCleansingFile.SelectedValueChanged -= new System.EventHandler(cmbeeDataCleansingFile_SelectedValueChanged);
                cmbeeDataCleansingFile.Text = (cmbeeDataCleansingFile.Properties.Items[cmbeeDataCleansingFile.SelectedIndex] as FileDescription).FileName;
                cmbeeDataCleansingFile.SelectedValueChanged += new System.EventHandler(cmbeeDataCleansingFile_SelectedValueChanged);
            }
        }

        /// <summary>
        /// Runs on the buffered edit event (after 1000 ms) and on Leave. It writes the trimmed name
        /// when it differs from RowCountVar.
        /// </summary>
        private void teRowCountVarName_EditValueChanged(object sender, EventArgs e)
        {
            string value;
            value = teRowCountVarName.Text.Trim();

            if (!value.Equals((CurrentActivity as DataCleansingActivity).RowCountVar))
            {
                UpdateActivity(GetPropertyDescriptor("RowCountVar"), value);
            }
        }

        private void beReportFile_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            if (!this.loading)
            {
                // The picker result is put into the text box. The text box's own buffered
                // EditValueChanged handler then writes ResultFileName.
                string defaultFileName = SelectFileEditor.GetFile(this.CurrentActivity, GetPropertyDescriptor("ResultFileName"), this.beReportFile.Text);
                if (!this.beReportFile.Text.Equals(defaultFileName))
                {
                    this.beReportFile.Text = this.beReportFile.ToolTip = defaultFileName;
                }
            }
        }

        private void beReportFile_EditValueChanged(object sender, EventArgs e)
        {
            if (!this.loading && UpdateTextEditControl(beReportFile, (CurrentActivity as DataCleansingActivity).ResultFileName))
            {
                UpdateActivity(GetPropertyDescriptor("ResultFileName"), beReportFile.Text);
            }
        }

        private void cmbsSuffix_SuffixChanged(object sender, EventArgs e)
        {
            // Writes the suffix whenever the suffix control reports a change; there is no
            // `loading` check here.
            UpdateActivity(GetPropertyDescriptor("Suffix"), cmbsSuffix.Suffix);
        }

        private void ceOverwrite_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.loading)
            {
                UpdateActivity(GetPropertyDescriptor("FileOverwrite"), ceOverwrite.Checked);
            }
        }

        private void cmbeeDatabase_Enter(object sender, System.EventArgs e)
        {
            cmbeeDatabase.Properties.Items.Clear();
            // Lists Local Storage databases. The flag is true only when there is a current
            // connection whose Type is not "Local Storage".
            cmbeeDatabase.Properties.Items.AddRange(LocalStorage.LocalStorage.DatabaseList(Global.CurrentConnection != null && !Global.CurrentConnection.Type.Equals("Local Storage")));
        }

        private void cmbeeDatabase_IntervalExpired(object sender, System.EventArgs e)
        {
            if (!this.loading)
            {
                string databaseName = cmbeeDatabase.Text.Trim();
                // Names are compared after trimming, so changes in spacing alone are not written.
                if (!databaseName.Equals((CurrentActivity as DataCleansingActivity).DatabaseName.Trim()))
                {
                    UpdateActivity(GetPropertyDescriptor("DatabaseName"), databaseName);

                    // A new database refills the table list with that database's TABLE objects and
                    // selects the first entry.
                    cmbeeTable.Properties.Items.Clear();
                    cmbeeTable.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList("TABLE", cmbeeDatabase.Text));
                    cmbeeTable.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Picking from the list refills the tables at once. DatabaseName itself is written only
        /// later, by cmbeeDatabase_IntervalExpired on the interval or on Leave.
        /// </summary>
        private void cmbeeDatabase_SelectedValueChanged(object sender, System.EventArgs e)
        {
            if (!this.loading)
            {
                cmbeeTable.Properties.Items.Clear();
                cmbeeTable.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList("TABLE", cmbeeDatabase.Text));
                cmbeeTable.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The snapshot and table options are one radio group, so choosing either one changes this
        /// box and runs this handler. The label and enabled state are updated even during loading;
        /// only the write to IsSnapshot is guarded.
        /// </summary>
        private void chkeSnapshot_CheckedChanged(object sender, EventArgs e)
        {
            if (chkeSnapshot.Checked)
            {
                chkeOverwriteExistingTable.Text = "Overwrite existing snapshot";
                chkeOverwriteExistingTable.Enabled = false;
            }
            else
            {
                chkeOverwriteExistingTable.Text = "Overwrite existing table";
                chkeOverwriteExistingTable.Enabled = true;
            }

            if (!loading)
            {
                UpdateActivity(GetPropertyDescriptor("IsSnapshot"), chkeSnapshot.Checked);
            }

            // The table text is cleared because the table list depends on the mode:
            // cmbeeTable_Enter lists snapshots or tables according to the radio choice.
            cmbeeTable.Text = string.Empty;
        }

        private void cmbeeTable_Enter(object sender, System.EventArgs e)
        {
            cmbeeTable.Properties.Items.Clear();
            // The list kind follows the radio choice ("SNAPSHOT" or "TABLE") within the trimmed
            // database name.
            cmbeeTable.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList(chkeSnapshot.Checked ? "SNAPSHOT" : "TABLE", cmbeeDatabase.Text.Trim()));
        }

        private void cmbeeTable_IntervalExpired(object sender, System.EventArgs e)
        {
            if (!this.loading)
            {
                string tableName = cmbeeTable.Text.Trim();
                // Compared after trimming, as the database name is.
                if (!tableName.Equals((CurrentActivity as DataCleansingActivity).TableName.Trim()))
                {
                    UpdateActivity(GetPropertyDescriptor("TableName"), tableName);
                }
            }
        }

        private void chkeOverwriteExistingTable_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.loading)
            {
                // TruncateTable is written only in table mode, because the box is disabled in
                // snapshot mode.
                UpdateActivity(GetPropertyDescriptor("TruncateTable"), chkeOverwriteExistingTable.Checked);
            }
        }

        private void ConnChanged(ConnectionDescription connDesc)
        {
            // The handler unsubscribes itself while it writes, so a change event raised again by
            // the combo during UpdateActivity is not handled recursively.
            cmbDBConn.connChanged -= new ConnectionChanged(ConnChanged);
            if (connDesc != (CurrentActivity as DataCleansingActivity).ConnectionDescription)
                UpdateActivity(GetPropertyDescriptor("ConnectionDescription"), connDesc);
            cmbDBConn.connChanged += new ConnectionChanged(ConnChanged);
        }
        #endregion

        #region Private Variables
        private Quest.Toad.Db.Connection connection = null;
        /// <summary>
        /// True while values are being loaded into the controls; the guarded handlers skip their
        /// writes to the activity while it is set.
        /// </summary>
        private bool loading = false;
        private string databaseBuffer = string.Empty;
        private string tableBuffer = string.Empty;
        #endregion
    }
}
