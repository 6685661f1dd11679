using System;

using Quest.Toad.ConnectionManager;

namespace Quest.Toad.Db
{
	/// <summary>
	/// The options of a connection about to be opened.
	/// </summary>
	public class BeforeConnectionEventArgs : EventArgs
	{
		private readonly ConnectMediator connectOptions;

		public BeforeConnectionEventArgs(ConnectMediator connectOptions)
		{
			this.connectOptions = connectOptions;
		}

		public ConnectMediator ConnectOptions
		{
			get { return connectOptions; }
		}
	}
}
