namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Names a subquery model just added and the image of the node that shows it.
	/// </summary>
	public class SubQueryAddedEventArgs : SubQueryEventArgs
	{
		private readonly int imageIndex;

		public SubQueryAddedEventArgs(QueryBuilderControl model, int imageIndex) : base(model)
		{
			this.imageIndex = imageIndex;
		}

		public int ImageIndex
		{
			get { return imageIndex; }
		}
	}
}
