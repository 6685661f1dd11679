using System.Collections;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// The criteria of the query's columns, in the grid's left-to-right order.
	/// </summary>
	public sealed class ColumnCriteriaCollection : CollectionBase
	{
		public ColumnCriteriaClass this[int index]
		{
			get { return (ColumnCriteriaClass)List[index]; }
		}

		public int Add(ColumnCriteriaClass criteria)
		{
			return List.Add(criteria);
		}
	}
}
