/*
 * Event data that pairs a hierarchy node with a connection; both are stored exactly as passed to
 * the constructor, null included, and exposed read-only.
 */
using System;

using Quest.Toad.Grouping;
using Quest.Toad.Db;

namespace Quest.Toad.ConnectionManager
{
	public class ConnectionControlSelectionArgs : EventArgs
	{
		private Node hierNode;
		private IConnection connection;

		public ConnectionControlSelectionArgs(Node hierNode, IConnection connection)
		{
			this.hierNode = hierNode;
			this.connection = connection;
		}

		public Node HierarchyNode
		{
			get
			{
				return hierNode;
			}
		}

		public IConnection Connection
		{
			get
			{
				return connection;
			}
		}
	}
}
