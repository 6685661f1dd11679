using System;
using System.Collections.Generic;

using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Keeps two editors from changing one object at a time: an object is locked by the first
	/// editor that asks; others get a background process that finishes when it is unlocked.
	/// </summary>
	public static class TrlLock
	{
		private static readonly Dictionary<string, List<BackgroundProcess>> locks = new Dictionary<string, List<BackgroundProcess>>();

		/// <summary>
		/// Locks the object; null when locked now, else the wait for the holder to unlock it.
		/// </summary>
		public static BackgroundProcess TryLockTrl(ITrl trl, object owner)
		{
			lock (locks)
			{
				List<BackgroundProcess> waiting;
				if (!locks.TryGetValue(trl.Location, out waiting))
				{
					locks.Add(trl.Location, new List<BackgroundProcess>());
					return null;
				}
				BackgroundProcess process = new BackgroundProcess(new LockWait(trl));
				waiting.Add(process);
				return process;
			}
		}

		/// <summary>Unlocks the object; the editors waiting for it are told.</summary>
		public static void UnlockTrl(ITrl trl)
		{
			List<BackgroundProcess> waiting;
			lock (locks)
			{
				if (!locks.TryGetValue(trl.Location, out waiting))
					return;
				locks.Remove(trl.Location);
			}
			foreach (BackgroundProcess process in waiting)
				process.Dispose();
		}

		private sealed class LockWait : IBackgroundTask
		{
			private readonly ITrl trl;

			public LockWait(ITrl trl)
			{
				this.trl = trl;
			}

			public string Description
			{
				get { return Global.GetString(typeof(TrlLock), "Waiting for {0} to be closed in another editor", TrlScheme.ObjectName(trl)); }
			}

			public bool CanCancel { get { return false; } }
			public int TotalSteps { get { return -1; } }
			public bool Processing { get { return true; } }
			public int FinishedSteps { get { return 0; } }

			public void Cancel()
			{
			}
		}
	}
}
