namespace Quest.Toad.Db
{
	/// <summary>
	/// What executing a statement gives back.
	/// </summary>
	public enum QueryResultType
	{
		Unknown,
		Undetermined,
		NoResults,
		ReturnsResults,
		HiddenFromOutput
	}
}
