using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.Toad.FTP
{
	/// <summary>
	/// The saved FTP connections (FTPConnections.xml) as a tree: each node shows a connection's
	/// name and carries its settings (the FTPConnection element) as its Tag.
	/// </summary>
	public class ConnectionControl : UserControl
	{
		private readonly DevExpress.XtraTreeList.TreeList treeList = new DevExpress.XtraTreeList.TreeList();

		public ConnectionControl()
		{
			treeList.Dock = DockStyle.Fill;
			treeList.Columns.AddVisible("Name", "Connection");
			Controls.Add(treeList);
			FTPStorage.OnSave += delegate { LoadConnections(); };
			LoadConnections();
		}

		/// <summary>Whether the connection menu and tool bar are offered.</summary>
		public bool EnableMenuAndTools { get; set; }

		/// <summary>The connection node the user is on (null when none).</summary>
		public TreeListNode TrueActiveNode
		{
			get { return treeList.FocusedNode; }
		}

		private void LoadConnections()
		{
			treeList.ClearNodes();
			XmlDocument doc = FTPStorage.FTPConnections();
			if (doc == null)
				return;
			foreach (XmlNode node in doc.GetElementsByTagName("FTPConnection"))
			{
				XmlAttribute name = node.Attributes["ConnectionName"];
				if (name != null)
					treeList.AppendNode(new object[] { XmlConvert.DecodeName(name.Value) }, null, node.OuterXml);
			}
		}
	}
}
