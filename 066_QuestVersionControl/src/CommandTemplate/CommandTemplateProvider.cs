using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Quest.VersionControl.Common;
using Quest.VersionControl.Controls;
using Template = Quest.VersionControl.CommandTemplate.CommandTemplateDefinition.CommandTemplate;

namespace Quest.VersionControl.CommandTemplate {
	/// <summary>
	/// Version control through a command line client, driven by the <see cref="CommandTemplateDefinition"/>
	/// chosen as subtype (one XML file a tool under Templates\VersionControl). Each member runs the
	/// template operation of the same name; one the template leaves out throws NotImplementedException.
	/// </summary>
	/// <remarks>
	/// Folders are the repository's, "/" its top (as CombineFolderPaths joins them), found at the same
	/// place below the working copy's top, the WorkingDirectory; a local path in the working copy (a
	/// status result's Folder) stands for itself. Every command gets Server, Username, Password,
	/// WorkingDirectory and RootFolder from the setting, and per operation Folder (the local folder),
	/// File (names relative to Folder), Revision, Comment and Count. Results are read from the mappings
	/// File, Folder, Server, Status (a StatusType name), Revision, Author, Date, Comment and Content.
	/// Where the template has a Commit operation, adds, check-ins and deletes are staged and wait for
	/// Commit or the next revision lookup.
	/// </remarks>
	public class CommandTemplateProvider : IVersionControlProvider {
		private IProviderSetting activeSettings;
		private IProviderSetting settings;
		private CommandTemplateProperties properties;
		private readonly List<string> pending = new List<string>();
		private string pendingComment;
		private readonly Dictionary<string, List<IRevisionInfo>> folderHistory = new Dictionary<string, List<IRevisionInfo>>();

		public IProviderSetting ActiveSetting {
			get { return activeSettings; }
		}

		private CommandTemplateDefinition Definition {
			get { return properties.Definition; }
		}

		/// <summary>
		/// Makes the setting the one commands run with; its CustomSettings must hold the template.
		/// </summary>
		private void Use(IProviderSetting settings) {
			CommandTemplateProperties props = settings.CustomSettings as CommandTemplateProperties;
			if (props == null)
				throw new VersionControlException(Util.GetString(GetType(), "No command template is set up for this provider"));
			this.settings = settings;
			this.properties = props;
		}

		private Dictionary<string, string[]> Run(Template op, string name, params object[] args) {
			if (op == null)
				throw new NotImplementedException(Util.GetString(GetType(), "The command template \"{0}\" has no {1} operation", Definition.Name, name));
			List<object> argv = new List<object>(args);
			argv.AddRange(new object[] { "Server", settings.Server, "Username", settings.Username, "Password", Util.Decrypt(settings.Password),
				"WorkingDirectory", settings.WorkingDirectory, "RootFolder", settings.RootFolder });
			return op.Execute(properties, argv.ToArray());
		}

		/// <summary>
		/// Runs the operation and throws a VersionControlException when a command fails.
		/// </summary>
		private Dictionary<string, string[]> Query(Template op, string name, params object[] args) {
			Dictionary<string, string[]> ret = Run(op, name, args);
			op.ThrowOnError(ret);
			return ret;
		}

		private static string Value(Dictionary<string, string[]> ret, string key, int index) {
			string[] values;
			return ret.TryGetValue(key, out values) && index < values.Length ? values[index] : null;
		}

		/// <summary>
		/// The mapped values of the key; the engine leaves null slots where a split part did not match.
		/// </summary>
		private static List<string> Values(Dictionary<string, string[]> ret, string key) {
			string[] values;
			return ret.TryGetValue(key, out values) ? values.Where(v => v != null).ToList() : new List<string>();
		}

		private static string Failure(Template op, Dictionary<string, string[]> ret) {
			try {
				op.ThrowOnError(ret);
				return null;
			} catch (VersionControlException e) {
				return e.InnerException != null ? e.Message + ": " + e.InnerException.Message : e.Message;
			}
		}

		/// <summary>
		/// The file's path relative to the folder, or the file as given when it lies outside.
		/// </summary>
		private static string Relative(string folder, string file) {
			string full = Path.GetFullPath(Path.Combine(folder, file));
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return full.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? full.Substring(root.Length) : full;
		}

		/// <summary>
		/// Runs a file operation once for all files, or once a file when the operation does not take
		/// several. A failure is reported in the file's result, not thrown.
		/// </summary>
		private List<IRevisionInfo> RunFiles(Template op, string name, string folder, List<string> files, StatusType status, params object[] args) {
			List<IRevisionInfo> infos = new List<IRevisionInfo>();
			if (files == null || files.Count == 0)
				return infos;
			if (op == null)
				Run(op, name);
			string workingFolder = GetWorkingFolder(folder, settings);
			foreach (string[] batch in op.SupportMultipleFiles ? new List<string[]> { files.ToArray() } : files.Select(f => new string[] { f }).ToList()) {
				List<object> argv = new List<object> { "Folder", workingFolder, "File", batch.Select(f => Relative(workingFolder, f)).ToArray() };
				argv.AddRange(args);
				Dictionary<string, string[]> ret = Run(op, name, argv.ToArray());
				string failure = Failure(op, ret);
				foreach (string file in batch)
					infos.Add(new CommandTemplateRevisionInfo(this) { Folder = folder, Name = file, Status = status, Success = failure == null, Message = failure });
			}
			return infos;
		}

		/// <summary>
		/// Runs a file operation whose result waits for the Commit operation, where the template has one.
		/// </summary>
		private List<IRevisionInfo> Stage(Template op, string name, string folder, List<string> files, StatusType status, IActionOptions options) {
			string comment = options != null ? options.Comment : null;
			List<IRevisionInfo> infos = RunFiles(op, name, folder, files, status, "Comment", comment);
			if (Definition.Commit != null) {
				foreach (IRevisionInfo info in infos.Where(i => i.Success))
					pending.Add(Path.GetFullPath(Path.Combine(GetWorkingFolder(folder, settings), info.Name)));
				if (!string.IsNullOrEmpty(comment))
					pendingComment = comment;
			}
			return infos;
		}

		/// <summary>
		/// Commits the staged files among the given ones (all staged files when files is null).
		/// </summary>
		internal void CheckCommit(string folder, List<string> files) {
			List<string> commit = files == null ? new List<string>(pending)
				: files.Select(f => Path.GetFullPath(Path.Combine(GetWorkingFolder(folder, settings), f))).Where(pending.Contains).ToList();
			if (commit.Count == 0)
				return;
			Query(Definition.Commit, "Commit", "Folder", settings.WorkingDirectory, "File", commit.Select(f => Relative(settings.WorkingDirectory, f)).ToArray(), "Comment", pendingComment ?? string.Empty);
			pending.RemoveAll(commit.Contains);
			if (pending.Count == 0)
				pendingComment = null;
			folderHistory.Clear();
		}

		private static List<IRevisionInfo> ReadHistory(Dictionary<string, string[]> ret, string folder, string file) {
			List<IRevisionInfo> infos = new List<IRevisionInfo>();
			string[] revisions;
			if (!ret.TryGetValue("Revision", out revisions))
				return infos;
			for (int i = 0; i < revisions.Length; i++) {
				if (revisions[i] == null)
					continue;
				DateTime date;
				DateTime.TryParse(Value(ret, "Date", i), CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date);
				infos.Add(new RevisionInfo { Folder = folder, Name = file ?? Value(ret, "File", i), Revision = revisions[i], Locker = Value(ret, "Author", i),
					TimeStamp = date, Message = Value(ret, "Comment", i), Status = StatusType.Current, Success = true });
			}
			return infos;
		}

		/// <summary>
		/// The latest revisions of the files in the folder, newest first; kept until the cache is cleared.
		/// </summary>
		internal IEnumerable<IRevisionInfo> GetFolderFilesHistory(string folder) {
			List<IRevisionInfo> history;
			if (!folderHistory.TryGetValue(folder ?? string.Empty, out history)) {
				history = ReadHistory(Query(Definition.RevisionHistoryLast, "RevisionHistoryLast", "Folder", GetWorkingFolder(folder, settings)), folder, null);
				folderHistory[folder ?? string.Empty] = history;
			}
			return history;
		}

		/// <summary>
		/// Asks for the working copy root unless one is set and no dialog is forced.
		/// </summary>
		public void SelectServer(IProviderSetting settings, bool forceDialog) {
			if (!forceDialog && !string.IsNullOrEmpty(settings.Server))
				return;
			using (SelectServerForm form = new SelectServerForm()) {
				form.Value = settings.Server;
				if (form.ShowDialog(Util.MainForm) != DialogResult.OK)
					throw new VersionControlCancelException();
				settings.Server = form.Value;
			}
		}

		public List<string> GetDefaultServerList(IProviderSetting settings) {
			Use(settings);
			return Definition.ServerList == null ? null : Values(Query(Definition.ServerList, "ServerList"), "Server");
		}

		public void Login(IProviderSetting settings) {
			if (settings == activeSettings)
				return;
			Use(settings);
			try {
				if (Definition.ValidateServer != null)
					Query(Definition.ValidateServer, "ValidateServer");
				if (Definition.ServerLogin != null)
					Query(Definition.ServerLogin, "ServerLogin");
			} catch (VersionControlException e) {
				throw new VersionControlException(Util.GetString(GetType(), "Unable to login to \"{0}\"", settings.Server), e);
			}
			activeSettings = settings;
		}

		public void Logoff() {
			if (activeSettings != null && Definition.ServerLogout != null)
				Query(Definition.ServerLogout, "ServerLogout");
			activeSettings = null;
		}

		public string GetWorkingFolder(string folder, IProviderSetting settings) {
			string workingDirectory = settings.WorkingDirectory ?? string.Empty;
			if (folder != null && workingDirectory.Length > 0 && folder.StartsWith(workingDirectory, StringComparison.OrdinalIgnoreCase))
				return folder;
			return Path.Combine(workingDirectory, (folder ?? string.Empty).TrimStart('/'));
		}

		/// <summary>
		/// A working directory is the working copy's top: the repository folder set, else the top.
		/// </summary>
		public string GetFolder(IProviderSetting setting, string workingDirectory) {
			return string.IsNullOrEmpty(setting.RootFolder) ? "/" : setting.RootFolder;
		}

		public string FixFilename(string file, IProviderSetting settings) {
			return file;
		}

		public bool WorkingFolderIsMirror {
			get { return true; }
		}

		public string SetVCFolderWorkingFolder(string folder, string workingPath, IProviderSetting settings) {
			return workingPath;
		}

		public List<string> GetFileList(string folder) {
			return Values(Query(Definition.FileList, "FileList", "Folder", GetWorkingFolder(folder, settings)), "File");
		}

		/// <summary>
		/// The repository's top "/" is the one folder at the top.
		/// </summary>
		public List<string> GetFolderList(string folder) {
			if (folder == null)
				return new List<string> { "/" };
			return Values(Query(Definition.FolderList, "FolderList", "Folder", GetWorkingFolder(folder, settings)), "Folder");
		}

		/// <summary>
		/// Writes the file's content at the revision (the current one when null) to outFilename, or
		/// into the working copy when outFilename is null.
		/// </summary>
		public IRevisionInfo GetRevision(string folder, string filename, string outFilename, IRevisionInfo revision) {
			string workingFolder = GetWorkingFolder(folder, settings);
			Template op = Definition.GetFileRevision;
			Dictionary<string, string[]> ret = Run(op, "GetFileRevision", "Folder", workingFolder, "File", Relative(workingFolder, filename), "Revision", revision != null ? revision.Revision : null);
			RevisionInfo info = new RevisionInfo { Folder = folder, Name = filename, Revision = revision != null ? revision.Revision : null, Message = Failure(op, ret),
				Status = revision != null ? StatusType.OldServerRevision : StatusType.Current };
			info.Success = info.Message == null;
			if (info.Success)
				File.WriteAllText(outFilename ?? Path.Combine(workingFolder, filename), Value(ret, "Content", 0) ?? string.Empty);
			return info;
		}

		public List<IRevisionInfo> CheckOut(string folder, List<string> files, List<IRevisionInfo> revisions, IActionOptions options) {
			return RunFiles(Definition.CheckOutFile, "CheckOutFile", folder, files, StatusType.CheckedOutToMe, "Comment", options != null ? options.Comment : null);
		}

		public List<IRevisionInfo> CheckIn(string folder, List<string> files, IActionOptions options) {
			return Stage(Definition.CheckInFile, "CheckInFile", folder, files, StatusType.Current, options);
		}

		/// <summary>
		/// Throws away the local changes of the files, and their staged state.
		/// </summary>
		public List<IRevisionInfo> UndoCheckOut(string folder, List<string> files) {
			List<IRevisionInfo> infos = RunFiles(Definition.UndoCheckOut, "UndoCheckOut", folder, files, StatusType.Current);
			foreach (string file in files)
				pending.Remove(Path.GetFullPath(Path.Combine(GetWorkingFolder(folder, settings), file)));
			folderHistory.Clear();
			return infos;
		}

		public List<IRevisionInfo> Add(string folder, List<string> files, IActionOptions options) {
			return Stage(Definition.AddFile, "AddFile", folder, files, StatusType.Added, options);
		}

		public List<IRevisionInfo> Delete(string folder, List<string> files, IActionOptions options) {
			return Stage(Definition.DeleteFile, "DeleteFile", folder, files, StatusType.Removed, options);
		}

		/// <summary>
		/// Results are returned in order: added, then modified, then deleted, with one entry per file.
		/// </summary>
		public List<IRevisionInfo> SubmitChanges(string folder, List<string> addedFiles, List<string> modifiedFiles, List<string> deletedFiles, IActionOptions options) {
			List<IRevisionInfo> revisions = new List<IRevisionInfo>();
			revisions.AddRange(Add(folder, addedFiles, options));
			revisions.AddRange(CheckIn(folder, modifiedFiles, options));
			revisions.AddRange(Delete(folder, deletedFiles, options));
			return revisions;
		}

		/// <summary>
		/// Newest first; count below one gives the whole history. The author is in Locker, the comment
		/// in Message.
		/// </summary>
		public List<IRevisionInfo> GetHistory(string folder, List<string> files, int count) {
			string workingFolder = GetWorkingFolder(folder, settings);
			List<IRevisionInfo> infos = new List<IRevisionInfo>();
			foreach (string file in files) {
				List<IRevisionInfo> history = ReadHistory(Query(Definition.RevisionHistory, "RevisionHistory", "Folder", workingFolder, "File", Relative(workingFolder, file),
					"Count", count > 0 ? count.ToString(CultureInfo.InvariantCulture) : null), folder, file);
				infos.AddRange(count > 0 ? history.Take(count) : history);
			}
			return infos;
		}

		public string CombineFolderPaths(string root, string append, IProviderSetting providerSetting) {
			return root == null ? append : root.TrimEnd('/') + "/" + append;
		}

		/// <summary>
		/// Makes the local folder and, where the template has AddFolder, puts it under version control.
		/// </summary>
		public IRevisionInfo NewFolder(string folder, IProviderSetting providerSetting) {
			string workingFolder = GetWorkingFolder(folder, providerSetting);
			Directory.CreateDirectory(workingFolder);
			RevisionInfo r = new RevisionInfo { Folder = folder, Success = true };
			if (Definition.AddFolder != null) {
				r.Message = Failure(Definition.AddFolder, Run(Definition.AddFolder, "AddFolder", "Folder", Path.GetDirectoryName(workingFolder), "File", Path.GetFileName(workingFolder)));
				r.Success = r.Message == null;
			}
			return r;
		}

		public bool FolderExists(string folder) {
			string workingFolder = GetWorkingFolder(folder, settings);
			if (Definition.ValidateFolder == null)
				return Directory.Exists(workingFolder);
			return Definition.ValidateFolder.Successfull(Run(Definition.ValidateFolder, "ValidateFolder", "Folder", workingFolder));
		}

		/// <summary>
		/// Whether the file is among the version controlled files of its folder.
		/// </summary>
		public bool FileExists(string vcfile) {
			return GetFileList(Path.GetDirectoryName(vcfile)).Contains(Path.GetFileName(vcfile));
		}

		public void ClearCache(string folder, List<string> files) {
			folderHistory.Clear();
		}

		public void UpdateFiles(string folder, List<string> files) {
			ClearCache(folder, files);
			if (Definition.UpdateWorkingFile != null)
				RunFiles(Definition.UpdateWorkingFile, "UpdateWorkingFile", folder, files, StatusType.Current);
		}

		public void Commit(string folder, List<string> files) {
			CheckCommit(folder, files);
		}

		/// <summary>
		/// Compares the local file with the revision's content (the current one when revision is null).
		/// </summary>
		public bool GetIsDifferent(string folder, string filename, IRevisionInfo revision, string localFile, out bool isDifferent) {
			string temp = Path.GetTempFileName();
			try {
				IRevisionInfo info = GetRevision(folder, filename, temp, revision);
				isDifferent = !info.Success || !File.Exists(localFile) || File.ReadAllText(temp) != File.ReadAllText(localFile);
				return info.Success;
			} finally {
				File.Delete(temp);
			}
		}

		public bool ChangeComment(string folder, string fileName, IRevisionInfo info, string newComment) {
			string workingFolder = GetWorkingFolder(folder, settings);
			bool ok = Definition.ChangeMessage.Successfull(Run(Definition.ChangeMessage, "ChangeMessage", "Folder", workingFolder, "File", Relative(workingFolder, fileName), "Revision", info.Revision, "Comment", newComment));
			ClearCache(folder, null);
			return ok;
		}

		public bool HasProperties {
			get { return true; }
		}

		public IActionOptions CommitPrompt(string caption, ICollection<ICommitItemInfo> items) {
			return CommitDialog.ShowDialog(caption, items);
		}

		public IActionOptions GetLatestPrompt(string caption, ICollection<ICommitItemInfo> items) {
			return GetLatestDialog.ShowDialog(caption, items);
		}

		/// <summary>
		/// Keeps the chosen template and its parameter values in the setting's CustomSettings. The dialog
		/// is skipped when not forced and the template has been set up or has no parameters.
		/// </summary>
		public void SetupProperties(Form parentForm, IProviderSetting settings, bool forceDialog, bool readOnlyCriticalProperties) {
			CommandTemplateProperties props = settings.CustomSettings as CommandTemplateProperties;
			CommandTemplatePropertiesForm.Item item = Array.Find(CommandTemplatePropertiesForm.GetSubtypeList(false), i => i.Path == settings.SubtypeId);
			if (!forceDialog && props == null && item != null && item.Definition.Parameters.Count == 0)
				settings.CustomSettings = new CommandTemplateProperties { DefinitionPath = item.Path, Parameters = new Hashtable() };
			else if (forceDialog || props == null) {
				using (CommandTemplatePropertiesForm form = new CommandTemplatePropertiesForm(settings.SubtypeId)) {
					if (props != null)
						form.Parameters = props.Parameters;
					if (form.ShowDialog(parentForm) != DialogResult.OK)
						throw new VersionControlCancelException();
					settings.CustomSettings = new CommandTemplateProperties { DefinitionPath = form.DefinitionPath, Parameters = form.Parameters };
				}
			}
			Use(settings);
		}

		/// <summary>
		/// Checks that the working directory is a working copy; one missing or empty is made a working
		/// copy of the server first. The root folder defaults to the repository's top.
		/// </summary>
		public void ValidateWorkingDirectory(IProviderSetting settings) {
			Use(settings);
			if (string.IsNullOrEmpty(settings.RootFolder))
				settings.RootFolder = "/";
			if (Definition.InitializeWorkingDirectory != null && (!Directory.Exists(settings.WorkingDirectory) || !Directory.EnumerateFileSystemEntries(settings.WorkingDirectory).Any()))
				InitializeWorkingDirectory(settings);
			if (Definition.ValidateWorkingDirectory != null)
				Query(Definition.ValidateWorkingDirectory, "ValidateWorkingDirectory", "Folder", settings.WorkingDirectory);
		}

		/// <summary>
		/// Makes the working directory a working copy of the server.
		/// </summary>
		public void InitializeWorkingDirectory(IProviderSetting settings) {
			Use(settings);
			Query(Definition.InitializeWorkingDirectory, "InitializeWorkingDirectory", "Folder", settings.WorkingDirectory);
		}

		public bool HasSubtypes {
			get { return true; }
		}

		/// <summary>
		/// The paths of the template files.
		/// </summary>
		public string[] GetSubtypeIds(bool allowInternet) {
			return Array.ConvertAll(CommandTemplatePropertiesForm.GetSubtypeList(allowInternet), i => i.Path);
		}

		public string GetSubtypeDisplayName(string subtypeId) {
			CommandTemplatePropertiesForm.Item item = Array.Find(CommandTemplatePropertiesForm.GetSubtypeList(false), i => i.Path == subtypeId);
			return item != null ? item.ToString() : subtypeId;
		}

		/// <summary>
		/// User name and password are asked for only when the template logs in to the server.
		/// </summary>
		public XmlDocument GetDisplayData() {
			if (properties == null)
				return null;
			bool login = Definition.ServerLogin != null;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(string.Format(CultureInfo.InvariantCulture, "<display><username enabled=\"{0}\"/><password enabled=\"{0}\"/><checkInComment enabled=\"True\"/>"
				+ "<checkOutComment enabled=\"{1}\"/><makeDirectory enabled=\"ValidWorking\"/></display>", login, Definition.CheckOutComment));
			return doc;
		}

		/// <summary>
		/// All files under the folder with their status; the revision is looked up when first read.
		/// </summary>
		public IList<IRevisionInfo> GetStatus(string folder) {
			string workingFolder = GetWorkingFolder(folder, settings);
			Dictionary<string, string[]> ret = Query(Definition.GetFolderStatus, "GetFolderStatus", "Folder", workingFolder);
			List<IRevisionInfo> infos = new List<IRevisionInfo>();
			string[] names;
			if (ret.TryGetValue("File", out names)) {
				for (int i = 0; i < names.Length; i++) {
					if (names[i] == null)
						continue;
					string path = Path.GetFullPath(Path.Combine(workingFolder, names[i]));
					StatusType status;
					if (!Enum.TryParse(Value(ret, "Status", i), true, out status))
						status = StatusType.Unknown;
					infos.Add(new CommandTemplateRevisionInfo(this) { Folder = Path.GetDirectoryName(path), Name = path, Status = status, Revision = Value(ret, "Revision", i), Success = true });
				}
			}
			return infos;
		}

		public void UpdateFolder(string folder, string revision) {
			Query(Definition.UpdateFolder, "UpdateFolder", "Folder", GetWorkingFolder(folder, settings), "Revision", revision);
			ClearCache(folder, null);
		}

		public IList<IRevisionInfo> GetRevisionItems(string pathDir, string revision) {
			Dictionary<string, string[]> ret = Query(Definition.GetRevisionItems, "GetRevisionItems", "Folder", GetWorkingFolder(pathDir, settings), "Revision", revision);
			return Values(ret, "File").Select(f => (IRevisionInfo)new RevisionInfo { Folder = pathDir, Name = f, Revision = revision, Status = StatusType.Current, Success = true }).ToList();
		}
	}
}
