// Stand-in for DevExpress: what lies under a point of a tree list.
using System.Drawing;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListHitInfo
    {
        public TreeListHitInfo() { }
        internal TreeListHitInfo(Point point, HitInfoType type, TreeListNode node, TreeListColumn column, Rectangle bounds)
        { MousePoint = point; HitInfoType = type; Node = node; Column = column; Bounds = bounds; }

        public HitInfoType HitInfoType { get; } = HitInfoType.None;
        public TreeListNode Node { get; }
        public TreeListColumn Column { get; }
        public Rectangle Bounds { get; }
        public Point MousePoint { get; }
        public bool InRow => Node != null;
        public bool InRowCell => Node != null && Column != null && HitInfoType == HitInfoType.Cell;
    }
}
