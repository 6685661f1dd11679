/*
 * A user control that wraps a schema comparison panel in a DevExpress main menu, toolbar and
 * status bar. Each command button forwards to the panel through its ISchemaCompare interface,
 * exposed as SchemaCompareIntf. The panel's StateChanged event drives the other way: it updates
 * the connection and state captions, enables or disables commands, and copies the panel's filter
 * back into the check items. Edits to the filter check items are written into the panel's filter
 * only when a Filter submenu closes. That write is guarded by a reentrancy counter and a change
 * test, and is followed by saving the options and applying the filter once. The constructor must
 * run the designer InitializeComponent before MyInitializeComponent, because the second method
 * reads controls that the first one creates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;
using Quest.Compare.General.UI;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Windows.UI.Wizard;
using Quest.Compare.Schema.MySQL.DBModel;

namespace Quest.Compare.Schema.MySQL.UI
{
	/// <summary>
	/// Forwards the panel's ScriptGenerated, HelpActivated and ProjectModified events as its own,
	/// and keeps the Could* flags as a snapshot of which commands the last state change allowed.
	/// </summary>
	public class SchemaCompareMain : Quest.Compare.General.UI.Base.UCBaseDC
	{
        private DevExpress.XtraBars.BarManager barManagerDC;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar BarStatus;
        private DevExpress.XtraBars.Bar barMain;
        private DevExpress.XtraBars.Bar barToolbar;
        private DevExpress.XtraBars.BarButtonItem barButtonItemStartWizard;
        private DevExpress.XtraBars.BarSubItem barSubItemFile;
        private DevExpress.XtraBars.BarStaticItem barStaticItemState;
        private DevExpress.XtraBars.BarSubItem barSubItemTools;
        private DevExpress.XtraBars.BarSubItem barSubItemHelp;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOpen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSave;
        private DevExpress.XtraBars.BarButtonItem barButtonItemRefresh;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSynchronize;
        private DevExpress.XtraBars.BarStaticItem barStaticItemConnection1;
        private DevExpress.XtraBars.BarStaticItem barStaticItemConnection2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemAbout;
        private System.ComponentModel.IContainer components;

        private DevExpress.XtraBars.BarButtonItem barButtonItemSaveAs;
        private DevExpress.XtraBars.BarSubItem barSubItemRecentFiles;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExit;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOptions;
        private DevExpress.XtraBars.BarButtonItem barButtonItemCheckAll;
        private DevExpress.XtraBars.BarButtonItem barButtonItemHelp;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraBars.BarButtonItem barProgressCancel;
        private DevExpress.XtraBars.BarEditItem barProgressItem;
        private ImageList m_DCList;
        /// <summary>
        /// These Could* fields back the Could* properties and are recomputed on every panel state
        /// change.
        /// </summary>
        private bool m_CouldRefresh = false;
        private bool m_CouldCheck = false;
        private bool m_CouldSynchronize = false;
        private bool m_CouldSave = false;
        private bool m_CouldSaveAs = false;
        private bool m_CouldCreateNewProject = false;
        private BarLinkContainerItem barLinkContainerRecent;
        private Quest.Compare.Schema.MySQL.UI.SchemaComparePanel schemaComparePanelDC;
        private BarSubItem barSubItemFilterEx;
        private BarCheckItem barCheckItemFEquals;
        private BarCheckItem barCheckItemFDifferent;
        private BarCheckItem barCheckItemFMissing;
        private BarCheckItem barCheckItemFAdditional;
        private bool m_CouldOpen = false;
        private BarSubItem barSubItemView;
        private BarButtonItem barButtonItemSelectAll;
        private BarCheckItem barCheckItemTables;
        private BarCheckItem barCheckItemViews;
        private BarCheckItem barCheckItemFunctions;
        private BarCheckItem barCheckItemProcedures;
        private BarCheckItem barCheckItemUsers;

		/// <summary>
		/// These are loaded once from resources when the class is first used and are shared by all
		/// instances. At runtime they replace the designer's literal status captions.
		/// </summary>
		public static readonly string
			My_UI_Main_NoConnection = ResourceLoader.GetResString("My_UI_Main_NoConnection"),
			My_UI_Main_Processing = ResourceLoader.GetResString("My_UI_Main_Processing"),
			My_UI_Main_Ready = ResourceLoader.GetResString("My_UI_Main_Ready"),
			My_UI_Main_Snapshot = ResourceLoader.GetResString("My_UI_Main_Snapshot");
        private BarButtonItem barButtonItemCreateSnapshot;
        private BarButtonItem barButtonItem1;

        /// <summary>
        /// Relies on InitializeComponent having created the panel and every bar item. The bar
        /// manager gets the panel's image list, so every ImageIndex set in the designer code
        /// indexes into the panel's images.
        /// </summary>
        private void MyInitializeComponent()   
        {
            DCList = schemaComparePanelDC.Images;
            barManagerDC.Images = DCList;

            schemaComparePanelDC.StateChanged += new StateEventHandler(schemaComparePanelDC_StateChanged);

            barSubItemFilterEx.CloseUp += new EventHandler(barSubItemFilterEx_CloseUp);
            barSubItemView.CloseUp += new EventHandler(barSubItemFilterEx_CloseUp);

            barSubItemFilterEx.Popup += new EventHandler(barSubItemFilterEx_Popup);

            barCheckItemFEquals.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemFDifferent.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemFMissing.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemFAdditional.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);

            barCheckItemTables.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemViews.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemProcedures.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemFunctions.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemTriggers.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barCheckItemUsers.CheckedChanged += new ItemClickEventHandler(barCheckItemFEquals_CheckedChanged);
            barButtonItemSelectAll.ItemClick += new ItemClickEventHandler(barButtonItemSelectAll_ItemClick);

            Options.OptionsChanged += new OptionsEventHandler(Options_OptionsChanged);
            ApplyNewOptions();

            SchemaCompareIntf.Filter.ObjFilter.Users = false;
            schemaComparePanelDC.LinkParameters.RaiseRefreshStates();

            schemaComparePanelDC.ProgressStatusCtrl = new Quest.Compare.General.UI.ProgressWithCancel.ProgressWCancel();
            barStaticItemConnection1.Caption = My_UI_Main_NoConnection;
            barStaticItemConnection2.Caption = My_UI_Main_NoConnection;

            barCheckItemViews.CheckedChanged+=new ItemClickEventHandler(barFilterFirstLevelCollection_CheckedChanged);
        }

        /// <summary>
        /// Closing either the outer Filter menu or its nested Filter submenu commits all pending
        /// check item changes in one UpdateFilter pass.
        /// </summary>
        private void barSubItemFilterEx_CloseUp(object sender, EventArgs e)
        {
            UpdateFilter();
        }

        /// <summary>
        /// Asks the panel to refresh its states before the submenu is shown.
        /// </summary>
        private void barSubItemFilterEx_Popup(object sender, EventArgs e)
        {
            try
            {
                schemaComparePanelDC.LinkParameters.RaiseRefreshStates();
            }
            catch (Exception err)
            {
                // Errors are handed to ExceptionCore instead of propagating into the bar manager's
                // popup code.
                ExceptionCore.SendException(err);
            }
        }

        /// <summary>
        /// This handler is shared by every diff and object-type check item. It saves the state
        /// item's image and caption, sets image index 23, and restores both in finally, so the
        /// status item ends up as it was even if the assignment throws. It does not touch the
        /// filter; that happens on submenu close.
        /// </summary>
        private void barCheckItemFEquals_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            var imageIndex = barStaticItemState.ImageIndex;
            var Caption = barStaticItemState.Caption;
            try
            {
                barStaticItemState.ImageIndex = 23;
            }
            finally
            {
                barStaticItemState.ImageIndex = imageIndex;
                barStaticItemState.Caption = Caption;
            }
        }

        private void Options_OptionsChanged(object sender, OptionsEventArgs args)
        {
            ApplyNewOptions();
        }

        /// <summary>
        /// The null checks let this run safely whether or not the bar manager and its status bar
        /// are set.
        /// </summary>
        private void ApplyNewOptions()
        {
            if (barManagerDC != null)
            {
                barManagerDC.ShowScreenTipsInToolbars = Options.Instance.GeneralPageOptions.ToolBarScreenTips;

                if (barManagerDC.StatusBar != null)
                {
                    barManagerDC.StatusBar.Visible = Options.Instance.GeneralPageOptions.ShowStatusBar;
                }
            }
        }

        /// <summary>
        /// Copies each check item into the panel's filter. Missing maps to Deleted and Additional
        /// maps to Added. Users is always written false, whatever barCheckItemUsers holds.
        /// </summary>
        private void ApplyFilterMenu()
        {
            SchemaCompareIntf.Filter.ObjFilter.Tables = barCheckItemTables.Checked;
            SchemaCompareIntf.Filter.ObjFilter.Views = barCheckItemViews.Checked;
            SchemaCompareIntf.Filter.ObjFilter.Procedures = barCheckItemProcedures.Checked;
            SchemaCompareIntf.Filter.ObjFilter.Functions = barCheckItemFunctions.Checked;
            SchemaCompareIntf.Filter.ObjFilter.Triggers = barCheckItemTriggers.Checked;
            SchemaCompareIntf.Filter.ObjFilter.Users = false;

            SchemaCompareIntf.Filter.DiffFilter.Equal = barCheckItemFEquals.Checked;
            SchemaCompareIntf.Filter.DiffFilter.Modified = barCheckItemFDifferent.Checked;
            SchemaCompareIntf.Filter.DiffFilter.Added = barCheckItemFAdditional.Checked;
            SchemaCompareIntf.Filter.DiffFilter.Deleted = barCheckItemFMissing.Checked;
        }

        private void barFilterFirstLevelCollection_CheckedChanged(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// This is the nesting depth of filter updates; only the outermost pass (depth 1) does any
        /// work.
        /// </summary>
        private int m_FilterUpdating;
        /// <summary>
        /// Nested calls see a depth above 1 and return without effect. The finally block restores
        /// the depth even when applying the filter throws. For example, Select all holds the depth
        /// at 1, so any UpdateFilter reached inside it sees 2 and skips. Once Select all has
        /// dropped the depth back to 0, its own UpdateFilter call runs at depth 1.
        /// </summary>
        public void UpdateFilter()
        {
            FilterUpdating++;
            try
            {
                if (FilterUpdating == 1)
                {
                    OnFilterMenuChanged();
                }
            }
            finally
            {
                FilterUpdating--;
            }
        }

        /// <summary>
        /// Does nothing unless the menu differs from the filter. AutoFilter is cleared while the
        /// fields are written one by one and restored in finally, even if Save throws.
        /// TryToApplyFilter then applies the whole filter once. It is skipped if an exception
        /// leaves the try block.
        /// </summary>
        private void OnFilterMenuChanged()
        {
            if (MenuFilterChanged)
            {
                SchemaCompareIntf.Filter.AutoFilter = false;
                try
                {
                    ApplyFilterMenu();
                    Options.Instance.Save();
                }
                finally
                {
                    SchemaCompareIntf.Filter.AutoFilter = true;
                }
                SchemaCompareIntf.Filter.DiffFilter.TryToApplyFilter();
            }
        }

        /// <summary>
        /// Checks every unchecked BarCheckItem linked directly in the Filter menu, which includes
        /// the hidden Users item. The nested diff submenu is a BarSubItem, so its Equals,
        /// Different, Missing and Additional items are left as they were.
        /// </summary>
        private void barButtonItemSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            FilterUpdating++;
            try
            {
                if (FilterUpdating == 1)
                {
                    foreach (LinkPersistInfo link in barSubItemView.LinksPersistInfo)
                    {
                        if (link.Item is BarCheckItem && !((BarCheckItem)link.Item).Checked)
                            ((BarCheckItem)link.Item).Checked = true;
                    }
                }
            }
            finally
            {
                FilterUpdating--;
            }
            // Runs after the depth is back to 0, so it applies the checks just made.
            UpdateFilter();
        }

        #region properties

        /// <summary>
        /// This is true when any check item, including the hidden Users item, disagrees with the
        /// panel's current filter. Right after StateChanged syncs the items, it is false.
        /// </summary>
        public bool MenuFilterChanged
        {
            get
            {
                return 
                    barCheckItemTables.Checked != SchemaCompareIntf.Filter.ObjFilter.Tables ||
                    barCheckItemViews.Checked != SchemaCompareIntf.Filter.ObjFilter.Views ||
                    barCheckItemProcedures.Checked != SchemaCompareIntf.Filter.ObjFilter.Procedures ||
                    barCheckItemFunctions.Checked != SchemaCompareIntf.Filter.ObjFilter.Functions ||
                    barCheckItemTriggers.Checked != SchemaCompareIntf.Filter.ObjFilter.Triggers ||
                    barCheckItemUsers.Checked  != SchemaCompareIntf.Filter.ObjFilter.Users ||
                    barCheckItemFEquals.Checked != SchemaCompareIntf.Filter.DiffFilter.Equal ||
                    barCheckItemFDifferent.Checked != SchemaCompareIntf.Filter.DiffFilter.Modified ||
                    barCheckItemFAdditional.Checked != SchemaCompareIntf.Filter.DiffFilter.Added ||
                    barCheckItemFMissing.Checked != SchemaCompareIntf.Filter.DiffFilter.Deleted;
            }
        }

        #endregion // properties

        /// <summary>
        /// Worked case: when the panel is connected, not processing, and not every pair is equal,
        /// Refresh, Save, Save As, Check all and Synchronize are all enabled. When all pairs are
        /// equal, Check all and Synchronize turn off while the others stay on. While processing or
        /// disconnected, all five are disabled. Open and Options are always enabled, and Help is
        /// always disabled.
        /// </summary>
        private void schemaComparePanelDC_StateChanged(object sender, WizardEventArgs e)
        {  
            if(e.LinkParameters.State.ConnectedToServers)
            {
                    barStaticItemConnection1.Caption = GetFullDBName(e.LinkParameters.SourceServer);
                    barStaticItemConnection2.Caption = GetFullDBName(e.LinkParameters.TargetServer);
            }
            else
            {
                barStaticItemConnection1.Caption = My_UI_Main_NoConnection;
                barStaticItemConnection2.Caption = My_UI_Main_NoConnection;
            }
             
            if(e.LinkParameters.State.Processing)
                barStaticItemState.Caption = My_UI_Main_Processing;
            else 
                barStaticItemState.Caption = My_UI_Main_Ready;

            // Each derived flag builds on CouldRefresh, so the order of these assignments matters.
            CouldRefresh = !e.LinkParameters.State.Processing && e.LinkParameters.State.ConnectedToServers;        
            CouldCheck = CouldRefresh && !SchemaCompareIntf.AllPairsAreEqual;
            CouldOpen = true;
            CouldCreateNewProject = true;
            CouldSave = CouldRefresh;
            CouldSaveAs = CouldRefresh;
            CouldSynchronize = CouldCheck;

            barButtonItemCheckAll.Enabled = CouldCheck;
            barButtonItemRefresh.Enabled = CouldRefresh;
            barButtonItemOpen.Enabled = CouldOpen;
            barButtonItemSave.Enabled = CouldSave;
            barButtonItemSaveAs.Enabled = CouldSaveAs;

            barButtonItemRefresh.Enabled = CouldRefresh;
            barButtonItemSynchronize.Enabled = barButtonItemCheckAll.Enabled;
            barButtonItemOptions.Enabled = true;
            // The recent files list is rebuilt on every state change. The submenu is enabled
            // according to the value RecreateRecentList returns.
            barSubItemRecentFiles.Enabled = SchemaCompareIntf.RecreateRecentList(barLinkContainerRecent);
            barButtonItemHelp.Enabled = false;
            // Only the diff check items and the nested Filter submenu follow CouldRefresh; the
            // object-type items stay enabled.
            barSubItemFilterEx.Enabled = CouldRefresh;
            barCheckItemFAdditional.Enabled = CouldRefresh;
            barCheckItemFDifferent.Enabled = CouldRefresh;
            barCheckItemFEquals.Enabled = CouldRefresh;
            barCheckItemFMissing.Enabled = CouldRefresh;

            // Pulls the filter back into the menu. Setting Checked here fires the shared
            // CheckedChanged handler, but nothing is applied until a submenu closes.
            barCheckItemTables.Checked = SchemaCompareIntf.Filter.ObjFilter.Tables;
            barCheckItemViews.Checked = SchemaCompareIntf.Filter.ObjFilter.Views;
            barCheckItemProcedures.Checked = SchemaCompareIntf.Filter.ObjFilter.Procedures;
            barCheckItemFunctions.Checked = SchemaCompareIntf.Filter.ObjFilter.Functions;
            barCheckItemTriggers.Checked = SchemaCompareIntf.Filter.ObjFilter.Triggers;
            barCheckItemUsers.Checked  = SchemaCompareIntf.Filter.ObjFilter.Users;
            barCheckItemFEquals.Checked  = SchemaCompareIntf.Filter.DiffFilter.Equal;
            barCheckItemFDifferent.Checked  = SchemaCompareIntf.Filter.DiffFilter.Modified;
            barCheckItemFAdditional.Checked  = SchemaCompareIntf.Filter.DiffFilter.Added;
            barCheckItemFMissing.Checked  = SchemaCompareIntf.Filter.DiffFilter.Deleted;
        }

        private void barButtonItemSynchronize_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.Synchronize();
        }

        private void barButtonItemStartWizard_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.NewProject();
        }

        private void barButtonItemAbout_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.ShowAbout();
        }

        /// <summary>
        /// Toggles the panel's CheckedAll flag and then picks image 66 when everything is now
        /// checked, or 65 otherwise.
        /// </summary>
        private void barButtonItemCheckAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.CheckedAll = !SchemaCompareIntf.CheckedAll;
            if (SchemaCompareIntf.CheckedAll)
                barButtonItemCheckAll.ImageIndex = 66;
            else
                barButtonItemCheckAll.ImageIndex = 65;
        }

        /// <summary>
        /// A subscriber sets Cancel to true to stop the exit.
        /// </summary>
        public delegate void ExitHandler(out bool Cancel);
        public event ExitHandler Exiting;

        /// <summary>
        /// With several subscribers, the multicast call leaves Cancel holding the value written by
        /// the last handler invoked. When there are no subscribers, Exit runs directly.
        /// </summary>
        private void barButtonItemExit_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Exiting != null)
            {
                bool Cancel;
                Exiting(out Cancel);
                if (Cancel)
                    return;
            }

            SchemaCompareIntf.Exit();            
        }

        private void barButtonItemRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.RefreshData();
        }

        private void barButtonItemOptions_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.ShowOptionsDialog();
        }

        private void barButtonItemSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.Save();
        }

        private void barButtonItemSaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.SaveAs(string.Empty);
        }

        private void barButtonItemOpen_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.Open(string.Empty);
        }

        private void barButtonItemCreateSnapshot_ItemClick(object sender, ItemClickEventArgs e)
        {
            SchemaCompareIntf.MakeSnapshot();
        }

        /// <summary>
        /// The order is required: MyInitializeComponent wires events on controls that
        /// InitializeComponent creates.
        /// </summary>
        public SchemaCompareMain()
        {
            InitializeComponent();
            MyInitializeComponent();
        }

        /// <summary>
        /// Removing a new delegate instance works because delegate equality compares target and
        /// method, so this detaches the handler added in MyInitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            if (disposing)
            {
                Options.OptionsChanged -= new OptionsEventHandler(Options_OptionsChanged);
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// MaxItemId is 44, one above the highest item Id assigned below (43). The connection
        /// captions and the state caption set here are replaced at runtime by resource strings.
        /// </summary>
        private void InitializeComponent()
        {
            this.schemaComparePanelDC = new Quest.Compare.Schema.MySQL.UI.SchemaComparePanel();
            this.barManagerDC = new DevExpress.XtraBars.BarManager();
            this.BarStatus = new DevExpress.XtraBars.Bar();
            this.barStaticItemState = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemConnection1 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemConnection2 = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemHint = new DevExpress.XtraBars.BarStaticItem();
            this.barProgressItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barProgressCancel = new DevExpress.XtraBars.BarButtonItem();
            this.barMain = new DevExpress.XtraBars.Bar();
            this.barSubItemFile = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemStartWizard = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOpen = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSave = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSaveAs = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemCreateSnapshot = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemRecentFiles = new DevExpress.XtraBars.BarSubItem();
            this.barLinkContainerRecent = new DevExpress.XtraBars.BarLinkContainerItem();
            this.barButtonItemExit = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemView = new DevExpress.XtraBars.BarSubItem();
            this.barSubItemFilterEx = new DevExpress.XtraBars.BarSubItem();
            this.barCheckItemFEquals = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemFDifferent = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemFMissing = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemFAdditional = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonItemSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItemTables = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemViews = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemFunctions = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemProcedures = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemUsers = new DevExpress.XtraBars.BarCheckItem();
            this.barSubItemTools = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSynchronize = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemOptions = new DevExpress.XtraBars.BarButtonItem();
            this.barSubItemHelp = new DevExpress.XtraBars.BarSubItem();
            this.barButtonItemHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemAbout = new DevExpress.XtraBars.BarButtonItem();
            this.barToolbar = new DevExpress.XtraBars.Bar();
            this.barButtonItemCheckAll = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemHint = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemTriggers = new DevExpress.XtraBars.BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)(this.schemaComparePanelDC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerDC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // schemaComparePanelDC
            // 
            this.schemaComparePanelDC.CheckedAll = false;
            this.schemaComparePanelDC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schemaComparePanelDC.Location = new System.Drawing.Point(0, 44);
            this.schemaComparePanelDC.Name = "schemaComparePanelDC";
            this.schemaComparePanelDC.ProgressStatusCtrl = null;
            this.schemaComparePanelDC.Size = new System.Drawing.Size(648, 353);
            this.schemaComparePanelDC.TabIndex = 0;
            this.schemaComparePanelDC.UsedBy = WhoUseIt.MySQLSchemaCompare;
            // 
            // barManagerDC
            // 
            this.barManagerDC.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.BarStatus,
            this.barMain,
            this.barToolbar});
            this.barManagerDC.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            new DevExpress.XtraBars.BarManagerCategory("Main", new System.Guid("ecebd707-3a28-4209-8fcb-53af925ee965")),
            new DevExpress.XtraBars.BarManagerCategory("Status bar", new System.Guid("1fd44015-d53a-4cc0-908e-5b30230a4690")),
            new DevExpress.XtraBars.BarManagerCategory("Toolbar", new System.Guid("9e1267d0-2d87-4dbe-b4d9-3bdd5901ab54"))});
            this.barManagerDC.DockControls.Add(this.barDockControlTop);
            this.barManagerDC.DockControls.Add(this.barDockControlBottom);
            this.barManagerDC.DockControls.Add(this.barDockControlLeft);
            this.barManagerDC.DockControls.Add(this.barDockControlRight);
            this.barManagerDC.Form = this;
            this.barManagerDC.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItemStartWizard,
            this.barSubItemFile,
            this.barStaticItemState,
            this.barSubItemTools,
            this.barSubItemHelp,
            this.barButtonItemOpen,
            this.barButtonItemSave,
            this.barButtonItemRefresh,
            this.barButtonItemCheckAll,
            this.barButtonItemSynchronize,
            this.barStaticItemConnection1,
            this.barStaticItemConnection2,
            this.barButtonItemAbout,
            this.barButtonItemSaveAs,
            this.barSubItemRecentFiles,
            this.barButtonItemExit,
            this.barButtonItemOptions,
            this.barButtonItemHelp,
            this.barProgressItem,
            this.barProgressCancel,
            this.barLinkContainerRecent,
            this.barSubItemFilterEx,
            this.barCheckItemFEquals,
            this.barCheckItemFDifferent,
            this.barCheckItemFMissing,
            this.barCheckItemFAdditional,
            this.barSubItemView,
            this.barButtonItemSelectAll,
            this.barCheckItemTables,
            this.barCheckItemViews,
            this.barCheckItemFunctions,
            this.barCheckItemProcedures,
            this.barCheckItemTriggers,
            this.barCheckItemUsers,
            this.barButtonItemCreateSnapshot,
            this.barButtonItem1,
            this.barButtonItemHint,
            this.barStaticItemHint,
            this.barCheckItem1});
            this.barManagerDC.MainMenu = this.barMain;
            this.barManagerDC.MaxItemId = 44;
            this.barManagerDC.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
            this.barManagerDC.StatusBar = this.BarStatus;
            this.barManagerDC.HighlightedLinkChanged += new DevExpress.XtraBars.HighlightedLinkChangedEventHandler(this.barManagerDC_HighlightedLinkChanged);
            // 
            // BarStatus
            // 
            this.BarStatus.BarName = "StatusBar";
            this.BarStatus.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.BarStatus.DockCol = 0;
            this.BarStatus.DockRow = 0;
            this.BarStatus.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.BarStatus.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemState),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barStaticItemConnection1, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barStaticItemConnection2, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItemHint),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barProgressItem, "", false, true, true, 123),
            new DevExpress.XtraBars.LinkPersistInfo(this.barProgressCancel)});
            this.BarStatus.OptionsBar.AllowQuickCustomization = false;
            this.BarStatus.OptionsBar.DrawDragBorder = false;
            this.BarStatus.OptionsBar.UseWholeRow = true;
            this.BarStatus.Text = "StatusBar";
            // 
            // barStaticItemState
            // 
            this.barStaticItemState.Caption = "Ready";
            this.barStaticItemState.Id = 2;
            this.barStaticItemState.Name = "barStaticItemState";
            this.barStaticItemState.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItemConnection1
            // 
            this.barStaticItemConnection1.Caption = "No connection";
            this.barStaticItemConnection1.Id = 10;
            this.barStaticItemConnection1.ImageIndex = 67;
            this.barStaticItemConnection1.Name = "barStaticItemConnection1";
            this.barStaticItemConnection1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItemConnection2
            // 
            this.barStaticItemConnection2.Caption = "No connection";
            this.barStaticItemConnection2.Id = 11;
            this.barStaticItemConnection2.ImageIndex = 68;
            this.barStaticItemConnection2.Name = "barStaticItemConnection2";
            this.barStaticItemConnection2.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barStaticItemHint
            // 
            this.barStaticItemHint.Id = 41;
            this.barStaticItemHint.Name = "barStaticItemHint";
            this.barStaticItemHint.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barProgressItem
            // 
            this.barProgressItem.AutoFillWidth = true;
            this.barProgressItem.Caption = "barProgressItem";
            this.barProgressItem.Edit = this.repositoryItemProgressBar1;
            this.barProgressItem.EditValue = 0;
            this.barProgressItem.Id = 18;
            this.barProgressItem.Name = "barProgressItem";
            this.barProgressItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            // 
            // barProgressCancel
            // 
            this.barProgressCancel.Caption = "Cancel";
            this.barProgressCancel.Enabled = false;
            this.barProgressCancel.Id = 19;
            this.barProgressCancel.Name = "barProgressCancel";
            this.barProgressCancel.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barMain
            // 
            this.barMain.BarName = "MainMenu";
            this.barMain.DockCol = 0;
            this.barMain.DockRow = 0;
            this.barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemView),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemTools),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemHelp)});
            this.barMain.OptionsBar.MultiLine = true;
            this.barMain.OptionsBar.UseWholeRow = true;
            this.barMain.Text = "MainMenu";
            // 
            // barSubItemFile
            // 
            this.barSubItemFile.Caption = "&File";
            this.barSubItemFile.CategoryGuid = new System.Guid("ecebd707-3a28-4209-8fcb-53af925ee965");
            this.barSubItemFile.Id = 1;
            this.barSubItemFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStartWizard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSave, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSaveAs),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCreateSnapshot, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemRecentFiles, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemExit, true)});
            this.barSubItemFile.Name = "barSubItemFile";
            // 
            // barButtonItemStartWizard
            // 
            this.barButtonItemStartWizard.Caption = "&New Compare...";
            this.barButtonItemStartWizard.CategoryGuid = new System.Guid("ecebd707-3a28-4209-8fcb-53af925ee965");
            this.barButtonItemStartWizard.Hint = "Create a new comparison";
            this.barButtonItemStartWizard.Id = 0;
            this.barButtonItemStartWizard.ImageIndex = 11;
            this.barButtonItemStartWizard.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
            this.barButtonItemStartWizard.Name = "barButtonItemStartWizard";
            this.barButtonItemStartWizard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemStartWizard_ItemClick);
            // 
            // barButtonItemOpen
            // 
            this.barButtonItemOpen.Caption = "&Open...";
            this.barButtonItemOpen.Hint = "Open a saved project";
            this.barButtonItemOpen.Id = 5;
            this.barButtonItemOpen.ImageIndex = 15;
            this.barButtonItemOpen.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            this.barButtonItemOpen.Name = "barButtonItemOpen";
            this.barButtonItemOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOpen_ItemClick);
            // 
            // barButtonItemSave
            // 
            this.barButtonItemSave.Caption = "&Save";
            this.barButtonItemSave.Hint = "Save the current project";
            this.barButtonItemSave.Id = 6;
            this.barButtonItemSave.ImageIndex = 14;
            this.barButtonItemSave.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            this.barButtonItemSave.Name = "barButtonItemSave";
            this.barButtonItemSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSave_ItemClick);
            // 
            // barButtonItemSaveAs
            // 
            this.barButtonItemSaveAs.Caption = "Save &As...";
            this.barButtonItemSaveAs.Id = 13;
            this.barButtonItemSaveAs.Name = "barButtonItemSaveAs";
            this.barButtonItemSaveAs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSaveAs_ItemClick);
            // 
            // barButtonItemCreateSnapshot
            // 
            this.barButtonItemCreateSnapshot.Caption = "&Create Snapshot...";
            this.barButtonItemCreateSnapshot.Id = 38;
            this.barButtonItemCreateSnapshot.Name = "barButtonItemCreateSnapshot";
            this.barButtonItemCreateSnapshot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCreateSnapshot_ItemClick);
            // 
            // barSubItemRecentFiles
            // 
            this.barSubItemRecentFiles.Caption = "&Recent files";
            this.barSubItemRecentFiles.Id = 14;
            this.barSubItemRecentFiles.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barLinkContainerRecent)});
            this.barSubItemRecentFiles.Name = "barSubItemRecentFiles";
            // 
            // barLinkContainerRecent
            // 
            this.barLinkContainerRecent.Caption = "Recent items";
            this.barLinkContainerRecent.Id = 20;
            this.barLinkContainerRecent.Name = "barLinkContainerRecent";
            // 
            // barButtonItemExit
            // 
            this.barButtonItemExit.Caption = "&Exit";
            this.barButtonItemExit.Id = 15;
            this.barButtonItemExit.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
            this.barButtonItemExit.Name = "barButtonItemExit";
            this.barButtonItemExit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExit_ItemClick);
            // 
            // barSubItemView
            // 
            this.barSubItemView.Caption = "Fi&lter";
            this.barSubItemView.Id = 31;
            this.barSubItemView.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemFilterEx),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSelectAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemTables),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemViews),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemFunctions),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemProcedures),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemTriggers),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemUsers)});
            this.barSubItemView.Name = "barSubItemView";
            // 
            // barSubItemFilterEx
            // 
            this.barSubItemFilterEx.Caption = "F&ilter";
            this.barSubItemFilterEx.Hint = "Filter items by...";
            this.barSubItemFilterEx.Id = 21;
            this.barSubItemFilterEx.ImageIndex = 12;
            this.barSubItemFilterEx.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemFEquals),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemFDifferent),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemFMissing),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemFAdditional)});
            this.barSubItemFilterEx.Name = "barSubItemFilterEx";
            this.barSubItemFilterEx.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // barCheckItemFEquals
            // 
            this.barCheckItemFEquals.Caption = "&Equals";
            this.barCheckItemFEquals.CloseSubMenuOnClick = false;
            this.barCheckItemFEquals.Id = 27;
            this.barCheckItemFEquals.ImageIndex = 1;
            this.barCheckItemFEquals.ImageIndexDisabled = 1;
            this.barCheckItemFEquals.Name = "barCheckItemFEquals";
            // 
            // barCheckItemFDifferent
            // 
            this.barCheckItemFDifferent.Caption = "&Different";
            this.barCheckItemFDifferent.CloseSubMenuOnClick = false;
            this.barCheckItemFDifferent.Id = 28;
            this.barCheckItemFDifferent.ImageIndex = 3;
            this.barCheckItemFDifferent.ImageIndexDisabled = 3;
            this.barCheckItemFDifferent.Name = "barCheckItemFDifferent";
            // 
            // barCheckItemFMissing
            // 
            this.barCheckItemFMissing.Caption = "&Missing";
            this.barCheckItemFMissing.CloseSubMenuOnClick = false;
            this.barCheckItemFMissing.Id = 29;
            this.barCheckItemFMissing.ImageIndex = 4;
            this.barCheckItemFMissing.ImageIndexDisabled = 4;
            this.barCheckItemFMissing.Name = "barCheckItemFMissing";
            // 
            // barCheckItemFAdditional
            // 
            this.barCheckItemFAdditional.Caption = "&Additional";
            this.barCheckItemFAdditional.CloseSubMenuOnClick = false;
            this.barCheckItemFAdditional.Id = 30;
            this.barCheckItemFAdditional.ImageIndex = 2;
            this.barCheckItemFAdditional.ImageIndexDisabled = 2;
            this.barCheckItemFAdditional.Name = "barCheckItemFAdditional";
            // 
            // barButtonItemSelectAll
            // 
            this.barButtonItemSelectAll.Caption = "Select all";
            this.barButtonItemSelectAll.Id = 32;
            this.barButtonItemSelectAll.Name = "barButtonItemSelectAll";
            // 
            // barCheckItemTables
            // 
            this.barCheckItemTables.Caption = "Tables";
            this.barCheckItemTables.CloseSubMenuOnClick = false;
            this.barCheckItemTables.Id = 33;
            this.barCheckItemTables.ImageIndex = 49;
            this.barCheckItemTables.ImageIndexDisabled = 49;
            this.barCheckItemTables.Name = "barCheckItemTables";
            // 
            // barCheckItemViews
            // 
            this.barCheckItemViews.Caption = "Views";
            this.barCheckItemViews.CloseSubMenuOnClick = false;
            this.barCheckItemViews.Id = 34;
            this.barCheckItemViews.ImageIndex = 61;
            this.barCheckItemViews.ImageIndexDisabled = 61;
            this.barCheckItemViews.Name = "barCheckItemViews";
            // 
            // barCheckItemFunctions
            // 
            this.barCheckItemFunctions.Caption = "Functions";
            this.barCheckItemFunctions.CloseSubMenuOnClick = false;
            this.barCheckItemFunctions.Id = 35;
            this.barCheckItemFunctions.ImageIndex = 29;
            this.barCheckItemFunctions.ImageIndexDisabled = 29;
            this.barCheckItemFunctions.Name = "barCheckItemFunctions";
            // 
            // barCheckItemProcedures
            // 
            this.barCheckItemProcedures.Caption = "Procedures";
            this.barCheckItemProcedures.CloseSubMenuOnClick = false;
            this.barCheckItemProcedures.Id = 36;
            this.barCheckItemProcedures.ImageIndex = 45;
            this.barCheckItemProcedures.ImageIndexDisabled = 45;
            this.barCheckItemProcedures.Name = "barCheckItemProcedures";
            // 
            // barCheckItemUsers
            // 
            this.barCheckItemUsers.Caption = "Users";
            this.barCheckItemUsers.CloseSubMenuOnClick = false;
            this.barCheckItemUsers.Id = 37;
            this.barCheckItemUsers.ImageIndex = 57;
            this.barCheckItemUsers.ImageIndexDisabled = 57;
            this.barCheckItemUsers.Name = "barCheckItemUsers";
            this.barCheckItemUsers.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // barSubItemTools
            // 
            this.barSubItemTools.Caption = "&Tools";
            this.barSubItemTools.Id = 3;
            this.barSubItemTools.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSynchronize),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOptions)});
            this.barSubItemTools.Name = "barSubItemTools";
            // 
            // barButtonItemRefresh
            // 
            this.barButtonItemRefresh.Caption = "Refresh";
            this.barButtonItemRefresh.Hint = "Refresh current connections and rebuild tree";
            this.barButtonItemRefresh.Id = 7;
            this.barButtonItemRefresh.ImageIndex = 17;
            this.barButtonItemRefresh.Name = "barButtonItemRefresh";
            this.barButtonItemRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRefresh_ItemClick);
            // 
            // barButtonItemSynchronize
            // 
            this.barButtonItemSynchronize.Caption = "Synchroni&ze";
            this.barButtonItemSynchronize.Hint = "Start the synchronization wizard";
            this.barButtonItemSynchronize.Id = 9;
            this.barButtonItemSynchronize.ImageIndex = 13;
            this.barButtonItemSynchronize.Name = "barButtonItemSynchronize";
            this.barButtonItemSynchronize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSynchronize_ItemClick);
            // 
            // barButtonItemOptions
            // 
            this.barButtonItemOptions.Caption = "Options";
            this.barButtonItemOptions.Id = 16;
            this.barButtonItemOptions.ImageIndex = 16;
            this.barButtonItemOptions.Name = "barButtonItemOptions";
            this.barButtonItemOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOptions_ItemClick);
            // 
            // barSubItemHelp
            // 
            this.barSubItemHelp.Caption = "&Help";
            this.barSubItemHelp.Id = 4;
            this.barSubItemHelp.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAbout)});
            this.barSubItemHelp.Name = "barSubItemHelp";
            // 
            // barButtonItemHelp
            // 
            this.barButtonItemHelp.Caption = "&Help";
            this.barButtonItemHelp.Id = 17;
            this.barButtonItemHelp.ImageIndex = 18;
            this.barButtonItemHelp.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.barButtonItemHelp.Name = "barButtonItemHelp";
            // 
            // barButtonItemAbout
            // 
            this.barButtonItemAbout.Caption = "About...";
            this.barButtonItemAbout.Id = 12;
            this.barButtonItemAbout.Name = "barButtonItemAbout";
            this.barButtonItemAbout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAbout_ItemClick);
            // 
            // barToolbar
            // 
            this.barToolbar.BarName = "Toolbar";
            this.barToolbar.DockCol = 0;
            this.barToolbar.DockRow = 1;
            this.barToolbar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barToolbar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemStartWizard),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemSave),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSubItemFilterEx, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCheckAll),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.barButtonItemSynchronize, "", true, true, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph)});
            this.barToolbar.Text = "Toolbar";
            // 
            // barButtonItemCheckAll
            // 
            this.barButtonItemCheckAll.Caption = "ChechAll";
            this.barButtonItemCheckAll.Hint = "Check/uncheck all nodes ";
            this.barButtonItemCheckAll.Id = 8;
            this.barButtonItemCheckAll.ImageIndex = 65;
            this.barButtonItemCheckAll.Name = "barButtonItemCheckAll";
            this.barButtonItemCheckAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCheckAll_ItemClick);
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "-";
            this.barButtonItem1.Id = 39;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItemHint
            // 
            this.barButtonItemHint.Caption = "barButtonItem2";
            this.barButtonItemHint.Id = 40;
            this.barButtonItemHint.Name = "barButtonItemHint";
            // 
            // barCheckItem1
            // 
            this.barCheckItem1.Caption = "barCheckItem1";
            this.barCheckItem1.Id = 42;
            this.barCheckItem1.Name = "barCheckItem1";
            // 
            // barCheckItemTriggers
            // 
            this.barCheckItemTriggers.Caption = "Triggers";
            this.barCheckItemTriggers.CloseSubMenuOnClick = false;
            this.barCheckItemTriggers.Id = 43;
            this.barCheckItemTriggers.ImageIndex = 53;
            this.barCheckItemTriggers.ImageIndexDisabled = 53;
            this.barCheckItemTriggers.Name = "barCheckItemTriggers";
            // 
            // SchemaCompareMain
            // 
            this.Controls.Add(this.schemaComparePanelDC);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "SchemaCompareMain";
            this.Size = new System.Drawing.Size(648, 416);
            ((System.ComponentModel.ISupportInitialize)(this.schemaComparePanelDC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManagerDC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region properties

        /// <summary>
        /// Like the other Could* properties, the setter only stores the value and raises no event.
        /// The bar items are enabled directly in schemaComparePanelDC_StateChanged.
        /// </summary>
        public bool CouldRefresh
        {
            get
            {
                return m_CouldRefresh;
            }

            set
            {
                if (m_CouldRefresh != value)
                {
                    m_CouldRefresh = value;
                }
            }
        }

        public bool CouldCheck
        {
            get
            {
                return m_CouldCheck;
            }

            set
            {
                if (m_CouldCheck != value)
                {
                    m_CouldCheck = value;
                }
            }
        }

        public bool CouldSynchronize
        {
            get
            {
                return m_CouldSynchronize;
            }

            set
            {
                if (m_CouldSynchronize != value)
                {
                    m_CouldSynchronize = value;
                }
            }
        }

        public bool CouldSave
        {
            get
            {
                return m_CouldSave;
            }

            set
            {
                if (m_CouldSave != value)
                {
                    m_CouldSave = value;
                }
            }
        }

        public bool CouldSaveAs
        {
            get
            {
                return m_CouldSaveAs;
            }

            set
            {
                if (m_CouldSaveAs != value)
                {
                    m_CouldSaveAs = value;
                }
            }
        }

        public bool CouldCreateNewProject
        {
            get
            {
                return m_CouldCreateNewProject;
            }

            set
            {
                if (m_CouldCreateNewProject != value)
                {
                    m_CouldCreateNewProject = value;
                }
            }
        }

        public bool CouldOpen
        {
            get
            {
                return m_CouldOpen;
            }

            set
            {
                if (m_CouldOpen != value)
                {
                    m_CouldOpen = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the hosted panel itself, seen through its comparison interface; every command
        /// and the filter go through it.
        /// </summary>
        public ISchemaCompare SchemaCompareIntf
        {
            get
            {
                return schemaComparePanelDC;
            }
        }

        /// <summary>
        /// MyInitializeComponent sets this from the panel's images and copies it to the bar manager
        /// once. Setting it later does not change barManagerDC.Images.
        /// </summary>
        public ImageList DCList
        {
            get
            {
                return m_DCList;
            }
            set
            {
                if (m_DCList != value)
                {
					m_DCList = value;
                }
            }
        }
        /// <summary>
        /// Stored on the panel; the designer code sets it to the value the panel needs in this
        /// control.
        /// </summary>
        public WhoUseIt UsedBy
        {
            get
            {
                return schemaComparePanelDC.UsedBy;
            }
            set
            {
                if (schemaComparePanelDC.UsedBy != value)
                {
                    schemaComparePanelDC.UsedBy = value;
                }
            }
        }

        /// <summary>
        /// Handlers are attached to the panel's event directly, so this control keeps no list of
        /// its own.
        /// </summary>
        public event ScriptMyGeneratedEventHandler ScriptGenerated
        {
            add
            {
                schemaComparePanelDC.ScriptGenerated += value;
            }
            remove
            {
                schemaComparePanelDC.ScriptGenerated -= value;
            }
        }

        public event Quest.Compare.General.UI.HelpEventHandlerAdv HelpActivated
        {
            add
            {
                schemaComparePanelDC.HelpActivated += value;
            }
            remove
            {
                schemaComparePanelDC.HelpActivated -= value;
            }
        }

        public event Quest.Compare.General.UI.ProjectChangedEventHandler ProjectModified
        {
            add
            {
                schemaComparePanelDC.ProjectModified += value;
            }
            remove
            {
                schemaComparePanelDC.ProjectModified -= value;
            }
        }

        /// <summary>
        /// Hides the main menu and toolbar and forwards the same request to the panel. It also
        /// turns off customization and the toolbars popup; the status bar stays visible.
        /// </summary>
        public void PrepareMenuForTOAD()
        {
            barMain.Visible = false;
            barToolbar.Visible = false;
            SchemaCompareIntf.PrepareMenuForTOAD();
            barManagerDC.AllowCustomization = false;
            barManagerDC.AllowShowToolbarsPopup = false;
        }

        private int FilterUpdating
        {
            get
            {
                return m_FilterUpdating;
            }
            set
            {
                m_FilterUpdating = value;
            }
        }

        #region connection info
        /// <summary>
        /// Server must be non-null. For a non-fake connection it must also implement
        /// IFullNamedObject, or the cast throws. Example: a full name of "srv" with current
        /// database "shop" gives "srv.shop". A fake connection gives the database name followed by
        /// the snapshot suffix.
        /// </summary>
        public static string GetFullDBName(ICNSNode Server)
        {
            if (Server.Connection.Parameters.IsFake)
            {
                return Server.Connection.Parameters.CurrentDB + My_UI_Main_Snapshot;
            }
            else
            {
                return ((IFullNamedObject)Server).FullName + "." + Server.Connection.Parameters.CurrentDB;
            }
        }
        #endregion

        private BarButtonItem barButtonItemHint;
        private BarStaticItem barStaticItemHint;
        private BarCheckItem barCheckItem1;
        private BarCheckItem barCheckItemTriggers;

        /// <summary>
        /// Mirrors the hint of the hovered bar link in the status bar and hides the hint item when
        /// no link is highlighted.
        /// </summary>
        private void barManagerDC_HighlightedLinkChanged(object sender, HighlightedLinkChangedEventArgs e)
        {
            if (e.Link != null)
            {
                barStaticItemHint.Caption = e.Link.Item.Hint;
                barStaticItemHint.Visibility = BarItemVisibility.Always;
            }
            else
            {
                barStaticItemHint.Caption = string.Empty;
                barStaticItemHint.Visibility = BarItemVisibility.Never;
            }
        }
    }
}
