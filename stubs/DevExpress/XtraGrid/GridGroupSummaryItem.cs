// Stand-in for DevExpress: a summary shown in group rows (or under a column) of a grid view, and the list of them.
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem() { }
        public GridGroupSummaryItem(SummaryItemType type, string fieldName, GridColumn showInColumn, string displayFormat)
            : base(type, fieldName, displayFormat) { ShowInGroupColumnFooter = showInColumn; }

        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    public class GridGroupSummaryItemCollection : Collection<GridGroupSummaryItem>
    {
        public void AddRange(GridSummaryItem[] items) { foreach (var i in items) Add((GridGroupSummaryItem)i); }
        public GridGroupSummaryItem Add(SummaryItemType type, string fieldName, GridColumn showInColumn, string displayFormat) { var item = new GridGroupSummaryItem(type, fieldName, showInColumn, displayFormat); Add(item); return item; }
        protected override void InsertItem(int index, GridGroupSummaryItem item) { base.InsertItem(index, item); Renumber(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Renumber(); }
        void Renumber() { for (int i = 0; i < Count; i++) this[i].Index = i; }
    }
}
