using System;
using System.Windows.Forms;
using Quest.Toad.Plugin;
using Quest.Toad.Settings;
using Quest.Toad.Gui;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Loading;
using Quest.Toad.Trl;

namespace Quest.Toad.Notification {
	/// <summary>
	/// Provides data for connection changing.
	/// </summary>
	public sealed class ConnectionChangingEventArgs : EventArgs {
		/// <summary>
		/// New connection where we attemt to change actual connection. This connection can be in state
		/// <see cref="DatabaseConnectionState.Opened"/>.
		/// </summary>
		public readonly IConnection Connection;

		/// <summary>
		/// Set if changing can proceed to end.
		/// </summary>
		public bool CanChange;

		/// <summary>
		/// Create arguments for connection changing event.
		/// </summary>
		/// <param name="connection">New connection.</param>
		public ConnectionChangingEventArgs(IConnection connection) {
			// Changing is allowed unless a handler sets CanChange to false.
			Connection = connection;
			CanChange = true;
		}
	}
}
