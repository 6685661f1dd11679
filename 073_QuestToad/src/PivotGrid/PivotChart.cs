/*
 * Charts the data of a DevExpress pivot grid and gives a toolbar to pick the chart view and choose
 * which pivot cells feed the chart. A constructor takes the grid, which becomes the chart's data
 * source. SetUp copies the grid's chart data source flags into check items and fills the view
 * combo. Each check handler writes its flag back to the grid, and the view combo drives
 * SetChartType. Settings saves the view and the seven check states as one XML element and loads
 * them back, setting both the check item and the grid flag.
 */
namespace Quest.Toad.PivotGrid
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Xml;
    using DevExpress.Charts.Native;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraCharts;
    using DevExpress.XtraCharts.Native;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraPivotGrid;
    using DevExpress.XtraPivotGrid.Data;
    using Quest.Toad.Controls;

    /// <summary>
    /// InitializeComponent must run before SetUp, because SetUp overwrites the designer's default
    /// Checked values with the grid's own flags.
    /// </summary>
    internal class PivotChart : BaseUserControl
    {
        #region Variables

        /// <summary>
        /// barManager is created with this container, so disposing the container in Dispose also
        /// disposes the bar manager.
        /// </summary>
        private IContainer components;
        private ChartControl chartControl;
        private BarStaticItem barStaticItem2;
        private BarManager barManager;
        private Bar bar1;
        private BarStaticItem barStaticItem1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private BarEditItem typeEditItem;
        private RepositoryItemComboBox repositoryItemType;
        private BarSubItem optionsItem;
        private BarCheckItem pointLabelsItem;
        private BarCheckItem seriesFromColumnsItem;
        private BarCheckItem selectionOnlyItem;
        private BarCheckItem columnTotalsItem;
        private BarCheckItem rowTotalsItem;
        private BarCheckItem columnGrandTotalsItem;
        private BarCheckItem rowGrandTotalsItem;
        /// <summary>
        /// Only SetUp assigns this field, and every check handler dereferences it, so both
        /// constructors call SetUp right after InitializeComponent.
        /// </summary>
        private PivotGridControl pivotGridControl;

        #endregion Variables

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// True if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // Only a true disposing call releases managed components; a false call only reaches
            // the base class.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Dispose

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PivotChart));
            DevExpress.XtraCharts.SideBySideBarSeriesLabel sideBySideBarSeriesLabel1 = new DevExpress.XtraCharts.SideBySideBarSeriesLabel();
            this.chartControl = new DevExpress.XtraCharts.ChartControl();
            this.barStaticItem2 = new DevExpress.XtraBars.BarStaticItem();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
            this.typeEditItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.optionsItem = new DevExpress.XtraBars.BarSubItem();
            this.pointLabelsItem = new DevExpress.XtraBars.BarCheckItem();
            this.seriesFromColumnsItem = new DevExpress.XtraBars.BarCheckItem();
            this.selectionOnlyItem = new DevExpress.XtraBars.BarCheckItem();
            this.columnTotalsItem = new DevExpress.XtraBars.BarCheckItem();
            this.rowTotalsItem = new DevExpress.XtraBars.BarCheckItem();
            this.columnGrandTotalsItem = new DevExpress.XtraBars.BarCheckItem();
            this.rowGrandTotalsItem = new DevExpress.XtraBars.BarCheckItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemType)).BeginInit();
            this.SuspendLayout();
            // 
            // chartControl
            // 
            resources.ApplyResources(this.chartControl, "chartControl");
            this.helpTopicProvider.SetHelpFile(this.chartControl, "");
            this.helpTopicProvider.SetHelpTopic(this.chartControl, "");
            this.chartControl.Legend.EquallySpacedItems = false;
            this.chartControl.Name = "chartControl";
            this.chartControl.RuntimeHitTesting = false;
            this.chartControl.SeriesSerializable = new DevExpress.XtraCharts.Series[0];
            sideBySideBarSeriesLabel1.LineVisible = true;
            this.chartControl.SeriesTemplate.Label = sideBySideBarSeriesLabel1;
            // 
            // barStaticItem2
            // 
            this.barStaticItem2.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.barStaticItem2, "barStaticItem2");
            this.barStaticItem2.Id = 1;
            this.barStaticItem2.Name = "barStaticItem2";
            this.barStaticItem2.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.AllowShowToolbarsPopup = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barStaticItem1,
            this.typeEditItem,
            this.optionsItem,
            this.pointLabelsItem,
            this.seriesFromColumnsItem,
            this.selectionOnlyItem,
            this.columnTotalsItem,
            this.rowTotalsItem,
            this.columnGrandTotalsItem,
            this.rowGrandTotalsItem});
            this.barManager.MaxItemId = 13;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemType});
            // 
            // bar1
            // 
            this.bar1.BarName = "Tools";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.typeEditItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.optionsItem)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // barStaticItem1
            // 
            this.barStaticItem1.Border = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
            this.barStaticItem1.Id = 0;
            this.barStaticItem1.Name = "barStaticItem1";
            this.barStaticItem1.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // typeEditItem
            // 
            this.typeEditItem.Edit = this.repositoryItemType;
            this.typeEditItem.EditValue = "Bar";
            this.typeEditItem.Id = 1;
            this.typeEditItem.Name = "typeEditItem";
            resources.ApplyResources(this.typeEditItem, "typeEditItem");
            // 
            // repositoryItemType
            // 
            resources.ApplyResources(this.repositoryItemType, "repositoryItemType");
            this.repositoryItemType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemType.Buttons")))),
           });
            this.repositoryItemType.Name = "repositoryItemType";
            this.repositoryItemType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repositoryItemType.SelectedIndexChanged += new System.EventHandler(this.typeChanged);
            // 
            // optionsItem
            // 
            resources.ApplyResources(this.optionsItem, "optionsItem");
            this.optionsItem.Id = 2;
            this.optionsItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.pointLabelsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.seriesFromColumnsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.selectionOnlyItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.columnTotalsItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.rowTotalsItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.columnGrandTotalsItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.rowGrandTotalsItem)});
            this.optionsItem.Name = "optionsItem";
            this.optionsItem.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionInMenu;
            // 
            // pointLabelsItem
            // 
            resources.ApplyResources(this.pointLabelsItem, "pointLabelsItem");
            this.pointLabelsItem.Checked = true;
            this.pointLabelsItem.Id = 3;
            this.pointLabelsItem.Name = "pointLabelsItem";
            this.pointLabelsItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.pointLabelsItem_CheckedChanged);
            // 
            // seriesFromColumnsItem
            // 
            resources.ApplyResources(this.seriesFromColumnsItem, "seriesFromColumnsItem");
            this.seriesFromColumnsItem.Id = 4;
            this.seriesFromColumnsItem.Name = "seriesFromColumnsItem";
            this.seriesFromColumnsItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.seriesFromColumnsItem_CheckedChanged);
            // 
            // selectionOnlyItem
            // 
            resources.ApplyResources(this.selectionOnlyItem, "selectionOnlyItem");
            this.selectionOnlyItem.Checked = true;
            this.selectionOnlyItem.Id = 6;
            this.selectionOnlyItem.Name = "selectionOnlyItem";
            this.selectionOnlyItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.selectionOnlyItem_CheckedChanged);
            // 
            // columnTotalsItem
            // 
            resources.ApplyResources(this.columnTotalsItem, "columnTotalsItem");
            this.columnTotalsItem.Checked = true;
            this.columnTotalsItem.Id = 8;
            this.columnTotalsItem.Name = "columnTotalsItem";
            this.columnTotalsItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.columnTotalsItem_CheckedChanged);
            // 
            // rowTotalsItem
            // 
            resources.ApplyResources(this.rowTotalsItem, "rowTotalsItem");
            this.rowTotalsItem.Checked = true;
            this.rowTotalsItem.Id = 9;
            this.rowTotalsItem.Name = "rowTotalsItem";
            this.rowTotalsItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.rowTotalsItem_CheckedChanged);
            // 
            // columnGrandTotalsItem
            // 
            resources.ApplyResources(this.columnGrandTotalsItem, "columnGrandTotalsItem");
            this.columnGrandTotalsItem.Checked = true;
            this.columnGrandTotalsItem.Id = 11;
            this.columnGrandTotalsItem.Name = "columnGrandTotalsItem";
            this.columnGrandTotalsItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.columnGrandTotalsItem_CheckedChanged);
            // 
            // rowGrandTotalsItem
            // 
            resources.ApplyResources(this.rowGrandTotalsItem, "rowGrandTotalsItem");
            this.rowGrandTotalsItem.Checked = true;
            this.rowGrandTotalsItem.Id = 12;
            this.rowGrandTotalsItem.Name = "rowGrandTotalsItem";
            this.rowGrandTotalsItem.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.rowGrandTotalsItem_CheckedChanged);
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
            // PivotChart
            // 
            this.Controls.Add(this.chartControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "PivotChart";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(sideBySideBarSeriesLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemType)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion InitializeComponent

        #region PivotChart

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Quest.Toad.PivotGrid.PivotChart"/> class.
        /// </summary>
        public PivotChart(PivotGridControl pivotGridControl, object view)
        {
            this.InitializeComponent();
            this.SetUp(pivotGridControl);

            // view.ToString() must be a ViewType name, e.g. "Line" parses to ViewType.Line; any
            // other text makes Enum.Parse throw, and a null view throws before parsing.
            this.SetChartType(this.typeEditItem.EditValue = Enum.Parse(typeof(ViewType), view.ToString()));
            // The combo ends up holding view itself, whatever its type, rather than the parsed
            // enum applied to the chart above.
            this.typeEditItem.EditValue = view;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Quest.Toad.PivotGrid.PivotChart"/> class.
        /// </summary>
        public PivotChart(PivotGridControl pivotGridControl)
        {
            // No SetChartType call here, so the series template view is left as
            // InitializeComponent set it, while the combo shows the designer value "Bar".
            this.InitializeComponent();
            this.SetUp(pivotGridControl);
        }

        #endregion PivotChart

        #region SetUp

        private void SetUp(PivotGridControl pivotGridControl)
        {
            // Stored before the check items change, so the handlers that read this field can run.
            this.pivotGridControl = pivotGridControl;

            // Initialize controls
            this.barManager.Images = Quest.Toad.Util.Global.ImageList;

            this.optionsItem.ImageIndex = 13;
            // Each grid flag overrides the designer default of true; pointLabelsItem is not
            // mirrored because it controls the chart, not the grid, and stays checked.
            this.seriesFromColumnsItem.Checked = pivotGridControl.OptionsChartDataSource.ProvideDataByColumns;
            this.selectionOnlyItem.Checked = pivotGridControl.OptionsChartDataSource.SelectionOnly;
            this.columnTotalsItem.Checked = pivotGridControl.OptionsChartDataSource.ProvideColumnTotals;
            this.rowTotalsItem.Checked = pivotGridControl.OptionsChartDataSource.ProvideRowTotals;
            this.columnGrandTotalsItem.Checked = pivotGridControl.OptionsChartDataSource.ProvideColumnGrandTotals;
            this.rowGrandTotalsItem.Checked = pivotGridControl.OptionsChartDataSource.ProvideRowGrandTotals;

            // These view types are left out of the type combo.
            var diagrams = new ViewType[]
                           {
                               ViewType.RadarArea, ViewType.RadarLine, ViewType.PolarLine, ViewType.Gantt, ViewType.PolarPoint,
                               ViewType.PolarArea, ViewType.RadarPoint, ViewType.RangeBar, ViewType.SideBySideGantt, ViewType.Bubble
                           };
            // Every ViewType not in the list above is added in enum order, because Array.IndexOf
            // returns -1 for a value it does not find.
            foreach (ViewType viewType in Enum.GetValues(typeof(ViewType)))
            {
                if (Array.IndexOf(diagrams, viewType) < 0)
                {
                    this.repositoryItemType.Items.Add(viewType);
                }
            }
            
            // Populate the chartControl
            this.chartControl.DataSource = pivotGridControl;
            // With the grid as data source, these members bind the series, argument and value
            // columns of the grid's chart data to the series template.
            this.chartControl.SeriesDataMember = "Series";
            this.chartControl.SeriesTemplate.ArgumentDataMember = "Arguments";
            this.chartControl.SeriesTemplate.ValueDataMembers.AddRange(new[] { "Values" });
        }

        #endregion SetUp

        /// <summary>
        /// Round-trips the toolbar state as one element, e.g. &lt;Chart Type="Bar"
        /// PointLabels="Yes" SeriesFromColumns="No" .../&gt;, with every flag written as Yes or No.
        /// </summary>
        public string Settings
        {
            get
            {
                var document = new XmlDocument();
                XmlElement chart = document.CreateElement("Chart");
                document.AppendChild(chart);
                // EditValue must be non-null here, or ToString throws.
                chart.SetAttribute("Type", typeEditItem.EditValue.ToString());
                chart.SetAttribute("PointLabels", pointLabelsItem.Checked ? "Yes" : "No");
                chart.SetAttribute("SeriesFromColumns", seriesFromColumnsItem.Checked ? "Yes" : "No");
                chart.SetAttribute("SelectionOnly", selectionOnlyItem.Checked ? "Yes" : "No");
                chart.SetAttribute("ColumnTotals", columnTotalsItem.Checked ? "Yes" : "No");
                chart.SetAttribute("RowTotals", rowTotalsItem.Checked ? "Yes" : "No");
                chart.SetAttribute("ColumnGrandTotals", columnGrandTotalsItem.Checked ? "Yes" : "No");
                chart.SetAttribute("RowGrandTotals", rowGrandTotalsItem.Checked ? "Yes" : "No");
                return document.OuterXml;
            }
            set
            {
                var document = new XmlDocument();
                // Without a resolver, LoadXml does not fetch external DTDs or entities named in
                // the input.
                document.XmlResolver = null;
                document.LoadXml(value);
                XmlElement container = document.DocumentElement;

                // Type must name a ViewType; a missing attribute gives an empty string, and
                // Enum.Parse then throws before any flag is restored. Here the combo holds the
                // parsed enum.
                this.SetChartType(this.typeEditItem.EditValue = Enum.Parse(typeof(ViewType), container.GetAttribute("Type")));
                // With a null sender the handler's cast yields null and it does nothing, so the
                // view change rests on the SetChartType call above.
                this.typeChanged(null, null);
                // Any value but exactly "No" counts as checked, so a missing attribute turns the
                // option on. Visibility is set on the next line directly and does not rely on the
                // CheckedChanged handler.
                this.pointLabelsItem.Checked = container.GetAttribute("PointLabels") != "No";
                this.chartControl.SeriesTemplate.LabelsVisibility = this.pointLabelsItem.Checked ? DefaultBoolean.True : DefaultBoolean.False;
                // The chained assignment gives the check item and the grid flag the same value,
                // keeping the toolbar and the grid in step.
                this.pivotGridControl.OptionsChartDataSource.ProvideDataByColumns = this.seriesFromColumnsItem.Checked = container.GetAttribute("SeriesFromColumns") != "No";
                this.pivotGridControl.OptionsChartDataSource.SelectionOnly = this.selectionOnlyItem.Checked = container.GetAttribute("SelectionOnly") != "No";
                this.pivotGridControl.OptionsChartDataSource.ProvideColumnTotals = this.columnTotalsItem.Checked = container.GetAttribute("ColumnTotals") != "No";
                this.pivotGridControl.OptionsChartDataSource.ProvideRowTotals = this.rowTotalsItem.Checked = container.GetAttribute("RowTotals") != "No";
                this.pivotGridControl.OptionsChartDataSource.ProvideColumnGrandTotals = this.columnGrandTotalsItem.Checked = container.GetAttribute("ColumnGrandTotals") != "No";
                this.pivotGridControl.OptionsChartDataSource.ProvideRowGrandTotals = this.rowGrandTotalsItem.Checked = container.GetAttribute("RowGrandTotals") != "No";
            }
        }

        #region Event Handlers

        /// <summary>
        /// Handles the SelectedIndexChanged event of the chart type combo box.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:System.EventArgs"/> instance containing the event data.</param>
        private void typeChanged(object sender, EventArgs e)
        {
            // Only a ComboBoxEdit sender is acted on; any other sender, including null, is
            // ignored.
            var comboBox = sender as ComboBoxEdit;
            if (comboBox != null)
            {
                this.SetChartType(comboBox.EditValue);
            }
        }

        /// <summary>
        /// Changes the view of the series template and enables runtime manipulation of 3D diagrams.
        /// </summary>
        /// <param name="value">The chart view type.</param>
        private void SetChartType(object value)
        {
            // value must be a boxed ViewType; a string such as the designer's "Bar" would make
            // this cast throw.
            this.chartControl.SeriesTemplate.ChangeView((ViewType)value);
            // After ChangeView the diagram may be a new object; only a 3D view yields a Diagram3D,
            // which gets mouse rotation, zooming and scrolling turned on, while 2D views skip this
            // block.
            var diagram = this.chartControl.Diagram as Diagram3D;
            if (diagram != null)
            {
                diagram.RuntimeRotation = true;
                diagram.RuntimeZooming = true;
                diagram.RuntimeScrolling = true;
            }
        }

        /// <summary>
        /// Handles the CheckedChanged event of the pointLabelsItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void pointLabelsItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // LabelsVisibility is a DefaultBoolean, so the check state is mapped to True or False
            // and never to Default.
            this.chartControl.SeriesTemplate.LabelsVisibility = this.pointLabelsItem.Checked ? DefaultBoolean.True : DefaultBoolean.False;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the seriesFromColumnsItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void seriesFromColumnsItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // The chart reads its data from this grid, so each option handler changes what the
            // chart receives by setting one grid flag, and does not touch the chart itself.
            pivotGridControl.OptionsChartDataSource.ProvideDataByColumns = this.seriesFromColumnsItem.Checked;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the selectionOnlyItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void selectionOnlyItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            pivotGridControl.OptionsChartDataSource.SelectionOnly = this.selectionOnlyItem.Checked;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the columnTotalsItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void columnTotalsItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            pivotGridControl.OptionsChartDataSource.ProvideColumnTotals = this.columnTotalsItem.Checked;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rowTotalsItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void rowTotalsItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            pivotGridControl.OptionsChartDataSource.ProvideRowTotals = this.rowTotalsItem.Checked;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the columnGrandTotalsItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void columnGrandTotalsItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            pivotGridControl.OptionsChartDataSource.ProvideColumnGrandTotals = this.columnGrandTotalsItem.Checked;
        }

        /// <summary>
        /// Handles the CheckedChanged event of the rowGrandTotalsItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="T:DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void rowGrandTotalsItem_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            pivotGridControl.OptionsChartDataSource.ProvideRowGrandTotals = this.rowGrandTotalsItem.Checked;
        }

        #endregion Event Handlers

        /// <summary>
        /// Gets the chart control.
        /// </summary>
        public ChartControl ChartControl { get { return chartControl; } }

        /// <summary>
        /// Exposes the check item itself, so callers can read or set the point label state;
        /// toggling it runs the same CheckedChanged handler as the menu.
        /// </summary>
        public BarCheckItem PointLabelsItem { get { return pointLabelsItem; } }

        /// <summary>
        /// The setter only changes the combo value; it does not call SetChartType here.
        /// </summary>
        public object GraphType
        {
            get { return typeEditItem.EditValue; }
            set { typeEditItem.EditValue = value; }
        }
    }
}
