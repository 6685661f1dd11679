/*
 * Edits the destination of an execute-script tour and writes each choice into the shared
 * TourEventArgs object. Radio pairs choose Local Storage or Intelligence Central and, under Local
 * Storage, a snapshot or a table; each choice shows, relabels or enables the matching inputs.
 * Combo lists are reloaded when an input gets focus, and typed text is copied back when its
 * interval expires or focus leaves. TourEventArgs must be assigned before the user acts, because
 * every handler except the constructor code writes through it without a null check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Quest.Toad.Automation;
using Quest.Toad.Automation.AutomationTours.ExecuteScriptTour;
using Quest.Toad.LocalStorage;
using Quest.Toad.Util;
using Quest.Toad.Publishing;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Map;

namespace Quest.Toad.AutomationTours.TourControls
{
    public partial class ChooseExecuteScriptDestinationControl : Quest.Toad.Automation.AutomationTours.TourControls.BaseTourControl
        {
        private ExecuteScriptTourEventArgs tourEventArgs;

        public Quest.Toad.Automation.AutomationTours.ExecuteScriptTour.ExecuteScriptTourEventArgs TourEventArgs
            {
            get { return tourEventArgs; }
            set { tourEventArgs = value; }
            }

        /// <summary>
        /// Builds the controls, then sets the panels from the designer defaults, where Local
        /// Storage and Snapshot start checked.
        /// </summary>
        public ChooseExecuteScriptDestinationControl()
            {
            InitializeComponent();


            // The whole group is shown only in the Analyst Pro edition; otherwise panel setup is
            // skipped.
            grpToLocalStorage.Visible = MapValidation.IsAnalystProEdition;

            if (grpToLocalStorage.Visible)
                {
                pnlcLocalStorage.Visible = chkeLocalStorage.Checked;
                pnlcTeamServer.Visible = !pnlcLocalStorage.Visible;

                if (pnlcLocalStorage.Visible)
                    {
                    // The handler is detached while Checked is set, because it writes to
                    // tourEventArgs, which is still null during construction.
                    chkeOverwriteExistingTable.CheckedChanged -= new EventHandler(chkeOverwriteExistingTable_CheckedChanged);

                    if (chkeSnapshot.Checked)
                        {
                        chkeOverwriteExistingTable.Text = "Overwrite existing snapshot";
                        // A snapshot is always overwritten here, so the box is forced on and
                        // locked.
                        chkeOverwriteExistingTable.Checked = true;
                        chkeOverwriteExistingTable.Enabled = false;
                        }
                    else
                        {
                        chkeOverwriteExistingTable.Text = "Overwrite existing table";
                        // The null test matters because the TourEventArgs setter cannot have run
                        // yet inside the constructor, so this yields false.
                        chkeOverwriteExistingTable.Checked = tourEventArgs != null && tourEventArgs.TruncateTable;
                        chkeOverwriteExistingTable.Enabled = true;
                        }
                    chkeOverwriteExistingTable.CheckedChanged += new EventHandler(chkeOverwriteExistingTable_CheckedChanged);
                    }
                }

            cmbConnTS.CurrentActivity = null;
            cmbConnTS.Connection = null;
            // Limits the connection list to the TeamServer group and starts listening for
            // selection changes.
            cmbConnTS.ConnectionControlQuery.HideAllGroupsExceptThisOne("TeamServer", false);
            cmbConnTS.connChanged += new ConnectionChanged(ConnTSChanged);
            }


        internal override void ValidateInput()
            {
            base.ValidateInput();
            }

        /// <summary>
        /// Copies the chosen Intelligence Central connection into tourEventArgs, only when it
        /// differs from the stored one.
        /// </summary>
        private void ConnTSChanged(ConnectionDescription connDesc)
            {
            // The handler is detached while it runs and reattached at the end, so it stays
            // subscribed exactly once.
            cmbConnTS.connChanged -= new ConnectionChanged(ConnTSChanged);

            if (connDesc != tourEventArgs.ConnectionDescriptionTS)
                {
                tourEventArgs.ConnectionDescriptionTS = connDesc;
                }

            cmbConnTS.connChanged += new ConnectionChanged(ConnTSChanged);
            }

        /// <summary>
        /// Local Storage and Intelligence Central share radio group 1, so this handler also runs
        /// when Intelligence Central is picked and keeps exactly one panel visible.
        /// </summary>
        private void chkeLocalStorage_CheckedChanged(object sender, EventArgs e)
            {
            pnlcLocalStorage.Visible = chkeLocalStorage.Checked;
            pnlcTeamServer.Visible = !pnlcLocalStorage.Visible;

            tourEventArgs.StorageType = chkeLocalStorage.Checked ? StorageType.LocalStorage : StorageType.TeamServer;
            }

        #region Local Storage
        private void cmbeeDatabase_Enter(object sender, EventArgs e)
            {
            cmbeeDatabase.Properties.Items.Clear();
            // The flag is true only when a current connection exists and its type is not "Local
            // Storage".
            cmbeeDatabase.Properties.Items.AddRange(Quest.Toad.LocalStorage.LocalStorage.DatabaseList(Global.CurrentConnection != null && !Global.CurrentConnection.Type.Equals("Local Storage")));
            }

        /// <summary>
        /// Also wired to Leave. Trimmed text is compared, so leaving "  Sales " stores "Sales" and
        /// leaving again with the same text does not reload the table list.
        /// </summary>
        private void cmbeeDatabase_IntervalExpired(object sender, EventArgs e)
            {
            string currentValue = cmbeeDatabase.Text.Trim();
            if (!currentValue.Equals(tourEventArgs.DatabaseName))
                {
                tourEventArgs.DatabaseName = currentValue;

                cmbeeTable.Properties.Items.Clear();
                // The object list holds snapshots or tables depending on the Snapshot radio, then
                // the first item is selected.
                cmbeeTable.Properties.Items.AddRange(Quest.Toad.LocalStorage.LocalStorage.ObjectList(chkeSnapshot.Checked ? "SNAPSHOT" : "TABLE", cmbeeDatabase.Text));
                cmbeeTable.SelectedIndex = 0;
                }
            }

        private void cmbeeDatabase_SelectedValueChanged(object sender, EventArgs e)
            {
            cmbeeTable.Properties.Items.Clear();
            cmbeeTable.Properties.Items.AddRange(Quest.Toad.LocalStorage.LocalStorage.ObjectList(chkeSnapshot.Checked ? "SNAPSHOT" : "TABLE", cmbeeDatabase.Text));
            cmbeeTable.SelectedIndex = 0;
            }

        /// <summary>
        /// Reloads on every focus so the list follows the current database text and the
        /// Snapshot/Table choice.
        /// </summary>
        private void cmbeeTable_Enter(object sender, EventArgs e)
            {
            cmbeeTable.Properties.Items.Clear();

            cmbeeTable.Properties.Items.AddRange(Quest.Toad.LocalStorage.LocalStorage.ObjectList(chkeSnapshot.Checked ? "SNAPSHOT" : "TABLE", cmbeeDatabase.Text.Trim()));
            }

        private void cmbeeTable_IntervalExpired(object sender, EventArgs e)
            {
            string currentValue = cmbeeTable.Text.Trim();
            if (!currentValue.Equals(tourEventArgs.TableName))
                {
                tourEventArgs.TableName = currentValue;
                }
            }

        /// <summary>
        /// Snapshot and Table share radio group 2, so this runs for both. The overwrite box's
        /// checked state is not changed here, only its label and whether it can be edited.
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

            tourEventArgs.IsSnapshot = chkeSnapshot.Checked;
            // The table text is cleared because a name of one object kind does not apply to the
            // other.
            cmbeeTable.Text = string.Empty;
            }

        private void chkeOverwriteExistingTable_CheckedChanged(object sender, EventArgs e)
            {
            tourEventArgs.TruncateTable = chkeOverwriteExistingTable.Checked;
            }
        #endregion

        #region Team Server
        private void cmbeeDataset_Enter(object sender, EventArgs e)
            {
            cmbeeDataset.Properties.Items.Clear();

            // A publishing engine is created on each focus to fetch the current dataset list.
            cmbeeDataset.Properties.Items.AddRange(PublishingEngineFactory.CreatePublishingEngine().DatasetList());
            }

        /// <summary>
        /// Also wired to Leave; only a changed, trimmed dataset name is stored.
        /// </summary>
        private void cmbeeDataset_IntervalExpired(object sender, EventArgs e)
            {
            string currentValue = cmbeeDataset.Text.Trim();
            if (!currentValue.Equals(tourEventArgs.DatasetName))
                {
                tourEventArgs.DatasetName = currentValue;
                }
            }

        private void chkeOverwriteExistingDataset_CheckedChanged(object sender, EventArgs e)
            {
            tourEventArgs.TruncateDataset = chkeOverwriteExistingDataset.Checked;
            }
        #endregion
        }
    }
