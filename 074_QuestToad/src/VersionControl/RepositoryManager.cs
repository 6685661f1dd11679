using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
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
