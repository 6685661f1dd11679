/*
 * Declares an interface with no members, which types can implement as a marker.
 */
using System;

namespace Quest.Toad.VersionControl
{
	public interface ITrlChangeHistory
	{
	}
}
