using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;

namespace Quest.Toad.Grid
{
    partial class ToadGridControl
    {
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToadGridControl));
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.gridView = new ToadGridControl.ToadGridView();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bbiGridView = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCardView = new DevExpress.XtraBars.BarButtonItem();
            this.bsiExport = new DevExpress.XtraBars.BarSubItem();
            this.bbiExportWizard = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSaveToMicrosoftQuery = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOpenInTableBrowser = new DevExpress.XtraBars.BarButtonItem();
            this.bbiPrint = new DevExpress.XtraBars.BarButtonItem();
            this.bbiRowCount = new DevExpress.XtraBars.BarButtonItem();
            this.readAllItem = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCopy = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOpenInReportDesigner = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCopyCell = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOpenInPivotGrid = new DevExpress.XtraBars.BarButtonItem();
            this.bbiOpenAsChart = new DevExpress.XtraBars.BarButtonItem();
            this.barSendTo = new DevExpress.XtraBars.BarSubItem();
            this.bbiProjectManager = new DevExpress.XtraBars.BarButtonItem();
            this.btnStoreData = new DevExpress.XtraBars.BarButtonItem();
            this.btnPublishData = new DevExpress.XtraBars.BarButtonItem();
            this.bbiVisualize = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDecisionPoint = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDataCleansing = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDefineFilter = new DevExpress.XtraBars.BarButtonItem();
            this.bciReadOnly = new DevExpress.XtraBars.BarCheckItem();
            this.bbiPreviewLine = new DevExpress.XtraBars.BarButtonItem();
            this.showSubItem = new DevExpress.XtraBars.BarSubItem();
            this.bbiLineNumbers = new DevExpress.XtraBars.BarButtonItem();
            this.bbiRowState = new DevExpress.XtraBars.BarButtonItem();
            this.bbiGroupPanel = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSummaryFooterPanel = new DevExpress.XtraBars.BarButtonItem();
            this.bbiNavigatorPanel = new DevExpress.XtraBars.BarButtonItem();
            this.bbiNotNullIndicator = new DevExpress.XtraBars.BarButtonItem();
            this.bbiApplyToAllGrids = new DevExpress.XtraBars.BarButtonItem();
            this.bbiMultilineAsOneLine = new DevExpress.XtraBars.BarCheckItem();
            this.bsiExportQuick = new DevExpress.XtraBars.BarSubItem();
            this.bsiExportFile = new DevExpress.XtraBars.BarSubItem();
            this.bbiExportExcelFile = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportCsvFile = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportHtmlFile = new DevExpress.XtraBars.BarButtonItem();
            this.bsiExportInstance = new DevExpress.XtraBars.BarSubItem();
            this.bbiExportExcelInstance = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportExcelActiveCell = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportInstanceNew = new DevExpress.XtraBars.BarButtonItem();
            this.bsiExportPivot = new DevExpress.XtraBars.BarSubItem();
            this.bbiExportExcelPivot = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportExcelPivotActiveCell = new DevExpress.XtraBars.BarButtonItem();
            this.bsiExportLink = new DevExpress.XtraBars.BarSubItem();
            this.bbiExportExcelLink = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportExcelLinkActiveCell = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportExcelLinkPivot = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExportExcelLinkActivePivotActiveCell = new DevExpress.XtraBars.BarButtonItem();
            this.bsiExcelChart = new DevExpress.XtraBars.BarSubItem();
            this.bbiExcelColumnChart = new DevExpress.XtraBars.BarButtonItem();
            this.bbiExcelPieChart = new DevExpress.XtraBars.BarButtonItem();
            this.bbiReadLobs = new DevExpress.XtraBars.BarButtonItem();
            this.compareSubItem = new DevExpress.XtraBars.BarSubItem();
            this.saveHistoryItem = new DevExpress.XtraBars.BarButtonItem();
            this.recallCompareItem = new DevExpress.XtraBars.BarButtonItem();
            this.bbiLocalStorage = new DevExpress.XtraBars.BarButtonItem();
            this.bbiHistogramDialog = new DevExpress.XtraBars.BarButtonItem();
            this.editMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.pnlNavigator = new DevExpress.XtraEditors.PanelControl();
            this.editButton = new DevExpress.XtraEditors.DropDownButton();
            this.pnlRecordCount = new DevExpress.XtraEditors.PanelControl();
            this.lblRecordCount = new Quest.Toad.Controls.ToadLabel();
            this.pnlBatch = new DevExpress.XtraEditors.PanelControl();
            this.btnReject = new DevExpress.XtraEditors.SimpleButton();
            this.btnSubmit = new DevExpress.XtraEditors.SimpleButton();
            this.dataNavigator = new DevExpress.XtraEditors.DataNavigator();
            this.imageListIndicators = new System.Windows.Forms.ImageList(this.components);
            this.commandUpdateTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.editMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlNavigator)).BeginInit();
            this.pnlNavigator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlRecordCount)).BeginInit();
            this.pnlRecordCount.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBatch)).BeginInit();
            this.pnlBatch.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
            // 
            // gridControl
            // 
            this.gridControl.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.gridControl, "gridControl");
            // 
            // gridControl.EmbeddedNavigator
            // 
            this.gridControl.EmbeddedNavigator.Buttons.Append.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.Append.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.CancelEdit.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.CancelEdit.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.Edit.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.Edit.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.EndEdit.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.EndEdit.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.First.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.First.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.Last.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.Last.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.Next.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.Next.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.NextPage.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.NextPage.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.Prev.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.Prev.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.PrevPage.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.PrevPage.Hint");
            this.gridControl.EmbeddedNavigator.Buttons.Remove.Hint = resources.GetString("gridControl.EmbeddedNavigator.Buttons.Remove.Hint");
            this.gridControl.ExternalRepository = this.persistentRepository;
            this.helpTopicProvider.SetHelpFile(this.gridControl, "");
            this.helpTopicProvider.SetHelpTopic(this.gridControl, "");
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.gridControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridControl_KeyDown);
            this.gridControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gridControl_MouseClick);
            this.gridControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridControl_MouseDown);
            this.gridControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridControl_MouseMove);
            this.globalImageListManager.SetGlobalImages(this.gridView, null);
            // 
            // gridView
            // 
            this.gridView.GridControl = this.gridControl;
            resources.ApplyResources(this.gridView, "gridView");
            this.gridView.GroupSummary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridGroupSummaryItem((DevExpress.Data.SummaryItemType)(resources.GetObject("gridView.GroupSummary")), resources.GetString("gridView.GroupSummary1"), ((DevExpress.XtraGrid.Columns.GridColumn)(resources.GetObject("gridView.GroupSummary2"))), resources.GetString("gridView.GroupSummary3"))});
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gridView.OptionsLayout.StoreAppearance = true;
            this.gridView.OptionsNavigation.AutoFocusNewRow = true;
            this.gridView.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CellSelect;
            this.gridView.OptionsView.AutoCalcPreviewLineCount = true;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.PreviewLineCount = 15;
            this.gridView.ReverseNumericAlignment = false;
            this.gridView.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
            this.gridView.CustomDrawRowFooter += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawRowFooter);
            this.gridView.CustomDrawFooter += new DevExpress.XtraGrid.Views.Base.RowObjectCustomDrawEventHandler(this.gridView_CustomDrawFooter);
            this.gridView.CalcPreviewText += new DevExpress.XtraGrid.Views.Grid.CalcPreviewTextEventHandler(this.gridView_CalcPreviewText);
            this.gridView.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridView_SelectionChanged);
            this.gridView.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView_ShowingEditor);
            this.gridView.ShownEditor += new System.EventHandler(this.gridView_ShownEditor);
            this.gridView.StartSorting += new System.EventHandler(this.gridView_StartGrouping);
            this.gridView.StartGrouping += new System.EventHandler(this.gridView_StartGrouping);
            this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView_CellValueChanged);
            this.gridView.InvalidRowException += new DevExpress.XtraGrid.Views.Base.InvalidRowExceptionEventHandler(this.gridView_InvalidRowException);
            this.gridView.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gridView_ValidateRow);
            this.gridView.ColumnFilterChanged += new System.EventHandler(this.currentView_ColumnFilterChanged);
            this.gridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gridView_KeyDown);
            this.gridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseDown);
            this.gridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridView_MouseUp);
            this.gridView.DoubleClick += new System.EventHandler(this.InternalDoubleClick);
            this.gridView.DataSourceChanged += new System.EventHandler(this.ViewDataSourceChanged);
            this.gridView.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.gridView_InvalidValueException);
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowMoveBarOnToolbar = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, null);
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiGridView,
            this.bbiCardView,
            this.bsiExport,
            this.bbiOpenInTableBrowser,
            this.bbiExportWizard,
            this.bbiPrint,
            this.bbiRowCount,
            this.readAllItem,
            this.bbiCopy,
            this.bbiOpenInReportDesigner,
            this.bbiCopyCell,
            this.bbiOpenInPivotGrid,
            this.bbiOpenAsChart,
            this.barSendTo,
            this.bbiSaveToMicrosoftQuery,
            this.bbiDefineFilter,
            this.bciReadOnly,
            this.bbiPreviewLine,
            this.showSubItem,
            this.bbiLineNumbers,
            this.bsiExportQuick,
            this.bsiExportFile,
            this.bsiExportInstance,
            this.bsiExportPivot,
            this.bsiExportLink,
            this.bbiExportExcelFile,
            this.bbiExportCsvFile,
            this.bbiExportHtmlFile,
            this.bbiExportExcelInstance,
            this.bbiExportExcelActiveCell,
            this.bbiExportExcelPivot,
            this.bbiExportExcelPivotActiveCell,
            this.bbiExportExcelLink,
            this.bbiExportExcelLinkActiveCell,
            this.bbiExportExcelLinkPivot,
            this.bbiExportExcelLinkActivePivotActiveCell,
            this.bbiRowState,
            this.bbiReadLobs,
            this.compareSubItem,
            this.saveHistoryItem,
            this.recallCompareItem,
            this.bbiGroupPanel,
            this.bbiNavigatorPanel,
            this.bbiSummaryFooterPanel,
            this.bbiNotNullIndicator,
            this.bbiApplyToAllGrids,
            this.bbiExportInstanceNew,
            this.bbiLocalStorage,
            this.bbiHistogramDialog,
            this.bbiVisualize,
            this.bbiDataCleansing,
            this.bsiExcelChart,
            this.bbiExcelColumnChart,
            this.bbiExcelPieChart,
            this.bbiProjectManager,
            this.btnStoreData,
            this.btnPublishData,
            this.bbiMultilineAsOneLine,
            this.bbiDecisionPoint});
            this.barManager.MaxItemId = 72;
            this.barManager.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager_QueryShowPopupMenu);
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
            // bbiGridView
            // 
            this.bbiGridView.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiGridView, "bbiGridView");
            this.bbiGridView.CategoryGuid = new System.Guid("d54ad132-beb9-44bc-b49b-c549b8a22cf2");
            this.bbiGridView.Down = true;
            this.bbiGridView.GroupIndex = 1;
            this.bbiGridView.Id = 0;
            this.bbiGridView.Name = "bbiGridView";
            this.bbiGridView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiGridView_ItemClick);
            // 
            // bbiCardView
            // 
            this.bbiCardView.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiCardView, "bbiCardView");
            this.bbiCardView.CategoryGuid = new System.Guid("d54ad132-beb9-44bc-b49b-c549b8a22cf2");
            this.bbiCardView.GroupIndex = 1;
            this.bbiCardView.Id = 1;
            this.bbiCardView.Name = "bbiCardView";
            this.bbiCardView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCardView_ItemClick);
            // 
            // bsiExport
            // 
            resources.ApplyResources(this.bsiExport, "bsiExport");
            this.bsiExport.CategoryGuid = new System.Guid("40a679e4-4093-4bd3-9304-9b6adec62f81");
            this.bsiExport.Id = 4;
            this.bsiExport.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportWizard),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSaveToMicrosoftQuery)});
            this.bsiExport.Name = "bsiExport";
            // 
            // bbiExportWizard
            // 
            resources.ApplyResources(this.bbiExportWizard, "bbiExportWizard");
            this.bbiExportWizard.CategoryGuid = new System.Guid("40a679e4-4093-4bd3-9304-9b6adec62f81");
            this.bbiExportWizard.Id = 5;
            this.bbiExportWizard.Name = "bbiExportWizard";
            this.bbiExportWizard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiExportWizard_ItemClick);
            // 
            // bbiSaveToMicrosoftQuery
            // 
            resources.ApplyResources(this.bbiSaveToMicrosoftQuery, "bbiSaveToMicrosoftQuery");
            this.bbiSaveToMicrosoftQuery.Id = 17;
            this.bbiSaveToMicrosoftQuery.Name = "bbiSaveToMicrosoftQuery";
            this.bbiSaveToMicrosoftQuery.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSaveToMicrosoftQuery_ItemClick);
            // 
            // bbiOpenInTableBrowser
            // 
            resources.ApplyResources(this.bbiOpenInTableBrowser, "bbiOpenInTableBrowser");
            this.bbiOpenInTableBrowser.CategoryGuid = new System.Guid("c150cfb7-820c-4685-b367-7a5885ac7f5b");
            this.bbiOpenInTableBrowser.Id = 3;
            this.bbiOpenInTableBrowser.Name = "bbiOpenInTableBrowser";
            this.bbiOpenInTableBrowser.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiOpenInTableBrowser.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOpenInTableBrowser_ItemClick);
            // 
            // bbiPrint
            // 
            resources.ApplyResources(this.bbiPrint, "bbiPrint");
            this.bbiPrint.CategoryGuid = new System.Guid("f0ee89fe-1b7f-4a91-903c-38f63ce1b9b0");
            this.bbiPrint.Id = 6;
            this.bbiPrint.Name = "bbiPrint";
            this.bbiPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPrint_ItemClick);
            // 
            // bbiRowCount
            // 
            resources.ApplyResources(this.bbiRowCount, "bbiRowCount");
            this.bbiRowCount.CategoryGuid = new System.Guid("f0ee89fe-1b7f-4a91-903c-38f63ce1b9b0");
            this.bbiRowCount.Id = 16;
            this.bbiRowCount.Name = "bbiRowCount";
            this.bbiRowCount.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRowCount_ItemClick);
            // 
            // readAllItem
            // 
            resources.ApplyResources(this.readAllItem, "readAllItem");
            this.readAllItem.CategoryGuid = new System.Guid("f0ee89fe-1b7f-4a91-903c-38f63ce1b9b0");
            this.readAllItem.Id = 9;
            this.readAllItem.Name = "readAllItem";
            this.readAllItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.readAllItem_ItemClick);
            // 
            // bbiCopy
            // 
            resources.ApplyResources(this.bbiCopy, "bbiCopy");
            this.bbiCopy.CategoryGuid = new System.Guid("f0ee89fe-1b7f-4a91-903c-38f63ce1b9b0");
            this.bbiCopy.Id = 10;
            this.bbiCopy.MergeOrder = 9001;
            this.bbiCopy.Name = "bbiCopy";
            this.bbiCopy.Tag = "9";
            this.bbiCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCopy_ItemClick);
            // 
            // bbiOpenInReportDesigner
            // 
            resources.ApplyResources(this.bbiOpenInReportDesigner, "bbiOpenInReportDesigner");
            this.bbiOpenInReportDesigner.CategoryGuid = new System.Guid("c150cfb7-820c-4685-b367-7a5885ac7f5b");
            this.bbiOpenInReportDesigner.Id = 11;
            this.bbiOpenInReportDesigner.Name = "bbiOpenInReportDesigner";
            this.bbiOpenInReportDesigner.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiOpenInReportDesigner.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOpenInReportDesigner_ItemClick);
            // 
            // bbiCopyCell
            // 
            resources.ApplyResources(this.bbiCopyCell, "bbiCopyCell");
            this.bbiCopyCell.CategoryGuid = new System.Guid("f0ee89fe-1b7f-4a91-903c-38f63ce1b9b0");
            this.bbiCopyCell.Id = 12;
            this.bbiCopyCell.Name = "bbiCopyCell";
            this.bbiCopyCell.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCopyCell_ItemClick);
            // 
            // bbiOpenInPivotGrid
            // 
            resources.ApplyResources(this.bbiOpenInPivotGrid, "bbiOpenInPivotGrid");
            this.bbiOpenInPivotGrid.CategoryGuid = new System.Guid("c150cfb7-820c-4685-b367-7a5885ac7f5b");
            this.bbiOpenInPivotGrid.Id = 13;
            this.bbiOpenInPivotGrid.Name = "bbiOpenInPivotGrid";
            this.bbiOpenInPivotGrid.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiOpenInPivotGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOpenInPivotGrid_ItemClick);
            // 
            // bbiOpenAsChart
            // 
            resources.ApplyResources(this.bbiOpenAsChart, "bbiOpenAsChart");
            this.bbiOpenAsChart.CategoryGuid = new System.Guid("c150cfb7-820c-4685-b367-7a5885ac7f5b");
            this.bbiOpenAsChart.Id = 14;
            this.bbiOpenAsChart.Name = "bbiOpenAsChart";
            this.bbiOpenAsChart.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiOpenAsChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiOpenAsChart_ItemClick);
            // 
            // barSendTo
            // 
            resources.ApplyResources(this.barSendTo, "barSendTo");
            this.barSendTo.CategoryGuid = new System.Guid("c150cfb7-820c-4685-b367-7a5885ac7f5b");
            this.barSendTo.Id = 15;
            this.barSendTo.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpenInTableBrowser),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpenInReportDesigner),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpenAsChart),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiProjectManager),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnStoreData, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnPublishData),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpenInPivotGrid, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiVisualize),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDecisionPoint),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDataCleansing)});
            this.barSendTo.Name = "barSendTo";
            this.barSendTo.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // bbiProjectManager
            // 
            resources.ApplyResources(this.bbiProjectManager, "bbiProjectManager");
            this.bbiProjectManager.Id = 67;
            this.bbiProjectManager.Name = "bbiProjectManager";
            this.bbiProjectManager.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // btnStoreData
            // 
            resources.ApplyResources(this.btnStoreData, "btnStoreData");
            this.btnStoreData.Id = 68;
            this.btnStoreData.ImageIndex = 758;
            this.btnStoreData.Name = "btnStoreData";
            this.btnStoreData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnStoreData_ItemClick);
            // 
            // btnPublishData
            // 
            resources.ApplyResources(this.btnPublishData, "btnPublishData");
            this.btnPublishData.Id = 69;
            this.btnPublishData.ImageIndex = 806;
            this.btnPublishData.Name = "btnPublishData";
            this.btnPublishData.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnPublishData_ItemClick);
            // 
            // bbiVisualize
            // 
            resources.ApplyResources(this.bbiVisualize, "bbiVisualize");
            this.bbiVisualize.Id = 60;
            this.bbiVisualize.Name = "bbiVisualize";
            this.bbiVisualize.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiVisualize_ItemClick);
            // 
            // bbiDecisionPoint
            // 
            resources.ApplyResources(this.bbiDecisionPoint, "bbiDecisionPoint");
            this.bbiDecisionPoint.Id = 71;
            this.bbiDecisionPoint.Name = "bbiDecisionPoint";
            this.bbiDecisionPoint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDecisionPoint_ItemClick);
            // 
            // bbiDataCleansing
            // 
            resources.ApplyResources(this.bbiDataCleansing, "bbiDataCleansing");
            this.bbiDataCleansing.Id = 63;
            this.bbiDataCleansing.Name = "bbiDataCleansing";
            this.bbiDataCleansing.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDataCleansing_ItemClick);
            // 
            // bbiDefineFilter
            // 
            resources.ApplyResources(this.bbiDefineFilter, "bbiDefineFilter");
            this.bbiDefineFilter.Id = 21;
            this.bbiDefineFilter.Name = "bbiDefineFilter";
            this.bbiDefineFilter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDefineFilter_ItemClick);
            // 
            // bciReadOnly
            // 
            resources.ApplyResources(this.bciReadOnly, "bciReadOnly");
            this.bciReadOnly.Id = 22;
            this.bciReadOnly.Name = "bciReadOnly";
            this.bciReadOnly.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.bciReadOnly_CheckedChanged);
            // 
            // bbiPreviewLine
            // 
            this.bbiPreviewLine.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiPreviewLine, "bbiPreviewLine");
            this.bbiPreviewLine.Id = 23;
            this.bbiPreviewLine.Name = "bbiPreviewLine";
            this.bbiPreviewLine.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiPreviewLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPreviewLine_ItemClick);
            // 
            // showSubItem
            // 
            resources.ApplyResources(this.showSubItem, "showSubItem");
            this.showSubItem.Id = 24;
            this.showSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGridView),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCardView),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiPreviewLine),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiLineNumbers),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRowState),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiGroupPanel),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSummaryFooterPanel),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiNavigatorPanel),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiNotNullIndicator),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiApplyToAllGrids, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiMultilineAsOneLine, true)});
            this.showSubItem.Name = "showSubItem";
            // 
            // bbiLineNumbers
            // 
            this.bbiLineNumbers.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiLineNumbers, "bbiLineNumbers");
            this.bbiLineNumbers.Id = 25;
            this.bbiLineNumbers.Name = "bbiLineNumbers";
            this.bbiLineNumbers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiLineNumbers_ItemClick);
            // 
            // bbiRowState
            // 
            this.bbiRowState.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiRowState, "bbiRowState");
            this.bbiRowState.Id = 42;
            this.bbiRowState.Name = "bbiRowState";
            this.bbiRowState.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRowState_ItemClick);
            // 
            // bbiGroupPanel
            // 
            this.bbiGroupPanel.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiGroupPanel, "bbiGroupPanel");
            this.bbiGroupPanel.Id = 49;
            this.bbiGroupPanel.Name = "bbiGroupPanel";
            this.bbiGroupPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiGroupPanel_ItemClick);
            // 
            // bbiSummaryFooterPanel
            // 
            this.bbiSummaryFooterPanel.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiSummaryFooterPanel, "bbiSummaryFooterPanel");
            this.bbiSummaryFooterPanel.Id = 51;
            this.bbiSummaryFooterPanel.Name = "bbiSummaryFooterPanel";
            this.bbiSummaryFooterPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSummaryFooterPanel_ItemClick);
            // 
            // bbiNavigatorPanel
            // 
            this.bbiNavigatorPanel.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiNavigatorPanel, "bbiNavigatorPanel");
            this.bbiNavigatorPanel.Id = 50;
            this.bbiNavigatorPanel.Name = "bbiNavigatorPanel";
            this.bbiNavigatorPanel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNavigatorPanel_ItemClick);
            // 
            // bbiNotNullIndicator
            // 
            this.bbiNotNullIndicator.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.Check;
            resources.ApplyResources(this.bbiNotNullIndicator, "bbiNotNullIndicator");
            this.bbiNotNullIndicator.Id = 53;
            this.bbiNotNullIndicator.Name = "bbiNotNullIndicator";
            this.bbiNotNullIndicator.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiNotNullIndicator_ItemClick);
            // 
            // bbiApplyToAllGrids
            // 
            resources.ApplyResources(this.bbiApplyToAllGrids, "bbiApplyToAllGrids");
            this.bbiApplyToAllGrids.Id = 54;
            this.bbiApplyToAllGrids.Name = "bbiApplyToAllGrids";
            this.bbiApplyToAllGrids.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiApplyToAllGrids_ItemClick);
            // 
            // bbiMultilineAsOneLine
            // 
            resources.ApplyResources(this.bbiMultilineAsOneLine, "bbiMultilineAsOneLine");
            this.bbiMultilineAsOneLine.Checked = true;
            this.bbiMultilineAsOneLine.Id = 70;
            this.bbiMultilineAsOneLine.Name = "bbiMultilineAsOneLine";
            this.bbiMultilineAsOneLine.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMultilineAsOneLine_ItemClick);
            // 
            // bsiExportQuick
            // 
            resources.ApplyResources(this.bsiExportQuick, "bsiExportQuick");
            this.bsiExportQuick.Id = 26;
            this.bsiExportQuick.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiExportFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiExportInstance),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiExportPivot),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiExportLink),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiExcelChart)});
            this.bsiExportQuick.Name = "bsiExportQuick";
            // 
            // bsiExportFile
            // 
            resources.ApplyResources(this.bsiExportFile, "bsiExportFile");
            this.bsiExportFile.Id = 27;
            this.bsiExportFile.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportCsvFile),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportHtmlFile)});
            this.bsiExportFile.Name = "bsiExportFile";
            // 
            // bbiExportExcelFile
            // 
            resources.ApplyResources(this.bbiExportExcelFile, "bbiExportExcelFile");
            this.bbiExportExcelFile.Id = 31;
            this.bbiExportExcelFile.Name = "bbiExportExcelFile";
            this.bbiExportExcelFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportCsvFile
            // 
            resources.ApplyResources(this.bbiExportCsvFile, "bbiExportCsvFile");
            this.bbiExportCsvFile.Id = 32;
            this.bbiExportCsvFile.Name = "bbiExportCsvFile";
            this.bbiExportCsvFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportHtmlFile
            // 
            resources.ApplyResources(this.bbiExportHtmlFile, "bbiExportHtmlFile");
            this.bbiExportHtmlFile.Id = 33;
            this.bbiExportHtmlFile.Name = "bbiExportHtmlFile";
            this.bbiExportHtmlFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bsiExportInstance
            // 
            resources.ApplyResources(this.bsiExportInstance, "bsiExportInstance");
            this.bsiExportInstance.Id = 28;
            this.bsiExportInstance.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelInstance),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelActiveCell),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportInstanceNew)});
            this.bsiExportInstance.Name = "bsiExportInstance";
            // 
            // bbiExportExcelInstance
            // 
            resources.ApplyResources(this.bbiExportExcelInstance, "bbiExportExcelInstance");
            this.bbiExportExcelInstance.Id = 34;
            this.bbiExportExcelInstance.Name = "bbiExportExcelInstance";
            this.bbiExportExcelInstance.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportExcelActiveCell
            // 
            resources.ApplyResources(this.bbiExportExcelActiveCell, "bbiExportExcelActiveCell");
            this.bbiExportExcelActiveCell.Id = 35;
            this.bbiExportExcelActiveCell.Name = "bbiExportExcelActiveCell";
            this.bbiExportExcelActiveCell.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportInstanceNew
            // 
            resources.ApplyResources(this.bbiExportInstanceNew, "bbiExportInstanceNew");
            this.bbiExportInstanceNew.Id = 56;
            this.bbiExportInstanceNew.Name = "bbiExportInstanceNew";
            this.bbiExportInstanceNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bsiExportPivot
            // 
            resources.ApplyResources(this.bsiExportPivot, "bsiExportPivot");
            this.bsiExportPivot.Id = 29;
            this.bsiExportPivot.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelPivot),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelPivotActiveCell)});
            this.bsiExportPivot.Name = "bsiExportPivot";
            // 
            // bbiExportExcelPivot
            // 
            resources.ApplyResources(this.bbiExportExcelPivot, "bbiExportExcelPivot");
            this.bbiExportExcelPivot.Id = 36;
            this.bbiExportExcelPivot.Name = "bbiExportExcelPivot";
            this.bbiExportExcelPivot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportExcelPivotActiveCell
            // 
            resources.ApplyResources(this.bbiExportExcelPivotActiveCell, "bbiExportExcelPivotActiveCell");
            this.bbiExportExcelPivotActiveCell.Id = 37;
            this.bbiExportExcelPivotActiveCell.Name = "bbiExportExcelPivotActiveCell";
            this.bbiExportExcelPivotActiveCell.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bsiExportLink
            // 
            resources.ApplyResources(this.bsiExportLink, "bsiExportLink");
            this.bsiExportLink.Id = 30;
            this.bsiExportLink.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelLink),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelLinkActiveCell),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelLinkPivot),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExportExcelLinkActivePivotActiveCell)});
            this.bsiExportLink.Name = "bsiExportLink";
            // 
            // bbiExportExcelLink
            // 
            resources.ApplyResources(this.bbiExportExcelLink, "bbiExportExcelLink");
            this.bbiExportExcelLink.Id = 38;
            this.bbiExportExcelLink.Name = "bbiExportExcelLink";
            this.bbiExportExcelLink.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportExcelLinkActiveCell
            // 
            resources.ApplyResources(this.bbiExportExcelLinkActiveCell, "bbiExportExcelLinkActiveCell");
            this.bbiExportExcelLinkActiveCell.Id = 39;
            this.bbiExportExcelLinkActiveCell.Name = "bbiExportExcelLinkActiveCell";
            this.bbiExportExcelLinkActiveCell.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportExcelLinkPivot
            // 
            resources.ApplyResources(this.bbiExportExcelLinkPivot, "bbiExportExcelLinkPivot");
            this.bbiExportExcelLinkPivot.Id = 40;
            this.bbiExportExcelLinkPivot.Name = "bbiExportExcelLinkPivot";
            this.bbiExportExcelLinkPivot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExportExcelLinkActivePivotActiveCell
            // 
            resources.ApplyResources(this.bbiExportExcelLinkActivePivotActiveCell, "bbiExportExcelLinkActivePivotActiveCell");
            this.bbiExportExcelLinkActivePivotActiveCell.Id = 41;
            this.bbiExportExcelLinkActivePivotActiveCell.Name = "bbiExportExcelLinkActivePivotActiveCell";
            this.bbiExportExcelLinkActivePivotActiveCell.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bsiExcelChart
            // 
            resources.ApplyResources(this.bsiExcelChart, "bsiExcelChart");
            this.bsiExcelChart.Id = 64;
            this.bsiExcelChart.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExcelColumnChart),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiExcelPieChart)});
            this.bsiExcelChart.Name = "bsiExcelChart";
            // 
            // bbiExcelColumnChart
            // 
            resources.ApplyResources(this.bbiExcelColumnChart, "bbiExcelColumnChart");
            this.bbiExcelColumnChart.Id = 65;
            this.bbiExcelColumnChart.Name = "bbiExcelColumnChart";
            this.bbiExcelColumnChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiExcelPieChart
            // 
            resources.ApplyResources(this.bbiExcelPieChart, "bbiExcelPieChart");
            this.bbiExcelPieChart.Id = 66;
            this.bbiExcelPieChart.Name = "bbiExcelPieChart";
            this.bbiExcelPieChart.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.bbiExcelPieChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportExcel_ItemClick);
            // 
            // bbiReadLobs
            // 
            resources.ApplyResources(this.bbiReadLobs, "bbiReadLobs");
            this.bbiReadLobs.Id = 43;
            this.bbiReadLobs.Name = "bbiReadLobs";
            this.bbiReadLobs.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiReadLobs_ItemClick);
            // 
            // compareSubItem
            // 
            resources.ApplyResources(this.compareSubItem, "compareSubItem");
            this.compareSubItem.Id = 44;
            this.compareSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.saveHistoryItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.recallCompareItem)});
            this.compareSubItem.Name = "compareSubItem";
            this.compareSubItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.compareSubItem.GetItemData += new System.EventHandler(this.compareSubItem_GetItemData);
            this.compareSubItem.CloseUp += new System.EventHandler(this.compareSubItem_CloseUp);
            // 
            // saveHistoryItem
            // 
            resources.ApplyResources(this.saveHistoryItem, "saveHistoryItem");
            this.saveHistoryItem.Id = 47;
            this.saveHistoryItem.Name = "saveHistoryItem";
            this.saveHistoryItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.saveHistoryItem_ItemClick);
            // 
            // recallCompareItem
            // 
            resources.ApplyResources(this.recallCompareItem, "recallCompareItem");
            this.recallCompareItem.Id = 48;
            this.recallCompareItem.Name = "recallCompareItem";
            this.recallCompareItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.manageHistoryItem_ItemClick);
            // 
            // bbiLocalStorage
            // 
            resources.ApplyResources(this.bbiLocalStorage, "bbiLocalStorage");
            this.bbiLocalStorage.Id = 57;
            this.bbiLocalStorage.Name = "bbiLocalStorage";
            this.bbiLocalStorage.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiLocalStorage_ItemClick);
            // 
            // bbiHistogramDialog
            // 
            resources.ApplyResources(this.bbiHistogramDialog, "bbiHistogramDialog");
            this.bbiHistogramDialog.Id = 58;
            this.bbiHistogramDialog.Name = "bbiHistogramDialog";
            this.bbiHistogramDialog.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHistogramDialog_ItemClick);
            // 
            // editMenu
            // 
            this.editMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bciReadOnly),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDefineFilter)});
            this.editMenu.Manager = this.barManager;
            this.editMenu.Name = "editMenu";
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopy, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopyCell),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiPrint),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiExport, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bsiExportQuick),
            new DevExpress.XtraBars.LinkPersistInfo(this.barSendTo),
            new DevExpress.XtraBars.LinkPersistInfo(this.showSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.compareSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiHistogramDialog),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiReadLobs, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRowCount),
            new DevExpress.XtraBars.LinkPersistInfo(this.readAllItem)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            this.popupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
            // 
            // pnlNavigator
            // 
            this.pnlNavigator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlNavigator.Controls.Add(this.editButton);
            this.pnlNavigator.Controls.Add(this.pnlRecordCount);
            this.pnlNavigator.Controls.Add(this.pnlBatch);
            this.pnlNavigator.Controls.Add(this.dataNavigator);
            resources.ApplyResources(this.pnlNavigator, "pnlNavigator");
            this.helpTopicProvider.SetHelpFile(this.pnlNavigator, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlNavigator, "");
            this.pnlNavigator.Name = "pnlNavigator";
            // 
            // editButton
            // 
            this.editButton.AllowFocus = false;
            resources.ApplyResources(this.editButton, "editButton");
            this.editButton.DropDownControl = this.editMenu;
            this.globalImageListManager.SetGlobalImages(this.editButton, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.editButton, "");
            this.helpTopicProvider.SetHelpTopic(this.editButton, "");
            this.editButton.ImageIndex = 21;
            this.editButton.Name = "editButton";
            this.editButton.Click += new System.EventHandler(this.dropDownEditButton_Click);
            // 
            // pnlRecordCount
            // 
            resources.ApplyResources(this.pnlRecordCount, "pnlRecordCount");
            this.pnlRecordCount.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlRecordCount.Controls.Add(this.lblRecordCount);
            this.helpTopicProvider.SetHelpFile(this.pnlRecordCount, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlRecordCount, "");
            this.pnlRecordCount.Name = "pnlRecordCount";
            // 
            // lblRecordCount
            // 
            resources.ApplyResources(this.lblRecordCount, "lblRecordCount");
            this.globalImageListManager.SetGlobalImages(this.lblRecordCount, null);
            this.helpTopicProvider.SetHelpFile(this.lblRecordCount, "");
            this.helpTopicProvider.SetHelpTopic(this.lblRecordCount, "");
            this.lblRecordCount.Name = "lblRecordCount";
            this.lblRecordCount.SizeChanged += new System.EventHandler(this.lblRecordCount_SizeChanged);
            // 
            // pnlBatch
            // 
            resources.ApplyResources(this.pnlBatch, "pnlBatch");
            this.pnlBatch.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pnlBatch.Controls.Add(this.btnReject);
            this.pnlBatch.Controls.Add(this.btnSubmit);
            this.helpTopicProvider.SetHelpFile(this.pnlBatch, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlBatch, "");
            this.pnlBatch.Name = "pnlBatch";
            // 
            // btnReject
            // 
            resources.ApplyResources(this.btnReject, "btnReject");
            this.globalImageListManager.SetGlobalImages(this.btnReject, null);
            this.helpTopicProvider.SetHelpFile(this.btnReject, "");
            this.helpTopicProvider.SetHelpTopic(this.btnReject, "");
            this.btnReject.Name = "btnReject";
            this.btnReject.Click += new System.EventHandler(this.btnReject_Click);
            // 
            // btnSubmit
            // 
            resources.ApplyResources(this.btnSubmit, "btnSubmit");
            this.globalImageListManager.SetGlobalImages(this.btnSubmit, null);
            this.helpTopicProvider.SetHelpFile(this.btnSubmit, "");
            this.helpTopicProvider.SetHelpTopic(this.btnSubmit, "");
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // dataNavigator
            // 
            resources.ApplyResources(this.dataNavigator, "dataNavigator");
            this.dataNavigator.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.dataNavigator.Buttons.Append.Hint = resources.GetString("dataNavigator.Buttons.Append.Hint");
            this.dataNavigator.Buttons.CancelEdit.Hint = resources.GetString("dataNavigator.Buttons.CancelEdit.Hint");
            this.dataNavigator.Buttons.EndEdit.Hint = resources.GetString("dataNavigator.Buttons.EndEdit.Hint");
            this.dataNavigator.Buttons.First.Hint = resources.GetString("dataNavigator.Buttons.First.Hint");
            this.dataNavigator.Buttons.Last.Hint = resources.GetString("dataNavigator.Buttons.Last.Hint");
            this.dataNavigator.Buttons.Next.Hint = resources.GetString("dataNavigator.Buttons.Next.Hint");
            this.dataNavigator.Buttons.NextPage.Hint = resources.GetString("dataNavigator.Buttons.NextPage.Hint");
            this.dataNavigator.Buttons.Prev.Hint = resources.GetString("dataNavigator.Buttons.Prev.Hint");
            this.dataNavigator.Buttons.PrevPage.Hint = resources.GetString("dataNavigator.Buttons.PrevPage.Hint");
            this.dataNavigator.Buttons.Remove.Hint = resources.GetString("dataNavigator.Buttons.Remove.Hint");
            this.helpTopicProvider.SetHelpFile(this.dataNavigator, "");
            this.helpTopicProvider.SetHelpTopic(this.dataNavigator, "");
            this.dataNavigator.Name = "dataNavigator";
            this.dataNavigator.ShowToolTips = true;
            this.dataNavigator.ToolTipController = this.toolTip;
            this.dataNavigator.ButtonClick += new DevExpress.XtraEditors.NavigatorButtonClickEventHandler(this.dataNavigator_ButtonClick);
            // 
            // imageListIndicators
            // 
            this.imageListIndicators.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListIndicators.ImageStream")));
            this.imageListIndicators.TransparentColor = System.Drawing.Color.Magenta;
            this.imageListIndicators.Images.SetKeyName(0, "ModifiedRecord.png");
            this.imageListIndicators.Images.SetKeyName(1, "NewRecord.png");
            // 
            // commandUpdateTimer
            // 
            this.commandUpdateTimer.Interval = 1000;
            this.commandUpdateTimer.Tick += new System.EventHandler(this.UpdateCommandPanel);
            // 
            // ToadGridControl
            // 
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.pnlNavigator);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ToadGridControl";
            resources.ApplyResources(this, "$this");
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.ToadGridControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.editMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pnlNavigator)).EndInit();
            this.pnlNavigator.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlRecordCount)).EndInit();
            this.pnlRecordCount.ResumeLayout(false);
            this.pnlRecordCount.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlBatch)).EndInit();
            this.pnlBatch.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

		#region Components


		#endregion

   
    }
}
