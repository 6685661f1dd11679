namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Names a query model just added and the image of the node that shows it.
	/// </summary>
	public class UnionAddedEventArgs : UnionEventArgs
	{
		private readonly int imageIndex;

		public UnionAddedEventArgs(QueryBuilderControl model, int imageIndex) : base(model)
		{
			this.imageIndex = imageIndex;
		}

		public int ImageIndex
		{
			get { return imageIndex; }
		}
	}
}
