/*
 * Binds a select-data workflow activity to an editor that holds the SQL entry, the row-count and
 * result-set variable names, and an optional export target: a local-storage database plus snapshot
 * or table, or a TeamServer connection plus dataset. LoadActivityValues copies the activity's
 * properties into the controls. While it does so it detaches each change handler or sets
 * `loading`, so the copies are not written back. After that, each handler pushes a user edit into
 * the activity through UpdateActivity with a named property descriptor, usually only when the
 * trimmed text differs from the stored value. Combo lists are rebuilt on Enter, and typed combo
 * text is committed when the combo's interval expires or the combo is left. UpdateValidationErrors
 * sends errors, by property name, to the controls of the destination currently chosen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using Quest.Toad.Automation;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Grouping;
using Quest.Toad.LocalStorage;
using Quest.Toad.Publishing;
using Quest.Toad.Util;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    public partial class SelectDataEntryControl : BaseEntryControl
    {
        /// <summary>
        /// True only while LoadActivityValues runs. Handlers that test it skip writing to the
        /// activity; handlers that do not test it are detached during loading instead.
        /// </summary>
        bool loading;
        public SelectDataEntryControl()
        {
            // Must run first, because every control field used below is created inside
            // InitializeComponent.
            this.InitializeComponent();

            // The export group is shown only for this edition check. LoadActivityValues reads
            // export settings only when the group is visible, so otherwise those controls keep
            // their designer defaults.
            this.grpToLocalStorage.Visible = Map.MapValidation.IsAnalystProEdition;
            this.baseSQLEntryControl1.connChanged += new ConnectionChanged(this.ConnChanged);
            this.cmbConnTS.Connection = null;
            this.cmbConnTS.connChanged += new ConnectionChanged(this.ConnTSChanged);
        }

        /// <summary>
        /// Every cast here assumes CurrentActivity is a SelectDataActivity; any other activity type
        /// makes the cast throw. The SQL sub-control gets the activity first so it can load its own
        /// part.
        /// </summary>
        public override void LoadActivityValues()
        {
            loading = true;
            this.baseSQLEntryControl1.CurrentActivity = base.CurrentActivity;
            // Detach, assign, reattach: this handler does not test `loading`, so without the
            // detach the load would push ResultVariable straight back through UpdateActivity.
            this.teSelectDatasetVar.EditValueChanged -= new EventHandler(teSelectDatasetVar_EditValueChanged);
            this.teSelectDatasetVar.Text = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).ResultVariable;
            this.teSelectDatasetVar.EditValueChanged += new EventHandler(teSelectDatasetVar_EditValueChanged);
            this.teRowCountVar.EditValueChanged -= new EventHandler(teRowCountVar_EditValueChanged);
            this.teRowCountVar.Text = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).RowCountVar;
            this.teRowCountVar.EditValueChanged += new EventHandler(teRowCountVar_EditValueChanged);
            if (this.grpToLocalStorage.Visible)
            {
                this.chkeLocalStorage.CheckedChanged -= new System.EventHandler(this.chkeLocalStorage_CheckedChanged);
                // The two destination radios share RadioGroupIndex 1. For example, a stored
                // TeamServer type gives LocalStorage false and TeamServer true, and the pair is
                // set explicitly so both agree.
                this.chkeLocalStorage.Checked = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).SaveDestinationType == StorageType.LocalStorage;
                this.chkeTeamServer.Checked = !this.chkeLocalStorage.Checked;
                this.chkeLocalStorage.CheckedChanged += new EventHandler(chkeLocalStorage_CheckedChanged);
                // Both panels sit at the same location with the same size, so exactly one is
                // visible and it matches the checked radio.
                this.pnlcLocalStorage.Visible = this.chkeLocalStorage.Checked;
                this.pnlcTeamServer.Visible = !this.pnlcLocalStorage.Visible;
                if (this.pnlcLocalStorage.Visible)
                {
                    // The stored database name is written with IntervalExpired detached and
                    // Interval at 0; Interval is set to 1000 only after the text is in place.
                    this.cmbeeDatabase.IntervalExpired -= new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
                    this.cmbeeDatabase.Interval = 0;
                    this.cmbeeDatabase.Text = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).DatabaseName;
                    this.cmbeeDatabase.Interval = 1000;
                    this.cmbeeDatabase.IntervalExpired += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);

                    this.chkeSnapshot.CheckedChanged -= new System.EventHandler(this.chkeSnapshot_CheckedChanged);
                    this.chkeSnapshot.Checked = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).IsSnapshot;
                    // Snapshot and Table form radio group 2, so Table is set as the opposite of
                    // the stored IsSnapshot.
                    this.chkeTable.Checked = !this.chkeSnapshot.Checked;
                    this.chkeSnapshot.CheckedChanged += new EventHandler(chkeSnapshot_CheckedChanged);

                    this.chkeOverwriteExistingTable.CheckedChanged -= new EventHandler(chkeOverwriteExistingTable_CheckedChanged);
                    // In snapshot mode the overwrite box is forced checked and disabled.
                    // TruncateTable is loaded only for table mode.
                    if (this.chkeSnapshot.Checked)
                    {
                        this.chkeOverwriteExistingTable.Text = "Overwrite existing snapshot";
                        this.chkeOverwriteExistingTable.Checked = true;
                        this.chkeOverwriteExistingTable.Enabled = false;
                    }
                    else
                    {
                        this.chkeOverwriteExistingTable.Text = "Overwrite existing table";
                        this.chkeOverwriteExistingTable.Checked = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).TruncateTable;
                        this.chkeOverwriteExistingTable.Enabled = true;
                    }
                    this.chkeOverwriteExistingTable.CheckedChanged += new EventHandler(chkeOverwriteExistingTable_CheckedChanged);

                    this.cmbeeTable.IntervalExpired -= new EventHandler(cmbeeTable_IntervalExpired);
                    this.cmbeeTable.Interval = 0;
                    this.cmbeeTable.Text = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).TableName;
                    this.cmbeeTable.Interval = 1000;
                    this.cmbeeTable.IntervalExpired += new System.EventHandler(this.cmbeeTable_IntervalExpired);
                }
                else
                {
                    // TeamServer branch: only the TeamServer group is left visible in the
                    // connection list before the stored ConnectionDescriptionTS is assigned. The
                    // local-storage controls are not touched on this path.
                    this.cmbConnTS.CurrentActivity = null;
                    this.cmbConnTS.ConnectionControlQuery.HideAllGroupsExceptThisOne("TeamServer", false);
                    this.cmbConnTS.ConnDesc = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).ConnectionDescriptionTS;
                    this.cmbeeDataset.IntervalExpired -= new System.EventHandler(this.cmbeeDataset_IntervalExpired);
                    this.cmbeeDataset.Interval = 0;
                    this.cmbeeDataset.Text = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).DatasetName;
                    this.cmbeeDataset.Interval = 1000;
                    this.cmbeeDataset.IntervalExpired += new System.EventHandler(this.cmbeeDataset_IntervalExpired);
                    this.chkeOverwriteExistingDataset.CheckedChanged -= new System.EventHandler(this.chkeOverwriteExistingDataset_CheckedChanged);
                    this.chkeOverwriteExistingDataset.Checked = ((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).TruncateDataset;
                    this.chkeOverwriteExistingDataset.CheckedChanged += new System.EventHandler(this.chkeOverwriteExistingDataset_CheckedChanged);
                }
            }
            loading = false;
        }

        /// <summary>
        /// Fires after the buffered 1000 ms edit delay and again on Leave, so the same text can
        /// arrive twice. Because the trimmed text is compared with the stored RowCountVar, the
        /// second call writes nothing.
        /// </summary>
        private void teRowCountVar_EditValueChanged(object sender, EventArgs e)
        {
            string text = this.teRowCountVar.Text.Trim();
            if (!text.Equals(((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).RowCountVar))
            {
                base.UpdateActivity(GetPropertyDescriptor("RowCountVar"), text);
            }
        }

        /// <summary>
        /// Same pattern as the row-count handler, applied to ResultVariable.
        /// </summary>
        private void teSelectDatasetVar_EditValueChanged(object sender, EventArgs e)
        {
            string text = this.teSelectDatasetVar.Text.Trim();
            if (!text.Equals(((Quest.Toad.Workflow.Activities.Database.SelectDataActivity)base.CurrentActivity).ResultVariable))
            {
                base.UpdateActivity(GetPropertyDescriptor("ResultVariable"), text);
            }
        }

        private void ConnChanged(ConnectionDescription connDesc)
        {
            // The handler unsubscribes itself for the duration of the update, so any connChanged
            // raised while the activity is updated is not handled again. It resubscribes
            // afterwards.
            baseSQLEntryControl1.connChanged -= ConnChanged;
            if (connDesc != ((SelectDataActivity)CurrentActivity).ConnectionDescription)
            {
                base.UpdateActivity(GetPropertyDescriptor("ConnectionDescription"), connDesc);
            }
            baseSQLEntryControl1.connChanged += ConnChanged;
        }

        // Is called when TeamServer is changed.
        private void ConnTSChanged(ConnectionDescription connDesc)
        {
            // Same self-detach as ConnChanged, applied to the TeamServer combo.
            cmbConnTS.connChanged -= ConnTSChanged;
            if (connDesc != ((SelectDataActivity)CurrentActivity).ConnectionDescriptionTS)
            {
                // When the connection's node resolves and the factory yields a publishing engine,
                // that engine's TargetConnection is set from the node's connect options before the
                // activity is updated.
                Node nnn = connDesc.GetNode(connDesc);
                if (nnn != null && PublishingEngineFactory.CreatePublishingEngine() != null)
                {
                    PublishingEngineFactory.CreatePublishingEngine().TargetConnection = (IConnection)ConnectionFacade.GetConnection(nnn.ConnectOptions, false);
                }
                base.UpdateActivity(GetPropertyDescriptor("ConnectionDescriptionTS"), connDesc);
            }
            cmbConnTS.connChanged += ConnTSChanged;
        }

        /// <summary>
        /// This handler does not test `loading`, which is why LoadActivityValues detaches it.
        /// Unchecking Local Storage means the TeamServer radio in the same group is chosen, so the
        /// stored type becomes TeamServer.
        /// </summary>
        private void chkeLocalStorage_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlcLocalStorage.Visible = chkeLocalStorage.Checked;
            this.pnlcTeamServer.Visible = !this.pnlcLocalStorage.Visible;
            base.UpdateActivity(GetPropertyDescriptor("SaveDestinationType"), chkeLocalStorage.Checked ? StorageType.LocalStorage : StorageType.TeamServer);
        }

        private void cmbeeDatabase_Enter(object sender, EventArgs e)
        {
            // The list is rebuilt on every Enter. The flag passed is true only when a current
            // connection exists and its Type is not "Local Storage".
            cmbeeDatabase.Properties.Items.Clear();
            cmbeeDatabase.Properties.Items.AddRange(LocalStorage.LocalStorage.DatabaseList(Global.CurrentConnection != null && !Global.CurrentConnection.Type.Equals("Local Storage")));
        }

        /// <summary>
        /// Also wired to Leave, so leaving the combo commits typed text without waiting for the
        /// interval.
        /// </summary>
        private void cmbeeDatabase_IntervalExpired(object sender, EventArgs e)
        {
            if (!loading)
            {
                string text = this.cmbeeDatabase.Text.Trim();
                if (!text.Equals(((SelectDataActivity)CurrentActivity).DatabaseName.Trim()))
                {
                    // When the database changes, the table list is reloaded with "TABLE" objects
                    // from the new database and the first entry is selected, whatever the snapshot
                    // radio says. cmbeeTable_Enter later reloads the list by mode.
                    base.UpdateActivity(GetPropertyDescriptor("DatabaseName"), text);
                    cmbeeTable.Properties.Items.Clear();
                    cmbeeTable.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList("TABLE", this.cmbeeDatabase.Text));
                    this.cmbeeTable.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Picking a database from the list refreshes the table list at once but does not store
        /// DatabaseName; that happens only in cmbeeDatabase_IntervalExpired.
        /// </summary>
        private void cmbeeDatabase_SelectedValueChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                cmbeeTable.Properties.Items.Clear();
                cmbeeTable.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList("TABLE", this.cmbeeDatabase.Text));
                this.cmbeeTable.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The Table radio has no handler of its own. Toggling it flips this radio within group 2,
        /// which makes this handler run for both radios.
        /// </summary>
        private void chkeSnapshot_CheckedChanged(object sender, EventArgs e)
        {
            if (this.chkeSnapshot.Checked)
            {
                // In snapshot mode the overwrite box is only disabled here, keeping its current
                // check state; LoadActivityValues, by contrast, also forces it checked.
                this.chkeOverwriteExistingTable.Text = "Overwrite existing snapshot";
                this.chkeOverwriteExistingTable.Enabled = false;
            }
            else
            {
                this.chkeOverwriteExistingTable.Text = "Overwrite existing table";
                this.chkeOverwriteExistingTable.Enabled = true;
            }

            if (!loading)
            {
                base.UpdateActivity(GetPropertyDescriptor("IsSnapshot"), chkeSnapshot.Checked);
            }

            // Runs even while loading. The table name is cleared because snapshot and table names
            // come from different object lists.
            this.cmbeeTable.Text = string.Empty;
        }

        private void cmbeeTable_Enter(object sender, EventArgs e)
        {
            this.cmbeeTable.Properties.Items.Clear();
            // Lists "SNAPSHOT" or "TABLE" objects to match the radio, using the trimmed database
            // name.
            this.cmbeeTable.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList(this.chkeSnapshot.Checked ? "SNAPSHOT" : "TABLE", this.cmbeeDatabase.Text.Trim()));
        }

        private void cmbeeTable_IntervalExpired(object sender, EventArgs e)
        {
            if (!loading)
            {
                string text = this.cmbeeTable.Text.Trim();
                if (!text.Equals(((SelectDataActivity)CurrentActivity).TableName.Trim()))
                {
                    base.UpdateActivity(GetPropertyDescriptor("TableName"), text);
                }
            }
        }

        private void chkeOverwriteExistingTable_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                // This box sits in the local-storage panel. The property written depends on which
                // panel is visible: TruncateTable when the local panel shows, TruncateDataset
                // otherwise.
                if (this.pnlcLocalStorage.Visible)
                {
                    base.UpdateActivity(GetPropertyDescriptor("TruncateTable"), this.chkeOverwriteExistingTable.Checked);
                }
                else
                {
                    base.UpdateActivity(GetPropertyDescriptor("TruncateDataset"), this.chkeOverwriteExistingTable.Checked);
                }
            }
        }

        private void cmbeeDataset_Enter(object sender, EventArgs e)
        {
            cmbeeDataset.Properties.Items.Clear();
            // The dataset list is fetched from a publishing engine each time the combo is entered.
            cmbeeDataset.Properties.Items.AddRange(PublishingEngineFactory.CreatePublishingEngine().DatasetList());
        }

        private void cmbeeDataset_IntervalExpired(object sender, EventArgs e)
        {
            if (!loading)
            {
                string text = this.cmbeeDataset.Text.Trim();
                if (!text.Equals(((SelectDataActivity)CurrentActivity).DatasetName.Trim()))
                {
                    base.UpdateActivity(GetPropertyDescriptor("DatasetName"), text);
                }
            }
        }

        private void chkeOverwriteExistingDataset_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                base.UpdateActivity(GetPropertyDescriptor("TruncateDataset"), this.chkeOverwriteExistingDataset.Checked);
            }
        }

        /// <summary>
        /// Errors are grouped by PropertyName, and names not listed here are ignored. TeamServer
        /// connection errors are matched by the key "ConnDescTS".
        /// </summary>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> resultVariableErrors = new List<string>();
            List<string> rowCountVarErrors = new List<string>();
            List<string> databaseNameErrors = new List<string>();
            List<string> tableNameErrors = new List<string>();
            List<string> connDescErrors = new List<string>();
            List<string> datasetNameErrors = new List<string>();

            foreach (ValidationError e in errors)
            {
                switch (e.PropertyName)
                {
                    case "ResultVariable":
                        {
                            resultVariableErrors.Add(e.ErrorText);
                            break;
                        }

                    case "RowCountVar":
                        {
                            rowCountVarErrors.Add(e.ErrorText);
                            break;
                        }

                    case "DatabaseName":
                        {
                            databaseNameErrors.Add(e.ErrorText);
                            break;
                        }

                    case "TableName":
                        {
                            tableNameErrors.Add(e.ErrorText);
                            break;
                        }

                    case "ConnDescTS":
                        {
                            connDescErrors.Add(e.ErrorText);
                            break;
                        }

                    case "DatasetName":
                        {
                            datasetNameErrors.Add(e.ErrorText);
                            break;
                        }
                }
            }

            // SetControlErrors is called for every list, including empty ones.
            SetControlErrors(resultVariableErrors, this.teSelectDatasetVar);
            SetControlErrors(rowCountVarErrors, this.teRowCountVar);
            // Only the chosen destination's controls receive errors, so errors for the other
            // destination are dropped. If the export group is hidden, chkeLocalStorage keeps its
            // designer default of checked, so database and table errors still go to those hidden
            // combos.
            if (this.chkeLocalStorage.Checked)
            {
                SetControlErrors(databaseNameErrors, this.cmbeeDatabase);
                SetControlErrors(tableNameErrors, this.cmbeeTable);
            }
            else
            {
                SetControlErrors(connDescErrors, this.cmbConnTS);
                SetControlErrors(datasetNameErrors, this.cmbeeDataset);
            }
        }
    }

}
