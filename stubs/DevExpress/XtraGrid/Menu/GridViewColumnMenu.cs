// Stand-in for DevExpress: the context menu of a grid column's header: sort, clear the sort, best fit, hide.
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(GridView view, GridColumn column) : base(view)
        {
            Column = column;
            bool sort = view.OptionsCustomization.AllowSort && column.OptionsColumn.AllowSort != DefaultBoolean.False;
            // This stub's menu holds only sort, best-fit and hide items, while the DevExpress
            // header menu also offers grouping, the column chooser and filtering.
            Items.Add(new DXMenuItem("Sort Ascending", (s, e) => Sort(ColumnSortOrder.Ascending)) { Enabled = sort });
            Items.Add(new DXMenuItem("Sort Descending", (s, e) => Sort(ColumnSortOrder.Descending)) { Enabled = sort });
            Items.Add(new DXMenuItem("Clear Sorting", (s, e) => column.SortOrder = ColumnSortOrder.None) { Enabled = column.SortOrder != ColumnSortOrder.None });
            Items.Add(new DXMenuItem("Best Fit", (s, e) => column.BestFit()) { BeginGroup = true });
            Items.Add(new DXMenuItem("Best Fit (all columns)", (s, e) => view.BestFitColumns()));
            Items.Add(new DXMenuItem("Hide This Column", (s, e) => column.Visible = false) { Enabled = view.OptionsCustomization.AllowQuickHideColumns });
        }

        public GridColumn Column { get; }

        void Sort(ColumnSortOrder order)
        {
            View.BeginSort();
            foreach (GridColumn c in View.Columns) if (c != Column && c.GroupIndex < 0) c.SortOrder = ColumnSortOrder.None;
            Column.SortOrder = order;
            View.EndSort();
        }
    }
}
