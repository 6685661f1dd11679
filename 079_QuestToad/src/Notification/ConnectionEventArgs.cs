using System;
using Quest.Toad.Db;

namespace Quest.Toad.Notification
{
	///<summary>
	/// A connection event
	///</summary>
	public sealed class ConnectionEventArgs : EventArgs
	{
		///<summary>
		/// The connection associated with the event
		///</summary>
		public readonly IConnection Connection;
		///<summary>
		/// Constructor
		///</summary>
		public ConnectionEventArgs(IConnection connection)
		{
			// The connection is stored as given, and a null connection is accepted without a
			// check.
			Connection = connection;
		}
	}
}
