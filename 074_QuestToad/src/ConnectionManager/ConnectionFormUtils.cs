/*
 * Turns connection data into DevExpress tree-list nodes and finds nodes again, keeping each
 * TreeListNode.Tag pointing at its entry in Global.ConnHierarchy, or at its source row when built
 * by BuildTreeBranch. AddChildTreeNode registers a group or host in the hierarchy and stores the
 * result in the tree node's Tag. FindGroupTreeNode and FindTreeNode walk the tree through those
 * Tag values. BuildTreeBranch builds nodes from a flat table of id and parent-id rows, always
 * creating a parent before its child.
 */
using System;
using System.Collections.Generic;


using System.Collections.Specialized;
using DevExpress.XtraTreeList.Nodes;

using System.Collections;
using System.Data.SqlTypes;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Grouping;
using Quest.Toad.Util;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Data;

namespace Quest.Toad.ConnectionManager
{
    /// <summary>
    /// Utility class providing static helper (sub)methods used in ToadConnections.ConnectionForm in ToadCore.dll.
    /// </summary>
    public static class ConnectionFormUtils
    {
        public static Node AddChildTreeNode(ConnListNode hierNodeParent, TreeListNode correspodingTreeListNode, ConnectMediator connectMediatorChild, bool bIsGroup)
        {
            if ( bIsGroup )
            {
                // Stays null when the mediator has no description entry, so the group is added
                // without one.
                string descriptionToUse = null;

                // Folder description is serialized in the node ExtraParameters
                connectMediatorChild.ExtraParameters.TryGetValue( Connection.NodeDescription, out descriptionToUse );
                correspodingTreeListNode.Tag = Global.ConnHierarchy.AddGroup( hierNodeParent, connectMediatorChild.Name, descriptionToUse );
            }
            else
            {
                correspodingTreeListNode.Tag = Global.ConnHierarchy.AddHost( hierNodeParent, connectMediatorChild );
            }

            // The returned Node is the same object now held in Tag, so the caller and the tree
            // share it.
            return ( Node )correspodingTreeListNode.Tag;
        }

        /// <summary>
        /// Consumes one path element per level and matches it case-sensitively against group names
        /// only. It returns the deepest match, so for "A\B\C" where only A and B exist, B's node
        /// comes back. An empty path, or a first element with no match, gives null.
        /// </summary>
        public static TreeListNode FindGroupTreeNode( TreeListNodes treeNodes, StringEnumerator pathIterator )
        {
            if ( pathIterator.MoveNext() )
            {
                foreach ( TreeListNode parentNode in treeNodes )
                {
                    Node hostNode = parentNode.Tag as Node;

                    if ( hostNode != null && hostNode.IsGroup && pathIterator.Current == hostNode.Name )
                    {
                        TreeListNode childNodee = FindGroupTreeNode( parentNode.Nodes, pathIterator );
                        // A deeper level with no match falls back to this node, so the rest of the
                        // path is ignored.
                        return childNodee == null ? parentNode : childNodee;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Depth-first search by object identity. It descends only into nodes with children whose
        /// full group path is a prefix of the searched node's GroupPath, so branches on other paths
        /// are skipped.
        /// </summary>
        public static TreeListNode FindTreeNode( TreeListNodes treeNodes, Node inputNode )
        {
            foreach ( TreeListNode parentNode in treeNodes )
            {
                Node hostNode = parentNode.Tag as Node;
                if ( hostNode != null && inputNode != null )
                {
                    if ( hostNode == inputNode )
                    {
                        return parentNode;
                    }
                    else
                    {
                        ConnListNode parentList = hostNode as ConnListNode;
                        if ( parentList.ChildCount > 0 )
                        {
                            if ( inputNode.GroupPath != null && inputNode.GroupPath.StartsWith( hostNode.GroupPathFull ) )
                            {
                                TreeListNode childNodee = FindTreeNode( parentNode.Nodes, inputNode );
                                if ( childNodee != null )
                                {
                                    return childNodee;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Builds tree nodes under the node with id nBranchRootIdValue from rows holding an id and
        /// a parent id. A parent value equal to nRootIdValue, or a null or DBNull one, means the
        /// row hangs directly under that branch root. Each row's node gets the row as its Tag. If
        /// nNodeIdIndex is not negative, the node's Id is written back into that column. An empty
        /// table leaves the tree untouched.
        /// </summary>
        public static void BuildTreeBranch(DevExpress.XtraTreeList.TreeList treeList, IFastTable ifastTable, 
            int nIdIndex, int nParentIdIndex, int nBranchRootIdValue, int nRootIdValue, int nNodeIdIndex)
        {            
            if(ifastTable.Rows.Count>0)
            {
                // Paired with EndUpdate in the finally block, so the tree is released from batch
                // mode even if a cast or lookup throws.
                treeList.BeginUpdate();

                try
                {
                    // Maps each id to its row index at first. Once a row's node is created, the
                    // entry is replaced by that TreeListNode, so "is int" below means the node
                    // doesn't exist yet. Duplicate ids make Add throw.
                    Hashtable idRowIndexDictionary = new Hashtable(ifastTable.Rows.Count);
            
                    for(int i = 0; i < ifastTable.Rows.Count; i++)
                    {
                        int id = (int)(SqlInt32)ifastTable.Rows[i][nIdIndex];
                        idRowIndexDictionary.Add(id, i);
                    }

                    TreeListDataHelper helper = new TreeListDataHelper(treeList);
                    TreeListNode branchRootNode = treeList.FindNodeByID(nBranchRootIdValue);
                    List<int> stack = new List<int>(idRowIndexDictionary.Count);         //loop prevention storage

                    for(int i = 0; i < ifastTable.Rows.Count; i++)
                    {
                        int id = (int)(SqlInt32)ifastTable.Rows[i][nIdIndex];

                        // Climbs the ancestor chain, pushing every ancestor that has no node yet.
                        // An id missing from the table gives null and ends the climb. For example,
                        // with rows 5→3 and 3→root, row 5 pushes [5, 3] and stops at the root id.
                        while(idRowIndexDictionary[id] is int)
                        {
                            stack.Add(id);
                            int parentId = GetParentFieldValue(ifastTable.Rows[(int)idRowIndexDictionary[id]], nParentIdIndex, nRootIdValue);
                            //Loop prevention code
                            if(stack[stack.Count / 2] == parentId)
                            {
                                // Walk up the stack looking for the same item encountered
                                int indexRecurrence = stack.Count - 1;
                                for(; indexRecurrence >= 0 && stack[indexRecurrence] != parentId; indexRecurrence--) ; 

                                // Truncate - these nodes have already been added!
                                int recurrenceSpan = stack.Count - indexRecurrence;
                                int testIndex = stack.Count / 2 + recurrenceSpan - 1;
                                for(; testIndex >= recurrenceSpan && stack[testIndex] == stack[testIndex - recurrenceSpan]; testIndex--) ;

                                //Remove the stack from one loop to just before the second loop occurred - The current node does not need to be appended.
                                stack.RemoveRange(testIndex + 1, stack.Count - testIndex - 1);
                                break;
                            }
                            id = parentId;
                        }

                        // Creates nodes from the top ancestor downward, so each parent lookup
                        // finds a TreeListNode already stored. For [5, 3], node 3 is appended
                        // under the branch root first, then node 5 under node 3.
                        for(int j = stack.Count - 1; j >= 0; j--)
                        {
                            id = stack[j];
                            int index = (int)idRowIndexDictionary[id];
                            int parentFieldValue = GetParentFieldValue(ifastTable.Rows[index], nParentIdIndex, nRootIdValue);
                            TreeListNode parentNode = (nRootIdValue == parentFieldValue) ? branchRootNode : (TreeListNode)idRowIndexDictionary[parentFieldValue];
                            idRowIndexDictionary[id] = treeList.AppendNode(null, parentNode);
                        }
                        stack.Clear();

                        // Set the id and node 
                        TreeListNode node = (TreeListNode)idRowIndexDictionary[id];
                        node.Tag = ifastTable.Rows[i];
                        helper.SetNodeIndex( node, i );
                        
                        if (nNodeIdIndex >= 0)
                        {
                            ifastTable.Rows[i][nNodeIdIndex] = node.Id;
                        }
                    }
                    
                }
                finally
                {
                	treeList.EndUpdate();
                }
            }
            
        }

        public static bool IsRootNodeOfChildConnHierarchy( TreeListNode treeListNode )
        {
            bool bResult = false;
            ConnListNode connListNode = treeListNode.Tag as ConnListNode;
            if ( connListNode != null )
            {
                bResult = connListNode.IsGroup && connListNode.IsChildNodeOfConnNode();
            }

            return bResult;
        }

        #region Private Methods



        /// <summary>
        /// Method to retrieve the value from the ifastRow instance corresponding to the column
        /// representing "ParentId" in the selectstring (Query). This FastTable + column represents
        /// a list of hosts and groups that are children of another group, where the child group membership
        /// is represented by (User-created) ParentId.
        /// </summary>
        /// <param name="ifastRow">The FastRow instance containing the nParentIdIndex column as its value</param>
        /// <param name="nParentIdIndex">The column index of the FastRow value that contains "ParentId"</param>
        /// <param name="rootIDValue">OOB root idvalue which will be used if nParentIdIndex is null.</param>
        private static int GetParentFieldValue( IFastRow ifastRow, int nParentIdIndex, int rootIDValue )
        {
            // A null or DBNull parent falls back to the root id, so such rows are placed under the
            // branch root.
            int nParentFieldValueResult = rootIDValue;

            object resultObj = ifastRow[ nParentIdIndex ];

            if ( resultObj != null && resultObj != DBNull.Value )
            {
                nParentFieldValueResult = (int)(SqlInt32)resultObj;
            }

            return nParentFieldValueResult;
        }
        #endregion

        /// <summary>
        /// Moves a non-group node up past the run of group nodes directly above it. For siblings
        /// [G1, H1, G2, G3, new], the walk passes G3 and G2, stops at H1 and puts the node at index
        /// 2. If the node right above isn't a group, nothing moves.
        /// </summary>
        internal static void AdjustConnectionPosition(TreeListNode node)
        {
            if ( node != null )
            {
                Node hostNode = node.Tag as Node;
                if ( !hostNode.IsGroup )
                {
                    // Walk up the previous nodes as long as they are groups
                    TreeListNode prev = node.PrevNode;

                    if ( prev != null )
                    {
                        Node hostNodePrev = prev.Tag as Node;

                        int nodeIndex = -1;
                        // Find position of prev node above Tree node 
                        while(prev!= null && hostNodePrev.IsGroup)
                        {
                            // Keeps the index of the earliest group in the run, since the walk
                            // moves upward.
                            nodeIndex = prev.TreeList.GetNodeIndex( prev );
                            prev = prev.PrevNode;
                            if ( prev != null )
                                hostNodePrev = prev.Tag as Node;
                        }

                        // Move new node up
                        if ( nodeIndex != -1)
                            node.TreeList.SetNodeIndex(node, nodeIndex );

                    }
                }
            }
        }
    }

}
