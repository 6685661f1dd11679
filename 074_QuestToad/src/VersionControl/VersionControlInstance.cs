using System;
using System.Collections.Generic;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// What the browser and the script palette ask of version control, whatever repository
	/// covers the trl; its events are raised on the UI thread.
	/// </summary>
	public static class VersionControlInstance
	{
		/// <summary>A repository setting changed, or its caches were dropped.</summary>
		public static event EventHandler RepositoryUpdated;

		/// <summary>The state of the trl with the given key changed.</summary>
		public static event EventHandler<TrlStatusUpdatedEventArgs> TrlStatusUpdated;

		public static bool SuspendedNotifications
		{
			get { return RepositoryManager.SuspendedNotifications; }
		}

		public static bool IsControlled(ITrl trl)
		{
			return RepositoryManager.IsControlled(trl);
		}

		public static int GetStatusModifier(ITrl trl)
		{
			return RepositoryManager.GetStatusModifier(trl);
		}

		/// <summary>States are read again on next use.</summary>
		public static void ClearCache()
		{
			RepositoryManager.ClearAllCache();
			OnRepositoryUpdated();
		}

		/// <summary>The script folders and scripts under a script folder; none when it is not under version control.</summary>
		public static IList<ITrl> GetFoldersAndScripts(ITrl trl)
		{
			RepositoryManager manager = trl.VCGetManager();
			return manager != null ? manager.GetFoldersAndScripts(trl) : new List<ITrl>();
		}

		/// <summary>
		/// The controlled objects the trls stand for: a list (not a source itself) is replaced
		/// by its objects, system objects left out.
		/// </summary>
		public static IList<ITrl> ExpandTrls(IList<ITrl> trls)
		{
			List<ITrl> result = new List<ITrl>();
			foreach (ITrl trl in trls)
			{
				ITrlList list = trl as ITrlList;
				if (list != null && !(trl is ITrlSource))
				{
					foreach (ITrl child in list.GetTrls())
					{
						ObjectTrl objectTrl = child as ObjectTrl;
						if ((objectTrl == null || !objectTrl.SystemObject) && IsControlled(child) && !result.Contains(child))
							result.Add(child);
					}
				}
				else if (IsControlled(trl) && !result.Contains(trl))
				{
					result.Add(trl);
				}
			}
			return result;
		}

		internal static void OnRepositoryUpdated()
		{
			EventHandler handler = RepositoryUpdated;
			if (handler != null && !RepositoryManager.SuspendedNotifications)
				Global.BeginInvoke(handler, null, EventArgs.Empty);
		}

		internal static void OnTrlStatusUpdated(TrlReadOnlyParser key)
		{
			EventHandler<TrlStatusUpdatedEventArgs> handler = TrlStatusUpdated;
			if (handler != null)
				Global.BeginInvoke(handler, null, new TrlStatusUpdatedEventArgs(key));
		}
	}
}
