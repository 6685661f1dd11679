/*
 * Shows the results of script commands in a grid or a read-only XML viewer, and adds a left-hand
 * list for switching between them once more than one result arrives. The first result goes
 * straight into CommandResult. Later results become numbered Item entries in the list, and picking
 * an entry saves the outgoing grid layout and loads the chosen one. Every path into the display
 * ends in AssignGrid, which binds the grid and then calls SetXmlViewerVisibility to decide whether
 * the grid or the XML viewer is shown. The grid and viewer can be created later through
 * ForceCreateGrid. Export source building, row fetching state, XML saving and file comparison all
 * work from the same current result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraGrid.Views.Base;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Util;
using Quest.Toad.Grid;
using Quest.Toad.ImportExport;
using Quest.Toad.Notification;
using System.Data.Common;
using System.Text;

namespace Quest.Toad.ScriptResults
{
    /// <summary>
    /// Subscribes to NotificationManager as an ISettingsEventSink, so settings changes reach
    /// updateSettings through SettingsChanged.
    /// </summary>
    public sealed class ScriptResultsGridControl : BaseUserControl, ISettingsEventSink
    {
        /// <summary>
        /// Result currently bound to the grid. The selection handler sets this field directly
        /// rather than through the property, because the property setter tears down the selection
        /// list.
        /// </summary>
        private CommandResult commandResult;
        /// <summary>
        /// Stays null while only one result exists. AddCommandResult creates it when a second
        /// result arrives, and the CommandResult setter disposes it again.
        /// </summary>
        private DevExpress.XtraEditors.ListBoxControl selectionControl;
        private NJFLib.Controls.CollapsibleSplitter selectionSplitter;
        private ToadGridControl toadGridControl;
        /// <summary>
        /// List entry whose grid layout and focused row are saved into it before another entry is
        /// shown. AssignGrid clears it to null whenever it binds without an entry.
        /// </summary>
        private Item selectedItem;
        private SyntaxEditor xmlViewer;
        private System.ComponentModel.IContainer components;
        private bool showCommandPanel;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarButtonItem bbiCopy;
        private DevExpress.XtraBars.BarButtonItem bbiSelectAll;
        private DevExpress.XtraBars.BarButtonItem bbiOpenInEditor;
        private DevExpress.XtraBars.PopupMenu xmlViewerMenu;
        private DevExpress.XtraBars.BarButtonItem bbiSave;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraBars.BarCheckItem bbiFormat;
        private DevExpress.XtraBars.BarSubItem compareSubItem;
        private DevExpress.XtraBars.BarButtonItem bbiCompareToFile;

        /// <summary>
        /// When delayGrid is true, neither the grid nor the XML viewer exists until ForceCreateGrid
        /// runs, either directly or through GridControl or GetExportSourceItems. Results added
        /// before then are stored and bound at that point.
        /// </summary>
        public ScriptResultsGridControl(bool delayGrid)
        {
            this.InitializeComponent();

            this.barManager.Images = Global.ImageList;
            this.bbiCopy.ImageIndex = 1;
            this.bbiOpenInEditor.ImageIndex = 35;

            // The subscription is removed again in Dispose.
            NotificationManager.AddSubscriber(this);
            if (!delayGrid)
                this.ForceCreateGrid();
        }

        public ScriptResultsGridControl()
            : this(false)
        {
        }

        /// <summary>
        /// Besides disposing designer components, this drops the result reference and unsubscribes
        /// from NotificationManager, pairing with the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();

                this.commandResult = null;
                NotificationManager.RemoveSubscriber(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the bar manager and the XML viewer's popup menu: open in editor, save, compare,
        /// copy, select all and a format toggle. Each item is wired to its handler here. bbiFormat
        /// starts checked, so XML is formatted until the user unchecks it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptResultsGridControl));
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bbiCopy = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOpenInEditor = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSave = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.bbiFormat = new DevExpress.XtraBars.BarCheckItem();
            this.compareSubItem = new DevExpress.XtraBars.BarSubItem();
            this.bbiCompareToFile = new DevExpress.XtraBars.BarButtonItem();
            this.xmlViewerMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xmlViewerMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
            // 
            // barManager
            // 
            this.barManager.DockingEnabled = false;
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiCopy,
            this.bbiSelectAll,
            this.bbiOpenInEditor,
            this.bbiSave,
            this.barButtonItem2,
            this.bbiFormat,
            this.compareSubItem,
            this.bbiCompareToFile});
            this.barManager.MaxItemId = 9;
            // 
            // bbiCopy
            // 
            resources.ApplyResources(this.bbiCopy, "bbiCopy");
            this.bbiCopy.Id = 0;
            this.bbiCopy.Name = "bbiCopy";
            this.bbiCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCopy_ItemClick);
            // 
            // bbiSelectAll
            // 
            resources.ApplyResources(this.bbiSelectAll, "bbiSelectAll");
            this.bbiSelectAll.Id = 1;
            this.bbiSelectAll.Name = "bbiSelectAll";
            this.bbiSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSelectAll_ItemClick);
            // 
            // bbiOpenInEditor
            // 
            resources.ApplyResources(this.bbiOpenInEditor, "bbiOpenInEditor");
            this.bbiOpenInEditor.Id = 2;
            this.bbiOpenInEditor.Name = "bbiOpenInEditor";
            this.bbiOpenInEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOpenInEditor_ItemClick);
            // 
            // bbiSave
            // 
            resources.ApplyResources(this.bbiSave, "bbiSave");
            this.bbiSave.Id = 3;
            this.bbiSave.ImageIndex = 6;
            this.bbiSave.Name = "bbiSave";
            this.bbiSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSave_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 4;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // bbiFormat
            // 
            resources.ApplyResources(this.bbiFormat, "bbiFormat");
            this.bbiFormat.Checked = true;
            this.bbiFormat.Id = 5;
            this.bbiFormat.Name = "bbiFormat";
            this.bbiFormat.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFormat_CheckedChanged);
            // 
            // compareSubItem
            // 
            resources.ApplyResources(this.compareSubItem, "compareSubItem");
            this.compareSubItem.Id = 7;
            this.compareSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCompareToFile)});
            this.compareSubItem.Name = "compareSubItem";
            this.compareSubItem.GetItemData += new System.EventHandler(this.compareSubItem_GetItemData);
            this.compareSubItem.CloseUp += new System.EventHandler(this.compareSubItem_CloseUp);
            // 
            // bbiCompareToFile
            // 
            resources.ApplyResources(this.bbiCompareToFile, "bbiCompareToFile");
            this.bbiCompareToFile.Id = 8;
            this.bbiCompareToFile.Name = "bbiCompareToFile";
            this.bbiCompareToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCompareToFile_ItemClick);
            // 
            // xmlViewerMenu
            // 
            this.xmlViewerMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpenInEditor),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.compareSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSelectAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFormat, true)});
            this.xmlViewerMenu.Manager = this.barManager;
            this.xmlViewerMenu.Name = "xmlViewerMenu";
            this.xmlViewerMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.xmlViewerMenu_BeforePopup);
            // 
            // helpTopicProvider
            // 
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            // 
            // ScriptResultsGridControl
            // 
            this.Name = "ScriptResultsGridControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.ScriptResultsGridControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xmlViewerMenu)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Outside design mode, layout is not done inline. It is posted through Global.BeginInvoke
        /// and run later by ActualLayout.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            if (Global.InDesignMode)
            {
                base.OnLayout(e);
            }
            else
            {
                Global.BeginInvoke(new LayoutEventHandler(this.ActualLayout), new object[] { null, e });
            }
        }

        /// <summary>
        /// Runs the deferred layout only while the control has a non-zero width and height. A
        /// layout posted while the control was collapsed to zero size is dropped.
        /// </summary>
        private void ActualLayout(object sender, LayoutEventArgs args)
        {
            if (this.Width > 0 && this.Height > 0)
            {
                base.OnLayout(args);
            }
        }

        /// <summary>
        /// Size changes are also posted rather than raised inline. ActualChangeSize raises the base
        /// event later, always with EventArgs.Empty.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (Global.InDesignMode)
            {
                base.OnSizeChanged(e);
            }
            else
            {
                Global.BeginInvoke(new MethodInvoker(this.ActualChangeSize), new object[0]);
            }
        }

        private void ActualChangeSize()
        {
            base.OnSizeChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Creates the grid and XML viewer once. A second call does nothing because toadGridControl
        /// is no longer null. Layout of the whole child tree is suspended around the work and
        /// resumed at the end.
        /// </summary>
        public void ForceCreateGrid()
        {
            if (this.toadGridControl == null)
            {
                ChildrenSuspendLayout(this);

                // Sets the grid before updateSettings, so updateSettings can apply the line-number
                // setting to it.
                this.toadGridControl = this.AddGridControl();
                this.updateSettings();

                this.xmlViewer = new SyntaxEditor();
                this.xmlViewer.Document.ReadOnly = true;
                this.xmlViewer.Document.Language = EditorLanguages.LanguageForKey("XML");
                this.xmlViewer.Dock = DockStyle.Fill;
                this.Controls.Add(this.xmlViewer);
                // Both the grid and the viewer are docked to fill. The grid is brought to the
                // front in AddGridControl and the viewer is sent to the back, so the viewer shows
                // only when SetXmlViewerVisibility hides the grid.
                this.xmlViewer.SendToBack();
                this.barManager.SetPopupContextMenu(this.xmlViewer, this.xmlViewerMenu);

                // A selection list built while the grid was delayed was created hidden. It is
                // revealed here and sent to the back, so the left-docked list claims its edge
                // before the fill-docked controls.
                if (this.selectionSplitter != null)
                {
                    this.selectionSplitter.Visible = this.selectionControl.Visible = true;
                    this.selectionControl.SendToBack();
                }

                // Binds whatever result arrived before the grid existed. With no result yet,
                // AssignGrid clears the grid.
                this.AssignGrid(this.commandResult, this.commandResult == null ? null : this.commandResult.Result, null);
                ChildrenResumeLayout(this);
            }
        }

        /// <summary>
        /// Configures a new ToadGridControl for script results. It is editable, auto-populates its
        /// columns, and has card view, compare, preview and the open-in actions enabled. Most
        /// display options are left to user settings. The filter editor is turned off for the grid
        /// view here and for the card view once it is created.
        /// </summary>
        private ToadGridControl AddGridControl()
        {
            ToadGridControl gridControl = new ToadGridControl();
            gridControl.Adapter = null;
            gridControl.AllowCardView = true;
            gridControl.AllowFilter = SettingOverride.UserDefined;
            gridControl.AllowFooter = SettingOverride.UserDefined;
            gridControl.ShowBatchPanel = SettingOverride.UserDefined;
            gridControl.AllowGridView = true;
            gridControl.AllowGroup = SettingOverride.UserDefined;
            gridControl.AllowOpenInTableBrowser = true;
            gridControl.AllowOpenInReportDesigner = true;
            gridControl.AllowOpenAsChart = true;
            gridControl.AllowOpenInPivotGrid = true;
            gridControl.AllowSaveToXSD = true;
            gridControl.AllowPreview = true;
            gridControl.SeparateCardView = true;
            gridControl.AllowSendToProjectManager = true;
            gridControl.AllowSort = SettingOverride.UserDefined;
            gridControl.AutoBestFit = SettingOverride.UserDefined;
            gridControl.AutoPopulateColumns = true;
            gridControl.AutoValidate = AutoValidate.Disable;
            gridControl.ColumnAutoWidth = false;
            gridControl.Editable = true;
            gridControl.AllowCompare = true;
            gridControl.ForceReadAll = false;
            gridControl.ShowContextMenu = true;
            gridControl.ShowRowState = true;
            gridControl.ShowNavigatorPanel = SettingOverride.UserDefined;
            gridControl.ShowNavigatorPanelEditButtons = true;
            gridControl.UseEmbeddedNavigator = true;
            gridControl.ColumnHints = true;
            gridControl.Parent = this;
            gridControl.Dock = DockStyle.Fill;
            gridControl.Visible = true;
            gridControl.Width = this.Width;
            gridControl.ReadAllRows += this.gridControl_ReadAllRows;
            gridControl.BringToFront();
            gridControl.GridView.OptionsFilter.AllowFilterEditor = false;
            gridControl.CardViewCreated += new EventHandler(gridControl_CardViewCreated);

            gridControl.isPublishingMenuItemVisible = true;
            gridControl.isDP2MenuItemVisible = true;

            gridControl.GridView.MouseLeave += GridView_MouseLeave;

            return gridControl;
        }

        /// <summary>
        /// Fires when the pointer leaves the grid view. It acts only while the left button is held,
        /// and hands the view to a thread-pool worker that checks whether a column drag is in
        /// progress.
        /// </summary>
        private void GridView_MouseLeave(object sender, EventArgs e)
        {
            if (Control.MouseButtons != MouseButtons.Left) return;
            ColumnView view = sender as ColumnView;
            if (view == null) return;
            System.Threading.ThreadPool.QueueUserWorkItem(StartDraggingColumn, view);
        }

        /// <summary>
        /// Waits 100 ms, then reads the grid control's non-public DragController property by
        /// reflection. If a column is being dragged, it cancels the grid's own drag and, on the UI
        /// thread through Invoke, starts a copy drag-drop whose data is the column's field name.
        /// Any exception is wrapped and passed to NotificationManager.PreProcessException instead
        /// of being thrown on the worker thread.
        /// </summary>
        private void StartDraggingColumn(object columnView)
        {
            try
            {
                ColumnView view = columnView as ColumnView;
                if (view == null) return;
                System.Threading.Thread.Sleep(100);
                System.Reflection.PropertyInfo property = view.GridControl.GetType()
                    .GetProperty("DragController", 
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                if (property == null) return;
                DevExpress.XtraGrid.Dragging.DragController dragController = property.GetValue(view.GridControl, null)
                    as DevExpress.XtraGrid.Dragging.DragController;
                if (dragController == null) return;
                DevExpress.XtraGrid.Columns.GridColumn draggedColumn = dragController.DragObject as DevExpress.XtraGrid.Columns.GridColumn;
                if (draggedColumn == null) return;
                this.Invoke(new Action(() =>
                {
                    dragController.CancelDrag();
                    this.DoDragDrop(draggedColumn.FieldName.ToString(), DragDropEffects.Copy);
                }));
            }
            catch (Exception e)
            {
                NotificationManager.PreProcessException(
                    new Exception("Error dragging column out of data grid", e));
            }
        }

        /// <summary>
        /// Card views are created separately (SeparateCardView), so the filter-editor restriction
        /// from AddGridControl is reapplied to each new card view.
        /// </summary>
        void gridControl_CardViewCreated(object sender, EventArgs e)
        {
            ((ToadGridControl)sender).CardView.OptionsFilter.AllowFilterEditor = false;
        }

        /// <summary>
        /// Handles a request to read all rows. A live ToadDataAdapter is left to serve the request
        /// itself. Otherwise, including when the adapter is missing or is another type, the data is
        /// refetched through RefetchAdapter for the current result. The request is cancelled when
        /// RefetchData returns false.
        /// </summary>
        private void gridControl_ReadAllRows(object sender, CancelEventArgs e)
        {
            ToadGridControl control = (ToadGridControl)sender;

            ToadDataAdapter adapter = control.Adapter as ToadDataAdapter;
            if (adapter == null || !adapter.IsAlive)
                e.Cancel = !RefetchAdapter.RefetchData(control, this.commandResult, new RefetchAdapter.ModifyAdapterDelegate(ReadAllRowsDelegate));
        }

        /// <summary>
        /// Matches RefetchAdapter.ModifyAdapterDelegate. It changes only the adapter's ReadRows,
        /// and the control and result arguments are not used.
        /// </summary>
        private static void ReadAllRowsDelegate(ToadGridControl control, ToadDataAdapter adapter, CommandResult result)
        {
            adapter.ReadRows = -1;
        }

        /// <summary>
        /// Suspends layout on the control and every descendant, depth first. Each call must be
        /// matched by ChildrenResumeLayout on the same control.
        /// </summary>
        private static void ChildrenSuspendLayout(Control control)
        {
            control.SuspendLayout();
            foreach (Control child in control.Controls)
            {
                ChildrenSuspendLayout(child);
            }
        }

        private static void ChildrenResumeLayout(Control control)
        {
            control.ResumeLayout();
            foreach (Control child in control.Controls)
            {
                ChildrenResumeLayout(child);
            }
        }

        /// <summary>
        /// Runs from ForceCreateGrid, from Load and from SettingsChanged. It always turns the
        /// command panel on and copies the line-number setting to the grid when the grid exists.
        /// </summary>
        private void updateSettings()
        {
            this.ShowCommandPanel = true;

            if (this.toadGridControl != null)
                this.toadGridControl.ShowLineNumbers = GridSettings.Instance.ShowLineNumbers;
        }

        /// <summary>
        /// Reading this property creates the grid if it was delayed, so the getter never returns
        /// null.
        /// </summary>
        public ToadGridControl GridControl
        {
            get
            {
                this.ForceCreateGrid();
                return this.toadGridControl;
            }
        }

        /// <summary>
        /// Setting a result replaces any multi-result view. The selection list and splitter are
        /// disposed, so later AddCommandResult calls start numbering again from the new result. The
        /// grid is rebound only if it already exists; otherwise ForceCreateGrid binds it later.
        /// </summary>
        public CommandResult CommandResult
        {
            get
            {
                return this.commandResult;
            }
            set
            {
                this.commandResult = value;
                if (this.selectionControl != null)
                {
                    ChildrenSuspendLayout(this);

                    this.selectionControl.Dispose();
                    this.selectionSplitter.Dispose();
                    this.selectionControl = null;
                    this.selectionSplitter = null;

                    ChildrenResumeLayout(this);
                }
                if (this.toadGridControl != null)
                    this.AssignGrid(this.commandResult, this.commandResult == null ? null : this.commandResult.Result, null);
            }
        }

        /// <summary>
        /// The value is remembered even without a grid, but updateSettings sets it to true whenever
        /// the grid is created or settings change.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool ShowCommandPanel
        {
            get
            {
                return this.showCommandPanel;
            }
            set
            {
                this.showCommandPanel = value;
                if (this.toadGridControl != null)
                    this.toadGridControl.ShowCommandPanel = value;
            }
        }

        /// <summary>
        /// Adds a result to the view. The first result, when no current result exists, is simply
        /// shown. The second creates the selection list, with the current result as entry 1. Every
        /// later one is appended with a number derived from the last entry. For example, if the
        /// list holds 1 and the new result shares its non-null adapter, it becomes 1.1. Another
        /// result from that adapter becomes 1.2, and one from a different adapter becomes 2 with
        /// sub-number 0.
        /// </summary>
        public void AddCommandResult(CommandResult cmd)
        {
            if (this.commandResult != null)
            {
                if (this.selectionControl == null)
                {
                    ChildrenSuspendLayout(this);

                    // The list uses a monospace font at the default size and style, so the padded
                    // prefixes in Item.ToString line up.
                    this.selectionControl = new DevExpress.XtraEditors.ListBoxControl();
                    Font font = selectionControl.Font;
                    this.selectionControl.Font = new Font(FontFamily.GenericMonospace, font.Size, font.Style);
                    this.selectionControl.HorizontalScrollbar = true;
                    this.selectionSplitter = new NJFLib.Controls.CollapsibleSplitter();
                    this.selectionSplitter.Dock = DockStyle.Left;
                    this.selectionControl.Dock = DockStyle.Left;
                    this.selectionSplitter.ControlToHide = this.selectionControl;
                    this.selectionControl.Items.Add(this.selectedItem = new Item(1, 0, this.commandResult, false));
                    this.selectionSplitter.Parent = this;
                    this.selectionControl.Parent = this;
                    this.selectionControl.ToolTipController = this.toolTip;
                    // The list stays hidden until the grid exists. ForceCreateGrid makes it
                    // visible.
                    this.selectionSplitter.Visible = this.selectionControl.Visible = this.toadGridControl != null;
                    // A saved width of 0 leaves the default width. A negative value stores both
                    // the width and the collapsed state, so its absolute value is used here.
                    if (Global.Settings.ScriptResultTabSelectorWidth != 0)
                    {
                        this.selectionControl.Width = Math.Abs(Global.Settings.ScriptResultTabSelectorWidth);
                    }
                    // Hide result sets if saved that way
                    if (Global.Settings.ScriptResultTabSelectorWidth < 0)
                    {
                        selectionSplitter.Collapse();
                    }
                    this.selectionSplitter.SplitterMoved += new SplitterEventHandler(this.selectionSplitter_SplitterMoved);
                    this.selectionSplitter.SplitterStateToggled += new EventHandler(this.selectionSplitter_SplitterMoved);
                    this.selectionControl.SelectedIndexChanged += new EventHandler(this.selectionControl_SelectedIndexChanged);

                    ChildrenResumeLayout(this);
                }

                // The same result added twice in a row is ignored. Only the last entry is
                // compared, so a result equal to an earlier entry is still appended.
                if (cmd == ((Item)this.selectionControl.Items[this.selectionControl.Items.Count - 1]).CommandResult)
                    return;

                Item last = (Item)this.selectionControl.Items[this.selectionControl.Items.Count - 1];
                int subNumber = 0;
                int number;

                bool forceShowText = false;

                // Results from the same non-null adapter share the entry number and take the next
                // sub-number. If the command text changed, the entry shows its command instead of
                // only the number.
                if (last.CommandResult.Adapter == cmd.Adapter && cmd.Adapter != null)
                {
                    subNumber = last.SubNumber + 1;
                    number = last.Number;
                    if (last.CommandResult.Command != cmd.Command)
                        forceShowText = true;
                }
                else
                {
                    number = last.Number + 1;
                }

                this.selectionControl.Items.Add(new Item(number, subNumber, cmd, forceShowText));
            }
            else
                this.CommandResult = cmd;
        }

        /// <summary>
        /// Also wired to SplitterStateToggled. It saves the width with the sign marking collapse: a
        /// 180-pixel list stored while collapsed becomes -180, which AddCommandResult later turns
        /// back into width 180 and a collapsed splitter.
        /// </summary>
        private void selectionSplitter_SplitterMoved(object sender, System.EventArgs e)
        {
            Global.Settings.ScriptResultTabSelectorWidth =
                (this.selectionSplitter.IsCollapsed ? -1 : 1) * 
                this.selectionControl.Width;
        }

        /// <summary>
        /// Returns clones, not the live results: every list entry in order when the list exists,
        /// otherwise the single current result. If there are no results, it returns an empty list.
        /// </summary>
        public List<CommandResult> GetCommandResults()
        {
            List<CommandResult> results = new List<CommandResult>();

            if (this.selectionControl != null)
            {
                foreach (Item item in this.selectionControl.Items)
                    results.Add((CommandResult)item.CommandResult.Clone());
            }
            else if (this.CommandResult != null)
            {
                results.Add((CommandResult)this.CommandResult.Clone());
            }

            return results;
        }

        /// <summary>
        /// Switches the grid to the chosen entry. First it saves the outgoing entry's layout into a
        /// fresh MemoryStream, along with its focused row handle.
        /// </summary>
        private void selectionControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Item item = this.selectionControl.SelectedItem as Item;
            if (item != null)
            {
                if (this.selectedItem != null)
                {
                    this.selectedItem.Layout = new MemoryStream();
                    this.toadGridControl.GridView.SaveLayoutToStream(this.selectedItem.Layout);
                    this.selectedItem.FocusedRow = this.toadGridControl.GridView.FocusedRowHandle;
                }

                // The saved stream was left positioned at its end after saving, so it is rewound
                // before AssignGrid restores from it.
                if (item.Layout != null)
                    item.Layout.Seek(0, SeekOrigin.Begin);

                this.selectedItem = item;
                this.commandResult = item.CommandResult;
                // Binds item.Table, the result cast to FastTable. A result of another type is
                // bound as null data.
                this.AssignGrid(item.CommandResult, item.Table, item);
            }
        }

        public void SettingsChanged(object sender, System.EventArgs args)
        {
            this.updateSettings();
        }

        public void RevertSettings(object sender, EventArgs args)
        {
        }

        private void ScriptResultsGridControl_Load(object sender, EventArgs e)
        {
            if (!Global.InDesignMode)
                this.updateSettings();
        }

        /// <summary>
        /// Central binding step used by ForceCreateGrid, the CommandResult setter and the list
        /// selection. Columns are cleared first so the previous result's columns do not carry over.
        /// A null result clears the grid's data, connection, adapter and tag.
        /// </summary>
        private void AssignGrid(CommandResult cmd, object result, Item item)
        {
            this.selectedItem = item;
            this.toadGridControl.GridView.Columns.Clear();
            if (cmd != null)
            {
                this.SetXmlViewerVisibility(cmd);

                this.toadGridControl.DataSource = result;
                this.toadGridControl.Connection = cmd.Connection;
                this.toadGridControl.Adapter = cmd.Adapter;
                this.toadGridControl.Tag = cmd;
                this.toadGridControl.DefaultSchema = cmd.DefaultSchema;

                FastTable table = result as FastTable;
                Quest.FastData.IFastDataAdapter adapter = cmd.Adapter;

                DevExpress.XtraGrid.Views.Grid.GridViewAppearances appearance = ((DevExpress.XtraGrid.Views.Grid.GridView)this.toadGridControl.GridView).Appearance;
                Font f = appearance.Row.Font;
                // A table marked with the "Monospace" extended property is drawn in a monospace
                // font at the current size and style. Otherwise the existing row font is kept.
                // Either way the font is applied to row, odd-row and even-row appearances.
                if (table != null && table.ExtendedProperties.ContainsKey("Monospace"))
                    f = new Font(FontFamily.GenericMonospace, f.Size, f.Style);
                else
                    f = appearance.Row.Font;
                appearance.Row.Font = f;
                appearance.Row.Options.UseFont = true;
                appearance.OddRow.Font = f;
                appearance.OddRow.Options.UseFont = true;
                appearance.EvenRow.Font = f;
                appearance.EvenRow.Options.UseFont = true;

                // Sets the read-all state. For example, with an initial fetch of 500, a table of
                // exactly 500 rows from a finished adapter gets ForceReadAll true. If that adapter
                // read 320 rows, finished and was not cancelled, it gets false. A cancelled
                // adapter gets true. A still-running adapter gets false now and is rechecked in
                // adapter_Done. With no adapter, the flag is left as it was.
                if (table != null && adapter != null && table.Rows.Count == Global.Settings.InitialQueryFetch && !adapter.IsAlive)
                    this.toadGridControl.ForceReadAll = true;
                else if (adapter != null)
                {
                    this.toadGridControl.ForceReadAll = false;
                    if (adapter.IsAlive)
                        adapter.Done += new EventHandler(this.adapter_Done);
                    else if (adapter.Cancelled)
                        this.toadGridControl.ForceReadAll = true;
                }

                // A layout saved on this entry takes priority over the table's grouping hints. The
                // saved focused row is reapplied only if it is still a valid handle.
                if (item != null && item.Layout != null)
                {
                    this.toadGridControl.GridView.RestoreLayoutFromStream(item.Layout);
                    if (this.toadGridControl.GridView.IsValidRowHandle(item.FocusedRow))
                        this.toadGridControl.GridView.FocusedRowHandle = item.FocusedRow;
                }
                else
                {
                    // The "_GroupBy" property holds field names. Each is matched
                    // case-insensitively to a grid column and grouped in list order. Names with no
                    // matching column are skipped, and only the first matching column is grouped
                    // for each name.
                    if (table != null && table.ExtendedProperties.ContainsKey("_GroupBy"))
                    {
                        List<string> groups = (List<string>)table.ExtendedProperties["_GroupBy"];
                        foreach (string group in groups)
                        {
                            foreach (DevExpress.XtraGrid.Columns.GridColumn col in this.toadGridControl.GridView.Columns)
                            {
                                if (string.Compare(group, col.FieldName, StringComparison.CurrentCultureIgnoreCase) == 0)
                                {
                                    col.Group();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                this.toadGridControl.DataSource = null;
                this.toadGridControl.Connection = null;
                this.toadGridControl.Adapter = null;
                this.toadGridControl.Tag = null;
            }
        }

        /// <summary>
        /// Entry point for a result whose data has just arrived. It only updates the viewer and
        /// grid visibility, and that happens only when the result is the current one.
        /// </summary>
        public void NotifyResultsReady(CommandResult cmdResult)
        {
            this.SetXmlViewerVisibility(cmdResult);
        }

        /// <summary>
        /// Shows the XML viewer instead of the grid when the current result is a FastTable with at
        /// least one column and one row, and its first column carries "EntireXML". Any other
        /// current FastTable shows the grid. The method returns without change when the viewer does
        /// not exist yet, or the result is null, not current, or not a FastTable.
        /// </summary>
        private void SetXmlViewerVisibility(CommandResult cmdResult)
        {
            if (this.xmlViewer == null)
            {
                return;
            }

            if (cmdResult == null)
            {
                return;
            }

            if (cmdResult != this.commandResult)
            {
                return;
            }

            FastTable fastTable = cmdResult.Result as FastTable;

            if (fastTable == null)
            {
                return;
            }

            if (fastTable.Columns.Count > 0 && fastTable.Count > 0 && fastTable.Columns[0].ExtendedProperties.ContainsKey("EntireXML"))
            {
                // The viewer's Tag records which result it holds, so the XML is loaded and
                // formatted only once per result, not on every call.
                if (cmdResult != this.xmlViewer.Tag)
                {
                    this.SetXml();
                    this.xmlViewer.Tag = cmdResult;
                }

                this.xmlViewer.Enabled = true;
                this.toadGridControl.Visible = false;
                // Column best-fit is turned off while the grid is hidden and returned to the user
                // setting when the grid is shown again.
                this.toadGridControl.AutoBestFit = SettingOverride.False;
            }
            else
            {
                this.toadGridControl.Visible = true;
                this.toadGridControl.AutoBestFit = SettingOverride.UserDefined;
                this.xmlViewer.Enabled = false;
            }
        }

        /// <summary>
        /// Loads the full XML from the first column's "EntireXML" property, formatting it with
        /// Global.FormatXml when bbiFormat is checked. It writes the result into both the first
        /// cell and the viewer. bbiCompareToFile later reads that cell back as the current side, so
        /// the compare uses whichever form is displayed.
        /// </summary>
        private void SetXml()
        {
            FastTable fastTable = this.commandResult.Result as FastTable;
            if (fastTable == null)
            {
                return;
            }

            string xml = (string)fastTable.Columns[0].ExtendedProperties["EntireXML"];
            xml = this.bbiFormat.Checked ? Global.FormatXml(xml) : xml;
            fastTable.Rows[0][0] = xml;
            fastTable.AcceptChanges();

            this.xmlViewer.Document.Text = xml;
        }

        /// <summary>
        /// Runs once when a watched adapter finishes. It unsubscribes itself, then updates
        /// ForceReadAll on every grid in this control's tree bound to that adapter, if the adapter
        /// was cancelled or is no longer alive.
        /// </summary>
        private void adapter_Done(object sender, EventArgs e)
        {
            ToadDataAdapter adapter = sender as ToadDataAdapter;
            if (adapter != null)
            {
                adapter.Done -= new EventHandler(this.adapter_Done);
                if (adapter.Cancelled || !adapter.IsAlive)
                    SetForceReadAll(this, adapter);
            }
        }

        /// <summary>
        /// Walks the control tree depth first. A grid bound to the adapter gets ForceReadAll true
        /// when the adapter's ReadRows equals its table's row count: 500 of 500 gives true, 500
        /// against 230 gives false. Children of a ToadGridControl itself are not searched.
        /// </summary>
        private static void SetForceReadAll(Control parent, ToadDataAdapter adapter)
        {
            ToadGridControl gridControl;
            foreach (Control child in parent.Controls)
            {
                gridControl = child as ToadGridControl;
                if (gridControl != null)
                {
                    if (gridControl.Adapter == adapter)
                    {
                        if (adapter.ReadRows == ((FastTable)gridControl.DataSource).Rows.Count)
                            gridControl.ForceReadAll = true;
                        else
                            gridControl.ForceReadAll = false;
                    }
                }
                else if (child.Controls.Count > 0)
                    SetForceReadAll(child, adapter);
            }
        }

        /// <summary>
        /// Matches by the Result object reference, not by the CommandResult, first against the
        /// current result and then against every list entry. The argument must not be null.
        /// </summary>
        public bool HasResult(Quest.Toad.Db.CommandResult result)
        {
            bool found = this.commandResult != null && this.commandResult.Result == result.Result;

            if (this.selectionControl != null && !found)
            {
                foreach (Item item in this.selectionControl.Items)
                {
                    if (item.CommandResult != null && item.CommandResult.Result == result.Result)
                    {
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Builds the export sources for the current results, creating the grid first if it was
        /// delayed. With a selection list, each included entry is made the selected item, which
        /// rebinds the grid to it, so the grid calls below work on that entry. The last entry
        /// handled stays selected afterwards.
        /// </summary>
        public SourceItem[] GetExportSourceItems(ExportSourceType sourceType, bool multiple)
        {
            this.ForceCreateGrid();

            List<SourceItem> items = new List<SourceItem>();
            if (this.selectionControl != null)
            {
                foreach (Item item in this.selectionControl.Items)
                {
                    // With multiple false, only the entry that was selected when the loop reached
                    // it is included.
                    if (multiple || item == this.selectionControl.SelectedItem)
                    {
                        this.selectionControl.SelectedItem = item;
                        QueryTrl query = null;
                        FastTable table = item.Table;
                        switch (sourceType)
                        {
                            case ExportSourceType.Query:
                                // Query export prefers the entry's command text. Without text, it
                                // falls back to the grid's export query, which is added after the
                                // switch.
                                if (item.CommandResult != null && !string.IsNullOrEmpty(item.CommandResult.Command))
                                    items.Add(new SourceItem(item.CommandResult));
                                else
                                    query = this.toadGridControl.GetExportQuery();
                                break;
                            // Prefers the command and passes the grid only when that command is
                            // what the grid is showing. Otherwise it tries the plain table export,
                            // then the query-returning overload, and takes the table only when no
                            // query came back. A returned query is added after the switch instead.
                            case ExportSourceType.QueryPreferred:
                                if (item.CommandResult != null && !string.IsNullOrEmpty(item.CommandResult.Command))
                                    items.Add(new SourceItem(item.CommandResult, item.CommandResult == this.toadGridControl.Tag ? this.toadGridControl : null));
                                else if (this.toadGridControl.GetTableForExport(ref table))
                                    items.Add(new SourceItem(table, this.toadGridControl));
                                else if (this.toadGridControl.GetTableForExport(ref table, out query) && query == null)
                                    items.Add(new SourceItem(table, this.toadGridControl));
                                break;
                            // Both table modes use the same order here: plain table export first,
                            // then the overload, keeping the table only when it returns no query.
                            case ExportSourceType.Table:
                                if (this.toadGridControl.GetTableForExport(ref table))
                                    items.Add(new SourceItem(table, this.toadGridControl));
                                else if (this.toadGridControl.GetTableForExport(ref table, out query) && query == null)
                                    items.Add(new SourceItem(table, this.toadGridControl));
                                break;
                            case ExportSourceType.TablePreferred:
                                if (this.toadGridControl.GetTableForExport(ref table))
                                    items.Add(new SourceItem(table, this.toadGridControl));
                                else if (this.toadGridControl.GetTableForExport(ref table, out query) && query == null)
                                    items.Add(new SourceItem(table, this.toadGridControl));
                                break;
                        }
                        if (query != null)
                            items.Add(new SourceItem(query));
                    }
                }
            }
            else
            {
                // Without a selection list, the sources come from the grid's own data and tag.
                // Nothing is returned when the grid is not bound to a CommandResult.
                QueryTrl query = null;
                FastTable table = this.toadGridControl.DataSource as FastTable;
                CommandResult cmd = this.toadGridControl.Tag as CommandResult;
                if (cmd != null)
                {
                    switch (sourceType)
                    {
                        case ExportSourceType.Query:
                            if (!string.IsNullOrEmpty(cmd.Command))
                                items.Add(new SourceItem(cmd));
                            else
                                query = this.toadGridControl.GetExportQuery();
                            break;
                        case ExportSourceType.QueryPreferred:
                            if (!string.IsNullOrEmpty(cmd.Command))
                                items.Add(new SourceItem(cmd, cmd == this.toadGridControl.Tag ? this.toadGridControl : null));
                            else if (this.toadGridControl.GetTableForExport(ref table, out query) && query == null)
                                items.Add(new SourceItem(table, this.toadGridControl));
                            break;
                        case ExportSourceType.Table:
                            // In this branch the Table mode adds the table whenever the overload
                            // succeeds. A query it returns is also added below, so both can be
                            // exported.
                            if (this.toadGridControl.GetTableForExport(ref table, out query))
                                items.Add(new SourceItem(table, this.toadGridControl));
                            break;
                        case ExportSourceType.TablePreferred:
                            if (this.toadGridControl.GetTableForExport(ref table))
                                items.Add(new SourceItem(table, this.toadGridControl));
                            else if (this.toadGridControl.GetTableForExport(ref table, out query) && query == null)
                                items.Add(new SourceItem(table, this.toadGridControl));
                            break;
                    }

                    // Unlike the list branch, a query found here is attached to the grid.
                    if (query != null)
                        items.Add(new SourceItem(query, this.toadGridControl));
                }
            }

            return items.ToArray();
        }

        /// <summary>
        /// Pushes pending grid edits through PersistChanges. It does nothing while the grid has not
        /// been created.
        /// </summary>
        public void PostChanges()
        {
            if (this.toadGridControl != null)
            {
                this.toadGridControl.PersistChanges();
            }
        }

        void toolTip_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == selectionControl)
            {
                int i = selectionControl.IndexFromPoint(e.ControlMousePosition);
                if (i >= 0)
                {
                    Item item = selectionControl.Items[i] as Item;
                    if (item != null && item.CommandResult != null)
                    {
                        string cmd = item.CommandResult.Command;
                        StringBuilder command = new StringBuilder();
                        int count = 0;
                        foreach (string line in cmd.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (count > 0)
                                command.Append("\n");
                            if (count < 10)
                                command.Append(line);
                            else if (count == 10)
                            {
                                command.Append("...");
                                break;
                            }
                            ++count;
                        }
                        string tableStatistics;
                        if (item.Table != null)
                            tableStatistics = Global.GetString(
                                typeof(ScriptResultsGridControl),
                                "Size: {0} columns x {1} rows\r\n",
                                item.Table.Columns.Count, item.Table.Rows.Count);
                        else
                            tableStatistics = string.Empty;
                        DevExpress.Utils.ToolTipControlInfo info = new DevExpress.Utils.ToolTipControlInfo(
                            item,
                            Global.GetString(
                                typeof(ScriptResultsGridControl),
                                "{2}\r\n\r\nTimestamp: {0}\r\nDuration: {1}\r\n{3}",
                                item.CommandResult.ExecutionTime,
                                OutputStorageHandler.FormatDuration(item.CommandResult.ExecutionDuration),
                                command,
                                tableStatistics));
                        e.Info = info;
                    }
                }
            }
        }

        /// <summary>
        /// One selection list entry. It holds a result, its display number and sub-number, and the
        /// grid layout saved while another entry is shown.
        /// </summary>
        private sealed class Item
        {
            public readonly CommandResult CommandResult;
            public readonly int Number;
            public readonly int SubNumber;
            /// <summary>
            /// Cached at construction as the result cast to FastTable, or null for other result
            /// types.
            /// </summary>
            public readonly FastTable Table;

            /// <summary>
            /// Null until the entry is switched away from once. After that it holds the grid layout
            /// saved by the selection handler.
            /// </summary>
            public MemoryStream Layout;
            /// <summary>
            /// Row handle saved with the layout. -1 until the first save.
            /// </summary>
            public int FocusedRow = -1;

            private bool forceShowText;

            /// <summary>
            /// The command result is dereferenced here, so it must not be null.
            /// </summary>
            public Item(int number, int subNumber, CommandResult commandResult, bool forceShowText)
            {
                this.Number = number;
                this.SubNumber = subNumber;
                this.CommandResult = commandResult;
                this.Table = this.CommandResult.Result as FastTable;
                this.forceShowText = forceShowText;
            }

            /// <summary>
            /// Builds the list text. With AllScriptInOneTab, an entry with sub-number 0 shows "3:
            /// SELECT 1", using the first command line trimmed. A later entry without forceShowText
            /// shows a prefix such as "3.2" followed by the table size, for example "3.2 4x10
            /// rows". Without that setting, only SubNumber + 1 is shown, left-padded to three
            /// characters, so "2" becomes "2   4x10 rows". A non-table result ends in "Empty".
            /// </summary>
            public override string ToString()
            {
                string prefix;
                if (Global.Settings.AllScriptInOneTab)
                {
                    if (this.SubNumber != 0)
                    {
                        if (this.forceShowText && this.CommandResult != null)
                        {
                            int index = this.CommandResult.Command.IndexOf('\n');
                            string command;
                            if (index >= 0)
                                command = this.CommandResult.Command.Substring(0, index).Trim();
                            else
                                command = this.CommandResult.Command.Trim();
                            return string.Format("{0}.{1}: {2}", this.Number, this.SubNumber, command);
                        }
                        else
                        {
                            prefix = string.Format("{0}.{1}", this.Number, this.SubNumber);
                        }
                    }
                    else
                    {
                        if (this.CommandResult != null)
                        {
                            int index = this.CommandResult.Command.IndexOf('\n');
                            string command;
                            if (index >= 0)
                                command = this.CommandResult.Command.Substring(0, index).Trim();
                            else
                                command = this.CommandResult.Command.Trim();
                            return string.Format("{0}: {1}", this.Number, command);
                        }
                        else
                        {
                            prefix = string.Format("{0}", this.Number);
                        }
                    }
                }
                else
                {
                    prefix = string.Format("{0}", this.SubNumber + 1);
                }
                if (this.Table != null)
                    return Global.GetString(
                        typeof(ScriptResultsGridControl),
                        "{0,-3} {1}x{2} rows",
                        prefix, this.Table.Columns.Count, this.Table.Rows.Count);
                else
                    return Global.GetString(
                        typeof(ScriptResultsGridControl),
                        "{0,-3} Empty",
                        prefix);
            }
        }

        /// <summary>
        /// Repainting makes the list draw its entries again from Item.ToString, which reads
        /// Global.Settings each time, so changed display settings show up.
        /// </summary>
        internal void UpdateScript()
        {
            if (this.selectionControl != null)
            {
                this.selectionControl.Refresh();
            }
        }

        /// <summary>
        /// Copy is enabled only while the viewer has a non-empty selection.
        /// </summary>
        private void xmlViewerMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            this.bbiCopy.Enabled = this.xmlViewer.SelectedView.Selection.Length > 0;
        }

        /// <summary>
        /// Opens a new editor form in non-SQL mode, with the XML language and no script map,
        /// holding the viewer's current text, formatted or not.
        /// </summary>
        private void bbiOpenInEditor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Quest.Toad.Editor.EditorForm editor = Quest.Toad.Editor.EditorForm.NewEditorForm();
            editor.NonSqlModeEnabled = true;
            editor.ShowScriptMap = false;
            editor.Editor.Document.Language = Quest.Toad.Editor.EditorLanguages.LanguageForKey("XML");
            editor.Editor.Document.Text = this.xmlViewer.Document.Text;
        }

        private void bbiCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.xmlViewer.SelectedView.CopyToClipboard();
        }

        private void bbiSelectAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.xmlViewer.SelectedView.Selection.SelectAll();
        }

        /// <summary>
        /// Toggling format rewrites both the viewer and the first cell from the original
        /// "EntireXML" text, so formatting can be switched on and off repeatedly without loss.
        /// </summary>
        private void bbiFormat_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.SetXml();
        }

        /// <summary>
        /// Saves the viewer text in the encoding chosen in the dialog. FileMode.Create makes or
        /// truncates the file. The encoding's preamble is written first, then the optional
        /// declaration, then the document with the line ending style from editor settings.
        /// </summary>
        private void bbiSave_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            SaveXmlFileWithEncodingTagDialog saveDialog = new SaveXmlFileWithEncodingTagDialog();
            saveDialog.FileDlgInitialDirectory = Global.Settings.FileOpenDirectory;
            if (saveDialog.ShowDialog() != DialogResult.OK)
                return;
            try
            {
                using (FileStream stream = new FileStream(saveDialog.FileDlgFileName, FileMode.Create))
                {
                    Encoding encoding = saveDialog.Encoding;
                    byte[] preamble = encoding.GetPreamble();
                    stream.Write(preamble, 0, preamble.Length);
                    if (saveDialog.AddXmlDeclaration)
                    {
                        string declaration;
                        // Encodings accepted by Global.IsUnicodeOrASCIIEncoding get a declaration
                        // without an encoding attribute. Any other encoding is named by its
                        // WebName, for example "Windows-1252".
                        if (Global.IsUnicodeOrASCIIEncoding(encoding))
                            declaration = @"<?xml version=""1.0""?>";
                        else
                            declaration = string.Format(@"<?xml version=""1.0"" encoding=""{0}""?>", encoding.WebName);
                        declaration = declaration + System.Environment.NewLine;
                        byte[] declarationBytes = encoding.GetBytes(declaration);
                        stream.Write(declarationBytes, 0, declarationBytes.Length);
                    }
                    this.xmlViewer.Document.SaveFile(stream, encoding,
                        (LineTerminator)EditorSettings.Instance.LineEndStyle);
                }
            }
            catch (IOException ex)
            {
                this.handleFileSaveError(ex, saveDialog.FileDlgFileName);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                this.handleFileSaveError(ex, saveDialog.FileDlgFileName);
            }
        }
        /// <summary>
        /// Tries to remove the partly written file, ignoring any error from the delete, then shows
        /// the original error message.
        /// </summary>
        private void handleFileSaveError(Exception ex, string filePath)
        {
            try
            {
                File.Delete(filePath);
            }
            catch
            {
            }
            Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(
                Global.GetString(typeof(ScriptResultsGridControl), "File Save Error"), ex.Message);
        }

        /// <summary>
        /// Disposes every compare submenu entry except the fixed "compare to file" item. The links
        /// are enumerated through Iterators.IterIsolate rather than directly, since disposing items
        /// alters the link collection.
        /// </summary>
        private void compareSubItem_CloseUp(object sender, EventArgs e)
        {
            foreach (DevExpress.XtraBars.BarItemLink item in new Quest.Toad.Util.Iterators.IterIsolate(this.compareSubItem.ItemLinks))
            {
                if (item.Item != this.bbiCompareToFile)
                    item.Item.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the compare submenu each time it is requested. Earlier dynamic entries are
        /// disposed before ToadGridControl.PopulateCompareSubmenu adds the current set.
        /// </summary>
        private void compareSubItem_GetItemData(object sender, EventArgs e)
        {
            this.compareSubItem_CloseUp(null, null);
            ToadGridControl.PopulateCompareSubmenu(this.toadGridControl, this.compareSubItem);
        }

        /// <summary>
        /// Compares the displayed XML, read from the first cell written by SetXml, with a file the
        /// user picks. The diff viewer is found by action name, and its static
        /// CompareStrings(string, string, string, string) is invoked by reflection with the old
        /// text, its compare name, the new text and the file name. If the action is missing or not
        /// licensed, nothing is shown.
        /// </summary>
        private void bbiCompareToFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            FastTable table = this.commandResult.Result as FastTable;
            if (table == null)
                return;
            string oldXml = (string)table.Rows[0][0];

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = Global.GetString(typeof(ScriptResultsGridControl), "Open XML File for Compare");
            dlg.InitialDirectory = Global.Settings.FileOpenDirectory;
            dlg.Filter = Global.GetString(typeof(ScriptResultsGridControl), "XML file (*.xml)|*.xml");
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            string fileName = dlg.FileName;

            string newXml = File.ReadAllText(fileName);
            var action = Quest.Toad.ActionManagement.ActionManager.GetActionByName("Diff.ShowDiffViewer");
            if (action != null && !action.NotLicensed)
            {
                var oldName = this.toadGridControl.FindCompareName(Global.GetString(typeof(ToadGridControl), "Current"));
                var showMethod = action.Invoker.ActionType.GetMethod("CompareStrings",
                    new Type[] { typeof(string), typeof(string), typeof(string), typeof(string) });
                showMethod.Invoke(null, new object[] { oldXml, oldName, newXml, fileName });
            }
        }
    }
}
