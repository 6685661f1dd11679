/*
 * Defines the option lists behind pivot grid field settings: where a field is placed, which filter
 * comparison it uses, and how dates are grouped. GlobalizedName supplies each member's display
 * text.
 */
namespace Quest.Toad.PivotGrid
{
	using System;
	
	using DevExpress.XtraPivotGrid;
	using DevExpress.Data;
	
	using Quest.Toad.GlobalizedProperties;
	
	/// <summary>
	/// Placement starts at 0 with Row, and None is the last member.
	/// </summary>
	internal enum PivotFieldPlacementEnum
	{
		[GlobalizedName("Row")]
		Row = 0,
		[GlobalizedName("Column")]
		Column = 1,
		[GlobalizedName("Data")]
		Data = 2,
		[GlobalizedName("Filter")]
		Filter = 3,
		[GlobalizedName("None")]
		None = 4,
	}

	/// <summary>
	/// Conditions are numbered from 1, so 0 matches no condition.
	/// </summary>
	internal enum PivotFieldConditionEnum
	{
		[GlobalizedName("Equal")]
		Equal = 1,
		[GlobalizedName("Not Equal")]
		NotEqual = 2,
		[GlobalizedName("Between")]
		Between = 3,
		[GlobalizedName("Not Between")]
		NotBetween = 4,
		[GlobalizedName("Less")]
		Less = 5,
		[GlobalizedName("Greater")]
		Greater = 6,
		[GlobalizedName("Greater Or Equal")]
		GreaterOrEqual = 7,
		[GlobalizedName("Less Or Equal")]
		LessOrEqual = 8
	}

	/// <summary>
	/// The values are powers of two, so groupings combine; for example, Year with Month is 1 plus
	/// 4, which is 5.
	/// </summary>
	[Flags]
	internal enum PivotFieldDateGroupingEnum
	{
		[GlobalizedName("Year")]
		Year = 1,
		[GlobalizedName("Quarter")]
		Quarted = 2,
		[GlobalizedName("Month")]
		Month = 4,
		[GlobalizedName("Day")]
		Day = 8,
		[GlobalizedName("Weekday")]
		WeekDay = 16,
		[GlobalizedName("Week of year")]
		YearWeek = 32,
		[GlobalizedName("Week of month")]
		MonthWeek = 64,
	}
} // Namespace
