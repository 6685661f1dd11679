using System;
using System.Windows.Forms;

using Quest.Toad.Grid;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// The Data tab of a table or view: a grid of the rows its data trl reads.
	/// </summary>
	public class TableDataViewControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly ToadGridControl grid = new ToadGridControl();
		private ITrl trl;

		public TableDataViewControl()
		{
			Name = "TableDataViewControl";
			grid.Dock = DockStyle.Fill;
			grid.Parent = this;
		}

		/// <summary>The data trl shown.</summary>
		public ITrl GetTrl
		{
			get { return trl; }
		}

		/// <summary>
		/// Shows a data trl, in the control shown before when it is a data view.
		/// </summary>
		/// <summary>The data of the table (or view) at the location, shown in this control.</summary>
		public static ITrl CreateTrl(string location, Db.IConnection connection, string helpFile, string helpTopic)
		{
			return new DataTabShowTrl(location, connection, helpFile, helpTopic);
		}

		public static Control CreateControl(ShowTrl trl, Control oldControl)
		{
			TableDataViewControl control = oldControl as TableDataViewControl ?? new TableDataViewControl();
			control.trl = trl;
			control.grid.DataSource = trl.FastTable;
			return control;
		}
	}
}
