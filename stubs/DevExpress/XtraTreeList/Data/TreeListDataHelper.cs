// Stand-in for DevExpress: ties nodes to the records of the tree list's data source.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Data
{
    public class TreeListDataHelper
    {
        readonly TreeList treeList;

        public TreeListDataHelper(TreeList treeList) { this.treeList = treeList; }

        /// <summary>Makes the node show the data source's record at this index.</summary>
        public void SetNodeIndex(TreeListNode node, int index) => treeList.SetNodeDataIndex(node, index);
    }
}
