/*
 * Returns the items this one uses and the items that use it.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlDependencies
	{
		TrlCollection GetDependUses();
		TrlCollection GetDependUsedBy();
	}
}
