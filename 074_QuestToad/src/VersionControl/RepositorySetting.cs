/*
 * Stores version-control repository settings in
 * VersionControlSettings.Instance.RepositorySettings, keyed by a connection id of the form
 * "scheme.host". Each root setting can hold database-level settings in MoreSpecific, keyed by
 * database id or schema. The static lookups resolve a trl or connection to its root, optionally
 * build a new root with default project and provider settings, and then descend into MoreSpecific.
 * SaveSetting writes a setting back under its root, recomputes the active-repository flag and
 * passes the setting to RepositoryManager. Other helpers turn a FolderSetting into working-folder
 * and repository paths, and instances keep the list of included trl locations in their
 * ProjectSetting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
    [Serializable]
    public sealed class RepositorySetting : ISerializable
    {
        /// <summary>
        /// Built once from the platform's invalid file-name characters, so NormalizeFileName does
        /// one hash lookup per character.
        /// </summary>
        private static readonly HashSet<char> _invalidFileNameChars = new HashSet<char>(Path.GetInvalidFileNameChars());

        /// <summary>
        /// Not serialized and built lazily by InitCheckList. Every change to the project setting
        /// sets it back to null so that the next use reloads it from the new data.
        /// </summary>
        [NonSerialized]
        private volatile IncludeExcludeList _checkList;
        /// <summary>
        /// Connection id of the root that a database-level setting belongs to. It isn't serialized,
        /// so the lookups fill it in again wherever they find it null.
        /// </summary>
        [NonSerialized]
        private string _parentId;

        /// <summary>
        /// Set after the first lookup of a stored root has merged the connection's version-control
        /// types into it, so that merge runs once per instance.
        /// </summary>
        private bool _isUpdated = false;
        private string _name;
        private ProviderSetting _providerSetting;
        /// <summary>
        /// Database id to database-level RepositorySetting. It is only filled on a root setting.
        /// </summary>
        private Hashtable _moreSpecific;
        private bool _serverLevel;
        private string _connectionId;
        private string _databaseId;
        private ProjectSetting _projectSetting = new ProjectSetting();
        private string _version = "2.0"; //This updates to latest version if Version tag is missing when serializing
        /// <summary>
        /// Lock object guarding _checkList. Clone hands the same object to the copy, so a copy and
        /// its source lock together.
        /// </summary>
        [NonSerialized]
        private object _syncRoot = new object();
        private bool _enabled;

        /// <summary>
        /// Constructor
        /// </summary>
        public RepositorySetting()
        {
            // Defaults of a new setting: server level, no database entries and an empty provider
            // setting. The serialization constructor sets the same defaults before stored values
            // are read.
            ServerLevel = true;
            MoreSpecific = new Hashtable();
            ProviderSetting = new ProviderSetting();
        }

        /// <summary>
        /// Returns the input unchanged when it holds no invalid character. On the first invalid
        /// character it copies the string and writes '_' over each invalid one, so "a/b" becomes
        /// "a_b". Null returns null.
        /// </summary>
        internal static string NormalizeFileName(string fileName)
        {
            if (fileName == null) return null;
            StringBuilder buffer = null;
            for (int i=0; i<fileName.Length; ++i)
            {
                if (_invalidFileNameChars.Contains(fileName[i]))
                {
                    // The copy is made only once, and since every replacement is one character for
                    // one, the indexes of the original still match the buffer.
                    if (buffer == null) buffer = new StringBuilder(fileName);
                    buffer[i] = '_';
                }
            }
            return buffer != null ? buffer.ToString() : fileName;
        }
        
        /// <summary>
        /// Gets setting of specified connection ID and database ID
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="databaseId"></param>
        /// <returns></returns>
        internal static RepositorySetting GetSettingForSpecific(string parentId, string databaseId, ITrl databaseTrl)
        {
            // With a database trl, a missing root is created from the trl's connection. Without
            // one, only an existing root is looked up and the result may be null.
            RepositorySetting parentRepoSetting = null;
            if (databaseTrl != null)
                parentRepoSetting = GetRepositorySetting(databaseTrl.Connection, parentId, true);
            else
                parentRepoSetting = GetRepositorySetting(null, parentId);

            RepositorySetting specRepoSetting = null;
            if (parentRepoSetting != null)
            {
                // An empty database id means the root itself is the wanted setting.
                if (string.IsNullOrEmpty(databaseId))
                    return parentRepoSetting;

                // No entry yet: the result is a disabled, database-level copy of the root, trimmed
                // to the database's trls. It is not added to MoreSpecific here; SaveSetting stores
                // it under the root.
                if (!parentRepoSetting.MoreSpecific.ContainsKey(databaseId))
                {
                    specRepoSetting = parentRepoSetting.Clone();
                    specRepoSetting.Enabled = false;
                    specRepoSetting.ServerLevel = false;
                    // Works on the clone's own copy of the project setting, so the root's include
                    // list is left as it was.
                    specRepoSetting.RemoveAllButDatabaseTrls(databaseTrl);
                    specRepoSetting.DatabaseId = databaseId;
                    specRepoSetting._parentId = parentId;

                    specRepoSetting.Name = parentRepoSetting.Name;
                }
                else
                {
                    // Stored entries lose _parentId on deserialization, so it is restored from the
                    // id used for this lookup.
                    specRepoSetting = (RepositorySetting)parentRepoSetting.MoreSpecific[databaseId];
                    if (specRepoSetting._parentId == null)
                    {
                        specRepoSetting._parentId = parentId;
                    }
                }
            }
            // Null only when no root was found or could be created.
            return specRepoSetting;
        }        

        /// <summary>
        /// Gets setting list
        /// </summary>
        internal static List<RepositorySetting> GetSettingList()
        {
            // Flattens the stored tree: a root with database entries adds those entries instead of
            // itself, and a root without any adds itself. Contains uses Equals, so equal entries
            // are listed once.
            List<RepositorySetting> settingList = new List<RepositorySetting>();
            foreach (RepositorySetting rSetting in VersionControlSettings.Instance.RepositorySettings.Values)
            {
                // The root keyed "FILE" never appears in the list.
                if (rSetting.ConnectionId == "FILE")
                {
                    //this is to remove the FILE setting from the list.
                    continue;                    
                }
                if (rSetting.MoreSpecific.Count > 0)
                {
                    foreach (RepositorySetting spec in rSetting.MoreSpecific.Values)
                    {
                        if (spec._parentId == null)
                        {
                            spec._parentId = rSetting.ConnectionId;
                        }
                        if (!settingList.Contains(spec))
                        {
                            settingList.Add(spec);
                        }
                    }
                }
                else
                {
                    settingList.Add(rSetting);
                }                                        
            }
            return settingList;
        }

        /// <summary>
        /// Gets setting for specified trl
        /// </summary>
        internal static RepositorySetting GetSettingForTrl(ITrl trl, bool create)
        {
            //First check for parent setting, if it doesn't exist create it.
            string parentId = GetConnectionId(trl);

            // A trl with the file scheme is rejected before any setting is looked up or created.
            if ((trl != null) && (trl.Parser.Scheme == "file"))
            {
                throw new NotSupportedException("Not supported any longer.");
            }

            //Check for specific setting if it's database level trl
            RepositorySetting parentRepoSetting = GetRepositorySetting((trl != null) ? trl.Connection : null, parentId, create); ;
            // The schema is used as the database id, and it is looked up only when the root isn't
            // server level. A server-level root answers for every database of the connection.
            if ((parentRepoSetting != null) && !parentRepoSetting.ServerLevel && (trl != null) && (trl.Parser != null) && (trl.Parser.Schema != null))
            {
                // This should have already been handled by the FolderTrl inheriting the Database Repository Setting
                if (parentRepoSetting.MoreSpecific.ContainsKey(trl.Parser.Schema))
                {
                    RepositorySetting specRepoSetting = (RepositorySetting)parentRepoSetting.MoreSpecific[trl.Parser.Schema];
                    specRepoSetting._parentId = parentId;
                    return specRepoSetting;
                }
                else
                {
                    // Database-level entries are made only through GetSettingForSpecific followed
                    // by SaveSetting, so asking to create one here throws.
                    if (create)
                    {                        
                        throw new BaseException("Can't create database specific settings with this call.");
                    }
                    return null;
                }
            }
            else    //Parent Repo Setting
            {
                // Also reached for a trl without a schema, or for a null root.
                return parentRepoSetting;
            }
        }

        /// <summary>
        /// Gets setting for specified ID
        /// </summary>
        /// <param name="id"></param>
        /// <param name="databaseId"></param>
        internal static RepositorySetting GetSetting(string id, string databaseId)
        {
            // Never creates a root. A database-level result may be an unsaved, disabled clone of
            // the root.
            if (!string.IsNullOrEmpty(databaseId))
                return GetSettingForSpecific(id, databaseId, null);

            return GetRepositorySetting(null, id);
        }

        /// <summary>
        /// Gets setting for specified connection
        /// </summary>
        internal static RepositorySetting GetSetting(IConnection connection, string databaseId)
        {
            // The key comes from the connection's TypeTrl, the same way GetSettingForTrl builds
            // it.
            string connectionId = GetConnectionId(connection.TypeTrl);
            if (!string.IsNullOrEmpty(databaseId))
                return GetSettingForSpecific(connectionId, databaseId, null);

            return GetRepositorySetting(null, connectionId);
        }

        /// <summary>
        /// Gets setting for server of specified connection
        /// </summary>
        internal static RepositorySetting GetSettingForServer(IConnection connection, bool create)
        {
            // A null connection passes a null trl to GetConnectionId, which throws
            // ArgumentNullException.
            string connectionId = GetConnectionId(connection != null ? connection.TypeTrl : null);
            return GetRepositorySetting(connection, connectionId, create);
        }

        /// <summary>
        /// Shortcut that always creates the root when it is missing.
        /// </summary>
        internal static RepositorySetting GetSettingForServer(IConnection connection)
        {
            return GetSettingForServer(connection, true);
        }

        private static RepositorySetting GetRepositorySetting(IConnection connection, string id)
        {
            return GetRepositorySetting(connection, id, false);
        }

        /// <summary>
        /// Returns the stored root for the id, or builds a new one when create is set. A new root
        /// is returned without being added to the map; SaveSetting stores it.
        /// </summary>
        private static RepositorySetting GetRepositorySetting(IConnection connection, string id, bool create)
        {
            RepositorySetting rootSetting;
            if (!VersionControlSettings.Instance.RepositorySettings.ContainsKey(id))
            {
                if (!create)
                    return null;

                rootSetting = new RepositorySetting();
                rootSetting.ConnectionId = id;
                // Name is the host part of the connection, or the localized "File" text when there
                // is no connection.
                rootSetting.Name = GetName(connection);
                rootSetting.ProjectSetting.Update(ProjectSetting.GetDefault((Connection)connection));
                rootSetting.ProviderSetting = new ProviderSetting();
                try
                {
                    // The provider comes from the configured provider facility. A provider with
                    // subtypes gets the first id GetSubtypeIds returns, since the loop stops after
                    // one pass.
                    rootSetting.ProviderSetting.ProviderIdentifier = VersionControlSettings.Instance.ProviderFacility;
                    IVersionControlProvider provider = RepositoryManager.CreateProvider(rootSetting.ProviderSetting);
                    if (provider.HasSubtypes)
                    {
                        string[] subtypes = provider.GetSubtypeIds(false);
                        foreach (string subtypeId in subtypes)
                        {
                            rootSetting.ProviderSetting.SubtypeId = subtypeId;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while setting up the provider is reported through
                    // NotificationManager and gives null, even when create was requested.
                    NotificationManager.Exception(null, new VersionControlException("Failed to initialize version control provider", ex));
                    return null;
                }
            }
            else
            {
                rootSetting = (RepositorySetting)VersionControlSettings.Instance.RepositorySettings[id];

                // A stored root is merged once with the connection's current version-control
                // types; see UpdateVCTypes.
                if (!rootSetting._isUpdated)
                {
                    UpdateVCTypes(rootSetting, connection);
                    rootSetting._isUpdated = true;
                }
            }
            return rootSetting;
        }

        internal static string GetNameForTrl(ITrl trl)
        {
            StringBuilder name = new StringBuilder();
            // A null trl, a trl without a connection, or a file or script scheme gives the
            // localized "File" name. Otherwise the name is the HostPort text after the first '@',
            // or the whole HostPort when there is no '@'.
            if ((trl == null) || (trl.Connection == null) || string.Compare(trl.Parser.Scheme, "file", StringComparison.InvariantCultureIgnoreCase) == 0 || string.Compare(trl.Parser.Scheme, "script", StringComparison.InvariantCultureIgnoreCase)==0)
                name.Append(Global.GetString(typeof(RepositorySetting), "File"));
            else
                name.Append(trl.Parser.HostPort.Substring(trl.Parser.HostPort.IndexOf('@') + 1));
            return name.ToString();
        }

        private static string GetName(IConnection connection)
        {
            return GetNameForTrl((connection != null) ? connection.TypeTrl : null);
        }

        /// <summary>
        /// Changes only the instance: it is disabled and gets default project settings for a
        /// matching connection plus an empty provider setting. The stored map is left alone.
        /// </summary>
        internal static void ResetSetting(RepositorySetting rSetting)
        {
            // we need to reset Enabled and ProviderSetting because these properties are stored in local setting
            rSetting.Enabled = false;
            rSetting.UpdateProjectSettings(ProjectSetting.GetDefault(GetConnectionForSetting(rSetting)));
            rSetting.ProviderSetting = new ProviderSetting();
        }

        internal static void RemoveSettings(RepositorySetting rSetting)
        {
            // Removing a root also drops all of its database entries. Removing a database entry
            // also drops the root once its MoreSpecific is empty.
            string connId = rSetting.ConnectionId;
            string dbId = rSetting.DatabaseId;
            if (VersionControlSettings.Instance.RepositorySettings.Contains(connId))
            {
                if (string.IsNullOrEmpty(dbId))
                {
                    VersionControlSettings.Instance.RepositorySettings.Remove(connId);
                }
                else
                {
                    RepositorySetting parentSetting = (RepositorySetting)VersionControlSettings.Instance.RepositorySettings[connId];
                    if (parentSetting.MoreSpecific.ContainsKey(dbId))
                    {
                        parentSetting.MoreSpecific.Remove(dbId);
                    }
                    if (parentSetting.MoreSpecific.Count == 0)
                    {
                        VersionControlSettings.Instance.RepositorySettings.Remove(connId);
                    }
                }
            }
        }


        internal static string CalculateWorkingFolder(RepositorySetting connSetting, IConnection conn, FolderSetting location)
        {
            string folder;
            // Placeholder "{display name}" for the connection's schema type. It stays in the path
            // built here and is replaced in the trl overload.
            string settingFld = "{" + conn.Scheme.ResolveDisplayName(conn, conn.SchemaTrl.Parser.Type) + "}";
            // A CurrentFolder already set on the location is used as is. Otherwise the path is the
            // working directory, plus the placeholder for database-scoped types of a server-wide
            // setting, plus the location's default folder.
            if (location.CurrentFolder != null)
            {
                folder = location.CurrentFolder;
            }
            else
            {
                if (location.Server || !string.IsNullOrEmpty(connSetting.DatabaseId))
                {
                    folder = connSetting.ProviderSetting.WorkingDirectory;
                }
                else
                {
                    folder = Path.Combine(connSetting.ProviderSetting.WorkingDirectory, settingFld);
                }
                folder = Path.Combine(folder, location.DefaultFolder);
            }

            return folder;
        }

        internal static string CalculateWorkingFolder(RepositorySetting connSetting, IConnection conn, ITrl trl, FolderSetting location)
        {
            // With no connection there is nothing to resolve, so the bare working directory is
            // returned.
            if (conn == null)
            {
                return connSetting.ProviderSetting.WorkingDirectory;
            }

            string folder;
            string settingFld = "{" + conn.Scheme.ResolveDisplayName(conn, conn.SchemaTrl.Parser.Type) + "}";
            if (location.CurrentFolder != null)
            {
                folder = location.CurrentFolder;
            }
            else
            {
                if (location.Server || !string.IsNullOrEmpty(connSetting.DatabaseId))
                {
                    folder = connSetting.ProviderSetting.WorkingDirectory;
                }
                else
                {
                    folder = Path.Combine(connSetting.ProviderSetting.WorkingDirectory, settingFld);
                }
                folder = Path.Combine(folder, location.DefaultFolder);
            }

            ITrl subTrl = trl;
            StringBuilder folderBuilder = new StringBuilder(folder);

            // A script trl with a HostPort names another trl; that trl supplies the schema and
            // name for the placeholder.
            if (trl is SqlScript.SqlScriptTrl && !string.IsNullOrEmpty(trl.Parser.HostPort))
            {
                subTrl = Quest.Toad.Trl.TrlScheme.CreateTrl(trl.Parser.HostPort);
            }
            if (subTrl != null && subTrl.Parser.Schema != null && folderBuilder.Length > 0)
            {
                // When the trl is of the connection's schema type, the placeholder becomes the
                // trl's name; otherwise it becomes its schema.
                if (conn.SchemaTrl.Parser.Type == trl.Parser.Type)
                {
                    folderBuilder.Replace(settingFld, subTrl.Name);
                }
                else
                {
                    folderBuilder.Replace(settingFld, subTrl.Parser.Schema);
                }
            }

            // Script folders are mirrored under the folder. The first segment (server location) or
            // first two segments are skipped, and a script trl also drops its last segment, the
            // file itself. For "/a/b/c/d.sql" at a non-server location, only "c" is appended.
            if (trl is SqlScript.SqlScriptFolderTrl || trl is SqlScript.SqlScriptTrl)
            {
                string path = trl.Parser.Path;
                string[] splitted = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = (location.Server ? 1 : 2); i < splitted.Length - (trl is SqlScript.SqlScriptTrl ? 1 : 0); i++)
                {
                    string folderPart = splitted[i];
                    folderBuilder.Append(Path.DirectorySeparatorChar);
                    folderBuilder.Append(TrlParser.Decode(folderPart));
                }
            }
            // Any invalid path characters left in the result, from decoded segments or names,
            // become '_'.
            foreach (char c in Path.GetInvalidPathChars())
            {
                folderBuilder.Replace(c, '_');
            }
            return folderBuilder.ToString();
        }
        
        /// <summary>
        /// Same layout as the working folder, but on the repository side. It uses RootFolder,
        /// CurrentSpec and DefaultSpec and joins parts with the manager's CombineFolderPaths
        /// instead of Path.Combine.
        /// </summary>
        internal static string CalculateFolder(RepositoryManager manager, IConnection conn, ITrl trl, FolderSetting location) 
        {
            RepositorySetting connSetting = manager.Setting;
            if (conn == null)
            {
                return connSetting.ProviderSetting.RootFolder;
            }

            string folder;

            //This is not same as TrlScheme.ResolveDisplayName. TrlScheme does not return {}. So {} should be removed, but default folder property should contains {}
            //TrlScheme.ResolveDisplayName can't be used for default folder path.
            string settingFld = "{" + conn.Scheme.ResolveDisplayName(conn, conn.SchemaTrl.Parser.Type) + "}";
            if (location.CurrentSpec != null)
            {
                folder = location.CurrentSpec;
            }
            else
            {
                if (location.Server || !string.IsNullOrEmpty(connSetting.DatabaseId))
                {
                    folder = connSetting.ProviderSetting.RootFolder;
                }
                else
                {
                    folder = manager.CombineFolderPaths(connSetting.ProviderSetting.RootFolder, settingFld);
                }
                folder = manager.CombineFolderPaths(folder, location.DefaultSpec);
            }

            if (trl is SqlScript.SqlScriptFolderTrl || trl is SqlScript.SqlScriptTrl)
            {
                string path = trl.Parser.Path;
                string[] splitted = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = (location.Server ? 1 : 2); i < splitted.Length - (trl is SqlScript.SqlScriptTrl ? 1 : 0); i++)
                {
                    string folderPart = splitted[i];
                    folder = manager.CombineFolderPaths(folder, TrlParser.Decode(folderPart));
                }
            }

            // The placeholder always becomes the trl's schema with invalid file-name characters
            // replaced, even when it was added through DefaultSpec.
            if (trl != null && trl.Parser.Schema != null && !string.IsNullOrEmpty(folder))
            {
                return folder.Replace(settingFld, NormalizeFileName(trl.Parser.Schema));
            }
            else
            {
                return folder;
            }
        }

        /// <summary>
        /// CurrentExtension takes precedence. For the "change" subtype (any case), the default
        /// extension gets a "change." prefix, so "sql" becomes "change.sql".
        /// </summary>
        internal static string CalculateExtension(RepositorySetting connSetting, IConnection conn, ITrl trl, FolderSetting location) {
            string ext;
            if (location.CurrentExtension != null)
            {
                ext = location.CurrentExtension;
            }
            else if (string.Compare(location.Subtype, "change", StringComparison.OrdinalIgnoreCase) == 0)
            {
                ext = "change." + location.DefaultExtension;
            }
            else {
                ext = location.DefaultExtension;
            }
            return ext;
        }

        /// <summary>
        /// Saves specified setting
        /// </summary>
        internal static void SaveSetting(IConnection connection, RepositorySetting currentSetting, bool keepCache)
        {
            // A database-level setting with no recorded parent is treated as belonging to the root
            // keyed by its own ConnectionId.
            if (string.IsNullOrEmpty(currentSetting._parentId) && !string.IsNullOrEmpty(currentSetting.DatabaseId))
                currentSetting._parentId = currentSetting.ConnectionId;

            if (string.IsNullOrEmpty(currentSetting.DatabaseId))
            {
                // A root replaces the stored instance, so database entries of the stored root are
                // carried over to keep them from being lost.
                currentSetting.ServerLevel = true;

                if (VersionControlSettings.Instance.RepositorySettings.ContainsKey(currentSetting.ConnectionId))
                {
                    Hashtable specific = ((RepositorySetting)VersionControlSettings.Instance.RepositorySettings[currentSetting.ConnectionId]).MoreSpecific;
                    if (specific.Count > 0)
                    {
                        currentSetting.MoreSpecific = specific;
                    }
                }
                VersionControlSettings.Instance.RepositorySettings[currentSetting.ConnectionId] = currentSetting;
            }
            else
            {
                //checking parent setting
                RepositorySetting parentSetting = GetRepositorySetting(connection, currentSetting._parentId, true);
                // The entry goes under its root, and both are marked not server level so that
                // later lookups descend into MoreSpecific.
                parentSetting.MoreSpecific[currentSetting.DatabaseId] = currentSetting;
                parentSetting.ServerLevel = false;
                currentSetting.ServerLevel = false;

                VersionControlSettings.Instance.RepositorySettings[parentSetting.ConnectionId] = parentSetting;
            }

            // Run after the map is updated, so the flag reflects this save; the manager and the
            // settings store are updated after that.
            VersionControlSettings.Instance.HasAtLeastOneActiveRepository = AtLeastOneActiveRepository();
            RepositoryManager.UpdateSetting(currentSetting, keepCache);
            VersionControlSettings.Instance.AssignCustomObject(currentSetting);
        }

        /// <summary>
        /// True when an enabled root is server level, or when any database entry under any root is
        /// enabled. An enabled root that isn't server level counts only through its entries.
        /// </summary>
        private static bool AtLeastOneActiveRepository()
        {
            foreach (RepositorySetting rootSetting in VersionControlSettings.Instance.RepositorySettings.Values)
            {
                if (rootSetting.ServerLevel && rootSetting.Enabled)
                    return true;

                if (rootSetting.MoreSpecific.Values.Cast<RepositorySetting>().Any(rChild => rChild.Enabled))
                    return true;
            }
            return false;
        }

        #region Properties

        [System.ComponentModel.DefaultValue(true)]
        public bool ServerLevel
        {
            get { return _serverLevel; }
            set { _serverLevel = value; }
        }

        [System.ComponentModel.DefaultValue(null)]
        public string ConnectionId
        {
            get { return _connectionId; }
            set { _connectionId = value; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }

        [System.ComponentModel.DefaultValue(null)]
        public string DatabaseId
        {
            get { return _databaseId; }
            set { _databaseId = value; }
        }
        public string Version {
            get { return _version; }
            set { _version = value; }
        }

        internal string ParentID
        {
            get { return _parentId; }
        }

        public Hashtable MoreSpecific
        {
            get { return _moreSpecific; }
            set { _moreSpecific = value; }
        }
        
        /// <summary>
        /// Exact, case-sensitive match on the provider identifier string.
        /// </summary>
        public bool IsFileSystemProvider
        {
            get
            {
                return (ProviderSetting.ProviderIdentifier == "Module:Core/VersionControl:FileSystemProvider");
            }
        }

        public ProviderSetting ProviderSetting
        {
            get { return _providerSetting; }
            set { _providerSetting = value; }
        }
        
        /// <summary>
        /// Setting a new project setting clears the cached include list under the lock, so it is
        /// reloaded from the new data.
        /// </summary>
        public ProjectSetting ProjectSetting
        {
            get { return _projectSetting; }
            set
            {
                _projectSetting = value;
                lock (_syncRoot)
                {
                    _checkList = null;
                }
            }
        }

        /// <summary>
        /// Updates the existing object in place instead of replacing it, and clears the cache in
        /// the same locked step.
        /// </summary>
        internal void UpdateProjectSettings(ProjectSetting tempProj)
        {
            lock (_syncRoot)
            {
                _projectSetting.Update(tempProj);
                _checkList = null;
            }
        }

        [System.ComponentModel.DefaultValue(null)]
        public string Name
        {
            // Falls back to the connection id when no name is set.
            get { return !string.IsNullOrEmpty(_name) ? _name : _connectionId; }
            set { _name = value; }
        }

        /// <summary>
        /// These comment and diff flags are constant properties with no backing field, so they
        /// can't differ between settings.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        public bool RequireCheckoutComment
        {
            get { return false; }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool RequireCheckinComment
        {
            get { return true; }
        }

        [System.ComponentModel.DefaultValue(false)]
        public bool PromptCheckoutComment
        {
            get { return false; }
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool PromptCheckinComment
        {
            get { return true; }
        }

        /// <summary>Revisions are compared with the editor's highlighting of the connection's language.</summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool DiffWithLanguage
        {
            get { return true; }
        }

        /// <summary>
        /// Copies ids, name, level and enabled state, and clones the project and provider settings.
        /// MoreSpecific starts empty, the include list is unbuilt and the lock object is shared.
        /// </summary>
        internal RepositorySetting Clone()
        {
            return new RepositorySetting
            {
                ConnectionId = ConnectionId,
                DatabaseId = DatabaseId,
                _parentId = _parentId,
                Name = Name,
                ServerLevel = ServerLevel,
                _projectSetting = _projectSetting.Clone(),
                ProviderSetting = ProviderSetting.Clone(),
                _syncRoot = _syncRoot,
                Enabled = Enabled
            };
        }
        #endregion


        public override string ToString()
        {
            // Name reads as empty only when both the name and the connection id are empty.
            // Otherwise the result is "name" or, with a database, "name, database".
            if (string.IsNullOrEmpty(Name))
                Name = ConnectionId;
            return string.IsNullOrEmpty(DatabaseId) ? Name : Name + ", " + DatabaseId;
        }

        private void InitCheckList()
        {
            // Checked again after taking the lock, so two threads that both saw null build and
            // load the list only once.
            if (_checkList == null)
            {
                Lock.Acquire(_syncRoot);  //without lock, init twice occured.
                try
                {
                    if (_checkList == null)
                    {
                        _checkList = new IncludeExcludeList();
                        _checkList.LoadData(this);
                    }
                }
                finally
                {
                    Lock.Release(_syncRoot);
                }
            }
        }

        /// <summary>
        /// Gets whether if specified trl is controlled
        /// </summary>
        internal bool IsControlled(ITrl trl)
        {
            // Depends only on the connection's version-control extension, not on this setting's
            // state.
            if (trl.Connection == null)
                return false;

            return trl.Connection.GetVersionControlExtension().GetVCSupported(trl);
        }

        /// <summary>A setting of plain files, not of a connection's objects: it has no connection.</summary>
        public bool FileControl
        {
            // True when ConnectionId is null or empty.
            get { return string.IsNullOrEmpty(ConnectionId); }
        }

        /// <summary>Puts the trl (and what is below it) on the list of controlled objects.</summary>
        internal void AddControl(ITrl trl)
        {
            // Does nothing for null or for a location already listed, so HasChanges is set only
            // when something is added.
            if (trl == null || ProjectSetting.IncludedTrls.Contains(trl.Location))
                return;
            ProjectSetting.IncludedTrls.Add(trl.Location);
            ProjectSetting.HasChanges = true;
        }

        /// <summary>Takes the trl and every entry below it off the list of controlled objects.</summary>
        internal void RemoveTrlAndChildren(ITrl trl)
        {
            if (trl == null)
                return;
            // The trailing '/' is trimmed so that descendants match on a '/' boundary. Location
            // "a/b/" removes "a/b/" and "a/b/c" but not "a/bc". Matching is ordinal and
            // case-sensitive.
            string prefix = trl.Location.TrimEnd('/');
            if (ProjectSetting.IncludedTrls.RemoveAll(location => location == trl.Location || location.StartsWith(prefix + "/", StringComparison.Ordinal)) > 0)
                ProjectSetting.HasChanges = true;
        }

        /// <summary>Entries below the trl are on the list, the trl itself not.</summary>
        internal bool IsMixedControlled(ITrl trl)
        {
            // False when the trl itself is listed, even if entries below it are listed too.
            if (trl == null || ProjectSetting.IncludedTrls.Contains(trl.Location))
                return false;
            string prefix = trl.Location.TrimEnd('/') + "/";
            return ProjectSetting.IncludedTrls.Any(location => location.StartsWith(prefix, StringComparison.Ordinal));
        }

        /// <summary>The object type lists of the database: 1 all on the list, 0 none, 2 some.</summary>
        internal short AreDatabaseTypesControlled(ITrl database)
        {
            List<ITrl> types = GetDatabaseTypes(database);
            int controlled = types.Count(type => ProjectSetting.IncludedTrls.Contains(type.Location));
            // With three type lists: all three listed gives 1, one listed gives 2. A database with
            // no type lists gives 0.
            return (short)(controlled == 0 ? 0 : controlled == types.Count ? 1 : 2);
        }

        internal void AddDatabaseTypes(ITrl database)
        {
            foreach (ITrl type in GetDatabaseTypes(database))
                AddControl(type);
        }

        internal void RemoveDatabaseTypes(ITrl database)
        {
            foreach (ITrl type in GetDatabaseTypes(database))
                RemoveTrlAndChildren(type);
        }

        /// <summary>The object type lists below a database whose objects can be scripted.</summary>
        private static List<ITrl> GetDatabaseTypes(ITrl database)
        {
            // A trl that isn't a list has no type lists, so adding or removing database types does
            // nothing for it.
            ITrlList list = database as ITrlList;
            if (list == null)
                return new List<ITrl>();
            return list.GetTrls().Cast<ITrl>().Where(trl => trl is ITrlType && RepositoryManager.IsSupported(trl)).ToList();
        }

        internal void RemoveAllButDatabaseTrls(ITrl database)
        {
            // Loads the include list first, so the trim works on current data. A null database
            // empties the list instead.
            InitCheckList();

            if (database == null)
            {
                _checkList = new IncludeExcludeList();
            }
            else
            {
                _checkList.RemoveAllButDatabaseTrls(database);
            }

            _checkList.SaveData(this);
        }

        /// <summary>
        /// Used by serialization. After the same defaults as the parameterless constructor, it
        /// hands the stored values to ModuleSettings.
        /// </summary>
        public RepositorySetting(SerializationInfo sinfo, StreamingContext sc) {
            ServerLevel = true;
            MoreSpecific = new Hashtable();
            ProviderSetting = new ProviderSetting();
            ModuleSettings.CustomDeserializer(this, sinfo, sc);
        }

        /// <summary>
        /// Serialization is handed entirely to ModuleSettings.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            ModuleSettings.CustomSerializer(this, info, context);
        }

        /// <summary>
        /// Merges the connection's version-control types into the stored type locations. A stored
        /// entry matches on Type, Subtype (a stored empty subtype also matches "create") and exact
        /// DisplayName; a match takes the Server flag and records its index. A type with no match
        /// that isn't already contained is inserted after the last matched index, or appended when
        /// that index is the last one, so the connection's order is kept.
        /// </summary>
        internal static void UpdateVCTypes(RepositorySetting rSetting, IConnection connection)
        {
            if (rSetting == null) return;
            if (connection == null) return;
            int settingIndex = 0;
            foreach (FolderSetting fSetting in new IterIsolate(connection.GetVersionControlExtension().GetVCTypes()))
            {
                bool isUpdated = false;
                foreach (FolderSetting rSetFolderType in rSetting.ProjectSetting.TypeLocations)
                {
                    if (rSetFolderType.Type == fSetting.Type)
                    {
                        //Comapre both Subtype and DisplayNames to identify existing FolderSetting objects. Default setting does not have SubType value.
                        if (rSetFolderType.Subtype == fSetting.Subtype || (string.IsNullOrEmpty(rSetFolderType.Subtype) && string.Compare("create", fSetting.Subtype, StringComparison.InvariantCultureIgnoreCase) == 0))
                        {
                            if (string.CompareOrdinal(rSetFolderType.DisplayName, fSetting.DisplayName) == 0)
                            {
                                //for "temp" problems.
                                settingIndex = rSetting._projectSetting.TypeLocations.IndexOf(rSetFolderType);

                                isUpdated = true;
                                rSetFolderType.Server = fSetting.Server;
                                break;
                            }
                        }
                    }
                }
                if (!isUpdated && !rSetting.ProjectSetting.TypeLocations.Contains(fSetting))
                {
                    if (settingIndex != -1 && settingIndex < rSetting.ProjectSetting.TypeLocations.Count - 1)
                    {
                        rSetting.ProjectSetting.TypeLocations.Insert(settingIndex + 1, fSetting);
                    }
                    else
                    {
                        rSetting.ProjectSetting.TypeLocations.Add(fSetting); //this makes TRL change if connected to another server.
                    }
                }
            }
        }

        internal static Connection GetConnectionForSetting(RepositorySetting currentSetting)
        {
            if (currentSetting == null) return null;
            Connection connectedConnection = null;
            Connection notConnectedConnection = null;
            // The first connected connection with the setting's id wins. Otherwise the last
            // unconnected match is used, since each one overwrites the previous. With no match at
            // all, the current connection is returned.
            foreach (Connection conn in new IterIsolate(Global.Connections))
            {
                string connName = GetConnectionId(conn.TypeTrl);
                if (connName == currentSetting.ConnectionId)
                {
                    if (conn.Connected)
                    {
                        connectedConnection = conn;
                        break;
                    }
                    else
                    {
                        notConnectedConnection = conn;
                    }
                }
            }
            if (connectedConnection != null) return connectedConnection;
            if (notConnectedConnection != null) return notConnectedConnection;
            return Global.CurrentConnection;
        }
        
        internal string GetFileNameBase()
        {
            // Connection id, plus ".database" for a database-level setting, with invalid file-name
            // characters turned to '_'. For example "scheme.host" and "db1" give
            // "scheme.host.db1".
            StringBuilder sb = new StringBuilder(ConnectionId);
            if (!string.IsNullOrEmpty(DatabaseId))
            {
                sb.Append("." + DatabaseId);
            }
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                sb.Replace(c, '_');
            }
            return sb.ToString();
        }

        internal string GetFileNameBaseWithServer()
        {
            StringBuilder sb = new StringBuilder(GetFileNameBase());
            if (!string.IsNullOrEmpty(_providerSetting.Server))
            {
                sb.Append("__" + _providerSetting.Server);
                sb.Replace("http://", "");
                sb.Replace("https://", "");
            }
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                sb.Replace(c, '_');
            }
            return sb.ToString();
        }

        #region Equals etc.
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact type, then compares the same four fields that GetHashCode uses.
            if (obj.GetType() != typeof(RepositorySetting)) return false;
            return Equals((RepositorySetting)obj);
        }

        public bool Equals(RepositorySetting other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Name, Enabled, ServerLevel and MoreSpecific play no part, so two settings can be
            // equal while they differ in those.
            return Equals(other._connectionId, _connectionId) && Equals(other._databaseId, _databaseId) && Equals(other._providerSetting, _providerSetting) && Equals(other._projectSetting, _projectSetting);
        }

        public override int GetHashCode()
        {
            // Unchecked, so the multiplications by 397 wrap instead of throwing when checked
            // arithmetic is on.
            unchecked
            {
                int result = (_connectionId != null ? _connectionId.GetHashCode() : 0);
                result = (result * 397) ^ (_databaseId != null ? _databaseId.GetHashCode() : 0);
                result = (result * 397) ^ (_providerSetting != null ? _providerSetting.GetHashCode() : 0);
                result = (result * 397) ^ (_projectSetting != null ? _projectSetting.GetHashCode() : 0);
                return result;
            }
        }
        #endregion


        public static string GetConnectionId(ITrl trl)
        {
            if (trl == null)
                throw new ArgumentNullException("trl");
            // Scheme and the HostPort text after the first '@', so scheme "x" with HostPort
            // "user@srv:1" gives "x.srv:1". Every map key and parent id is built this way.
            return string.Format("{0}.{1}", trl.Parser.Scheme, trl.Parser.HostPort.Substring(trl.Parser.HostPort.IndexOf('@') + 1));
        }

        /// <summary>
        /// Reads only the stored map: it never creates a setting or merges types. When a root that
        /// isn't server level has no entry for the schema, the root's own Enabled decides.
        /// </summary>
        internal static bool IsControlledFast(ITrl trl)
        {
            IConnection conn = trl != null ? trl.Connection : null;
            if (conn != null)
            {
                string connectionId = GetConnectionId(trl);
                if (VersionControlSettings.Instance.RepositorySettings.ContainsKey(connectionId))
                {
                    RepositorySetting parentSetting = (RepositorySetting)VersionControlSettings.Instance.RepositorySettings[connectionId];
                    if (!parentSetting.ServerLevel && trl.Parser.Schema != null && parentSetting.MoreSpecific.ContainsKey(trl.Parser.Schema))
                        parentSetting = (RepositorySetting)parentSetting.MoreSpecific[trl.Parser.Schema];
                    return parentSetting.Enabled && trl.Connection.GetVersionControlExtension().GetVCSupported(trl);
                }
            }
            return false;
        }
    }        
}
