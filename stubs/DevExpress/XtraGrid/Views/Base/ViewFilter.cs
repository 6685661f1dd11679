// Stand-in for DevExpress: a view's whole filter: its columns' filters and the view's own filter
// string, joined with AND into one DataView row filter expression.
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public class ViewFilter
    {
        readonly ColumnView view;
        internal ViewFilter(ColumnView view) { this.view = view; }

        /// <summary>The filter that belongs to no column (ActiveFilterString).</summary>
        public string NonColumnFilter { get; set; } = "";

        public string Expression
        {
            get
            {
                var parts = new List<string>();
                foreach (GridColumn c in view.Columns)
                    if (!c.FilterInfo.IsEmpty) parts.Add("(" + c.FilterInfo.FilterText + ")");
                if (!string.IsNullOrWhiteSpace(NonColumnFilter)) parts.Add("(" + NonColumnFilter + ")");
                return parts.Count == 1 ? parts[0].Substring(1, parts[0].Length - 2) : string.Join(" AND ", parts);
            }
        }

        public bool IsEmpty => Expression.Length == 0;
        public void Clear() { view.ClearColumnsFilter(); }
        public override string ToString() => Expression;
    }
}
