using System;
using System.Collections.Generic;
using Quest.Toad.Processing;
using Quest.Toad.Trl;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Shows a wait cursor while a version control operation on the trls starts; their state
	/// notifications are held back meanwhile and sent together at the end.
	/// </summary>
	public sealed class VersionControlBusy : IDisposable
	{
		private readonly Busy _busy = new Busy();
		private readonly IList<ITrl> _trls;

		public VersionControlBusy(IList<ITrl> trls)
		{
			_trls = trls;
			RepositoryManager.SuspendNotifications();
		}

		public void Dispose()
		{
			RepositoryManager.ResumeNotifications();
			RepositoryManager.FireTrlsRefreshedWithParentTypeTrls(_trls);
			_busy.Dispose();
		}
	}
}
