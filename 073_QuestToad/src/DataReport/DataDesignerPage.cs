using System.Data;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Grid;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.DataReport
{
	/// <summary>
	/// The designer's Data tab: the query of the report table chosen in the field list, which the
	/// user edits and runs again; the result replaces the table's rows.
	/// </summary>
	public class DataDesignerPage : Controls.BaseUserControl
	{
		private readonly AddSQLForTableControl sqlControl = new AddSQLForTableControl();
		private DataTable table;

		public DataDesignerPage()
		{
			sqlControl.Dock = DockStyle.Fill;
			Controls.Add(sqlControl);
		}

		public ReportDesignerForm Form { get; set; }

		/// <summary>True while no table is loaded.</summary>
		public bool Empty { get { return table == null; } }

		/// <summary>Shows the table's query and rows.</summary>
		public void LoadTable(DataTable table, IConnection connection)
		{
			if (this.table == table)
				return;
			CheckApply(true);
			this.table = table;
			sqlControl.Connection = connection;
			string sql = table.ExtendedProperties.Contains("AdapterSQL") ? (string)table.ExtendedProperties["AdapterSQL"] : (string)table.ExtendedProperties["SQL"];
			sqlControl.EditorControl.LoadString(sql ?? string.Empty);
			sqlControl.EditorControl.IsModified = false;
			sqlControl.GridControl.DataSource = table;
		}

		/// <summary>Runs a changed query (asking first when ask is set).</summary>
		public void CheckApply(bool ask)
		{
			if (table == null || !sqlControl.EditorControl.IsModified)
				return;
			if (ask && ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(DataDesignerPage), "The query of the table has changed. Would you like to run it now and update the data?")) != DialogResult.Yes)
				return;
			Execute();
		}

		/// <summary>
		/// Runs the query and puts its rows into the report's table. A report with no table yet (a new
		/// one) gets its first table from the query, on the designer's connection.
		/// </summary>
		public void Execute()
		{
			if (string.IsNullOrEmpty(sqlControl.Sql))
				return;
			if (table == null)
			{
				XtraReport report = Form.Panel.Report;
				DataSet set = report.DataSource as DataSet;
				if (set == null)
					report.DataSource = set = new DataSet();
				table = set.Tables.Count > 0 ? set.Tables[0] : set.Tables.Add();
				report.DataMember = table.TableName;
				sqlControl.Connection = Form.Connection;
			}
			sqlControl.Execute();
			sqlControl.EditorControl.IsModified = false;
			DataTable result = ToadGridControl.ConvertToDataTable((FastTable)sqlControl.GridControl.DataSource, new SystemDatatypeConversion());
			table.Clear();
			table.Merge(result, false, MissingSchemaAction.Add);
			table.ExtendedProperties["AdapterSQL"] = sqlControl.Sql;
			sqlControl.GridControl.DataSource = table;
			Form.UpdateDataSource();
		}
	}
}
