using Quest.Toad.Grid;

namespace Quest.Toad.DataCleansing
{
	/// <summary>
	/// The grids of the data cleansing window (its output and the duplicates found): the core's data
	/// grid.
	/// </summary>
	public class CleansingGridControl : ToadGridControl
	{
	}
}
