/*
 * Resolves a synonym to the item it refers to.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlSynonym
	{
		ITrl GetRealTrl();
	}
}
