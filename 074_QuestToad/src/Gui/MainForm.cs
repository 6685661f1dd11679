/*
 * Builds the main window's menu, tool and status bars, popup menus and docked tabbed documents,
 * and routes each item, popup and view event to a handler method of this form.
 */
#region

using System;
using System.Windows.Forms;
using DevExpress.XtraBars;

#endregion

namespace Quest.Toad.Gui
{
    public sealed partial class MainForm : BaseForm, IMainForm, Quest.Toad.Notification.IConnectionEventSink, Quest.Toad.ActionManagement.IActionExtensible, Quest.Toad.ActionManagement.IActionConnection, Quest.Toad.Notification.IConnectionHierarchyEventSink, Quest.Toad.Notification.ISettingsEventSink, Quest.Toad.Notification.ILazyIdleEventSink, Quest.Toad.ActionManagement.IContextSimpleExtensible, Quest.Toad.ActionManagement.IUIInvocationPoint, Quest.Toad.Notification.IDocumentGroupEventSink, System.Windows.Forms.IMessageFilter
    {
        /// <summary>
        /// BeginInit/EndInit calls and a suspended layout wrap the setup so that components apply
        /// interdependent settings together, after every property is assigned.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.statusBar = new DevExpress.XtraBars.Bar();
            this.autoCommitItem = new DevExpress.XtraBars.BarSubItem();
            this.autoCommitOnItem = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.autoCommitOffItem = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.autoCommitDocumentItem = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiCommit = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiRollback = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.messageItem = new DevExpress.XtraBars.BarStaticItem();
            this.progressItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgress = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.currentConnectionItem = new DevExpress.XtraBars.BarSubItem();
            this.menuBar = new DevExpress.XtraBars.Bar();
            this.fileMenu = new DevExpress.XtraBars.BarSubItem();
            this.newItem = new DevExpress.XtraBars.BarSubItem();
            this.closeConnectionButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.disconnectAllButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.closeButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.openFileButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.saveFileButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.saveFileAsButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.saveAllButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.sendToMenu = new DevExpress.XtraBars.BarSubItem();
            this.barStaticSendToText = new DevExpress.XtraBars.BarStaticItem();
            this.PageSetupBUtton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.printPreviewButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.printButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.recentFilesButton = new DevExpress.XtraBars.BarSubItem();
            this.exitButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.editMenu = new DevExpress.XtraBars.BarSubItem();
            this.undoButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.redoButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.cutButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.copyButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.pasteButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.deleteButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiRename = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.selectAllButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.FindReplaceSubMenu = new DevExpress.XtraBars.BarSubItem();
            this.findButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.findNextButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.findInFilesButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.viewMenu = new DevExpress.XtraBars.BarSubItem();
            this.refreshButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowMenu = new DevExpress.XtraBars.BarSubItem();
            this.bbiNewHorizontalGroup = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiNewVerticalGroup = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiCombineTabGroups = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.closeAllDocumentsButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiNextWindow = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiPreviousWindow = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton1 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton2 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton3 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton4 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton5 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton6 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton7 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton8 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton9 = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.windowButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.helpMenu = new DevExpress.XtraBars.BarSubItem();
            this.bbiToadStudioHelp = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiHelpContents = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiHelpIndex = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.barButtonAuthorize = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.aboutButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiSearchEdit = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemSearch = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.editBar = new DevExpress.XtraBars.Bar();
            this.fileBar = new DevExpress.XtraBars.Bar();
            this.printNowButton = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.barDocumentGroup = new DevExpress.XtraBars.Bar();
            this.barCheckItemOverview = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemUnderstand = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemQuery = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemReport = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemAutomate = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckItemTools = new DevExpress.XtraBars.BarCheckItem();
            this.connectionBar = new DevExpress.XtraBars.Bar();
            this.bbiShowConnectionsDialog = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.openConnectionsBarEditItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCurrentConnection = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.dockManager = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.bbiCopyFullPath = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiOpenContainingFolder = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbSendToProjectManager = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiFileProperties = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiDockDocked = new DevExpress.XtraBars.BarCheckItem();
            this.bbiDockDocument = new DevExpress.XtraBars.BarCheckItem();
            this.bbiDockFloating = new DevExpress.XtraBars.BarCheckItem();
            this.bbiDockAutoHide = new DevExpress.XtraBars.BarCheckItem();
            this.bbiDockHide = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiCloseOtherTabs = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiRenameTab = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbiReconnectTo = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbNewDiagram = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbNewBrowser = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbQueryBuilder = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbNewEditor = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.bbNewAutomation = new Quest.Toad.ActionManagement.BarButtonItemAdv();
            this.repositoryItemIndeterminedProgress = new DevExpress.XtraEditors.Repository.RepositoryItemMarqueeProgressBar();
            this.popupMenuTabs = new DevExpress.XtraBars.PopupMenu(this.components);
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.shortcutProvider = new Quest.Toad.Shortcuts.ShortcutProvider(this.components);
            this.hideMessageTimer = new System.Windows.Forms.Timer(this.components);
            this.popupMenuDock = new DevExpress.XtraBars.PopupMenu(this.components);
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.formPosition = new Quest.Toad.Gui.FormPosition.FormPosition(this.components);
            this.documentManager = new DevExpress.XtraBars.Docking2010.DocumentManager(this.components);
            this.mainTabbedView = new DevExpress.XtraBars.Docking2010.Views.Tabbed.TabbedView(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCurrentConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemIndeterminedProgress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTabs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.formPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.documentManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainTabbedView)).BeginInit();
            this.SuspendLayout();
            //
            // toolTip
            //
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            this.toolTip.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(this.toolTip_BeforeShow);
            //
            // barManager
            //
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.statusBar,
            this.menuBar,
            this.editBar,
            this.fileBar,
            this.barDocumentGroup,
            this.connectionBar});
            this.barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories1"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories2"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories3"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories4"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories5"))),
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories6")))});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.DockManager = this.dockManager;
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, new string[] {
            "Images"});
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.fileMenu,
            this.exitButton,
            this.windowMenu,
            this.bbiToadStudioHelp,
            this.bbiHelpContents,
            this.bbiHelpIndex,
            this.aboutButton,
            this.helpMenu,
            this.editMenu,
            this.undoButton,
            this.redoButton,
            this.copyButton,
            this.cutButton,
            this.pasteButton,
            this.deleteButton,
            this.FindReplaceSubMenu,
            this.findButton,
            this.PageSetupBUtton,
            this.printPreviewButton,
            this.printNowButton,
            this.printButton,
            this.openFileButton,
            this.saveFileButton,
            this.saveFileAsButton,
            this.findNextButton,
            this.findInFilesButton,
            this.selectAllButton,
            this.windowButton1,
            this.windowButton2,
            this.windowButton3,
            this.windowButton4,
            this.windowButton5,
            this.windowButton6,
            this.windowButton7,
            this.windowButton8,
            this.windowButton9,
            this.windowButton,
            this.saveAllButton,
            this.closeConnectionButton,
            this.disconnectAllButton,
            this.recentFilesButton,
            this.messageItem,
            this.currentConnectionItem,
            this.refreshButton,
            this.viewMenu,
            this.closeAllDocumentsButton,
            this.autoCommitItem,
            this.bbiNewVerticalGroup,
            this.bbiNewHorizontalGroup,
            this.bbiNextWindow,
            this.barButtonAuthorize,
            this.bbiCombineTabGroups,
            this.autoCommitOnItem,
            this.autoCommitOffItem,
            this.bbiCopyFullPath,
            this.bbiOpenContainingFolder,
            this.bbSendToProjectManager,
            this.bbiFileProperties,
            this.bbiDockDocked,
            this.bbiDockDocument,
            this.bbiDockFloating,
            this.bbiDockAutoHide,
            this.bbiDockHide,
            this.closeButton,
            this.bbiSearchEdit,
            this.barCheckItemOverview,
            this.barCheckItemUnderstand,
            this.barCheckItemQuery,
            this.barCheckItemReport,
            this.barCheckItemAutomate,
            this.barCheckItemTools,
            this.bbiPreviousWindow,
            this.sendToMenu,
            this.openConnectionsBarEditItem,
            this.bbiShowConnectionsDialog,
            this.bbiCommit,
            this.bbiRollback,
            this.progressItem,
            this.autoCommitDocumentItem,
            this.bbiCloseOtherTabs,
            this.newItem,
            this.bbiRenameTab,
            this.bbiRename,
            this.bbiReconnectTo,
            this.bbNewDiagram,
            this.bbNewBrowser,
            this.bbQueryBuilder,
            this.bbNewEditor,
            this.bbNewAutomation,
            this.barStaticSendToText});
            this.barManager.MainMenu = this.menuBar;
            this.barManager.MaxItemId = 140;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSearch,
            this.repositoryItemIndeterminedProgress,
            this.repositoryItemProgress,
            this.repositoryItemCurrentConnection});
            this.barManager.ShowFullMenus = true;
            this.barManager.ShowFullMenusAfterDelay = false;
            this.barManager.StatusBar = this.statusBar;
            this.barManager.ToolTipController = this.toolTip;
            this.barManager.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager_QueryShowPopupMenu);
            this.barManager.ShowToolbarsContextMenu += new DevExpress.XtraBars.ShowToolbarsContextMenuEventHandler(this.barManager_ShowToolbarsContextMenu);
            this.barManager.CreateCustomizationForm += new DevExpress.XtraBars.CreateCustomizationFormEventHandler(this.barManager_CreateCustomizationForm);
            this.barManager.ShortcutItemClick += new DevExpress.XtraBars.ShortcutItemClickEventHandler(this.barManager_ShortcutItemClick);
            //
            // statusBar
            //
            this.statusBar.BarName = "Statusbar";
            this.statusBar.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.statusBar.DockCol = 0;
            this.statusBar.DockRow = 0;
            this.statusBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.statusBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.autoCommitItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCommit),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRollback),
            new DevExpress.XtraBars.LinkPersistInfo(this.messageItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.progressItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.currentConnectionItem)});
            this.statusBar.OptionsBar.AllowQuickCustomization = false;
            this.statusBar.OptionsBar.DisableCustomization = true;
            this.statusBar.OptionsBar.DrawDragBorder = false;
            this.statusBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.statusBar, "statusBar");
            //
            // autoCommitItem
            //
            resources.ApplyResources(this.autoCommitItem, "autoCommitItem");
            this.autoCommitItem.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.autoCommitItem.Id = 68;
            this.autoCommitItem.ImageIndex = 749;
            this.autoCommitItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.autoCommitOnItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.autoCommitOffItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.autoCommitDocumentItem, true)});
            this.autoCommitItem.Name = "autoCommitItem";
            this.autoCommitItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.shortcutProvider.SetShortcutName(this.autoCommitItem, null);
            this.autoCommitItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            //
            // autoCommitOnItem
            //
            resources.ApplyResources(this.autoCommitOnItem, "autoCommitOnItem");
            this.autoCommitOnItem.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.autoCommitOnItem.Id = 76;
            this.autoCommitOnItem.ImageIndex = 749;
            this.autoCommitOnItem.Name = "autoCommitOnItem";
            this.shortcutProvider.SetShortcutName(this.autoCommitOnItem, null);
            this.autoCommitOnItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.autoCommitOnItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.autoCommitOnItem_ItemClick);
            //
            // autoCommitOffItem
            //
            resources.ApplyResources(this.autoCommitOffItem, "autoCommitOffItem");
            this.autoCommitOffItem.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.autoCommitOffItem.Id = 77;
            this.autoCommitOffItem.ImageIndex = 748;
            this.autoCommitOffItem.Name = "autoCommitOffItem";
            this.shortcutProvider.SetShortcutName(this.autoCommitOffItem, null);
            this.autoCommitOffItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.autoCommitOffItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.autoCommitOffItem_ItemClick);
            //
            // autoCommitDocumentItem
            //
            resources.ApplyResources(this.autoCommitDocumentItem, "autoCommitDocumentItem");
            this.autoCommitDocumentItem.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.autoCommitDocumentItem.Id = 128;
            this.autoCommitDocumentItem.ImageIndex = 22;
            this.autoCommitDocumentItem.Name = "autoCommitDocumentItem";
            this.shortcutProvider.SetShortcutName(this.autoCommitDocumentItem, null);
            this.autoCommitDocumentItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.autoCommitDocumentItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.autoCommitDocumentItem_ItemClick);
            //
            // bbiCommit
            //
            resources.ApplyResources(this.bbiCommit, "bbiCommit");
            this.bbiCommit.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.bbiCommit.Id = 125;
            this.bbiCommit.ImageIndex = 172;
            this.bbiCommit.MergeOrder = ((short)(1020));
            this.bbiCommit.Name = "bbiCommit";
            this.shortcutProvider.SetShortcutName(this.bbiCommit, "Connection.Commit");
            this.bbiCommit.Tag = "Connection";
            this.bbiCommit.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiCommit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCommit_ItemClick);
            //
            // bbiRollback
            //
            resources.ApplyResources(this.bbiRollback, "bbiRollback");
            this.bbiRollback.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.bbiRollback.Id = 126;
            this.bbiRollback.ImageIndex = 173;
            this.bbiRollback.MergeOrder = ((short)(1030));
            this.bbiRollback.Name = "bbiRollback";
            this.shortcutProvider.SetShortcutName(this.bbiRollback, "Connection.Rollback");
            this.bbiRollback.Tag = "Connection";
            this.bbiRollback.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiRollback.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRollback_ItemClick);
            //
            // messageItem
            //
            this.messageItem.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.messageItem.Id = 52;
            this.messageItem.MergeOrder = ((short)(100));
            this.messageItem.Name = "messageItem";
            this.messageItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.shortcutProvider.SetShortcutName(this.messageItem, null);
            this.messageItem.TextAlignment = System.Drawing.StringAlignment.Near;
            this.messageItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            resources.ApplyResources(this.messageItem, "messageItem");
            this.messageItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.messageItem_ItemClick);
            //
            // progressItem
            //
            this.progressItem.CanOpenEdit = false;
            this.progressItem.Edit = this.repositoryItemProgress;
            this.progressItem.EditValue = "";
            this.progressItem.Id = 127;
            this.progressItem.MergeOrder = ((short)(190));
            this.progressItem.Name = "progressItem";
            this.shortcutProvider.SetShortcutName(this.progressItem, null);
            this.progressItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            resources.ApplyResources(this.progressItem, "progressItem");
            this.progressItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.progressItem_ItemClick);
            //
            // repositoryItemProgress
            //
            this.repositoryItemProgress.AllowFocused = false;
            resources.ApplyResources(this.repositoryItemProgress, "repositoryItemProgress");
            this.repositoryItemProgress.Name = "repositoryItemProgress";
            this.repositoryItemProgress.PercentView = false;
            //
            // currentConnectionItem
            //
            this.currentConnectionItem.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.currentConnectionItem.Id = 53;
            this.currentConnectionItem.MergeOrder = ((short)(200));
            this.currentConnectionItem.Name = "currentConnectionItem";
            this.currentConnectionItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.shortcutProvider.SetShortcutName(this.currentConnectionItem, null);
            this.currentConnectionItem.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            //
            // menuBar
            //
            this.menuBar.BarName = "MenuBar";
            this.menuBar.DockCol = 0;
            this.menuBar.DockRow = 0;
            this.menuBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.menuBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.fileMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.editMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.viewMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.helpMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSearchEdit)});
            this.menuBar.OptionsBar.AllowQuickCustomization = false;
            this.menuBar.OptionsBar.DisableClose = true;
            this.menuBar.OptionsBar.DrawDragBorder = false;
            this.menuBar.OptionsBar.Hidden = true;
            this.menuBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.menuBar, "menuBar");
            //
            // fileMenu
            //
            resources.ApplyResources(this.fileMenu, "fileMenu");
            this.fileMenu.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.fileMenu.Id = 0;
            this.fileMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.newItem),
            new DevExpress.XtraBars.LinkPersistInfo( this.closeConnectionButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.disconnectAllButton, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo( this.closeButton, true),
            new DevExpress.XtraBars.LinkPersistInfo( this.openFileButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveFileButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveFileAsButton),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.saveAllButton, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.sendToMenu),
            new DevExpress.XtraBars.LinkPersistInfo( this.PageSetupBUtton,  true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.printPreviewButton, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo( this.printButton),
            new DevExpress.XtraBars.LinkPersistInfo( this.recentFilesButton, true),
            new DevExpress.XtraBars.LinkPersistInfo( this.exitButton, true)});
            this.fileMenu.MergeOrder = ((short)(1000));
            this.fileMenu.Name = "fileMenu";
            this.shortcutProvider.SetShortcutName(this.fileMenu, "FileMenu");
            this.fileMenu.Tag = "File";
            this.fileMenu.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.fileMenu_ItemClick);
            this.fileMenu.Popup += new System.EventHandler(this.fileMenu_Popup);
            //
            // newItem
            //
            resources.ApplyResources(this.newItem, "newItem");
            this.newItem.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.newItem.Id = 130;
            this.newItem.MergeOrder = ((short)(500));
            this.newItem.Name = "newItem";
            this.shortcutProvider.SetShortcutName(this.newItem, null);
            this.newItem.Tag = "New";
            //
            // closeConnectionButton
            //
            resources.ApplyResources(this.closeConnectionButton, "closeConnectionButton");
            this.closeConnectionButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.closeConnectionButton.Enabled = false;
            this.closeConnectionButton.Id = 41;
            this.closeConnectionButton.ImageIndex = 18;
            this.closeConnectionButton.MergeOrder = ((short)(1000));
            this.closeConnectionButton.Name = "closeConnectionButton";
            this.shortcutProvider.SetShortcutName(this.closeConnectionButton, "FileMenu.Disconnect");
            this.closeConnectionButton.Tag = "Connection";
            this.closeConnectionButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.closeConnectionButton_ItemClick);
            //
            // disconnectAllButton
            //
            resources.ApplyResources(this.disconnectAllButton, "disconnectAllButton");
            this.disconnectAllButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.disconnectAllButton.Enabled = false;
            this.disconnectAllButton.Id = 80;
            this.disconnectAllButton.ImageIndex = 18;
            this.disconnectAllButton.MergeOrder = ((short)(1100));
            this.disconnectAllButton.Name = "disconnectAllButton";
            this.shortcutProvider.SetShortcutName(this.disconnectAllButton, "FileMenu.DisconnectAll");
            this.disconnectAllButton.Tag = "Connection";
            this.disconnectAllButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.disconnectAllButton_ItemClick);
            //
            // closeButton
            //
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.closeButton.Id = 90;
            this.closeButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Control);
            this.closeButton.MergeOrder = ((short)(2000));
            this.closeButton.Name = "closeButton";
            this.shortcutProvider.SetShortcutName(this.closeButton, "FileMenu.Close");
            this.closeButton.Tag = "Close";
            this.closeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.closeButton_ItemClick);
            //
            // openFileButton
            //
            resources.ApplyResources(this.openFileButton, "openFileButton");
            this.openFileButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.openFileButton.Id = 21;
            this.openFileButton.ImageIndex = 5;
            this.openFileButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.O | System.Windows.Forms.Keys.Control);
            this.openFileButton.MergeOrder = ((short)(3000));
            this.openFileButton.Name = "openFileButton";
            this.shortcutProvider.SetShortcutName(this.openFileButton, "FileMenu.OpenFile");
            this.openFileButton.Tag = "File";
            this.openFileButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.openFileButton_ItemClick);
            //
            // saveFileButton
            //
            resources.ApplyResources(this.saveFileButton, "saveFileButton");
            this.saveFileButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.saveFileButton.Id = 22;
            this.saveFileButton.ImageIndex = 6;
            this.saveFileButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control);
            this.saveFileButton.MergeOrder = ((short)(3010));
            this.saveFileButton.Name = "saveFileButton";
            this.shortcutProvider.SetShortcutName(this.saveFileButton, "FileMenu.SaveFile");
            this.saveFileButton.Tag = "File";
            this.saveFileButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.saveFileButton_ItemClick);
            //
            // saveFileAsButton
            //
            resources.ApplyResources(this.saveFileAsButton, "saveFileAsButton");
            this.saveFileAsButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.saveFileAsButton.Id = 23;
            this.saveFileAsButton.ImageIndex = 48;
            this.saveFileAsButton.MergeOrder = ((short)(3020));
            this.saveFileAsButton.Name = "saveFileAsButton";
            this.shortcutProvider.SetShortcutName(this.saveFileAsButton, "FileMenu.SaveFileAs");
            this.saveFileAsButton.Tag = "File";
            this.saveFileAsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.saveFileAsButton_ItemClick);
            //
            // saveAllButton
            //
            resources.ApplyResources(this.saveAllButton, "saveAllButton");
            this.saveAllButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.saveAllButton.Id = 66;
            this.saveAllButton.ImageIndex = 29;
            this.saveAllButton.MergeOrder = ((short)(3030));
            this.saveAllButton.Name = "saveAllButton";
            this.shortcutProvider.SetShortcutName(this.saveAllButton, "FileMenu.SaveAll");
            this.saveAllButton.Tag = "File";
            this.saveAllButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.saveAllButton_ItemClick);
            //
            // sendToMenu
            //
            resources.ApplyResources(this.sendToMenu, "sendToMenu");
            this.sendToMenu.Id = 122;
            this.sendToMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticSendToText)});
            this.sendToMenu.MergeOrder = ((short)(3040));
            this.sendToMenu.Name = "sendToMenu";
            this.shortcutProvider.SetShortcutName(this.sendToMenu, null);
            this.sendToMenu.Tag = "File";
            this.sendToMenu.GetItemData += new System.EventHandler(this.sendToMenu_GetItemData);
            this.sendToMenu.Popup += new System.EventHandler(this.sendToMenu_Popup);
            //
            // barStaticSendToText
            //
            resources.ApplyResources(this.barStaticSendToText, "barStaticSendToText");
            this.barStaticSendToText.Id = 139;
            this.barStaticSendToText.Name = "barStaticSendToText";
            this.shortcutProvider.SetShortcutName(this.barStaticSendToText, null);
            this.barStaticSendToText.TextAlignment = System.Drawing.StringAlignment.Near;
            //
            // PageSetupBUtton
            //
            resources.ApplyResources(this.PageSetupBUtton, "PageSetupBUtton");
            this.PageSetupBUtton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.PageSetupBUtton.Id = 58;
            this.PageSetupBUtton.ImageIndex = 169;
            this.PageSetupBUtton.MergeOrder = ((short)(4000));
            this.PageSetupBUtton.Name = "PageSetupBUtton";
            this.shortcutProvider.SetShortcutName(this.PageSetupBUtton, "FileMenu.PageSetup");
            this.PageSetupBUtton.Tag = "Print";
            this.PageSetupBUtton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PageSetupBUtton_ItemClick);
            //
            // printPreviewButton
            //
            resources.ApplyResources(this.printPreviewButton, "printPreviewButton");
            this.printPreviewButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.printPreviewButton.Id = 59;
            this.printPreviewButton.ImageIndex = 168;
            this.printPreviewButton.MergeOrder = ((short)(4010));
            this.printPreviewButton.Name = "printPreviewButton";
            this.shortcutProvider.SetShortcutName(this.printPreviewButton, "FileMenu.PrintPreview");
            this.printPreviewButton.Tag = "Print";
            this.printPreviewButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.printPreviewButton_ItemClick);
            //
            // printButton
            //
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.printButton.Id = 20;
            this.printButton.ImageIndex = 11;
            this.printButton.MergeOrder = ((short)(4020));
            this.printButton.Name = "printButton";
            this.shortcutProvider.SetShortcutName(this.printButton, "FileMenu.Print");
            this.printButton.Tag = "Print";
            this.printButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.printButton_ItemClick);
            //
            // recentFilesButton
            //
            resources.ApplyResources(this.recentFilesButton, "recentFilesButton");
            this.recentFilesButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.recentFilesButton.Id = 47;
            this.recentFilesButton.MergeOrder = ((short)(5000));
            this.recentFilesButton.Name = "recentFilesButton";
            this.shortcutProvider.SetShortcutName(this.recentFilesButton, "RecentFilesMenu");
            this.recentFilesButton.Tag = "RecentFiles";
            this.recentFilesButton.GetItemData += new System.EventHandler(this.recentFilesButton_GetItemData);
            //
            // exitButton
            //
            resources.ApplyResources(this.exitButton, "exitButton");
            this.exitButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.exitButton.Id = 1;
            this.exitButton.MergeOrder = ((short)(6000));
            this.exitButton.Name = "exitButton";
            this.shortcutProvider.SetShortcutName(this.exitButton, "FileMenu.Exit");
            this.exitButton.Tag = "Exit";
            this.exitButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exitButton_ItemClick);
            //
            // editMenu
            //
            resources.ApplyResources(this.editMenu, "editMenu");
            this.editMenu.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.editMenu.Id = 8;
            this.editMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.undoButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.redoButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.cutButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.copyButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.pasteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.deleteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRename),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.selectAllButton, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.FindReplaceSubMenu, true)});
            this.editMenu.MergeOrder = ((short)(2000));
            this.editMenu.Name = "editMenu";
            this.shortcutProvider.SetShortcutName(this.editMenu, "EditMenu");
            this.editMenu.Tag = "Edit";
            //
            // undoButton
            //
            resources.ApplyResources(this.undoButton, "undoButton");
            this.undoButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.undoButton.Id = 9;
            this.undoButton.ImageIndex = 3;
            this.undoButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Z | System.Windows.Forms.Keys.Control);
            this.undoButton.MergeOrder = ((short)(1000));
            this.undoButton.Name = "undoButton";
            this.shortcutProvider.SetShortcutName(this.undoButton, "EditMenu.Undo");
            this.undoButton.Tag = "Undo";
            this.undoButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.undoButton_ItemClick);
            //
            // redoButton
            //
            resources.ApplyResources(this.redoButton, "redoButton");
            this.redoButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.redoButton.Id = 10;
            this.redoButton.ImageIndex = 4;
            this.redoButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Y | System.Windows.Forms.Keys.Control);
            this.redoButton.MergeOrder = ((short)(1010));
            this.redoButton.Name = "redoButton";
            this.shortcutProvider.SetShortcutName(this.redoButton, "EditMenu.Redo");
            this.redoButton.Tag = "Undo";
            this.redoButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.redoButton_ItemClick);
            //
            // cutButton
            //
            resources.ApplyResources(this.cutButton, "cutButton");
            this.cutButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.cutButton.Id = 14;
            this.cutButton.ImageIndex = 0;
            this.cutButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control);
            this.cutButton.MergeOrder = ((short)(2000));
            this.cutButton.Name = "cutButton";
            this.shortcutProvider.SetShortcutName(this.cutButton, "EditMenu.Cut");
            this.cutButton.Tag = "Clipboard";
            this.cutButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.cutButton_ItemClick);
            //
            // copyButton
            //
            resources.ApplyResources(this.copyButton, "copyButton");
            this.copyButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.copyButton.Id = 13;
            this.copyButton.ImageIndex = 1;
            this.copyButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control);
            this.copyButton.MergeOrder = ((short)(2010));
            this.copyButton.Name = "copyButton";
            this.shortcutProvider.SetShortcutName(this.copyButton, "EditMenu.Copy");
            this.copyButton.Tag = "Clipboard";
            this.copyButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.copyButton_ItemClick);
            //
            // pasteButton
            //
            resources.ApplyResources(this.pasteButton, "pasteButton");
            this.pasteButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.pasteButton.Id = 15;
            this.pasteButton.ImageIndex = 2;
            this.pasteButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.V | System.Windows.Forms.Keys.Control);
            this.pasteButton.MergeOrder = ((short)(2020));
            this.pasteButton.Name = "pasteButton";
            this.shortcutProvider.SetShortcutName(this.pasteButton, "EditMenu.Paste");
            this.pasteButton.Tag = "Clipboard";
            this.pasteButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.pasteButton_ItemClick);
            //
            // deleteButton
            //
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.deleteButton.Id = 16;
            this.deleteButton.ImageIndex = 7;
            this.deleteButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Delete);
            this.deleteButton.MergeOrder = ((short)(2030));
            this.deleteButton.Name = "deleteButton";
            this.shortcutProvider.SetShortcutName(this.deleteButton, "EditMenu.Delete");
            this.deleteButton.Tag = "Clipboard";
            this.deleteButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.deleteButton_ItemClick);
            //
            // bbiRename
            //
            resources.ApplyResources(this.bbiRename, "bbiRename");
            this.bbiRename.Id = 132;
            this.bbiRename.ImageIndex = 142;
            this.bbiRename.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F2);
            this.bbiRename.MergeOrder = ((short)(2040));
            this.bbiRename.Name = "bbiRename";
            this.shortcutProvider.SetShortcutName(this.bbiRename, null);
            this.bbiRename.Tag = "Clipboard";
            this.bbiRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRename_ItemClick);
            //
            // selectAllButton
            //
            resources.ApplyResources(this.selectAllButton, "selectAllButton");
            this.selectAllButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.selectAllButton.Id = 24;
            this.selectAllButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.A | System.Windows.Forms.Keys.Control);
            this.selectAllButton.MergeOrder = ((short)(3000));
            this.selectAllButton.Name = "selectAllButton";
            this.shortcutProvider.SetShortcutName(this.selectAllButton, "EditMenu.SelectAll");
            this.selectAllButton.Tag = "Select";
            this.selectAllButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.selectAllButton_ItemClick);
            //
            // FindReplaceSubMenu
            //
            resources.ApplyResources(this.FindReplaceSubMenu, "FindReplaceSubMenu");
            this.FindReplaceSubMenu.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.FindReplaceSubMenu.Id = 57;
            this.FindReplaceSubMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.findButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.findNextButton),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.findInFilesButton, "", false, false, true, 0)});
            this.FindReplaceSubMenu.MergeOrder = ((short)(4000));
            this.FindReplaceSubMenu.Name = "FindReplaceSubMenu";
            this.shortcutProvider.SetShortcutName(this.FindReplaceSubMenu, null);
            this.FindReplaceSubMenu.Tag = "FindAndReplace";
            //
            // findButton
            //
            resources.ApplyResources(this.findButton, "findButton");
            this.findButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.findButton.Id = 17;
            this.findButton.ImageIndex = 8;
            this.findButton.MergeOrder = ((short)(100));
            this.findButton.Name = "findButton";
            this.findButton.ShortcutKeyDisplayString = "Ctrl+F";
            this.shortcutProvider.SetShortcutName(this.findButton, "EditMenu.Find");
            this.findButton.Tag = "Find";
            this.findButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.findButton_ItemClick);
            //
            // findNextButton
            //
            resources.ApplyResources(this.findNextButton, "findNextButton");
            this.findNextButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.findNextButton.Id = 42;
            this.findNextButton.ImageIndex = 9;
            this.findNextButton.MergeOrder = ((short)(200));
            this.findNextButton.Name = "findNextButton";
            this.findNextButton.ShortcutKeyDisplayString = "F3";
            this.shortcutProvider.SetShortcutName(this.findNextButton, "EditMenu.FindNext");
            this.findNextButton.Tag = "Find";
            this.findNextButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.findNextButton_ItemClick);
            //
            // findInFilesButton
            //
            resources.ApplyResources(this.findInFilesButton, "findInFilesButton");
            this.findInFilesButton.CategoryGuid = new System.Guid("fefad97a-1885-4381-911b-b68de75ce597");
            this.findInFilesButton.Id = 79;
            this.findInFilesButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Shift | System.Windows.Forms.Keys.Control);
            this.findInFilesButton.MergeOrder = ((short)(300));
            this.findInFilesButton.Name = "findInFilesButton";
            this.shortcutProvider.SetShortcutName(this.findInFilesButton, "EditMenu.FindInFiles");
            this.findInFilesButton.Tag = "Find";
            this.findInFilesButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.findInFilesButton_ItemClick);
            //
            // viewMenu
            //
            resources.ApplyResources(this.viewMenu, "viewMenu");
            this.viewMenu.CategoryGuid = new System.Guid("70b6c29e-616e-4481-86ef-be353a0b5de9");
            this.viewMenu.Id = 65;
            this.viewMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.refreshButton, "", true, false, true, 0)});
            this.viewMenu.MergeOrder = ((short)(3000));
            this.viewMenu.Name = "viewMenu";
            this.shortcutProvider.SetShortcutName(this.viewMenu, "ViewMenu");
            this.viewMenu.Tag = "View";
            //
            // refreshButton
            //
            resources.ApplyResources(this.refreshButton, "refreshButton");
            this.refreshButton.CategoryGuid = new System.Guid("9ebcc1c8-42a4-4200-8783-277b439f842d");
            this.refreshButton.Id = 62;
            this.refreshButton.ImageIndex = 12;
            this.refreshButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F5);
            this.refreshButton.MergeOrder = ((short)(10000));
            this.refreshButton.Name = "refreshButton";
            this.shortcutProvider.SetShortcutName(this.refreshButton, "ViewMenu.Refresh");
            this.refreshButton.Tag = "10";
            this.refreshButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.refreshButton_ItemClick);
            //
            // windowMenu
            //
            resources.ApplyResources(this.windowMenu, "windowMenu");
            this.windowMenu.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowMenu.Id = 2;
            this.windowMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.bbiNewHorizontalGroup, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.bbiNewVerticalGroup, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.bbiCombineTabGroups, "", false, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.closeAllDocumentsButton),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.bbiNextWindow, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiPreviousWindow),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton1, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton2),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton3),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton4),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton5),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton6),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton7),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton8),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton9),
            new DevExpress.XtraBars.LinkPersistInfo(this.windowButton, true)});
            this.windowMenu.MergeOrder = ((short)(4000));
            this.windowMenu.Name = "windowMenu";
            this.shortcutProvider.SetShortcutName(this.windowMenu, "WindowMenu");
            this.windowMenu.Tag = "Window";
            this.windowMenu.CloseUp += new System.EventHandler(this.windowMenu_CloseUp);
            this.windowMenu.Popup += new System.EventHandler(this.windowMenu_Popup);
            //
            // bbiNewHorizontalGroup
            //
            resources.ApplyResources(this.bbiNewHorizontalGroup, "bbiNewHorizontalGroup");
            this.bbiNewHorizontalGroup.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiNewHorizontalGroup.Enabled = false;
            this.bbiNewHorizontalGroup.Id = 70;
            this.bbiNewHorizontalGroup.ImageIndex = 189;
            this.bbiNewHorizontalGroup.MergeOrder = ((short)(1000));
            this.bbiNewHorizontalGroup.Name = "bbiNewHorizontalGroup";
            this.shortcutProvider.SetShortcutName(this.bbiNewHorizontalGroup, "WindowMenu.NewHorizontalGroup");
            this.bbiNewHorizontalGroup.Tag = "Action";
            this.bbiNewHorizontalGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNewHorizontalGroup_ItemClick);
            //
            // bbiNewVerticalGroup
            //
            resources.ApplyResources(this.bbiNewVerticalGroup, "bbiNewVerticalGroup");
            this.bbiNewVerticalGroup.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiNewVerticalGroup.Enabled = false;
            this.bbiNewVerticalGroup.Id = 69;
            this.bbiNewVerticalGroup.ImageIndex = 190;
            this.bbiNewVerticalGroup.MergeOrder = ((short)(1010));
            this.bbiNewVerticalGroup.Name = "bbiNewVerticalGroup";
            this.shortcutProvider.SetShortcutName(this.bbiNewVerticalGroup, "WindowMenu.NewVerticalGroup");
            this.bbiNewVerticalGroup.Tag = "Action";
            this.bbiNewVerticalGroup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNewVerticalGroup_ItemClick);
            //
            // bbiCombineTabGroups
            //
            resources.ApplyResources(this.bbiCombineTabGroups, "bbiCombineTabGroups");
            this.bbiCombineTabGroups.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiCombineTabGroups.Id = 74;
            this.bbiCombineTabGroups.MergeOrder = ((short)(1020));
            this.bbiCombineTabGroups.Name = "bbiCombineTabGroups";
            this.shortcutProvider.SetShortcutName(this.bbiCombineTabGroups, "WindowMenu.CombineTabs");
            this.bbiCombineTabGroups.Tag = "Action";
            this.bbiCombineTabGroups.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCombineTabGroups_ItemClick);
            //
            // closeAllDocumentsButton
            //
            resources.ApplyResources(this.closeAllDocumentsButton, "closeAllDocumentsButton");
            this.closeAllDocumentsButton.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.closeAllDocumentsButton.Id = 67;
            this.closeAllDocumentsButton.ImageIndex = 176;
            this.closeAllDocumentsButton.MergeOrder = ((short)(1030));
            this.closeAllDocumentsButton.Name = "closeAllDocumentsButton";
            this.shortcutProvider.SetShortcutName(this.closeAllDocumentsButton, "WindowMenu.CloseAll");
            this.closeAllDocumentsButton.Tag = "Action";
            this.closeAllDocumentsButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.closeAllDocumentsButton_ItemClick);
            //
            // bbiNextWindow
            //
            resources.ApplyResources(this.bbiNextWindow, "bbiNextWindow");
            this.bbiNextWindow.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiNextWindow.Id = 71;
            this.bbiNextWindow.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt);
            this.bbiNextWindow.MergeOrder = ((short)(2000));
            this.bbiNextWindow.Name = "bbiNextWindow";
            this.shortcutProvider.SetShortcutName(this.bbiNextWindow, "WindowMenu.SelectNextWindow");
            this.bbiNextWindow.Tag = "Select";
            this.bbiNextWindow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNextWindow_ItemClick);
            //
            // bbiPreviousWindow
            //
            resources.ApplyResources(this.bbiPreviousWindow, "bbiPreviousWindow");
            this.bbiPreviousWindow.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiPreviousWindow.Id = 121;
            this.bbiPreviousWindow.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.LButton | System.Windows.Forms.Keys.MButton | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt);
            this.bbiPreviousWindow.MergeOrder = ((short)(2010));
            this.bbiPreviousWindow.Name = "bbiPreviousWindow";
            this.shortcutProvider.SetShortcutName(this.bbiPreviousWindow, "WindowMenu.SelectPreviousWindow");
            this.bbiPreviousWindow.Tag = "Select";
            this.bbiPreviousWindow.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPreviousWindow_ItemClick);
            //
            // windowButton1
            //
            this.windowButton1.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton1, "windowButton1");
            this.windowButton1.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton1.Id = 26;
            this.windowButton1.MergeOrder = ((short)(3000));
            this.windowButton1.Name = "windowButton1";
            this.shortcutProvider.SetShortcutName(this.windowButton1, "WindowMenu.SelectWindow1");
            this.windowButton1.Tag = "List";
            this.windowButton1.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton1_ItemClick);
            //
            // windowButton2
            //
            this.windowButton2.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton2, "windowButton2");
            this.windowButton2.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton2.Id = 27;
            this.windowButton2.MergeOrder = ((short)(3001));
            this.windowButton2.Name = "windowButton2";
            this.shortcutProvider.SetShortcutName(this.windowButton2, "WindowMenu.SelectWindow2");
            this.windowButton2.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton2_ItemClick);
            //
            // windowButton3
            //
            this.windowButton3.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton3, "windowButton3");
            this.windowButton3.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton3.Id = 28;
            this.windowButton3.MergeOrder = ((short)(3002));
            this.windowButton3.Name = "windowButton3";
            this.shortcutProvider.SetShortcutName(this.windowButton3, "WindowMenu.SelectWindow3");
            this.windowButton3.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton3_ItemClick);
            //
            // windowButton4
            //
            this.windowButton4.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton4, "windowButton4");
            this.windowButton4.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton4.Id = 29;
            this.windowButton4.MergeOrder = ((short)(3003));
            this.windowButton4.Name = "windowButton4";
            this.shortcutProvider.SetShortcutName(this.windowButton4, "WindowMenu.SelectWindow4");
            this.windowButton4.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton4_ItemClick);
            //
            // windowButton5
            //
            this.windowButton5.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton5, "windowButton5");
            this.windowButton5.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton5.Id = 30;
            this.windowButton5.MergeOrder = ((short)(3004));
            this.windowButton5.Name = "windowButton5";
            this.shortcutProvider.SetShortcutName(this.windowButton5, "WindowMenu.SelectWindow5");
            this.windowButton5.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton5_ItemClick);
            //
            // windowButton6
            //
            this.windowButton6.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton6, "windowButton6");
            this.windowButton6.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton6.Id = 31;
            this.windowButton6.MergeOrder = ((short)(3005));
            this.windowButton6.Name = "windowButton6";
            this.shortcutProvider.SetShortcutName(this.windowButton6, "WindowMenu.SelectWindow6");
            this.windowButton6.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton6.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton6_ItemClick);
            //
            // windowButton7
            //
            this.windowButton7.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton7, "windowButton7");
            this.windowButton7.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton7.Id = 32;
            this.windowButton7.MergeOrder = ((short)(3006));
            this.windowButton7.Name = "windowButton7";
            this.shortcutProvider.SetShortcutName(this.windowButton7, "WindowMenu.SelectWindow7");
            this.windowButton7.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton7.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton7_ItemClick);
            //
            // windowButton8
            //
            this.windowButton8.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton8, "windowButton8");
            this.windowButton8.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton8.Id = 33;
            this.windowButton8.MergeOrder = ((short)(3007));
            this.windowButton8.Name = "windowButton8";
            this.shortcutProvider.SetShortcutName(this.windowButton8, "WindowMenu.SelectWindow8");
            this.windowButton8.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton8.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton8_ItemClick);
            //
            // windowButton9
            //
            this.windowButton9.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            resources.ApplyResources(this.windowButton9, "windowButton9");
            this.windowButton9.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton9.Id = 34;
            this.windowButton9.MergeOrder = ((short)(3008));
            this.windowButton9.Name = "windowButton9";
            this.shortcutProvider.SetShortcutName(this.windowButton9, "WindowMenu.SelectWindow9");
            this.windowButton9.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.windowButton9.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton9_ItemClick);
            //
            // windowButton
            //
            resources.ApplyResources(this.windowButton, "windowButton");
            this.windowButton.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.windowButton.Id = 35;
            this.windowButton.MergeOrder = ((short)(4000));
            this.windowButton.Name = "windowButton";
            this.shortcutProvider.SetShortcutName(this.windowButton, "WindowMenu.Windows");
            this.windowButton.Tag = "Windows";
            this.windowButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.windowButton_ItemClick);
            //
            // helpMenu
            //
            resources.ApplyResources(this.helpMenu, "helpMenu");
            this.helpMenu.CategoryGuid = new System.Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.helpMenu.Id = 5;
            this.helpMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiToadStudioHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiHelpContents),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiHelpIndex),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, this.barButtonAuthorize, "", true, false, true, 0),
            new DevExpress.XtraBars.LinkPersistInfo(this.aboutButton)});
            this.helpMenu.MergeOrder = ((short)(5000));
            this.helpMenu.Name = "helpMenu";
            this.shortcutProvider.SetShortcutName(this.helpMenu, "HelpMenu");
            this.helpMenu.Tag = "Help";
            //
            // bbiToadStudioHelp
            //
            resources.ApplyResources(this.bbiToadStudioHelp, "bbiToadStudioHelp");
            this.bbiToadStudioHelp.CategoryGuid = new System.Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.bbiToadStudioHelp.Id = 54;
            this.bbiToadStudioHelp.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.bbiToadStudioHelp.MergeOrder = ((short)(1000));
            this.bbiToadStudioHelp.Name = "bbiToadStudioHelp";
            this.shortcutProvider.SetShortcutName(this.bbiToadStudioHelp, "HelpMenu.ContextHelp");
            this.bbiToadStudioHelp.Tag = "Help";
            this.bbiToadStudioHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiToadStudioHelp_ItemClick);
            //
            // bbiHelpContents
            //
            resources.ApplyResources(this.bbiHelpContents, "bbiHelpContents");
            this.bbiHelpContents.CategoryGuid = new System.Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.bbiHelpContents.Id = 55;
            this.bbiHelpContents.ImageIndex = 71;
            this.bbiHelpContents.MergeOrder = ((short)(1010));
            this.bbiHelpContents.Name = "bbiHelpContents";
            this.shortcutProvider.SetShortcutName(this.bbiHelpContents, "HelpMenu.Contents");
            this.bbiHelpContents.Tag = "Help";
            this.bbiHelpContents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHelpContents_ItemClick);
            //
            // bbiHelpIndex
            //
            resources.ApplyResources(this.bbiHelpIndex, "bbiHelpIndex");
            this.bbiHelpIndex.CategoryGuid = new System.Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.bbiHelpIndex.Id = 56;
            this.bbiHelpIndex.ImageIndex = 72;
            this.bbiHelpIndex.MergeOrder = ((short)(1020));
            this.bbiHelpIndex.Name = "bbiHelpIndex";
            this.shortcutProvider.SetShortcutName(this.bbiHelpIndex, "HelpMenu.Index");
            this.bbiHelpIndex.Tag = "Help";
            this.bbiHelpIndex.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHelpIndex_ItemClick);
            //
            // barButtonAuthorize
            //
            resources.ApplyResources(this.barButtonAuthorize, "barButtonAuthorize");
            this.barButtonAuthorize.CategoryGuid = new System.Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.barButtonAuthorize.Id = 72;
            this.barButtonAuthorize.MergeOrder = ((short)(2000));
            this.barButtonAuthorize.Name = "barButtonAuthorize";
            this.shortcutProvider.SetShortcutName(this.barButtonAuthorize, "HelpMenu.Authorize");
            this.barButtonAuthorize.Tag = "Authorization";
            this.barButtonAuthorize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonAuthorize_ItemClick);
            //
            // aboutButton
            //
            resources.ApplyResources(this.aboutButton, "aboutButton");
            this.aboutButton.CategoryGuid = new System.Guid("06590ea0-bc44-44ff-8e32-0f678c27e86f");
            this.aboutButton.Id = 6;
            this.aboutButton.MergeOrder = ((short)(2020));
            this.aboutButton.Name = "aboutButton";
            this.shortcutProvider.SetShortcutName(this.aboutButton, "HelpMenu.About");
            this.aboutButton.Tag = "About";
            this.aboutButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.aboutButton_ItemClick);
            //
            // bbiSearchEdit
            //
            this.bbiSearchEdit.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.bbiSearchEdit.Edit = this.repositoryItemSearch;
            this.bbiSearchEdit.EditValue = "";
            this.bbiSearchEdit.Id = 99;
            this.bbiSearchEdit.MergeOrder = 99999;
            this.bbiSearchEdit.Name = "bbiSearchEdit";
            this.shortcutProvider.SetShortcutName(this.bbiSearchEdit, null);
            resources.ApplyResources(this.bbiSearchEdit, "bbiSearchEdit");
            //
            // repositoryItemSearch
            //
            this.repositoryItemSearch.ActionButtonIndex = 2;
            this.repositoryItemSearch.AutoComplete = false;
            resources.ApplyResources(this.repositoryItemSearch, "repositoryItemSearch");
            this.repositoryItemSearch.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSearch.Buttons"))), resources.GetString("repositoryItemSearch.Buttons1"), ((int)(resources.GetObject("repositoryItemSearch.Buttons2"))), ((bool)(resources.GetObject("repositoryItemSearch.Buttons3"))), ((bool)(resources.GetObject("repositoryItemSearch.Buttons4"))), ((bool)(resources.GetObject("repositoryItemSearch.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSearch.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemSearch.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemSearch.Buttons8")))),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSearch.Buttons9")))),
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSearch.Buttons10"))), resources.GetString("repositoryItemSearch.Buttons11"), ((int)(resources.GetObject("repositoryItemSearch.Buttons12"))), ((bool)(resources.GetObject("repositoryItemSearch.Buttons13"))), ((bool)(resources.GetObject("repositoryItemSearch.Buttons14"))), ((bool)(resources.GetObject("repositoryItemSearch.Buttons15"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemSearch.Buttons16"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("repositoryItemSearch.Buttons17"), null, null, ((bool)(resources.GetObject("repositoryItemSearch.Buttons18"))))});
            this.repositoryItemSearch.DropDownItemHeight = 16;
            this.repositoryItemSearch.ImmediatePopup = true;
            this.repositoryItemSearch.Name = "repositoryItemSearch";
            this.repositoryItemSearch.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.repositoryItemSearch_CustomDisplayText);
            this.repositoryItemSearch.KeyDown += new System.Windows.Forms.KeyEventHandler(this.repositoryItemSearch_KeyDown);
            this.repositoryItemSearch.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.repositoryItemSearch_DrawItem);
            this.repositoryItemSearch.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemSearch_ButtonClick);
            //
            // editBar
            //
            this.editBar.BarName = "EditBar";
            this.editBar.DockCol = 2;
            this.editBar.DockRow = 2;
            this.editBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.editBar.FloatLocation = new System.Drawing.Point(206, 166);
            this.editBar.FloatSize = new System.Drawing.Size(76, 68);
            this.editBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.cutButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.copyButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.pasteButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.undoButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.redoButton)});
            this.editBar.Offset = 14;
            resources.ApplyResources(this.editBar, "editBar");
            this.editBar.Visible = false;
            //
            // fileBar
            //
            this.fileBar.BarName = "File";
            this.fileBar.DockCol = 1;
            this.fileBar.DockRow = 2;
            this.fileBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.fileBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.openFileButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveFileButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.printNowButton, true)});
            resources.ApplyResources(this.fileBar, "fileBar");
            //
            // printNowButton
            //
            resources.ApplyResources(this.printNowButton, "printNowButton");
            this.printNowButton.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.printNowButton.Id = 60;
            this.printNowButton.ImageIndex = 11;
            this.printNowButton.Name = "printNowButton";
            this.shortcutProvider.SetShortcutName(this.printNowButton, "FileMenu.PrintNow");
            this.printNowButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.printNowButton_ItemClick);
            //
            // barDocumentGroup
            //
            this.barDocumentGroup.BarAppearance.Normal.Font = ((System.Drawing.Font)(resources.GetObject("barDocumentGroup.BarAppearance.Normal.Font")));
            this.barDocumentGroup.BarAppearance.Normal.Options.UseFont = true;
            this.barDocumentGroup.BarItemHorzIndent = 8;
            this.barDocumentGroup.BarItemVertIndent = 0;
            this.barDocumentGroup.BarName = "Grouping";
            this.barDocumentGroup.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.barDocumentGroup.DockCol = 0;
            this.barDocumentGroup.DockRow = 1;
            this.barDocumentGroup.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barDocumentGroup.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemOverview),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemUnderstand),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemQuery),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemAutomate),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckItemTools)});
            this.barDocumentGroup.OptionsBar.AllowQuickCustomization = false;
            this.barDocumentGroup.OptionsBar.DisableClose = true;
            this.barDocumentGroup.OptionsBar.DisableCustomization = true;
            this.barDocumentGroup.OptionsBar.DrawDragBorder = false;
            this.barDocumentGroup.OptionsBar.MultiLine = true;
            this.barDocumentGroup.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.barDocumentGroup, "barDocumentGroup");
            //
            // barCheckItemOverview
            //
            this.barCheckItemOverview.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            resources.ApplyResources(this.barCheckItemOverview, "barCheckItemOverview");
            this.barCheckItemOverview.CategoryGuid = new System.Guid("e7d68d1c-0c16-4d28-984a-4d11ea9f01df");
            this.barCheckItemOverview.Checked = true;
            this.barCheckItemOverview.GroupIndex = 99;
            this.barCheckItemOverview.Id = 103;
            this.barCheckItemOverview.Name = "barCheckItemOverview";
            this.barCheckItemOverview.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.barCheckItemOverview.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.shortcutProvider.SetShortcutName(this.barCheckItemOverview, null);
            this.barCheckItemOverview.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.barCheckItemOverview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_ItemClick);
            this.barCheckItemOverview.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_CheckedChanged);
            //
            // barCheckItemUnderstand
            //
            this.barCheckItemUnderstand.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            resources.ApplyResources(this.barCheckItemUnderstand, "barCheckItemUnderstand");
            this.barCheckItemUnderstand.CategoryGuid = new System.Guid("e7d68d1c-0c16-4d28-984a-4d11ea9f01df");
            this.barCheckItemUnderstand.Glyph = ((System.Drawing.Image)(resources.GetObject("barCheckItemUnderstand.Glyph")));
            this.barCheckItemUnderstand.GroupIndex = 99;
            this.barCheckItemUnderstand.Id = 104;
            this.barCheckItemUnderstand.Name = "barCheckItemUnderstand";
            this.barCheckItemUnderstand.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.shortcutProvider.SetShortcutName(this.barCheckItemUnderstand, null);
            this.barCheckItemUnderstand.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_ItemClick);
            this.barCheckItemUnderstand.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_CheckedChanged);
            //
            // barCheckItemQuery
            //
            this.barCheckItemQuery.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            resources.ApplyResources(this.barCheckItemQuery, "barCheckItemQuery");
            this.barCheckItemQuery.CategoryGuid = new System.Guid("e7d68d1c-0c16-4d28-984a-4d11ea9f01df");
            this.barCheckItemQuery.Glyph = ((System.Drawing.Image)(resources.GetObject("barCheckItemQuery.Glyph")));
            this.barCheckItemQuery.GroupIndex = 99;
            this.barCheckItemQuery.Id = 105;
            this.barCheckItemQuery.Name = "barCheckItemQuery";
            this.barCheckItemQuery.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.shortcutProvider.SetShortcutName(this.barCheckItemQuery, null);
            this.barCheckItemQuery.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_ItemClick);
            this.barCheckItemQuery.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_CheckedChanged);
            //
            // barCheckItemReport
            //
            this.barCheckItemReport.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            resources.ApplyResources(this.barCheckItemReport, "barCheckItemReport");
            this.barCheckItemReport.CategoryGuid = new System.Guid("e7d68d1c-0c16-4d28-984a-4d11ea9f01df");
            this.barCheckItemReport.Glyph = ((System.Drawing.Image)(resources.GetObject("barCheckItemReport.Glyph")));
            this.barCheckItemReport.GroupIndex = 99;
            this.barCheckItemReport.Id = 107;
            this.barCheckItemReport.Name = "barCheckItemReport";
            this.barCheckItemReport.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.shortcutProvider.SetShortcutName(this.barCheckItemReport, null);
            this.barCheckItemReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_ItemClick);
            this.barCheckItemReport.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_CheckedChanged);
            //
            // barCheckItemAutomate
            //
            this.barCheckItemAutomate.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.barCheckItemAutomate.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            resources.ApplyResources(this.barCheckItemAutomate, "barCheckItemAutomate");
            this.barCheckItemAutomate.CategoryGuid = new System.Guid("e7d68d1c-0c16-4d28-984a-4d11ea9f01df");
            this.barCheckItemAutomate.Glyph = ((System.Drawing.Image)(resources.GetObject("barCheckItemAutomate.Glyph")));
            this.barCheckItemAutomate.GroupIndex = 99;
            this.barCheckItemAutomate.Id = 109;
            this.barCheckItemAutomate.Name = "barCheckItemAutomate";
            this.barCheckItemAutomate.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.shortcutProvider.SetShortcutName(this.barCheckItemAutomate, null);
            this.barCheckItemAutomate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_ItemClick);
            this.barCheckItemAutomate.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_CheckedChanged);
            //
            // barCheckItemTools
            //
            this.barCheckItemTools.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.barCheckItemTools.Border = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            resources.ApplyResources(this.barCheckItemTools, "barCheckItemTools");
            this.barCheckItemTools.CategoryGuid = new System.Guid("e7d68d1c-0c16-4d28-984a-4d11ea9f01df");
            this.barCheckItemTools.GroupIndex = 99;
            this.barCheckItemTools.Id = 110;
            this.barCheckItemTools.Name = "barCheckItemTools";
            this.barCheckItemTools.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            this.shortcutProvider.SetShortcutName(this.barCheckItemTools, null);
            this.barCheckItemTools.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_ItemClick);
            this.barCheckItemTools.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckItemDocumentGroup_CheckedChanged);
            //
            // connectionBar
            //
            this.connectionBar.BarName = "Connections";
            this.connectionBar.DockCol = 0;
            this.connectionBar.DockRow = 2;
            this.connectionBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.connectionBar.FloatLocation = new System.Drawing.Point(54, 152);
            this.connectionBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiShowConnectionsDialog),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.openConnectionsBarEditItem, "", false, true, true, 229),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.bbiCommit, true),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.bbiRollback, false)});
            resources.ApplyResources(this.connectionBar, "connectionBar");
            this.connectionBar.Visible = false;
            //
            // bbiShowConnectionsDialog
            //
            resources.ApplyResources(this.bbiShowConnectionsDialog, "bbiShowConnectionsDialog");
            this.bbiShowConnectionsDialog.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.bbiShowConnectionsDialog.Id = 124;
            this.bbiShowConnectionsDialog.ImageIndex = 39;
            this.bbiShowConnectionsDialog.MergeOrder = ((short)(1000));
            this.bbiShowConnectionsDialog.Name = "bbiShowConnectionsDialog";
            this.shortcutProvider.SetShortcutName(this.bbiShowConnectionsDialog, "Connection.ManageConnections");
            this.bbiShowConnectionsDialog.Tag = "Connection";
            this.bbiShowConnectionsDialog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiShowConnectionsDialog_ItemClick);
            //
            // openConnectionsBarEditItem
            //
            resources.ApplyResources(this.openConnectionsBarEditItem, "openConnectionsBarEditItem");
            this.openConnectionsBarEditItem.CategoryGuid = new System.Guid("7f6a7fce-c49f-4708-896a-3b8bfd93f4aa");
            this.openConnectionsBarEditItem.Edit = this.repositoryItemCurrentConnection;
            this.openConnectionsBarEditItem.Enabled = false;
            this.openConnectionsBarEditItem.Id = 123;
            this.openConnectionsBarEditItem.MergeOrder = ((short)(1010));
            this.openConnectionsBarEditItem.Name = "openConnectionsBarEditItem";
            this.shortcutProvider.SetShortcutName(this.openConnectionsBarEditItem, "Connection.OpenConnections");
            this.openConnectionsBarEditItem.Tag = "Connection";
            //
            // repositoryItemCurrentConnection
            //
            resources.ApplyResources(this.repositoryItemCurrentConnection, "repositoryItemCurrentConnection");
            this.repositoryItemCurrentConnection.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCurrentConnection.Buttons"))))});
            this.repositoryItemCurrentConnection.Name = "repositoryItemCurrentConnection";
            this.repositoryItemCurrentConnection.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(this.repositoryItemCurrentConnection_CustomDisplayText);
            this.repositoryItemCurrentConnection.QueryPopUp += new System.ComponentModel.CancelEventHandler(this.repositoryItemCurrentConnection_QueryPopUp);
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
            // dockManager
            //
            this.dockManager.DockingOptions.HideImmediatelyOnAutoHide = true;
            this.dockManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.dockManager, null);
            this.dockManager.MenuManager = this.barManager;
            this.dockManager.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "DevExpress.XtraBars.StandaloneBarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            //
            // bbiCopyFullPath
            //
            resources.ApplyResources(this.bbiCopyFullPath, "bbiCopyFullPath");
            this.bbiCopyFullPath.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.bbiCopyFullPath.Id = 81;
            this.bbiCopyFullPath.Name = "bbiCopyFullPath";
            this.shortcutProvider.SetShortcutName(this.bbiCopyFullPath, "FileMenu.CopyFullPath");
            this.bbiCopyFullPath.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.bbiCopyFullPath.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCopyFullPath_ItemClick);
            //
            // bbiOpenContainingFolder
            //
            resources.ApplyResources(this.bbiOpenContainingFolder, "bbiOpenContainingFolder");
            this.bbiOpenContainingFolder.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.bbiOpenContainingFolder.Id = 82;
            this.bbiOpenContainingFolder.Name = "bbiOpenContainingFolder";
            this.shortcutProvider.SetShortcutName(this.bbiOpenContainingFolder, "FileMenu.OpenContainingFolder");
            this.bbiOpenContainingFolder.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            this.bbiOpenContainingFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOpenContainingFolder_ItemClick);
            //
            // bbSendToProjectManager
            //
            resources.ApplyResources(this.bbSendToProjectManager, "bbSendToProjectManager");
            this.bbSendToProjectManager.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.bbSendToProjectManager.Id = 91;
            this.bbSendToProjectManager.ImageIndex = 573;
            this.bbSendToProjectManager.Name = "bbSendToProjectManager";
            this.shortcutProvider.SetShortcutName(this.bbSendToProjectManager, null);
            this.bbSendToProjectManager.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbSendToProjectManager_ItemClick);
            //
            // bbiFileProperties
            //
            resources.ApplyResources(this.bbiFileProperties, "bbiFileProperties");
            this.bbiFileProperties.CategoryGuid = new System.Guid("5e2d3bd8-ff06-4682-a9b2-d40941606b4a");
            this.bbiFileProperties.Id = 83;
            this.bbiFileProperties.ImageIndex = 242;
            this.bbiFileProperties.Name = "bbiFileProperties";
            this.shortcutProvider.SetShortcutName(this.bbiFileProperties, "FileMenu.FileProperties");
            this.bbiFileProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiFileProperties_ItemClick);
            //
            // bbiDockDocked
            //
            resources.ApplyResources(this.bbiDockDocked, "bbiDockDocked");
            this.bbiDockDocked.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiDockDocked.Id = 85;
            this.bbiDockDocked.Name = "bbiDockDocked";
            this.shortcutProvider.SetShortcutName(this.bbiDockDocked, null);
            this.bbiDockDocked.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            //
            // bbiDockDocument
            //
            resources.ApplyResources(this.bbiDockDocument, "bbiDockDocument");
            this.bbiDockDocument.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiDockDocument.Id = 86;
            this.bbiDockDocument.Name = "bbiDockDocument";
            this.shortcutProvider.SetShortcutName(this.bbiDockDocument, null);
            this.bbiDockDocument.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            //
            // bbiDockFloating
            //
            resources.ApplyResources(this.bbiDockFloating, "bbiDockFloating");
            this.bbiDockFloating.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiDockFloating.Id = 87;
            this.bbiDockFloating.Name = "bbiDockFloating";
            this.shortcutProvider.SetShortcutName(this.bbiDockFloating, null);
            this.bbiDockFloating.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            //
            // bbiDockAutoHide
            //
            resources.ApplyResources(this.bbiDockAutoHide, "bbiDockAutoHide");
            this.bbiDockAutoHide.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiDockAutoHide.Id = 88;
            this.bbiDockAutoHide.Name = "bbiDockAutoHide";
            this.shortcutProvider.SetShortcutName(this.bbiDockAutoHide, null);
            this.bbiDockAutoHide.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            //
            // bbiDockHide
            //
            resources.ApplyResources(this.bbiDockHide, "bbiDockHide");
            this.bbiDockHide.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiDockHide.Id = 89;
            this.bbiDockHide.Name = "bbiDockHide";
            this.shortcutProvider.SetShortcutName(this.bbiDockHide, null);
            this.bbiDockHide.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
            //
            // bbiCloseOtherTabs
            //
            resources.ApplyResources(this.bbiCloseOtherTabs, "bbiCloseOtherTabs");
            this.bbiCloseOtherTabs.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiCloseOtherTabs.Id = 129;
            this.bbiCloseOtherTabs.Name = "bbiCloseOtherTabs";
            this.shortcutProvider.SetShortcutName(this.bbiCloseOtherTabs, null);
            this.bbiCloseOtherTabs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCloseOtherTabs_ItemClick);
            //
            // bbiRenameTab
            //
            resources.ApplyResources(this.bbiRenameTab, "bbiRenameTab");
            this.bbiRenameTab.CategoryGuid = new System.Guid("5b222ad2-8dc6-4d20-8f4f-408baec304f8");
            this.bbiRenameTab.Id = 131;
            this.bbiRenameTab.Name = "bbiRenameTab";
            this.shortcutProvider.SetShortcutName(this.bbiRenameTab, null);
            this.bbiRenameTab.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRenameTab_ItemClick);
            //
            // bbiReconnectTo
            //
            resources.ApplyResources(this.bbiReconnectTo, "bbiReconnectTo");
            this.bbiReconnectTo.Id = 133;
            this.bbiReconnectTo.Name = "bbiReconnectTo";
            this.shortcutProvider.SetShortcutName(this.bbiReconnectTo, null);
            this.bbiReconnectTo.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiReconnectTo_ItemClick);
            //
            // bbNewDiagram
            //
            resources.ApplyResources(this.bbNewDiagram, "bbNewDiagram");
            this.bbNewDiagram.Id = 134;
            this.bbNewDiagram.Name = "bbNewDiagram";
            this.shortcutProvider.SetShortcutName(this.bbNewDiagram, null);
            this.bbNewDiagram.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbNewDiagram_ItemClick);
            //
            // bbNewBrowser
            //
            resources.ApplyResources(this.bbNewBrowser, "bbNewBrowser");
            this.bbNewBrowser.Id = 135;
            this.bbNewBrowser.Name = "bbNewBrowser";
            this.shortcutProvider.SetShortcutName(this.bbNewBrowser, null);
            this.bbNewBrowser.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbNewBrowser_ItemClick);
            //
            // bbQueryBuilder
            //
            resources.ApplyResources(this.bbQueryBuilder, "bbQueryBuilder");
            this.bbQueryBuilder.Id = 136;
            this.bbQueryBuilder.Name = "bbQueryBuilder";
            this.shortcutProvider.SetShortcutName(this.bbQueryBuilder, null);
            this.bbQueryBuilder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbQueryBuilder_ItemClick);
            //
            // bbNewEditor
            //
            resources.ApplyResources(this.bbNewEditor, "bbNewEditor");
            this.bbNewEditor.Id = 137;
            this.bbNewEditor.Name = "bbNewEditor";
            this.shortcutProvider.SetShortcutName(this.bbNewEditor, null);
            this.bbNewEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbNewEditor_ItemClick);
            //
            // bbNewAutomation
            //
            resources.ApplyResources(this.bbNewAutomation, "bbNewAutomation");
            this.bbNewAutomation.Id = 138;
            this.bbNewAutomation.Name = "bbNewAutomation";
            this.shortcutProvider.SetShortcutName(this.bbNewAutomation, null);
            this.bbNewAutomation.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbNewAutomation_ItemClick);
            //
            // repositoryItemIndeterminedProgress
            //
            this.repositoryItemIndeterminedProgress.Name = "repositoryItemIndeterminedProgress";
            this.repositoryItemIndeterminedProgress.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.repositoryItemIndeterminedProgress.ShowTitle = true;
            //
            // popupMenuTabs
            //
            this.popupMenuTabs.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo( DevExpress.XtraBars.BarLinkUserDefines.Caption, this.currentConnectionItem, "Change Connection", true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiReconnectTo),
            new DevExpress.XtraBars.LinkPersistInfo( this.saveFileButton,  true),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveFileAsButton),
            new DevExpress.XtraBars.LinkPersistInfo( this.bbiRenameTab),
            new DevExpress.XtraBars.LinkPersistInfo( this.closeButton),
            new DevExpress.XtraBars.LinkPersistInfo( this.bbiCloseOtherTabs),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopyFullPath, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpenContainingFolder),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbSendToProjectManager),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiFileProperties),
            new DevExpress.XtraBars.LinkPersistInfo( this.bbiNewHorizontalGroup,  true),
            new DevExpress.XtraBars.LinkPersistInfo( this.bbiNewVerticalGroup),
            new DevExpress.XtraBars.LinkPersistInfo( this.bbiCombineTabGroups, true),
            new DevExpress.XtraBars.LinkPersistInfo( this.bbNewDiagram),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbNewBrowser),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbQueryBuilder),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbNewEditor),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbNewAutomation)});
            this.popupMenuTabs.Manager = this.barManager;
            this.popupMenuTabs.Name = "popupMenuTabs";
            this.popupMenuTabs.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenuTabs_BeforePopup);
            //
            // hideMessageTimer
            //
            this.hideMessageTimer.Tick += new System.EventHandler(this.hideMessageTimer_Tick);
            //
            // popupMenuDock
            //
            this.popupMenuDock.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDockFloating),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDockDocked),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDockDocument),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDockAutoHide),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDockHide)});
            this.popupMenuDock.Manager = this.barManager;
            this.popupMenuDock.Name = "popupMenuDock";
            //
            // notifyIcon
            //
            resources.ApplyResources(this.notifyIcon, "notifyIcon");
            this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
            //
            // formPosition
            //
            this.formPosition.Form = this;
            this.formPosition.SettingsName = null;
            //
            // documentManager
            //
            this.globalImageListManager.SetGlobalImages(this.documentManager, null);
            this.documentManager.MdiParent = this;
            this.documentManager.MenuManager = this.barManager;
            this.documentManager.View = this.mainTabbedView;
            this.documentManager.ViewCollection.AddRange(new DevExpress.XtraBars.Docking2010.Views.BaseView[] {
            this.mainTabbedView});
            //
            // mainTabbedView
            //
            this.mainTabbedView.DocumentGroupProperties.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Change connection", -1, true, true, DevExpress.XtraEditors.ImageLocation.TopLeft, ((System.Drawing.Image)(resources.GetObject("mainTabbedView.DocumentGroupProperties.CustomHeaderButtons"))), serializableAppearanceObject5, "", null, null, true)});
            this.mainTabbedView.EndDocking += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.mainTabbedView_EndDocking);
            this.mainTabbedView.DocumentActivated += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.mainTabbedView_DocumentActivated);
            this.mainTabbedView.BeginFloating += new DevExpress.XtraBars.Docking2010.Views.DocumentCancelEventHandler(this.mainTabbedView_BeginFloating);
            this.mainTabbedView.CustomHeaderButtonClick += new DevExpress.XtraBars.Docking2010.Views.CustomHeaderButtonEventHandler(this.mainTabbedView_CustomHeaderButtonClick);
            this.mainTabbedView.DocumentClosed += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.mainTabbedView_DocumentClosed);
            this.mainTabbedView.PopupMenuShowing += new DevExpress.XtraBars.Docking2010.Views.PopupMenuShowingEventHandler(this.mainTabbedView_PopupMenuShowing);
            this.mainTabbedView.EndFloating += new DevExpress.XtraBars.Docking2010.Views.DocumentEventHandler(this.mainTabbedView_EndFloating);
            //
            // MainForm
            //
            this.AllowDrop = true;
            this.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("MainForm.Appearance.BackColor")));
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.ShowInTaskbar = true;
            this.Deactivate += new System.EventHandler(this.MainForm_Deactivate);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCurrentConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemIndeterminedProgress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuTabs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenuDock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.formPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.documentManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainTabbedView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
