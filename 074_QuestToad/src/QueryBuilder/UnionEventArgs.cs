using System;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Names the query model (a set-operator query or a subquery) an event is about.
	/// </summary>
	public class UnionEventArgs : EventArgs
	{
		private readonly QueryBuilderControl model;

		public UnionEventArgs(QueryBuilderControl model)
		{
			this.model = model;
		}

		public QueryBuilderControl Model
		{
			get { return model; }
		}
	}
}
