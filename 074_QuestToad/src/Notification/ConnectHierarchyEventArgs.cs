using System;

using Quest.Toad.Grouping;

namespace Quest.Toad.Notification
{
	/// <summary>
	/// A node of the connection tree that was added, modified or removed.
	/// </summary>
	public class ConnectHierarchyEventArgs : EventArgs
	{
		private readonly Node node;
		private readonly HierarchyNodeAction action;

		public ConnectHierarchyEventArgs(Node node, HierarchyNodeAction action)
		{
			this.node = node;
			this.action = action;
		}

		public Node Node
		{
			get { return node; }
		}

		public HierarchyNodeAction Action
		{
			get { return action; }
		}
	}
}
