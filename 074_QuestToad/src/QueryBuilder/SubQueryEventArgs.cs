namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Names the subquery model an event is about.
	/// </summary>
	public class SubQueryEventArgs : UnionEventArgs
	{
		public SubQueryEventArgs(QueryBuilderControl model) : base(model)
		{
		}
	}
}
