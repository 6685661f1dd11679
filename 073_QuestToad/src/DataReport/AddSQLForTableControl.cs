using System;
using System.Data;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Grid;

namespace Quest.Toad.DataReport
{
	/// <summary>
	/// A query of a report's table: the SQL editor above the grid of its result.
	/// </summary>
	public class AddSQLForTableControl : Controls.BaseUserControl
	{
		private readonly EditorControl editorControl = new EditorControl();
		private readonly ToadGridControl gridControl = new ToadGridControl();
		private IConnection connection;

		public AddSQLForTableControl()
		{
			editorControl.Dock = DockStyle.Top;
			editorControl.Height = 120;
			gridControl.Dock = DockStyle.Fill;
			Controls.Add(gridControl);
			Controls.Add(editorControl);
		}

		public EditorControl EditorControl { get { return editorControl; } }
		public SyntaxEditor Editor { get { return editorControl.Editor; } }
		public ToadGridControl GridControl { get { return gridControl; } }
		public string Sql { get { return editorControl.Editor.Document.Text.Trim(); } }

		/// <summary>Whether the query may join several connections.</summary>
		public bool AllowHeterogeneous { get; set; }

		/// <summary>The connection the query runs on: the current one unless set.</summary>
		public IConnection Connection
		{
			get { return connection ?? (connection = Plugin.Plugin.CurrentConnection); }
			set { connection = value; }
		}

		/// <summary>Runs the query and shows its rows in the grid.</summary>
		public void Execute()
		{
			FastTable table = new FastTable();
			IDbConnection cn = Connection.Db(ConnectionType.Long);
			try
			{
				((Quest.Toad.Db.Connection)Connection).AdapterSpecialExecute(cn, Sql, null).Fill(table);
			}
			finally
			{
				Connection.Release(cn);
			}
			gridControl.Connection = Connection;
			gridControl.DataSource = table;
		}
	}
}
