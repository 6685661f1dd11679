using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Facilities;
using Quest.Toad.VersionControl.SqlScript;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Version control of one repository setting: its provider (from the provider facility the
	/// setting names), where each object's script lives in the working directory, and the file
	/// and status processors that keep files and object states up to date. One manager is kept
	/// per setting.
	/// </summary>
	public sealed class RepositoryManager : IDisposable
	{
		private static readonly Dictionary<string, RepositoryManager> managers = new Dictionary<string, RepositoryManager>();
		private static int suspendCount;

		private RepositorySetting _setting;
		private IVersionControlProvider _provider;
		private RepositoryManagerFileProcessor _fileProcessor;
		private RepositoryManagerStatusProcessor _statusProcessor;
		private bool _loggedIn;
		private readonly object _syncRoot = new object();

		/// <summary>Raised when cached states are dropped; status processors clear theirs.</summary>
		internal static event EventHandler ClearCacheEvent;

		public RepositoryManager(RepositorySetting setting)
		{
			if (setting == null)
				throw new ArgumentNullException("setting");
			_setting = setting;
		}

		#region Managers

		/// <summary>
		/// The manager of the enabled setting that covers the trl; null when none does. A
		/// script trl ("sql" scheme) is looked up by the connection trl it carries. Without
		/// create only a manager already made is returned.
		/// </summary>
		public static RepositoryManager GetManager(ITrl trl, bool create)
		{
			RepositorySetting setting = GetSetting(trl);
			if (setting == null || !setting.Enabled)
				return null;
			lock (managers)
			{
				string key = GetKey(setting);
				RepositoryManager manager;
				if (!managers.TryGetValue(key, out manager) && create)
					managers[key] = manager = new RepositoryManager(setting);
				return manager;
			}
		}

		/// <summary>
		/// A saved setting replaces the one its manager holds; a changed provider setting drops
		/// the manager so the next one logs in again.
		/// </summary>
		internal static void UpdateSetting(RepositorySetting setting, bool keepCache)
		{
			lock (managers)
			{
				string key = GetKey(setting);
				RepositoryManager manager;
				if (managers.TryGetValue(key, out manager))
				{
					if (Equals(manager._setting.ProviderSetting, setting.ProviderSetting))
					{
						manager._setting = setting;
					}
					else
					{
						managers.Remove(key);
						manager.Dispose();
					}
				}
			}
			if (!keepCache)
				ClearAllCache();
			VersionControlInstance.OnRepositoryUpdated();
		}

		public static void ClearAllCache()
		{
			EventHandler handler = ClearCacheEvent;
			if (handler != null)
				handler(null, EventArgs.Empty);
		}

		public static void SuspendNotifications()
		{
			suspendCount++;
		}

		/// <summary>The last resume tells listeners the repository changed meanwhile.</summary>
		public static void ResumeNotifications()
		{
			if (suspendCount > 0 && --suspendCount == 0)
				VersionControlInstance.OnRepositoryUpdated();
		}

		public static bool SuspendedNotifications
		{
			get { return suspendCount > 0; }
		}

		private static string GetKey(RepositorySetting setting)
		{
			return setting.ConnectionId + "|" + setting.DatabaseId;
		}

		private static RepositorySetting GetSetting(ITrl trl)
		{
			if (trl == null || trl.Connection == null)
				return null;
			ITrl settingTrl = trl.Parser.Scheme == "sql" ? TrlScheme.CreateTrl(trl.Parser.HostPort, trl.Connection) : trl;
			return settingTrl == null ? null : RepositorySetting.GetSettingForTrl(settingTrl, false);
		}

		#endregion

		#region Trls

		/// <summary>The trl is covered by an enabled setting and its connection supports it.</summary>
		public static bool IsControlled(ITrl trl)
		{
			RepositorySetting setting = GetSetting(trl);
			return setting != null && setting.Enabled && setting.IsControlled(trl);
		}

		/// <summary>Index of the overlay image for the trl's state; -1 when it has none.</summary>
		public static int GetStatusModifier(ITrl trl)
		{
			if (!IsControlled(trl))
				return -1;
			RepositoryManager manager = GetManager(trl, true);
			return manager != null ? manager.StatusProcessor.GetStatusModifierImageIndex(trl) : -1;
		}

		/// <summary>The database script of each trl, through its connection's version control extension.</summary>
		public static IEnumerable<KeyValuePair<ITrl, string>> GetDbScripts(IEnumerable<ITrl> trls)
		{
			foreach (IGrouping<IConnection, ITrl> group in trls.GroupBy(trl => trl.Connection))
			{
				foreach (KeyValuePair<ITrl, string> pair in group.Key.GetVersionControlExtension().GetScripts(group.ToList()))
					yield return pair;
			}
		}

		internal static void CheckTrlsHaveSameConnection(IConnection connection, IList<ITrl> trls)
		{
			if (trls != null && trls.Any(trl => !Equals(trl.Connection, connection)))
				throw new ArgumentException(Global.GetString(typeof(RepositoryManager), "All objects must belong to the same connection."), "trls");
		}

		internal static void CheckTrlsHaveSameManager(RepositoryManager manager, IList<ITrl> trls)
		{
			if (trls != null && trls.Any(trl => trl.VCGetManager() != manager))
				throw new ArgumentException(Global.GetString(typeof(RepositoryManager), "All objects must belong to the same repository."), "trls");
		}

		/// <summary>
		/// Tells listeners the state of the trls changed, and that of the list of each trl's
		/// type, whose icon sums up its objects.
		/// </summary>
		internal static void FireTrlsRefreshedWithParentTypeTrls(IEnumerable<ITrl> trls)
		{
			HashSet<TrlReadOnlyParser> keys = new HashSet<TrlReadOnlyParser>();
			foreach (ITrl trl in trls)
			{
				keys.Add(trl.Parser.AsReadOnly());
				TrlParser typeList = new TrlParser(trl.Location);
				typeList.DatabaseObject = null;
				typeList.Extra = null;
				keys.Add(typeList.AsReadOnly());
			}
			foreach (TrlReadOnlyParser key in keys)
				VersionControlInstance.OnTrlStatusUpdated(key);
		}

		/// <summary>
		/// Where the trl's script is: the repository folder, and the file (or, for a script
		/// folder, the directory) in the working directory. The change script when change is
		/// set. False when the setting has no location for the trl's type.
		/// </summary>
		public bool GetTrlLocation(ITrl trl, out string folder, out string path, bool change)
		{
			folder = path = null;
			IConnection connection = trl != null ? trl.Connection : null;
			if (connection == null)
				return false;
			bool script = trl is SqlScriptTrl || trl is SqlScriptFolderTrl;
			string type = script ? "SQL" : trl.Parser.Type;
			string subtype = change ? "Change" : "Create";
			FolderSetting location = Setting.ProjectSetting.TypeLocations.FirstOrDefault(l => l.Type == type && string.Equals(l.Subtype ?? "Create", subtype, StringComparison.OrdinalIgnoreCase));
			if (location == null)
				return false;

			folder = RepositorySetting.CalculateFolder(this, connection, trl, location);
			string workingFolder = RepositorySetting.CalculateWorkingFolder(Setting, connection, trl, location);
			if (trl is SqlScriptFolderTrl)
			{
				path = workingFolder;
				return true;
			}
			string name = script
				? TrlParser.Decode(trl.Parser.Path.TrimEnd('/').Split('/').Last())
				: connection.GetVersionControlExtension().GetVCFileName(trl, Setting.ProjectSetting.FileFormatCreate, location.Server);
			path = Path.Combine(workingFolder, name + "." + RepositorySetting.CalculateExtension(Setting, connection, trl, location));
			return true;
		}

		/// <summary>The file of the trl's create script; null when it has no location.</summary>
		public string GetTrlLocation(ITrl trl)
		{
			string folder, path;
			return GetTrlLocation(trl, out folder, out path, false) ? path : null;
		}

		/// <summary>
		/// The script files of each trl that has a location; each file is also entered in
		/// trlForLoc with its trl.
		/// </summary>
		internal IDictionary<ITrl, List<string>> GetTrlLocations(ICollection<ITrl> trls, Dictionary<string, ITrl> trlForLoc, bool change)
		{
			Dictionary<ITrl, List<string>> result = new Dictionary<ITrl, List<string>>();
			foreach (ITrl trl in trls)
			{
				string folder, path;
				if (!GetTrlLocation(trl, out folder, out path, change))
					continue;
				result[trl] = new List<string> { path };
				trlForLoc[path] = trl;
			}
			return result;
		}

		public VersionControlStatus GetTrlStatus(ITrl trl)
		{
			return StatusProcessor.GetTrlStatus(trl);
		}

		public void SaveScriptModificationState(SqlScriptTrl scriptTrl)
		{
			StatusProcessor.SaveScriptModificationState(scriptTrl);
		}

		/// <summary>The script as committed; null when the trl has none in the working directory.</summary>
		public string GetRepositoryScript(ITrl trl)
		{
			return FileProcessor.GetRepositoryScript(trl);
		}

		/// <summary>The trl's script at the given revision; null when the provider cannot give it.</summary>
		public string GetObjectScript(ITrl trl, string revision)
		{
			string folder, path;
			if (!GetTrlLocation(trl, out folder, out path, false))
				return null;
			IRevisionInfo info = Provider.GetHistory(folder, new List<string> { path }, -1).FirstOrDefault(r => r.Revision == revision);
			string tempPath = Path.GetTempFileName();
			try
			{
				return FileProcessor.GetRevision(folder, path, tempPath, info).Success ? File.ReadAllText(tempPath) : null;
			}
			finally
			{
				File.Delete(tempPath);
			}
		}

		public void ChangeComment(ITrl trl, IRevisionInfo info, string comment)
		{
			string folder, path;
			if (GetTrlLocation(trl, out folder, out path, false))
				Provider.ChangeComment(folder, path, info, comment);
		}

		/// <summary>Removes the trls' files from the repository and tells listeners their state changed.</summary>
		public IList<IRevisionInfo> Delete(IList<ITrl> trls, IActionOptions options)
		{
			CheckWorkingDirectory();
			List<string> paths = trls.Select(trl => GetTrlLocation(trl)).Where(path => path != null).ToList();
			List<IRevisionInfo> result;
			Processing.Lock.Acquire(SyncRoot);
			try
			{
				result = Provider.Delete(Setting.ProviderSetting.RootFolder, paths, options);
			}
			finally
			{
				Processing.Lock.Release(SyncRoot);
			}
			ClearAllCache();
			FireTrlsRefreshedWithParentTypeTrls(trls);
			return result;
		}

		internal void CreateScriptFolder(ITrl parentTrl, string name)
		{
			FileProcessor.CreateScriptFolder(parentTrl, name);
		}

		internal SqlScriptTrl CreateScriptFile(ITrl parentTrl, string name)
		{
			return FileProcessor.CreateScriptFile(parentTrl, name);
		}

		internal IList<ITrl> GetFoldersAndScripts(ITrl parentTrl)
		{
			return FileProcessor.GetFoldersAndScripts(parentTrl);
		}

		internal Dictionary<string, IRevisionInfo> GetAllRevisions(ICollection<ITrl> trls)
		{
			return FileProcessor.GetAllRevisions(trls);
		}

		internal IDictionary<ITrl, string> GetCurrentRevisions(ICollection<ITrl> trls)
		{
			return FileProcessor.GetCurrentRevisions(trls);
		}

		internal void EnsureRepositoryHasLatestRevision()
		{
			FileProcessor.EnsureRepositoryHasLatestRevision();
		}

		#endregion

		#region Commands

		/// <summary>The manager of an enabled setting, made when missing; null for a disabled one.</summary>
		public static RepositoryManager GetManager(RepositorySetting setting)
		{
			if (setting == null || !setting.Enabled)
				return null;
			lock (managers)
			{
				string key = GetKey(setting);
				RepositoryManager manager;
				if (!managers.TryGetValue(key, out manager))
					managers[key] = manager = new RepositoryManager(setting);
				return manager;
			}
		}

		/// <summary>The connection's version control extension can script the trl.</summary>
		public static bool IsSupported(ITrl trl)
		{
			return trl != null && trl.Connection != null && trl.Connection.GetVersionControlExtension().GetVCSupported(trl);
		}

		/// <summary>Some objects below the trl are put under version control, the trl itself not.</summary>
		public static bool IsMixedControlled(ITrl trl)
		{
			RepositorySetting setting = GetSetting(trl);
			return setting != null && setting.Enabled && setting.IsMixedControlled(trl);
		}

		/// <summary>The trl is a database (schema) node with an enabled setting.</summary>
		public static bool IsControlledDatabase(ITrl trl)
		{
			if (trl == null || trl.Connection == null || trl.Connection.SchemaTrl == null || trl.Parser.Type != trl.Connection.SchemaTrl.Parser.Type)
				return false;
			RepositorySetting setting = GetSetting(trl);
			return setting != null && setting.Enabled;
		}

		/// <summary>Line ends and trailing blanks don't count when scripts are compared.</summary>
		public static string PrepTextForCRC(string text)
		{
			if (text == null)
				return null;
			return string.Join("\n", text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n').Select(line => line.TrimEnd())).TrimEnd();
		}

		/// <summary>The provider accepted the setting's credentials.</summary>
		public bool IsLoggedIn
		{
			get { return _loggedIn; }
		}

		/// <summary>Throws when the provider refuses the setting's credentials.</summary>
		public void CheckLogin()
		{
			if (!CanLogin)
				throw new VersionControlException(Global.GetString(typeof(RepositoryManager), "Cannot log in to the repository {0}.", _setting));
		}

		/// <summary>The folder whose working files were last brought up to date; callers clear it when done.</summary>
		public string UpToDateFolder { get; set; }

		public void UpdateFiles(string folder, List<string> files)
		{
			Provider.UpdateFiles(folder, files);
		}

		/// <summary>The trl's script file is among the repository's files.</summary>
		public bool InVersionControl(ITrl trl)
		{
			string folder, path;
			return GetTrlLocation(trl, out folder, out path, false) && Provider.FileExists(path);
		}

		/// <summary>The object in the database has the script of its file in the repository.</summary>
		public bool IsCurrentVersion(ITrl trl, IRevisionInfo revision)
		{
			string repositoryScript = GetRepositoryScript(trl);
			return repositoryScript != null && PrepTextForCRC(repositoryScript) == PrepTextForCRC(trl.VCGetDbScript());
		}

		public string GetDbObjectRevision(ITrl trl)
		{
			return StatusProcessor.GetDbObjectRevision(trl);
		}

		public IList<IRevisionInfo> GetRevisionItems(IConnection connection, string pathDir, string revision)
		{
			return Provider.GetRevisionItems(pathDir, revision);
		}

		/// <summary>The revisions of the trl's script, newest first.</summary>
		public IList<IRevisionInfo> GetHistory(ITrl trl)
		{
			string folder, path;
			if (!GetTrlLocation(trl, out folder, out path, false))
				return new List<IRevisionInfo>();
			return Provider.GetHistory(folder, new List<string> { path }, -1);
		}

		/// <summary>The revisions of one file of the repository (count -1: all), newest first.</summary>
		public IRevisionInfo[] GetHistory(string folder, string path, int count)
		{
			return Provider.GetHistory(folder, new List<string> { path }, count).ToArray();
		}

		/// <summary>The object's revisions (count -1: all) as history entries, newest first.</summary>
		public List<IDatabaseObjectHistory> GetHistory(VCObject obj, int count)
		{
			IList<IRevisionInfo> revisions = GetHistory(obj.Trl);
			List<IDatabaseObjectHistory> history = new List<IDatabaseObjectHistory>();
			for (int i = 0; i < revisions.Count && (count < 0 || i < count); i++)
				history.Add(new VCObjectHistory(obj, i == 0, revisions[i], null, null));
			return history;
		}

		/// <summary>Writes the given revision of a file of the repository to outFilename.</summary>
		public IRevisionInfo GetRevision(string folder, string path, string outFilename, IRevisionInfo revision)
		{
			return FileProcessor.GetRevision(folder, path, outFilename, revision);
		}

		/// <summary>The object of the trl as this repository keeps it; null when it isn't controlled here.</summary>
		public IDatabaseObject GetHandledObject(ITrl trl)
		{
			return InVersionControl(trl) ? new VCObject(Setting, trl) : null;
		}

		/// <summary>The latest changes of the connection's controlled objects, newest first, at most count.</summary>
		public IEnumerable<IDatabaseObjectHistory> GetRepositoryHistory(IConnection connection, int count)
		{
			List<IDatabaseObjectHistory> history = new List<IDatabaseObjectHistory>();
			foreach (ITrl trl in GetAllControlledTrls(connection).Keys)
			{
				VCObject obj = new VCObject(Setting, trl);
				foreach (IRevisionInfo info in GetHistory(trl))
					history.Add(new SimpleRepositoryHistory(obj, info.Locker, info.Message, 0, info.Revision, info.TimeStamp));
			}
			return history.OrderByDescending(h => h.Timestamp).Take(count).ToList();
		}

		/// <summary>Asks for the comment of an add; throws when the user cancels.</summary>
		public IActionOptions AddPrompt(string caption, string path, string comment, bool required)
		{
			string text = Quest.VersionControl.Controls.LineInputForm.Show(caption, Global.GetString(typeof(RepositoryManager), "Comment for {0}", path), comment ?? string.Empty);
			if (text == null || (required && text.Length == 0))
				throw new VersionControlCancelException();
			return new ActionOptions { Comment = text };
		}

		public IActionOptions CommitPrompt(string caption, IList<ICommitItemInfo> items)
		{
			return Provider.CommitPrompt(caption, items);
		}

		/// <summary>The first text of a new change script.</summary>
		public string GetAlterStamp()
		{
			return "-- " + Global.GetString(typeof(RepositoryManager), "Changes since {0}", DateTime.Now.ToString("u")) + Environment.NewLine;
		}

		/// <summary>
		/// Stages the script files of the trls (written beforehand) and puts the trls under
		/// the setting's control; the files go in with the next Commit.
		/// </summary>
		public IList<IRevisionInfo> Add(List<ITrl> trls, bool change, ref IActionOptions options)
		{
			CheckWorkingDirectory();
			Dictionary<string, ITrl> trlForLoc = new Dictionary<string, ITrl>(StringComparer.InvariantCultureIgnoreCase);
			List<string> paths = GetTrlLocations(trls, trlForLoc, false).Values.SelectMany(p => p).ToList();
			if (change)
				paths.AddRange(GetTrlLocations(trls, trlForLoc, true).Values.SelectMany(p => p).Where(File.Exists));
			if (options == null)
				options = AddPrompt(Global.GetString(typeof(RepositoryManager), "Add file"), paths.FirstOrDefault(), null, false);
			List<IRevisionInfo> result;
			Processing.Lock.Acquire(SyncRoot);
			try
			{
				result = Provider.Add(Setting.ProviderSetting.RootFolder, paths, options);
			}
			finally
			{
				Processing.Lock.Release(SyncRoot);
			}
			foreach (ITrl trl in trls)
				Setting.AddControl(trl);
			ClearAllCache();
			FireTrlsRefreshedWithParentTypeTrls(trls);
			return result;
		}

		public IList<IRevisionInfo> Delete(IList<ITrl> trls)
		{
			return Delete(trls, null);
		}

		/// <summary>
		/// Objects whose database script differs from the repository's: the database wins, each
		/// script is written over its file and submitted as a change; failures go to failed.
		/// </summary>
		public void ResolveCheckOutConflicts(ref IActionOptions options, ref IActionOptions genOptions, SortedList<ITrl, string> failed, List<ITrl> trls, bool getLatest)
		{
			if (options == null)
				options = AddPrompt(Global.GetString(typeof(RepositoryManager), "Check in file"), GetTrlLocation(trls.FirstOrDefault()), null, false);
			Dictionary<string, ITrl> trlForLoc = new Dictionary<string, ITrl>(StringComparer.InvariantCultureIgnoreCase);
			GetTrlLocations(trls, trlForLoc, false);
			foreach (IRevisionInfo info in SubmitChanges(null, null, trls, null, options, null, null))
				if (!info.Success && trlForLoc.ContainsKey(info.Name))
					failed[trlForLoc[info.Name]] = info.Message;
		}

		public void RemoveControl(ITrl trl)
		{
			Setting.RemoveTrlAndChildren(trl);
		}

		/// <summary>This generation keeps no log file locked while objects are added: nothing to release.</summary>
		public void UnlockLogFile(string logFile)
		{
		}

		/// <summary>
		/// Stores the setting with its project setting (controlled objects, locations); with
		/// writeProjectFile the project setting is also written into the repository's root
		/// folder for others to take.
		/// </summary>
		public void SaveSettingFile(IConnection connection, bool keepCache, bool writeProjectFile)
		{
			RepositorySetting.SaveSetting(connection, Setting, keepCache);
			Setting.ProjectSetting.HasChanges = false;
			string path = writeProjectFile ? GetProjectSettingPath() : null;
			if (path != null)
				using (FileStream stream = File.Create(path))
					new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, Setting.ProjectSetting);
		}

		/// <summary>Commits what was staged since the last commit.</summary>
		public void Commit()
		{
			Processing.Lock.Acquire(SyncRoot);
			try
			{
				Provider.Commit(Setting.ProviderSetting.RootFolder, null);
			}
			finally
			{
				Processing.Lock.Release(SyncRoot);
			}
			FileProcessor.ClearCache();
		}

		/// <summary>
		/// Writes the database scripts of the added and changed objects (a SQL script's own
		/// file) into the working directory, submits them with the deleted ones, commits, and
		/// records the submitted objects as up to date.
		/// </summary>
		public IList<IRevisionInfo> SubmitChanges(IConnection connection, IList<ITrl> addTrls, IList<ITrl> commitTrls, IList<ITrl> deleteTrls, IActionOptions options, Action<string, bool> progress, Func<bool> cancelled)
		{
			CheckWorkingDirectory();
			addTrls = addTrls ?? new List<ITrl>();
			commitTrls = commitTrls ?? new List<ITrl>();
			deleteTrls = deleteTrls ?? new List<ITrl>();
			List<ITrl> written = addTrls.Concat(commitTrls).ToList();
			List<IRevisionInfo> result = new List<IRevisionInfo>();
			Dictionary<ITrl, string> paths = new Dictionary<ITrl, string>();
			if (progress != null)
				progress(Global.GetString(typeof(RepositoryManager), "Generating scripts"), true);
			Dictionary<ITrl, string> scripts = GetDbScripts(written.Where(trl => !(trl is SqlScriptTrl))).ToDictionary(p => p.Key, p => p.Value);
			foreach (ITrl trl in written.Concat(deleteTrls))
			{
				string path = GetTrlLocation(trl);
				if (path == null)
				{
					result.Add(new RevisionInfo { Name = trl.ToString(), Success = false, Message = Global.GetString(typeof(RepositoryManager), "No location is set for objects of this type.") });
					continue;
				}
				paths[trl] = path;
				if (deleteTrls.Contains(trl))
					continue;
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				if (File.Exists(path))
					File.SetAttributes(path, FileAttributes.Normal);
				SqlScriptTrl script = trl as SqlScriptTrl;
				if (script != null)
				{
					File.Copy(script.GetLocalFilePath(), path, true);
					File.Delete(script.GetLocalFilePath());
				}
				else
				{
					string text;
					File.WriteAllText(path, scripts.TryGetValue(trl, out text) ? text : trl.VCGetDbScript());
				}
			}
			if (cancelled != null && cancelled())
				throw new OperationCanceledException();
			if (progress != null)
				progress(Global.GetString(typeof(RepositoryManager), "Submitting changes"), false);
			Processing.Lock.Acquire(SyncRoot);
			try
			{
				result.AddRange(Provider.SubmitChanges(Setting.ProviderSetting.RootFolder,
					addTrls.Where(paths.ContainsKey).Select(trl => paths[trl]).ToList(),
					commitTrls.Where(paths.ContainsKey).Select(trl => paths[trl]).ToList(),
					deleteTrls.Where(paths.ContainsKey).Select(trl => paths[trl]).ToList(),
					options));
				Provider.Commit(Setting.ProviderSetting.RootFolder, null);
			}
			finally
			{
				Processing.Lock.Release(SyncRoot);
			}
			foreach (ITrl trl in addTrls)
				Setting.AddControl(trl);
			FileProcessor.ClearCache();
			HashSet<string> failed = new HashSet<string>(result.Where(info => !info.Success).Select(info => info.Name), StringComparer.InvariantCultureIgnoreCase);
			List<ITrl> upToDate = written.Where(trl => paths.ContainsKey(trl) && !failed.Contains(paths[trl])).ToList();
			if (connection != null)
				StatusProcessor.SaveUpToDateObjectStates(connection, upToDate);
			ClearAllCache();
			FireTrlsRefreshedWithParentTypeTrls(written.Concat(deleteTrls));
			return result;
		}

		public void RefreshStatusUsingScripts(IConnection connection, IList<ITrl> trls)
		{
			StatusProcessor.UpdateStatusUsingScripts(connection, trls);
		}

		public void SaveUpToDateObjectStates(IConnection connection, ICollection<ITrl> trls)
		{
			StatusProcessor.SaveUpToDateObjectStates(connection, trls);
		}

		public IDictionary<ITrl, VersionControlStatus> GetAllControlledTrls(IConnection connection)
		{
			return StatusProcessor.GetAllControlledTrls(connection);
		}

		/// <summary>Trls of the repository's files that no object of the connection shows.</summary>
		public IList<ITrl> GetNotInViewTrls(IConnection connection)
		{
			return StatusProcessor.GetNotInViewFiles(connection).Select(file => (ITrl)NotInViewTrl.Create(connection, file, this)).ToList();
		}

		public bool IsIgnored(ITrl trl)
		{
			return StatusProcessor.IsIgnored(trl);
		}

		public void AddToIgnoreList(ICollection<ITrl> trls)
		{
			StatusProcessor.AddToIgnoreList(trls);
		}

		public void RemoveFromIgnoreList(ICollection<ITrl> trls)
		{
			StatusProcessor.RemoveFromIgnoreList(trls);
		}

		public IList<ITrl> GetIgnoreList(IConnection connection)
		{
			return StatusProcessor.GetIgnoreList().Select(key => RepositoryManagerStatusProcessor.GetTrlByKey(connection, key)).Where(trl => trl != null).ToList();
		}

		#endregion

		#region Provider and folders

		/// <summary>The provider the setting's identifier names, from the facilities installed.</summary>
		internal static IVersionControlProvider CreateProvider(ProviderSetting providerSetting)
		{
			Facility facility = providerSetting.ProviderIdentifier != null ? FacilityFactory.GetFacility(providerSetting.ProviderIdentifier) : null;
			if (facility == null)
				throw new VersionControlException(Global.GetString(typeof(RepositoryManager), "Version control provider {0} is not installed.", providerSetting.ProviderIdentifier));
			return (IVersionControlProvider)facility.CreateInstance();
		}

		public RepositorySetting Setting
		{
			get { return _setting; }
		}

		public IVersionControlProvider Provider
		{
			get { return _provider ?? (_provider = CreateProvider(_setting.ProviderSetting)); }
		}

		/// <summary>Held while files of the working directory change.</summary>
		public object SyncRoot
		{
			get { return _syncRoot; }
		}

		public bool HasProperties
		{
			get { return Provider.HasProperties; }
		}

		public void SetupProperties(Form parentForm, bool forceDialog, bool readOnlyCriticalProperties)
		{
			Provider.SetupProperties(parentForm, _setting.ProviderSetting, forceDialog, readOnlyCriticalProperties);
		}

		/// <summary>Logs in once with the setting's credentials; false when that fails.</summary>
		public bool CanLogin
		{
			get
			{
				if (!_loggedIn)
				{
					try
					{
						Provider.Login(_setting.ProviderSetting);
						_loggedIn = true;
					}
					catch (VersionControlException ex)
					{
						VCLogger.WriteError(ex.Message);
					}
				}
				return _loggedIn;
			}
		}

		/// <summary>The working directory must be set; a missing one is created by the provider.</summary>
		public void CheckWorkingDirectory()
		{
			string workingDirectory = _setting.ProviderSetting.WorkingDirectory;
			if (string.IsNullOrEmpty(workingDirectory))
				throw new VersionControlException(Global.GetString(typeof(RepositoryManager), "No working directory is set for the repository {0}.", _setting));
			if (!Directory.Exists(workingDirectory))
				Provider.InitializeWorkingDirectory(_setting.ProviderSetting);
		}

		/// <summary>Scripts not yet committed live here, mirroring the SQL scripts folders.</summary>
		public string GetLocalSqlPath()
		{
			return Path.Combine(Global.ApplicationDataDirectory, "VersionControl", _setting.GetFileNameBaseWithServer(), "SQL");
		}

		public string GetWorkingFolder(string folder)
		{
			return Provider.GetWorkingFolder(folder, _setting.ProviderSetting);
		}

		public string[] GetFolderList(string folder)
		{
			return Provider.GetFolderList(folder).ToArray();
		}

		public string[] GetFileList(string folder)
		{
			return Provider.GetFileList(folder).ToArray();
		}

		public string CombineFolderPaths(string root, string append)
		{
			return Provider.CombineFolderPaths(root, append, _setting.ProviderSetting);
		}

		#endregion

		#region Log and examined histories

		private Log _log;

		/// <summary>The managers of the trls, each with the trls it covers; trls no setting covers are left out.</summary>
		internal static Dictionary<RepositoryManager, List<ITrl>> GetManagerDictionary(List<ITrl> trls, bool create)
		{
			Dictionary<RepositoryManager, List<ITrl>> result = new Dictionary<RepositoryManager, List<ITrl>>();
			foreach (ITrl trl in trls)
			{
				RepositoryManager manager = GetManager(trl, create);
				if (manager == null)
					continue;
				if (!result.ContainsKey(manager))
					result[manager] = new List<ITrl>();
				result[manager].Add(trl);
			}
			return result;
		}

		/// <summary>The histories of the schema's controlled objects.</summary>
		internal SortedList<ITrl, TrlHistory> ExamineSchema(ITrl schemaTrl)
		{
			return ExamineObjects(GetAllControlledTrls(schemaTrl.Connection).Keys.Where(trl => trl.Parser.Schema == schemaTrl.Name).ToList());
		}

		internal SortedList<ITrl, TrlHistory> ExamineObjects(ITrl trl)
		{
			return ExamineObjects(new List<ITrl> { trl });
		}

		/// <summary>
		/// Each controlled trl with its entries of the repository log, newest first, so that its
		/// target is the latest logged version.
		/// </summary>
		internal SortedList<ITrl, TrlHistory> ExamineObjects(List<ITrl> trls)
		{
			SortedList<ITrl, TrlHistory> result = new SortedList<ITrl, TrlHistory>(new Actions.TrlComparer());
			if (_log == null)
				_log = new Log(this);
			foreach (ITrl trl in trls)
			{
				string folder, path;
				IDatabaseObject dbObject = GetHandledObject(trl);
				if (dbObject == null || !GetTrlLocation(trl, out folder, out path, false) || result.ContainsKey(trl))
					continue;
				List<LogEntry> entries = _log.FindLogEntries(Log.GetTrlPathForLog(trl), folder);
				entries.Reverse();
				result.Add(trl, new TrlHistory(trl, dbObject, entries));
			}
			return result;
		}

		/// <summary>The repository folder of the setting files (the project setting's and the log's): the root folder.</summary>
		public string GetSettingsFolder()
		{
			return _setting.ProviderSetting.RootFolder;
		}

		/// <summary>Where the settings folder is checked out; null without a working directory.</summary>
		public string GetSettingsPath()
		{
			return string.IsNullOrEmpty(_setting.ProviderSetting.WorkingDirectory) ? null : GetWorkingFolder(GetSettingsFolder());
		}

		/// <summary>Brings the working copy of one file of the folder up to date.</summary>
		public void Update(string folder, string file)
		{
			Provider.UpdateFiles(folder, new List<string> { Path.Combine(GetWorkingFolder(folder), file) });
		}

		public bool FileExists(string folder, string file)
		{
			return Provider.FileExists(Path.Combine(GetWorkingFolder(folder), file));
		}

		public IRevisionInfo NewFolder(string folder)
		{
			return Provider.NewFolder(folder, _setting.ProviderSetting);
		}

		public List<IRevisionInfo> AddFiles(string folder, List<string> files, bool keepCheckedOut, ref IActionOptions options)
		{
			options.KeepCheckedOut = keepCheckedOut;
			return Provider.Add(folder, files, options);
		}

		public List<IRevisionInfo> CheckOutFiles(string folder, List<string> files, ref IActionOptions options)
		{
			return Provider.CheckOut(folder, files, null, options);
		}

		public List<IRevisionInfo> CheckInFiles(string folder, List<string> files, bool keepCheckedOut, ref IActionOptions options)
		{
			options.KeepCheckedOut = keepCheckedOut;
			return Provider.CheckIn(folder, files, options);
		}

		public List<IRevisionInfo> UndoCheckOutFiles(string folder, List<string> files)
		{
			return Provider.UndoCheckOut(folder, files);
		}

		public bool GetIsDifferent(string folder, string filename, IRevisionInfo revision, string localFile, out bool isDifferent)
		{
			return Provider.GetIsDifferent(folder, filename, revision, localFile, out isDifferent);
		}

		#endregion

		#region Setup

		/// <summary>
		/// The installed version control providers, one entry a subtype (a command template,
		/// for one); allowInternet also lists subtypes offered online.
		/// </summary>
		public static List<ProviderInfo> GetProviderList(bool allowInternet)
		{
			List<ProviderInfo> result = new List<ProviderInfo>();
			FacilityGroup group = FacilityFactory.GetGroup("Module:Core");
			if (group == null)
				return result;
			foreach (Facility facility in group.GetFacilitiesByType("VersionControl"))
			{
				IVersionControlProvider provider = (IVersionControlProvider)facility.Instance;
				if (!provider.HasSubtypes)
					result.Add(new ProviderInfo(facility, null, facility.Description ?? facility.Name));
				else
					foreach (string subtype in provider.GetSubtypeIds(allowInternet))
						result.Add(new ProviderInfo(facility, subtype, provider.GetSubtypeDisplayName(subtype)));
			}
			return result;
		}

		/// <summary>The project setting kept in the repository's root folder; null when none is there.</summary>
		public ProjectSetting GetProjectSettingFile()
		{
			string path = GetProjectSettingPath();
			if (path == null || !File.Exists(path))
				return null;
			using (FileStream stream = File.OpenRead(path))
				return (ProjectSetting)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);
		}

		private string GetProjectSettingPath()
		{
			string workingDirectory = _setting.ProviderSetting.WorkingDirectory;
			return string.IsNullOrEmpty(workingDirectory) ? null : Path.Combine(GetWorkingFolder(_setting.ProviderSetting.RootFolder), "ToadProject.bin");
		}

		public void SelectServer()
		{
			Provider.SelectServer(_setting.ProviderSetting, true);
		}

		public List<string> GetDefaultServerList()
		{
			return Provider.GetDefaultServerList(_setting.ProviderSetting);
		}

		/// <summary>Asks for the working folder; null when cancelled.</summary>
		public string SelectWorkingFolder(string workingFolder, string rootFolder)
		{
			using (FolderBrowserDialog dialog = new FolderBrowserDialog())
			{
				dialog.SelectedPath = workingFolder ?? string.Empty;
				if (dialog.ShowDialog(Global.MainForm) != DialogResult.OK)
					return null;
				_setting.ProviderSetting.RootFolder = Provider.GetFolder(_setting.ProviderSetting, dialog.SelectedPath) ?? rootFolder;
				return dialog.SelectedPath;
			}
		}

		/// <summary>What the folder is chosen for, shown in the folder dialog.</summary>
		public string DetermineContext(FolderSetting location)
		{
			return location != null ? location.DisplayName : Global.GetString(typeof(RepositoryManager), "Repository root");
		}

		/// <summary>Asks for a folder of the repository; null when cancelled.</summary>
		public string SelectFolder(string folder, bool allowNew, string context)
		{
			return Quest.VersionControl.Controls.SelectFolderDialog.SelectFolder(Provider, _setting.ProviderSetting, folder, context);
		}

		/// <summary>The repository folder becomes the root; its working folder is where it is checked out.</summary>
		public void UpdateFolderWorkingDirectory(string folder)
		{
			_setting.ProviderSetting.RootFolder = folder;
			if (!string.IsNullOrEmpty(_setting.ProviderSetting.WorkingDirectory))
				_setting.ProviderSetting.WorkingDirectory = Provider.SetVCFolderWorkingFolder(folder, _setting.ProviderSetting.WorkingDirectory, _setting.ProviderSetting);
		}

		public bool FolderExists(string folder)
		{
			return Provider.FolderExists(folder);
		}

		/// <summary>The working folder mirrors the repository's folders, so locations are the same below both.</summary>
		public bool WorkingFolderIsMirror()
		{
			return Provider.WorkingFolderIsMirror;
		}

		public void ValidateWorkingDirectory()
		{
			Provider.ValidateWorkingDirectory(_setting.ProviderSetting);
		}

		/// <summary>What the provider shows of itself on the setup pages.</summary>
		public System.Xml.XmlDocument GetDisplayXML()
		{
			return Provider.GetDisplayData();
		}

		#endregion

		private RepositoryManagerFileProcessor FileProcessor
		{
			get { return _fileProcessor ?? (_fileProcessor = new RepositoryManagerFileProcessor(this)); }
		}

		private RepositoryManagerStatusProcessor StatusProcessor
		{
			get
			{
				lock (_syncRoot)
					return _statusProcessor ?? (_statusProcessor = new RepositoryManagerStatusProcessor(this));
			}
		}

		public void Dispose()
		{
			if (_statusProcessor != null)
				_statusProcessor.Dispose();
			if (_provider != null && _loggedIn)
				_provider.Logoff();
		}
	}
}
