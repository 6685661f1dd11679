using System;

namespace Quest.Toad.Db
{
	public class Provider
	{
		public class BackgroundConnector
		{
		}

		public class ConnectionCreatedArgs : EventArgs
		{
		}
	}
}
