/*
 * Carries a ConnectMediator as event data; it is set once in the constructor and exposed read-only
 * through ConnectionOptions, with null stored as given.
 */
using System;

namespace Quest.Toad.ConnectionManager
{
	public sealed class ConnectionPanelEventArgs : EventArgs
	{
		#region Data members and constructors

		private ConnectMediator connectOptions;

	    public ConnectionPanelEventArgs(ConnectMediator connectOptions)
		{
			this.connectOptions = connectOptions;
		}

	    #endregion

		#region Properties

		public ConnectMediator ConnectionOptions
		{
			get { return connectOptions; }
		}

		#endregion

	}
}
