/*
 * The source flag, caption and deeper item location for a list.
 */
namespace Quest.Toad.Trl
{
	public interface ITrlListSource
	{
		bool Sources{get;}
		string Caption {get;}
		string DeeperTrlLocation {get;}
	}
}
