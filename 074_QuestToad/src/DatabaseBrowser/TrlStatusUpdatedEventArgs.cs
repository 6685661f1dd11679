using System;

namespace Quest.Toad.DatabaseBrowser
{
	public class TrlStatusUpdatedEventArgs : EventArgs
	{
	}
}
