/*
 * Returns the declaration items as a TrlCollection.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlDeclarationList
	{
		TrlCollection GetDeclarationTrls();
	}
}
