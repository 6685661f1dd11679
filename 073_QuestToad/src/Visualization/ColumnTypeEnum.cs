/*
 * Names a column's role, each with a globalized display name; the zero default is NotIncluded.
 */
using Quest.Toad.GlobalizedProperties;


namespace Quest.Toad.Visualization
{
	public enum ColumnTypeEnum
	{
		[GlobalizedName("Not Included")]
		NotIncluded = 0,
		[GlobalizedName("Dimension")]
		Dimension = 1,
		[GlobalizedName("Measurement")]
		Measurement = 2,
		[GlobalizedName("Derived Measurement")]
		DerivedMeasurement = 3
	}
}
