/*
 * Names the date grouping units, each with a globalized display name; None is the zero default.
 */
using Quest.Toad.GlobalizedProperties;


namespace Quest.Toad.Visualization
{
	public enum DateGroupingEnum
	{
		[GlobalizedName("None")]
		None = 0,
		/// <summary>
		/// Values rise with unit size, from Second to Year.
		/// </summary>
		[GlobalizedName("Second")]
		Second = 1,
		[GlobalizedName("Minute")]
		Minute = 2,
		[GlobalizedName("Hour")]
		Hour = 3,
		[GlobalizedName("Day")]
		Day = 4,
		[GlobalizedName("Week")]
		Week = 5,
		[GlobalizedName("Month")]
		Month = 6,
		[GlobalizedName("Year")]
		Year = 7
	}
}
