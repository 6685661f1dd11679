namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Names a set-operator query just added, its node image, and whether the user or the reading
	/// of SQL text added it.
	/// </summary>
	public class SetOperatorAddedEventArgs : UnionAddedEventArgs
	{
		private readonly SetOperatorAddedSourceEnum source;

		public SetOperatorAddedEventArgs(QueryBuilderControl model, int imageIndex, SetOperatorAddedSourceEnum source) : base(model, imageIndex)
		{
			this.source = source;
		}

		public SetOperatorAddedSourceEnum Source
		{
			get { return source; }
		}
	}
}
