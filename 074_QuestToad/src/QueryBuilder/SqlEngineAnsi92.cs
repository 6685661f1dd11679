using System;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// The engine of databases without one of their own: plain ANSI-92 SQL.
	/// </summary>
	[Serializable]
	public sealed class SqlEngineAnsi92 : SqlEngine
	{
	}
}
