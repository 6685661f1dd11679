using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities.Database
{
	/// <summary>
	/// Dialog of the connection editors: the connection tree, whose focused connection the
	/// editor takes on FocusChange.
	/// </summary>
	public class DatabaseConnectionForm : Form
	{
		private readonly ConnectionControl connectionControl = new ConnectionControl();

		public DatabaseConnectionForm()
		{
			ClientSize = new Size(320, 360);
			StartPosition = FormStartPosition.CenterParent;
			connectionControl.Dock = DockStyle.Fill;
			Controls.Add(connectionControl);
			Text = Global.GetString(typeof(DatabaseConnectionForm), "Select Connection");
			connectionControl.FocusChange += ConnectionControl_FocusChange;
		}

		/// <summary>The connection picked in the tree (a connection, not a group); null until one is.</summary>
		public ConnectionDescription ConnectionDescription { get; private set; }

		private void ConnectionControl_FocusChange(object sender, ConnectionControlSelectionArgs e)
		{
			if (!e.HierarchyNode.IsGroup)
			{
				ConnectionDescription = new ConnectionDescription(e.HierarchyNode.GroupPathFull, e.HierarchyNode.Name, Provider.ConnectionTrl(e.HierarchyNode.ConnectOptions));
				ConnectionDescription.IsNullPassword = (e.HierarchyNode.ConnectOptions.Password == null);
				DialogResult = DialogResult.OK;
			}
		}

		public ConnectionControl ConnectionControl
		{
			get { return connectionControl; }
		}
	}
}
