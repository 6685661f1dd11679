/*
 * Implements the toolbar, mouse and view event handlers of the grid control, which work mostly
 * through the shared toadAdapter, connection and DataSource fields. Navigator tooltips get their
 * key text from the shortcut fields. Sorting or grouping while rows are still being fetched queues
 * a prompt to read all rows. Report, chart and pivot requests are handed to actions looked up by
 * name in ActionManager and called through reflection. Other handlers count rows with a separate
 * command, write a .dqy query file, keep a docked card view in step with the grid, and store
 * read-only choices per adapter in GridSettings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Shortcuts;
using Quest.Toad.Util;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Debug=System.Diagnostics.Debug;
using Shortcut = Quest.Toad.Shortcuts.Shortcut;
using Font=System.Drawing.Font;
using Rectangle=System.Drawing.Rectangle;
using Size = System.Drawing.Size;
using System.Threading;
using Quest.FastData;
using Quest.Toad.Trl;
using Quest.Toad.ActionManagement;
using Quest.Toad.MasterDetail;
using Quest.Toad.ImportExport;
using DevExpress.XtraGrid.Editors;
using ActiproSoftware.UIStudio.Dock;
using Quest.Toad.Dov;

namespace Quest.Toad.Grid
{
	partial class ToadGridControl
	{

        /// <summary>
        /// Appends the shortcut key to a navigator button's tooltip: e.Info.Object carries the
        /// button type as an int, which picks one of the stored shortcut fields, so a tooltip text
        /// "Next" becomes "Next (X)", where X is that binding's BarShortcut.ToString(). Other
        /// controls, non-int objects and button types without a case leave the tooltip unchanged.
        /// </summary>
        private void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == this.dataNavigator && e.Info != null && e.Info.Object is Int32)
            {
                Shortcut shortcut = null;
                int type = (int)e.Info.Object;
                switch ((NavigatorButtonType)type)
                {
                    case NavigatorButtonType.First:
                        {
                            shortcut = firstShortcut;
                            break;
                        }
                    case NavigatorButtonType.PrevPage:
                        {
                            shortcut = prevPageShortcut;
                            break;
                        }
                    case NavigatorButtonType.Prev:
                        {
                            shortcut = prevShortcut;
                            break;
                        }
                    case NavigatorButtonType.Next:
                        {
                            shortcut = nextShortcut;
                            break;
                        }
                    case NavigatorButtonType.NextPage:
                        {
                            shortcut = nextPageShortcut;
                            break;
                        }
                    case NavigatorButtonType.Last:
                        {
                            shortcut = lastShortcut;
                            break;
                        }
                    case NavigatorButtonType.Append:
                        {
                            shortcut = appendShortcut;
                            break;
                        }
                    case NavigatorButtonType.Remove:
                        {
                            shortcut = removeShortcut;
                            break;
                        }
                    case NavigatorButtonType.EndEdit:
                        {
                            shortcut = endEditShortcut;
                            break;
                        }
                    case NavigatorButtonType.CancelEdit:
                        {
                            shortcut = cancelEditShortcut;
                            break;
                        }
                }

                // Only the first binding is shown, and a shortcut with no bindings adds nothing.
                if (shortcut != null && shortcut.Bindings.Count > 0)
                {
                    Shortcut.Binding binding = (Shortcut.Binding)shortcut.Bindings[0];
                    // The comparison goes through BarShortcut's own type, so a binding with no key
                    // assigned leaves the text as it is.
                    if (binding.Shortcut != (BarShortcut)null)
                    {
                        string formatted = binding.Shortcut.ToString();
                        // The new info keeps the same Object, so the tooltip still belongs to the
                        // same navigator button.
                        e.Info = new ToolTipControlInfo(e.Info.Object, string.Format("{0} ({1})", e.Info.Text, formatted));
                    }
                }
            }
        }

        /// <summary>
        /// Runs later through BeginInvoke from gridView_StartGrouping. The prompt appears when
        /// ForceReadAll is set or the adapter reports ReadRows of zero or more, since &amp;&amp;
        /// binds tighter than ||. Yes starts readAllRows, and No keeps the partial row set.
        /// </summary>
        private void CheckReadAll(object sender, EventArgs e)
        {
            if (ForceReadAll || toadAdapter != null && toadAdapter.ReadRows>=0)
                if (DialogResult.Yes == ConfirmationForm.Show(Confirmations.ReadAllOnSort, ConfirmationButtons.YesNo, Global.GetString(typeof(ToadGridControl), "Read all rows"),
                        Global.GetString(typeof(ToadGridControl), "Do you want to read all rows for the currently running query to ensure\nthe correct output of the sort or group?")))
                    readAllRows();
        }
        private void gridView_StartGrouping(object sender, EventArgs e)
        {
            // Acts only when at least one column is grouped or sorted and rows are still being
            // fetched or forced. The prompt is posted only while checkReadAll holds no earlier
            // BeginInvoke result, and BeginInvoke makes it run after the current grouping event
            // has returned.
            if (gridView.GroupedColumns.Count > 0 || gridView.SortedColumns.Count > 0)
                if (forceReadAll || toadAdapter != null && toadAdapter.IsAlive)
                    if (checkReadAll == null)
                        checkReadAll = BeginInvoke(new EventHandler(CheckReadAll), new Object[] { null, null });
        }
        private void bbiCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Passes true, where bbiCopyCell_ItemClick passes false for the same copy helper.
            Gui.EditProxies.GridControlProxy.DoCopy(gridControl, true);
        }
        
        /// <summary>
        /// Polls until the fetch stops, the ProgressForm that raised the event is cancelled, or
        /// externalException is set. Each cycle sleeps for the global interval and then pumps
        /// messages, so the progress form can take the Cancel click. The sender must be a
        /// ProgressForm. ToadDataAdapter.WaitIdle is switched off during the loop and restored in
        /// finally, even when an exception is thrown.
        /// </summary>
        private void WaitForFinished(object sender, EventArgs args)
        {
            ProgressForm finished = sender as ProgressForm;
            bool b = ToadDataAdapter.WaitIdle;
            if (b)
                ToadDataAdapter.WaitIdle = false;
            try
            {
                while ((forceReadAll || (toadAdapter != null && toadAdapter.IsAlive)) && (finished.Cancel == false) && (externalException == null))
                {
                    Thread.Sleep(Global.ApplicationEventsCycleWaitInterval);
                    Application.DoEvents();
                }
            }
            finally
            {
                ToadDataAdapter.WaitIdle = b;
            }
        }
        /// <summary>
        /// Same loop as WaitForFinished, but it also ends as soon as the FastTable in DataSource
        /// has at least one column. It therefore waits only until the result's columns are known,
        /// not for every row, and DataSource must be a FastTable for the cast to succeed.
        /// </summary>
        private void WaitForInfo(object sender, EventArgs args)
        {
            ProgressForm mf = sender as ProgressForm;
            bool b = ToadDataAdapter.WaitIdle;
            if (b)
                ToadDataAdapter.WaitIdle = false;
            try
            {
                while ((forceReadAll || (toadAdapter != null && toadAdapter.IsAlive)) && (mf.Cancel == false) && (externalException == null && ((FastTable)DataSource).Columns.Count == 0))
                {
                    Thread.Sleep(Global.ApplicationEventsCycleWaitInterval);
                    Application.DoEvents();
                }
            }
            finally
            {
                ToadDataAdapter.WaitIdle = b;
            }
        }
        private void bbiOpenInReportDesigner_ItemClick(object sender, ItemClickEventArgs e)
        {
            CreateReport();
        }
        /// <summary>
        /// Asks with a report-specific message whether to read all rows, and a refusal cancels the
        /// whole request. The data set from MasterDetailForm.LoadDataSet gets the grid's Connection
        /// under the "Connection" key before it is handed to DesignReport.
        /// </summary>
        protected virtual void CreateReport()
        {
            if (!ReadAllRowsCheck(Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "Do you want to read all rows so your report has all available detail records? Clicking No may cause your report to be incomplete.")))
                return;
            FastSet set = MasterDetailForm.LoadDataSet(this,false);
            if (set != null)
            {
                set.ExtendedProperties["Connection"] = Connection;
                DesignReport(set);
            }
        }
        /// <summary>
        /// Finds the action registered as "DataReport.DataReport" and calls its invoker type's
        /// static DesignReport(FastSet) through reflection. ExactBinding requires the parameter
        /// type to be exactly FastSet. When no such action is registered, nothing happens.
        /// </summary>
        public static void DesignReport(FastSet dataset)
        {
            ActionEntry entry = ActionManager.GetActionByName("DataReport.DataReport");
            if (entry != null)
            {
                Type t = entry.Invoker.ActionType;
                System.Reflection.MethodInfo mi = t.GetMethod("DesignReport", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.ExactBinding | System.Reflection.BindingFlags.FlattenHierarchy, null, new Type[] { typeof(FastSet) }, null);
                mi.Invoke(null, new object[] { dataset });
            }
        }
        /// <summary>
        /// Same lookup as DesignReport on the same "DataReport.DataReport" action, but it calls the
        /// static DesignChart(FastSet) method instead.
        /// </summary>
        public static void DesignChart(FastSet dataset)
        {
            ActionEntry entry = ActionManager.GetActionByName("DataReport.DataReport");
            if (entry != null)
            {
                Type t = entry.Invoker.ActionType;
                System.Reflection.MethodInfo mi = t.GetMethod("DesignChart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.ExactBinding | System.Reflection.BindingFlags.FlattenHierarchy, null, new Type[] { typeof(FastSet) }, null);
                mi.Invoke(null, new object[] { dataset });
            }
        }
        private void bbiOpenInPivotGrid_ItemClick(object sender, ItemClickEventArgs e)
        {
            GeneratePivotGrid();
        }
        /// <summary>
        /// Wraps the data in a temporary ToadGridControl that shares this grid's Adapter, then
        /// passes it to the pivot action's static AnalyzeData(IDataSourceControl). Only a FastTable
        /// DataSource is used, and GetTableForExport may replace it through ref. When that call
        /// returns false, nothing is opened. The temporary control is disposed in finally after
        /// AnalyzeData returns or throws.
        /// </summary>
        protected virtual void GeneratePivotGrid()
        {
            if (!ReadAllRowsCheck())
                return;
            ActionEntry entry = ActionManager.GetActionByName("PivotGrid.PivotGrid");
            if (entry != null)
            {
                Type t = entry.Invoker.ActionType;
                System.Reflection.MethodInfo mi = t.GetMethod("AnalyzeData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.ExactBinding | System.Reflection.BindingFlags.FlattenHierarchy, null, new Type[] { typeof(IDataSourceControl) }, null);
                ToadGridControl clone = new ToadGridControl();
                try
                {
                    clone.Adapter = Adapter;
                    FastTable ft = DataSource as FastTable;
                    if (ft != null)
                    {
                        QueryTrl qt;
                        if (GetTableForExport(ref ft, out qt))
                        {
                            clone.DataSource = ft;
                            mi.Invoke(null, new object[] { clone });
                        }
                    }
                }
                finally
                {
                    if (clone != null)
                        clone.Dispose();
                }
            }
        }

        private void bbiCopyCell_ItemClick(object sender, ItemClickEventArgs e)
        {
            Gui.EditProxies.GridControlProxy.DoCopy(gridControl, false);
        }

        /// <summary>
        /// A click on the column button in the default grid view selects every row, but only up to
        /// 100000 rows (RowCount &lt; 100001). Larger results show a message instead, asking the
        /// user to select fewer rows by hand.
        /// </summary>
        private void gridControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (gridView == gridControl.DefaultView)
            {
                DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info = gridView.CalcHitInfo(e.Location);
                if (info.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.ColumnButton)
                {
                    if (gridView.RowCount < 100001)
                        gridView.SelectAll();
                    else
                        ConfirmationForm.Show(
                            Global.GetString(typeof(ToadGridControl), "The current number of rows being selected may exceed available memory. Please manually select a smaller number of rows."),
                            new ConfParam[] { });
                }
            }
        }
        
        private void bbiOpenAsChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            CreateChart();
        }
        /// <summary>
        /// Same flow as CreateReport, but it uses the default read-all prompt, does not attach the
        /// Connection to the data set, and calls DesignChart.
        /// </summary>
        protected virtual void CreateChart()
        {
            if (!ReadAllRowsCheck())
                return;
            FastSet set = MasterDetailForm.LoadDataSet(this, false);
            if (set != null)
                DesignChart(set);
        }

        /// <summary>
        /// Columns are rebuilt only when autoPopulateColumns is set, so hand-defined columns
        /// survive a data source change.
        /// </summary>
        private void ViewDataSourceChanged(object sender, EventArgs e)
        {
            if (autoPopulateColumns)
                UpdateColumns(false);
        }

        /// <summary>
        /// Builds a count query in one of three ways. Under a TableDataViewControl with a
        /// DataTabShowTrl, a dedicated count adapter is used on the adapter's connection or the
        /// current schema connection. Other trl objects fill the TableRowCount SQL with object
        /// names, whose arguments depend on ODBC and owner support. Any other parent wraps the
        /// current select text in QueryRowCount through string.Format, where the text replaces {0}.
        /// </summary>
        private void bbiRowCount_ItemClick(object sender, ItemClickEventArgs e)
        {
            string sql = null;
            ToadDataAdapter secondAdapter = null;
            IDataParameter[] cmdparams;
            try
            {
                if (toadAdapter == null || connection == null)
                    return;
                // The parent is recognised by its Name string before it is cast, so renaming that
                // control changes which branch runs.
                if (Parent.Name == "TableDataViewControl")
                {
                    ITrl trl = ((TableDataViewControl)Parent).GetTrl;
                    TrlParser parser = new TrlParser(trl);
                    DataTabShowTrl dt = trl as DataTabShowTrl;
                    if (dt != null)
                    {
                        if (toadAdapter.DbDataAdapter.SelectCommand.Connection == null)
                            secondAdapter = dt.CreateCountAdapter(connection.Db(ConnectionType.CurrentSchema));
                        else
                            secondAdapter = dt.CreateCountAdapter(toadAdapter.DbDataAdapter.SelectCommand.Connection);
                    }
                    else
                        if (connection.Type == "Odbc")
                            sql = SqlFunction.EvaluateSql(connection, CommonSql.TableRowCount.String(connection), new object[] { connection.Scheme.GetObjectName(trl, connection.Scheme) }, out cmdparams);
                        else
                            if (connection.Capabilities.HasOwner)
                                sql = SqlFunction.EvaluateSql(connection, CommonSql.TableRowCount.String(connection), new object[] { parser.Schema, parser.Extra[1], parser.DatabaseObject }, out cmdparams);
                            else
                                sql = SqlFunction.EvaluateSql(connection, CommonSql.TableRowCount.String(connection), new object[] { parser.Schema, parser.DatabaseObject }, out cmdparams);
                }
                else
                    sql = string.Format(CommonSql.QueryRowCount.String(connection), toadAdapter.DbDataAdapter.SelectCommand.CommandText);
                // Where the connection locks readers exclusively and cannot run several result
                // sets, the count needs the running fetch to stop first. The user must confirm
                // cancelling it, and No ends the count.
                if (connection.Capabilities.ExclusiveReadLock && !connection.Capabilities.SupportMARS && toadAdapter != null && toadAdapter.IsAlive)
                {
                    if (ConfirmationForm.Show(ConfirmationButtons.NoWithYes,Global.ApplicationTitle, Global.GetString(typeof(ToadGridControl), "Determining the number of rows will require us to cancel the current fetching of data. Do you want to continue?")) == DialogResult.Yes)
                        toadAdapter.Cancel();
                    else
                        return;
                }
            }
            catch
            {
                // Any failure while building the SQL or cancelling the fetch ends in a warning,
                // and no command is run.
                ConfirmationForm.Show(Confirmations.Generic,ConfirmationButtons.OK, SystemIcons.Warning,Global.ApplicationTitle, Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "Could not determine row count."));
                return;
            }

            IDbCommand countcommand;
            // In the DataTabShowTrl branch sql stays null and the count adapter's own select
            // command is used. Otherwise a new command runs on the fetch's own connection when
            // MARS is supported and that connection is set, and on the current schema connection
            // in every other case.
            if (secondAdapter != null)
                countcommand = secondAdapter.DbDataAdapter.SelectCommand;
            else
            {
                if (connection.Capabilities.SupportMARS && toadAdapter.DbDataAdapter.SelectCommand.Connection != null)
                    countcommand = connection.CreateCommand(toadAdapter.DbDataAdapter.SelectCommand.Connection, "");
                else
                    countcommand = connection.CreateCommand(connection.Db(ConnectionType.CurrentSchema), "");
                countcommand.CommandText = sql;
                // Parameters of the running query are cloned onto the count command, so the bind
                // variables of the wrapped select still have values.
                foreach (IDataParameter data in toadAdapter.DbDataAdapter.SelectCommand.Parameters)
                    countcommand.Parameters.Add(toadAdapter.Connection.CloneParameter(data));
            }

            // The count runs in defaultSchema when one is set, which matters for unqualified
            // object names.
            if (defaultSchema != null)
                connection.ChangeSchema(countcommand.Connection, defaultSchema); 
            // Disposes the count adapter afterwards. A null secondAdapter is allowed by using and
            // simply skips disposal.
            using(secondAdapter)
            {
                string rowcount;
                try
                {
                    IDataReader reader = countcommand.ExecuteReader();
                    try
                    {
                        // The count is the first column of the first row, turned into a string; a
                        // query that returns no row shows the localised "Unknown".
                        if (reader.Read())
                            rowcount = reader.GetValue(0).ToString();
                        else
                            rowcount = Global.GetString(typeof(ToadGridControl), "Unknown");
                    }
                    finally
                    {
                        // The reader is closed and the command disposed even when reading fails,
                        // before any message box is shown.
                        reader.Close();
                        countcommand.Dispose();
                    }
                    ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Information,Global.ApplicationTitle, Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "Row Count: {0}", rowcount));
                }
                catch
                {
                    // Execution or read errors, such as SQL the provider rejects, show the same
                    // warning as failures while building the query.
                    ConfirmationForm.Show(Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Warning, Global.ApplicationTitle, Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "Could not determine row count."));
                }
            }
        }

        /// <summary>
        /// Returns null when the row at that handle is missing or is not a FastRow.
        /// </summary>
        public static FastRow GetFastRow(ColumnView view, int handle)
        {
            return view.GetRow(handle) as FastRow;
        }

        /// <summary>
        /// Only results whose Tag is a CommandResult can be saved. The file holds "XLODBC", "1",
        /// the ODBC connection string without a password, the command on one line, a blank line,
        /// and then every grid column's FieldName joined by tabs. A null file name from the save
        /// dialog means the user cancelled.
        /// </summary>
        private void bbiSaveToMicrosoftQuery_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Tag is CommandResult)
            {
                CommandResult res = (CommandResult)Tag;
                string file;
                string filter = Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "Query files (*.dqy)|*.dqy");
                if ((file = Global.MainForm.GetSaveFileAsFileName(filter,null)) != null)
                {
                    StreamWriter sw = File.CreateText(file);
                    sw.WriteLine("XLODBC");
                    sw.WriteLine("1");
                    sw.WriteLine(connection.GetODBCString(connection.DefaultSchema, IncludePasswordEnum.none));
                    // Line breaks and tabs become spaces so the query fits on one line: "select
                    // *\r\n\tfrom t" becomes "select * " after the first replace and then "select
                    // *  from t", with two spaces.
                    sw.WriteLine(res.Command.Replace("\r\n", " ").Replace("\n", " ").Replace("\t", " "));
                    sw.WriteLine();
                    StringBuilder sb = new StringBuilder();
                    foreach (GridColumn col in gridView.Columns)
                    {
                        if (sb.Length > 0)
                            sb.Append("\t");
                        sb.Append(col.FieldName);
                    }
                    sw.WriteLine(sb);
                    sw.Close();
                    ConfirmationForm.Show(Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "Confirmation"), Quest.Toad.Util.Global.GetString(typeof(ToadGridControl), "File {0} saved.", file));
                }
            }
        }

        /// <summary>
        /// Creates the dock manager on first use only, hosted by this control. Layout is suspended
        /// and ISupportInitialize brackets the setup, so the properties are applied as one batch.
        /// </summary>
        private void CreateDockManager()
        {
            if (dockManager == null)
            {
                this.SuspendLayout();
                dockManager = new DockManager();
                ((System.ComponentModel.ISupportInitialize)(dockManager)).BeginInit();
                dockManager.HostContainerControl = (ContainerControl)this;
                dockManager.KeyboardNavigationEnabled = false;
                dockManager.NextWindowNavigationEnabled = false;
                dockManager.AutoHideShowOnMouseHover = Global.Settings.AutoHideShowOnMouseHover;
                dockManager.DockRenderer = new ActiproSoftware.UIStudio.Dock.VisualStudio2005DockRenderer();
                ((System.ComponentModel.ISupportInitialize)(dockManager)).EndInit();

                this.ResumeLayout();
            }
        }
        /// <summary>
        /// The window is keyed by the child control's Name and is docked at once with the given
        /// operation. The dock manager is created first when it does not exist yet.
        /// </summary>
        private ToolWindow CreateToolWindow(Control childControl, string title, DockOperationType dock)
        {
            CreateDockManager();
            ToolWindow newWindow = new ToolWindow(dockManager, childControl.Name, title, -1, childControl);
            newWindow.DockTo(dockManager, dock);
            return newWindow;
        }

        /// <summary>
        /// With separateCardView set, the first click builds a docked child grid named "CardView"
        /// that shares this grid's DataSource, Adapter, Connection and column settings, with its
        /// own view switches and navigator turned off. Focus changes in either view are then
        /// mirrored to the other, and one sync runs at once. Later clicks close the window when it
        /// is visible and activate it otherwise. Without separateCardView, the main view itself
        /// switches to the card view.
        /// </summary>
        private void bbiCardView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (separateCardView)
            {
                if (childCardViewDock == null)
                {
                    childCardControl = new ToadGridControl();
                    childCardControl.Name = "CardView";
                    childCardViewDock = this.CreateToolWindow(childCardControl, Global.GetString(typeof(ToadGridControl), "Card View"), DockOperationType.FloatWhenDragging);
                    childCardControl.AllowCardView = false;
                    childCardControl.AllowGridView = false;
                    childCardControl.ShowNavigatorPanel = SettingOverride.False;
                    childCardControl.SetGridMainView(childCardControl.CardView);
                    childCardControl.Editable = Editable;
                    childCardControl.Connection = Connection;
                    childCardControl.Adapter = Adapter;
                    childCardControl.DataSource = DataSource;
                    childCardControl.ColumnDescriptors = columnDescriptors;
                    childCardControl.ColumnHints = columnHints;
                    childCardControl.CardView.FocusedRowChanged += CardView_FocusedRowChanged;
                    childCardControl.CardView.FocusedColumnChanged += CardView_FocusedColumnChanged;
                    this.gridView.FocusedRowChanged += CardView_FocusedRowChanged;
                    this.gridView.FocusedColumnChanged += CardView_FocusedColumnChanged;
                    CardView_FocusedRowChanged(this.gridView, null);
                }
                else
                    if (childCardViewDock.Visible)
                        childCardViewDock.Close();
                    else
                        childCardViewDock.Activate(true);
            }
            else
                SetGridMainView(this.CardView);
        }

        /// <summary>
        /// Rows are matched through their data source index, because row handles differ between the
        /// two views when the grid is sorted or grouped. Both subscriptions are removed while the
        /// other view's focus is set, so the change does not bounce back, and then they are
        /// attached again. The event args are not used, so a null e is allowed.
        /// </summary>
        void CardView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            //Avoid recursion
            childCardControl.CardView.FocusedRowChanged -= CardView_FocusedRowChanged;
            gridView.FocusedRowChanged -= CardView_FocusedRowChanged;
            if (sender == childCardControl.CardView)
                gridView.FocusedRowHandle = gridView.GetRowHandle(childCardControl.CardView.GetDataSourceRowIndex(childCardControl.CardView.FocusedRowHandle));
            else if (sender == gridView)
            {
                childCardControl.CardView.FocusedRowHandle = childCardControl.CardView.GetRowHandle(gridView.GetDataSourceRowIndex(gridView.FocusedRowHandle));
                ((CardView)childCardControl.CardView).TopLeftCardIndex = ((CardView)childCardControl.CardView).GetVisibleIndex(childCardControl.CardView.FocusedRowHandle);
            }
            childCardControl.CardView.FocusedRowChanged += CardView_FocusedRowChanged;
            gridView.FocusedRowChanged += CardView_FocusedRowChanged;
        }

        /// <summary>
        /// Columns are matched by FieldName. When the other view has no column with that name, or
        /// the sender has no focused column, the focus stays where it is. Handlers are detached for
        /// the same reason as in row sync.
        /// </summary>
        void CardView_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            //Avoid recursion
            childCardControl.CardView.FocusedColumnChanged -= CardView_FocusedColumnChanged;
            gridView.FocusedColumnChanged -= CardView_FocusedColumnChanged;
            GridColumn column;
            if (sender == childCardControl.CardView && childCardControl.CardView.FocusedColumn != null)
            {
                if ((column = gridView.Columns.ColumnByFieldName(childCardControl.CardView.FocusedColumn.FieldName)) != null)
                    gridView.FocusedColumn = column;
            }
            else if (sender == gridView && gridView.FocusedColumn != null)
            {
                if ((column = childCardControl.CardView.Columns.ColumnByFieldName(gridView.FocusedColumn.FieldName)) != null)
                    childCardControl.CardView.FocusedColumn = column;
            }
            childCardControl.CardView.FocusedColumnChanged += CardView_FocusedColumnChanged;
            gridView.FocusedColumnChanged += CardView_FocusedColumnChanged;
        }

        /// <summary>
        /// Runs only for an editable grid with a FastTable source and a non-empty select text.
        /// After the adapter dialog, the grid becomes read-only when the stored adapter settings
        /// say so, when there are none and the global default is read-only, or when there is no
        /// UpdateCommand. Otherwise editing is turned on when an UpdateCommand exists. Without one,
        /// a null commandBuilderError disables editing, an empty one enables it, and any other text
        /// is shown as the message.
        /// </summary>
        private void bbiDefineFilter_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (toadAdapter != null && DataSource is FastTable && !ReadOnlyGrid() && !string.IsNullOrEmpty(toadAdapter.DbDataAdapter.SelectCommand.CommandText))
            {
                DefineAdapterForm.DefineAdapter(toadAdapter, DataSource as FastTable, columnDescriptors);

                CustomAdapter custA = GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter];
                if (((custA != null && custA.ReadOnly) || (custA == null && GridSettings.Instance.DefaultReadOnly)) || toadAdapter.DbDataAdapter.UpdateCommand == null)
                {
                    if (custA != null)
                        custA.ReadOnly = true;
                    // The handler is detached while Checked is set, so bciReadOnly_CheckedChanged
                    // does not run and re-create the adapter; the same pattern is used below.
                    bciReadOnly.CheckedChanged -= new DevExpress.XtraBars.ItemClickEventHandler(bciReadOnly_CheckedChanged);
                    bciReadOnly.Checked = true;
                    bciReadOnly.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(bciReadOnly_CheckedChanged);
                    EditableMessage = Global.GetString(typeof(ToadGridControl), "Editing disabled (Click to enable again)");
                }
                else
                {
                    bciReadOnly.CheckedChanged -= new DevExpress.XtraBars.ItemClickEventHandler(bciReadOnly_CheckedChanged);
                    bciReadOnly.Checked = false;
                    bciReadOnly.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(bciReadOnly_CheckedChanged);
                    if (toadAdapter.DbDataAdapter.UpdateCommand != null)
                        SetEditableCustom();
                    else
                        if (commandBuilderError == null)
                            Editable = false;
                        else
                            if (commandBuilderError.Length == 0)
                                Editable = true;
                            else
                                EditableMessage = commandBuilderError;
                }
            }
        }

        /// <summary>
        /// Stores only choices that differ from the global default. When the default is read-only,
        /// an editable choice is saved and a read-only one without key columns removes the entry,
        /// and the reverse holds when the default is editable. For example, with a read-only
        /// default, unchecking stores an entry with ReadOnly false. Open editors are then closed,
        /// editing is forced when the grid became editable, and the adapter is set up again.
        /// </summary>
        private void bciReadOnly_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            if (toadAdapter != null)
            {
                CustomAdapter custA = GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter];
                if (custA == null)
                    custA = new CustomAdapter();
                custA.ReadOnly = bciReadOnly.Checked;
                if(GridSettings.Instance.DefaultReadOnly)
                {
                    if (custA.ReadOnly)
                    {
                        if ((custA.KeyColumns == null || custA.KeyColumns.Count == 0))
                            GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter] = null;
                    }
                    else
                        GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter] = custA;
                }
                else
                {
                    if (!custA.ReadOnly)
                    {
                        if ((custA.KeyColumns == null || custA.KeyColumns.Count == 0))
                            GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter] = null;
                    }
                    else
                        GridSettings.Instance.AdapterContext[connection, toadAdapter.DbDataAdapter] = custA;
                }

                gridView.CloseEditor();
                if (cardView != null)
                    cardView.CloseEditor();
                if (custA.ReadOnly == false)
                    forceEditing = true;
                initAdapter();
            }
        }

        /// <summary>
        /// Only the focused row gets preview text, namely the focused cell's display text; every
        /// other row gets none.
        /// </summary>
        private void gridView_CalcPreviewText(object sender, CalcPreviewTextEventArgs e)
        {
            if (e.RowHandle == gridView.FocusedRowHandle && gridView.FocusedColumn != null)
                e.PreviewText = gridView.GetRowCellDisplayText(e.RowHandle, gridView.FocusedColumn);
            else
                e.PreviewText = null;
        }

        /// <summary>
        /// The preview field follows the focused column while the preview line is shown. It is
        /// cleared first, so a null focused column leaves no preview field.
        /// </summary>
        private void gridView_FocusedColumnChanged(object sender, EventArgs e)
        {
            if (gridView.OptionsView.ShowPreview)
            {
                gridView.PreviewFieldName = null;
                if (gridView.FocusedColumn != null)
                    gridView.PreviewFieldName = gridView.FocusedColumn.FieldName;
            }
        }

        private void bbiPreviewLine_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Toggles the preview line and mirrors the new state into the button's Down state in
            // the same statement.
            bbiPreviewLine.Down = gridView.OptionsView.ShowPreview = !gridView.OptionsView.ShowPreview;
        }

        /// <summary>
        /// A double click inside an active cell editor is forwarded to the grid's own double-click
        /// handling with null arguments.
        /// </summary>
        private void ActiveEditor_DoubleClick(object sender, EventArgs e)
        {
            InternalDoubleClick(null, null);
        }
	}
}
