/*
 * Reports whether the item can be expanded.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlExpandable
	{
		bool IsExpandable{get;}
	}
}
