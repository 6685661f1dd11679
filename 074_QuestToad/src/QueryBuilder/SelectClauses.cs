using System;

namespace Quest.Toad.QueryBuilder
{
	public class SelectClauses
	{
	}
}
