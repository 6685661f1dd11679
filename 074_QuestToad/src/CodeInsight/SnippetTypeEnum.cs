namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// Kind of snippet an insight item inserts.
	/// </summary>
	public enum SnippetTypeEnum
	{
		None,
		PlainSnippet,
		SelectFromSnippet
	}
}
