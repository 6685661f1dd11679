/*
 * Binds the grid to its data source, builds the grid and card view columns and their in-place
 * editors, and decides whether the grid may be edited. When the source changes, pending edits of
 * the old source are saved or rejected, its events are unhooked, the new DataTable or FastTable is
 * hooked, and columns, find settings, editors, navigator, child card view and adapter are set up
 * in that order. Column change events are merged into at most one queued rebuild through
 * columnsUpdated and columnsUpdateStarted, guarded by columnUpdatedSync. The editable check
 * attaches a command builder on a worker thread and posts the result back. That result is dropped
 * if the connection, adapter or source changed while the check ran.
 */
namespace Quest.Toad.Grid {
	using System;
    using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
    using System.Drawing;
    using System.Text;
	using System.Windows.Forms;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraGrid.Columns;
	using ActiproSoftware.UIStudio.Dock;
	using Quest.Toad.Controls;
    using Quest.Toad.Db;
    using Quest.Toad.Map;
    using Quest.Toad.Security;
    using Quest.Toad.Util;
    using Quest.FastData;

	public partial class ToadGridControl : BaseUserImageListControl, Notification.ISettingsEventSink, Notification.IConnectionEventSink, IDataSourceControl, IRepositoryHolder, Gui.IEditable {

        /// <summary>
        /// Win32 call in kernel32 that sets the minimum and maximum working set sizes of the
        /// process with the given handle.
        /// </summary>
        [global::System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
        public static extern bool SetProcessWorkingSetSize(IntPtr handle, int minimumWorkingSetSize, int maximumWorkingSetSize);

		private RepositoryGenerator repositoryGenerator;
        private GridState gridState;
		private Db.Connection connection;
        private ToadDataAdapter toadAdapter;
        /// <summary>
        /// Columns whose field name starts with this prefix have filtering, sorting, grouping,
        /// merging and editing turned off in InitializeGridColumn.
        /// </summary>
        public const string SpecialImageColumnName = "SpecialImageIndexColumn";
        private bool changesAvailable;
        private bool forceSingleClickEditing;
        private string fmtRecordCount;
        private string fmtMoreAvailable;
        private bool separateCardView;
        private object checkReadAll = null;
        private string defaultSchema;
        private string commandBuilderError;
		private bool disposed;
        private bool readOnlyGridForce;
        private bool forceBatch;
        /// <summary>
        /// Holds the pending queued ColumnsUpdated call; ColumnsChanged reads and replaces it only
        /// under columnUpdatedSync.
        /// </summary>
        private IAsyncResult columnsUpdated;
        /// <summary>
        /// Set when a queued rebuild begins running, so a change that arrives after that point
        /// queues another rebuild.
        /// </summary>
        private bool columnsUpdateStarted;
        private Exception externalException;
        private bool allowCustomEditorsForNonFastTableDataSource = false;
        private bool columnHints;
        private bool forceReadAll;
        private bool disposeOldSource;
        private int autoBestFitLastRows;
        /// <summary>
        /// The source bound before the current one, kept so the next change can save, unhook and
        /// possibly dispose it.
        /// </summary>
        private object oldDataSource;
        private ToadCardView cardView;
		private ToadGridView gridView;
        private Trl.TrlCollection columnDescriptors;
        private List<Int32> selectedRowHandles;
        private bool selecting;
        private Point hitPoint;
        private object hitInfo;
        /// <summary>
        /// Number of editability checks in flight: it goes up before the worker thread starts and
        /// down when the result is handled.
        /// </summary>
        private int fetchingAdapter;
        private bool mouseDown;
        private bool highlightFocus;
        private ToolWindow childCardViewDock;
        private ToadGridControl childCardControl;
        private bool testedCommandBuilder;
        /// <summary>
        /// When set, a failed command builder opens bbiDefineFilter_ItemClick once instead of
        /// showing the error message; the flag is then cleared.
        /// </summary>
        private bool forceEditing;
        private Timer customizationShowingTimer;
        private bool useRowsKeeperOnDataSourceRefresh;
		private DockManager dockManager;
        private IContainer components;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarButtonItem bbiGridView;
        private DevExpress.XtraBars.BarButtonItem bbiOpenInTableBrowser;
        private DevExpress.XtraBars.BarButtonItem bbiCardView;
        private DevExpress.XtraBars.BarSubItem bsiExport;
        private DevExpress.XtraBars.BarButtonItem bbiExportWizard;
        private DevExpress.XtraBars.BarButtonItem bbiPrint;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraEditors.DataNavigator dataNavigator;
        private DevExpress.XtraEditors.PanelControl pnlBatch;
        private DevExpress.XtraEditors.PanelControl pnlRecordCount;
        private ToadLabel lblRecordCount;
        private DevExpress.XtraEditors.SimpleButton btnSubmit;
        private DevExpress.XtraEditors.SimpleButton btnReject;
        private DevExpress.XtraEditors.PanelControl pnlNavigator;
        private DevExpress.XtraBars.BarButtonItem readAllItem;
        private DevExpress.XtraBars.BarButtonItem bbiCopy;
        private DevExpress.XtraBars.BarButtonItem bbiOpenInReportDesigner;
        private DevExpress.XtraBars.BarButtonItem bbiCopyCell;
        private DevExpress.XtraBars.BarButtonItem bbiOpenInPivotGrid;
        private DevExpress.XtraBars.BarButtonItem bbiOpenAsChart;
        private DevExpress.XtraBars.BarSubItem barSendTo;
        private DevExpress.XtraBars.BarButtonItem bbiRowCount;
        private DevExpress.XtraBars.BarButtonItem bbiSaveToMicrosoftQuery;
        private DevExpress.XtraBars.BarButtonItem bbiDefineFilter;
        private DevExpress.XtraBars.BarCheckItem bciReadOnly;
        private DevExpress.XtraBars.PopupMenu editMenu;
        private DevExpress.XtraBars.BarButtonItem bbiPreviewLine;
        private DevExpress.XtraBars.BarSubItem showSubItem;
        private DevExpress.XtraBars.BarButtonItem bbiLineNumbers;
        private DevExpress.XtraBars.BarSubItem bsiExportQuick;
        private DevExpress.XtraBars.BarSubItem bsiExportFile;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelFile;
        private DevExpress.XtraBars.BarButtonItem bbiExportCsvFile;
        private DevExpress.XtraBars.BarButtonItem bbiExportHtmlFile;
        private DevExpress.XtraBars.BarSubItem bsiExportInstance;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelInstance;
        private DevExpress.XtraBars.BarSubItem bsiExportPivot;
        private DevExpress.XtraBars.BarSubItem bsiExportLink;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelActiveCell;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelPivot;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelPivotActiveCell;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelLink;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelLinkActiveCell;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelLinkPivot;
        private DevExpress.XtraBars.BarButtonItem bbiExportExcelLinkActivePivotActiveCell;
        private DevExpress.XtraBars.BarButtonItem bbiExportInstanceNew;
        private DevExpress.XtraBars.BarButtonItem bbiRowState;
        private DevExpress.XtraBars.BarButtonItem bbiReadLobs;
        private System.Windows.Forms.ImageList imageListIndicators;
        private DevExpress.XtraBars.BarSubItem compareSubItem;
        private DevExpress.XtraBars.BarButtonItem saveHistoryItem;
        private DevExpress.XtraBars.BarButtonItem recallCompareItem;
        private DevExpress.XtraBars.BarButtonItem bbiGroupPanel;
        private DevExpress.XtraBars.BarButtonItem bbiSummaryFooterPanel;
        private DevExpress.XtraBars.BarButtonItem bbiNavigatorPanel;
        private DevExpress.XtraBars.BarButtonItem bbiNotNullIndicator;
        private DevExpress.XtraBars.BarButtonItem bbiApplyToAllGrids;
        private DevExpress.XtraBars.BarButtonItem bbiLocalStorage;
        private DevExpress.XtraBars.BarButtonItem bbiHistogramDialog;
        private DevExpress.XtraBars.BarButtonItem bbiVisualize;
        private DevExpress.XtraBars.BarButtonItem bbiDataCleansing;
        private DevExpress.XtraBars.BarSubItem bsiExcelChart;
        private DevExpress.XtraBars.BarButtonItem bbiExcelColumnChart;
        private DevExpress.XtraBars.BarButtonItem bbiExcelPieChart;
        private DevExpress.XtraBars.BarButtonItem bbiProjectManager;
        private ToadLabel executedLabel;
        private ToadLabel lblExecDuration;
        private ToadLabel durationLabel;
        private ToadLabel lblExecTime;
        private DevExpress.XtraEditors.SimpleButton btnDetails;
        private System.Windows.Forms.RichTextBox commandEditorControl;
        private System.Windows.Forms.Splitter commandEditorSplitter;
        private System.Windows.Forms.Timer commandUpdateTimer;
        private DevExpress.XtraEditors.DropDownButton editButton;
        private DevExpress.XtraBars.BarButtonItem btnStoreData;
        private DevExpress.XtraBars.BarButtonItem btnPublishData;
        private DevExpress.XtraBars.BarCheckItem bbiMultilineAsOneLine;
        private DevExpress.XtraBars.BarButtonItem bbiDecisionPoint;

        /// <summary>
        /// Handlers are kept in the component's Events list under key objects, not in delegate
        /// fields; ColumnsUpdated shows how such a handler is fetched and raised.
        /// </summary>
        public event CustomPostChangesHandler CustomPostChanges {
            add { Events.AddHandler(CustomPostChangesEvent, value); }
            remove { Events.RemoveHandler(CustomPostChangesEvent, value); }
        }

        public event CustomPostChangesHandler CustomRejectChanges {
            add { Events.AddHandler(CustomRejectChangesEvent, value); }
            remove { Events.RemoveHandler(CustomRejectChangesEvent, value); }
        }

        public event CustomNavigatorHandler CustomNavigatorRemove {
            add { Events.AddHandler(CustomNavigatorRemoveEvent, value); }
            remove { Events.RemoveHandler(CustomNavigatorRemoveEvent, value); }
        }

        public event EventHandler ColumnsPopulated {
            add { Events.AddHandler(ColumnsPopulatedEvent, value); }
            remove { Events.RemoveHandler(ColumnsPopulatedEvent, value); }
        }

        public event EventHandler CardViewCreated {
            add { Events.AddHandler(CardViewCreatedEvent, value); }
            remove { Events.RemoveHandler(CardViewCreatedEvent, value); }
        }

        public event CancelEventHandler ReadAllRows {
            add { Events.AddHandler(ReadAllRowsEvent, value); }
            remove { Events.RemoveHandler(ReadAllRowsEvent, value); }
        }

        public event GridDoubleClickHandler GridDoubleClick {
            add { Events.AddHandler(GridDoubleClickEvent, value); }
            remove { Events.RemoveHandler(GridDoubleClickEvent, value); }
        }

        /// <summary>
        /// Runs again on every data source change. The find panel stays hidden with no close
        /// button, searching starts on its own after 100 ms, and matches are highlighted.
        /// </summary>
        private void InitGridSearchOptions() {
            gridView.OptionsFind.AllowFindPanel = false;
            gridView.OptionsFind.AlwaysVisible = false;
            gridView.OptionsFind.ShowCloseButton = false;
            gridView.OptionsFind.HighlightFindResults = true;
            gridView.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            gridView.OptionsFind.ClearFindOnClose = true;
            gridView.OptionsFind.FindDelay = 100;
        }

        private void gridControl_DataSourceChanged(object sender, EventArgs e) {
            InitGridSearchOptions();
            // Resets the stored best-fit row count for the new source.
            autoBestFitLastRows = -1;
            if (oldDataSource != null) {
                try {
                    // Pending edits of the outgoing source are saved first. If saving throws, the
                    // error is reported and the edits are rejected, so the old table has no
                    // pending changes when it is unhooked.
                    persistChanges(oldDataSource, false);
                }
                catch (Exception ex) {
                    Notification.NotificationManager.Exception(this, ex);
                    DataTable dataTable = oldDataSource as DataTable;
                    if (dataTable != null) {
                        dataTable.RejectChanges();
                    } else {
                        FastTable ft = oldDataSource as FastTable;
                        if (ft != null) {
                            ft.RejectChanges();
                        }
                    }
                }
                // Removes the column and row handlers, and disposes the old source when
                // disposeOldSource is set.
                DisconnectSource(oldDataSource);
                if (AutoPopulateColumns) {
                    ClearRepositories();
                }
                // Keeps only the first group summary item and drops any that were added for the
                // old source.
                while (gridView.GroupSummary.Count > 1) {
                    gridView.GroupSummary.RemoveAt(1);
                }
            }
            // Stored before any hooks are added, so the next change can undo exactly these hooks.
            oldDataSource = gridControl.DataSource;
            DataTable table = gridControl.DataSource as DataTable;
            if (table != null) {
                // DataTable and FastTable raise different column events, and both go to
                // ColumnsChanged; a FastTable also routes its row ListChanged to listChanged.
                table.Columns.CollectionChanged += ColumnsChanged;
            } else {
                FastTable ft = gridControl.DataSource as FastTable;
                if (ft != null) {
                    ft.Columns.ListChanged += ColumnsChanged;
                    ft.ListChanged += new ListChangedEventHandler(listChanged);
                }
            }
            // Called directly with null arguments, so the columns are rebuilt at once instead of
            // queued.
            ColumnsUpdated(null, null);
            // Search covers only columns with a field name; two columns ID and NAME give
            // "ID;NAME;".
            gridView.OptionsFind.FindFilterColumns = String.Empty;
            foreach (GridColumn col in gridView.Columns) {
                if (!string.IsNullOrEmpty(col.FieldName)) {
                    gridView.OptionsFind.FindFilterColumns += col.FieldName + ";";
                }
            }
            AssignInplaceEditors();
            dataNavigator.DataSource = gridControl.DataSource;
            if (childCardControl != null) {
                // The child card control is marked SettingDataSource during the assignment, and
                // the finally block restores Normal even if the assignment throws.
                childCardControl.gridState = GridState.SettingDataSource;
                try {
                    childCardControl.DataSource = gridControl.DataSource;
                }
                finally {
                    childCardControl.gridState = GridState.Normal;
                }
            }
            // Editability is decided last, after the columns and editors exist.
            initAdapter();
        }

        /// <summary>
        /// Rebuilds the columns of both views. Setting columnsUpdateStarted under the lock tells
        /// ColumnsChanged that this run has started, so any later column change queues a new one.
        /// </summary>
        private void ColumnsUpdated(object sender, System.EventArgs args) {
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(columnUpdatedSync, ref lockTaken);
                columnsUpdateStarted = true;
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(columnUpdatedSync);
                }
            }
            try {
                // When AutoPopulateColumns is off, only the best-fit update below runs.
                if (AutoPopulateColumns) {
                    gridView.ClearColumnsFilter();
                    if (cardView != null) {
                        cardView.ClearColumnsFilter();
                    }
                    // Order matters: filters are cleared, columns are regenerated in both views,
                    // captions and flags are applied, then editors are assigned, so
                    // ColumnsPopulated listeners see finished columns.
                    gridView.PopulateColumns();
                    if (cardView != null) {
                        cardView.PopulateColumns();
                    }
                    UpdateColumns(false);
                    AssignInplaceEditors();

                    EventHandler colpop = (EventHandler)Events[ColumnsPopulatedEvent];
                    if (colpop != null) {
                        colpop(this, new EventArgs());
                    }
                }
                AutoBestFitUpdate();
            } catch (NullReferenceException) {
            }
        }

        /// <summary>
        /// With cardViewOnly true, gridView is left untouched. The BeginUpdate and EndUpdate pairs
        /// are closed in finally even if setup fails.
        /// </summary>
        private void UpdateColumns(bool cardViewOnly) {
            if (cardView != null) {
                cardView.BeginUpdate();
            }
            if (!cardViewOnly) {
                gridView.BeginUpdate();
            }
            try {
                try {
                    DataTable dataTable = gridControl.DataSource as DataTable;
                    if (dataTable != null) {
                        // Track changes to columns...
                        EventHandler handler = dataTable.ExtendedProperties["ColumnChanges"] as EventHandler;
                        // Removing before adding leaves exactly one ColumnsUpdated in the table's
                        // "ColumnChanges" delegate however often this runs; DisconnectSource
                        // removes it again.
                        handler -= ColumnsUpdated;
                        handler += ColumnsUpdated;
                        dataTable.ExtendedProperties["ColumnChanges"] = handler;
                        foreach (DataColumn dc in dataTable.Columns) {
                            if (!cardViewOnly) {
                                // Each DataColumn is wrapped in a FastColumn, so one
                                // InitializeGridColumn serves both kinds of source.
                                InitializeGridColumn(new FastData.FastColumn(dc), gridView);
                            }
                            if (cardView != null) {
                                InitializeGridColumn(new FastData.FastColumn(dc), cardView);
                            }
                        }
                    } else {
                        FastTable ft = gridControl.DataSource as FastTable;
                        if (ft != null) {
                            // The loop walks a ToArray copy, so a column list that changes during
                            // the loop does not break enumeration.
                            foreach (FastColumn col in ft.Columns.ToArray()) {
                                if (!cardViewOnly) {
                                    InitializeGridColumn(new FastColumn(col), gridView);
                                }
                                if (cardView != null) {
                                    InitializeGridColumn(new FastColumn(col), cardView);
                                }
                            }
                        }
                    }
                } catch (NullReferenceException) {
                }
            } finally {
                if (cardView != null) {
                    cardView.EndUpdate();
                }
                if (!cardViewOnly) {
                    gridView.EndUpdate();
                }
            }
        }

        /// <summary>
        /// A column with no caption is removed from the view and gets no further setup.
        /// </summary>
        private void InitializeGridColumn(FastColumn column, DevExpress.XtraGrid.Views.Base.ColumnView view) {
            if (string.IsNullOrEmpty(column.Caption)) {
                view.Columns.Remove(gridView.Columns[column.ColumnName]);
                return;
            }
            string caption = column.Caption;
            if (ShowNotNullIndicator && !column.AllowDBNull) {
                // Example: a non-nullable column captioned NAME is shown as "NAME *" when
                // ShowNotNullIndicator is on.
                caption += " *";
            }
            DevExpress.XtraGrid.Columns.GridColumn gridColumn = view.Columns[column.ColumnName];
            // Only the presence of these extended-property keys matters; NativeDataType is the one
            // whose value is used, stored in the column's Tag.
            bool excludeAdapter = column.ExtendedProperties.ContainsKey("ExcludeAdapter");
            if (gridColumn != null) {
                if (column.ExtendedProperties.ContainsKey("NoSort")) {
                    gridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                }
                if (column.ExtendedProperties.ContainsKey("NativeDataType")) {
                    gridColumn.Tag = column.ExtendedProperties["NativeDataType"];
                }
                gridColumn.Caption = caption;
                gridColumn.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.List;
                // The check is case-insensitive because of ToUpper, so type names such as
                // SqlString filter by display text.
                if (gridColumn.ColumnType.Name.ToUpper().StartsWith("SQL")) {
                    gridColumn.FilterMode = DevExpress.XtraGrid.ColumnFilterMode.DisplayText;
                }
                gridColumn.OptionsFilter.AllowFilter = (!excludeAdapter);
                AssignColumnIcon(column);
                if (gridColumn.FieldName.StartsWith(SpecialImageColumnName)) {
                    gridColumn.OptionsFilter.AllowAutoFilter = false;
                    gridColumn.OptionsFilter.AllowFilter = false;
                    gridColumn.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
                    gridColumn.OptionsColumn.AllowGroup = DevExpress.Utils.DefaultBoolean.False;
                    gridColumn.OptionsColumn.AllowMerge = DevExpress.Utils.DefaultBoolean.False;
                    gridColumn.OptionsColumn.AllowEdit = false;
                    gridColumn.OptionsColumn.AllowSize = true;
                    gridColumn.OptionsColumn.FixedWidth = false;
                }
            }
		}

        /// <summary>
        /// A column found in columnDescriptors that is an ITrlColumn marked as primary key gets
        /// image 57. A matched column that is not a key keeps its image. A name that is not found
        /// gets -1. The lookup ignores case and stops at the first name match.
        /// </summary>
        private void AssignColumnIcon(FastColumn column) {
            DevExpress.XtraGrid.Columns.GridColumn gridColumn = gridView.Columns[column.ColumnName];
            if (columnDescriptors != null) {
                foreach (Trl.ITrl trl in columnDescriptors) {
                    if (string.Compare(trl.Name, column.ColumnName, true) == 0) {
                        Trl.ITrlColumn tc = trl as Trl.ITrlColumn;
                        if (tc != null && tc.PrimaryKey) {
                            gridColumn.ImageIndex = 57;
                        }
                        return;
                    }
                }
            }
            gridColumn.ImageIndex = -1;    
        }

        /// <summary>
        /// Example: ten columns added before the queued call runs cause a single rebuild, and a
        /// change that arrives after the rebuild has started queues a second one, so it is not
        /// lost.
        /// </summary>
        private void ColumnsChanged(object sender, System.EventArgs e) {
            // Beginning and ending a column update for a very large table can be very slow, so we ensure that we don't
            // do it more than necessary
            bool lockTaken = false;
            try {
                System.Threading.Monitor.Enter(columnUpdatedSync, ref lockTaken);
                if (columnsUpdated == null || columnsUpdated.IsCompleted || columnsUpdateStarted) {
                    // Reset so that further changes are ignored until the newly queued call
                    // starts.
                    columnsUpdateStarted = false;
                    columnsUpdated = Util.Global.BeginInvoke(new EventHandler(ColumnsUpdated), this, null);
                }
            }
            finally {
                if (lockTaken) {
                    System.Threading.Monitor.Exit(columnUpdatedSync);
                }
            }
        }

        private void AssignInplaceEditors() {
            if (AutoPopulateColumns) {
                AssignEditorsForColumnView(gridView);
                if (cardView != null) {
                    AssignEditorsForColumnView(cardView);
                }
            }
        }

        /// <summary>
        /// For FastTable and FastView sources, each grid column is matched to its FastColumn by
        /// field name. A name such as ".3" that matches no column by name is read as a position, so
        /// ".3" maps to Columns[3].
        /// </summary>
        public void AssignEditorsForColumnView(DevExpress.XtraGrid.Views.Base.ColumnView columnView) {
            columnView.BeginUpdate();
            try {
                FastTable table = columnView.DataSource as FastTable;
                FastView view = columnView.DataSource as FastView;
                if (table != null || view != null) {
                    foreach (DevExpress.XtraGrid.Columns.GridColumn col in columnView.Columns) {
                        FastColumn c = table != null ? table.Columns[col.FieldName] : view.Columns[col.FieldName];
                        string fieldName = col.FieldName;
                        if (c == null && fieldName.StartsWith(".")) {
                            // Text after the dot that is not a number, such as ".x", makes
                            // Int32.Parse throw a FormatException.
                            int index = Int32.Parse(fieldName.Substring(1));
                            c = table != null ? table.Columns[index] : view.Columns[index];
                        }
                        AssignEditorForColumn(col, c);
                    }
                } else if (AllowCustomEditorsForNonFastTableDataSource) {
                    foreach (DevExpress.XtraGrid.Columns.GridColumn col in columnView.Columns) {
                        AssignEditorForColumn(col);
                    }
                }
            } finally {
                columnView.EndUpdate();
            }
        }

        protected void AssignEditorForColumn(DevExpress.XtraGrid.Columns.GridColumn gridColumn, FastColumn dataColumn) {
			// When no FastColumn was found, one is built from the grid column's field name and
			// type.
			RepositoryItem rItem = repositoryGenerator.RepositoryItem(dataColumn ?? new FastColumn(gridColumn.FieldName, gridColumn.ColumnType));
            AssignEditorForColumn(gridColumn, rItem);
		}

        protected void AssignEditorForColumn(DevExpress.XtraGrid.Columns.GridColumn gridColumn) {
            RepositoryItem rItem = repositoryGenerator.RepositoryItem(gridColumn.ColumnType, false, null, false, false);
            AssignEditorForColumn(gridColumn, rItem);
        }

        /// <summary>
        /// A null item means the type has no editor, so the column becomes read-only. Otherwise the
        /// item is registered before it is assigned, and editing is enabled.
        /// </summary>
        private void AssignEditorForColumn(DevExpress.XtraGrid.Columns.GridColumn gridColumn, RepositoryItem item) {
            if (item != null) {
                RegisterRepository(item);
                gridColumn.ColumnEdit = item;
                gridColumn.OptionsColumn.AllowEdit = true;
            } else {
                gridColumn.ColumnEdit = null;
                gridColumn.OptionsColumn.AllowEdit = false;
            }
        }

        /// <summary>
        /// Must remove exactly the handlers that gridControl_DataSourceChanged and UpdateColumns
        /// added.
        /// </summary>
        private void DisconnectSource(object datasource) {
            DataTable dataTable = datasource as DataTable;
            if (dataTable != null) {
                dataTable.Columns.CollectionChanged -= ColumnsChanged;
                EventHandler ee = dataTable.ExtendedProperties["ColumnChanges"] as EventHandler;
                if (ee != null) {
                    ee -= ColumnsUpdated;
                    dataTable.ExtendedProperties["ColumnChanges"] = ee;
                }
            } else {
                FastTable ft = datasource as FastTable;
                if (ft != null) {
                    ft.Columns.ListChanged -= ColumnsChanged;
                    ft.ListChanged -= listChanged;
                }
            }
            // disposeOldSource decides whether this control owns the source it replaces.
            if (disposeOldSource) {
                Global.Dispose(datasource);
            }
        }

		/// <summary>
		/// Sets the edit button and the read-only check item for the current connection and
		/// adapter. The button starts disabled and stays that way when there is no open connection
		/// or no adapter.
		/// </summary>
		private void initAdapter() {
            editButton.Enabled = false;
            if (connection != null && connection.Open) {
                if (toadAdapter != null) {
                    // The tooltip gives the first matching reason in this order: application
                    // read-only, grid read-only, connection read-only, and otherwise no data.
                    if (connection.Capabilities.ReadOnly || gridControl.DataSource == null || ReadOnlyGrid()) {
                        editButton.Enabled = false;
                        Editable = false;
                        editButton.DropDownControl = null;
                        editButton.ImageIndex = 20;
                        if(MapValidation.IsAppReadOnly()) {
                            editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Application is read-only");
                        } else if (ReadOnlyGrid()) {
                            editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Grid is read-only");
                        } else if (connection.Capabilities.ReadOnly) {
                            editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "Connection is read-only");
                        } else {
                            editButton.ToolTip = Global.GetString(typeof(ToadGridControl), "No data");
                        }
                        return;
                    }
                    editButton.Enabled = true;
                    editButton.DropDownControl = editMenu;
                    // Define Filter is offered only when the select command has text.
                    bbiDefineFilter.Enabled = !string.IsNullOrEmpty(toadAdapter.DbDataAdapter.SelectCommand.CommandText);
                    // A CustomAdapter for this connection and adapter overrides
                    // GridSettings.DefaultReadOnly. Example: no custom adapter and DefaultReadOnly
                    // true leads to the read-only branch.
                    CustomAdapter customAdapter = GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter];
                    if (customAdapter != null && customAdapter.ReadOnly || customAdapter == null && GridSettings.Instance.DefaultReadOnly) {
                        // The handler is detached while Checked is set, so this change made from
                        // code does not run bciReadOnly_CheckedChanged.
                        bciReadOnly.CheckedChanged -= bciReadOnly_CheckedChanged;
                        bciReadOnly.Checked = true;
                        bciReadOnly.CheckedChanged += bciReadOnly_CheckedChanged;
                        editButton.ImageIndex = 20;
                        EditableMessage = Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "Editing disabled (Click to enable again)");
                    } else {
                        bciReadOnly.CheckedChanged -= bciReadOnly_CheckedChanged;
                        bciReadOnly.Checked = false;
                        bciReadOnly.CheckedChanged += bciReadOnly_CheckedChanged;
                        // The background check starts only when the grid is not read-only.
                        DetermineUpdateStatement();
                    }
                }
                // Editing stays off in every branch here; the shown code sets Editable to true
                // only in the result handler.
                Editable = false;
            }
		}

        /// <summary>
        /// The check runs only when the source is a FastTable whose TableIndex is 0 and the
        /// connection is open with an adapter.
        /// </summary>
        private void DetermineUpdateStatement() {
            FastTable table = gridControl.DataSource as FastTable;
            if (connection != null && connection.Open && toadAdapter != null && table != null && table.TableIndex == 0) {
                testedCommandBuilder = true;
                commandBuilderError = null;
                // The counter goes up before the thread starts, so it is already counted when the
                // result arrives.
                ++fetchingAdapter;
                EditableMessage = Global.GetString(typeof(ToadGridControl), "Determining update statements...");
                // InitAdapterData carries the connection and adapter used, so the result handler
                // can tell whether they are still current.
                Plugin.Plugin.CreateThread(new System.Threading.ParameterizedThreadStart(initAdapter)).Start(new InitAdapterData(connection, toadAdapter));
            }
        }

        /// <summary>
        /// Checked in order: a read-only connection, then a failed "Custom"/"ReadOnlyGrid" security
        /// check, then the forced flag. With no connection, only the forced flag counts.
        /// </summary>
        private bool ReadOnlyGrid() {
            if (connection != null) {
                if (connection.Capabilities.ReadOnly) {
                    return true;
                }
                if (!SecurityProviders.CheckSecurity(connection, "Custom", "ReadOnlyGrid")) {
                    return true;
                }
            }
            return readOnlyGridForce;
        }

		/// <summary>
		/// Runs on the worker thread. An exception from AttachCommandBuilder is caught and turned
		/// into its message. An empty message means success, and a non-empty message gives the
		/// reason for failure.
		/// </summary>
		private void initAdapter(Object obj) {
			InitAdapterData data = (InitAdapterData)obj;
            try {
                if (data.Connection.Open) {
                    data.Connection.AttachCommandBuilder(data.Adapter);
                    data.EditableMessage = string.Empty;
                } else {
                    data.EditableMessage = Global.GetString(typeof(ToadGridControl), "Connection Closed");
                }
			} catch (Exception e) {
                data.EditableMessage = e.Message;
			}
            // The result is posted back on every path, including failure, so fetchingAdapter is
            // always decremented.
            Global.BeginInvoke(new InitAdapterDelegate(initAdapter), this, data);
		}

		/// <summary>
		/// Decrements the counter first. The result is dropped when the connection or adapter
		/// changed, when the source is no longer a FastTable, or when the connection has closed.
		/// </summary>
		private void initAdapter(object sender, InitAdapterData data) {
            --fetchingAdapter;
            if (this.connection == data.Connection && this.toadAdapter == data.Adapter && gridControl.DataSource is FastTable && connection.Open) {
                commandBuilderError = data.EditableMessage;
                // A predefined adapter takes precedence over the command builder's outcome.
                if (DefineAdapterForm.PredefinedAdapter(toadAdapter, gridControl.DataSource as FastTable)) {
                    SetEditableCustom();
                } else if (!string.IsNullOrEmpty(commandBuilderError)) {
                    if (forceEditing) {
                        forceEditing = false;
                        bbiDefineFilter_ItemClick(null, null);
                    } else {
                        EditableMessage = data.EditableMessage;
                    }
                } else if (commandBuilderError != null) {
                    CustomAdapter customAdapter = GridSettings.Instance.AdapterContext[this.connection, toadAdapter.DbDataAdapter];
                    // The same rule as in initAdapter, inverted. Example: a custom adapter that is
                    // not read-only makes the grid editable even when DefaultReadOnly is true.
                    if (customAdapter != null && !customAdapter.ReadOnly || customAdapter == null && !GridSettings.Instance.DefaultReadOnly) {
                        Editable = true;
                    } else {
                        // When the default is read-only a message is shown; otherwise the custom
                        // adapter is read-only and editing stays off.
                        if (GridSettings.Instance.DefaultReadOnly) {
                            EditableMessage = Global.GetString(typeof(ToadGridControl), "Grid setting is read-only");
                        } else {
                            Editable = false;
                        }
                    }
                }
            }
		}

        public void UpdateSettings() {
            updateSettings();
        }
	}
}
