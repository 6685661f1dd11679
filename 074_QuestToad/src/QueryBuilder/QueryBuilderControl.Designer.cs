using System;
namespace Quest.Toad.QueryBuilder
{
    partial class QueryBuilderControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>





        private void InitializeComponent()

            {
                components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Quest.Toad.QueryBuilder.QueryBuilderControl));
                DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
                DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
                DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
                DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
                DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
                DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
                ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer visualStudio2005DockRenderer1 = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
                ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
                ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
                ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer visualStudio2005DocumentWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
                ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient3 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
                ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient4 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
                ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer visualStudio2005ToolWindowTabStripRenderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
                ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient5 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
                ActiproSoftware.Drawing.MultiColorLinearGradient multiColorLinearGradient6 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
                this.gridControlCriteria = new GridControlCriteria();
                this.dataTableCriteria = new System.Data.DataTable();
                this.dataColumnCriteria = new System.Data.DataColumn();
                this.persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
                this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                this.repositoryItemAggregateFunction = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
                this.repositoryItemButtonEditWhereCondition = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                this.repositoryItemSort = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
                this.repositoryItemGroup = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                this.repositoryItemVisible = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
                this.repositoryItemTextEditTableAlias = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                this.repositoryItemTextEditReadOnly = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                this.repositoryItemButtonEditWhereConditionReadOnly = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
                this.repositoryItemAggregateFunctionReadOnly = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
                this.repositoryItemSortReadOnly = new DevExpress.XtraEditors.Repository.RepositoryItemRadioGroup();
                this.repositoryItemGroupReadOnly = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                this.repositoryItemVisibleReadOnly = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
                this.repositoryItemTextEditReadOnlyDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                this.repositoryItemButtonEditGlobalClause = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                this.repositoryItemHidden = new DevExpress.XtraEditors.Repository.RepositoryItem();
                this.repositoryItemButtonEditGlobalWhereClause = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                this.repositoryItemButtonEditGlobalHavingClause = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                this.repositoryItemComboBoxSort = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
                this.repositoryItemButtonEditFieldColumnDisabled = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
                this.gridViewCriteria = new DevExpress.XtraGrid.Views.Grid.GridView();
                this.gridColumnField = new DevExpress.XtraGrid.Columns.GridColumn();
                this.barManager = new DevExpress.XtraBars.BarManager(this.components);
                this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
                this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
                this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
                this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
                this.menuItemExecute = new DevExpress.XtraBars.BarButtonItem();
                this.menuItemAddSubquery = new DevExpress.XtraBars.BarButtonItem();
                this.menuItemEditor = new DevExpress.XtraBars.BarButtonItem();
                this.menuItemArrange = new DevExpress.XtraBars.BarButtonItem();
                this.menuItemCalculateFields = new DevExpress.XtraBars.BarButtonItem();
                this.menuItemDiagramNotes = new DevExpress.XtraBars.BarButtonItem();
                this.menuItemDiagramRemoveNotes = new DevExpress.XtraBars.BarButtonItem();
                this.menuItemOptions = new DevExpress.XtraBars.BarButtonItem();
                this.barButtonItemGlobalWhereClause = new DevExpress.XtraBars.BarButtonItem();
                this.barButtonItemGlobalHavingClause = new DevExpress.XtraBars.BarButtonItem();
                this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
                this.barButtonItemRefreshObjects = new DevExpress.XtraBars.BarButtonItem();
                this.barButtonItemAddGroupBy = new DevExpress.XtraBars.BarButtonItem();
                this.CancelQueryButton = new DevExpress.XtraBars.BarButtonItem();
                this.ANSIJoinToggle = new DevExpress.XtraBars.BarButtonItem();
                this.ExplainButton = new DevExpress.XtraBars.BarButtonItem();
                this.AutoSizeButton = new DevExpress.XtraBars.BarButtonItem();
                this.bbiAddVirtualView = new DevExpress.XtraBars.BarButtonItem();
                this.diagramControl = new Quest.Toad.ModelerDrawing.DrawingControls.DiagramControl();
                this.contextMenuDiagramControl = new DevExpress.XtraBars.PopupMenu(this.components);
                this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
                this.cbxDistinct = new DevExpress.XtraEditors.CheckEdit();
                this.pnlTOPKeyword = new System.Windows.Forms.FlowLayoutPanel();
                this.lblTOPKeyword = new Quest.Toad.Controls.ToadLabel();
                this.spinEditTOPKeyword = new Quest.Toad.Controls.ToadSpinEdit();
                this.cbxPercent = new DevExpress.XtraEditors.CheckEdit();
                this.repositoryItemWhereCondition = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
                this.dataSetCriteria = new System.Data.DataSet();
                this.dataTableTrl = new System.Data.DataTable();
                this.dataColumnID = new System.Data.DataColumn();
                this.dataColumnTrl = new System.Data.DataColumn();
                this.dataColumnSubquery = new System.Data.DataColumn();
                this.dataTableVisibleIndex = new System.Data.DataTable();
                this.dataColumnColumnName = new System.Data.DataColumn();
                this.dataColumnVisibleIndex = new System.Data.DataColumn();
                this.dataColumnWidth = new System.Data.DataColumn();
                this.dataTableNotes = new System.Data.DataTable();
                this.dataColumnNotesId = new System.Data.DataColumn();
                this.dataColumnNotesNotes = new System.Data.DataColumn();
                this.dataTableConnections = new System.Data.DataTable();
                this.dataColumnConnection = new System.Data.DataColumn();
                this.dataColumnXml = new System.Data.DataColumn();
                this.dataTableOrderBy = new System.Data.DataTable();
                this.dataColumnOrderColumnName = new System.Data.DataColumn();
                this.dataColumnOrderName = new System.Data.DataColumn();
                this.dataColumnOrder = new System.Data.DataColumn();
                this.contextMenuColumnObject = new System.Windows.Forms.ContextMenu();
                this.menuItemAddToOutput = new System.Windows.Forms.MenuItem();
                this.mnDeleteFromOutput = new System.Windows.Forms.MenuItem();
                this.menuItemWhereCondition = new System.Windows.Forms.MenuItem();
                this.menuItemOrCondition = new System.Windows.Forms.MenuItem();
                this.menuItemGroupBy = new System.Windows.Forms.MenuItem();
                this.menuItemHavingCondition = new System.Windows.Forms.MenuItem();
                this.menuItemVisible = new System.Windows.Forms.MenuItem();
                this.menuItemFindLookup = new System.Windows.Forms.MenuItem();
                this.menuItemFindLookupRemove = new System.Windows.Forms.MenuItem();
                this.menuItem1 = new System.Windows.Forms.MenuItem();
                this.menuItemRefreshObject = new System.Windows.Forms.MenuItem();
                this.timerAddTrls = new System.Windows.Forms.Timer(this.components);
                this.contextMenuSubQueryObject = new System.Windows.Forms.ContextMenu();
                this.menuItemSubQueryExecute = new System.Windows.Forms.MenuItem();
                this.menuItemSubQueryOpenInEditor = new System.Windows.Forms.MenuItem();
                this.menuItemSubQueryArrangeTables = new System.Windows.Forms.MenuItem();
                this.menuItemSubQueryCalculatedFields = new System.Windows.Forms.MenuItem();
                this.menuItemDeleteSubQuery = new System.Windows.Forms.MenuItem();
                this.contextMenuRelation = new System.Windows.Forms.ContextMenu();
                this.menuItemRelationNotes = new System.Windows.Forms.MenuItem();
                this.menuItemRelationRemoveNotes = new System.Windows.Forms.MenuItem();
                this.dockManager = new ActiproSoftware.UIStudio.Dock.DockManager(this.components);
                this.toolWindowDiagram = new ActiproSoftware.UIStudio.Dock.ToolWindow();
                this.panelMode = new DevExpress.XtraEditors.PanelControl();
                this.collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
                this.panelCriteria = new System.Windows.Forms.Panel();
                this.toolWindowContainer2 = new ActiproSoftware.UIStudio.Dock.ToolWindowContainer();
                this.toolWindowGeneratedQuery = new ActiproSoftware.UIStudio.Dock.ToolWindow();
                this.pnlDifferenceHighlighting = new DevExpress.XtraEditors.PanelControl();
                this.pnlInsLegend = new DevExpress.XtraEditors.PanelControl();
                this.pnlModLegend = new DevExpress.XtraEditors.PanelControl();
                this.pnlCharLegend = new DevExpress.XtraEditors.PanelControl();
                this.toolWindowResults = new ActiproSoftware.UIStudio.Dock.ToolWindow();
                this.contextMenuGlobalWhereClause = new System.Windows.Forms.ContextMenu();
                this.menuItemEditWhereClause = new System.Windows.Forms.MenuItem();
                this.menuItem5 = new System.Windows.Forms.MenuItem();
                this.execution_timer = new System.Windows.Forms.Timer(this.components);
                ((System.ComponentModel.ISupportInitialize)(this.gridControlCriteria)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableCriteria)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAggregateFunction)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditWhereCondition)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSort)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGroup)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemVisible)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTableAlias)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditReadOnly)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditWhereConditionReadOnly)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAggregateFunctionReadOnly)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSortReadOnly)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGroupReadOnly)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemVisibleReadOnly)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditReadOnlyDisabled)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditGlobalClause)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHidden)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditGlobalWhereClause)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditGlobalHavingClause)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSort)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditFieldColumnDisabled)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.gridViewCriteria)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.contextMenuDiagramControl)).BeginInit();
                this.flowLayoutPanel1.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cbxDistinct.Properties)).BeginInit();
                this.pnlTOPKeyword.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.spinEditTOPKeyword.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.cbxPercent.Properties)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemWhereCondition)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataSetCriteria)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableTrl)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableVisibleIndex)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableNotes)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableConnections)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableOrderBy)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.dockManager)).BeginInit();
                this.toolWindowDiagram.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.panelMode)).BeginInit();
                this.panelCriteria.SuspendLayout();
                this.toolWindowGeneratedQuery.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pnlDifferenceHighlighting)).BeginInit();
                this.pnlDifferenceHighlighting.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.pnlInsLegend)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.pnlModLegend)).BeginInit();
                ((System.ComponentModel.ISupportInitialize)(this.pnlCharLegend)).BeginInit();
                this.SuspendLayout();
                // 
                // gridControlCriteria
                // 
                this.gridControlCriteria.AllowDrop = true;
                this.gridControlCriteria.DataSource = this.dataTableCriteria;
                resources.ApplyResources(this.gridControlCriteria, "gridControlCriteria");
                this.gridControlCriteria.ExternalRepository = this.persistentRepository;
                this.helpTopicProvider.SetHelpFile(this.gridControlCriteria, "");
                this.helpTopicProvider.SetHelpTopic(this.gridControlCriteria, "Query_Builder\\Build_Queries_Visually.htm");
                this.gridControlCriteria.MainView = this.gridViewCriteria;
                this.gridControlCriteria.Name = "gridControlCriteria";
                this.gridControlCriteria.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewCriteria});
                this.gridControlCriteria.DragOver += new System.Windows.Forms.DragEventHandler(this.gridControlCriteria_DragOver);
                this.gridControlCriteria.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridControlCriteria_DragDrop);
                // 
                // dataTableCriteria
                // 
                this.dataTableCriteria.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumnCriteria});
                this.dataTableCriteria.Prefix = "tsm";
                this.dataTableCriteria.TableName = "tableCriteria";
                // 
                // dataColumnCriteria
                // 
                this.dataColumnCriteria.Caption = "Field";
                this.dataColumnCriteria.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnCriteria.ColumnName = "columnCriteria";
                this.dataColumnCriteria.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnCriteria.Prefix = "tsm";
                this.dataColumnCriteria.ReadOnly = true;
                // 
                // persistentRepository
                // 
                this.persistentRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit,
            this.repositoryItemAggregateFunction,
            this.repositoryItemButtonEditWhereCondition,
            this.repositoryItemSort,
            this.repositoryItemGroup,
            this.repositoryItemVisible,
            this.repositoryItemTextEditTableAlias,
            this.repositoryItemTextEditReadOnly,
            this.repositoryItemButtonEditWhereConditionReadOnly,
            this.repositoryItemAggregateFunctionReadOnly,
            this.repositoryItemSortReadOnly,
            this.repositoryItemGroupReadOnly,
            this.repositoryItemVisibleReadOnly,
            this.repositoryItemTextEditReadOnlyDisabled,
            this.repositoryItemButtonEditGlobalClause,
            this.repositoryItemHidden,
            this.repositoryItemButtonEditGlobalWhereClause,
            this.repositoryItemButtonEditGlobalHavingClause,
            this.repositoryItemComboBoxSort,
            this.repositoryItemButtonEditFieldColumnDisabled});
                // 
                // repositoryItemTextEdit
                // 
                resources.ApplyResources(this.repositoryItemTextEdit, "repositoryItemTextEdit");
                this.repositoryItemTextEdit.Name = "repositoryItemTextEdit";
                // 
                // repositoryItemAggregateFunction
                // 
                resources.ApplyResources(this.repositoryItemAggregateFunction, "repositoryItemAggregateFunction");
                this.repositoryItemAggregateFunction.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemAggregateFunction.Buttons"))))});
                this.repositoryItemAggregateFunction.Name = "repositoryItemAggregateFunction";
                this.repositoryItemAggregateFunction.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                this.repositoryItemAggregateFunction.EditValueChanged += new System.EventHandler(this.EditValueChanged);
                // 
                // repositoryItemButtonEditWhereCondition
                // 
                resources.ApplyResources(this.repositoryItemButtonEditWhereCondition, "repositoryItemButtonEditWhereCondition");
                this.repositoryItemButtonEditWhereCondition.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
                this.repositoryItemButtonEditWhereCondition.Name = "repositoryItemButtonEditWhereCondition";
                this.repositoryItemButtonEditWhereCondition.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                this.repositoryItemButtonEditWhereCondition.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemButtonEditWhereCondition_ButtonClick);
                this.repositoryItemButtonEditWhereCondition.EditValueChanged += new System.EventHandler(this.EditValueChanged);
                // 
                // repositoryItemSort
                // 
                this.repositoryItemSort.Columns = 1;
                this.repositoryItemSort.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("repositoryItemSort.Items"), resources.GetString("repositoryItemSort.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("repositoryItemSort.Items2"), resources.GetString("repositoryItemSort.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("repositoryItemSort.Items4"), resources.GetString("repositoryItemSort.Items5"))});
                this.repositoryItemSort.Name = "repositoryItemSort";
                this.repositoryItemSort.EditValueChanged += new System.EventHandler(this.EditValueChanged);
                // 
                // repositoryItemGroup
                // 
                resources.ApplyResources(this.repositoryItemGroup, "repositoryItemGroup");
                this.repositoryItemGroup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemGroup.Buttons"))))});
                this.repositoryItemGroup.Name = "repositoryItemGroup";
                this.repositoryItemGroup.ReadOnly = true;
                this.repositoryItemGroup.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                this.repositoryItemGroup.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.repositoryItemGroup_ButtonPressed);
                this.repositoryItemGroup.EditValueChanged += new System.EventHandler(this.EditValueChanged);
                // 
                // repositoryItemVisible
                // 
                resources.ApplyResources(this.repositoryItemVisible, "repositoryItemVisible");
                this.globalImageListManager.SetGlobalImages(this.repositoryItemVisible, null);
                this.repositoryItemVisible.Name = "repositoryItemVisible";
                this.repositoryItemVisible.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
                this.repositoryItemVisible.ValueChecked = "True";
                this.repositoryItemVisible.ValueUnchecked = "False";
                this.repositoryItemVisible.EditValueChanged += new System.EventHandler(this.EditValueChanged);
                // 
                // repositoryItemTextEditTableAlias
                // 
                resources.ApplyResources(this.repositoryItemTextEditTableAlias, "repositoryItemTextEditTableAlias");
                this.repositoryItemTextEditTableAlias.Name = "repositoryItemTextEditTableAlias";
                this.repositoryItemTextEditTableAlias.ValidateOnEnterKey = true;
                // 
                // repositoryItemTextEditReadOnly
                // 
                resources.ApplyResources(this.repositoryItemTextEditReadOnly, "repositoryItemTextEditReadOnly");
                this.repositoryItemTextEditReadOnly.Name = "repositoryItemTextEditReadOnly";
                this.repositoryItemTextEditReadOnly.ReadOnly = true;
                // 
                // repositoryItemButtonEditWhereConditionReadOnly
                // 
                resources.ApplyResources(this.repositoryItemButtonEditWhereConditionReadOnly, "repositoryItemButtonEditWhereConditionReadOnly");
                this.repositoryItemButtonEditWhereConditionReadOnly.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditWhereConditionReadOnly.Buttons"))), resources.GetString("repositoryItemButtonEditWhereConditionReadOnly.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditWhereConditionReadOnly.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditWhereConditionReadOnly.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditWhereConditionReadOnly.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditWhereConditionReadOnly.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditWhereConditionReadOnly.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, resources.GetString("repositoryItemButtonEditWhereConditionReadOnly.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemButtonEditWhereConditionReadOnly.Buttons8"))))});
                this.repositoryItemButtonEditWhereConditionReadOnly.Name = "repositoryItemButtonEditWhereConditionReadOnly";
                this.repositoryItemButtonEditWhereConditionReadOnly.ReadOnly = true;
                // 
                // repositoryItemAggregateFunctionReadOnly
                // 
                resources.ApplyResources(this.repositoryItemAggregateFunctionReadOnly, "repositoryItemAggregateFunctionReadOnly");
                this.repositoryItemAggregateFunctionReadOnly.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemAggregateFunctionReadOnly.Buttons"))), resources.GetString("repositoryItemAggregateFunctionReadOnly.Buttons1"), ((int)(resources.GetObject("repositoryItemAggregateFunctionReadOnly.Buttons2"))), ((bool)(resources.GetObject("repositoryItemAggregateFunctionReadOnly.Buttons3"))), ((bool)(resources.GetObject("repositoryItemAggregateFunctionReadOnly.Buttons4"))), ((bool)(resources.GetObject("repositoryItemAggregateFunctionReadOnly.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemAggregateFunctionReadOnly.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, resources.GetString("repositoryItemAggregateFunctionReadOnly.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemAggregateFunctionReadOnly.Buttons8"))))});
                this.repositoryItemAggregateFunctionReadOnly.Name = "repositoryItemAggregateFunctionReadOnly";
                this.repositoryItemAggregateFunctionReadOnly.ReadOnly = true;
                // 
                // repositoryItemSortReadOnly
                // 
                this.repositoryItemSortReadOnly.Columns = 1;
                this.repositoryItemSortReadOnly.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("repositoryItemSortReadOnly.Items"), resources.GetString("repositoryItemSortReadOnly.Items1")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("repositoryItemSortReadOnly.Items2"), resources.GetString("repositoryItemSortReadOnly.Items3")),
            new DevExpress.XtraEditors.Controls.RadioGroupItem(resources.GetString("repositoryItemSortReadOnly.Items4"), resources.GetString("repositoryItemSortReadOnly.Items5"))});
                this.repositoryItemSortReadOnly.Name = "repositoryItemSortReadOnly";
                this.repositoryItemSortReadOnly.ReadOnly = true;
                // 
                // repositoryItemGroupReadOnly
                // 
                resources.ApplyResources(this.repositoryItemGroupReadOnly, "repositoryItemGroupReadOnly");
                this.repositoryItemGroupReadOnly.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemGroupReadOnly.Buttons"))), resources.GetString("repositoryItemGroupReadOnly.Buttons1"), ((int)(resources.GetObject("repositoryItemGroupReadOnly.Buttons2"))), ((bool)(resources.GetObject("repositoryItemGroupReadOnly.Buttons3"))), ((bool)(resources.GetObject("repositoryItemGroupReadOnly.Buttons4"))), ((bool)(resources.GetObject("repositoryItemGroupReadOnly.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemGroupReadOnly.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, resources.GetString("repositoryItemGroupReadOnly.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemGroupReadOnly.Buttons8"))))});
                this.repositoryItemGroupReadOnly.Name = "repositoryItemGroupReadOnly";
                this.repositoryItemGroupReadOnly.ReadOnly = true;
                // 
                // repositoryItemVisibleReadOnly
                // 
                resources.ApplyResources(this.repositoryItemVisibleReadOnly, "repositoryItemVisibleReadOnly");
                this.globalImageListManager.SetGlobalImages(this.repositoryItemVisibleReadOnly, null);
                this.repositoryItemVisibleReadOnly.Name = "repositoryItemVisibleReadOnly";
                this.repositoryItemVisibleReadOnly.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Unchecked;
                this.repositoryItemVisibleReadOnly.ReadOnly = true;
                this.repositoryItemVisibleReadOnly.ValueChecked = "True";
                this.repositoryItemVisibleReadOnly.ValueUnchecked = "False";
                // 
                // repositoryItemTextEditReadOnlyDisabled
                // 
                this.repositoryItemTextEditReadOnlyDisabled.AllowFocused = false;
                resources.ApplyResources(this.repositoryItemTextEditReadOnlyDisabled, "repositoryItemTextEditReadOnlyDisabled");
                this.repositoryItemTextEditReadOnlyDisabled.Name = "repositoryItemTextEditReadOnlyDisabled";
                this.repositoryItemTextEditReadOnlyDisabled.ReadOnly = true;
                // 
                // repositoryItemButtonEditGlobalClause
                // 
                resources.ApplyResources(this.repositoryItemButtonEditGlobalClause, "repositoryItemButtonEditGlobalClause");
                this.repositoryItemButtonEditGlobalClause.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
                this.repositoryItemButtonEditGlobalClause.Name = "repositoryItemButtonEditGlobalClause";
                // 
                // repositoryItemHidden
                // 
                this.repositoryItemHidden.Name = "repositoryItemHidden";
                // 
                // repositoryItemButtonEditGlobalWhereClause
                // 
                this.repositoryItemButtonEditGlobalWhereClause.AllowFocused = false;
                this.repositoryItemButtonEditGlobalWhereClause.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Appearance.BackColor")));
                this.repositoryItemButtonEditGlobalWhereClause.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Appearance.ForeColor")));
                this.repositoryItemButtonEditGlobalWhereClause.Appearance.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalWhereClause.Appearance.Options.UseForeColor = true;
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceDisabled.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.AppearanceDisabled.BackColor")));
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceDisabled.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.AppearanceDisabled.ForeColor")));
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceDisabled.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceDisabled.Options.UseForeColor = true;
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceFocused.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.AppearanceFocused.BackColor")));
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceFocused.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.AppearanceFocused.ForeColor")));
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceFocused.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceFocused.Options.UseForeColor = true;
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceReadOnly.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.AppearanceReadOnly.BackColor")));
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceReadOnly.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.AppearanceReadOnly.ForeColor")));
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceReadOnly.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalWhereClause.AppearanceReadOnly.Options.UseForeColor = true;
                resources.ApplyResources(this.repositoryItemButtonEditGlobalWhereClause, "repositoryItemButtonEditGlobalWhereClause");
                this.repositoryItemButtonEditGlobalWhereClause.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Buttons"))), resources.GetString("repositoryItemButtonEditGlobalWhereClause.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, resources.GetString("repositoryItemButtonEditGlobalWhereClause.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemButtonEditGlobalWhereClause.Buttons8"))))});
                this.repositoryItemButtonEditGlobalWhereClause.Name = "repositoryItemButtonEditGlobalWhereClause";
                this.repositoryItemButtonEditGlobalWhereClause.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                // 
                // repositoryItemButtonEditGlobalHavingClause
                // 
                this.repositoryItemButtonEditGlobalHavingClause.AllowFocused = false;
                this.repositoryItemButtonEditGlobalHavingClause.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Appearance.BackColor")));
                this.repositoryItemButtonEditGlobalHavingClause.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Appearance.ForeColor")));
                this.repositoryItemButtonEditGlobalHavingClause.Appearance.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalHavingClause.Appearance.Options.UseForeColor = true;
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceDisabled.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.AppearanceDisabled.BackColor")));
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceDisabled.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.AppearanceDisabled.ForeColor")));
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceDisabled.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceDisabled.Options.UseForeColor = true;
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceFocused.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.AppearanceFocused.BackColor")));
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceFocused.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.AppearanceFocused.ForeColor")));
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceFocused.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceFocused.Options.UseForeColor = true;
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceReadOnly.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.AppearanceReadOnly.BackColor")));
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceReadOnly.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.AppearanceReadOnly.ForeColor")));
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceReadOnly.Options.UseBackColor = true;
                this.repositoryItemButtonEditGlobalHavingClause.AppearanceReadOnly.Options.UseForeColor = true;
                resources.ApplyResources(this.repositoryItemButtonEditGlobalHavingClause, "repositoryItemButtonEditGlobalHavingClause");
                this.repositoryItemButtonEditGlobalHavingClause.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Buttons"))), resources.GetString("repositoryItemButtonEditGlobalHavingClause.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, resources.GetString("repositoryItemButtonEditGlobalHavingClause.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemButtonEditGlobalHavingClause.Buttons8"))))});
                this.repositoryItemButtonEditGlobalHavingClause.Name = "repositoryItemButtonEditGlobalHavingClause";
                this.repositoryItemButtonEditGlobalHavingClause.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                // 
                // repositoryItemComboBoxSort
                // 
                resources.ApplyResources(this.repositoryItemComboBoxSort, "repositoryItemComboBoxSort");
                this.repositoryItemComboBoxSort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxSort.Buttons"))))});
                this.repositoryItemComboBoxSort.Items.AddRange(new object[] {
            resources.GetString("repositoryItemComboBoxSort.Items"),
            resources.GetString("repositoryItemComboBoxSort.Items1"),
            resources.GetString("repositoryItemComboBoxSort.Items2")});
                this.repositoryItemComboBoxSort.Name = "repositoryItemComboBoxSort";
                this.repositoryItemComboBoxSort.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                // 
                // repositoryItemButtonEditFieldColumnDisabled
                // 
                this.repositoryItemButtonEditFieldColumnDisabled.AllowFocused = false;
                this.repositoryItemButtonEditFieldColumnDisabled.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Appearance.BackColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Appearance.ForeColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.Appearance.Options.UseBackColor = true;
                this.repositoryItemButtonEditFieldColumnDisabled.Appearance.Options.UseForeColor = true;
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceDisabled.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.AppearanceDisabled.BackColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceDisabled.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.AppearanceDisabled.ForeColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceDisabled.Options.UseBackColor = true;
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceDisabled.Options.UseForeColor = true;
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceFocused.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.AppearanceFocused.BackColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceFocused.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.AppearanceFocused.ForeColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceFocused.Options.UseBackColor = true;
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceFocused.Options.UseForeColor = true;
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceReadOnly.BackColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.AppearanceReadOnly.BackColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceReadOnly.ForeColor = ((System.Drawing.Color)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.AppearanceReadOnly.ForeColor")));
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceReadOnly.Options.UseBackColor = true;
                this.repositoryItemButtonEditFieldColumnDisabled.AppearanceReadOnly.Options.UseForeColor = true;
                resources.ApplyResources(this.repositoryItemButtonEditFieldColumnDisabled, "repositoryItemButtonEditFieldColumnDisabled");
                this.repositoryItemButtonEditFieldColumnDisabled.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Buttons"))), resources.GetString("repositoryItemButtonEditFieldColumnDisabled.Buttons1"), ((int)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Buttons2"))), ((bool)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Buttons3"))), ((bool)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Buttons4"))), ((bool)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Buttons6"))), null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject6, resources.GetString("repositoryItemButtonEditFieldColumnDisabled.Buttons7"), null, null, ((bool)(resources.GetObject("repositoryItemButtonEditFieldColumnDisabled.Buttons8"))))});
                this.repositoryItemButtonEditFieldColumnDisabled.Name = "repositoryItemButtonEditFieldColumnDisabled";
                this.repositoryItemButtonEditFieldColumnDisabled.ReadOnly = true;
                this.repositoryItemButtonEditFieldColumnDisabled.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
                // 
                // gridViewCriteria
                // 
                this.gridViewCriteria.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnField});
                this.gridViewCriteria.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
                this.globalImageListManager.SetGlobalImages(this.gridViewCriteria, null);
                this.gridViewCriteria.GridControl = this.gridControlCriteria;
                this.gridViewCriteria.Name = "gridViewCriteria";
                this.gridViewCriteria.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
                this.gridViewCriteria.OptionsCustomization.AllowFilter = false;
                this.gridViewCriteria.OptionsCustomization.AllowGroup = false;
                this.gridViewCriteria.OptionsCustomization.AllowSort = false;
                this.gridViewCriteria.OptionsMenu.EnableColumnMenu = false;
                this.gridViewCriteria.OptionsNavigation.UseTabKey = false;
                this.gridViewCriteria.OptionsView.ColumnAutoWidth = false;
                this.gridViewCriteria.OptionsView.ShowGroupPanel = false;
                this.gridViewCriteria.OptionsView.ShowIndicator = false;
                this.gridViewCriteria.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.Default;
                this.gridViewCriteria.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridViewCriteria_CellValueChanged);
                this.gridViewCriteria.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gridViewCriteria_CustomRowCellEdit);
                this.gridViewCriteria.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridViewCriteria_CustomDrawCell);
                this.gridViewCriteria.MouseUp += new System.Windows.Forms.MouseEventHandler(this.gridViewCriteria_MouseUp);
                this.gridViewCriteria.CalcRowHeight += new DevExpress.XtraGrid.Views.Grid.RowHeightEventHandler(this.gridViewCriteria_CalcRowHeight);
                this.gridViewCriteria.Layout += new System.EventHandler(this.gridViewCriteria_Layout);
                this.gridViewCriteria.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridViewCriteria_PopupMenuShowing);
                this.gridViewCriteria.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridViewCriteria_ShowingEditor);
                this.gridViewCriteria.CustomDrawColumnHeader += new DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventHandler(this.gridViewCriteria_CustomDrawColumnHeader);
                // 
                // gridColumnField
                // 
                this.gridColumnField.AppearanceCell.BackColor = ((System.Drawing.Color)(resources.GetObject("gridColumnField.AppearanceCell.BackColor")));
                this.gridColumnField.AppearanceCell.ForeColor = ((System.Drawing.Color)(resources.GetObject("gridColumnField.AppearanceCell.ForeColor")));
                this.gridColumnField.AppearanceCell.Options.UseBackColor = true;
                this.gridColumnField.AppearanceCell.Options.UseForeColor = true;
                resources.ApplyResources(this.gridColumnField, "gridColumnField");
                this.gridColumnField.FieldName = "columnCriteria";
                this.gridColumnField.Name = "gridColumnField";
                this.gridColumnField.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
                this.gridColumnField.OptionsColumn.AllowMove = false;
                this.gridColumnField.OptionsColumn.AllowSize = false;
                this.gridColumnField.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                this.gridColumnField.OptionsColumn.ShowInCustomizationForm = false;
                this.gridColumnField.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
                // 
                // barManager
                // 
                this.barManager.AllowCustomization = false;
                this.barManager.AllowMoveBarOnToolbar = false;
                this.barManager.AllowQuickCustomization = false;
                this.barManager.AllowShowToolbarsPopup = false;
                this.barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories")))});
                this.barManager.DockControls.Add(this.barDockControlTop);
                this.barManager.DockControls.Add(this.barDockControlBottom);
                this.barManager.DockControls.Add(this.barDockControlLeft);
                this.barManager.DockControls.Add(this.barDockControlRight);
                this.barManager.Form = this;
                this.globalImageListManager.SetGlobalImages(this.barManager, null);
                this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.menuItemExecute,
            this.menuItemAddSubquery,
            this.menuItemEditor,
            this.menuItemArrange,
            this.menuItemCalculateFields,
            this.menuItemDiagramNotes,
            this.menuItemDiagramRemoveNotes,
            this.menuItemOptions,
            this.barButtonItemGlobalWhereClause,
            this.barButtonItemGlobalHavingClause,
            this.barButtonItem1,
            this.barButtonItemRefreshObjects,
            this.barButtonItemAddGroupBy,
            this.CancelQueryButton,
            this.ANSIJoinToggle,
            this.ExplainButton,
            this.AutoSizeButton,
            this.bbiAddVirtualView});
                this.barManager.MaxItemId = 22;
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
                // menuItemExecute
                // 
                resources.ApplyResources(this.menuItemExecute, "menuItemExecute");
                this.menuItemExecute.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemExecute.Id = 0;
                this.menuItemExecute.Name = "menuItemExecute";
                this.menuItemExecute.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemExecute_Click);
                // 
                // menuItemAddSubquery
                // 
                resources.ApplyResources(this.menuItemAddSubquery, "menuItemAddSubquery");
                this.menuItemAddSubquery.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemAddSubquery.Id = 1;
                this.menuItemAddSubquery.Name = "menuItemAddSubquery";
                this.menuItemAddSubquery.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemAddSubquery_Click);
                // 
                // menuItemEditor
                // 
                resources.ApplyResources(this.menuItemEditor, "menuItemEditor");
                this.menuItemEditor.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemEditor.Id = 2;
                this.menuItemEditor.Name = "menuItemEditor";
                this.menuItemEditor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemEditor_Click);
                // 
                // menuItemArrange
                // 
                resources.ApplyResources(this.menuItemArrange, "menuItemArrange");
                this.menuItemArrange.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemArrange.Id = 3;
                this.menuItemArrange.Name = "menuItemArrange";
                this.menuItemArrange.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemArrange_Click);
                // 
                // menuItemCalculateFields
                // 
                resources.ApplyResources(this.menuItemCalculateFields, "menuItemCalculateFields");
                this.menuItemCalculateFields.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemCalculateFields.Id = 4;
                this.menuItemCalculateFields.Name = "menuItemCalculateFields";
                this.menuItemCalculateFields.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemCalculateFields_Click);
                // 
                // menuItemDiagramNotes
                // 
                resources.ApplyResources(this.menuItemDiagramNotes, "menuItemDiagramNotes");
                this.menuItemDiagramNotes.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemDiagramNotes.Id = 5;
                this.menuItemDiagramNotes.Name = "menuItemDiagramNotes";
                this.menuItemDiagramNotes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDiagramNotes_Click);
                // 
                // menuItemDiagramRemoveNotes
                // 
                resources.ApplyResources(this.menuItemDiagramRemoveNotes, "menuItemDiagramRemoveNotes");
                this.menuItemDiagramRemoveNotes.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemDiagramRemoveNotes.Id = 6;
                this.menuItemDiagramRemoveNotes.Name = "menuItemDiagramRemoveNotes";
                this.menuItemDiagramRemoveNotes.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.menuItemDiagramRemoveNotes.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemDiagramRemoveNotes_Click);
                // 
                // menuItemOptions
                // 
                resources.ApplyResources(this.menuItemOptions, "menuItemOptions");
                this.menuItemOptions.CategoryGuid = new System.Guid("4206eb21-a1ab-4ce8-b4d6-0d45d7797aa4");
                this.menuItemOptions.Id = 7;
                this.menuItemOptions.Name = "menuItemOptions";
                this.menuItemOptions.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.menuItemOptions_Click);
                // 
                // barButtonItemGlobalWhereClause
                // 
                resources.ApplyResources(this.barButtonItemGlobalWhereClause, "barButtonItemGlobalWhereClause");
                this.barButtonItemGlobalWhereClause.Id = 11;
                this.barButtonItemGlobalWhereClause.Name = "barButtonItemGlobalWhereClause";
                this.barButtonItemGlobalWhereClause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGlobalWhereClause_ItemClick);
                // 
                // barButtonItemGlobalHavingClause
                // 
                resources.ApplyResources(this.barButtonItemGlobalHavingClause, "barButtonItemGlobalHavingClause");
                this.barButtonItemGlobalHavingClause.Id = 12;
                this.barButtonItemGlobalHavingClause.Name = "barButtonItemGlobalHavingClause";
                this.barButtonItemGlobalHavingClause.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemGlobalHavingClause_ItemClick);
                // 
                // barButtonItem1
                // 
                resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
                this.barButtonItem1.Id = 13;
                this.barButtonItem1.Name = "barButtonItem1";
                this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
                this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
                // 
                // barButtonItemRefreshObjects
                // 
                resources.ApplyResources(this.barButtonItemRefreshObjects, "barButtonItemRefreshObjects");
                this.barButtonItemRefreshObjects.Id = 15;
                this.barButtonItemRefreshObjects.Name = "barButtonItemRefreshObjects";
                this.barButtonItemRefreshObjects.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemRefreshObjects_ItemClick);
                // 
                // barButtonItemAddGroupBy
                // 
                resources.ApplyResources(this.barButtonItemAddGroupBy, "barButtonItemAddGroupBy");
                this.barButtonItemAddGroupBy.Id = 16;
                this.barButtonItemAddGroupBy.Name = "barButtonItemAddGroupBy";
                this.barButtonItemAddGroupBy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemAddGroupBy_ItemClick);
                // 
                // CancelQueryButton
                // 
                resources.ApplyResources(this.CancelQueryButton, "CancelQueryButton");
                this.CancelQueryButton.Id = 17;
                this.CancelQueryButton.Name = "CancelQueryButton";
                this.CancelQueryButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.CancelQueryButton_ItemClick);
                // 
                // ANSIJoinToggle
                // 
                resources.ApplyResources(this.ANSIJoinToggle, "ANSIJoinToggle");
                this.ANSIJoinToggle.Id = 18;
                this.ANSIJoinToggle.Name = "ANSIJoinToggle";
                this.ANSIJoinToggle.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
                // 
                // ExplainButton
                // 
                resources.ApplyResources(this.ExplainButton, "ExplainButton");
                this.ExplainButton.Id = 19;
                this.ExplainButton.Name = "ExplainButton";
                this.ExplainButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExplainButton_ItemClick);
                // 
                // AutoSizeButton
                // 
                resources.ApplyResources(this.AutoSizeButton, "AutoSizeButton");
                this.AutoSizeButton.Id = 20;
                this.AutoSizeButton.Name = "AutoSizeButton";
                this.AutoSizeButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.AutoSizeButton_ItemClick);
                // 
                // bbiAddVirtualView
                // 
                resources.ApplyResources(this.bbiAddVirtualView, "bbiAddVirtualView");
                this.bbiAddVirtualView.Id = 21;
                this.bbiAddVirtualView.Name = "bbiAddVirtualView";
                this.bbiAddVirtualView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddVirtualView_ItemClick);
                // 
                // diagramControl
                // 
                this.diagramControl.ActiveObject = null;
                this.diagramControl.AllowDragDrop = true;
                this.diagramControl.AllowDrop = true;
                this.diagramControl.AllowEdit = true;
                this.diagramControl.AllowMultiSelect = true;
                resources.ApplyResources(this.diagramControl, "diagramControl");
                this.diagramControl.BackColor = System.Drawing.SystemColors.Window;
                this.diagramControl.BackgroundImage = global::Quest.Toad.Properties.Resources.QueryBuilderStartup;
                this.diagramControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                this.diagramControl.ConfirmDelete = false;
                this.diagramControl.DefaultTableInterval = new System.Drawing.Size(50, 20);
                this.diagramControl.DefaultTableSize = new System.Drawing.Size(150, 150);
                this.diagramControl.DiagramMinimumSize = new System.Drawing.Size(0, 0);
                this.diagramControl.DiagramMode = Quest.Toad.ModelerDrawing.DrawingControls.DiagramMode.Query;
                this.diagramControl.DoubleClickAction = Quest.Toad.ModelerDrawing.DrawingControls.DiagramAction.ShowProperties;
                this.diagramControl.DragBorderOnly = true;
                this.diagramControl.DrawHighQuality = true;
                this.helpTopicProvider.SetHelpFile(this.diagramControl, "");
                this.helpTopicProvider.SetHelpTopic(this.diagramControl, "Query_Builder\\Build_Queries_Visually.htm");
                this.diagramControl.MinimizeToIcon = false;
                this.diagramControl.Name = "diagramControl";
                this.barManager.SetPopupContextMenu(this.diagramControl, this.contextMenuDiagramControl);
                this.diagramControl.ShowToolTips = true;
                this.diagramControl.Zoom = 100;
                this.diagramControl.ColumnSelected += new System.ComponentModel.CollectionChangeEventHandler(this.diagramControl_ColumnSelected);
                this.diagramControl.TablesChanged += new System.ComponentModel.CollectionChangeEventHandler(this.diagramControl_TablesChanged);
                this.diagramControl.ObjectsChanging += new Quest.Toad.ModelerDrawing.DrawingControls.CollectionChangingEventHandler(this.diagramControl_ObjectsChanging);
                this.diagramControl.ObjectsChanged += new System.ComponentModel.CollectionChangeEventHandler(this.diagramControl_ObjectsChanged);
                this.diagramControl.ShowHelp += new Quest.Toad.ModelerDrawing.DrawingControls.ShowHelpEventHandler(this.diagramControl_ShowHelp);
                this.diagramControl.ShowProperties += new Quest.Toad.ModelerDrawing.DrawingControls.ShowPropertiesEventHandler(this.diagramControl_ShowProperties);
                this.diagramControl.ColumnsChanged += new System.ComponentModel.CollectionChangeEventHandler(this.diagramControl_ColumnsChanged);
                this.diagramControl.DragOver += new System.Windows.Forms.DragEventHandler(this.diagramControl_DragOver);
                this.diagramControl.DoubleClick += new System.EventHandler(this.diagramControl_DoubleClick);
                this.diagramControl.DragDrop += new System.Windows.Forms.DragEventHandler(this.diagramControl_DragDrop);
                this.diagramControl.Click += new System.EventHandler(this.diagramControl_Click);
                this.diagramControl.ShowPopup += new Quest.Toad.ModelerDrawing.DrawingControls.ShowPopupEventHandler(this.diagramControl_ShowPopup);
                this.diagramControl.RelationsChanging += new Quest.Toad.ModelerDrawing.DrawingControls.CollectionChangingEventHandler(this.diagramControl_RelationsChanging);
                this.diagramControl.TablesChanging += new Quest.Toad.ModelerDrawing.DrawingControls.CollectionChangingEventHandler(this.diagramControl_TablesChanging);
                this.diagramControl.RelationsChanged += new System.ComponentModel.CollectionChangeEventHandler(this.diagramControl_RelationsChanged);
                this.diagramControl.ColumnsChanging += new Quest.Toad.ModelerDrawing.DrawingControls.CollectionChangingEventHandler(this.diagramControl_ColumnsChanging);
                // 
                // contextMenuDiagramControl
                // 
                this.contextMenuDiagramControl.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemExecute),
            new DevExpress.XtraBars.LinkPersistInfo(this.CancelQueryButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.ExplainButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemAddGroupBy),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemAddSubquery),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemArrange),
            new DevExpress.XtraBars.LinkPersistInfo(this.AutoSizeButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemEditor),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemCalculateFields),
            new DevExpress.XtraBars.LinkPersistInfo(this.ANSIJoinToggle),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemGlobalWhereClause),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemGlobalHavingClause),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemRefreshObjects),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDiagramNotes),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemDiagramRemoveNotes),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddVirtualView),
            new DevExpress.XtraBars.LinkPersistInfo(this.menuItemOptions, true)});
                this.contextMenuDiagramControl.Manager = this.barManager;
                this.contextMenuDiagramControl.Name = "contextMenuDiagramControl";
                this.contextMenuDiagramControl.BeforePopup += new System.ComponentModel.CancelEventHandler(this.contextMenuDiagramControl_BeforePopup);
                this.contextMenuDiagramControl.Popup += new System.EventHandler(this.contextMenuDiagramControl_Popup);
                // 
                // flowLayoutPanel1
                // 
                resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
                this.flowLayoutPanel1.Controls.Add(this.cbxDistinct);
                this.flowLayoutPanel1.Controls.Add(this.pnlTOPKeyword);
                this.helpTopicProvider.SetHelpFile(this.flowLayoutPanel1, "");
                this.helpTopicProvider.SetHelpTopic(this.flowLayoutPanel1, "");
                this.flowLayoutPanel1.Name = "flowLayoutPanel1";
                // 
                // cbxDistinct
                // 
                this.helpTopicProvider.SetHelpFile(this.cbxDistinct, "");
                this.helpTopicProvider.SetHelpTopic(this.cbxDistinct, "");
                resources.ApplyResources(this.cbxDistinct, "cbxDistinct");
                this.cbxDistinct.Name = "cbxDistinct";
                this.cbxDistinct.Properties.Caption = resources.GetString("cbxDistinct.Properties.Caption");
                this.cbxDistinct.CheckedChanged += new System.EventHandler(this.gridViewCriteria_Layout);
                // 
                // pnlTOPKeyword
                // 
                resources.ApplyResources(this.pnlTOPKeyword, "pnlTOPKeyword");
                this.pnlTOPKeyword.Controls.Add(this.lblTOPKeyword);
                this.pnlTOPKeyword.Controls.Add(this.spinEditTOPKeyword);
                this.pnlTOPKeyword.Controls.Add(this.cbxPercent);
                this.helpTopicProvider.SetHelpFile(this.pnlTOPKeyword, "");
                this.helpTopicProvider.SetHelpTopic(this.pnlTOPKeyword, "");
                this.pnlTOPKeyword.Name = "pnlTOPKeyword";
                // 
                // lblTOPKeyword
                // 
                this.globalImageListManager.SetGlobalImages(this.lblTOPKeyword, null);
                this.helpTopicProvider.SetHelpFile(this.lblTOPKeyword, "");
                this.helpTopicProvider.SetHelpTopic(this.lblTOPKeyword, "");
                resources.ApplyResources(this.lblTOPKeyword, "lblTOPKeyword");
                this.lblTOPKeyword.Name = "lblTOPKeyword";
                // 
                // spinEditTOPKeyword
                // 
                resources.ApplyResources(this.spinEditTOPKeyword, "spinEditTOPKeyword");
                this.helpTopicProvider.SetHelpFile(this.spinEditTOPKeyword, "");
                this.helpTopicProvider.SetHelpTopic(this.spinEditTOPKeyword, "");
                this.spinEditTOPKeyword.Name = "spinEditTOPKeyword";
                this.spinEditTOPKeyword.Properties.Appearance.Options.UseTextOptions = true;
                this.spinEditTOPKeyword.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
                this.spinEditTOPKeyword.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
                this.spinEditTOPKeyword.Properties.IsFloatValue = false;
                this.spinEditTOPKeyword.Properties.Mask.EditMask = resources.GetString("spinEditTOPKeyword.Properties.Mask.EditMask");
                this.spinEditTOPKeyword.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("spinEditTOPKeyword.Properties.Mask.MaskType")));
                this.spinEditTOPKeyword.Properties.MaxValue = new decimal(new int[] {
            999999,
            0,
            0,
            0});
                this.spinEditTOPKeyword.EditValueChanged += new System.EventHandler(this.spinEditTOPKeyword_EditValueChanged);
                // 
                // cbxPercent
                // 
                resources.ApplyResources(this.cbxPercent, "cbxPercent");
                this.helpTopicProvider.SetHelpFile(this.cbxPercent, "");
                this.helpTopicProvider.SetHelpTopic(this.cbxPercent, "");
                this.cbxPercent.Name = "cbxPercent";
                this.cbxPercent.Properties.Caption = resources.GetString("cbxPercent.Properties.Caption");
                this.cbxPercent.CheckedChanged += new System.EventHandler(this.cbxPercent_CheckedChanged);
                // 
                // repositoryItemWhereCondition
                // 
                resources.ApplyResources(this.repositoryItemWhereCondition, "repositoryItemWhereCondition");
                this.repositoryItemWhereCondition.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
                this.repositoryItemWhereCondition.CloseOnOuterMouseClick = false;
                this.repositoryItemWhereCondition.Name = "repositoryItemWhereCondition";
                this.repositoryItemWhereCondition.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Style3D;
                this.repositoryItemWhereCondition.PopupSizeable = false;
                this.repositoryItemWhereCondition.ShowPopupCloseButton = false;
                // 
                // dataSetCriteria
                // 
                this.dataSetCriteria.DataSetName = "CriteriaDataSet";
                this.dataSetCriteria.EnforceConstraints = false;
                this.dataSetCriteria.Locale = new System.Globalization.CultureInfo("en-US");
                this.dataSetCriteria.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataSetCriteria.Prefix = "tsm";
                this.dataSetCriteria.Tables.AddRange(new System.Data.DataTable[] {
            this.dataTableCriteria,
            this.dataTableTrl,
            this.dataTableVisibleIndex,
            this.dataTableNotes,
            this.dataTableConnections,
            this.dataTableOrderBy});
                // 
                // dataTableTrl
                // 
                this.dataTableTrl.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumnID,
            this.dataColumnTrl,
            this.dataColumnSubquery});
                this.dataTableTrl.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "ID"}, true)});
                this.dataTableTrl.Prefix = "tsm";
                this.dataTableTrl.PrimaryKey = new System.Data.DataColumn[] {
        this.dataColumnID};
                this.dataTableTrl.TableName = "tableTrl";
                // 
                // dataColumnID
                // 
                this.dataColumnID.AllowDBNull = false;
                this.dataColumnID.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnID.ColumnName = "ID";
                this.dataColumnID.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnID.Prefix = "tsm";
                // 
                // dataColumnTrl
                // 
                this.dataColumnTrl.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnTrl.ColumnName = "Trl";
                this.dataColumnTrl.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnTrl.Prefix = "tsm";
                // 
                // dataColumnSubquery
                // 
                this.dataColumnSubquery.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnSubquery.ColumnName = "Subquery";
                this.dataColumnSubquery.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnSubquery.Prefix = "tsm";
                // 
                // dataTableVisibleIndex
                // 
                this.dataTableVisibleIndex.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumnColumnName,
            this.dataColumnVisibleIndex,
            this.dataColumnWidth});
                this.dataTableVisibleIndex.Prefix = "tsm";
                this.dataTableVisibleIndex.TableName = "tableVisibleIndex";
                // 
                // dataColumnColumnName
                // 
                this.dataColumnColumnName.AllowDBNull = false;
                this.dataColumnColumnName.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnColumnName.ColumnName = "columnName";
                this.dataColumnColumnName.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnColumnName.Prefix = "tsm";
                // 
                // dataColumnVisibleIndex
                // 
                this.dataColumnVisibleIndex.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnVisibleIndex.ColumnName = "visibleIndex";
                this.dataColumnVisibleIndex.DataType = typeof(short);
                this.dataColumnVisibleIndex.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnVisibleIndex.Prefix = "tsm";
                // 
                // dataColumnWidth
                // 
                this.dataColumnWidth.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnWidth.ColumnName = "width";
                this.dataColumnWidth.DataType = typeof(short);
                this.dataColumnWidth.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnWidth.Prefix = "tsm";
                // 
                // dataTableNotes
                // 
                this.dataTableNotes.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumnNotesId,
            this.dataColumnNotesNotes});
                this.dataTableNotes.Prefix = "tsm";
                this.dataTableNotes.TableName = "tableNotes";
                // 
                // dataColumnNotesId
                // 
                this.dataColumnNotesId.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnNotesId.ColumnName = "Id";
                this.dataColumnNotesId.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnNotesId.Prefix = "tsm";
                // 
                // dataColumnNotesNotes
                // 
                this.dataColumnNotesNotes.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnNotesNotes.ColumnName = "Notes";
                this.dataColumnNotesNotes.Namespace = "http://www.vendor.example/2005/07/05/ToadSqlModeler/";
                this.dataColumnNotesNotes.Prefix = "tsm";
                // 
                // dataTableConnections
                // 
                this.dataTableConnections.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumnConnection,
            this.dataColumnXml});
                this.dataTableConnections.Prefix = "tsm";
                this.dataTableConnections.TableName = "tableConnections";
                // 
                // dataColumnConnection
                // 
                this.dataColumnConnection.ColumnName = "Connection";
                this.dataColumnConnection.Namespace = "http://www.vendor.example/2007/07/12/ToadSqlModeler/";
                this.dataColumnConnection.Prefix = "tsm";
                // 
                // dataColumnXml
                // 
                this.dataColumnXml.Caption = "Xml";
                this.dataColumnXml.ColumnName = "Xml";
                this.dataColumnXml.Namespace = "http://www.vendor.example/2007/07/12/ToadSqlModeler/";
                this.dataColumnXml.Prefix = "tsm";
                // 
                // dataTableOrderBy
                // 
                this.dataTableOrderBy.Columns.AddRange(new System.Data.DataColumn[] {
            this.dataColumnOrderColumnName,
            this.dataColumnOrderName,
            this.dataColumnOrder});
                this.dataTableOrderBy.Namespace = "http://www.vendor.example/2011/01/10/ToadQueryBuilder/";
                this.dataTableOrderBy.Prefix = "tsm";
                this.dataTableOrderBy.TableName = "tableOrderBy";
                // 
                // dataColumnOrderColumnName
                // 
                this.dataColumnOrderColumnName.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnOrderColumnName.ColumnName = "ColumnOrderColumnName";
                this.dataColumnOrderColumnName.Namespace = "http://www.vendor.example/2011/01/10/ToadQueryBuilder/";
                this.dataColumnOrderColumnName.Prefix = "tsm";
                // 
                // dataColumnOrderName
                // 
                this.dataColumnOrderName.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnOrderName.ColumnName = "ColumnOrderName";
                this.dataColumnOrderName.Namespace = "http://www.vendor.example/2011/01/10/ToadQueryBuilder/";
                this.dataColumnOrderName.Prefix = "tsm";
                // 
                // dataColumnOrder
                // 
                this.dataColumnOrder.ColumnMapping = System.Data.MappingType.Attribute;
                this.dataColumnOrder.ColumnName = "ColumnOrder";
                this.dataColumnOrder.DataType = typeof(int);
                this.dataColumnOrder.Namespace = "http://www.vendor.example/2011/01/10/ToadQueryBuilder/";
                this.dataColumnOrder.Prefix = "tsm";
                // 
                // contextMenuColumnObject
                // 
                this.contextMenuColumnObject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAddToOutput,
            this.mnDeleteFromOutput,
            this.menuItemWhereCondition,
            this.menuItemOrCondition,
            this.menuItemGroupBy,
            this.menuItemHavingCondition,
            this.menuItemVisible,
            this.menuItemFindLookup,
            this.menuItemFindLookupRemove,
            this.menuItem1,
            this.menuItemRefreshObject});
                this.contextMenuColumnObject.Popup += new System.EventHandler(this.contextMenuColumnObject_Popup);
                // 
                // menuItemAddToOutput
                // 
                this.menuItemAddToOutput.Index = 0;
                resources.ApplyResources(this.menuItemAddToOutput, "menuItemAddToOutput");
                this.menuItemAddToOutput.Click += new System.EventHandler(this.menuItemAddToOutput_Click);
                // 
                // mnDeleteFromOutput
                // 
                this.mnDeleteFromOutput.Index = 1;
                resources.ApplyResources(this.mnDeleteFromOutput, "mnDeleteFromOutput");
                this.mnDeleteFromOutput.Click += new System.EventHandler(this.mnDeleteFromOutput_Click);
                // 
                // menuItemWhereCondition
                // 
                this.menuItemWhereCondition.Index = 2;
                resources.ApplyResources(this.menuItemWhereCondition, "menuItemWhereCondition");
                this.menuItemWhereCondition.Click += new System.EventHandler(this.menuItemWhereCondition_Click);
                // 
                // menuItemOrCondition
                // 
                this.menuItemOrCondition.Index = 3;
                resources.ApplyResources(this.menuItemOrCondition, "menuItemOrCondition");
                this.menuItemOrCondition.Click += new System.EventHandler(this.menuItemOrCondition_Click);
                // 
                // menuItemGroupBy
                // 
                this.menuItemGroupBy.Index = 4;
                resources.ApplyResources(this.menuItemGroupBy, "menuItemGroupBy");
                this.menuItemGroupBy.Click += new System.EventHandler(this.menuItemGroupBy_Click);
                // 
                // menuItemHavingCondition
                // 
                this.menuItemHavingCondition.Index = 5;
                resources.ApplyResources(this.menuItemHavingCondition, "menuItemHavingCondition");
                this.menuItemHavingCondition.Click += new System.EventHandler(this.menuItemHavingCondition_Click);
                // 
                // menuItemVisible
                // 
                this.menuItemVisible.Index = 6;
                resources.ApplyResources(this.menuItemVisible, "menuItemVisible");
                this.menuItemVisible.Click += new System.EventHandler(this.menuItemVisible_Click);
                // 
                // menuItemFindLookup
                // 
                this.menuItemFindLookup.Index = 7;
                resources.ApplyResources(this.menuItemFindLookup, "menuItemFindLookup");
                this.menuItemFindLookup.Click += new System.EventHandler(this.menuItemFindLookup_Click);
                // 
                // menuItemFindLookupRemove
                // 
                this.menuItemFindLookupRemove.Index = 8;
                resources.ApplyResources(this.menuItemFindLookupRemove, "menuItemFindLookupRemove");
                this.menuItemFindLookupRemove.Click += new System.EventHandler(this.menuItemFindLookupRemove_Click);
                // 
                // menuItem1
                // 
                this.menuItem1.Index = 9;
                resources.ApplyResources(this.menuItem1, "menuItem1");
                this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
                // 
                // menuItemRefreshObject
                // 
                this.menuItemRefreshObject.Index = 10;
                resources.ApplyResources(this.menuItemRefreshObject, "menuItemRefreshObject");
                this.menuItemRefreshObject.Click += new System.EventHandler(this.menuItemRefreshObject_Click);
                // 
                // timerAddTrls
                // 
                this.timerAddTrls.Tick += new System.EventHandler(this.timerAddTrls_Tick);
                // 
                // contextMenuSubQueryObject
                // 
                this.contextMenuSubQueryObject.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemSubQueryExecute,
            this.menuItemSubQueryOpenInEditor,
            this.menuItemSubQueryArrangeTables,
            this.menuItemSubQueryCalculatedFields,
            this.menuItemDeleteSubQuery});
                this.contextMenuSubQueryObject.Popup += new System.EventHandler(this.contextMenuSubQueryObject_Popup);
                // 
                // menuItemSubQueryExecute
                // 
                this.menuItemSubQueryExecute.Index = 0;
                resources.ApplyResources(this.menuItemSubQueryExecute, "menuItemSubQueryExecute");
                this.menuItemSubQueryExecute.Click += new System.EventHandler(this.menuItemSubQueryExecute_Click);
                // 
                // menuItemSubQueryOpenInEditor
                // 
                this.menuItemSubQueryOpenInEditor.Index = 1;
                resources.ApplyResources(this.menuItemSubQueryOpenInEditor, "menuItemSubQueryOpenInEditor");
                this.menuItemSubQueryOpenInEditor.Click += new System.EventHandler(this.menuItemSubQueryOpenInEditor_Click);
                // 
                // menuItemSubQueryArrangeTables
                // 
                this.menuItemSubQueryArrangeTables.Index = 2;
                resources.ApplyResources(this.menuItemSubQueryArrangeTables, "menuItemSubQueryArrangeTables");
                this.menuItemSubQueryArrangeTables.Click += new System.EventHandler(this.menuItemSubQueryArrangeTables_Click);
                // 
                // menuItemSubQueryCalculatedFields
                // 
                this.menuItemSubQueryCalculatedFields.Index = 3;
                resources.ApplyResources(this.menuItemSubQueryCalculatedFields, "menuItemSubQueryCalculatedFields");
                this.menuItemSubQueryCalculatedFields.Click += new System.EventHandler(this.menuItemSubQueryCalculatedFields_Click);
                // 
                // menuItemDeleteSubQuery
                // 
                this.menuItemDeleteSubQuery.Index = 4;
                resources.ApplyResources(this.menuItemDeleteSubQuery, "menuItemDeleteSubQuery");
                this.menuItemDeleteSubQuery.Click += new System.EventHandler(this.menuItemDeleteSubQuery_Click);
                // 
                // contextMenuRelation
                // 
                this.contextMenuRelation.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemRelationNotes,
            this.menuItemRelationRemoveNotes});
                // 
                // menuItemRelationNotes
                // 
                this.menuItemRelationNotes.Index = 0;
                resources.ApplyResources(this.menuItemRelationNotes, "menuItemRelationNotes");
                this.menuItemRelationNotes.Click += new System.EventHandler(this.menuItemRelationNotes_Click);
                // 
                // menuItemRelationRemoveNotes
                // 
                this.menuItemRelationRemoveNotes.Index = 1;
                resources.ApplyResources(this.menuItemRelationRemoveNotes, "menuItemRelationRemoveNotes");
                this.menuItemRelationRemoveNotes.Click += new System.EventHandler(this.menuItemDiagramRemoveNotes_Click);
                // 
                // dockManager
                // 
                this.dockManager.AutoHideHideSteps = 4;
                this.dockManager.AutoHideShowSteps = 4;
                this.dockManager.DockHintStyle = ActiproSoftware.UIStudio.Dock.DockHintStyle.VisualStudio2002;
                multiColorLinearGradient1.Angle = 90F;
                multiColorLinearGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(203)))), ((int)(((byte)(136)))));
                multiColorLinearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(225)))), ((int)(((byte)(172))))), 0.5F)};
                multiColorLinearGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
                visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotBackgroundFill = multiColorLinearGradient1;
                multiColorLinearGradient2.Angle = 90F;
                multiColorLinearGradient2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(154)))));
                multiColorLinearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(177)))), ((int)(((byte)(109))))), 0.5F)};
                multiColorLinearGradient2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
                visualStudio2005DockRenderer1.DockContainerTitleBarButtonHotPressedBackgroundFill = multiColorLinearGradient2;
                this.dockManager.DockRenderer = visualStudio2005DockRenderer1;
                this.dockManager.DocumentMdiStyle = ActiproSoftware.UIStudio.Dock.DocumentMdiStyle.TabbedMdi;
                this.dockManager.DocumentWindowsCanClose = false;
                this.globalImageListManager.SetGlobalImages(this.dockManager, null);
                this.dockManager.HostContainerControl = this;
                this.dockManager.KeyboardNavigationEnabled = false;
                this.dockManager.NextWindowNavigationEnabled = false;
                multiColorLinearGradient3.Angle = 90F;
                multiColorLinearGradient3.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(203)))), ((int)(((byte)(136)))));
                multiColorLinearGradient3.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(225)))), ((int)(((byte)(172))))), 0.5F)};
                multiColorLinearGradient3.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
                visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient3;
                multiColorLinearGradient4.Angle = 90F;
                multiColorLinearGradient4.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(154)))));
                multiColorLinearGradient4.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(177)))), ((int)(((byte)(109))))), 0.5F)};
                multiColorLinearGradient4.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
                visualStudio2005DocumentWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient4;
                this.dockManager.TabbedMdiContainerTabStripRenderer = visualStudio2005DocumentWindowTabStripRenderer1;
                multiColorLinearGradient5.Angle = 90F;
                multiColorLinearGradient5.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(203)))), ((int)(((byte)(136)))));
                multiColorLinearGradient5.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(225)))), ((int)(((byte)(172))))), 0.5F)};
                multiColorLinearGradient5.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
                visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotBackgroundFill = multiColorLinearGradient5;
                multiColorLinearGradient6.Angle = 90F;
                multiColorLinearGradient6.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(223)))), ((int)(((byte)(154)))));
                multiColorLinearGradient6.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
            new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(177)))), ((int)(((byte)(109))))), 0.5F)};
                multiColorLinearGradient6.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
                visualStudio2005ToolWindowTabStripRenderer1.TabStripButtonHotPressedBackgroundFill = multiColorLinearGradient6;
                this.dockManager.ToolWindowContainerTabStripRenderer = visualStudio2005ToolWindowTabStripRenderer1;
                this.dockManager.ToolWindowsCanClose = false;
                this.dockManager.ToolWindowsCanFloat = false;
                this.dockManager.AutoHideToolWindowDisplaying += new ActiproSoftware.UIStudio.Dock.TabbedMdiWindowEventHandler(this.dockManager_AutoHideToolWindowDisplaying);
                this.dockManager.ToolWindowDragged += new System.EventHandler(this.dockManager_ToolWindowDragged);
                // 
                // toolWindowDiagram
                // 
                this.toolWindowDiagram.CanBecomeDocument = ActiproSoftware.ComponentModel.DefaultableBoolean.True;
                this.toolWindowDiagram.Controls.Add(this.panelMode);
                this.toolWindowDiagram.Controls.Add(this.diagramControl);
                this.toolWindowDiagram.Controls.Add(this.collapsibleSplitter1);
                this.toolWindowDiagram.Controls.Add(this.panelCriteria);
                resources.ApplyResources(this.toolWindowDiagram, "toolWindowDiagram");
                this.toolWindowDiagram.DockedSize = new System.Drawing.Size(784, 625);
                this.toolWindowDiagram.DockManager = this.dockManager;
                this.helpTopicProvider.SetHelpFile(this.toolWindowDiagram, "");
                this.helpTopicProvider.SetHelpTopic(this.toolWindowDiagram, "Query_Builder\\Build_Queries_Visually.htm");
                this.toolWindowDiagram.Key = "Diagram";
                this.toolWindowDiagram.Name = "toolWindowDiagram";
                // 
                // panelMode
                // 
                this.panelMode.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("panelMode.Appearance.BackColor")));
                this.panelMode.Appearance.BackColor2 = ((System.Drawing.Color)(resources.GetObject("panelMode.Appearance.BackColor2")));
                this.panelMode.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("panelMode.Appearance.Font")));
                this.panelMode.Appearance.ForeColor = ((System.Drawing.Color)(resources.GetObject("panelMode.Appearance.ForeColor")));
                this.panelMode.Appearance.Options.UseBackColor = true;
                this.panelMode.Appearance.Options.UseFont = true;
                this.panelMode.Appearance.Options.UseForeColor = true;
                this.panelMode.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                resources.ApplyResources(this.panelMode, "panelMode");
                this.helpTopicProvider.SetHelpFile(this.panelMode, "");
                this.helpTopicProvider.SetHelpTopic(this.panelMode, "");
                this.panelMode.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
                this.panelMode.LookAndFeel.UseDefaultLookAndFeel = false;
                this.panelMode.Name = "panelMode";
                this.panelMode.Paint += new System.Windows.Forms.PaintEventHandler(this.panelMode_Paint);
                // 
                // collapsibleSplitter1
                // 
                this.collapsibleSplitter1.AnimationDelay = 20;
                this.collapsibleSplitter1.AnimationStep = 20;
                this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
                this.collapsibleSplitter1.ControlToHide = this.panelCriteria;
                resources.ApplyResources(this.collapsibleSplitter1, "collapsibleSplitter1");
                this.collapsibleSplitter1.ExpandParentForm = false;
                this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
                this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
                this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
                this.collapsibleSplitter1.Name = "collapsibleSplitter1";
                this.collapsibleSplitter1.TabStop = false;
                this.collapsibleSplitter1.UseAnimations = false;
                this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.XP;
                // 
                // panelCriteria
                // 
                this.panelCriteria.Controls.Add(this.gridControlCriteria);
                this.panelCriteria.Controls.Add(this.flowLayoutPanel1);
                resources.ApplyResources(this.panelCriteria, "panelCriteria");
                this.helpTopicProvider.SetHelpFile(this.panelCriteria, "");
                this.helpTopicProvider.SetHelpTopic(this.panelCriteria, "Query_Builder\\Build_Queries_Visually.htm");
                this.panelCriteria.Name = "panelCriteria";
                // 
                // toolWindowContainer2
                // 
                resources.ApplyResources(this.toolWindowContainer2, "toolWindowContainer2");
                this.toolWindowContainer2.DockManager = this.dockManager;
                this.helpTopicProvider.SetHelpFile(this.toolWindowContainer2, "");
                this.helpTopicProvider.SetHelpTopic(this.toolWindowContainer2, "");
                this.toolWindowContainer2.Name = "toolWindowContainer2";
                this.toolWindowContainer2.Controls.Add(this.toolWindowDiagram);
                this.toolWindowContainer2.Controls.Add(this.toolWindowGeneratedQuery);
                this.toolWindowContainer2.Controls.Add(this.toolWindowResults);
                // 
                // toolWindowGeneratedQuery
                // 
                this.toolWindowGeneratedQuery.Controls.Add(this.pnlDifferenceHighlighting);
                resources.ApplyResources(this.toolWindowGeneratedQuery, "toolWindowGeneratedQuery");
                this.toolWindowGeneratedQuery.DockedSize = new System.Drawing.Size(784, 625);
                this.toolWindowGeneratedQuery.DockManager = this.dockManager;
                this.helpTopicProvider.SetHelpFile(this.toolWindowGeneratedQuery, "");
                this.helpTopicProvider.SetHelpTopic(this.toolWindowGeneratedQuery, "Query_Builder\\Generated_Query.htm");
                this.toolWindowGeneratedQuery.Key = "GeneratedQuery";
                this.toolWindowGeneratedQuery.Name = "toolWindowGeneratedQuery";
                // 
                // pnlDifferenceHighlighting
                // 
                this.pnlDifferenceHighlighting.Controls.Add(this.pnlInsLegend);
                this.pnlDifferenceHighlighting.Controls.Add(this.pnlModLegend);
                this.pnlDifferenceHighlighting.Controls.Add(this.pnlCharLegend);
                resources.ApplyResources(this.pnlDifferenceHighlighting, "pnlDifferenceHighlighting");
                this.helpTopicProvider.SetHelpFile(this.pnlDifferenceHighlighting, "");
                this.helpTopicProvider.SetHelpTopic(this.pnlDifferenceHighlighting, "");
                this.pnlDifferenceHighlighting.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
                this.pnlDifferenceHighlighting.LookAndFeel.UseDefaultLookAndFeel = false;
                this.pnlDifferenceHighlighting.Name = "pnlDifferenceHighlighting";
                // 
                // pnlInsLegend
                // 
                this.pnlInsLegend.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pnlInsLegend.Appearance.BackColor")));
                this.pnlInsLegend.Appearance.Options.UseBackColor = true;
                this.pnlInsLegend.Appearance.Options.UseImage = true;
                resources.ApplyResources(this.pnlInsLegend, "pnlInsLegend");
                this.helpTopicProvider.SetHelpFile(this.pnlInsLegend, "");
                this.helpTopicProvider.SetHelpTopic(this.pnlInsLegend, "");
                this.pnlInsLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
                this.pnlInsLegend.LookAndFeel.UseDefaultLookAndFeel = false;
                this.pnlInsLegend.Name = "pnlInsLegend";
                this.toolTip.SetTitle(this.pnlInsLegend, resources.GetString("pnlInsLegend.Title"));
                this.pnlInsLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInsLegend_Paint);
                this.pnlInsLegend.Click += new System.EventHandler(this.pnlInsLegend_Click);
                // 
                // pnlModLegend
                // 
                this.pnlModLegend.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pnlModLegend.Appearance.BackColor")));
                this.pnlModLegend.Appearance.Options.UseBackColor = true;
                resources.ApplyResources(this.pnlModLegend, "pnlModLegend");
                this.helpTopicProvider.SetHelpFile(this.pnlModLegend, "");
                this.helpTopicProvider.SetHelpTopic(this.pnlModLegend, "");
                this.pnlModLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
                this.pnlModLegend.LookAndFeel.UseDefaultLookAndFeel = false;
                this.pnlModLegend.Name = "pnlModLegend";
                this.toolTip.SetTitle(this.pnlModLegend, resources.GetString("pnlModLegend.Title"));
                this.pnlModLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlModLegend_Paint);
                this.pnlModLegend.Click += new System.EventHandler(this.pnlModLegend_Click);
                // 
                // pnlCharLegend
                // 
                this.pnlCharLegend.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("pnlCharLegend.Appearance.BackColor")));
                this.pnlCharLegend.Appearance.Options.UseBackColor = true;
                resources.ApplyResources(this.pnlCharLegend, "pnlCharLegend");
                this.helpTopicProvider.SetHelpFile(this.pnlCharLegend, "");
                this.helpTopicProvider.SetHelpTopic(this.pnlCharLegend, "");
                this.pnlCharLegend.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
                this.pnlCharLegend.LookAndFeel.UseDefaultLookAndFeel = false;
                this.pnlCharLegend.Name = "pnlCharLegend";
                this.toolTip.SetTitle(this.pnlCharLegend, resources.GetString("pnlCharLegend.Title"));
                this.pnlCharLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlCharLegend_Paint);
                this.pnlCharLegend.Click += new System.EventHandler(this.pnlCharLegend_Click);
                // 
                // toolWindowResults
                // 
                resources.ApplyResources(this.toolWindowResults, "toolWindowResults");
                this.toolWindowResults.DockedSize = new System.Drawing.Size(784, 625);
                this.toolWindowResults.DockManager = this.dockManager;
                this.helpTopicProvider.SetHelpFile(this.toolWindowResults, "");
                this.helpTopicProvider.SetHelpTopic(this.toolWindowResults, "");
                this.toolWindowResults.Key = "Results";
                this.toolWindowResults.Name = "toolWindowResults";
                // 
                // contextMenuGlobalWhereClause
                // 
                this.contextMenuGlobalWhereClause.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemEditWhereClause,
            this.menuItem5});
                this.contextMenuGlobalWhereClause.Popup += new System.EventHandler(this.contextMenuSubQueryObject_Popup);
                // 
                // menuItemEditWhereClause
                // 
                this.menuItemEditWhereClause.Index = 0;
                resources.ApplyResources(this.menuItemEditWhereClause, "menuItemEditWhereClause");
                this.menuItemEditWhereClause.Click += new System.EventHandler(this.menuItemEditWhereClause_Click);
                // 
                // menuItem5
                // 
                this.menuItem5.Index = 1;
                resources.ApplyResources(this.menuItem5, "menuItem5");
                this.menuItem5.Click += new System.EventHandler(this.menuItemDeleteSubQuery_Click);
                // 
                // execution_timer
                // 
                this.execution_timer.Tick += new System.EventHandler(this.execution_timer_Tick);
                // 
                // QueryBuilderControl
                // 
                this.Controls.Add(this.toolWindowContainer2);
                this.Controls.Add(this.barDockControlLeft);
                this.Controls.Add(this.barDockControlRight);
                this.Controls.Add(this.barDockControlBottom);
                this.Controls.Add(this.barDockControlTop);
                this.helpTopicProvider.SetHelpFile(this, "");
                this.helpTopicProvider.SetHelpTopic(this, "Query_Builder\\Build_Queries_Visually.htm");
                this.Name = "QueryBuilderControl";
                resources.ApplyResources(this, "$this");
                this.Load += new System.EventHandler(this.QueryBuilderControl_Load);
                ((System.ComponentModel.ISupportInitialize)(this.gridControlCriteria)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableCriteria)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAggregateFunction)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditWhereCondition)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSort)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGroup)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemVisible)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTableAlias)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditReadOnly)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditWhereConditionReadOnly)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAggregateFunctionReadOnly)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSortReadOnly)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGroupReadOnly)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemVisibleReadOnly)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditReadOnlyDisabled)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditGlobalClause)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemHidden)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditGlobalWhereClause)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditGlobalHavingClause)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSort)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEditFieldColumnDisabled)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.gridViewCriteria)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.contextMenuDiagramControl)).EndInit();
                this.flowLayoutPanel1.ResumeLayout(false);
                this.flowLayoutPanel1.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.cbxDistinct.Properties)).EndInit();
                this.pnlTOPKeyword.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.spinEditTOPKeyword.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.cbxPercent.Properties)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.repositoryItemWhereCondition)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataSetCriteria)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableTrl)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableVisibleIndex)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableNotes)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableConnections)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dataTableOrderBy)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.dockManager)).EndInit();
                this.toolWindowDiagram.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.panelMode)).EndInit();
                this.panelCriteria.ResumeLayout(false);
                this.panelCriteria.PerformLayout();
                this.toolWindowGeneratedQuery.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.pnlDifferenceHighlighting)).EndInit();
                this.pnlDifferenceHighlighting.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.pnlInsLegend)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.pnlModLegend)).EndInit();
                ((System.ComponentModel.ISupportInitialize)(this.pnlCharLegend)).EndInit();
                this.ResumeLayout(false);

            }
    }
}
