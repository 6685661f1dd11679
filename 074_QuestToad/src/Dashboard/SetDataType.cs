/*
 * Lists three data kinds; Trl is zero, DataSource one and Sql two.
 */
namespace Quest.Toad.Dashboard
{
	public enum SetDataType
	{
		Trl = 0,
		DataSource,
		Sql
	}
}
