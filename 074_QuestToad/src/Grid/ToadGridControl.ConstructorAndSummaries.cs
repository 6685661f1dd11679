/*
 * Adds toolbar toggles, the grid's editable state, connection and adapter wiring, constructor
 * setup and custom footer and group summaries to the grid control. The Editable setter ends any
 * edit in progress before the grid turns read-only, then updates the navigator buttons, the edit
 * button's icon and tooltip, and the child card control. Connection and Adapter rebuild editors
 * and adapter state when their value changes, and the constructor wires the runtime handlers only
 * outside design mode. Summaries run in three phases. Start snapshots the selected row handles
 * into selectedRowHandles, Calculate accumulates values into a CalcValue or a running min or max,
 * and Finalize turns the total into a result chosen by the summary item's Tag and clears the
 * snapshot.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.Grid
{
    public partial class ToadGridControl : BaseUserImageListControl, ISettingsEventSink, IConnectionEventSink, IDataSourceControl, IRepositoryHolder, IEditable
    {
        private bool autoPopulateColumns = true;
        /// <summary>
        /// Starts true, so the constructor's Editable = false goes through the end-edit branch of
        /// the setter instead of being skipped as no change.
        /// </summary>
        private bool editable = true;

        /// <summary>
        /// Only its Tick handler is wired in this class, in the constructor.
        /// </summary>
        private Timer timerUpdateSummary = new Timer();
        private int clickCount = -1;
        private bool showMultilineTextAsOneLine = true;
        private bool confirmationRowDeletion = true;

        private readonly object columnUpdatedSync = new object();

        /// <summary>
        /// Allow publishing
        /// </summary>
        [DefaultValue(true), Category("Toad")]
        public bool AllowPublishing
        {
            get
            {
                // Only BarItemVisibility.Always reads as true; any other visibility on the button,
                // including runtime or customizing-only modes, reads as false.
                return (btnPublishData.Visibility == BarItemVisibility.Always);
            }
            set
            {
                // False maps to Never rather than to a partial visibility, so the button is fully
                // hidden.
                if (value)
                    btnPublishData.Visibility = BarItemVisibility.Always;
                else
                    btnPublishData.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Allow card view
        /// </summary>
        [DefaultValue(true), Category("Toad")]
        public bool AllowCardView
        {
            get
            {
                // Same mapping as AllowPublishing: true only for Always, and the setter switches
                // between Always and Never.
                return (bbiCardView.Visibility == BarItemVisibility.Always);
            }
            set
            {
                if (value)
                    bbiCardView.Visibility = BarItemVisibility.Always;
                else
                    bbiCardView.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Allow Data Histogram
        /// </summary>
        [DefaultValue(true), Category("Toad")]
        public bool AllowDataHistogram
        {
            get
            {
                // Same Always/Never mapping, applied to the histogram dialog button.
                return (bbiHistogramDialog.Visibility == BarItemVisibility.Always);
            }
            set
            {
                if (value)
                    bbiHistogramDialog.Visibility = BarItemVisibility.Always;
                else
                    bbiHistogramDialog.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Forces a grid to show the batch panel.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool ForceBatch
        {
            get
            {
                return forceBatch;
            }
            set
            {
                // Only a real change does any work, so setting the current value again does not
                // refresh the batch panel.
                if (forceBatch != value)
                {
                    forceBatch = value;
                    updateShowBatchPanel();
                    // Only switching on calls ChangeAvailableForUpdate; switching off just
                    // refreshes the batch panel.
                    if (forceBatch == true)
                        ChangeAvailableForUpdate();
                }
            }
        }

        /// <summary>
        /// Sets the readOnlyGridForce flag, then Editable = false, then removes the edit button's
        /// drop-down and hides the navigator's edit buttons. None of these steps is undone in this
        /// method.
        /// </summary>
        public void SetReadOnlyGridForce()
        {
            readOnlyGridForce = true;
            Editable = false;
            editButton.DropDownControl = null;
            ShowNavigatorPanelEditButtons = false;
        }

        /// <summary>
        /// Gets or sets whether the grid is editable.
        /// </summary>
        [Category("Toad"), DefaultValue(true)]
        public bool Editable
        {
            get { return editable; }
            set
            {
                // If grid data is being made read-only and it is being edited
                // then attempt to end the current edit
                if (editable != value)
                {
                    // Leaving the editable state closes the active editor, ends the edit on the
                    // focused FastRow and calls persistChanges(false) while editable is still
                    // true. Going the other way only hides the editor.
                    if (editable)
                    {
                        ColumnView view = CurrentView;
                        if (view != null)
                        {
                            view.CloseEditor();

                            FastRow focused = view.GetRow(view.FocusedRowHandle) as FastRow;
                            if (focused != null)
                                focused.EndEdit();
                        }
                        persistChanges(false);
                    }
                    else
                        CurrentView.HideEditor();
                    // Only this assignment depends on a change. The button, icon and tooltip
                    // updates below run on every set, so assigning the current value again
                    // refreshes them.
                    editable = value;
                }

                // Set the ability to manipulate the buttons
                this.dataNavigator.Buttons.Append.Enabled = value;
                this.dataNavigator.Buttons.Remove.Enabled = value;
                this.dataNavigator.Buttons.EndEdit.Enabled = value;
                this.dataNavigator.Buttons.CancelEdit.Enabled = value;

                // Set the image index and tooltip on the "Edit Grid" button to
                // indicate the state of the data grid.
                if (gridControl.DataSource == null)
                {
                    // With no data source the grid shows the disabled icon and tooltip whatever
                    // value is being set.
                    editButton.ImageIndex = 20;
                    editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Grid is disabled");
                }
                else if (value)
                {
                    // An editable grid whose adapter has an UpdateCommand gets the composite image
                    // built from 337 and 19. Without an adapter, DbDataAdapter or UpdateCommand it
                    // gets plain 19.
                    if (toadAdapter != null && toadAdapter.DbDataAdapter != null && toadAdapter.DbDataAdapter.UpdateCommand != null)
                        editButton.ImageIndex = CompositeImageManager.CompositeImageIndex(337, 19);
                    else
                        editButton.ImageIndex = 19;
                    editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Grid is editable");
                }
                else
                {
                    editButton.ImageIndex = 20;
                    editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Grid is read-only");
                }

                // Keeps the card view child in step with the grid's editable state.
                if (childCardControl != null)
                    childCardControl.Editable = value;

                // Runs after the branches above, so while fetchingAdapter is positive image 21
                // wins. The tooltip chosen above is kept.
                if (fetchingAdapter > 0)
                    editButton.ImageIndex = 21;
            }
        }

        /// <summary>
        /// The order matters: the Editable setter writes its own tooltip, so the custom-editing
        /// tooltip must be set afterwards to stay.
        /// </summary>
        private void SetEditableCustom()
        {
            Editable = true;
            editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Grid has custom editing");
        }

        /// <summary>
        /// Force a read-only state on the grid with the specific reason
        /// for the read-only state.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string EditableMessage
        {
            // Write-only. Going read-only first lets the setter write its tooltip, which is then
            // replaced by one that includes the given reason.
            set
            {
                this.Editable = false;
                editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Grid is read-only: {0}", value);
            }
        }

        /// <summary>
        /// Gets or sets the current database connection.
        /// </summary>
        [Browsable(false)]
        public IConnection Connection
        {
            get { return connection; }
            set
            {
                // Compares by reference. Reassigning the same connection returns early and does
                // not clear repositories or reinitialize the adapter.
                if (connection == value) return;

                // The explicit cast throws InvalidCastException for a non-null IConnection of
                // another type; null passes through.
                connection = (Connection)value;
                // Repositories are cleared first; with a data source present, in-place editors are
                // then assigned again and the adapter is reinitialized for the new connection.
                if (AutoPopulateColumns)
                    ClearRepositories();

                if (DataSource != null)
                {
                    AssignInplaceEditors();
                    initAdapter();
                }

                if (childCardControl != null)
                    childCardControl.Connection = value;
            }
        }

        /// <summary>
        /// Gets or sets whether a grid should always enter editing on a single mouse click
        /// </summary>
        [DefaultValue(false), Category("Toad")]
        public bool ForceSingleClickEditing
        {
            get { return forceSingleClickEditing; }
            set
            {
                // Set it
                forceSingleClickEditing = value;

                // If it's set then force it to be on
                if (!Global.InDesignMode)
                {
                    // The order sets the priority. A forced value gives MouseDown. Otherwise
                    // AutoSelectAllInEditor gives MouseUp, then the global ShowEditorOnSingleClick
                    // setting gives MouseDown, and anything else gives Default. For example, with
                    // forcing off and AutoSelectAllInEditor on, the mode is MouseUp even if the
                    // global setting asks for single click.
                    if (forceSingleClickEditing)
                    {
                        gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
                        if (cardView != null)
                            cardView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
                    }
                    else if (gridView.OptionsBehavior.AutoSelectAllInEditor == true)
                    {
                        gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
                        if (cardView != null)
                            cardView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
                    }
                    else if (GridSettings.Instance.ShowEditorOnSingleClick == true)
                    {
                        gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
                        if (cardView != null)
                            cardView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseDown;
                    }
                    else
                    {
                        gridView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Default;
                        if (cardView != null)
                            cardView.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the data adapter this grid is observing.
        /// </summary>
        [Category("Toad"), DefaultValue(null)]
        public Quest.FastData.IFastDataAdapter Adapter
        {
            get
            {
                return toadAdapter;
            }
            set
            {
                if (toadAdapter != value)
                {
                    // Unsubscribes from the old adapter's Done event before the swap, so only the
                    // current adapter triggers updateRecordCount.
                    if (toadAdapter != null)
                        toadAdapter.Done -= new EventHandler(updateRecordCount);

                    // The explicit cast requires a ToadDataAdapter; any other non-null
                    // IFastDataAdapter throws InvalidCastException.
                    toadAdapter = (ToadDataAdapter)value;
                    // Refreshes the command panel and resets forceEditing and
                    // testedCommandBuilder, since both belong to the previous adapter.
                    UpdateCommandPanel(null, null);
                    forceEditing = false;
                    testedCommandBuilder = false;

                    if (toadAdapter != null)
                        toadAdapter.Done += new EventHandler(updateRecordCount);

                    // && binds tighter than ||. checkReadAll is cleared when it is not an
                    // IAsyncResult, or when it has completed and autoPopulateColumns is true. A
                    // read still in progress is kept.
                    if (!(checkReadAll is System.IAsyncResult) || ((System.IAsyncResult)checkReadAll).IsCompleted && this.autoPopulateColumns)
                        checkReadAll = null;

                    if (toadAdapter != null)
                    {
                        initAdapter();
                        // A non-negative ReadRows at or below ObservableRows is raised to one more
                        // than ObservableRows. For example, with 40 observable rows, a ReadRows of
                        // 25 becomes 41. A negative ReadRows is left unchanged.
                        if (toadAdapter.ReadRows >= 0 && toadAdapter.ReadRows <= ObservableRows)
                            toadAdapter.ReadRows = ObservableRows + 1;
                    }

                    if (childCardControl != null)
                        childCardControl.Adapter = value;
                }
            }
        }

        /// <summary>
        /// The underlying datagrid's popup menu.
        /// </summary>
        [Category("Toad")]
        public PopupMenu PopupMenu
        {
            get { return popupMenu; }
        }

        /// <summary>
        /// The underlying datagrid's bar manager.
        /// </summary>
        [Category("Toad")]
        public BarManager BarManager
        {
            get { return barManager; }
        }

        /// <summary>
        /// An external Exception that will be displayed above the grid when the grid is constructed.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal Exception ExternalException
        {
            get
            {
                return externalException;
            }
            set
            {
                externalException = value;
            }
        }

        /// <summary>
        /// Per-grid setting overrides. The batch panel, its commit button and the navigator panel
        /// start as False, and best fit, grouping, sorting, footer and filtering start as
        /// UserDefined.
        /// </summary>
        private SettingOverride autoBestFit = SettingOverride.UserDefined;
        private SettingOverride showBatchPanel = SettingOverride.False;
        private SettingOverride commitButtonBatchPanel = SettingOverride.False;
        private SettingOverride showNavigatorPanel = SettingOverride.False;
        private SettingOverride allowGroup = SettingOverride.UserDefined;
        private SettingOverride allowSort = SettingOverride.UserDefined;
        private SettingOverride allowFooter = SettingOverride.UserDefined;
        private bool allowInsertRow = true;
        private bool allowDeleteRow = true;
        private SettingOverride allowFilter = SettingOverride.UserDefined;
        private bool visualizeEnabled = true;
        private bool cleanseEnabled = true;
        public ToadGridControl()
        {
            // The record-count formats are loaded before InitializeComponent, so they are set even
            // in design mode, where the rest of the setup is skipped.
            this.fmtRecordCount = Global.GetString(typeof(ToadGridControl), "Record {0} of {1} {2}");
            this.fmtMoreAvailable = Global.GetString(typeof(ToadGridControl), "(scroll for more)");

            InitializeComponent();

            // Everything in this block, including images, handlers, notification subscription and
            // the initial read-only state, applies only at runtime.
            if (!Global.InDesignMode)
            {
                repositoryGenerator = new RepositoryGenerator(this);

                barManager.Images = Global.ImageList;

                gridView.Images = Global.ImageList;

                // Setup various button image indexes
                bbiPrint.ImageIndex = 11;
                bbiExportWizard.ImageIndex = CompositeImageManager.CompositeImageIndex(31, 206);
                bbiOpenInTableBrowser.ImageIndex = 59;
                bbiOpenInReportDesigner.ImageIndex = 431;
                bbiOpenAsChart.ImageIndex = 421;
                bbiOpenInPivotGrid.ImageIndex = 396;
                bbiDataCleansing.ImageIndex = 757;
                bbiLocalStorage.ImageIndex = 758;
                bbiVisualize.ImageIndex = 759;
                bbiDecisionPoint.ImageIndex = 859;
                bbiProjectManager.ImageIndex = 32;

                // Register event handlers
                gridControl.DataSourceChanged += new EventHandler(gridControl_DataSourceChanged);
                gridView.TopRowChanged += new EventHandler(gridView_TopRowChanged);
                gridView.CustomSummaryCalculate += new CustomSummaryEventHandler(gridView_CustomSummaryCalculate);
                gridView.CustomColumnDisplayText += new CustomColumnDisplayTextEventHandler(gridView_CustomColumnDisplayText);
                gridView.CustomDrawCell += new RowCellCustomDrawEventHandler(gridView_CustomDrawCell);
                gridView.PopupMenuShowing += new PopupMenuShowingEventHandler(gridView_PopupMenuShowing);
                gridView.FocusedRowChanged += new FocusedRowChangedEventHandler(gridView_FocusedRowChanged);
                gridView.ShowCustomizationForm += new EventHandler(gridView_ShowCustomizationForm);

                // The row indicator drawing handler is attached only if the row-state button is
                // already down at this point in construction.
                if (bbiRowState.Down == true)
                    gridView.CustomDrawRowIndicator += new RowIndicatorCustomDrawEventHandler(gridView_CustomDrawRowIndicator);

                // Registers this control with NotificationManager; the class implements the
                // settings and connection event sink interfaces.
                NotificationManager.AddSubscriber(this);

                // Because the field starts true, this runs the full read-only path. If no data
                // source is set yet, it also shows the disabled icon and tooltip.
                Editable = false;

                // Each resize calls ChangedObservableRows, which feeds the ObservableRows value
                // that the Adapter setter compares ReadRows against.
                this.Resize += new System.EventHandler(this.ChangedObservableRows);

                barManager.SetPopupContextMenu(gridControl, popupMenu);

                bsiExportFile.Glyph = Global.ImageList.Images[467];
                bsiExportInstance.Glyph = Global.ImageList.Images[468];
                bsiExportPivot.Glyph = Global.ImageList.Images[469];
                bsiExportLink.Glyph = Global.ImageList.Images[470];

                bbiExportExcelFile.Glyph = Global.ImageList.Images[467];
                bbiExportCsvFile.Glyph = Global.ImageList.Images[466];
                bbiExportHtmlFile.Glyph = Global.ImageList.Images[465];
                bbiExportExcelInstance.Glyph = Global.ImageList.Images[468];
                bbiExportExcelActiveCell.Glyph = Global.ImageList.Images[471];
                bbiExportExcelPivot.Glyph = Global.ImageList.Images[469];
                bbiExportExcelPivotActiveCell.Glyph = Global.ImageList.Images[469];
                bbiExportExcelLink.Glyph = Global.ImageList.Images[470];
                bbiExportExcelLinkActiveCell.Glyph = Global.ImageList.Images[470];
                bbiExportExcelLinkPivot.Glyph = Global.ImageList.Images[470];
                bbiExportExcelLinkActivePivotActiveCell.Glyph = Global.ImageList.Images[470];
                bbiExportInstanceNew.Glyph = Global.ImageList.Images[468];
                bsiExcelChart.Glyph = Global.ImageList.Images[753];
                bbiExcelColumnChart.Glyph = Global.ImageList.Images[753];

                // The transpose command-line flag adds two extra Excel export items. Both use
                // exportExcel_ItemClick and get distinct Names. Any exception while creating them
                // is swallowed, so construction continues without them.
                if (Global.CommandLineArguments["transpose"] == "1")
                {
                    try
                    {
                        BarButtonItem bbiExcelTranspose = new BarButtonItem(barManager, Global.GetString(typeof(ToadGridControl), "Excel File (Transpose)..."), 467);
                        bbiExcelTranspose.Name = "bbiExcelTranspose";
                        bbiExcelTranspose.ItemClick += new ItemClickEventHandler(exportExcel_ItemClick);
                        bsiExportFile.LinksPersistInfo.Add(new LinkPersistInfo(bbiExcelTranspose));

                        BarButtonItem bbiExcelInstanceTranspose = new BarButtonItem(barManager, Global.GetString(typeof(ToadGridControl), "Excel Instance (Transpose)..."), 468);
                        bbiExcelInstanceTranspose.Name = "bbiExcelInstanceTranspose";
                        bbiExcelInstanceTranspose.ItemClick += new ItemClickEventHandler(exportExcel_ItemClick);
                        bsiExportInstance.LinksPersistInfo.Add(new LinkPersistInfo(bbiExcelInstanceTranspose));
                    }
                    catch
                    { }
                }

                // Raise the filter popup limit to 100,000 records
                gridView.OptionsFilter.ColumnFilterPopupMaxRecordsCount = 100000;

                // Runs after the view options above are set.
                InitGridSearchOptions();

                // Connects the summary timer to its Tick handler; the timer is not started here.
                timerUpdateSummary.Tick += new EventHandler(timerUpdateSummary_Tick);

                this.isPublishingMenuItemVisible = false;
                this.isDP2MenuItemVisible = false;
            }
        }

        /// <summary>
        /// Calculates the custom footer and group summaries.
        /// </summary>
        private void gridView_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            // DevExpress calls this once with Start, then once per row with Calculate, then once
            // with Finalize, for each summary item and each group. The three helpers share
            // selectedRowHandles across those calls.
            switch (e.SummaryProcess)
            {
                // initialization
                case CustomSummaryProcess.Start:
                    CustomSummaryCalculateStart(e);
                    break;

                // accumulate values
                case CustomSummaryProcess.Calculate:
                    CustomSummaryCalculateCalculate(e);
                    break;

                case CustomSummaryProcess.Finalize:
                    CustomSummaryCalculateFinalize(e);
                    break;
            }
        }

        private void CustomSummaryCalculateStart(CustomSummaryEventArgs e)
        {
            // A trailing "*" is added to the display format while more than one row is selected
            // and removed otherwise, so "{0}" becomes "{0}*" for a multi-row selection. The
            // selected handles are snapshotted here for the Calculate phase.
            GridSummaryItem item = e.Item as GridSummaryItem;

            // update grid footer based on selection visibility.
            if (item.DisplayFormat.EndsWith("*") == true && gridView.SelectedRowsCount <= 1)
                item.DisplayFormat = item.DisplayFormat.Substring(0, item.DisplayFormat.Length - 1);
            else if (gridView.SelectedRowsCount > 1 && item.DisplayFormat.EndsWith("*") == false)
                item.DisplayFormat = item.DisplayFormat + "*";

            // save selection list
            selectedRowHandles = new List<int>(gridView.GetSelectedRows());

            // Max and Min keep a raw running value in TotalValue; every other tag gets a fresh
            // CalcValue accumulator.
            string tag = (string)item.Tag;
            if (tag != "Max" && tag != "Min")
                e.TotalValue = new CalcValue();
        }

        private void CustomSummaryCalculateCalculate(CustomSummaryEventArgs e)
        {
            GridSummaryItem item = e.Item as GridSummaryItem;

            // Retrieve the summary's cumulative result.
            CalcValue total = e.TotalValue as CalcValue;
            // Count rises for every row visited, including null and unselected rows; Finalize uses
            // it only to tell an empty range from a filled one.
            if (total != null)
                total.Count++;

            object value = e.FieldValue;
            if (value == null || value is DBNull)
                return;

            // SqlTypes values report null through INullable and are skipped like null and DBNull.
            INullable nullable = e.FieldValue as INullable;
            if (nullable != null && nullable.IsNull)
                return;

            // check if the row is in our selection list
            if (this.selectedRowHandles.Count <= 1 || this.selectedRowHandles.Contains(e.RowHandle) == true)
            {
                // Reached only when the selection has at most one row, in which case every row
                // counts, or when the row is in the snapshot. For example, selecting rows 3 and 7
                // limits the summary to those two.
                string summaryType = (string)item.Tag;
                if (summaryType == "Max")
                {
                    // Values that are not IComparable become null, and ObjectCompare ranks null
                    // lowest, so they never become the maximum.
                    if (value is IComparable == false)
                        value = null;

                    if (e.TotalValue == null)
                        e.TotalValue = value;

                    if (ObjectCompare(e.TotalValue, value) < 0)
                        e.TotalValue = value;
                }
                else if (summaryType == "Min")
                {
                    if (e.TotalValue == null)
                        e.TotalValue = value;

                    if (value is IComparable == false)
                        value = null;

                    if (ObjectCompare(e.TotalValue, value) > 0)
                        e.TotalValue = value;
                }
                else if (total != null)
                {
                    // SelectedCount counts every non-null row in scope, numeric or not, and is the
                    // divisor for Average and the result of Count.
                    total.SelectedCount++;

                    Type valueType = value.GetType();
                    bool isNumericType = Global.IsTypeNumericType(valueType);

                    // Check for an object with a 'Value' property
                    PropertyInfo valueProperty = valueType.GetProperty("Value");

                    // Numeric values go to decimal directly when IConvertible, otherwise through a
                    // public Value property when the type has one.
                    if (isNumericType)
                    {
                        try
                        {
                            decimal intermValue;

                            if (value is IConvertible)
                            {
                                intermValue = Convert.ToDecimal(value);
                            }
                            else if (valueProperty != null)
                            {
                                value = valueProperty.GetValue(value, null);
                                intermValue = Convert.ToDecimal(value);
                            }
                            else
                            {
                                intermValue = Convert.ToDecimal(value);
                            }

                            total.Value += intermValue;

                            total.NumericalCount++;

                            // Only these three tags need the individual values; they are kept as
                            // doubles for the variance and geometric mean passes.
                            if (summaryType == "StdDev" || summaryType == "Variance" || summaryType == "GeoMean")
                                total.Values.Add(Convert.ToDouble(value));
                        }
                        catch
                        {
                            // If a conversion fails, for example a value outside decimal's range,
                            // the summary becomes 0 and TotalValueReady stops further Calculate
                            // calls. Finalize then leaves the 0 as it is, because it is no longer
                            // a CalcValue.
                            e.TotalValue = 0;
                            e.TotalValueReady = true;
                        }
                    }
                    else if (value is string)
                    {
                        if (valueProperty != null)
                        {
                            value = valueProperty.GetValue(value, null);
                        }

                        // Get count of numeric cells
                        decimal numericValue = new decimal(0);
                        // Strings that parse as decimals in the current culture count toward
                        // NumCnt but add nothing to Sum. For example, "12.5" counts and "abc" does
                        // not.
                        if (decimal.TryParse((string)value, out numericValue))
                            total.NumericalCount++;
                    }
                }
            }
        }

        private void CustomSummaryCalculateFinalize(CustomSummaryEventArgs e)
        {
            GridSummaryItem item = e.Item as GridSummaryItem;
            // Min and Max results are raw values rather than CalcValue, so they pass through
            // unchanged.
            if (e.TotalValue is CalcValue)
            {
                string summaryType = item.Tag as string;
                if (string.IsNullOrEmpty(summaryType) == false)
                {
                    CalcValue total = ((CalcValue)e.TotalValue);
                    // No visited rows, as in an empty group, shows an empty string instead of a
                    // number.
                    if (total.Count > 0)
                    {
                        switch (summaryType)
                        {
                            case "Count":
                                e.TotalValue = total.SelectedCount;
                                break;
                            case "NumCnt":
                                e.TotalValue = total.NumericalCount;
                                break;
                            case "Sum":
                                e.TotalValue = total.Value;
                                break;
                            case "Average":
                                e.TotalValue = GetAverage(((CalcValue)e.TotalValue));
                                break;
                            case "Variance":
                                e.TotalValue = GetVariance(((CalcValue)e.TotalValue));
                                break;
                            case "StdDev":
                                e.TotalValue = GetStandardDeviation(((CalcValue)e.TotalValue));
                                break;
                            case "GeoMean":
                                e.TotalValue = GetGeometricMean(((CalcValue)e.TotalValue));
                                break;
                            default:
                                // Tags not listed above fall back to the plain sum.
                                e.TotalValue = total.Value;
                                break;
                        }
                    }
                    else
                    {
                        e.TotalValue = "";
                    }
                }
            }

            // Clears the snapshot; the next Start builds a new one, so each Calculate pass sees
            // the selection current when it began.
            this.selectedRowHandles = null;
        }

        /// <summary>
        /// Divides the decimal sum by SelectedCount, which also counts selected non-numeric values.
        /// For example, 10, 20 and "x" give 30 / 3 = 10. It returns boxed int 0 when nothing is in
        /// scope.
        /// </summary>
        private object GetAverage(CalcValue calcValue)
        {
            object retval = 0;
            try
            {
                int count = calcValue.SelectedCount;
                if (count > 0)
                    retval = calcValue.Value / count;
            }
            catch (DivideByZeroException)
            { }
            return retval;
        }

        /// <summary>
        /// Compares two objects. An implementation of the IComparer.Compare method. This handles null, int, string, and char types.
        /// </summary>
        /// <param name="x">An object to compare.</param>
        /// <param name="y">An object to compare.</param>
        /// <returns>The return value is a signed integer that indicates the relative values of x and y, as shown in the following table.
        /// Value - Meaning
        /// Less than zero - x is less than y.
        /// Zero - x equals y.
        /// Greater than zero - x is greater than y.
        /// </returns>
        private static int ObjectCompare(object x, object y)
        {
            // if x == null, return -1
            // if y == null, return 1
            // if x == DbNull, return -1
            // if y == DbNull, return 1
            // if x < y, return -1
            // if x == y, return 0
            // if x > y, return 1
            if (x == DBNull.Value)
            {
                // DBNull is treated as null, so both rank below every real value.
                x = null;
            }

            if (y == DBNull.Value)
            {
                y = null;
            }

            // This is reference equality on objects: two nulls or the same instance give 0, while
            // equal boxed values in separate boxes go on to Comparer.
            if (x == y)
            {
                return 0;
            }

            if (x == null)
            {
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }

            // Comparer.Default compares strings with the current culture. It throws
            // ArgumentException when neither side is IComparable or the types cannot be compared,
            // such as an int against a string.
            return System.Collections.Comparer.Default.Compare(x, y);
        }

        /// <summary>
        /// Assumes the data rows under a group have consecutive handles from its first data row.
        /// For example, a first handle of 5 and a count of 3 give [5, 6, 7].
        /// </summary>
        private List<int> GetGroupRowHandles(int groupRowHandle)
        {
            int groupCount = GetGroupChildRowCount(groupRowHandle);
            int relHandle = gridView.GetDataRowHandleByGroupRowHandle(groupRowHandle);

            List<int> retval = new List<int>();

            for (int i = 0; i < groupCount; i++)
                retval.Add(relHandle++);

            return retval;
        }

        /// <summary>
        /// This counts the data rows under the group, including those in nested subgroups, by
        /// descending to the group's last data row.
        /// </summary>
        private int GetGroupChildRowCount(int groupRowHandle)
        {
            int firstRowHandle = gridView.GetDataRowHandleByGroupRowHandle(groupRowHandle);
            int lastRowHandle = groupRowHandle;
            // Follows the last child at each level until it reaches a data row, so nested
            // subgroups are crossed. For example, a first data row of 10 and a last of 14 give 5
            // rows.
            while (gridView.IsGroupRow(lastRowHandle))
                lastRowHandle = gridView.GetChildRowHandle(lastRowHandle, gridView.GetChildRowCount(lastRowHandle) - 1);
            return lastRowHandle - firstRowHandle + 1;
        }

        /// <summary>
        /// Gets the minimum value of the selected rows for the footer or a group
        /// </summary>
        private object GetMin(CustomSummaryEventArgs e)
        {
            GridSummaryItem item = e.Item as GridSummaryItem;

            object minObject = null;
            List<int> relHandles = null;

            // Group summaries are limited to the group's handles; total summaries consider every
            // selected row.
            if (e.IsGroupSummary)
                relHandles = GetGroupRowHandles(e.GroupRowHandle);

            foreach (int i in gridView.GetSelectedRows())
            {
                if (e.IsTotalSummary || (e.IsGroupSummary && relHandles.Contains(i) == true))
                {
                    object value = gridView.GetRowCellValue(i, gridView.Columns[item.FieldName]);
                    // Null and DBNull cells are skipped, so the first non-null selected value
                    // seeds the minimum.
                    if (value == null || value is DBNull)
                        continue;
                    if (minObject == null)
                    {
                        minObject = value;
                    }
                    else
                    {
                        if (value is IComparable == false)
                            value = null;

                        if (ObjectCompare(minObject, value) > 0)
                            minObject = value;
                    }
                }
            }

            return minObject;
        }

        /// <summary>
        /// Gets the maximum value of the selected rows for the footer or a group
        /// </summary>
        private object GetMax(CustomSummaryEventArgs e)
        {
            GridSummaryItem item = e.Item as GridSummaryItem;

            object maxObject = null;
            List<int> relHandles = null;

            if (e.IsGroupSummary)
                relHandles = GetGroupRowHandles(e.GroupRowHandle);

            foreach (int i in gridView.GetSelectedRows())
            {
                if (e.IsTotalSummary || (e.IsGroupSummary && relHandles.Contains(i) == true))
                {
                    // Unlike GetMin, null cells are not skipped. A null while no maximum is set
                    // leaves it null, so the next value seeds it.
                    object value = gridView.GetRowCellValue(i, gridView.Columns[item.FieldName]);

                    if (maxObject == null)
                    {
                        maxObject = value;
                    }
                    else
                    {
                        if (value is IComparable == false)
                            value = null;

                        if (ObjectCompare(maxObject, value) < 0)
                            maxObject = value;
                    }
                }
            }

            return maxObject;
        }

        private double GetGeometricMean(CalcValue calcValue)
        {
            // Multiplies all values and takes the n-th root: 2 and 8 give 16^(1/2) = 4. An empty
            // list gives 0, and a negative product with an even count gives NaN from Math.Pow.
            if (calcValue.Values.Count > 0)
            {
                double total = 1.0d;

                foreach (double devalue in calcValue.Values)
                {
                    double value = (double)devalue;
                    total = total * value;
                }

                return Math.Pow(total, 1.0d / calcValue.Values.Count);
            }
            else
                return 0.0d;
        }

        private double GetVariance(CalcValue calcValue)
        {

            // Value is the sum of the same numeric values stored in Values, so value / count is
            // their mean.
            decimal value = calcValue.Value;
            long count = calcValue.Values.Count;

            double mean = 0;
            double retval = 0;
            if (count > 0)
            {
                // This is population variance, dividing by n rather than n - 1. For example, 2, 4
                // and 6 have a mean of 4, squared deviations of 4 + 0 + 4 = 8, and a variance of 8
                // / 3 ≈ 2.667.
                mean = Convert.ToDouble(value) / count;

                foreach (double devalue in calcValue.Values)
                {
                    double dValue = (double)devalue;
                    retval += Math.Pow((dValue - mean), 2);
                }
            }
            if (count > 0)
                return retval / count;
            else
                return 0;
        }

        private double GetStandardDeviation(CalcValue calcValue)
        {
            // The square root of the population variance: 2, 4 and 6 give √2.667 ≈ 1.633.
            return Math.Sqrt(GetVariance(calcValue));
        }
    }
}
