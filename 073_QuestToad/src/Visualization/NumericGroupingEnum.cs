/*
 * Names the numeric grouping modes; None is zero, the default value.
 */
using Quest.Toad.GlobalizedProperties;


namespace Quest.Toad.Visualization
{
	public enum NumericGroupingEnum
	{
		[GlobalizedName("None")]
		None = 0,
		[GlobalizedName("Integer")]
		Integer = 1,
		[GlobalizedName("Interval")]
		Interval = 2,
	}
}
