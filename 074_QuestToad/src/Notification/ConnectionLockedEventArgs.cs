using System;

namespace Quest.Toad.Notification
{
	public class ConnectionLockedEventArgs : EventArgs
	{
	}
}
