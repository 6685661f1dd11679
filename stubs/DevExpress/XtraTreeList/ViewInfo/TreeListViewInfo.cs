// Stand-in for DevExpress: the layout of a tree list's rows and columns, and the appearances it paints with.
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class TreeListViewInfo
    {
        readonly TreeList treeList;

        internal TreeListViewInfo(TreeList treeList)
        {
            this.treeList = treeList;
            RowsInfo = new RowsInfo(treeList);
            ColumnsInfo = new ColumnsInfo(treeList);
        }

        public RowsInfo RowsInfo { get; }
        public ColumnsInfo ColumnsInfo { get; }
        public Rectangle ViewRects => treeList.ClientRectangle;
        public int RowHeight => treeList.RowHeight;
        public SummaryFooterInfo SummaryFooterInfo { get; } = new SummaryFooterInfo();

        /// <summary>The appearances with the defaults the tree list paints with filled in.</summary>
        public TreeListAppearanceCollection PaintAppearance
        {
            get
            {
                // Only four parts get back and fore color defaults here; the rest come back blank,
                // whereas DevExpress resolves every part from the skin.
                var a = new TreeListAppearanceCollection();
                a.Row.Assign(treeList.Appearance.Row);
                if (a.Row.BackColor.IsEmpty) a.Row.BackColor = treeList.BackColor;
                if (a.Row.ForeColor.IsEmpty) a.Row.ForeColor = treeList.ForeColor;
                a.Empty.Assign(treeList.Appearance.Empty);
                if (a.Empty.BackColor.IsEmpty) a.Empty.BackColor = treeList.BackColor;
                a.FocusedRow.Assign(treeList.Appearance.FocusedRow);
                if (a.FocusedRow.BackColor.IsEmpty) a.FocusedRow.BackColor = SystemColors.Highlight;
                if (a.FocusedRow.ForeColor.IsEmpty) a.FocusedRow.ForeColor = SystemColors.HighlightText;
                a.HeaderPanel.Assign(treeList.Appearance.HeaderPanel);
                if (a.HeaderPanel.BackColor.IsEmpty) a.HeaderPanel.BackColor = SystemColors.Control;
                return a;
            }
        }

        /// <summary>The on-screen row that holds the point, or null.</summary>
        public RowInfo GetRowInfoByPoint(Point point)
        {
            foreach (RowInfo row in treeList.GetScreenRows()) if (row.Bounds.Contains(point)) return row;
            return null;
        }

        public void CreateResources() { }
        /// <summary>
        /// Only clears the flag here; DevExpress calculates the footer's contents.
        /// </summary>
        public void CalcSummaryFooterInfo() => SummaryFooterInfo.NeedsRecalcAll = false;
    }
}
