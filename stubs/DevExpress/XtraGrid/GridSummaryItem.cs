// Stand-in for DevExpress: a summary (count, sum...) of a grid column's values, with its display format.
using DevExpress.Data;

namespace DevExpress.XtraGrid
{
    public class GridSummaryItem
    {
        public GridSummaryItem() { }
        public GridSummaryItem(SummaryItemType type, string fieldName, string displayFormat) { SummaryType = type; FieldName = fieldName ?? ""; DisplayFormat = displayFormat ?? ""; }

        public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;
        public string FieldName { get; set; } = "";
        public string DisplayFormat { get; set; } = "";
        public object Tag { get; set; }
        public int Index { get; internal set; } = -1;
    }

    public enum ColumnFilterMode { Value, DisplayText }
    public enum ScrollVisibility { Never, Always, Auto }
}
