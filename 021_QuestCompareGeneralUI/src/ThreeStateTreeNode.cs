using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// A tree node that has a CheckStateAdv property and uses the enclosing 
	/// ThreeStateTreeView's ImageList to display the check state of the 
	/// node.
	/// </summary>
	public class ThreeStateTreeNode : TreeNode
	{
		ThreeStateTreeView m_Tree;
		int m_iconIndex;
		CheckStateAdv m_state;

		/// <summary>
		/// Create an instance of this node and assign a particular ThreeStateTreeView
		/// to the node. The ThreeStateTreeView provides the ImageList used to 
		/// display the check state.
		/// </summary>
		/// <param name="tree"></param>
		public ThreeStateTreeNode( ThreeStateTreeView tree )
		{
			// Tree is set before CheckState so that the first RefreshIcon can reach the tree.
			Tree = tree;
			m_iconIndex = -1;
			// some methods rely on m_state being initialized, so we want this initialized
			// to a default value. 
			CheckState = CheckStateAdv.Unchecked;
		}

		/// <summary>
		/// Create an instance of this node without assigning a TreeView to it.
		/// </summary>
		public ThreeStateTreeNode()
		{
			// With no tree and no TreeView yet, this initial set draws nothing. The icon appears
			// only when RefreshIcon runs again after the node is placed in a ThreeStateTreeView.
			m_iconIndex = -1;
			// some methods rely on m_state being initialized, so we want this initialized
			// to a default value. 
			CheckState = CheckStateAdv.Unchecked;
		}

		/// <summary>
		/// Update the icon displayed for this node by requesting that the enclosing
		/// ThreeStateTreeView recalculate the icon.
		/// </summary>
		public void RefreshIcon()
		{
			// An explicitly assigned Tree wins over the TreeView holding the node. If neither is a
			// ThreeStateTreeView, the call does nothing.
			if( Tree != null )
			{
				Tree.SetNodeIcon( this );
			}
			else if( TreeView != null )
			{
				if( TreeView is ThreeStateTreeView )
					((ThreeStateTreeView)TreeView).SetNodeIcon( this );
			}
		}

		/// <summary>
		/// The CheckStateAdv property governs the icon displayed next to this node
		/// in the tree. Changing the check state causes an update in the icon displayed 
		/// next to the node.
		/// </summary>
		public CheckStateAdv CheckState
		{
			get { return m_state; }
			set
			{
				// Stored before refreshing so the icon reflects the new state. Every set
				// refreshes, even when the value is unchanged.
				m_state = value;
				RefreshIcon();
			}
		}

		/// <summary>
		/// The IconIndex member allows subclasses to set their own icons next to
		/// the node. This is useful for icons that have level information
		/// meaning that the icon needs to take into account the state of the node
		/// and its descendants for that portion of the state. Setting the IconIndex
		/// property would cause other parts of the node state to be irretrievably
		/// lost.
		/// </summary>
		public int IconIndex
		{
			get { return m_iconIndex; }
			set
			{
				m_iconIndex = value;
				RefreshIcon();
			}
		}

		/// <summary>
		/// Gets and sets the ThreeStateTreeView that will be used to display this node.
		/// </summary>
		public ThreeStateTreeView Tree
		{
			get { return m_Tree; }
			set
			{
				// Changing the tree does not refresh the icon. Call RefreshIcon afterwards if
				// needed.
				if( m_Tree != value )
				{
					m_Tree = value;
				}
			}
		}
	}
}
