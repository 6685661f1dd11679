/*
 * Version control provider that works directly on a folder: the server is a directory path, and
 * folders and files are plain paths handled through System.IO. Login only checks that the
 * directory exists and remembers the setting. ValidateWorkingDirectory points the root and working
 * directory at that same path. There is no history or locking: add, check-in and delete only
 * report whether each file exists, and GetStatus marks every file current with its UTC write time
 * as the revision. Several members throw NotImplementedException or NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quest.VersionControl.Common;
using Quest.VersionControl.Controls;
using System.Windows.Forms;

namespace Quest.VersionControl.Providers {
	/// <remarks>
	/// Considerations:
	/// - absolute paths only
	/// </remarks>
	public class FileSystemProvider : IVersionControlProvider {
		/// <summary>
		/// Setting from the last successful Login; null before login and after Logoff.
		/// </summary>
		private IProviderSetting activeSettings;
		public IProviderSetting ActiveSetting {
			get {
				return activeSettings;
			}
		}
	
		/// <summary>
		/// The picker opens preset to the current server when that directory exists, and errors
		/// from the check are swallowed so the dialog still opens. On OK the chosen path becomes
		/// both Server and RootFolder. forceDialog is not read, so the dialog always shows.
		/// </summary>
		public void SelectServer(IProviderSetting settings, bool forceDialog) {
			using (System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog()) {
				try {
					if (settings.Server != null && Directory.Exists(settings.Server))
						dlg.SelectedPath = settings.Server;
				} catch { }
				if (dlg.ShowDialog() == DialogResult.OK) {
					settings.Server = dlg.SelectedPath;
					settings.RootFolder = dlg.SelectedPath;
				}
			}
		}

		public List<string> GetDefaultServerList(IProviderSetting settings) {
			// Returns null rather than an empty list, so callers must handle null.
			return null;
		}

		public void Login(IProviderSetting settings) {
			// Reference comparison: passing the same setting instance again returns without
			// rechecking the directory.
			if (settings == activeSettings)
				return;
			// A null or missing Server fails here, because Directory.Exists returns false for
			// both.
			if (!Directory.Exists(settings.Server)) 
				throw new VersionControlException("Unable to login, server is not available");
			activeSettings = settings;
		}

		public void Logoff() {
			activeSettings = null;
		}

		public string GetWorkingFolder(string folder, IProviderSetting settings) {
			return folder;
		}

		public string GetFolder(IProviderSetting setting, string workingDirectory) {
			throw new NotImplementedException();
		}

		public string FixFilename(string file, IProviderSetting settings) {
			return file;
		}

		public bool WorkingFolderIsMirror {
			get { return false; }
		}

		public string SetVCFolderWorkingFolder(string folder, string workingPath, IProviderSetting settings) {
			throw new NotImplementedException();
		}

		public List<string> GetFileList(string folder) {
			List<string> l = new List<string>();
			// Returns bare file names only, so C:\repo\a.txt becomes a.txt. Subfolders are not
			// searched.
			foreach (string s in Directory.GetFiles(folder)) {
				l.Add(Path.GetFileName(s));
			}
			return l;
		}

		public List<string> GetFolderList(string folder) {
			List<string> l = new List<string>();
			// GetFileName on a directory path yields its last segment, so C:\repo\sub gives sub.
			foreach (string s in Directory.GetDirectories(folder)) {
				l.Add(Path.GetFileName(s));
			}
			return l;
		}

		public IRevisionInfo GetRevision(string folder, string filename, string outFilename, IRevisionInfo revision) {
			// Only the current file exists, so asking for a specific revision is refused. Nothing
			// is written to outFilename; the result only echoes the folder and file name.
			if (revision != null)
				throw new ArgumentException("Cannot process specific revision", "revision");
			return new RevisionInfo() { Folder = folder, Name = Path.GetFileName(filename), Success = true };
		}

		public List<IRevisionInfo> CheckOut(string folder, List<string> files, List<IRevisionInfo> revisions, IActionOptions options) {
			throw new NotImplementedException();
		}

		public List<IRevisionInfo> CheckIn(string folder, List<string> files, IActionOptions options) {
			List<IRevisionInfo> l = new List<IRevisionInfo>();
			foreach (string file in files) {
				RevisionInfo r = new RevisionInfo();
				r.Folder = folder;
				r.Name = file;
				// Nothing is stored. Success only says whether the file exists, so a relative name
				// is resolved against the process's current directory, not against folder.
				r.Success = File.Exists(file);
				l.Add(r);
			}
			return l;
		}

		public List<IRevisionInfo> UndoCheckOut(string folder, List<string> files) {
			throw new NotImplementedException();
		}

		public List<IRevisionInfo> Add(string folder, List<string> files, IActionOptions options) {
			List<IRevisionInfo> l = new List<IRevisionInfo>();
			foreach (string file in files) {
				RevisionInfo r = new RevisionInfo();
				r.Folder = folder;
				r.Name = file;
				r.Success = File.Exists(file);
				l.Add(r);
			}
			return l;
		}

		public List<IRevisionInfo> Delete(string folder, List<string> files, IActionOptions options) {
			List<IRevisionInfo> l = new List<IRevisionInfo>();
			foreach (string file in files) {
				RevisionInfo r = new RevisionInfo();
				r.Folder = folder;
				r.Name = file;
				// Success is true when the file still exists; the file is not removed.
				r.Success = File.Exists(file);
				l.Add(r);
			}
			return l;
		}

		public List<IRevisionInfo> SubmitChanges(string folder, List<string> addedFiles, List<string> modifiedFiles, List<string> deletedFiles, IActionOptions options) {
			List<IRevisionInfo> revisions = new List<IRevisionInfo>();
			
			// Results are concatenated in added, modified, deleted order with one entry per file.
			// Every list must be non-null or the loops throw.
			revisions.AddRange(Add(folder, addedFiles, options));
			revisions.AddRange(CheckIn(folder, modifiedFiles, options));
			revisions.AddRange(Delete(folder, deletedFiles, options));

			return revisions;
		}

		public List<IRevisionInfo> GetHistory(string folder, List<string> files, int count) {
			throw new NotSupportedException();
		}

		public string CombineFolderPaths(string root, string append, IProviderSetting providerSetting) {
			// If append is rooted, Path.Combine returns append alone and drops root.
			return Path.Combine(root, append);
		}

		public IRevisionInfo NewFolder(string folder, IProviderSetting providerSetting) {
			RevisionInfo r = new RevisionInfo();
			r.Folder = folder;
			try {
				// Creates any missing parent folders and succeeds if the folder already exists.
				// Failures go into Message instead of being thrown.
				Directory.CreateDirectory(folder);
				r.Success = true;
			} catch (Exception ex) {
				r.Success = false;
				r.Message = ex.ToString();
			}
			return r;
		}

		public bool FolderExists(string folder) {
			return Directory.Exists(folder);
		}

		public bool FileExists(string vcfile) {
			return File.Exists(vcfile);
		}

		public void ClearCache(string folder, List<string> files) {
			// nothing to do here
		}

		public void UpdateFiles(string folder, List<string> files) {
			// nothing to do here
		}

		public void Commit(string folder, List<string> files) {
			// nothing to do here
		}

		public bool GetIsDifferent(string folder, string filename, IRevisionInfo revision, string localFile, out bool isDifferent) {
			throw new NotImplementedException();
		}

		public bool ChangeComment(string folder, string fileName, IRevisionInfo info, string newComment) {
			throw new NotSupportedException();
		}
		
		public IActionOptions CommitPrompt(string caption, System.Collections.Generic.ICollection<ICommitItemInfo> items) {
			return CommitDialog.ShowDialog(caption, items, true);
		}

		public IActionOptions GetLatestPrompt(string caption, System.Collections.Generic.ICollection<ICommitItemInfo> items) {
			return GetLatestDialog.ShowDialog(caption, items);
		}

		public bool HasProperties {
			get { return false; }
		}

		/// <summary>
		/// Does nothing, matching HasProperties returning false.
		/// </summary>
		public void SetupProperties(Form parentForm, IProviderSetting settings, bool forceDialog, bool readOnlyCriticalProperties) {
		}

		public void ValidateWorkingDirectory(IProviderSetting settings) {
			// The server path serves as both root and working directory, so edits happen on the
			// stored files themselves.
			settings.RootFolder = settings.Server;
			settings.WorkingDirectory = settings.Server;
		}

		public void InitializeWorkingDirectory(IProviderSetting settings) {
			throw new NotImplementedException();
		}

		public bool HasSubtypes {
			get { return false; }
		}

		public string[] GetSubtypeIds(bool allowInternet) {
			throw new NotImplementedException();
		}
		
		public string GetSubtypeDisplayName(string subtypeId) {
			throw new NotImplementedException();
		}

		public System.Xml.XmlDocument GetDisplayData() {
			return null;
		}

		public IList<IRevisionInfo> GetStatus(string folder) {
			List<IRevisionInfo> l = new List<IRevisionInfo>(100);
			// Scans all subfolders. Name holds the full path and Folder its directory, unlike
			// GetFileList, which returns bare names.
			foreach (var fileName in Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories)) {
				FileInfo fi = new FileInfo(fileName);
				RevisionInfo r = new RevisionInfo();
				r.Success = true;
				r.Status = StatusType.Current;
				r.Folder = Path.GetDirectoryName(fileName);
				r.Name = fileName;
				// UTC write time with two fractional-second digits, so any save that changes the
				// write time yields a new revision string.
				r.Revision = fi.LastWriteTimeUtc.ToString("yyyy-MM-dd HH:mm:ss.ff");
				l.Add(r);
			}
			return l;
		}

		public void UpdateFolder(string folder, string revision) {
		}

		public IList<IRevisionInfo> GetRevisionItems(string pathDir, string revision) {
			throw new NotImplementedException();
		}
	}
}
