/*
 * Edits a refresh-snapshot workflow activity through two panels, only one of which is visible at a
 * time: one picks a database and snapshot from local storage, the other picks a connection,
 * datasource and snapshot through a publishing engine. LoadActivityValues copies the activity's
 * stored values into whichever panel matches its DestinationType. It detaches change handlers
 * while doing so, so loading writes nothing back. After that, each combo box commits its trimmed
 * text through UpdateActivity, but only when the text differs from the stored value. A changed
 * database or datasource also refills the snapshot list below it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Db;
using Quest.Toad.Publishing;
using Quest.Toad.ConnectionManager;
using Quest.Toad.LocalStorage;
using Quest.Toad.Util;
using Quest.Toad.Grouping;
using Quest.Toad.Automation;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities.Database
{
    /// <summary>
    /// Every handler casts CurrentActivity to RefreshSnapshotActivity, so the control works only
    /// when bound to that activity type.
    /// </summary>
    public class RefreshSnapshotEntryControl : BaseEntryControl
    {
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Shares RadioGroupIndex 1 with chkeTeamServer, so checking one unchecks the other; only
        /// this box has a CheckedChanged handler, and it drives both panels.
        /// </summary>
        DevExpress.XtraEditors.CheckEdit chkeLocalStorage;
        DevExpress.XtraEditors.CheckEdit chkeTeamServer;
        /// <summary>
        /// Sits at the same location as pnlcTeamServer; exactly one of the two is visible, chosen
        /// from chkeLocalStorage.Checked.
        /// </summary>
        DevExpress.XtraEditors.PanelControl pnlcLocalStorage;
        Quest.Toad.Controls.ToadLabel tlblSnapshot;
        Quest.Toad.Controls.ToadLabel tlblDatabase;
        /// <summary>
        /// Its item list depends on cmbeeDatabase's text and is refilled whenever the database
        /// changes or focus enters it.
        /// </summary>
        ComboBoxEditEx cmbeeSnapshot;
        ComboBoxEditEx cmbeeDatabase;
        DevExpress.XtraEditors.PanelControl pnlcTeamServer;
        Quest.Toad.Controls.ToadLabel tlblSnapshotTS;
        ComboBoxEditEx cmbeeSnapshotTS;
        /// <summary>
        /// Limited to the "TeamServer" group when that panel is loaded; its connChanged event feeds
        /// ConnTSChanged.
        /// </summary>
        DatabaseConnectionComboBox cmbConnTS;
        Quest.Toad.Controls.ToadLabel tlblDatasource;
        ComboBoxEditEx cmbeeDatasourceTS;

        #region Constructors

        public RefreshSnapshotEntryControl()
        {
            InitializeComponent();

            // EntryControl initialization
            this.cmbConnTS.Connection = null;
            // Subscribed here rather than in InitializeComponent; ConnTSChanged detaches and
            // reattaches this same handler while it records a new connection.
            this.cmbConnTS.connChanged += new ConnectionChanged(ConnTSChanged);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Fills only the panel matching DestinationType and leaves the other panel's combos as
        /// they were.
        /// </summary>
        public override void LoadActivityValues()
        {
            // Detached so that setting Checked below does not run chkeLocalStorage_CheckedChanged,
            // which would write DestinationType back while it is only being read.
            chkeLocalStorage.CheckedChanged -= new EventHandler(chkeLocalStorage_CheckedChanged);
            chkeLocalStorage.Checked = ((RefreshSnapshotActivity)CurrentActivity).DestinationType == StorageType.LocalStorage;
            // Set explicitly as well as through the radio grouping; for example, a stored
            // TeamServer type gives false for local storage and true here.
            chkeTeamServer.Checked = !chkeLocalStorage.Checked;
            chkeLocalStorage.CheckedChanged += new EventHandler(chkeLocalStorage_CheckedChanged);

            this.pnlcLocalStorage.Visible = chkeLocalStorage.Checked;
            this.pnlcTeamServer.Visible = !this.pnlcLocalStorage.Visible;

            if (this.pnlcLocalStorage.Visible)
            {
                // Each combo loads the same way: the handler is detached and Interval dropped to 0
                // while Text is assigned, then Interval returns to 1000 and the handler is
                // reattached, so the stored value is not written back.
                cmbeeDatabase.IntervalExpired -= new EventHandler(cmbeeDatabase_IntervalExpired);
                this.cmbeeDatabase.Interval = 0;
                this.cmbeeDatabase.Text = ((RefreshSnapshotActivity)CurrentActivity).DatabaseName;
                this.cmbeeDatabase.Interval = 1000;
                cmbeeDatabase.IntervalExpired += new EventHandler(cmbeeDatabase_IntervalExpired);

                cmbeeSnapshot.IntervalExpired -= new System.EventHandler(cmbeeSnapshot_IntervalExpired);
                this.cmbeeSnapshot.Interval = 0;
                this.cmbeeSnapshot.Text = ((RefreshSnapshotActivity)CurrentActivity).SnapshotName;
                this.cmbeeSnapshot.Interval = 1000;
                cmbeeSnapshot.IntervalExpired += new System.EventHandler(cmbeeSnapshot_IntervalExpired);
            }
            else
            {
                // The picker is reset and narrowed to the "TeamServer" group before the stored
                // description is placed in it.
                cmbConnTS.CurrentActivity = null;
                cmbConnTS.ConnectionControlQuery.HideAllGroupsExceptThisOne("TeamServer", false);
                cmbConnTS.ConnDesc = ((RefreshSnapshotActivity)CurrentActivity).ConnectionDescriptionTS;

                cmbeeDatasourceTS.IntervalExpired -= new System.EventHandler(cmbeeDatasourceTS_IntervalExpired);
                this.cmbeeDatasourceTS.Interval = 0;
                this.cmbeeDatasourceTS.Text = ((RefreshSnapshotActivity)CurrentActivity).DatasourceTSName;
                this.cmbeeDatasourceTS.Interval = 1000;
                cmbeeDatasourceTS.IntervalExpired += new System.EventHandler(cmbeeDatasourceTS_IntervalExpired);

                cmbeeSnapshotTS.IntervalExpired -= new System.EventHandler(cmbeeSnapshotTS_IntervalExpired);
                this.cmbeeSnapshotTS.Interval = 0;
                this.cmbeeSnapshotTS.Text = ((RefreshSnapshotActivity)CurrentActivity).SnapshotTSName;
                this.cmbeeSnapshotTS.Interval = 1000;
                cmbeeSnapshotTS.IntervalExpired += new System.EventHandler(cmbeeSnapshotTS_IntervalExpired);
            }
        }

        #region Connection events

        /// <summary>
        /// Records a chosen connection only when it differs (by !=) from the activity's current one
        /// and both a node and a publishing engine are available; otherwise the choice is dropped
        /// without a message.
        /// </summary>
        private void ConnTSChanged(ConnectionDescription connDesc)
        {
            if (connDesc != ((RefreshSnapshotActivity)CurrentActivity).ConnectionDescriptionTS)
            {
                Node node = connDesc.GetNode(connDesc);
                IPublishingEngine publishingEngine = PublishingEngineFactory.CreatePublishingEngine();
                if (node != null && publishingEngine != null)
                {
                    // Detached so a connChanged raised while the connection is set or the activity
                    // updated does not re-enter; the finally block reattaches it even if
                    // GetConnection or UpdateActivity throws.
                    cmbConnTS.connChanged -= new ConnectionChanged(ConnTSChanged);
                    try
                    {
                        // The connection is obtained before the description is written, so if
                        // GetConnection throws, the activity keeps its old value.
                        publishingEngine.TargetConnection = (IConnection)ConnectionFacade.GetConnection(node.ConnectOptions, false);
                        UpdateActivity(GetPropertyDescriptor("ConnectionDescriptionTS"), connDesc);
                    }
                    finally
                    {
                        cmbConnTS.connChanged += new ConnectionChanged(ConnTSChanged);
                    }
                }
            }
        }
        #endregion

        #region Radio button events

        /// <summary>
        /// Because the checks share a radio group, checking chkeTeamServer unchecks this box and
        /// lands here as well; unchecked stores TeamServer.
        /// </summary>
        private void chkeLocalStorage_CheckedChanged(object sender, System.EventArgs e)
        {
            this.pnlcLocalStorage.Visible = chkeLocalStorage.Checked;
            this.pnlcTeamServer.Visible = !this.pnlcLocalStorage.Visible;
            UpdateActivity(GetPropertyDescriptor("DestinationType"), chkeLocalStorage.Checked ? StorageType.LocalStorage : StorageType.TeamServer);
        }
        #endregion

        #region Combo box events

        private void cmbeeDatabase_Enter(object sender, System.EventArgs e)
        {
            this.cmbeeDatabase.Properties.Items.Clear();
            // The list is rebuilt on every entry; the flag is true only when a current connection
            // exists whose Type is not "Local Storage".
            this.cmbeeDatabase.Properties.Items.AddRange(LocalStorage.LocalStorage.DatabaseList(Global.CurrentConnection != null && !Global.CurrentConnection.Type.Equals("Local Storage")));
        }
        /// <summary>
        /// Also wired to Leave, so leaving the box commits too. Both sides are trimmed, so a stored
        /// "SALES" and a typed " SALES " count as equal and nothing is written or refilled.
        /// </summary>
        private void cmbeeDatabase_IntervalExpired(object sender, System.EventArgs e)
        {
            string databaseName = cmbeeDatabase.Text.Trim();
            if (!databaseName.Equals(((RefreshSnapshotActivity)CurrentActivity).DatabaseName.Trim()))
            {
                UpdateActivity(GetPropertyDescriptor("DatabaseName"), databaseName);
                // A new database invalidates the old snapshot choices, so the list is refilled
                // with that database's SNAPSHOT objects and the first entry is selected.
                this.cmbeeSnapshot.Properties.Items.Clear();
                this.cmbeeSnapshot.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList("SNAPSHOT", this.cmbeeDatabase.Text));
                this.cmbeeSnapshot.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Picking from the dropdown refills snapshots at once; the database name itself is written
        /// only by cmbeeDatabase_IntervalExpired.
        /// </summary>
        private void cmbeeDatabase_SelectedValueChanged(object sender, System.EventArgs e)
        {
            this.cmbeeSnapshot.Properties.Items.Clear();
            this.cmbeeSnapshot.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList("SNAPSHOT", this.cmbeeDatabase.Text));
            this.cmbeeSnapshot.SelectedIndex = 0;
        }

        /// <summary>
        /// Refilled from the trimmed database text, with no SelectedIndex set here, unlike the
        /// database handlers.
        /// </summary>
        private void cmbeeSnapshot_Enter(object sender, EventArgs e)
        {
            this.cmbeeSnapshot.Properties.Items.Clear();
            this.cmbeeSnapshot.Properties.Items.AddRange(LocalStorage.LocalStorage.ObjectList("SNAPSHOT", this.cmbeeDatabase.Text.Trim()));
        }
        /// <summary>
        /// Reached on interval expiry and on Leave; writes SnapshotName only on a trimmed
        /// difference.
        /// </summary>
        private void cmbeeSnapshot_IntervalExpired(object sender, System.EventArgs e)
        {
            string snapshotName = this.cmbeeSnapshot.Text.Trim();
            if (!snapshotName.Equals(((RefreshSnapshotActivity)CurrentActivity).SnapshotName.Trim()))
            {
                UpdateActivity(GetPropertyDescriptor("SnapshotName"), snapshotName);
            }
        }

        private void cmbeeDatasourceTS_Enter(object sender, System.EventArgs e)
        {
            this.cmbeeDatasourceTS.Properties.Items.Clear();
            // Mirrors cmbeeDatabase_Enter: a fresh publishing engine supplies the list, and the
            // flag is true only when a current connection exists whose Type is not "TeamServer".
            this.cmbeeDatasourceTS.Properties.Items.AddRange(PublishingEngineFactory.CreatePublishingEngine().DatasourceList(Global.CurrentConnection != null && !Global.CurrentConnection.Type.Equals("TeamServer")));
        }
        /// <summary>
        /// Same change test as the database box: on a trimmed difference, DatasourceTSName is
        /// written and the TeamServer snapshot list is rebuilt with its first item selected.
        /// </summary>
        private void cmbeeDatasourceTS_IntervalExpired(object sender, System.EventArgs e)
        {
            string datasourceName = cmbeeDatasourceTS.Text.Trim();
            if (!datasourceName.Equals(((RefreshSnapshotActivity)CurrentActivity).DatasourceTSName.Trim()))
            {
                UpdateActivity(GetPropertyDescriptor("DatasourceTSName"), datasourceName);
                this.cmbeeSnapshotTS.Properties.Items.Clear();
                this.cmbeeSnapshotTS.Properties.Items.AddRange(PublishingEngineFactory.CreatePublishingEngine().SnapshotList(this.cmbeeDatasourceTS.Text));
                this.cmbeeSnapshotTS.SelectedIndex = 0;
            }
        }
        private void cmbeeDatasourceTS_SelectedValueChanged(object sender, EventArgs e)
        {
            this.cmbeeSnapshotTS.Properties.Items.Clear();
            this.cmbeeSnapshotTS.Properties.Items.AddRange(PublishingEngineFactory.CreatePublishingEngine().SnapshotList(this.cmbeeDatasourceTS.Text));
            this.cmbeeSnapshotTS.SelectedIndex = 0;
        }

        private void cmbeeSnapshotTS_Enter(object sender, EventArgs e)
        {
            this.cmbeeSnapshotTS.Properties.Items.Clear();
            this.cmbeeSnapshotTS.Properties.Items.AddRange(PublishingEngineFactory.CreatePublishingEngine().SnapshotList(this.cmbeeDatasourceTS.Text));
        }
        /// <summary>
        /// Writes SnapshotTSName only when the trimmed text differs from the trimmed stored name.
        /// </summary>
        private void cmbeeSnapshotTS_IntervalExpired(object sender, System.EventArgs e)
        {
            string snapshotName = this.cmbeeSnapshotTS.Text.Trim();
            if (!snapshotName.Equals(((RefreshSnapshotActivity)CurrentActivity).SnapshotTSName.Trim()))
            {
                UpdateActivity(GetPropertyDescriptor("SnapshotTSName"), snapshotName);
            }
        }
        #endregion
        #endregion

        #region Validation
        /// <summary>
        /// Errors are grouped by PropertyName, one list per control, and names outside the five
        /// cases are ignored. Then all five controls receive their lists, empty or not, on every
        /// call.
        /// </summary>
        public override void UpdateValidationErrors(ValidationErrorCollection errors)
        {
            List<string> errDB = new List<string>();
            List<string> errSS = new List<string>();
            List<string> errCN = new List<string>();
            List<string> errDS = new List<string>();
            List<string> errSSTS = new List<string>();
            foreach (ValidationError error in errors)
            {
                switch (error.PropertyName)
                {
                    case "DatabaseName":
                        errDB.Add(error.ErrorText);
                        break;
                    case "SnapshotName":
                        errSS.Add(error.ErrorText);
                        break;
                    case "ConnDescTS":
                        errCN.Add(error.ErrorText);
                        break;
                    case "DatasourceName":
                        errDS.Add(error.ErrorText);
                        break;
                    case "SnapshotTSName":
                        errSSTS.Add(error.ErrorText);
                        break;
                    default:
                        break;
                }
            }

            SetControlErrors(errDB, this.cmbeeDatabase);
            SetControlErrors(errSS, this.cmbeeSnapshot);
            SetControlErrors(errCN, this.cmbConnTS);
            SetControlErrors(errDS, this.cmbeeDatasourceTS);
            SetControlErrors(errSSTS, this.cmbeeSnapshotTS);
        }
        #endregion

        #region Dispose

        // Dispose override to properly dispose of the components
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true; base.Dispose runs either way.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Code

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.chkeLocalStorage = new DevExpress.XtraEditors.CheckEdit();
            this.chkeTeamServer = new DevExpress.XtraEditors.CheckEdit();
            this.pnlcLocalStorage = new DevExpress.XtraEditors.PanelControl();
            this.tlblSnapshot = new Quest.Toad.Controls.ToadLabel();
            this.tlblDatabase = new Quest.Toad.Controls.ToadLabel();
            this.cmbeeSnapshot = new ComboBoxEditEx();
            this.cmbeeDatabase = new ComboBoxEditEx();
            this.pnlcTeamServer = new DevExpress.XtraEditors.PanelControl();
            this.tlblSnapshotTS = new Quest.Toad.Controls.ToadLabel();
            this.cmbeeSnapshotTS = new ComboBoxEditEx();
            this.cmbConnTS = new Quest.Toad.Workflow.Activities.Database.DatabaseConnectionComboBox();
            this.tlblDatasource = new Quest.Toad.Controls.ToadLabel();
            this.cmbeeDatasourceTS = new ComboBoxEditEx();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeLocalStorage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeTeamServer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcLocalStorage)).BeginInit();
            this.pnlcLocalStorage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeSnapshot.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcTeamServer)).BeginInit();
            this.pnlcTeamServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeSnapshotTS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatasourceTS.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // chkeLocalStorage
            // 
            this.chkeLocalStorage.EditValue = true;
            this.chkeLocalStorage.Location = new System.Drawing.Point(14, 12);
            this.chkeLocalStorage.Name = "chkeLocalStorage";
            this.chkeLocalStorage.Properties.AutoWidth = true;
            this.chkeLocalStorage.Properties.Caption = "Local Storage";
            this.chkeLocalStorage.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkeLocalStorage.Properties.RadioGroupIndex = 1;
            this.chkeLocalStorage.Size = new System.Drawing.Size(88, 19);
            this.chkeLocalStorage.TabIndex = 1;
            this.chkeLocalStorage.CheckedChanged += new System.EventHandler(this.chkeLocalStorage_CheckedChanged);
            // 
            // chkeTeamServer
            // 
            this.chkeTeamServer.Location = new System.Drawing.Point(238, 12);
            this.chkeTeamServer.Name = "chkeTeamServer";
            this.chkeTeamServer.Properties.AutoWidth = true;
            this.chkeTeamServer.Properties.Caption = "Intelligence Central";
            this.chkeTeamServer.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
            this.chkeTeamServer.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkeTeamServer.Properties.RadioGroupIndex = 1;
            this.chkeTeamServer.Size = new System.Drawing.Size(116, 19);
            this.chkeTeamServer.TabIndex = 2;
            this.chkeTeamServer.TabStop = false;
            // 
            // pnlcLocalStorage
            // 
            this.pnlcLocalStorage.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlcLocalStorage.Controls.Add(this.tlblSnapshot);
            this.pnlcLocalStorage.Controls.Add(this.tlblDatabase);
            this.pnlcLocalStorage.Controls.Add(this.cmbeeSnapshot);
            this.pnlcLocalStorage.Controls.Add(this.cmbeeDatabase);
            this.pnlcLocalStorage.Location = new System.Drawing.Point(3, 37);
            this.pnlcLocalStorage.Name = "pnlcLocalStorage";
            this.pnlcLocalStorage.Size = new System.Drawing.Size(392, 54);
            this.pnlcLocalStorage.TabIndex = 46;
            // 
            // tlblSnapshot
            // 
            this.tlblSnapshot.AutoSize = true;
            this.tlblSnapshot.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblSnapshot.Location = new System.Drawing.Point(9, 33);
            this.tlblSnapshot.Name = "tlblSnapshot";
            this.tlblSnapshot.Size = new System.Drawing.Size(55, 13);
            this.tlblSnapshot.TabIndex = 49;
            this.tlblSnapshot.Text = "Snapshot:";
            this.tlblSnapshot.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblDatabase
            // 
            this.tlblDatabase.AutoSize = true;
            this.tlblDatabase.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblDatabase.Location = new System.Drawing.Point(9, 7);
            this.tlblDatabase.Name = "tlblDatabase";
            this.tlblDatabase.Size = new System.Drawing.Size(56, 13);
            this.tlblDatabase.TabIndex = 48;
            this.tlblDatabase.Text = "Database:";
            this.tlblDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeSnapshot
            // 
            this.cmbeeSnapshot.Interval = 0;
            this.cmbeeSnapshot.Location = new System.Drawing.Point(86, 29);
            this.cmbeeSnapshot.Name = "cmbeeSnapshot";
            this.cmbeeSnapshot.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select a table", null, null, true)});
            this.cmbeeSnapshot.Properties.Sorted = true;
            this.cmbeeSnapshot.Size = new System.Drawing.Size(268, 20);
            this.cmbeeSnapshot.TabIndex = 47;
            this.cmbeeSnapshot.Enter += new System.EventHandler(this.cmbeeSnapshot_Enter);
            this.cmbeeSnapshot.Leave += new System.EventHandler(this.cmbeeSnapshot_IntervalExpired);
            this.cmbeeSnapshot.IntervalExpired += new System.EventHandler(this.cmbeeSnapshot_IntervalExpired);
            // 
            // cmbeeDatabase
            // 
            this.cmbeeDatabase.Interval = 0;
            this.cmbeeDatabase.Location = new System.Drawing.Point(86, 3);
            this.cmbeeDatabase.Name = "cmbeeDatabase";
            this.cmbeeDatabase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select a database", null, null, true)});
            this.cmbeeDatabase.Properties.Sorted = true;
            this.cmbeeDatabase.Size = new System.Drawing.Size(268, 20);
            this.cmbeeDatabase.TabIndex = 46;
            this.cmbeeDatabase.Enter += new System.EventHandler(this.cmbeeDatabase_Enter);
            this.cmbeeDatabase.Leave += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
            this.cmbeeDatabase.IntervalExpired += new System.EventHandler(this.cmbeeDatabase_IntervalExpired);
            this.cmbeeDatabase.SelectedValueChanged += new System.EventHandler(this.cmbeeDatabase_SelectedValueChanged);
            // 
            // pnlcTeamServer
            // 
            this.pnlcTeamServer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlcTeamServer.Controls.Add(this.tlblSnapshotTS);
            this.pnlcTeamServer.Controls.Add(this.cmbeeSnapshotTS);
            this.pnlcTeamServer.Controls.Add(this.cmbConnTS);
            this.pnlcTeamServer.Controls.Add(this.tlblDatasource);
            this.pnlcTeamServer.Controls.Add(this.cmbeeDatasourceTS);
            this.pnlcTeamServer.Location = new System.Drawing.Point(3, 37);
            this.pnlcTeamServer.Name = "pnlcTeamServer";
            this.pnlcTeamServer.Size = new System.Drawing.Size(392, 80);
            this.pnlcTeamServer.TabIndex = 47;
            // 
            // tlblSnapshotTS
            // 
            this.tlblSnapshotTS.AutoSize = true;
            this.tlblSnapshotTS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblSnapshotTS.Location = new System.Drawing.Point(10, 59);
            this.tlblSnapshotTS.Name = "tlblSnapshotTS";
            this.tlblSnapshotTS.Size = new System.Drawing.Size(55, 13);
            this.tlblSnapshotTS.TabIndex = 49;
            this.tlblSnapshotTS.Text = "Snapshot:";
            this.tlblSnapshotTS.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeSnapshotTS
            // 
            this.cmbeeSnapshotTS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeSnapshotTS.EditValue = "";
            this.cmbeeSnapshotTS.Interval = 0;
            this.cmbeeSnapshotTS.Location = new System.Drawing.Point(86, 55);
            this.cmbeeSnapshotTS.Name = "cmbeeSnapshotTS";
            this.cmbeeSnapshotTS.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select a table", null, null, true)});
            this.cmbeeSnapshotTS.Properties.Sorted = true;
            this.cmbeeSnapshotTS.Size = new System.Drawing.Size(268, 20);
            this.cmbeeSnapshotTS.TabIndex = 48;
            this.cmbeeSnapshotTS.Enter += new System.EventHandler(this.cmbeeSnapshotTS_Enter);
            this.cmbeeSnapshotTS.Leave += new System.EventHandler(this.cmbeeSnapshotTS_IntervalExpired);
            this.cmbeeSnapshotTS.IntervalExpired += new System.EventHandler(this.cmbeeSnapshotTS_IntervalExpired);
            // 
            // cmbConnTS
            // 
            this.cmbConnTS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbConnTS.BackColor = System.Drawing.SystemColors.Control;
            this.cmbConnTS.ConnDesc = null;
            this.cmbConnTS.Connection = null;
            this.cmbConnTS.CurrentActivity = null;
            this.cmbConnTS.InitialText = "Select a destination";
            this.cmbConnTS.Location = new System.Drawing.Point(12, 3);
            this.cmbConnTS.Name = "cmbConnTS";
            this.cmbConnTS.Size = new System.Drawing.Size(342, 20);
            this.cmbConnTS.TabIndex = 47;
            // 
            // tlblDatasource
            // 
            this.tlblDatasource.AutoSize = true;
            this.tlblDatasource.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tlblDatasource.Location = new System.Drawing.Point(10, 33);
            this.tlblDatasource.Name = "tlblDatasource";
            this.tlblDatasource.Size = new System.Drawing.Size(65, 13);
            this.tlblDatasource.TabIndex = 46;
            this.tlblDatasource.Text = "Datasource:";
            this.tlblDatasource.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbeeDatasourceTS
            // 
            this.cmbeeDatasourceTS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbeeDatasourceTS.EditValue = "";
            this.cmbeeDatasourceTS.Interval = 0;
            this.cmbeeDatasourceTS.Location = new System.Drawing.Point(86, 29);
            this.cmbeeDatasourceTS.Name = "cmbeeDatasourceTS";
            this.cmbeeDatasourceTS.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), new DevExpress.Utils.SerializableAppearanceObject(), "Select a table", null, null, true)});
            this.cmbeeDatasourceTS.Properties.Sorted = true;
            this.cmbeeDatasourceTS.Size = new System.Drawing.Size(268, 20);
            this.cmbeeDatasourceTS.TabIndex = 44;
            this.cmbeeDatasourceTS.Enter += new System.EventHandler(this.cmbeeDatasourceTS_Enter);
            this.cmbeeDatasourceTS.Leave += new System.EventHandler(this.cmbeeDatasourceTS_IntervalExpired);
            this.cmbeeDatasourceTS.IntervalExpired += new System.EventHandler(this.cmbeeDatasourceTS_IntervalExpired);
            this.cmbeeDatasourceTS.SelectedValueChanged += new System.EventHandler(this.cmbeeDatasourceTS_SelectedValueChanged);
            // 
            // RefreshSnapshotEntryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.pnlcLocalStorage);
            this.Controls.Add(this.chkeTeamServer);
            this.Controls.Add(this.chkeLocalStorage);
            this.Controls.Add(this.pnlcTeamServer);
            this.Name = "RefreshSnapshotEntryControl";
            this.Size = new System.Drawing.Size(414, 139);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeLocalStorage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkeTeamServer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcLocalStorage)).EndInit();
            this.pnlcLocalStorage.ResumeLayout(false);
            this.pnlcLocalStorage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeSnapshot.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlcTeamServer)).EndInit();
            this.pnlcTeamServer.ResumeLayout(false);
            this.pnlcTeamServer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeSnapshotTS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbeeDatasourceTS.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
