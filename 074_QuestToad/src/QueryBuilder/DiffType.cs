using System;

namespace Quest.Toad.QueryBuilder
{
	public enum DiffType
	{
	}
}
