/*
 * An empty interface that declares no members.
 */
using System;

namespace Quest.Toad.Grouping
{
	public interface IGroupExecuteTarget
	{
	}
}
