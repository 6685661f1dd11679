namespace Quest.Toad.QueryBuilder
{
    public sealed partial class QueryBuilderControl
    {
        /// <summary>
        /// The clause of the parent query that a sub-query diagram belongs to.
        /// </summary>
        public enum SubqueryType
        {
            NoSubquery,
            SelectClause,
            FromClause,
            WhereClause,
            OrWhereClause,
            HavingClause
        }
    }
}
