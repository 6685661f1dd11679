using System;

namespace Quest.Toad.Notification
{
	public class TrlContextCollection
	{
		public class TrlContextChangedArgs : EventArgs
		{
		}
	}
}
