/*
 * Builds and maintains a checkable tree of compared schema objects from the paired comparison tree
 * in LinkParameters.RootNode, and drives a command object through connecting and filling that
 * tree. BuildPairTree(true) requests connection parameters for both sides. OnCmdStop records each
 * reply as bits in m_states, and once both sides succeed it creates a command manager and calls
 * BuildPairTree(), which connects the servers and queues the pair-tree fill. When the fill
 * succeeds, OnCmdStop stores the new root and calls ReBuildTree. That method stages nodes under an
 * off-view node and then attaches them. Nodes below AssemblyLevel are built lazily on expand, and
 * FilterApply parks hidden nodes in FilteredNodes lists. PostInitializeComponent must run before
 * any of this, because it subscribes the command and tree events.
 */
using System;
using System.Windows.Forms;
using Quest.Compare.Schema.Common;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;	
using Quest.Compare.General.UI;
using System.ComponentModel;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.MySQL.UI
{

	/// <summary>
	/// Tree view whose nodes mirror a comparison model. Collection nodes carry CollNode with
	/// RefNode null, and object nodes carry RefNode. Checking a node writes the choice back to the
	/// model. The ISupportInitialize members are empty.
	/// </summary>
	public class SyncTreeView : ThreeStateTreeView, ISupportInitialize
	{
		/// <summary>
		/// Clears the parked first-level nodes as well as the visible ones, so a rebuild starts
		/// with an empty FilteredNodes. Stale entries would otherwise make later SortedList.Add
		/// calls throw on duplicate type keys.
		/// </summary>
		internal void ClearNodes()
		{
			FilteredNodes.Clear();
			Nodes.Clear();
		}

		/// <summary>
		/// Shows the wait cursor while the tree is rebuilt. The finally block restores the previous
		/// cursor even when CreateTree throws; ReBuildTree then catches the exception.
		/// </summary>
		private bool PerformTree()
		{
			System.Windows.Forms.Cursor save = Cursor.Current;
			try
			{
				Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
				ClearNodes();
				return CreateTree();
			}
			finally
			{
				Cursor.Current = save;
			}
		}

		/// <summary>
		/// Fixed texts that CreateTree, FillTreeNodeChildren, FillTreeView and ReBuildTree pass to
		/// the progress callback.
		/// </summary>
		private static readonly string resGetRootInfo = "Getting root info";
		private static readonly string resCreate = "Create visual tree";
		private static readonly string resTotal = "Total";
		private static readonly string resDiff = "Diff";
		private static readonly string resRetriving = "Retrieving info";
		
		private static readonly string resMainText = "Bulding visual tree";
		private static readonly string retErrMain = "Error";

		private static readonly string resRefreshingIcons = "Refreshing icons";
		private static readonly string resRegroupingTree = "Regrouping tree";
		private static readonly string resOpeningNode = string.Empty;
		/// <summary>
		/// Upper bound of the 0–100 progress range that OnCmdStart hands to the pair-tree fill
		/// command. The remaining range is used by ReBuildTree's own steps.
		/// </summary>
		const double c_dPairTreeBuildingQuota = 90;


		/// <summary>
		/// Creates a fresh staging node for this build and records the current progress index so
		/// SetNewStep can spread the remaining range over the top-level collections. Returns true
		/// whenever no exception occurs, including when there is no root.
		/// </summary>
		private bool CreateTree()
		{
			m_TempNode = new System.Windows.Forms.TreeNode();
			if (m_callback != null) m_callback.SetMessage(resGetRootInfo);
			ICNSPairNode rootNode = LinkParameters.RootNode;

			if (m_callback != null)
			{
				m_callback.SetMessage(resRetriving);
				m_callback.SetCaption(resMainText);
				m_callback.RepaintProgress();
				startedProgressPosition = m_callback.GetCurrentIndex();
			}
			if (rootNode != null)
				FillTreeView(this, rootNode);
			return true;
		}
	
		/// <summary>
		/// Signatures used to marshal node insertion onto the control's thread through
		/// Control.Invoke.
		/// </summary>
		public delegate void AddNodeInvoker(SyncTreeNode root, SyncTreeNode val);
		public delegate void AddRootNodeInvoker(System.Windows.Forms.TreeView view, SyncTreeNode val);
		/// <summary>
		/// A null parent means the node goes to the view's own top level.
		/// </summary>
		private void TaskAddNode(SyncTreeNode root, SyncTreeNode val)
		{
			if (root != null)
				root.Nodes.Add(val);
			else
				Nodes.Add(val);
		}

		/// <summary>
		/// Control.Invoke runs TaskAddNode synchronously on the thread that owns the control's
		/// handle, so the handle must exist when this is called.
		/// </summary>
		private void AddInvokedNode(SyncTreeNode root, SyncTreeNode val)
		{
			AddNodeInvoker t = new AddNodeInvoker(this.TaskAddNode);
			object[] args = new object[2];
			args[0] = root;
			args[1] = val;

			this.Invoke(t, args);
		}

		/// <summary>
		/// Detached root that collects the top-level collection nodes while they are built, so the
		/// visible tree is touched only once the whole structure exists.
		/// </summary>
		private System.Windows.Forms.TreeNode m_TempNode;

		/// <summary>
		/// A null parent means the node goes under the staging node rather than the view.
		/// </summary>
		private void AddToTempNode(SyncTreeNode root, SyncTreeNode val)
		{
			if (root != null)
				root.Nodes.Add(val);
			else
				m_TempNode.Nodes.Add(val);
		}

		/// <summary>
		/// Redraw is suspended for the whole build, and EndUpdate runs even on failure. Top-level
		/// nodes are moved from the staging node into the view through AddInvokedNode, and only
		/// then does the base class refresh icons over the attached nodes.
		/// </summary>
		private void FillTreeView(System.Windows.Forms.TreeView tvList, ICNSPairNode rootNode)
		{
			BeginUpdate();
			try
			{
				tvList.Nodes.Clear();

				// Starts at level 0 with force false, so the eager build stops at AssemblyLevel
				// and leaves placeholders below it.
				FillTreeNodeChildren(null, rootNode, 0, false);
				if (m_callback != null)
				{
					m_callback.SetMessage(resRegroupingTree);
					m_callback.RepaintProgress();
				}

				foreach (SyncTreeNode node in m_TempNode.Nodes)
				{
					AddInvokedNode(null, node);
				}

				if (m_callback != null)
				{
					m_callback.SetMessage(resRefreshingIcons);
					m_callback.RepaintProgress();
				}
                
				base.FullRefreshIcons(Nodes);
			}
			finally
			{
				EndUpdate();
			}
		}

		/// <param name="aNode">Корневой нод для добавления под-нодов</param>
		/// <param name="icnTreeNode">Нод с дочерними элеменами</param>
		/// <param name="lev">Текущий уровень</param>
		/// <param name="force">при true - принудительно развернуть все узлы</param>
		private void FillTreeNodeChildren(SyncTreeNode aNode,
										ICNSPairNode icnTreeNode,
										int lev,
										bool force)
		{
			// With the default AssemblyLevel of 2, collections sit at level 0 and their objects at
			// level 1. The object level then calls back here with level 2, so each object gets a
			// placeholder instead of its children.
			if (lev == AssemblyLevel && !force)
			{
				RestoryNotAssembledNode(aNode);
				return;
			}

			// Only items that are ICNSPairTreeCollection become nodes here. Any other item type in
			// the list is skipped.
			ICNSItemsList items = icnTreeNode.GetItems();

			if (items != null)
				for (int i = 0, in_p1 = ((System.Collections.ICollection)(items)).Count; i < in_p1; ++i)
				{
					if (!(((System.Collections.IList)(items))[i] is ICNSPairTreeCollection))
						continue;
					ICNSPairTreeCollection icnIdxColl = 
						(ICNSPairTreeCollection)(((System.Collections.IList)(items))[i]);

					if (icnIdxColl == null)
						continue;

					SyncTreeNode node = this.GetNewNode(icnIdxColl);
					node.Level = lev;

					// Progress is reported only for top-level collections, one step per root item.
					// Nested calls have a non-null parent and report nothing.
					if (aNode == null)
					{
						if (m_callback != null)
						{
							m_callback.SetMessage(
								resCreate + " " +
								node.Text);
							SetNewStep(i, in_p1);
							m_callback.RepaintProgress();
						}
					}

					// Appends counts to the display name. For example, a collection of 10 items of
					// which 3 differ becomes "name (Total:10, Diff:3)".
					node.Text = node.Text +
						" (" +
						GetNodePostfix(icnIdxColl) +
						")";

					// The node is linked to its collection before PrepareToShowCollection computes
					// its check state and icon, because those read Level and the collection.
					// Children are filled last, one level deeper.
					PreapreCollectionNode(node, icnIdxColl);
					PrepareToShowCollection(aNode, node, icnIdxColl);
					FillCollectionChildren(node, icnIdxColl, lev + 1, force);
				}
		}
		

		/// <summary>
		/// Moves progress to an even share of what remains after startedProgressPosition, using
		/// integer arithmetic. Example: start 90, 4 root items, pos 1 gives 90 + (10/4)*2 = 90 +
		/// 2*2 = 94, and pos 3 gives 98. With no root items or pos out of range, the index is set
		/// to 100.
		/// </summary>
		private void SetNewStep(int pos, int nCount)
		{
			int startedPosition = 100;
			if (m_nRootNodeCount > 0 && pos < nCount)
			{
				startedPosition = startedProgressPosition + ((100 - startedProgressPosition) / m_nRootNodeCount) * (pos + 1);
			}
			if (m_callback != null)
				m_callback.SetCurrentIndex(startedPosition);
		}

		/// <summary>
		/// Counts children whose status is Added, Unknown, Modified or Deleted. Equal children and
		/// any other status are not counted.
		/// </summary>
		private int GetDifferentCount(ICNSPairTreeCollection indexedCollection)
		{
			int nCount = 0;

			foreach (ICNSPairNode currNode in indexedCollection)
			{
				switch (currNode.GetCompareStatus())
				{
					case CompareStatus.ObjAdded:
						nCount++;
						break;
					case CompareStatus.ObjUnknown:
						nCount++;
						break;
					case CompareStatus.ObjModified:
						nCount++;
						break;
					case CompareStatus.ObjDeleted:
						nCount++;
						break;
				}
			}

			return nCount;
		}

		private string GetNodePostfix(ICNSPairTreeCollection indexedCollection)
		{
			return resTotal + ":" + indexedCollection.Count + ", " + resDiff + ":" + GetDifferentCount(indexedCollection);
		}


		/// <summary>
		/// Depth at which the initial build stops and leaves placeholders. Expanding a node later
		/// fills its subtree.
		/// </summary>
		int m_AssemblyLevel = 2;

		public int AssemblyLevel
		{
			get { return m_AssemblyLevel; }
			set { m_AssemblyLevel = value; }
		}

		/// <summary>
		/// Each child object gets a node linked to its model node, is attached to the given
		/// collection node, and receives a check state and icon. It is then filled one level
		/// deeper. At AssemblyLevel, without force, the collection node gets a placeholder instead.
		/// </summary>
		private void FillCollectionChildren(SyncTreeNode aNode, ICNSPairTreeCollection icnIdxColl, int lev, bool force)
		{
			if (icnIdxColl != null)
			{
				if (lev == AssemblyLevel && !force)
				{
					RestoryNotAssembledNode(aNode);
					return;
				}
				SyncTreeNode node;
				foreach (ICNSPairNode currNode in (System.Collections.IEnumerable)icnIdxColl)
				{
					node = this.GetNewNode(currNode);
					node.Level = lev;
					PrepareUnknownTreeNode(node, currNode);
					PrepareToShowTreeNode(aNode, node, currNode);
					PrepareTreeNode(node, currNode);
					FillTreeNodeChildren(node, currNode, lev + 1, force);
				}
			}
		}

		/// <summary>
		/// Only checkable, non-equal objects at tree levels 0 and 1 get a checkbox; this level
		/// limit is fixed at 2 and does not follow AssemblyLevel. Model status chStandard shows as
		/// checked, any other status as unchecked. Everything else is Disable.
		/// </summary>
		private CheckStateAdv GetBaseTreeNodeCheckState(SyncTreeNode treeNode, ICNSPairNode icnNode)
		{
			if (icnNode.CanCheck() && treeNode.Level < 2 && icnNode.GetCompareStatus() != CompareStatus.ObjEqual)
			{
				if (icnNode.GetCheckStatus() != CheckStatus.chStandard)
					return CheckStateAdv.Unchecked;
				else
					return CheckStateAdv.Checked;
			}
			return CheckStateAdv.Disable;
		}

		/// <summary>
		/// Fixed icon per comparison status. Unknown and any unlisted status share index 0.
		/// </summary>
		private int GetBaseTreeNodeIconIndex(ICNSPairNode icnNode)
		{
			switch (icnNode.GetCompareStatus())
			{
				case CompareStatus.ObjAdded:
					return 2;
				case CompareStatus.ObjEqual:
					return 1;
				case CompareStatus.ObjUnknown:
					return 0;
				case CompareStatus.ObjModified:
					return 3;
				case CompareStatus.ObjDeleted:
					return 4;
				default:
					return 0;
			}
		}

		private void ShowTreeNode(SyncTreeNode treeNode, ICNSPairNode icnNode)
		{
			treeNode.CheckState = GetBaseTreeNodeCheckState(treeNode, icnNode);
			treeNode.IconIndex = GetBaseTreeNodeIconIndex(icnNode);
		}

		/// <summary>
		/// Links the tree node to its model node before ShowTreeNode reads the model's status.
		/// </summary>
		private void PrepareTreeNode(SyncTreeNode treeNode, ICNSPairNode icnNode)
		{
			PrepareUnknownTreeNode(treeNode, icnNode);
			ShowTreeNode(treeNode, icnNode);
		}

		/// <summary>
		/// A null RefNode marks this as a collection node. GetBaseCheckState, PrepareNode,
		/// FillSubNodes and RestoryNotAssembledNode all branch on that.
		/// </summary>
		private void PreapreCollectionNode(SyncTreeNode treeNode, ICNSPairTreeCollection icnNode)
		{
			treeNode.RefNode = null;
			treeNode.CollNode = icnNode;
			treeNode.NodeType = icnNode.ItemType;
		}

		/// <summary>
		/// Like the object rule, but the collection must also be non-empty, and its own compare
		/// status plays no part.
		/// </summary>
		private CheckStateAdv GetBaseCollectionNodeCheckState(SyncTreeNode treeNode, ICNSPairTreeCollection icnNode)
		{
			if (icnNode.Count > 0 && icnNode.CanCheck() && treeNode.Level < 2)
			{
				if (icnNode.GetCheckStatus() != CheckStatus.chStandard)
					return CheckStateAdv.Unchecked;
				else
					return CheckStateAdv.Checked;
			}
			return CheckStateAdv.Disable;
		}

		private CheckStateAdv GetBaseCheckState(SyncTreeNode treeNode)
		{
			if (treeNode.RefNode != null)
				return GetBaseTreeNodeCheckState(treeNode, treeNode.RefNode);
			else
				return GetBaseCollectionNodeCheckState(treeNode, treeNode.CollNode);
		}

		/// <summary>
		/// The icon is a per-type base index plus a status offset: Equal +0, Added +1, Modified +2,
		/// Deleted +3. Example: a table collection with status Modified gives 49 + 2 = 51. Empty
		/// collections use the base index, and Unknown or unlisted statuses fall back to 0.
		/// </summary>
		private int GetBaseCollectionNodeIconIndex(ICNSPairTreeCollection icnNode)
		{
			int inOpen = GetEqualIconIndexByObjectType(icnNode.ItemType);
			if (icnNode.Count == 0)
				return inOpen;
			switch (icnNode.GetCompareStatus())
			{
				case CompareStatus.ObjEqual:
					return inOpen;
				case CompareStatus.ObjAdded:
					return inOpen + 1;
				case CompareStatus.ObjModified:
					return inOpen + 2;
				case CompareStatus.ObjDeleted:
					return inOpen + 3;
				case CompareStatus.ObjUnknown:
					return 0;
				default:
					return 0;
			}
		}



		private void ShowCOllectionNode(SyncTreeNode rootNode, SyncTreeNode childNode, ICNSPairTreeCollection icnNode)
		{
			childNode.CheckState = GetBaseCollectionNodeCheckState(childNode, icnNode);
			childNode.IconIndex = GetBaseCollectionNodeIconIndex(icnNode);
		}

		/// <summary>
		/// Attaches the collection node to its parent, or to the staging node when the parent is
		/// null, before computing its check state and icon.
		/// </summary>
		private void PrepareToShowCollection(SyncTreeNode rootNode, SyncTreeNode childNode, ICNSPairTreeCollection icnNode)
		{
			this.AddToTempNode(rootNode, childNode);
			this.ShowCOllectionNode(rootNode, childNode, icnNode);
		}

		/// <summary>
		/// Recomputes check state and icon for a node that has just returned from a filter list. A
		/// null node is ignored.
		/// </summary>
		private void PrepareNode(SyncTreeNode nodeex)
		{
			if (nodeex == null)
				return;
			if (nodeex.RefNode != null)
				this.ShowTreeNode(nodeex, nodeex.RefNode);
			else
				this.ShowCOllectionNode((SyncTreeNode)nodeex.Parent, nodeex, nodeex.CollNode);
		}

		/// <summary>
		/// Base icon index for a collection type, used by GetBaseCollectionNodeIconIndex. Unlisted
		/// types get 5, and several types share the same base.
		/// </summary>
		public static int GetEqualIconIndexByObjectType(SQLObject objType)
		{
			int inEqual = 5;
			switch (objType)
			{
				case SQLObject.otEvent:
					inEqual = 33;
					break;
				case SQLObject.otRoutine:
					inEqual = 33;
					break;
				case SQLObject.otUDF:
					inEqual = 61;
					break;
				case SQLObject.otTable:
					inEqual = 49;
					break;
				case SQLObject.otTrigger:
					inEqual = 53;
					break;
				case SQLObject.otUser:
					inEqual = 57;
					break;
				case SQLObject.otView:
					inEqual = 61;
					break;
				case SQLObject.otSQLScript:
					inEqual = 21;
					break;
				case SQLObject.otFunction:
					inEqual = 29;
					break;
				case SQLObject.otDatabase:
					inEqual = 45;
					break;
				case SQLObject.otPartition:
					inEqual = 49;
					break;
				case SQLObject.otSP:
					inEqual = 45;
					break;
				case SQLObject.otForeignKey:
					inEqual = 61;
					break;
				case SQLObject.otIndex:
					inEqual = 61;
					break;
			}
			return inEqual;
		}

		/// <summary>
		/// Only attaches the node. Its check state and icon are set separately by PrepareTreeNode.
		/// </summary>
		private void PrepareToShowTreeNode(SyncTreeNode rootNode, SyncTreeNode childNode, ICNSPairNode icnTreeNode)
		{
			this.AddToTempNode(rootNode, childNode);
		}

		private void PrepareUnknownTreeNode(SyncTreeNode treeNode, ICNSPairNode icnNode)
		{
			treeNode.RefNode = icnNode;
			treeNode.NodeType = icnNode.ItemType;
		}

		/// <summary>
		/// Model nodes show their friendly name, and other named objects such as collections show
		/// Name. Each node keeps a back-reference to this view.
		/// </summary>
		private SyncTreeNode GetNewNode(INamedObject aNode)
		{
			SyncTreeNode newNode = new SyncTreeNode();
			newNode.Tree = this;			
			if( aNode is ICNSPairNode)
				newNode.Text = (aNode as ICNSPairNode).GetFriendlyName();
			else
				newNode.Text = aNode.Name;

            return newNode;
		}

		/// <summary>
		/// Hidden first-level collection nodes, keyed by SQLObject type. Parked nodes keep their
		/// children while out of the view.
		/// </summary>
		System.Collections.SortedList m_arrFilteredNodes = new System.Collections.SortedList();

		public System.Collections.SortedList FilteredNodes
		{
			get { return m_arrFilteredNodes; }
			set { m_arrFilteredNodes = value; }
		}

		/// <summary>
		/// Hidden first-level collections move into FilteredNodes, keyed by type. Then every
		/// collection is re-added in fixed order: tables, views, procedures, functions, triggers.
		/// Types outside that order are re-added after them. SortedList.Add throws on a duplicate type
		/// key.
		/// </summary>
		private void ApplyFilterFirstLevel()
		{
			System.Collections.SortedList toBeAdded = new System.Collections.SortedList();
			foreach (SyncTreeNode node in Nodes)
			{
				if (!IsShowedFirstLevel(node.NodeType))
					FilteredNodes.Add(node.NodeType, node);
				else
					toBeAdded.Add(node.NodeType, node);
			}

			foreach (SyncTreeNode node in FilteredNodes.Values)
			{
				toBeAdded.Add(node.NodeType, node);
			}

			Nodes.Clear();

            TryToShowFirstLevelEx(toBeAdded, SQLObject.otTable);
            TryToShowFirstLevelEx(toBeAdded, SQLObject.otView);
            TryToShowFirstLevelEx(toBeAdded, SQLObject.otSP);
            TryToShowFirstLevelEx(toBeAdded, SQLObject.otFunction);
            TryToShowFirstLevelEx(toBeAdded, SQLObject.otTrigger);

			// Nodes that the fixed order did not attach (TreeView still null) are added in the
			// SortedList's key order. TryToShowFirstLevelEx still keeps out any type the filter
			// hides.
			foreach (SyncTreeNode node in toBeAdded.Values)
			{
				if (node.TreeView == null)
					TryToShowFirstLevelEx(toBeAdded, node.NodeType);
			}
		}

		/// <summary>
		/// Maps a collection type to its object-filter flag. Types without a flag are always shown.
		/// Filter must be set before this is called, which FilterApply does first.
		/// </summary>
		private bool IsShowedFirstLevel(SQLObject otKey)
		{
			switch (otKey)
			{
                case SQLObject.otTable:
                    return Filter.ObjFilter.Tables;
				case SQLObject.otView:
					return Filter.ObjFilter.Views;

				case SQLObject.otSP:
					return Filter.ObjFilter.Procedures;

				case SQLObject.otFunction:
					return Filter.ObjFilter.Functions;

				case SQLObject.otTrigger:
					return Filter.ObjFilter.Triggers;

				case SQLObject.otUser:
					return Filter.ObjFilter.Users;
				default:
					return true;
			}
		}

		/// <summary>
		/// For each top-level node that has a checkbox, derives its tri-state from its children
		/// after filtering.
		/// </summary>
		private void RefreshFirstLevelCheckState()
		{
			foreach (SyncTreeNode node in Nodes)
			{
				if (GetBaseCheckState(node) != CheckStateAdv.Disable)
					ChangeNodeState(node);
			}
		}

		/// <summary>
		/// Attaches the node only when it is present and its type passes the filter. If it was
		/// parked, its icon and check state are recomputed and it leaves FilteredNodes; otherwise
		/// it stays parked.
		/// </summary>
		private void TryToShowFirstLevelEx(System.Collections.SortedList sl, SQLObject otKey)
		{
			if (sl.ContainsKey(otKey) && IsShowedFirstLevel(otKey))
			{
				SyncTreeNode node = (SyncTreeNode)sl[otKey];
				this.Nodes.Add(node);
				if (FilteredNodes.ContainsKey(otKey))
				{
					PrepareNode(node);
					FilteredNodes.Remove(otKey);
				}
			}
		}


		/// <summary>
		/// Aggregates the children's states. Only Checked, Unchecked and Unknown children decide
		/// the result; Disable children are ignored. All Checked gives Checked, all Unchecked gives
		/// Unchecked, and none of the three (or no children) gives Disable. Any mix or any Unknown
		/// child gives Unknown; for example, Checked plus Unchecked gives Unknown.
		/// </summary>
		private void ChangeNodeState(ThreeStateTreeNode node)
		{
			if (node == null)
				return;
			bool checkedChild = false;
			bool unCheckedChild = false;
			bool disabledChild = false;
			bool unknownChildren = false;
			CheckStateAdv currState = node.CheckState;
			foreach (TreeNode chNode in node.Nodes)
			{
				currState = GetChecked((ThreeStateTreeNode)chNode);
				switch (currState)
				{
					case CheckStateAdv.Checked:
						checkedChild = true;
						break;
					case CheckStateAdv.Unchecked:
						unCheckedChild = true;
						break;
					case CheckStateAdv.Unknown:
						disabledChild = true;
						break;
					case CheckStateAdv.Disable:
						unknownChildren = true;
						break;
				}
			}

			if (checkedChild && !unCheckedChild && !disabledChild)
			{
				node.CheckState = CheckStateAdv.Checked;
				return;
			}
			else if (!checkedChild && unCheckedChild && !disabledChild)
			{
				node.CheckState = CheckStateAdv.Unchecked;
				return;
			}
			else if (!checkedChild && !unCheckedChild && !disabledChild)
			{
				node.CheckState = CheckStateAdv.Disable;
				return;
			}
			node.CheckState = CheckStateAdv.Unknown;
		}

		/// <summary>
		/// Sets the visual state and writes it to the model. Anything other than Checked becomes
		/// chSkipped.
		/// </summary>
		private void FilteredNodeRecheck(SyncTreeNode node, CheckStateAdv state)
		{
			SetChecked(node, state);
			DoRecheck(node, state == CheckStateAdv.Checked);
		}

		/// <summary>
		/// Marks every hidden node as skipped in the model. This covers parked first-level
		/// collections, parked children of those, and parked children and grandchildren of visible
		/// nodes, so nothing hidden by the filter stays checked. CheckLock is raised for the
		/// duration and lowered in finally.
		/// </summary>
		private void ResetFilteredNodes()
		{
			++CheckLock;
			try
			{
			foreach (SyncTreeNode node in FilteredNodes.Values)
			{
				FilteredNodeRecheck(node, CheckStateAdv.Unchecked);
			}

			foreach (SyncTreeNode node in FilteredNodes.Values)
			{
				foreach (SyncTreeNode child in node.Nodes)
                        {
                            ResetFromFilteredNode(child);
                        }
			}

			foreach (SyncTreeNode node in this.Nodes)
			{
                ResetFromFilteredNode(node);

				foreach (SyncTreeNode child in node.Nodes)
				{
					ResetFromFilteredNode(child);
				}
			}
			}
			finally
			{
				--CheckLock;
			}
		}

        /// <summary>
        /// Each node's own FilteredNodes holds its hidden children keyed by full name.
        /// </summary>
        private void ResetFromFilteredNode(SyncTreeNode node)
        {
            foreach (SyncTreeNode mchild in node.FilteredNodes.Values)
            {
                FilteredNodeRecheck(mchild, CheckStateAdv.Unchecked);
            }
        }

		/// <summary>
		/// Progress sink for tree building. It may be null; most uses check for that, but
		/// CallbackReset does not.
		/// </summary>
		Quest.Compare.General.SysInterfaces.IProgressStatus m_callback;

		public Quest.Compare.General.SysInterfaces.IProgressStatus Callback
		{
			get
			{
				return m_callback;
			}
			set
			{
				if (m_callback == value)
					return;
				m_callback = value;
			}
		}

		/// <summary>
		/// Connection options collected by OnCmdStop for each side and handed to the new command
		/// manager once both have arrived.
		/// </summary>
		Quest.Compare.Schema.Common.PlInterfaces.ConnectionOptions m_connectionoptsFirst, m_connectionoptsSecond;

		/// <summary>
		/// Two passes over the top-level nodes. First, every visible child moves into its parent's
		/// FilteredNodes, keyed by FullName; a duplicate name under one parent makes Add throw.
		/// Then every parked child is retried, including ones hidden by an earlier call. Survivors
		/// are re-added in FullName order, because SortedList keeps keys sorted.
		/// </summary>
		private void ApplyFilter()
		{
			Cursor old = Cursor;
			Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.BeginUpdate();
			foreach (SyncTreeNode node in this.Nodes)
			{
				foreach (SyncTreeNode usernode in node.Nodes)
				{
					node.FilteredNodes.Add(((IFullNamedObject)usernode.RefNode).FullName, usernode);
				}
				node.Nodes.Clear();
			}

			foreach (SyncTreeNode node in this.Nodes)
			{
				for (int i = 0; i < node.FilteredNodes.Count; i++)
				{
					var child = (SyncTreeNode)node.FilteredNodes.GetByIndex(i);
					// A successful move removes the entry, so the next entry shifts into index i.
					// Stepping back keeps it from being skipped.
					if (TryToShowByStatus(node, child))
						i--;
				}
			}
			this.EndUpdate();
			Cursor = old;
		}

		/// <summary>
		/// Moves the child back under its parent and refreshes its display when its status passes
		/// the filter. Returns true when it was moved.
		/// </summary>
		private bool TryToShowByStatus(SyncTreeNode nodeParent, SyncTreeNode nodeChild)
		{
			string strName = ((IFullNamedObject)nodeChild.RefNode).FullName;
			if (IsShowedByStatus(nodeChild.RefNode.GetCompareStatus()))
			{
				SyncTreeNode newNode = (SyncTreeNode)nodeParent.FilteredNodes[strName];
				nodeParent.Nodes.Add(newNode);
				nodeParent.FilteredNodes.Remove(strName);
				PrepareNode(newNode);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Statuses without a filter flag, such as Unknown, are always shown.
		/// </summary>
		private bool IsShowedByStatus(CompareStatus csStatus)
		{
			switch (csStatus)
			{
				case CompareStatus.ObjModified:
					return Filter.DiffFilter.Modified;
				case CompareStatus.ObjEqual:
					return Filter.DiffFilter.Equal;
				case CompareStatus.ObjAdded:
					return Filter.DiffFilter.Added;
				case CompareStatus.ObjDeleted:
					return Filter.DiffFilter.Deleted;
				default:
					return true;
			}
		}

		private int startedProgressPosition;
		int m_nRootNodeCount;

		/// <summary>
		/// Command object created in InitializeComponent and hosted as a child control. It queues
		/// the server, fill and script commands whose results arrive in OnCmdStop.
		/// </summary>
		Quest.Compare.Schema.Common.Pl.CNSCommander cnscmder;
		public Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander GetCurrentCommander()
		{
			return this.cnscmder;
		}

		/// <summary>
		/// Marks processing and refreshes toolbar state. With true, the connect-parameter flags are
		/// cleared and both sides' parameters are requested; OnCmdStop continues from their
		/// results. With false, the existing manager is reused and connection starts at once.
		/// </summary>
		public void BuildPairTree(System.Boolean bCreateCmdManager)
		{
			IProgressStatus status = Callback;

            LinkParameters.State.Processing = true;//for ToolBars Refresh
			LinkParameters.RaiseRefreshStates();

			Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander performer = GetCurrentCommander();

			if (bCreateCmdManager)
			{
				m_states &= ~(States.ConnectParamsGotFirst | States.ConnectParamsGotSecond | 
                    States.ConnectParamsNotGotFirst | States.ConnectParamsNotGotSecond); 

				performer.GetConnectParams(true, LogicalCommandArgs.Empty);
				performer.GetConnectParams(false, LogicalCommandArgs.Empty);
			}
			else
			{
				performer.SetCurrentCmdManager(false);
				BuildPairTree();
			}
		}



		/// <summary>
		/// Applies the current PL settings, clears the connection flags and queues server
		/// connection for both sides followed by the pair-tree fill. Their results come back
		/// through OnCmdStop.
		/// </summary>
		private void BuildPairTree()
		{
			Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander performer = GetCurrentCommander();
			performer.SetPLSettings(Options.Instance.PLSettings, LogicalCommandArgs.Empty);

            m_states &= ~(States.ConnectedFirst | States.ConnectedSecond | 	
                States.NotConnectedFirst | States.NotConnectedSecond); 


			performer.GetServer(true, LogicalCommandArgs.Empty);
			performer.GetServer(false, LogicalCommandArgs.Empty);
			performer.FillPairTree(LogicalCommandArgs.Empty);
			performer.SetCurrentCmdManager(true);
		}

		private void InitializeComponent()
		{
            this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
            // 
            // cnscmder
            // 
            this.cnscmder.Location = new System.Drawing.Point(17, 17);
            this.cnscmder.Name = "cnscmder";
            this.cnscmder.TabIndex = 0;
            this.cnscmder.Text = "cnscmder";
            // 
            // SyncTreeView
            // 
            this.Controls.Add(this.cnscmder);

		}
		/// <summary>
		/// Rebuilds the visible tree from the current root. The root's item count feeds SetNewStep.
		/// Any exception sets the error caption, returns false and leaves the view empty. Deinit is
		/// called only on the path that finishes without an exception.
		/// </summary>
		public System.Boolean ReBuildTree(Quest.Compare.General.SysInterfaces.IProgressStatus callback)
		{
			ICNSCommander comm =  GetCurrentCommander();
			comm.SetCurrentCmdManager(true);
			this.m_callback = callback;
			bool bRes = true;
			try
			{
				ICNSPairNode root = LinkParameters.RootNode;
				if (root != null)
					m_nRootNodeCount = root.GetItems().Count;

				if (callback != null)
				{
					callback.SetMessage(resRetriving);
					callback.SetCaption(resMainText);
					callback.RepaintProgress();
				}

				bRes = PerformTree();

				if (callback != null)
					callback.Deinit();
			}
			catch (System.Threading.ThreadAbortException)
			{
				if (callback != null)
					callback.SetCaption(retErrMain);
				bRes = false;
			}
			catch (System.Threading.ThreadInterruptedException)
			{
				if (callback != null)
					callback.SetCaption(retErrMain);
				bRes = false;
			}
			catch
			{
				if (callback != null)
					callback.SetCaption(retErrMain);
				bRes = false;
			}
			if (!bRes)
				Nodes.Clear();

			return bRes;
		}



		/// <summary>
		/// The filter steps run in a fixed order: first-level types, then second-level statuses,
		/// then clearing model checks on hidden nodes, then recomputing top-level tri-states. Any
		/// exception returns false.
		/// </summary>
		public bool FilterApply(FilterEventArgs args)
		{
			Filter = args.Filter;
			try
			{
                BeginUpdate();
                try
                {
                    ApplyFilterFirstLevel();
                    ApplyFilter();
                    ResetFilteredNodes();
                    RefreshFirstLevelCheckState();
                }
                finally
                {
                    EndUpdate();
                }
                
 			    return true; 
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Raised by OnCmdStop when a DDL script command succeeds.
		/// </summary>
		public event EventHandler ScriptsFilled;

		/// <summary>
		/// Only queues the command. Completion is reported through OnCmdStop and ScriptsFilled.
		/// </summary>
		public void RequestDDLScripts(ICNSPairNode icnspairnode, Quest.Compare.General.SysInterfaces.ICNSComparedDocs icnsncompareddocs)
		{
			Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander performer = GetCurrentCommander();
			performer.GetDDLScripts(icnspairnode, icnsncompareddocs, LogicalCommandArgs.Empty);
		} 


		public void RequestNodeSyncScripts(ICNSPairNode icnspairnode, Quest.Compare.Schema.Common.PlInterfaces.IScriptBuilder iscriptbuilder)
		{
			Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander performer = GetCurrentCommander();
			performer.GetNodeSyncScripts(icnspairnode, iscriptbuilder, LogicalCommandArgs.Empty);
		}

		/// <summary>
		/// True when some top-level node with children is checked, partly checked (Unknown) or has
		/// its Checked flag set.
		/// </summary>
		public bool IsAnyChecked()
		{
			bool brez = false;
			foreach (SyncTreeNode node in this.Nodes)
			{
				if (node.CheckState == CheckStateAdv.Checked || 
					node.CheckState == CheckStateAdv.Unknown ||
					node.Checked)
				{
					if (node.Nodes.Count > 0)
					{
						brez = true;
						break;
					}
				}
			}
			return brez;
		}

		/// <summary>
		/// When true, a successful tree build marks the project modified and clears its file name.
		/// </summary>
		bool m_ReallyCreateNewProject = false;
		public bool ReallyCreateNewProject
		{
			get { return m_ReallyCreateNewProject; }
			set{m_ReallyCreateNewProject = value;}
		}

		/// <summary>
		/// Applies only to the pair-tree fill command and its subclasses. The command gets the
		/// progress range from the current index up to the quota, for example 20 to 90; if the
		/// index is already past the quota, the range stays at the current index. The
		/// PairTreeBuilding flag makes the callback's Abort cancel the command. Showing and
		/// refreshing the progress are queued with BeginInvoke to run on the control's thread.
		/// </summary>
		private void OnCmdStart(System.Type typeCmd, CommandStartEventArgs e, params System.Object[] oParams)
		{
			if (typeCmd == typeof(Quest.Compare.Schema.Common.Pl.CNSCmdFillPairTree) || typeCmd.IsSubclassOf(typeof(Quest.Compare.Schema.Common.Pl.CNSCmdFillPairTree)))
			{
				if (this.Callback != null)
				{
					Callback.SetIndexInterval(new Interval(0, 100, 0));
					ICommandProgress prog = e.Progress;
					var cur = Callback.GetCurrentIndex();
					Interval intr = new Interval(cur, cur < c_dPairTreeBuildingQuota ? (int)c_dPairTreeBuildingQuota : cur, cur);
					prog.SetIndexInterval(intr);
					m_states |= States.PairTreeBuilding;

					Callback.Abort += OnCallback_Abort;
					Callback.AbortEnable = true;
					Quest.Compare.General.SysInterfaces.EventArgsAdv evargs = new Quest.Compare.General.SysInterfaces.EventArgsAdv(prog);

					this.BeginInvoke(new Quest.Compare.General.SysInterfaces.EventHandlerAdv(this.CallbackShow), new object[] { this, evargs });
					this.BeginInvoke(new Quest.Compare.General.SysInterfaces.EventHandlerAdv(this.RefreshProgress), new object[] { this, evargs });
				}




			}
		}

		/// <summary>
		/// Forwards intermediate progress of the pair-tree fill to the callback on the control's
		/// thread.
		/// </summary>
		private void OnCmdExecuting(System.Type typeCmd, CommandExecutingEventArgs e, params System.Object[] oParams)
		{
			if (typeCmd == typeof(Quest.Compare.Schema.Common.Pl.CNSCmdFillPairTree) || typeCmd.IsSubclassOf(typeof(Quest.Compare.Schema.Common.Pl.CNSCmdFillPairTree)))
			{
				if (this.Callback != null)
				{

					ICommandProgress prog = e.Progress;
					Quest.Compare.General.SysInterfaces.EventArgsAdv evargs = new Quest.Compare.General.SysInterfaces.EventArgsAdv(prog);
					this.BeginInvoke(new Quest.Compare.General.SysInterfaces.EventHandlerAdv(this.RefreshProgress), new object[] { this, evargs });
				}
			}
		}

		/// <summary>
		/// Dispatches finished commands by type. For the pair-tree fill it detaches the abort
		/// handler and clears the building flag. On success it stores the new root from oParams[0]
		/// and rebuilds the view; on failure it clears the connection flags and queues server
		/// connection again. In both cases it ends processing and raises TreeBuild.
		/// </summary>
		private void OnCmdStop(System.Type typeCmd, CommandStopEventArgs e, params System.Object[] oParams)
		{
            if (typeCmd == typeof(Quest.Compare.Schema.Common.Pl.CNSCmdFillPairTree) || typeCmd.IsSubclassOf(typeof(Quest.Compare.Schema.Common.Pl.CNSCmdFillPairTree)))
            {
                if (this.Callback != null)
                {
                    Callback.AbortEnable = false;
                    Callback.Abort -= OnCallback_Abort;
                    m_states &= ~States.PairTreeBuilding;
                }
                if (e.ExecutionResult == CommandExecutionResult.Success)
                {
                    try
                    {
                        if (Callback != null)
                        {
                            Callback.AbortEnable = false;
                            Callback.SetCurrentIndex(90);
                        }

                        LinkParameters.RootNode = (ICNSPairNode)(oParams)[0];

                        Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander comm = GetCurrentCommander();
                        comm.SetCurrentCmdManager(false);
                        comm.ExchangeWClear();

                        LinkParameters.State.DBObjectsTreeBuilt =
                            ReBuildTree(Callback);
                    }
                    finally
                    {
                        if (Callback != null)
                        {
                            Callback.Deinit();
                        }
                    }
                    LinkParameters.State.ConnectedToServers = true;
                    if (ReallyCreateNewProject)
                    {
                        LinkParameters.IsProjectModified = true;
                        LinkParameters.ProjectFileName = string.Empty;
                    }
                }
                else
                {
                    Quest.Compare.Schema.Common.PlInterfaces.ICNSCommander comm = GetCurrentCommander();

                    m_states &= ~(States.ConnectedFirst | States.ConnectedSecond | States.NotConnectedFirst | States.NotConnectedSecond);

                    comm.GetServer(true, LogicalCommandArgs.Empty);
                    comm.GetServer(false, LogicalCommandArgs.Empty);
                }

                LinkParameters.State.Processing = false; //for ToolBars refresh...
                LinkParameters.RaiseRefreshStates();

                BuildTreeEventArgs ea = new BuildTreeEventArgs();
                ea.StopArgs = e;
                RaiseTreeBuild(this, ea);
                LinkParameters.RaiseRefreshStates();

                return;
            }

            if (typeCmd == typeof(Quest.Compare.Schema.Common.Pl.CNSCmdGetServer) ||
                typeCmd.IsSubclassOf(typeof (Quest.Compare.Schema.Common.Pl.CNSCmdGetServer)))
            {
                // oParams[0] says which side the command served, and on success oParams[1] holds
                // the connected server node.
                bool bFirst = (bool)(oParams[0]);
                if (e.ExecutionResult == CommandExecutionResult.Success)
                {
                    ICNSNode server = (ICNSNode)(oParams[1]);

                    if (bFirst)
                    {
                        LinkParameters.SourceServer = server;
                    }
                    else
                    {
                        LinkParameters.TargetServer = server;
                    }

                    m_states |= (bFirst ? States.ConnectedFirst : States.ConnectedSecond);

                    // Refreshes only after both sides have reported, whatever the outcome. For
                    // example, ConnectedFirst (1) plus NotConnectedSecond (8) satisfies both
                    // masks.
                    if ((m_states & (States.ConnectedFirst | States.NotConnectedFirst)) != 0 &&
                        (m_states & (States.ConnectedSecond | States.NotConnectedSecond)) != 0)
                    {
                        LinkParameters.RaiseRefreshStates();
                    }
                }
                else
                {
                    m_states |= (bFirst ? States.NotConnectedFirst : States.NotConnectedSecond);

                    if (e.ErrorException != null)
                    {
                        ExceptionCore.SendException(e.ErrorException);
                    }
                }
            }
            else if (typeCmd == typeof (Quest.Compare.Schema.Common.Pl.CNSCmdGetDDLScripts) ||
                     typeCmd.IsSubclassOf(typeof (Quest.Compare.Schema.Common.Pl.CNSCmdGetDDLScripts)))
            {
                if (e.ExecutionResult == CommandExecutionResult.Success)
                {
                    ScriptsFilled.Invoke(this, new EventArgsAdv());
                }
                else if (e.ErrorException != null)
                {
                    ExceptionCore.SendException(e.ErrorException);
                }
            }
            else if (typeCmd == typeof(Quest.Compare.Schema.Common.Pl.CNSCmdGetConnectParams) ||
                    typeCmd.IsSubclassOf(typeof(Quest.Compare.Schema.Common.Pl.CNSCmdGetConnectParams)))
            {
                // oParams[0] selects the side, and on success oParams[1] carries its
                // ConnectionOptions.
                bool bFirst = (bool)(oParams[0]);
                if (e.ExecutionResult == CommandExecutionResult.Success)
                {
                    m_states |= bFirst ? States.ConnectParamsGotFirst : States.ConnectParamsGotSecond;
                    if (bFirst)
                    {
                        m_connectionoptsFirst = (ConnectionOptions)oParams[1];
                    }
                    else
                    {
                        m_connectionoptsSecond = (ConnectionOptions)oParams[1];   
                    }

                    if ((m_states & (States.ConnectParamsGotFirst | States.ConnectParamsNotGotFirst)) != 0 &&
                        (m_states & (States.ConnectParamsGotSecond | States.ConnectParamsNotGotSecond)) != 0)
                    {

                        // The command manager is recreated and the tree built only when parameters
                        // for both sides were obtained; if either failed, only the processing state is cleared.
                        if ((m_states & (States.ConnectParamsGotFirst | States.ConnectParamsGotSecond)) !=
                            (States.ConnectParamsGotFirst | States.ConnectParamsGotSecond))
                        {
                            LinkParameters.State.Processing = false;
                            LinkParameters.RaiseRefreshStates();
                        }
                        else
                        {							  
							// A new command manager is created and started before both sides'
							// options are set on it. Only then does BuildPairTree queue the
							// connection and fill.
							ICNSCommander commander = GetCurrentCommander();
							commander.CreateCmdManager(false);
							commander.Start();
							commander.SetConnectParams(m_connectionoptsFirst, true, LogicalCommandArgs.Empty);
							commander.SetConnectParams(m_connectionoptsSecond, false, LogicalCommandArgs.Empty);
							BuildPairTree();
                            return;
                        }
                    }
                }
                else
                {
                    // A failure still counts as that side reporting. Once both sides have
                    // reported, processing ends without building.
                    m_states |= bFirst ? States.ConnectParamsNotGotFirst : States.ConnectParamsNotGotSecond;

                    if ((m_states & (States.ConnectParamsGotFirst | States.ConnectParamsNotGotFirst)) != 0 &&
                        (m_states & (States.ConnectParamsGotSecond | States.ConnectParamsNotGotSecond)) != 0)
                    {
                        LinkParameters.State.Processing = false;
                        LinkParameters.RaiseRefreshStates();
                    }

                    if (e.ErrorException != null)
                    {
                        ExceptionCore.SendException(e.ErrorException);
                    }
                }
            }
		}

	    /// <summary>
	    /// Copies every progress field from the command's progress object into the callback and
	    /// repaints. It does nothing unless Tag is an ICommandProgress and a callback is set.
	    /// </summary>
	    private void RefreshProgress(object sender, EventArgsAdv e)
		{
			object obj = e.Tag;
			if (obj != null)
			{
				ICommandProgress prog = obj as ICommandProgress;
				if (prog != null && Callback != null)
				{
					Callback.SetCurrentIndex(prog.GetCurrentIndex());
					Callback.SetCaption(prog.GetCaption());
					Callback.SetMessage(prog.GetMessage());
					Callback.SetCurrentStep(prog.GetCurrentStep());
					Callback.SetDescription(prog.GetDescription());

					Callback.RepaintProgress();
				}
			}
		}

		private void SyncTreeView_AfterCheck(object sender, TreeViewEventArgs e)
		{
			DoRecheck((SyncTreeNode)e.Node, e.Node.Checked);
		}
		private void SyncTreeView_AfterCheckEx(object sender, TreeViewEventArgs e)
		{
			DoRecheck((SyncTreeNode)e.Node, e.Node.Checked);
		}

		/// <summary>
		/// Writes the checkbox choice to the model: checked becomes chStandard, unchecked becomes
		/// chSkipped. Collection nodes, whose RefNode is null, are not changed.
		/// </summary>
		private void DoRecheck(SyncTreeNode node, bool lchecked)
		{
			ICNSPairNode rnode = node.RefNode;
			if (rnode != null)
			{
				if (lchecked)
				{
					rnode.SetCheckStatus(CheckStatus.chStandard);
				}
				else
				{
					rnode.SetCheckStatus(CheckStatus.chSkipped);
				}
			}
		}

		/// <summary>
		/// Must run once after construction, before any build. It creates and starts a command
		/// manager if none exists yet, then subscribes the command and tree events; a second call
		/// would subscribe every handler twice.
		/// </summary>
		public void PostInitializeComponent()
		{
			ICNSCommander commander = GetCurrentCommander();
			ICNSCommandManager mgr = commander.GetCurrentCmdManager();
			if (mgr == null)
			{
				commander.CreateCmdManager(true);
				commander.Start();
			}
			commander.SetCurrentCmdManager(true);


			commander.CmdStop += OnCmdStop;
			commander.CmdStart += OnCmdStart;
			commander.CmdExecuting += OnCmdExecuting;

			this.AfterCheck += SyncTreeView_AfterCheck;
			this.AfterCheckEx += SyncTreeView_AfterCheckEx;
			this.BeforeExpand += SyncTreeView_BeforeExpand;
		}

		/// <summary>
		/// Detaches the command event handlers before the base class disposes the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ICNSCommander commander = GetCurrentCommander();
				if (commander != null)
				{
					commander.CmdExecuting -= OnCmdExecuting;
					commander.CmdStart -= OnCmdStart;
					commander.CmdStop -= OnCmdStop;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Nodes at Level 1 or deeper are cleared and refilled on every expand, so they reflect the
		/// current model. Top-level nodes are filled only while not yet assembled. If filling
		/// throws, the node collapses and gets its placeholder back.
		/// </summary>
		private void SyncTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			SyncTreeNode node = (SyncTreeNode) e.Node;
			if (node.Level >= 1)
			{
                node.Nodes.Clear();
				node.Assembled = false;
			}
			if (!node.Assembled)
			{
				try
				{
					BeginUpdate();
					try
					{
						node.Nodes.Clear();
						FillSubNodes(node);
					}
					finally
					{
						EndUpdate();
					}
					node.Assembled = true;
				}
				catch
				{
                    node.Collapse();
					RestoryNotAssembledNode(node);
				}
			}
		}

		/// <summary>
		/// Passes force true, which turns off the AssemblyLevel cutoff all the way down, so the
		/// whole subtree under the node is built at once.
		/// </summary>
		private void FillSubNodes(SyncTreeNode node)
		{
			if (node.RefNode == null)
				FillCollectionChildren(node, node.CollNode, node.Level + 1, true);
			else
				FillTreeNodeChildren(node, node.RefNode, node.Level + 1, true);
		}

		/// <summary>
		/// Adds one empty child so the expand glyph appears, and marks the node assembled only when
		/// the model has nothing to show. Example: a collection with 3 items gets a placeholder and
		/// Assembled false; an empty one gets Assembled true.
		/// </summary>
		private void RestoryNotAssembledNode(SyncTreeNode node)
		{
			bool hasChildren;
			if (node.RefNode == null)
				hasChildren = node.CollNode.Count > 0;
			else
				hasChildren = (node.RefNode.GetItems() != null) &&
				              (node.RefNode.GetItems().Count > 0);

			node.Assembled = !hasChildren;
			if (hasChildren)
				node.Nodes.Add(new SyncTreeNode(){Tree = this});
		}

		/// <summary>
		/// Connection and build progress bits shared by BuildPairTree, OnCmdStart, OnCmdStop and
		/// OnCallback_Abort.
		/// </summary>
		States m_states = States.None;

		/// <summary>
		/// Cancels the current command only while the pair tree is being built.
		/// </summary>
		private void OnCallback_Abort(object sender, EventArgsAdv e)
		{
			if ((m_states & States.PairTreeBuilding) != 0)
				GetCurrentCommander().CancelCurrentCommand(false);
		}

		private void CallbackShow(object sender, EventArgsAdv e)
		{
			if (Callback != null)
			{
				Callback.Init();
			}
		}

		/// <summary>
		/// Reinitializes the callback to the full 0–100 range. A callback must be set before this
		/// is called.
		/// </summary>
		private void CallbackReset()
		{
			Callback.Init();
			Callback.SetIndexInterval(new Interval(0, 100, 0));
		}

		CNSMInstance m_oEnvironment;

		/// <summary>
		/// Fetches the environment instance for this control once and caches it for later calls.
		/// </summary>
		public object GetInstance()
		{
			if (m_oEnvironment == null)
				m_oEnvironment = CNSMInstance.GetInstance(this);
			return m_oEnvironment;
		}

		/// <summary>
		/// Kept out of designer serialization and the property grid. Reads and writes go through
		/// the environment instance, and the getter returns null when there is no instance.
		/// </summary>
		[
		DesignerSerializationVisibilityAttribute(
			DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Parameters LinkParameters
		{
			get
			{
				CNSMInstance cnsm = (CNSMInstance)GetInstance();
				if (cnsm != null)
					return cnsm.LinkParameters;
				return null;
			}
			set
			{
				CNSMInstance cnsm = (CNSMInstance) GetInstance();
				if (cnsm != null)
				{
					cnsm.LinkParameters = value;
				}
			}
		}

		public event BuildTreeEventHandler TreeBuild;
		public void RaiseTreeBuild(object sender, BuildTreeEventArgs args)
		{
			if (TreeBuild != null)
				TreeBuild(sender, args);
				
		}

		/// <summary>
		/// Current filter. The filter methods read it without a null check, so it must be set
		/// first.
		/// </summary>
		public FilterSchema Filter
		{
			get
			{
				return m_Filter;
			}
			set
			{
				if (m_Filter != value)
					m_Filter = value;
			}
		}

		FilterSchema m_Filter = null;
		/// <summary>
		/// Only creates the command object. Its event wiring waits for PostInitializeComponent.
		/// </summary>
		public SyncTreeView()
		{
		    InitializeComponent();
		}




		#region ISupportInitialize Members

		public virtual void BeginInit()
		{
		}

		public virtual void EndInit()
		{
		}

		#endregion
        /// <summary>
        /// Those states are combined into bit flags
        /// </summary>
        [Flags()]
		public enum States : uint
		{
			/// <summary>
			/// Got/NotGot and Connected/NotConnected bits come in pairs per side. A side counts as
			/// reported when either bit of its pair is set, and OnCmdStop acts once both sides have
			/// reported.
			/// </summary>
			None = 0,
			ConnectedFirst = 1,
			ConnectedSecond = 2,
			NotConnectedFirst = 4,
			NotConnectedSecond = 8,
			PairTreeBuilding = 16,
			ConnectParamsGotFirst = 32,
			ConnectParamsGotSecond = 64,
			ConnectParamsNotGotFirst = 128,
			ConnectParamsNotGotSecond = 256
		}
	}
}
