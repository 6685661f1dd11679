// Stand-in for DevExpress: what lies under a point of a grid view: a cell, a column header, the
// indicator, the empty area or nothing.
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public enum GridHitTest { None, RowCell, Column, ColumnButton, ColumnPanel, RowIndicator, EmptyRow, Row, GroupPanel, GroupPanelColumn, Footer, RowFooter, RowPreview, Band }

    public class GridHitInfo
    {
        public Point HitPoint { get; set; }
        public BaseView View { get; set; }
        public GridHitTest HitTest { get; private set; }
        public int RowHandle { get; private set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; private set; }

        internal void Set(GridHitTest hitTest, int rowHandle, GridColumn column) { HitTest = hitTest; RowHandle = rowHandle; Column = column; }

        public bool IsValid => HitTest != GridHitTest.None;
        public bool InRow => RowHandle != GridControl.InvalidRowHandle && (HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowPreview);
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InColumnPanel => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnPanel || HitTest == GridHitTest.ColumnButton;
        public bool InGroupPanel => HitTest == GridHitTest.GroupPanel || HitTest == GridHitTest.GroupPanelColumn;
        public bool InGroupColumn => HitTest == GridHitTest.GroupPanelColumn;
        public bool InFooter => HitTest == GridHitTest.Footer;
        /// <summary>
        /// Always false in this stub, which has no group rows; in DevExpress it is true when the
        /// point lies on a group row.
        /// </summary>
        public bool InGroupRow => false;
    }
}
