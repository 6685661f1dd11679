namespace Quest.Toad.Editor
{
	/// <summary>
	/// Auto commit of a document: as its connection has it, or forced on or off.
	/// </summary>
	public enum DocumentAutoCommitEnum
	{
		Connection,
		On,
		Off
	}
}
