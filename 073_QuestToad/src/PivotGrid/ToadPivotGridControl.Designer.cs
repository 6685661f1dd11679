namespace Quest.Toad.PivotGrid
{
    partial class ToadPivotGridControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraPivotGrid.PivotGridControl pivotGridControl;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarButtonItem bbiRefresh;
        private DevExpress.XtraBars.BarButtonItem bbiSetupStyles;
        private DevExpress.XtraBars.BarButtonItem bbiSetupColumns;
        private DevExpress.XtraBars.BarButtonItem bbiShowFieldList;
        private DevExpress.XtraBars.BarButtonItem bbiHideFieldList;
        private DevExpress.XtraBars.BarButtonItem bbiEditQuery;
        private DevExpress.XtraBars.BarButtonItem bbiChart;
        private NJFLib.Controls.CollapsibleSplitter chartSplitter;
        private System.Windows.Forms.Panel panel;
        private DevExpress.XtraBars.BarButtonItem bbiDocument;
        private System.Windows.Forms.Timer timer;
        private DevExpress.XtraBars.BarButtonItem bbiChartHorizontal;
        private DevExpress.XtraBars.BarButtonItem bbiChartVertical;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (process != null)
            {
                process.Dispose();
                process = null;
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToadPivotGridControl));
            this.pivotGridControl = new DevExpress.XtraPivotGrid.PivotGridControl();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bbiRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.bbiShowFieldList = new DevExpress.XtraBars.BarButtonItem();
            this.bbiHideFieldList = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetupStyles = new DevExpress.XtraBars.BarButtonItem();
            this.bbiSetupColumns = new DevExpress.XtraBars.BarButtonItem();
            this.bbiEditQuery = new DevExpress.XtraBars.BarButtonItem();
            this.bbiChart = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDocument = new DevExpress.XtraBars.BarButtonItem();
            this.bbiChartHorizontal = new DevExpress.XtraBars.BarButtonItem();
            this.bbiChartVertical = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.chartSplitter = new NJFLib.Controls.CollapsibleSplitter();
            this.panel = new System.Windows.Forms.Panel();
            this.timer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pivotGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // pivotGridControl
            // 
            this.pivotGridControl.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.pivotGridControl, "pivotGridControl");
            this.helpTopicProvider.SetHelpFile(this.pivotGridControl, "");
            this.helpTopicProvider.SetHelpTopic(this.pivotGridControl, "");
            this.pivotGridControl.Name = "pivotGridControl";
            this.pivotGridControl.OptionsCustomization.AllowHideFields = DevExpress.XtraPivotGrid.AllowHideFieldsType.Always;
            this.pivotGridControl.CellDoubleClick += new DevExpress.XtraPivotGrid.PivotCellEventHandler(pivotGridControl_CellDoubleClick);
            this.pivotGridControl.MenuItemClick += new DevExpress.XtraPivotGrid.PivotGridMenuItemClickEventHandler(pivotGridControl_MenuItemClick);
            this.pivotGridControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pivotGridControl_MouseUp);
            this.pivotGridControl.PopupMenuShowing += new DevExpress.XtraPivotGrid.PopupMenuShowingEventHandler(this.pivotGridControl_PopupMenuShowing);
            // 
            // barManager
            // 
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
                this.bbiRefresh,
                this.bbiShowFieldList,
                this.bbiHideFieldList,
                this.bbiSetupStyles,
                this.bbiSetupColumns,
                this.bbiEditQuery,
                this.bbiChart,
                this.bbiDocument,
                this.bbiChartHorizontal,
                this.bbiChartVertical});
            this.barManager.MaxItemId = 10;
            // 
            // barDockControlTop
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            // 
            // barDockControlBottom
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            // 
            // barDockControlLeft
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            // 
            // barDockControlRight
            // 
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            // 
            // bbiRefresh
            // 
            resources.ApplyResources(this.bbiRefresh, "bbiRefresh");
            this.bbiRefresh.Id = 0;
            this.bbiRefresh.ImageIndex = 12;
            this.bbiRefresh.Name = "bbiRefresh";
            this.bbiRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRefresh_ItemClick);
            // 
            // bbiShowFieldList
            // 
            resources.ApplyResources(this.bbiShowFieldList, "bbiShowFieldList");
            this.bbiShowFieldList.Id = 3;
            this.bbiShowFieldList.ImageIndex = 547;
            this.bbiShowFieldList.Name = "bbiShowFieldList";
            this.bbiShowFieldList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiShowFieldList_ItemClick);
            // 
            // bbiHideFieldList
            // 
            resources.ApplyResources(this.bbiHideFieldList, "bbiHideFieldList");
            this.bbiHideFieldList.Id = 4;
            this.bbiHideFieldList.ImageIndex = 547;
            this.bbiHideFieldList.Name = "bbiHideFieldList";
            this.bbiHideFieldList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiHideFieldList_ItemClick);
            // 
            // bbiSetupStyles
            // 
            resources.ApplyResources(this.bbiSetupStyles, "bbiSetupStyles");
            this.bbiSetupStyles.Id = 1;
            this.bbiSetupStyles.ImageIndex = 398;
            this.bbiSetupStyles.Name = "bbiSetupStyles";
            this.bbiSetupStyles.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSetupStyles_ItemClick);
            // 
            // bbiSetupColumns
            // 
            resources.ApplyResources(this.bbiSetupColumns, "bbiSetupColumns");
            this.bbiSetupColumns.Id = 2;
            this.bbiSetupColumns.ImageIndex = 397;
            this.bbiSetupColumns.Name = "bbiSetupColumns";
            this.bbiSetupColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiSetupColumns_ItemClick);
            // 
            // bbiEditQuery
            // 
            resources.ApplyResources(this.bbiEditQuery, "bbiEditQuery");
            this.bbiEditQuery.Id = 5;
            this.bbiEditQuery.ImageIndex = 197;
            this.bbiEditQuery.Name = "bbiEditQuery";
            this.bbiEditQuery.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiEditQuery_ItemClick);
            // 
            // bbiChart
            // 
            resources.ApplyResources(this.bbiChart, "bbiChart");
            this.bbiChart.Id = 6;
            this.bbiChart.ImageIndex = 421;
            this.bbiChart.Name = "bbiChart";
            this.bbiChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiChart_ItemClick);
            // 
            // bbiDocument
            // 
            resources.ApplyResources(this.bbiDocument, "bbiDocument");
            this.bbiDocument.Id = 7;
            this.bbiDocument.Name = "bbiDocument";
            this.bbiDocument.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDocument_ItemClick);
            // 
            // bbiChartHorizontal
            // 
            resources.ApplyResources(this.bbiChartHorizontal, "bbiChartHorizontal");
            this.bbiChartHorizontal.Id = 8;
            this.bbiChartHorizontal.Name = "bbiChartHorizontal";
            this.bbiChartHorizontal.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // bbiChartVertical
            // 
            resources.ApplyResources(this.bbiChartVertical, "bbiChartVertical");
            this.bbiChartVertical.Id = 9;
            this.bbiChartVertical.Name = "bbiChartVertical";
            this.bbiChartVertical.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiRefresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiShowFieldList, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiHideFieldList),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetupColumns, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiSetupStyles),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiEditQuery),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiChart, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiChartHorizontal),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiChartVertical),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDocument, true)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            this.popupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
            // 
            // chartSplitter
            // 
            this.chartSplitter.AnimationDelay = 20;
            this.chartSplitter.AnimationStep = 20;
            this.chartSplitter.ControlToHide = this.panel;
            this.chartSplitter.ExpandParentForm = false;
            resources.ApplyResources(this.chartSplitter, "chartSplitter");
            this.helpTopicProvider.SetHelpFile(this.chartSplitter, "");
            this.helpTopicProvider.SetHelpTopic(this.chartSplitter, "");
            this.chartSplitter.HotColor = System.Drawing.Color.Lavender;
            this.chartSplitter.Name = "chartSplitter";
            this.chartSplitter.TabStop = false;
            this.chartSplitter.UseAnimations = false;
            this.chartSplitter.VisualStyle = NJFLib.Controls.VisualStyles.Mozilla;
            this.chartSplitter.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.helpTopicProvider.SetHelpFile(this.panel, "");
            this.helpTopicProvider.SetHelpTopic(this.panel, "");
            this.panel.Name = "panel";
            // 
            // timer
            // 
            this.timer.Interval = 500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // ToadPivotGridControl
            // 
            this.Controls.Add(this.pivotGridControl);
            this.Controls.Add(this.chartSplitter);
            this.Controls.Add(this.panel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "Reporting\\Pivot_Grid\\Pivot_Grid.htm");
            this.Name = "ToadPivotGridControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.pivotGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
