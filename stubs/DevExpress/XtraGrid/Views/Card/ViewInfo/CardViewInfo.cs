// Stand-in for DevExpress: the cards a card view shows now (its rows displayed in the grid).
using System.Collections.Generic;

namespace DevExpress.XtraGrid.Views.Card.ViewInfo
{
    public class CardViewInfo
    {
        internal CardViewInfo(CardView view)
        {
            var grid = view.Grid;
            if (grid == null) return;
            int first = System.Math.Max(0, grid.FirstDisplayedScrollingRowIndex), count = grid.DisplayedRowCount(true);
            for (int r = first; r < first + count && r < view.RowCount; r++) Cards.Add(new CardInfo(r));
        }

        public List<CardInfo> Cards { get; } = new List<CardInfo>();
    }

    public class CardInfo
    {
        internal CardInfo(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }
}
