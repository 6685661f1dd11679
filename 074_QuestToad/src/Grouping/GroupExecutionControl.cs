/*
 * Shows the connections of one group as a checkbox tree, lets the user tick connections or, in
 * database mode, single schemas below them, and runs an editor script against the ticked targets
 * through GroupExecuteEngine. Choosing a group rebuilds the tree from hierarchy Node tags.
 * Expanding a connection in database mode connects and appends a null-tagged schemas node with
 * ObjectTrl children. ExecuteScript turns ticked nodes into engine targets mapped back to tree
 * nodes; the engine's Status and Finished events fill the status columns and the per-node results
 * that DisplayScriptResults shows or merges in the editor. Selection round-trips through the
 * SelectedTargets XML, and a background thread can feed files into the editor one by one; the Load
 * handler creates the engine and dictionaries, so it must run before CurrentGroup or
 * SelectedTargets are set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Threading;

using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

using Quest.FastData;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Exceptions;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Controls;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Editor;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Grouping
{
	/// <summary>
	/// This control has the haneling for group executes which previously
	/// was done with a standard dialog. Embedding it in a control allows
	/// it to be a user control editor instead.
	/// </summary>
	public sealed class GroupExecutionControl : BaseUserImageListControl, 
		IConnectionEventSink, IConnectionHierarchyEventSink
	{
		// members
		private Dictionary<DevExpress.XtraTreeList.Nodes.TreeListNode, List<string>> checkMarkQueue = new Dictionary<DevExpress.XtraTreeList.Nodes.TreeListNode, List<string>>();
		/// <summary>
		/// Cleared only by HideDatabasesButton and read only when the toolbar visibility is
		/// rebuilt, so it must be set before that rebuild to take effect.
		/// </summary>
		private bool _showBarCheckItemShowDatabases = true;
		/// <summary>
		/// Same pattern as the databases flag, for the merge toggle.
		/// </summary>
		private bool _showBarCheckItemMergeResultSets = true;
        /// <summary>
        /// Pending background connections keyed by connector, each mapped to the connection tree
        /// node that asked for it. PopulateDatabases adds an entry and BackGroundConnector_Done
        /// removes it, and GetTargetList waits until this map is empty before reading schemas.
        /// </summary>
        private Dictionary<Db.Provider.BackgroundConnector, DevExpress.XtraTreeList.Nodes.TreeListNode> backgroundConnectors = new Dictionary<Db.Provider.BackgroundConnector, DevExpress.XtraTreeList.Nodes.TreeListNode>();

        private System.ComponentModel.IContainer components;
        private GroupSelectionControl groupSelectionControl1;
        private Quest.Toad.TreeList.ToadTreeList connTree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn connectionColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn statusTextColumn;
        private DevExpress.XtraTreeList.Columns.TreeListColumn statusValueColumn;
        private DevExpress.XtraEditors.PanelControl panelFiltering;
        private DevExpress.XtraEditors.ButtonEdit filterButtonEdit;
        private DevExpress.XtraEditors.PanelControl panelForAllControls;
        private DevExpress.XtraEditors.PanelControl panelCurrentGroup;
        private BarManager barManager1;
        private Bar bar1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarCheckItem barCheckItemEnable;
        private BarCheckItem barCheckItemShowDatabases;
        private BarCheckItem barCheckItemMergeResultSets;
        private BarCheckItem barCheckItemSelectedNodesOnly;
        private BarButtonItem barButtonItemOpenFilesDialog;
		/// <summary>
		/// Root hierarchy node of the tree; GetSchemaLabel and ToXml dereference it, so it must be
		/// non-null whenever they run.
		/// </summary>
		private Node currentGroupNode;
		/// <summary>
		/// Created in the Load handler; its Status and Finished events drive all status updates
		/// during a run.
		/// </summary>
		private GroupExecuteEngine engine;
		private bool allowEnable;
		/// <summary>
		/// Rebuilt by every GetTargetList call. Engine events look targets up with the indexer, so
		/// an event for a target not in the current list throws.
		/// </summary>
		private Dictionary<IGroupExecuteTarget, TreeListNode> targetToTreeNode;
		/// <summary>
		/// Filled by ExecutionFinished with Add, so each node may finish only once per run. It is
		/// cleared at the start of each run and whenever the group changes.
		/// </summary>
		private Dictionary<TreeListNode, List<CommandResult>> treeNodeToResults;
        /// <summary>
        /// Default schema of each connection node, saved when its schemas are fetched.
        /// SetCheckedChildNodes uses it to tick only that schema when a connection is checked.
        /// </summary>
        private Dictionary<TreeListNode, string> treeNodeDefaultSchema;
		private EditorForm activeEditor; // only available during execution
		private GroupExecuteStatus status; // any time
		/// <summary>
		/// Number of targets still running. GetTargetList sets it and ExecutionFinished lowers it;
		/// at zero the UI is re-enabled.
		/// </summary>
		private int executionCount; // only available during execution
		/// <summary>
		/// Success count shown in the status column footer; ClearStatusColumn resets it to zero.
		/// </summary>
		private int totalSuccesses; // only available during execution
		/// <summary>
		/// Trimmed text of the filter box; null or empty means no text filter.
		/// </summary>
		private string filter;
		private bool disposed;
		/// <summary>
		/// True while ExecuteFiles runs; it also stops a second ExecuteFiles call from starting its
		/// loop.
		/// </summary>
		private bool filesExecutionMode;
        /// <summary>
        /// Set by ExecuteScript whenever a run does not start or fails, which ends the file loop.
        /// </summary>
        private bool breakFilesExecution;
        /// <summary>
        /// Set by ExecutionFinished when the last target of a run finishes, which lets the file
        /// loop go on to the next file.
        /// </summary>
        private bool filesExecutionFilePassed;
        private Thread filesExecutionThread;
        /// <summary>
        /// File list kept between openings of the files dialog.
        /// </summary>
        private IList<string> groupExecuteFiles;
		private bool modified = false;
		/// <summary>
		/// Key into the component's Events list for the GroupExecuteEnabledChanged handlers.
		/// </summary>
		private static readonly object groupExecuteEnabledChanged = new object();

		/// <summary>
		/// constructor
		/// </summary>
		public GroupExecutionControl()
		{
            // Designer setup comes first, so the toolbar items exist before the freeware check
            // below touches them.
            InitializeComponent();

            // In freeware editions the enable toggle is greyed out and allowEnable stays false,
            // and the AllowEnable setter ignores later changes as well.
            if (MapValidation.IsValidFreeware(Quest.Toad.Util.Global.CurrentConnection) || MapValidation.IsSybaseFreeware())
            {
                barCheckItemEnable.Enabled = false;
            }
            else
            {
                allowEnable = true;
            }
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout code. The handlers wired here for check, expand, filter, focus and
		/// custom draw events are the entry points for most of the logic below.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupExecutionControl));
			DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
			this.connTree = new Quest.Toad.TreeList.ToadTreeList();
			this.connectionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.statusTextColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.statusValueColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.groupSelectionControl1 = new GroupSelectionControl();
			this.panelFiltering = new DevExpress.XtraEditors.PanelControl();
			this.filterButtonEdit = new DevExpress.XtraEditors.ButtonEdit();
			this.panelForAllControls = new DevExpress.XtraEditors.PanelControl();
			this.panelCurrentGroup = new DevExpress.XtraEditors.PanelControl();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barCheckItemEnable = new DevExpress.XtraBars.BarCheckItem();
			this.barCheckItemShowDatabases = new DevExpress.XtraBars.BarCheckItem();
			this.barCheckItemSelectedNodesOnly = new DevExpress.XtraBars.BarCheckItem();
			this.barCheckItemMergeResultSets = new DevExpress.XtraBars.BarCheckItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barButtonItemOpenFilesDialog = new DevExpress.XtraBars.BarButtonItem();
			((ISupportInitialize)(this.connTree)).BeginInit();
			((ISupportInitialize)(this.groupSelectionControl1.Properties)).BeginInit();
			((ISupportInitialize)(this.panelFiltering)).BeginInit();
			this.panelFiltering.SuspendLayout();
			((ISupportInitialize)(this.filterButtonEdit.Properties)).BeginInit();
			((ISupportInitialize)(this.panelForAllControls)).BeginInit();
			this.panelForAllControls.SuspendLayout();
			((ISupportInitialize)(this.panelCurrentGroup)).BeginInit();
			this.panelCurrentGroup.SuspendLayout();
			((ISupportInitialize)(this.barManager1)).BeginInit();
			this.SuspendLayout();
			// 
			// connTree
			// 
			resources.ApplyResources(this.connTree, "connTree");
			this.connTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.connectionColumn,
				this.statusTextColumn,
				this.statusValueColumn});
			this.globalImageListManager.SetGlobalImages(this.connTree, new string[] {
				"SelectImageList",
				"ColumnsImageList"});
			this.helpTopicProvider.SetHelpFile(this.connTree, "");
			this.helpTopicProvider.SetHelpTopic(this.connTree, "");
			this.connTree.Name = "connTree";
			this.connTree.OptionsBehavior.AllowIncrementalSearch = true;
			this.connTree.OptionsBehavior.AllowIndeterminateCheckState = true;
			this.connTree.OptionsBehavior.AutoChangeParent = false;
			this.connTree.OptionsBehavior.AutoNodeHeight = false;
			this.connTree.OptionsBehavior.AutoSelectAllInEditor = false;
			this.connTree.OptionsBehavior.CloseEditorOnLostFocus = false;
			this.connTree.OptionsBehavior.Editable = false;
			this.connTree.OptionsBehavior.EnableFiltering = true;
			this.connTree.OptionsBehavior.KeepSelectedOnClick = false;
			this.connTree.OptionsBehavior.MoveOnEdit = false;
			this.connTree.OptionsMenu.EnableColumnMenu = false;
			this.connTree.OptionsMenu.EnableFooterMenu = false;
			this.connTree.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.connTree.OptionsView.ShowCheckBoxes = true;
			this.connTree.OptionsView.ShowFocusedFrame = false;
			this.connTree.OptionsView.ShowHorzLines = false;
			this.connTree.OptionsView.ShowIndicator = false;
			this.connTree.OptionsView.ShowSummaryFooter = true;
			this.connTree.OptionsView.ShowVertLines = false;
			this.connTree.ToolTipController = this.toolTip;
			this.connTree.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.connTree.GetCustomSummaryValue += new DevExpress.XtraTreeList.GetCustomSummaryValueEventHandler(this.connTree_GetCustomSummaryValue);
			this.connTree.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.connTree_BeforeExpand);
			this.connTree.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.connTree_AfterExpand);
			this.connTree.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.connTree_AfterCollapse);
			this.connTree.BeforeCheckNode += new DevExpress.XtraTreeList.CheckNodeEventHandler(this.connTree_BeforeCheckNode);
			this.connTree.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.connTree_AfterCheckNode);
			this.connTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.connTree_FocusedNodeChanged);
			this.connTree.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.connTree_CustomDrawNodeCell);
			this.connTree.CustomDrawNodeIndent += new DevExpress.XtraTreeList.CustomDrawNodeIndentEventHandler(this.connTree_CustomDrawNodeIndent);
			this.connTree.FilterNode += new DevExpress.XtraTreeList.FilterNodeEventHandler(this.connTree_FilterNode);
			// 
			// connectionColumn
			// 
			resources.ApplyResources(this.connectionColumn, "connectionColumn");
			this.connectionColumn.FieldName = "connectionColumn";
			this.connectionColumn.Name = "connectionColumn";
			this.connectionColumn.OptionsColumn.AllowMove = false;
			this.connectionColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.connectionColumn.OptionsColumn.AllowSort = false;
			this.connectionColumn.OptionsColumn.ReadOnly = true;
			this.connectionColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// statusTextColumn
			// 
			resources.ApplyResources(this.statusTextColumn, "statusTextColumn");
			this.statusTextColumn.FieldName = "statusTextColumn";
			this.statusTextColumn.Name = "statusTextColumn";
			this.statusTextColumn.OptionsColumn.AllowMove = false;
			this.statusTextColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.statusTextColumn.OptionsColumn.AllowSort = false;
			this.statusTextColumn.OptionsColumn.FixedWidth = true;
			this.statusTextColumn.OptionsColumn.ReadOnly = true;
			this.statusTextColumn.OptionsColumn.ShowInCustomizationForm = false;
			this.statusTextColumn.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
			// 
			// statusValueColumn
			// 
			resources.ApplyResources(this.statusValueColumn, "statusValueColumn");
			this.statusValueColumn.FieldName = "statusValueColumn";
			this.statusValueColumn.Name = "statusValueColumn";
			this.statusValueColumn.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// groupSelectionControl1
			// 
			resources.ApplyResources(this.groupSelectionControl1, "groupSelectionControl1");
			this.helpTopicProvider.SetHelpFile(this.groupSelectionControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.groupSelectionControl1, "");
			this.groupSelectionControl1.Name = "groupSelectionControl1";
			this.groupSelectionControl1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("groupSelectionControl1.Properties.Buttons"))))});
			this.groupSelectionControl1.SinglePlatform = false;
			this.groupSelectionControl1.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.groupSelectionControl1_CloseUp);
			// 
			// panelFiltering
			// 
			this.panelFiltering.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelFiltering.Controls.Add(this.filterButtonEdit);
			resources.ApplyResources(this.panelFiltering, "panelFiltering");
			this.helpTopicProvider.SetHelpFile(this.panelFiltering, "");
			this.helpTopicProvider.SetHelpTopic(this.panelFiltering, "");
			this.panelFiltering.Name = "panelFiltering";
			// 
			// filterButtonEdit
			// 
			resources.ApplyResources(this.filterButtonEdit, "filterButtonEdit");
			this.helpTopicProvider.SetHelpFile(this.filterButtonEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.filterButtonEdit, "");
			this.filterButtonEdit.Name = "filterButtonEdit";
			this.filterButtonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("filterButtonEdit.Properties.Buttons"))), resources.GetString("filterButtonEdit.Properties.Buttons1"), ((int)(resources.GetObject("filterButtonEdit.Properties.Buttons2"))), ((bool)(resources.GetObject("filterButtonEdit.Properties.Buttons3"))), ((bool)(resources.GetObject("filterButtonEdit.Properties.Buttons4"))), ((bool)(resources.GetObject("filterButtonEdit.Properties.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("filterButtonEdit.Properties.Buttons6"))), ((System.Drawing.Image)(resources.GetObject("filterButtonEdit.Properties.Buttons7"))), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("filterButtonEdit.Properties.Buttons8"), resources.GetObject("filterButtonEdit.Properties.Buttons9"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("filterButtonEdit.Properties.Buttons10"))), ((bool)(resources.GetObject("filterButtonEdit.Properties.Buttons11"))))});
			this.filterButtonEdit.Properties.NullValuePrompt = resources.GetString("filterButtonEdit.Properties.NullValuePrompt");
			this.filterButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.filterButtonEdit_ButtonClick);
			this.filterButtonEdit.EditValueChanged += new System.EventHandler(this.filterButtonEdit_EditValueChanged);
			this.filterButtonEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.filterButtonEdit_KeyDown);
			// 
			// panelForAllControls
			// 
			this.panelForAllControls.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelForAllControls.Controls.Add(this.connTree);
			this.panelForAllControls.Controls.Add(this.panelFiltering);
			this.panelForAllControls.Controls.Add(this.panelCurrentGroup);
			resources.ApplyResources(this.panelForAllControls, "panelForAllControls");
			this.helpTopicProvider.SetHelpFile(this.panelForAllControls, "");
			this.helpTopicProvider.SetHelpTopic(this.panelForAllControls, "");
			this.panelForAllControls.Name = "panelForAllControls";
			// 
			// panelCurrentGroup
			// 
			this.panelCurrentGroup.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelCurrentGroup.Controls.Add(this.groupSelectionControl1);
			resources.ApplyResources(this.panelCurrentGroup, "panelCurrentGroup");
			this.helpTopicProvider.SetHelpFile(this.panelCurrentGroup, "");
			this.helpTopicProvider.SetHelpTopic(this.panelCurrentGroup, "");
			this.panelCurrentGroup.Name = "panelCurrentGroup";
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
				this.bar1});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.globalImageListManager.SetGlobalImages(this.barManager1, new string[] {
				"Images"});
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.barCheckItemEnable,
				this.barCheckItemShowDatabases,
				this.barCheckItemMergeResultSets,
				this.barCheckItemSelectedNodesOnly,
				this.barButtonItemOpenFilesDialog});
			this.barManager1.MaxItemId = 8;
			// 
			// bar1
			// 
			this.bar1.BarName = "Tools";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemEnable),
				new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemShowDatabases),
				new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemSelectedNodesOnly),
				new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemMergeResultSets),
				new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemOpenFilesDialog)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableClose = true;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// barCheckItemEnable
			// 
			resources.ApplyResources(this.barCheckItemEnable, "barCheckItemEnable");
			this.barCheckItemEnable.Id = 0;
			this.barCheckItemEnable.ImageIndex = 499;
			this.barCheckItemEnable.Name = "barCheckItemEnable";
			this.barCheckItemEnable.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
			this.barCheckItemEnable.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemEnable_CheckedChanged);
			// 
			// barCheckItemShowDatabases
			// 
			this.barCheckItemShowDatabases.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.barCheckItemShowDatabases, "barCheckItemShowDatabases");
			this.barCheckItemShowDatabases.Id = 2;
			this.barCheckItemShowDatabases.ImageIndex = 206;
			this.barCheckItemShowDatabases.Name = "barCheckItemShowDatabases";
			this.barCheckItemShowDatabases.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemShowDatabases_CheckedChanged);
			// 
			// barCheckItemSelectedNodesOnly
			// 
			this.barCheckItemSelectedNodesOnly.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.barCheckItemSelectedNodesOnly, "barCheckItemSelectedNodesOnly");
			this.barCheckItemSelectedNodesOnly.Id = 6;
			this.barCheckItemSelectedNodesOnly.ImageIndex = 572;
			this.barCheckItemSelectedNodesOnly.Name = "barCheckItemSelectedNodesOnly";
			this.barCheckItemSelectedNodesOnly.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemSelectedNodesOnly_CheckedChanged);
			// 
			// barCheckItemMergeResultSets
			// 
			this.barCheckItemMergeResultSets.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
			resources.ApplyResources(this.barCheckItemMergeResultSets, "barCheckItemMergeResultSets");
			this.barCheckItemMergeResultSets.Id = 3;
			this.barCheckItemMergeResultSets.ImageIndex = 55;
			this.barCheckItemMergeResultSets.Name = "barCheckItemMergeResultSets";
			this.barCheckItemMergeResultSets.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemMergeResultSets_CheckedChanged);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// barButtonItemOpenFilesDialog
			// 
			resources.ApplyResources(this.barButtonItemOpenFilesDialog, "barButtonItemOpenFilesDialog");
			this.barButtonItemOpenFilesDialog.Id = 7;
			this.barButtonItemOpenFilesDialog.ImageIndex = 5;
			this.barButtonItemOpenFilesDialog.Name = "barButtonItemOpenFilesDialog";
			this.barButtonItemOpenFilesDialog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOpenFilesDialog_ItemClick);
			// 
			// GroupExecutionControl
			// 
			this.Controls.Add(this.panelForAllControls);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "Editor\\Group_Execution_of_Scripts.htm");
			this.Name = "GroupExecutionControl";
			resources.ApplyResources(this, "$this");
			this.Load += new System.EventHandler(this.GroupExecutionControl_Load);
			((ISupportInitialize)(this.connTree)).EndInit();
			((ISupportInitialize)(this.groupSelectionControl1.Properties)).EndInit();
			((ISupportInitialize)(this.panelFiltering)).EndInit();
			this.panelFiltering.ResumeLayout(false);
			((ISupportInitialize)(this.filterButtonEdit.Properties)).EndInit();
			((ISupportInitialize)(this.panelForAllControls)).EndInit();
			this.panelForAllControls.ResumeLayout(false);
			((ISupportInitialize)(this.panelCurrentGroup)).EndInit();
			this.panelCurrentGroup.ResumeLayout(false);
			((ISupportInitialize)(this.barManager1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

        // clean up any resources being used
        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs once; the disposed flag makes a second Dispose skip the engine
            // disposal, the unsubscribing and the settings write.
            if (disposing)
            {
                if (!disposed)
                {
                    // The engine and dictionaries are null when Load never ran, for example in
                    // design mode.
                    if (engine != null)
                    {
                        engine.Dispose();
                    }

                    if (targetToTreeNode != null)
                    {
                        targetToTreeNode.Clear();
                    }
                    if (treeNodeToResults != null)
                    {
                        treeNodeToResults.Clear();
                    }

                    // Tree nodes are the dictionary keys, so they are dropped after the maps are
                    // cleared.
                    connTree.ClearNodes();

                    // Mirrors the subscriptions made in the Load handler, so no hierarchy or move
                    // events reach a disposed control.
                    Quest.Toad.Notification.NotificationManager.RemoveSubscriber(this);
                    Quest.Toad.Notification.NotificationManager.ConnectionBeforeMoveEvent -= new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionBeforeMoveEvent);
                    Quest.Toad.Notification.NotificationManager.ConnectionAfterMoveEvent -= new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionAfterMoveEvent);
                    
                    // persist grid-related settings
					EditorSettings.Instance.GroupExecuteMergeResults = barCheckItemMergeResultSets.Checked;

                    // The merge toggle was just written back to EditorSettings, which the Load
                    // handler reads to restore it next time.
                    disposed = true;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Current status
		/// </summary>
		internal GroupExecuteStatus Status
        {
			// Running between DisableUI and EnableUI, otherwise Idle.
			get { return status; }
        }
		
		/// <summary>
		/// Current Group of connections
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal Node CurrentGroup
		{
			get
			{
                return this.currentGroupNode;
			}
            set
            {
                // Only a real change rebuilds anything, which also makes re-selecting the same
                // group in the drop-down harmless.
                if (value != this.currentGroupNode)
                {
                    // The new group is stored before the labels are built because GetSchemaLabel
                    // reads currentGroupNode; a null value would fail there.
                    this.currentGroupNode = value;
                    // A filter typed for the old group is cleared.
                    this.filterButtonEdit.EditValue = null;
                    this.barCheckItemShowDatabases.Caption = Global.GetString(typeof(GroupExecutionControl), "{0}", GetSchemaLabel(false,true));
                    this.barCheckItemShowDatabases.Hint = Global.GetString(typeof(GroupExecutionControl), "Allow execution against individual {0}", GetSchemaLabel(true,true));
                    // All three maps use tree nodes as keys, and RefreshCurrentGroup is about to
                    // replace every node, so stale entries are dropped first.
                    treeNodeToResults.Clear();
                    targetToTreeNode.Clear();
                    treeNodeDefaultSchema.Clear();
                    RefreshCurrentGroup();
					// Keeps the drop-down showing the group, including when the change came from
					// code such as FromXml or a move event.
					this.groupSelectionControl1.CurrentGroup = this.currentGroupNode;
                    // Callers that set the group during loading reset the modified flag
                    // afterwards.
                    this.modified = true;
                }
            }
		}
		
		/// <summary>
		/// Takes the schema label from the TRL scheme of the group's provider. The plural is formed
		/// by appending s, so a label of Database with both flags set gives databases.
		/// </summary>
		private string GetSchemaLabel(bool lowercase, bool plural)
		{
			string connTrl = Db.Provider.ConnectionTrl(this.currentGroupNode.ConnectOptions);
			string parent = TrlParser.GetScheme(connTrl);
			string msg = TrlScheme.SchemeHandler(parent).SchemaLabel;
			if (lowercase)
            {
				msg = msg.ToLower();
            }
			if (plural)
            {
				msg = msg + "s";
            }
			return msg;
		}

		/// <summary>
		/// Current document
		/// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal EditorForm Editor
        {
			get { return activeEditor; }
        }

		/// <summary>
		/// Show or hide group execution support
		/// </summary>
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public bool GroupExecuteEnabled
		{
			get
			{
				// Backed directly by the toolbar check item, so setting it runs the CheckedChanged
				// handler, which updates images and raises GroupExecuteEnabledChanged.
				return this.barCheckItemEnable.Checked; 
			}
			set
			{
				this.barCheckItemEnable.Checked = value; 
			}

        }
		
		/// <summary>
		/// Raised when GroupExecuteEnabled property changes
		/// </summary>
		public event EventHandler GroupExecuteEnabledChanged
		{
			add
			{
                // Handlers are stored in the component's Events list under a static key rather
                // than in a delegate field.
                Events.AddHandler(groupExecuteEnabledChanged, value);
			}
			remove
			{
                Events.RemoveHandler(groupExecuteEnabledChanged, value);
			}
		}
		
		/// <summary>
		/// get/set the connections selected as XML
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedTargets
		{
			get
			{
				// Built fresh from the current tree state on every read.
				return ToXml.InnerXml;
			}
			set
			{
				// Applying XML also switches the group, rebuilds the tree and can show a message
				// box for targets that were not found.
				FromXml(value);
			}
		}
		
		/// <summary>
		/// True to allow the user ability to disable group execution
		/// </summary>
		[DefaultValue(true)]
		public bool AllowEnable
		{
			get { return allowEnable; }
			
			set
			{
                // In freeware editions the value is ignored and the toggle stays disabled.
                if (!MapValidation.IsValidFreeware(Global.CurrentConnection) && !MapValidation.IsSybaseFreeware())
                {
                    allowEnable = value;
                    // The toggle is enabled only when allowed and no run is in progress; EnableUI
                    // applies the same rule after a run.
                    this.barCheckItemEnable.Enabled = allowEnable && this.status == GroupExecuteStatus.Idle;
                }
            }
		}
		
		/// <summary>
		/// Modified flag
		/// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool IsModified
		{
			get { return modified; }
			// Set by almost every user action and cleared after Load and FromXml.
			set { modified = value; }
		}
		
		/// <summary>
		/// Get to the execute engine.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		internal GroupExecuteEngine ExecuteEngine
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				// Exposed so callers can reach the engine directly, for example to cancel.
				return engine;
			}
		}

		/// <summary>
		/// As a result of new requirements, it might be an executable
		/// that wants to prevent this display of the DB selection mode
		/// </summary>
		public void HideDatabasesButton()
		{
			// The toolbar is not refreshed here; the flag is honoured the next time
			// SetGroupExecuteEnabledImage runs, which happens in Load and whenever the enable
			// toggle changes.
			this._showBarCheckItemShowDatabases = false;
		}

		/// <summary>
		/// As a result of new requirements, it might be an executable
		/// that wants to prevent the merge of results
		/// </summary>
		public void HideMergeResultSetsButton()
		{
			// Takes effect at the next toolbar rebuild, like HideDatabasesButton.
			this._showBarCheckItemMergeResultSets = false;
		}

        /// <summary>
        /// As a result of new requirements, it might be an executable
        /// that wants to hide provider selection panel
        /// </summary>
	    public void HideProviderSelection()
	    {
	        // Hides the group drop-down; the group can still be changed from code through
	        // CurrentGroup or SelectedTargets.
	        this.panelCurrentGroup.Visible = false;
	    }

		/// <summary>
		/// Selects the provider for the form and filters the tree
		/// such that only those connections are filtered.
		/// </summary>
		public void SelectConnection(Connection conn)
		{
		}

		private void GroupExecutionControl_Load(object sender, EventArgs e)
		{
			// Everything here needs runtime globals, so the designer gets an empty control.
			if(!Global.InDesignMode) // because in design mode context is bad (assumes Group_Execution editor has been called)
			{
				// Applies the enable state to the toolbar and panels, including the hide flags set
				// before Load.
				SetGroupExecuteEnabledImage();
				
				this.engine = new GroupExecuteEngine();
				this.targetToTreeNode = new Dictionary<IGroupExecuteTarget, TreeListNode>();
				this.treeNodeToResults = new Dictionary<TreeListNode, List<CommandResult>>();
				this.treeNodeDefaultSchema = new Dictionary<TreeListNode, string>();
				// Subscribed before any run so no Status or Finished event is missed.
				this.engine.Status += new EventHandler<GroupExecuteStatusEventArgs>(ExecutionStatus);
				this.engine.Finished += new EventHandler<GroupExecuteFinishedEventArgs>(ExecutionFinished);

				// A group set before Load is kept; otherwise the default is the group of the
				// current connection's provider, or the first child of the hierarchy root when
				// nothing is connected.
				if ( this.CurrentGroup == null ) 
				{
					if (Global.CurrentConnection != null) 
                    {
						this.CurrentGroup = Global.ConnHierarchy.FindGroup(Global.CurrentConnection.Provider.ConnectMediatorType);
                    }
					else 
                    {
						this.CurrentGroup = Global.ConnHierarchy.Root.Child(0);
                    }
				}

				// Setting Checked runs the merge handler, which marks the control modified; the
				// next line clears that again.
				this.barCheckItemMergeResultSets.Checked = EditorSettings.Instance.GroupExecuteMergeResults;
                this.modified = false;

                // add myself as a reciever of the the event sinks
                Quest.Toad.Notification.NotificationManager.AddSubscriber(this);
                // Move events are handled separately from the general sink so the tree can follow
                // drag moves in the hierarchy.
                Quest.Toad.Notification.NotificationManager.ConnectionBeforeMoveEvent += new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionBeforeMoveEvent);
                Quest.Toad.Notification.NotificationManager.ConnectionAfterMoveEvent += new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionAfterMoveEvent);
            }
		}

		/// <summary>
		/// Raised for user clicks and for programmatic changes of GroupExecuteEnabled alike.
		/// </summary>
		private void barCheckItemEnable_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			SetGroupExecuteEnabledImage();
			this.modified = true;
			EventHandler handler = Events[groupExecuteEnabledChanged] as EventHandler;
			if (handler != null)
            {
				// The handler receives the toolbar's ItemClickEventArgs as its EventArgs.
				handler(this, e);
            }
		}
		
		/// <summary>
		/// Hides every optional toolbar item first and then shows the ones allowed by the hide
		/// flags, so toggling off and on again never shows an item a host has hidden.
		/// </summary>
		private void SetGroupExecuteEnabledImage()
		{
			int imageIndex = -1;
			string hint = null;
            this.barCheckItemShowDatabases.Visibility = BarItemVisibility.Never;
			this.barCheckItemSelectedNodesOnly.Visibility = BarItemVisibility.Never;
            this.barCheckItemMergeResultSets.Visibility = BarItemVisibility.Never;
            this.barButtonItemOpenFilesDialog.Visibility = BarItemVisibility.Never;

			// When enabled, the tree panel and toolbar options appear; when disabled, only the
			// toggle remains, with its image index and hint swapped.
			if (this.GroupExecuteEnabled == true) 
			{
				if (this._showBarCheckItemShowDatabases == true)
                {
                    this.barCheckItemShowDatabases.Visibility = BarItemVisibility.Always;
                }

				if (this._showBarCheckItemMergeResultSets == true)
                {
                    this.barCheckItemMergeResultSets.Visibility = BarItemVisibility.Always;
                }

				this.barCheckItemSelectedNodesOnly.Visibility = BarItemVisibility.Always;
                this.barButtonItemOpenFilesDialog.Visibility = BarItemVisibility.Always;
                this.panelForAllControls.Visible = true;
                imageIndex = 500;
                hint = Global.GetString(typeof(GroupExecutionControl), "Click to disable group execution");
            }
			else
			{
				this.panelForAllControls.Visible = false;
                imageIndex = 499;
                hint = Global.GetString(typeof(GroupExecutionControl), "Click to enable group execution");
			}
			this.barCheckItemEnable.ImageIndex = imageIndex;
			this.barCheckItemEnable.Hint = hint;
		}

		private void barCheckItemShowDatabases_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			// The event item is the databases toggle, so its new Checked state decides the mode.
			bool bChecked = ((BarCheckItem)e.Item).Checked;

			// Switching on makes every connection node expandable and collapsed so schemas load
			// lazily on expand; switching off removes each schemas node.
			this.connTree.NodesIterator.DoOperation(new GroupExecutionControl.TreeListSetDatabaseModeOperation(this,bChecked));

			// Previous statuses belong to targets that may no longer exist in the new mode.
			this.ClearStatusColumn();

			if (bChecked == true)
				((RepositoryItemTextEdit)this.filterButtonEdit.Properties).NullValuePrompt = Global.GetString(typeof(GroupExecutionControl), "Filter {0}", GetSchemaLabel(true,true));
			else
				((RepositoryItemTextEdit)this.filterButtonEdit.Properties).NullValuePrompt = Global.GetString(typeof(GroupExecutionControl), "Filter connections");

			this.modified = true;
			// Removing schemas nodes changes the hidden count shown in the column caption.
			this.SetFilterModeVisibility();
		}
		
		private void barCheckItemMergeResultSets_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			// Redisplays the focused node's results so the merge setting applies at once; nothing
			// shows when no run has set the editor.
			this.DisplayScriptResults(this.connTree.FocusedNode);
			this.modified = true;
		}
		
		private void groupSelectionControl1_CloseUp(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs e)
		{
            // A closed drop-down with no selection keeps the current group.
            if (this.groupSelectionControl1.CurrentGroup != null)
            {
                this.CurrentGroup = this.groupSelectionControl1.CurrentGroup;
            }
		}

		/// <summary>
		/// Static method used to compare tree nodes and order them for auto connect first.
		/// </summary>
		/// <param name="xNode">Left argument for comparison (x)</param>
		/// <param name="yNode">Right argument for comparison (y)</param>
		/// <returns>
		/// Negative if 'xNode' contains login information, positive if 'yNode'
		/// contains it and zero if they are either both with login inforamiton
		/// or both without it.
		/// </returns>
		private static int CompareTreeNodesByCanAutoConnect(DevExpress.XtraTreeList.Nodes.TreeListNode xNode, DevExpress.XtraTreeList.Nodes.TreeListNode yNode)
		{
			// obtaining tag information about both nodes (all must be 'ConnectMediator'
			// because this method is always called on a tree list containing connection
			// nodes only)
			ConnectMediator cmLeft = ((Node) xNode.Tag).ConnectOptions;
			// Both tags must be hierarchy nodes with ConnectOptions. With x lacking a stored
			// password or auto-connect and y having one, the result is 1, so List.Sort puts y
			// first; the sort does not keep the input order of equal nodes.
			ConnectMediator cmRight = ((Node) yNode.Tag).ConnectOptions;

			// now comparing them
			if ((cmLeft.CanAutoConnect || (cmLeft.Password != null)) == true)
            {
				if ((cmRight.CanAutoConnect || (cmRight.Password != null)) == false)
                {
					// 'xNode' has login information and 'yNode' does not
					return -1;
                }
            }
			else
			{
				if ((cmRight.CanAutoConnect || (cmRight.Password != null)) == true)
                {
					// 'xNode' has no information but 'yNode' does
					return 1;
                }

            }

			// both have or have not login information
			return 0;
		}
		
		/// <summary>
		/// Connects each given connection node to read its schemas. An open connection is reused,
		/// one with stored credentials connects in the background, and one without credentials
		/// prompts the user on this thread.
		/// </summary>
		private void PopulateDatabases(List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes)
		{
			// Ordering tasks: due to the fact that this code is executed in a background
			// thread there is always a chanse that connections with stored password will
			// need the execution of a query while the connection is being made.
			// It is MUCH better to execute those connections first to minimize the chanse
			// that a connection with stored password will wait till the user enters a
			// password for a connection without stored password.
            nodes.Sort(new Comparison<DevExpress.XtraTreeList.Nodes.TreeListNode>(GroupExecutionControl.CompareTreeNodesByCanAutoConnect));

			// A failure on one node is reported and leaves that node retryable without stopping
			// the rest of the list.
			foreach (TreeListNode treeNode in nodes)
			{
				Node hierNode = treeNode.Tag as Node;
				ConnectMediator mediator = hierNode.ConnectOptions;
				Connection conn = null;
				bool connectingInBackground = false;
				
				try
				{
					// maybe the connection is still open, try that first
					conn = ConnectionHierarchy.FindFirstConnection(mediator);
						
					// Only a fresh connection changes Notification, so an already-open connection
					// is neither disposed nor touched by the finally block.
					if (conn == null)
					{
						DoStatus(treeNode, GroupExecuteStatus.Connecting);

						// here we are being sneaky. if the mediator is already connected,
						// the connection will have been uprooted from the hierarchy until it
						// has been closed.  Since we just want to fetch databases, the check
						// will never complete properly.  So disable it temporarily.
						mediator.Notification = false;
						
						// Stored credentials allow a connection without prompting, so it is handed
						// to a background connector and finished in BackGroundConnector_Done.
						if (mediator.CanAutoConnect || (mediator.Password != null))
						{
							Db.Provider.BackgroundConnector connector = Db.Provider.BackgroundConnect(mediator);

							connector.Done+=new Db.Provider.ConnectionCreatedHandler(BackGroundConnector_Done);
							// connectingInBackground keeps the finally block from restoring
							// Notification or disposing anything, since the Done handler does both
							// later.
							this.backgroundConnectors.Add(connector, treeNode);
							connectingInBackground = true;
							// SEE: BackGroundConnector_Done
						}
						else
						{
							// Modal password prompt; a null result means the user cancelled, which
							// becomes an InformationException that the catch reports.
							conn = ConnectionPropertiesForm.ShowDialog(mediator,ConnectionFormStyle.PromptForPassword);
							if (conn == null)
                            {
								throw new InformationException(Global.GetString(typeof(GroupExecutionControl), "Connection to {0} canceled by the user.", mediator.Name));
                            }
							
							// Queues the default schema to be ticked once the list is fetched.
							// Without forcing, a list queued earlier from saved XML takes
							// priority.
							this.AddTaskToCheckMarkQueue(treeNode, new List<string>(new string[]{conn.DefaultSchema}),false);
							FetchDatabasesAndAdd(treeNode, conn); 
						}
					}
					else
					{
						this.AddTaskToCheckMarkQueue(treeNode, new List<string>(new string[]{conn.DefaultSchema}),false);
						FetchDatabasesAndAdd(treeNode, conn); 
					}
				}
				catch(Exception e) 
				{
					SignalFailedToConnect(treeNode, e);
				}
				finally
				{
                    // Restores Notification and disposes the temporary connection only on the
                    // foreground paths that turned Notification off.
                    if (!connectingInBackground && mediator.Notification == false)
                    {
						if (conn != null)
							conn.Dispose();

						// We already did the work, now return things to way they were
						// when we started.
						mediator.Notification = true;
					}
				}
			}
		}
		
		/// <summary>
		/// Reports the error and puts the node back to Idle, collapsed, expandable and unchecked,
		/// which is exactly the state PopulateDatabasesBackground needs to retry on the next
		/// expand.
		/// </summary>
		private void SignalFailedToConnect(TreeListNode treeNode, Exception exception)
		{
			NotificationManager.Exception(this, exception);
			DoStatus(treeNode, GroupExecuteStatus.Idle);

			treeNode.HasChildren = true;
			treeNode.Expanded = false;
			treeNode.Checked = false;
		}
		
		// occurs when there is a connection that needs a password
		// This allows us to get that connection made in the background
		// so that we can fill the tree with the background schemes
		private void BackGroundConnector_Done(object sender, Db.Provider.ConnectionCreatedArgs e)
		{
			// The sender maps back to the tree node that started the connection.
			Db.Provider.BackgroundConnector bgConnector = sender as Db.Provider.BackgroundConnector;
            TreeListNode treeNode = this.backgroundConnectors[bgConnector];
            ConnectMediator mediator = (treeNode.Tag as Node).ConnectOptions;
			
			try
			{
				if (e.Exception != null) // failed to make connection
				{
					this.SignalFailedToConnect(treeNode, e.Exception);
					// Marks the exception as already reported here.
					e.Handled = true;
				}
				else
				{
					try
					{
						// Same order as the foreground path: queue the default schema first, then
						// fetch, so the fetch can apply it.
						this.AddTaskToCheckMarkQueue(treeNode, new List<string>(new string[]{bgConnector.Connection.DefaultSchema}),false);
						FetchDatabasesAndAdd(treeNode,bgConnector.Connection);
					}
					catch(Exception ex)
					{
						this.SignalFailedToConnect(treeNode, ex);
					}
				}
			}
			finally
			{
				// Whatever happened, the temporary connection is closed, Notification is restored
				// and the entry is removed; removing it is what ends GetTargetList's wait loop.
				if (bgConnector.Connection != null)
					bgConnector.Connection.Dispose();

				mediator.Notification = true;

				this.backgroundConnectors.Remove(bgConnector);
			}
		}

		/// <summary>
		/// Adds the schemas node under a connection node and fills it with the schema list. The
		/// status shows Retrieving during the fetch and Idle afterwards, and any queued check list
		/// is applied once the children exist.
		/// </summary>
		private void FetchDatabasesAndAdd(TreeListNode treeNodeParent, Connection conn)
		{
			// DoStatus pumps messages, so the Retrieving text paints before the possibly slow
			// fetch.
			DoStatus(treeNodeParent, GroupExecuteStatus.Retrieving);
			
			// need to save the default schema for resetting when adding the descendants
            this.treeNodeDefaultSchema[treeNodeParent] = conn.DefaultSchema;

			// The schemas node is the only node with a null tag, which is how IsSchemasNode and
			// FindSchemasChildNode recognise it.
			ITrl parentTrl = conn.SchemaTrl;

			TreeListNode parentNodeForChildren = AppendTreeNode(treeNodeParent, null, parentTrl.Name, string.Empty,
				GroupExecuteStatus.Idle, ((ITrlImages) parentTrl).ImageIndex);

			TrlCollection children = null;
			// With browser filters on, a filterable TRL returns only the filtered list; otherwise,
			// or when it is not filterable, the full list is used.
			if( EditorSettings.Instance.ApplyBrowserFilters==true )
			{
				ITrlFilter trlFilter=parentTrl as ITrlFilter;
				if (trlFilter!=null)
                {
					children=trlFilter.GetFilteredTrls(Global.Settings.FilterContext[parentTrl]);
                }
			}
			
			if (children==null)
			{
				ITrlList trlList=parentTrl as ITrlList;
				if ( trlList!=null )
                {
					children=trlList.GetTrls();
                }
			}

			// Each child goes through AddTreeNode, which may put system objects into a sub folder
			// and tick the default schema.
			foreach (ITrl childTrl in children)
			{
				ObjectTrl objectTrl = childTrl as ObjectTrl;

				AddTreeNode(parentNodeForChildren, objectTrl);
			}

			// if there is only one leaf, open it automatically
			if (treeNodeParent.Nodes.Count == 1)
            {
				parentNodeForChildren.Expanded = true;
            }
			
			List<string> targets;
			// The queued names are ticked now that the schema nodes exist, then the entry is
			// dropped so a later refetch does not tick them again.
			if (this.checkMarkQueue.ContainsKey(treeNodeParent))
			{
				targets = null;

				this.checkMarkQueue.TryGetValue(treeNodeParent,out targets);
				this.CheckMarkDatabases(treeNodeParent,targets);
				this.checkMarkQueue.Remove(treeNodeParent);
			}

			// New schema nodes must obey the current text filter and selected-only mode.
			connTree.FilterNodes(treeNodeParent.Nodes);
			SetFilterModeVisibility();
			DoStatus(treeNodeParent, GroupExecuteStatus.Idle);
		}

		/// <summary>
		/// Adds an exising hierarchy node to the tree
		/// </summary>
		/// <param name="parentTreeNode">Parent to add to</param>
		/// <param name="hierNode">node</param>
		/// <returns>added node</returns>
		private TreeListNode AddTreeNode(TreeListNode parentTreeNode, Node hierNode)
		{
			// Connections get image 40. A group directly under the hierarchy root gets its
			// provider's image, and deeper groups get the folder image.
			int imageIndex = 40;
			if ( hierNode.IsGroup )
			{
				if (hierNode.Parent==Global.ConnHierarchy.Root)
				{
					imageIndex = Db.Provider.Instance(hierNode.ConnectOptions.ProviderType).ImageIndex;
				}
				else
				{
					imageIndex = 162; // image for folder
				}
			}

			TreeListNode treeNode = AppendTreeNode(parentTreeNode, hierNode, string.Empty, string.Empty,
				GroupExecuteStatus.Idle, imageIndex);

			// Sets the name text and resets the status to Idle.
			RefreshTreeNode(treeNode);

			// In database mode connections show an expand arrow even without children, so the
			// first expand fetches schemas through BeforeExpand.
			if (barCheckItemShowDatabases.Checked && hierNode.IsGroup == false)
			{
				treeNode.HasChildren = true;
			}

			return treeNode;
		}

		/// <summary>
		/// Adds a schema to the tree
		/// </summary>
		/// <param name="parentTreeNode">Parent to add to</param>
		/// <param name="trl">schema</param>
		/// <returns>added node</returns>
		private TreeListNode AddTreeNode(TreeListNode parentTreeNode, ObjectTrl trl)
		{
            // Kept because the default-schema check below looks at the schemas node even when a
            // system object is moved into a sub folder.
            TreeListNode originalParentTreeNode = parentTreeNode;

			// sub folder for systems objects?
			TreeListNode subNode;
			// System objects go into a string-tagged sub folder, reused when it is already at the
			// bottom or top of the list, or otherwise created with the parent's check state.
			if (BrowserSettings.Instance.ShowSubFolder && trl.SystemObject) 
			{
				if ((BrowserSettings.Instance.ShowSubBottom && parentTreeNode.LastNode != null) &&
					parentTreeNode.LastNode.Tag is string) 
				{
					parentTreeNode = parentTreeNode.LastNode;
				}
				else if ((parentTreeNode.FirstNode != null) && (parentTreeNode.FirstNode.Tag is string)) 
				{
					parentTreeNode = parentTreeNode.FirstNode;
				}
				else 
				{
					subNode = AppendTreeNode(parentTreeNode, trl.SubFolder, trl.SubFolder, string.Empty, 
						GroupExecuteStatus.Idle, 162);
					subNode.Checked = parentTreeNode.Checked;

					if (!BrowserSettings.Instance.ShowSubBottom)
                    {
						// Sub folders are placed first unless the bottom setting is on, in which
						// case they stay appended.
						connTree.SetNodeIndex(subNode, 0);
                    }

					parentTreeNode = subNode;
				}
			}

			var newNode = AppendTreeNode(parentTreeNode, trl, trl.Name, StatusToString(GroupExecuteStatus.Idle), GroupExecuteStatus.Idle, trl.ImageIndex);
			// A new schema is ticked when its parent is ticked, or when the schemas node is
			// Indeterminate and the name equals the connection's default schema. For example,
			// after a connection is checked its schemas node becomes Indeterminate, so only the
			// default schema arrives ticked.
			if (newNode.ParentNode.Checked || (originalParentTreeNode.CheckState == CheckState.Indeterminate && trl.Name == trl.Connection.DefaultSchema))
			{
				newNode.Checked = true;
				// Ticking one schema under an unticked parent makes the parent Indeterminate,
				// matching what SetCheckedParentNodes would produce.
				if (newNode.ParentNode.Checked == false)
					newNode.ParentNode.CheckState = CheckState.Indeterminate;
			}

			newNode.SelectImageIndex = newNode.ImageIndex = trl.ImageIndex;

			// Move subfolder to the bottom if it is enabled.
			if (BrowserSettings.Instance.ShowSubFolder && !trl.SystemObject && BrowserSettings.Instance.ShowSubBottom &&
				(newNode.ParentNode.LastNode.PrevNode != null) && 
				(newNode.ParentNode.LastNode.PrevNode.Tag is string)) 
			{
                // A new non-system object is placed just above the bottom sub folder so the folder
                // stays last.
                int index = newNode.TreeList.GetNodeIndex(newNode.ParentNode.LastNode);
                newNode.TreeList.SetNodeIndex(newNode, index - 1);
			}

			return newNode;
		}

		/// <summary>
		/// General purpose for adding tree nodes
		/// </summary>
		/// <param name="parentTreeNode">parent</param>
		/// <param name="oNodeTag">node's tag</param>
		/// <param name="sNodeName">node's text</param>
		/// <param name="sStatusCaption">status text</param>
		/// <param name="groupExecuteStatus">execution status</param>
		/// <param name="nIconIndex">icon</param>
		private TreeListNode AppendTreeNode(TreeListNode parentTreeNode, object oNodeTag, string sNodeName, 
			string sStatusCaption, GroupExecuteStatus groupExecuteStatus, int nIconIndex)
		{
			// Values follow column order: connection text, status text, then the status enum read
			// by drawing, filtering and the expand check.
			var treeListNode = connTree.AppendNode(
				new object[] { sNodeName, sStatusCaption, groupExecuteStatus },
				parentTreeNode);

			treeListNode.Tag = oNodeTag;
			treeListNode.SelectImageIndex = treeListNode.ImageIndex = nIconIndex;
			return treeListNode;
		}
		
		/// <summary>
		/// populate the latest tree
		/// </summary>
		/// <param name="parentNode">Previous added node, or null if the first pass</param>
		/// <param name="hierNode">Node to add as a TreeListNode</param>
		private void PopulateMainTree(TreeListNode parentNode, Node hierNode)
		{
			// Called recursively; every level pairs its own BeginUpdate with EndUpdate.
			this.connTree.BeginUpdate();

			// A null parent marks the top call, which starts from an empty tree.
			if (parentNode == null)
            {
				this.connTree.ClearNodes();
            }

			TreeListNode newTreeListNode = AddTreeNode(parentNode, hierNode);

			// Builds the whole group depth-first, so the tree mirrors the hierarchy below the
			// group.
			for (int i = 0; i < hierNode.ChildCount; ++i)
            {
				this.PopulateMainTree(newTreeListNode, hierNode.Child(i));
            }

            if (parentNode != null)
            {
                // Every parent with children is expanded, so the full group is visible after a
                // rebuild.
                parentNode.Expanded = true;
            }

			this.connTree.EndUpdate();
		}

		private void RefreshCurrentGroup()
		{
			this.PopulateMainTree(null, currentGroupNode);
		}
		
		private void connTree_BeforeCheckNode(object sender, CheckNodeEventArgs e)
		{
			// A user click toggles only between Checked and Unchecked, so clicking an
			// Indeterminate node checks it; Indeterminate is set only by code.
			e.State = (e.PrevState == CheckState.Checked) ? CheckState.Unchecked : CheckState.Checked;
		}
		
		private void connTree_AfterCheckNode(object sender, NodeEventArgs e)
		{
			// Propagates the new state before refiltering, because selected-only mode hides
			// unchecked targets.
			this.AfterCheckNode(e.Node);
			this.modified = true;

			// refilter nodes if there are any filters
			if (e.Node.ParentNode == null)
				this.connTree.FilterNodes();
			else
				this.connTree.FilterNodes(e.Node.ParentNode.Nodes);

			this.SetFilterModeVisibility();
		}
		
		private void AfterCheckNode(TreeListNode node)
		{
			// Both cascades and the footer recount run inside one update so the tree repaints
			// once.
			node.TreeList.BeginUpdate();

			SetCheckedChildNodes(node);
			SetCheckedParentNodes(node, node.CheckState, false);

			RefreshTreevewSummaryFooter(node.TreeList);

			node.TreeList.EndUpdate();
		}
		
		/// <summary>
		/// Pushes a node's check state down its subtree. A checked connection makes its schemas
		/// node Indeterminate instead of Checked, and an Indeterminate schemas node under a checked
		/// connection ticks only the default schema. For example, checking a connection whose
		/// schemas node holds S1 and S2 with default S2 leaves the schemas node Indeterminate and
		/// ticks only S2.
		/// </summary>
		private void SetCheckedChildNodes(TreeListNode parentNode)
		{
			CheckState checkState = parentNode.CheckState;
			bool databasesIsChecked = checkState == CheckState.Checked;
			bool databasesIsIndeterminate = checkState == CheckState.Indeterminate;
            bool isSchemasNodeFound = false; // found = found schemas node, maybe not immediately
            TreeListNode grandParentNode = parentNode;
            TreeListNode schemasParentNode = null;
            // Walks up from this node, itself included, to the nearest schemas node, so folders
            // under it know which connection's default schema applies.
            for (; grandParentNode.ParentNode != null; grandParentNode = grandParentNode.ParentNode)
            {
                if (IsSchemasNode(grandParentNode) == true)
                {
                    isSchemasNodeFound = true;
                    break;
                }
            }
			if (isSchemasNodeFound)
            {
                schemasParentNode = grandParentNode.ParentNode;
            }

            // The default-schema rule applies only under a checked connection whose schemas node
            // is Indeterminate.
            bool special = isSchemasNodeFound && schemasParentNode.CheckState == CheckState.Checked
				&& grandParentNode.CheckState == CheckState.Indeterminate;
			bool? containedDefaultSchemaInSchemasNodeChecked = null;

			foreach (TreeListNode childNode in parentNode.Nodes)
			{
				// A checked node never checks a schemas node outright; it sets it Indeterminate
				// and recurses so only the default schema gets ticked.
				if (databasesIsChecked == true && IsSchemasNode(childNode))
				{
					if (childNode.CheckState != CheckState.Indeterminate)
					{
						childNode.CheckState = CheckState.Indeterminate;
						SetCheckedChildNodes(childNode);
					}
				}
				else if (special && databasesIsIndeterminate)
                {
					if (containedDefaultSchemaInSchemasNodeChecked == null)
                    {
						containedDefaultSchemaInSchemasNodeChecked = false;
                    }

					// Only schema nodes can match; sub folders are handled after the loop.
					if (childNode.Tag is ITrl)
                    {
						string defaultSchema = null;

						treeNodeDefaultSchema.TryGetValue(schemasParentNode,out defaultSchema);
                            
						// The first matching unticked schema is ticked and the search stops.
						// Ticking it later raises the schema's parent as the other rules require.
						if (childNode.GetValue(connectionColumn).ToString() == defaultSchema && childNode.CheckState != CheckState.Checked)
                        {
							childNode.CheckState = CheckState.Checked;
							containedDefaultSchemaInSchemasNodeChecked = true;
							break;
						}
                    }
                }
				else if(ConnectionFormUtils.IsRootNodeOfChildConnHierarchy(childNode) == false && childNode.CheckState != checkState)
				{
					childNode.CheckState = checkState;
					SetCheckedChildNodes(childNode);
				}
			}

			// The default schema was not among the direct schema children, so each sub folder is
			// made Indeterminate and searched the same way.
			if (containedDefaultSchemaInSchemasNodeChecked == false)
			{
				foreach (TreeListNode n in parentNode.Nodes)
				{
					if (((n.Tag is ITrl) == false) && n.CheckState != CheckState.Indeterminate)
                    {
						n.CheckState = CheckState.Indeterminate;
						SetCheckedChildNodes(n);
                    }
                }
            }
		}
		
		/// <summary>
		/// Will check parent nodes as necessary
		/// </summary>
		/// <param name="treeListNode">Node just modified</param>
		/// <param name="checkState">checked state</param>
		/// <param name="bDoNotProcessHosts">do not expand branches below these nodes</param>
		private static void SetCheckedParentNodes(TreeListNode treeListNode, CheckState checkState, bool bDoNotProcessHosts)
		{
			// Walks up from a changed node and passes the original state at each level. Groups and
			// nodes without a hierarchy tag (schemas nodes and sub folders) become Indeterminate
			// when any child differs; connections stay Checked when a child differs or the state
			// is Indeterminate. For example, ticking one of three schemas makes the schemas node
			// Indeterminate and the connection Checked.
			var parentNode = treeListNode.ParentNode;
			if (parentNode != null)
			{
				Node hierNode = parentNode.Tag as Node;

				bool childWithUncheck = false;
				foreach (TreeListNode childNode in parentNode.Nodes)
				{
					// Roots of a child connection hierarchy do not count toward their parent's
					// state.
					if (ConnectionFormUtils.IsRootNodeOfChildConnHierarchy(childNode) == false)
					{
						// there is a child node that is not checked
						if ((childNode.CheckState != checkState))
						{
							childWithUncheck = true;
							break;
						}
					}
				}

				if (hierNode == null || hierNode.IsGroup == true)
				{
					// groups are always indeterminate if they contain one or more
					// checked children
					parentNode.CheckState = (childWithUncheck == true) ? CheckState.Indeterminate : checkState;
				}
				else if (bDoNotProcessHosts == false)
				{
					// hosts stay checked unless all of their children are unchecked
					bDoNotProcessHosts = ConnectionFormUtils.IsRootNodeOfChildConnHierarchy(treeListNode);
					// When a child network connection is associated with another connection, do not set
					// checkboxes in the network connections.
					if (bDoNotProcessHosts == false)
					{
						parentNode.CheckState =
							(childWithUncheck == true) ? CheckState.Checked :
							(checkState == CheckState.Indeterminate) ? CheckState.Checked :
							checkState;
					}
				}

				// Recurses with the original state, so every ancestor is compared with the state
				// the user set rather than with its child's new value.
				SetCheckedParentNodes(parentNode, checkState, bDoNotProcessHosts);
			}
		}
		
		private static void RefreshTreevewSummaryFooter(DevExpress.XtraTreeList.TreeList tree)
		{
			// Forces the footer to ask GetCustomSummaryValue again; otherwise the target and
			// success counts stay stale.
			tree.ViewInfo.SummaryFooterInfo.NeedsRecalcAll = true;
			tree.ViewInfo.CalcSummaryFooterInfo();	
		}
		
		private void connTree_GetCustomSummaryValue(object sender, DevExpress.XtraTreeList.GetCustomSummaryValueEventArgs e)
		{
			if (e.IsSummaryFooter)
			{
				if (e.Column == this.connectionColumn)
				{
					// Footer under the connection column shows how many targets are ticked, and
					// the one under the status column shows successes.
					e.CustomValue = this.GetTargetsChecked();
                }
                else if (e.Column == this.statusTextColumn)
				{
					e.CustomValue = this.totalSuccesses;
				}
			}
		}
		
		private void connTree_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
		{
			// Focus changes, including the ones ExecutionFinished makes, show that node's results
			// in the editor.
			this.DisplayScriptResults(e.Node);
		}
		
		private void connTree_CustomDrawNodeIndent(object sender, DevExpress.XtraTreeList.CustomDrawNodeIndentEventArgs e)
		{
            // Only connections with a category get the coloured dot; all other nodes keep the
            // default indent painting.
            ConnHostNode hierNode = e.Node.Tag as ConnHostNode;
            if (hierNode != null && hierNode.ConnectOptions!=null && hierNode.ConnectOptions.Category != null)
            {
                this.connTree.Painter.DefaultPaintHelper.DrawNodeIndent(e);
                using (SolidBrush brush = new SolidBrush(hierNode.ConnectOptions.Category.Color))
                {
                    System.Drawing.Drawing2D.SmoothingMode sm=e.Graphics.SmoothingMode;
                    e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
					int nXPos;
					// In database mode the dot moves one more row height to the left. With bounds
					// X 0, width 40 and height 18 it starts at 25 normally and at 7 in database
					// mode, with a diameter of 13.
					if ( this.barCheckItemShowDatabases.Checked==true )
					{
						nXPos = e.Bounds.X+e.Bounds.Width-e.Bounds.Height * 2 + 3;
					}
					else
					{
						nXPos = e.Bounds.X+e.Bounds.Width-e.Bounds.Height + 3;
					}
                    e.Graphics.FillEllipse(brush, nXPos, e.Bounds.Y + 2, e.Bounds.Height - 5, e.Bounds.Height - 5);
                    e.Graphics.SmoothingMode = sm;
                }
                // Tells the tree the indent, dot included, is already painted.
                e.Handled = true;
            }
		}
		
		private void connTree_CustomDrawNodeCell(object sender, DevExpress.XtraTreeList.CustomDrawNodeCellEventArgs e)
		{
			if ( e.Column == this.statusTextColumn)
			{
				// status should get a color wash in the background
				Color color1, color2;
				// Takes its colours from the enum column, not the text, so the wash stays correct
				// when the error text is a count such as 2 errors.
				GetStatusColors((GroupExecuteStatus)e.Node.GetValue(this.statusValueColumn), out color1, out color2);
				// Idle gets transparent colours and falls through to default painting.
				if ( color1 != Color.Transparent )
				{
					// fill in the backcolor first
					Rectangle rc = e.Bounds;
					// The gradient is drawn one pixel inside the cell bounds.
					using (Brush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rc, color1, color2, System.Drawing.Drawing2D.LinearGradientMode.Vertical) ) 
					{
						rc.Inflate(-1,-1);
						e.Graphics.FillRectangle(brush, rc);
					}

					// write the text over it.  This is done basically because
					// our draw needs to draw afterwards and the base drawing might
					// erase some of it.
					using (Brush brushText = new SolidBrush(Color.Black))
					{
						rc = e.Bounds;
						rc.X += 3;
						// The text is drawn after the wash because e.Handled stops default
						// drawing, which would otherwise have painted it.
						e.Graphics.DrawString(e.CellText, e.Appearance.Font, brushText, rc, e.Appearance.GetStringFormat());
					}

					e.Handled = true;
				}
			}
		}
		
		private static void GetStatusColors(GroupExecuteStatus status, out Color color1, out Color color2)
		{
			// Busy states are gold, failures and cancels red, success green; Idle and unlisted
			// states get transparent, meaning no wash.
			switch (status)
			{
				case GroupExecuteStatus.Connecting:
				case GroupExecuteStatus.Connected:
				case GroupExecuteStatus.Running:
				case GroupExecuteStatus.Retrieving:
					color1 = Color.Gold;
					color2 = Color.Goldenrod;
					break;
				case GroupExecuteStatus.ConnectionFailed:
				case GroupExecuteStatus.Error:
				case GroupExecuteStatus.Canceled:
					color1 = Color.LightCoral;
					color2 = Color.FromArgb(255,255,65,65);
					break;
				case GroupExecuteStatus.Success:
					color1 = Color.PaleGreen;
					color2 = Color.FromArgb(255,50,215,50);
					break;
				default:
					color1 = Color.Transparent;
					color2 = Color.Transparent;
					break;
			}
		}
		
		private void connTree_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			// Expanding a connection triggers the lazy schema fetch; it runs on the UI thread and
			// may show a password prompt first.
			this.PopulateDatabasesBackground(e.Node);
		}
		
		private void PopulateDatabasesBackground(TreeListNode treeNode)
		{
			// Fetches only in database mode, for a connection node that is Idle (not already
			// connecting or running) and has no schemas node yet, so an expand after a successful
			// fetch does nothing.
			if ( barCheckItemShowDatabases.Checked == true && treeNode.Tag is ConnHostNode && (GroupExecuteStatus)treeNode[this.statusValueColumn] == GroupExecuteStatus.Idle && FindSchemasChildNode(treeNode) == null ) // Idle
			{
				List<TreeListNode> nodes = new List<TreeListNode>();
				nodes.Add(treeNode);
				this.PopulateDatabases(nodes);
			}
		}
		
		private void connTree_AfterExpand(object sender, NodeEventArgs e)
		{
			// String tags mark system-object sub folders, whose image swaps between 163 when
			// expanded and the folder image 162 when collapsed.
			if(e.Node.Tag is string)
				e.Node.SelectImageIndex = e.Node.ImageIndex = 163;
		}
		
		private void connTree_AfterCollapse(object sender, NodeEventArgs e)
		{
			if(e.Node.Tag is string)
				e.Node.SelectImageIndex = e.Node.ImageIndex = 162;
		}

		/// <summary>
		/// Resets every node's status to Idle with empty text and zeroes the success footer; it
		/// runs when a run starts and when the database mode changes.
		/// </summary>
		private void ClearStatusColumn()
		{
            connTree.BeginUpdate();
			this.connTree.NodesIterator.DoOperation(new TreeListOperationDelegate((TreeListNode node) =>
			{
                node.SetValue(this.statusValueColumn, GroupExecuteStatus.Idle);
                node.SetValue(this.statusTextColumn, StatusToString(GroupExecuteStatus.Idle));
            }));
			this.SetTotalCompleted(0);
            connTree.EndUpdate();
        }

		#region event sink implementation

		/// <summary>
		/// Just add the node. We don't want to disturb the state if it already exists
		/// </summary>
		/// <param name="hierNode">new node</param>
		/// <returns>new node in tree</returns>
		private TreeListNode AddTreeNode(Node hierNode)
		{
			// Handles hierarchy additions: the node is added only when its parent is already in
			// this tree, so nodes outside the current group are ignored. An existing node just
			// gets refreshed, and the return value is null in both of these cases.
			TreeListNode parentNode = ConnectionFormUtils.FindTreeNode(this.connTree.Nodes, hierNode.Parent);

			if (parentNode != null)
			{
				TreeListNode treeNode = ConnectionFormUtils.FindTreeNode(parentNode.Nodes, hierNode);

				// not found
				if (treeNode == null)
				{
					return this.AddTreeNode(parentNode, hierNode);
				}

				// else found
				this.RefreshTreeNode(treeNode);
			}

			return null;
		}
		
		/// <summary>
		/// Refresh the strings and icon, we just added?
		/// </summary>
		/// <param name="treeNode">node to refresh</param>
		private void RefreshTreeNode(TreeListNode treeNode)
		{
			// an exising node just needs the adjustment
			if ((treeNode.Tag is Node) && (treeNode.ParentNode != null))
			{
				ConnectionFormUtils.AdjustConnectionPosition(treeNode);
			}

			// need to update the name of the node, in case it changed
			// (for objects, need to update the status, too)
			string text = null, status = null;
			// Text comes from the group name, the connection name or the schema name; schemas
			// nodes and sub folders keep their text because text stays null for them.
			Node hierNode = treeNode.Tag as Node;
			if (hierNode != null)
			{
				text = hierNode.IsGroup ? hierNode.Name : hierNode.ConnectOptions.Name;
			}
			else
			{
				ObjectTrl trl = treeNode.Tag as ObjectTrl;
				if (trl != null)
				{
					text = trl.Name;
					status = StatusToString(GroupExecuteStatus.Idle);
				}
			}
            if( text != null )
			{
                // Any refresh also resets the status value to Idle, which clears a status shown
                // from a run.
                treeNode.SetValue(this.connectionColumn, text);
                treeNode.SetValue(this.statusTextColumn, status);
                treeNode.SetValue(this.statusValueColumn, GroupExecuteStatus.Idle);
			}
		}
		
		/// <summary>
		/// Called to maintain hierarchy.
		/// </summary>
		/// <param name="hierNode">node modified (or added)</param>
		private void ModifyTreeNode(Node hierNode)
		{
			// Only nodes already shown in this tree are refreshed.
			TreeListNode treeNode = ConnectionFormUtils.FindTreeNode(this.connTree.Nodes, hierNode);

			if (treeNode != null)
			{
				this.RefreshTreeNode(treeNode);
			}
		}
		
		/// <summary>
		/// called to maintain hierarchy.
		/// </summary>
		/// <param name="hierNode">node to remove</param>
		private void RemoveTreeNode(Node hierNode)
		{
			TreeListNode treeNode = ConnectionFormUtils.FindTreeNode(this.connTree.Nodes, hierNode);

			if (treeNode != null)
			{
				// The tag is cleared after deletion so the removed node no longer refers to the
				// hierarchy node.
				this.connTree.DeleteNode(treeNode);
				treeNode.Tag = null;
				treeNode = null;
			}
		}

		/// <summary>
		/// Is the node the schemas node with a null tag?
		/// </summary>
		/// <param name="treeNode">node being examined</param>
		/// <returns>true if it is the special node</returns>
		private static bool IsSchemasNode(TreeListNode treeNode)
		{
			// Relies on the schemas node being the only null-tagged node: sub folders carry
			// strings, and the rest carry hierarchy nodes or TRLs.
			return treeNode.Tag == null;
		}
		
		/// <summary>
		/// Given a ConnHostNode node that is checked, get the child Schemas node, if it exists
		/// </summary>
		/// <param name="treeNodeParent">The parent to search</param>
		/// <returns>node or null if not found</returns>
		private static TreeListNode FindSchemasChildNode(TreeListNode treeNodeParent)
		{
			// Looks only at direct children, which is where FetchDatabasesAndAdd puts the schemas
			// node.
			TreeListNode treeNodeFound = treeNodeParent.Nodes.Cast<TreeListNode>().FirstOrDefault(treeNodePar => IsSchemasNode(treeNodePar));
			return treeNodeFound;
		}

		/// <summary>
		/// Determine if a tree node is a visible, checked ConnHostNode.
		/// </summary>
		/// <param name="node">node being examined</param>
		/// <returns>true if it is a ConnHostNode and checked</returns>
		private static bool IsCheckedConnHostToProcess(TreeListNode node)
		{
			// Visible matters because connections hidden by the filter are not run, counted or
			// saved.
			bool rval =
				node.CheckState == CheckState.Checked &&
				node.Tag is ConnHostNode &&
				node.Visible;

			return rval;
		}

		/// <summary>
		/// Execute a script against the tree of connections. 
		/// Guaranteed to be called from the UI thread.
		/// </summary>
		/// <param name="editor">Active document</param>
		/// <param name="sql">The script</param>
		/// <returns># of connections active</returns>
		internal int ExecuteScript(EditorForm editor, string sql)
		{
			// Checks run in order and stop at the first failure: no group, no connections, empty
			// script, nothing ticked. Each shows a message, sets breakFilesExecution so a file
			// batch stops, and returns -1.
			int connectionCount = -1;
			if (this.currentGroupNode == null)
			{
                ConfirmationForm.Show(Global.GetString(typeof(GroupExecutionControl), "Group Execute"), Global.GetString(typeof(GroupExecutionControl), "There is no selected group. Select a group from the drop-down."));
                breakFilesExecution = true;
                return connectionCount;
			}
			if (!Global.ConnHierarchy.HasHostNode(currentGroupNode))
			{			
                ConfirmationForm.Show(Global.GetString(typeof(GroupExecutionControl), "Group Execute"), Global.GetString(typeof(GroupExecutionControl), "There are no connections under this group. Select a group from the drop-down that has one or more connections."));
                breakFilesExecution = true;
                return connectionCount;
			}
			if (string.IsNullOrEmpty(sql))
            {
                ConfirmationForm.Show(Global.GetString(typeof(GroupExecutionControl), "Group Execute"), Global.GetString(typeof(GroupExecutionControl), "The active editor has no script to execute. Enter one or more SQL statements in the active editor."));
                breakFilesExecution = true;
                return connectionCount;
            }

			// isolate the tree nodes that are selected
			uint targetsChecked = this.GetTargetsChecked();
			if (targetsChecked == 0)
            {
                ConfirmationForm.Show(Global.GetString(typeof(GroupExecutionControl), "Group Execute"), Global.GetString(typeof(GroupExecutionControl), "There are no targets selected. Select at least one target."));
                breakFilesExecution = true;
                return connectionCount;
			}

			// trim it up for dialog
			string trimmedScript = sql.Trim();
			// Only the text in the confirmation is shortened, to 255 characters plus " ..."; the
			// full script is what runs.
			if (trimmedScript.Length > 255)
            {
				trimmedScript = trimmedScript.Substring(0, 255) + " ...";
            }

			// question?
            DialogResult confirmationResult = ConfirmationForm.Show(
                Global.GetString(typeof(GroupExecutionControl), "Execute the following script against the selected targets?"),
                new ConfExtra(trimmedScript),
                new ConfIdentifier(Confirmations.GroupExecute),
                new ConfButtons(ConfirmationButtons.YesNoCancel),
                new ConfCaption(Global.GetString(typeof(GroupExecutionControl), "Group Execute")));
			

			// Only Yes runs the script; No or Cancel in file mode ends the batch.
			if (confirmationResult == DialogResult.Yes)
			{
				ActionInvoker.AppendLogEntry("GroupExecute.GroupeExecute", null);

				// Stored before the run so results from the Finished events are shown in this
				// editor.
				this.activeEditor = editor;
				this.treeNodeToResults.Clear();
				// Disables controls and clears old statuses before any target reports.
				this.DisableUI();

				try
				{
					// In database mode this may connect and prompt for unfetched connections; it
					// also sets executionCount for the Finished handler.
					List<GroupExecuteConnection> targetList = this.GetTargetList(connTree.Nodes, out executionCount);
					NotificationManager.LazyIdle(this);
					// The engine runs in the background; results come back through ExecutionStatus
					// and ExecutionFinished.
					connectionCount = this.engine.BackgroundExecuteScript(sql, targetList);
				}
				catch (Exception innerException)
				{
                    // A failure to start stops the file batch and restores the UI, since no
                    // Finished event will come to do it.
                    if (filesExecutionMode)
                    {
                        breakFilesExecution = true;
                    }
					this.EnableUI();
					NotificationManager.Exception(this, innerException);
				}
			}
		    else if(filesExecutionMode)
		    {
		        breakFilesExecution = true;
		    }

			return connectionCount;
		}
		
        private void SetTotalCompleted(int value)
		{
			// Every change refreshes the footer so the success count is redrawn.
			this.totalSuccesses = value;
			GroupExecutionControl.RefreshTreevewSummaryFooter(connTree);
		}

		/// <summary>
		/// Get the final list of targets we want to process.  This comes from what
		/// the user actually selected to make it.  We just add them to a list here.
		/// </summary>
		/// <param name="nodes">The tree of connections</param>
		/// <param name="targetCount">how many targets total</param>
		/// <returns>target list</returns>
		/// <summary>The checked connections (and their databases) a script would run on.</summary>
		internal List<GroupExecuteConnection> GetSelectedTargets()
		{
			// Builds the same list a run would use, so in database mode it can connect and prompt,
			// and it replaces targetToTreeNode; the count is discarded.
			int count;
			return GetTargetList(connTree.Nodes, out count);
		}

		private List<GroupExecuteConnection> GetTargetList(TreeListNodes nodes, out int targetCount)
		{
            // First pass: checked, visible connections whose schemas are missing or empty are
            // fetched now, so specific schema choices can be read in the second pass.
            if (this.barCheckItemShowDatabases.Checked)
            {
                List<TreeListNode> treeNodesNeedingPopulation = new List<TreeListNode>();
                nodes.TreeList.NodesIterator.DoOperation(new TreeListOperationDelegate(node =>
                {
                    if (GroupExecutionControl.IsCheckedConnHostToProcess(node))
                    {
                        TreeListNode nodeSchemas = FindSchemasChildNode(node);
                        if (nodeSchemas == null || nodeSchemas.Nodes.Count == 0)
                        {
                            treeNodesNeedingPopulation.Add(node);
                        }
                    }
                }));
                this.PopulateDatabases(treeNodesNeedingPopulation);
                // Background connections finish in BackGroundConnector_Done; messages are pumped
                // until every connector has removed itself.
                while (backgroundConnectors.Count > 0)
                {
                    Application.DoEvents();
                }
            }

            int calculatedTargetCount=0;
            List<GroupExecuteConnection> result = new List<GroupExecuteConnection>();
            this.targetToTreeNode.Clear();
            // Second pass builds one connection target per checked visible connection that is not
            // a child connection root. Ticked visible schemas become database targets and each
            // counts as one; a connection without a schemas node counts as one. For example, a
            // connection with S1 and S2 ticked plus a plain connection gives two connection
            // targets and a count of 3.
            nodes.TreeList.NodesIterator.DoOperation(new TreeListOperationDelegate(node =>
            {
                if (GroupExecutionControl.IsCheckedConnHostToProcess(node) &&
                    ConnectionFormUtils.IsRootNodeOfChildConnHierarchy(node) == false)
                {
                    // add connection target to the list
                    ConnectMediator mediator = ((ConnHostNode) node.Tag).ConnectOptions;
                    GroupExecuteConnection targetConnection = new GroupExecuteConnection(mediator);
                    this.targetToTreeNode.Add(targetConnection, node);
                    result.Add(targetConnection);


                    // add connection target children targets, if specific dbs are selected
                    TreeListNode treeNodeSchemas = FindSchemasChildNode(node);
                    if (treeNodeSchemas != null)
                    {
                        if (treeNodeSchemas.Nodes.Count > 0)
                        {
                            treeNodeSchemas.TreeList.NodesIterator.DoLocalOperation(new TreeListOperationDelegate(childNode =>
                            {
                                ObjectTrl childTrl = childNode.Tag as ObjectTrl;
                                if (childTrl != null && childNode.Visible && childNode.Checked == true)
                                {
                                    GroupExecuteDatabase dbTarget = new GroupExecuteDatabase(childTrl.Name);
                                    targetConnection.Databases.Add(dbTarget);
                                    this.targetToTreeNode.Add(dbTarget, childNode);
                                    calculatedTargetCount++;
                                }
                            }), treeNodeSchemas.Nodes);
                            // Returning from the delegate skips the connection's own count,
                            // because its databases were counted instead.
                            return;
                        }
                    }
                    
                    calculatedTargetCount++;
                }
            }));

            targetCount = calculatedTargetCount;
            return result;
        }

		/// <summary>
		/// Used as an event handler for GroupExecuteStatus
		/// </summary>
		/// <param name="sender">engine</param>
		/// <param name="e">the state</param>
		private void ExecutionFinished(object sender, GroupExecuteFinishedEventArgs e)
		{
			// Throws when the target was not in the list built for this run.
			TreeListNode treeNode = this.targetToTreeNode[e.Target];
			this.treeNodeToResults.Add(treeNode, e.Results);

			string status;
			// Error text counts the failed commands: one exception gives 1 error, three give 3
			// errors.
			if (e.Status == GroupExecuteStatus.Error)
            {
				int errors = 0;
				foreach (CommandResult result in e.Results)
                {
					if (result.Exception != null)
                    {
						errors++;
                    }
                }

				if (errors == 1)
				{
                    status = Global.GetString(typeof(GroupExecutionControl), "{0} error", errors);
				}
				else
				{
                    status = Global.GetString(typeof(GroupExecutionControl), "{0} errors", errors);
				}
			}
			else 
			{
				status = GroupExecutionControl.StatusToString(e.Status);
			}

			treeNode.SetValue(this.statusTextColumn, status);
			treeNode.SetValue(this.statusValueColumn, e.Status);

			if (e.Status == GroupExecuteStatus.Success)
            {
				this.SetTotalCompleted(totalSuccesses + 1);
            }
			
			// A connection target lowers the pending count by its database count, or by one when
			// it has none; any other target lowers it by one. For example, a connection with two
			// databases lowers it by 2.
			if (e.Target is GroupExecuteConnection)
			{
				// need to decrement by the databases under it
				GroupExecuteConnection conn = e.Target as GroupExecuteConnection;
				if (conn.Databases.Count > 0)
				{
					this.executionCount -= conn.Databases.Count;
				}
				else
				{
					// no database targets underneath
					this.executionCount--;
				}
			}
			else
            {
				this.executionCount--;
            }

			// When the count reaches zero the run is over: the root is focused, controls come
			// back, and the file loop may move on.
			if (this.executionCount == 0)
			{
				// focus the root
				treeNode = treeNode.TreeList.Nodes[0];

                this.EnableUI();
                this.filesExecutionFilePassed = true;
			}
			
			// Focusing a node fires FocusedNodeChanged, which shows its results; an
			// already-focused node fires no event, so its results are shown directly.
			if (!treeNode.Focused)
            {
				treeNode.TreeList.FocusedNode = treeNode;
            }
			else
			{
				this.DisplayScriptResults(treeNode);
			}
		}

		/// <summary>
		/// Used as an event handler for GroupExecuteStatus
		/// </summary>
		/// <param name="sender">engine who is responisble for changing status</param>
		/// <param name="e">the status</param>
		private void ExecutionStatus(object sender, GroupExecuteStatusEventArgs e)
		{
			// Status events for targets of this run update their nodes' status columns.
			TreeListNode treeNode = this.targetToTreeNode[e.Target];
			this.DoStatus(treeNode, e.Status);
		}
        
		/// <summary>
		/// Apply the state to the tree node while we are Idle (executing during Idle time at least)
		/// </summary>
		/// <param name="treeNode">node to change</param>
		/// <param name="status">new status</param>
		private void DoStatus(TreeListNode treeNode, GroupExecuteStatus status)
		{
            // Sets both the text and the enum column inside one update.
            treeNode.TreeList.BeginUpdate();
			treeNode.SetValue(this.statusTextColumn, StatusToString(status));
			treeNode.SetValue(this.statusValueColumn, status);
            treeNode.TreeList.EndUpdate();
			// Pumps messages so the new status paints even when the caller keeps the UI thread
			// busy, such as during foreground connects.
			Application.DoEvents();
		}
		
		/// <summary>
		/// Translate the static instance to text
		/// </summary>
		/// <param name="status">status</param>
		/// <returns>Localized string for status</returns>
		private static string StatusToString(GroupExecuteStatus status)
		{
			// Idle maps to an empty string; a status not listed here gives null.
			string str = null;
			switch (status)
			{
				case GroupExecuteStatus.Connecting:
			        str = Global.GetString(typeof(GroupExecutionControl), "Connecting...");
					break;
				case GroupExecuteStatus.Connected:
			        str = Global.GetString(typeof(GroupExecutionControl), "Connected");
					break;
				case GroupExecuteStatus.Retrieving:
			        str = Global.GetString(typeof(GroupExecutionControl), "Retrieving...");
					break;
				case GroupExecuteStatus.Running:
			        str = Global.GetString(typeof(GroupExecutionControl), "Running...");
					break;
				case GroupExecuteStatus.Canceled:
			        str = Global.GetString(typeof(GroupExecutionControl), "Canceled");
					break;
				case GroupExecuteStatus.ConnectionFailed:
			        str = Global.GetString(typeof(GroupExecutionControl), "Connection failed");
					break;
				case GroupExecuteStatus.Error:
			        str = Global.GetString(typeof(GroupExecutionControl), "Error");
					break;
				case GroupExecuteStatus.Idle:
					str = string.Empty;
					break;
				case GroupExecuteStatus.Success:
                    str = Global.GetString(typeof(GroupExecutionControl), "Success");
					break;
			}
			return str;
		}

		/// <summary>
		/// Number of targets currently checked
		/// </summary>
		/// <returns>count of checked targets</returns>
		private uint GetTargetsChecked()
		{
			// In database mode ticked schemas count, plus ticked connections that have no schemas
			// node yet; otherwise ticked connections count. Only visible, checked nodes with a tag
			// are counted, so three ticked schemas and one unexpanded ticked connection give 4.
			TreeListCountCheckedOperation opCount;
			if (this.barCheckItemShowDatabases.Checked)
			{
				opCount = new TreeListCountCheckedOperation(typeof(ITrl));
			}
			else
			{
				opCount = new TreeListCountCheckedOperation(typeof(ConnHostNode));
			}
			this.connTree.NodesIterator.DoOperation(opCount);
			return opCount.Count;
		}

		private void DisableUI()
		{
			// Status becomes Running, which also keeps AllowEnable from enabling the toggle
			// mid-run.
			this.status = GroupExecuteStatus.Running;
			this.barCheckItemEnable.Enabled = false;
			this.barCheckItemShowDatabases.Enabled = false;
			this.barCheckItemMergeResultSets.Enabled = false;
			this.barButtonItemOpenFilesDialog.Enabled = false;
			this.panelCurrentGroup.Enabled = false;
			this.panelFiltering.Enabled = false;
			// Clearing the status column also resets the success footer to zero for the new run.
			this.ClearStatusColumn();
		}

		private void EnableUI()
		{
			// Leaves the selected-only toggle and the tree alone, since they were never disabled.
			this.status = GroupExecuteStatus.Idle;
			// Re-applies the success count only to refresh the footer.
			this.SetTotalCompleted(this.totalSuccesses);
			this.barCheckItemEnable.Enabled = this.allowEnable;
			this.barCheckItemShowDatabases.Enabled = true;
			this.barCheckItemMergeResultSets.Enabled = true;
			this.barButtonItemOpenFilesDialog.Enabled = true;
			this.panelCurrentGroup.Enabled = true;
			this.panelFiltering.Enabled = true;
		}

		/// <summary>
		/// Cancel the running execution
		/// </summary>
		internal void Cancel()
		{
			// Results of targets that already finished are kept.
			this.engine.Cancel();
		}

		/// <summary>
		/// Show the results of the node (and of the nodes below it) in the active editor
		/// </summary>
		/// <param name="node">node whose results are shown</param>
		private void DisplayScriptResults(TreeListNode node)
		{
			// Does nothing until a run or file batch has set the editor.
			if (this.activeEditor == null || this.activeEditor.ScriptResultControl == null)
			{
				return;
			}

			this.activeEditor.ScriptResultControl.Clear();

			// Clicking the schemas node itself has no results and leaves the view empty.
			if (node == null || node.Tag == null)
			{
				return;
			}

			bool hasTables = false;
			// A schema, or a connection outside database mode, is a leaf target and shows its own
			// stored results.
			if (node.Tag is ITrl || (!this.barCheckItemShowDatabases.Checked && node.Tag is ConnHostNode))
			{
				List<CommandResult> results = null;
				if (this.treeNodeToResults.TryGetValue(node, out results))
				{
					foreach (CommandResult result in results)
					{
						this.activeEditor.ScriptResultControl.AddCommandResult(result);
						hasTables |= result.Result is FastTable;
					}
				}
			}
			else
			{
				// Any other node shows the results of the targets below it, grouped by result-set
				// position and merged or listed side by side.
				Dictionary<TreeListNode, List<CommandResult>> finishedResults = this.GetFinishedResults(node);

				// find the target with the most results
				int maxResultCount = 0;
				TreeListNode maxResultNode = null;
				foreach (KeyValuePair<TreeListNode, List<CommandResult>> pair in finishedResults)
				{
					if (pair.Value.Count > maxResultCount)
					{
						maxResultCount = pair.Value.Count;
						maxResultNode = pair.Key;
					}
				}

				// Result sets are handled by position. The node with the most sets supplies
				// firstResult, so index setIndex always exists there, and a count of zero skips
				// the loop.
				for (int setIndex = 0; setIndex < maxResultCount; setIndex++)
				{
					Dictionary<TreeListNode, CommandResult> mergedResults = null;
					Dictionary<TreeListNode, CommandResult> separateResults = new Dictionary<TreeListNode, CommandResult>();
					CommandResult firstResult = finishedResults[maxResultNode][setIndex];

					bool merge = false;
					if (this.barCheckItemMergeResultSets.Checked)
					{
						// Merging is tried only when the toggle is on; MergeResultSets also
						// gathers every result at this position.
						merge = MergeResultSets(finishedResults, setIndex, out mergedResults);
					}

					if (merge)
					{
						FastTable mergedTable = new FastTable(true);
						mergedTable.Columns.Add(Global.GetString(typeof(GroupExecutionControl), "Connection"));
						if (this.barCheckItemShowDatabases.Checked)
						{
							// In database mode a second leading column, titled with the scheme's
							// schema label, holds the schema name.
							mergedTable.Columns.Add(mergedResults[maxResultNode].Connection.Scheme.SchemaLabel);
						}

						// the first table gives the structure
						FastTable templateTable = null;
						TreeListNode templateNode = null;
						foreach (KeyValuePair<TreeListNode, CommandResult> pair in mergedResults)
						{
							templateTable = pair.Value.Result as FastTable;
							templateNode = pair.Key;
							if (templateTable != null)
							{
								break;
							}
						}

						foreach (System.Collections.DictionaryEntry property in templateTable.ExtendedProperties)
						{
							mergedTable.ExtendedProperties.Add(property.Key, property.Value);
						}

						foreach (FastColumn column in templateTable.Columns)
						{
							FastColumn newColumn = new FastColumn(column.ColumnName, column.DataType);
							newColumn.Caption = column.Caption;
							mergedTable.Columns.Add(newColumn);
						}

						// Each table row gets the connection name first and, in database mode, the
						// schema name next. With offset 2, a row [1, x] from schema S1 of
						// connection C becomes [C, S1, 1, x]; non-table results such as errors go
						// to the separate list.
						foreach (KeyValuePair<TreeListNode, CommandResult> pair in mergedResults)
						{
							FastTable table = pair.Value.Result as FastTable;
							if (table != null)
							{
								string connectionName = pair.Value.Connection.ConnectOptions.Name;
								foreach (FastRow row in table)
								{
									int offset = 1;
									if (this.barCheckItemShowDatabases.Checked)
									{
										offset++;
									}

									object[] values = new object[table.Columns.Count + offset];
									values[0] = connectionName;
									if (this.barCheckItemShowDatabases.Checked)
									{
										values[1] = pair.Key[this.connectionColumn] as string;
									}
									row.ItemArray.CopyTo(values, offset);
									mergedTable.AddRowAccepted(values);
								}
							}
							else
							{
								separateResults.Add(pair.Key, pair.Value);
							}
						}

						// Replaces the template's entry with a clone holding the merged table. The
						// lists are copies made by GetFinishedResults, so the stored results stay
						// unmerged for later views.
						CommandResult mergedResult = (CommandResult)finishedResults[templateNode][setIndex].Clone();
						mergedResult.Result = mergedTable;
						finishedResults[templateNode][setIndex] = mergedResult;
						finishedResults[templateNode][setIndex].Adapter = null;
						finishedResults[templateNode][setIndex].ScriptGuid = firstResult.ScriptGuid;
						this.activeEditor.ScriptResultControl.AddCommandResult(mergedResult);
						hasTables |= mergedResult.Result is FastTable;
					}
					else
					{
						foreach (KeyValuePair<TreeListNode, List<CommandResult>> pair in finishedResults)
						{
							if (pair.Value.Count > setIndex)
							{
								separateResults.Add(pair.Key, pair.Value[setIndex]);
							}
						}
					}

					if (firstResult.Adapter != null)
					{
						firstResult.Adapter.DbDataAdapter.SelectCommand.CommandText = string.Empty;
					}

					// Each remaining result is cloned and its command prefixed with its source,
					// for example "C; S1" and a line break before the SQL in database mode; a
					// result without a command gets just the connection name.
					foreach (KeyValuePair<TreeListNode, CommandResult> pair in separateResults)
					{
						CommandResult result = (CommandResult)pair.Value.Clone();
						if (result.Command != null)
						{
							if (this.barCheckItemShowDatabases.Checked)
							{
								string databaseName = pair.Key[this.connectionColumn] as string;
								result.Command = string.Format("{0}; {1}\r\n{2}", result.Connection.ConnectOptions.Name, databaseName, result.Command);
							}
							else
							{
								result.Command = string.Format("{0}\r\n{1}", result.Connection.ConnectOptions.Name, result.Command);
							}
						}
						else if (result.Connection != null)
						{
							result.Command = result.Connection.ConnectOptions.Name;
						}

						// All shown results share the first result's script GUID and adapter.
						result.ScriptGuid = firstResult.ScriptGuid;
						result.Adapter = firstResult.Adapter;
						this.activeEditor.ScriptResultControl.AddCommandResult(result);
						hasTables |= result.Result is FastTable;
					}
				}
			}

			// The results view is brought forward only when at least one table was added.
			if (hasTables)
			{
				this.activeEditor.ScriptResultControl.ShowResults();
			}
		}

		/// <summary>
		/// Collect the results of the node, or of all nodes below it
		/// </summary>
		/// <param name="node">node to examine</param>
		/// <returns>results by node</returns>
		private Dictionary<TreeListNode, List<CommandResult>> GetFinishedResults(TreeListNode node)
		{
			// A node with its own results returns just those; otherwise every node beneath it with
			// results is included. Lists are copied so DisplayScriptResults can replace entries
			// safely.
			Dictionary<TreeListNode, List<CommandResult>> result = new Dictionary<TreeListNode, List<CommandResult>>();
			List<CommandResult> results = null;
			if (this.treeNodeToResults.TryGetValue(node, out results))
			{
				result.Add(node, new List<CommandResult>(results));
			}
			else
			{
				node.TreeList.NodesIterator.DoLocalOperation(new TreeListOperationDelegate(childNode =>
				{
					List<CommandResult> childResults;
					if (this.treeNodeToResults.TryGetValue(childNode, out childResults))
					{
						result.Add(childNode, new List<CommandResult>(childResults));
					}
				}), node.Nodes);
			}
			return result;
		}

		/// <summary>
		/// Determine whether the result sets at the given index can be merged into one
		/// </summary>
		/// <param name="objectResultList">results by node</param>
		/// <param name="setIndex">index of the result set</param>
		/// <param name="mergedResultList">results at the index by node</param>
		/// <returns>true if the tables have the same structure</returns>
		private static bool MergeResultSets(Dictionary<TreeListNode, List<CommandResult>> objectResultList, int setIndex, out Dictionary<TreeListNode, CommandResult> mergedResultList)
		{
			// Collects every result at setIndex and reports true only when at least one error-free
			// table exists and all such tables match the first one's structure. For example, two
			// matching tables and one error give true, and the error is shown separately.
			mergedResultList = new Dictionary<TreeListNode, CommandResult>();
			CommandResult firstTableResult = null;
			bool canMerge = false;

			foreach (KeyValuePair<TreeListNode, List<CommandResult>> pair in objectResultList)
			{
				if (pair.Value.Count > setIndex)
				{
					CommandResult result = pair.Value[setIndex];
					if (result.Exception == null && result.Result is FastTable)
					{
						if (firstTableResult == null)
						{
							firstTableResult = result;
						}
						else if (!CompareStructure(firstTableResult, result))
						{
							canMerge = false;
							break;
						}
						canMerge = true;
					}
					// Errors and non-table results are collected too, so the merged display can
					// show them separately.
					mergedResultList.Add(pair.Key, result);
				}
			}
			return canMerge;
		}

		private static bool CompareStructure(CommandResult resultA, CommandResult resultB)
		{
			FastTable tableA = resultA.Result as FastTable;
			FastTable tableB = resultB.Result as FastTable;
			// Non-table results never match.
			if (tableA == null || tableB == null)
			{
				return false;
			}

			// A different column count never matches.
			if (tableA.Columns.Count != tableB.Columns.Count)
			{
				return false;
			}

			for (int i = 0; i < tableA.Columns.Count; i++)
			{
				if (tableA.Columns[i].Caption != tableB.Columns[i].Caption &&
					tableA.Columns[i].ColumnName != tableB.Columns[i].ColumnName &&
					tableA.Columns[i].DataType != tableB.Columns[i].DataType)
				{
					return false;
				}
			}
			return true;
		}

		public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
		{
			// A newly created connection makes sure its hierarchy node is shown when it belongs to
			// the current group.
			Node hierNode = Global.ConnHierarchy.Find((ConnectMediator)e.Connection.ConnectOptions);
			this.AddTreeNode(hierNode);
		}

		public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
		}

		public void ConnectionModifiedHandler(object sender, ConnectHierarchyEventArgs e)
		{
			// Hierarchy changes are mirrored: additions add nodes, modifications refresh names,
			// and removals delete nodes.
			switch (e.Action)
			{
				case HierarchyNodeAction.Added:
					this.AddTreeNode(e.Node);
					break;
				case HierarchyNodeAction.Modified:
					this.ModifyTreeNode(e.Node);
					break;
				case HierarchyNodeAction.Removed:
					this.RemoveTreeNode(e.Node);
					break;
			}
		}

		public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
		}

		public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{
		}

		public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
		{
		}

		/// <summary>
		/// Mirrors a drag move in the connection hierarchy. It is ignored when neither end is
		/// shown, inserted when only the target is shown, removed when only the source is shown,
		/// and moved otherwise.
		/// </summary>
		private void NotificationManager_ConnectionBeforeMoveEvent(object sender, ConnectionMoveEventArgs e)
		{
			TreeListNode sourceTreeNode = ConnectionFormUtils.FindTreeNode(this.connTree.Nodes, e.SourceNode);
			TreeListNode targetTreeNode = ConnectionFormUtils.FindTreeNode(this.connTree.Nodes, e.TargetNode);

			if (sourceTreeNode == null && targetTreeNode == null)
			{
				return;
			}

			// the node moves into this tree
			if (sourceTreeNode == null)
			{
				// Inserted before the target by taking the target's index, so a target at index 2
				// moves to 3; nothing is inserted above a root node.
				if (e.Effect == MoveEffect.Above)
				{
					if (targetTreeNode.ParentNode != null)
					{
						int index = targetTreeNode.ParentNode.Nodes.IndexOf(targetTreeNode);
						sourceTreeNode = this.AddTreeNode(targetTreeNode.ParentNode, e.SourceNode);
						this.connTree.SetNodeIndex(sourceTreeNode, index);
					}
				}
				else if (e.Effect == MoveEffect.Below)
				{
					// Dropping below a group puts the node inside it; dropping below a connection
					// puts it right after, at the target's index plus one.
					if (e.TargetNode.IsGroup)
					{
						sourceTreeNode = this.AddTreeNode(targetTreeNode, e.SourceNode);
						ConnectionFormUtils.AdjustConnectionPosition(sourceTreeNode);
					}
					else
					{
						int index = targetTreeNode.ParentNode.Nodes.IndexOf(targetTreeNode);
						sourceTreeNode = this.AddTreeNode(targetTreeNode.ParentNode, e.SourceNode);
						this.connTree.SetNodeIndex(sourceTreeNode, index + 1);
					}
				}
				return;
			}

			// the node moves out of this tree
			if (targetTreeNode == null)
			{
				this.RemoveTreeNode(e.SourceNode);
				return;
			}

			// Nothing can be a sibling of the tree's root, so a move above the root takes the node
			// out of this tree.
			if (e.Effect == MoveEffect.Above && targetTreeNode.ParentNode == null)
			{
				this.RemoveTreeNode(e.SourceNode);
				return;
			}

			this.connTree.BeginUpdate();
			if (e.Effect == MoveEffect.Above)
			{
				int index = targetTreeNode.ParentNode.Nodes.IndexOf(targetTreeNode);
				if (sourceTreeNode.ParentNode != targetTreeNode.ParentNode)
				{
					this.connTree.MoveNode(sourceTreeNode, targetTreeNode.ParentNode);
				}
				this.connTree.SetNodeIndex(sourceTreeNode, index);
				ConnectionFormUtils.AdjustConnectionPosition(sourceTreeNode);
			}
			else if (e.Effect == MoveEffect.Below)
			{
				if (e.TargetNode.IsGroup)
				{
					this.connTree.MoveNode(sourceTreeNode, targetTreeNode);
					ConnectionFormUtils.AdjustConnectionPosition(sourceTreeNode);
				}
				else
				{
					this.connTree.MoveNode(sourceTreeNode, targetTreeNode.ParentNode);
					int index = targetTreeNode.ParentNode.Nodes.IndexOf(targetTreeNode);
					this.connTree.SetNodeIndex(sourceTreeNode, index);
				}
			}
			// Tree update is batched and refreshed once after moving.
			this.connTree.Refresh();
			this.connTree.EndUpdate();
		}

		private void NotificationManager_ConnectionAfterMoveEvent(object sender, ConnectionMoveEventArgs e)
		{
			TreeListNode sourceTreeNode = ConnectionFormUtils.FindTreeNode(this.connTree.Nodes, e.SourceNode);
			TreeListNode targetTreeNode = ConnectionFormUtils.FindTreeNode(this.connTree.Nodes, e.TargetNode);

			// the current group itself was moved away
			if (sourceTreeNode == null && targetTreeNode == null && e.SourceNode.IsGroup &&
				this.CurrentGroup.GroupPathFull.StartsWith(e.SourceNode.GroupPathFull, StringComparison.CurrentCulture))
			{
				this.CurrentGroup = Global.ConnHierarchy.FindGroup(this.CurrentGroup.ConnectOptions.GetType());
			}
		}

		private void barCheckItemSelectedNodesOnly_CheckedChanged(object sender, ItemClickEventArgs e)
		{
			// Selected-only mode hides unchecked targets through connTree_FilterNode.
			this.connTree.FilterNodes();
			this.SetFilterModeVisibility();
		}

		private void SetFilterModeVisibility()
		{
			// While a filter or selected-only mode is on, every node is visited and the hidden
			// ones counted into the caption, for example Targets (3 hidden).
			if (this.barCheckItemSelectedNodesOnly.Checked || !string.IsNullOrEmpty(this.filter))
			{
				TreeListChildVisibleOperation opVisible = new TreeListChildVisibleOperation(false);
				this.connTree.NodesIterator.DoOperation(opVisible);
				this.connectionColumn.ImageIndex = 344;
				this.connectionColumn.Caption = Global.GetString(typeof(GroupExecutionControl), "Targets ({0} hidden)", opVisible.HiddenNodeCount);
			}
			else
			{
				this.connectionColumn.ImageIndex = -1;
				this.connectionColumn.Caption = Global.GetString(typeof(GroupExecutionControl), "Targets");
			}
		}

		private void filterButtonEdit_EditValueChanged(object sender, EventArgs e)
		{
			ButtonEdit buttonEdit = sender as ButtonEdit;
			// The clear button shows only while there is text.
			buttonEdit.Properties.Buttons[0].Visible = !string.IsNullOrEmpty(buttonEdit.Text);
			if (buttonEdit.Text.Length == 0)
			{
				// Empty text is reset to null so the prompt text shows again.
				buttonEdit.EditValue = null;
			}
			this.filter = buttonEdit.Text.Trim();
			// Takes the editor's own modified flag instead of always setting it.
			this.modified = buttonEdit.IsModified;
			this.connTree.FilterNodes();
			this.SetFilterModeVisibility();
		}

		private void connTree_FilterNode(object sender, FilterNodeEventArgs e)
		{
			// Only leaf targets are filtered: schemas, or connections when not in database mode.
			// Other nodes get the default filtering.
			if (e.Node.Tag is ITrl || (!this.barCheckItemShowDatabases.Checked && e.Node.Tag is ConnHostNode))
			{
				string text = e.Node[this.connectionColumn] as string;
				// Hidden when unchecked in selected-only mode, or when the name lacks the filter
				// text under a case-insensitive current-culture match; filter prod hides Test1 and
				// keeps PROD_EU.
				if ((this.barCheckItemSelectedNodesOnly.Checked && e.Node.CheckState == CheckState.Unchecked) ||
					(!string.IsNullOrEmpty(this.filter) && text.IndexOf(this.filter, StringComparison.CurrentCultureIgnoreCase) == -1))
				{
					e.Node.Visible = false;

					// hide a sub folder when nothing below it is visible
					if (e.Node.ParentNode.Tag is string)
					{
						// A sub folder whose children are all hidden is hidden too.
						e.Node.ParentNode.Visible = this.AreAnyChildrenVisible(e.Node.ParentNode.Nodes);
					}
					e.Handled = true;
				}
			}
		}

		private bool AreAnyChildrenVisible(TreeListNodes nodes)
		{
			// Stops at the first visible node, since only whether one exists matters.
			TreeListChildVisibleOperation opVisible = new TreeListChildVisibleOperation(true);
			this.connTree.NodesIterator.DoLocalOperation(opVisible, nodes);
			return opVisible.VisibleNodeCount > 0;
		}

		private void filterButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			// The close button clears the text, which runs EditValueChanged and removes the
			// filter.
			if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Close)
			{
				ButtonEdit buttonEdit = sender as ButtonEdit;
				buttonEdit.EditValue = null;
			}
		}

		private void filterButtonEdit_KeyDown(object sender, KeyEventArgs e)
		{
			// Escape clears the filter the same way as the close button.
			if (e.KeyCode == Keys.Escape)
			{
				ButtonEdit buttonEdit = sender as ButtonEdit;
				buttonEdit.EditValue = null;
			}
		}

		/// <summary>
		/// Tree iterator step run over every node when database mode changes; only connection nodes
		/// are changed.
		/// </summary>
		private sealed class TreeListSetDatabaseModeOperation : TreeListOperation
		{
			private bool enable;
			private GroupExecutionControl gec;
			public TreeListSetDatabaseModeOperation(GroupExecutionControl gec, bool enable)
			{
				this.gec = gec;
				this.enable = enable;
			}

			public override void Execute(TreeListNode node)
			{
				if ( node.Tag is ConnHostNode )
				{
					if ( enable == true ) 
					{
						// Turning on leaves connections collapsed but expandable, so schemas load
						// only on expand.
						node.HasChildren = true;
						node.Expanded = false;
					}
					else 
					{
						TreeListNode subNode=GroupExecutionControl.FindSchemasChildNode(node);
						if( subNode!=null )
							node.Nodes.Remove(subNode);

						// After the schemas node is removed, the expand arrow shows only for
						// remaining children.
						node.HasChildren = node.Nodes.Count > 0;
					}
				}
			}
		}

		/// <summary>
		/// Total number of targets currenlty checked
		/// </summary>
		private sealed class TreeListCountCheckedOperation: TreeListOperation
		{
			private uint count;
            private Type tagType;

			public override void Execute(TreeListNode node)
			{
				// Counts checked, visible, tagged nodes whose tag is of the given type, plus
				// checked connections with no schemas node, because such a connection is itself
				// one target.
				if ( node.CheckState == CheckState.Checked && node.Visible==true && node.Tag!=null)
				{
					if ( this.tagType.IsAssignableFrom(node.Tag.GetType()) ||
						(node.Tag is ConnHostNode && 
						GroupExecutionControl.FindSchemasChildNode(node)==null) )
					{
						this.count++;
					}
				}
			}
            public TreeListCountCheckedOperation(Type tagType)
            {
                this.tagType = tagType;
            }

            public uint Count
            {
                get { return this.count; }
            }
		}

		private sealed class TreeListChildVisibleOperation : TreeListOperation
		{
			private int visibleCount;
            private int hiddenCount;
            private bool stopAfterFirstVisibleFound;

            public TreeListChildVisibleOperation(bool stopAfterFirstVisibleFound)
            {
                this.stopAfterFirstVisibleFound = stopAfterFirstVisibleFound;
            }
			/// <summary>
			/// With the stop flag set, iteration ends as soon as one visible node has been counted.
			/// </summary>
			public override bool CanContinueIteration(TreeListNode node)
			{
                if (stopAfterFirstVisibleFound == false)
                    return true;
                else
				    return this.visibleCount == 0;
            }
			
			/// <summary>
			/// Counts every node visited, of any kind, as visible or hidden.
			/// </summary>
			public override void Execute(TreeListNode node)
			{
				if (node.Visible == true)
                {
					this.visibleCount++;
                }
                else
                {
                    this.hiddenCount++;
                }
			}
            public int VisibleNodeCount
            {
                get { return this.visibleCount; }
            }

            public int HiddenNodeCount
            {
                get { return this.hiddenCount; }
            }
		}

		/// <summary>
		/// Locates a connection that matches group path and name
		/// </summary>
		private sealed class TreeListFindConnectionOperation : TreeListOperation
		{
			private TreeListNode treeNode;
			private string path;
			private string name;

			/// <summary>
			/// Iteration stops at the first match, so with duplicates the first visible connection
			/// found wins.
			/// </summary>
			public override bool CanContinueIteration(TreeListNode node)
			{
				return treeNode == null;
			}

			public TreeListFindConnectionOperation(string path, string name)
			{
				this.path = path;
				this.name = name;
			}

			public override void Execute(TreeListNode node)
			{
				ConnHostNode cnode = node.Tag as ConnHostNode;
				// Hidden connections are skipped, so a filtered-out connection is reported as
				// missing when XML is applied.
				if (cnode != null && node.Visible == true)
				{
					if (cnode.ConnectOptions.GroupPath == this.path && cnode.ConnectOptions.Name == this.name)
					{
						this.treeNode = node;
					}
				}
			}

			public TreeListNode TreeNode
			{
				get
				{
					return this.treeNode;
				}
			}
		}
		#endregion

		#region xml state
		/// <summary>
		/// Given the state of the checked connections, what does this tree look like in XML
		/// </summary>
		private XmlDocument ToXml
		{
			// Builds the saved selection: the merge flag as True or False, the group path, the
			// filter, and one Connection element per checked visible connection with path and name
			// attributes.
			get
			{
				XmlDocument doc = new XmlDocument();

				XmlElement root = doc.CreateElement("GroupExecute");
				doc.AppendChild(root);
				XmlUtil.SetElement(root, "MergeResultSets", this.barCheckItemMergeResultSets.Checked.ToString(System.Globalization.CultureInfo.InvariantCulture));
				
				// Group Execute - Do not save groups with connections.
				// Save. Path will be what you see after the path when you hover
				XmlUtil.SetElement(root, "SelectedGroupPath", this.CurrentGroup.GroupPathFull);
				XmlUtil.SetElement(root, "Filter", this.filter);

				XmlElement connections = doc.CreateElement("Connections");
				root.AppendChild(connections);

				// Group Execute - There might be top level connections
				this.connTree.NodesIterator.DoOperation(new TreeListOperationDelegate(node => 
					{
						// For each node under currently selected group, which is checked, 
						// but doesn't belong to Network connections
						if (IsCheckedConnHostToProcess(node) && ((ConnListNode)node.Tag).IsInBranchOfConnNode() == false)
						{
							ConnectMediator cm = (node.Tag as ConnHostNode).ConnectOptions;

							XmlElement xConnection = doc.CreateElement("Connection");
                            xConnection.SetAttribute("path", cm.GroupPath);
                            xConnection.SetAttribute("name", cm.Name);

							connections.AppendChild(xConnection);

							// if the databases node is visible, we have to save all the states for
							// all the databases under it
							TreeListNode nodeSchemas = GroupExecutionControl.FindSchemasChildNode(node);
							// A Targets element appears only when schemas were loaded; without it,
							// FromXml just checks the connection.
							if (nodeSchemas != null)
							{
								XmlElement databases = doc.CreateElement("Targets");
								xConnection.AppendChild(databases);

                                // Specific, with one Target per ticked visible schema, is written
                                // only when the schemas node is Indeterminate and has children;
                                // otherwise All.
                                if (nodeSchemas.Nodes.Count > 0 && nodeSchemas.CheckState == CheckState.Indeterminate)
                                {
                                    databases.SetAttribute("which", "Specific");

                                    nodeSchemas.TreeList.NodesIterator.DoLocalOperation(new TreeListOperationDelegate(childNode =>
                                        {
                                            ITrl childTrl = childNode.Tag as ITrl;
                                            if (childTrl != null && childNode.Visible && childNode.Checked == true)
                                            {
                                                XmlElement db = doc.CreateElement("Target");
                                                db.SetAttribute("name", childTrl.Name);
                                                databases.AppendChild(db);
                                            }
                                        }), nodeSchemas.Nodes);
                                }
                                else
                                {
                                    databases.SetAttribute("which", "All");
                                }
							}			
						}
					}));

				return doc;
			}
		}
		
		/// <summary>
		/// set all unchecked, than go though the xml state checking only those present
		/// </summary>
		/// <param name="xml">XML document as a string</param>
		private void FromXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities in the stored XML are not fetched.
			doc.XmlResolver = null;
			doc.LoadXml(xml);

			string path = string.Empty;
			XmlUtil.TryGetElement(doc.DocumentElement, "SelectedGroupPath", ref path);
			// Switching groups rebuilds the tree, so all lookups below run against the saved
			// group.
			this.CurrentGroup = Global.ConnHierarchy.FindGroup(path);
			
			// Uncheck all top level nodes and all child nodes
			this.connTree.BeginUpdate();
			// Every node is unticked first so only the saved targets end up checked.
			this.connTree.NodesIterator.DoOperation(new TreeListOperationDelegate(node =>
			{
				node.Checked = false; // does not work for special Schemas node
			}));
            // Propagates the cleared state from the first root node so parents are consistent.
            this.AfterCheckNode(this.connTree.Nodes.FirstNode);

			// Check any areas as defined in XML, or complain about missing
			// areas
			System.Text.StringBuilder sbMsg = new System.Text.StringBuilder();
			XmlNode nodeConnections = doc.DocumentElement.SelectSingleNode("Connections");
			// Each saved connection is looked up by path and name among visible nodes, and misses
			// are collected for the message.
			foreach (XmlNode xConnection in nodeConnections.ChildNodes)
			{
				string connPath = XmlUtil.GetElementAttribute(xConnection, "path");
				string connName = XmlUtil.GetElementAttribute(xConnection, "name");
				TreeListNode treeNodeConnection = this.FindConnectionTreeListNode(connTree.Nodes, connPath, connName);
				if (treeNodeConnection != null)
				{
					XmlNode nodeDatabases = xConnection.SelectSingleNode("Targets");

					if (nodeDatabases == null)
					{
						treeNodeConnection.Checked = true; // this has to be done before adding or it won't work
                        this.AfterCheckNode(treeNodeConnection);
                        treeNodeConnection.TreeList.MakeNodeVisible(treeNodeConnection);
					}
					else
					{
						this.barCheckItemShowDatabases.Checked = true; // it can't be unchecked without stopping this operation
						
						// All and Default both check the connection and let SetCheckedChildNodes
						// pick the default schema.
						string which = XmlUtil.GetElementAttribute(nodeDatabases, "which");
						if (which == "All")
						{
							treeNodeConnection.CheckState = CheckState.Checked;
                            this.AfterCheckNode(treeNodeConnection);
                            treeNodeConnection.TreeList.MakeNodeVisible(treeNodeConnection);
                        }
						else if (which == "Default")
						{
							treeNodeConnection.CheckState = CheckState.Checked;
                            this.AfterCheckNode(treeNodeConnection);
                            treeNodeConnection.TreeList.MakeNodeVisible(treeNodeConnection);
                        }
						else if (nodeDatabases.ChildNodes.Count > 0)
						{
                            // A Specific list of schema names is applied after the fetch or
                            // immediately, depending on whether schemas are loaded.
                            List<string> targets = new List<string>();
							foreach (XmlNode xmlNode in nodeDatabases.ChildNodes)
							{
                                targets.Add(XmlUtil.GetElementAttribute(xmlNode, "name"));
							}
							
							// No schemas node yet means the list is queued and applied when
							// expanding makes FetchDatabasesAndAdd run.
							bool directFetched = FindSchemasChildNode(treeNodeConnection) == null;
                            
							if (directFetched)
                            {
                                // Forced, so the saved list replaces any default-schema entry
                                // queued earlier.
                                this.AddTaskToCheckMarkQueue(treeNodeConnection, targets, true);
                            }

							// Expanding runs BeforeExpand, which may fetch at once or through a
							// background connection.
							treeNodeConnection.Expanded = true;
							
							if (directFetched == false)
                            {
								this.CheckMarkDatabases(treeNodeConnection,targets);
                            }
						}
					}
				}
				else
				{
					// Each missing target becomes a bullet line of path and name joined with
					// Path.Combine, such as Prod\DB1.
					sbMsg.AppendFormat(" {0} {1}{2}", 
						'\x25CF', // bullet 
						Path.Combine(connPath, connName), 
						Environment.NewLine);
				}
			}
			this.connTree.EndUpdate();

			// grab filter (but don't fire an event, process now)
			string filter = null;
			XmlUtil.TryGetElement(doc.DocumentElement, "Filter", ref filter);
			this.filterButtonEdit.Text = filter;

			// grab merge resultset flag (but don't fire an event, if it is a new property)
			bool mergeResultSets = this.barCheckItemMergeResultSets.Checked;
			XmlUtil.TryGetElement(doc.DocumentElement, "MergeResultSets", ref mergeResultSets);
			// A missing element leaves mergeResultSets at its current value, so older saved states keep the
			// current merge setting.
			this.barCheckItemMergeResultSets.Checked = mergeResultSets;

			// no longer modified
            this.modified = false;
			
			// show the missing complaint
			if (sbMsg.Length > 0)
            {
				// Missing targets are reported together in one message after loading.
				ConfirmationForm.Show(Global.GetString(typeof(GroupExecutionControl), "Group Execute"), Global.GetString(typeof(GroupExecutionControl), "The following targets could not be found in the currently selected Group:{0}{1}", Environment.NewLine, sbMsg.ToString()));
            }
		}
		/// <summary>
		/// Holds schema names to tick once a connection's schema list is fetched. An existing entry
		/// is replaced only when forced, so a saved Specific list beats the default schema queued
		/// during connecting, while a later default never overwrites it.
		/// </summary>
		private void AddTaskToCheckMarkQueue(TreeListNode treeNode, List<string> targets, bool bForceRewrite)
		{
            List<string> targetsExisting = null;
            if (this.checkMarkQueue.TryGetValue(treeNode, out targetsExisting))
            {
                if (bForceRewrite)
                {
                    this.checkMarkQueue[treeNode] = targets;
                }
            }
            else
            {
                this.checkMarkQueue.Add(treeNode, targets);
            }
        }
		
		/// <summary>
		/// For each name, ticks every visible schema with that text under the node, propagating the
		/// check each time, so the cost grows with names times nodes.
		/// </summary>
		private void CheckMarkDatabases(TreeListNode treeNode, List<string> targets)
		{
			foreach (string target in targets)
            {
                this.connTree.NodesIterator.DoLocalOperation(new TreeListOperationDelegate(node =>
				{
                    if (node.Tag is ITrl && node.Visible == true && node.GetValue(connectionColumn) as string == target)
                    {
                        node.CheckState = CheckState.Checked;
                        this.AfterCheckNode(node);
                    }
                }), treeNode.Nodes);
            }
		}
		
		private TreeListNode FindConnectionTreeListNode(TreeListNodes nodes, string path, string name)
		{
            TreeListFindConnectionOperation opFindConn = new TreeListFindConnectionOperation(path, name);
            this.connTree.NodesIterator.DoLocalOperation(opFindConn, nodes);

			return opFindConn.TreeNode;
		}

		#endregion

		#region filenode

        // Obtains a list of file names and starts the execution of those files
        // in a new thread if at least one file has been selected
        // After each executed file the method will wait till the execution of the file has been stopped.
	    private void barButtonItemOpenFilesDialog_ItemClick(object sender, ItemClickEventArgs e)
	    {
            // The list persists, so the dialog opens with the files chosen last time.
            if (this.groupExecuteFiles == null)
                this.groupExecuteFiles = new List<string>();

	        GroupExecuteFilesDialog dialog = new GroupExecuteFilesDialog();
            dialog.Files = this.groupExecuteFiles;
	        DialogResult result = dialog.ShowDialog();
            this.groupExecuteFiles = dialog.Files;

            if (result == DialogResult.OK)
            {
                // A finished thread cannot be started again, so a new one is made; while one is
                // still running, the click does nothing more.
                if (this.filesExecutionThread == null || !this.filesExecutionThread.IsAlive)
                {
                    this.filesExecutionThread = new Thread(ExecuteFiles);
                    this.filesExecutionThread.Name = "Group Execute Files Thread";
                    this.filesExecutionThread.IsBackground = true;
                }
                else
                {
                    return;
                }

                this.filesExecutionThread.Start();
            }
	    }

        /// <summary>
        /// Runs on the background thread: each file is loaded and started in the editor on the UI
        /// thread, then this thread polls until that run ends or the batch is stopped.
        /// </summary>
        private void ExecuteFiles()
        {
            // A second call while a batch runs returns at once.
            if (this.filesExecutionMode == true)
            {
                return;
            }

            try
            {
                this.filesExecutionMode = true;
                this.breakFilesExecution = false;
                // Works on a copy so later edits to the dialog's list do not affect this batch.
                IList<string> files = new List<string>(this.groupExecuteFiles);
                MdiDocumentForm mdiDocForm = (MdiDocumentForm)this.ParentForm;
                this.activeEditor = (EditorForm)mdiDocForm.DocumentForm;
						
                for (int i = 0; i < files.Count; i++)
                {
                    this.filesExecutionFilePassed = false;
                    var fileName = files[i];

                    // Editor changes and the script start happen on the UI thread through Invoke,
                    // which waits for them.
                    this.activeEditor.Invoke(new Action(delegate()
                    {
                                                                     
                        this.activeEditor.Editor.Document.Text = System.IO.File.ReadAllText(fileName);
                        this.activeEditor.IsModified = false;
                        this.activeEditor.FileName = fileName;

                        this.activeEditor.ExecuteSqlScript();
                     }));
                    // A break flag set while the start was running is caught before waiting.
                    if (this.breakFilesExecution) break;

                    //Waiting till the script stops executing
                    do
                    {
                        // Checks every 500 ms; filesExecutionFilePassed is set by
                        // ExecutionFinished, and breakFilesExecution by any failed or declined
                        // start.
                        Thread.Sleep(500);
                    } while (!this.filesExecutionFilePassed && !this.breakFilesExecution);

                    if (this.breakFilesExecution) break;
                }
            }
            finally
            {
                // Cleared however the loop ends, so a new batch can start.
                this.filesExecutionMode = false;
            }
        }
		#endregion
	}
}
