/*
 * Shows a document window listing the database objects under version control for one connection,
 * with a check box per row and actions to commit, get the latest version, diff, show history, undo
 * and manage an ignore list. The row list is rebuilt on a BackgroundWorker: RefreshDataSource
 * disables the UI, DoWork asks the repository manager for controlled and not-in-view objects, and
 * RunWorkerCompleted binds the sorted list and re-enables the UI. Objects checked before a refresh
 * stay checked afterwards unless they came back up to date. CreateDocument must be the entry
 * point, because Initialize stores the manager that every later refresh and action relies on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl.UI
{
    [ToolboxItem(false)]
    internal class ControlledObjectsPerspective : DocumentForm
    {
        #region Fields

        /// <summary>
        /// Icons already fetched from the global image list, keyed by the final (possibly
        /// composite) image index, so each index is looked up only once per form.
        /// </summary>
        readonly Dictionary<int, Image> _icons = new Dictionary<int, Image>();
        /// <summary>
        /// Single worker shared by all refreshes; while it is busy, further refresh requests are
        /// dropped rather than queued.
        /// </summary>
        readonly BackgroundWorker _refreshDataSourceWorker = new BackgroundWorker();
        /// <summary>
        /// Set only in Initialize; null until then, so refreshes and menu actions need Initialize
        /// to have run first.
        /// </summary>
        RepositoryManager _manager;

        IContainer components;
        GridControl objectsGridControl;
        GridView objectsGridView;
        GridView gridView2;
        PanelControl topPanel;
        PanelControl bottomPanel;
        BindingSource controlledObjectsBindingSource;
        SimpleButton commitChangesButton;
        ContextMenuStrip gridContextMenuStrip;
        SimpleButton getLatestVersionButton;
        ToolStripMenuItem undoChangesToolStripMenuItem;
        ToolStripMenuItem showHistoryToolStripMenuItem;
        ToolStripMenuItem showChangesToolStripMenuItem;
        SimpleButton refreshButton;
        PanelControl progressPanelControl;
        LabelControl labelControl1;
        MarqueeProgressBarControl marqueeProgressBarControl1;
        GridColumn colSelected;
        GridColumn colType;
        GridColumn colDatabase;
        GridColumn colSchema;
        GridColumn colStatus;
        ToolStripMenuItem addToIgnoreListToolStripMenuItem;
        ToadLabel serverAddressLabel;
        ToolStripSeparator toolStripMenuItem1;
        ToolStripMenuItem clearIgnoreListToolStripMenuItem;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Wires images, the grid appearance service and the worker handlers. Data is not loaded
        /// here; the first load happens in Initialize.
        /// </summary>
        public ControlledObjectsPerspective()
        {
            InitializeComponent();

            Guid = new Guid("408BDC8E-9662-401B-9C14-7763CEC8CB04");

            objectsGridControl.DataSource = controlledObjectsBindingSource;

            commitChangesButton.Image = GlobalComponent.Instance.ImageList.Images[238];
            getLatestVersionButton.Image = GlobalComponent.Instance.ImageList.Images[237];
            refreshButton.Image = GlobalComponent.Instance.ImageList.Images[12];

            showChangesToolStripMenuItem.Image = GlobalComponent.Instance.ImageList.Images[572];
            showHistoryToolStripMenuItem.Image = GlobalComponent.Instance.ImageList.Images[116];
            undoChangesToolStripMenuItem.Image = GlobalComponent.Instance.ImageList.Images[239];

            ToadGridAppearanceService.RegisterGridControl(objectsGridControl);

            // Any repository update triggers a refresh of this form; the handler is removed again
            // in Dispose.
            VersionControlInstance.RepositoryUpdated += VersionControlInstance_RepositoryUpdated;

            _refreshDataSourceWorker.RunWorkerCompleted += RefreshDataSourceWorkerOnRunWorkerCompleted;
            _refreshDataSourceWorker.DoWork += RefreshDataSourceWorkerOnDoWork;

            this.helpTopicProvider.SetHelpFile(this, "toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "1140");
        }

        void VersionControlInstance_RepositoryUpdated(object sender, EventArgs e)
        {
            refreshButton_Click(null, null);
        }

        string GetString(string resourcename, params object[] par)
        {
            return Global.GetString(GetType(), resourcename, par);
        }
        #endregion // Constructor

        #region Methods

        #region Public

        /// <summary>
        /// Validates its arguments, builds the form through the base document factory for the
        /// connection, and then hands over the manager and the initial selection.
        /// </summary>
        public static void CreateDocument(IConnection connection, RepositoryManager manager, ICollection<ITrl> selectedTrls)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            ControlledObjectsPerspective form = (ControlledObjectsPerspective) CreateDocument(typeof(ControlledObjectsPerspective), connection);
            form.Initialize(manager, selectedTrls);
        }

        #endregion // Public

        #region Private
        /// <summary>
        /// Sets the caption suffix, the server label and column visibility, and starts the first
        /// background load. selectedTrls must not be null, because Select is called on it directly.
        /// </summary>
        void Initialize(RepositoryManager manager, ICollection<ITrl> selectedTrls)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager");
            }

            if (manager.Setting.DatabaseId != null)
            {
                Caption += ": " + manager.Setting.DatabaseId;
            }

            _manager = manager;

            try
            {
                // File-system providers show only Server; other providers show Server followed
                // directly by RootFolder. Any exception while reading the settings leaves the
                // label empty.
                serverAddressLabel.Text = manager.Setting.IsFileSystemProvider ? manager.Setting.ProviderSetting.Server : manager.Setting.ProviderSetting.Server + manager.Setting.ProviderSetting.RootFolder;
            }
            catch
            {
                serverAddressLabel.Text = null;
            }

            // The incoming objects are wrapped with Unknown status only so the worker can match
            // them and pre-check the same objects in the real list.
            RefreshDataSource(selectedTrls.Select(trl => new ControlledObject(trl, VersionControlStatus.Unknown)).ToList());

            // The Database column is kept only for server-level settings on a SqlServer
            // connection, matching ControlledObject.Database, which is null otherwise.
            if (!manager.Setting.ServerLevel || Connection.Type != "SqlServer")
            {
                // Hide Database columns 
                colDatabase.Visible = false;
            }

            if (manager.Setting.IsFileSystemProvider)
            {
                showHistoryToolStripMenuItem.Visible = false;
            }
        }

        internal RepositoryManager RepositoryManager
        {
            get { return _manager; }
        }

        List<ControlledObject> ControlledObjects
        {
            get { return controlledObjectsBindingSource.DataSource as List<ControlledObject>; }
            set { controlledObjectsBindingSource.DataSource = value; }
        }

        /// <summary>
        /// Passes the currently checked rows so the rebuilt list keeps those objects checked.
        /// </summary>
        void RefreshDataSource()
        {
            RefreshDataSource(GetSelectedObjects());
        }

        void RefreshDataSource(ICollection<ControlledObject> selectedTrls)
        {
            if (_refreshDataSourceWorker.IsBusy)
            {
                return;
            }

            StartProgress();

            _refreshDataSourceWorker.RunWorkerAsync(selectedTrls);
        }

        /// <summary>
        /// Runs on the worker thread and never touches controls; it only builds a list and returns
        /// it through e.Result. Untracked objects are skipped, and not-in-view objects are appended
        /// after the controlled ones.
        /// </summary>
        void RefreshDataSourceWorkerOnDoWork(object sender, DoWorkEventArgs e)
        {
            ICollection<ControlledObject> selectedTrls = (ICollection<ControlledObject>) e.Argument;
            List<ControlledObject> list = new List<ControlledObject>();
            // The previous selection is matched by ITrl equality through this set; it is null when
            // no selection was passed, which leaves every new row unchecked.
            HashSet<ITrl> selectedTrlHashSet = selectedTrls != null ? new HashSet<ITrl>(selectedTrls.Where(obj => obj.Trl != null).Select(obj => obj.Trl)) : null;

            foreach (KeyValuePair<ITrl, VersionControlStatus> pair in _manager.GetAllControlledTrls(Connection))
            {
                VersionControlStatus status = pair.Value;

                if (status != VersionControlStatus.Untracked)
                {
                    var controllerObject = new ControlledObject(pair.Key, status);

                    // A row is pre-checked only if it was checked before and is not UpToDate. For
                    // example, a checked object that was just committed and now reports UpToDate
                    // comes back unchecked.
                    controllerObject.Selected = controllerObject.StatusIndicator != VersionControlStatus.UpToDate &&
                        selectedTrlHashSet != null && 
                        selectedTrlHashSet.Contains(pair.Key);

                    list.Add(controllerObject);
                }
            }

            foreach (ITrl trl in _manager.GetNotInViewTrls(Connection))
            {
                var controllerObject = new ControlledObject(trl, VersionControlStatus.NotInView);

                controllerObject.Selected = controllerObject.StatusIndicator != VersionControlStatus.UpToDate &&
                        selectedTrlHashSet != null && 
                        selectedTrlHashSet.Contains(trl);

                list.Add(controllerObject);
            }

            list.Sort(ControlledObjectSorter);
            e.Result = list;
        }

        /// <summary>
        /// Runs on the UI thread. Progress is stopped before a worker error is rethrown, so the
        /// panel and grid are enabled again even when the load failed.
        /// </summary>
        void RefreshDataSourceWorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            StopProgress();

            if (e.Error != null)
            {
                throw e.Error;
            }

            List<ControlledObject> list = (List<ControlledObject>) e.Result;
            ControlledObjects = list;

            // A view no longer attached to a grid control gets no column changes.
            if (objectsGridView.GridControl == null)
                return;

            // The Name image column is added only on the first completed load; the lookup by name
            // keeps later refreshes from adding a duplicate.
            if (objectsGridView.Columns.ColumnByName("Name") == null)
            {
                GridControlHelper.AddImageColumn<ControlledObject>(objectsGridView, "Name", 1, item => item == null ? null : item.GetName(false), GetTrlIcon);
                objectsGridView.Columns.ColumnByName("Name").Width = 300;
            }
        }

        /// <summary>
        /// Returns the object's icon, overlaid with a status modifier when one exists. It returns
        /// null when the object has no image support or its image index is -1.
        /// </summary>
        Image GetTrlIcon(ControlledObject arg)
        {
            ITrlImages trl = arg.Trl as ITrlImages;

            if (trl == null)
                return null;

            int imageIndex = trl.ImageIndex;
            if (imageIndex == -1)
                return null;

            int statusIndex = RepositoryManager.GetStatusModifier(arg.Trl);
            
            if (statusIndex != -1)
                imageIndex = CompositeImageManager.CompositeImageIndex(statusIndex, imageIndex);

            Image res = null;

            if (!_icons.TryGetValue(imageIndex, out res))
            {
                res = Global.ImageList.Images[imageIndex];
                _icons[imageIndex] = res;
            }

            return res;
        }

        /// <summary>
        /// Orders rows by Database, then Schema, Type and plain name, all compared ordinally.
        /// CompareOrdinal puts a null before any string, so rows with no database, such as every
        /// row on a connection that is not SqlServer, tie at that level and fall through to Schema.
        /// </summary>
        int ControlledObjectSorter(ControlledObject a, ControlledObject b)
        {
            int res = string.CompareOrdinal(a.Database, b.Database);

            if (res != 0)
                return res;

            res = string.CompareOrdinal(a.Schema, b.Schema);

            if (res != 0)
                return res;

            res = string.CompareOrdinal(a.Type, b.Type);

            if (res != 0)
                return res;

            res = string.CompareOrdinal(a.GetName(false), b.GetName(false));

            if (res != 0)
                return res;

            return 0;
        }

        /// <summary>
        /// Locks the top toolbar and the grid while work runs and shows the centered progress
        /// panel.
        /// </summary>
        void StartProgress()
        {
            topPanel.Enabled = false;
            objectsGridControl.Enabled = false;
            progressPanelControl.Show();
        }

        /// <summary>
        /// May be called from a background callback, such as the check-in task's completion, so it
        /// re-invokes itself on the UI thread first.
        /// </summary>
        void StopProgress()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(StopProgress));
                return;
            }

            topPanel.Enabled = true;
            objectsGridControl.Enabled = true;
            progressPanelControl.Hide();
        }

        /// <summary>
        /// Returns the rows whose check box is set. This is not the grid's highlighted-row
        /// selection. It returns an empty array before any list is bound.
        /// </summary>
        IList<ControlledObject> GetSelectedObjects()
        {
            List<ControlledObject> allObjects = ControlledObjects;

            if (allObjects != null)
                return allObjects.Where(obj => obj.Selected).ToList();

            return new ControlledObject[0];
        }
        #endregion // Private

        #endregion

        #region Event Handlers

        void refreshButton_Click(object sender, EventArgs e)
        {
            RefreshDataSource();
        }

        /// <summary>
        /// Commits the checked objects. Nothing happens when none are checked.
        /// </summary>
        void commitChangesButton_Click(object sender, EventArgs e)
        {
            IList<ITrl> list = GetSelectedObjects().Where(obj => obj.Trl != null).Select(obj => obj.Trl).ToList();

            if (list.Count == 0)
            {
                return;
            }

            using (VersionControlBusy busy = new VersionControlBusy(list))
            {
                StartProgress();

                var checkInTask = new CheckInBackgroundTask();

                // StopProgress is handed to the task as its completion callback. The
                // VersionControlBusy scope covers only the call that starts the task.
                checkInTask.Execute(list, StopProgress);
            }
        }

        /// <summary>
        /// Sends the objects of all checked rows to get-latest in one call.
        /// </summary>
        void getLatestVersionButton_Click(object sender, EventArgs e)
        {
            IList<ControlledObject> controlledObjects = GetSelectedObjects();

            if (controlledObjects == null || controlledObjects.Count == 0)
            {
                return;
            }

            IList<ITrl> trlList = new List<ITrl>();

            foreach (ControlledObject pair in controlledObjects)
            {
                trlList.Add(pair.Trl);
            }

            VersionControlInstance.GetLatestRevision(trlList);
        }

        /// <summary>
        /// Diffs the focused row. The repository script is shown on the left and the local database
        /// script on the right.
        /// </summary>
        void showChangesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ControlledObject currentObject = GridControlHelper.GetFocusedObject<ControlledObject>(objectsGridView);

            if (currentObject == null)
            {
                return;
            }

            string dbscript = currentObject.Trl != null ? currentObject.Trl.VCGetDbScript() : string.Empty;
            // When there is no Trl, the repository text is read straight from the file behind the
            // not-in-view object.
            string repscript = currentObject.Trl != null ? _manager.GetRepositoryScript(currentObject.Trl) : File.ReadAllText(currentObject.FilePath);

            DiffForm.Execute(currentObject.GetName(true), 
                repscript, 
                GetString("Repository", new object[0]), 
                dbscript, 
                GetString("Local object", new object[0]));
        }

        /// <summary>
        /// Raises an InformationException instead of opening the form when the object has no Trl or
        /// its history is empty.
        /// </summary>
        void showHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ControlledObject currentObject = GridControlHelper.GetFocusedObject<ControlledObject>(objectsGridView);

            if (currentObject == null)
            {
                return;
            }

            if (currentObject.Trl == null)
            {
                throw new InformationException("No historical records found.");
            }

            IList<RevisionRecord> history = VersionControlInstance.GetHistory(currentObject.Trl);

            if (history.Count > 0)
            {
                // The callback lets the history form load the items of a chosen revision on
                // demand, using this form's manager and connection.
                RevisionHistoryForm.Execute(currentObject.GetName(true), history, (pathDir, revision) => _manager.GetRevisionItems(Connection, pathDir, revision));
            } else
            {
                throw new InformationException("No historical records found.");
            }
        }

        /// <summary>
        /// Acts on the highlighted grid rows, not the checked ones, and then reloads the list
        /// because the statuses have changed.
        /// </summary>
        void undoChangesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selectedObjects = GridControlHelper.GetSelectedObjects<ControlledObject>(objectsGridView);

            if (selectedObjects == null || selectedObjects.Count == 0)
            {
                return;
            }

            VersionControlInstance.UndoChanges(selectedObjects.Select(obj => obj.Trl).ToList(), _manager);

            // Refreshes data source.
            refreshButton_Click(null, null);
        }

        /// <summary>
        /// Also uses the highlighted rows. The ignore list changes only after a Yes answer, and the
        /// reload then drops the ignored objects from view.
        /// </summary>
        void addToIgnoreListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var selectedObjects = GridControlHelper.GetSelectedObjects<ControlledObject>(objectsGridView);

            if (ConfirmationForm.Show(ConfirmationButtons.YesNo,
                            SystemIcons.Question,
                            GetString("Confirm", new object[0]),
                            GetString("Add selected objects to ignore list?", new object[0])) ==
                DialogResult.Yes)
            {
                _manager.AddToIgnoreList(selectedObjects.Select(obj => obj.Trl).ToList());
                RefreshDataSource();
            }
        }

        /// <summary>
        /// Removes every entry currently on the connection's ignore list, then reloads so those
        /// objects can appear again.
        /// </summary>
        void clearIgnoreListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ConfirmationForm.Show(ConfirmationButtons.YesNo,
                            SystemIcons.Question,
                            GetString("Confirm", new object[0]),
                            GetString("Clear ignore list?", new object[0])) ==
                DialogResult.Yes)
            {
                IList<ITrl> trls = _manager.GetIgnoreList(Connection);
                _manager.RemoveFromIgnoreList(trls);
                RefreshDataSource();
            }
        }

        /// <summary>
        /// A click on the check-box cell gives every highlighted row the opposite of the clicked
        /// cell's value. For example, clicking a checked cell while three rows are highlighted
        /// unchecks all three.
        /// </summary>
        void objectsGridView_RowCellClick(object sender, RowCellClickEventArgs e)
        {
            if (e.Column == colSelected)
            {
                bool newValue = !(bool) e.CellValue;

                IList<ControlledObject> selectedObjects = GridControlHelper.GetSelectedObjects<ControlledObject>(objectsGridView);

                foreach (ControlledObject controlledObject in selectedObjects)
                {
                    controlledObject.Selected = newValue;
                }

                // The rows were changed outside the grid, so the binding is reset to repaint them.
                // Marking the click handled stops the grid's own editor from flipping the clicked
                // cell a second time.
                controlledObjectsBindingSource.ResetBindings(false);
                ((DevExpress.Utils.DXMouseEventArgs) e).Handled = true;
            }
        }

        /// <summary>
        /// Keeps the progress panel centered. At the designer size of 745 by 529 with the 451 by
        /// 108 panel, Left = 372 - 225 = 147 and Top = 264 - 54 = 210.
        /// </summary>
        void ControlledObjectsPerspective_Resize(object sender, EventArgs e)
        {
            progressPanelControl.Left = (Width/2) - (progressPanelControl.Width/2);
            progressPanelControl.Top = (Height/2) - (progressPanelControl.Height/2);
        }

        #endregion Event Handlers

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
                // Unsubscribing stops repository updates from reaching a disposed form. It happens
                // only inside the components check, alongside disposing the container.
                VersionControlInstance.RepositoryUpdated -= VersionControlInstance_RepositoryUpdated;
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Builds the controls. The grid is grouped by one column and sorted by Status, and
        /// multi-select is on, which the undo, ignore and check-box handlers rely on.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.objectsGridControl = new DevExpress.XtraGrid.GridControl();
            this.gridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.showChangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.undoChangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.addToIgnoreListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearIgnoreListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controlledObjectsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.objectsGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSelected = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSchema = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.topPanel = new DevExpress.XtraEditors.PanelControl();
            this.serverAddressLabel = new Quest.Toad.Controls.ToadLabel();
            this.refreshButton = new DevExpress.XtraEditors.SimpleButton();
            this.getLatestVersionButton = new DevExpress.XtraEditors.SimpleButton();
            this.commitChangesButton = new DevExpress.XtraEditors.SimpleButton();
            this.bottomPanel = new DevExpress.XtraEditors.PanelControl();
            this.progressPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.marqueeProgressBarControl1 = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.objectsGridControl)).BeginInit();
            this.gridContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.controlledObjectsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectsGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressPanelControl)).BeginInit();
            this.progressPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // objectsGridControl
            // 
            this.objectsGridControl.ContextMenuStrip = this.gridContextMenuStrip;
            this.objectsGridControl.DataSource = this.controlledObjectsBindingSource;
            this.objectsGridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.objectsGridControl, "");
            this.helpTopicProvider.SetHelpTopic(this.objectsGridControl, "");
            this.objectsGridControl.Location = new System.Drawing.Point(0, 68);
            this.objectsGridControl.MainView = this.objectsGridView;
            this.objectsGridControl.Name = "objectsGridControl";
            this.objectsGridControl.Size = new System.Drawing.Size(745, 428);
            this.objectsGridControl.TabIndex = 0;
            this.objectsGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.objectsGridView,
            this.gridView2});
            // 
            // gridContextMenuStrip
            // 
            this.globalImageListManager.SetGlobalImages(this.gridContextMenuStrip, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.gridContextMenuStrip, "");
            this.helpTopicProvider.SetHelpTopic(this.gridContextMenuStrip, "");
            this.gridContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showChangesToolStripMenuItem,
            this.showHistoryToolStripMenuItem,
            this.undoChangesToolStripMenuItem,
            this.toolStripMenuItem1,
            this.addToIgnoreListToolStripMenuItem,
            this.clearIgnoreListToolStripMenuItem});
            this.gridContextMenuStrip.Name = "gridContextMenuStrip";
            this.gridContextMenuStrip.Size = new System.Drawing.Size(156, 120);
            // 
            // showChangesToolStripMenuItem
            // 
            this.showChangesToolStripMenuItem.Name = "showChangesToolStripMenuItem";
            this.showChangesToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.showChangesToolStripMenuItem.Text = "Show changes";
            this.showChangesToolStripMenuItem.Click += new System.EventHandler(this.showChangesToolStripMenuItem_Click);
            // 
            // showHistoryToolStripMenuItem
            // 
            this.showHistoryToolStripMenuItem.Name = "showHistoryToolStripMenuItem";
            this.showHistoryToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.showHistoryToolStripMenuItem.Text = "Show history";
            this.showHistoryToolStripMenuItem.Click += new System.EventHandler(this.showHistoryToolStripMenuItem_Click);
            // 
            // undoChangesToolStripMenuItem
            // 
            this.undoChangesToolStripMenuItem.Name = "undoChangesToolStripMenuItem";
            this.undoChangesToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.undoChangesToolStripMenuItem.Text = "Undo changes";
            this.undoChangesToolStripMenuItem.Click += new System.EventHandler(this.undoChangesToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(152, 6);
            // 
            // addToIgnoreListToolStripMenuItem
            // 
            this.addToIgnoreListToolStripMenuItem.Name = "addToIgnoreListToolStripMenuItem";
            this.addToIgnoreListToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.addToIgnoreListToolStripMenuItem.Text = "Add to ignore list";
            this.addToIgnoreListToolStripMenuItem.Click += new System.EventHandler(this.addToIgnoreListToolStripMenuItem_Click);
            // 
            // clearIgnoreListToolStripMenuItem
            // 
            this.clearIgnoreListToolStripMenuItem.Name = "clearIgnoreListToolStripMenuItem";
            this.clearIgnoreListToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.clearIgnoreListToolStripMenuItem.Text = "Clear ignore list";
            this.clearIgnoreListToolStripMenuItem.Click += new System.EventHandler(this.clearIgnoreListToolStripMenuItem_Click);
            // 
            // controlledObjectsBindingSource
            // 
            this.controlledObjectsBindingSource.DataSource = typeof(ControlledObjectsPerspective.ControlledObject);
            // 
            // objectsGridView
            // 
            this.objectsGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSelected,
            this.colType,
            this.colDatabase,
            this.colSchema,
            this.colStatus});
            this.globalImageListManager.SetGlobalImages(this.objectsGridView, ((string[])(null)));
            this.objectsGridView.GridControl = this.objectsGridControl;
            this.objectsGridView.GroupCount = 1;
            this.objectsGridView.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Count, "", ((DevExpress.XtraGrid.Columns.GridColumn)(null)), "")});
            this.objectsGridView.Name = "objectsGridView";
            this.objectsGridView.OptionsBehavior.AutoExpandAllGroups = true;
            this.objectsGridView.OptionsSelection.MultiSelect = true;
            this.objectsGridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colStatus, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.objectsGridView.RowCellClick += new DevExpress.XtraGrid.Views.Grid.RowCellClickEventHandler(this.objectsGridView_RowCellClick);
            // 
            // colSelected
            // 
            this.colSelected.FieldName = "Selected";
            this.colSelected.Name = "colSelected";
            this.colSelected.Visible = true;
            this.colSelected.VisibleIndex = 0;
            this.colSelected.Width = 72;
            // 
            // colType
            // 
            this.colType.FieldName = "Type";
            this.colType.Name = "colType";
            this.colType.OptionsColumn.AllowEdit = false;
            this.colType.OptionsColumn.ReadOnly = true;
            this.colType.Visible = true;
            this.colType.VisibleIndex = 3;
            this.colType.Width = 319;
            // 
            // colDatabase
            // 
            this.colDatabase.FieldName = "Database";
            this.colDatabase.Name = "colDatabase";
            this.colDatabase.OptionsColumn.AllowEdit = false;
            this.colDatabase.OptionsColumn.ReadOnly = true;
            this.colDatabase.Visible = true;
            this.colDatabase.VisibleIndex = 2;
            this.colDatabase.Width = 150;
            // 
            // colSchema
            // 
            this.colSchema.FieldName = "Schema";
            this.colSchema.Name = "colSchema";
            this.colSchema.OptionsColumn.AllowEdit = false;
            this.colSchema.OptionsColumn.ReadOnly = true;
            this.colSchema.Visible = true;
            this.colSchema.VisibleIndex = 1;
            this.colSchema.Width = 150;
            // 
            // colStatus
            // 
            this.colStatus.FieldName = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.OptionsColumn.AllowEdit = false;
            this.colStatus.OptionsColumn.ReadOnly = true;
            this.colStatus.Visible = true;
            this.colStatus.VisibleIndex = 4;
            // 
            // gridView2
            // 
            this.globalImageListManager.SetGlobalImages(this.gridView2, ((string[])(null)));
            this.gridView2.GridControl = this.objectsGridControl;
            this.gridView2.Name = "gridView2";
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.serverAddressLabel);
            this.topPanel.Controls.Add(this.refreshButton);
            this.topPanel.Controls.Add(this.getLatestVersionButton);
            this.topPanel.Controls.Add(this.commitChangesButton);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.topPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.topPanel, "");
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Padding = new System.Windows.Forms.Padding(10);
            this.topPanel.Size = new System.Drawing.Size(745, 68);
            this.topPanel.TabIndex = 1;
            // 
            // serverAddressLabel
            // 
            this.serverAddressLabel.AutoSize = true;
            this.serverAddressLabel.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.globalImageListManager.SetGlobalImages(this.serverAddressLabel, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.serverAddressLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.serverAddressLabel, "");
            this.serverAddressLabel.Location = new System.Drawing.Point(15, 12);
            this.serverAddressLabel.Name = "serverAddressLabel";
            this.serverAddressLabel.Size = new System.Drawing.Size(120, 13);
            this.serverAddressLabel.TabIndex = 2;
            this.serverAddressLabel.Text = "http://server/trunk";
            this.serverAddressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.globalImageListManager.SetGlobalImages(this.refreshButton, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.refreshButton, "");
            this.helpTopicProvider.SetHelpTopic(this.refreshButton, "");
            this.refreshButton.Location = new System.Drawing.Point(657, 39);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(73, 23);
            this.refreshButton.TabIndex = 0;
            this.refreshButton.Text = "Refresh";
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // getLatestVersionButton
            // 
            this.globalImageListManager.SetGlobalImages(this.getLatestVersionButton, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.getLatestVersionButton, "");
            this.helpTopicProvider.SetHelpTopic(this.getLatestVersionButton, "");
            this.getLatestVersionButton.Location = new System.Drawing.Point(141, 39);
            this.getLatestVersionButton.Name = "getLatestVersionButton";
            this.getLatestVersionButton.Size = new System.Drawing.Size(120, 23);
            this.getLatestVersionButton.TabIndex = 0;
            this.getLatestVersionButton.Text = "Get latest version";
            this.getLatestVersionButton.Click += new System.EventHandler(this.getLatestVersionButton_Click);
            // 
            // commitChangesButton
            // 
            this.globalImageListManager.SetGlobalImages(this.commitChangesButton, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.commitChangesButton, "");
            this.helpTopicProvider.SetHelpTopic(this.commitChangesButton, "");
            this.commitChangesButton.Location = new System.Drawing.Point(15, 39);
            this.commitChangesButton.Name = "commitChangesButton";
            this.commitChangesButton.Size = new System.Drawing.Size(120, 23);
            this.commitChangesButton.TabIndex = 0;
            this.commitChangesButton.Text = "Commit changes";
            this.commitChangesButton.Click += new System.EventHandler(this.commitChangesButton_Click);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.bottomPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.bottomPanel, "");
            this.bottomPanel.Location = new System.Drawing.Point(0, 496);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(745, 33);
            this.bottomPanel.TabIndex = 1;
            // 
            // progressPanelControl
            // 
            this.progressPanelControl.Controls.Add(this.labelControl1);
            this.progressPanelControl.Controls.Add(this.marqueeProgressBarControl1);
            this.helpTopicProvider.SetHelpFile(this.progressPanelControl, "");
            this.helpTopicProvider.SetHelpTopic(this.progressPanelControl, "");
            this.progressPanelControl.Location = new System.Drawing.Point(129, 223);
            this.progressPanelControl.Name = "progressPanelControl";
            this.progressPanelControl.Size = new System.Drawing.Size(451, 108);
            this.progressPanelControl.TabIndex = 2;
            this.progressPanelControl.Visible = false;
            // 
            // labelControl1
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            this.labelControl1.Location = new System.Drawing.Point(38, 19);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(187, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Operation is in progress. Please wait...";
            // 
            // marqueeProgressBarControl1
            // 
            this.marqueeProgressBarControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.marqueeProgressBarControl1.EditValue = 0;
            this.helpTopicProvider.SetHelpFile(this.marqueeProgressBarControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.marqueeProgressBarControl1, "");
            this.marqueeProgressBarControl1.Location = new System.Drawing.Point(38, 44);
            this.marqueeProgressBarControl1.Name = "marqueeProgressBarControl1";
            this.marqueeProgressBarControl1.Size = new System.Drawing.Size(384, 41);
            this.marqueeProgressBarControl1.TabIndex = 0;
            // 
            // ControlledObjectsPerspective
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Caption = "Controlled Objects";
            this.Controls.Add(this.progressPanelControl);
            this.Controls.Add(this.objectsGridControl);
            this.Controls.Add(this.bottomPanel);
            this.Controls.Add(this.topPanel);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ControlledObjectsPerspective";
            this.Size = new System.Drawing.Size(745, 529);
            this.Resize += new System.EventHandler(this.ControlledObjectsPerspective_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.objectsGridControl)).EndInit();
            this.gridContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.controlledObjectsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectsGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bottomPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.progressPanelControl)).EndInit();
            this.progressPanelControl.ResumeLayout(false);
            this.progressPanelControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.marqueeProgressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// One grid row: a non-null object reference plus the status it was loaded with. The status
        /// is fixed for the row's lifetime; only Selected changes.
        /// </summary>
        internal class ControlledObject
        {
            readonly ITrl _trl;
            readonly VersionControlStatus _status;
            
            public ControlledObject(ITrl trl, VersionControlStatus status)
            {
                if (trl == null)
                {
                    throw new ArgumentNullException("trl");
                }

                _trl = trl;
                _status = status;
            }

            public bool Selected { get; set; }

            [Browsable(false)]
            public ITrl Trl
            {
                get { return _trl; }
            }

            [Browsable(false)]
            public string FilePath
            {
                // Valid only when the wrapped object is a NotInViewTrl; any other kind makes this
                // cast throw.
                get { return ((NotInViewTrl) _trl).GetRepositoryFilePath(); }
            }

            public string Type
            {
                get { return _trl.Parser.Type; }
            }

            public string Schema
            {
                get
                {
                    // Objects that do not live in a schema show no schema.
                    if (!_trl.InSchema())
                    {
                        return null;
                    }

                    // On SqlServer, the parser's Schema field holds the database (see Database),
                    // so the schema comes from Extra[1] when at least two extras exist. For
                    // example, Extra {"x", "dbo"} gives "dbo".
                    if (_trl.Connection != null &&
                        _trl.Connection.Type == "SqlServer" &&
                        _trl.Parser.Extra != null &&
                        _trl.Parser.Extra.Length >= 2)
                    {
                        return _trl.Parser.Extra[1];
                    }

                    return _trl.Parser.Schema;
                }
            }

            public string Database
            {
                get
                {
                    // A database name exists only for SqlServer connections, where it is stored in
                    // the parser's Schema field.
                    if (_trl.Connection == null || _trl.Connection.Type != "SqlServer")
                    {
                        return null;
                    }

                    return _trl.Parser.Schema;
                }
            }

            public string GetName(bool withSchema)
            {
                return _trl.VCGetDisplayName(withSchema);
            }

            /// <summary>
            /// Text form of the status, used by the bound Status column for display, sorting and
            /// grouping.
            /// </summary>
            public string Status
            {
                get { return _status.ToString(); }
            }

            [Browsable(false)]
            public VersionControlStatus StatusIndicator
            {
                get
                {
                    return _status;
                }
            }
        }
    }
}
