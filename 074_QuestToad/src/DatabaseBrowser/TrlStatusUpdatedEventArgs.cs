using System;
using Quest.Toad.Trl;

namespace Quest.Toad.DatabaseBrowser
{
	/// <summary>
	/// The version control state of an object changed; Key is the object's locator.
	/// </summary>
	public class TrlStatusUpdatedEventArgs : EventArgs
	{
		private readonly TrlReadOnlyParser key;

		public TrlStatusUpdatedEventArgs(TrlReadOnlyParser key)
		{
			this.key = key;
		}

		public TrlReadOnlyParser Key
		{
			get { return key; }
		}
	}
}
