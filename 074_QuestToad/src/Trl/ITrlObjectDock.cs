/*
 * Gives the side the item docks to, as an ActionDockLocation.
 */
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Trl
{
	public interface ITrlObjectDock
	{
		ActionDockLocation DockSide{get;}
	}
}
