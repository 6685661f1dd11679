// Stand-in for DevExpress: a node of a tree list: its cell values (by column, field name or index),
// child nodes, images, check state and expanded state.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        readonly List<object> values = new List<object>();
        bool expanded, visible = true, hasChildren;
        CheckState checkState;
        int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
        object tag;

        public TreeListNode(int id, TreeListNodes owner)
        {
            Id = id;
            Owner = owner;
            Nodes = new TreeListNodes(owner?.TreeList, this);
        }

        public int Id { get; internal set; }
        public TreeListNodes Owner { get; internal set; }
        public TreeListNodes Nodes { get; }
        public TreeList TreeList => Owner?.TreeList;
        public TreeListNode ParentNode => Owner?.ParentNode;
        public TreeListNode RootNode { get { var n = this; while (n.ParentNode != null) n = n.ParentNode; return n; } }
        public int Level { get { int l = 0; for (var p = ParentNode; p != null; p = p.ParentNode) l++; return l; } }
        public int Index => Owner?.IndexOf(this) ?? -1;
        /// <summary>The data record of a bound tree list.</summary>
        public object DataRecord { get; internal set; }

        public object Tag { get => tag; set { tag = value; TreeList?.OnNodeChanged(this, NodeChangeTypeEnum.Tag); } }
        public int ImageIndex { get => imageIndex; set { imageIndex = value; TreeList?.OnNodeChanged(this, NodeChangeTypeEnum.ImageIndex); } }
        public int SelectImageIndex { get => selectImageIndex; set { selectImageIndex = value; TreeList?.OnNodeChanged(this, NodeChangeTypeEnum.SelectImageIndex); } }
        public int StateImageIndex { get => stateImageIndex; set { stateImageIndex = value; TreeList?.OnNodeChanged(this, NodeChangeTypeEnum.StateImageIndex); } }

        /// <summary>True when the node has child nodes, or was marked so that its children load on expanding.</summary>
        public bool HasChildren
        {
            get => hasChildren || Nodes.Count > 0;
            set { hasChildren = value; TreeList?.OnNodeChanged(this, NodeChangeTypeEnum.HasChildren); }
        }

        public bool Expanded
        {
            get => expanded;
            set { if (TreeList != null) TreeList.SetNodeExpanded(this, value); else expanded = value; }
        }

        internal void SetExpandedCore(bool value) => expanded = value;

        public bool Visible
        {
            get => visible;
            set { if (visible == value) return; visible = value; TreeList?.OnNodeChanged(this, NodeChangeTypeEnum.User1); }
        }

        public CheckState CheckState
        {
            get => checkState;
            set { if (checkState == value) return; checkState = value; TreeList?.OnNodeChanged(this, NodeChangeTypeEnum.CheckedState); }
        }

        public bool Checked
        {
            get => checkState == CheckState.Checked;
            set => CheckState = value ? CheckState.Checked : CheckState.Unchecked;
        }

        public bool Selected
        {
            get => TreeList != null && TreeList.Selection.Contains(this);
            set
            {
                if (TreeList == null) return;
                if (value) TreeList.Selection.Add(this); else TreeList.Selection.Remove(this);
            }
        }

        public bool Focused
        {
            get => TreeList != null && TreeList.FocusedNode == this;
            set { if (value && TreeList != null) TreeList.FocusedNode = this; }
        }

        public TreeListNode FirstNode => Nodes.FirstNode;
        public TreeListNode LastNode => Nodes.LastNode;
        public TreeListNode NextNode { get { int i = Index; return i >= 0 && i + 1 < Owner.Count ? Owner[i + 1] : null; } }
        public TreeListNode PrevNode { get { int i = Index; return i > 0 ? Owner[i - 1] : null; } }
        public TreeListNode NextVisibleNode => TreeList?.GetNextVisible(this, 1);
        public TreeListNode PrevVisibleNode => TreeList?.GetNextVisible(this, -1);

        public bool HasAsParent(TreeListNode node)
        {
            for (var p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true;
            return false;
        }

        public void ExpandAll()
        {
            Expanded = true;
            foreach (TreeListNode n in Nodes) n.ExpandAll();
        }

        public void CollapseAll()
        {
            foreach (TreeListNode n in Nodes) n.CollapseAll();
            Expanded = false;
        }

        public void Remove() => Owner?.Remove(this);

        /// <summary>The value of a cell; the column is a TreeListColumn, a field or column name, or an index.</summary>
        public object this[object column]
        {
            get => GetValue(column);
            set => SetValue(column, value);
        }

        public object GetValue(object column)
        {
            var col = TreeList?.ResolveColumn(column);
            if (DataRecord != null && col != null) return TreeList.GetRecordValue(DataRecord, col);
            int i = col?.AbsoluteIndex ?? (column is int n ? n : -1);
            return i >= 0 && i < values.Count ? values[i] : null;
        }

        public void SetValue(object column, object value)
        {
            var col = TreeList?.ResolveColumn(column);
            if (DataRecord != null && col != null) TreeList.SetRecordValue(DataRecord, col, value);
            else
            {
                int i = col?.AbsoluteIndex ?? (column is int n ? n : -1);
                if (i < 0) return;
                while (values.Count <= i) values.Add(null);
                values[i] = value;
            }
            // Set from code: shown, no CellValueChanged (raised for the user's edits, PostEditor).
            TreeList?.OnCellValueSet();
        }

        public string GetDisplayText(object column)
        {
            var col = TreeList?.ResolveColumn(column);
            return TreeList != null && col != null ? TreeList.GetNodeDisplayText(this, col) : Convert.ToString(GetValue(column));
        }

        /// <summary>Sets the values in column order, as AppendNode's data array gives them.</summary>
        internal void SetData(object data)
        {
            values.Clear();
            if (data is object[] array) values.AddRange(array);
            else if (data != null) values.Add(data);
        }

        internal void MoveValue(int from, int to)
        {
            int n = Math.Max(from, to) + 1;
            while (values.Count < n) values.Add(null);
            var v = values[from];
            values.RemoveAt(from);
            values.Insert(to, v);
        }

        internal void SetTreeList(TreeList treeList)
        {
            Nodes.TreeList = treeList;
            foreach (TreeListNode n in Nodes) n.SetTreeList(treeList);
        }
    }
}
