using System;

namespace Quest.Toad.QueryBuilder
{
	public class Diff
	{
		public struct Item
		{
		}
	}
}
