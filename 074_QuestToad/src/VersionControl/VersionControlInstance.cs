using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Editor;
using Quest.Toad.Plugin;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl.SqlScript;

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

		/// <summary>The revisions of the trl's script, newest first; none when it is not under version control.</summary>
		public static IList<RevisionRecord> GetHistory(ITrl trl)
		{
			RepositoryManager manager = trl.VCGetManager();
			if (manager == null)
				return new List<RevisionRecord>();
			return manager.GetHistory(trl).Select(info => new RevisionRecord(trl, info)).ToList();
		}

		/// <summary>
		/// Brings each repository's working files to the latest revision, then opens the script
		/// that gives the objects their latest definitions in an editor.
		/// </summary>
		public static void GetLatestRevision(IList<ITrl> trls)
		{
			foreach (IGrouping<RepositoryManager, ITrl> group in ExpandTrls(trls).GroupBy(trl => trl.VCGetManager()).Where(g => g.Key != null))
			{
				group.Key.EnsureRepositoryHasLatestRevision();
				OpenRepositoryScripts(group.Key, group.Where(trl => group.Key.GetTrlStatus(trl) != VersionControlStatus.UpToDate));
			}
		}

		/// <summary>
		/// Gives the trls back the definitions the repository holds: a SQL script drops its
		/// local changes; for database objects the script that restores them opens in an editor.
		/// </summary>
		public static void UndoChanges(IList<ITrl> trls, RepositoryManager manager)
		{
			OpenRepositoryScripts(manager, ExpandTrls(trls));
		}

		private static void OpenRepositoryScripts(RepositoryManager manager, IEnumerable<ITrl> trls)
		{
			Dictionary<ITrl, string> scripts = new Dictionary<ITrl, string>();
			foreach (ITrl trl in trls)
			{
				SqlScriptTrl script = trl as SqlScriptTrl;
				if (script != null)
				{
					if (File.Exists(script.GetRepositoryFilePath()) && File.Exists(script.GetLocalFilePath()))
						File.Delete(script.GetLocalFilePath());
					continue;
				}
				string repositoryScript = manager.GetRepositoryScript(trl);
				if (repositoryScript != null)
					scripts[trl] = repositoryScript;
			}
			RepositoryManager.FireTrlsRefreshedWithParentTypeTrls(trls);
			if (scripts.Count == 0)
				return;
			VersionControlSyncScript sync = scripts.Keys.First().Connection.GetVersionControlExtension().GenerateSyncScript(scripts);
			Global.Invoke(new Action(() => EditorForm.NewEditorForm(sync.Script)));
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
