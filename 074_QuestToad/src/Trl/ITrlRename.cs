/*
 * Builds the rename SQL and the renamed item for a new name.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlRename
	{
        string GetRenameSQL(string newName);
		ITrl GetRenamedTrl(string newName);
	}
}
