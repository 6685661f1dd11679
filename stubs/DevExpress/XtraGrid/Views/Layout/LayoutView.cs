// Stand-in for DevExpress: the layout view (cards laid out freely), shown like the card view.
using DevExpress.XtraGrid.Views.Card;

namespace DevExpress.XtraGrid.Views.Layout
{
    public class LayoutView : CardView
    {
        public LayoutView() { }
        public LayoutView(GridControl ownerGrid) : base(ownerGrid) { }
    }
}
