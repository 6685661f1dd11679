namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// How two texts differ at a place: lines only in the first, only in the second, or changed.
	/// </summary>
	public enum DiffType
	{
		Deletion,
		Insertion,
		Modification
	}
}
