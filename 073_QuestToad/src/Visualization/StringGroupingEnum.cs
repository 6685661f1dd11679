/*
 * Names the string grouping modes, each with a globalized name; None is zero.
 */
using Quest.Toad.GlobalizedProperties;


namespace Quest.Toad.Visualization
{
	public enum StringGroupingEnum
	{
		[GlobalizedName("None")]
		None = 0,
		[GlobalizedName("First Character")]
		FirstCharacter = 1,
		[GlobalizedName("Substring")]
		Substring = 2,
	}
}
