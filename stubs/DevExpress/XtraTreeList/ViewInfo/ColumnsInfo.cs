// Stand-in for DevExpress: the header cells of a tree list's shown columns.
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.ViewInfo
{
    public class ColumnsInfo
    {
        readonly TreeList treeList;

        internal ColumnsInfo(TreeList treeList) { this.treeList = treeList; }

        /// <summary>The header of a column, or null when the column is hidden.</summary>
        public ColumnInfo this[TreeListColumn column] => treeList.GetColumnInfo(column);
    }
}
