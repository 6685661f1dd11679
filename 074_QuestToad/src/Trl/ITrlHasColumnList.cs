/*
 * Reports whether the item has a column list.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlHasColumnList
	{
		bool HasColumnList{get;}
	}
}
