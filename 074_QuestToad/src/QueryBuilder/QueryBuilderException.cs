using System;
using Quest.Toad.Exceptions;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// A query could not be loaded or read into the query builder; the cause is the inner
	/// exception.
	/// </summary>
	public class QueryBuilderException : BaseException
	{
		public QueryBuilderException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
