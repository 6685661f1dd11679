/*
 * Whether the item belongs in an object list, and its description there.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlObjectList
	{
		bool ObjectListInclude{get;}
		string ObjectListDescription {get;}
	}
}
