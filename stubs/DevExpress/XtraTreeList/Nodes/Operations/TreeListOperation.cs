// Stand-in for DevExpress: an operation the nodes iterator runs on each node.
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public delegate void TreeListOperationDelegate(TreeListNode node);

    public abstract class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        /// <summary>Whether the iterator also visits the node's children.</summary>
        public virtual bool NeedsVisitChildren(TreeListNode node) => true;
        /// <summary>False stops the iteration.</summary>
        public virtual bool CanContinueIteration(TreeListNode node) => true;
        public virtual bool NeedsFullIteration => true;
    }
}
