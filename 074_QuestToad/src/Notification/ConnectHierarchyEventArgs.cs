using System;

namespace Quest.Toad.Notification
{
	public class ConnectHierarchyEventArgs : EventArgs
	{
	}
}
