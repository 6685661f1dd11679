// Stand-in for DevExpress: runs an operation over nodes, depth first.
using System.Linq;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public class TreeListNodesIterator
    {
        readonly TreeList treeList;

        public TreeListNodesIterator(TreeList treeList) { this.treeList = treeList; }

        public void DoOperation(TreeListOperation operation) => Visit(treeList.Nodes, operation);
        public void DoOperation(TreeListOperationDelegate operation) => Visit(treeList.Nodes, new DelegateOperation(operation));
        public void DoLocalOperation(TreeListOperation operation, TreeListNodes nodes) => Visit(nodes, operation);
        public void DoLocalOperation(TreeListOperationDelegate operation, TreeListNodes nodes) => Visit(nodes, new DelegateOperation(operation));

        static bool Visit(TreeListNodes nodes, TreeListOperation op)
        {
            foreach (var node in nodes.ToArray())
            {
                if (!op.CanContinueIteration(node)) return false;
                op.Execute(node);
                if (op.NeedsVisitChildren(node) && !Visit(node.Nodes, op)) return false;
            }
            return true;
        }

        sealed class DelegateOperation : TreeListOperation
        {
            readonly TreeListOperationDelegate d;
            public DelegateOperation(TreeListOperationDelegate d) { this.d = d; }
            public override void Execute(TreeListNode node) => d(node);
        }
    }
}
