using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.DataReport;
using Quest.Toad.Db;
using Quest.Toad.Gui;

namespace Quest.Toad.Visualization
{
	/// <summary>
	/// Asks for the query to visualize: the SQL editor with the grid of its result, OK and Cancel.
	/// </summary>
	public class AddSQLForTableDialog : BaseDialogForm
	{
		private readonly AddSQLForTableControl sqlControl = new AddSQLForTableControl();

		public AddSQLForTableDialog(IConnection connection)
		{
			ButtonPanelControl buttons = new ButtonPanelControl();
			buttons.ButtonType = ButtonPanelType.OkCancel;
			buttons.Dock = DockStyle.Bottom;
			sqlControl.Dock = DockStyle.Fill;
			if (connection != null)
				sqlControl.Connection = connection;
			Controls.Add(sqlControl);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(600, 420);
			PromptForBinds = true;
		}

		public string Title
		{
			get { return Text; }
			set { Text = value; }
		}

		public string Sql
		{
			get { return sqlControl.Sql; }
			set { sqlControl.EditorControl.LoadString(value); }
		}

		public bool AllowHeterogeneous
		{
			get { return sqlControl.AllowHeterogeneous; }
			set { sqlControl.AllowHeterogeneous = value; }
		}

		/// <summary>Whether bind variables of the query are asked for when it runs.</summary>
		public bool PromptForBinds { get; set; }

		/// <summary>The values of the query's bind variables: none are taken here.</summary>
		public object[] Parms
		{
			get { return null; }
		}

		public Connection Connection
		{
			get { return (Connection)sqlControl.Connection; }
		}

		/// <summary>Whether the dialog offers the choice of connection (the automation SQL editors set it).</summary>
		public bool ConnectionsVisible { get; set; }

		/// <summary>The options of the connection the query runs on (null when there is none).</summary>
		public Quest.Toad.ConnectionManager.ConnectMediator ConnectOptions
		{
			get { return Connection != null ? Connection.ConnectOptions : null; }
		}
	}
}
