using System;
using System.Collections;
using System.Collections.Generic;

using Quest.Toad.Grouping;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// A connection tree node that lists other nodes: a group, or a connection that holds a
	/// hierarchy of its own.
	/// </summary>
	public abstract class ConnListNode : Node, IEnumerable<Node> {
		/// <summary>
		/// True when the node's parent is a connection.
		/// </summary>
		public bool IsChildNodeOfConnNode() {
			return Parent is ConnHostNode;
		}

		/// <summary>
		/// True when a connection lies above the node.
		/// </summary>
		public bool IsInBranchOfConnNode() {
			for (Node node = Parent; node != null; node = node.Parent)
				if (node is ConnHostNode)
					return true;
			return false;
		}

		public IEnumerator<Node> GetEnumerator() {
			return new List<Node>(Children).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
