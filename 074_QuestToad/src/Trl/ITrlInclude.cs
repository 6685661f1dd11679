/*
 * Reports whether the item is included.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlInclude
	{
		bool Included{get;}
	}
}
