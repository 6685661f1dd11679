// Stand-in for DevExpress: the card view: each row a card of field captions and values. It is shown in
// the grid control's WinForms grid like the grid view, a card a row.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using ScrollVisibility = DevExpress.XtraGrid.ScrollVisibility;
using DevExpress.XtraGrid.Views.Card.ViewInfo;

namespace DevExpress.XtraGrid.Views.Card
{
    public class CardView : ColumnView
    {
        public CardView() { }
        public CardView(GridControl ownerGrid) { ownerGrid?.ViewCollection.Add(this); }

        public string CardCaptionFormat { get; set; } = "Record N {0}";
        public int CardWidth { get; set; } = 200;
        public int FocusedCardTopFieldIndex { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; } = ScrollVisibility.Auto;
        public int TopLeftCardIndex
        {
            get => TopRowIndex;
            set { if (value != TopRowIndex) { TopRowIndex = value; TopLeftCardChanged?.Invoke(this, EventArgs.Empty); } }
        }

        public event EventHandler TopLeftCardChanged;

        /// <summary>The layout of the cards shown: one card a displayed row.</summary>
        public ViewInfo.CardViewInfo ViewInfo => new ViewInfo.CardViewInfo(this);

        protected override void OnScroll(ScrollEventArgs e) { if (e.ScrollOrientation == ScrollOrientation.VerticalScroll) TopLeftCardChanged?.Invoke(this, EventArgs.Empty); }

        protected override object CalcHitInfoCore(Point pt) => CalcHitInfo(pt);
        public new CardHitInfo CalcHitInfo(Point pt)
        {
            var hi = new CardHitInfo { HitPoint = pt };
            if (Grid == null) return hi;
            DataGridView.HitTestInfo t = Grid.HitTest(pt.X, pt.Y);
            if (t.RowIndex >= 0)
            {
                hi.RowHandle = t.RowIndex;
                hi.Column = t.ColumnIndex >= 0 ? Grid.Columns[t.ColumnIndex].Tag as Columns.GridColumn : null;
            }
            return hi;
        }
    }
}
