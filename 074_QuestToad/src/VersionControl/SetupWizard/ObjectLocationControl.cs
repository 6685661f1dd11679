/*
 * Edits where each version-controlled object type is stored: one tree row per FolderSetting,
 * showing its display name, project folder, working folder and extension as computed by the
 * RepositorySetting.Calculate* helpers. SetRepositoryManager is the entry point. It stores the
 * manager and connection, loads the type-location list, keeps a cloned snapshot in originalCopy
 * and fills the tree. Button and cell handlers write into the FolderSetting held in each row's Tag
 * and turn on Save and Restore. AcceptChanges turns differing cell values into overrides;
 * RejectChanges adopts the snapshot as the current list. Save and Restore then assign currentList
 * back to the project setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.VersionControl.SetupWizard
{
    /// <summary>
    ///     User control for editing the locations of object types in version control
    /// </summary>
    public sealed class ObjectLocationControl: Controls.BaseUserControl
    {
        private IContainer components = null;
        private Controls.ButtonPanelControl locationButtonPanel;
        private DevExpress.XtraEditors.SimpleButton sbtnRestoreDefaults;
        private Quest.Toad.TreeList.ToadTreeList locationList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcDisplayName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcProjectFolder;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit riButtonEditProjectFolder;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcWorkingFolder;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit riButtonEditWorkingFolder;
        private DevExpress.XtraEditors.SimpleButton sbtnSave;
        private DevExpress.XtraEditors.SimpleButton sbtnRestore;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcExtension;
        /// <summary>
        /// Live list whose FolderSetting objects are attached to the rows, so handlers that change
        /// a row's Tag change entries of this list directly.
        /// </summary>
        private List<FolderSetting> currentList;
        /// <summary>
        /// Snapshot of cloned entries used by Restore; it is briefly null inside RejectChanges, and
        /// HasChanges enables Restore only when it is non-null.
        /// </summary>
        private List<FolderSetting> originalCopy = new List<FolderSetting>();
        private Quest.Toad.Db.IConnection connection;
        private RepositoryManager manager;
        private RepositorySetting repositorySetting;

        /// <summary>
        /// Format string whose {0} is filled with the FolderSetting display name to caption the
        /// working-folder browser.
        /// </summary>
        private string SELECT_WORKING_FOLDER = Quest.Toad.Util.Global.GetString(typeof(ObjectLocationControl), "Select Working Folder for {0}");

        /*
         * Methods
         */
        /// <summary>
        /// Required constructor!
        /// </summary>
        public ObjectLocationControl()
        {
            InitializeComponent();
            // Starts with an empty tree, which stays empty until SetRepositoryManager supplies
            // data.
            locationList.Nodes.Clear();
        }

        internal Quest.Toad.Db.IConnection Connection
        {
            get { return this.connection; }
        }

        internal RepositoryManager RepositoryManager
        {
            get { return this.manager; }
        }

        /// <summary>
        /// Must be called before the control is useful. A null manager clears the setting, tree and
        /// snapshot and disables the control. The tree is rebuilt before Enabled is computed, so a
        /// provider whose CanLogin is false still shows rows, but they are disabled.
        /// </summary>
        internal void SetRepositoryManager(RepositoryManager manager, Quest.Toad.Db.IConnection connection)
        {
            this.manager = manager;
            this.connection = connection;
            this.repositorySetting = manager == null? null: manager.Setting;

            ConnectionSettingChanged();

            Enabled = repositorySetting != null && repositorySetting.ProviderSetting.CanLogin;
            if (Enabled)
            {
                // In mirror mode the working folder follows the project folder through
                // GetWorkingFolder in UpdateFocusedFolder, so the column is locked and editor
                // buttons show only on the focused row.
                if (manager.WorkingFolderIsMirror())
                {
                    this.tlcWorkingFolder.OptionsColumn.ReadOnly = true;
                    this.tlcWorkingFolder.OptionsColumn.AllowEdit = false;
                    this.locationList.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
                }
                else
                {
                    this.tlcWorkingFolder.OptionsColumn.ReadOnly = false;
                    this.tlcWorkingFolder.OptionsColumn.AllowEdit = true;
                    this.locationList.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
                }
            }
        }

        private void ConnectionSettingChanged()
        {
            // Both the setting and the connection are needed; if either is missing, the snapshot
            // and the tree are emptied and currentList keeps its old value.
            if (repositorySetting != null && connection != null)
            {
                currentList = repositorySetting.ProjectSetting.TypeLocations;

                MakeOriginalCopy(currentList);
                RepopulateTree(currentList);
            }
            else
            {
                MakeOriginalCopy(null);
                RepopulateTree(null);
            }
        }

        private void RepopulateTree(List<FolderSetting> list)
        {
            // Batches the node appends; EndUnboundLoad sits in finally so the tree is not left in
            // load mode if a Calculate call throws.
            locationList.BeginUnboundLoad();

            try
            {
                locationList.Nodes.Clear();

                // Rows are added only when the provider has both a root folder and a working
                // directory; otherwise the tree stays empty while the list is unchanged.
                if (list != null && repositorySetting != null && repositorySetting.ProviderSetting.RootFolder != null && repositorySetting.ProviderSetting.WorkingDirectory != null)
                {
                    foreach (FolderSetting f in list)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode node = locationList.AppendNode(new object[]
                            {
                                f.DisplayName,
                                RepositorySetting.CalculateFolder(manager, Connection, null, f),
                                RepositorySetting.CalculateWorkingFolder(this.repositorySetting, Connection, null, f),
                                RepositorySetting.CalculateExtension(repositorySetting, Connection, null, f),
                            }, null);
                        // This Tag link is how AcceptChanges and the button handlers find the
                        // setting behind a row.
                        node.Tag = f;
                    }
                }
            }
            finally
            {
                // Every rebuild disables Save and Restore, so a caller that wants them on must
                // call HasChanges afterwards, as Restore Defaults does.
                HasNoChanges();

                locationList.EndUnboundLoad();
            }
        }

        private void HasNoChanges()
        {
            sbtnRestore.Enabled = sbtnSave.Enabled = false;
        }

        private void HasChanges()
        {
            sbtnRestore.Enabled = true && (originalCopy != null);
            sbtnSave.Enabled = true;
        }

        /// <summary>
        /// Clones each entry so later edits to the live objects cannot alter the snapshot. Null
        /// input leaves an empty snapshot. The list is recreated when RejectChanges has set the
        /// field to null.
        /// </summary>
        private void MakeOriginalCopy(List<FolderSetting> original)
        {
            if (originalCopy == null)
            {
                originalCopy = new List<FolderSetting>();
            }
            originalCopy.Clear();
            if (original != null)
            {
                foreach (FolderSetting f in original)
                {
                    originalCopy.Add((FolderSetting)f.Clone());
                }
            }
        }

        /// <summary>
        /// Writes a cell back only when it differs, ignoring case, from the value computed for that
        /// setting. For example, a computed "$/Proj/Tables" against a cell value of "$/proj/tables"
        /// stores no override. A null cell is skipped. Afterwards the snapshot is retaken and the
        /// buttons are disabled.
        /// </summary>
        internal void AcceptChanges()
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in locationList.Nodes)
            {
                FolderSetting f = node.Tag as FolderSetting;
                string folder = node.GetValue(tlcProjectFolder) as string;
                if (folder != null && string.Compare(folder, RepositorySetting.CalculateFolder(manager, Connection, null, f), true) != 0)
                    f.CurrentSpec = folder;
                string workingFolder = node.GetValue(tlcWorkingFolder) as string;
                if (workingFolder != null && string.Compare(workingFolder, RepositorySetting.CalculateWorkingFolder(repositorySetting, Connection, null, f), true) != 0)
                {
                    f.CurrentFolder = workingFolder;
                }
                string extension = node.GetValue(tlcExtension) as string;
                if (extension != null && string.Compare(extension, RepositorySetting.CalculateExtension(repositorySetting, Connection, null, f), true) != 0)
                {
                    f.CurrentExtension = extension;
                }
            }
            MakeOriginalCopy(currentList);
            HasNoChanges();
        }

        internal void RejectChanges()
        {
            if (originalCopy != null)
            {
                // The snapshot becomes the live list and the field is nulled, so MakeOriginalCopy
                // builds a new list instead of clearing the one just adopted; clearing it would
                // empty currentList, since both would be the same object.
                currentList = originalCopy;
                originalCopy = null;

                MakeOriginalCopy(currentList);
                RepopulateTree(currentList);
            }
            HasNoChanges();
        }

        internal void SaveLocations()
        {
            // Folds the cell edits into the settings first, so the list assigned below carries
            // them.
            AcceptChanges();

            if (repositorySetting != null)
            {
                repositorySetting.ProjectSetting.TypeLocations = currentList;
            }
        }

        private void RestoreLocations()
        {
            // The snapshot adopted by RejectChanges is a different list object, so it must be
            // assigned back to the project setting.
            RejectChanges();

            if (repositorySetting != null)
            {
                repositorySetting.ProjectSetting.TypeLocations = currentList;
            }
        }

        private void riButtonEditProjectFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            FolderSetting f = (FolderSetting)locationList.FocusedNode.Tag;
            // SelectFolder gets a context derived from this row's setting; a null or empty result
            // leaves the row untouched.
            string folder = manager.SelectFolder(null, true, manager.DetermineContext(f));

            if (!string.IsNullOrEmpty(folder))
            {
                locationList.FocusedNode.SetValue(tlcProjectFolder, folder);
                UpdateFocusedFolder(folder);
            }
        }

        private void UpdateFocusedFolder(string folder)
        {
            FolderSetting f = (FolderSetting)locationList.FocusedNode.Tag;
            string workingFolder;
            try
            {
                workingFolder = this.manager.GetWorkingFolder(folder);
            }
            catch (Quest.VersionControl.Common.VersionControlException ex)
            {
                // A VersionControlException is reported only in mirror mode. In both modes it
                // yields an empty working folder, which is treated as "not found" below.
                if (this.manager.WorkingFolderIsMirror())
                {
                    Quest.Toad.Notification.NotificationManager.Exception(this, ex);
                }
                workingFolder = string.Empty;
            }
            // With a working folder found, both the spec and the working folder are overridden
            // together.
            if (!string.IsNullOrEmpty(workingFolder))
            {
                f.CurrentFolder = workingFolder;
                f.CurrentSpec = folder;
            }
            else
            {
                if (manager.WorkingFolderIsMirror())
                {
                    // Only a null result shows the confirmation. The exception path sets an empty
                    // string and has already notified, so it does not show a second message.
                    if (workingFolder == null)
                    {
                        Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(
                            Quest.Toad.Util.Global.GetString(typeof(ObjectLocationControl), "Couldn't determine working directory of folder"),
                            new Quest.Toad.Gui.Confirmations.ConfParam[] { }
                            );
                    }
                }
                else
                {
                    // Outside mirror mode the project folder is kept even without a resolved
                    // working folder, and the working folder keeps its previous value.
                    f.CurrentSpec = folder;
                }
            }
            // Refreshes the row from the recomputed values, so the cells show what the settings
            // now resolve to; the project cell is written only when its value differs.
            string v = RepositorySetting.CalculateFolder(manager, Connection, null, f);
            if (v != (string)this.locationList.FocusedNode.GetValue(this.tlcProjectFolder))
            {
                locationList.FocusedNode.SetValue(tlcProjectFolder, v);
            }
            v = RepositorySetting.CalculateWorkingFolder(manager.Setting, Connection, null, f);
            locationList.FocusedNode.SetValue(tlcWorkingFolder, v);
        }

        private void riButtonEditWorkingFolder_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (System.Windows.Forms.FolderBrowserDialog fd = new System.Windows.Forms.FolderBrowserDialog())
            {
                FolderSetting f = locationList.FocusedNode.Tag as FolderSetting;
                // The dialog opens at the current working folder; OK writes the chosen path both
                // to the setting and to the cell.
                fd.SelectedPath = f.CurrentFolder;
                fd.ShowNewFolderButton = true;
                fd.Description = string.Format(SELECT_WORKING_FOLDER, f.DisplayName);
                if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    f.CurrentFolder = fd.SelectedPath;
                    locationList.FocusedNode.SetValue(tlcWorkingFolder, f.CurrentFolder);
                }
            }
        }

        private void sbtnSave_Click(object sender, EventArgs e)
        {
            SaveLocations();
        }

        private void sbtnRestore_Click(object sender, EventArgs e)
        {
            RestoreLocations();
        }

        /// <summary>
        /// Project-folder edits are routed through UpdateFocusedFolder so the working folder
        /// follows; a change to any column enables Save and Restore.
        /// </summary>
        private void locationList_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            if (e.Column == tlcProjectFolder)
            {
                UpdateFocusedFolder((string)e.Value);
            }

            HasChanges();
        }

        private void sbtnRestoreDefaults_Click(object sender, EventArgs e)
        {
            // The snapshot is taken before the defaults are restored, so Restore can undo them.
            // HasChanges runs after RepopulateTree because the rebuild disables the buttons.
            locationList.BeginUpdate();

            try
            {
                MakeOriginalCopy(currentList);

                if (currentList != null)
                {
                    foreach (FolderSetting i in currentList)
                    {
                        i.RestoreDefaults();
                    }
                }
                RepopulateTree(currentList);

                HasChanges();
            }
            finally
            {
                locationList.EndUpdate();
            }
        }

        /// <summary> Clean up any resources being used. </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the button panel with three buttons and the four-column tree, which has no root
        /// lines and an uneditable name column. It attaches the button editors to the project and
        /// working-folder columns and hooks the Click, ButtonClick and CellValueChanged handlers
        /// above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectLocationControl));
            this.locationButtonPanel = new Quest.Toad.Controls.ButtonPanelControl();
            this.sbtnRestoreDefaults = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnSave = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnRestore = new DevExpress.XtraEditors.SimpleButton();
            this.locationList = new Quest.Toad.TreeList.ToadTreeList();
            this.tlcDisplayName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcProjectFolder = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riButtonEditProjectFolder = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.tlcWorkingFolder = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.riButtonEditWorkingFolder = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.tlcExtension = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.locationButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.locationList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riButtonEditProjectFolder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.riButtonEditWorkingFolder)).BeginInit();
            this.SuspendLayout();
            // 
            // locationButtonPanel
            // 
            this.locationButtonPanel.ButtonDistance = 8;
            this.locationButtonPanel.ButtonMargin = 4;
            this.locationButtonPanel.ButtonOkExtendedSizeOn = false;
            this.locationButtonPanel.Buttons.Add(this.sbtnRestoreDefaults);
            this.locationButtonPanel.Buttons.Add(this.sbtnSave);
            this.locationButtonPanel.Buttons.Add(this.sbtnRestore);
            this.locationButtonPanel.ButtonType = Quest.Toad.Controls.ButtonPanelType.Custom;
            this.locationButtonPanel.Controls.Add(this.sbtnSave);
            this.locationButtonPanel.Controls.Add(this.sbtnRestore);
            this.locationButtonPanel.Controls.Add(this.sbtnRestoreDefaults);
            this.locationButtonPanel.DefaultResult = System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.locationButtonPanel, "locationButtonPanel");
            this.locationButtonPanel.DrawSeparator = true;
            this.locationButtonPanel.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.locationButtonPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.locationButtonPanel, "");
            this.locationButtonPanel.Name = "locationButtonPanel";
            // 
            // sbtnRestoreDefaults
            // 
            this.helpTopicProvider.SetHelpFile(this.sbtnRestoreDefaults, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnRestoreDefaults, "");
            resources.ApplyResources(this.sbtnRestoreDefaults, "sbtnRestoreDefaults");
            this.sbtnRestoreDefaults.Name = "sbtnRestoreDefaults";
            this.sbtnRestoreDefaults.Tag = "LEFT";
            this.sbtnRestoreDefaults.Click += new System.EventHandler(this.sbtnRestoreDefaults_Click);
            // 
            // sbtnSave
            // 
            this.helpTopicProvider.SetHelpFile(this.sbtnSave, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnSave, "");
            resources.ApplyResources(this.sbtnSave, "sbtnSave");
            this.sbtnSave.Name = "sbtnSave";
            this.sbtnSave.Click += new System.EventHandler(this.sbtnSave_Click);
            // 
            // sbtnRestore
            // 
            this.helpTopicProvider.SetHelpFile(this.sbtnRestore, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnRestore, "");
            resources.ApplyResources(this.sbtnRestore, "sbtnRestore");
            this.sbtnRestore.Name = "sbtnRestore";
            this.sbtnRestore.Click += new System.EventHandler(this.sbtnRestore_Click);
            // 
            // locationList
            // 
            this.locationList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcDisplayName,
            this.tlcProjectFolder,
            this.tlcWorkingFolder,
            this.tlcExtension});
            resources.ApplyResources(this.locationList, "locationList");
            this.helpTopicProvider.SetHelpFile(this.locationList, "");
            this.helpTopicProvider.SetHelpTopic(this.locationList, "");
            this.locationList.Name = "locationList";
            this.locationList.OptionsBehavior.AutoNodeHeight = false;
            this.locationList.OptionsBehavior.ResizeNodes = false;
            this.locationList.OptionsMenu.EnableColumnMenu = false;
            this.locationList.OptionsMenu.EnableFooterMenu = false;
            this.locationList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.locationList.OptionsView.ShowIndicator = false;
            this.locationList.OptionsView.ShowRoot = false;
            this.locationList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.riButtonEditProjectFolder,
            this.riButtonEditWorkingFolder});
            this.locationList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.locationList.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.locationList_CellValueChanged);
            // 
            // tlcDisplayName
            // 
            this.tlcDisplayName.FieldName = "DisplayName";
            resources.ApplyResources(this.tlcDisplayName, "tlcDisplayName");
            this.tlcDisplayName.Name = "tlcDisplayName";
            this.tlcDisplayName.OptionsColumn.AllowEdit = false;
            this.tlcDisplayName.OptionsColumn.AllowFocus = false;
            this.tlcDisplayName.OptionsColumn.AllowMove = false;
            this.tlcDisplayName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcDisplayName.OptionsColumn.AllowSize = false;
            this.tlcDisplayName.OptionsColumn.AllowSort = false;
            this.tlcDisplayName.OptionsColumn.ReadOnly = true;
            this.tlcDisplayName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcProjectFolder
            // 
            resources.ApplyResources(this.tlcProjectFolder, "tlcProjectFolder");
            this.tlcProjectFolder.ColumnEdit = this.riButtonEditProjectFolder;
            this.tlcProjectFolder.FieldName = "CurrentSpec";
            this.tlcProjectFolder.Name = "tlcProjectFolder";
            this.tlcProjectFolder.OptionsColumn.AllowMove = false;
            this.tlcProjectFolder.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcProjectFolder.OptionsColumn.AllowSize = false;
            this.tlcProjectFolder.OptionsColumn.AllowSort = false;
            this.tlcProjectFolder.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // riButtonEditProjectFolder
            // 
            resources.ApplyResources(this.riButtonEditProjectFolder, "riButtonEditProjectFolder");
            this.riButtonEditProjectFolder.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.riButtonEditProjectFolder.Name = "riButtonEditProjectFolder";
            this.riButtonEditProjectFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.riButtonEditProjectFolder_ButtonClick);
            // 
            // tlcWorkingFolder
            // 
            resources.ApplyResources(this.tlcWorkingFolder, "tlcWorkingFolder");
            this.tlcWorkingFolder.ColumnEdit = this.riButtonEditWorkingFolder;
            this.tlcWorkingFolder.FieldName = "CurrentFolder";
            this.tlcWorkingFolder.Name = "tlcWorkingFolder";
            this.tlcWorkingFolder.OptionsColumn.AllowMove = false;
            this.tlcWorkingFolder.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcWorkingFolder.OptionsColumn.AllowSize = false;
            this.tlcWorkingFolder.OptionsColumn.AllowSort = false;
            this.tlcWorkingFolder.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // riButtonEditWorkingFolder
            // 
            resources.ApplyResources(this.riButtonEditWorkingFolder, "riButtonEditWorkingFolder");
            this.riButtonEditWorkingFolder.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.riButtonEditWorkingFolder.Name = "riButtonEditWorkingFolder";
            this.riButtonEditWorkingFolder.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.riButtonEditWorkingFolder_ButtonClick);
            // 
            // tlcExtension
            // 
            resources.ApplyResources(this.tlcExtension, "tlcExtension");
            this.tlcExtension.FieldName = "CurrentExtension";
            this.tlcExtension.Name = "tlcExtension";
            this.tlcExtension.OptionsColumn.AllowMove = false;
            this.tlcExtension.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcExtension.OptionsColumn.AllowSize = false;
            this.tlcExtension.OptionsColumn.AllowSort = false;
            this.tlcExtension.OptionsColumn.FixedWidth = true;
            this.tlcExtension.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // ObjectLocationControl
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Appearance.Options.UseBackColor = true;
            this.Controls.Add(this.locationList);
            this.Controls.Add(this.locationButtonPanel);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ObjectLocationControl";
            resources.ApplyResources(this, "$this");
            this.locationButtonPanel.ResumeLayout(false);
            this.locationButtonPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.locationList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riButtonEditProjectFolder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.riButtonEditWorkingFolder)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
