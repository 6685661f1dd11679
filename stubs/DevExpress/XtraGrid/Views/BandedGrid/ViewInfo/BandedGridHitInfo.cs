// Stand-in for DevExpress: what lies under a point of a banded grid view.
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.BandedGrid.ViewInfo
{
    public enum BandedGridHitTest { None, RowCell, Column, ColumnButton, ColumnPanel, RowIndicator, EmptyRow, Row, GroupPanel, GroupPanelColumn, Footer, RowFooter, RowPreview, Band, BandPanel }

    public class BandedGridHitInfo : GridHitInfo
    {
        public new BandedGridHitTest HitTest => (BandedGridHitTest)(int)base.HitTest;
        internal void CopyFrom(GridHitInfo hi) { HitPoint = hi.HitPoint; View = hi.View; Set(hi.HitTest, hi.RowHandle, hi.Column); }
    }
}
