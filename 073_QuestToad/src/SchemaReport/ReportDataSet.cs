namespace Quest.Toad.SchemaReport
{
	/// <summary>
	/// The data set of the default report generator: the property group that the default view
	/// fills, an object's columns (one entry per column, identified by its name).
	/// </summary>
	public class ReportDataSet : BaseReportDataSet
	{
		public const string ColumnsGroup = "COLUMNS";

		public ReportDataSet()
		{
			AddPropertyType("NAME", "Name", 150, false, false, false, false, false);
			AddPropertyType("DATATYPE", "Type", 120, false, false, true, false, false);
			AddPropertyType("PRIMARYKEY", "Primary Key", 70, true, false, false, false, true);
			AddPropertyType("NULLABLE", "Nullable", 60, true, false, false, false, true);
			AddPropertyType("DEFAULT", "Default", 100, false, false, true, false, true);
			AddPropertyGroupType(ColumnsGroup, "Columns", "NAME", true, "NAME", "DATATYPE", "PRIMARYKEY", "NULLABLE", "DEFAULT");
		}
	}
}
