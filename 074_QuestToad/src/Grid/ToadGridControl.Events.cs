/*
 * Handles the grid's navigator buttons, keyboard shortcuts and view events: moving the focused
 * row, appending and deleting rows, ending or cancelling edits, and keeping the record-count
 * label, incremental fetching and column widths in step. Navigator clicks and shortcut keys both
 * route into the same navigator helpers, which act on CurrentView and return true to mark the
 * event handled. Appends, edits and deletions are saved at once through persistChanges unless
 * batch updates are on in GridSettings or forceBatch is set. While toadAdapter is still reading,
 * scrolling raises its ReadRows target and adding a row first asks the user to stop the fetch;
 * forceReadAll and checkReadAll track whether reading all rows has already been offered.
 * Connection events finish the cycle: closing asks to abandon an open editor and save pending
 * changes, and a closed connection and its adapter are dropped.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Xml.Schema;
using System.Xml.Serialization;
using Quest.FastData;
using Quest.Toad.Map;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Confirmations = Quest.Toad.Gui.Confirmations;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;
using DevExpress.XtraGrid.Views.Printing;

namespace Quest.Toad.Grid
{
    public partial class ToadGridControl
    {
        /// <summary>
        /// Sends each navigator button to its helper; a click already handled by an earlier
        /// subscriber is skipped. Remove goes to a CustomNavigatorRemoveEvent subscriber when one
        /// is attached, leaving e.Handled to that subscriber; otherwise the built-in delete runs.
        /// Any other button only refocuses the grid and leaves the click unhandled, so the
        /// navigator's own processing still takes place.
        /// </summary>
        private void dataNavigator_ButtonClick(object sender, DevExpress.XtraEditors.NavigatorButtonClickEventArgs e)
        {
            if (e.Handled) return;

            switch (e.Button.ButtonType)
            {
                case DevExpress.XtraEditors.NavigatorButtonType.First:
                    e.Handled = navigatorFirst();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.Last:
                    e.Handled = navigatorLast();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.Prev:
                    e.Handled = navigatorPrev();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.Next:
                    e.Handled = navigatorNext();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.PrevPage:
                    e.Handled = navigatorPrevPage();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.NextPage:
                    e.Handled = navigatorNextPage();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.Append:
                    e.Handled = navigatorAppend();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.EndEdit:
                    e.Handled = navigatorEndEdit();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.CancelEdit:
                    e.Handled = navigatorCancelEdit();
                    break;
                case DevExpress.XtraEditors.NavigatorButtonType.Remove:
                    {
                        CustomNavigatorHandler handler = (CustomNavigatorHandler)Events[CustomNavigatorRemoveEvent];
                        if (handler != null)
                        {
                            handler(this, e);
                        }
                        else
                            e.Handled = navigatorRemove();
                    }
                    break;
                default:
                    gridControl.Focus();
                    e.Handled = false;
                    break;
            }
        }

        private bool navigatorFirst()
        {
            CurrentView.MoveFirst();
            return true;
        }

        /// <summary>
        /// ReadAllRowsCheck runs before the move, so MoveLast lands on whatever rows are loaded
        /// once that check returns.
        /// </summary>
        private bool navigatorLast()
        {
            ReadAllRowsCheck();
            CurrentView.MoveLast();
            return true;
        }

        private bool navigatorPrev()
        {
            CurrentView.MovePrev();
            return true;
        }

        /// <summary>
        /// On the last row of an editable grid that allows inserts, Next appends a new row instead
        /// of moving, so stepping past the end starts a new record.
        /// </summary>
        private bool navigatorNext()
        {
            if (CurrentView.IsLastRow && Editable && AllowInsertRow)
                navigatorAppend();
            else
                CurrentView.MoveNext();
            return true;
        }

        private bool navigatorNextPage()
        {
            CurrentView.MoveNextPage();
            return true;
        }

        private bool navigatorPrevPage()
        {
            CurrentView.MovePrevPage();
            return true;
        }

        private bool navigatorAppend()
        {
            return AddNewRow();
        }

        /// <summary>
        /// Adds a row to the current view and opens the editor on its first visible column; it
        /// returns true on every path, even when no row is added. Order: commit the open editor and
        /// focused FastRow, stop if the focused row is still blank, save earlier changes in
        /// immediate mode, stop an active fetch with the user's consent, then add the row and fill
        /// column defaults.
        /// </summary>
        public bool AddNewRow()
        {
            ColumnView gridView = CurrentView;
            if (gridView != null)
            {
                // Closing the editor and ending the FastRow edit commits the value being typed, so
                // the blank-row test below sees it.
                gridView.CloseEditor();
                FastRow row = gridView.GetRow(gridView.FocusedRowHandle) as FastRow;
                if (row != null)
                    row.EndEdit();
            }

            // A focused row whose cells are all null, DBNull, SQL null or, where the connection
            // treats empty strings as null, empty strings counts as blank, and the method returns
            // without adding another row. Example: a row holding "" in a text column and DBNull
            // elsewhere is blank on such a connection, but not on one where EmptyStringIsNull is
            // false.
            if (CurrentView.IsValidRowHandle(CurrentView.FocusedRowHandle))
            {
                bool isEmpty = true;
                foreach (GridColumn col in CurrentView.Columns)
                {
                    object value = CurrentView.GetFocusedRowCellValue(col);
                    if (value != null && !(value is DBNull))
                    {
                        INullable nullable = value as INullable;
                        if (nullable != null && nullable.IsNull)
                            continue;
                        if (Connection != null && Connection.Capabilities.EmptyStringIsNull)
                            if (value is string && string.Empty.Equals(value))
                                continue;
                        isEmpty = false;
                        break;
                    }
                }
                if (isEmpty)
                    return true;
            }

            // In immediate-save mode, a failed save of earlier changes stops the append, which
            // still reports true.
            if (!GridSettings.Instance.BatchGridUpdates && !forceBatch && !persistChanges(true))
                return true;

            // A row can't be added while the adapter is reading or a read-all is pending. Yes
            // cancels the fetch and clears forceReadAll, No abandons the append, and Cancel (or
            // any other result) falls through and adds the row without stopping anything.
            if (toadAdapter != null && toadAdapter.IsAlive || forceReadAll)
            {
                DialogResult dlgr = Confirmations.ConfirmationForm.Show(Confirmations.Confirmations.CancelOnAdd,
                    Confirmations.ConfirmationButtons.YesNoCancel,
                    Global.GetString(typeof(ToadGridControl), "Confirmation"),
                    Global.GetString(typeof(ToadGridControl), "Need to stop reading more rows before adding new rows. Ok to not read more rows?"));

                switch (dlgr)
                {
                    case DialogResult.Yes:
                        if (toadAdapter != null)
                            toadAdapter.Cancel();
                        forceReadAll = false;
                        break;

                    case DialogResult.No:
                        return true;
                }
            }

            // gridView here is the local copy of CurrentView taken at entry. Defaults are filled
            // only when it is the main grid view (this.gridView), bound to a FastTable, with
            // column descriptors present.
            if (gridView != null)
            {
                gridView.AddNewRow();
                FastTable table = DataSource as FastTable;
                if (gridView == this.gridView && columnDescriptors != null && table != null)
                {
                    int ordinal;
                    FastRow focusedRow = gridView.GetRow(gridView.FocusedRowHandle) as FastRow;
                    if (focusedRow != null)
                    {
                        foreach (ITrl descriptor in columnDescriptors)
                        {
                            // Descriptors are matched to table columns by name; one with no
                            // matching column (ordinal -1) or that is not an ITrlColumn is
                            // skipped.
                            ordinal = table.Columns.IndexOf(descriptor.Name);
                            if (ordinal >= 0)
                            {
                                ITrlColumn columnDescriptor = descriptor as ITrlColumn;
                                if (columnDescriptor != null)
                                {
                                    object defaultValue = columnDescriptor.DefaultValue;
                                    // Null defaults and IGeneratedValue defaults are skipped. A
                                    // default the column rejects on assignment is swallowed, so
                                    // one bad default stops neither the others nor the append.
                                    if (defaultValue != null && !(defaultValue is IGeneratedValue))
                                    {
                                        try
                                        {
                                            focusedRow[ordinal] = defaultValue;
                                        }
                                        catch
                                        {
                                            // ignore...
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Focus moves to the grid and to visible column 0, and the editor opens so the user
            // can type into the new row at once.
            gridControl.Focus();
            CurrentView.FocusedColumn = CurrentView.GetVisibleColumn(0);
            CurrentView.ShowEditor();
            return true;
        }

        /// <summary>
        /// Posts the focused row's edit, then saves it in immediate-save mode; the save result is
        /// ignored and the method reports handled either way.
        /// </summary>
        private bool navigatorEndEdit()
        {
            postCurrentRowChanges();
            if (!GridSettings.Instance.BatchGridUpdates && !forceBatch)
                persistChanges(true);
            gridControl.Focus();
            return true;
        }

        private bool navigatorCancelEdit()
        {
            cancelCurrentRowChanges();
            gridControl.Focus();
            return true;
        }

        private bool navigatorRemove()
        {
            return DeleteSelectedRows();
        }

        /// <summary>
        /// Deletes the rows selected in the main view (the gridView field cast to GridView, not
        /// CurrentView) after optional confirmation, then restores focus and refreshes the record
        /// count. Returns true except when the user confirmed but GetSelectedRows returned null.
        /// </summary>
        public bool DeleteSelectedRows()
        {
            int[] rows = ((GridView)gridView).GetSelectedRows();

            // CancelUpdateCurrentRow discards the focused row's uncommitted edits before
            // UpdateCurrentRow, so the deletion works on committed data.
            CurrentView.CancelUpdateCurrentRow();
            CurrentView.UpdateCurrentRow();
            // With nothing selected, or only one selected handle that is not valid, it reports
            // true without asking.
            if (rows != null && (rows.Length == 0 || (rows.Length == 1 && !((GridView)gridView).IsValidRowHandle(rows[0]))))
                return true;

            bool result = true;
            if (ConfirmRowDeletion(rows != null && rows.Length > 1))
            {
                if (rows != null && rows.Length > 0)
                {
                    // Rows are removed through the DataSource as an IList; any other kind of data
                    // source is left as it is. For a FastTable the removals are wrapped in
                    // BeginLoadData and EndLoadData.
                    IList collection = DataSource as IList;
                    if (collection != null)
                    {
                        FastTable fastTable = collection as FastTable;
                        if (fastTable != null)
                            fastTable.BeginLoadData();
                        try
                        {
                            // Handles are turned into row objects before any removal, because
                            // handles are positions that can shift once rows leave the list.
                            List<object> list = new List<object>();
                            foreach (int handle in rows)
                                if (((GridView)gridView).IsValidRowHandle(handle))
                                    list.Add(((GridView)gridView).GetRow(handle));
                            if (list.Count > 0)
                            {
                                foreach (object row in list)
                                {
                                    collection.Remove(row);
                                }
                                // In immediate-save mode the removals are saved at once by passing
                                // the collection to persistChanges.
                                if (!GridSettings.Instance.BatchGridUpdates && !forceBatch)
                                    persistChanges(collection, false);
                            }
                        }
                        finally
                        {
                            // The focused handle is read before the refresh and restored only if
                            // still valid. For example, after deleting the last rows the old
                            // handle can point past the end, and focus then stays where the view
                            // puts it. BeginUpdate and EndUpdate make the refresh repaint once.
                            int handle = ((GridView)gridView).FocusedRowHandle;
                            if (fastTable != null)
                                fastTable.EndLoadData();
                            ((GridView)gridView).BeginUpdate();
                            ((GridView)gridView).RefreshData();
                            if (((GridView)gridView).IsValidRowHandle(handle))
                                ((GridView)gridView).FocusedRowHandle = handle;
                            ((GridView)gridView).EndUpdate();
                        }
                    }
                    result = true;
                }
                else
                    result = false;
            }
            // Calling listChanged with null arguments skips its schema-change filter, so update
            // availability and the record count are recomputed after the delete.
            gridControl.Focus();
            listChanged(null, null);
            return result;
        }

        /// <summary>
        /// Shortcuts are tested in the order listed and the first match runs its navigator helper.
        /// Append and remove need Editable plus AllowInsertRow or AllowDeleteRow; end and cancel
        /// edit need Editable. e.Handled starts true and is reset only when nothing matches, so
        /// other keys reach the grid's own handling.
        /// </summary>
        private void gridControl_KeyDown(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            if (firstShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorFirst();
            }
            else if (lastShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorLast();
            }
            else if (prevPageShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorPrevPage();
            }
            else if (nextPageShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorNextPage();
            }
            else if (prevShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorPrev();
            }
            else if (nextShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorNext();
            }
            else if (Editable && AllowInsertRow && appendShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorAppend();
            }
            else if (Editable && AllowDeleteRow && removeShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorRemove();
            }
            else if (Editable && endEditShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorEndEdit();
            }
            else if (Editable && cancelEditShortcut.CheckKey(Shortcuts.Scope.Global, e))
            {
                navigatorCancelEdit();
            }
            else
                e.Handled = false;
        }

        #region IRepositoryHolder Members

        /// <summary>
        /// Removing the handler before adding it keeps one subscription per item, even when the
        /// same repository item is registered more than once.
        /// </summary>
        public void RegisterRepository(RepositoryItem item)
        {
            item.KeyDown -= new KeyEventHandler(repositoryItem_KeyDown);
            item.KeyDown += new KeyEventHandler(repositoryItem_KeyDown);
        }

        /// <summary>
        /// Ctrl+Enter inside an in-cell editor commits the row like the navigator's End Edit. The
        /// modifiers must be exactly Control, so Ctrl+Shift+Enter is not caught here.
        /// </summary>
        private void repositoryItem_KeyDown(object sender, KeyEventArgs e)
        {
            if(e.Modifiers == Keys.Control && (e.KeyData & Keys.Return) == Keys.Return)
            {
                navigatorEndEdit();
                e.Handled = true;
            }
        }

        #endregion

        public RepositoryGenerator RepositoryGenerator
        {
            get { return repositoryGenerator; }
        }

        public bool ConfirmationRowDeletion
        {
            get { return confirmationRowDeletion; }
            set { confirmationRowDeletion = value; }
        }


        /// <summary>
        /// Asks only when ConfirmationRowDeletion is on; the plural flag adds "s" to "record" in
        /// the prompt. Only Yes confirms; No and Cancel both decline, and a disabled prompt always
        /// confirms.
        /// </summary>
        private bool ConfirmRowDeletion(bool plural)
        {
            if (ConfirmationRowDeletion)
            {
                string s = "";
                if (plural)
                    s = "s";
                DialogResult result = Confirmations.ConfirmationForm.Show(Confirmations.Confirmations.GridRemoveRow,
                    Confirmations.ConfirmationButtons.YesNoCancel,
                    System.Drawing.SystemIcons.Question,
                    Global.GetString(typeof(ToadGridControl), "Toad"),
                    Global.GetString(typeof(ToadGridControl), "Delete the selected record{0}?", s));
                return result == DialogResult.Yes;
            }
            else
                return true;
        }

        /// <summary>
        /// A change of focused row refreshes the record count and update availability, then runs
        /// the focused-column handler, so both follow the new row.
        /// </summary>
        private void gridView_FocusedRowChanged(object sender, EventArgs e)
        {
            listChanged(null, null);
            gridView_FocusedColumnChanged(sender, e);
        }

        /// <summary>
        /// Schema-only notifications (property descriptor added, deleted or changed) are ignored.
        /// Any other list change, or a direct call with null args, refreshes
        /// ChangeAvailableForUpdate when editable and then the record count.
        /// </summary>
        private void listChanged(object sender, ListChangedEventArgs args)
        {
            if (args != null)
            {
                switch (args.ListChangedType)
                {
                    case ListChangedType.PropertyDescriptorAdded:
                    case ListChangedType.PropertyDescriptorDeleted:
                    case ListChangedType.PropertyDescriptorChanged:
                        return;
                }
            }

            if (Editable)
                ChangeAvailableForUpdate();

            updateRecordCount();
        }

        /// <summary>
        /// Event-signature overload that queues the real update through Global.BeginInvoke instead
        /// of running it inside the event.
        /// </summary>
        private void updateRecordCount(object sender, EventArgs args)
        {
            Global.BeginInvoke(new System.Windows.Forms.MethodInvoker(updateRecordCount));
        }

        /// <summary>
        /// Builds the record-count label from the focused row and a count. The row shown is the
        /// focused handle plus one, and any negative result or exception gives 0. Example: handle 4
        /// shows row 5, and handle -1 shows 0.
        /// </summary>
        private void updateRecordCount()
        {
            int row;
            try
            {
                if (CurrentView != null)
                    row = CurrentView.FocusedRowHandle + 1;
                else
                    row = 0;
                if (row < 0)
                    row = 0;
            }
            catch
            {
                row = 0;
            }

            int count = 0;
            if (CurrentView != null && CurrentView.DataSource is System.Collections.ICollection)
                count = ((System.Collections.ICollection)CurrentView.DataSource).Count;

            // Three cases. While rows are still being read or a read-all is pending, the label
            // marks that more rows exist, using the filtered DataRowCount when a filter is active
            // or checkReadAll is set. After reading, a filter that hides rows shows the visible
            // count of the total, for example 12 of 300. Otherwise it shows the plain source
            // count.
            if (toadAdapter != null && toadAdapter.IsAlive || forceReadAll)
            {
                if (((CurrentView != null && CurrentView.ActiveFilterEnabled && !CurrentView.ActiveFilter.IsEmpty) || checkReadAll != null))
                    lblRecordCount.Text = string.Format(fmtRecordCount, row, CurrentView.DataRowCount, "(more available)");
                else
                    lblRecordCount.Text = string.Format(fmtRecordCount, row, count, fmtMoreAvailable);
            }
            else if ((CurrentView != null && CurrentView.ActiveFilterEnabled && !CurrentView.ActiveFilter.IsEmpty && count != CurrentView.DataRowCount))
                lblRecordCount.Text = string.Format(fmtRecordCount, row, CurrentView.DataRowCount, " of " + count.ToString());
            else
                lblRecordCount.Text = string.Format(fmtRecordCount, row, count, string.Empty);

            // Each count update also drives automatic column sizing, since newly arrived rows may
            // need wider columns.
            AutoBestFitUpdate();
        }

        /// <summary>
        /// Rows visible at once, taken from the card view when it is the default view and otherwise
        /// from the grid view.
        /// </summary>
        public int ObservableRows
        {
            get
            {
                if (gridControl.DefaultView == cardView && cardView != null)
                    return cardView.ObserableRows;
                return gridView.ObservableRows;
            }
        }

        /// <summary>
        /// While the adapter is reading, scrolling raises its ReadRows target to the top index plus
        /// a screenful plus InitialQueryFetch, capped at 100. Example: top row 200, 30 visible,
        /// InitialQueryFetch 500 gives 330. The target is only raised, never lowered, and a
        /// negative ReadRows is left alone.
        /// </summary>
        private void gridView_TopRowChanged(object sender, EventArgs e)
        {
            if (toadAdapter != null && toadAdapter.IsAlive)
            {
                int topRow = gridView.TopRowIndex + ObservableRows + Math.Min(Global.Settings.InitialQueryFetch, 100);
                if (toadAdapter.ReadRows >= 0 && topRow > toadAdapter.ReadRows)
                {
                    toadAdapter.ReadRows = topRow;
                }
            }
            else if (forceReadAll && checkReadAll == null)
            {
                // With no live adapter but forceReadAll set and no earlier answer, scrolling near
                // the end of the loaded rows asks once whether to read all rows. checkReadAll is
                // set whatever the answer, so the question is not repeated.
                int topRow = gridView.TopRowIndex + ObservableRows + Math.Min(Global.Settings.InitialQueryFetch, 100);
                if (topRow > gridView.RowCount)
                {
                    if (Confirmations.ConfirmationForm.Show(Confirmations.Confirmations.ReadAllOnSort,
                        Confirmations.ConfirmationButtons.YesNo,
                        Global.GetString(typeof(ToadGridControl), "Read all rows"),
                        Global.GetString(typeof(ToadGridControl), "Do you want to read all rows for the current query?")) == DialogResult.Yes)
                    {
                        readAllRows();
                    }
                    checkReadAll = true;
                }
            }
        }

        /// <summary>
        /// Card view version of gridView_TopRowChanged, with the top-left card index taking the
        /// place of the top row index.
        /// </summary>
        private void cardView_TopLeftCardChanged(object sender, EventArgs e)
        {
            if (toadAdapter != null && toadAdapter.IsAlive)
            {
                int topCard = cardView.TopLeftCardIndex + ObservableRows + Math.Min(Global.Settings.InitialQueryFetch, 100);
                if (toadAdapter.ReadRows >= 0 && topCard > toadAdapter.ReadRows)
                {
                    toadAdapter.ReadRows = topCard;
                }
            }
            else if (forceReadAll && checkReadAll == null)
            {
                int topCard = cardView.TopLeftCardIndex + ObservableRows + Math.Min(Global.Settings.InitialQueryFetch, 100);
                if (topCard > cardView.RowCount)
                {
                    if (Confirmations.ConfirmationForm.Show(Confirmations.Confirmations.ReadAllOnSort,
                        Confirmations.ConfirmationButtons.YesNo,
                        Global.GetString(typeof(ToadGridControl), "Read all rows"),
                        Global.GetString(typeof(ToadGridControl), "Do you want to read all rows for the current query?")) == DialogResult.Yes)
                    {
                        readAllRows();
                    }
                    checkReadAll = true;
                }
            }
        }

        private void readAllItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            readAllRows();
        }

        /// <summary>
        /// Subscribers to ReadAllRowsEvent can cancel the read; externalException is cleared before
        /// they run. If not cancelled, ReadRows becomes -1, a value the scrolling handlers never
        /// raise, and ForceReadAll is cleared. Without an adapter nothing changes.
        /// </summary>
        private void readAllRows()
        {
            CancelEventHandler handler = (CancelEventHandler)Events[ReadAllRowsEvent];
            if (handler != null)
            {
                externalException = null;
                CancelEventArgs args = new CancelEventArgs();
                handler(this, args);
                if (args.Cancel)
                    return;
            }

            if (toadAdapter != null)
            {
                toadAdapter.ReadRows = -1;
                ForceReadAll = false;
            }
        }

        private void currentView_ColumnFilterChanged(object sender, EventArgs e)
        {
            updateRecordCount();
        }

        /// <summary>
        /// When the visible row count changes, the adapter's non-negative target is kept at least
        /// one row beyond a screenful, e.g. ReadRows 20 with 25 visible becomes 26. The navigator's
        /// page step is then resized.
        /// </summary>
        private void ChangedObservableRows(object sender, EventArgs e)
        {
            if (toadAdapter != null && toadAdapter.ReadRows >= 0 && toadAdapter.ReadRows <= ObservableRows)
                toadAdapter.ReadRows = ObservableRows + 1;
            updatePageRecordCount();
        }

        /// <summary>
        /// The page step is two less than the visible rows, e.g. 30 visible rows give a step of 28.
        /// </summary>
        private void updatePageRecordCount()
        {
            dataNavigator.Buttons.PageRecordCount = ObservableRows - 2;
        }

        /// <summary>
        /// Best fit runs only at runtime, only for the grid view, and only when AutoBestFit is
        /// forced on or left to a user setting that is on. autoBestFitLastRows keeps the row count
        /// last fitted, so fitting repeats only when more rows arrive. -2 marks that
        /// BestFitMaxRowCount was exceeded, and the &gt;= -1 test then stops any further fitting.
        /// </summary>
        private void AutoBestFitUpdate()
        {
            if (Global.InDesignMode)
                return;

            if (gridControl.DefaultView != gridView)
                return;

            if (AutoBestFit == SettingOverride.True ||
                AutoBestFit == SettingOverride.UserDefined && GridSettings.Instance.AutoBestFit)
            {
                if (autoBestFitLastRows >= -1 && autoBestFitLastRows < gridView.DataRowCount && gridView.IsVisible)
                {
                    if (gridView.BestFitMaxRowCount > 0 && (gridView.BestFitMaxRowCount < gridView.DataRowCount))
                        autoBestFitLastRows = -2;
                    else
                        autoBestFitLastRows = gridView.DataRowCount;
                    BestFitColumns();
                }
            }
        }

        /// <summary>
        /// Best-fits every column, then, if the total width exceeds the column panel minus the
        /// indicator, shrinks only the columns wider than 250 pixels. Binary columns (SqlBinary or
        /// byte[]) are fitted with BestFitMaxRowCount briefly set to 0, which is restored
        /// afterwards, and are never shrunk.
        /// </summary>
        private void BestFitColumns()
        {
            GridViewInfo gridViewInfo = gridView.GetViewInfo() as GridViewInfo;

            int width = gridViewInfo.ViewRects.ColumnPanel.Width - gridViewInfo.ViewRects.IndicatorWidth;
            int minWidthPerColumn = 250;
            int currentWidth = 0;
            int currentTailWidth = 0;
            List<GridColumn> widerColumns = new List<GridColumn>();

            gridView.BeginUpdate();
            try
            {
                foreach (GridColumn column in gridView.Columns)
                {
                    if (column.ColumnType == typeof(SqlBinary) || column.ColumnType == typeof(byte[]))
                    {
                        int old = gridView.BestFitMaxRowCount;
                        gridView.BestFitMaxRowCount = 0;

                        column.BestFit();
                        gridView.BestFitMaxRowCount = old;
                    }
                    else
                    {
                        column.BestFit();

                        if (column.Width > minWidthPerColumn)
                        {
                            widerColumns.Add(column);
                            currentTailWidth += column.Width;
                        }
                    }
                    currentWidth += column.Width;
                }

                if (currentWidth > width)
                {
                    // Each wide column keeps 250 pixels and shares the space left over in
                    // proportion to its fitted width. Example: panel 1000, narrow columns 300,
                    // wide columns 600 and 400 (tail 1000, total 1300): newWidth = 1000 - (300 +
                    // 500) = 200, giving 250 + 120 = 370 and 250 + 80 = 330. If no space is left,
                    // each drops to 250.
                    int newWidth = width - (currentWidth - currentTailWidth + (minWidthPerColumn * widerColumns.Count));

                    foreach (GridColumn column in widerColumns)
                    {
                        column.Width = (newWidth > 0 ? (minWidthPerColumn + (int)(newWidth / (currentTailWidth / (float)column.Width))) : minWidthPerColumn);
                    }
                }
            }
            finally
            {
                gridView.EndUpdate();
            }
        }

        /// <summary>
        /// Uses only the first line of the source exception's message as the cell error text,
        /// cutting at the first carriage return. Other exception types keep the default text.
        /// </summary>
        private void gridView_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            if (e.Exception is DevExpress.XtraEditors.Controls.EditorValueException)
            {
                DevExpress.XtraEditors.Controls.EditorValueException exception = (DevExpress.XtraEditors.Controls.EditorValueException)e.Exception;
                string error = exception.SourceException.Message;
                int pos = error.IndexOf("\r");
                if (pos > -1)
                    error = error.Substring(0, pos);

                e.ErrorText = error;
            }
        }

        /// <summary>
        /// The connection converts an edited value to the form the grid keeps for the column type.
        /// The cell is written again only when a different object comes back; the same reference
        /// means the value needs no change.
        /// </summary>
        private void gridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (Connection != null)
            {
                object newValue = connection.ConvertObjectForGrid(e.Column.ColumnType, e.Value);
                if (!ReferenceEquals(newValue, e.Value))
                    gridView.SetRowCellValue(e.RowHandle, e.Column, newValue);
            }
        }

        /// <summary>
        /// Card view version of gridView_CellValueChanged, writing the converted value back through
        /// cardView.
        /// </summary>
        private void cardView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            if (Connection != null)
            {
                object newValue = connection.ConvertObjectForGrid(e.Column.ColumnType, e.Value);
                if (!ReferenceEquals(newValue, e.Value))
                    cardView.SetRowCellValue(e.RowHandle, e.Column, newValue);
            }
        }

        /// <summary>
        /// Runs at runtime only. The preview button and the view's ShowPreview both follow the
        /// global preview setting, limited by AllowPreview. Settings and right-click actions are
        /// then applied, and each data controller receives the rows-keeper-on-refresh flag.
        /// </summary>
        private void ToadGridControl_Load(object sender, EventArgs e)
        {
            if (!Global.InDesignMode)
            {
                bbiPreviewLine.Down = gridView.OptionsView.ShowPreview = GridSettings.Instance.PreviewEnabled && AllowPreview;
                updateSettings();
                SetRightClickMenuActions();

                ((ToadGridView.ToadDataController)gridView.DataController).UseRowsKeeperOnRefresh = useRowsKeeperOnDataSourceRefresh;
                if (cardView != null)
                {
                    ((ToadCardView.ToadDataController)cardView.DataController).UseRowsKeeperOnRefresh = useRowsKeeperOnDataSourceRefresh;
                }
            }
        }

        /// <summary>
        /// Each right-click action stays allowed only if it was already allowed and the map
        /// resolver has the matching Action entry for the connection's database type. These checks
        /// can only turn actions off, and with no connection nothing changes.
        /// </summary>
        private void SetRightClickMenuActions()
        {
            if (Connection != null)
            {
                AllowOpenInTableBrowser = MapResolver.CheckEntryBasedOnDBType(Connection.Type, "Action" + MapResolver.NODE_SEPARATOR + "MasterDetail" + MapResolver.ARC_SEPARATOR + "MasterDetail") && AllowOpenInTableBrowser;

                AllowOpenInReportDesigner = MapResolver.CheckEntryBasedOnDBType(Connection.Type, "Action" + MapResolver.NODE_SEPARATOR + "DataReport" + MapResolver.ARC_SEPARATOR + "DataReport") && AllowOpenInReportDesigner;

                AllowOpenInPivotGrid = MapResolver.CheckEntryBasedOnDBType(Connection.Type, "Action" + MapResolver.NODE_SEPARATOR + "PivotGrid" + MapResolver.ARC_SEPARATOR + "PivotGrid") && AllowOpenInPivotGrid;

                AllowOpenAsChart = MapResolver.CheckEntryBasedOnDBType(Connection.Type, "Action" + MapResolver.NODE_SEPARATOR + "DataReport" + MapResolver.ARC_SEPARATOR + "DataReport") && AllowOpenAsChart;
            }
        }

        #region ISettingsEventSink Members

        public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
        {
        }

        public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
        {
        }

        /// <summary>
        /// Reacts only to this grid's own connection. An open editor in an editable grid needs a
        /// Yes to be hidden, which drops its content; any other answer vetoes the close. Pending
        /// changes must then save, or the close is vetoed as well. The save is tried even after the
        /// editor prompt has vetoed.
        /// </summary>
        public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
        {
            if (Connection == e.Connection && Connection != null)
            {
                if (gridControl.DefaultView.ActiveEditor != null && Editable)
                {
                    if (Confirmations.ConfirmationForm.Show(Confirmations.Confirmations.AbortEdit,
                        Confirmations.ConfirmationButtons.YesNoCancel,
                        Global.GetString(typeof(ToadGridControl), "Active editor"),
                        Global.GetString(typeof(ToadGridControl), "You have an active editor in a grid for this connection.\nDisconnecting will lose the new contents.\nDo you want to continue?")) == DialogResult.Yes)
                    {
                        gridControl.DefaultView.HideEditor();
                    }
                    else
                    {
                        e.CanClose = false;
                    }
                }
                if (changesAvailable && !persistChanges(true))
                    e.CanClose = false;
            }
        }

        /// <summary>
        /// After a close, the grid drops the matching connection and any adapter bound to it.
        /// </summary>
        public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
        {
            if (Connection == e.Connection)
                Connection = null;
            if (toadAdapter != null && toadAdapter.Connection == e.Connection)
                Adapter = null;
        }

        public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs args)
        {
        }
        #endregion

        /// <summary>
        /// The left-button click count is kept so gridView_ShowingEditor can tell a single click
        /// from a double click.
        /// </summary>
        private void gridView_MouseDown(object sender, MouseEventArgs e)
        {
            mouseDown = true;
            if (e.Button == MouseButtons.Left)
            {
                clickCount = e.Clicks;
            }
        }

        /// <summary>
        /// If selecting is set when the mouse is released, timerUpdateSummary starts; the flag is
        /// then cleared.
        /// </summary>
        private void gridView_MouseUp(object sender, MouseEventArgs e)
        {
            mouseDown = false;
            if (selecting)
                timerUpdateSummary.Start();
            selecting = false;
        }

        private void gridView_ShowingEditor(object sender, CancelEventArgs e)
        {
            // The editor opens when the opening is keyboard-initiated (clickCount -1), when
            // single-click editing is forced or enabled in settings, or on a double click.
            bool enterEdit = clickCount == -1 || ForceSingleClickEditing || GridSettings.Instance.ShowEditorOnSingleClick || (!GridSettings.Instance.ShowEditorOnSingleClick && clickCount > 1);

            ColumnView gridView = sender as ColumnView;

            if (gridView != null && gridView.FocusedColumn != null)
            {
                if (gridView.FocusedColumn.ColumnEdit != null)
                {
                    FastColumn fc = null;
                    FastTable ft = gridView.DataSource as FastTable;
                    // Despite its name, isReadOnly holds whether editing is allowed: it starts as
                    // editable and is cleared by a read-only FastColumn or, below, a read-only
                    // column descriptor. The editor's ReadOnly is set to its negation.
                    bool isReadOnly = editable;
                    if (ft != null)
                    {
                        fc = ft.Columns[gridView.FocusedColumn.FieldName];
                        if (fc != null)
                            isReadOnly &= !fc.ReadOnly;
                        if (columnDescriptors != null)
                        {
                            foreach (ITrl descriptor in columnDescriptors)
                            {
                                if (descriptor.Name == gridView.FocusedColumn.FieldName)
                                {
                                    ITrlColumn columnDescriptor = descriptor as ITrlColumn;
                                    if (columnDescriptor == null) break;

                                    FastRow focusedRow = CurrentView.GetRow(CurrentView.FocusedRowHandle) as FastRow;
                                    // A read-only column descriptor applies only to rows that are
                                    // not newly added, so an added row can still fill that column.
                                    if (focusedRow != null && focusedRow.RowState != FastRowState.Added)
                                    {
                                        isReadOnly &= !columnDescriptor.ReadOnly;
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    // A popup container whose first control is an IGridPopupEditor gets the
                    // read-only flag on that control. Other popup containers and ordinary editors
                    // get it on the repository item, unless the generator forces the item
                    // editable; then only the FastColumn's own ReadOnly counts, and false is used
                    // when there is no FastColumn.
                    DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit itemPopupContainerEdit = gridView.FocusedColumn.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit;

                    if (itemPopupContainerEdit != null && itemPopupContainerEdit.PopupControl != null && itemPopupContainerEdit.PopupControl.Controls.Count > 0)
                    {
                        IGridPopupEditor gridPopupEditor = itemPopupContainerEdit.PopupControl.Controls[0] as IGridPopupEditor;
                        if (gridPopupEditor != null)
                        {
                            gridPopupEditor.ReadOnly = !isReadOnly;
                        }
                        else
                        {
                            gridView.FocusedColumn.ColumnEdit.ReadOnly = !isReadOnly;
                        }
                    }
                    else if (!repositoryGenerator.ForceEditable(gridView.FocusedColumn.ColumnEdit))
                    {
                        gridView.FocusedColumn.ColumnEdit.ReadOnly = !isReadOnly;
                    }
                    else
                    {
                        gridView.FocusedColumn.ColumnEdit.ReadOnly = fc != null ? fc.ReadOnly : false;
                    }
                }
                else if (!editable)
                {
                    // A column with no repository editor never opens in a grid that is not
                    // editable.
                    enterEdit = false;
                }
            }
            // Once the editor opens, clickCount returns to -1, so the next opening counts as
            // keyboard-initiated until the next mouse press.
            e.Cancel = !enterEdit;
            if (!e.Cancel)
            {
                clickCount = -1;
            }
        }

        /// <summary>
        /// Any key press marks the next editor opening as keyboard-initiated, so typing opens the
        /// editor whatever the click setting.
        /// </summary>
        private void gridView_KeyDown(object sender, KeyEventArgs e)
        {
            clickCount = -1;
        }
    }
}
