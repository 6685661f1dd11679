// Stand-in for DevExpress: what lies under a point of a card view: a card and a field of it.
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Card.ViewInfo
{
    public class CardHitInfo
    {
        public Point HitPoint { get; set; }
        public int RowHandle { get; set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; set; }
        public bool InCard => RowHandle != GridControl.InvalidRowHandle;
        public bool InField => InCard && Column != null;
    }
}
