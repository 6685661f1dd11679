using System;

namespace Quest.Toad.Notification
{
	public class DocumentGroupChangedEventArgs : EventArgs
	{
	}
}
