// Stand-in for DevExpress: a column and the direction it sorts a view by, and the list of them.
using System.Collections.Generic;
using DevExpress.Data;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; }
        public ColumnSortOrder SortOrder { get; }
    }

    /// <summary>A view's sort, read from and written to its columns' SortIndex and SortOrder.</summary>
    public class GridColumnSortInfoCollection : IEnumerable<GridColumnSortInfo>
    {
        readonly Views.Base.ColumnView view;
        internal GridColumnSortInfoCollection(Views.Base.ColumnView view) { this.view = view; }

        List<GridColumnSortInfo> Items
        {
            get
            {
                var cols = new List<GridColumn>();
                foreach (GridColumn c in view.Columns) if (c.SortOrder != ColumnSortOrder.None) cols.Add(c);
                cols.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
                return cols.ConvertAll(c => new GridColumnSortInfo(c, c.SortOrder));
            }
        }

        public int Count => Items.Count;
        public GridColumnSortInfo this[int index] => Items[index];
        public GridColumnSortInfo this[GridColumn column] => Items.Find(i => i.Column == column);
        public int GroupCount => view.GroupCount;
        public void Add(GridColumnSortInfo info) { view.BeginSort(); info.Column.SortIndex = Count; info.Column.SortOrder = info.SortOrder; view.EndSort(); }
        public void Add(GridColumn column, ColumnSortOrder order) => Add(new GridColumnSortInfo(column, order));
        public void AddRange(GridColumnSortInfo[] infos) { view.BeginSort(); foreach (var i in infos) Add(i); view.EndSort(); }
        public void Clear() { view.ClearSorting(); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos) { ClearAndAddRange(infos, 0); }
        public void ClearAndAddRange(GridColumnSortInfo[] infos, int groupCount)
        {
            view.BeginSort();
            view.ClearSorting();
            for (int i = 0; i < infos.Length; i++)
            {
                infos[i].Column.SortIndex = i;
                infos[i].Column.SortOrder = infos[i].SortOrder;
                if (i < groupCount) infos[i].Column.GroupIndex = i;
            }
            view.EndSort();
        }
        public IEnumerator<GridColumnSortInfo> GetEnumerator() => Items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
