// Stand-in for DevExpress: a grid view whose columns stand under bands (band captions are kept; the
// columns are shown as in the grid view).
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public class BandedGridView : GridView
    {
        public BandedGridView() { Bands = new GridBandCollection(this); }
        public BandedGridView(GridControl ownerGrid) : this() { ownerGrid?.ViewCollection.Add(this); }

        public GridBandCollection Bands { get; }
        public new BandedGridColumnCollection Columns => (BandedGridColumnCollection)base.Columns;

        protected override GridColumnCollection CreateColumnCollection() => new BandedGridColumnCollection(this);
        protected internal override GridColumn CreateColumn() => new BandedGridColumn();

        public new BandedGridHitInfo CalcHitInfo(Point pt)
        {
            var hi = new BandedGridHitInfo();
            hi.CopyFrom(base.CalcHitInfo(pt));
            return hi;
        }
    }

    public class AdvBandedGridView : BandedGridView
    {
        public AdvBandedGridView() { }
        public AdvBandedGridView(GridControl ownerGrid) : base(ownerGrid) { }
    }
}
