// Stand-in for DevExpress: the context menu of a footer cell: the summary kinds for its column.
using DevExpress.Data;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewFooterMenu : GridViewMenu
    {
        public GridViewFooterMenu(GridView view) : base(view)
        {
            foreach (SummaryItemType t in new[] { SummaryItemType.Sum, SummaryItemType.Min, SummaryItemType.Max, SummaryItemType.Count, SummaryItemType.Average, SummaryItemType.None })
            {
                SummaryItemType type = t;
                Items.Add(new DXMenuItem(type.ToString(), (s, e) => { if (Column != null) Column.SummaryItem.SummaryType = type; }) { BeginGroup = type == SummaryItemType.None });
            }
        }

        public GridColumn Column { get; set; }
        public bool IsGroupSummary { get; set; }
    }
}
