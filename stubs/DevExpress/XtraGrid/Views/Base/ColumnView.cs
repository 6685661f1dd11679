// Stand-in for DevExpress: a view that shows a data source's rows in columns. Row handles are the
// positions of the visible rows (after filter and sort); the data controller maps them to the list.
// This part holds the data, columns, focus, selection, sort, filter and editing; ColumnView.Grid.cs
// shows it in the grid control's WinForms DataGridView.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class ColumnView : BaseView
    {
        BaseGridController controller;
        GridColumnCollection columns;
        int focusedRow = GridControl.InvalidRowHandle;
        GridColumn focusedColumn;
        int sortLock;
        bool activeFilterEnabled = true;
        readonly Dictionary<KeyValuePair<object, GridColumn>, object> unboundValues = new Dictionary<KeyValuePair<object, GridColumn>, object>();
        readonly Dictionary<GridColumn, string> columnErrors = new Dictionary<GridColumn, string>();

        protected ColumnView()
        {
            ActiveFilter = new ViewFilter(this);
            SortInfo = new GridColumnSortInfoCollection(this);
            foreach (ViewBaseOptions o in new ViewBaseOptions[] { OptionsBehavior, OptionsView, OptionsSelection, OptionsCustomization })
                o.Changed += (s, e) => ApplyOptions();
        }

        public BaseGridController DataController
        {
            get
            {
                if (controller == null)
                {
                    controller = CreateDataController();
                    controller.Refreshed += (s, e) => OnDataRefreshed();
                    controller.RowFilter = FilterRow;
                }
                return controller;
            }
        }
        protected virtual BaseGridController CreateDataController() => new CurrencyDataController();

        public GridColumnCollection Columns => columns ?? (columns = CreateColumnCollection());
        protected virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);
        protected internal virtual GridColumn CreateColumn() => new GridColumn();

        public ViewOptionsBehavior OptionsBehavior { get; } = new ViewOptionsBehavior();
        public ViewOptionsView OptionsView { get; } = new ViewOptionsView();
        public ViewOptionsSelection OptionsSelection { get; } = new ViewOptionsSelection();
        public ViewOptionsCustomization OptionsCustomization { get; } = new ViewOptionsCustomization();
        public ViewOptionsFilter OptionsFilter { get; } = new ViewOptionsFilter();
        public ViewOptionsMenu OptionsMenu { get; } = new ViewOptionsMenu();
        public ViewOptionsDetail OptionsDetail { get; } = new ViewOptionsDetail();
        public ViewOptionsNavigation OptionsNavigation { get; } = new ViewOptionsNavigation();
        public ViewOptionsFind OptionsFind { get; } = new ViewOptionsFind();
        public ViewOptionsLayout OptionsLayout { get; } = new ViewOptionsLayout();
        public ViewOptionsHint OptionsHint { get; } = new ViewOptionsHint();
        public ViewOptionsPrint OptionsPrint { get; } = new ViewOptionsPrint();
        public object Images { get; set; }
        public bool Editable => OptionsBehavior.Editable && !OptionsBehavior.ReadOnly;

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;
        public event EventHandler HiddenEditor;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidValueExceptionEventHandler InvalidValueException;
        public event ValidateRowEventHandler ValidateRow;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event RowFilterEventHandler CustomRowFilter;
        public event EventHandler ColumnFilterChanged;
        public event EventHandler RowCountChanged;
        public event EventHandler StartSorting;
        public event EventHandler EndSorting;

        #region data source and rows
        public object DataSource => DataController.DataSource;

        internal void SetDataSource(object dataSource, string dataMember)
        {
            focusedRow = GridControl.InvalidRowHandle;
            unboundValues.Clear();
            DataController.SetDataSource(dataSource, dataMember);
            // While the designer code builds the view (BeginInit), its own columns may still follow.
            if (Columns.Count == 0 && dataSource != null && !IsLoading) PopulateColumns();
            RaiseDataSourceChanged();
            LayoutChanged();
        }

        protected virtual Controls.FindControl CreateFindPanel(object findPanelProperties) => new Controls.FindControl(this, findPanelProperties);

        /// <summary>A view given a data source but no columns while it was built shows the source's columns.</summary>
        protected override void OnEndInit()
        {
            if (Columns.Count == 0 && DataSource != null) PopulateColumns();
        }

        public override void PopulateColumns()
        {
            BeginUpdate();
            try
            {
                Columns.Clear();
                foreach (PropertyDescriptor p in DataController.Columns)
                {
                    if (!p.IsBrowsable || typeof(IList).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(byte[])) continue;
                    GridColumn c = CreateColumn();
                    c.FieldName = p.Name;
                    c.Name = "col" + p.Name;
                    c.RawVisibleIndex = Columns.Count;
                    Columns.Add(c);
                }
            }
            finally { EndUpdate(); }
        }

        public override void RefreshData() { DataController.RefreshData(); }
        public void RefreshRow(int rowHandle) { InvalidateRow(rowHandle); }

        public override int RowCount => DataController.VisibleCount;
        public int DataRowCount => DataController.VisibleCount;
        public bool IsEmpty => RowCount == 0;

        /// <summary>
        /// Only handles from 0 to RowCount - 1 are valid in this stub, so a negative handle,
        /// including the new item row handle, is rejected and IsNewItemRow never matches a shown
        /// row. In DevExpress, group rows and the new item row have valid negative handles.
        /// </summary>
        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 && rowHandle < RowCount;
        public bool IsDataRow(int rowHandle) => IsValidRowHandle(rowHandle);
        /// <summary>
        /// No group rows are ever made here. Grouping only puts the group columns first in the sort
        /// order (see OnSortChanged). So IsGroupRow is false, DataRowCount equals RowCount, and a
        /// visible index is the row handle itself. In DevExpress GridView, grouped rows get their
        /// own negative handles, and these values differ.
        /// </summary>
        public virtual bool IsGroupRow(int rowHandle) => false;
        public bool IsNewItemRow(int rowHandle) => rowHandle == GridControl.NewItemRowHandle;
        public bool IsFirstRow => FocusedRowHandle == 0;
        public bool IsLastRow => FocusedRowHandle == RowCount - 1;

        public int GetDataSourceRowIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? DataController.VisibleIndexes[rowHandle] : -1;
        public int GetRowHandle(int dataSourceIndex) { int i = DataController.VisibleIndexes.IndexOf(dataSourceIndex); return i < 0 ? GridControl.InvalidRowHandle : i; }
        public int GetVisibleRowHandle(int visibleIndex) => IsValidRowHandle(visibleIndex) ? visibleIndex : GridControl.InvalidRowHandle;
        public int GetVisibleIndex(int rowHandle) => IsValidRowHandle(rowHandle) ? rowHandle : -1;
        public int GetNextVisibleRow(int rowHandle) => rowHandle + 1 < RowCount ? Math.Max(0, rowHandle + 1) : GridControl.InvalidRowHandle;
        public int GetPrevVisibleRow(int rowHandle) => rowHandle - 1 >= 0 && rowHandle - 1 < RowCount ? rowHandle - 1 : GridControl.InvalidRowHandle;

        public override object GetRow(int rowHandle) => DataController.GetListRow(GetDataSourceRowIndex(rowHandle));
        public DataRow GetDataRow(int rowHandle) => (GetRow(rowHandle) as DataRowView)?.Row ?? GetRow(rowHandle) as DataRow;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);
        public int GetFocusedDataSourceRowIndex() => GetDataSourceRowIndex(FocusedRowHandle);

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null || !IsValidRowHandle(rowHandle)) return null;
            if (column.IsUnbound)
            {
                object v;
                return unboundValues.TryGetValue(new KeyValuePair<object, GridColumn>(GetRow(rowHandle), column), out v) ? v : null;
            }
            return DataController.GetListRowValue(GetDataSourceRowIndex(rowHandle), column.FieldName);
        }
        public object GetRowCellValue(int rowHandle, string fieldName) =>
            Columns[fieldName] != null ? GetRowCellValue(rowHandle, Columns[fieldName]) : DataController.GetListRowValue(GetDataSourceRowIndex(rowHandle), fieldName);
        public object GetFocusedRowCellValue(GridColumn column) => GetRowCellValue(FocusedRowHandle, column);
        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);
        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column) => GetRowCellValue(GetRowHandle(listSourceRowIndex), column);

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null || !IsValidRowHandle(rowHandle)) return;
            CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            if (column.IsUnbound) unboundValues[new KeyValuePair<object, GridColumn>(GetRow(rowHandle), column)] = value;
            else DataController.SetListRowValue(GetDataSourceRowIndex(rowHandle), column.FieldName, value);
            InvalidateRow(rowHandle);
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }
        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns[fieldName], value);
        public void SetFocusedRowCellValue(GridColumn column, object value) => SetRowCellValue(FocusedRowHandle, column, value);
        public override void SetFocusedRowCellValue(string fieldName, object value) => SetRowCellValue(FocusedRowHandle, fieldName, value);
        public void SetFocusedValue(object value) => SetRowCellValue(FocusedRowHandle, FocusedColumn, value);
        public object FocusedValue => GetRowCellValue(FocusedRowHandle, FocusedColumn);

        /// <summary>A value's text in a column: its editor's or display format, then CustomColumnDisplayText.</summary>
        public string GetDisplayTextByColumnValue(GridColumn column, object value) => GetDisplayText(-1, column, value);
        public string GetRowCellDisplayText(int rowHandle, GridColumn column) => GetDisplayText(GetDataSourceRowIndex(rowHandle), column, GetRowCellValue(rowHandle, column));
        public string GetRowCellDisplayText(int rowHandle, string fieldName) => GetRowCellDisplayText(rowHandle, Columns[fieldName]);
        public string GetFocusedRowCellDisplayText(GridColumn column) => GetRowCellDisplayText(FocusedRowHandle, column);
        public string GetFocusedRowCellDisplayText(string fieldName) => GetRowCellDisplayText(FocusedRowHandle, fieldName);
        public string GetFocusedDisplayText() => GetRowCellDisplayText(FocusedRowHandle, FocusedColumn);

        string GetDisplayText(int listIndex, GridColumn column, object value)
        {
            if (column == null) return Convert.ToString(value, CultureInfo.CurrentCulture);
            string text;
            RepositoryItem item = column.ColumnEdit;
            if (item != null) text = item.GetDisplayText(column.DisplayFormat.FormatType != FormatType.None ? column.DisplayFormat : null, value);
            else if (value == null || value is DBNull) text = "";
            else if (value is byte[] bytes) text = "<Binary data>";
            else text = column.DisplayFormat.GetDisplayText(value);
            if (CustomColumnDisplayText != null)
            {
                var e = new CustomColumnDisplayTextEventArgs(listIndex, column, value, text);
                CustomColumnDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }
        #endregion

        #region columns
        public GridColumnReadOnlyCollection VisibleColumns => new GridColumnReadOnlyCollection(Columns.Visible.ToList());
        public GridColumn GetVisibleColumn(int index) { var v = Columns.Visible.ToList(); return index >= 0 && index < v.Count ? v[index] : null; }
        public GridColumnSortInfoCollection SortInfo { get; }
        public GridColumnReadOnlyCollection SortedColumns => new GridColumnReadOnlyCollection(SortInfo.Select(i => i.Column).ToList());
        public GridColumnReadOnlyCollection GroupedColumns => new GridColumnReadOnlyCollection(Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList());
        /// <summary>How many of the sort's first columns group the rows.</summary>
        public int GroupCount
        {
            get => Columns.Count(c => c.GroupIndex >= 0);
            set
            {
                BeginSort();
                var sorted = SortInfo.Select(i => i.Column).ToList();
                foreach (GridColumn c in Columns) c.GroupIndex = sorted.IndexOf(c) < value ? sorted.IndexOf(c) : -1;
                EndSort();
            }
        }

        public GridColumn FocusedColumn
        {
            get => focusedColumn != null && focusedColumn.Visible && Columns.Contains(focusedColumn) ? focusedColumn : GetVisibleColumn(0);
            set
            {
                GridColumn prev = FocusedColumn;
                focusedColumn = value;
                MoveGridCurrentCell();
                if (prev != FocusedColumn) FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prev, FocusedColumn));
            }
        }

        internal void OnColumnsChanged() { if (!IsLockUpdate) LayoutChanged(); }
        internal void OnColumnChanged(GridColumn column) { if (!IsLockUpdate) UpdateGridColumn(column); }

        public void BeginSort() { sortLock++; BeginUpdate(); }
        public void EndSort() { if (sortLock > 0) sortLock--; if (sortLock == 0) OnSortChanged(); EndUpdate(); }
        public void ClearSorting()
        {
            BeginSort();
            foreach (GridColumn c in Columns) { c.SortOrder = ColumnSortOrder.None; c.GroupIndex = -1; }
            EndSort();
        }
        public void ClearGrouping() { BeginSort(); foreach (GridColumn c in Columns) c.GroupIndex = -1; EndSort(); }

        internal void OnSortChanged()
        {
            if (sortLock > 0 || columns == null) return;
            StartSorting?.Invoke(this, EventArgs.Empty);
            DataController.SortInfo.Clear();
            IEnumerable<GridColumn> keys = Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex)
                .Concat(Columns.Where(c => c.GroupIndex < 0 && c.SortOrder != ColumnSortOrder.None).OrderBy(c => c.SortIndex));
            foreach (GridColumn c in keys)
                DataController.SortInfo.Add(new KeyValuePair<string, bool>(string.IsNullOrEmpty(c.FieldNameSortGroup) ? c.FieldName : c.FieldNameSortGroup, c.SortOrder == ColumnSortOrder.Descending));
            KeepFocusedRow(() => DataController.RefreshData());
            EndSorting?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region filter
        public ViewFilter ActiveFilter { get; }
        public string ActiveFilterString { get => ActiveFilter.NonColumnFilter; set { ActiveFilter.NonColumnFilter = value ?? ""; OnColumnFilterChanged(); } }
        public bool ActiveFilterEnabled { get => activeFilterEnabled; set { activeFilterEnabled = value; OnColumnFilterChanged(); } }
        public void ClearColumnsFilter()
        {
            BeginUpdate();
            foreach (GridColumn c in Columns) c.ClearFilter();
            ActiveFilter.NonColumnFilter = "";
            EndUpdate();
            OnColumnFilterChanged();
        }

        internal void OnColumnFilterChanged()
        {
            if (columns == null) return;
            DataController.FilterExpression = activeFilterEnabled ? ActiveFilter.Expression : "";
            if (IsLockUpdate) return;
            try { KeepFocusedRow(() => DataController.RefreshData()); }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException) { DataController.FilterExpression = ""; DataController.RefreshData(); }
            ColumnFilterChanged?.Invoke(this, EventArgs.Empty);
        }

        bool FilterRow(int listIndex)
        {
            if (CustomRowFilter == null) return true;
            var e = new RowFilterEventArgs(listIndex, true);
            CustomRowFilter(this, e);
            return e.Visible;
        }
        #endregion

        #region focus and selection
        public int FocusedRowHandle
        {
            get => IsValidRowHandle(focusedRow) ? focusedRow : RowCount > 0 && focusedRow != GridControl.InvalidRowHandle ? Math.Min(Math.Max(focusedRow, 0), RowCount - 1) : GridControl.InvalidRowHandle;
            set
            {
                int prev = FocusedRowHandle;
                focusedRow = value == GridControl.InvalidRowHandle || RowCount == 0 ? GridControl.InvalidRowHandle : Math.Min(Math.Max(value, 0), RowCount - 1);
                MoveGridCurrentCell();
                if (prev != FocusedRowHandle) RaiseFocusedRowChanged(prev);
            }
        }

        void RaiseFocusedRowChanged(int prev) => FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, FocusedRowHandle));

        /// <summary>Runs a change of the visible rows and keeps the focus on the same data row.</summary>
        void KeepFocusedRow(Action change)
        {
            int prev = FocusedRowHandle, listIndex = GetDataSourceRowIndex(prev);
            change();
            int now = listIndex >= 0 ? GetRowHandle(listIndex) : GridControl.InvalidRowHandle;
            focusedRow = now != GridControl.InvalidRowHandle ? now : RowCount > 0 ? 0 : GridControl.InvalidRowHandle;
            MoveGridCurrentCell();
            if (prev != FocusedRowHandle || GetDataSourceRowIndex(FocusedRowHandle) != listIndex) RaiseFocusedRowChanged(prev);
        }

        public void MoveFirst() => FocusedRowHandle = 0;
        public void MoveLast() => FocusedRowHandle = RowCount - 1;
        public void MoveLastVisible() => MoveLast();
        public void MoveNext() => FocusedRowHandle = FocusedRowHandle + 1;
        public void MovePrev() => FocusedRowHandle = Math.Max(0, FocusedRowHandle - 1);
        public void MoveBy(int delta) => FocusedRowHandle = Math.Max(0, FocusedRowHandle + delta);
        public void MoveNextPage() => MoveBy(PageRowCount);
        public void MovePrevPage() => MoveBy(-PageRowCount);

        public int SelectedRowsCount => GetSelectedRows().Length;
        public bool IsRowSelected(int rowHandle) => Array.IndexOf(GetSelectedRows(), rowHandle) >= 0;
        public int[] GetSelectedRows()
        {
            if (Grid == null || !OptionsSelection.MultiSelect) return IsValidRowHandle(FocusedRowHandle) ? new[] { FocusedRowHandle } : new int[0];
            var rows = Grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect
                ? Grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index)
                : Grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex);
            return rows.Where(IsValidRowHandle).Distinct().OrderBy(r => r).ToArray();
        }
        public void SelectRow(int rowHandle) => SetRowSelected(rowHandle, true);
        public void UnselectRow(int rowHandle) => SetRowSelected(rowHandle, false);
        /// <summary>A row's Selected only counts in full-row mode; in cell mode the row's cells are (un)selected.</summary>
        void SetRowSelected(int rowHandle, bool value)
        {
            if (Grid == null || !IsValidRowHandle(rowHandle)) return;
            if (Grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect) Grid.Rows[rowHandle].Selected = value;
            else foreach (DataGridViewCell c in Grid.Rows[rowHandle].Cells) c.Selected = value;
        }
        public void SelectRows(int startRowHandle, int endRowHandle)
        {
            for (int r = Math.Min(startRowHandle, endRowHandle); r <= Math.Max(startRowHandle, endRowHandle); r++) SelectRow(r);
        }
        public void SelectRange(int startRowHandle, int endRowHandle) => SelectRows(startRowHandle, endRowHandle);
        public void ClearSelection() { Grid?.ClearSelection(); }
        public void SelectAll() { if (Grid != null && OptionsSelection.MultiSelect) Grid.SelectAll(); }
        protected void RaiseSelectionChanged(SelectionChangedEventArgs e) => SelectionChanged?.Invoke(this, e);
        #endregion

        #region editing
        public override bool IsEditing => Grid != null && (Grid.IsCurrentCellInEditMode || hostedEditor != null);
        public bool IsEditorFocused => hostedEditor != null && hostedEditor.ContainsFocus || Grid != null && Grid.EditingControl != null && Grid.EditingControl.Focused;
        public override BaseEdit ActiveEditor => hostedEditor;
        public object EditingValue
        {
            get => hostedEditor != null ? hostedEditor.EditValue : Grid != null && Grid.IsCurrentCellInEditMode ? Grid.CurrentCell.EditedFormattedValue : FocusedValue;
            set
            {
                if (hostedEditor != null) hostedEditor.EditValue = value;
                else if (Grid != null && Grid.EditingControl != null) Grid.EditingControl.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
                else SetFocusedValue(value);
            }
        }

        public void ShowEditor() { if (Grid != null && Grid.CurrentCell != null) Grid.BeginEdit(true); }
        public override void HideEditor() { RemoveHostedEditor(); Grid?.CancelEdit(); Grid?.EndEdit(); }
        public bool PostEditor()
        {
            if (hostedEditor != null) return PostHostedEditor();
            return Grid == null || !Grid.IsCurrentCellInEditMode || Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }
        public void CloseEditor() { if (PostEditor()) { RemoveHostedEditor(); Grid?.EndEdit(); } }
        public bool UpdateCurrentRow()
        {
            CloseEditor();
            object row = GetFocusedRow();
            var e = new ValidateRowEventArgs(FocusedRowHandle, row);
            ValidateRow?.Invoke(this, e);
            if (!e.Valid) { RaiseInvalidRow(row, null, e.ErrorText); return false; }
            try { (row as IEditableObject)?.EndEdit(); }
            catch (Exception ex) { RaiseInvalidRow(row, ex, ex.Message); return false; }
            return true;
        }
        public void CancelUpdateCurrentRow() { HideEditor(); (GetFocusedRow() as IEditableObject)?.CancelEdit(); InvalidateRow(FocusedRowHandle); }

        void RaiseInvalidRow(object row, Exception ex, string text)
        {
            var e = new InvalidRowExceptionEventArgs(FocusedRowHandle, row, ex, text);
            InvalidRowException?.Invoke(this, e);
            if (e.ExceptionMode == ExceptionMode.ThrowException && ex != null) throw ex;
            if (e.ExceptionMode == ExceptionMode.DisplayError) MessageBox.Show(GridControl, e.ErrorText, e.WindowCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The new row is focused by an ordinary row handle, found from the list's last index.
        /// Unlike DevExpress, focus never moves to GridControl.NewItemRowHandle.
        /// </summary>
        public void AddNewRow()
        {
            IList list = DataController.ListSource;
            if (list is IBindingList bl && bl.AllowNew) bl.AddNew();
            else if (list is DataView dv) dv.AddNew();
            else return;
            if (list is IEditableObject eo) eo.EndEdit();
            DataController.RefreshData();
            int h = GetRowHandle(list.Count - 1);
            if (h != GridControl.InvalidRowHandle) FocusedRowHandle = h;
        }
        public void DeleteRow(int rowHandle)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            if (index < 0) return;
            object row = GetRow(rowHandle);
            if (row is DataRowView drv) drv.Delete(); else DataController.ListSource.RemoveAt(index);
            if (!(DataController.ListSource is IBindingList)) DataController.RefreshData();
        }
        public void DeleteSelectedRows()
        {
            var rows = GetSelectedRows().Select(h => GetRow(h)).ToList();
            foreach (object row in rows)
            {
                int index = DataController.ListSource.IndexOf(row);
                if (row is DataRowView drv) drv.Delete(); else if (index >= 0) DataController.ListSource.RemoveAt(index);
            }
            if (!(DataController.ListSource is IBindingList)) DataController.RefreshData();
        }

        public void SetColumnError(GridColumn column, string errorText)
        {
            // A null column does nothing in this stub, unlike DevExpress, where a null column sets
            // the error on the whole focused row.
            if (column == null) return;
            if (string.IsNullOrEmpty(errorText)) columnErrors.Remove(column); else columnErrors[column] = errorText;
            if (Grid != null && IsValidRowHandle(FocusedRowHandle) && GridColumnOf(column) is DataGridViewColumn gc) Grid[gc.Index, FocusedRowHandle].ErrorText = errorText ?? "";
        }
        public string GetColumnError(GridColumn column) { string s; return column != null && columnErrors.TryGetValue(column, out s) ? s : ""; }
        public bool HasColumnErrors => columnErrors.Count > 0;
        public void ClearColumnErrors() { foreach (var c in columnErrors.Keys.ToList()) SetColumnError(c, null); }

        /// <summary>Validates and stores a value the user entered in a cell; false when it is refused.</summary>
        internal bool CommitValue(int rowHandle, GridColumn column, object value)
        {
            if (ValidatingEditor != null)
            {
                var e = new BaseContainerValidateEditorEventArgs(value);
                ValidatingEditor(this, e);
                if (!e.Valid) { RaiseInvalidValue(e.ErrorText, value); return false; }
                value = e.Value;
            }
            try { SetRowCellValue(rowHandle, column, value); return true; }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is OverflowException || ex is NoNullAllowedException || ex is ConstraintException)
            {
                RaiseInvalidValue(ex.Message, value);
                return false;
            }
        }

        void RaiseInvalidValue(string text, object value)
        {
            var e = new InvalidValueExceptionEventArgs(text, null, value);
            InvalidValueException?.Invoke(this, e);
            if (e.ExceptionMode == ExceptionMode.DisplayError || e.ExceptionMode == ExceptionMode.Default)
                MessageBox.Show(GridControl, e.ErrorText, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        internal bool RaiseShowingEditor() { var e = new CancelEventArgs(); ShowingEditor?.Invoke(this, e); return !e.Cancel; }
        internal void RaiseShownEditor() => ShownEditor?.Invoke(this, EventArgs.Empty);
        internal void RaiseHiddenEditor() => HiddenEditor?.Invoke(this, EventArgs.Empty);
        #endregion

        /// <summary>The first row from startRowHandle on whose text in the column is the text, or an invalid handle.</summary>
        public int LocateByDisplayText(int startRowHandle, GridColumn column, string text)
        {
            for (int r = Math.Max(0, startRowHandle); r < RowCount; r++) if (GetRowCellDisplayText(r, column) == text) return r;
            return GridControl.InvalidRowHandle;
        }
        public int LocateByValue(int startRowHandle, GridColumn column, object value)
        {
            for (int r = Math.Max(0, startRowHandle); r < RowCount; r++) if (Equals(GetRowCellValue(r, column), value)) return r;
            return GridControl.InvalidRowHandle;
        }

        /// <summary>Puts the selected rows (or the focused row) on the clipboard: display texts, tabs between cells.</summary>
        public override void CopyToClipboard()
        {
            var cols = VisibleColumns;
            var lines = GetSelectedRows().Select(r => string.Join("\t", cols.Select(c => GetRowCellDisplayText(r, c))));
            string text = string.Join("\r\n", lines);
            if (text.Length > 0) Clipboard.SetText(text);
        }

        public override void ExportToText(string fileName) => ExportRows(fileName, "\t");
        /// <summary>
        /// ExportToXls writes the same tab-separated text file as ExportToText, not an Excel
        /// workbook as DevExpress does.
        /// </summary>
        public override void ExportToXls(string fileName) => ExportRows(fileName, "\t");
        public override void ExportToHtml(string fileName)
        {
            var cols = VisibleColumns;
            var sb = new System.Text.StringBuilder("<html><body><table border=\"1\"><tr>");
            foreach (GridColumn c in cols) sb.Append("<th>").Append(System.Net.WebUtility.HtmlEncode(c.Caption)).Append("</th>");
            sb.Append("</tr>");
            for (int r = 0; r < RowCount; r++)
            {
                sb.Append("<tr>");
                foreach (GridColumn c in cols) sb.Append("<td>").Append(System.Net.WebUtility.HtmlEncode(GetRowCellDisplayText(r, c))).Append("</td>");
                sb.Append("</tr>");
            }
            File.WriteAllText(fileName, sb.Append("</table></body></html>").ToString());
        }

        void ExportRows(string fileName, string separator)
        {
            var cols = VisibleColumns;
            var lines = new[] { string.Join(separator, cols.Select(c => c.Caption)) }
                .Concat(Enumerable.Range(0, RowCount).Select(r => string.Join(separator, cols.Select(c => GetRowCellDisplayText(r, c)))));
            File.WriteAllLines(fileName, lines);
        }

        /// <summary>Copies another column view's options, appearances and columns into this one.</summary>
        public override void Assign(BaseView view, bool copyEvents)
        {
            base.Assign(view, copyEvents);
            var v = view as ColumnView;
            if (v == null) return;
            BeginUpdate();
            Columns.Clear();
            foreach (GridColumn src in v.Columns)
            {
                GridColumn c = CreateColumn();
                c.Name = src.Name; c.FieldName = src.FieldName; c.Caption = src.Caption; c.Width = src.Width; c.ColumnEdit = src.ColumnEdit;
                c.DisplayFormat.Assign(src.DisplayFormat); c.AppearanceCell.Assign(src.AppearanceCell); c.OptionsColumn.Assign(src.OptionsColumn);
                c.RawVisibleIndex = src.VisibleIndex;
                Columns.Add(c);
            }
            OptionsView.ShowIndicator = v.OptionsView.ShowIndicator; OptionsView.ColumnAutoWidth = v.OptionsView.ColumnAutoWidth;
            OptionsBehavior.Editable = v.OptionsBehavior.Editable;
            ActiveFilterString = v.ActiveFilterString;
            EndUpdate();
        }

        #region layout
        public int BestFitMaxRowCount { get; set; } = -1;
        public void BestFitColumns() { foreach (GridColumn c in Columns.Visible.ToList()) BestFitColumn(c); }
        internal void BestFitColumn(GridColumn column)
        {
            Font font = Appearance.FirstOrDefault()?.Font ?? Control.DefaultFont;
            int rows = BestFitMaxRowCount > 0 ? Math.Min(BestFitMaxRowCount, RowCount) : RowCount;
            int w = TextRenderer.MeasureText(column.Caption ?? "", font).Width + 20;
            for (int r = 0; r < rows; r++) w = Math.Max(w, TextRenderer.MeasureText(GetRowCellDisplayText(r, column) ?? "", font).Width + 10);
            column.Width = column.MaxWidth > 0 ? Math.Min(w, column.MaxWidth) : w;
        }

        /// <summary>Writes the columns' field names, places, widths, sort, group and filter as XML.</summary>
        public override void SaveLayoutToStream(Stream stream)
        {
            // The XML written here has this stub's own Layout and Column elements, not the
            // serializer format DevExpress uses for layouts, so layouts saved by one cannot be
            // restored by the other.
            var root = new XElement("Layout", new XAttribute("Filter", ActiveFilterString));
            foreach (GridColumn c in Columns)
                root.Add(new XElement("Column", new XAttribute("Name", c.Name ?? ""), new XAttribute("FieldName", c.FieldName),
                    new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width), new XAttribute("SortOrder", c.SortOrder),
                    new XAttribute("SortIndex", c.SortIndex), new XAttribute("GroupIndex", c.GroupIndex), new XAttribute("Filter", c.FilterInfo.FilterText ?? "")));
            root.Save(stream);
        }

        public override void RestoreLayoutFromStream(Stream stream)
        {
            XElement root;
            try { root = XElement.Load(stream); } catch (System.Xml.XmlException) { return; }
            BeginUpdate();
            BeginSort();
            try
            {
                foreach (XElement e in root.Elements("Column"))
                {
                    GridColumn c = Columns.ColumnByName((string)e.Attribute("Name")) ?? Columns[(string)e.Attribute("FieldName")];
                    if (c == null) continue;
                    c.Width = (int)e.Attribute("Width");
                    c.SortIndex = (int)e.Attribute("SortIndex");
                    c.SortOrder = (ColumnSortOrder)Enum.Parse(typeof(ColumnSortOrder), (string)e.Attribute("SortOrder"));
                    c.GroupIndex = (int)e.Attribute("GroupIndex");
                    string filter = (string)e.Attribute("Filter");
                    c.FilterInfo = string.IsNullOrEmpty(filter) ? ColumnFilterInfo.Empty : new ColumnFilterInfo(filter, filter);
                }
                foreach (XElement e in root.Elements("Column").OrderBy(x => (int)x.Attribute("VisibleIndex")))
                {
                    GridColumn c = Columns.ColumnByName((string)e.Attribute("Name")) ?? Columns[(string)e.Attribute("FieldName")];
                    if (c != null) c.VisibleIndex = (int)e.Attribute("VisibleIndex");
                }
                ActiveFilter.NonColumnFilter = (string)root.Attribute("Filter") ?? "";
            }
            finally { EndSort(); EndUpdate(); }
            OnColumnFilterChanged();
        }
        #endregion
    }
}
