using System;
using Quest.Toad.Db;

namespace Quest.Toad.Notification
{
	/// <summary>
	/// A connection was locked (busy with a foreground operation) or unlocked.
	/// </summary>
	public class ConnectionLockedEventArgs : EventArgs
	{
		public readonly IConnection Connection;
		public readonly bool Locked;

		public ConnectionLockedEventArgs(IConnection connection, bool locked)
		{
			Connection = connection;
			Locked = locked;
		}
	}
}
