using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.JobManagement.Factory;
using Quest.JobManagement.UI.Console;

namespace Quest.JobManagement.UI.TaskScheduler
{
	/// <summary>
	/// The computers whose scheduled tasks the console shows. Checking a computer shows its tasks;
	/// computers are added through the add server dialog.
	/// </summary>
	public class WinServersTree : BaseCntrl
	{
		private TreeView m_tree;
		private JMServerCol m_servers;
		private int m_selectedNodesCount;

		public event CheckServerHandle SelectedServersEvent;
		public event FocusedServerHandler CreateNewJob;
		public event EventHandler ServersCollectionChanged;

		public WinServersTree()
		{
			m_tree = new TreeView();
			m_tree.CheckBoxes = true;
			m_tree.Dock = DockStyle.Fill;
			m_tree.BorderStyle = BorderStyle.None;
			m_tree.AfterCheck += new TreeViewEventHandler(m_tree_AfterCheck);
			m_tree.NodeMouseClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { m_tree.SelectedNode = e.Node; };
			ContextMenuStrip menu = new ContextMenuStrip();
			menu.Items.Add(Quest.JobManagement.UI.Resources.Resource.mnuCreateNewTask, null, delegate
			{
				if (m_tree.SelectedNode == null || CreateNewJob == null)
					return;
				// A task is made on a connected computer: checking it connects and shows its tasks.
				m_tree.SelectedNode.Checked = true;
				CreateNewJob(this, ((JMServer)m_tree.SelectedNode.Tag).Server.Name);
			});
			m_tree.ContextMenuStrip = menu;
			Controls.Add(m_tree);
		}

		public JMServerCol Servers
		{
			get { return m_servers; }
			set
			{
				m_servers = value;
				m_tree.Nodes.Clear();
				m_selectedNodesCount = 0;
				if (m_servers != null)
					foreach (JMServer server in m_servers)
						AddNode(server);
			}
		}

		public int SelectedNodesCount
		{
			get { return m_selectedNodesCount; }
			set { m_selectedNodesCount = value; }
		}

		public void SetToadStyles()
		{
			m_tree.BackColor = Color.White;
		}

		public virtual IBaseAddServerDialog GetAddServerDialog()
		{
			return new AddServerDialog();
		}

		/// <summary>
		/// Asks for a computer and adds it, unless one of that name is there already.
		/// </summary>
		public void AddServer()
		{
			IBaseAddServerDialog dlg = GetAddServerDialog();
			if (dlg.ShowDialog(this) != DialogResult.OK)
				return;
			if (m_servers == null)
				m_servers = new JMServerCol();
			if (m_servers[dlg.ServerName] != null)
				return;
			ISTServer server = JMFactory.Factory.STServerCreate(dlg.ServerName);
			server.UseCurrentCrd = dlg.IsCurrentCredential;
			server.IsSavePwd = dlg.IsSavePassword;
			if (!dlg.IsCurrentCredential)
			{
				server.Domain = dlg.Domain;
				server.Login = dlg.Login;
				server.Password = dlg.Password;
			}
			JMServer jms = new JMServer(server);
			m_servers.Add(jms);
			AddNode(jms);
			if (ServersCollectionChanged != null)
				ServersCollectionChanged(this, EventArgs.Empty);
		}

		public bool IsSelectedNode(string serverName)
		{
			TreeNode node = FindNode(serverName);
			return node != null && node.Checked;
		}

		/// <summary>
		/// Checks the computer's node, which shows its tasks.
		/// </summary>
		public void SelectNode(string serverName)
		{
			TreeNode node = FindNode(serverName);
			if (node != null)
				node.Checked = true;
		}

		/// <summary>
		/// Takes the state each computer reported; only a computer with running tasks stays checked.
		/// </summary>
		public virtual void UpdateServersState(JMServerCol servers)
		{
			foreach (JMServer server in servers)
			{
				TreeNode node = FindNode(server.Server.Name);
				if (node == null)
					continue;
				JMServer item = (JMServer)node.Tag;
				item.ServerState = server.ServerState;
				node.ForeColor = server.ServerState == ServerState.Fail ? Color.Red : m_tree.ForeColor;
			}
			m_tree.Refresh();
		}

		private void AddNode(JMServer server)
		{
			TreeNode node = new TreeNode(server.Name);
			node.Tag = server;
			m_tree.Nodes.Add(node);
		}

		private TreeNode FindNode(string serverName)
		{
			foreach (TreeNode node in m_tree.Nodes)
				if (string.Compare(((JMServer)node.Tag).Server.Name, serverName, true) == 0)
					return node;
			return null;
		}

		private void m_tree_AfterCheck(object sender, TreeViewEventArgs e)
		{
			JMServer server = (JMServer)e.Node.Tag;
			server.Checked = e.Node.Checked;
			if (SelectedServersEvent != null)
				SelectedServersEvent(this, new CheckServerEventArgs(server, e.Node.Checked));
		}
	}
}
