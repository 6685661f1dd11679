// Stand-in for DevExpress: a row of a vertical grid, with child rows.
using System;

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class BaseRow : IComparable
    {
        public BaseRow() { ChildRows = new VGridRows(this); }

        public RowProperties Properties { get; } = new RowProperties();
        public VGridRows ChildRows { get; }
        public BaseRow ParentRow { get; internal set; }
        public bool HasChildren => ChildRows.Count > 0;
        public bool Expanded { get; set; } = true;
        public bool Visible { get; set; } = true;
        public string Name { get; set; } = "";
        public object Tag { get; set; }

        /// <summary>Rows sort by caption.</summary>
        public int CompareTo(object obj) => string.Compare(Properties.Caption, (obj as BaseRow)?.Properties.Caption, StringComparison.CurrentCulture);
    }
}
