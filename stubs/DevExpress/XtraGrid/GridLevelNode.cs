// Stand-in for DevExpress: a level of a grid's master-detail tree: the relation and the view that shows it.
using System.Collections.ObjectModel;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridLevelNode
    {
        public GridLevelNode() { Nodes = new GridLevelNodeCollection(this); }

        public GridLevelNode Parent { get; internal set; }
        public string RelationName { get; set; } = "";
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get; }
        public bool IsRootLevel => Parent == null;
    }

    public class GridLevelNodeCollection : Collection<GridLevelNode>
    {
        readonly GridLevelNode owner;
        public GridLevelNodeCollection(GridLevelNode owner) { this.owner = owner; }

        public GridLevelNode this[string relationName] { get { foreach (var n in this) if (n.RelationName == relationName) return n; return null; } }
        public GridLevelNode Add(string relationName, BaseView template)
        {
            var n = new GridLevelNode { RelationName = relationName, LevelTemplate = template };
            Add(n);
            return n;
        }
        public void AddRange(GridLevelNode[] nodes) { foreach (var n in nodes) Add(n); }
        protected override void InsertItem(int index, GridLevelNode item) { item.Parent = owner; base.InsertItem(index, item); }
    }
}
