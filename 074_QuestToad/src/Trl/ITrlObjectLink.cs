/*
 * Returns the item that this one links to.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlObjectLink
	{
		ITrl GetLinkObjectTrl();
	}
}
