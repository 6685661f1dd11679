using System;

using DevExpress.Data;


using Quest.FastData;
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.PivotGrid
{
	/// <summary>
	/// This delegate represents a single generic contract for efficient refreshing (async) of multiple controls.
	/// It can accept anny message
	/// </summary>
	/// <param name="sql">Basically this would be a SQL statement to execute.</param>
	public delegate void RefreshPivotDelegate(string sql);

	/// <summary>
	/// Enumeration describing the selectable table functions (aggregations implemented as ISummaryItems)
	/// </summary>
	[Flags]
	internal enum PivotFieldSummaryEnum
	{
		/// <summary>
		/// Each member is a distinct power of two because the enum is marked Flags, so several
		/// summary functions can be combined in one value; a new member needs the next unused bit,
		/// 512.
		/// </summary>
		[GlobalizedName("Sum of all values")]
		Sum = 1,

		[GlobalizedName("Average of values")]
		Average = 2,

		[GlobalizedName("Count of values")]
		Count = 4,

		[GlobalizedName("Maximum value")]
		Max = 8,

		[GlobalizedName("Minimum value")]
		Min = 16,

		/// <summary>
		/// The display names for StdDev and StdDevp only differ in the parenthesised text, so keep
		/// that wording when relabelling.
		/// </summary>
		[GlobalizedName("Standard deviation (Counted over subset)")]
		StdDev = 32,

		[GlobalizedName("Standard deviation (Over entire data)")]
		StdDevp = 64,

		[GlobalizedName("Population variance (Counted over subset)")]
		Var = 128,

		[GlobalizedName("Population variance (Over entire data)")]
		Varp = 256
	}
}
