// Stand-in for DevExpress: a column of a banded grid view, with its band and row in the band; and the list of them.
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridColumn : GridColumn
    {
        public GridBand OwnerBand { get; internal set; }
        public int RowIndex { get; set; }
        public int RowCount { get; set; } = 1;
        public bool AutoFillDown { get; set; }
        public int ColIndex => OwnerBand == null ? -1 : OwnerBand.Columns.IndexOf(this);
    }

    public class BandedGridColumnCollection : GridColumnCollection
    {
        public BandedGridColumnCollection(BandedGridView view) : base(view) { }
        public new BandedGridColumn this[int index] => (BandedGridColumn)base[index];
        public new BandedGridColumn this[string fieldName] => (BandedGridColumn)base[fieldName];
        public new BandedGridColumn AddField(string fieldName) => (BandedGridColumn)base.AddField(fieldName);
        public void AddRange(BandedGridColumn[] columns) => base.AddRange(columns);
    }
}
