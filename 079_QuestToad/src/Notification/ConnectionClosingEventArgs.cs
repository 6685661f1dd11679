using System;
using Quest.Toad.Db;

namespace Quest.Toad.Notification
{
	/// <summary>
	/// Custom event argument used by IConnection.Closing event
	/// </summary>
	public sealed class ConnectionClosingEventArgs : EventArgs
	{
		/// <summary>
		/// IConnection that is going to be closed
		/// </summary>
		public readonly IConnection Connection;
		/// <summary>
		/// Initial value is true. This field is used by linked objects. If any linked object set
		/// its value to false, connection will not be closed
		/// </summary>
		public bool CanClose;
		/// <summary>
		/// Creates and initializes new instance of the ConnectionClosingEventArgs class
		/// </summary>
		/// <param name="connection">
		/// IConnection that is going to be closed
		/// </param>
		public ConnectionClosingEventArgs(IConnection connection)
		{
			this.Connection = connection;
			// Starts true, so closing proceeds unless a handler vetoes. It is a plain field, so a
			// later handler setting true would undo an earlier veto.
			this.CanClose = true;
		}
	}
}
