using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Grouping;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Picks one stored connection from the connection tree.
	/// </summary>
	public sealed class SelectConnectionForm : BaseModalForm
	{
		private readonly TreeView tree = new TreeView();
		private readonly Button ok = new Button();
		private Node chosen;

		public SelectConnectionForm()
		{
			Text = Global.GetString(typeof(SelectConnectionForm), "Select Connection");
			ClientSize = new Size(360, 400);
			StartPosition = FormStartPosition.CenterParent;
			tree.SetBounds(12, 12, 336, 346);
			tree.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			AddNodes(tree.Nodes, Global.ConnHierarchy.Root);
			tree.AfterSelect += delegate
			{
				Node node = tree.SelectedNode == null ? null : tree.SelectedNode.Tag as Node;
				chosen = node != null && !node.IsGroup ? node : null;
				ok.Enabled = chosen != null;
			};
			tree.DoubleClick += delegate { if (ConnectNode != null) DialogResult = DialogResult.OK; };
			ok.Text = Global.GetString(typeof(SelectConnectionForm), "OK");
			ok.DialogResult = DialogResult.OK;
			ok.Enabled = false;
			ok.SetBounds(192, 366, 75, 23);
			ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(SelectConnectionForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(273, 366, 75, 23);
			cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			Controls.AddRange(new Control[] { tree, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>
		/// The connection chosen; null while a folder or nothing is selected. Kept as it is chosen:
		/// the tree has no selection any more once the dialog has closed (the project manager's
		/// Add > Database Connection got none and threw).
		/// </summary>
		public Node ConnectNode
		{
			get { return chosen; }
		}

		private static void AddNodes(TreeNodeCollection nodes, ConnListNode parent)
		{
			foreach (Node node in parent)
			{
				TreeNode treeNode = nodes.Add(node.Name);
				treeNode.Tag = node;
				ConnListNode list = node as ConnListNode;
				if (list != null)
					AddNodes(treeNode.Nodes, list);
			}
		}
	}
}
