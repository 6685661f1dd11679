namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// How an insight list is read: database objects (with parameters), a virtual list, fixed
	/// values, the parts of an object (Extra), snippets.
	/// </summary>
	public enum IncludeTypeEnum
	{
		Object,
		ObjectParams,
		Objects,
		Virtual,
		Fixed,
		Extra,
		Snippet
	}
}
