// Stand-in for DevExpress: the grid view: rows and columns with a header and an indicator, cell
// styles and custom drawing, hit tests, context menus, cell selection and group summaries. Grouped
// columns sort the rows; group rows are not drawn (each row is a data row). A main view with a
// detail level shows the detail rows of its focused row in the grid control's detail grid.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        int leftCoord;
        GridViewInfo viewInfo;

        GridView visibleDetail;

        public GridView() { FocusedRowChanged += (s, e) => ShowDetail(); }
        public GridView(GridControl ownerGrid) : this() { ownerGrid?.ViewCollection.Add(this); }

        /// <summary>
        /// The first detail level's view, with the rows of the focused row's first relation (the
        /// list MasterRowGetChildList gives, or the source's own detail list), once
        /// MasterRowExpanding allows it; no detail level hides the detail grid.
        /// </summary>
        void ShowDetail()
        {
            GridControl control = GridControl;
            if (control == null || control.MainView != this) return;
            GridView detail = control.LevelTree.Nodes.Count > 0 ? control.LevelTree.Nodes[0].LevelTemplate as GridView : null;
            System.Collections.IList list = null;
            int row = FocusedRowHandle;
            if (detail != null && IsValidRowHandle(row))
            {
                var expanding = new MasterRowCanExpandEventArgs(row, 0, true);
                MasterRowExpanding?.Invoke(this, expanding);
                if (expanding.Allow)
                {
                    var child = new MasterRowGetChildListEventArgs(row, 0);
                    MasterRowGetChildList?.Invoke(this, child);
                    list = child.ChildList ?? (DataController.ListSource as IRelationList)?.GetDetailList(GetDataSourceRowIndex(row), 0);
                }
            }
            visibleDetail = list == null ? null : detail;
            control.ShowDetail(visibleDetail, list);
            if (visibleDetail != null) MasterRowExpanded?.Invoke(this, new CustomMasterRowEventArgs(row, 0));
        }

        public new GridViewAppearances Appearance => (GridViewAppearances)base.Appearance;
        protected override BaseAppearanceCollection CreateAppearance() => new GridViewAppearances();
        /// <summary>
        /// PaintAppearance is the same object as Appearance here, so changing it changes the view's
        /// own settings; DevExpress gives a separate set merged with the skin's defaults.
        /// </summary>
        public GridViewAppearances PaintAppearance => Appearance;
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        public string GroupFormat { get; set; } = "{0}: [#image]{1} {2}";
        public string GroupPanelText { get; set; } = "";
        public string PreviewFieldName { get; set; } = "";
        public string VertScrollTipFieldName { get; set; } = "";
        public string ChildGridLevelName { get; set; } = "";
        public int ColumnPanelRowHeight { get; set; } = -1;
        /// <summary>
        /// Once a grid exists, this reads the grid's row header width, so the -1 that DevExpress
        /// keeps for an automatic width is not returned then. A width of 3 or less is stored but
        /// not passed to the grid, because DataGridView rejects row header widths under 4.
        /// </summary>
        public int IndicatorWidth { get => Grid?.RowHeadersWidth ?? indicatorWidth; set { indicatorWidth = value; if (Grid != null && value > 3) Grid.RowHeadersWidth = value; } }
        int indicatorWidth = -1;
        public int RowHeight { get; set; } = -1;
        public int RowSeparatorHeight { get; set; }
        public DrawFocusRectStyle FocusRectStyle { get; set; } = DrawFocusRectStyle.CellFocus;
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public Rectangle CustomizationFormBounds { get; set; }
        public GridViewInfo ViewInfo => viewInfo ?? (viewInfo = new GridViewInfo(this));
        public object GetViewInfo() => ViewInfo;

        public int LeftCoord
        {
            get => Grid?.HorizontalScrollingOffset ?? leftCoord;
            set { leftCoord = Math.Max(0, value); if (Grid != null) Grid.HorizontalScrollingOffset = leftCoord; }
        }

        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event RowObjectCustomDrawEventHandler CustomDrawFooter;
        public event RowObjectCustomDrawEventHandler CustomDrawRowFooter;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event RowCellClickEventHandler RowCellClick;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event FilterPopupListBoxEventHandler ShowFilterPopupListBox;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event CustomMasterRowEventHandler MasterRowExpanded;
        public event MasterRowCanExpandEventHandler MasterRowExpanding;
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        public event CalcPreviewTextEventHandler CalcPreviewText;
        public event RowHeightEventHandler MeasurePreviewHeight;
        public event RowHeightEventHandler CalcRowHeight;
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        public event EventHandler ShowCustomizationForm;
        public event EventHandler HideCustomizationForm;
        public event EventHandler StartGrouping;
        public event EventHandler EndGrouping;
        public event EventHandler LeftCoordChanged;
        public event EventHandler TopRowChanged;

        #region groups and details (every row is a data row; nothing is collapsed)
        /// <summary>
        /// The group methods down to GetGroupRowDisplayText do nothing or return fixed values,
        /// because this stub makes no group rows. In DevExpress, grouping adds group rows with
        /// negative handles, and these methods expand, collapse, count and describe them.
        /// </summary>
        public void ExpandAllGroups() { }
        public void CollapseAllGroups() { }
        public void ExpandGroupRow(int rowHandle, bool recursive) { }
        public void CollapseGroupRow(int rowHandle) { }
        public bool GetRowExpanded(int rowHandle) => true;
        public void SetRowExpanded(int rowHandle, bool expanded) { }
        public void SetRowExpanded(int rowHandle, bool expanded, bool recursive) { }
        public int GetChildRowCount(int rowHandle) => 0;
        public int GetChildRowHandle(int rowHandle, int childIndex) => GridControl.InvalidRowHandle;
        public int GetParentRowHandle(int rowHandle) => GridControl.InvalidRowHandle;
        public int GetRowLevel(int rowHandle) => 0;
        public string GetGroupRowDisplayText(int rowHandle) => "";
        /// <summary>
        /// Only the focused row, and only relation 0, can have a detail view here; DevExpress keeps
        /// a detail view for each expanded master row.
        /// </summary>
        public BaseView GetDetailView(int rowHandle, int relationIndex) => relationIndex == 0 ? GetVisibleDetailView(rowHandle) : null;
        public BaseView GetVisibleDetailView(int rowHandle) => rowHandle == FocusedRowHandle ? visibleDetail : null;
        public bool GetMasterRowExpanded(int rowHandle) => GetVisibleDetailView(rowHandle) != null;
        /// <summary>
        /// Does nothing here; in DevExpress it opens or closes the detail of a master row.
        /// </summary>
        public void SetMasterRowExpanded(int rowHandle, bool expand) { }
        /// <summary>
        /// Returns its argument unchanged; DevExpress gives the handle of the group's first data
        /// row.
        /// </summary>
        public int GetDataRowHandleByGroupRowHandle(int groupRowHandle) => groupRowHandle;
        public int PreviewLineCount { get; set; } = -1;
        public bool IsVisible => Grid != null && Grid.Visible;
        public void CollapseAllDetails() { }
        public void ExpandAllDetails() { }
        /// <summary>The view's whole filter as a DataView row filter expression.</summary>
        public string RowFilter => ActiveFilter.Expression;
        public void BeginSummaryUpdate() { BeginUpdate(); }
        public void EndSummaryUpdate() { EndUpdate(); }
        /// <summary>
        /// Does nothing here; DevExpress recalculates the view's summaries.
        /// </summary>
        public void UpdateSummary() { }
        #endregion

        #region cells
        public GridCell[] GetSelectedCells()
        {
            if (Grid == null) return FocusedColumn == null || !IsValidRowHandle(FocusedRowHandle) ? new GridCell[0] : new[] { new GridCell(FocusedRowHandle, FocusedColumn) };
            if (Grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect)
                return GetSelectedRows().SelectMany(r => VisibleColumns.Select(c => new GridCell(r, c))).ToArray();
            return Grid.SelectedCells.Cast<DataGridViewCell>().Where(c => Grid.Columns[c.ColumnIndex].Tag is GridColumn)
                .OrderBy(c => c.RowIndex).ThenBy(c => Grid.Columns[c.ColumnIndex].DisplayIndex)
                .Select(c => new GridCell(c.RowIndex, (GridColumn)Grid.Columns[c.ColumnIndex].Tag)).ToArray();
        }
        public GridColumn[] GetSelectedCells(int rowHandle) => GetSelectedCells().Where(c => c.RowHandle == rowHandle).Select(c => c.Column).ToArray();
        public bool IsCellSelected(int rowHandle, GridColumn column) => GetSelectedCells().Any(c => c.RowHandle == rowHandle && c.Column == column);
        public void SelectCell(GridCell cell) => SelectCell(cell.RowHandle, cell.Column);
        public void SelectCell(int rowHandle, GridColumn column)
        {
            if (Grid == null || !IsValidRowHandle(rowHandle) || !(GridColumnOf(column) is DataGridViewColumn gc)) return;
            if (Grid.SelectionMode == DataGridViewSelectionMode.FullRowSelect) Grid.Rows[rowHandle].Selected = true; else Grid[gc.Index, rowHandle].Selected = true;
        }
        public void UnselectCell(int rowHandle, GridColumn column)
        {
            if (Grid != null && IsValidRowHandle(rowHandle) && GridColumnOf(column) is DataGridViewColumn gc) Grid[gc.Index, rowHandle].Selected = false;
        }
        public void SelectCells(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn)
        {
            var cols = VisibleColumns.ToList();
            int c1 = cols.IndexOf(startColumn), c2 = cols.IndexOf(endColumn);
            for (int r = Math.Min(startRowHandle, endRowHandle); r <= Math.Max(startRowHandle, endRowHandle); r++)
                for (int c = Math.Min(c1, c2); c <= Math.Max(c1, c2); c++) if (c >= 0) SelectCell(r, cols[c]);
        }
        public void SelectCellAnchorRange(int startRowHandle, GridColumn startColumn, int endRowHandle, GridColumn endColumn) => SelectCells(startRowHandle, startColumn, endRowHandle, endColumn);

        protected internal override RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
        {
            var e = new CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            CustomRowCellEdit?.Invoke(this, e);
            // Both events are raised on every call here, for display and editing alike; DevExpress
            // raises CustomRowCellEditForEditing only when an in-place editor is about to open.
            CustomRowCellEditForEditing?.Invoke(this, e);
            return e.RepositoryItem;
        }

        /// <summary>
        /// The FocusedRow, FocusedCell and SelectedRow appearances are not merged here, unlike in
        /// DevExpress; selection colours reach cells only through the DataGridView defaults that
        /// ApplyOptions sets.
        /// </summary>
        protected override AppearanceObject GetCellAppearance(int rowHandle, GridColumn column, object value)
        {
            var a = new AppearanceObject();
            AppearanceObject row = OptionsView.EnableAppearanceEvenRow && rowHandle % 2 == 1 || OptionsView.EnableAppearanceOddRow && rowHandle % 2 == 0
                ? (rowHandle % 2 == 1 ? Appearance.EvenRow : Appearance.OddRow) : Appearance.Row;
            a.Assign(Appearance.Row);
            if (row != Appearance.Row) Merge(a, row);
            Merge(a, column.AppearanceCell);
            RowStyle?.Invoke(this, new RowStyleEventArgs(rowHandle, a));
            RowCellStyle?.Invoke(this, new RowCellStyleEventArgs(rowHandle, column, value, a));
            return a;
        }

        /// <summary>
        /// Only the back colour, fore colour, font (when UseFont is set) and horizontal alignment
        /// carry over. An empty colour counts as unset, whatever the appearance's UseBackColor or
        /// UseForeColor flags say, and other DevExpress settings such as gradients are ignored.
        /// </summary>
        static void Merge(AppearanceObject to, AppearanceObject from)
        {
            if (!from.BackColor.IsEmpty) to.BackColor = from.BackColor;
            if (!from.ForeColor.IsEmpty) to.ForeColor = from.ForeColor;
            if (from.Options.UseFont) to.Font = from.Font;
            if (from.TextOptions.HAlignment != HorzAlignment.Default) to.TextOptions.HAlignment = from.TextOptions.HAlignment;
        }
        #endregion

        #region drawing
        protected override void OnCustomDrawCell(DataGridViewCellPaintingEventArgs e, GridColumn column)
        {
            if (CustomDrawCell == null) return;
            var cache = new GraphicsCache(e.Graphics);
            AppearanceObject a = GetCellAppearance(e.RowIndex, column, e.Value);
            if (a.BackColor.IsEmpty) a.BackColor = e.CellStyle.BackColor;
            if (a.ForeColor.IsEmpty) a.ForeColor = e.CellStyle.ForeColor;
            string text = Convert.ToString(e.FormattedValue);
            var info = new GridCellInfo(column, e.RowIndex, e.CellBounds, (e.State & DataGridViewElementStates.Selected) != 0, Grid.CurrentCell != null && Grid.CurrentCell.RowIndex == e.RowIndex && Grid.CurrentCell.ColumnIndex == e.ColumnIndex);
            var args = new RowCellCustomDrawEventArgs(cache, e.CellBounds, a, e.RowIndex, column, GetRowCellValue(e.RowIndex, column), text, info);
            CustomDrawCell(this, args);
            // Colours the handler gave the cell are painted with it.
            e.CellStyle.BackColor = a.BackColor;
            e.CellStyle.ForeColor = a.ForeColor;
            if (args.Handled) e.Handled = true;
            else if (args.DisplayText != text)
            {
                e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
                TextRenderer.DrawText(e.Graphics, args.DisplayText, e.CellStyle.Font, Rectangle.Inflate(e.CellBounds, -2, 0),
                    (e.State & DataGridViewElementStates.Selected) != 0 ? e.CellStyle.SelectionForeColor : e.CellStyle.ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                e.Handled = true;
            }
        }

        protected override void OnCustomDrawColumnHeader(DataGridViewCellPaintingEventArgs e, GridColumn column)
        {
            if (CustomDrawColumnHeader == null) return;
            var cache = new GraphicsCache(e.Graphics);
            var info = new GridColumnInfoArgs(cache, e.CellBounds, column, e);
            var args = new ColumnHeaderCustomDrawEventArgs(cache, column, info);
            CustomDrawColumnHeader(this, args);
            e.Handled = args.Handled;
        }

        protected override void OnCustomDrawRowIndicator(DataGridViewCellPaintingEventArgs e)
        {
            if (CustomDrawRowIndicator == null) return;
            var cache = new GraphicsCache(e.Graphics);
            var info = new IndicatorObjectInfoArgs(cache, e.CellBounds, e, e.RowIndex == FocusedRowHandle);
            var args = new RowIndicatorCustomDrawEventArgs(cache, e.RowIndex, info);
            CustomDrawRowIndicator(this, args);
            e.Handled = args.Handled;
        }

        protected override void OnScroll(ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll) LeftCoordChanged?.Invoke(this, EventArgs.Empty);
            else TopRowChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region customization
        Form customizationForm;

        /// <summary>Shows the column chooser: a small window that shows or hides each column.</summary>
        public void ShowCustomization()
        {
            // Unlike the DevExpress form, which lists hidden columns for dragging back to the
            // header, this window lists every column that allows it, with a check box for
            // visibility.
            if (customizationForm != null) { customizationForm.Activate(); return; }
            var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            foreach (GridColumn c in Columns) if (c.OptionsColumn.ShowInCustomizationForm) list.Items.Add(c, c.Visible);
            list.ItemCheck += (s, e) => ((GridColumn)list.Items[e.Index]).Visible = e.NewValue == CheckState.Checked;
            customizationForm = new Form { Text = "Customization", FormBorderStyle = FormBorderStyle.SizableToolWindow, ShowInTaskbar = false, Size = new Size(200, 260) };
            if (!CustomizationFormBounds.IsEmpty) { customizationForm.StartPosition = FormStartPosition.Manual; customizationForm.Bounds = CustomizationFormBounds; }
            customizationForm.Controls.Add(list);
            customizationForm.FormClosed += (s, e) => { customizationForm = null; HideCustomizationForm?.Invoke(this, EventArgs.Empty); };
            customizationForm.Show(GridControl?.FindForm());
            ShowCustomizationForm?.Invoke(this, EventArgs.Empty);
        }
        public void HideCustomization() { customizationForm?.Close(); }
        #endregion

        #region hit test and menus
        /// <summary>What lies under a point of the grid control: a cell, a column header, the indicator or nothing.</summary>
        protected override object CalcHitInfoCore(Point pt) => CalcHitInfo(pt);
        /// <summary>
        /// Only cells, column headers, the indicator, the top-left corner, the header strip and
        /// empty space are told apart; the group panel, footers and group rows that DevExpress also
        /// reports never come up here.
        /// </summary>
        public new GridHitInfo CalcHitInfo(Point pt)
        {
            var hi = new GridHitInfo { HitPoint = pt, View = this };
            if (Grid == null) return hi;
            DataGridView.HitTestInfo t = Grid.HitTest(pt.X, pt.Y);
            GridColumn col = t.ColumnIndex >= 0 ? Grid.Columns[t.ColumnIndex].Tag as GridColumn : null;
            switch (t.Type)
            {
                case DataGridViewHitTestType.Cell: hi.Set(GridHitTest.RowCell, t.RowIndex, col); break;
                case DataGridViewHitTestType.ColumnHeader: hi.Set(GridHitTest.Column, GridControl.InvalidRowHandle, col); break;
                case DataGridViewHitTestType.RowHeader: hi.Set(GridHitTest.RowIndicator, t.RowIndex, null); break;
                case DataGridViewHitTestType.TopLeftHeader: hi.Set(GridHitTest.ColumnButton, GridControl.InvalidRowHandle, null); break;
                default:
                    hi.Set(Grid.ColumnHeadersVisible && pt.Y < Grid.ColumnHeadersHeight ? GridHitTest.ColumnPanel : pt.Y >= 0 && Grid.ClientRectangle.Contains(pt) ? GridHitTest.EmptyRow : GridHitTest.None, GridControl.InvalidRowHandle, null);
                    break;
            }
            return hi;
        }
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));

        protected override void OnCellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            Point pt = Grid.PointToClient(Control.MousePosition);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Grid.Columns[e.ColumnIndex].Tag is GridColumn col)
            {
                var args = new RowCellClickEventArgs(new MouseEventArgs(e.Button, e.Clicks, pt.X, pt.Y, e.Delta), e.RowIndex, col, GetRowCellValue(e.RowIndex, col));
                RowCellClick?.Invoke(this, args);
            }
            // Only a column header gets a built-in menu here; for every other hit Menu stays null
            // and MenuType stays Row, whereas DevExpress also builds footer and group panel menus.
            if (e.Button != MouseButtons.Right) return;
            GridHitInfo hi = CalcHitInfo(pt);
            GridViewMenu menu = null;
            GridMenuType type = GridMenuType.Row;
            if (hi.InColumn && hi.Column != null && OptionsMenu.EnableColumnMenu) { type = GridMenuType.Column; menu = new GridViewColumnMenu(this, hi.Column); }
            var me = new PopupMenuShowingEventArgs(type, menu, hi);
            PopupMenuShowing?.Invoke(this, me);
            if (me.Allow && me.Menu != null && me.Menu.Items.Count > 0) me.Menu.ShowPopup(GridControl, me.Point);
        }

        /// <summary>Asks ShowFilterPopupListBox for the values offered in a column's filter list.</summary>
        public RepositoryItemComboBox GetFilterPopupValues(GridColumn column)
        {
            var combo = new RepositoryItemComboBox();
            foreach (string s in Enumerable.Range(0, RowCount).Select(r => GetRowCellDisplayText(r, column)).Distinct().OrderBy(s => s)) combo.Items.Add(s);
            ShowFilterPopupListBox?.Invoke(this, new FilterPopupListBoxEventArgs(column, combo));
            return combo;
        }
        #endregion

        protected override void ApplyOptions()
        {
            base.ApplyOptions();
            if (Grid == null) return;
            if (indicatorWidth > 3) Grid.RowHeadersWidth = indicatorWidth;
            if (RowHeight > 0) Grid.RowTemplate.Height = RowHeight;
            if (ColumnPanelRowHeight > 0) Grid.ColumnHeadersHeight = ColumnPanelRowHeight;
            Grid.DefaultCellStyle.BackColor = Appearance.Row.BackColor.IsEmpty ? SystemColors.Window : Appearance.Row.BackColor;
            Grid.DefaultCellStyle.ForeColor = Appearance.Row.ForeColor.IsEmpty ? SystemColors.WindowText : Appearance.Row.ForeColor;
            if (Appearance.Row.Options.UseFont) Grid.DefaultCellStyle.Font = Appearance.Row.Font;
            if (!Appearance.SelectedRow.BackColor.IsEmpty) Grid.DefaultCellStyle.SelectionBackColor = Appearance.SelectedRow.BackColor;
            if (!Appearance.SelectedRow.ForeColor.IsEmpty) Grid.DefaultCellStyle.SelectionForeColor = Appearance.SelectedRow.ForeColor;
            if (Appearance.HeaderPanel.Options.UseFont) Grid.ColumnHeadersDefaultCellStyle.Font = Appearance.HeaderPanel.Font;
            if (!Appearance.HeaderPanel.BackColor.IsEmpty) Grid.ColumnHeadersDefaultCellStyle.BackColor = Appearance.HeaderPanel.BackColor;
            if (!Appearance.Empty.BackColor.IsEmpty) Grid.BackgroundColor = Appearance.Empty.BackColor;
        }
    }
}
