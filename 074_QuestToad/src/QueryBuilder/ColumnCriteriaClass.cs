using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Trl;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// What the criteria grid says about one query column: whether it is shown, its alias,
	/// aggregate, grouping, sort and the conditions and subqueries that filter on it.
	/// </summary>
	public sealed class ColumnCriteriaClass
	{
		public ColumnCriteriaClass()
		{
			AggregateFunction = "{0}";
			OrderByOrder = -1;
		}

		public string FieldName { get; set; }

		public ColumnObject ColumnObject { get; set; }

		public ITrl TableTrl { get; set; }

		public string TableName { get; set; }

		public string TableAlias { get; set; }

		public string Database { get; set; }

		/// <summary>
		/// A format with the column at {0}, such as "SUM({0})"; "{0}" alone means no aggregate.
		/// </summary>
		public string AggregateFunction { get; set; }

		public bool Visible { get; set; }

		public string FieldAlias { get; set; }

		/// <summary>
		/// The column's position in GROUP BY, as text; empty when not grouped.
		/// </summary>
		public string GroupBy { get; set; }

		/// <summary>
		/// ASC or DESC text; empty when not sorted.
		/// </summary>
		public string OrderBy { get; set; }

		/// <summary>
		/// The column's position in ORDER BY, or -1.
		/// </summary>
		public int OrderByOrder { get; set; }

		public WhereClauseClass WhereCondition { get; set; }

		public WhereClauseClass OrWhereCondition { get; set; }

		public WhereClauseClass HavingCondition { get; set; }

		public QueryBuilderControl SubQuery { get; set; }

		public QueryBuilderControl OrSubQuery { get; set; }

		public QueryBuilderControl HavingSubQuery { get; set; }
	}
}
