// Stand-in for DevExpress: the bounds of one row of a tree list.
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class RowInfo
    {
        readonly TreeList treeList;

        internal RowInfo(TreeList treeList, TreeListNode node, Rectangle bounds, Rectangle dataBounds) { this.treeList = treeList; Node = node; Bounds = bounds; DataBounds = dataBounds; }

        /// <summary>The cell of a column in this row, or null when the column is hidden.</summary>
        public CellInfo this[DevExpress.XtraTreeList.Columns.TreeListColumn column] => treeList.GetCellInfo(Node, column);

        public TreeListNode Node { get; }
        public Rectangle Bounds { get; }
        public Rectangle DataBounds { get; }
    }
}
