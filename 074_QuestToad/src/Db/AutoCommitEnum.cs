namespace Quest.Toad.Db
{
	/// <summary>
	/// Auto commit of a script run: off, after the script, or after every statement.
	/// </summary>
	public enum AutoCommitEnum
	{
		Off,
		On,
		EveryStatement,
		Commit
	}
}
