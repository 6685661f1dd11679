// Stand-in for DevExpress: the footer summary of a grid column.
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSummaryItem : GridSummaryItem
    {
        public void SetSummary(SummaryItemType type, string format) { SummaryType = type; DisplayFormat = format; }
    }
}
