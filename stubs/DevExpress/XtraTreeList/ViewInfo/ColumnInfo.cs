// Stand-in for DevExpress: the header cell of one tree list column.
using System.Drawing;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class ColumnInfo
    {
        internal ColumnInfo(TreeListColumn column, Rectangle bounds) { Column = column; Bounds = bounds; }

        public TreeListColumn Column { get; }
        public Rectangle Bounds { get; }
    }
}
