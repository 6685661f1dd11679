// Stand-in for DevExpress: the columns of a tree list, found by index, name or field name.
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        readonly TreeList treeList;

        public TreeListColumnCollection(TreeList treeList) { this.treeList = treeList; }

        public TreeListColumn this[string fieldName] => ColumnByFieldName(fieldName) ?? ColumnByName(fieldName);

        public TreeListColumn ColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
        public TreeListColumn ColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);

        public TreeListColumn Add()
        {
            var c = new TreeListColumn();
            Add(c);
            return c;
        }

        public TreeListColumn AddField(string fieldName)
        {
            var c = new TreeListColumn { FieldName = fieldName, Name = "col" + fieldName };
            Add(c);
            return c;
        }

        public TreeListColumn AddVisible(string fieldName, string caption)
        {
            var c = AddField(fieldName);
            c.Caption = caption;
            c.Visible = true;
            return c;
        }

        /// <summary>Moves a column to another position; node values follow their columns.</summary>
        internal void Move(TreeListColumn column, int index)
        {
            int old = IndexOf(column);
            if (old < 0 || index < 0 || index >= Count || old == index) return;
            Items.RemoveAt(old);
            Items.Insert(index, column);
            treeList.OnColumnMoved(old, index);
        }

        public void AddRange(TreeListColumn[] columns)
        {
            foreach (var c in columns) Add(c);
        }

        protected override void InsertItem(int index, TreeListColumn column)
        {
            base.InsertItem(index, column);
            column.TreeList = treeList;
            treeList.OnColumnAdded(column);
        }

        protected override void RemoveItem(int index)
        {
            var c = this[index];
            base.RemoveItem(index);
            treeList.OnColumnRemoved(c);
            c.TreeList = null;
        }

        protected override void ClearItems()
        {
            var old = this.ToArray();
            base.ClearItems();
            foreach (var c in old) { treeList.OnColumnRemoved(c); c.TreeList = null; }
        }
    }
}
