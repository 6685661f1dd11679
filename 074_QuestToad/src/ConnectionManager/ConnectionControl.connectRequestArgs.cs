/*
 * Passes a node and connection to the inherited selection arguments and adds a Handled flag, false
 * until a receiver sets it.
 */
using Quest.Toad.Db;
using Quest.Toad.Grouping;

namespace Quest.Toad.ConnectionManager
{
	internal sealed class ConnectionControlConnectRequestArgs:ConnectionControlSelectionArgs
	{
		private bool handled ;

		public ConnectionControlConnectRequestArgs(Node hierNode, Connection connection) : base(hierNode, connection)
		{
		}

		public bool Handled
		{
			get{return handled ;}
			set{handled = value ;}
		}
	}
}
