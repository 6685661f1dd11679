namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// How an included insight list is joined to the text before it.
	/// </summary>
	public enum IncludeCombine
	{
		Default,
		None,
		Comma,
		Where
	}
}
