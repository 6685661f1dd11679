/*
 * Tree traversal operation that records a node whose text in the given column starts with the
 * search string, matched case-sensitively. After a match, children of later nodes are no longer
 * visited.
 */
using System;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.JobManagement.UI.Console
{
    class TreeListOperationFindNodeByText : TreeListOperation
    {
        private TreeListNode m_foundNode;
        private TreeListColumn m_column;
        private string m_substr;

        public TreeListOperationFindNodeByText(TreeListColumn column, string substr)
        {
            m_foundNode = null;
            m_column = column;
            m_substr = substr;
        }

        public override void Execute(TreeListNode node)
        {
            // The column value is converted with ToString before the prefix test.
            string currValue = node[m_column].ToString();
            if (currValue.StartsWith(m_substr)) {
                m_foundNode = node;
            }
        }

        public override bool NeedsVisitChildren(TreeListNode node)
        {
            return m_foundNode == null;
        }

        /// <summary>
        /// Null when no visited node matched.
        /// </summary>
        public TreeListNode Node
        {
            get {
                return m_foundNode;
            }
        }
    }
}
