namespace Quest.Toad.Db
{
	/// <summary>
	/// What executing a statement gives back.
	/// </summary>
	public enum QueryResultType
	{
		Unknown,
		// The same answer under the name the connection gives it: the kind of statement does
		// not tell, so the statement runs through an adapter.
		Undetermined = Unknown,
		NoResults,
		ReturnsResults,
		HiddenFromOutput
	}
}
