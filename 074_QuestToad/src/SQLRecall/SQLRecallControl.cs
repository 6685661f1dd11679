/*
 * Shows two grids over the one SQL recall table held by the shared SQLRecall instance. The
 * Executed tab lists rows whose NamedSQL is false, newest first, and the Named tab lists rows
 * whose NamedSQL is true, sorted by name. The constructor subscribes to the shared instance's
 * events and Dispose unsubscribes them. Load rebinds both grids to that table, sets their filters
 * and sorts, then hooks the table's ColumnChanged event. Menu, toolbar, keyboard and drag commands
 * all act on the grid of the selected tab, most of them through GetGridViewForSelectedTab and
 * GetSqlText. Search history is kept in SQLRecallSettings, and the dataset is written out when
 * focus leaves the control and after a delete.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

using Quest.Toad.Notification;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using Quest.Toad.Util;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.CodeSnippets;
using Quest.Toad.Editor;
using Quest.Toad.Map;
using Quest.Toad.Printing;
using Quest.Toad.Grid;
using Quest.Toad.Db;
using Quest.Toad.VirtualViews;

namespace Quest.Toad.SQLRecall
{
    /// <summary>
    /// Summary description for SQLRecallControl.
    /// </summary>
    public class SQLRecallControl : ToolWinControl, ISettingsEventSink, IEditControl, IEditControlOpen
    {
        #region Private Fields

        /// <summary>
        /// View over the recall table for the Executed tab. The designer points it at dsSQLRecall,
        /// and Load points it at the shared instance's table instead.
        /// </summary>
        private DataView dvSQLRecallExecuted;
        /// <summary>
        /// View over the same recall table for the Named tab. Load rebinds it the same way as the
        /// executed view and sets it as the named grid's data source.
        /// </summary>
        private DataView dvSQLRecallNamed;
        private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.PopupMenu popupMenu;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private TabControl tabCtrlSQLRecall;
        private TabPage tabPageExecuted;
        private TabPage tabPageNamed;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private MRUEdit mruEditSearchStrings;
        /// <summary>
        /// Dataset used only by the designer bindings. After Load, neither grid reads from it,
        /// because both are bound to views over the shared instance's table.
        /// </summary>
        private SQLRecallDataset dsSQLRecall;
        private DevExpress.XtraBars.BarButtonItem bbiCopy;
        private DevExpress.XtraBars.BarButtonItem bbiOpen;
        private DevExpress.XtraBars.BarButtonItem bbiDelete;
        private DevExpress.XtraBars.BarButtonItem bbiMoveToNamed;
        private DevExpress.XtraGrid.GridControl gcSQLRecallExecuted;
        private DevExpress.XtraGrid.GridControl gcSQLRecallNamed;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEditSQLText;
        private Panel pnlRecallList;
        private DevExpress.XtraBars.BarButtonItem bbiAddToQuickFolder;
        private DevExpress.XtraBars.Bar barSqlRecall;
        private DevExpress.XtraBars.BarButtonItem barButtonItemMovePrev;
        private DevExpress.XtraBars.BarButtonItem barButtonItemMoveNext;
        private GridView abgvSQLRecallExecuted;
        private GridColumn colSQLTextExecuted;
        private GridColumn colExecutionDateExecuted;
        private GridColumn colExecutionDurationExecuted;
        private GridColumn colConnectionExecuted;
        private GridColumn colNamedSQLExecuted;
        private GridView abgvSQLRecallNamed;
        private GridColumn colNameNamed;
        private GridColumn colExecutionDateNamed;
        private GridColumn colSQLTextNamed;
        private GridColumn colNamedSQLNamed;
        private IContainer components;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit1;
        private DevExpress.XtraBars.BarButtonItem bbiVirtualView;
        /// <summary>
        /// Shared recall instance. It is assigned only outside design mode, so in the designer this
        /// field stays null.
        /// </summary>
        private SQLRecall sqlRecall;
        /// <summary>
        /// Hit test taken on the last MouseDown in either grid. MouseMove reads it to decide
        /// whether a drag should start and what it carries.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo hitInfo;

        #endregion

        #region Constructor

        /// <summary>
        /// Common initialization method.
        /// </summary>
        public SQLRecallControl()
        {
            // Builds the child controls before any subscription, so the event handlers never run
            // against grids that do not exist yet.
            InitializeComponent();

            // In the designer there is no shared instance to attach to, so subscriptions and the
            // instance lookup are skipped.
            if (!Global.InDesignMode)
            {
                NotificationManager.AddSubscriber(this);
                this.sqlRecall = SQLRecall.Instance;
                // These events can arrive on a thread other than the UI thread. The handlers below
                // marshal themselves with Invoke before touching a grid.
                this.sqlRecall.ExecutedSQLAdded += new EventHandler(this.DoAddedExecutedSQL);
                this.sqlRecall.NamedSQLAdded += new SQLRecallEventHandler(this.DoAddedNamedSQL);
                this.sqlRecall.SqlRecallBeginUpdateHandler += new EventHandler(this.sqlRecall_SqlRecallBeginUpdateHandler);
                this.sqlRecall.SqlRecallEndUpdateHandler += new EventHandler(this.sqlRecall_SqlRecallEndUpdateHandler);

            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribing, saving the search history and disposing components happen only on an
            // explicit Dispose, not during finalization.
            if (disposing)
            {
                // Removing a newly built delegate works because delegates compare equal by target
                // and method. This stops the long-lived shared instance from calling into a
                // disposed control.
                sqlRecall.ExecutedSQLAdded -= new EventHandler(this.DoAddedExecutedSQL);
                sqlRecall.NamedSQLAdded -= new SQLRecallEventHandler(this.DoAddedNamedSQL);
                sqlRecall.SqlRecallBeginUpdateHandler -= new EventHandler(this.sqlRecall_SqlRecallBeginUpdateHandler);
                sqlRecall.SqlRecallEndUpdateHandler -= new EventHandler(this.sqlRecall_SqlRecallEndUpdateHandler);

                // Undoes the ColumnChanged hook added in Load. After Load the named view's data
                // source is dvSQLRecallNamed, so its Table is the shared recall table.
                DataView dv = this.abgvSQLRecallNamed.DataSource as DataView;
                if (dv != null)
                {
                    dv.Table.ColumnChanged -= new DataColumnChangeEventHandler(NamedSQLColumnChanged);
                }

                // Copies the search history into an array from the last slot backwards, so the
                // stored order is the reverse of the list's order. For example, items a, b, c are
                // saved as "c,b,a".
                System.Collections.IEnumerator enumItems = this.mruEditSearchStrings.Properties.Items.GetEnumerator();
                int i = this.mruEditSearchStrings.Properties.Items.Count - 1;
                string[] ss = new string[this.mruEditSearchStrings.Properties.Items.Count];
                while (enumItems.MoveNext())
                {
                    ss[i--] = enumItems.Current.ToString();
                }
                // Saved as one comma-joined string. UpdateSettings splits it on commas and adds
                // the parts back in that stored order.
                SQLRecallSettings.Instance.SearchRecentStrings = string.Join(",", ss);

                NotificationManager.RemoveSubscriber(this);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base class is disposed on both paths, whether or not disposing is true.
            base.Dispose(disposing);

        }

        /// <summary>
        /// When settings are saved update the controls with current settings
        /// </summary>
        private void UpdateSettings()
        {
            // Called from Load and from SettingsChanged, so the grids pick up the grid settings
            // when first shown and again each time settings are saved.
            GridSettings gridSettings = GridSettings.Instance;

            // The list is cleared before reloading, so saving settings again does not add the same
            // search strings a second time.
            this.mruEditSearchStrings.Properties.Items.Clear();
            string recentstrings = SQLRecallSettings.Instance.SearchRecentStrings;
            // A null or empty saved string leaves the search history empty rather than adding one
            // blank item.
            if (recentstrings  != null && recentstrings.Length > 0)
            {
                string[] items = recentstrings.Split(',');
                this.mruEditSearchStrings.Properties.Items.AddRange(items);
            }
            // The AllowSort setter applies the value to both views, so sorting stays the same on
            // both tabs.
            this.AllowSort = gridSettings.AllowSorting;
            this.abgvSQLRecallExecuted.BestFitMaxRowCount = gridSettings.BestFitMaxRowCount;
            this.abgvSQLRecallNamed.BestFitMaxRowCount = gridSettings.BestFitMaxRowCount;
            GridStyleSchemeManager.ApplyStyle(gridSettings.StyleScheme, abgvSQLRecallExecuted);
            GridStyleSchemeManager.ApplyStyle(gridSettings.StyleScheme, abgvSQLRecallNamed);
            // Asks the shared recall instance to trim its dataset on each load and settings save,
            // after the display options above are applied.
            sqlRecall.TruncateMRUDatasetToMax();
        }

        /// <summary>
        /// Maps the selected tab page to its grid view, or to null if the selected page is neither
        /// of the two known pages.
        /// </summary>
        private GridView GetGridViewForSelectedTab()
        {
            GridView gridView;
            if (this.tabCtrlSQLRecall.SelectedTab.Equals(this.tabPageExecuted))
            {
                gridView = this.abgvSQLRecallExecuted;
            }
            else if (this.tabCtrlSQLRecall.SelectedTab.Equals(this.tabPageNamed))
            {
                gridView = this.abgvSQLRecallNamed;
            }
            else
            {
                gridView = null;
            }
            return gridView;
        }

        private void FilterSQLContainingText()
        {
            // Blank or whitespace-only search text removes the text filter from both grids. The
            // NamedSQL filters set in Load are on other columns and remain.
            if (this.mruEditSearchStrings.Text.Trim().Length == 0)
            {
                this.colSQLTextExecuted.ClearFilter();
                this.colSQLTextNamed.ClearFilter();
                return;
            }
            // Builds a substring match on SQLText, doubling single quotes so the text stays inside
            // the literal. For example, O'Neil becomes [SQLText] LIKE '%O''Neil%'. The same filter
            // is set on both grids, so switching tabs keeps the search.
            string filter = string.Format("[SQLText] LIKE '%{0}%'",
                this.mruEditSearchStrings.Text.Replace("'", "''"));
            colSQLTextExecuted.FilterInfo = new ColumnFilterInfo(filter , "");
            colSQLTextNamed.FilterInfo = new ColumnFilterInfo(filter, "");
        }

        #endregion

        #region Public properties and methods
        /// <summary>
        /// Enables/disables filtering.
        /// </summary>
        public bool AllowFilter
        {
            // The getter reads only the executed view. The setter keeps both views in step, so the
            // two agree as long as they are changed only through this property.
            get { return this.abgvSQLRecallExecuted.OptionsCustomization.AllowFilter; }
            set 
            {
                abgvSQLRecallExecuted.OptionsCustomization.AllowFilter = value;
                abgvSQLRecallNamed.OptionsCustomization.AllowFilter = value;
            }
        }

        /// <summary>
        /// Allow Group By.
        /// </summary>
        public bool AllowGroup
        {
            // Turning grouping on or off also shows or hides the group panel on both views.
            get { return this.abgvSQLRecallExecuted.OptionsCustomization.AllowGroup; }
            set 
            {
                abgvSQLRecallExecuted.OptionsCustomization.AllowGroup = value;
                abgvSQLRecallExecuted.OptionsView.ShowGroupPanel = value;
                abgvSQLRecallNamed.OptionsCustomization.AllowGroup = value;
                abgvSQLRecallNamed.OptionsView.ShowGroupPanel = value;
            }
        }

        /// <summary>
        /// Enables/disables sorting.
        /// </summary>
        public bool AllowSort
        {
            get { return this.abgvSQLRecallExecuted.OptionsCustomization.AllowSort; }
            set 
            { 
                abgvSQLRecallExecuted.OptionsCustomization.AllowSort = value;
                abgvSQLRecallNamed.OptionsCustomization.AllowSort = value;
            }
        }

        #endregion

        #region Settings Event Sink members
        /// <summary>
        /// When settings are saved update the controls with current settings
        /// </summary>
        /// <param name="sender">Object that sends the event</param>
        /// <param name="args">Evemt arguments</param>
        public void SettingsChanged(object sender, EventArgs args)
        {
            // Saving settings reloads them into the grids through UpdateSettings.
            UpdateSettings();
        }
        /// <summary>
        /// When settings are cancelled nothing needs to be updated.
        /// </summary>
        /// <param name="sender">Object that sends the event.</param>
        /// <param name="args">Event arguments</param>
        public void RevertSettings(object sender, EventArgs args)
        {
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Called when a new executed SQL is added.
        /// </summary>
        /// <param name="sender">Object that sends the event.</param>
        /// <param name="e">Event arguments.</param>
        internal void DoAddedExecutedSQL(object sender, EventArgs e)
        {
            // When called off the UI thread, it re-invokes itself on the UI thread and returns, so
            // the grid work below runs once and on the right thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(this.DoAddedExecutedSQL), sender, e);
                return;
            }
            // The data source is refreshed to show the new row. Because the executed grid is
            // sorted by ExecutionDate descending, MoveFirst focuses the newest statement.
            gcSQLRecallExecuted.RefreshDataSource();
            abgvSQLRecallExecuted.MoveFirst();

        }
        internal void sqlRecall_SqlRecallBeginUpdateHandler(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(this.sqlRecall_SqlRecallBeginUpdateHandler), sender, e);
                return;
            }
            // Starts a batched update of the executed view. The shared instance raises the
            // matching end event, which calls EndUpdate and redraws once.
            this.abgvSQLRecallExecuted.BeginUpdate();
        }

        internal void sqlRecall_SqlRecallEndUpdateHandler(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new EventHandler(this.sqlRecall_SqlRecallEndUpdateHandler), sender, e);
                return;
            }
            this.abgvSQLRecallExecuted.EndUpdate();
        }


        /// <summary>
        /// Called when a new named SQL is added.
        /// </summary>
        /// <param name="sender">Object that sends the event.</param>
        /// <param name="e">Event arguments.</param>
        public void DoAddedNamedSQL(object sender, SQLRecallEventArgs e)
        {
            // After a refresh, the new row is found by comparing DataRow references. The loop
            // index is used as a row handle, and data row handles run from 0 up to DataRowCount -
            // 1.
            abgvSQLRecallNamed.RefreshData();
            int dataIndex = int.MinValue;
            for (int i = 0; i < abgvSQLRecallNamed.DataRowCount; i++)
            {
                if (abgvSQLRecallNamed.GetDataRow(i).Equals(e.EventDataRow))
                {
                    dataIndex = i;
                    break;
                }
            }
            // int.MinValue is the sentinel for not found. That happens, for example, when the
            // current search text filters the new row out. In that case the first row is focused;
            // otherwise the new row is focused and selected.
            abgvSQLRecallNamed.ClearSelection();
            if (dataIndex == int.MinValue)
            {
                abgvSQLRecallNamed.MoveFirst();
            }
            else
            {
                abgvSQLRecallNamed.FocusedRowHandle = dataIndex;
                abgvSQLRecallNamed.SelectRow(dataIndex);
            }

            // Switches to the Named tab and opens the Name cell's editor, so the user can type a
            // name for the new entry straight away.
            this.tabCtrlSQLRecall.SelectedTab = tabPageNamed;
            this.abgvSQLRecallNamed.FocusedColumn = this.colNameNamed;
            this.gcSQLRecallNamed.Select();
            this.gcSQLRecallNamed.Focus();
            this.abgvSQLRecallNamed.ShowEditor();

        }
        /// <summary>
        /// Handles ColumnChanged on the shared table. Only a change to the Name column commits the
        /// table. AcceptChanges commits every pending change in the table, not just that cell.
        /// </summary>
        private void NamedSQLColumnChanged(object sender, DataColumnChangeEventArgs e )
        {
            // Changes to any other column leave the table's pending changes as they are.
            if (e.Column == this.sqlRecall.SQLRecallDataSet.SQLRecallTable.NameColumn)
            {
                this.sqlRecall.SQLRecallDataSet.SQLRecallTable.AcceptChanges();
            }
        }


        /// <summary>
        /// Open a SQL editor window for the selected row.
        /// </summary>
        /// <param name="grid">Grid that the event is invoke from.</param>
        private void OpenEditorForGrid(GridControl grid)
        {
            // Used by double-click. It takes the row under the mouse pointer if there is one,
            // otherwise the focused row, and otherwise does nothing.
            GridHitInfo hi;
            DevExpress.XtraGrid.Views.Grid.GridView gridView;

            // Any grid other than the two owned by this control is ignored.
            if (grid == this.gcSQLRecallExecuted)
            {
                gridView = this.abgvSQLRecallExecuted;
            }
            else if (grid == this.gcSQLRecallNamed)
            {
                gridView = this.abgvSQLRecallNamed;
            }
            else
            {
                return;
            }
            
            hi = 
                gridView.CalcHitInfo(grid.PointToClient(Control.MousePosition));
            DataRow dataRow;
            // Negative row handles mean no data row, for example a group row or no focus, so those
            // are skipped.
            if (hi.RowHandle >= 0)
            {
                dataRow = gridView.GetDataRow(hi.RowHandle);
            }
            else if (gridView.FocusedRowHandle >= 0)
            {
                dataRow = gridView.GetDataRow(gridView.FocusedRowHandle);
            }
            else
            {
                return;
            }
            // Sends only this single row's SQL, followed by a line break, to the current SQL
            // document. Nothing is sent if the text is empty or there is no document.
            string sSQLText = dataRow["SQLText"].ToString();
            if (!string.IsNullOrEmpty(sSQLText))
            {
                ISqlDocument sqlDocument = SqlDocument.GetSqlDocument();
                if (sqlDocument != null)
                {
                    sqlDocument.ReceiveSql(sSQLText + "\r\n");
                }
            }
        }
        #endregion

        #region Event handlers
        private void SQLRecallControl_Load(object sender, EventArgs e)
        {
            // Forces the grids and bar manager to build their views and columns now, so the sorts,
            // filters and data sources set below take effect at once.
            this.gcSQLRecallExecuted.ForceInitialize();
            this.gcSQLRecallNamed.ForceInitialize();
            this.barManager.ForceInitialize();

            // Rebinds the executed grid from the designer dataset to the shared recall table,
            // which holds the live data.
            this.dvSQLRecallExecuted.Table = this.sqlRecall.SQLRecallDataSet.SQLRecallTable;
            this.gcSQLRecallExecuted.DataSource = this.dvSQLRecallExecuted;
            // Hides the filter panel, so the NamedSQL filter set below does not appear to the
            // user.
            this.abgvSQLRecallExecuted.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            // BeginSort and EndSort wrap the sort and filter changes so the grid re-sorts once.
            // The finally block makes sure EndSort runs even if a change throws.
            this.abgvSQLRecallExecuted.BeginSort();
            try
            {
                this.abgvSQLRecallExecuted.ClearSorting();
                this.colExecutionDateExecuted.SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
                this.colNamedSQLExecuted.ClearFilter();
                // The Executed tab shows only rows not marked as named.
                this.colNamedSQLExecuted.FilterInfo =
                    new DevExpress.XtraGrid.Columns.ColumnFilterInfo("[NamedSQL] = false", "");

            }
            finally
            {
                this.abgvSQLRecallExecuted.EndSort();
            }
                
            // The named grid uses a second view over the same table. It filters to named rows and
            // sorts by Name ascending, which replaces the designer's date-descending sort.
            this.dvSQLRecallNamed.Table = this.sqlRecall.SQLRecallDataSet.SQLRecallTable;
            this.gcSQLRecallNamed.DataSource = this.dvSQLRecallNamed;
            this.abgvSQLRecallNamed.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.abgvSQLRecallNamed.BeginSort();
            try
            {
                this.abgvSQLRecallNamed.ClearSorting();
                this.colNameNamed.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                this.colNamedSQLNamed.ClearFilter();
                this.colNamedSQLNamed.FilterInfo =
                    new DevExpress.XtraGrid.Columns.ColumnFilterInfo("[NamedSQL] = true", "");

            }
            finally
            {
                this.abgvSQLRecallNamed.EndSort();
            }

            // Applies settings only after both grids are bound, so the style scheme and best-fit
            // limit reach the bound views and the search history is loaded.
            UpdateSettings();

            // The named view's data source is the DataView set above, so this hooks ColumnChanged
            // on the shared table. Dispose removes the same hook.
            DataView dv = this.abgvSQLRecallNamed.DataSource as DataView;
            dv.Table.ColumnChanged += new DataColumnChangeEventHandler(NamedSQLColumnChanged);

        }

        // This event intercepts the call to QueryShowPopupMenu of the
        // form's BarManager component by setting e.Cancel to true when a row was not
        // clicked.
        private void barManager_QueryShowPopupMenu(object sender, DevExpress.XtraBars.QueryShowPopupMenuEventArgs e)
        {
            // Converts the screen position to grid client coordinates and cancels the menu when
            // the click is not on a row. Otherwise the clicked row is focused, so the menu
            // commands act on it.
            GridView gridView = GetGridViewForSelectedTab();
            GridHitInfo hitInfo = gridView.CalcHitInfo(gridView.GridControl.PointToClient(e.Position)) ;
            e.Cancel = !hitInfo.InRow;
            if (!e.Cancel)
            {
                gridView.FocusedRowHandle = hitInfo.RowHandle;
                // Here Move to Named is enabled when the app is not freeware or is the MySQL app,
                // on the Executed tab, with exactly one row selected. popupMenu_BeforePopup also
                // sets this item, with its own condition.
                bbiMoveToNamed.Enabled = (!MapValidation.IsAppFreeware() || MapValidation.IsMySQLApp()) &&
                    (gridView == this.abgvSQLRecallExecuted && gridView.SelectedRowsCount == 1);
            }
        }
        // This event handler sends the SQL of the double-clicked row to an editor.
        private void gcSQLRecallExecuted_DoubleClick(object sender, EventArgs e)
        {
            // Both grids use this handler. Only a double-click on a row opens the editor, so
            // clicks on headers or empty space are ignored.
            GridControl currentGrid = sender as GridControl;
            if (currentGrid != null)
            {
                DevExpress.XtraGrid.Views.Grid.GridView view = currentGrid.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
                GridHitInfo hitInfo = view.CalcHitInfo(currentGrid.PointToClient(Control.MousePosition));
                if (hitInfo.InRow)
                {
                    this.OpenEditorForGrid(currentGrid);
                }
            }
        }

        #region Context Menu Item Click
        /// <summary>
        /// Unlike double-click, Open sends every selected row, each ending in a semicolon, as built
        /// by GetSqlText.
        /// </summary>
        private void bsiOpen_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string query = GetSqlText();
            if (!string.IsNullOrEmpty(query))
            {
                ISqlDocument sqlDocument = SqlDocument.GetSqlDocument();
                if (sqlDocument != null)
                {
                    sqlDocument.ReceiveSql(query);
                }
            }
        }

        private void bsiCopy_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DoCopy();
        }
        private void bsiDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.InternalDoDelete();
        }
        /// <summary>
        /// Acts only on the focused row, even if more rows are selected. The row's text is added as
        /// a new named entry, then the executed row is marked deleted.
        /// </summary>
        private void bbiMoveToNamed_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GridView view = GetGridViewForSelectedTab();
            if (view != null)
            {
                DataRow dataRow = view.GetDataRow(view.FocusedRowHandle);
                string query = dataRow["SQLText"].ToString();
                if (!string.IsNullOrEmpty(query))
                {
                    SQLRecall.AddNamedSQLText(new Quest.Toad.Db.CommandResult() { Command = query });
                    dataRow.Delete();
                }
            }
        }

        #endregion

        /// <summary>
        /// Both grids share this handler. It stores the hit test at the press point in grid client
        /// coordinates for MouseMove to use.
        /// </summary>
        private void gcSQLRecallExecuted_MouseDown(object sender, MouseEventArgs e)
        {
            GridView view;
            if (sender == this.gcSQLRecallExecuted)
            {
                view = this.abgvSQLRecallExecuted;
            }
            else if (sender == this.gcSQLRecallNamed)
            {
                view = this.abgvSQLRecallNamed;
            }
            else
            {
                return;
            }

            hitInfo = view.CalcHitInfo(new Point(e.X, e.Y));
        }

        /// <summary>
        /// A drag starts only while the left button is held after a press recorded by MouseDown.
        /// </summary>
        private void gcSQLRecallExecuted_MouseMove(object sender, MouseEventArgs e)
        {
            if (hitInfo == null)
                return;

            if (e.Button != MouseButtons.Left)
                return;

            DataRow dataRow;
            DevExpress.XtraGrid.Views.Grid.GridView gridView;
            if (sender == this.gcSQLRecallExecuted)
            {
                gridView = this.abgvSQLRecallExecuted;
            }
            else if (sender == this.gcSQLRecallNamed)
            {
                gridView = this.abgvSQLRecallNamed;
            }
            else
            {
                return;
            }
            GridControl gridControl = sender as GridControl;

            Point point = new Point(e.X, e.Y);
            // Movement of 5 pixels or less on both axes is not treated as a drag. For example, a
            // press at (100,50) and a move to (104,53) does nothing, while a move to (106,50)
            // starts a drag.
            if ((Math.Abs(point.X - this.hitInfo.HitPoint.X) <= 5) &&
                (Math.Abs(point.Y - this.hitInfo.HitPoint.Y) <= 5))
            {
                // Do nothing
            }
            else
            {
                // Dragging from a cell carries that cell's display text.
                if (hitInfo.InRowCell)
                {
                    gridControl.DoDragDrop(gridView.GetRowCellDisplayText(hitInfo.RowHandle,
                        hitInfo.Column), DragDropEffects.Copy);
                }

                // Dragging from the row indicator carries the row's full SQL text, falling back to
                // the focused row when the press was not on a data row.
                if (hitInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowIndicator)
                {
                    if (hitInfo.RowHandle >= 0)
                    {
                        dataRow = gridView.GetDataRow(hitInfo.RowHandle);
                    }
                    else if (gridView.FocusedRowHandle >= 0)
                    {
                        dataRow = gridView.GetDataRow(gridView.FocusedRowHandle);
                    }
                    else
                    {
                        return;
                    }
                    string query = dataRow["SQLText"].ToString();
                    gridControl.DoDragDrop(query, DragDropEffects.Copy);
                }
            }
        }

        private void mruEditSearchStrings_Closed(object sender, DevExpress.XtraEditors.Controls.ClosedEventArgs e)
        {
            // Choosing an item from the history list applies the filter. A popup closed any other
            // way leaves the filter as it is.
            if (e.CloseMode == DevExpress.XtraEditors.PopupCloseMode.Normal)
            {
                this.FilterSQLContainingText(); 
            }
        }

        private void mruEditSearchStrings_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter applies the filter straight away, without waiting for the search box to lose
            // focus and be validated.
            if (e.KeyCode == Keys.Return) 
            {
                this.FilterSQLContainingText(); 
            }
        }

        private void mruEditSearchStrings_Validated(object sender, System.EventArgs e)
        {
            FilterSQLContainingText();
        }

        /// <summary>
        /// Writes the shared dataset whenever focus leaves the control, so name edits and moves are
        /// saved.
        /// </summary>
        private void SQLRecallControl_Leave(object sender, EventArgs e)
        {
            this.sqlRecall.WriteDataSet();
        }

        /// <summary>
        /// Set when the user types in the Name editor and cleared on each validation, so the
        /// duplicate check runs only for text the user actually changed.
        /// </summary>
        private bool nameModified = false;
        private void repositoryItemTextEditName_Modified(object sender, EventArgs e)
        {
            nameModified = true;
        }

        private void ababgvSQLRecallNamed_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            // A blank or whitespace-only name is always rejected. A changed name is rejected if
            // another row already shows the same text, found by searching from row 0, where
            // int.MinValue means no match.
            e.Valid = ((string)e.Value).Trim().Length > 0;
            if (e.Valid && nameModified)
            {
                int i = this.abgvSQLRecallNamed.LocateByDisplayText(0, this.colNameNamed, (string)e.Value);
                e.Valid = (i == int.MinValue);
                if (!e.Valid)
                {
                    e.ErrorText = "Name Exists";
                }
            }
            // The flag is reset whether or not the value was valid, so the next validation needs a
            // new edit before it checks for duplicates again.
            nameModified = false;
        }

        /// <summary>
        /// Both grids use this handler. It replaces the grid's own value list with distinct values
        /// from the rows that have the same NamedSQL value as the grid that raised the event.
        /// </summary>
        private void abgvSQLRecallExecuted_ShowFilterPopupListBox(object sender, DevExpress.XtraGrid.Views.Grid.FilterPopupListBoxEventArgs e)
        {
            int iMaxItems = 0;
            
            string value;
            string filterText;
            string lookUpColumn = e.Column.FieldName;
            ColumnFilterInfo filter;
            SortedList list = new SortedList();
            // A separate view over the full table, so the list is not narrowed by the search text
            // filter.
            DataView dv = new DataView(this.sqlRecall.SQLRecallDataSet.SQLRecallTable);

            Regex regex = new Regex(@"[\s]+");
            dv.RowFilter = string.Format("[NamedSQL] = {0}", (sender == this.abgvSQLRecallNamed ? "true": "false"));
            dv.Sort = lookUpColumn;

            e.ComboBox.BeginUpdate();
            try
            {
                // Keeps the first four entries of the list and removes the rest, starting from the
                // end.
                while (e.ComboBox.Items.Count > 4)
                {
                    iMaxItems = e.ComboBox.Items.Count - 1;
                    e.ComboBox.Items.RemoveAt(iMaxItems);
                }

                // Only the rows not used by those four entries are filled. For example, with
                // DropDownRows of 8, at most 4 distinct values are added. At 4 or fewer rows, no
                // values are added.
                iMaxItems = e.ComboBox.DropDownRows - 4;
                foreach (System.Data.DataRowView dr in dv)
                {
                    if (iMaxItems <= 0)
                        break;
                    value = dr[lookUpColumn].ToString();
                    // The SortedList skips repeated values. Because rows come sorted by the
                    // column, the list is alphabetical and each value appears once.
                    if (!list.ContainsKey(value))
                    {
                        iMaxItems--;
                        list.Add(value, null);
                        // The filter is built from the full value, with single quotes doubled,
                        // before the display text is shortened below.
                        filterText = string.Format("{0} = '{1}'", lookUpColumn, value.Replace("'", "''"));
                        filter = new ColumnFilterInfo(filterText, filterText);
                        if (lookUpColumn.Equals("SQLText"))
                        {
                            // SQL text is shown on one line: each run of whitespace becomes a
                            // single space, and text longer than 60 characters is cut to its first
                            // 59.
                            value = regex.Replace(value, " ");
                            if (value.Length > 60)
                                value = value.Substring(0, 59);
                        }
                        e.ComboBox.Items.Add(new FilterItem(value, filter));
                    }
                }
            }
            finally
            {
                e.ComboBox.EndUpdate();
            }

        }
        private void SQLRecallControl_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Ctrl+C exactly triggers a copy. Other modifier combinations are ignored.
            if (e.KeyData == (Keys.Control | Keys.C))
            {
                this.DoCopy();
            }
        }

        private void bbiAddToQuickFolder_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GridView gridView = GetGridViewForSelectedTab();
            if (gridView != null)
            {
                // Acts on the focused row only, and does nothing when there is no data row or its
                // SQL text is empty.
                DataRow dataRow = gridView.GetDataRow(gridView.FocusedRowHandle);
                if (dataRow != null)
                {
                    string query = dataRow["SQLText"].ToString();
                    if (!string.IsNullOrEmpty(query))
                    {
                        // The editor key comes from the current connection. The dialog is modal
                        // and is disposed when it closes.
                        string editorKey = EditorLanguages.KeyForPath(Global.CurrentConnection, null);
                        using (QuickFolderForm dialog = new QuickFolderForm(query, editorKey))
                        {
                            dialog.ShowDialog();
                        }
                    }
                }
            }
        }

        private void barButtonItemMovePrev_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GridView gridView = GetGridViewForSelectedTab();
            // Steps through the selected tab's grid. FocusedRowChanged then updates the enabled
            // state of both buttons.
            gridView.MovePrev();
        }

        private void barButtonItemMoveNext_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GridView gridView = GetGridViewForSelectedTab();
            gridView.MoveNext();
        }

        /// <summary>
        /// Both grids use this handler. It reads the selected tab's view rather than the sender, so
        /// Previous is disabled on the first row and Next on the last.
        /// </summary>
        private void abgvSQLRecallExecuted_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            GridView gridView = GetGridViewForSelectedTab();
            this.barButtonItemMovePrev.Enabled = !gridView.IsFirstRow;
            this.barButtonItemMoveNext.Enabled = !gridView.IsLastRow;
        }

        private void popupMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            GridView gridView = GetGridViewForSelectedTab();
            // Open, Copy, Delete and Add to Quick Folder are enabled whenever the selected grid
            // shows any row.
            this.bbiOpen.Enabled = !gridView.IsEmpty;
            this.bbiCopy.Enabled = !gridView.IsEmpty;
            this.bbiDelete.Enabled = !gridView.IsEmpty;
            this.bbiAddToQuickFolder.Enabled = !gridView.IsEmpty;
            // Move to Named needs a non-freeware app, the Executed tab, a non-empty executed grid
            // and exactly one selected row.
            this.bbiMoveToNamed.Enabled = !MapValidation.IsAppFreeware() && 
                (this.tabCtrlSQLRecall.SelectedTab.Equals(this.tabPageExecuted) && 
                !this.abgvSQLRecallExecuted.IsEmpty && gridView.SelectedRowsCount == 1);
            // Virtual View needs a non-empty executed grid, exactly one selected row in the
            // current grid and an active connection. These are the inputs bbiVirtualView_ItemClick
            // reads.
            this.bbiVirtualView.Enabled = !this.abgvSQLRecallExecuted.IsEmpty
                && gridView.SelectedRowsCount == 1
                && Global.CurrentConnection != null;
        }
        #endregion

        #region Editor Control Members

        /// <summary>
        /// Are cut operations possible on the editor control.
        /// </summary>
        public bool CanCut
        {
            get { return false; }
        }

        /// <summary>
        /// Are copy operations possible on the editor control.
        /// </summary>
        public bool CanCopy
        {
            // Copy is available only when a data row is focused. Negative handles mean no row or a
            // group row.
            get { GridView view = this.GetGridViewForSelectedTab();
                return view != null && view.FocusedRowHandle >= 0; }
        }

        /// <summary>
        /// Are paste operations possible on the editor control.
        /// </summary>
        public bool CanPaste
        {
            get { return false; }
        }

        /// <summary>
        /// Are delete operations possible on the editor control.
        /// </summary>
        public bool CanDelete
        {
            get
            {
                // Returns false while the search box holds focus, so row deletion is not reported
                // as available then.
                if (!this.mruEditSearchStrings.EditorContainsFocus)
                {
                    GridView view = this.GetGridViewForSelectedTab();
                    return view != null && view.FocusedRowHandle >= 0;
                }
                return false;
            }
        }

        /// <summary>
        /// Are save operations possible on the editor control.
        /// </summary>
        public bool CanSaveFile
        {
            get { return false; }
        }

        /// <summary>
        /// Are save-as operations possible on the editor control.
        /// </summary>
        public bool CanSaveFileAs
        {
            get { return false; }
        }

        /// <summary>
        /// Is it possible to close this editor control.
        /// </summary>
        public bool CanClose
        {
            get { return true; }
        }

        /// <summary>
        /// Are undo operations possible on the editor control.
        /// </summary>
        public bool CanUndo
        {
            get { return false; }
        }

        /// <summary>
        /// Are redo operations possible on the editor control.
        /// </summary>
        public bool CanRedo
        {
            get { return false; }
        }

        /// <summary>
        /// Is it possible to find within the editor control.
        /// </summary>
        public bool CanFind
        {
            get { return false; }
        }

        /// <summary>
        /// Is it possible to replace text within the editor control.
        /// </summary>
        public bool CanReplace
        {
            get { return false; }
        }

        /// <summary>
        /// Is it possible to refresh the editor control.
        /// </summary>
        public bool CanRefresh
        {
            get { return false; }
        }

        /// <summary>
        /// Can the entire editor control be selected.
        /// </summary>
        public bool CanSelectAll
        {
            get { return false; }
        }

        /// <summary>
        /// Can this editor control be printed.
        /// </summary>
        public bool CanPrint
        {
            get 
            {
                GridView view = this.GetGridViewForSelectedTab();
                // Printing is offered only when the selected grid has at least one data row after
                // filtering.
                return view.DataRowCount > 0; 
            }
        }

        /// <summary>
        /// Can something within the editor control be renamed.
        /// </summary>
        public bool CanRename
        {
            get { return false; }
        }

        /// <summary>
        /// Has the contents of the edtor control been modified.
        /// </summary>
        public bool IsModified
        {
            get { return false; }
        }

        /// <summary>
        /// The filter to use for save file operations.
        /// </summary>
        public string FilterForSave
        {
            get { return null; }
        }

        /// <summary>
        /// The current file associated with the editor control.
        /// </summary>
        public string FileName
        {
            get { return null; }
        }

        /// <summary>
        /// Pass through undo, redo, cut, paste, copy, and delete operations directrly to the associated editor control.
        /// </summary>
        public virtual bool Passthrough
        {
            get { return false; }
        }

        /// <summary>
        /// Update the container's menus and toolbar when the state of the editor control changes.
        /// </summary>
        public void UpdateStatus()
        {
        }

        /// <summary>
        /// Cut selected items from the editor control and place them on the clipboard.
        /// </summary>
        public void DoCut()
        {
        }

        /// <summary>
        /// Copy selected items from the editor control and place them on the clipboard.
        /// </summary>
        public void DoCopy()
        {
            // Copies the selected rows' SQL as one block and records it in the clipboard ring.
            // Nothing happens when nothing is selected.
            string query = GetSqlText();
            if (!string.IsNullOrEmpty(query))
            {
                Clipboard.SetDataObject(query);
                Quest.Toad.ClipboardRing.ClipboardRing.AddClipboardText();
            }
        }

        /// <summary>
        /// Joins the SQL of every selected row in the selected tab's grid, in the order
        /// GetSelectedRows returns them.
        /// </summary>
        private string GetSqlText()
        {
            StringBuilder sb = new StringBuilder();
            GridView view = this.GetGridViewForSelectedTab();
            if (view != null)
            {
                string queryText;
                foreach (int rowHandle in view.GetSelectedRows())
                {
                    DataRow selectedRow = view.GetDataRow(rowHandle);
                    queryText = selectedRow["SQLText"].ToString();
                    // Adds a semicolon when one is missing, then a line break, and AppendLine adds
                    // another, leaving a blank line between statements. For example, "select 1"
                    // and "select 2;" become "select 1;\r\n\r\nselect 2;\r\n\r\n".
                    sb.AppendLine(string.Format("{0}{1}\r\n", 
                        queryText,
                        (queryText.EndsWith(";") ? "" : ";")));
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns the Connection text of the single selected row, or null when no row or more than
        /// one row is selected.
        /// </summary>
        private string GetConnectionName()
        {
            GridView view = this.GetGridViewForSelectedTab();
            if (view != null && view.SelectedRowsCount == 1)
            {
                int rowHandle = view.GetSelectedRows()[0];
                DataRow selectedRow = view.GetDataRow(rowHandle);
                string connectionText = selectedRow["Connection"].ToString();

                return connectionText;
            }
            return null;
        }

        /// <summary>
        /// Returns the part of the connection text after its last ", ". For example, "abc, def"
        /// gives "def". It returns null when there is no separator or the separator is at index 0.
        /// </summary>
        private string GetSchema()
        {
            string connectionName = GetConnectionName();
            string sep = ", ";
            int indexOfSep = connectionName.LastIndexOf(sep, StringComparison.InvariantCulture);
            if (indexOfSep > 0)
            {
                return connectionName.Substring(indexOfSep + sep.Length);
            }
            return null;
        }


        /// <summary>
        /// Copy selected items from the clipboard to the editor control.
        /// </summary>
        public void DoPaste()
        {
        }

        /// <summary>
        /// Delete the selected items from the editor control.
        /// </summary>
        public void DoDelete()
        {
            // The delete command from the host goes through the same confirmed delete as the
            // context menu.
            this.InternalDoDelete();
        }

        /// <summary>
        /// Rename the selected item.
        /// </summary>
        public void DoRename()
        {
        }

        /// <summary>
        /// Deletes only when a data row is focused. It asks first, and the dialog defaults to No.
        /// </summary>
        private void InternalDoDelete()
        {
            GridView view = GetGridViewForSelectedTab();
            if (view != null)
            {
                if (view.FocusedRowHandle >= 0)
                {
                    // The question's placeholder takes "s" when more than one row is selected, to
                    // make it plural.
                    string szQtn = Global.GetString(typeof(SQLRecallControl), "Do you want to delete the selected SQL statement{0}?",
                        (view.SelectedRowsCount > 1 ? "s" : ""));
                    string szTtl = Global.GetString(typeof(SQLRecallControl), "Delete Record");
                    if (ConfirmationForm.Show(Confirmations.DeleteSQL, ConfirmationButtons.YesNoButtonsDefaultNo, SystemIcons.Warning, szTtl, szQtn) == DialogResult.Yes)
                    {
                        // AcceptChanges removes the rows deleted here from the table, and
                        // WriteDataSet then writes the table out at once, without waiting for
                        // Leave.
                        view.DeleteSelectedRows();
                        this.sqlRecall.SQLRecallDataSet.SQLRecallTable.AcceptChanges();
                        this.sqlRecall.WriteDataSet();
                    }
                }
            }
        }

        /// <summary>
        /// Read a file into the editor control.
        /// </summary>
        /// <param name="file"></param>
        public void DoFileOpen(string file)
        {

        }

        /// <summary>
        /// Save a file from the editor control.
        /// </summary>
        /// <param name="file"></param>
        public void DoFileSave(string file)
        {
        }

        /// <summary>
        /// Save the editor control contents into a new file.
        /// </summary>
        /// <param name="file"></param>
        public void DoFileSaveAs(string file)
        {
        }

        /// <summary>
        /// Issue an undo command to the editor control.
        /// </summary>
        public void DoUndo()
        {
        }

        /// <summary>
        /// Issue a redo command to the editor control.
        /// </summary>
        public void DoRedo()
        {
        }

        /// <summary>
        /// Issue a find command to the editor control.
        /// </summary>
        public void DoFind()
        {
        }

        /// <summary>
        /// Issue a findnext command to the editor control.
        /// </summary>
        public void DoFindNext()
        {
        }

        /// <summary>
        /// Issue a replace command to the editor control.
        /// </summary>
        public void DoReplace()
        {
        }

        /// <summary>
        /// Issue a refresh command to the editor control.
        /// </summary>
        public void DoRefresh()
        {
        }

        /// <summary>
        /// Issue a selectall command to the editor control.
        /// </summary>
        public void DoSelectAll()
        {
        }

        /// <summary>
        /// Issue a print command to the editor control.
        /// </summary>
        /// <param name="prompt">Prompt user for print options</param>
        public void DoPrint(bool prompt)
        {
            // The prompt argument is not used. The selected tab's grid is printed through
            // PrintServices.
            GridView view = GetGridViewForSelectedTab();
            PrintServices.PrintDevExPrintable(view.GridControl);
        }

        /// <summary>
        /// Issue a print preview command to the editor control.
        /// </summary>
        public void DoPrintPreview()
        {
            // Preview takes the same path as printing.
            this.DoPrint(true);
        }

        /// <summary>
        /// Return the standard .NET framework PrintDocument used by this editor control.
        /// </summary>
        /// <returns></returns>
        public PrintDocument GetPrintDocument()
        {
            // No PrintDocument is provided, because printing goes through the grid itself in
            // DoPrint.
            return null;
        }

        /// <summary>
        /// This event is raised when status information for this editor control changes
        /// </summary>
        [Description("Event that is raised when status changes")]
        public event EventHandler StatusChanged
        {
            // Both accessors are empty, so handlers added to StatusChanged are dropped and never
            // called.
            add
            {
            }
            remove
            {
            }
        }

        #endregion

        /// <summary>
        /// Exception.
        /// </summary>
        /// <remarks>
        /// Use this exception when there is a problem on the form.
        /// </remarks>
        public sealed class SQLRecallControlException : ApplicationException
        {
            /// <summary>
            /// Default constructor.
            /// </summary>
            /// <param name="message">The exception message.</param>
            public SQLRecallControlException(string message)
                : base(message)
            {
            }

            /// <summary>
            /// Constructor with inner exception.
            /// </summary>
            /// <param name="message">The exception message.</param>
            /// <param name="innerException">A nested exception.</param>
            public SQLRecallControlException(string message, Exception innerException)
                : base(message, innerException)
            {
            }
        }

        /// <summary>
        /// Both grids get the same DoubleClick, MouseDown, MouseMove, FocusedRowChanged and
        /// ShowFilterPopupListBox handlers, which is why those handlers check the sender or the
        /// selected tab. The grids start bound to dsSQLRecall until Load rebinds them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLRecallControl));
            this.mruEditSearchStrings = new DevExpress.XtraEditors.MRUEdit();
            this.dvSQLRecallExecuted = new System.Data.DataView();
            this.dsSQLRecall = new Quest.Toad.SQLRecall.SQLRecallDataset();
            this.pnlRecallList = new System.Windows.Forms.Panel();
            this.tabCtrlSQLRecall = new System.Windows.Forms.TabControl();
            this.tabPageExecuted = new System.Windows.Forms.TabPage();
            this.gcSQLRecallExecuted = new DevExpress.XtraGrid.GridControl();
            this.persistentRepository = new DevExpress.XtraEditors.Repository.PersistentRepository(this.components);
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemMemoEditSQLText = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.abgvSQLRecallExecuted = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colSQLTextExecuted = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colConnectionExecuted = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExecutionDateExecuted = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExecutionDurationExecuted = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNamedSQLExecuted = new DevExpress.XtraGrid.Columns.GridColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barSqlRecall = new DevExpress.XtraBars.Bar();
            this.bbiOpen = new DevExpress.XtraBars.BarButtonItem();
            this.bbiCopy = new DevExpress.XtraBars.BarButtonItem();
            this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
            this.bbiAddToQuickFolder = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMovePrev = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemMoveNext = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bbiMoveToNamed = new DevExpress.XtraBars.BarButtonItem();
            this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.tabPageNamed = new System.Windows.Forms.TabPage();
            this.gcSQLRecallNamed = new DevExpress.XtraGrid.GridControl();
            this.abgvSQLRecallNamed = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colNameNamed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colExecutionDateNamed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSQLTextNamed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNamedSQLNamed = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoExEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.dvSQLRecallNamed = new System.Data.DataView();
            this.bbiVirtualView = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.mruEditSearchStrings.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvSQLRecallExecuted)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsSQLRecall)).BeginInit();
            this.pnlRecallList.SuspendLayout();
            this.tabCtrlSQLRecall.SuspendLayout();
            this.tabPageExecuted.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcSQLRecallExecuted)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditSQLText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.abgvSQLRecallExecuted)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
            this.tabPageNamed.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcSQLRecallNamed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.abgvSQLRecallNamed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvSQLRecallNamed)).BeginInit();
            this.SuspendLayout();
            // 
            // mruEditSearchStrings
            // 
            resources.ApplyResources(this.mruEditSearchStrings, "mruEditSearchStrings");
            this.helpTopicProvider.SetHelpFile(this.mruEditSearchStrings, "");
            this.helpTopicProvider.SetHelpTopic(this.mruEditSearchStrings, "");
            this.mruEditSearchStrings.Name = "mruEditSearchStrings";
            this.mruEditSearchStrings.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("mruEditSearchStrings.Properties.Buttons"))))});
            this.mruEditSearchStrings.Properties.DropDownRows = 8;
            this.mruEditSearchStrings.ToolTipController = this.toolTip;
            this.mruEditSearchStrings.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.mruEditSearchStrings_Closed);
            this.mruEditSearchStrings.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mruEditSearchStrings_KeyUp);
            this.mruEditSearchStrings.Validated += new System.EventHandler(this.mruEditSearchStrings_Validated);
            // 
            // dvSQLRecallExecuted
            // 
            this.dvSQLRecallExecuted.AllowEdit = false;
            this.dvSQLRecallExecuted.Table = this.dsSQLRecall.SQLRecallTable;
            // 
            // dsSQLRecall
            // 
            this.dsSQLRecall.DataSetName = "SQLRecallDataset";
            this.dsSQLRecall.Locale = new System.Globalization.CultureInfo("en-US");
            this.dsSQLRecall.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // pnlRecallList
            // 
            this.pnlRecallList.Controls.Add(this.tabCtrlSQLRecall);
            resources.ApplyResources(this.pnlRecallList, "pnlRecallList");
            this.helpTopicProvider.SetHelpFile(this.pnlRecallList, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlRecallList, "");
            this.pnlRecallList.Name = "pnlRecallList";
            // 
            // tabCtrlSQLRecall
            // 
            this.tabCtrlSQLRecall.Controls.Add(this.tabPageExecuted);
            this.tabCtrlSQLRecall.Controls.Add(this.tabPageNamed);
            resources.ApplyResources(this.tabCtrlSQLRecall, "tabCtrlSQLRecall");
            this.globalImageListManager.SetGlobalImages(this.tabCtrlSQLRecall, null);
            this.helpTopicProvider.SetHelpFile(this.tabCtrlSQLRecall, "");
            this.helpTopicProvider.SetHelpTopic(this.tabCtrlSQLRecall, "");
            this.tabCtrlSQLRecall.Name = "tabCtrlSQLRecall";
            this.tabCtrlSQLRecall.SelectedIndex = 0;
            // 
            // tabPageExecuted
            // 
            this.tabPageExecuted.Controls.Add(this.gcSQLRecallExecuted);
            this.helpTopicProvider.SetHelpFile(this.tabPageExecuted, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageExecuted, "");
            resources.ApplyResources(this.tabPageExecuted, "tabPageExecuted");
            this.tabPageExecuted.Name = "tabPageExecuted";
            // 
            // gcSQLRecallExecuted
            // 
            this.gcSQLRecallExecuted.DataSource = this.dsSQLRecall.SQLRecallTable;
            resources.ApplyResources(this.gcSQLRecallExecuted, "gcSQLRecallExecuted");
            this.gcSQLRecallExecuted.ExternalRepository = this.persistentRepository;
            this.helpTopicProvider.SetHelpFile(this.gcSQLRecallExecuted, "");
            this.helpTopicProvider.SetHelpTopic(this.gcSQLRecallExecuted, "");
            this.gcSQLRecallExecuted.MainView = this.abgvSQLRecallExecuted;
            this.gcSQLRecallExecuted.MenuManager = this.barManager;
            this.gcSQLRecallExecuted.Name = "gcSQLRecallExecuted";
            this.gcSQLRecallExecuted.ToolTipController = this.toolTip;
            this.gcSQLRecallExecuted.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.abgvSQLRecallExecuted});
            this.gcSQLRecallExecuted.DoubleClick += new System.EventHandler(this.gcSQLRecallExecuted_DoubleClick);
            this.gcSQLRecallExecuted.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gcSQLRecallExecuted_MouseMove);
            this.gcSQLRecallExecuted.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gcSQLRecallExecuted_MouseDown);
            // 
            // persistentRepository
            // 
            this.persistentRepository.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEditName,
			this.repositoryItemMemoEditSQLText});
            // 
            // repositoryItemTextEditName
            // 
            this.repositoryItemTextEditName.Appearance.Options.UseTextOptions = true;
            this.repositoryItemTextEditName.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.ValidateOnEnterKey = true;
            this.repositoryItemTextEditName.Modified += new System.EventHandler(this.repositoryItemTextEditName_Modified);
            // 
            // repositoryItemMemoEditSQLText
            // 
            this.repositoryItemMemoEditSQLText.Appearance.Options.UseTextOptions = true;
            this.repositoryItemMemoEditSQLText.Appearance.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.repositoryItemMemoEditSQLText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.repositoryItemMemoEditSQLText.AppearanceDisabled.Options.UseTextOptions = true;
            this.repositoryItemMemoEditSQLText.AppearanceDisabled.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.repositoryItemMemoEditSQLText.AppearanceReadOnly.Options.UseTextOptions = true;
            this.repositoryItemMemoEditSQLText.AppearanceReadOnly.TextOptions.Trimming = DevExpress.Utils.Trimming.EllipsisCharacter;
            this.repositoryItemMemoEditSQLText.Name = "repositoryItemMemoEditSQLText";
            this.repositoryItemMemoEditSQLText.WordWrap = false;
            // 
            // abgvSQLRecallExecuted
            // 
            this.abgvSQLRecallExecuted.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colSQLTextExecuted,
            this.colConnectionExecuted,
            this.colExecutionDateExecuted,
            this.colExecutionDurationExecuted,
            this.colNamedSQLExecuted});
            this.abgvSQLRecallExecuted.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
            this.globalImageListManager.SetGlobalImages(this.abgvSQLRecallExecuted, null);
            this.abgvSQLRecallExecuted.GridControl = this.gcSQLRecallExecuted;
            this.abgvSQLRecallExecuted.Name = "abgvSQLRecallExecuted";
            this.abgvSQLRecallExecuted.OptionsCustomization.AllowColumnMoving = false;
            this.abgvSQLRecallExecuted.OptionsCustomization.AllowGroup = false;
            this.abgvSQLRecallExecuted.OptionsMenu.EnableColumnMenu = false;
            this.abgvSQLRecallExecuted.OptionsMenu.EnableFooterMenu = false;
            this.abgvSQLRecallExecuted.OptionsMenu.EnableGroupPanelMenu = false;
            this.abgvSQLRecallExecuted.OptionsSelection.MultiSelect = true;
            this.abgvSQLRecallExecuted.OptionsView.ColumnAutoWidth = false;
            this.abgvSQLRecallExecuted.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.abgvSQLRecallExecuted.OptionsView.ShowGroupPanel = false;
            this.abgvSQLRecallExecuted.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colExecutionDateExecuted, DevExpress.Data.ColumnSortOrder.Descending)});
            this.abgvSQLRecallExecuted.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.abgvSQLRecallExecuted_FocusedRowChanged);
            this.abgvSQLRecallExecuted.ShowFilterPopupListBox += new DevExpress.XtraGrid.Views.Grid.FilterPopupListBoxEventHandler(this.abgvSQLRecallExecuted_ShowFilterPopupListBox);
            // 
            // colSQLTextExecuted
            // 
            this.colSQLTextExecuted.AppearanceCell.Options.UseTextOptions = true;
            this.colSQLTextExecuted.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colSQLTextExecuted.AppearanceHeader.Options.UseTextOptions = true;
            this.colSQLTextExecuted.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.colSQLTextExecuted, "colSQLTextExecuted");
            this.colSQLTextExecuted.FieldName = "SQLText";
            this.colSQLTextExecuted.Name = "colSQLTextExecuted";
            this.colSQLTextExecuted.OptionsColumn.AllowEdit = false;
            this.colSQLTextExecuted.OptionsColumn.ReadOnly = true;
            this.colSQLTextExecuted.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colConnectionExecuted
            // 
            this.colConnectionExecuted.AppearanceCell.Options.UseTextOptions = true;
            this.colConnectionExecuted.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.colConnectionExecuted.AppearanceHeader.Options.UseTextOptions = true;
            this.colConnectionExecuted.AppearanceHeader.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.colConnectionExecuted, "colConnectionExecuted");
            this.colConnectionExecuted.FieldName = "Connection";
            this.colConnectionExecuted.Name = "colConnectionExecuted";
            this.colConnectionExecuted.OptionsColumn.AllowEdit = false;
            this.colConnectionExecuted.OptionsColumn.ReadOnly = true;
            this.colConnectionExecuted.OptionsColumn.ShowInCustomizationForm = false;
            this.colConnectionExecuted.OptionsFilter.AllowFilter = false;
            // 
            // colExecutionDateExecuted
            // 
            this.colExecutionDateExecuted.AppearanceCell.Options.UseTextOptions = true;
            this.colExecutionDateExecuted.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.colExecutionDateExecuted.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.colExecutionDateExecuted, "colExecutionDateExecuted");
            this.colExecutionDateExecuted.DisplayFormat.FormatString = "g";
            this.colExecutionDateExecuted.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colExecutionDateExecuted.FieldName = "ExecutionDate";
            this.colExecutionDateExecuted.Name = "colExecutionDateExecuted";
            this.colExecutionDateExecuted.OptionsColumn.AllowEdit = false;
            this.colExecutionDateExecuted.OptionsColumn.ReadOnly = true;
            this.colExecutionDateExecuted.OptionsColumn.ShowInCustomizationForm = false;
            this.colExecutionDateExecuted.OptionsFilter.AllowFilter = false;
            // 
            // colExecutionDurationExecuted
            // 
            this.colExecutionDurationExecuted.AppearanceCell.Options.UseTextOptions = true;
            this.colExecutionDurationExecuted.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.colExecutionDurationExecuted.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.colExecutionDurationExecuted, "colExecutionDurationExecuted");
            this.colExecutionDurationExecuted.FieldName = "ExecutionDuration";
            this.colExecutionDurationExecuted.Name = "colExecutionDurationExecuted";
            this.colExecutionDurationExecuted.OptionsColumn.AllowEdit = false;
            this.colExecutionDurationExecuted.OptionsColumn.ReadOnly = true;
            this.colExecutionDurationExecuted.OptionsColumn.ShowInCustomizationForm = false;
            this.colExecutionDurationExecuted.OptionsFilter.AllowFilter = false;
            // 
            // colNamedSQLExecuted
            // 
            resources.ApplyResources(this.colNamedSQLExecuted, "colNamedSQLExecuted");
            this.colNamedSQLExecuted.FieldName = "NamedSQL";
            this.colNamedSQLExecuted.Name = "colNamedSQLExecuted";
            this.colNamedSQLExecuted.OptionsColumn.AllowEdit = false;
            this.colNamedSQLExecuted.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barSqlRecall});
            this.barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
            ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories")))});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, new string[] {
            "Images"});
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.bbiCopy,
            this.bbiOpen,
            this.bbiDelete,
            this.bbiMoveToNamed,
            this.bbiAddToQuickFolder,
            this.barButtonItemMovePrev,
            this.barButtonItemMoveNext,
            this.bbiVirtualView});
            this.barManager.MaxItemId = 19;
            this.barManager.ToolTipController = this.toolTip;
            this.barManager.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager_QueryShowPopupMenu);
            // 
            // barSqlRecall
            // 
            this.barSqlRecall.BarName = "SqlRecall";
            this.barSqlRecall.DockCol = 0;
            this.barSqlRecall.DockRow = 0;
            this.barSqlRecall.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barSqlRecall.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDelete, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddToQuickFolder, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemMovePrev),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemMoveNext)});
            resources.ApplyResources(this.barSqlRecall, "barSqlRecall");
            // 
            // bbiOpen
            // 
            resources.ApplyResources(this.bbiOpen, "bbiOpen");
            this.bbiOpen.CategoryGuid = new System.Guid("84743736-0982-4919-a7ee-a00672cd2540");
            this.bbiOpen.Id = 8;
            this.bbiOpen.ImageIndex = 278;
            this.bbiOpen.Name = "bbiOpen";
            this.bbiOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bsiOpen_ItemClick);
            // 
            // bbiCopy
            // 
            resources.ApplyResources(this.bbiCopy, "bbiCopy");
            this.bbiCopy.CategoryGuid = new System.Guid("84743736-0982-4919-a7ee-a00672cd2540");
            this.bbiCopy.Id = 7;
            this.bbiCopy.ImageIndex = 1;
            this.bbiCopy.Name = "bbiCopy";
            this.bbiCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bsiCopy_ItemClick);
            // 
            // bbiDelete
            // 
            resources.ApplyResources(this.bbiDelete, "bbiDelete");
            this.bbiDelete.Id = 9;
            this.bbiDelete.ImageIndex = 7;
            this.bbiDelete.Name = "bbiDelete";
            this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bsiDelete_ItemClick);
            // 
            // bbiAddToQuickFolder
            // 
            resources.ApplyResources(this.bbiAddToQuickFolder, "bbiAddToQuickFolder");
            this.bbiAddToQuickFolder.Id = 11;
            this.bbiAddToQuickFolder.ImageIndex = 346;
            this.bbiAddToQuickFolder.Name = "bbiAddToQuickFolder";
            this.bbiAddToQuickFolder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddToQuickFolder_ItemClick);
            // 
            // barButtonItemMovePrev
            // 
            resources.ApplyResources(this.barButtonItemMovePrev, "barButtonItemMovePrev");
            this.barButtonItemMovePrev.Id = 12;
            this.barButtonItemMovePrev.ImageIndex = 347;
            this.barButtonItemMovePrev.Name = "barButtonItemMovePrev";
            this.barButtonItemMovePrev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemMovePrev_ItemClick);
            // 
            // barButtonItemMoveNext
            // 
            resources.ApplyResources(this.barButtonItemMoveNext, "barButtonItemMoveNext");
            this.barButtonItemMoveNext.Id = 13;
            this.barButtonItemMoveNext.ImageIndex = 348;
            this.barButtonItemMoveNext.Name = "barButtonItemMoveNext";
            this.barButtonItemMoveNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemMoveNext_ItemClick);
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
            // bbiMoveToNamed
            // 
            resources.ApplyResources(this.bbiMoveToNamed, "bbiMoveToNamed");
            this.bbiMoveToNamed.Id = 10;
            this.bbiMoveToNamed.Name = "bbiMoveToNamed";
            this.bbiMoveToNamed.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiMoveToNamed_ItemClick);
            // 
            // popupMenu
            // 
            this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiOpen),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiCopy),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiMoveToNamed),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiVirtualView),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddToQuickFolder)});
            this.popupMenu.Manager = this.barManager;
            this.popupMenu.Name = "popupMenu";
            this.popupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
            // 
            // tabPageNamed
            // 
            this.tabPageNamed.Controls.Add(this.gcSQLRecallNamed);
            this.helpTopicProvider.SetHelpFile(this.tabPageNamed, "");
            this.helpTopicProvider.SetHelpTopic(this.tabPageNamed, "");
            resources.ApplyResources(this.tabPageNamed, "tabPageNamed");
            this.tabPageNamed.Name = "tabPageNamed";
            // 
            // gcSQLRecallNamed
            // 
            this.gcSQLRecallNamed.DataSource = this.dsSQLRecall.SQLRecallTable;
            resources.ApplyResources(this.gcSQLRecallNamed, "gcSQLRecallNamed");
            this.gcSQLRecallNamed.ExternalRepository = this.persistentRepository;
            this.helpTopicProvider.SetHelpFile(this.gcSQLRecallNamed, "");
            this.helpTopicProvider.SetHelpTopic(this.gcSQLRecallNamed, "");
            this.gcSQLRecallNamed.MainView = this.abgvSQLRecallNamed;
            this.gcSQLRecallNamed.Name = "gcSQLRecallNamed";
            this.gcSQLRecallNamed.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoExEdit1});
            this.gcSQLRecallNamed.ToolTipController = this.toolTip;
            this.gcSQLRecallNamed.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.abgvSQLRecallNamed});
            this.gcSQLRecallNamed.DoubleClick += new System.EventHandler(this.gcSQLRecallExecuted_DoubleClick);
            this.gcSQLRecallNamed.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gcSQLRecallExecuted_MouseMove);
            this.gcSQLRecallNamed.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gcSQLRecallExecuted_MouseDown);
            // 
            // abgvSQLRecallNamed
            // 
            this.abgvSQLRecallNamed.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colNameNamed,
            this.colExecutionDateNamed,
            this.colSQLTextNamed,
            this.colNamedSQLNamed});
            this.globalImageListManager.SetGlobalImages(this.abgvSQLRecallNamed, null);
            this.abgvSQLRecallNamed.GridControl = this.gcSQLRecallNamed;
            this.abgvSQLRecallNamed.Name = "abgvSQLRecallNamed";
            this.abgvSQLRecallNamed.OptionsCustomization.AllowColumnMoving = false;
            this.abgvSQLRecallNamed.OptionsCustomization.AllowGroup = false;
            this.abgvSQLRecallNamed.OptionsSelection.MultiSelect = true;
            this.abgvSQLRecallNamed.OptionsView.ColumnAutoWidth = false;
            this.abgvSQLRecallNamed.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
            this.abgvSQLRecallNamed.OptionsView.ShowGroupPanel = false;
            this.abgvSQLRecallNamed.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colExecutionDateNamed, DevExpress.Data.ColumnSortOrder.Descending)});
            this.abgvSQLRecallNamed.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.abgvSQLRecallExecuted_FocusedRowChanged);
            this.abgvSQLRecallNamed.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.ababgvSQLRecallNamed_ValidatingEditor);
            this.abgvSQLRecallNamed.ShowFilterPopupListBox += new DevExpress.XtraGrid.Views.Grid.FilterPopupListBoxEventHandler(this.abgvSQLRecallExecuted_ShowFilterPopupListBox);
            // 
            // colNameNamed
            // 
            this.colNameNamed.AppearanceCell.Options.UseTextOptions = true;
            this.colNameNamed.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.colNameNamed.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.colNameNamed, "colNameNamed");
            this.colNameNamed.ColumnEdit = this.repositoryItemTextEditName;
            this.colNameNamed.FieldName = "Name";
            this.colNameNamed.Name = "colNameNamed";
            this.colNameNamed.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colExecutionDateNamed
            // 
            this.colExecutionDateNamed.AppearanceCell.Options.UseTextOptions = true;
            this.colExecutionDateNamed.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.colExecutionDateNamed.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.colExecutionDateNamed, "colExecutionDateNamed");
            this.colExecutionDateNamed.DisplayFormat.FormatString = "g";
            this.colExecutionDateNamed.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colExecutionDateNamed.FieldName = "ExecutionDate";
            this.colExecutionDateNamed.Name = "colExecutionDateNamed";
            this.colExecutionDateNamed.OptionsColumn.AllowEdit = false;
            this.colExecutionDateNamed.OptionsColumn.ReadOnly = true;
            this.colExecutionDateNamed.OptionsColumn.ShowInCustomizationForm = false;
            this.colExecutionDateNamed.OptionsFilter.AllowFilter = false;
            // 
            // colSQLTextNamed
            // 
            this.colSQLTextNamed.AppearanceCell.Options.UseTextOptions = true;
            this.colSQLTextNamed.AppearanceCell.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.colSQLTextNamed.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            resources.ApplyResources(this.colSQLTextNamed, "colSQLTextNamed");
            this.colSQLTextNamed.ColumnEdit = this.repositoryItemMemoEditSQLText;
            this.colSQLTextNamed.FieldName = "SQLText";
            this.colSQLTextNamed.Name = "colSQLTextNamed";
            this.colSQLTextNamed.OptionsColumn.AllowEdit = false;
            this.colSQLTextNamed.OptionsColumn.ReadOnly = true;
            this.colSQLTextNamed.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // colNamedSQLNamed
            // 
            resources.ApplyResources(this.colNamedSQLNamed, "colNamedSQLNamed");
            this.colNamedSQLNamed.FieldName = "NamedSQL";
            this.colNamedSQLNamed.Name = "colNamedSQLNamed";
            this.colNamedSQLNamed.OptionsColumn.AllowEdit = false;
            this.colNamedSQLNamed.OptionsColumn.ReadOnly = true;
            this.colNamedSQLNamed.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemMemoExEdit1
            // 
            resources.ApplyResources(this.repositoryItemMemoExEdit1, "repositoryItemMemoExEdit1");
            this.repositoryItemMemoExEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemMemoExEdit1.Buttons"))))});
            this.globalImageListManager.SetGlobalImages(this.repositoryItemMemoExEdit1, null);
            this.repositoryItemMemoExEdit1.Name = "repositoryItemMemoExEdit1";
            this.repositoryItemMemoExEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // bbiVirtualView
            // 
            resources.ApplyResources(this.bbiVirtualView, "bbiVirtualView");
            this.bbiVirtualView.Id = 18;
            this.bbiVirtualView.Name = "bbiVirtualView";
            this.bbiVirtualView.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiVirtualView_ItemClick);
            // 
            // SQLRecallControl
            // 
            this.Controls.Add(this.pnlRecallList);
            this.Controls.Add(this.mruEditSearchStrings);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "Editor\\SQL_Recall\\Recalling_SQL_Statements.htm");
            this.Name = "SQLRecallControl";
            this.barManager.SetPopupContextMenu(this, this.popupMenu);
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.SQLRecallControl_Load);
            this.Leave += new System.EventHandler(this.SQLRecallControl_Leave);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.SQLRecallControl_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.mruEditSearchStrings.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvSQLRecallExecuted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsSQLRecall)).EndInit();
            this.pnlRecallList.ResumeLayout(false);
            this.tabCtrlSQLRecall.ResumeLayout(false);
            this.tabPageExecuted.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcSQLRecallExecuted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEditSQLText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.abgvSQLRecallExecuted)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
            this.tabPageNamed.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcSQLRecallNamed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.abgvSQLRecallNamed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dvSQLRecallNamed)).EndInit();
            this.ResumeLayout(false);

        }

        private void bbiVirtualView_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Uses the selected rows' SQL with every semicolon replaced by a space. The schema
            // comes from the selected row's connection text and the connection from the current
            // global connection.
            string query = GetSqlText();
            query = query.Replace(';', ' ');
            // The dialog is modal and disposed on close. BeforePopup enables this item only with
            // one selected row and an active connection.
            using (var view = new VirtualViewsConfirmationForm(query, GetSchema(), Global.CurrentConnection.Name, Global.CurrentConnection))
            {
                view.ShowDialog();
            }
        }

      }
}
