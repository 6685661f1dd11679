/*
 * Hosts the tool window that shows code snippet files as a tree: one root per language snippet
 * folder plus an optional shared folder, with subfolders and snippet nodes under each, and each
 * node's Tag holds its CodeSnippetFolder or CodeSnippet model object. LoadSnippets rebuilds the
 * whole tree from those models through LoadCodeSnippetFolder and the filter checks; it runs on
 * load, on settings changes, on refresh and after a filter edit. Create, rename, move, import and
 * delete act on disk first and then patch the model lists and tree nodes. A static migrator and a
 * per-control exporter run in the background behind a progress overlay, and the control stays
 * disabled until their Done events fire. Rename works as a small state machine: RenameMode opens
 * the in-place editor, edSnippet records the typed text, and treeSnippets_HiddenEditor applies it,
 * opening the property editor for a freshly created snippet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using NJFLib.Controls;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Printing;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;
using MigrationItem = Quest.Toad.Util.Migration.MigrationItem;
using CompositeImageManager = Quest.Toad.Controls.CompositeImageManager;

namespace Quest.Toad.CodeSnippets {
   /// <summary>
   /// Summary description for SnippetsManagerControl.
   /// </summary>
   public sealed class SnippetsManagerControl : ToolWinControl, ISettingsEventSink, IEditControl, IEditControlOpen, IConnectionEventSink {
      private System.ComponentModel.IContainer components;
      private DevExpress.XtraEditors.PanelControl pnlDetails;
      private NJFLib.Controls.CollapsibleSplitter splitSnippets;
      private DevExpress.XtraEditors.PanelControl pnlHeader;
      private Quest.Toad.TreeList.ToadTreeList treeSnippets;
      private DevExpress.XtraEditors.LabelControl searchLabel;
      private DevExpress.XtraBars.BarManager barManager;
      private DevExpress.XtraBars.BarDockControl barDockControlTop;
      private DevExpress.XtraBars.BarDockControl barDockControlBottom;
      private DevExpress.XtraBars.BarDockControl barDockControlLeft;
      private DevExpress.XtraTreeList.Columns.TreeListColumn colSnippet;
      private DevExpress.XtraEditors.PanelControl pnlSnippetDetails;
      private System.Windows.Forms.LinkLabel linkHelpURL;
      private DevExpress.XtraEditors.LabelControl labelControl1;
      private DevExpress.XtraEditors.LabelControl lblShortcut;
      private DevExpress.XtraEditors.MemoEdit memoDescription;
      private DevExpress.XtraBars.PopupMenu popSnippets;
      private DevExpress.XtraBars.BarButtonItem bbiNewFolder;
      private DevExpress.XtraBars.BarButtonItem bbiNewSnippet;
      private DevExpress.XtraBars.BarButtonItem bbiDelete;
      private DevExpress.XtraBars.BarButtonItem bbiRename;
      private DevExpress.XtraBars.BarButtonItem bbiProperties;
      private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit edSnippet;
      private DevExpress.XtraEditors.TextEdit edFilter;
      private DevExpress.XtraEditors.LabelControl lblFilename;
      private DevExpress.XtraEditors.LabelControl labelControl2;
      private DevExpress.XtraBars.BarButtonItem bbiRefresh;
      private DevExpress.XtraBars.BarButtonItem bbiSendToEditor;
      private DevExpress.XtraBars.BarButtonItem bbiSentToNewEditor;
      private DevExpress.XtraBars.BarButtonItem barButtonItem1;
      private DevExpress.XtraBars.BarSubItem sendToMenu;
      private DevExpress.XtraBars.BarDockControl barDockControlRight;
      private DevExpress.XtraBars.BarButtonItem barButtonItem2;
      private DevExpress.XtraBars.Bar bar1;
      private DevExpress.XtraBars.BarButtonItem bbiImport;
      private DevExpress.XtraBars.BarButtonItem bbiDeleteSnippet;
      private DevExpress.XtraBars.BarButtonItem bbiLoadSnippet;
      private DevExpress.XtraBars.BarButtonItem bbiExportSnippets;
      #region Fields/Constants
      /// <summary>
      /// Key under which StatusChanged handlers are stored in the component's Events list; one
      /// static instance serves every control.
      /// </summary>
      private static readonly object statusChangedEvent = new object();
      /// <summary>
      /// Shared by all instances and by the static InitializeCodeSnippets; it is non-null from the
      /// time a migration is created until snippetsMigrator_Done1 disposes and clears it.
      /// </summary>
      private static SnippetsMigrator snippetsMigrator;
      
      #endregion
      /// <summary>
      /// Per-control exporter started by ExportSnippets; a new one is created only when this is
      /// null or no longer alive, so an export request made while one is running does nothing.
      /// </summary>
      private SnippetsExporter snippetsExporter;
      /// <summary>
      /// Overlay docked over the whole control during migration or export; both operations use this
      /// field, and ExportSnippets reuses an existing overlay instead of creating another.
      /// </summary>
      private SnippetsMigrationProgressControl migrationProgress;
      /// <summary>
      /// When checked, this item makes SetNodeVisibility show every root folder regardless of the
      /// connection; its state is saved to Global.Settings.ShowAllSnippets.
      /// </summary>
      private DevExpress.XtraBars.BarCheckItem bciShowAll;
      /// <summary>
      /// Snippets directory the tree was last loaded for; it starts null, so the first
      /// updateSettings call always loads, and later calls reload only when the setting has
      /// changed.
      /// </summary>
      private string snippetsDirectory;

      /// <summary>
      /// Builds the designer layout and then overrides parts of it: the designer's
      /// bciShowAll.Checked = true is replaced by the saved setting, and the control subscribes to
      /// NotificationManager, which Dispose undoes.
      /// </summary>
      public SnippetsManagerControl() {
         //
         // Required for Windows.Forms Class Composition Designer support
         //
         InitializeComponent();
         // Combines two image indexes into one composite image for the new-editor menu item, which
         // the designer leaves without an ImageIndex.
         bbiSentToNewEditor.ImageIndex = CompositeImageManager.CompositeImageIndex(62, 278);
         // Routes the tree's right-click menu to popSnippets, whose BeforePopup handler enables
         // items according to the focused node.
         treeSnippets.CustomPopupMenu = popSnippets;
         // Set the checkbox initial value from the settings value.
         bciShowAll.Checked = Global.Settings.ShowAllSnippets;
         // Registers this control as a subscriber; Dispose removes it again, so a disposed control
         // does not stay registered.
         NotificationManager.AddSubscriber(this);
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing) {
         // Only the managed-dispose path releases the designer container and unsubscribes;
         // base.Dispose runs in both cases.
         if (disposing) {
            if (components != null) {
               components.Dispose();
            }
            NotificationManager.RemoveSubscriber(this);
         }
         base.Dispose(disposing);
      }

      #region Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnippetsManagerControl));
            this.popSnippets = new DevExpress.XtraBars.PopupMenu(this.components);
            this.bbiSendToEditor = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSentToNewEditor = new DevExpress.XtraBars.BarButtonItem();
            this.bbiNewFolder = new DevExpress.XtraBars.BarButtonItem();
            this.bbiNewSnippet = new DevExpress.XtraBars.BarButtonItem();
            this.bbiLoadSnippet = new DevExpress.XtraBars.BarButtonItem();
            this.sendToMenu = new DevExpress.XtraBars.BarSubItem();
            this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
            this.bbiRename = new DevExpress.XtraBars.BarButtonItem();
            this.bbiRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.bciShowAll = new DevExpress.XtraBars.BarCheckItem();
            this.bbiProperties = new DevExpress.XtraBars.BarButtonItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.bbiImport = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportSnippets = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDeleteSnippet = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.treeSnippets = new Quest.Toad.TreeList.ToadTreeList();
            this.colSnippet = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.edSnippet = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.pnlDetails = new DevExpress.XtraEditors.PanelControl();
            this.pnlSnippetDetails = new DevExpress.XtraEditors.PanelControl();
            this.linkHelpURL = new System.Windows.Forms.LinkLabel();
            this.lblFilename = new DevExpress.XtraEditors.LabelControl();
            this.lblShortcut = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.memoDescription = new DevExpress.XtraEditors.MemoEdit();
            this.splitSnippets = new NJFLib.Controls.CollapsibleSplitter();
            this.pnlHeader = new DevExpress.XtraEditors.PanelControl();
            this.searchLabel = new DevExpress.XtraEditors.LabelControl();
            this.edFilter = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.popSnippets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeSnippets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edSnippet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetails)).BeginInit();
            this.pnlDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlSnippetDetails)).BeginInit();
            this.pnlSnippetDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeader)).BeginInit();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edFilter.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
            // 
            // popSnippets
            // 
            this.popSnippets.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSendToEditor),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSentToNewEditor),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiNewFolder, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiNewSnippet),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiLoadSnippet),
            new DevExpress.XtraBars.LinkPersistInfo(this.sendToMenu, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDelete, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRename),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRefresh, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bciShowAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiProperties, true)});
            this.popSnippets.Manager = this.barManager;
            this.popSnippets.Name = "popSnippets";
            this.popSnippets.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popSnippets_BeforePopup);
            // 
            // bbiSendToEditor
            // 
            this.bbiSendToEditor.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("bbiSendToEditor.Appearance.Font")));
            this.bbiSendToEditor.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.bbiSendToEditor, "bbiSendToEditor");
            this.bbiSendToEditor.Id = 6;
            this.bbiSendToEditor.ImageIndex = 278;
            this.bbiSendToEditor.Name = "bbiSendToEditor";
            this.bbiSendToEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSendToEditor_ItemClick);
            // 
            // bbiSentToNewEditor
            // 
            resources.ApplyResources(this.bbiSentToNewEditor, "bbiSentToNewEditor");
            this.bbiSentToNewEditor.Id = 7;
            this.bbiSentToNewEditor.Name = "bbiSentToNewEditor";
            this.bbiSentToNewEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSentToNewEditor_ItemClick);
            // 
            // bbiNewFolder
            // 
            resources.ApplyResources(this.bbiNewFolder, "bbiNewFolder");
            this.bbiNewFolder.Id = 0;
            this.bbiNewFolder.ImageIndex = 162;
            this.bbiNewFolder.Name = "bbiNewFolder";
            this.bbiNewFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNewFolder_ItemClick);
            // 
            // bbiNewSnippet
            // 
            resources.ApplyResources(this.bbiNewSnippet, "bbiNewSnippet");
            this.bbiNewSnippet.Id = 1;
            this.bbiNewSnippet.ImageIndex = 299;
            this.bbiNewSnippet.Name = "bbiNewSnippet";
            this.bbiNewSnippet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNewSnippet_ItemClick);
            // 
            // bbiLoadSnippet
            // 
            resources.ApplyResources(this.bbiLoadSnippet, "bbiLoadSnippet");
            this.bbiLoadSnippet.Id = 18;
            this.bbiLoadSnippet.ImageIndex = 5;
            this.bbiLoadSnippet.Name = "bbiLoadSnippet";
            this.bbiLoadSnippet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiLoadSnippet_ItemClick);
            // 
            // sendToMenu
            // 
            resources.ApplyResources(this.sendToMenu, "sendToMenu");
            this.sendToMenu.Id = 9;
            this.sendToMenu.Name = "sendToMenu";
            this.sendToMenu.GetItemData += new System.EventHandler(this.sendToMenu_GetItemData);
            // 
            // bbiDelete
            // 
            resources.ApplyResources(this.bbiDelete, "bbiDelete");
            this.bbiDelete.Id = 2;
            this.bbiDelete.ImageIndex = 7;
            this.bbiDelete.Name = "bbiDelete";
            this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDelete_ItemClick);
            // 
            // bbiRename
            // 
            resources.ApplyResources(this.bbiRename, "bbiRename");
            this.bbiRename.Id = 3;
            this.bbiRename.Name = "bbiRename";
            this.bbiRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRename_ItemClick);
            // 
            // bbiRefresh
            // 
            resources.ApplyResources(this.bbiRefresh, "bbiRefresh");
            this.bbiRefresh.Id = 5;
            this.bbiRefresh.ImageIndex = 12;
            this.bbiRefresh.Name = "bbiRefresh";
            this.bbiRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRefresh_ItemClick);
            // 
            // bciShowAll
            // 
            resources.ApplyResources(this.bciShowAll, "bciShowAll");
            this.bciShowAll.Checked = true;
            this.bciShowAll.Id = 11;
            this.bciShowAll.Name = "bciShowAll";
            this.bciShowAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bciShowAll_ItemClick);
            // 
            // bbiProperties
            // 
            resources.ApplyResources(this.bbiProperties, "bbiProperties");
            this.bbiProperties.Id = 4;
            this.bbiProperties.ImageIndex = 44;
            this.bbiProperties.Name = "bbiProperties";
            this.bbiProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiProperties_ItemClick);
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, "Images");
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiNewFolder,
            this.bbiNewSnippet,
            this.bbiDelete,
            this.bbiRename,
            this.bbiProperties,
            this.bbiRefresh,
            this.bbiSendToEditor,
            this.bbiSentToNewEditor,
            this.barButtonItem1,
            this.sendToMenu,
            this.barButtonItem2,
            this.bciShowAll,
            this.bbiImport,
            this.bbiDeleteSnippet,
            this.bbiLoadSnippet,
            this.bbiExportSnippets});
            this.barManager.MaxItemId = 20;
            // 
            // bar1
            // 
            this.bar1.BarName = "Snippets";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Right;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportSnippets),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDeleteSnippet)});
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // bbiImport
            // 
            resources.ApplyResources(this.bbiImport, "bbiImport");
            this.bbiImport.Id = 12;
            this.bbiImport.ImageIndex = 306;
            this.bbiImport.Name = "bbiImport";
            this.bbiImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiImport_ItemClick);
            // 
            // bbiExportSnippets
            // 
            resources.ApplyResources(this.bbiExportSnippets, "bbiExportSnippets");
            this.bbiExportSnippets.Id = 19;
            this.bbiExportSnippets.ImageIndex = 305;
            this.bbiExportSnippets.Name = "bbiExportSnippets";
            this.bbiExportSnippets.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExportSnippets_ItemClick);
            // 
            // bbiDeleteSnippet
            // 
            resources.ApplyResources(this.bbiDeleteSnippet, "bbiDeleteSnippet");
            this.bbiDeleteSnippet.Id = 13;
            this.bbiDeleteSnippet.ImageIndex = 7;
            this.bbiDeleteSnippet.Name = "bbiDeleteSnippet";
            this.bbiDeleteSnippet.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDeleteSnippet_ItemClick);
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
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 8;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 10;
            this.barButtonItem2.Name = "barButtonItem2";
            // 
            // treeSnippets
            // 
            this.treeSnippets.Appearance.FocusedCell.BackColor = ((System.Drawing.Color)(resources.GetObject("treeSnippets.Appearance.FocusedCell.BackColor")));
            this.treeSnippets.Appearance.FocusedCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("treeSnippets.Appearance.FocusedCell.ForeColor")));
            this.treeSnippets.Appearance.FocusedCell.Options.UseBackColor = true;
            this.treeSnippets.Appearance.FocusedCell.Options.UseForeColor = true;
            this.treeSnippets.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colSnippet});
            resources.ApplyResources(this.treeSnippets, "treeSnippets");
            this.globalImageListManager.SetGlobalImages(this.treeSnippets, "SelectImageList");
            this.helpTopicProvider.SetHelpFile(this.treeSnippets, "");
            this.helpTopicProvider.SetHelpTopic(this.treeSnippets, "");
            this.treeSnippets.KeyFieldName = "ItemID";
            this.treeSnippets.MenuManager = this.barManager;
            this.treeSnippets.Name = "treeSnippets";
            this.treeSnippets.OptionsBehavior.AllowIncrementalSearch = true;
            this.treeSnippets.OptionsBehavior.AutoNodeHeight = false;
            this.treeSnippets.OptionsBehavior.DragNodes = true;
            this.treeSnippets.OptionsBehavior.Editable = false;
            this.treeSnippets.OptionsMenu.EnableColumnMenu = false;
            this.treeSnippets.OptionsMenu.EnableFooterMenu = false;
            this.treeSnippets.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeSnippets.OptionsView.ShowColumns = false;
            this.treeSnippets.OptionsView.ShowFocusedFrame = false;
            this.treeSnippets.OptionsView.ShowHorzLines = false;
            this.treeSnippets.OptionsView.ShowIndicator = false;
            this.treeSnippets.OptionsView.ShowVertLines = false;
            this.treeSnippets.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.edSnippet});
            this.treeSnippets.ToolTipController = this.toolTip;
            this.treeSnippets.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;
            this.treeSnippets.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.treeSnippets_AfterCollapse);
            this.treeSnippets.DragOver += new System.Windows.Forms.DragEventHandler(this.treeSnippets_DragOver);
            this.treeSnippets.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.treeSnippets_AfterExpand);
            this.treeSnippets.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeSnippets_FocusedNodeChanged);
            this.treeSnippets.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.treeSnippets_BeforeDragNode);
            this.treeSnippets.DragLeave += new System.EventHandler(this.treeSnippets_DragLeave);
            this.treeSnippets.DoubleClick += new System.EventHandler(this.treeSnippets_DoubleClick);
            this.treeSnippets.HiddenEditor += new System.EventHandler(this.treeSnippets_HiddenEditor);
            this.treeSnippets.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeSnippets_DragDrop);
            // 
            // colSnippet
            // 
            resources.ApplyResources(this.colSnippet, "colSnippet");
            this.colSnippet.ColumnEdit = this.edSnippet;
            this.colSnippet.FieldName = "treeListColumn1";
            this.colSnippet.Name = "colSnippet";
            // 
            // edSnippet
            // 
            this.edSnippet.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.edSnippet.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("edSnippet.Appearance.BackColor")));
            this.edSnippet.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("edSnippet.Appearance.ForeColor")));
            this.edSnippet.Appearance.Options.UseBackColor = true;
            this.edSnippet.Appearance.Options.UseForeColor = true;
            resources.ApplyResources(this.edSnippet, "edSnippet");
            this.edSnippet.Name = "edSnippet";
            this.edSnippet.ValidateOnEnterKey = true;
            this.edSnippet.EditValueChanged += new System.EventHandler(this.edSnippet_EditValueChanged);
            this.edSnippet.Validating += new System.ComponentModel.CancelEventHandler(this.edSnippet_Validating);
            // 
            // pnlDetails
            // 
            this.pnlDetails.Controls.Add(this.pnlSnippetDetails);
            resources.ApplyResources(this.pnlDetails, "pnlDetails");
            this.helpTopicProvider.SetHelpFile(this.pnlDetails, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlDetails, "");
            this.pnlDetails.Name = "pnlDetails";
            // 
            // pnlSnippetDetails
            // 
            this.pnlSnippetDetails.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlSnippetDetails.Controls.Add(this.linkHelpURL);
            this.pnlSnippetDetails.Controls.Add(this.lblFilename);
            this.pnlSnippetDetails.Controls.Add(this.lblShortcut);
            this.pnlSnippetDetails.Controls.Add(this.labelControl2);
            this.pnlSnippetDetails.Controls.Add(this.labelControl1);
            this.pnlSnippetDetails.Controls.Add(this.memoDescription);
            resources.ApplyResources(this.pnlSnippetDetails, "pnlSnippetDetails");
            this.helpTopicProvider.SetHelpFile(this.pnlSnippetDetails, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlSnippetDetails, "");
            this.pnlSnippetDetails.Name = "pnlSnippetDetails";
            // 
            // linkHelpURL
            // 
            resources.ApplyResources(this.linkHelpURL, "linkHelpURL");
            this.linkHelpURL.BackColor = System.Drawing.Color.Transparent;
            this.globalImageListManager.SetGlobalImages(this.linkHelpURL, null);
            this.helpTopicProvider.SetHelpFile(this.linkHelpURL, "");
            this.helpTopicProvider.SetHelpTopic(this.linkHelpURL, "");
            this.linkHelpURL.Name = "linkHelpURL";
            this.linkHelpURL.TabStop = true;
            this.linkHelpURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkHelpURL_LinkClicked);
            // 
            // lblFilename
            // 
            this.helpTopicProvider.SetHelpFile(this.lblFilename, "");
            this.helpTopicProvider.SetHelpTopic(this.lblFilename, "");
            resources.ApplyResources(this.lblFilename, "lblFilename");
            this.lblFilename.Name = "lblFilename";
            // 
            // lblShortcut
            // 
            this.helpTopicProvider.SetHelpFile(this.lblShortcut, "");
            this.helpTopicProvider.SetHelpTopic(this.lblShortcut, "");
            resources.ApplyResources(this.lblShortcut, "lblShortcut");
            this.lblShortcut.Name = "lblShortcut";
            // 
            // labelControl2
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl1
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // memoDescription
            // 
            resources.ApplyResources(this.memoDescription, "memoDescription");
            this.helpTopicProvider.SetHelpFile(this.memoDescription, "");
            this.helpTopicProvider.SetHelpTopic(this.memoDescription, "");
            this.memoDescription.Name = "memoDescription";
            this.memoDescription.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.memoDescription.Properties.ReadOnly = true;
            // 
            // splitSnippets
            // 
            this.splitSnippets.AnimationDelay = 20;
            this.splitSnippets.AnimationStep = 20;
            this.splitSnippets.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.splitSnippets.ControlToHide = this.pnlDetails;
            resources.ApplyResources(this.splitSnippets, "splitSnippets");
            this.splitSnippets.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.splitSnippets, "");
            this.helpTopicProvider.SetHelpTopic(this.splitSnippets, "");
            this.splitSnippets.HotColor = System.Drawing.Color.Lavender;
            this.splitSnippets.Name = "splitSnippets";
            this.splitSnippets.TabStop = false;
            this.splitSnippets.UseAnimations = false;
            this.splitSnippets.VisualStyle = NJFLib.Controls.VisualStyles.XP;
            this.splitSnippets.SplitterStateToggled += new System.EventHandler(this.splitSnippets_SplitterStateToggled);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlHeader.Controls.Add(this.searchLabel);
            this.pnlHeader.Controls.Add(this.edFilter);
            resources.ApplyResources(this.pnlHeader, "pnlHeader");
            this.helpTopicProvider.SetHelpFile(this.pnlHeader, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlHeader, "");
            this.pnlHeader.Name = "pnlHeader";
            // 
            // searchLabel
            // 
            this.helpTopicProvider.SetHelpFile(this.searchLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.searchLabel, "");
            resources.ApplyResources(this.searchLabel, "searchLabel");
            this.searchLabel.Name = "searchLabel";
            // 
            // edFilter
            // 
            resources.ApplyResources(this.edFilter, "edFilter");
            this.helpTopicProvider.SetHelpFile(this.edFilter, "");
            this.helpTopicProvider.SetHelpTopic(this.edFilter, "");
            this.edFilter.Name = "edFilter";
            this.edFilter.Properties.ValidateOnEnterKey = true;
            this.edFilter.Validating += new System.ComponentModel.CancelEventHandler(this.edFilter_Validating);
            this.edFilter.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edFilter_KeyDown);
            // 
            // SnippetsManagerControl
            // 
            this.Controls.Add(this.treeSnippets);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.splitSnippets);
            this.Controls.Add(this.pnlDetails);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Editor\\Code_Snippets\\Code_Snippets.htm");
            this.Name = "SnippetsManagerControl";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SnippetsManagerControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.popSnippets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeSnippets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edSnippet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlDetails)).EndInit();
            this.pnlDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlSnippetDetails)).EndInit();
            this.pnlSnippetDetails.ResumeLayout(false);
            this.pnlSnippetDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.memoDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlHeader)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edFilter.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

      #region Support for Code Snippets migration

      /// <summary>
      /// Returns true when no migration is running, meaning the caller may load snippets now. When
      /// Global.SettingsMigrationPresented is set, it starts a migrator from
      /// Global.SnippetsDirectory into the editor's snippets directory (unless one is already
      /// alive) and returns false. When the flag is clear, it still returns false while an earlier
      /// migrator is alive. Done1 is subscribed when the migrator is created, so whenever a
      /// migration ends the flag is cleared and any open manager window reloads its tree.
      /// </summary>
      public static bool InitializeCodeSnippets() {
         if (Global.SettingsMigrationPresented) {
            // no need to migrate now
            if (null == snippetsMigrator || !snippetsMigrator.IsAlive) {
               snippetsMigrator = new SnippetsMigrator(Global.SnippetsDirectory, EditorSettings.Instance.SnippetsDirectory);
               snippetsMigrator.Done += new EventHandler(snippetsMigrator_Done1);
               snippetsMigrator.Start();
            }
            // The result is false here even when the migrator was already alive, so a second
            // caller also waits for it instead of loading snippets before migration ends.
            return false;
         } else {
            return null == snippetsMigrator || !snippetsMigrator.IsAlive;
         }
      }

      /// <summary>
      /// Static completion handler subscribed when the migrator is created. It disposes and drops
      /// the migrator so later IsAlive checks start fresh, reloads the tree of an open manager
      /// window if one exists, and clears Global.SettingsMigrationPresented so
      /// InitializeCodeSnippets does not start another migration.
      /// </summary>
      private static void snippetsMigrator_Done1(object sender, EventArgs e) {
         if (null != snippetsMigrator) {
            snippetsMigrator.Dispose();
            snippetsMigrator = null;
         }

         // redraw snippets
         SnippetsManagerControl ctrl = (SnippetsManagerControl)Global.MainForm.FindOpenedToolWin(typeof(SnippetsManagerControl));
         if (null != ctrl) ctrl.LoadSnippets();

         // reset Settings Migration Done Flag
         Global.SettingsMigrationPresented = false;
      }

      /// <summary>
      /// Turns each progress report into overlay text. For a file item the text names the folder
      /// that contains the file, not the file itself: a source of C:\S\SQL\a.snippet gives
      /// GetDirectoryName C:\S\SQL and then GetFileName SQL. For a folder item it names the last
      /// path segment of the source.
      /// </summary>
      private void snippetsMigrator_ProgressChanged(object sender, ProgressChangedEventArgs e) {
         MigrationItem mi = e.UserState as MigrationItem;

         string status = null;
         if (mi.IsFile) {
            string file = Path.GetFileName(Path.GetDirectoryName(mi.Source));
            status = Global.GetString(this.GetType(), "Copying files... '{0}'", file);
         } else {
            string folder = Path.GetFileName(mi.Source);
            status = Global.GetString(this.GetType(), "Creating folder '{0}'", folder);
         }
         migrationProgress.UpdateProgress(e.ProgressPercentage, status);
      }

      /// <summary>
      /// Instance completion handler added in SnippetsManagerControl_Load. It removes the overlay,
      /// re-enables the control, then runs updateSettings, which reloads only if the snippets
      /// directory differs from the one last loaded.
      /// </summary>
      private void snippetsMigrator_Done2(object sender, EventArgs e) {
         migrationProgress.Dispose();
         migrationProgress = null;
         this.Enabled = true;

         updateSettings();
      }

      /// <summary>
      /// On load, either fills the tree at once through updateSettings or, while a migration runs,
      /// blocks the control behind a progress overlay and hooks this instance to the static
      /// migrator's progress and Done events.
      /// </summary>
      private void SnippetsManagerControl_Load(object sender, EventArgs e) {
         if (!InitializeCodeSnippets()) {
            // block any interactions of user with this control
            this.Enabled = false;
            migrationProgress = new SnippetsMigrationProgressControl();
            // The overlay is parented to this control and docked to fill it, and BringToFront
            // places it above the tree and panels.
            migrationProgress.Parent = this;
            migrationProgress.BringToFront();
            migrationProgress.Dock = DockStyle.Fill;
            migrationProgress.Title = Global.GetString(this.GetType(), "Migrating code snippets");

            // These handlers attach to whichever migrator InitializeCodeSnippets just started or
            // found still alive.
            snippetsMigrator.ProgressChanged += new ProgressChangedEventHandler(snippetsMigrator_ProgressChanged);
            snippetsMigrator.Done += new EventHandler(snippetsMigrator_Done2);
            // further on, just wait for this operation to complete

         } else {
            updateSettings();
         }
      }
      #endregion

      #region Settings

      /// <summary>
      /// Settings callback; it reloads the tree only when the snippets directory setting has
      /// changed.
      /// </summary>
      public void SettingsChanged(object sender, EventArgs args) {
         updateSettings();
      }

      /// <summary>
      /// Reverting settings leaves the tree as it is.
      /// </summary>
      public void RevertSettings(object sender, EventArgs args) {
      }

      /// <summary>
      /// Compares the current directory setting with the cached snippetsDirectory. The cache is
      /// updated only after LoadSnippets returns, so if loading throws the cache stays unchanged
      /// and the next call tries again.
      /// </summary>
      private void updateSettings() {
         // if Snippet folder changed...
         if (EditorSettings.Instance.SnippetsDirectory != snippetsDirectory) {
            LoadSnippets();
            snippetsDirectory = EditorSettings.Instance.SnippetsDirectory;
         }
      }
      #endregion
      #region Private Methods
      /// <summary>
      /// Rebuilds the entire tree inside BeginUnboundLoad/EndUnboundLoad, and the finally block
      /// ends the batch even if loading throws. One root is made for each distinct snippet folder
      /// of the known editor languages, named by the folder's last path segment. Root folders are
      /// always added; the filter applies only to their contents.
      /// </summary>
      private void LoadSnippets() {
         try {
            treeSnippets.BeginUnboundLoad();
            treeSnippets.Nodes.Clear();
            // load all snippets for defined languages...
            foreach (SyntaxLanguage lang in EditorLanguages.GetLanguages()) {
               CodeSnippetFolder folder = null;
               // Languages whose Tag is not a LanguageKey, or whose key has no snippet folder, get
               // no root.
               EditorLanguages.LanguageKey knownLang = lang.Tag as EditorLanguages.LanguageKey;
               if (knownLang != null) {
                  folder = knownLang.CodeSnippetFolder;
               }
               if (folder != null) {
                  string folderName = Path.GetFileName(folder.Path);
                  bool exists = false;
                  // A root with the same display text already exists when an earlier language used
                  // a folder with the same last segment; the later folder is then skipped
                  // entirely, not merged.
                  foreach (TreeListNode node in treeSnippets.Nodes) {
                     if (node.ParentNode == null && node.GetDisplayText(0) == folderName) {
                        exists = true;
                        break;
                     }
                  }
                  if (!exists) {
                     TreeListNode parent = treeSnippets.AppendNode(new object[] { folderName }, null);
                     parent.Tag = folder;
                     // Root and subfolder nodes use image 162; the expand and collapse handlers
                     // switch it to 163 and back.
                     parent.ImageIndex = 162;
                     parent.SelectImageIndex = 162;
                     LoadCodeSnippetFolder(parent, folder);
                     // Expanding after the children are loaded leaves every language root open
                     // after each reload.
                     parent.Expanded = true;
                  }
               }
            }

            // Additional setup for shared folder
            CodeSnippetFolder cf = null;
            // The shared directory is added only when it is set, non-empty and not the same string
            // as Global.SnippetsDirectory. The comparison is ordinal and case-sensitive, so a path
            // that differs only in case is still added.
            if (Global.Settings.SnippetsShareDirectory != null && Global.Settings.SnippetsShareDirectory.Length > 0 &&
                 !(Global.Settings.SnippetsShareDirectory.Equals(Global.SnippetsDirectory))) {
               // Any failure while building the shared root, such as an invalid path, is
               // swallowed, and the tree is left without that root.
               try {
                  DirectoryInfo dirInfo = new DirectoryInfo(Global.Settings.SnippetsShareDirectory);
                  cf = new CodeSnippetFolder(dirInfo.Name, dirInfo.FullName);
                  TreeListNode sharedParent = treeSnippets.AppendNode(new object[] { dirInfo.Name },
                        null);
                  sharedParent.Tag = cf;
                  // The shared root uses image 463 instead of 162; SetNodeVisibility recognises it
                  // by its directory name.
                  sharedParent.ImageIndex = 463;
                  sharedParent.SelectImageIndex = 463;
                  LoadCodeSnippetFolder(sharedParent, cf);
                  sharedParent.Expanded = true;

               } catch {
               }

            }
         } finally {
            treeSnippets.EndUnboundLoad();
         }
         // With a filter active every node is expanded, so matches deep in the tree are visible
         // without opening folders by hand.
         if (FilterText.Length > 0) ExpandAll(true);

         // Check for analytics app.
         if (MapValidation.IsAnalystsApp()) {
            // Check for current connection. If there's a current connection,
            // Depending on the connection type, we will hide/display the folders.
            if (Global.CurrentConnection != null) {
               SetNodeVisibility();
            }
         }
      }
       
       /// <summary>
       /// Shows or hides the top level folders depending on the current
       /// connection. Also called from IConnectionEventSink.ConnectionChangedHandler.
       /// </summary>
      private void SetNodeVisibility() {
         // Check for the show all sinppets option. If the user choose to disable
         // the show all snippets, we will display the folders based on the settings.
         if (Global.CurrentConnection != null && (!bciShowAll.Checked)) {
            // Get the sql type from current connection.
            string sqlType = Global.CurrentConnection.SqlType.ToLower();
            // Loop through the nodes and display the folders based on connection type.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeSnippets.Nodes) {
               // if the connection type is Local Storage (SQLite), we will display
               // only localstorage folder. This is for Local Storage Documents application only.
               if (Global.CurrentConnection.Provider.Type == "Local Storage") {
                  // Only root nodes are visited, because treeSnippets.Nodes holds the top level;
                  // child visibility is never changed here. Matching is a lowercase substring
                  // test: with SqlType MySQL, a root whose lowercased text contains mysql stays
                  // visible and the others are hidden. An empty SqlType matches every root,
                  // because every string contains the empty string.
                  if (node.GetDisplayText(0).ToLower().Contains("localstorage"))
                     node.Visible = true;
                  else
                     node.Visible = false;
               } else {
                  if (node.GetDisplayText(0).ToLower().Contains(sqlType))
                     node.Visible = true;
                  else
                     node.Visible = false;
               }
               // Always display shared folder.
               try {
                  // Get the shared folder.
                  DirectoryInfo dirInfo = new DirectoryInfo(Global.Settings.SnippetsShareDirectory);
                  // This runs after the language test, so the shared root is forced visible even
                  // when its name does not contain the type. A null share setting makes the
                  // DirectoryInfo constructor throw; the empty catch absorbs it and leaves the
                  // node as the test above set it.
                  if (node.GetDisplayText(0).ToLower().Equals(dirInfo.Name.ToLower()))
                     node.Visible = true;
               } catch {
               }
            }
         } else {
            // We show all the snippets folders.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeSnippets.Nodes) {
               // Reached when there is no connection or the show-all item is checked.
               node.Visible = true;
            }
         }
      }

      /// <summary>
      /// Recursive walk that adds snippet nodes before subfolder nodes, so within any folder the
      /// snippets come first. A subfolder is added only if MeetsFilter accepts it, which with a
      /// filter active means some descendant snippet matches; its children are then loaded under
      /// the new node.
      /// </summary>
      private void LoadCodeSnippetFolder(TreeListNode parentNode, CodeSnippetFolder folder) {
         foreach (CodeSnippet snippet in folder.CodeSnippets) {
            if (MeetsFilter(snippet)) {
               AddCodeSnippetNode(parentNode, snippet);
            }
         }
         foreach (CodeSnippetFolder childFolder in folder.ChildFolders) {
            if (MeetsFilter(childFolder)) {
               TreeListNode node = AddCodeSnippetFolderNode(parentNode, childFolder);
               LoadCodeSnippetFolder(node, childFolder);
            }
         }
      }

      /// <summary>
      /// Creates a snippet node labelled by SnippetDisplayName, with the snippet as Tag. It also
      /// replaces an {INSTALLDIR} placeholder in HelpUrl with the application directory; this
      /// changes the model object itself, so later reloads find no placeholder and skip the
      /// replacement.
      /// </summary>
      private TreeListNode AddCodeSnippetNode(TreeListNode parentNode, CodeSnippet snippet) {
         TreeListNode result = treeSnippets.AppendNode(new object[] { SnippetDisplayName(snippet) }, parentNode);
         result.Tag = snippet;
         result.ImageIndex = 299;
         result.SelectImageIndex = 299;

         if (snippet.HelpUrl != null && snippet.HelpUrl.Contains("{INSTALLDIR}")) {
            snippet.HelpUrl = snippet.HelpUrl.Replace("{INSTALLDIR}", Global.ApplicationDirectory);
         }

         return result;
      }

      /// <summary>
      /// A non-empty Title is used; otherwise the file name of SourceFile, so a snippet with no
      /// title at C:\S\x.snippet shows as x.snippet.
      /// </summary>
      private string SnippetDisplayName(CodeSnippet snippet) {
         if (snippet.Title != null && snippet.Title.Length > 0) {
            return snippet.Title;
         }
         return Path.GetFileName(snippet.SourceFile);
      }

      /// <summary>
      /// Adds a folder node labelled with the model's Name, not its path, and stores the folder as
      /// Tag.
      /// </summary>
      private TreeListNode AddCodeSnippetFolderNode(TreeListNode parentNode, CodeSnippetFolder folder) {
         TreeListNode result = treeSnippets.AppendNode(new object[] { folder.Name }, parentNode);
         result.Tag = folder;
         result.ImageIndex = 162;
         result.SelectImageIndex = 162;
         return result;
      }
      #endregion
      #region Treelist Events
      /// <summary>
      /// Switches the node image on expand; the collapse handler restores 162.
      /// </summary>
      private void treeSnippets_AfterExpand(object sender, NodeEventArgs e) {
         e.Node.ImageIndex = 163;
         e.Node.SelectImageIndex = 163;
      }

      private void treeSnippets_AfterCollapse(object sender, NodeEventArgs e) {
         e.Node.ImageIndex = 162;
         e.Node.SelectImageIndex = 162;
      }

      /// <summary>
      /// Hooked to the tooltip controller but leaves the event arguments untouched.
      /// </summary>
      private void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e) {
      }
      #endregion
      #region Drag and Drop
      /// <summary>
      /// The details panel is shown only while a snippet node is focused; a folder, a root or no
      /// focused node hides it.
      /// </summary>
      private void treeSnippets_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
         pnlSnippetDetails.Visible = NodeIsCodeSnippet(e.Node);
         if (pnlSnippetDetails.Visible) RefreshDetailsPanel(NodeAsCodeSnippet(e.Node));
      }

      /// <summary>
      /// Fills the details panel from a snippet. The help link keeps its URL in Tag for
      /// linkHelpURL_LinkClicked. When HelpUrl is empty the link is hidden and its Tag keeps the
      /// previous value, which cannot be reached through the hidden link.
      /// </summary>
      private void RefreshDetailsPanel(CodeSnippet snippet) {
         lblFilename.Text = Path.GetFileName(snippet.SourceFile);
         lblShortcut.Text = snippet.Shortcut;
         memoDescription.Text = snippet.Description;
         if (!string.IsNullOrEmpty(snippet.HelpUrl)) {
            toolTip.SetToolTip(linkHelpURL, snippet.HelpUrl);
            linkHelpURL.Tag = snippet.HelpUrl;
            linkHelpURL.Visible = true;
         } else {
            linkHelpURL.Visible = false;
         }
      }

      /// <summary>
      /// Opens the stored help URL in the built-in browser. A {0} found after the first character
      /// is filled with the focused snippet's title: help?topic={0} with title Select opens
      /// help?topic=Select. A {0} at index 0 is not treated as a placeholder, and the URL opens
      /// unchanged.
      /// </summary>
      private void linkHelpURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
         string url = (string)linkHelpURL.Tag;
         if (url.Length > 0) {
            if (url.IndexOf("{0}") > 0) {
               BrowserForm.Open(string.Format(url, NodeAsCodeSnippet(FocusedNode).Title));
            } else {
               BrowserForm.Open(url);
            }
         }
      }

		/// <summary>
		/// Walks up from node through its parents and returns true when ancestor is node itself or
		/// any node above it. For example, dropping folder A onto A's grandchild finds A on the way
		/// up. A null node gives false.
		/// </summary>
		private static bool NodeIsSelfOrDescendant(TreeListNode node, TreeListNode ancestor) {
			for (TreeListNode n = node; n != null; n = n.ParentNode) {
				if (n == ancestor) return true;
			}
			return false;
		}

		/// <summary>
		/// Reads the tree node being dragged within this tree; data from elsewhere, such as a file
		/// drop, yields null.
		/// </summary>
		private static TreeListNode GetDragNode(IDataObject data) {
			return data.GetData(typeof (TreeListNode)) as TreeListNode;
		}

		/// <summary>
		/// Root nodes (level 0) cannot be dragged, so the language and shared roots stay in place.
		/// </summary>
		private void treeSnippets_BeforeDragNode(object sender, BeforeDragNodeEventArgs e) {
			e.CanDrag = e.Node.Level > 0;
		}

		/// <summary>
		/// Allows a move only onto a folder node that is not the source's current parent and not
		/// the source itself or one of its descendants. Anything else shows no drop effect,
		/// including empty space, where the hit node is null.
		/// </summary>
		private void treeSnippets_DragOver(object sender, DragEventArgs e) {
			Point p = treeSnippets.PointToClient(new Point(e.X, e.Y));

			TreeListNode sourceNode = GetDragNode(e.Data);
			TreeListNode targetNode = treeSnippets.CalcHitInfo(p).Node;

			if (sourceNode == null) {
				e.Effect = DragDropEffects.None;
			} else if (targetNode != sourceNode.ParentNode && NodeIsCodeSnippetFolder(targetNode) && !NodeIsSelfOrDescendant(targetNode, sourceNode)) {
				e.Effect = DragDropEffects.Move;
			} else {
				e.Effect = DragDropEffects.None;
			}
		}

      /// <summary>
      /// Refuses the drop when the target already has a child with the same name, compared
      /// case-insensitively as file or folder names. Otherwise it moves the item on disk and in the
      /// model through PerformSnippetMove.
      /// </summary>
      private void treeSnippets_DragDrop(object sender, DragEventArgs e) {
         // Locate the drop position
         Point p = treeSnippets.PointToClient(new Point(e.X, e.Y));

         TreeListNode sourceNode = GetDragNode(e.Data);
			TreeListNode targetNode = treeSnippets.CalcHitInfo(p).Node;

			if (DuplicateSnippetExists(targetNode, sourceNode)) {
				e.Effect = DragDropEffects.None;
			} else if (PerformSnippetMove(targetNode, sourceNode)) {
				e.Effect = DragDropEffects.Move;
			} else {
				e.Effect = DragDropEffects.None;
			}
      }

      /// <summary>
      /// When the mouse leaves the tree with the left button down and a snippet focused, a second
      /// drag starts that carries the snippet's file path as FileDrop data with the Copy effect, so
      /// the file can be dropped on targets outside the tree.
      /// </summary>
      private void treeSnippets_DragLeave(object sender, EventArgs e) {
			if (MouseButtons == MouseButtons.Left && NodeIsCodeSnippet(FocusedNode)) {
				CodeSnippet snippet = NodeAsCodeSnippet(FocusedNode);
				string[] files = new string[] { snippet.SourceFile };
				treeSnippets.DoDragDrop(new DataObject(DataFormats.FileDrop, files), DragDropEffects.Copy);
			}
      }

		/// <summary>
		/// Case-insensitive name-clash test among parentNode's direct children, where each name is
		/// a folder's Name or a snippet's file name. For example, Select.snippet clashes with an
		/// existing select.SNIPPET, and a folder with that name counts as a clash too.
		/// </summary>
		private static bool DuplicateSnippetExists(TreeListNode parentNode, TreeListNode node) {
			string nodeName = NodeSnippetName(node);
			foreach (TreeListNode sibling in parentNode.Nodes) {
				// Check to see if a node already exists with the same name
				if (nodeName.Equals(NodeSnippetName(sibling), StringComparison.CurrentCultureIgnoreCase)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Same test for a model snippet that is not yet in the tree, named by the file name of its
		/// SourceFile.
		/// </summary>
		private static bool DuplicateSnippetExists(TreeListNode parentNode, CodeSnippet snippet) {
			string snippetName = CodeSnippetName(snippet);
			foreach (TreeListNode sibling in parentNode.Nodes) {
				// Check to see if a node already exists with the same name
				if (snippetName.Equals(NodeSnippetName(sibling), StringComparison.CurrentCultureIgnoreCase)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Folder nodes are named by the model's Name; every other node is treated as a snippet and
		/// named by its source file name.
		/// </summary>
		private static string NodeSnippetName(TreeListNode node) {
			if (node.Tag is CodeSnippetFolder) {
				return ((CodeSnippetFolder)node.Tag).Name;
			}
			return Path.GetFileName((node.Tag as CodeSnippet).SourceFile);
		}

		private static string CodeSnippetName(CodeSnippet snippet) {
			return Path.GetFileName(snippet.SourceFile);
		}

		/// <summary>
		/// Moves a snippet file or a folder directory into the target folder; when the target is a
		/// snippet, its parent folder is used. The disk move comes first, so if File.Move or
		/// Directory.Move throws, the model lists stay unchanged. After the move, the source
		/// object's path is updated and the object is moved from the old folder's list to the new
		/// one. Returns false when the source is neither kind of node.
		/// </summary>
		private bool PerformSnippetMove(TreeListNode targetNode, TreeListNode sourceNode) {
			if (NodeIsCodeSnippet(sourceNode)) {
				CodeSnippet sourceSnippet = NodeAsCodeSnippet(sourceNode);
				CodeSnippetFolder sourceFolder = NodeAsCodeSnippetFolder(sourceNode.ParentNode);
				CodeSnippetFolder targetFolder;
				if (NodeIsCodeSnippetFolder(targetNode)) {
					targetFolder = NodeAsCodeSnippetFolder(targetNode);
				} else {
					targetFolder = NodeAsCodeSnippetFolder(targetNode.ParentNode);
				}
				// The file keeps its name: moving C:\S\A\x.snippet into folder C:\S\B gives
				// C:\S\B\x.snippet.
				string targetFile = Path.Combine(targetFolder.Path, Path.GetFileName(sourceSnippet.SourceFile));
				File.Move(sourceSnippet.SourceFile, targetFile);
				sourceSnippet.SourceFile = targetFile;
				sourceFolder.CodeSnippets.Remove(sourceSnippet);
				targetFolder.CodeSnippets.Add(sourceSnippet);
				return true;
			}
			if (NodeIsCodeSnippetFolder(sourceNode)) {
				CodeSnippetFolder sourceFolder = NodeAsCodeSnippetFolder(sourceNode);
				CodeSnippetFolder parentFolder = NodeAsCodeSnippetFolder(sourceNode.ParentNode);
				CodeSnippetFolder targetFolder;
				if (NodeIsCodeSnippetFolder(targetNode)) {
					targetFolder = NodeAsCodeSnippetFolder(targetNode);
				} else {
					targetFolder = NodeAsCodeSnippetFolder(targetNode.ParentNode);
				}
				string targetPath = Path.Combine(targetFolder.Path, Path.GetFileName(sourceFolder.Path));
				Directory.Move(sourceFolder.Path, targetPath);
				sourceFolder.Path = targetPath;
				// Descendant snippets and folders still hold paths under the old location until
				// this call rebases them.
				UpdateCodeSnippetFolderPath(sourceFolder, targetPath);
				parentFolder.ChildFolders.Remove(sourceFolder);
				targetFolder.ChildFolders.Add(sourceFolder);
				return true;
			}
			return false;

		}

		/// <summary>
		/// Rebases every descendant onto folder.Path, which the caller must already have set to the
		/// new location; the path argument itself is not read. Each snippet keeps its file name
		/// under folder.Path, and each child folder is placed under it and recursed into. For
		/// example, after A\X becomes B\X, A\X\Y\s.snippet becomes B\X\Y\s.snippet.
		/// </summary>
		private void UpdateCodeSnippetFolderPath(CodeSnippetFolder folder, string path) {
			foreach (CodeSnippet snippet in folder.CodeSnippets) {
				snippet.SourceFile = Path.Combine(folder.Path, Path.GetFileName(snippet.SourceFile));
			}
			foreach (CodeSnippetFolder childFolder in folder.ChildFolders) {
				childFolder.Path = Path.Combine(folder.Path, Path.GetFileName(childFolder.Path));
				UpdateCodeSnippetFolderPath(childFolder, childFolder.Path);
			}
		}

		/// <summary>
		/// A double-click inserts the focused snippet into the current editor; on a folder it does
		/// nothing.
		/// </summary>
		private void treeSnippets_DoubleClick(object sender, EventArgs e) {
			OpenFocusedNodeInEditor();
		}
		#endregion
		#region Event Handlers
		/// <summary>
		/// Shorthand for the tree's focused node; setting it changes which node the tree has
		/// focused.
		/// </summary>
		private TreeListNode FocusedNode {
			get { return treeSnippets.FocusedNode; }
			set { treeSnippets.FocusedNode = value; }
		}

		private static bool NodeIsCodeSnippet(TreeListNode node) {
			return node != null && node.Tag is CodeSnippet;
		}

		/// <summary>
		/// Throws a plain Exception for folders or null, so callers either test NodeIsCodeSnippet
		/// first or rely on an enclosing catch.
		/// </summary>
		private static CodeSnippet NodeAsCodeSnippet(TreeListNode node) {
			if (NodeIsCodeSnippet(node)) {
				return (CodeSnippet)node.Tag;
			}
			throw new Exception("Node does not contain a CodeSnippet");
		}

		private static bool NodeIsCodeSnippetFolder(TreeListNode node) {
			return node != null && node.Tag is CodeSnippetFolder;
		}

		/// <summary>
		/// Same contract for folders. A root's ParentNode is null, so asking for a root's parent
		/// folder throws.
		/// </summary>
		private static CodeSnippetFolder NodeAsCodeSnippetFolder(TreeListNode node) {
			if (NodeIsCodeSnippetFolder(node)) {
				return (CodeSnippetFolder)node.Tag;
			}
			throw new Exception("Node does not contain a CodeSnippetFolder");
		}

		/// <summary>
		/// A node's language is the display text of its root: the language folder's last path
		/// segment, or the shared directory's name. A null node gives an empty string.
		/// </summary>
		private string NodeCodeLanguage(TreeListNode node)
		{
			if (node == null)
			{
				return String.Empty;
			}
			while (node.ParentNode != null)
			{
				node = node.ParentNode;
			}
			return node.GetDisplayText(colSnippet);
		}
		#endregion
		#region Toolbar Commands
		/// <summary>
		/// Sets up the context menu each time it opens. New folder and new snippet are enabled and
		/// shown only when MapResolver.CheckEntry returns true for the add-snippet action, and are
		/// hidden otherwise. Delete and rename need a non-root node, while properties and Send To
		/// need a snippet node. The show-all check appears only in the analysts application and is
		/// enabled only when there is a current connection.
		/// </summary>
		private void popSnippets_BeforePopup(object sender, CancelEventArgs e) {
			bool isUnlicensed = MapResolver.CheckEntry("Action:CodeSnippetsAddSnippet:ShowCodeSnippetsAddSnippet");

			bbiNewFolder.Enabled = isUnlicensed;
			bbiNewSnippet.Enabled = isUnlicensed;

			// Hide for unlicensed instead of disabled
			if (!bbiNewSnippet.Enabled) {
				bbiNewFolder.Visibility = BarItemVisibility.Never;
				bbiNewSnippet.Visibility = BarItemVisibility.Never;
			}
			else {
				bbiNewFolder.Visibility = BarItemVisibility.Always;
				bbiNewSnippet.Visibility = BarItemVisibility.Always;
			}

			bool hasNode = FocusedNode != null;
			// Level > 0 keeps roots from being deleted or renamed through this menu; CanRename
			// reports the rename state last set here.
			bbiDelete.Enabled = hasNode && FocusedNode.Level > 0;
			bbiRename.Enabled = hasNode && FocusedNode.Level > 0;
			bbiProperties.Enabled = hasNode && NodeIsCodeSnippet(FocusedNode);

			sendToMenu.Enabled = hasNode && NodeIsCodeSnippet(FocusedNode);

            if (MapValidation.IsAnalystsApp()) {
               bciShowAll.Visibility = BarItemVisibility.Always;
               bciShowAll.Enabled = Global.CurrentConnection != null;
            } else {
               bciShowAll.Visibility = BarItemVisibility.Never;
            }

         }

		private void bbiNewFolder_ItemClick(object sender, ItemClickEventArgs e) {
			AddNewSnippetFolder();
		}

		private void bbiNewSnippet_ItemClick(object sender, ItemClickEventArgs e) {
			AddNewSnippet();
		}

		private void bbiDelete_ItemClick(object sender, ItemClickEventArgs e) {
			DeleteFocusedNode();
		}

		private void bbiRename_ItemClick(object sender, ItemClickEventArgs e) {
			// Entering rename mode opens the in-place editor on the focused node; the rename
			// itself happens in treeSnippets_HiddenEditor.
			RenameMode = true;
		}

		private void bbiProperties_ItemClick(object sender, ItemClickEventArgs e) {
			EditPropertiesNode(FocusedNode);
		}

		private void bbiRefresh_ItemClick(object sender, ItemClickEventArgs e) {
			DoRefresh();
		}

		/// <summary>
		/// Creates a snippet in the focused folder, or next to the focused snippet; nothing happens
		/// without a focused node. It reserves a unique file, builds an empty snippet in the root's
		/// language, adds it to the folder model, and writes its XML over the reserved file. It
		/// then adds and focuses the node and sets Tag, so the rename that follows applies a
		/// default title and shortcut and opens the property editor.
		/// </summary>
		private void AddNewSnippet() {
			if (FocusedNode != null) {
				TreeListNode parentNode;
				CodeSnippetFolder parentFolder;
				if (NodeIsCodeSnippetFolder(FocusedNode)) {
					parentNode = FocusedNode;
					parentFolder = NodeAsCodeSnippetFolder(FocusedNode);
				} else {
					parentNode = FocusedNode.ParentNode;
					parentFolder = NodeAsCodeSnippetFolder(FocusedNode.ParentNode);
				}
				// The file is created on disk here, before the snippet exists, so the name is
				// claimed even if a later step throws.
				string file = ReserveNewSnippetFile(parentFolder.Path);
				string codeLang = NodeCodeLanguage(FocusedNode);
				CodeSnippet snippet = new CodeSnippet("", codeLang, "");
				parentFolder.CodeSnippets.Add(snippet);
				snippet.SourceFile = file;
				snippet.SaveToXml(file);
				TreeListNode node = AddCodeSnippetNode(parentNode, snippet);
				FocusedNode = node;
				// A non-null Tag is the marker treeSnippets_HiddenEditor looks for;
				// EditPropertiesNode clears it.
				snippet.Tag = true; // ShowPropertiesWithNewSnippet;
				// Rename mode has to come after focusing the new node, because the editor opens on
				// FocusedNode.
				RenameMode = true;
				EditorLanguages.RefreshCodeSnippetFolders(codeLang);
			}
		}

		/// <summary>
		/// Picks the first free name among New Snippet.snippet and New Snippet (2).snippet through
		/// New Snippet (1000).snippet, and creates it as an empty file. If the base name and (2)
		/// already exist, the loop stops with newNum 3. If every name through 1000 exists, newNum
		/// ends at 1001 and the method throws.
		/// </summary>
		private static string ReserveNewSnippetFile(string path) {
			string result = Path.Combine(path, "New Snippet.snippet");
			if (File.Exists(result)) {
				int newNum = 2;
				do {
					result = Path.Combine(path, string.Format("New Snippet ({0}).snippet", newNum));
					if (!File.Exists(result)) break;
					newNum++;
				} while (newNum <= 1000);
				if (newNum > 1000) {
					throw new Exception("Endless recursion detected in ReserveNewSnippetFile");
				}
			}
			// Closing the stream at once leaves a zero-length file that only reserves the name;
			// AddNewSnippet writes the XML into it.
			FileStream stream = File.Create(result);
			stream.Close();
			return result;
		}

		/// <summary>
		/// Creates a uniquely named directory in the focused folder, or next to the focused
		/// snippet, adds it to the model and the tree, focuses it, and opens the rename editor.
		/// </summary>
		private void AddNewSnippetFolder() {
			if (FocusedNode != null) {
				TreeListNode parentNode;
				CodeSnippetFolder parentFolder;
				if (NodeIsCodeSnippetFolder(FocusedNode)) {
					parentNode = FocusedNode;
					parentFolder = NodeAsCodeSnippetFolder(FocusedNode);
				} else {
					parentNode = FocusedNode.ParentNode;
					parentFolder = NodeAsCodeSnippetFolder(FocusedNode.ParentNode);
				}
				string path = ReserveNewSnippetFolder(parentFolder.Path);
				CodeSnippetFolder folder = new CodeSnippetFolder(Path.GetFileName(path), path);
				parentFolder.ChildFolders.Add(folder);
				TreeListNode node = AddCodeSnippetFolderNode(parentNode, folder);
				FocusedNode = node;
				RenameMode = true;
			}
		}

		/// <summary>
		/// Same numbering as ReserveNewSnippetFile, applied to directories: New Folder, then New
		/// Folder (2) through (1000), throwing when all are taken.
		/// </summary>
		private static string ReserveNewSnippetFolder(string path) {
			string result = Path.Combine(path, "New Folder");
			if (Directory.Exists(result)) {
				int newNum = 2;
				do {
					result = Path.Combine(path, string.Format("New Folder ({0})", newNum));
					if (!Directory.Exists(result)) break;
					newNum++;
				} while (newNum <= 1000);
				if (newNum > 1000) {
					throw new Exception("Endless recursion detected in ReserveNewSnippetFolder");
				}
			}
			Directory.CreateDirectory(result);
			return result;
		}

		/// <summary>
		/// Deletes the focused snippet file or folder after confirmation. A snippet file is read
		/// again first. When it holds more than one definition, the whole file is deleted and the
		/// parent folder's model and nodes are rebuilt, because one file backs several nodes.
		/// Otherwise only the file, its model entry and its node are removed. Errors in the snippet
		/// branch are shown as warnings, and folder deletion needs a Yes to the three-button
		/// prompt.
		/// </summary>
		private void DeleteFocusedNode() {
			CodeSnippet[] cs;
			if (NodeIsCodeSnippet(FocusedNode)) {
				try {
					cs = CodeSnippet.LoadFromXml(NodeAsCodeSnippet(FocusedNode).SourceFile);
					if (cs.Length > 1) {
						if (
							 ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.YesNo, SystemIcons.Question,
							 Global.GetString(typeof(SnippetsManagerControl),
							 "Confirmation"),
							 Global.GetString(typeof(SnippetsManagerControl),
							 "Snippet file contains multiple definitions. Delete all?")) == DialogResult.Yes) {
							// A failed delete stops here and leaves the model and tree unchanged.
							try {
								File.Delete(NodeAsCodeSnippet(FocusedNode).SourceFile);
							}
							catch (Exception ex) {
								ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(SnippetsManagerControl), Global.ApplicationTitle), Global.GetString(typeof(SnippetsManagerControl), ex.Message));
								return;
							}

							CodeSnippetFolder snippetsDir = NodeAsCodeSnippetFolder(FocusedNode.ParentNode);
							foreach (CodeSnippet c in cs) {
								snippetsDir.CodeSnippets.Remove(c);
							}

							// The folder model is refreshed and the parent node's children are
							// cleared and reloaded, rather than removed one by one, because every
							// node of the deleted file has to go.
							snippetsDir.Refresh();
							TreeListNode node = FocusedNode.ParentNode;
							FocusedNode.ParentNode.Nodes.Clear();
							LoadCodeSnippetFolder(node, snippetsDir);
							FocusedNode = node;
						}
					} else {
						if (
							 ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.YesNo, SystemIcons.Question,
							 Global.GetString(typeof(SnippetsManagerControl),
							 "Confirmation"),
							 Global.GetString(typeof(SnippetsManagerControl),
							 "Delete the selected Snippet file?")) == DialogResult.Yes) {
							CodeSnippet snippet = NodeAsCodeSnippet(FocusedNode);
							CodeSnippetFolder parentFolder = NodeAsCodeSnippetFolder(FocusedNode.ParentNode);
							string parentLang = NodeCodeLanguage(FocusedNode);
							File.Delete(snippet.SourceFile);
							parentFolder.CodeSnippets.Remove(snippet);
							TreeListNode node = FocusedNode;
							// Focus moves to the parent before the node is removed, so a removed
							// node is never the focused one.
							FocusedNode = node.ParentNode;
							treeSnippets.Nodes.Remove(node);
							EditorLanguages.RefreshCodeSnippetFolders(parentLang);
						}
					}
				}
				catch (Exception ex) {
					ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(SnippetsManagerControl), Global.ApplicationTitle), Global.GetString(typeof(SnippetsManagerControl), ex.Message));
				}
			} else if (NodeIsCodeSnippetFolder(FocusedNode) &&
				  ConfirmationForm.Show(Confirmations.DeleteCodeSnippetFolder, ConfirmationButtons.YesNoCancel, SystemIcons.Question,
					   Global.GetString(typeof(SnippetsManagerControl),
					   "Confirmation"),
					   Global.GetString(typeof(SnippetsManagerControl),
					   "Delete the selected Snippet folder and all children?")) == DialogResult.Yes) {

				// For a focused root, the parent lookup below throws before the directory is
				// touched, because a root has no parent folder.
				CodeSnippetFolder folder = NodeAsCodeSnippetFolder(FocusedNode);
				CodeSnippetFolder parentFolder = NodeAsCodeSnippetFolder(FocusedNode.ParentNode);
				string parentLang = NodeCodeLanguage(FocusedNode);
				// The true flag deletes every file and subfolder beneath the folder.
				Directory.Delete(folder.Path, true);
				parentFolder.ChildFolders.Remove(folder);
				TreeListNode node = FocusedNode;
				FocusedNode = node.ParentNode;
				treeSnippets.Nodes.Remove(node);
				EditorLanguages.RefreshCodeSnippetFolders(parentLang);
			}
		}

		#endregion
		#region Rename Mode
		/// <summary>
		/// True while the in-place editor is open for renaming; changed only through RenameMode.
		/// </summary>
		private bool renameMode = false;
		/// <summary>
		/// Last text typed in the editor, captured by edSnippet_EditValueChanged.
		/// </summary>
		private string newName;
		/// <summary>
		/// Set when the editor text changes and cleared after each close, so closing the editor
		/// without typing renames nothing.
		/// </summary>
		private bool nameChanged;

		/// <summary>
		/// Setting the current value again does nothing. Turning it on makes the tree editable and
		/// shows the focus frame. For a snippet it also replaces the cell text with the file-name
		/// part of the title, or of the source path when the title is empty (C:\S\New
		/// Snippet.snippet gives New Snippet.snippet), before opening the editor. Turning it off
		/// reverses the options and closes the editor.
		/// </summary>
		private bool RenameMode {
			get { return renameMode; }
			set {
				if (value == renameMode) return;
				if (value) {
					treeSnippets.OptionsBehavior.Editable = true;
					treeSnippets.OptionsView.ShowFocusedFrame = true;
					if (NodeIsCodeSnippet(FocusedNode)) {
						string title = NodeAsCodeSnippet(FocusedNode).Title;
						if (string.IsNullOrEmpty(title)) title = NodeAsCodeSnippet(FocusedNode).SourceFile;
						FocusedNode.SetValue(colSnippet, Path.GetFileName(title));
					}
					treeSnippets.ShowEditor();
				} else {
					treeSnippets.OptionsBehavior.Editable = false;
					treeSnippets.OptionsView.ShowFocusedFrame = false;
					treeSnippets.CloseEditor();
				}
				renameMode = value;
			}
		}

		private void edSnippet_EditValueChanged(object sender, EventArgs e) {
			newName = (sender as TextEdit).Text;
			nameChanged = true;
		}

		/// <summary>
		/// Runs whenever the in-place editor closes. It leaves rename mode and applies a changed,
		/// non-empty name. Then, if the snippet still carries the marker set by AddNewSnippet, it
		/// sets the title and shortcut to the file name without extension and opens the property
		/// editor, which clears the marker.
		/// </summary>
		private void treeSnippets_HiddenEditor(object sender, EventArgs e) {
			RenameMode = false;
			// nameChanged is tested first, so newName is not read when nothing was typed.
			if (nameChanged && newName.Length > 0) {
				RenameSnippetNode(FocusedNode, newName);
			}
			nameChanged = false;
			if (NodeIsCodeSnippet(FocusedNode) && (NodeAsCodeSnippet(FocusedNode).Tag != null)) {
				CodeSnippet snippet = NodeAsCodeSnippet(FocusedNode);
				// assign default properties
				string snippetKey = Path.GetFileNameWithoutExtension(snippet.SourceFile);
				snippet.Title = snippetKey;
				snippet.Shortcut = snippetKey;
				// and invoke editor
				EditPropertiesNode(FocusedNode);
			}

		}

		/// <summary>
		/// Renames on disk and in the model. For a snippet, .snippet is appended unless it is
		/// already present in any case (Foo becomes Foo.snippet, Foo.SNIPPET stays), and the file
		/// moves within its folder. Title and shortcut become the typed name and the XML is
		/// rewritten. Paths that are equal ignoring case count as unchanged, so a case-only rename
		/// changes nothing on disk. An existing target shows a duplicate message, invalid
		/// characters silently skip the move, and the node text is refreshed in every case.
		/// </summary>
		private void RenameSnippetNode(TreeListNode node, string newName) {
			if (NodeIsCodeSnippet(node)) {
				CodeSnippet snippet = NodeAsCodeSnippet(node);
				string codeLang = NodeCodeLanguage(FocusedNode);
				string newFile = newName;
				if (String.Compare(Path.GetExtension(newFile), ".snippet", true) != 0) {
					newFile += ".snippet";
				}
				newFile = Path.Combine(Path.GetDirectoryName(snippet.SourceFile), newFile);
				if (String.Compare(newFile, snippet.SourceFile, true) != 0) {
					if (File.Exists(newFile)) {
						ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Exclamation,
							 Global.GetString(typeof(SnippetsManagerControl),
							 "Duplicate Entry"),
							 Global.GetString(typeof(SnippetsManagerControl),
							 "A file named '{0}' already exists", newName));
					} else {
						if (!ContainsInvalidFileNameChars(Path.GetFileName(newFile))) {
							File.Move(snippet.SourceFile, newFile);
							snippet.SourceFile = newFile;
							snippet.Title = newName;
							snippet.Shortcut = newName;
							snippet.SaveToXml(snippet.SourceFile);
						}
					}
					// Runs whenever the target path differed, whether or not the move happened.
					EditorLanguages.ResetCodeSnippetsFolder();
				}
				node.SetValue(colSnippet, SnippetDisplayName(snippet));
				EditorLanguages.RefreshCodeSnippetFolders(codeLang);
			} else {
				// Folder branch: the new path is a sibling of the old one. On success, Path and
				// Name change and descendants are rebased. The node shows the last segment of
				// whatever Path now holds, so a skipped move shows the old name again.
				CodeSnippetFolder folder = NodeAsCodeSnippetFolder(node);
				string codeLang = NodeCodeLanguage(FocusedNode);
				string newPath = Path.Combine(Path.GetDirectoryName(folder.Path), newName);
				if (String.Compare(newPath, folder.Path, true) != 0) {
					if (Directory.Exists(newPath)) {
						ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Exclamation,
							 Global.GetString(typeof(SnippetsManagerControl),
							 "Duplicate Entry"),
							 Global.GetString(typeof(SnippetsManagerControl),
							 "A folder named '{0}' already exists", newName));
					} else {
						if (!ContainsInvalidPathChars(newPath)) {
							Directory.Move(folder.Path, newPath);
							folder.Path = newPath;
							folder.Name = newName;
							UpdateCodeSnippetFolderPath(folder, newPath);
						}
					}
					node.SetValue(colSnippet, Path.GetFileName(folder.Path));
					EditorLanguages.RefreshCodeSnippetFolders(codeLang);
				}
			}
		}

		/// <summary>
		/// Opens the snippet property editor non-modally, with RefreshSnippet as its callback, and
		/// clears the new-snippet marker so the default properties are applied only once.
		/// </summary>
		private void EditPropertiesNode(TreeListNode node) {
			if (NodeIsCodeSnippet(node)) {
				CodeSnippet snippet = NodeAsCodeSnippet(node);
				SnippetPropertyEditor ctrl = new
					 SnippetPropertyEditor(snippet, new RefreshSnippetDelegate(RefreshSnippet));
				ctrl.Show();
				snippet.Tag = null;
			}
		}

		/// <summary>
		/// Callback from the property editor; it updates the node text and details panel only if
		/// that snippet is still the focused node.
		/// </summary>
		private void RefreshSnippet(CodeSnippet snippet) {
			if (NodeIsCodeSnippet(FocusedNode) && NodeAsCodeSnippet(FocusedNode) == snippet) {
				FocusedNode.SetValue(colSnippet, SnippetDisplayName(snippet));
				RefreshDetailsPanel(snippet);
			}
		}

		#endregion
		#region Filtering
		/// <summary>
		/// Filter text with surrounding whitespace removed, so a filter of only spaces counts as
		/// empty.
		/// </summary>
		private string FilterText {
			get { return edFilter.Text.Trim(); }
		}

		/// <summary>
		/// A snippet passes when the filter is empty, or when the filter is found
		/// case-insensitively in its title, description or any keyword; for example, the filter
		/// join matches the title Inner Join. Title must not be null here, while Description may
		/// be.
		/// </summary>
		private bool MeetsFilter(CodeSnippet snippet) {
			if (FilterText.Length == 0) return true;
			if (snippet.Title.IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) > -1) return true;
			if (!string.IsNullOrEmpty(snippet.Description) &&
			  snippet.Description.IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) > -1) return true;
			for (int i = 0; i < snippet.Keywords.Count; i++) {
				if (snippet.Keywords[i].IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) > -1) return true;
			}
			return false;
		}

      /// <summary>
      /// Accepts a folder when any snippet or subfolder at any depth passes, or when the filter is
      /// empty, so with a filter active folders without matches are left out. A folder named
      /// exactly Advanced Analytics whose parent path contains SQL (LocalStorage) is rejected
      /// unless analytics is licensed, even with an empty filter.
      /// </summary>
      private bool MeetsFilter(CodeSnippetFolder folder)
      {
         
         if (!MapValidation.AnalyticsLicensed && folder.Name.Equals("Advanced Analytics") && Directory.GetParent(folder.Path).ToString().Contains("SQL (LocalStorage)"))
            return false;

         foreach (CodeSnippet snippet in folder.CodeSnippets)
         {
            if (MeetsFilter(snippet)) return true;
         }
         foreach (CodeSnippetFolder childFolder in folder.ChildFolders)
         {
            if (MeetsFilter(childFolder)) return true;
         }
         if (FilterText.Length == 0) return true;
         return false;
      }

		/// <summary>
		/// Reloads only when the text was edited, so leaving the box unchanged does not rebuild the
		/// tree.
		/// </summary>
		private void edFilter_Validating(object sender, CancelEventArgs e) {
			if (edFilter.IsModified) {
				LoadSnippets();
			}
		}

		/// <summary>
		/// Enter moves focus to the tree; leaving the box raises Validating, which reloads if the
		/// text changed. Marking the key handled stops further processing of Enter.
		/// </summary>
		private void edFilter_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Return) {
				treeSnippets.Focus();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Applies the expand or collapse state to every node through the tree's node iterator.
		/// </summary>
		private void ExpandAll(bool expanded) {
			TreeListOperation op = new ExpandAllOperation(expanded);
			treeSnippets.NodesIterator.DoOperation(op);
		}

		/// <summary>
		/// Node operation that sets Expanded only on nodes whose state differs from the requested
		/// one.
		/// </summary>
		private sealed class ExpandAllOperation :
			 TreeListOperation {
			private bool expanded;

			public ExpandAllOperation(bool expanded) {
				this.expanded = expanded;
			}

			public override void Execute(TreeListNode node) {
				if (node.Expanded != expanded) {
					node.Expanded = expanded;
				}
			}
		}
		#endregion
		#region Validation

		/// <summary>
		/// When the splitter is reopened with a snippet focused, the details panel is filled again
		/// from that snippet.
		/// </summary>
		private void splitSnippets_SplitterStateToggled(object sender, EventArgs e) {
			if (!splitSnippets.IsCollapsed && NodeIsCodeSnippet(FocusedNode)) {
				RefreshDetailsPanel(NodeAsCodeSnippet(FocusedNode));
			}
		}

		/// <summary>
		/// Keeps the in-place editor open by cancelling when the text is blank or contains
		/// characters not allowed in a file name (for snippets) or a path (for folders). With no
		/// focused node, nothing is checked.
		/// </summary>
		private void edSnippet_Validating(object sender, CancelEventArgs e) {
			bool hasInvalidChars = false;
			if (FocusedNode != null) {
				string text = (sender as TextEdit).Text;
				if (text.Trim().Length == 0) {
					hasInvalidChars = true;
				} else {
					if (NodeIsCodeSnippet(FocusedNode)) {
						hasInvalidChars = ContainsInvalidFileNameChars(text);
					} else {
						hasInvalidChars = ContainsInvalidPathChars(text);
					}
				}
			}
			e.Cancel = hasInvalidChars;
		}

		/// <summary>
		/// True when any character from Path.GetInvalidPathChars appears in the text.
		/// </summary>
		private static bool ContainsInvalidPathChars(string path) {
			char[] invalids = Path.GetInvalidPathChars();
			foreach (char ch in invalids) {
				if (path.IndexOf(ch) > -1) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when any character from Path.GetInvalidFileNameChars appears; that set includes
		/// directory separators, so a snippet name cannot carry a folder path.
		/// </summary>
		private static bool ContainsInvalidFileNameChars(string path) {
			char[] invalids = Path.GetInvalidFileNameChars();
			foreach (char ch in invalids) {
				if (path.IndexOf(ch) > -1) {
					return true;
				}
			}
			return false;
		}

		#endregion
		#region IEditControl Members

		/// <summary>
		/// Edit commands this window supports: only close, refresh and print report true.
		/// </summary>
		public bool CanCut { get { return false; } }
		public bool CanCopy { get { return false; } }
		public bool CanPaste { get { return false; } }
		public bool CanDelete { get { return false; } }
		public bool CanSaveFile { get { return false; } }
		public bool CanSaveFileAs { get { return false; } }
		public bool CanClose { get { return true; } }
		public bool CanUndo { get { return false; } }
		public bool CanRedo { get { return false; } }
		public bool CanFind { get { return false; } }
		public bool CanReplace { get { return false; } }
		public bool CanRefresh { get { return true; } }
		public bool CanSelectAll { get { return false; } }
		public bool CanPrint { get { return true; } }

		/// <summary>
		/// Follows the rename item's enabled state as last set when the context menu opened.
		/// </summary>
		public bool CanRename { get { return bbiRename.Enabled; } }

		public bool IsModified { get { return false; } }
		public bool Passthrough { get { return false; } }
		public string FilterForSave { get { return null; } }
		public string FileName { get { return null; } }

		public void UpdateStatus() { }
		public void DoCut() { }
		public void DoCopy() { }
		public void DoPaste() { }
		public void DoDelete() { }

	   /// <summary>
	   /// Calls the rename menu handler with null arguments, which it does not read.
	   /// </summary>
	   public void DoRename()
	   {
	      bbiRename_ItemClick(null, null);
	   }

       public void DoFileOpen(string file) { }
		public void DoFileSave(string file) { }
		public void DoFileSaveAs(string file) { }
		public void DoUndo() { }
		public void DoRedo() { }
		public void DoFind() { }
		public void DoFindNext() { }
		public void DoReplace() { }

	   /// <summary>
	   /// Refreshes the language snippet folders before rebuilding the tree from them.
	   /// </summary>
	   public void DoRefresh()
	   {
	      EditorLanguages.RefreshCodeSnippetFolders();
         LoadSnippets();
	   }

	   public void DoSelectAll() { }

	   /// <summary>
	   /// Prints the tree itself; the prompt flag is not used, and print preview calls this method
	   /// too.
	   /// </summary>
	   public void DoPrint(bool prompt)
	   {
	      PrintServices.PrintDevExPrintable(treeSnippets);
	   }

      public void DoPrintPreview()
      {
         DoPrint(true);
      }

      /// <summary>
      /// No PrintDocument is offered; printing goes through DoPrint.
      /// </summary>
      public System.Drawing.Printing.PrintDocument GetPrintDocument()
      {
         return null;
      }

      /// <summary>
      /// Handlers are kept in the component's Events list under the static key rather than in a
      /// delegate field.
      /// </summary>
      public event EventHandler StatusChanged
      {
         add { Events.AddHandler(statusChangedEvent, value); }
         remove { Events.RemoveHandler(statusChangedEvent, value); }
      }
		#endregion

        private void bbiSendToEditor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            OpenFocusedNodeInEditor();
        }

      private void bbiSentToNewEditor_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
         OpenFocusedNodeInNewEditor();
      }

      /// <summary>
      /// Inserts the focused snippet into the document returned by SqlDocument.GetSqlDocument when
      /// that document is an EditorForm, then focuses its editor. Folder nodes and other document
      /// kinds are ignored.
      /// </summary>
      private void OpenFocusedNodeInEditor() {
         if (this.FocusedNode != null && NodeIsCodeSnippet(FocusedNode)) {
            ISqlDocument doc = SqlDocument.GetSqlDocument();
            EditorForm editorForm = doc as EditorForm;
            if (editorForm != null) {
               editorForm.InsertSnippet(NodeAsCodeSnippet(FocusedNode));
               editorForm.Editor.Focus();
            }
         }
      }

      /// <summary>
      /// Same as OpenFocusedNodeInEditor, but uses a document from SqlDocument.NewSqlDocument.
      /// </summary>
      private void OpenFocusedNodeInNewEditor() {
         if (this.FocusedNode != null && NodeIsCodeSnippet(FocusedNode)) {
            ISqlDocument doc = SqlDocument.NewSqlDocument();
            EditorForm editorForm = doc as EditorForm;
            if (editorForm != null) {
               editorForm.InsertSnippet(NodeAsCodeSnippet(FocusedNode));
               editorForm.Editor.Focus();
            }
         }
      }

      void IConnectionEventSink.ConnectionCreatedHandler(object sender, ConnectionEventArgs e) {}

      /// <summary>
      /// In the analysts application, reapplies root visibility when the current connection changes
      /// and one is present.
      /// </summary>
      void IConnectionEventSink.ConnectionChangedHandler(object sender, ConnectionEventArgs e) {
         if (MapValidation.IsAnalystsApp()) {
            if (Global.CurrentConnection != null) {
               SetNodeVisibility();
            }
         }
      }

      void IConnectionEventSink.ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e) {}

      void IConnectionEventSink.ConnectionClosedHandler(object sender, ConnectionEventArgs e) {
         // Display all snippets when there is no connection.
         if (MapValidation.IsAnalystsApp()) {
            // Check for current connection. If there is no current connection,
            // We shall show all folders.
            if (Global.CurrentConnection == null) {
               // All roots become visible once no connection remains, regardless of bciShowAll.
               foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in treeSnippets.Nodes) {
                  node.Visible = true;
               }
            }
         }
      }

      void IConnectionEventSink.ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e) {}

      #region SendToMenu
      /// <summary>
      /// Passes the focused snippet's file path to SendToMenu along with the clicked item's
      /// arguments.
      /// </summary>
      private void sendToMenu_Click(object sender, ItemClickEventArgs e) {
         if (FocusedNode != null && NodeIsCodeSnippet(FocusedNode)) {
            CodeSnippet snippet = NodeAsCodeSnippet(FocusedNode);
            SendToMenu.Send(snippet.SourceFile, e);
         }
      }

      /// <summary>
      /// Rebuilds the Send To submenu each time its items are requested, wiring every item to
      /// sendToMenu_Click.
      /// </summary>
      private void sendToMenu_GetItemData(object sender, EventArgs e) {
         SendToMenu.RenderMenu(this.sendToMenu, new SendToMenu.SendToItemClick(sendToMenu_Click));
      }
      #endregion

      /// <summary>
      /// Saves the check state to settings and reapplies root visibility at once.
      /// </summary>
      private void bciShowAll_ItemClick(object sender, ItemClickEventArgs e)
      {
         
         Global.Settings.ShowAllSnippets = bciShowAll.Checked;
         SetNodeVisibility();
      }

		private void bbiImport_ItemClick(object sender, ItemClickEventArgs e) {
			OpenSnippet();
		}

		/// <summary>
		/// Lets the user pick several files and imports them one at a time into the focused folder.
		/// </summary>
		private void OpenSnippet() {
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Filter = "Snippet Files (.snippet)|*.snippet" + "|All Files (*.*)|*.*";
			openFileDialog.Multiselect = true;
			openFileDialog.Title = "Select Snippet File(s)";
			DialogResult result = openFileDialog.ShowDialog();
			if (result == DialogResult.OK) {
				foreach (string file in openFileDialog.FileNames) {
					ImportSnippet(file);
				}
			}
		}

      /// <summary>
		/// Add a new snippet based on imported file.
		/// </summary>
		/// <param name="file"></param>
		private void ImportSnippet(string file) {
				// Copies an external snippet file into the focused folder, or into the focused
				// snippet's folder. Every definition in the file must pass the current filter, or
				// a warning is shown and the import stops; a file with no definitions is rejected
				// too. The copy is skipped with a warning when a child of the folder node has the
				// same name as the first definition's source file, and File.Copy throws
				// IOException if the destination already exists.
				if (FocusedNode != null) {
					TreeListNode parentNode;
					CodeSnippetFolder parentFolder;
					if (NodeIsCodeSnippetFolder(FocusedNode)) {
						parentNode = FocusedNode;
						parentFolder = NodeAsCodeSnippetFolder(FocusedNode);
					} else {
						parentNode = FocusedNode.ParentNode;
						parentFolder = NodeAsCodeSnippetFolder(FocusedNode.ParentNode);
					}
					if (parentNode != null) {
                  CodeSnippet[] cs = CodeSnippet.LoadFromXml(file);
                  bool error = false;
                  if (cs.Length > 0) {
                     // cycle through all codesnippets within this file and check
                     foreach (CodeSnippet c in cs) {

                        // With an empty filter every definition passes; with a filter active, one
                        // definition that does not match blocks the whole file.
                        if (!MeetsFilter(c)) {
                           ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(SnippetsManagerControl), Global.ApplicationTitle), Global.GetString(typeof(SnippetsManagerControl), String.Format("File: {0} does not contain valid snippet ({1})", file, c.Title)));
                           error = true;
                           return;
                        }
                     }

                  } else {
                     ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(SnippetsManagerControl), Global.ApplicationTitle), Global.GetString(typeof(SnippetsManagerControl), String.Format("File: {0} does not contain valid snippet", file)));
                     error = true;
                  }

                  if (!error) {
                     // The copy keeps the original file name.
                     string destination = Path.Combine(parentFolder.Path, Path.GetFileName(file));

                     if (!DuplicateSnippetExists(parentNode, cs[0])) {
                        try {
                           System.IO.File.Copy(file, destination);
                        }
                        catch (System.IO.IOException ex) {
                           ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(SnippetsManagerControl), Global.ApplicationTitle), Global.GetString(typeof(SnippetsManagerControl), ex.Message));
                           return;
                        }
                        // reload the file since it is now imported
                        cs = CodeSnippet.LoadFromXml(destination);
                        // add a snippet info for each snippet file found within file
                        foreach (CodeSnippet c in cs) {
                           // Nodes are built from definitions reloaded from the copy, so their
                           // SourceFile points into the snippets folder.
                           AddCodeSnippetNode(parentNode, c);
                        }
                     } else {
                        ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Warning, Global.GetString(typeof(SnippetsManagerControl), Global.ApplicationTitle), Global.GetString(typeof(SnippetsManagerControl), String.Format("File \"{0}\" already exists.  Please select another file.", Path.GetFileName(file))));
                     }
                  }
					}
				}
		}

      private void bbiDeleteSnippet_ItemClick(object sender, ItemClickEventArgs e)
      {
         DeleteFocusedNode();
      }

      private void bbiLoadSnippet_ItemClick(object sender, ItemClickEventArgs e)
      {
         OpenSnippet();
      }

      private void bbiExportSnippets_ItemClick(object sender, ItemClickEventArgs e)
      {
         ExportSnippets();
      }
      /// <summary>
      /// Asks for a destination folder, starting at the desktop, then copies the configured
      /// snippets directory there in the background. If the dialog is cancelled, or an export is
      /// already running, nothing more happens. While the export runs, the control is disabled
      /// under the shared progress overlay, which snippetsExporter_Done removes.
      /// </summary>
      private void ExportSnippets() {
         string destination = String.Empty;
         FolderBrowserDialog folderbrowserdialog = new FolderBrowserDialog();
         folderbrowserdialog.Description = "Select the destination to export snippets to.";
         folderbrowserdialog.ShowNewFolderButton = true;
         folderbrowserdialog.RootFolder = Environment.SpecialFolder.Desktop;
         DialogResult result = folderbrowserdialog.ShowDialog();
         if (result == DialogResult.OK) {
            destination = folderbrowserdialog.SelectedPath;

         } else {
            return;
         }



         if (null == snippetsExporter || !snippetsExporter.IsAlive) {
            string source = EditorSettings.Instance.SnippetsDirectory;
            snippetsExporter = new SnippetsExporter(source, destination);
            snippetsExporter.Done += new EventHandler(snippetsExporter_Done);

            this.Enabled = false;

            // An overlay left from an earlier operation is reused; otherwise a new one is created.
            if (null == migrationProgress) {
               migrationProgress = new SnippetsMigrationProgressControl();
            }
               migrationProgress.Parent = this;
               migrationProgress.BringToFront();
               migrationProgress.Dock = DockStyle.Fill;
               migrationProgress.Title = Global.GetString(this.GetType(), "Exporting code snippets");

            snippetsExporter.ProgressChanged += new ProgressChangedEventHandler(snippetsExporter_ProgressChanged);
            // Done and ProgressChanged are both hooked before Start, so events from the start of
            // the export reach this control.
            snippetsExporter.Start();
         }
      }

      /// <summary>
      /// Shows the file name of each item's target path in the overlay.
      /// </summary>
      private void snippetsExporter_ProgressChanged(object sender, ProgressChangedEventArgs e) {
         SnippetsExportItem mi = e.UserState as SnippetsExportItem;

         string status = null;

            string file = Path.GetFileName(mi.Target);
            status = Global.GetString(this.GetType(), "Exporting file... '{0}'", file);

         migrationProgress.UpdateProgress(e.ProgressPercentage, status);
      }

      /// <summary>
      /// Disposes the exporter and the overlay, then re-enables the control; the next export
      /// creates a fresh exporter.
      /// </summary>
      private void snippetsExporter_Done(object sender, EventArgs e) {
         if (null != snippetsExporter) {
            snippetsExporter.Dispose();
            snippetsExporter = null;
         }
         if (null != migrationProgress) {
            migrationProgress.Dispose();
            migrationProgress = null;
         }
         this.Enabled = true;
      }
   }   
}
