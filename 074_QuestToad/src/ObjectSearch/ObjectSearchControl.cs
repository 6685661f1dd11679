/*
 * Runs searches for database objects on one connection and shows the hits in a grid. The user
 * picks object types, sources, columns, schemas, match mode and text. BuildSearchCriteria packs
 * these into a SearchCriteria, and an ObjectSearch engine runs it; the engine is stored in
 * searchEngines under the connection. When the engine calls SearchFinished, the new rows are
 * merged into resultTable and the engine is removed. The shared updating flag keeps SaveSettings
 * and CheckToEnableSchemas idle while the lists are rebuilt, and the choices are stored per
 * provider type in ObjectSearchSettings. Result rows can be opened, deleted, dragged, added to the
 * project manager or scripted to the clipboard.
 */
namespace Quest.Toad.ObjectSearch
{
	using System;
	using NJFLib.Controls;
	using DevExpress.XtraBars;
	using System.Drawing;
	using System.Drawing.Printing;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.ComponentModel;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraGrid.Views.Grid.ViewInfo;
	using DevExpress.XtraGrid;
	using System.Data;
	using System.Text;
	using DevExpress.XtraGrid.Columns;
	using Quest.Toad.Controls;
	using Quest.Toad.Db;
	using Quest.Toad.Notification;
	using Quest.Toad.Trl;
	using Quest.Toad.Util;
	using Quest.Toad.Editor;
	using Quest.Toad.Util.Iterators;
	using Quest.Toad.Gui; 
	using Quest.Toad.ActionManagement;
	using Quest.Toad.Gui.Confirmations;

	public class ObjectSearchControl : BaseUserImageListControl, ISettingsEventSink, IEditControl, IEditControlOpen, IConnectionEventSink, IConnectionControl, IDBObjectEventSink
	{
		/// <summary>
		/// Key into the inherited Events list for ConnectionChanged subscribers. The event
		/// accessors near the end add and remove handlers under it, and ConnectionChangedCallback
		/// reads it to raise the event.
		/// </summary>
		private static readonly object connectionChangedEvent = new object();
		/// <summary>
		/// Column tag for tools that support both columns and rows
		/// </summary>				
		const string columnTag = "//COLUMNS//";
		
		/// <summary>
		/// Source tag for tools that support both columns and rows
		/// </summary>				
		const string sourceTag = "//SOURCE//";

		private DevExpress.XtraEditors.PanelControl panelTop;
		private DevExpress.XtraBars.BarManager barManagerControl;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;

		private DevExpress.XtraBars.PopupMenu popupMenuSchema;
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.PopupMenu popupMenuSearchTypes;
		private DevExpress.XtraBars.BarButtonItem bbiTypesCheckAll;
		private DevExpress.XtraBars.BarButtonItem bbiTypesUncheckAll;
		private DevExpress.XtraBars.PopupMenu popupMenuResults;
		private DevExpress.XtraBars.BarButtonItem bbiSchemaSelectAll;
		private DevExpress.XtraGrid.GridControl gridResults;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewNormal;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnObjectOwner;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnObjectName;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnObjectType;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnTrl;
		private DevExpress.XtraBars.BarButtonItem bbiResultScripts;
		private DevExpress.XtraEditors.SimpleButton simpleButtonSearch;
		private DevExpress.XtraEditors.ComboBoxEdit cbMatchText;
		private DevExpress.XtraEditors.SimpleButton simpleButtonAppend;
		private DevExpress.XtraEditors.CheckEdit ceCaseSensitive;
		private DevExpress.XtraEditors.LabelControl labelSearchFor;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnConnection;
		private DevExpress.XtraEditors.CheckedListBoxControl clbSearchSources;
		private DevExpress.XtraEditors.LabelControl labelSource;
		private DevExpress.XtraBars.BarButtonItem bbiMessage;
		private DevExpress.XtraBars.PopupMenu popupMenuSearchSources;
		private DevExpress.XtraBars.BarButtonItem bbiCheckAllSources;
		private DevExpress.XtraBars.BarButtonItem bbiUncheckAllSources;
		private DevExpress.XtraEditors.LabelControl labelSearchColumns;
		private DevExpress.XtraEditors.CheckedListBoxControl clbSearchColumns;
		private Quest.Toad.TreeList.ToadTreeList treeListDatabases;
		private DevExpress.XtraTreeList.Columns.TreeListColumn databaseColumn;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnParent;
		private DevExpress.XtraBars.PopupMenu popupMenuSearchColumns;
		private DevExpress.XtraBars.BarButtonItem bbiCheckAllColumns;
		private DevExpress.XtraBars.BarButtonItem bbiUncheckAllColumns;
		private DevExpress.XtraEditors.LabelControl labelNames;
		private DevExpress.XtraEditors.SplitterControl splitter1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumnDescription;
		private CollapsibleSplitter collapsibleSplitter1;
		private DevExpress.XtraEditors.PanelControl panelLeft;
		private DevExpress.XtraEditors.SplitterControl splitterControl1;
		private DevExpress.XtraEditors.PanelControl panelLeftBottom;
		private DevExpress.XtraEditors.PanelControl panelParamsContainer;
		private DevExpress.XtraEditors.PanelControl panelLeftTop;
		private DevExpress.XtraEditors.MemoEdit memoSearchText;
		private BarStaticItem barStaticItem1;
		private DevExpress.XtraBars.PopupMenu popupMenuHistory;
		private DevExpress.XtraEditors.DropDownButton dropButtonHistory;
		private DevExpress.XtraBars.BarButtonItem bbiSchemaSelectNone;
		private DevExpress.XtraBars.BarButtonItem bbiSchemaInvert;
		private DevExpress.XtraBars.BarButtonItem bbiTypesInvert;
		private DevExpress.XtraBars.BarButtonItem bbiInvertAllSources;
		private DevExpress.XtraBars.BarButtonItem bbiInvertAllColumns;
		/// <summary>
		/// Cleared the first time the control becomes visible, so the search text gets focus only
		/// once.
		/// </summary>
		private bool firstShow = true;
		/// <summary>
		/// Table behind gridResults, keyed on the Trl column. Code that reads or changes its rows
		/// locks Rows.SyncRoot first, because SearchFinished merges into it under the same lock.
		/// </summary>
		private DataTable resultTable = null;
		/// <summary>
		/// Most-recent list of search texts, created with a capacity of 10 in CreateDataTables and
		/// shown by the history drop-down.
		/// </summary>
		private Quest.Toad.Util.MRUList historyTable = null;

		/// <summary>
		/// While true, SaveSettings, CheckToEnableSchemas and SettingsChanged return without
		/// acting. This lets lists be rebuilt or bulk-checked without each item change writing
		/// settings or re-testing the schema tree.
		/// </summary>
		private bool updating = false;
		/// <summary>
		/// Maps an IConnection to its running ObjectSearch. A key being present is what every busy
		/// test in this class checks, so a connection can run only one engine at a time.
		/// </summary>
		private Hashtable searchEngines = Hashtable.Synchronized(new Hashtable());
		private DevExpress.XtraEditors.CheckedListBoxControl clbSearchTypes;
		private DevExpress.XtraBars.BarButtonItem bbiRemoveResultItem;
		/// <summary>
		/// Store of per-provider settings; currentSettings holds the entry for the current
		/// connection's Type.
		/// </summary>
		private ObjectSearchSettings settingsList = ObjectSearchSettings.Instance;
		private ProviderObjectSearchSettings currentSettings = null;
		/// <summary>
		/// Copied from the cache settings when the configuration loads and passed into each
		/// SearchCriteria.
		/// </summary>
		private bool cachingDisabled = false;
		private BarButtonItem bbiAddToManager;
		/// <summary>
		/// Hit-test result taken at the last mouse-down on the grid. The drag test in MouseMove and
		/// the context-menu builder read it.
		/// </summary>
		private GridHitInfo gridHitInfo;
		/// <summary>
		/// Actions last rendered into the results popup. It is compared with the next selection so
		/// the same set is not rendered twice.
		/// </summary>
		private TrlActions trlActions = null;
		/// <summary>
		/// Host form, if any. When set, Connection follows the form rather than the global current
		/// connection.
		/// </summary>
		private ObjectSearchForm searchForm; 

		public ObjectSearchControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			barManagerControl.Images = Global.ImageList;
			// Index into Global.ImageList, which was assigned to the bar manager on the line
			// before.
			bbiAddToManager.ImageIndex = 573;
			
			// Only connect if not in designer
			if (!Global.InDesignMode)
			{
				// Registers for application notifications such as connection, settings and
				// object-drop events; Dispose removes the subscription.
				NotificationManager.AddSubscriber(this);
				gridResults.ForceInitialize();
				barManagerControl.SetPopupContextMenu(gridResults, popupMenuResults);			

				// Loading the lists fires check and change handlers. With updating true those
				// handlers return early, so the stored settings are not overwritten while they are
				// being read back.
				updating = true;
				try
				{
					// Order matters here. CreateDataTables must run before CreateSchemaItems,
					// which sets captions on resultTable columns. The list builders must run
					// before LoadConfigurationSettings, which casts their DataSource lists.
					LoadGridSettings();
					CreateDataTables();
					CreateSearchTypeRadioItems();
					CreateSearchSourceAndColumnRadioItems();
					CreateSchemaItems();
					LoadConfigurationSettings();
				}
				finally
				{
					updating = false;
				}
				// Runs after updating is reset, because CheckToEnableSchemas returns immediately
				// while updating is true.
				CheckToEnableSchemas();
			}
			else
			{
				// Left true for good in the designer, so settings and schema logic stay inert
				// there.
				updating = true; // Don't recalc when in design mode
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				popupMenuResults = null;
				trlActions = null;
				searchForm = null;
				NotificationManager.RemoveSubscriber(this);
				// Each running engine is cancelled and the table is emptied under its lock, so a
				// late SearchFinished finds no key to remove.
				lock (searchEngines.SyncRoot)
				{
					foreach (ObjectSearch engine in searchEngines.Values)
						engine.Cancel();
					searchEngines.Clear();
				}
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Designer layout and event wiring. AcceptsReturn is false on memoSearchText so Enter
		/// reaches memoSearchText_KeyDown, and the schema tree shows check boxes read by
		/// BuildSearchCriteria.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectSearchControl));
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			this.panelTop = new DevExpress.XtraEditors.PanelControl();
			this.panelParamsContainer = new DevExpress.XtraEditors.PanelControl();
			this.simpleButtonAppend = new DevExpress.XtraEditors.SimpleButton();
			this.simpleButtonSearch = new DevExpress.XtraEditors.SimpleButton();
			this.memoSearchText = new DevExpress.XtraEditors.MemoEdit();
			this.barManagerControl = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.bbiTypesCheckAll = new DevExpress.XtraBars.BarButtonItem();
			this.bbiTypesUncheckAll = new DevExpress.XtraBars.BarButtonItem();
			this.bbiSchemaSelectAll = new DevExpress.XtraBars.BarButtonItem();
			this.bbiResultScripts = new DevExpress.XtraBars.BarButtonItem();
			this.bbiRemoveResultItem = new DevExpress.XtraBars.BarButtonItem();
			this.bbiAddToManager = new DevExpress.XtraBars.BarButtonItem();
			this.bbiMessage = new DevExpress.XtraBars.BarButtonItem();
			this.bbiCheckAllSources = new DevExpress.XtraBars.BarButtonItem();
			this.bbiUncheckAllSources = new DevExpress.XtraBars.BarButtonItem();
			this.bbiCheckAllColumns = new DevExpress.XtraBars.BarButtonItem();
			this.bbiUncheckAllColumns = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.bbiSchemaSelectNone = new DevExpress.XtraBars.BarButtonItem();
			this.bbiSchemaInvert = new DevExpress.XtraBars.BarButtonItem();
			this.bbiTypesInvert = new DevExpress.XtraBars.BarButtonItem();
			this.bbiInvertAllSources = new DevExpress.XtraBars.BarButtonItem();
			this.bbiInvertAllColumns = new DevExpress.XtraBars.BarButtonItem();
			this.clbSearchSources = new DevExpress.XtraEditors.CheckedListBoxControl();
			this.popupMenuSearchSources = new DevExpress.XtraBars.PopupMenu(this.components);
			this.clbSearchColumns = new DevExpress.XtraEditors.CheckedListBoxControl();
			this.popupMenuSearchColumns = new DevExpress.XtraBars.PopupMenu(this.components);
			this.clbSearchTypes = new DevExpress.XtraEditors.CheckedListBoxControl();
			this.popupMenuSearchTypes = new DevExpress.XtraBars.PopupMenu(this.components);
			this.labelSearchFor = new DevExpress.XtraEditors.LabelControl();
			this.ceCaseSensitive = new DevExpress.XtraEditors.CheckEdit();
			this.labelSearchColumns = new DevExpress.XtraEditors.LabelControl();
			this.labelSource = new DevExpress.XtraEditors.LabelControl();
			this.cbMatchText = new DevExpress.XtraEditors.ComboBoxEdit();
			this.dropButtonHistory = new DevExpress.XtraEditors.DropDownButton();
			this.popupMenuHistory = new DevExpress.XtraBars.PopupMenu(this.components);
			this.treeListDatabases = new Quest.Toad.TreeList.ToadTreeList();
			this.databaseColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.popupMenuSchema = new DevExpress.XtraBars.PopupMenu(this.components);
			this.labelNames = new DevExpress.XtraEditors.LabelControl();
			this.gridResults = new DevExpress.XtraGrid.GridControl();
			this.gridViewNormal = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumnObjectName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnObjectType = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnParent = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnObjectOwner = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnTrl = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnConnection = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumnDescription = new DevExpress.XtraGrid.Columns.GridColumn();
			this.popupMenuResults = new DevExpress.XtraBars.PopupMenu(this.components);
			this.splitter1 = new DevExpress.XtraEditors.SplitterControl();
			this.panelLeft = new DevExpress.XtraEditors.PanelControl();
			this.panelLeftTop = new DevExpress.XtraEditors.PanelControl();
			this.splitterControl1 = new DevExpress.XtraEditors.SplitterControl();
			this.panelLeftBottom = new DevExpress.XtraEditors.PanelControl();
			this.collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
			((System.ComponentModel.ISupportInitialize)(this.panelTop)).BeginInit();
			this.panelTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelParamsContainer)).BeginInit();
			this.panelParamsContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoSearchText.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManagerControl)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clbSearchSources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSearchSources)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clbSearchColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSearchColumns)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.clbSearchTypes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSearchTypes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ceCaseSensitive.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMatchText.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuHistory)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeListDatabases)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSchema)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewNormal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuResults)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.panelLeft)).BeginInit();
			this.panelLeft.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelLeftTop)).BeginInit();
			this.panelLeftTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelLeftBottom)).BeginInit();
			this.panelLeftBottom.SuspendLayout();
			this.SuspendLayout();

			this.panelTop.Controls.Add(this.panelParamsContainer);
			resources.ApplyResources(this.panelTop, "panelTop");
			this.helpTopicProvider.SetHelpFile(this.panelTop, "");
			this.helpTopicProvider.SetHelpTopic(this.panelTop, "");
			this.panelTop.MinimumSize = new System.Drawing.Size(600, 96);
			this.panelTop.Name = "panelTop";

			this.panelParamsContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelParamsContainer.Controls.Add(this.simpleButtonAppend);
			this.panelParamsContainer.Controls.Add(this.simpleButtonSearch);
			this.panelParamsContainer.Controls.Add(this.memoSearchText);
			this.panelParamsContainer.Controls.Add(this.labelSearchFor);
			this.panelParamsContainer.Controls.Add(this.ceCaseSensitive);
			this.panelParamsContainer.Controls.Add(this.labelSearchColumns);
			this.panelParamsContainer.Controls.Add(this.clbSearchSources);
			this.panelParamsContainer.Controls.Add(this.labelSource);
			this.panelParamsContainer.Controls.Add(this.clbSearchColumns);
			this.panelParamsContainer.Controls.Add(this.cbMatchText);
			this.panelParamsContainer.Controls.Add(this.dropButtonHistory);
			resources.ApplyResources(this.panelParamsContainer, "panelParamsContainer");
			this.helpTopicProvider.SetHelpFile(this.panelParamsContainer, "");
			this.helpTopicProvider.SetHelpTopic(this.panelParamsContainer, "");
			this.panelParamsContainer.Name = "panelParamsContainer";

			resources.ApplyResources(this.simpleButtonAppend, "simpleButtonAppend");
			this.globalImageListManager.SetGlobalImages(this.simpleButtonAppend, null);
			this.helpTopicProvider.SetHelpFile(this.simpleButtonAppend, "");
			this.helpTopicProvider.SetHelpTopic(this.simpleButtonAppend, "");
			this.simpleButtonAppend.Name = "simpleButtonAppend";
			this.simpleButtonAppend.ToolTipController = this.toolTip;
			this.simpleButtonAppend.Click += new System.EventHandler(this.simpleButtonAppend_Click);

			resources.ApplyResources(this.simpleButtonSearch, "simpleButtonSearch");
			this.globalImageListManager.SetGlobalImages(this.simpleButtonSearch, null);
			this.helpTopicProvider.SetHelpFile(this.simpleButtonSearch, "");
			this.helpTopicProvider.SetHelpTopic(this.simpleButtonSearch, "");
			this.simpleButtonSearch.Name = "simpleButtonSearch";
			this.simpleButtonSearch.ToolTipController = this.toolTip;
			this.simpleButtonSearch.Click += new System.EventHandler(this.simpleButtonSearch_Click);

			resources.ApplyResources(this.memoSearchText, "memoSearchText");
			this.helpTopicProvider.SetHelpFile(this.memoSearchText, "");
			this.helpTopicProvider.SetHelpTopic(this.memoSearchText, "");
			this.memoSearchText.MenuManager = this.barManagerControl;
			this.memoSearchText.Name = "memoSearchText";
			this.memoSearchText.Properties.AcceptsReturn = false;
			this.memoSearchText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.memoSearchText_KeyDown);
			this.memoSearchText.TextChanged += new System.EventHandler(this.cbeSearchText_TextChanged);

			this.barManagerControl.DockControls.Add(this.barDockControlTop);
			this.barManagerControl.DockControls.Add(this.barDockControlBottom);
			this.barManagerControl.DockControls.Add(this.barDockControlLeft);
			this.barManagerControl.DockControls.Add(this.barDockControlRight);
			this.barManagerControl.Form = this;
			this.globalImageListManager.SetGlobalImages(this.barManagerControl, new string[] { "Images" });
			this.barManagerControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
				this.bbiTypesCheckAll,
				this.bbiTypesUncheckAll,
				this.bbiSchemaSelectAll,
				this.bbiResultScripts,
				this.bbiRemoveResultItem,
				this.bbiAddToManager,
				this.bbiMessage,
				this.bbiCheckAllSources,
				this.bbiUncheckAllSources,
				this.bbiCheckAllColumns,
				this.bbiUncheckAllColumns,
				this.barStaticItem1,
				this.bbiSchemaSelectNone,
				this.bbiSchemaInvert,
				this.bbiTypesInvert,
				this.bbiInvertAllSources,
				this.bbiInvertAllColumns});
			this.barManagerControl.MaxItemId = 27;
			this.barManagerControl.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManagerControl_QueryShowPopupMenu);

			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");

			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");

			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");

			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");

			resources.ApplyResources(this.bbiTypesCheckAll, "bbiTypesCheckAll");
			this.bbiTypesCheckAll.Hint = null;
			this.bbiTypesCheckAll.Id = 0;
			this.bbiTypesCheckAll.Name = "bbiTypesCheckAll";
			this.bbiTypesCheckAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTypesCheckAll_ItemClick);

			resources.ApplyResources(this.bbiTypesUncheckAll, "bbiTypesUncheckAll");
			this.bbiTypesUncheckAll.Hint = null;
			this.bbiTypesUncheckAll.Id = 1;
			this.bbiTypesUncheckAll.Name = "bbiTypesUncheckAll";
			this.bbiTypesUncheckAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTypesUncheckAll_ItemClick);

			resources.ApplyResources(this.bbiSchemaSelectAll, "bbiSchemaSelectAll");
			this.bbiSchemaSelectAll.Hint = null;
			this.bbiSchemaSelectAll.Id = 4;
			this.bbiSchemaSelectAll.Name = "bbiSchemaSelectAll";
			this.bbiSchemaSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSchemaSelectAll_ItemClick);

			resources.ApplyResources(this.bbiResultScripts, "bbiResultScripts");
			this.bbiResultScripts.Id = 8;
			this.bbiResultScripts.Name = "bbiResultScripts";
			this.bbiResultScripts.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiResultScripts_ItemClick);

			resources.ApplyResources(this.bbiRemoveResultItem, "bbiRemoveResultItem");
			this.bbiRemoveResultItem.Hint = null;
			this.bbiRemoveResultItem.Id = 11;
			this.bbiRemoveResultItem.Name = "bbiRemoveResultItem";
			this.bbiRemoveResultItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRemoveResultItem_ItemClick);

			resources.ApplyResources(this.bbiAddToManager, "bbiAddToManager");
			this.bbiAddToManager.Hint = null;
			this.bbiAddToManager.Id = 13;
			this.bbiAddToManager.Name = "bbiAddToManager";
			this.bbiAddToManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddToManager_ItemClick);

			resources.ApplyResources(this.bbiMessage, "bbiMessage");
			this.bbiMessage.CloseSubMenuOnClick = false;
			this.bbiMessage.Enabled = false;
			this.bbiMessage.Id = 14;
			this.bbiMessage.Name = "bbiMessage";

			resources.ApplyResources(this.bbiCheckAllSources, "bbiCheckAllSources");
			this.bbiCheckAllSources.Id = 15;
			this.bbiCheckAllSources.Name = "bbiCheckAllSources";
			this.bbiCheckAllSources.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCheckAllSources_ItemClick);

			resources.ApplyResources(this.bbiUncheckAllSources, "bbiUncheckAllSources");
			this.bbiUncheckAllSources.Id = 16;
			this.bbiUncheckAllSources.Name = "bbiUncheckAllSources";
			this.bbiUncheckAllSources.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUncheckAllSources_ItemClick);

			resources.ApplyResources(this.bbiCheckAllColumns, "bbiCheckAllColumns");
			this.bbiCheckAllColumns.Id = 19;
			this.bbiCheckAllColumns.Name = "bbiCheckAllColumns";
			this.bbiCheckAllColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCheckAllColumns_ItemClick);

			resources.ApplyResources(this.bbiUncheckAllColumns, "bbiUncheckAllColumns");
			this.bbiUncheckAllColumns.Id = 20;
			this.bbiUncheckAllColumns.Name = "bbiUncheckAllColumns";
			this.bbiUncheckAllColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUncheckAllColumns_ItemClick);

			resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
			this.barStaticItem1.Id = 21;
			this.barStaticItem1.Name = "barStaticItem1";
			this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;

			resources.ApplyResources(this.bbiSchemaSelectNone, "bbiSchemaSelectNone");
			this.bbiSchemaSelectNone.Id = 22;
			this.bbiSchemaSelectNone.Name = "bbiSchemaSelectNone";
			this.bbiSchemaSelectNone.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSchemaSelectNone_ItemClick);

			resources.ApplyResources(this.bbiSchemaInvert, "bbiSchemaInvert");
			this.bbiSchemaInvert.Id = 23;
			this.bbiSchemaInvert.Name = "bbiSchemaInvert";
			this.bbiSchemaInvert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSchemaInvert_ItemClick);

			resources.ApplyResources(this.bbiTypesInvert, "bbiTypesInvert");
			this.bbiTypesInvert.Id = 24;
			this.bbiTypesInvert.Name = "bbiTypesInvert";
			this.bbiTypesInvert.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiTypesInvert_ItemClick);

			resources.ApplyResources(this.bbiInvertAllSources, "bbiInvertAllSources");
			this.bbiInvertAllSources.Id = 25;
			this.bbiInvertAllSources.Name = "bbiInvertAllSources";
			this.bbiInvertAllSources.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiInvertAllSources_ItemClick);

			resources.ApplyResources(this.bbiInvertAllColumns, "bbiInvertAllColumns");
			this.bbiInvertAllColumns.Id = 26;
			this.bbiInvertAllColumns.Name = "bbiInvertAllColumns";
			this.bbiInvertAllColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiInvertAllColumns_ItemClick);

			resources.ApplyResources(this.clbSearchSources, "clbSearchSources");
			this.clbSearchSources.CheckOnClick = true;
			this.helpTopicProvider.SetHelpFile(this.clbSearchSources, "");
			this.helpTopicProvider.SetHelpTopic(this.clbSearchSources, "");
			this.clbSearchSources.Name = "clbSearchSources";
			this.barManagerControl.SetPopupContextMenu(this.clbSearchSources, this.popupMenuSearchSources);
			this.clbSearchSources.ToolTipController = this.toolTip;
			this.clbSearchSources.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbSearchSources_ItemCheck);

			this.popupMenuSearchSources.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiCheckAllSources),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiUncheckAllSources),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiInvertAllSources)});
			this.popupMenuSearchSources.Manager = this.barManagerControl;
			this.popupMenuSearchSources.Name = "popupMenuSearchSources";

			resources.ApplyResources(this.clbSearchColumns, "clbSearchColumns");
			this.clbSearchColumns.CheckOnClick = true;
			this.helpTopicProvider.SetHelpFile(this.clbSearchColumns, "");
			this.helpTopicProvider.SetHelpTopic(this.clbSearchColumns, "");
			this.clbSearchColumns.Name = "clbSearchColumns";
			this.barManagerControl.SetPopupContextMenu(this.clbSearchColumns, this.popupMenuSearchColumns);
			this.clbSearchColumns.ToolTipController = this.toolTip;
			this.clbSearchColumns.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbSearchColumns_ItemCheck);

			this.popupMenuSearchColumns.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiCheckAllColumns),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiUncheckAllColumns),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiInvertAllColumns)});
			this.popupMenuSearchColumns.Manager = this.barManagerControl;
			this.popupMenuSearchColumns.Name = "popupMenuSearchColumns";

			resources.ApplyResources(this.clbSearchTypes, "clbSearchTypes");
			this.clbSearchTypes.CheckOnClick = true;
			this.helpTopicProvider.SetHelpFile(this.clbSearchTypes, "");
			this.helpTopicProvider.SetHelpTopic(this.clbSearchTypes, "");
			this.clbSearchTypes.Name = "clbSearchTypes";
			this.barManagerControl.SetPopupContextMenu(this.clbSearchTypes, this.popupMenuSearchTypes);
			this.clbSearchTypes.ToolTipController = this.toolTip;
			this.clbSearchTypes.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(this.clbSearchTypes_ItemCheck);

			this.popupMenuSearchTypes.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiTypesCheckAll),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiTypesUncheckAll),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiTypesInvert)});
			this.popupMenuSearchTypes.Manager = this.barManagerControl;
			this.popupMenuSearchTypes.Name = "popupMenuSearchTypes";

			this.helpTopicProvider.SetHelpFile(this.labelSearchFor, "");
			this.helpTopicProvider.SetHelpTopic(this.labelSearchFor, "");
			resources.ApplyResources(this.labelSearchFor, "labelSearchFor");
			this.labelSearchFor.Name = "labelSearchFor";

			resources.ApplyResources(this.ceCaseSensitive, "ceCaseSensitive");
			this.helpTopicProvider.SetHelpFile(this.ceCaseSensitive, "");
			this.helpTopicProvider.SetHelpTopic(this.ceCaseSensitive, "");
			this.ceCaseSensitive.Name = "ceCaseSensitive";
			this.ceCaseSensitive.Properties.AutoWidth = true;
			this.ceCaseSensitive.Properties.Caption = resources.GetString("ceCaseSensitive.Properties.Caption");
			this.ceCaseSensitive.ToolTipController = this.toolTip;
			this.ceCaseSensitive.CheckedChanged += new System.EventHandler(this.ceCaseSensitive_CheckedChanged);

			resources.ApplyResources(this.labelSearchColumns, "labelSearchColumns");
			this.helpTopicProvider.SetHelpFile(this.labelSearchColumns, "");
			this.helpTopicProvider.SetHelpTopic(this.labelSearchColumns, "");
			this.labelSearchColumns.Name = "labelSearchColumns";

			resources.ApplyResources(this.labelSource, "labelSource");
			this.helpTopicProvider.SetHelpFile(this.labelSource, "");
			this.helpTopicProvider.SetHelpTopic(this.labelSource, "");
			this.labelSource.Name = "labelSource";

			resources.ApplyResources(this.cbMatchText, "cbMatchText");
			this.helpTopicProvider.SetHelpFile(this.cbMatchText, "");
			this.helpTopicProvider.SetHelpTopic(this.cbMatchText, "");
			this.cbMatchText.Name = "cbMatchText";
			this.cbMatchText.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbMatchText.Properties.Buttons"))))});
			this.cbMatchText.Properties.Items.AddRange(new object[] {
				resources.GetString("cbMatchText.Properties.Items"),
				resources.GetString("cbMatchText.Properties.Items1"),
				resources.GetString("cbMatchText.Properties.Items2")});
			this.cbMatchText.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.cbMatchText.ToolTipController = this.toolTip;
			this.cbMatchText.SelectedIndexChanged += new System.EventHandler(this.cbMatchText_SelectedIndexChanged);

			resources.ApplyResources(this.dropButtonHistory, "dropButtonHistory");
			this.dropButtonHistory.DropDownControl = this.popupMenuHistory;
			this.globalImageListManager.SetGlobalImages(this.dropButtonHistory, null);
			this.helpTopicProvider.SetHelpFile(this.dropButtonHistory, "");
			this.helpTopicProvider.SetHelpTopic(this.dropButtonHistory, "");
			this.dropButtonHistory.MenuManager = this.barManagerControl;
			this.dropButtonHistory.Name = "dropButtonHistory";

			this.popupMenuHistory.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1)});
			this.popupMenuHistory.Manager = this.barManagerControl;
			this.popupMenuHistory.Name = "popupMenuHistory";

			this.treeListDatabases.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
				this.databaseColumn});
			this.treeListDatabases.CustomPopupMenu = this.popupMenuSchema;
			resources.ApplyResources(this.treeListDatabases, "treeListDatabases");
			this.globalImageListManager.SetGlobalImages(this.treeListDatabases, new string[] { "SelectImageList" });
			this.helpTopicProvider.SetHelpFile(this.treeListDatabases, "");
			this.helpTopicProvider.SetHelpTopic(this.treeListDatabases, "");
			this.treeListDatabases.Name = "treeListDatabases";
			this.treeListDatabases.OptionsBehavior.AllowIncrementalSearch = true;
			this.treeListDatabases.OptionsBehavior.AutoNodeHeight = false;
			this.treeListDatabases.OptionsBehavior.AutoSelectAllInEditor = false;
			this.treeListDatabases.OptionsBehavior.Editable = false;
			this.treeListDatabases.OptionsBehavior.ExpandNodeOnDrag = false;
			this.treeListDatabases.OptionsBehavior.KeepSelectedOnClick = false;
			this.treeListDatabases.OptionsBehavior.MoveOnEdit = false;
			this.treeListDatabases.OptionsMenu.EnableColumnMenu = false;
			this.treeListDatabases.OptionsMenu.EnableFooterMenu = false;
			this.treeListDatabases.OptionsPrint.PrintHorzLines = false;
			this.treeListDatabases.OptionsPrint.PrintPageHeader = false;
			this.treeListDatabases.OptionsPrint.PrintReportFooter = false;
			this.treeListDatabases.OptionsPrint.PrintTreeButtons = false;
			this.treeListDatabases.OptionsPrint.PrintVertLines = false;
			this.treeListDatabases.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeListDatabases.OptionsView.ShowButtons = false;
			this.treeListDatabases.OptionsView.ShowCheckBoxes = true;
			this.treeListDatabases.OptionsView.ShowFocusedFrame = false;
			this.treeListDatabases.OptionsView.ShowHorzLines = false;
			this.treeListDatabases.OptionsView.ShowIndicator = false;
			this.treeListDatabases.OptionsView.ShowRoot = false;
			this.treeListDatabases.OptionsView.ShowVertLines = false;
			this.treeListDatabases.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.treeListDatabases.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeListDatabases_MouseDown);

			resources.ApplyResources(this.databaseColumn, "databaseColumn");
			this.databaseColumn.FieldName = "Name";
			this.databaseColumn.Name = "databaseColumn";
			this.databaseColumn.OptionsColumn.AllowFocus = false;
			this.databaseColumn.OptionsColumn.AllowMove = false;
			this.databaseColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.databaseColumn.OptionsColumn.AllowSize = false;
			this.databaseColumn.OptionsColumn.ReadOnly = true;
			this.databaseColumn.OptionsColumn.ShowInCustomizationForm = false;

			this.popupMenuSchema.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiSchemaSelectAll),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiSchemaSelectNone),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiSchemaInvert)});
			this.popupMenuSchema.Manager = this.barManagerControl;
			this.popupMenuSchema.Name = "popupMenuSchema";

			this.helpTopicProvider.SetHelpFile(this.labelNames, "");
			this.helpTopicProvider.SetHelpTopic(this.labelNames, "");
			resources.ApplyResources(this.labelNames, "labelNames");
			this.labelNames.Name = "labelNames";

			resources.ApplyResources(this.gridResults, "gridResults");
			this.helpTopicProvider.SetHelpFile(this.gridResults, "");
			this.helpTopicProvider.SetHelpTopic(this.gridResults, "");
			gridLevelNode1.RelationName = "Level1";
			this.gridResults.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
				gridLevelNode1});
			this.gridResults.MainView = this.gridViewNormal;
			this.gridResults.Name = "gridResults";
			this.gridResults.ToolTipController = this.toolTip;
			this.gridResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
				this.gridViewNormal});
			this.gridResults.DoubleClick += new System.EventHandler(this.gridResults_DoubleClick);
			this.gridResults.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridResults_MouseMove);
			this.gridResults.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridResults_MouseDown);

			this.gridViewNormal.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
				this.gridColumnObjectName,
				this.gridColumnObjectType,
				this.gridColumnParent,
				this.gridColumnObjectOwner,
				this.gridColumnTrl,
				this.gridColumnConnection,
				this.gridColumnDescription});
			this.globalImageListManager.SetGlobalImages(this.gridViewNormal, null);
			this.gridViewNormal.GridControl = this.gridResults;
			resources.ApplyResources(this.gridViewNormal, "gridViewNormal");
			this.gridViewNormal.Name = "gridViewNormal";
			this.gridViewNormal.OptionsBehavior.Editable = false;
			this.gridViewNormal.OptionsCustomization.AllowFilter = false;
			this.gridViewNormal.OptionsSelection.MultiSelect = true;
			this.gridViewNormal.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;

			resources.ApplyResources(this.gridColumnObjectName, "gridColumnObjectName");
			this.gridColumnObjectName.FieldName = "Name";
			this.gridColumnObjectName.Name = "gridColumnObjectName";
			this.gridColumnObjectName.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;

			resources.ApplyResources(this.gridColumnObjectType, "gridColumnObjectType");
			this.gridColumnObjectType.FieldName = "Type";
			this.gridColumnObjectType.Name = "gridColumnObjectType";

			resources.ApplyResources(this.gridColumnParent, "gridColumnParent");
			this.gridColumnParent.FieldName = "Parent";
			this.gridColumnParent.Name = "gridColumnParent";

			resources.ApplyResources(this.gridColumnObjectOwner, "gridColumnObjectOwner");
			this.gridColumnObjectOwner.FieldName = "Owner";
			this.gridColumnObjectOwner.Name = "gridColumnObjectOwner";

			resources.ApplyResources(this.gridColumnTrl, "gridColumnTrl");
			this.gridColumnTrl.FieldName = "Trl";
			this.gridColumnTrl.Name = "gridColumnTrl";
			this.gridColumnTrl.OptionsColumn.ShowInCustomizationForm = false;

			resources.ApplyResources(this.gridColumnConnection, "gridColumnConnection");
			this.gridColumnConnection.FieldName = "Connection";
			this.gridColumnConnection.Name = "gridColumnConnection";
			this.gridColumnConnection.OptionsColumn.ShowInCustomizationForm = false;

			resources.ApplyResources(this.gridColumnDescription, "gridColumnDescription");
			this.gridColumnDescription.FieldName = "Description";
			this.gridColumnDescription.Name = "gridColumnDescription";
			this.gridColumnDescription.SummaryItem.SummaryType = DevExpress.Data.SummaryItemType.Count;

			this.popupMenuResults.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiResultScripts),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiRemoveResultItem),
				new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddToManager)});
			this.popupMenuResults.Manager = this.barManagerControl;
			this.popupMenuResults.Name = "popupMenuResults";

			resources.ApplyResources(this.splitter1, "splitter1");
			this.helpTopicProvider.SetHelpFile(this.splitter1, "");
			this.helpTopicProvider.SetHelpTopic(this.splitter1, "");
			this.splitter1.Name = "splitter1";
			this.splitter1.TabStop = false;

			this.panelLeft.Controls.Add(this.panelLeftTop);
			this.panelLeft.Controls.Add(this.splitterControl1);
			this.panelLeft.Controls.Add(this.panelLeftBottom);
			resources.ApplyResources(this.panelLeft, "panelLeft");
			this.helpTopicProvider.SetHelpFile(this.panelLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.panelLeft, "");
			this.panelLeft.Name = "panelLeft";

			this.panelLeftTop.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelLeftTop.Controls.Add(this.treeListDatabases);
			resources.ApplyResources(this.panelLeftTop, "panelLeftTop");
			this.helpTopicProvider.SetHelpFile(this.panelLeftTop, "");
			this.helpTopicProvider.SetHelpTopic(this.panelLeftTop, "");
			this.panelLeftTop.Name = "panelLeftTop";

			resources.ApplyResources(this.splitterControl1, "splitterControl1");
			this.helpTopicProvider.SetHelpFile(this.splitterControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.splitterControl1, "");
			this.splitterControl1.Name = "splitterControl1";
			this.splitterControl1.TabStop = false;

			this.panelLeftBottom.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.panelLeftBottom.Controls.Add(this.labelNames);
			this.panelLeftBottom.Controls.Add(this.clbSearchTypes);
			resources.ApplyResources(this.panelLeftBottom, "panelLeftBottom");
			this.helpTopicProvider.SetHelpFile(this.panelLeftBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.panelLeftBottom, "");
			this.panelLeftBottom.Name = "panelLeftBottom";

			this.collapsibleSplitter1.AnimationDelay = 20;
			this.collapsibleSplitter1.AnimationStep = 20;
			this.collapsibleSplitter1.BackColor = System.Drawing.Color.FromArgb(247, 245, 241);
			this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.collapsibleSplitter1.ControlToHide = this.panelLeft;
			this.collapsibleSplitter1.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
			this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
			this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
			resources.ApplyResources(this.collapsibleSplitter1, "collapsibleSplitter1");
			this.collapsibleSplitter1.Name = "collapsibleSplitter1";
			this.collapsibleSplitter1.TabStop = false;
			this.collapsibleSplitter1.UseAnimations = false;
			this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.XP;

			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.gridResults);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelTop);
			this.Controls.Add(this.collapsibleSplitter1);
			this.Controls.Add(this.panelLeft);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Searching_for_database_objects.htm");
			this.MinimumSize = new System.Drawing.Size(880, 200);
			this.Name = "ObjectSearchControl";
			this.VisibleChanged += new System.EventHandler(this.ObjectSearchControl_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.panelTop)).EndInit();
			this.panelTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelParamsContainer)).EndInit();
			this.panelParamsContainer.ResumeLayout(false);
			this.panelParamsContainer.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoSearchText.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManagerControl)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clbSearchSources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSearchSources)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clbSearchColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSearchColumns)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.clbSearchTypes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSearchTypes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ceCaseSensitive.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbMatchText.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuHistory)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeListDatabases)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuSchema)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridResults)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridViewNormal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popupMenuResults)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.panelLeft)).EndInit();
			this.panelLeft.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelLeftTop)).EndInit();
			this.panelLeftTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelLeftBottom)).EndInit();
			this.panelLeftBottom.ResumeLayout(false);
			this.panelLeftBottom.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ObjectSearchForm SearchForm
		{
			get { return searchForm; }
			// Can be assigned only once; a second assignment throws. The control then follows the
			// form's ConnectionChanged event and at once rebuilds its lists for the form's
			// connection.
			set
			{
				if (searchForm != null)
					throw new Exception(Global.GetString(typeof(ObjectSearchControl), "Only allowed to assign the search form once"));

				searchForm = value;
				searchForm.ConnectionChanged += new ConnectionChangedEventHandler(ConnectionChangedCallback);
				UpdateUI();
			}
		}

		#region IConnectionControl Members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IConnection Connection
		{
			// Uses the host form's connection when there is a form, otherwise
			// Global.CurrentConnection. The setter discards the value, so the connection can only
			// change through those sources.
			get { return (searchForm == null) ? Global.CurrentConnection : searchForm.Connection; }
			set
			{
			}
		}

		#endregion
		
		/// <summary>
		/// Sets the enabled state of the inputs from whether an engine is registered for the
		/// current connection. While busy, the Search button becomes Cancel and the inputs lock.
		/// Because the test is per connection, switching to an idle connection re-enables
		/// everything even if another connection is still searching.
		/// </summary>
		private void ControlState()
		{
			bool busy = Connection != null && searchEngines.ContainsKey(Connection);

			simpleButtonSearch.Text = (busy) ? Global.GetString(typeof(ObjectSearchControl), "Cancel") : Global.GetString(typeof(ObjectSearchControl), "Search");
			simpleButtonAppend.Enabled = !(busy);
			ceCaseSensitive.Enabled = !(busy);
			cbMatchText.Enabled = !(busy);
			this.memoSearchText.Enabled = !(busy);
			this.dropButtonHistory.Enabled = !(busy);
			this.clbSearchTypes.Enabled = !(busy);				
			this.clbSearchSources.Enabled = !(busy);								
			this.clbSearchColumns.Enabled = !(busy);								
			
			// Check the psuedo schemas
			if (busy)
				treeListDatabases.Enabled = false;
			else
				CheckToEnableSchemas();
		}	

		/// <summary>
		/// Starts a fresh search and throws if this connection already has an engine. The history
		/// and settings are saved first, so the text and choices used are kept even if the search
		/// fails.
		/// </summary>
		private void Search()
		{
			if (Connection != null && searchEngines.ContainsKey(Connection))
				throw new Exception(Global.GetString(typeof(ObjectSearchControl), "Search already running on this connection"));

			AppendToHistory();
			SaveSettings();
			lock (searchEngines.SyncRoot)
			{
				ObjectSearch engine = new ObjectSearch();
				// The engine is registered before ControlState runs so the button shows Cancel.
				// The lock is held through engine.Search, so a SearchFinished cleanup on another
				// thread waits until registration is complete.
				searchEngines.Add(Connection, engine);
				ControlState();
				engine.Search(BuildSearchCriteria(false), this, new ObjectSearch.SearchDone(SearchFinished));
			}
		}

		/// <summary>
		/// Same as Search, but builds the criteria with Append set, so SearchFinished keeps the
		/// existing rows and adds only new Trls. There is no busy test here: if an engine is
		/// already registered for the connection, Hashtable.Add throws ArgumentException.
		/// </summary>
		private void Append()
		{
			AppendToHistory();
			SaveSettings();
			lock (searchEngines.SyncRoot)
			{
				ObjectSearch engine = new ObjectSearch();
				searchEngines.Add(Connection, engine);
				ControlState();
				engine.Search(BuildSearchCriteria(true), this, new ObjectSearch.SearchDone(SearchFinished));
			}
		}

		/// <summary>
		/// Only signals the engine. The engine is removed from searchEngines later, in
		/// SearchFinished.
		/// </summary>
		private void cancel()
		{
			if (Connection != null && searchEngines.ContainsKey(Connection))
				((ObjectSearch) searchEngines[Connection]).Cancel();
		}

		/// <summary>
		/// Takes a snapshot of the UI into a new SearchCriteria. resultTable.Clone copies the
		/// column layout and key but no rows, so the engine fills an empty table of the same shape.
		/// </summary>
		private SearchCriteria BuildSearchCriteria(bool append)
		{
			SearchCriteria searchCriteria = new SearchCriteria();
			searchCriteria.Append = append;
			searchCriteria.Connection = this.Connection;
			searchCriteria.CachingDisabled = cachingDisabled;
			searchCriteria.Text = this.memoSearchText.Text;
			searchCriteria.resultTable = resultTable.Clone();

			searchCriteria.CaseSensitive = ceCaseSensitive.Checked;
			// The combo positions map to StartsWith, Contains and Exact. Any other index, such as
			// -1 with nothing selected, leaves SearchType at its default value.
			int index = cbMatchText.SelectedIndex;
			switch (index)
			{
				case 0:
					searchCriteria.SearchType = ComparisonType.StartsWith;
					break;
				case 1:
					searchCriteria.SearchType = ComparisonType.Contains;
					break;
				case 2:
					searchCriteria.SearchType = ComparisonType.Exact;
					break;
			}

			searchCriteria.SearchTypes = new TrlCollection();
			foreach (TrlHolder item in clbSearchTypes.CheckedItems)
				searchCriteria.SearchTypes.Add(item.Trl);

			searchCriteria.SearchSources = new TrlCollection();
			foreach (TrlHolder item in clbSearchSources.CheckedItems)
				searchCriteria.SearchSources.Add(item.Trl);

			searchCriteria.SearchColumns = new TrlCollection();
			foreach (TrlHolder item in clbSearchColumns.CheckedItems)
				searchCriteria.SearchColumns.Add(item.Trl);

			searchCriteria.SearchSchemas = new List<string>();
			// Only root nodes of the tree are examined. Each checked node contributes the Name of
			// the ITrl stored in its Tag, for example two checked schemas give a two-entry
			// SearchSchemas list.
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in
				from node in treeListDatabases.Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>() where node.Checked select node) 
				searchCriteria.SearchSchemas.Add((node.Tag as ITrl).Name);

			return searchCriteria;
		}

		/// <summary>
		/// Completion callback from the engine. It merges e.SearchTable into resultTable under the
		/// row lock, then always removes the finished engine and refreshes the control state.
		/// Failures during the merge are caught here so the cleanup in the outer finally still
		/// runs.
		/// </summary>
		private void SearchFinished(object engine, ObjectSearchEventArgs e)
		{
			try
			{
				try
				{
					lock (resultTable.Rows.SyncRoot)
					{
						// A plain search replaces the previous results; an append keeps them.
						if (!e.Append)
							resultTable.Clear();
						gridResults.BeginUpdate();
						resultTable.BeginLoadData();
						try
						{
							foreach (DataRow row in e.SearchTable.Rows)
							{
								// When appending, a row is skipped if its Trl string is already a
								// key. For example, appending hits A and B to a table holding A
								// adds only B. A plain search loads every row because the table
								// was just cleared.
								if (!e.Append || !resultTable.Rows.Contains(row["Trl"].ToString()))
								{
									ITrl trl = TrlScheme.CreateTrl((string) row["Trl"]);
									GridView view = gridResults.DefaultView as GridView;
									// The Owner column is shown or hidden from the capability of
									// each row's own connection, so the last row loaded decides
									// its final state.
									if (!trl.Connection.Capabilities.HasSchema)
									{
										// We are essentially turning off the owner column if the connection
										//  doesn't have any notion of schema

										if (view != null && view.Columns["Owner"].Visible)
											view.Columns["Owner"].Visible = false;
									}
									else
									{
										if (view != null && !(view.Columns["Owner"].Visible))
											view.Columns["Owner"].Visible = true;
									}
									// LoadDataRow with false leaves the new rows in the Added
									// state instead of accepting them.
									resultTable.LoadDataRow(row.ItemArray, false);
								}
							}
						}
						finally
						{
							resultTable.EndLoadData();
							gridResults.EndUpdate();
						}
					}
				}
				catch
				{
				}
			}
			finally
			{
				// Always clean up
				lock (searchEngines.SyncRoot)
				{
					try
					{
						// Removal uses the connection carried in the event args, not Connection.
						// The user may have switched connections while the search ran, and the
						// finished engine must still be cleared from its own slot.
						if (searchEngines.ContainsKey(e.SearchConnection))
							searchEngines.Remove(e.SearchConnection);
						ControlState();
					}
					catch
					{
					}
				}
			}

			// Search errors are reported after cleanup, so the UI is no longer busy when the
			// notice appears. A ThreadAbortException is not reported.
			if (e.SearchException != null && !(e.SearchException is System.Threading.ThreadAbortException))
				NotificationManager.Exception(this, e.SearchException);
		}

		/// <summary>
		/// Rebuilds every list for the current connection and restores the saved choices. It holds
		/// the engines lock so the rebuild does not interleave with an engine being added or
		/// removed.
		/// </summary>
		private void UpdateUI()
		{
			lock (searchEngines.SyncRoot)
			{
				updating = true;
				try
				{
					// Update default database object name
					if (Connection != null)
					{
						// The schema tree's column caption is the display name the connection's
						// scheme gives to the type of its schema Trl.
						TrlParser tp = new TrlParser(Connection.SchemaTrl);
						databaseColumn.Caption = Connection.Scheme.ResolveDisplayName(Connection, tp.Type);						
					}

					CreateSearchTypeRadioItems();
					CreateSearchSourceAndColumnRadioItems();
					CreateSchemaItems();
					LoadConfigurationSettings();
					ControlState();
				}
				finally
				{
					// Runs after ControlState, so the Search and Append buttons end up requiring
					// non-empty text even though ControlState enabled Append from the busy state
					// alone. CheckToEnableSchemas runs last because it needs updating to be false.
					ValidateSearchText(this.memoSearchText.Text);
					updating = false;
					CheckToEnableSchemas();
				}
			}
		}

		/// <summary>
		/// Restores the per-provider settings for the connection's Type into the checkboxes and
		/// lists. Setting the case and match controls fires their handlers, which call
		/// SaveSettings; every caller has updating set, so those saves do nothing.
		/// </summary>
		private void LoadConfigurationSettings()
		{
			if (Connection == null)
				return;

			cachingDisabled = Quest.Toad.Cache.CacheSettings.Instance.DisableCaching;
			currentSettings = settingsList.GetProviderSettings(Connection.Type);
			ceCaseSensitive.Checked = currentSettings.CaseSensitive;
			cbMatchText.SelectedIndex = currentSettings.MatchTextIndex;

			// turn off the ItemCheck event so UI becomes not responsive on startup
			clbSearchTypes.ItemCheck -= new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbSearchTypes_ItemCheck);
			clbSearchSources.ItemCheck -= new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbSearchSources_ItemCheck);
			clbSearchColumns.ItemCheck -= new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbSearchColumns_ItemCheck);
			try
			{
				// Load checked types
				if (currentSettings.CheckedTypeDescription.Count > 0)
				{
					// The cast relies on CreateSearchTypeRadioItems having set a List<TrlHolder>;
					// the null-connection return above rules out the null DataSource case. Items
					// are matched by Trl.Name: with saved names {A, C}, the holders named A and C
					// are checked and all others unchecked.
					List<TrlHolder> holders = (List<TrlHolder>) clbSearchTypes.DataSource;
					for (int i = 0; i < holders.Count; i++)
						clbSearchTypes.SetItemChecked(i, (currentSettings.CheckedTypeDescription.Contains(holders[i].Trl.Name)));
				}
				else
				{
					// Check the ones that are part of the schema, or not derived from ITrlType as a second option
					List<TrlHolder> holders = (List<TrlHolder>) clbSearchTypes.DataSource;
					// With nothing saved, types default to checked when they are not ITrlType or
					// when they are marked InSchema.
					for (int i = 0; i < holders.Count; i++)
					{
						ITrlType trl = holders[i].Trl as ITrlType;
						if (trl == null || trl.InSchema)
							clbSearchTypes.SetItemChecked(i, true);
					}
				}

				// Load checked sources
				if (currentSettings.CheckedSourceDescription.Count > 0)
				{
					// Sources and columns with no saved names are left as the freshly built lists
					// have them.
					List<TrlHolder> holders = (List<TrlHolder>) clbSearchSources.DataSource;
					for (int i = 0; i < holders.Count; i++)
						clbSearchSources.SetItemChecked(i, (currentSettings.CheckedSourceDescription.Contains(holders[i].Trl.Name)));
				}

				// Load checked columns
				if (currentSettings.CheckedColumnDescription.Count > 0)
				{
					List<TrlHolder> holders = (List<TrlHolder>) clbSearchColumns.DataSource;
					for (int i = 0; i < holders.Count; i++)
						clbSearchColumns.SetItemChecked(i, (currentSettings.CheckedColumnDescription.Contains(holders[i].Trl.Name)));
				}

			} 
			finally
			{
				clbSearchTypes.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbSearchTypes_ItemCheck);
				clbSearchSources.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbSearchSources_ItemCheck);
				clbSearchColumns.ItemCheck += new DevExpress.XtraEditors.Controls.ItemCheckEventHandler(clbSearchColumns_ItemCheck);
			}
		}

		/// <summary>
		/// Stores the current checks, case flag and match index into the provider settings object
		/// for this connection type. It does nothing while updating or without a connection. Each
		/// list is cleared and refilled, so unchecking everything stores an empty list, and the
		/// loader then treats that the same as nothing saved.
		/// </summary>
		private void SaveSettings()
		{
			if (updating)
				return;

			if (Connection == null)
				return;

			currentSettings = settingsList.GetProviderSettings(Connection.Type);

			currentSettings.CheckedTypeDescription.Clear();
			foreach (TrlHolder item in clbSearchTypes.CheckedItems)
				currentSettings.CheckedTypeDescription.Add(item.Trl.Name);

			currentSettings.CheckedSourceDescription.Clear();
			foreach (TrlHolder item in clbSearchSources.CheckedItems)
				currentSettings.CheckedSourceDescription.Add(item.Trl.Name);

			currentSettings.CheckedColumnDescription.Clear();
			foreach (TrlHolder item in clbSearchColumns.CheckedItems)
				currentSettings.CheckedColumnDescription.Add(item.Trl.Name);

			currentSettings.CaseSensitive = ceCaseSensitive.Checked;
			currentSettings.MatchTextIndex = this.cbMatchText.SelectedIndex;
		}

		/// <summary>
		/// Copies sorting, best-fit row limit and style scheme from the global grid settings.
		/// SettingsChanged calls it again when those settings change.
		/// </summary>
		private void LoadGridSettings ()
		{
			Quest.Toad.Grid.GridSettings settings = Quest.Toad.Grid.GridSettings.Instance;

			gridViewNormal.OptionsCustomization.AllowSort = settings.AllowSorting;
			gridViewNormal.BestFitMaxRowCount = settings.BestFitMaxRowCount;

			Quest.Toad.Util.GridStyleSchemeManager.ApplyStyle(settings.StyleScheme, gridViewNormal);
		}

		/// <summary>
		/// The primary key on Trl is what lets Rows.Contains take a Trl string. It also makes
		/// LoadDataRow update a row that has the same key rather than add a duplicate.
		/// </summary>
		private void CreateDataTables()
		{
			resultTable = new DataTable("ResultTable");
			resultTable.Columns.Add("Owner", typeof(string));
			resultTable.Columns.Add("Parent", typeof(string));
			resultTable.Columns.Add("Name", typeof(string));
			resultTable.Columns.Add("Type", typeof(string));
			resultTable.Columns.Add("Trl", typeof(string));
			resultTable.Columns.Add("ImageIndex", typeof(Int32));
			resultTable.Columns.Add("Description", typeof(string));
			resultTable.PrimaryKey = new DataColumn[] { resultTable.Columns["Trl"] };

			gridResults.DataSource = resultTable;

			historyTable = new MRUList();
			historyTable.Capacity = 10;
		}

		/// <summary>
		/// Fills the schema tree from the connection's schema Trl and relabels the Owner column
		/// with the scheme's schema label. Without a connection the tree is emptied; if the schema
		/// Trl is not a list, the tree is left as it was.
		/// </summary>
		private void CreateSchemaItems()
		{
			if (Connection == null)
			{
				treeListDatabases.ClearNodes();
				return;
			}

			ITrl schemaTrl = Connection.SchemaTrl;
			resultTable.Columns["Owner"].Caption = TrlScheme.GetSchemaLabel(schemaTrl);
			GridView view = gridResults.DefaultView as GridView;
			if (view != null)
				view.Columns["Owner"].Caption = TrlScheme.GetSchemaLabel(schemaTrl);			

			ITrlList trlList = schemaTrl as ITrlList;
			if (trlList != null)
			{
				ITrlUpdate update = schemaTrl as ITrlUpdate;
				// When the list is still loading in the background, the tree shows a waiting text.
				// ObjectSearch_Updated_Schemas rebuilds the tree once the Updated event fires.
				if (update != null && update.BackgroundProcessing)
				{
					treeListDatabases.Text = Global.GetString(typeof(ObjectSearchControl), "Retrieving information...");
					update.Updated += new EventHandler(ObjectSearch_Updated_Schemas);
				}
				
				lock (treeListDatabases.Nodes.SyncRoot)
				{
					treeListDatabases.Nodes.Clear();

					TrlCollection databases = trlList.GetTrls();

					// Add each database object
					DevExpress.XtraTreeList.Nodes.TreeListNode node, lastSchemaNode = null, defaultSchemaNode = null;
					foreach (ITrl db in databases)
					{
						ITrlAccess access = db as ITrlAccess;
						// Entries that report no access are left out; entries that do not
						// implement ITrlAccess are always listed.
						if (access == null || access.HasAccess)
						{
							ITrlObject trlObject = db as ITrlObject;
							if (trlObject != null)
								node = treeListDatabases.AppendNode(new object[] { trlObject.DisplayName, db }, null);
							else
								node = treeListDatabases.AppendNode(new object[] { db.Name, db }, null);
							ITrlImages trlImages = db as ITrlImages;
							// When the Trl does not supply its own image, a fixed index in the
							// shared image list is used.
							node.ImageIndex = node.SelectImageIndex = (trlImages != null) ? trlImages.ImageIndex : 206;
							node.Tag = db;

							// Pick up where we left off
							if (lastSchemaNode == null && db.Name == db.Connection.LastSchema)
								lastSchemaNode = node;
							if (defaultSchemaNode == null && db.Name == db.Connection.DefaultSchema)
								defaultSchemaNode = node;
						}
					}

					treeListDatabases.Selection.Clear();
					if (lastSchemaNode != null)
						lastSchemaNode.Checked = true;
					else if (defaultSchemaNode != null)
						defaultSchemaNode.Checked = true;
				}
			}
		}

		/// <summary>
		/// Lists each child of the connection's type Trl that is itself a list and is not a
		/// subclass of ObjectTrl. When the connection has no schema concept, the entry whose
		/// Description is "Databases" is also dropped.
		/// </summary>
		private void CreateSearchTypeRadioItems()
		{
			clbSearchTypes.Items.Clear();
			clbSearchTypes.DisplayMember = "";
			// The DataSource is reset before the connection test, so with no connection the list
			// is left empty instead of showing the previous connection's types.
			clbSearchTypes.DataSource = null;
			IConnection connection = Connection;
			if (connection == null)
				return;

			List<TrlHolder> holders = new List<TrlHolder>();

			// Populate the DevExpress control for search types
			ITrlList trlList = connection.TypeTrl as ITrlList;
			if (trlList != null)
			{
				foreach (ITrl trl in trlList.GetTrls())
				{
					if (trl is ITrlList && !trl.GetType().IsSubclassOf(typeof(ObjectTrl)))
					{
						if (connection.Capabilities.HasSchema || (trl.Description != "Databases"))
							holders.Add(new TrlNameHolder(trl));					
					}
				}
			}

			clbSearchTypes.DataSource = holders;
			clbSearchTypes.ColumnWidth = 1;
			clbSearchTypes.ColumnWidth = 0;
		}

		/// <summary>
		/// Builds the source and column lists from the same children of the type Trl. A child
		/// becomes a source when ITrlListSource.Sources is true, shown with its Caption. It becomes
		/// a column entry when HasColumnList is true, so one child can appear in both lists.
		/// </summary>
		private void CreateSearchSourceAndColumnRadioItems()
		{
			clbSearchSources.DisplayMember = "";
			clbSearchSources.DataSource = null;
			List<TrlHolder> sourceHolders = new List<TrlHolder>();

			clbSearchColumns.Items.Clear();
			clbSearchColumns.DisplayMember = "";
			clbSearchColumns.DataSource = null;
			List<TrlHolder> columnHolders = new List<TrlHolder>();

			IConnection connection = Connection;
			if (connection == null)
				return;

			ITrl trlType = connection.TypeTrl;

			// Populate the DevExpress control for search types
			ITrlList trlList = trlType as ITrlList;
			if (trlList != null)
				foreach (ITrl trl in trlList.GetTrls())
				{
					ITrlListSource sourceTrl = trl as ITrlListSource;
					if (sourceTrl != null)
					{
						if (sourceTrl.Sources)
							sourceHolders.Add(new TrlDisplayHolder(trl, sourceTrl.Caption));
					}

					// Fill in the data for the source columns
					ITrlHasColumnList hasColumnList = trl as ITrlHasColumnList;
					if (hasColumnList != null && hasColumnList.HasColumnList)
						columnHolders.Add(new TrlNameHolder(trl));
				}

			clbSearchSources.DataSource = sourceHolders;
			clbSearchSources.ColumnWidth = 1;
			clbSearchSources.ColumnWidth = 0;

			clbSearchColumns.DataSource = columnHolders;
			clbSearchColumns.ColumnWidth = 1;
			clbSearchColumns.ColumnWidth = 0;
		}

		/// <summary>
		/// Offers a copy only for data in the Trl-list format, and only if the source allows
		/// copying; every other drop is refused.
		/// </summary>
		private static void ValidateDragData(DragEventArgs e)
		{
			ITrlList tl = e.Data.GetData("x-application/toad-trl-list") as ITrlList;
			if (tl != null)
				e.Effect = ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) ? DragDropEffects.Copy : DragDropEffects.None;
			else
				e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Starts a copy drag of the selected Trls along with a location entry; it does nothing
		/// when no rows are selected.
		/// </summary>
		private void DoGridDragDrop(GridView gridView)
		{
			TrlCollection trls = GetSelectedTrls();
			if (trls == null)
				return;

			DataObject data = new DataObject("x-application/toad-trl-list", trls);
			data.SetData("x-application/toad-trl-location", false, trls.GetListLocation());

			gridResults.DoDragDrop(data, DragDropEffects.Copy);
		}

		/// <summary>
		/// Cuts a Trl string at the first SOURCE tag, or failing that at the first COLUMNS tag. For
		/// example, "a/b//SOURCE//x" becomes "a/b"; a string with neither tag is returned
		/// unchanged.
		/// </summary>
		private static string ProcessTags(string trl)
		{
			if (trl.IndexOf(sourceTag) != -1)
				return trl.Substring(0, trl.IndexOf(sourceTag));
			if (trl.IndexOf(columnTag) != -1)
				return trl.Substring(0, trl.IndexOf(columnTag));
			return trl;
		}

		#region Menu Bar Commands
		#region Connection Changed Callback from Searching Form

		/// <summary>
		/// Handles a connection change from the host form. It re-raises the change to this
		/// control's own subscribers, passing the form's connection, then rebuilds the lists for
		/// it.
		/// </summary>
		private void ConnectionChangedCallback(object sender, ConnectionEventArgs args)
		{
			ConnectionChangedEventHandler eventHandler = (ConnectionChangedEventHandler)Events[connectionChangedEvent];

			if (eventHandler != null)
				eventHandler(this, new ConnectionEventArgs(Connection));

			UpdateUI();
		}

		#endregion

		#region Schemas

		/// <summary>
		/// Sets the check on root tree nodes only; schema checks are not written to the saved
		/// settings.
		/// </summary>
		private void SelectAllSchemas(bool value)
		{
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeListDatabases.Nodes)
				node.Checked = value;
		}

		private void InvertAllSchemas()
		{
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeListDatabases.Nodes)
				node.Checked = !node.Checked;
		}

		#endregion

		#region Object Types

		/// <summary>
		/// With updating set, the per-item handlers return early, so the schema test and the
		/// settings save run once, in the finally block, after updating is cleared. The finally
		/// block also runs when the list is empty and the method returns early.
		/// </summary>
		private void CheckAllTypes(bool value)
		{
			updating = true;
			try
			{
				List<TrlHolder> holders = (List<TrlHolder>) clbSearchTypes.DataSource;
				if (holders == null)
					return;
				
				for (int i = 0; i < holders.Count; i++)
					clbSearchTypes.SetItemChecked(i, value);
			}
			finally
			{
				updating = false;
				CheckToEnableSchemas();
				SaveSettings();
			}
		}

		/// <summary>
		/// Flips each item's check state, for example checked A and unchecked B become unchecked A
		/// and checked B. Then it saves once, like CheckAllTypes.
		/// </summary>
		private void InvertAllTypes()
		{
			updating = true;
			try
			{
				List<TrlHolder> holders = (List<TrlHolder>) clbSearchTypes.DataSource;
				if (holders == null)
					return;

				for (int i = 0; i < holders.Count; i++)
					clbSearchTypes.SetItemChecked(i, !(clbSearchTypes.GetItemChecked(i)));
			}
			finally
			{
				updating = false;
				CheckToEnableSchemas();
				SaveSettings();
			}
		}

		#endregion

		#region Sources

		/// <summary>
		/// Same pattern as CheckAllTypes, applied to the sources list.
		/// </summary>
		private void CheckAllSources(bool value)
		{
			updating = true;
			try
			{				
				List<TrlHolder> holders = (List<TrlHolder>) clbSearchSources.DataSource;
				if (holders == null)
					return;

				for (int i = 0; i < holders.Count; i++)
					clbSearchSources.SetItemChecked(i, value);
			}
			finally
			{
				updating = false;
				CheckToEnableSchemas();
				SaveSettings();
			}
		}

		/// <summary>
		/// Same pattern as InvertAllTypes, applied to the sources list.
		/// </summary>
		private void InvertAllSources()
		{
			updating = true;
			try
			{
				List<TrlHolder> holders = (List<TrlHolder>) clbSearchSources.DataSource;
				if (holders == null)
					return;

				for (int i = 0; i < holders.Count; i++)
					clbSearchSources.SetItemChecked(i, !(clbSearchSources.GetItemChecked(i)));
			}
			finally
			{
				updating = false;
				CheckToEnableSchemas();
				SaveSettings();
			}
		}

		#endregion

		#region Columns

		/// <summary>
		/// Same pattern as CheckAllTypes, but the finally block does not call SaveSettings.
		/// </summary>
		private void CheckAllColumns(bool value)
		{
			updating = true;
			try
			{
				List<TrlHolder> holders = (List<TrlHolder>) clbSearchColumns.DataSource;
				if (holders == null)
					return;

				for (int i = 0; i < holders.Count; i++)
					clbSearchColumns.SetItemChecked(i, value);
			}
			finally
			{
				updating = false;
				CheckToEnableSchemas();
				// Columns aren't saved
			}
		}

		/// <summary>
		/// Same pattern as InvertAllTypes for the columns list, again without a settings save.
		/// </summary>
		private void InvertAllColumns()
		{
			updating = true;
			try
			{
				List<TrlHolder> holders = (List<TrlHolder>) clbSearchColumns.DataSource;
				if (holders == null)
					return;

				for (int i = 0; i < holders.Count; i++)
					clbSearchColumns.SetItemChecked(i, !(clbSearchColumns.GetItemChecked(i)));
			}
			finally
			{
				updating = false;
				CheckToEnableSchemas();
				// Columns aren't saved
			}
		}

		#endregion

		#region Results

		/// <summary>
		/// Takes the row lock so deletion cannot overlap a merge from SearchFinished.
		/// </summary>
		private void DeleteSelectedRows()
		{
			lock (resultTable.Rows.SyncRoot)
			{
				GridView view = gridResults.DefaultView as GridView;
				DeleteSelectedRows(view);
			}
		}

		/// <summary>
		/// Adds the child rows of the originally selected handles to the selection, then sorts. The
		/// loop runs only to the original count, so children appended during it are not expanded
		/// again.
		/// </summary>
		private void DeleteSelectedRows(GridView view)
		{
			int numSelected = view.SelectedRowsCount;
			if (numSelected == 0)
				return;

			var selection = new ArrayList(view.GetSelectedRows());
			for (int i = 0; i < numSelected; i++)
				getChildRowHandles(view, (int)selection[i], selection);

			var handles = (int[])selection.ToArray(typeof(int));
			Array.Sort(handles);

			view.BeginUpdate();
			try
			{
				// Deletes from the highest handle down, so each deletion leaves the handles still
				// to be deleted unchanged. For example, with handles 2 and 5, row 5 goes first,
				// then row 2.
				for (int i = handles.Length - 1; i >= 0; i--)
					view.DeleteRow(handles[i]);
				view.ClearSelection();
			}
			finally
			{
				view.EndUpdate();
			}
		}

		#endregion

		#region Misc

		/// <summary>
		/// Rebuilds the schema tree once background loading completes. It unsubscribes first, so
		/// each subscription made in CreateSchemaItems triggers one rebuild.
		/// </summary>
		private void ObjectSearch_Updated_Schemas(object sender, EventArgs e)
		{
			lock (treeListDatabases.Nodes.SyncRoot)
			{
				ITrlUpdate update = sender as ITrlUpdate;
				if (update != null)
					update.Updated -= new EventHandler(ObjectSearch_Updated_Schemas);

				ITrlList trlList = sender as ITrlList;
				if (trlList != null)
				{
					treeListDatabases.Nodes.Clear();

					TrlCollection databases = trlList.GetTrls();

					// Add each database object
					DevExpress.XtraTreeList.Nodes.TreeListNode node, lastSchemaNode = null, defaultSchemaNode = null;
					foreach (ITrl db in databases)
					{
						ITrlAccess access = db as ITrlAccess;
						if (access == null || access.HasAccess)
						{
							// Unlike CreateSchemaItems, this uses the plain Name as the label and
							// sets no image index.
							node = treeListDatabases.AppendNode(new object[] { db.Name, db }, null);
							node.Tag = db;

							// Pick up where we left off
							if (lastSchemaNode == null && db.Name == db.Connection.LastSchema)
								lastSchemaNode = node;
							else if (defaultSchemaNode == null && db.Name == db.Connection.DefaultSchema)
								defaultSchemaNode = node;
						}
					}

					treeListDatabases.Selection.Clear();
					if (lastSchemaNode != null)
						lastSchemaNode.Checked = true;
					else if (defaultSchemaNode != null)
						defaultSchemaNode.Checked = true;
				}
			}
		}

		/// <summary>
		/// Enables the schema tree when any checked type, column or source is not an ITrlType or is
		/// marked InSchema, and disables it otherwise. The types are tested first and the first
		/// match returns. Nothing changes while updating, without a connection, or while a search
		/// runs, since ControlState disables the tree then.
		/// </summary>
		private void CheckToEnableSchemas()
		{
			if (updating)
				return;

			if (Connection == null || searchEngines.ContainsKey(Connection))
				return;

			// Check if any in clbType match database types
			for (int i = 0; i < clbSearchTypes.CheckedItems.Count; i++)
			{
				TrlHolder holder = clbSearchTypes.CheckedItems[i] as TrlHolder;
				ITrlType trlType = holder.Trl as ITrlType;
				if (trlType == null || trlType.InSchema)
				{
					treeListDatabases.Enabled = true;
					return;
				}
			}

			// Check the columns list
			for (int i = 0; i < clbSearchColumns.CheckedItems.Count; i++)
			{
				TrlHolder holder = clbSearchColumns.CheckedItems[i] as TrlHolder;
				ITrlType trlType = holder.Trl as ITrlType;
				if (trlType == null || trlType.InSchema)
				{
					treeListDatabases.Enabled = true;
					return;
				}
			}

			// Check the source list			
			for (int i = 0; i < clbSearchSources.CheckedItems.Count; i++)
			{
				TrlHolder holder = clbSearchSources.CheckedItems[i] as TrlHolder;
				ITrlType trlType = holder.Trl as ITrlType;
				if (trlType == null || trlType.InSchema)
				{
					treeListDatabases.Enabled = true;
					return;
				}
			}

			// None of them checked
			treeListDatabases.Enabled = false;
		}

		/// <summary>
		/// Adds the current text to the most-recent list and rebuilds the history menu from
		/// scratch, one item per entry. Clicking an item copies its caption back into the search
		/// box.
		/// </summary>
		private void AppendToHistory()			
		{
			historyTable.Add(this.memoSearchText.Text);
			popupMenuHistory.ClearLinks();
			foreach (String item in historyTable)
			{
				DevExpress.XtraBars.BarButtonItem menuItem = new DevExpress.XtraBars.BarButtonItem();
				menuItem.Caption = item; 
				menuItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(item_ItemClick);				
				popupMenuHistory.AddItem(menuItem);
			}
		}
		private void item_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.memoSearchText.Text = e.Item.Caption;
		}

		#endregion
		#endregion
		#region Helper Methods

		/// <summary>
		/// Search and Append are enabled only with a connection, no running engine for it, and
		/// non-empty text.
		/// </summary>
		private void ValidateSearchText(String test)
		{			
			simpleButtonSearch.Enabled = simpleButtonAppend.Enabled = 
				Connection != null && !searchEngines.ContainsKey(Connection) && test != null && test.Length > 0;
		}
		/// <summary>
		/// Returns the Trls of the selected rows in ascending handle order, or null when nothing is
		/// selected. Selected group rows are replaced by their data rows.
		/// </summary>
		private TrlCollection GetSelectedTrls()
		{
			GridView view = gridResults.DefaultView as GridView;

			int numSelected = view.SelectedRowsCount;
			if (numSelected == 0)
				return null;

			// Get selected rows 
			var selection = new ArrayList(view.GetSelectedRows());

			// Get selected rows in group rows
			for (int i = 0; i < numSelected; i++) 
			{
				int handle = (int)selection[i];
				if (view.IsGroupRow(handle)) 
				{
					// The group handle is swapped for its children. The index is stepped back and
					// the bound refreshed, so the item now at this slot and the appended children
					// are all examined. For example, a selected group -1 over rows 0 and 1 ends as
					// [0, 1].
					getChildRowHandles(view, handle, selection);
					selection.Remove(handle);
					numSelected = selection.Count;
					i--;
				}
			}

			// Remove invalid rows
			foreach (int handle in new IterIsolate(selection))
				if (handle < 0)
					selection.Remove(handle);

			TrlCollection resultCollection = new TrlCollection();
			var handles = (int[])selection.ToArray(typeof(int));
			Array.Sort(handles);

			foreach (int i in handles)
			{
				var location = view.GetDataRow(i)["Trl"] as string;
				if (location != null)
				{
					// Tags are stripped so the Trl resolves to the object itself rather than its
					// source or column part.
					location = ProcessTags(location);
					resultCollection.Add(TrlScheme.CreateTrl(location));
				}
			}

			return resultCollection;
		}

		/// <summary>
		/// Walks the group's children recursively. Data rows are added once each and nested group
		/// handles are removed, so only data-row handles are added.
		/// </summary>
		private void getChildRowHandles(GridView view, int groupRowHandle, System.Collections.ArrayList childRowHandles) 
		{
			int count = view.GetChildRowCount(groupRowHandle);
			for(int i = 0; i < count; i++) 
			{
				int childHandle = view.GetChildRowHandle(groupRowHandle, i);
				if (view.IsGroupRow(childHandle)) 
				{
					getChildRowHandles(view, childHandle, childRowHandles);
					childRowHandles.Remove(childHandle);
				}
				else
				{
					if (!childRowHandles.Contains(childHandle))
						childRowHandles.Add(childHandle);
				}
			}
		}

		#endregion	

		#region Event Handlers

	    private void simpleButtonSearch_Click(object sender, EventArgs e)
		{
			// The same button both starts a search and cancels the running one, following the busy
			// state.
			if (Connection != null && searchEngines.ContainsKey(Connection))
				cancel();
			else
				Search();
	    }
	
		private void simpleButtonAppend_Click(object sender, System.EventArgs e)
		{
			Append();
		}

		private void clbSearchTypes_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
		{
			CheckToEnableSchemas();
			SaveSettings();
		}

		private void cbeSearchText_TextChanged(object sender, EventArgs e)
		{
			ValidateSearchText(memoSearchText.Text);
		}

		private void clbSearchSources_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
		{
			CheckToEnableSchemas();
			SaveSettings();
		}

		private void clbSearchColumns_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
		{
			// Column checks only affect whether the schema tree is enabled.
			CheckToEnableSchemas();
			// Columns aren't saved
		}

		private void ceCaseSensitive_CheckedChanged(object sender, EventArgs e)
		{
			SaveSettings();
		}

		private void cbMatchText_SelectedIndexChanged(object sender, EventArgs e)
		{
			SaveSettings();
		}

		/// <summary>
		/// Records the hit for dragging and the context menu. On a right click outside the header
		/// panels, a selection that contains the clicked row is kept. Otherwise every other row is
		/// unselected and the clicked row becomes the only selection.
		/// </summary>
		private void gridResults_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{			
			gridHitInfo = null;
			DevExpress.XtraGrid.GridControl grid = sender as DevExpress.XtraGrid.GridControl;
			DevExpress.Utils.DXMouseEventArgs ea = e as DevExpress.Utils.DXMouseEventArgs;
			if (grid != null && ea != null)
			{
				DevExpress.XtraGrid.Views.Base.BaseView view = grid.FocusedView;
				GridView gridView = view as GridView;
				if (gridView != null) 
				{
					gridHitInfo = gridView.CalcHitInfo(new Point(ea.X, ea.Y));
					if(ea.Button == MouseButtons.Right && !gridHitInfo.InColumnPanel && !gridHitInfo.InGroupPanel) 
					{
						int[] selectedRows = gridView.GetSelectedRows();
						bool multiSelection = false;
						if (selectedRows != null) 
						{
							foreach (int selectedRow in selectedRows) 
							{
								if (selectedRow == gridHitInfo.RowHandle) 
								{
									multiSelection = true;
									break;									
								}
							}
							if (!multiSelection)
							{
								foreach (int selectedRow in selectedRows) 
								{
									if (selectedRow != gridHitInfo.RowHandle) 
										gridView.UnselectRow(selectedRow);
								}
							}
						}
						// Focus moves to the clicked row in both cases, so the menu acts on the
						// row under the pointer.
						gridView.FocusedRowHandle = gridHitInfo.RowHandle;
						if (!multiSelection)
							gridView.SelectRow(gridView.FocusedRowHandle);
						ea.Handled = false;
					}
				}
			}
		}

		/// <summary>
		/// Opens the object behind a double-clicked data row. Background processing is turned off
		/// so the object loads before it is shown. The editor setting picks between the object
		/// palette and the object viewer.
		/// </summary>
		private void gridResults_DoubleClick(object sender, EventArgs e)
		{
			DevExpress.Utils.DXMouseEventArgs ea = e as DevExpress.Utils.DXMouseEventArgs;
			if (ea != null) 
			{
				DevExpress.XtraGrid.GridControl grid = sender as DevExpress.XtraGrid.GridControl;
				if (ea.Clicks == 2 && ea.Button == MouseButtons.Left && grid != null)
				{
					DevExpress.XtraGrid.Views.Base.BaseView view = grid.FocusedView;
					GridView gridView = view as GridView;
					if (gridView != null) 
					{
						gridHitInfo = gridView.CalcHitInfo(new Point(ea.X, ea.Y));
						if (gridHitInfo.RowHandle >= 0)
						{							
							string trlText = gridView.GetDataRow(gridHitInfo.RowHandle)["Trl"] as string;							
							if (trlText != null)
							{
								trlText = ProcessTags(trlText);
								ITrl trl = TrlScheme.CreateTrl(trlText);
								ITrlUpdate trlUpdate = trl as ITrlUpdate;
								if (trlUpdate != null)
									trlUpdate.BackgroundProcessing = false;

								if (EditorSettings.Instance.ViewObjectAtCursorMode == (int)EditorSettings.ViewObjectAtCursorDisplayMode.InObjectPalette) 
									ObjectDetails.ObjectDetailsControl.ShowTrl(trl);
								else
									DatabaseBrowser.ObjectViewerForm.ShowTrl(trl);
							}
						}
					}
				}
			}
		}

		private void bbiSchemaSelectAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{			
			SelectAllSchemas(true);
		}

		private void bbiSchemaSelectNone_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			SelectAllSchemas(false);
		}

		private void bbiSchemaInvert_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			InvertAllSchemas();
		}

		private void bbiTypesCheckAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CheckAllTypes(true);		
		}

		private void bbiTypesUncheckAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CheckAllTypes(false);
		}

		private void bbiTypesInvert_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			InvertAllTypes();
		}

		private void bbiUncheckAllSources_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CheckAllSources(false);
		}

		private void bbiCheckAllSources_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CheckAllSources(true);		
		}

		private void bbiInvertAllSources_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			InvertAllSources();
		}

		private void bbiUncheckAllColumns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CheckAllColumns(false);		
		}

		private void bbiCheckAllColumns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			CheckAllColumns(true);		
		}

		private void bbiInvertAllColumns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			InvertAllColumns();
		}

		#endregion

		#region Command Processing

		/// <summary>
		/// Builds the results menu just before it opens and cancels it over the column or group
		/// panel. With nothing selected but a data row under the pointer, that row is selected and
		/// used.
		/// </summary>
		private void barManagerControl_QueryShowPopupMenu(object sender, DevExpress.XtraBars.QueryShowPopupMenuEventArgs e)
		{
			if (e.Control is DevExpress.XtraGrid.GridControl)  
			{
				lock (resultTable.Rows.SyncRoot)
				{
					e.Cancel = gridHitInfo.InColumnPanel || gridHitInfo.InGroupPanel;
					if (!e.Cancel) 
					{
						var view = (GridView)gridResults.DefaultView;
						TrlCollection selectedObjects = GetSelectedTrls();
						if (selectedObjects == null && gridHitInfo.RowHandle >= 0)
						{
							view.FocusedRowHandle = gridHitInfo.RowHandle;
							view.SelectRow(view.FocusedRowHandle);
							selectedObjects = new TrlCollection(new ITrl[] { TrlScheme.CreateTrl(ProcessTags(view.GetDataRow(gridHitInfo.RowHandle)["Trl"] as string)) });
						}

						// Process each object
						if (selectedObjects != null)
						{
							bbiResultScripts.Enabled = true;
							bbiAddToManager.Enabled = true;
							bbiRemoveResultItem.Enabled = true;

							// Remembers how many links were in the menu before rendering, so the
							// first rendered action can start a new group.
							var lastItem = popupMenuResults.ItemLinks.Count;
							var sameType = true;
							String firstType = null;
							foreach (var selectedObject in selectedObjects)
							{
								if (selectedObject != null)
								{
									var type = selectedObject.Parser.Type;
									if (firstType == null)
										firstType = type;
									else
										if (firstType != type)
										{
											sameType = false;
											break;
										}
								}								
							}
							
							if (sameType) {
								// The variable is true when nothing was rendered before or the
								// selected Trls differ from the last rendered set. Only then are
								// the actions rendered again.
								var same = trlActions == null || !Enumerable.SequenceEqual(((IUIInvocationPoint)trlActions).GetDataTrls(), selectedObjects);
								if (same) {
									trlActions = Quest.Toad.Trl.TrlActions.RenderTrls(this, popupMenuResults, selectedObjects.ToArray(), false);
									if (lastItem > 0 && popupMenuResults.ItemLinks.Count > lastItem)
										popupMenuResults.ItemLinks[lastItem].BeginGroup = true;
								}
							}
							else
							{
								// Selections that mix Trl types get no actions. Instead the
								// disabled message item is appended, and the CloseUp handler takes
								// it off again.
								trlActions = null;
								var bbiMessageLink = popupMenuResults.ItemLinks.Add(bbiMessage);
								bbiMessageLink.BeginGroup = true;
								popupMenuResults.CloseUp += new EventHandler(popupMenuResults_CloseUp);
							}
						}
						else
						{
							bbiResultScripts.Enabled = false;
							bbiAddToManager.Enabled = false;
							bbiRemoveResultItem.Enabled = false;
						}
					}
				}	
			}
		}

		/// <summary>
		/// Gathers DDL for the selected results into the clipboard, with a blank line between
		/// scripts. A location ending in "/SOURCE" is cut by its 7 characters, so "x/SOURCE"
		/// becomes "x". An ITrlSource contributes its Source text. A list contributes the data of
		/// its first child whose location ends in "/SCRIPT".
		/// </summary>
		private void bbiResultScripts_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			lock (resultTable.Rows.SyncRoot)
			{
				StringBuilder builder = new StringBuilder();

				GridView gridView = gridResults.DefaultView as GridView;
				if (gridView != null)
				{			
					TrlCollection trls = GetSelectedTrls();
					foreach (ITrl trl in trls)
					{
						String parts = trl.Location;
						if (parts != null)
						{
							if (parts.EndsWith("/SOURCE"))
								parts = parts.Substring(0, parts.Length - 7);
							
							ITrl sourcetrl = TrlScheme.CreateTrl(parts);
							ITrlSource sourceTrl = sourcetrl as ITrlSource;
							if (sourceTrl != null)
							{
								if (builder.Length > 0)
									builder.Append("\r\n\r\n");
								builder.Append(sourceTrl.Source);
							}
							else
							{
								ITrlList trlList = sourcetrl as ITrlList;
								if (trlList != null)
								{
									TrlCollection sources = trlList.GetTrls();
									foreach (ITrl newTrl in sources)
									{
										if (newTrl.Location.EndsWith("/SCRIPT"))
										{
											ITrlData trlData = newTrl as ITrlData;
											if (trlData == null)
												break;
											object test = trlData.Data;
											string testString = test as string;
											if (testString == null)
											{
												if (test != null)
												{
													DataTable testTable = test as DataTable;
													if (testTable != null)
													{
														if (testTable.Rows.Count > 0 && testTable.Columns.Count > 0)
														{
															DataRow testRow = testTable.Rows[0];
															// When a script child's data is a table, the first
															// row's last column is used with ";" appended. An
															// empty table or empty text gives no script.
															testString = (string)testRow[testTable.Columns.Count - 1] + ";";
														}
													}
												}
											}
											if (testString == null || testString.Length == 0)
												break;

											if (builder.Length > 0)
												builder.Append("\r\n\r\n");
											builder.Append(testString);
											break;
										}
									}
								}
							}
						}				
					}
				}
				// The confirmation tells the user whether any script was found; the clipboard is
				// set only when one was.
				if (builder.Length > 0)
				{
					Clipboard.SetDataObject(builder.ToString());
					ConfirmationForm.Show(Confirmations.ObjectSearchGenerateDDLComplete,
						ConfirmationButtons.OK,
						Global.GetString(typeof(ObjectSearchControl), "Generate DDL Completed"),
						Global.GetString(typeof(ObjectSearchControl), "Object script(s) placed into clipboard"));
				}
				else
				{
					ConfirmationForm.Show(Confirmations.ObjectSearchGenerateDDLComplete,
						ConfirmationButtons.OK,
						Global.GetString(typeof(ObjectSearchControl), "Generate DDL Completed"),
						Global.GetString(typeof(ObjectSearchControl), "No scripts found in objects"));
				}
			}
		}
		/// <summary>
		/// Runs once per mixed-type popup. It unsubscribes itself and removes the last link, which
		/// is the message item added by the popup builder.
		/// </summary>
		private void popupMenuResults_CloseUp(object sender, EventArgs e)
		{
			popupMenuResults.CloseUp -= new EventHandler(popupMenuResults_CloseUp);
			if (popupMenuResults.ItemLinks.Count > 0)
			{
				BarItemLink item = popupMenuResults.ItemLinks[popupMenuResults.ItemLinks.Count - 1];
				popupMenuResults.ItemLinks.Remove(item);
			}
		}
		private void bbiRemoveResultItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			lock (resultTable.Rows.SyncRoot)
			{
				var view = gridResults.DefaultView as GridView;
				DeleteSelectedRows(view);
			}
		}

		/// <summary>
		/// Adds each dropped Trl whose location is not already a key, filling the row from
		/// TrlParser parts and the Trl's image index. When the parser has no DatabaseObject, the
		/// first value is null.
		/// </summary>
		private void gridResults_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			ValidateDragData(e);

			if (e.Effect == DragDropEffects.Copy)
			{
				ITrlList tl = e.Data.GetData("x-application/toad-trl-list") as ITrlList;
				if (tl != null)
				{
					TrlCollection tc = tl.GetTrls();
					foreach (ITrl newTrl in tc)
						if (newTrl != null)
							lock (resultTable.Rows.SyncRoot)
							{
								if (!resultTable.Rows.Contains(newTrl.Location))
								{
									TrlParser parts = new TrlParser(newTrl);
									int imageIndex = -1;
									ITrlImages trlImages = newTrl as ITrlImages;
									if (trlImages != null)
										imageIndex = trlImages.ImageIndex;
                    
									if (parts.DatabaseObject != null)
										resultTable.LoadDataRow(new object[] { parts.Schema, parts.DatabaseObject, parts.Type, newTrl.Location, imageIndex }, false);
									else
										resultTable.LoadDataRow(new object[] { null, parts.Schema, parts.Type, newTrl.Location, imageIndex }, false);
								}
							}
				}
			}
		}
		/// <summary>
		/// A drag starts only with the left button held, after a mouse-down outside the headers,
		/// once the pointer moves more than 5 pixels on either axis. For example, down at (10,10),
		/// a move to (14,13) does nothing, while a move to (16,10) starts the drag.
		/// </summary>
		private void gridResults_MouseMove(object sender, MouseEventArgs e)
		{
			if (gridHitInfo == null)
				return;
			if ( gridHitInfo.InColumn || gridHitInfo.InColumnPanel || gridHitInfo.InGroupColumn || gridHitInfo.InGroupPanel)
				return;

			if (e.Button != MouseButtons.Left) 
				return;

			Point pt = new Point(e.X, e.Y);
			if (Math.Abs(pt.X - gridHitInfo.HitPoint.X) <= 5 && 
				Math.Abs(pt.Y - gridHitInfo.HitPoint.Y) <= 5) 
					return;
			var gridView = gridResults.DefaultView as GridView;
			DoGridDragDrop(gridView);
		}

		#endregion

		#region Drag Drop

		private void gridResults_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			ValidateDragData(e);
		}
		#endregion

		#region Misc Methods

		/// <summary>
		/// Gives the search text focus the first time the control is shown.
		/// </summary>
		private void ObjectSearchControl_VisibleChanged(object sender, EventArgs e)
		{
			if (!Global.InDesignMode && firstShow && Visible)
			{
				firstShow = false;
				memoSearchText.Focus();
			}
		}

		private void cbeSearchText_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Enter starts a search only when the Search button is enabled, which requires a
			// connection, no running search and non-empty text.
			if (!Global.InDesignMode && (e.KeyChar == '\r') && simpleButtonSearch.Enabled)
			{
				e.Handled = true;
				Search();
			}
		}
		/// <summary>
		/// Hands the selected result Trls to the project manager; it does nothing with no
		/// selection.
		/// </summary>
		private void bbiAddToManager_ItemClick(object sender, ItemClickEventArgs e)
		{
			TrlCollection trls = GetSelectedTrls();
			if (trls == null)
				return;			
			ProjectManager.ProjectManagerControl.Add(this, trls.ToArray());
		}
		#endregion
		#region Help

		#endregion
		#region Key Handling
		/// <summary>
		/// Enter behaves like the Search button: it cancels a running search, or starts one when
		/// the button is enabled.
		/// </summary>
		private void memoSearchText_KeyDown(object sender, KeyEventArgs e)
		{			
			if (e.KeyCode.Equals(Keys.Enter) || e.KeyCode.Equals(Keys.Return))
			{
				if (Connection != null && searchEngines.ContainsKey(Connection))
					cancel();
				else if (simpleButtonSearch.Enabled)
					Search();
			}
		}

		#endregion

		#region Tree View event overwrite

		/// <summary>
		/// A left click on a node's label toggles its check, so the whole row acts as the check
		/// box. Clicks on the box itself are left to the tree.
		/// </summary>
		private void treeListDatabases_MouseDown(object sender, MouseEventArgs e)
		{
			DevExpress.XtraTreeList.TreeListHitInfo hit = treeListDatabases.CalcHitInfo(e.Location);
			DevExpress.XtraTreeList.Nodes.TreeListNode node = hit.Node;

			if ((node != null) && (hit.HitInfoType != DevExpress.XtraTreeList.HitInfoType.NodeCheckBox))
			{
				if (e.Button == MouseButtons.Left)
					node.Checked = !node.Checked;
			}
		}

		#endregion

		#region ISettingsEventSink Members

		/// <summary>
		/// Reloads the grid appearance and saved choices when global settings change. The updating
		/// flag both blocks re-entry and keeps the reload from saving settings back.
		/// </summary>
		public void SettingsChanged(object sender, EventArgs args)
		{
			if (updating)
				return;

			updating = true;
			try
			{
				LoadGridSettings();
				LoadConfigurationSettings();
			}
			finally
			{
				updating = false;
			}
		}

		public void RevertSettings(object sender, EventArgs args)
		{
		}

		#endregion

		#region IEditControl Members

		/// <summary>
		/// Of these edit capabilities, only Delete, Close, SelectAll and Print are offered, and
		/// Print only when results exist.
		/// </summary>
		public bool CanCut
		{
			get { return false; }
		}

		public bool CanCopy
		{
			get { return false; }
		}

		public bool CanPaste
		{
			get { return false; }
		}

		public bool CanDelete
		{
			get { return true; }
		}

		public bool CanSaveFile
		{
			get { return false; }
		}

		public bool CanSaveFileAs
		{
			get { return false; }
		}

		public bool CanClose
		{
			get { return true; }
		}

		public bool CanUndo
		{
			get { return false; }
		}

		public bool CanRedo
		{
			get { return false; }
		}

		public bool CanFind
		{
			get { return false; }
		}

		public bool CanReplace
		{
			get { return false; }
		}
		public bool CanRefresh
		{
			get { return false; }
		}

		public bool CanSelectAll
		{
			get { return true; }
		}

		public bool CanPrint
		{
			get { return (resultTable != null) && (resultTable.Rows.Count > 0); }
		}
		public bool CanRename
		{
			get { return false; }
		}

		public bool IsModified
		{
			get { return false; }
		}

		public string FilterForSave
		{
			get { return null; }
		}

		public string FileName
		{
			get { return null; }
		}

		public virtual bool Passthrough
		{
			get { return false; }
		}

		public void UpdateStatus()
		{
		}

		public void DoCut()
		{
		}

		public void DoCopy()
		{
		}

		public void DoPaste()
		{
		}
		
		public void DoDelete()
		{
			// Delete from the edit menu removes the selected result rows, with group rows expanded
			// to their data rows.
			DeleteSelectedRows();
		}

		public void DoRename()
		{
		}

		public void DoFileOpen(string file)
		{
		}

		public void DoFileSave(string file)
		{
		}

		public void DoFileSaveAs(string file)
		{
		}

		public void DoUndo()
		{
		}

		public void DoRedo()
		{
		}

		public void DoFind()
		{
		}

		public void DoFindNext()
		{
		}

		public void DoReplace()
		{
		}
		public void DoRefresh()
		{
		}


		/// <summary>
		/// Selects every visible row by handle, 0 to RowCount - 1. It does nothing while the result
		/// table is empty.
		/// </summary>
		public void DoSelectAll()
		{
			var view = gridResults.DefaultView as GridView;
			if (view != null && resultTable.Rows.Count > 0) 
			{
				for (int i = 0; i <= view.RowCount - 1; i++)
				{
					view.SelectRow(i);
				}
			}
		}

		public void DoPrint(bool prompt)
		{
			Printing.PrintServices.PrintDevExPrintable(gridResults);
		}

		public void DoPrintPreview()
		{
			// Preview goes through the same path as printing.
			this.DoPrint(true);
		}

		public PrintDocument GetPrintDocument()
		{
			return null;
		}

		public event EventHandler StatusChanged
		{
			// Subscriptions are accepted and discarded; the event is never raised.
			add {}
			remove {}
		}

		#endregion

		#region IConnectionEventSink Members

		public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
		}

		public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs args)
		{ /* Don't release our own locks */ }


		public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
		{ /* We don't care */ }

		/// <summary>
		/// Global connection changes rebuild the lists only when the control has no host form. With
		/// a form, ConnectionChangedCallback handles changes instead.
		/// </summary>
		public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
			//	If the searching form is being used, don't let it run this - only when it's loaded as a docked control.
			if (searchForm == null)
				UpdateUI();
		}

		public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{
		}
		
		#endregion

		#region IConnectionControl Members
		
		public event ConnectionChangedEventHandler ConnectionChanged
		{
			// Handlers are kept in the inherited Events list under connectionChangedEvent.
			add { Events.AddHandler(connectionChangedEvent, value); }
			remove { Events.RemoveHandler(connectionChangedEvent, value); }
		}
		
		public event ConnectionChangingEventHandler ConnectionChanging
		{
			add { }
			remove { }
		}
		#endregion
		#region IDBObjectEventSink Members

		/// <summary>
		/// Removes the result row for a dropped database object, matched on the Trl location. The
		/// loop breaks right after Remove, so the collection is not enumerated after it changes.
		/// </summary>
		public void DBObjectDropNotification(object sender, DBObjectEventArgs args)
		{
			// Get our trl
			var s = args.Trl.Location;
			lock (resultTable.Rows.SyncRoot)
			{
				if (resultTable.Rows.Contains(s))
				{
					foreach (DataRow row in resultTable.Rows)
					{
						if (row["Trl"].ToString() == s)
						{
							resultTable.Rows.Remove(row);
							break;
						}
					}
				}
			}
		}

		public void DBObjectCreateNotification(object sender, DBObjectEventArgs args)
		{ 
		}

		public void DBObjectAlterNotification(object sender, DBObjectEventArgs args)
		{ 
		}

		#endregion

		#region AddExtensionEventsMethod Members

		public object[] GetListenPaths()
		{
			// Returns no paths.
			return null;
		}

		#endregion

	}
}
