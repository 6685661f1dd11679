// Stand-in for DevExpress: the selected nodes of a tree list.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListMultiSelection : IEnumerable<TreeListNode>
    {
        readonly TreeList treeList;
        readonly List<TreeListNode> nodes = new List<TreeListNode>();

        internal TreeListMultiSelection(TreeList treeList) { this.treeList = treeList; }

        public int Count => nodes.Count;
        public TreeListNode this[int index] => nodes[index];
        public bool Contains(TreeListNode node) => nodes.Contains(node);
        public int IndexOf(TreeListNode node) => nodes.IndexOf(node);

        public void Add(TreeListNode node)
        {
            if (node == null || nodes.Contains(node)) return;
            if (!treeList.OptionsSelection.MultiSelect) nodes.Clear();
            nodes.Add(node);
            treeList.OnSelectionChanged();
        }

        public void Add(IEnumerable<TreeListNode> add)
        {
            foreach (var n in add) if (n != null && !nodes.Contains(n)) nodes.Add(n);
            treeList.OnSelectionChanged();
        }

        public void Remove(TreeListNode node)
        {
            if (nodes.Remove(node)) treeList.OnSelectionChanged();
        }

        public void Clear()
        {
            if (nodes.Count == 0) return;
            nodes.Clear();
            treeList.OnSelectionChanged();
        }

        public void Set(TreeListNode node)
        {
            nodes.Clear();
            if (node != null) nodes.Add(node);
            treeList.OnSelectionChanged();
        }

        internal void RemoveSilently(TreeListNode node) => nodes.Remove(node);

        public IEnumerator<TreeListNode> GetEnumerator() => nodes.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => nodes.GetEnumerator();
    }
}
