/*
 * Names a column's data kind; a default value is Unsupported, the zero member, not None.
 */
using Quest.Toad.GlobalizedProperties;


namespace Quest.Toad.Visualization
{
	public enum ColumnDatatypeEnum
	{
		[GlobalizedName("Unsupported")]
		Unsupported = 0,
		[GlobalizedName("Numerical")]
		Numerical = 1,
		[GlobalizedName("Datetime")]
		DateTime = 2,
		[GlobalizedName("String")]
		String = 3,
		[GlobalizedName("None")]
		None = 4
	}
}
