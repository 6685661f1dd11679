// Stand-in for DevExpress: the child nodes of a tree list or of a node.
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        readonly List<TreeListNode> nodes = new List<TreeListNode>();

        public TreeListNodes(TreeList treeList) : this(treeList, null) { }
        public TreeListNodes(TreeList treeList, TreeListNode parentNode) { TreeList = treeList; ParentNode = parentNode; }

        public TreeList TreeList { get; internal set; }
        public TreeListNode ParentNode { get; }
        public int Count => nodes.Count;
        public object SyncRoot => nodes;
        public TreeListNode this[int index] => nodes[index];
        public TreeListNode FirstNode => nodes.Count > 0 ? nodes[0] : null;
        public TreeListNode LastNode => nodes.Count > 0 ? nodes[nodes.Count - 1] : null;

        public int IndexOf(TreeListNode node) => nodes.IndexOf(node);
        public bool Contains(TreeListNode node) => nodes.Contains(node);

        /// <summary>Adds a node with these values (in column order).</summary>
        public TreeListNode Add(object data)
        {
            if (TreeList != null) return TreeList.AppendNode(data, ParentNode);
            var node = new TreeListNode(-1, this);
            node.SetData(data);
            Insert(nodes.Count, node);
            return node;
        }

        public void Remove(TreeListNode node)
        {
            if (!nodes.Remove(node)) return;
            TreeList?.OnNodeRemoved(node);
        }

        public void RemoveAt(int index) => Remove(nodes[index]);

        public void Clear()
        {
            if (nodes.Count == 0) return;
            var old = nodes.ToArray();
            nodes.Clear();
            if (TreeList != null) foreach (var n in old) TreeList.OnNodeRemoved(n);
        }

        internal void Insert(int index, TreeListNode node)
        {
            node.Owner = this;
            node.SetTreeList(TreeList);
            nodes.Insert(index < 0 || index > nodes.Count ? nodes.Count : index, node);
        }

        internal void Detach(TreeListNode node) => nodes.Remove(node);
        internal void Sort(IComparer<TreeListNode> comparer) => nodes.Sort(comparer);

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }
}
