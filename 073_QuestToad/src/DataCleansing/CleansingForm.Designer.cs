namespace Quest.Toad.DataCleansing
{
    partial class CleansingForm
    {
        private System.ComponentModel.IContainer components;
        private Quest.Toad.Controls.ToadToolTipController toolTip;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.PanelControl InputPanel;
        private DevExpress.XtraEditors.PanelControl OutputPanel;
        private DevExpress.XtraTab.XtraTabControl cleansingTabControl;
        private DevExpress.XtraTab.XtraTabPage tabPageReplace;
        private DevExpress.XtraTab.XtraTabPage tabPageBrowse;
        private DevExpress.XtraTab.XtraTabPage tabPageFilter;
        private DevExpress.XtraTab.XtraTabPage tabPageColumns;
        private DevExpress.XtraTab.XtraTabPage tabPageDups;
        private DataCleansingFindAndReplaceControl dataCleansingFindAndReplaceControl1;
        private DevExpress.XtraEditors.SimpleButton btExport;
        private DevExpress.XtraEditors.SimpleButton btApplyAll;
        private DevExpress.XtraEditors.SimpleButton btApply;
        private DataCleansingFilterDataControl dataCleansingFilterDataControl1;
        private DevExpress.XtraEditors.SimpleButton btRestore;
        private DataCleansingAddColumnControl dataCleansingAddColumnControl1;
        private DevExpress.XtraTab.XtraTabPage tabPageGrouping;
        private DataCleansingGroupingControl dataCleansingGroupingControl1;
        private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter1;
        private System.Windows.Forms.Panel panel1;
        private Quest.Toad.TreeList.ToadTreeList listCleansingActions;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
        private System.Windows.Forms.Panel panel2;
        private Quest.Toad.Grid.Histogram.HistogramControl histogramControl1;
        private DevExpress.XtraEditors.SimpleButton btClear;
        private Quest.Toad.DataCleansing.CleansingControls.Duplicates.CleansingDuplicates cleansingDuplicates1;
        private System.Windows.Forms.Panel panel3;
        private DevExpress.XtraEditors.SimpleButton btnLocalStorage;
        private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
        private Quest.Toad.Controls.ToadLabel previewLabel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            ((DevExpress.XtraGrid.Views.Grid.GridView)outputGrid.GridView).RowCellStyle -= new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(CleansingForm_RowCellStyle);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CleansingForm));
            this.toolTip = new Quest.Toad.Controls.ToadToolTipController(this.components);
            this.splitContainerControl = new DevExpress.XtraEditors.SplitContainerControl();
            this.InputPanel = new DevExpress.XtraEditors.PanelControl();
            this.collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listCleansingActions = new Quest.Toad.TreeList.ToadTreeList();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.cleansingTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageReplace = new DevExpress.XtraTab.XtraTabPage();
            this.dataCleansingFindAndReplaceControl1 = new DataCleansingFindAndReplaceControl();
            this.tabPageFilter = new DevExpress.XtraTab.XtraTabPage();
            this.dataCleansingFilterDataControl1 = new DataCleansingFilterDataControl();
            this.tabPageColumns = new DevExpress.XtraTab.XtraTabPage();
            this.dataCleansingAddColumnControl1 = new DataCleansingAddColumnControl();
            this.tabPageGrouping = new DevExpress.XtraTab.XtraTabPage();
            this.dataCleansingGroupingControl1 = new DataCleansingGroupingControl();
            this.tabPageDups = new DevExpress.XtraTab.XtraTabPage();
            this.cleansingDuplicates1 = new Quest.Toad.DataCleansing.CleansingControls.Duplicates.CleansingDuplicates();
            this.panel3 = new System.Windows.Forms.Panel();
            this.tabPageBrowse = new DevExpress.XtraTab.XtraTabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.histogramControl1 = new Quest.Toad.Grid.Histogram.HistogramControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.previewLabel = new Quest.Toad.Controls.ToadLabel();
            this.btnLocalStorage = new DevExpress.XtraEditors.SimpleButton();
            this.btClear = new DevExpress.XtraEditors.SimpleButton();
            this.btRestore = new DevExpress.XtraEditors.SimpleButton();
            this.btExport = new DevExpress.XtraEditors.SimpleButton();
            this.btApplyAll = new DevExpress.XtraEditors.SimpleButton();
            this.btApply = new DevExpress.XtraEditors.SimpleButton();
            this.OutputPanel = new DevExpress.XtraEditors.PanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).BeginInit();
            this.splitContainerControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.InputPanel)).BeginInit();
            this.InputPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listCleansingActions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cleansingTabControl)).BeginInit();
            this.cleansingTabControl.SuspendLayout();
            this.tabPageReplace.SuspendLayout();
            this.tabPageFilter.SuspendLayout();
            this.tabPageColumns.SuspendLayout();
            this.tabPageGrouping.SuspendLayout();
            this.tabPageDups.SuspendLayout();
            this.tabPageBrowse.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OutputPanel)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, ((string[])(null)));
            this.toolTip.Rounded = true;
            this.toolTip.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
            // 
            // splitContainerControl
            // 
            this.splitContainerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.splitContainerControl, "");
            this.helpTopicProvider.SetHelpTopic(this.splitContainerControl, "");
            this.splitContainerControl.Horizontal = false;
            this.splitContainerControl.Location = new System.Drawing.Point(0, 0);
            this.splitContainerControl.Name = "splitContainerControl";
            this.splitContainerControl.Panel1.Controls.Add(this.InputPanel);
            this.splitContainerControl.Panel1.Controls.Add(this.panelControl1);
            this.splitContainerControl.Panel1.Text = "Panel1";
            this.splitContainerControl.Panel2.Controls.Add(this.OutputPanel);
            this.splitContainerControl.Panel2.Text = "Panel2";
            this.splitContainerControl.Size = new System.Drawing.Size(820, 498);
            this.splitContainerControl.SplitterPosition = 400;
            this.splitContainerControl.TabIndex = 0;
            this.splitContainerControl.Text = "splitContainerControl1";
            // 
            // InputPanel
            // 
            this.InputPanel.Controls.Add(this.collapsibleSplitter1);
            this.InputPanel.Controls.Add(this.panel1);
            this.InputPanel.Controls.Add(this.cleansingTabControl);
            this.InputPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.InputPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.InputPanel, "");
            this.InputPanel.Location = new System.Drawing.Point(0, 0);
            this.InputPanel.Name = "InputPanel";
            this.InputPanel.Size = new System.Drawing.Size(820, 375);
            this.InputPanel.TabIndex = 3;
            // 
            // collapsibleSplitter1
            // 
            this.collapsibleSplitter1.AnimationDelay = 20;
            this.collapsibleSplitter1.AnimationStep = 20;
            this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            this.collapsibleSplitter1.ControlToHide = this.panel1;
            this.collapsibleSplitter1.Dock = System.Windows.Forms.DockStyle.Right;
            this.collapsibleSplitter1.ExpandParentForm = false;
            this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
            this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
            this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
            this.collapsibleSplitter1.Location = new System.Drawing.Point(608, 2);
            this.collapsibleSplitter1.Name = "collapsibleSplitter1";
            this.collapsibleSplitter1.TabIndex = 2;
            this.collapsibleSplitter1.TabStop = false;
            this.collapsibleSplitter1.UseAnimations = false;
            this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.Mozilla;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listCleansingActions);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.helpTopicProvider.SetHelpFile(this.panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.panel1, "");
            this.panel1.Location = new System.Drawing.Point(618, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 371);
            this.panel1.TabIndex = 1;
            // 
            // listCleansingActions
            // 
            this.listCleansingActions.AllowDrop = true;
            this.listCleansingActions.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeListColumn1,
            this.treeListColumn2});
            this.listCleansingActions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.globalImageListManager.SetGlobalImages(this.listCleansingActions, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.listCleansingActions, "");
            this.helpTopicProvider.SetHelpTopic(this.listCleansingActions, "");
            this.listCleansingActions.Location = new System.Drawing.Point(0, 0);
            this.listCleansingActions.Name = "listCleansingActions";
            this.listCleansingActions.OptionsBehavior.AllowIncrementalSearch = true;
            this.listCleansingActions.OptionsBehavior.AutoNodeHeight = false;
            this.listCleansingActions.OptionsBehavior.Editable = false;
            this.listCleansingActions.OptionsLayout.RemoveOldColumns = true;
            this.listCleansingActions.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.listCleansingActions.OptionsView.ExpandButtonCentered = false;
            this.listCleansingActions.OptionsView.ShowButtons = false;
            this.listCleansingActions.OptionsView.ShowRoot = false;
            this.listCleansingActions.RowHeight = 16;
            this.listCleansingActions.Size = new System.Drawing.Size(200, 371);
            this.listCleansingActions.TabIndex = 2;
            this.listCleansingActions.ToolTipController = this.toolTip;
            this.listCleansingActions.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.listCleansingActions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listCleansingActions_KeyDown);
            this.listCleansingActions.Click += new System.EventHandler(this.listCleansingActions_Click);
            // 
            // treeListColumn1
            // 
            this.treeListColumn1.Caption = "Data Cleansing Actions";
            this.treeListColumn1.FieldName = "actionsColumn";
            this.treeListColumn1.Name = "treeListColumn1";
            this.treeListColumn1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn1.OptionsColumn.AllowSort = false;
            this.treeListColumn1.OptionsColumn.ShowInCustomizationForm = false;
            this.treeListColumn1.Visible = true;
            this.treeListColumn1.VisibleIndex = 0;
            this.treeListColumn1.Width = 117;
            // 
            // treeListColumn2
            // 
            this.treeListColumn2.Caption = "Description";
            this.treeListColumn2.FieldName = "descriptionColumn";
            this.treeListColumn2.Name = "treeListColumn2";
            this.treeListColumn2.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.treeListColumn2.OptionsColumn.AllowSort = false;
            this.treeListColumn2.OptionsColumn.ShowInCustomizationForm = false;
            this.treeListColumn2.Visible = true;
            this.treeListColumn2.VisibleIndex = 1;
            this.treeListColumn2.Width = 65;
            // 
            // cleansingTabControl
            // 
            this.cleansingTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.globalImageListManager.SetGlobalImages(this.cleansingTabControl, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.cleansingTabControl, "");
            this.helpTopicProvider.SetHelpTopic(this.cleansingTabControl, "");
            this.cleansingTabControl.Location = new System.Drawing.Point(2, 2);
            this.cleansingTabControl.Name = "cleansingTabControl";
            this.cleansingTabControl.SelectedTabPage = this.tabPageReplace;
            this.cleansingTabControl.Size = new System.Drawing.Size(816, 371);
            this.cleansingTabControl.TabIndex = 0;
            this.cleansingTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageReplace,
            this.tabPageFilter,
            this.tabPageColumns,
            this.tabPageGrouping,
            this.tabPageDups,
            this.tabPageBrowse});
            this.cleansingTabControl.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.cleansingTabControl_SelectedPageChanged);
            this.cleansingTabControl.SelectedPageChanging += new DevExpress.XtraTab.TabPageChangingEventHandler(this.cleansingTabControl_SelectedPageChanging);
            // 
            // tabPageReplace
            // 
            this.tabPageReplace.Controls.Add(this.dataCleansingFindAndReplaceControl1);
            this.helpTopicProvider.SetHelpFile(this.tabPageReplace, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageReplace, "");
            this.tabPageReplace.Name = "tabPageReplace";
            this.tabPageReplace.Size = new System.Drawing.Size(810, 345);
            this.tabPageReplace.Text = "Find and Replace";
            // 
            // dataCleansingFindAndReplaceControl1
            // 
            this.dataCleansingFindAndReplaceControl1.Columns = ((System.Collections.Generic.List<string>)(resources.GetObject("dataCleansingFindAndReplaceControl1.Columns")));
            this.dataCleansingFindAndReplaceControl1.DataGrid = null;
            this.dataCleansingFindAndReplaceControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCleansingFindAndReplaceControl1.Find = "";
            this.helpTopicProvider.SetHelpFile(this.dataCleansingFindAndReplaceControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingFindAndReplaceControl1, "");
            this.dataCleansingFindAndReplaceControl1.Location = new System.Drawing.Point(0, 0);
            this.dataCleansingFindAndReplaceControl1.Name = "dataCleansingFindAndReplaceControl1";
            this.dataCleansingFindAndReplaceControl1.Replace = "";
            this.dataCleansingFindAndReplaceControl1.SelectedColumn = null;
            this.dataCleansingFindAndReplaceControl1.Size = new System.Drawing.Size(810, 345);
            this.dataCleansingFindAndReplaceControl1.TabIndex = 0;
            // 
            // tabPageFilter
            // 
            this.tabPageFilter.Controls.Add(this.dataCleansingFilterDataControl1);
            this.helpTopicProvider.SetHelpFile(this.tabPageFilter, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageFilter, "");
            this.tabPageFilter.Name = "tabPageFilter";
            this.tabPageFilter.Size = new System.Drawing.Size(810, 345);
            this.tabPageFilter.Text = "Filter Data";
            // 
            // dataCleansingFilterDataControl1
            // 
            this.dataCleansingFilterDataControl1.DataView = null;
            this.dataCleansingFilterDataControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.dataCleansingFilterDataControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingFilterDataControl1, "");
            this.dataCleansingFilterDataControl1.Location = new System.Drawing.Point(0, 0);
            this.dataCleansingFilterDataControl1.Name = "dataCleansingFilterDataControl1";
            this.dataCleansingFilterDataControl1.Size = new System.Drawing.Size(810, 345);
            this.dataCleansingFilterDataControl1.TabIndex = 0;
            // 
            // tabPageColumns
            // 
            this.tabPageColumns.Controls.Add(this.dataCleansingAddColumnControl1);
            this.helpTopicProvider.SetHelpFile(this.tabPageColumns, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageColumns, "");
            this.tabPageColumns.Name = "tabPageColumns";
            this.tabPageColumns.Size = new System.Drawing.Size(810, 345);
            this.tabPageColumns.Text = "Calculate Column";
            // 
            // dataCleansingAddColumnControl1
            // 
            this.dataCleansingAddColumnControl1.ColumnExpression = "";
            this.dataCleansingAddColumnControl1.ColumnName = "";
            this.dataCleansingAddColumnControl1.DataView = null;
            this.dataCleansingAddColumnControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCleansingAddColumnControl1.Fields = null;
            this.helpTopicProvider.SetHelpFile(this.dataCleansingAddColumnControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingAddColumnControl1, "");
            this.dataCleansingAddColumnControl1.Location = new System.Drawing.Point(0, 0);
            this.dataCleansingAddColumnControl1.Name = "dataCleansingAddColumnControl1";
            this.dataCleansingAddColumnControl1.Size = new System.Drawing.Size(810, 345);
            this.dataCleansingAddColumnControl1.TabIndex = 0;
            // 
            // tabPageGrouping
            // 
            this.tabPageGrouping.Controls.Add(this.dataCleansingGroupingControl1);
            this.helpTopicProvider.SetHelpFile(this.tabPageGrouping, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageGrouping, "");
            this.tabPageGrouping.Name = "tabPageGrouping";
            this.tabPageGrouping.Size = new System.Drawing.Size(810, 345);
            this.tabPageGrouping.Text = "Group Column";
            // 
            // dataCleansingGroupingControl1
            // 
            this.dataCleansingGroupingControl1.ColumnName = "";
            this.dataCleansingGroupingControl1.DefaultValue = "";
            this.dataCleansingGroupingControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataCleansingGroupingControl1.Fields = null;
            this.dataCleansingGroupingControl1.Groups = new Quest.Toad.DataCleansing.Utilities.Grouping[] {
            ((Quest.Toad.DataCleansing.Utilities.Grouping)(resources.GetObject("dataCleansingGroupingControl1.Groups")))};
            this.helpTopicProvider.SetHelpFile(this.dataCleansingGroupingControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.dataCleansingGroupingControl1, "");
            this.dataCleansingGroupingControl1.Location = new System.Drawing.Point(0, 0);
            this.dataCleansingGroupingControl1.Name = "dataCleansingGroupingControl1";
            this.dataCleansingGroupingControl1.Size = new System.Drawing.Size(810, 345);
            this.dataCleansingGroupingControl1.TabIndex = 0;
            // 
            // tabPageDups
            // 
            this.tabPageDups.Controls.Add(this.cleansingDuplicates1);
            this.tabPageDups.Controls.Add(this.panel3);
            this.helpTopicProvider.SetHelpFile(this.tabPageDups, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageDups, "");
            this.tabPageDups.Name = "tabPageDups";
            this.tabPageDups.Size = new System.Drawing.Size(810, 345);
            this.tabPageDups.Text = "Find Duplicates";
            // 
            // cleansingDuplicates1
            // 
            this.cleansingDuplicates1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cleansingDuplicates1.DupOption = 1;
            this.cleansingDuplicates1.ExportFilename = "C:\\Documents and Settings\\user1\\My Documents\\ExportDuplicates.csv";
            this.helpTopicProvider.SetHelpFile(this.cleansingDuplicates1, "");
            this.helpTopicProvider.SetHelpTopic(this.cleansingDuplicates1, "");
            this.cleansingDuplicates1.KeyColumns = ((System.Collections.Generic.List<string>)(resources.GetObject("cleansingDuplicates1.KeyColumns")));
            this.cleansingDuplicates1.Location = new System.Drawing.Point(0, 0);
            this.cleansingDuplicates1.Name = "cleansingDuplicates1";
            this.cleansingDuplicates1.Size = new System.Drawing.Size(610, 345);
            this.cleansingDuplicates1.TabIndex = 1;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.helpTopicProvider.SetHelpFile(this.panel3, "");
            this.helpTopicProvider.SetHelpTopic(this.panel3, "");
            this.panel3.Location = new System.Drawing.Point(610, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 345);
            this.panel3.TabIndex = 0;
            // 
            // tabPageBrowse
            // 
            this.tabPageBrowse.Controls.Add(this.panel2);
            this.helpTopicProvider.SetHelpFile(this.tabPageBrowse, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageBrowse, "");
            this.tabPageBrowse.Name = "tabPageBrowse";
            this.tabPageBrowse.Size = new System.Drawing.Size(810, 345);
            this.tabPageBrowse.Text = "Column Histogram";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.histogramControl1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.panel2, "");
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(810, 345);
            this.panel2.TabIndex = 0;
            // 
            // histogramControl1
            // 
            this.histogramControl1.ChartTitle = "Histogram Data";
            this.histogramControl1.Columns = ((System.Collections.Generic.List<string>)(resources.GetObject("histogramControl1.Columns")));
            this.histogramControl1.Controller = null;
            this.histogramControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.helpTopicProvider.SetHelpFile(this.histogramControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.histogramControl1, "");
            this.histogramControl1.Location = new System.Drawing.Point(0, 0);
            this.histogramControl1.MaxVal = "?";
            this.histogramControl1.MinVal = "?";
            this.histogramControl1.Name = "histogramControl1";
            this.histogramControl1.SelectedColumn = null;
            this.histogramControl1.SelectedHistogramViewType = default(Quest.Toad.Grid.Histogram.HistogramControl.HistogramViewType);
            this.histogramControl1.SeriesData = ((System.Collections.Generic.Dictionary<string, int>)(resources.GetObject("histogramControl1.SeriesData")));
            this.histogramControl1.Size = new System.Drawing.Size(599, 345);
            this.histogramControl1.StatusMessage = "";
            this.histogramControl1.TabIndex = 1;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.previewLabel);
            this.panelControl1.Controls.Add(this.btnLocalStorage);
            this.panelControl1.Controls.Add(this.btClear);
            this.panelControl1.Controls.Add(this.btRestore);
            this.panelControl1.Controls.Add(this.btExport);
            this.panelControl1.Controls.Add(this.btApplyAll);
            this.panelControl1.Controls.Add(this.btApply);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.panelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.panelControl1, "");
            this.panelControl1.Location = new System.Drawing.Point(0, 375);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(820, 25);
            this.panelControl1.TabIndex = 2;
            // 
            // previewLabel
            // 
            this.previewLabel.AutoSize = true;
            this.globalImageListManager.SetGlobalImages(this.previewLabel, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.previewLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.previewLabel, "");
            this.previewLabel.Location = new System.Drawing.Point(13, 5);
            this.previewLabel.Name = "previewLabel";
            this.previewLabel.Size = new System.Drawing.Size(60, 13);
            this.previewLabel.TabIndex = 17;
            this.previewLabel.Text = "toadLabel1";
            this.previewLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnLocalStorage
            // 
            this.globalImageListManager.SetGlobalImages(this.btnLocalStorage, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.btnLocalStorage, "");
            this.helpTopicProvider.SetHelpTopic(this.btnLocalStorage, "");
            this.btnLocalStorage.Location = new System.Drawing.Point(533, 1);
            this.btnLocalStorage.Name = "btnLocalStorage";
            this.btnLocalStorage.Size = new System.Drawing.Size(75, 23);
            this.btnLocalStorage.TabIndex = 16;
            this.btnLocalStorage.Text = "&Local Storage";
            this.btnLocalStorage.ToolTip = "Execute data cleansing rules and export to local storage";
            this.btnLocalStorage.Click += new System.EventHandler(this.btnLocalStorage_Click);
            // 
            // btClear
            // 
            this.globalImageListManager.SetGlobalImages(this.btClear, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.btClear, "");
            this.helpTopicProvider.SetHelpTopic(this.btClear, "");
            this.btClear.Location = new System.Drawing.Point(369, 1);
            this.btClear.Name = "btClear";
            this.btClear.Size = new System.Drawing.Size(75, 23);
            this.btClear.TabIndex = 15;
            this.btClear.Text = "&Clear";
            this.btClear.Click += new System.EventHandler(this.btClear_Click);
            // 
            // btRestore
            // 
            this.globalImageListManager.SetGlobalImages(this.btRestore, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.btRestore, "");
            this.helpTopicProvider.SetHelpTopic(this.btRestore, "");
            this.btRestore.Location = new System.Drawing.Point(127, 1);
            this.btRestore.Name = "btRestore";
            this.btRestore.Size = new System.Drawing.Size(75, 23);
            this.btRestore.TabIndex = 14;
            this.btRestore.Text = "&Restore";
            this.btRestore.Click += new System.EventHandler(this.btRestore_Click);
            // 
            // btExport
            // 
            this.globalImageListManager.SetGlobalImages(this.btExport, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.btExport, "");
            this.helpTopicProvider.SetHelpTopic(this.btExport, "");
            this.btExport.Location = new System.Drawing.Point(450, 1);
            this.btExport.Name = "btExport";
            this.btExport.Size = new System.Drawing.Size(75, 23);
            this.btExport.TabIndex = 13;
            this.btExport.Text = "&Export";
            this.btExport.ToolTipTitle = "Execute data cleansing rules and export to CSV";
            this.btExport.Click += new System.EventHandler(this.btExecute_Click);
            // 
            // btApplyAll
            // 
            this.globalImageListManager.SetGlobalImages(this.btApplyAll, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.btApplyAll, "");
            this.helpTopicProvider.SetHelpTopic(this.btApplyAll, "");
            this.btApplyAll.Location = new System.Drawing.Point(289, 1);
            this.btApplyAll.Name = "btApplyAll";
            this.btApplyAll.Size = new System.Drawing.Size(75, 23);
            this.btApplyAll.TabIndex = 12;
            this.btApplyAll.Text = "A&pply All";
            this.btApplyAll.ToolTip = "Add a new rule, and, on a fresh copy of the preview, reapply all rules.";
            this.btApplyAll.Click += new System.EventHandler(this.btApplyAll_Click);
            // 
            // btApply
            // 
            this.globalImageListManager.SetGlobalImages(this.btApply, ((string[])(null)));
            this.helpTopicProvider.SetHelpFile(this.btApply, "");
            this.helpTopicProvider.SetHelpTopic(this.btApply, "");
            this.btApply.Location = new System.Drawing.Point(208, 1);
            this.btApply.Name = "btApply";
            this.btApply.Size = new System.Drawing.Size(75, 23);
            this.btApply.TabIndex = 11;
            this.btApply.Text = "&Apply";
            this.btApply.ToolTip = "Add a rule and apply it to the preview.";
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // OutputPanel
            // 
            this.OutputPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.helpTopicProvider.SetHelpFile(this.OutputPanel, "");
            this.helpTopicProvider.SetHelpTopic(this.OutputPanel, "");
            this.OutputPanel.Location = new System.Drawing.Point(0, 0);
            this.OutputPanel.Name = "OutputPanel";
            this.OutputPanel.Size = new System.Drawing.Size(820, 93);
            this.OutputPanel.TabIndex = 3;
            // 
            // CleansingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.splitContainerControl);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "CleansingForm";
            this.Size = new System.Drawing.Size(820, 498);
            this.Load += new System.EventHandler(this.CleansingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl)).EndInit();
            this.splitContainerControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.InputPanel)).EndInit();
            this.InputPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listCleansingActions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cleansingTabControl)).EndInit();
            this.cleansingTabControl.ResumeLayout(false);
            this.tabPageReplace.ResumeLayout(false);
            this.tabPageFilter.ResumeLayout(false);
            this.tabPageColumns.ResumeLayout(false);
            this.tabPageGrouping.ResumeLayout(false);
            this.tabPageDups.ResumeLayout(false);
            this.tabPageBrowse.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.OutputPanel)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
