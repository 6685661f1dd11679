namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// The separate clauses of the last SELECT built, for engines that rebuild it into another
	/// statement (CREATE TABLE ... AS).
	/// </summary>
	public struct SelectClauses
	{
		public string DistinctClause;
		public string ColumnsClause;
		public string TablesClause;
		public string WhereClause;
		public string GroupByClause;
		public string HavingClause;
		public string OrderByClause;

		public void Clear()
		{
			this = new SelectClauses();
		}
	}
}
