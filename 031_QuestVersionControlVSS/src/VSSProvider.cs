using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Microsoft.Win32;

using Quest.VersionControl.Common;

namespace Quest.VersionControl.VSS
{
	/// <summary>
	/// Exposes a SourceSafe database through the provider interface, and caches history, folder
	/// file lists and item existence until Update or Logoff.
	/// </summary>
	public sealed class VSSProvider : IVersionControlProvider
	{
		#region Constants

		private const string pathSeparator = "/";
		#endregion Constants

		#region Instance Fields

		private IProviderSetting activeSetting;
		
		private Quest.Toad.Interop.SSAPI.VSSDatabaseClass database;
		
		/// <summary>
		/// Key is the folder/filename or folder\filename or *folder/filename (* meaning count = 1). Value is the array of revision information sorted
		/// by most recent first.
		/// </summary>
		private readonly SortedDictionary<string, IRevisionInfo[]> histories = new SortedDictionary<string, IRevisionInfo[]>();
		
		/// <summary>
		/// Key = full VC path folder name, value = list of file names without full directory
		/// </summary>
		private readonly Dictionary<string, List<string>> fileList = new Dictionary<string, List<string>>();
		
		/// <summary>
		/// Caches whether folders and files exist in the repository.
		/// </summary>
		private readonly Hashtable folderFileTable = new Hashtable();

		#endregion Instance Fields

		#region Ctor

		/// <summary>
		/// Default ctor
		/// </summary>
		public VSSProvider()
		{
			// Failing to create the COM object is ignored here, and database stays null. Login
			// creates it again when needed.
			try
			{
				database = new Quest.Toad.Interop.SSAPI.VSSDatabaseClass();
			}
			catch(Exception)
			{
			}
		}
		#endregion Ctor
		#region Private Functions
		private static Quest.Toad.Interop.SSAPI.IVSSItem GetFolderItem(string folder, Quest.Toad.Interop.SSAPI.IVSSDatabase database)
		{
			Quest.Toad.Interop.SSAPI.IVSSItem folderItem = database.get_VSSItem(folder, false);
			return folderItem;
		}

		/// <summary>
		/// Return true if already checked out, and fill out the the passed in info's member variables locker,
		///  revisionTag, timestamp, message based on who has it checked out and when.
		/// </summary>
		/// <param name="item"></param>
		/// <param name="info"></param>
		/// <returns></returns>
		private bool AlreadyCheckedOut(Quest.Toad.Interop.SSAPI.IVSSItem item, ref RevisionInfo info)
		{
			// Projects never count as checked out, and info is left unchanged for them.
			if (item.Type == (int)Quest.Toad.Interop.SSAPI.VSSItemType.VSSITEM_PROJECT)
			{
				return false;
			}

			if (item.IsCheckedOut == (int)Quest.Toad.Interop.SSAPI.VSSFileStatus.VSSFILE_CHECKEDOUT_ME)
			{
				info.Status = StatusType.CheckedOutByMeAlready;
				info.Locked = true;
				info.Locker = activeSetting.Username;

				return true;
			}
			else if (item.IsCheckedOut == (int)Quest.Toad.Interop.SSAPI.VSSFileStatus.VSSFILE_CHECKEDOUT)
			{
				info.Status = StatusType.LockedByAnotherUser;

				// Every checkout is visited in turn, so the fields end up holding the values of
				// the last checkout in the collection.
				Quest.Toad.Interop.SSAPI.IVSSCheckouts checkouts = item.Checkouts;
				foreach (Quest.Toad.Interop.SSAPI.IVSSCheckout co in checkouts)
				{
					info.Message = co.Comment;
					info.TimeStamp = co.Date;
					info.Locked = true;
					
					if (string.IsNullOrEmpty(co.Machine))
					{
						info.Locker = co.Username;
					}
					else
					{
						info.Locker = co.Machine + "/" + co.Username;
					}
				}
			}

			// Returns false for a file locked by another user, even though info has been filled in
			// for that lock. Only a checkout by the current user returns true.
			return false;
		}
		private static void SourceSafeNotFound()
		{
			throw new VersionControlException(Util.GetString(typeof(VSSProvider), "Visual Source Safe does not seem to be installed on this computer."));
		}

		private RevisionInfo SuccessInfo(string folder, string file, bool flag)
		{
			RevisionInfo info = new RevisionInfo();
			info.Success = flag;
			info.Folder = folder;
			info.Name = file;

			return info;
		}
		private RevisionInfo FailureInfo(string folder, string file, Exception ce)
		{
			RevisionInfo info = new RevisionInfo(); 
			info.Folder = folder;
			info.Name = file;
			info.Success = false;
			info.Message = ce.InnerException != null ? ce.InnerException.Message : ce.Message;

			return info;
		}
		private void FolderTableRemove(Quest.Toad.Interop.SSAPI.IVSSItem folderItem)
		{
			lock (folderFileTable.SyncRoot)
			{
				string[] keys = new string[folderFileTable.Keys.Count];
				folderFileTable.Keys.CopyTo(keys, 0);

				// remove folder and any cached files under it, folders do not have trailing slashes
				foreach (string key in keys)
				{
					// Prefix match by Spec. Because folders have no trailing slash, "$/A" also
					// matches keys under "$/AB". All cache entries for both are dropped.
					if (key.StartsWith(folderItem.Spec))
					{
						folderFileTable.Remove(key);
					}
				}
			}
		}

		#region files list cache
		private List<string> CachedFileListGet(string folder)
		{
			lock (fileList)
			{
				// No trailing slashes on folders.
				if (!string.IsNullOrEmpty(folder) && folder.EndsWith("/"))
				{
					folder = folder.Remove(folder.Length - 1);
				}
				return (fileList.ContainsKey(folder)
							? fileList[folder]
							: null);
			}
		}

		private void CachedFileListAdd(string folder, List<string> files)
		{
			lock (fileList)
			{
				// No trailing slashes on folders.
				if (!string.IsNullOrEmpty(folder) && folder.EndsWith("/"))
				{
					folder = folder.Remove(folder.Length - 1);
				}
				fileList[folder] = files;
			}
		}
		/// <summary>
		/// Attempt to add a single file to the cache, silently do nothing if that
		///   folder has no file list yet.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="filename"></param>
		private void CachedFileListFileAdd(string folder, string filename)
		{
			if (string.IsNullOrEmpty(filename))
			{
				return;
			}

			lock (fileList)
			{
				// Do not force the file list to be caching if it isn't
				// Make this a no-op if the file list hasn't been cached yet.
				List<string> files = CachedFileListGet(folder);
				if (files != null && !files.Contains(filename))
				{
					files.Add(filename);
				}
			}
		}
		/// <summary>
		/// Attempt to remove a single file to be removed from the cache, silently do nothing if that
		///   folder has no file list yet.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="filename"></param>
		private void CachedFileListFileRemove(string folder, string filename)
		{
			if (string.IsNullOrEmpty(filename))
			{
				return;
			}

			lock (fileList)
			{
				// No trailing slashes on folders.
				if (!string.IsNullOrEmpty(folder) && folder.EndsWith("/"))
				{
					folder = folder.Remove(folder.Length - 1);
				}

				// Do not force the file list to be caching if it isn't
				// Make this a no-op if the file list hasn't been cached yet.
				if (fileList.ContainsKey(folder)
					&& fileList[folder].Contains(filename))
				{
					fileList[folder].Remove(filename);
				}
			}
		}
		#endregion files list cache
		#region history cache
		/// <summary>
		/// The supplied files array cannot be null.  The counts should match but counts will not be checked against possible
		/// infinite loops.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="filenameNoPath">Do not surround the name with "'s.</param>
		/// <param name="count"></param>
		/// <param name="infos"></param>
		private void AddHistory(string folder, string filenameNoPath, int count, IRevisionInfo[] infos)
		{
			lock (histories)
			{
				// No trailing slashes on folders.
				if (!string.IsNullOrEmpty(folder) && folder.EndsWith("/"))
				{
					folder = folder.Remove(folder.Length - 1);
				}

				// The folder without its trailing slash + "/" + name is the key that
				// RemoveHistory, HistoryExists and Update build as well.
				string key = folder + "/" + filenameNoPath;
				if (count == 1)
				{
					// The most recent revision is stored under the "*" key, with count 1 as the
					// marker. HistoryExists only reuses a "*" entry when the caller asks for
					// exactly one revision.
					histories["*" + key] = infos;
				}
				else
				{
					histories[key] = infos;
				}
			}
		}
		/// <summary>
		/// Pass in a file name with no surrounding "'s.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="filenameNoPath">Do not surround the name with "'s.</param>
		private void RemoveHistory(string folder, string filenameNoPath)
		{
			lock (histories)
			{
				// No trailing slashes on folders.
				if (!string.IsNullOrEmpty(folder) && folder.EndsWith("/"))
				{
					folder = folder.Remove(folder.Length - 1);
				}

				string key = folder + "/" + filenameNoPath;
				histories.Remove(key);
				histories.Remove("*" + key);
			}
		}
		/// <summary>
		/// Pass in a file name with no surrounding "'s.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="filenameNoPath">Do not surround the name with "'s.</param>
		/// <param name="count"></param>
		/// <param name="infos"></param>
		/// <returns></returns>
		private bool HistoryExists(string folder, string filenameNoPath, int count, ref List<IRevisionInfo> infos)
		{
			// No trailing slashes on folders.
			if (!string.IsNullOrEmpty(folder) && folder.EndsWith("/"))
			{
				folder = folder.Remove(folder.Length - 1);
			}

			string key = folder + "/" + filenameNoPath;

			IRevisionInfo[] historyInfos;
			// An entry under the plain key holds the full history, so it can serve any count. -1
			// means all revisions; a larger count keeps the first count entries. For example, 10
			// cached revisions with count 3 return the three most recent.
			if (histories.TryGetValue(key, out historyInfos))
			{
				historyInfos = histories[key];
				infos = new List<IRevisionInfo>(historyInfos);
				if (count != -1 && infos.Count > count)
				{
					infos.RemoveRange(count, infos.Count - count);
				}
				return true;
			}
			else if (count == 1 && histories.TryGetValue("*" + key, out historyInfos))
			{
				// Reuse the history cached for count = 1.
				infos = new List<IRevisionInfo>(historyInfos);
				return true;
			}
			
			return false;
		}
		#endregion history cache
		/// <summary>
		/// Do not call for actions where files are expected to be deleted, currently called in history and diff.
		/// </summary>
		/// <param name="version"></param>
		/// <param name="info"></param>
		private void ProcessItem(Quest.Toad.Interop.SSAPI.IVSSVersion version, RevisionInfo info)
		{
			ProcessItem(version.VSSItem, info, false);
			info.Message = version.Comment;
			info.TimeStamp = version.Date;
			info.Locker = version.Username;
		}
		
		/// <summary>
		/// Careful where you pass in the true, latest version of a version in the database for this argument and
		/// not one from the history.  The values may appear valid but might be from an earlier version because
		/// the history versions do not seem to contain in them non-history related information like checkouts.
		/// Filling in info for tabs beside the History tab uses this non-history information.
		/// </summary>
		/// <param name="item">Use VSS item values you only have access to when you pass true to this function as the last arg.</param>
		/// <param name="info"></param>
		/// <param name="getDateOrComment"></param>
		private void ProcessItem(Quest.Toad.Interop.SSAPI.IVSSItem item, RevisionInfo info, bool getDateOrComment)
		{
			info.Status = StatusType.Unknown;
			if (item != null)
			{
				// Status starts as up to date. The checkout check and the deleted check below may
				// then override it, in that order.
				info.Status = StatusType.UpToDate;
				info.Success = true;

				// Do not rely on VersionNumber because this VersionNumber may be the last VersionNumber.
				try
				{
					info.Revision = item.VersionNumber.ToString();
				}
				catch
				{
				}
				info.Name = item.LocalSpec;

				// When asked, scans the version list for the entry whose number equals the current
				// version, to take its comment, date and user. It also switches item to that
				// version's item before the checkout and deleted checks below.
				if (getDateOrComment)
				{
					// These values are already taken care of for versions.
					Quest.Toad.Interop.SSAPI.IVSSVersions ivssVersions = item.get_Versions((int)Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_RECURSNO);
					// Search for our version so we can grab its comments.
					foreach (Quest.Toad.Interop.SSAPI.IVSSVersion ver in ivssVersions)
					{
						if (ver.VersionNumber == item.VersionNumber)
						{
							info.Message = ver.Comment;
							info.TimeStamp = ver.Date;
							info.Locker = ver.Username;
							item = ver.VSSItem;
						}
					}
				}

				AlreadyCheckedOut(item, ref info);

				if (item.Deleted)
				{
					info.Status = StatusType.DeletedToRepository;
				}
			}
			else
			{
				info.Success = false;
			}
		}
		#endregion Private Functions

		#region IVersionControlProvider Members

		#region Properties
		public IProviderSetting ActiveSetting
		{
			get { return activeSetting; }
		}
		#endregion Properties

		#region Functions
		public void SelectServer(IProviderSetting settings, bool forceDialog)
		{
			string server = settings.Server;
			if (string.IsNullOrEmpty(settings.Username))
			{
				settings.Username = Environment.UserName;
			}

			// When the stored server path exists, the dialog is skipped unless forceDialog is set.
			if (!forceDialog && !string.IsNullOrEmpty(server) && System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(server))
				&& System.IO.File.Exists(server))
			{
				settings.Server = server;
				return;
			}

			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.DefaultExt = "ini";
				dlg.Filter = Util.GetString(typeof(VSSProvider), "SourceSafe File (srcsafe.ini)|*.ini");
				dlg.InitialDirectory = server;
				dlg.Multiselect = false;
				dlg.Title = Util.GetString(typeof(VSSProvider), "Find SourceSafe Database");
			
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					if (System.IO.Path.IsPathRooted(dlg.FileName))
					{
						// Register this server, derive option defaults from this registry entry later
						// Some of this is a guess, but the user will most likely not enter additional
						// repositories manually.
						string folder = System.IO.Path.GetDirectoryName(dlg.FileName);
						string key = System.IO.Path.GetFileName(folder);
						if (!string.IsNullOrEmpty(folder))
						{
							RegistryKey sourceSafe = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\SourceSafe");
							RegistryKey databasesKey = null;
							try
							{
								if (sourceSafe != null)
								{
									databasesKey = sourceSafe.OpenSubKey(@"Databases", true);

									bool found = false;
									string[] valueNames = databasesKey.GetValueNames();
									foreach (string vName in valueNames)
									{
										object orgFolder = databasesKey.GetValue(vName, null);
										// A database already registered under any name with the
										// same folder is not added again.
										if (orgFolder != null && orgFolder.ToString() == folder)
										{
											found = true;
											break;
										}
									}
									// Registers the database under "Toad_" plus the folder name.
									// When that name is taken by another folder, "_Other" is
									// appended until a free name or a matching entry is found.
									key = "Toad_" + key;
									while (!found)
									{
										object orgFolder = databasesKey.GetValue(key, null);
										if (orgFolder == null)
										{
											databasesKey.SetValue(key, folder, RegistryValueKind.String);
											break;
										}
										else if (orgFolder.ToString() == folder)
										{
											// Already registered under this name.
											break;
										}
										else
										{
											key += "_Other";
										}
									}
								}
							}
							catch
							{
							}
							finally
							{
								if (databasesKey != null)
								{
									databasesKey.Close();
								}
								if (sourceSafe != null)
								{
									sourceSafe.Close();
								}
								else
								{
									SourceSafeNotFound();
								}
							}
						}
					}

					settings.Server = dlg.FileName;
				}
				else
				{
					// A cancelled dialog leaves the settings unchanged and signals cancellation to
					// the caller.
					throw new VersionControlCancelException();
				}
			}					
		}
		/// <summary>
		/// Find defaults for the cheap-o version of using SourceSafe without access to the registry on Windows Vista.
		/// 
		/// This will be called first before SelectServer where databases can be added there are not in these lists.
		/// </summary>
		/// <param name="settings">Provider settings that may contain hints about what server to allow combos for.</param>
		/// <returns>List of srcsafe.ini full filenames if they exist (Windows seems to restrict access to registry keys for the database after VSS changes them).</returns>
		public List<string> GetDefaultServerList(IProviderSetting settings)
		{
			List<string> servers = new List<string>();

			RegistryKey sourceSafe = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\SourceSafe");
			RegistryKey databasesKey = null;
			try
			{
				if (sourceSafe != null)
				{
					string defaultServer = sourceSafe.GetValue("Current Database") as string;
					if (!string.IsNullOrEmpty(defaultServer))
					{
						// The current database, when set, comes first in the list. The Contains
						// check below skips duplicates of it.
						servers.Add(System.IO.Path.Combine(defaultServer, "srcsafe.ini"));
					}

					databasesKey = sourceSafe.OpenSubKey(@"Databases");
					if (databasesKey != null)
					{
						string[] valueNames = databasesKey.GetValueNames();
						foreach (string vName in valueNames)
						{
							// No need to process any values that are not directories.
							switch (databasesKey.GetValueKind(vName))
							{
								case RegistryValueKind.String:
								case RegistryValueKind.ExpandString:
									break;
								default:
									continue;
							}

							string folder = databasesKey.GetValue(vName) as string;
							if (!string.IsNullOrEmpty(folder) && !servers.Contains(System.IO.Path.Combine(folder, "srcsafe.ini")))
							{
								servers.Add(System.IO.Path.Combine(folder, "srcsafe.ini"));
							}
						}
					}
				}
			}
			finally
			{
				if (databasesKey != null)
				{
					databasesKey.Close();
				}
				if (sourceSafe != null)
				{
					sourceSafe.Close();
				}
			}
			return servers;
		}
		/// <summary>
		/// Login.  If server, username, or password is empty use appropriate default/current.
		/// </summary>
		/// <param name="settings"></param>
		public void Login(IProviderSetting settings)
		{
			// Compared by reference, so an equal but separate settings object causes a logoff and
			// a new login.
			if (activeSetting == settings)
			{
				// Already logged in to same server.
				return;
			}
			else if (activeSetting != null)
			{
				// Change of servers, log off first
				Logoff();
			}

			ValidateServer(settings);

			try
			{
				if (database == null)
				{
					database = new Quest.Toad.Interop.SSAPI.VSSDatabaseClass();
				}
				// The password is decrypted before it is passed to Open.
				database.Open(settings.Server, settings.Username, Util.Decrypt(settings.Password));
			}
			catch (ExternalException ex)
			{
				// On failure the database field is cleared. Callers must log in again before any
				// other operation.
				this.database = null;

				// Bad VSSOLE.ocx or VSSOle.dll ... override the meaning of the message.
				if (ex.Message.Contains("80040154"))
				{
					throw new VersionControlException(Util.GetString(typeof(VSSProvider), "The SourceSafe OLE DLL is not registered.  Please install or repair the Visual SourceSafe client installation."), ex);
				}
				
				throw new VersionControlException(Util.GetString(typeof(VSSProvider), "Error from SourceSafe when connecting"), ex);
			}
			catch (Exception ex)
			{
				this.database = null;
				database = new Quest.Toad.Interop.SSAPI.VSSDatabaseClass();
				throw new VersionControlException(Util.GetString(typeof(VSSProvider), "Error from SourceSafe when connecting"), ex);
			}

			// Set only after Open succeeds, so a failed login leaves no active setting.
			activeSetting = settings;
		}
		public void Logoff()
		{
			// Logoff drops the current database and starts a new, unopened one. It then empties
			// all three caches so that nothing from the old server is served.
			this.activeSetting = null;
			this.database = null;
			try
			{
				database = new Quest.Toad.Interop.SSAPI.VSSDatabaseClass();
			}
			catch
			{
			}

			lock (histories)
			{
				histories.Clear();
			}
			lock (fileList)
			{
				fileList.Clear();
			}
			lock (folderFileTable.SyncRoot)
			{
				folderFileTable.Clear();
			}
		}
		
		public string GetWorkingFolder(string folder, IProviderSetting settings)
		{
			try
			{
				Quest.Toad.Interop.SSAPI.VSSDatabase objectDatabase;
				// A settings object other than the active one is opened in a separate database
				// object, so the active session is left untouched.
				if (activeSetting != settings)
				{
					objectDatabase = new Quest.Toad.Interop.SSAPI.VSSDatabaseClass();
					objectDatabase.Open(settings.Server, settings.Username, Util.Decrypt(settings.Password));
				}
				else
				{
					objectDatabase = this.database;
				}
				
				try
				{
					Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, objectDatabase);
					string localSpec = folderItem.LocalSpec;
				
					return localSpec;
				}
				catch(COMException ce)
				{
					// On this specific COM error code, the working folder is derived from the
					// parent folder by recursing. Any other COM error is rethrown and turned into
					// a null return by the outer catch.
					if (ce.ErrorCode == -2147166577)
					{
						// Retry with the parent directories since they only exist.
						// This can occur if the version control data has changed after this
						// local VSS install has cached folders that no longer exist.  Depending 
						// on the sub-project the child folder may be deeper down in the tree so 
						// we can easily handle this error by deleting child nodes just in case 
						// they no longer exist...
						int slashIdx = folder.LastIndexOf('/');
						// A folder with no "/" at all has no parent to fall back to.
						if (slashIdx < 0)
						{
							throw ;
						}
						
						// Root folder does not have an LocalSpec value.
						if (slashIdx < 2)
						{
							slashIdx = 2;
						}

						// Recursing
						string parentFolderWorkingFolder = GetWorkingFolder(folder.Substring(0, slashIdx), settings);

						if (parentFolderWorkingFolder == null)
						{
							// VSS not installed on this machine.
							return null;
						}

						// Do not append another directory separator for root folder.
						if (slashIdx == 2)
						{
							return System.IO.Path.Combine(parentFolderWorkingFolder, folder.Substring(slashIdx));
						}
						else
						{
							return System.IO.Path.Combine(parentFolderWorkingFolder, folder.Substring(slashIdx + 1));
						}
					}
					else
					{
						throw ;
					}
				}
			}
			catch (COMException)
			{
				return null;
			}
		}

		public string GetFolder(IProviderSetting setting, string workingDirectory)
		{
			return null;
		}
		public string FixFilename(string file, IProviderSetting settings)
		{
			return file;
		}

		public bool WorkingFolderIsMirror
		{
			get { return false; }
		}
		public string SetVCFolderWorkingFolder(string folder, string workingPath, IProviderSetting settings)
		{
			try
			{
				Quest.Toad.Interop.SSAPI.VSSDatabase objectDatabase;
				if (activeSetting != settings)
				{
					objectDatabase = new Quest.Toad.Interop.SSAPI.VSSDatabaseClass();
					objectDatabase.Open(settings.Server, settings.Username, Util.Decrypt(settings.Password));
				}
				else
				{
					objectDatabase = this.database;
				}

				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, objectDatabase);
				// Assigns the working folder and returns the same value; a COM error returns null
				// instead.
				string result = folderItem.LocalSpec = workingPath;

				return result;
			}
			catch (COMException)
			{
				return null;
			}
		}
		/// <summary>
		/// Returns the list of file names and their directories
		/// relative from the root that they are currently at.  This function will
		/// attempt to use a cached version or cache what it retrieves.  Call Update or set files to null
		/// to clear especially stale cached statuses.
		/// </summary>
		/// <returns>Local file names of the files in the folder.</returns>
		public List<string> GetFileList(string folder)
		{
			// Cached?
			List<string> files = CachedFileListGet(folder);
			// A cached list is returned as is, and it is the same list instance that the cache
			// holds.
			if (files != null)
			{
				return files;
			}

			files = new List<string>();

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);
				Quest.Toad.Interop.SSAPI.IVSSItems itemCollection = folderItem.get_Items(false);

				foreach (Quest.Toad.Interop.SSAPI.IVSSItem item in itemCollection)
				{
					// Only files are listed; subprojects are skipped.
					if (item.Type == (int)Quest.Toad.Interop.SSAPI.VSSItemType.VSSITEM_FILE)
					{
						files.Add(item.LocalSpec);
					}
				}

				CachedFileListAdd(folder, files);
			}
			catch (COMException cx)
			{
				throw new VersionControlException(cx.Message, cx);
			}
			
			return files;
		}

		/// <summary>
		/// Returns the list of all subfolder names.
		/// </summary>
		/// <returns>Subfolder names relative to the folder.</returns>
		public List<string> GetFolderList(string folder)
		{
			List<string> subTree = new List<string>();

			try
			{
				// An empty or null folder returns just the root's Spec as a single entry.
				if (string.IsNullOrEmpty(folder))
				{
					// Project root
					subTree.Add(GetFolderItem("$/", database).Spec);
					return subTree;
				}

				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);
				Quest.Toad.Interop.SSAPI.IVSSItems itemCollection = folderItem.get_Items(false);

				// Returned list does not include the root twice.
				foreach (Quest.Toad.Interop.SSAPI.IVSSItem item in itemCollection)
				{
					if (item.Type == (int)Quest.Toad.Interop.SSAPI.VSSItemType.VSSITEM_PROJECT)
					{
						// Removes the parent Spec and its separator, leaving a relative name. For
						// example, "$/A/B" under "$/A" becomes "B".
						if (folderItem.Spec.EndsWith("/"))
						{
							subTree.Add(item.Spec.Replace(folderItem.Spec, ""));
						}
						else
						{
							subTree.Add(item.Spec.Replace(folderItem.Spec + "/", ""));
						}
					}
				} 			
			}
			catch (COMException cx)
			{
				throw new VersionControlException(cx.Message, cx);
			}
			
			return subTree;
		}
		/// <summary>
		/// Returns the revision and status for a given file and specific (versioning) info.
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="filename"></param>
		/// <param name="outFilename"></param>
		/// <param name="revision">File revision to retreive</param>
		/// <returns>Info regarding result of operation.</returns>
		public IRevisionInfo GetRevision(string folder, string filename, string outFilename, IRevisionInfo revision)
		{
			RevisionInfo info;
			Quest.Toad.Interop.SSAPI.IVSSItem fileItemHistory = null;

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);
				// Points the folder's working folder at the local file's directory, so the Get
				// below writes relative to it.
				folderItem.LocalSpec = System.IO.Path.GetDirectoryName(filename);
				string fileToFind = System.IO.Path.GetFileName(filename);
				if (!string.IsNullOrEmpty(outFilename)
					&& outFilename != filename)
				{
					// Clears the read-only flag first, so that deleting an existing output file
					// does not fail.
					if (System.IO.File.Exists(outFilename))
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(outFilename);
						fi.IsReadOnly = false;

						System.IO.File.Delete(outFilename);
					}
				}

				Quest.Toad.Interop.SSAPI.IVSSItem fileItem = database.get_VSSItem(CombineFolderPaths(folder, fileToFind), false);

				// With no revision given, or with the latest version number, the current item is
				// fetched. Otherwise the requested version is fetched and marked as an old server
				// revision.
				if (revision == null || revision.Revision == fileItem.VersionNumber.ToString())
				{
					// For Diffs the Diff folder will be the same as the repos folder with - command line passed in for first arg and
					// a diff version in a relative folder for the second arg.
					fileItem.Get(ref outFilename, (int)Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO);

					info = new RevisionInfo();
					ProcessItem(fileItem, info, true);
				}
				else
				{
					fileItemHistory = fileItem.get_Version(revision.Revision);
					// Any existing output file is marked read-only before an older version is
					// written to it.
					if (System.IO.File.Exists(outFilename))
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(outFilename);
						fi.IsReadOnly = true;
					}
					fileItemHistory.Get(ref outFilename, (int)Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO);

					info = new RevisionInfo();
					ProcessItem(fileItemHistory, info, true);
				}
				// Set only on the older-version path, and applied after ProcessItem so it
				// overrides the status ProcessItem produced.
				if (fileItemHistory != null)
				{
					info.Status = StatusType.OldServerRevision;
				}

				return info;
			}
			catch (Exception ce)
			{
				return FailureInfo(folder, filename, ce);
			}
		}

		public IRevisionInfo UndeleteFile(string folder, string filename)
		{
			RevisionInfo info = SuccessInfo(folder, filename, false);
			string workingFilename = CombineFolderPaths(folder, string.IsNullOrEmpty(filename) ? null : System.IO.Path.GetFileName(filename));

			try
			{
				// Eat exception if deleted and not there.
				Quest.Toad.Interop.SSAPI.IVSSItem history = this.database.get_VSSItem(workingFilename, true);
				if (history.Deleted)
				{
					// Local spec should already be set.
					history.Deleted = false;
				}

				// Get without setting working folder.
				if (!string.IsNullOrEmpty(filename))
				{
					if (System.IO.File.Exists(filename))
					{
						System.IO.FileInfo fi = new System.IO.FileInfo(filename);
						fi.IsReadOnly = false;
						System.IO.File.Delete(filename);
					}
				}		
				
				history.Get(ref filename, (Int32)Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO);

				info = new RevisionInfo();
				info.Folder = folder;
				ProcessItem(history, info, false);
				CachedFileListFileAdd(folder, filename);
			}
			catch (Exception)
			{
				// "Item has an unsupported history (kind)"
				// Do not do anything as SourceSafe cannot
				// undelete a corrupted file.
			}
			return info;
		}
		/// <summary>
		/// Falls back to the item itself when the version lookup throws or the item is null.
		/// </summary>
		private static Quest.Toad.Interop.SSAPI.IVSSItem GetVersion(Quest.Toad.Interop.SSAPI.IVSSItem item, string versionNumber)
		{
			if (item != null)
			{
				// Check for not an attempt to a new file version
				try
				{
					return item.get_Version(versionNumber);
				}
				catch (Exception)
				{
				}
			}

			return item;
		}

		/// <summary>
		/// Allow only files to be used in VersionControl internally rather than folders and files.
		/// Even if we attempted to with the version control engine it would just send down file names.  With
		/// Visual SourceSafe if you pass in both a file and a folder with a file in it (the same file will not work),
		/// an exception is thrown ("An unexpected internal error has occured").
		/// </summary>
		/// <param name="folder"></param>
		/// <param name="files"></param>
		/// <param name="revisions"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		public List<IRevisionInfo> CheckOut(string folder, List<string> files, List<IRevisionInfo> revisions, IActionOptions options)
		{
			int attempt = 0;
			List<IRevisionInfo> ret = new List<IRevisionInfo>();

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);

				// Save ourselves a pointless 3 malloc's and 1 guid initialization by only setting the working folder once.
				bool foldersMatch = false;
				foreach (string file in files)
				{
					RevisionInfo info = SuccessInfo(folder, file, false);
					if (options != null 
						&& string.IsNullOrEmpty(info.Message))					
					{
						info.Message = options.Comment;
					}

					try
					{
						if (!foldersMatch)
						{
							folderItem.LocalSpec = System.IO.Path.GetDirectoryName(file);
							foldersMatch = true;
						}
						string fileToFind = System.IO.Path.GetFileName(file);

						Quest.Toad.Interop.SSAPI.IVSSItem fileItem = database.get_VSSItem(CombineFolderPaths(folder, fileToFind), false);

						// Force the file to get a fresh list of versions.
						RemoveHistory(folder, fileToFind);

						// The revisions list is indexed by the position in files: a file that throws
						// still advances the index, so the next file reads its own entry.
						if (revisions != null && revisions[attempt] != null)
						{
							Quest.Toad.Interop.SSAPI.IVSSItem itemVersion = GetVersion(fileItem, revisions[attempt].Revision);
							info = new RevisionInfo();
							ProcessItem(itemVersion, info, true);

							// A version number below the latest one marks this as an old server
							// revision for the caller.
							if (itemVersion.VersionNumber < fileItem.VersionNumber)
							{
								info.Status = StatusType.OldServerRevision;
							}

							// No need to checkout, return info with an appropriate, popup able Message.
							if (AlreadyCheckedOut(itemVersion, ref info))
							{
								ret.Add(info);
							}
							else
							{
								// Checks out the requested older version. The option flags from
								// Data, when present, are ORed with the skip-prompt flag.
								itemVersion.Checkout(options == null ? String.Empty : options.Comment, file
									, (int)(Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO
										| ((options != null && options.Data != null) ? ((Quest.Toad.Interop.SSAPI.VSSFlags?)options.Data).Value : 0))
										);
								info.Status = StatusType.CheckedOutByMeAlready;
								if (options != null && string.IsNullOrEmpty(info.Message))
								{
									info.Message = options.Comment;
								}

								ret.Add(info);
							}
						}
						else
						{
							// No reason to simulate history for last checkin version's comment and checking for different content
							// because VSS has doesn't keep these attributes in checkout history.
							info = new RevisionInfo();
							info.Folder = folder;
							info.Name = file;
							info.Success = true;
							
							ProcessItem(fileItem, info, true);

							// No need to checkout, return info with an appropriate, popup able Message.
							if (AlreadyCheckedOut(fileItem, ref info))
							{
								ret.Add(info);
							}
							else
							{
								fileItem.Checkout(options == null || options.Comment == null ? String.Empty : options.Comment, file
									, (int)(Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO
										| ((options != null && options.Data != null) ? ((Quest.Toad.Interop.SSAPI.VSSFlags?)options.Data).Value : 0))
										);
								info.Status = StatusType.CheckedOutByMeAlready;

								ret.Add(info);
							}
						}
					}
					catch (Exception ce)
					{
						ret.Add(FailureInfo(folder, file, ce));
					}
					attempt++;
				}
			}
			catch (Exception ce)
			{
				// Folder not found exception
				foreach (string file in files)
				{
					ret.Add(FailureInfo(folder, file, ce));
				}
			}

			return ret;
		}

		public List<IRevisionInfo> CheckIn(string folder, List<string> files, IActionOptions options)
		{
			List<IRevisionInfo> ret = new List<IRevisionInfo>();

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);

				// Save ourselves a pointless 3 malloc's and 1 guid initialization by only setting the working folder once.
				bool foldersMatch = false;
				foreach (string file in files)
				{
					try
					{
						RevisionInfo info = SuccessInfo(folder, file, false);

						if (!foldersMatch)
						{
							folderItem.LocalSpec = System.IO.Path.GetDirectoryName(file);
							foldersMatch = true;
						}
						string fileToFind = System.IO.Path.GetFileName(file);

						Quest.Toad.Interop.SSAPI.IVSSItem fileItem = database.get_VSSItem(CombineFolderPaths(folder, fileToFind), false);
						
						// Only files checked out by the current user are checked in. Any other
						// file is returned with Success false and no error message.
						if (fileItem.IsCheckedOut == (int)Quest.Toad.Interop.SSAPI.VSSFileStatus.VSSFILE_CHECKEDOUT_ME)
						{
							fileItem.Checkin(options == null || options.Comment == null ? String.Empty : options.Comment, file,
								(int)(Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO
								| Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_REPREPLACE
								| ((options != null && options.Data != null) ? ((Quest.Toad.Interop.SSAPI.VSSFlags?)options.Data).Value : 0))
								);
							
							ProcessItem(fileItem, info, true);

							if (options != null && string.IsNullOrEmpty(info.Message))
							{
								info.Message = options.Comment;
							}

							// Effectively giving the last action performed - more efficient.
							AddHistory(folder, fileToFind, 1, new IRevisionInfo[] { info });
						}

						ret.Add(info);
					}
					catch (Exception ce)
					{
						ret.Add(FailureInfo(folder, file, ce));
					}
				}
			}
			catch (Exception e)
			{
				// Folder not found exception
				foreach (string file in files)
				{
					ret.Add(FailureInfo(folder, file, e));
				}
			}
			return ret;
		}


		public List<IRevisionInfo> UndoCheckOut(string folder, List<string> files)
		{
			List<IRevisionInfo> ret = new List<IRevisionInfo>();

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);

				// Save ourselves a pointless 3 malloc's and 1 folder initialization by only setting the working folder once.
				bool foldersMatch = false;
				foreach (string file in files)
				{
					try
					{
						RevisionInfo info = SuccessInfo(folder, file, false);

						if (!foldersMatch)
						{
							folderItem.LocalSpec = System.IO.Path.GetDirectoryName(file);
							foldersMatch = true;
						}
						string fileToFind = System.IO.Path.GetFileName(file);

						Quest.Toad.Interop.SSAPI.IVSSItem fileItem = database.get_VSSItem(CombineFolderPaths(folder, fileToFind), false);
						
						// Files not checked out by the current user are reported as a success and
						// left unchanged.
						if (fileItem.IsCheckedOut == (int)Quest.Toad.Interop.SSAPI.VSSFileStatus.VSSFILE_CHECKEDOUT_ME)
						{
							// Force the file to get a fresh list of versions after the undo checkout.
							RemoveHistory(folder, fileToFind);

							// Skip the "Are you sure you want to undo checkout" dialog that may occur with a backup.
							fileItem.UndoCheckout(file, (int)Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO);

							// Original file has been restored restore the comment for our history info.
							info = new RevisionInfo();
							ProcessItem(fileItem, info, true);
						}
						else
						{
							info.Success = true;
						}

						ret.Add(info);
					}
					catch (Exception ce)
					{
						ret.Add(FailureInfo(folder, file, ce));
					}
				}
			}
			catch (Exception e)
			{
				// Folder not found exception
				foreach (string file in files)
				{
					ret.Add(FailureInfo(folder, file, e));
				}
			}
			return ret;
		}

		public List<IRevisionInfo> Add(string folder, List<string> files, IActionOptions options)
		{
			List<IRevisionInfo> ret = new List<IRevisionInfo>();

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);

				// Save ourselves a pointless 3 malloc's and 1 guid initialization by only setting the working folder once.
				bool foldersMatch = false;
				foreach (string file in files)
				{
					try
					{
						if (!foldersMatch)
						{
							folderItem.LocalSpec = System.IO.Path.GetDirectoryName(file);
							foldersMatch = true;
						}

						string fileToFind = System.IO.Path.GetFileName(file);
						Quest.Toad.Interop.SSAPI.IVSSItem fileItem;
						
						try
						{
							// Try to add...
							fileItem = folderItem.Add(
								file, 
								options != null && options.Comment != null ? options.Comment : string.Empty, 
								(int)((options != null && options.Data != null) 
										? ((Quest.Toad.Interop.SSAPI.VSSFlags?)options.Data).Value
										: ((options != null && options.NoHistory) ? Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_KEEPNO : 0))
								);
						}
						catch(COMException ex)
						{
							// "File is destroyed and cannot be added.  Use Undestroy to recover the original file first."
							// This could still happen by using VSS Explorer to destroy a file
							try
							{
								// That file might be there but not shown...
								fileItem = database.get_VSSItem(folderItem.Spec + "/" + fileToFind, true);
								
								// Is the file deleted 
								if (fileItem.Deleted)
								{
									fileItem.Deleted = false;
									MessageBox.Show(Util.GetString(typeof(VSSProvider), "A deleted item with the name \"{0}\" was found. Object has been undeleted.", file));
								}
							}
							catch(COMException)
							{
								// Nope, bah
								throw ex;
							}
						}

						// Only updates a folder file list that is already cached; this call never
						// creates a new cache entry.
						CachedFileListFileAdd(folder, file);

						RevisionInfo info = SuccessInfo(folder, file, true);
						ProcessItem(fileItem, info, false);

						if (options != null 
							&& string.IsNullOrEmpty(info.Message))						
						{
							info.Message = options.Comment;
						}

						// Effectively giving the last action performed - more efficient.
						AddHistory(folder, fileToFind, 1, new IRevisionInfo[] { info });

						ret.Add(info);
					}
					catch (Exception ce)
					{
						ret.Add(FailureInfo(folder, file, ce));
					}
				}
			}
			catch (Exception e)
			{
				foreach (string file in files)
				{
					ret.Add(FailureInfo(folder, file, e));
				}
			}
			return ret;
		}
		public List<IRevisionInfo> Delete(string folder, List<string> files, IActionOptions options)
		{
			List<IRevisionInfo> lstRevisionInfo = new List<IRevisionInfo>();
			// A null files list deletes the folder itself. Its cache entries are removed by
			// prefix, and a single info for the folder is returned.
			if (files == null)
			{
				// Destroy project folder
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);
				folderItem.Deleted = true;
			
				// The empty name makes CachedFileListFileRemove return without doing anything.
				// RemoveHistory only drops the keys folder + "/" and "*" + folder + "/".
				CachedFileListFileRemove(folder, string.Empty);
				RemoveHistory(folder, string.Empty);

				// Remove all subfolders and files from cache otherwise v7.2.2* future actions
				// might blow up because the folder doesn't exist anymore.
				FolderTableRemove(folderItem);

				RevisionInfo info = SuccessInfo(folder, null, true);
				ProcessItem(folderItem, info, false);
				return new List<IRevisionInfo>(new RevisionInfo[] { info });
			}
			else
			{
				foreach (string file in files)
				{
					// When the folder does not exist, deleting a file from it is reported as
					// success.
					if (!this.FolderExists(folder))
					{
						lstRevisionInfo.Add(SuccessInfo(folder, file, true));
					}
					else
					{
						try
						{
							string fileToFind = System.IO.Path.GetFileName(file);
							Quest.Toad.Interop.SSAPI.IVSSItem fileItem = database.get_VSSItem( CombineFolderPaths(folder, fileToFind), false);
							fileItem.Deleted = true;

							RemoveHistory(folder, fileToFind);

							CachedFileListFileRemove(folder, file);

							RevisionInfo info = SuccessInfo(folder, file, true);
							ProcessItem(fileItem, info, false);

							lstRevisionInfo.Add(info);
						}
						catch (COMException e)
						{
							lstRevisionInfo.Add(FailureInfo(folder, file, e));
						}
					}
				}
			}
			return lstRevisionInfo;
		}
		public List<IRevisionInfo> GetHistory(string folder, List<string> files, int count)
		{
			List<IRevisionInfo> ret = new List<IRevisionInfo>();

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);

				// Save ourselves a pointless malloc and guid init by only setting the working folder once.
				bool foldersMatch = false;
				foreach (string file in files)
				{
					try
					{
						if (!foldersMatch)
						{
							folderItem.LocalSpec = System.IO.Path.GetDirectoryName(file);
							foldersMatch = true;
						}

						string filename = System.IO.Path.GetFileName(file);
						// The whole per-file lookup and fill runs under the histories lock,
						// because HistoryExists does not take the lock itself.
						lock (histories)
						{
							List<IRevisionInfo> infos = null;
							if (!HistoryExists(folder, filename, count, ref infos))
							{
								// We always get the whole history, and chop off stuff not wanted by the caller if count is specified.
								infos = new List<IRevisionInfo>();
								Quest.Toad.Interop.SSAPI.IVSSItem fileItem = database.get_VSSItem(CombineFolderPaths(folder, filename), false);
								Quest.Toad.Interop.SSAPI.IVSSVersions fileHistory = fileItem.get_Versions(
									(Int32)Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_RECURSNO);

								foreach (Quest.Toad.Interop.SSAPI.IVSSVersion version in fileHistory)
								{
									RevisionInfo info = SuccessInfo(folder, file, true);
									ProcessItem(version, info);

									infos.Add(info);
								}
								// The most recent revision is cached under the count-1 key. Only a
								// later request for exactly one revision reuses this entry; any other
								// count fetches the history from the repository again.
								AddHistory(folder, filename, 1, infos.GetRange(0, Math.Min(1, infos.Count)).ToArray());
								
								// Only a negative count returns the whole list; a count of 0
								// returns an empty list.
								if (count >= 0 && infos.Count > count)
								{
									infos.RemoveRange(count, infos.Count - count);
								}
							}

							ret.AddRange(infos);
						}

					}
					catch (COMException e)
					{
						// This specific COM error code is reported as a NoHistory status for the
						// file instead of failing the whole batch. Any other COM error is rethrown
						// and ends up in the outer catch, which then adds a failure for every
						// file, including ones already reported.
						if (e.ErrorCode == -2147166577)
						{
							RevisionInfo info = SuccessInfo(folder, file, true);
							info.Status = StatusType.NoHistory;
							ret.Add(info);
						}
						else
						{
							throw new VersionControlException(e.Message, e);
						}
					}
				}
			}
			catch (Exception e)
			{
				// Folder not found exception
				foreach (string file in files)
				{
					ret.Add(FailureInfo(folder, file, e));
				}
			}
			return ret;
		}
		/// <summary>
		/// Prevent ambiguous paths such as // when folders is null or &lt;empty.
		/// </summary>
		/// <param name="root"></param>
		/// <param name="append"></param>
		/// <returns></returns>
		public string CombineFolderPaths(string root, string append, IProviderSetting setting)
		{
			// An empty side returns the other side unchanged. Otherwise exactly one "/" joins the
			// two: "$/A" and "b" give "$/A/b", and "$/A/" and "/b" give "$/A/b".
			if (String.IsNullOrEmpty(root))
			{
				return append;
			}
			if (String.IsNullOrEmpty(append))
			{
				return root;
			}

			// Copacetic
			if (root.EndsWith(pathSeparator) && !append.StartsWith(pathSeparator))
			{
				return root + append;
			}
			if (root.EndsWith(pathSeparator) && append.StartsWith(pathSeparator))
			{
				return root + append.Remove(0, 1);
			}
			if (!root.EndsWith(pathSeparator) && append.StartsWith(pathSeparator))
			{
				return root + append;
			}
			return root + pathSeparator + append;
		}

		private string CombineFolderPaths(string root, string append)
		{
			return CombineFolderPaths(root, append, null);
		}

		public IRevisionInfo NewFolder(string folder, IProviderSetting settings)
		{			
			RevisionInfo info = SuccessInfo(folder, null, false);
			try
			{
				Quest.Toad.Interop.SSAPI.VSSDatabase objectDatabase;
				if (activeSetting != settings)
				{
					objectDatabase = new Quest.Toad.Interop.SSAPI.VSSDatabaseClass();
					objectDatabase.Open(settings.Server, settings.Username, Util.Decrypt(settings.Password));
				}
				else
				{
					objectDatabase = this.database;
				}

				// CreateSubProject will create any subdirectories under the current or return an error if the
				// specification provided already exists.
				// Root this search at the specification root and parse it downwards.
				Quest.Toad.Interop.SSAPI.IVSSItem fileItem = objectDatabase.get_VSSItem("$/", false);
				
				// Remove root.
				if (folder.StartsWith("$/"))
				{
					folder = folder.Remove(0, 2);
				}

				bool split = false;
				// The first segment is looked up by name among the existing children of the root.
				// Once a segment is missing and gets created, the loop stays in creation mode,
				// since nothing below a new subproject can already exist.
				foreach (string s in folder.Split(new char[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
				{
					// Only GetSubProject after this iteration since subprojects of the root will fail.
					if (split && fileItem != null)
					{
						fileItem = fileItem.NewSubproject(s, string.Empty);
						folderFileTable[fileItem.Spec] = true;
					}
					else
					{
						split = true;
						Quest.Toad.Interop.SSAPI.IVSSItems items = fileItem.get_Items(false);
						foreach (Quest.Toad.Interop.SSAPI.IVSSItem item in items)
						{
							// Segment names are matched without regard to case, using the current
							// culture.
							if (string.Compare(item.Name, s, StringComparison.CurrentCultureIgnoreCase) == 0)
							{
								fileItem = item;
								// After a segment matches, split returns to false, so the next
								// segment is looked up among children again instead of being
								// created.
								split = false;
								break;
							}
						}
						// No existing child matched this segment, so it is created as a new
						// subproject under the current item.
						if (split)
						{
							fileItem = fileItem.NewSubproject(s, string.Empty);
							folderFileTable[fileItem.Spec] = true;
							info.Success = true;
						}
					}
				}

				// Did we remnant on the root and did not move down directories, return a folder not found error in this case.
				// We don't need to call SS file item's Get function either since all we need is the folder name part on the
				// returned IRecordInfo object.
				if (fileItem != null && !split)
				{
					folderFileTable[fileItem.Spec] = true;
					info.Success = true;
				}
			}
			catch (COMException ce)
			{
				info = FailureInfo(folder, null, ce);
			}

			return info;
		}		
		public bool FolderExists(string folder)
		{
			lock(folderFileTable.SyncRoot)
			{
				try
				{
					if (string.IsNullOrEmpty(folder))
					{
						return false;
					}

					// Have never looked before, get the ball rolling and cache the result.
					if (folderFileTable.ContainsKey(folder))
					{
						return (bool)folderFileTable[folder];
					}

					// The root is treated as existing without a repository call.
					if (folder == "$/")
					{
						folderFileTable[folder] = true;
					}
					else
					{
						// The result is cached as true only when the item is a project. A missing
						// item caches false, and both stay cached until Update or Logoff clears
						// them.
						folderFileTable[folder] = (database.get_VSSItem(folder, false).Type == (int)Quest.Toad.Interop.SSAPI.VSSItemType.VSSITEM_PROJECT);
					}

				}
				catch (COMException)
				{
					// Folder is not there - but might still match the local folder name.
					folderFileTable[folder] = false;
				}			
				return (bool)folderFileTable[folder];
			}
		}		
		public bool FileExists(string vcfile)
		{
			lock(folderFileTable.SyncRoot)
			{
				try
				{
					if (string.IsNullOrEmpty(vcfile))
					{
						return false;
					}

					// Have never looked before, get the ball rolling and cache the result.
					if (folderFileTable.ContainsKey(vcfile))
					{
						return (bool)folderFileTable[vcfile];
					}

					if (vcfile == "$/")
					{
						folderFileTable[vcfile] = true;
					}
					else
					{
						// The result is cached as true only when the item is a file. Files and
						// folders share one table, keyed by the path.
						folderFileTable[vcfile] = (database.get_VSSItem(vcfile, false).Type == (int)Quest.Toad.Interop.SSAPI.VSSItemType.VSSITEM_FILE);
					}

				}
				catch (COMException)
				{
					// File is not there - but might still match the local file name.
					folderFileTable[vcfile] = false;
				}			
				return (bool)folderFileTable[vcfile];
			}
		}

		public void Update(string folder, List<string> files)
		{
			List<string> fullFiles = null;
			if (folder != null)
			{
				// Remove trailing slashes, we don't use them.
				if (!string.IsNullOrEmpty(folder) && folder.EndsWith("/"))
				{
					folder = folder.Remove(folder.Length - 1); // -1 is safe because we check for "" first.
				}

				if (files != null)
				{
					fullFiles = new List<string>();

					foreach (string file in files)
					{
						string filename = System.IO.Path.GetFileName(file);
						// Keys are built as folder + "/" + name, which matches the key format
						// AddHistory and RemoveHistory use once the trailing slash is removed.
						fullFiles.Add(folder + "/" + filename);
					}
				}
			}
			lock (histories)
			{
				// With file names given, only those files' history and existence entries are
				// dropped. With folder or files null, those caches are cleared completely.
				if (fullFiles != null)
				{
					// Clear these entries only if not uncached on a full assault.
					foreach (string key in fullFiles)
					{
						histories.Remove(key);
						histories.Remove("*" + key);
					}
				}
				else
				{
					// Uncache all on full refresh
					histories.Clear();
				}
			}

			lock (folderFileTable.SyncRoot)
			{
				if (fullFiles != null)
				{
					foreach (string key in fullFiles)
					{
						folderFileTable.Remove(key);
					}
				}
				else
				{
					folderFileTable.Clear();
				}
			}

			lock (fileList)
			{
				// Refresh all?
				if (folder == null)
				{
					fileList.Clear();
				}
				else
				{
					string[] keys = new string[fileList.Keys.Count];
					fileList.Keys.CopyTo(keys, 0);

					// remove folder and any cached files under it
					foreach (string key in keys)
					{
						// The same prefix rule as FolderTableRemove: every cached folder whose
						// name starts with folder is dropped, including sibling folders whose
						// names only share that prefix.
						if (key.StartsWith(folder))
						{
							fileList.Remove(key);
						}
					}
				}
			}
		}

		public void UpdateFiles(string folder, List<string> files)
		{
			string workingFolder = GetWorkingFolder(folder, this.activeSetting);
			Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);
			folderItem.LocalSpec = workingFolder;

			Quest.Toad.Interop.SSAPI.IVSSItems items = folderItem.get_Items(false);

			Dictionary<string, bool> fileHash;
			if (files != null && files.Count > 0)
			{
				// Requested file names are matched against item names without regard to case.
				fileHash = new Dictionary<string,bool>(StringComparer.InvariantCultureIgnoreCase);
				foreach (string file in files)
				{
					fileHash.Add(System.IO.Path.GetFileName(file), false);
				}
			}
			else
			{
				fileHash = null;
			}

			// Only get to the local computer, do not toss any writable copies away.
			foreach (Quest.Toad.Interop.SSAPI.IVSSItem item in items)
			{
				if (fileHash == null || fileHash.ContainsKey(System.IO.Path.GetFileName(item.Name)))
				{
					// A null target lets the Get use the working folder set on the folder item
					// above.
					string filename = null; // Use directory from item
					item.Get(ref filename, (int)Quest.Toad.Interop.SSAPI.VSSFlags.VSSFLAG_SKIPPROMPTNO);
				}
			}
		}

		public void Commit(string folder, List<string> files)
		{
			// Not supported by VSS (transactional), not needed for this provider
		}

		public bool GetIsDifferent(string folder, string filename, IRevisionInfo revision, string localFile, out bool isDifferent)
		{
			isDifferent = false;

			try
			{
				Quest.Toad.Interop.SSAPI.IVSSItem folderItem = GetFolderItem(folder, database);
				folderItem.LocalSpec = System.IO.Path.GetDirectoryName(filename);
				string fileToFind = System.IO.Path.GetFileName(filename);

				Quest.Toad.Interop.SSAPI.IVSSItem fileItem = database.get_VSSItem(CombineFolderPaths(folder, fileToFind), false);
				// When a revision other than the latest is given, the local file is compared
				// against that version. Otherwise it is compared against the latest version.
				if (revision != null && revision.Revision != fileItem.VersionNumber.ToString())
				{
					isDifferent = GetVersion(fileItem, revision.Revision).get_IsDifferent(localFile);
				}
				else
				{
					isDifferent = fileItem.get_IsDifferent(localFile);
				}
				return true;
			}
			catch (COMException)
			{
				return false;
			}

		}

		public bool ChangeComment(string folder, string fileName, IRevisionInfo info, string newComment)
		{
			return false;
		}
		public IActionOptions CheckOutPrompt(string caption, string localpath, string comment, bool hideDialog, bool requireComment)
		{
			// When the dialog is hidden, the given values are returned as options, with no prompt.
			if (hideDialog)
			{
				ActionOptions actionOptions = new ActionOptions();
				actionOptions.Comment = comment;
				return actionOptions;
			}
			return CheckOutDialog.ShowDialog(caption, localpath, comment, requireComment, null);
		}

		public IActionOptions CheckInPrompt(string caption, string localpath, string comment, bool keepOut, bool hideDialog, bool requireComment)
		{
			if (hideDialog)
			{
				ActionOptions actionOptions = new ActionOptions();
				actionOptions.Comment = comment;
				actionOptions.KeepCheckedOut = keepOut;
				return actionOptions;
			}
			return CheckInDialog.ShowDialog(caption, localpath, comment, keepOut, requireComment, null);
		}

		public IActionOptions AddPrompt(string caption, string localpath, string comment, bool keepOut, bool hideDialog, bool requireComment)
		{
			if (hideDialog)
			{
				ActionOptions actionOptions = new ActionOptions();
				actionOptions.Comment = comment;
				actionOptions.KeepCheckedOut = keepOut;
				return actionOptions;
			}
			// Adding uses the same dialog as check-in.
			return CheckInDialog.ShowDialog(caption, localpath, comment, keepOut, requireComment, null);
		}
		#region custom form per provider
		public bool HasProperties
		{
			get { return false; }
		}

		public void SetupProperties(Form parentForm, IProviderSetting settings, bool forceDialog, bool readOnlyCriticalProperties)
		{
		}
		#endregion custom form per provider
		public void ValidateServer(IProviderSetting settings)
		{
			string filename = settings.Server;
			if (!System.IO.File.Exists(filename))
			{
				throw new VersionControlException(Util.GetString(typeof(VSSProvider), "File does not exist {0}.\r\nPlease verify that this computer has access to the server share location.", filename));
			}

			// Do not allow short-circuit && to fall through or else underlying exceptions regarding the problem with getting
			// permissions will be "masked" or not thrown as accessible by the user.
			bool read = false;
			try
			{
				System.Security.AccessControl.FileSecurity fileSecurity = System.IO.File.GetAccessControl(filename);
				foreach (System.Security.AccessControl.FileSystemAccessRule rule in fileSecurity.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount)))
				{
					if ((rule.FileSystemRights & System.Security.AccessControl.FileSystemRights.ReadData) == System.Security.AccessControl.FileSystemRights.ReadData)
					{
						read = true;
						break;
					}
				}
			}
			catch (Exception)
			{
				throw new VersionControlException(Util.GetString(typeof(VSSProvider), "An error occurred while trying to confirm security permissions for \"{0}\".\r\nVersion control may not be able to access this VSS repository if you do not have the correct security permissions.\r\nClick OK to continue using this server or click Cancel to select another server.", filename));
			}

			if (!read)
			{
				throw new VersionControlException(Util.GetString(typeof(VSSProvider), "Unable to verify read data permission for file \"{0}\"", filename));
			}
		}
		/// <summary>
		/// Validate that the working directory can/should be set as the working directory and then from here on accessed by this provider.
		/// </summary>
		/// <param name="settings"></param>
		public void ValidateWorkingDirectory(IProviderSetting settings)
		{
			// The working folder found for the root folder must match settings.WorkingDirectory,
			// ignoring case.
			if (string.Compare(GetWorkingFolder(settings.RootFolder, settings), settings.WorkingDirectory, StringComparison.InvariantCultureIgnoreCase) != 0)
			{
				throw new VersionControlException(Util.GetString(typeof(VSSProvider), "The working directory and root folder does not match"));
			}
		}
		public void InitializeWorkingDirectory(IProviderSetting settings)
		{
			SetVCFolderWorkingFolder(settings.RootFolder, settings.WorkingDirectory, settings);
		}
		public bool CompareCustomSettings(ICloneable iCloneable)
		{
			return true;
		}
		#region Subtypes
		public bool HasSubtypes
		{
			get { return false; }
		}

		public string[] GetSubtypeIds(bool allowInternet)
		{
			return null;
		}

		public string GetSubtypeDisplayName(string subtypeId)
		{
			return subtypeId;
		}
		public System.Xml.XmlDocument GetDisplayData()
		{
			return null;
		}
		#endregion Subtypes

		#endregion Functions


		#region Submit, status and prompts

		/// <summary>
		/// Results are returned in order: added, then checked in, then deleted.
		/// </summary>
		public List<IRevisionInfo> SubmitChanges(string folder, List<string> addedFiles, List<string> modifiedFiles, List<string> deletedFiles, IActionOptions options)
		{
			List<IRevisionInfo> revisions = new List<IRevisionInfo>();
			revisions.AddRange(Add(folder, addedFiles, options));
			revisions.AddRange(CheckIn(folder, modifiedFiles, options));
			revisions.AddRange(Delete(folder, deletedFiles, options));
			return revisions;
		}

		public void ClearCache(string folder, List<string> files)
		{
			Update(folder, files);
		}

		/// <summary>
		/// Gets the latest version of the folder's files; SourceSafe numbers versions per file, so
		/// the revision is not used.
		/// </summary>
		public void UpdateFolder(string folder, string revision)
		{
			ClearCache(folder, null);
			UpdateFiles(folder, null);
		}

		/// <summary>
		/// The files of the folder and its sub-projects, named by their working file.
		/// </summary>
		public IList<IRevisionInfo> GetStatus(string folder)
		{
			List<IRevisionInfo> infos = new List<IRevisionInfo>();
			foreach (Quest.Toad.Interop.SSAPI.IVSSItem item in GetFolderItem(folder, database).get_Items(false))
			{
				if (item.Type == (int)Quest.Toad.Interop.SSAPI.VSSItemType.VSSITEM_PROJECT)
				{
					infos.AddRange(GetStatus(item.Spec));
					continue;
				}
				RevisionInfo info = new RevisionInfo();
				info.Folder = folder;
				ProcessItem(item, info, true);
				infos.Add(info);
			}
			return infos;
		}

		public IList<IRevisionInfo> GetRevisionItems(string pathDir, string revision)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// One comment for all items, asked for with the check-in dialog.
		/// </summary>
		public IActionOptions CommitPrompt(string caption, ICollection<ICommitItemInfo> items)
		{
			return CheckInPrompt(caption, null, null, false, false, false);
		}

		public IActionOptions GetLatestPrompt(string caption, ICollection<ICommitItemInfo> items)
		{
			return Quest.VersionControl.Controls.GetLatestDialog.ShowDialog(caption, items);
		}
		#endregion Submit, status and prompts

		#endregion IVersionControlProvider Members

	}
}
