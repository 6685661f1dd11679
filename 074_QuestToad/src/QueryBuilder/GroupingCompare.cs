using System.Collections;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Orders the entries of a column-to-position table by position.
	/// </summary>
	internal sealed class GroupingCompare : IComparer
	{
		public int Compare(object x, object y)
		{
			return ((int)((DictionaryEntry)x).Value).CompareTo((int)((DictionaryEntry)y).Value);
		}
	}
}
