/*
 * Shows SQL servers in a DevExpress tree list where each row has a clickable check image and a
 * state image for its job status. Clicking the check image flips the row's Checked value and
 * raises SelectedServersEvent so the host can act on it. A right click records the node under the
 * cursor in m_focusedNode and opens cmMenu, whose items raise CreateNewJob or
 * ShowMaintenanceWindow with that node's server name. The nested wrapper classes turn a folder and
 * server hierarchy into ID/ParentID rows, and each row supplies its own images, menu state and
 * selection event through m_tree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using System.Collections;
using Quest.JobManagement;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Quest.JobManagement.UI.Console
{
	/// <summary>
	/// This is main UI control class responsible for SQL Legacy SQL Servers.
	/// Showing SQL Legacy servers as flat list.
	/// </summary>	
	public partial class SQLServers : BaseCntrl
	{
		#region Data Members 

		public void ConnectTo(string TreeServerTitle)
		{
			//find node by name and try connect
			TreeListOperationFindNodeByText findOperation = new TreeListOperationFindNodeByText(treeListName, TreeServerTitle);
			m_treeList.NodesIterator.DoOperation(findOperation);
			// Only a leaf node is treated as a server; a folder row with children is skipped, and
			// so is a title that matches no node.
			if (findOperation.Node != null && !findOperation.Node.HasChildren)	//SQL server node
			{
				// The JMObj column is bound to JMObjWraper, which returns the row's wrapper
				// itself, so the wrapper's own click handler can be called. The click is simulated
				// only while the server is unchecked, so a server that is already checked is not
				// toggled back off.
				JMObjWrap obj = findOperation.Node.GetValue(treeListJMObj) as JMObjWrap;
				if (!obj.Checked)
					obj.m_treeList_SelectImageClick(this, new NodeClickEventArgs(findOperation.Node, new Point(1, 1)));					
			}
		}
		
		public void SetToadStyles()
		{
			// Sets the IsToad flag on the tree list; the styling that follows from it belongs to
			// InternalXtraTreeList.
			m_treeList.IsToad = true;
		}

		/// <summary>
		/// Declare event pointer types for the events.	
		/// </summary>
		public event CheckServerHandle SelectedServersEvent;

		/// <summary>
		/// Raised by JMFolderWrap when a folder's check state is toggled, with the servers whose
		/// state has to change.
		/// </summary>
		public event CheckFolderHandle SelectedFolderEvent;

		/// <summary>
		/// Create new job for the currently focused server
		/// </summary>
		public event FocusedServerHandler CreateNewJob;

		/// <summary>
		/// Show maintenance window for the currently focused server
		/// </summary>
		public event FocusedServerHandler ShowMaintenanceWindow;

		#endregion
		#region Constructors and Destructors

		// Constructors
		public SQLServers()
		{
			// This constructor supports the designer.
			InitializeComponent();
		}

		#endregion


		#region Properties
		/// <summary>
		/// Connected SQL Legacy servers collection.
		/// </summary>
		public JMServerCol Servers
		{
			get { return m_servers; }
			set 
			{
				// A null assignment is ignored, so the previous collection and binding stay in
				// place.
				if (null == value) return;
				m_servers = value;
				// Clearing DataSource first makes the tree rebind even when the same collection is
				// assigned again.
				m_treeList.DataSource = null;
				m_treeList.DataSource = m_servers;
			}
		}	
				
		/// <summary>
		/// Number of checked items.
		/// </summary>
		public int SelectedNodesCount
		{
			// Returns the stored field only; SelectedNodesCount reads and writes
			// m_selected_items_count as it was last set.
			get { return m_selected_items_count; }
			set { m_selected_items_count = value; }
		}
		#endregion


		#region Protected Overrides
		/// <summary>
		/// OnSelectedServers is invoked if the focused item get changed.
		/// Raising user-define SelectedServers event.
		/// </summary>
		protected void OnSelectedServers()
		{
			// With no subscriber, no arguments are built and the tree is not refreshed.
			if (null != SelectedServersEvent)
			{
				// The server is found by indexing m_servers with the node's Id. The value reported
				// is the Checked column of m_focusedNode, so it must already hold the toggled
				// node.
				CheckServerEventArgs popupEvent = new CheckServerEventArgs(m_servers[m_focusedNode.Id], (bool)m_focusedNode.GetValue(treeListColChecked));
				SelectedServersEvent(this, popupEvent);

				// Redraws the tree after the subscribers have run, so any change they make to
				// check or server state is shown.
				m_treeList.BeginUpdate();	
				m_treeList.Refresh();
				m_treeList.EndUpdate();
			}
		}
		#endregion


		#region Private Methods
		protected virtual void cmMenu_Opening(object sender, EventArgs e)
		{
			// Both items are enabled only when a node was recorded and the server with that node's
			// name is checked. A right click on empty space leaves m_focusedNode null and disables
			// both items.
			createNewJobToolStripMenuItem.Enabled = m_focusedNode != null && m_servers[m_focusedNode.GetValue(treeListName).ToString()].Checked;
			showMaintenanceWindowToolStripMenuItem.Enabled = createNewJobToolStripMenuItem.Enabled;
		}

		private void createNewJobToolStripMenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (null == m_focusedNode) return;
			
			if (null != CreateNewJob)
			{
				// The server is passed by the display name in the Name column, not by the JMServer
				// object.
				CreateNewJob( this, m_focusedNode.GetValue(treeListName).ToString());
			}
		}

		private void showMaintenanceWindowToolStripMenuItem_Click(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (null == m_focusedNode) return;
			
			if (null != ShowMaintenanceWindow)
			{
				ShowMaintenanceWindow( this, m_focusedNode.GetValue(treeListName).ToString());
			}
		}
		#endregion

		/// <summary>
		/// The lookup goes by server name, so each incoming server must already exist in Servers.
		/// </summary>
		public virtual void UpdateServersState(JMServerCol servers)
		{
			JMServer item;
			foreach (JMServer server in servers)
			{
				item = Servers[server.Server.Name];
				item.ServerState = server.ServerState;
				// Checked follows the job state: RunningJobs makes it true, and any other state,
				// such as StoppedJobs, makes it false.
				item.Checked = (server.ServerState == ServerState.RunningJobs);
			}
			// Forces the tree to ask again for state and select images, which read the updated
			// values.
			m_treeList.Refresh();

		}

		public void SetNewImageList(ImageList img)
		{
			if (null != img)
			{
				// The new list replaces the state images, so it must keep the same index order: 0
				// stopped, 1 running, 2 error.
				imageList1 = img;
				m_treeList.StateImageList = imageList1;
			}
		}

		#region Protected Data members
		protected JMServerCol m_servers;
		/// <summary>
		/// The node last targeted by focus or a right click. The context menu and OnSelectedServers
		/// read it in place of the tree's focused node.
		/// </summary>
		protected DevExpress.XtraTreeList.Nodes.TreeListNode m_focusedNode;

		/// <summary>
		/// Current number of checked servers.
		/// </summary>
		protected int m_selected_items_count;
		#endregion

		protected virtual void m_treeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
		{
			// Index 1 of imageList2 is shown for a checked row and index 0 for an unchecked one.
			e.NodeImageIndex = (bool)e.Node.GetValue(treeListColChecked)?1:0;
		}

		protected virtual void m_treeList_SelectImageClick(object sender, NodeClickEventArgs e)
		{
			// Alternates the index between 0 and 1: 0 becomes 1, and 1 becomes 0.
			e.Node.SelectImageIndex = (e.Node.SelectImageIndex + 1) % 2;
			e.Node.SetValue(treeListColChecked, !(bool)e.Node.GetValue(treeListColChecked));

			// raise custom event
			OnSelectedServers();
		}
		protected virtual void m_treeList_GetStateImage(object sender, GetStateImageEventArgs e)
		{
			ServerState ss = m_servers[e.Node.Id].ServerState;
			// Indexes into imageList1: StoppedJobs gives 0, RunningJobs gives 1, and any other
			// state gives 2, the error image.
			e.NodeImageIndex = (ss==ServerState.StoppedJobs)?0 : (ss == ServerState.RunningJobs)?1:2;
		}

		private void m_treeList_AfterFocusNode(object sender, NodeEventArgs e)
		{
		}

		protected virtual void m_treeList_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
		{
			// Focus is always refused, so the tree shows no focused row. The node is only recorded
			// here for later use.
			m_focusedNode = e.Node;
			e.CanFocus = false;
		}

		protected virtual void m_treeList_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// The hit test uses the current cursor position, not e.Location, so the two are
				// converted the same way in MouseDown and MouseUp.
				TreeListHitInfo info = m_treeList.CalcHitInfo(m_treeList.PointToClient(Control.MousePosition));
				m_focusedNode = info.Node;
			}
		}

		protected override HelpTopics GetHelpTopic()
		{
			return HelpTopics.Manage_Jobs_Tasks;
		}

		private void m_treeList_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				Point p = m_treeList.PointToClient(Control.MousePosition);
				TreeListHitInfo info = m_treeList.CalcHitInfo(p);
				// The node is recorded again on release so that the menu acts on the node under
				// the cursor when it opens.
				m_focusedNode = info.Node;
				cmMenu.ShowPopup(Control.MousePosition);
			}
		}

		#region Classes
		/// <summary>
		/// A row object for the hierarchical data source. ID and ParentID link each row to its
		/// parent row, and Checked and Name forward to the wrapped JMObj.
		/// </summary>
		protected class JMObjWrap
		{
			public JMObjWrap(JMObj obj, SQLServersDer tree, int iParentID, int iID)
			{
				m_JMObj = obj;
				m_tree = tree;
				m_iParentID = iParentID;
				m_iID = iID;
			}

			public JMObjWrap(int iParentID, int iID)
			{
				m_iParentID = iParentID;
				m_iID = iID;
			}

			/// <summary>
			/// Returns the wrapper itself, so the treeListJMObj column can give back the row
			/// object.
			/// </summary>
			public JMObjWrap JMObjWraper
			{
				get{return this;}
			}

			public int ID
			{
				set{m_iID = value;}
				get{return m_iID;}
			}

			public int ParentID
			{
				set{m_iParentID = value;}
				get{return m_iParentID;}
			}

			public bool Checked
			{
				get{return m_JMObj.Checked;}
				set{m_JMObj.Checked = value;}
			}

			public string Name
			{
				get{return m_JMObj.Name;}
				set{m_JMObj.Name = value;}
			}

			/// <summary>
			/// The base handlers do nothing; JMServerWrap and JMFolderWrap supply the images, menu
			/// state and selection behaviour.
			/// </summary>
			public virtual void m_treeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
			{
			}
			public virtual void m_treeList_GetStateImage(object sender, GetStateImageEventArgs e)
			{
			}
			public virtual void cmMenu_Opening(object sender, EventArgs e)
			{
			}
			public virtual void OnSelected()
			{
			}
			public virtual void m_treeList_SelectImageClick(object sender, NodeClickEventArgs e)
			{
			}



			private int m_iID;
			private int m_iParentID;
			private JMObj m_JMObj;
			/// <summary>
			/// Through m_tree the wrappers reach the control's columns, menu items, tree and
			/// events.
			/// </summary>
			protected SQLServersDer m_tree;
		}

		protected class JMServerWrap : JMObjWrap
		{
			public JMServerWrap(JMServer server, SQLServersDer sqlServersDer, int iParentID, int iID)
				: base(server, sqlServersDer, iParentID, iID)
			{
				m_server = server;
			}

			public override void cmMenu_Opening(object sender, EventArgs e)
			{
				m_tree.createNewJobToolStripMenuItem.Enabled = m_server.Checked;
				m_tree.showMaintenanceWindowToolStripMenuItem.Enabled = m_server.Checked;
			}
			public override void OnSelected()
			{
				if (null != m_tree.SelectedServersEvent)
				{
					CheckServerEventArgs popupEvent = new CheckServerEventArgs(m_server, m_server.Checked);
					m_tree.SelectedServersEvent(this, popupEvent);

					m_tree.m_treeList.BeginUpdate();	
					m_tree.m_treeList.Refresh();
					m_tree.m_treeList.EndUpdate();
				}
			}
			public override void m_treeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
			{
				// Uses the same image mapping as the control's own select-image handler.
				e.NodeImageIndex = (bool)e.Node.GetValue(m_tree.treeListColChecked) ? 1 : 0;
			}
			public override void m_treeList_GetStateImage(object sender, GetStateImageEventArgs e)
			{
				// Reads the state from the wrapped server directly rather than looking it up in
				// m_servers by node Id.
				ServerState ss = m_server.ServerState;
				e.NodeImageIndex = (ss==ServerState.StoppedJobs)?0 : (ss == ServerState.RunningJobs)?1:2;
			}
			public override void m_treeList_SelectImageClick(object sender, NodeClickEventArgs e)
			{
				// First flips the index and the Checked column, then reports the new state through
				// OnSelected.
				e.Node.SelectImageIndex = (e.Node.SelectImageIndex + 1) % 2;
				e.Node.SetValue(m_tree.treeListColChecked, !(bool)e.Node.GetValue(m_tree.treeListColChecked));
				
				// raise custom event
				OnSelected();
			}

			private JMServer m_server;
		}

		protected class JMFolderWrap : JMObjWrap
		{
			public JMFolderWrap(JMFolder folder, SQLServersDer sqlServersDer, int iParentID, int iID) : base(folder, sqlServersDer, iParentID, iID)
			{
				m_folder = folder;
			}

			public override void cmMenu_Opening(object sender, EventArgs e)
			{
				// Jobs and maintenance apply only to servers, so both items stay disabled for a
				// folder.
				m_tree.createNewJobToolStripMenuItem.Enabled = false;
				m_tree.showMaintenanceWindowToolStripMenuItem.Enabled = false;
			}


			public override void OnSelected()
			{
				// By this point the click has already toggled CheckState, so bIsCheck is the new
				// state. Only servers still in the opposite state are collected: checking a folder
				// gathers its unchecked servers.
				bool bIsCheck = (m_folder.CheckState == CheckState.Checked);
				JMServerCol serverCol = new JMServerCol();
				FillServerCol(serverCol, m_folder, !bIsCheck);
				if (null != m_tree.SelectedFolderEvent)
				{
					CheckFolderEventArgs popupEvent = new CheckFolderEventArgs(serverCol, bIsCheck);
					m_tree.SelectedFolderEvent(this, popupEvent);
					m_tree.m_treeList.Refresh();
				}
			}

			private void FillServerCol(JMServerCol col, JMFolder folder, bool bIsCheck)
			{
				// Walks the whole subtree, taking a folder's own servers first and then recursing
				// into each subfolder.
				foreach (JMServer server in folder.JMServerCol)
				{
					if (server.Checked == bIsCheck)
						col.Add(server);
				}
				foreach (JMFolder fld in folder.JMFolderCol)
				{
					FillServerCol(col, fld, bIsCheck);
				}
			}

			public override void m_treeList_GetSelectImage(object sender, GetSelectImageEventArgs e)
			{
				switch (m_folder.CheckState)
				{
					case CheckState.Checked:
						e.NodeImageIndex = 1;
						break;
					case CheckState.Unchecked:
						e.NodeImageIndex = 0;
						break;
					default:
						// Any state other than Checked or Unchecked uses index 2, the mixed image
						// of imageList2.
						e.NodeImageIndex = 2;
						break;
				}
				
			}

			public override void m_treeList_GetStateImage(object sender, GetStateImageEventArgs e)
			{
				// Index 3 of imageList1 is the server group image.
				e.NodeImageIndex = 3;
			}
			public override void m_treeList_SelectImageClick(object sender, NodeClickEventArgs e)
			{
				// The image index is chosen from the state before the toggle. A checked folder
				// shows 0; an unchecked or indeterminate one shows 1.
				e.Node.SelectImageIndex = (m_folder.CheckState == CheckState.Checked)?0:1;
				e.Node.SetValue(m_tree.treeListColChecked, !(bool)e.Node.GetValue(m_tree.treeListColChecked));
				// Indeterminate is not Checked, so it becomes Checked.
				m_folder.CheckState = (m_folder.CheckState == CheckState.Checked) ? CheckState.Unchecked : CheckState.Checked;

				// raise custom event
				OnSelected();
			}

			private JMFolder m_folder;
		}

		protected class JMObjWrapCol
		{
			public JMObjWrapCol(JMFolder folder, SQLServersDer tree)
			{
				m_folder = folder;
				m_tree = tree;
				int currentid = 0;
                // IDs start at 1 and rise by one, with top-level rows given parent 0. For a root
                // holding server A and folder F, where F holds server B, the rows are A id 1
                // parent 0, F id 2 parent 0, and B id 3 parent 2.
                FillObjWrapCol(m_folder, 0, ref currentid);
			}

			public JMObjWrapCol()
			{
			}

			public List<JMObjWrap> ArrayList
			{
				get {return m_ArrayList;}
			}

			void FillObjWrapCol(JMFolder folder, int iParentID, ref int iCurrentID)
			{
				foreach (JMServer server in folder.JMServerCol)
				{
					m_ArrayList.Add(new JMServerWrap(server, m_tree, iParentID, ++iCurrentID));
				}
                foreach (JMFolder fld in folder.JMFolderCol)
				{
					m_ArrayList.Add(new JMFolderWrap(fld, m_tree, iParentID, ++iCurrentID));
                    // The folder's own ID, just assigned, becomes the parent of its children.
                    // Passing the counter by ref keeps IDs unique across the recursion.
                    FillObjWrapCol(fld, iCurrentID, ref iCurrentID);
				}
			}

			public JMServer this[string server]
			{
				get
				{
					JMServer ret = null;
					// Returns null when no server matches.
					GetServer(m_folder, server, ref ret);
					return ret;
				}
			}

			public JMFolder JMFolder
			{
				get {return m_folder;}
			}

			/// <summary>
			/// Names are compared without regard to case. Subfolders are searched before a folder's
			/// own servers, and each match replaces ret, so when a name occurs more than once the
			/// last match reached wins.
			/// </summary>
			void GetServer(JMFolder folder, string server, ref JMServer ret)
			{
				foreach (JMFolder fld in folder.JMFolderCol)
				{
					GetServer(fld, server, ref ret);
				}
				foreach (JMServer serv in folder.JMServerCol)
				{
					if (String.Compare(serv.Server.Name, server, true) == 0)
					{
						ret = serv;
						return;
					}
				}
			}

			void GetServers(JMFolder folder, string serverName, List<JMServer> ret)
			{
				foreach (JMFolder fld in folder.JMFolderCol)
				{
					GetServers(fld, serverName, ret);
				}
				foreach (JMServer serv in folder.JMServerCol)
				{
					// The Contains check stops the same server object from being added twice.
					if (!ret.Contains(serv) && String.Compare(serv.Server.Name, serverName, true) == 0)
					{
						ret.Add(serv);
					}
				}
			}

			public void UpdateServersState(JMServerCol servers)
			{
				List<JMServer> arr;
				foreach (JMServer server in servers)
				{
					arr = new List<JMServer>();
					// A server name may appear in several folders, so every matching entry
					// receives the new state.
					GetServers(m_folder, server.Server.Name, arr);
					foreach (JMServer item in arr)
					{
						item.ServerState = server.ServerState;
						item.Checked = (server.ServerState == ServerState.RunningJobs);
					}
				}
			}
			public void UpdateFolderState()
			{
				int iCount;
				int iChecked;
				int iStopped;
				// Only the servers directly in each folder are counted, not those in its
				// subfolders. A folder with no servers keeps its previous CheckState.
				foreach (JMFolder folder in m_folder.Folders)
				{
					iCount = folder.Servers.Count;
					if (iCount == 0) 
						continue;
					iChecked = 0;
					iStopped = 0;
					foreach (JMServer server in folder.Servers)
					{
						if (server.ServerState == ServerState.RunningJobs)
							++iChecked;
						else
							++iStopped;
						// Once both a running and a non-running server have been seen, the result
						// must be Indeterminate, so counting stops. For 3 servers ordered running
						// then stopped, the loop stops at 1 and 1, and neither count equals 3.
						if (iChecked >= 1 && iStopped>=1)
							break;
					}
					if (iChecked == iCount)
						folder.CheckState = CheckState.Checked;
					else if (iStopped == iCount)
						folder.CheckState = CheckState.Unchecked;
					else
						folder.CheckState = CheckState.Indeterminate;
				}
			}
			private List<JMObjWrap> m_ArrayList = new List<JMObjWrap>();
			private readonly JMFolder m_folder;
			private readonly SQLServersDer m_tree;
		}
		#endregion

	}	
}
