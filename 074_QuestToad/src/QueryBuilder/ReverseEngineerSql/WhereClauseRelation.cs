using System;

namespace Quest.Toad.QueryBuilder.ReverseEngineerSql
{
	public class WhereClauseRelation
	{
	}
}
