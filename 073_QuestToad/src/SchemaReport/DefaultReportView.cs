namespace Quest.Toad.SchemaReport
{
	using System;
	using System.Data;

	using Quest.Toad.Trl;

	/// <summary>
	/// The schema report view of any object: its row in its category (caption, and its comment when
	/// the settings include comments) and, for an object with columns, its Columns group.
	/// </summary>
	public sealed class DefaultReportView : IReportView
	{
		private readonly ReportItem item;
		private readonly ITrl trl;

		public DefaultReportView(ReportItem item, ITrl trl)
		{
			this.item = item;
			this.trl = trl;
		}

		public void GenerateItem(BaseReportDataSet reportData)
		{
			ReportSettings settings = item.ReportSettings;
			ITrlComment comment = trl as ITrlComment;
			reportData.DatabaseObject.AddDatabaseObjectRow(trl.Location, item.Category, item.Enumeration, trl.Description,
				settings.IncludeComments && comment != null ? comment.Comment : null);

			ITrlColumnList columns = trl as ITrlColumnList;
			DataTable contents = reportData.Tables["ObjectPropertyContents" + ReportDataSet.ColumnsGroup];
			if (columns != null && contents != null && settings.IncludeGroup(ReportDataSet.ColumnsGroup))
			{
				reportData.PropertyGroup.AddPropertyGroupRow(trl.Location, ReportDataSet.ColumnsGroup);
				foreach (ITrl columnTrl in columns.GetColumnTrls())
				{
					DataRow row = contents.NewRow();
					row["Trl"] = trl.Location;
					row["ID"] = columnTrl.Name;
					ITrlColumn column = columnTrl as ITrlColumn;
					if (column != null)
					{
						row["DATATYPE"] = column.Datatype;
						row["PRIMARYKEY"] = column.PrimaryKey ? "Yes" : "";
						row["NULLABLE"] = column.AllowNulls ? "Yes" : "No";
						row["DEFAULT"] = Convert.ToString(column.DefaultValue);
					}
					contents.Rows.Add(row);
				}
			}
		}
	}
}
