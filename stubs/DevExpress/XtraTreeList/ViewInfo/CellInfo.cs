// Stand-in for DevExpress: one cell of a tree list: node, column, bounds and value.
using System.Drawing;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class CellInfo
    {
        internal CellInfo(TreeListNode node, DevExpress.XtraTreeList.Columns.TreeListColumn column, Rectangle bounds)
        { Node = node; Column = column; Bounds = bounds; }

        public TreeListNode Node { get; }
        public DevExpress.XtraTreeList.Columns.TreeListColumn Column { get; }
        public Rectangle Bounds { get; }
        public object Value => Node.GetValue(Column);
        /// <summary>For a check cell, where its check box is drawn; otherwise null.</summary>
        public object EditorViewInfo { get; internal set; }
    }
}
