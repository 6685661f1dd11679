/*
 * Does the file-side work for a RepositoryManager: bringing the local SQL scripts folder in line
 * with the provider's working copy, caching provider file statuses, and creating and listing
 * script folders and files as TRLs. EnsureRepositoryHasLatestRevision holds the manager's SyncRoot
 * while it reverts modified files, copies missing out-of-date ones, updates the root folder and
 * rebuilds the status cache. The cache in _fileStatuses is filled only by InitializeCache, through
 * EnsureRepositoryHasLatestRevision or ClearCache, so one of them must run before GetAllRevisions
 * or GetCurrentRevisions reads it. The listing methods merge the provider's folder view with the
 * local SQL directory and recurse to collect every script with its status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;
using Quest.Toad.VersionControl.SqlScript;
using Quest.VersionControl.Common;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// Handles file change processing
	/// </summary>
    internal class RepositoryManagerFileProcessor
    {
        /// <summary>
        /// Guards only _fileStatuses; the manager's SyncRoot is a separate lock taken through
        /// Processing.Lock.
        /// </summary>
        private readonly object _fileStatusesSyncRoot = new object();

        /// <summary>
        /// The <see cref="RepositoryManager"/> that uses this processor
        /// </summary>
        private readonly RepositoryManager _manager;

        /// <summary>
        /// Cache of the most recent file statuses
        /// </summary>
        /// <remarks><remarks>
        ///     <list type="table">
        ///         <listheader>
        ///             <term>Condition</term>
        ///             <description>Accessor</description>
        ///         </listheader>
        ///         <item>
        ///             <term>READ from any thread</term>
        ///             <description>lock(_fileStatusesSyncRoot)</description>
        ///         </item>
        ///         <item>
        ///             <term>WRITE from any thread</term>
        ///             <description>lock(_manager.SyncRoot) + lock(_fileStatusesSyncRoot)</description>
        ///         </item>
        ///     </list>
        /// </remarks>
        private Dictionary<string, IRevisionInfo> _fileStatuses;

        /// <summary>
        /// Creates new instance of <see cref="RepositoryManagerFileProcessor"/>
        /// </summary>
        /// <param name="manager"></param>
        public RepositoryManagerFileProcessor(RepositoryManager manager)
        {
            _manager = manager;
        }

        /// <summary>
        /// Ensures that all files in the repository are updated to the most current revision.
        /// </summary>
        public void EnsureRepositoryHasLatestRevision()
        {
            // don't allow changes in from the UI/other threads
            Processing.Lock.Acquire(_manager.SyncRoot);
            try
            {
                // The steps run in a fixed order: local copies are made from the working copy
                // before UpdateFolder changes it, and the cache is rebuilt last so it reflects the
                // updated statuses.
                _manager.CheckWorkingDirectory();
                try
                {
                    // A provider that throws NotImplementedException for this step or for
                    // UpdateFolder does not stop the remaining steps.
                    DeleteNotCurrentSqlFiles();
                }
                catch (NotImplementedException)
                { }

                try
                {
                    _manager.Provider.UpdateFolder(_manager.Setting.ProviderSetting.RootFolder, null);
                }
                catch (NotImplementedException)
                { }

                InitializeCache();
            }
            finally
            {
                Processing.Lock.Release(_manager.SyncRoot);
            }
        }

        /// <summary>
        /// Brings the <see cref="SqlPaletteTab"/> data source directory in line with the repository. If an out of date file is missing 
        /// locally, its counterpart in the provider's working directory is copied there. If a file is modified then its counterpart is reverted.
        /// </summary>
        private void DeleteNotCurrentSqlFiles()
        {
            try
            {
                VCLogger.WriteTrace("Started RepositoryManagerFileProcessor.DeleteNotCurrentSqlFiles");

                string folderToCheck = null;

                // There is no break, so if several SQL/Create locations exist, the last one wins;
                // CurrentFolder takes priority over DefaultFolder.
                foreach (FolderSetting location in _manager.Setting.ProjectSetting.TypeLocations)
                {
                    if (location == null)
                        VCLogger.WriteTrace("location == null");
                    else if (location.Type == "SQL" && location.Subtype == "Create")
                        folderToCheck = location.CurrentFolder ?? location.DefaultFolder;
                }

                if (folderToCheck == null)
                    throw new ApplicationException("Unable to locate SQL scripts folder.");

                // Upper-casing the folder path and adding a trailing backslash gives a
                // case-insensitive prefix test that matches only files inside the folder, not a
                // sibling folder whose name starts the same way.
                string sqlFolderPathUpper = Path.Combine(_manager.Setting.ProviderSetting.WorkingDirectory, folderToCheck).ToUpperInvariant() + "\\";
                VCLogger.WriteTrace("sqlFolderPathUpper = " + sqlFolderPathUpper);
                IList<IRevisionInfo> statuses = _manager.Provider.GetStatus(_manager.Setting.ProviderSetting.RootFolder);
                VCLogger.WriteTrace("statuses = " + statuses);
                foreach (IRevisionInfo item in statuses)
                {
                    if (item.Name == null)
                    {
                        VCLogger.WriteError("IRepositoryInfo has null name, method DeleteNotCurrentSqlFiles.");
                        continue;
                    }
                    // Modified files are reverted and skipped, out-of-date files continue to the
                    // copy step, and every other status is ignored.
                    switch (item.Status)
                    {
                        case StatusType.Modified:
                            VCLogger.WriteTrace(item.Name + " - Modified");
                            _manager.Provider.UndoCheckOut(item.Folder, new List<string> { item.Name });
                            VCLogger.WriteTrace(item.Name + " - performed UndoCheckOut");
                            continue;

                        case StatusType.OutOfDate:
                            break;
                        
                        default:
                            continue;
                    }

                    // if file is not in this folder then continue
                    if (!item.Name.ToUpperInvariant().StartsWith(sqlFolderPathUpper))
                        continue;

                    VCLogger.WriteTrace(item.Name + " - OutOfDate");
                    // Assumes item.Name is a full path beginning with the SQL folder path plus
                    // one separator; e.g. "C:\wd\SQL\a.sql" with SQL folder "C:\wd\SQL" gives
                    // "a.sql".
                    string relativePath = item.Name.Substring(sqlFolderPathUpper.Length);
                    VCLogger.WriteTrace("relativePath = " + relativePath);
                    string localPath = Path.Combine(_manager.GetLocalSqlPath(), relativePath);
                    VCLogger.WriteTrace("localPath = " + localPath);
                    // An existing local file is never overwritten; only missing ones are copied
                    // from the working copy.
                    if (!File.Exists(localPath))
                    {
                        File.Copy(item.Name, localPath);
                        VCLogger.WriteTrace(item.Name + " copied to " + localPath);
                    }
                }
                VCLogger.WriteTrace("Completed RepositoryManagerFileProcessor.DeleteNotCurrentSqlFiles");
            }
            catch (Exception ex)
            {
                // Any failure, including a missing SQL folder, is reported through
                // NotificationManager rather than rethrown, so the caller goes on to the update.
                NotificationManager.Exception(this, ex);
            }
        }

        internal IRevisionInfo GetRevision(string folder, string filename, string outFilename, IRevisionInfo revision)
        {
            // The working directory is checked before the lock is taken; only the provider call
            // itself runs under SyncRoot.
            _manager.CheckWorkingDirectory();
            Processing.Lock.Acquire(_manager.SyncRoot);
            try
            {
                return _manager.Provider.GetRevision(folder, filename, outFilename, revision);
            }
            finally
            {
                Processing.Lock.Release(_manager.SyncRoot);
            }
        }

        /// <summary>
        /// Returns the contents of a .sql file as a string.
        /// </summary>
        /// <param name="trl"></param>
        /// <returns></returns>
        public string GetRepositoryScript(ITrl trl)
        {
            // A NotInViewTrl is read straight from its repository file path; every other TRL must
            // resolve to a location whose file exists, and otherwise null is returned.
            NotInViewTrl notInViewTrl = trl as NotInViewTrl;
            if (notInViewTrl != null)
                return File.ReadAllText(notInViewTrl.GetRepositoryFilePath());

            string folder, path;
            if (_manager.GetTrlLocation(trl, out folder, out path, false) && File.Exists(path))
                return File.ReadAllText(path);

            return null;
        }

        /// <summary>
        /// Cache the status info for faster access
        /// </summary>
        private void InitializeCache()
        {
            lock (_fileStatusesSyncRoot)
            {
                // The whole dictionary is replaced under the lock, so readers see either the old
                // or the new cache. It is keyed by status Name, and ToDictionary throws on a
                // duplicate or null name.
                _fileStatuses = _manager.Provider.GetStatus(_manager.Setting.ProviderSetting.RootFolder).ToDictionary(r => r.Name);
            }
        }

        /// <summary>
        /// Clear the status info cache
        /// </summary>
        internal void ClearCache()
        {
            // The cache is rebuilt from the provider rather than left empty.
            InitializeCache();
        }

        /// <summary>
        /// Get the revision information for the given trls
        /// </summary>
        /// <param name="trls"></param>
        /// <returns></returns>
        public Dictionary<string, IRevisionInfo> GetAllRevisions(ICollection<ITrl> trls)
        {
            lock (_fileStatusesSyncRoot)
            {
                // Returns a copy, so callers can enumerate it after the lock is released without
                // seeing later cache replacements.
                return new Dictionary<string, IRevisionInfo>(_fileStatuses);
            }
        }
        
        /// <summary>
        /// Get the revision information for the given trls
        /// </summary>
        /// <param name="trls"></param>
        /// <returns></returns>
        public IDictionary<ITrl, string> GetCurrentRevisions(ICollection<ITrl> trls)
        {
            Dictionary<string, ITrl> trlForLoc = new Dictionary<string, ITrl>();

            // Fills trlForLoc with a location-to-TRL map and returns the candidate file locations
            // grouped per entry.
            var locations = _manager.GetTrlLocations(trls, trlForLoc, false);

            Dictionary<ITrl, string> result = new Dictionary<ITrl, string>();
            foreach (var pair in locations)
            {
                foreach (string loc in pair.Value)
                {
                    // Only the first candidate location that exists on disk is considered: the
                    // loop breaks after it whether or not a cached status matched.
                    if(File.Exists(loc) == false)
                        continue;

                    IRevisionInfo revisionInfo;
                    ITrl trl;
                    // A TRL gets a revision only if its path is in the cached statuses and that
                    // status name maps back to a TRL; anything else is left out of the result.
                    if (_fileStatuses.TryGetValue(loc, out revisionInfo) && trlForLoc.TryGetValue(revisionInfo.Name, out trl))
                        result.Add(trl, revisionInfo.Revision);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Must be TrlSqlScriptfolder
        /// </summary>
        /// <param name="parentTrl"></param>
        /// <param name="name"></param>
        internal void CreateScriptFolder(ITrl parentTrl, string name)
        {
            if (parentTrl == null)
                throw new ArgumentNullException("parentTrl");
            if (name == null)
                throw new ArgumentNullException("name");

            // Trailing slashes are trimmed before the encoded name and a single '/' are appended,
            // so a parent of "x/" or "x//" yields "x/" + Encode(name) + "/".
            SqlScriptFolderTrl subFolderTrl = new SqlScriptFolderTrl(parentTrl.Location.TrimEnd('/') + "/" + Quest.Toad.Trl.TrlParser.Encode(name) + "/", parentTrl.Connection);
            // Returns silently, creating nothing, when the new folder would not be under version
            // control.
            if (VersionControlInstance.IsControlled(subFolderTrl) == false)
                return;

            string pathToken = subFolderTrl.GetPathToken();
            string localFolder = Path.Combine(_manager.GetLocalSqlPath(), pathToken);
            // Reports an existing directory as an error instead of reusing it.
            if (Directory.Exists(localFolder))
                throw new InformationException(SystemIcons.Error, Global.GetString(typeof(RepositoryManager), "Directory already exists."));

            Directory.CreateDirectory(localFolder);
            NotificationManager.DBObjectAlert(null, subFolderTrl, ObjectActivity.Create, null, null, null);
        }

        /// <summary>
        /// Must be TrlSqlScriptFolder
        /// </summary>
        /// <param name="parentTrl"></param>
        /// <param name="name"></param>
        internal SqlScriptTrl CreateScriptFile(ITrl parentTrl, string name)
        {
            if (parentTrl == null)
                throw new ArgumentNullException("parentTrl");
            if (name == null)
                throw new ArgumentNullException("name");

            // The parent location is concatenated directly, so it must already end with '/'; the
            // file TRL carries the encoded name without an extension.
            SqlScriptTrl fileTrl = new SqlScriptTrl(parentTrl.Location + Quest.Toad.Trl.TrlParser.Encode(name), parentTrl.Connection);
            if (VersionControlInstance.IsControlled(fileTrl) == false)
                return null;

            string localFilePath = fileTrl.GetLocalFilePath();

            // Missing parent directories are created first, so only an existing file is an error.
            if (Directory.Exists(Path.GetDirectoryName(localFilePath)) == false)
                Directory.CreateDirectory(Path.GetDirectoryName(localFilePath));
            if (File.Exists(localFilePath))
                throw new InformationException(SystemIcons.Error, Global.GetString(typeof(RepositoryManager), "File already exists."));

            // Creates an empty file and disposes the stream at once so the handle is not left
            // open.
            File.Create(localFilePath).Dispose();
            NotificationManager.DBObjectAlert(null, fileTrl, ObjectActivity.Create, null, null, null);

            return fileTrl;
        }
        
        /// <summary>
        /// Gets the list of ITrl that is contained inside the current folder.
        /// </summary>
        /// <param name="parentTrl"></param>
        /// <returns></returns>
        public IList<ITrl> GetFoldersAndScripts(ITrl parentTrl)
        {
            List<ITrl> result = new List<ITrl>();
            _manager.CheckWorkingDirectory();
            string folder, path;
            // A parent that cannot be resolved to a location yields an empty list.
            if (!_manager.GetTrlLocation(parentTrl, out folder, out path, false))
            {
                return result;
            }
            string workingFolder = _manager.GetWorkingFolder(folder);
            if (Directory.Exists(workingFolder))
            {
                // Folders from the provider's listing are all added; files are added only when
                // RepositoryManager.IsControlled reports them as controlled.
                string[] folders = _manager.GetFolderList(folder);
                foreach (string folderName in folders)
                {
                    ITrl folderTrl = new Quest.Toad.VersionControl.SqlScript.SqlScriptFolderTrl(parentTrl.Location + Quest.Toad.Trl.TrlParser.Encode(folderName) + "/", parentTrl.Connection);
                    result.Add(folderTrl);
                }
                string[] files = _manager.GetFileList(folder);
                foreach (string fileName in files)
                {
                    ITrl fileTrl = new Quest.Toad.VersionControl.SqlScript.SqlScriptTrl(parentTrl.Location + Quest.Toad.Trl.TrlParser.Encode(Path.GetFileNameWithoutExtension(fileName)), parentTrl.Connection);
                    if (RepositoryManager.IsControlled(fileTrl) == true)
                        result.Add(fileTrl);
                }
            }
            // Builds the local path from DatabaseObject followed by each Extra segment:
            // DatabaseObject "A" with Extra "b","c" gives "<local SQL path>\A\b\c".
            string objectName = (parentTrl.Parser.DatabaseObject ?? string.Empty);
            if (parentTrl.Parser.Extra != null)
            {
                foreach (string text in parentTrl.Parser.Extra)
                    objectName = Path.Combine(objectName, text);
            }
            string pathToFolder = Path.Combine(_manager.GetLocalSqlPath(), objectName);
            if (Directory.Exists(pathToFolder))
            {
                foreach (string folderPath in Directory.GetDirectories(pathToFolder))
                {
                    ITrl folderTrl = new Quest.Toad.VersionControl.SqlScript.SqlScriptFolderTrl(parentTrl.Location + Quest.Toad.Trl.TrlParser.Encode(Path.GetFileName(folderPath)) + "/", parentTrl.Connection);
                    // Contains relies on TRL equality, which compares parsers, so entries already
                    // found in the working folder are not duplicated. Local entries are added
                    // without a controlled check.
                    if (result.Contains(folderTrl) == false)
                        result.Add(folderTrl);
                }
                foreach (string filePath in Directory.GetFiles(pathToFolder))
                {
                    ITrl fileTrl = new Quest.Toad.VersionControl.SqlScript.SqlScriptTrl(parentTrl.Location + Quest.Toad.Trl.TrlParser.Encode(Path.GetFileNameWithoutExtension(filePath)), parentTrl.Connection);
                    if (result.Contains(fileTrl) == false)
                        result.Add(fileTrl);
                }
            }
            return result;
        }

        internal IDictionary<ITrl, VersionControlStatus> GetAllControlledTrls(Quest.Toad.Db.IConnection connection)
        {
            // The root is the server-level parent location when the setting is server-level,
            // otherwise the schema-level one for the configured database.
            ITrl supposedSQLTab = new SqlScriptFolderTrl(_manager.Setting.ServerLevel ? SqlPaletteTab.CalculateServerParentLocation(connection) : SqlPaletteTab.CalculateSchemaParentLocation(connection, _manager.Setting.DatabaseId), connection);

            IList<ITrl> sqlFiles = new List<ITrl>();
            GetAllScriptTrls(sqlFiles, supposedSQLTab);

            Dictionary<ITrl, VersionControlStatus> result = new Dictionary<ITrl, VersionControlStatus>();
            foreach (ITrl sqlFile in sqlFiles)
                result.Add(sqlFile, sqlFile.VCGetStatus());
            return result;
        }

        private void GetAllScriptTrls(IList<ITrl> sqlFiles, ITrl parentTrl)
        {
            // Walks depth-first: scripts are collected once each, folders are descended into, and
            // entries of any other type are ignored.
            foreach (ITrl itrl in GetFoldersAndScripts(parentTrl))
            {
                if (itrl is SqlScriptTrl)
                {
                    if (sqlFiles.Contains(itrl) == false)
                        sqlFiles.Add(itrl);
                }
                else if (itrl is SqlScriptFolderTrl)
                {
                    GetAllScriptTrls(sqlFiles, itrl);
                }
            }
        }
    }
}
