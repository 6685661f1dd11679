// Stand-in for DevExpress: how a column view shows itself in its grid control's WinForms DataGridView
// (virtual mode): one grid column a visible view column, one grid row a row handle. Cells show display
// texts and appearances, headers sort, the focused cell and the selection follow the grid, and a
// column's repository item edits its cells in place.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using GridMultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class ColumnView
    {
        internal GridDataGridView Grid { get; private set; }
        BaseEdit hostedEditor;
        int hostedRow;
        GridColumn hostedColumn;
        bool syncing;

        protected int PageRowCount => Grid == null ? 20 : Math.Max(1, Grid.DisplayedRowCount(false));

        internal void Attach(GridDataGridView grid)
        {
            Grid = grid;
            grid.CellValueNeeded += OnCellValueNeeded;
            grid.CellValuePushed += OnCellValuePushed;
            grid.CellFormatting += OnCellFormatting;
            grid.CellPainting += OnCellPainting;
            grid.CellBeginEdit += OnCellBeginEdit;
            grid.CellEndEdit += OnCellEndEdit;
            grid.CurrentCellChanged += OnCurrentCellChanged;
            grid.CurrentCellDirtyStateChanged += OnCurrentCellDirtyStateChanged;
            grid.SelectionChanged += OnGridSelectionChanged;
            grid.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
            grid.ColumnWidthChanged += OnColumnWidthChanged;
            grid.ColumnDisplayIndexChanged += OnColumnDisplayIndexChanged;
            grid.CellMouseClick += OnCellMouseClick;
            grid.DataError += OnDataError;
            grid.Scroll += OnGridScroll;
            grid.MouseDown += OnGridMouseDown;
            grid.MouseUp += OnGridMouseUp;
            grid.MouseMove += OnGridMouseMove;
            grid.MouseWheel += OnGridMouseWheel;
            grid.Click += OnGridClick;
            grid.DoubleClick += OnGridDoubleClick;
            grid.MouseEnter += OnGridMouseEnter;
            grid.MouseLeave += OnGridMouseLeave;
            grid.KeyDown += OnGridKeyDown;
            grid.KeyUp += OnGridKeyUp;
            grid.KeyPress += OnGridKeyPress;
            grid.GotFocus += OnGridGotFocus;
            grid.LostFocus += OnGridLostFocus;
            LayoutChanged();
        }

        internal void Detach()
        {
            if (Grid == null) return;
            RemoveHostedEditor();
            var grid = Grid;
            grid.CellValueNeeded -= OnCellValueNeeded;
            grid.CellValuePushed -= OnCellValuePushed;
            grid.CellFormatting -= OnCellFormatting;
            grid.CellPainting -= OnCellPainting;
            grid.CellBeginEdit -= OnCellBeginEdit;
            grid.CellEndEdit -= OnCellEndEdit;
            grid.CurrentCellChanged -= OnCurrentCellChanged;
            grid.CurrentCellDirtyStateChanged -= OnCurrentCellDirtyStateChanged;
            grid.SelectionChanged -= OnGridSelectionChanged;
            grid.ColumnHeaderMouseClick -= OnColumnHeaderMouseClick;
            grid.ColumnWidthChanged -= OnColumnWidthChanged;
            grid.ColumnDisplayIndexChanged -= OnColumnDisplayIndexChanged;
            grid.CellMouseClick -= OnCellMouseClick;
            grid.DataError -= OnDataError;
            grid.Scroll -= OnGridScroll;
            grid.MouseDown -= OnGridMouseDown;
            grid.MouseUp -= OnGridMouseUp;
            grid.MouseMove -= OnGridMouseMove;
            grid.MouseWheel -= OnGridMouseWheel;
            grid.Click -= OnGridClick;
            grid.DoubleClick -= OnGridDoubleClick;
            grid.MouseEnter -= OnGridMouseEnter;
            grid.MouseLeave -= OnGridMouseLeave;
            grid.KeyDown -= OnGridKeyDown;
            grid.KeyUp -= OnGridKeyUp;
            grid.KeyPress -= OnGridKeyPress;
            grid.GotFocus -= OnGridGotFocus;
            grid.LostFocus -= OnGridLostFocus;
            Grid = null;
        }

        void OnGridMouseDown(object s, MouseEventArgs e) => RaiseMouseDown(e);
        void OnGridMouseUp(object s, MouseEventArgs e) => RaiseMouseUp(e);
        void OnGridMouseMove(object s, MouseEventArgs e) => RaiseMouseMove(e);
        void OnGridMouseWheel(object s, MouseEventArgs e) => RaiseMouseWheel(e);
        void OnGridClick(object s, EventArgs e) => RaiseClick(e);
        void OnGridDoubleClick(object s, EventArgs e) => RaiseDoubleClick(e);
        void OnGridMouseEnter(object s, EventArgs e) => RaiseMouseEnter(e);
        void OnGridMouseLeave(object s, EventArgs e) => RaiseMouseLeave(e);
        void OnGridKeyDown(object s, KeyEventArgs e) => RaiseKeyDown(e);
        void OnGridKeyUp(object s, KeyEventArgs e) => RaiseKeyUp(e);
        void OnGridKeyPress(object s, KeyPressEventArgs e)
        {
            RaiseKeyPress(e);
            // A key's key down opens an in-place editor; its character comes after, to the grid: it is typed into the editor.
            if (!e.Handled && hostedEditor is TextEdit t && !char.IsControl(e.KeyChar)) { t.SelectedText = e.KeyChar.ToString(); e.Handled = true; }
        }
        void OnGridGotFocus(object s, EventArgs e) => RaiseGotFocus(e);
        void OnGridLostFocus(object s, EventArgs e) => RaiseLostFocus(e);
        void OnGridScroll(object s, ScrollEventArgs e) { RemoveHostedEditor(); OnScroll(e); }
        protected virtual void OnScroll(ScrollEventArgs e) { }

        /// <summary>Rebuilds the grid's columns and rows from the view.</summary>
        public override void LayoutChanged()
        {
            if (IsLockUpdate) return;
            if (Grid != null)
            {
                syncing = true;
                try
                {
                    RemoveHostedEditor();
                    Grid.CancelEdit();
                    Grid.Rows.Clear();
                    Grid.Columns.Clear();
                    foreach (GridColumn c in Columns.Visible.ToList()) Grid.Columns.Add(CreateGridColumn(c));
                    ApplyOptions();
                    if (Grid.Columns.Count > 0 && RowCount > 0) Grid.RowCount = RowCount;
                }
                finally { syncing = false; }
                MoveGridCurrentCell();
                Grid.Invalidate();
            }
            RaiseLayout();
        }

        DataGridViewColumn CreateGridColumn(GridColumn c)
        {
            Type type = c.ColumnType;
            DataGridViewColumn gc = c.ColumnEdit is RepositoryItemCheckEdit || c.ColumnEdit == null && (type == typeof(bool) || type == typeof(bool?))
                ? (DataGridViewColumn)new DataGridViewCheckBoxColumn { ThreeState = true, TrueValue = true, FalseValue = false, IndeterminateValue = null }
                : c.ColumnEdit is RepositoryItemPictureEdit ? new DataGridViewImageColumn { DefaultCellStyle = { NullValue = null } }
                : new DataGridViewTextBoxColumn();
            gc.Tag = c;
            gc.Name = c.Name;
            gc.ValueType = typeof(object);
            gc.SortMode = DataGridViewColumnSortMode.Programmatic;
            UpdateGridColumn(c, gc);
            return gc;
        }

        internal DataGridViewColumn GridColumnOf(GridColumn c) => Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(g => g.Tag == c);

        void UpdateGridColumn(GridColumn c) { if (GridColumnOf(c) is DataGridViewColumn gc) { syncing = true; try { UpdateGridColumn(c, gc); } finally { syncing = false; } } else if (Grid != null && c.Visible) LayoutChanged(); }

        void UpdateGridColumn(GridColumn c, DataGridViewColumn gc)
        {
            gc.HeaderText = c.OptionsColumn.ShowCaption ? c.Caption : "";
            gc.ToolTipText = c.ToolTip;
            gc.MinimumWidth = Math.Max(2, c.MinWidth);
            gc.Width = Math.Max(gc.MinimumWidth, c.Width);
            gc.ReadOnly = !Editable || c.ReadOnly || c.ColumnEdit != null && c.ColumnEdit.ReadOnly;
            gc.Resizable = c.OptionsColumn.AllowSize && !c.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
            gc.Frozen = c.Fixed == FixedStyle.Left;
            gc.HeaderCell.SortGlyphDirection = c.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending : c.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
            if (!c.AppearanceHeader.BackColor.IsEmpty) gc.HeaderCell.Style.BackColor = c.AppearanceHeader.BackColor;
            if (!c.AppearanceHeader.ForeColor.IsEmpty) gc.HeaderCell.Style.ForeColor = c.AppearanceHeader.ForeColor;
            gc.DefaultCellStyle.Alignment = ToAlignment(c.AppearanceCell.TextOptions.HAlignment, c.ColumnType);
        }

        static DataGridViewContentAlignment ToAlignment(HorzAlignment a, Type type)
        {
            if (a == HorzAlignment.Default) a = type != null && (type.IsPrimitive && type != typeof(bool) && type != typeof(char) || type == typeof(decimal)) ? HorzAlignment.Far : HorzAlignment.Near;
            return a == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : a == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter : DataGridViewContentAlignment.MiddleLeft;
        }

        /// <summary>Applies the options that change what the WinForms grid shows or allows.</summary>
        protected virtual void ApplyOptions()
        {
            if (Grid == null) return;
            Grid.ReadOnly = false;
            foreach (DataGridViewColumn gc in Grid.Columns) if (gc.Tag is GridColumn c) gc.ReadOnly = !Editable || c.ReadOnly;
            Grid.MultiSelect = OptionsSelection.MultiSelect;
            var mode = OptionsSelection.MultiSelectMode == GridMultiSelectMode.CellSelect && OptionsSelection.MultiSelect ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            if (Grid.SelectionMode != mode) Grid.SelectionMode = mode;
            Grid.RowHeadersVisible = OptionsView.ShowIndicator;
            Grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            Grid.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            Grid.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.DisplayedCells : DataGridViewAutoSizeRowsMode.None;
            Grid.CellBorderStyle = OptionsView.ShowHorzLines && OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.Single
                : OptionsView.ShowHorzLines ? DataGridViewCellBorderStyle.SingleHorizontal : OptionsView.ShowVertLines ? DataGridViewCellBorderStyle.SingleVertical : DataGridViewCellBorderStyle.None;
            Grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            Grid.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
        }

        void OnDataRefreshed()
        {
            if (Grid != null && Grid.IsHandleCreated && Grid.InvokeRequired) { Grid.BeginInvoke(new Action(OnDataRefreshed)); return; }
            int count = RowCount;
            if (Grid != null && !IsLockUpdate)
            {
                syncing = true;
                try
                {
                    RemoveHostedEditor();
                    if (Grid.IsCurrentCellInEditMode) Grid.CancelEdit();
                    if (Grid.Columns.Count == 0) count = 0;
                    if (Grid.RowCount != count) { if (count == 0) Grid.Rows.Clear(); else Grid.RowCount = count; }
                }
                finally { syncing = false; }
                Grid.Invalidate();
            }
            RowCountChanged?.Invoke(this, EventArgs.Empty);
        }

        internal void InvalidateRow(int rowHandle) { if (Grid != null && rowHandle >= 0 && rowHandle < Grid.RowCount) Grid.InvalidateRow(rowHandle); }
        public void InvalidateRows() { Grid?.Invalidate(); }

        public void MakeRowVisible(int rowHandle) => MakeRowVisible(rowHandle, false);
        public void MakeRowVisible(int rowHandle, bool invalidate)
        {
            if (Grid == null || !IsValidRowHandle(rowHandle) || rowHandle >= Grid.RowCount) return;
            if (!Grid.Rows[rowHandle].Displayed) Grid.FirstDisplayedScrollingRowIndex = rowHandle;
            if (invalidate) Grid.Invalidate();
        }

        public int TopRowIndex
        {
            get => Grid == null ? 0 : Math.Max(0, Grid.FirstDisplayedScrollingRowIndex);
            set { if (Grid != null && IsValidRowHandle(value) && value < Grid.RowCount) Grid.FirstDisplayedScrollingRowIndex = value; }
        }

        /// <summary>Puts the grid's current cell on the focused row and column.</summary>
        void MoveGridCurrentCell()
        {
            if (Grid == null || syncing) return;
            int row = FocusedRowHandle;
            DataGridViewColumn gc = GridColumnOf(FocusedColumn) ?? Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible);
            syncing = true;
            try
            {
                if (row < 0 || row >= Grid.RowCount || gc == null) { if (Grid.CurrentCell != null && row < 0) Grid.CurrentCell = null; return; }
                if (Grid.CurrentCell == null || Grid.CurrentCell.RowIndex != row || Grid.CurrentCell.ColumnIndex != gc.Index)
                    Grid.CurrentCell = Grid[gc.Index, row];
            }
            catch (InvalidOperationException) { }
            finally { syncing = false; }
        }

        void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (syncing || Grid.CurrentCell == null) return;
            int prevRow = FocusedRowHandle;
            GridColumn prevCol = FocusedColumn;
            focusedRow = Grid.CurrentCell.RowIndex;
            focusedColumn = Grid.Columns[Grid.CurrentCell.ColumnIndex].Tag as GridColumn ?? focusedColumn;
            if (prevRow != FocusedRowHandle) RaiseFocusedRowChanged(prevRow);
            if (prevCol != FocusedColumn) FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(prevCol, FocusedColumn));
        }

        void OnGridSelectionChanged(object sender, EventArgs e) { if (!syncing) RaiseSelectionChanged(new SelectionChangedEventArgs()); }

        GridColumn ColumnAt(int index) => index >= 0 && index < Grid.Columns.Count ? Grid.Columns[index].Tag as GridColumn : null;

        void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !IsValidRowHandle(e.RowIndex)) return;
            object v = GetRowCellValue(e.RowIndex, c);
            if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn)
            {
                var check = c.ColumnEdit as RepositoryItemCheckEdit;
                e.Value = check != null ? (Equals(v, check.ValueChecked) ? true : Equals(v, check.ValueUnchecked) ? (object)false : null)
                    : v is bool ? v : v == null || v is DBNull ? null : (object)Convert.ToBoolean(v, CultureInfo.CurrentCulture);
            }
            else e.Value = v;
        }

        void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !IsValidRowHandle(e.RowIndex)) return;
            object v = e.Value;
            if (c.ColumnEdit is RepositoryItemCheckEdit check) v = v is bool b ? (b ? check.ValueChecked : check.ValueUnchecked) : check.ValueGrayed;
            else if (v is string s && s.Length == 0 && c.ColumnType != typeof(string)) v = null;
            CommitValue(e.RowIndex, c, v);
        }

        void OnCurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A check box's value is written to the row as soon as it is clicked here, while in
            // DevExpress it stays in the editor until the editor closes, unless a handler posts
            // it.
            if (Grid.IsCurrentCellDirty && Grid.CurrentCell is DataGridViewCheckBoxCell) Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        void OnDataError(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; }

        /// <summary>The appearance of a cell: the view's row appearance, the column's, then RowCellStyle.</summary>
        protected virtual AppearanceObject GetCellAppearance(int rowHandle, GridColumn column, object value)
        {
            var a = new AppearanceObject();
            AppearanceObject cell = column.AppearanceCell;
            if (cell.Options.UseBackColor || !cell.BackColor.IsEmpty) a.BackColor = cell.BackColor;
            if (cell.Options.UseForeColor || !cell.ForeColor.IsEmpty) a.ForeColor = cell.ForeColor;
            if (cell.Options.UseFont) a.Font = cell.Font;
            return a;
        }

        void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !IsValidRowHandle(e.RowIndex)) return;
            object value = GetRowCellValue(e.RowIndex, c);
            if (!(Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn || Grid.Columns[e.ColumnIndex] is DataGridViewImageColumn))
            {
                e.Value = GetDisplayText(GetDataSourceRowIndex(e.RowIndex), c, value);
                e.FormattingApplied = true;
            }
            AppearanceObject a = GetCellAppearance(e.RowIndex, c, value);
            if (!a.BackColor.IsEmpty && a.BackColor.A > 0) e.CellStyle.BackColor = a.BackColor;
            if (!a.ForeColor.IsEmpty) e.CellStyle.ForeColor = a.ForeColor;
            if (a.Options.UseFont) e.CellStyle.Font = a.Font;
            if (a.TextOptions.HAlignment != HorzAlignment.Default) e.CellStyle.Alignment = ToAlignment(a.TextOptions.HAlignment, null);
        }

        void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0) { if (ColumnAt(e.ColumnIndex) is GridColumn c && IsValidRowHandle(e.RowIndex)) OnCustomDrawCell(e, c); }
            else if (e.RowIndex < 0 && e.ColumnIndex >= 0) { if (ColumnAt(e.ColumnIndex) is GridColumn c) OnCustomDrawColumnHeader(e, c); }
            else if (e.RowIndex >= 0 && e.ColumnIndex < 0) OnCustomDrawRowIndicator(e);
        }

        protected virtual void OnCustomDrawCell(DataGridViewCellPaintingEventArgs e, GridColumn column) { }
        protected virtual void OnCustomDrawColumnHeader(DataGridViewCellPaintingEventArgs e, GridColumn column) { }
        protected virtual void OnCustomDrawRowIndicator(DataGridViewCellPaintingEventArgs e) { }

        void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || e.Button != MouseButtons.Left || !OptionsCustomization.AllowSort || c.OptionsColumn.AllowSort == DefaultBoolean.False) return;
            ColumnSortOrder order = c.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            BeginSort();
            // Here Ctrl keeps the other columns' sorting and adds this one, while in DevExpress
            // Shift adds a column to the sort and Ctrl with a click clears the column's sorting.
            if ((Control.ModifierKeys & Keys.Control) == 0)
                foreach (GridColumn o in Columns) if (o != c && o.GroupIndex < 0) o.SortOrder = ColumnSortOrder.None;
            c.SortOrder = order;
            EndSort();
        }

        void OnColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (syncing || !(e.Column.Tag is GridColumn c)) return;
            syncing = true;
            try { c.Width = e.Column.Width; } finally { syncing = false; }
        }

        void OnColumnDisplayIndexChanged(object sender, DataGridViewColumnEventArgs e)
        {
            if (syncing || !(e.Column.Tag is GridColumn c) || Grid.Columns.Cast<DataGridViewColumn>().Any(g => g.DisplayIndex < 0)) return;
            syncing = true;
            try
            {
                foreach (DataGridViewColumn g in Grid.Columns.Cast<DataGridViewColumn>().OrderBy(g => g.DisplayIndex))
                    if (g.Tag is GridColumn gcol) gcol.RawVisibleIndex = g.DisplayIndex;
            }
            finally { syncing = false; }
        }

        protected virtual void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e) { }

        #region in-place repository editors
        void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            GridColumn c = ColumnAt(e.ColumnIndex);
            if (c == null || !Editable || c.ReadOnly || !RaiseShowingEditor()) { e.Cancel = true; return; }
            RepositoryItem item = GetRowCellRepositoryItem(e.RowIndex, c);
            if (item != null && !(item is RepositoryItemCheckEdit) && !(item.GetType() == typeof(RepositoryItemTextEdit)))
            {
                e.Cancel = true;
                ShowHostedEditor(e.RowIndex, c, item);
                return;
            }
            RaiseShownEditor();
        }

        void OnCellEndEdit(object sender, DataGridViewCellEventArgs e) { if (hostedEditor == null) RaiseHiddenEditor(); }

        /// <summary>The repository item that edits a cell: the column's, unless a handler picks another.</summary>
        protected internal virtual RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column) => column.ColumnEdit;

        void ShowHostedEditor(int row, GridColumn column, RepositoryItem item)
        {
            RemoveHostedEditor();
            BaseEdit edit = item.CreateEditor();
            Rectangle r = Grid.GetCellDisplayRectangle(Grid.Columns.IndexOf(GridColumnOf(column)), row, false);
            edit.Bounds = r;
            edit.EditValue = GetRowCellValue(row, column);
            edit.IsModified = false;
            hostedEditor = edit;
            hostedRow = row;
            hostedColumn = column;
            Grid.Controls.Add(edit);
            edit.KeyDown += OnHostedEditorKeyDown;
            edit.Leave += OnHostedEditorLeave;
            edit.Focus();
            RaiseShownEditor();
        }

        void OnHostedEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab) { e.Handled = true; CloseEditor(); Grid?.Focus(); }
            else if (e.KeyCode == Keys.Escape) { e.Handled = true; RemoveHostedEditor(); Grid?.Focus(); }
        }

        // Mono raises Leave while it moves the focus: an editor disposed then takes the focus with it, and the control
        // clicked gets no keys. It is closed once the focus has moved.
        void OnHostedEditorLeave(object sender, EventArgs e) { if (hostedEditor != null && hostedEditor == sender) Grid.BeginInvoke(new Action(() => { if (hostedEditor == sender) CloseEditor(); })); }

        bool PostHostedEditor()
        {
            BaseEdit edit = hostedEditor;
            if (edit == null || !edit.IsModified && Equals(edit.EditValue, GetRowCellValue(hostedRow, hostedColumn))) return true;
            return CommitValue(hostedRow, hostedColumn, edit.EditValue);
        }

        void RemoveHostedEditor()
        {
            BaseEdit edit = hostedEditor;
            if (edit == null) return;
            hostedEditor = null;
            edit.KeyDown -= OnHostedEditorKeyDown;
            edit.Leave -= OnHostedEditorLeave;
            edit.Parent?.Controls.Remove(edit);
            edit.Dispose();
            RaiseHiddenEditor();
        }
        #endregion
    }
}
