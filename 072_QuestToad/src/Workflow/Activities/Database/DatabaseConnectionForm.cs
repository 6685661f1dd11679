using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.ConnectionManager;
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
		}

		public ConnectionControl ConnectionControl
		{
			get { return connectionControl; }
		}
	}
}
