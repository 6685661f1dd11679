namespace Quest.Toad.Editor
{
	/// <summary>
	/// A document that runs statements in a transaction of its own: the main window's commit,
	/// rollback and auto commit items work on it.
	/// </summary>
	public interface IDocumentAutoCommit
	{
		DocumentAutoCommitEnum AutoCommit { get; set; }
		bool AutoCommitSupported { get; }
		void Commit();
		void Rollback();
	}
}
