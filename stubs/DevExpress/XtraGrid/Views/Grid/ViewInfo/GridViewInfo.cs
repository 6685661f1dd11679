// Stand-in for DevExpress: the layout of a grid view, read from its WinForms grid.
using System.Drawing;

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridViewInfo
    {
        readonly GridView view;
        internal GridViewInfo(GridView view) { this.view = view; }

        public GridView View => view;
        public GridViewRects ViewRects => new GridViewRects(view);
        /// <summary>
        /// With no grid these heights are fixed numbers. DevExpress calculates them from the view's
        /// fonts and paint style.
        /// </summary>
        public int MinRowHeight => view.Grid?.RowTemplate.Height ?? 20;
        public int ColumnRowHeight => view.Grid?.ColumnHeadersHeight ?? 22;
    }

    public class GridViewRects
    {
        internal GridViewRects(GridView view)
        {
            var g = view.Grid;
            if (g == null) return;
            Bounds = g.ClientRectangle;
            IndicatorWidth = g.RowHeadersVisible ? g.RowHeadersWidth : 0;
            int top = g.ColumnHeadersVisible ? g.ColumnHeadersHeight : 0;
            ColumnPanel = new Rectangle(0, 0, Bounds.Width, top);
            Rows = new Rectangle(0, top, Bounds.Width, System.Math.Max(0, Bounds.Height - top));
        }

        public Rectangle Bounds { get; }
        public Rectangle ColumnPanel { get; }
        public Rectangle Rows { get; }
        public int IndicatorWidth { get; }
    }
}
