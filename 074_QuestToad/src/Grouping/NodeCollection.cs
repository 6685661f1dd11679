using System;

namespace Quest.Toad.Grouping
{
	public class NodeCollection
	{
	}
}
