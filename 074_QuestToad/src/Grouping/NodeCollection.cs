using System;
using System.Collections.Generic;

namespace Quest.Toad.Grouping
{
	/// <summary>
	/// A set of connection tree nodes, such as a selection or a search result.
	/// </summary>
	public class NodeCollection : List<Node>
	{
		/// <summary>
		/// Drops the nodes that lie under another node of the set, so that acting on each node
		/// acts on every node once.
		/// </summary>
		public void Prune()
		{
			RemoveAll(delegate(Node node) {
				for (Node parent = node.Parent; parent != null; parent = parent.Parent)
					if (Contains(parent))
						return true;
				return false;
			});
		}
	}
}
