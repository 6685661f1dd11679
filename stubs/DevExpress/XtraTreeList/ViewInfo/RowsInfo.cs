// Stand-in for DevExpress: the rows of a tree list on screen, by node.
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class RowsInfo
    {
        readonly TreeList treeList;

        internal RowsInfo(TreeList treeList) { this.treeList = treeList; }

        /// <summary>The row of a node, or null when the node is not on screen.</summary>
        public RowInfo this[TreeListNode node] => treeList.GetRowInfo(node);

        /// <summary>The rows on screen, top to bottom.</summary>
        public System.Collections.Generic.List<RowInfo> Rows => treeList.GetScreenRows();
    }
}
