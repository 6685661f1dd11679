/*
 * Keeps a tab-separated log file under version control through a RepositoryManager. Every method
 * first resolves two cached values: folder, the repository-side settings folder, and path, the
 * local file name joined to the settings path. Writers follow a set order. LockLogFile adds the
 * file to the repository or checks it out, AddLogEntry and RemoveLog change the local copy and set
 * changed, and UnlockLogFile checks the file in or undoes the check-out, then clears every cached
 * field. Readers first require that manager.GetRevision succeeds for the file, then parse the
 * local copy.
 */
namespace Quest.Toad.VersionControl
{
	internal sealed class Log
	{
		/// <summary>
		/// Serves as both the file name inside the repository folder and the file name under the
		/// local settings path.
		/// </summary>
		private const string logFile = "ToadRepositoryLog.log";
		private RepositoryManager manager;
		private string folder;
		private string path;
		/// <summary>
		/// Set only from check-out or add results, and cleared in UnlockLogFile.
		/// </summary>
		private bool locked;
		/// <summary>
		/// Set when the user answers No to the retry prompt, so IsLocked reports true and writes go
		/// ahead without a check-out.
		/// </summary>
		private bool workOffline;
		/// <summary>
		/// Set by every successful write, and forces a check-in in UnlockLogFile even when the
		/// provider reports no difference.
		/// </summary>
		private bool changed;

		public Log(RepositoryManager manager)
		{
			this.manager = manager;
		}

		internal bool IsLocked
		{
			get
			{
				return locked || workOffline;
			}
		}
		/// <summary>
		/// Asks the manager to update the log only when both the folder and the path resolve to
		/// non-empty values; the path is only used for that test.
		/// </summary>
		internal void UpdateLogFile()
		{
			if (folder == null)
			{
				folder = manager.GetSettingsFolder();
			}
			if (path == null)
			{
				path = System.IO.Path.Combine(manager.GetSettingsPath(), logFile);
			}

			if (!string.IsNullOrEmpty(folder) &&
					!string.IsNullOrEmpty(path))
			{
				manager.Update(folder, logFile);
			}
		}
		/// <summary>
		/// Makes the file writable under version control, returning at once if it is already locked
		/// or offline. It throws VersionControlException when, at the end, neither locked nor
		/// workOffline is set, which includes an empty folder or path.
		/// </summary>
		public void LockLogFile(System.Windows.Forms.MethodInvoker CancelCheck)
		{
			if (IsLocked)
			{
				return;
			}

			if (folder == null)
			{
				folder = manager.GetSettingsFolder();
			}
			if (path == null)
			{
				path = System.IO.Path.Combine(manager.GetSettingsPath(), logFile);
			}

			System.Collections.Generic.List<string> filename = new System.Collections.Generic.List<string>(
					new string[] { path });
			if (!string.IsNullOrEmpty(folder) &&
					!string.IsNullOrEmpty(path))
			{
				Quest.VersionControl.Common.IActionOptions option =
					new Quest.VersionControl.Common.ActionOptions();
				// First use: the file is not in the repository yet, so it is created locally and
				// added with KeepCheckedOut, which leaves it locked.
				if (!manager.FileExists(folder, logFile))
				{
					if (!manager.FolderExists(folder))
					{
						manager.NewFolder(folder);
					}

					if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(path)))
					{
						System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
					}

					if (System.IO.File.Exists(path))
					{
						// A local copy already exists, so it is refreshed from the repository and
						// the read-only flag that may come with it is cleared.
						manager.UpdateFiles(folder, filename);
						if (System.IO.File.Exists(path))
						{
							new System.IO.FileInfo(path).IsReadOnly = false;
						}
					}
					option.KeepCheckedOut = true;
					option.NoHistory = true;

					if (!System.IO.File.Exists(path))
					{
						System.IO.File.WriteAllText(path, string.Empty);
					}
					foreach (Quest.VersionControl.Common.IRevisionInfo info in
						manager.AddFiles(folder, filename, true, ref option))
					{
						if (!info.Success)
						{
							throw new Quest.VersionControl.Common.VersionControlException(
								info.Message);
						}
						// A failed result throws before this line runs, so locked becomes true
						// only after success. If AddFiles returns no results, locked stays false
						// and the final check throws.
						locked = true;
					}
				}
				else
				{
					int count = 0;
					string error;
					// Retries the check-out once a second. locked and error come from the last
					// result returned; an empty result set leaves locked false and error null.
					do
					{
						error = null;
						foreach (Quest.VersionControl.Common.IRevisionInfo info in
							manager.CheckOutFiles(folder, filename, ref option))
						{
							locked = info.Success;
							error = info.Message;
						}

						if (!locked)
						{
							if (CancelCheck != null)
							{
								CancelCheck.Invoke();
							}

							if (!manager.Setting.Enabled)
							{
								break;
							}

							// Trace: count goes 0 to 6 over six failures, so the seventh failure
							// prompts. Yes sets count to -5, and the sleep increments it to -4, so
							// later prompts come after every eleventh failure. Cancel leaves both
							// flags false, so the method throws. No sets workOffline instead.
							if (count > 5)
							{
								System.Windows.Forms.DialogResult result =
									Gui.Confirmations.ConfirmationForm.Show(
										Gui.Confirmations.ConfirmationButtons.YesNoCancel,
										Util.Global.GetString(typeof(Log), "Unable to Lock Toad Log File"),
										Util.Global.GetString(typeof(Log), "Provider error: {0}\r\nDo you want to continue attempting to lock the log file?", error));
								if (result == System.Windows.Forms.DialogResult.Cancel)
								{
									break;
								}
								else if (result == System.Windows.Forms.DialogResult.No)
								{
									workOffline = true;
									break;
								}
								count = -5;
							}
							System.Threading.Thread.Sleep(1000);
							count++;
						}
					} while (!locked);
				}
			}

			if (!IsLocked)
			{
				throw new Quest.VersionControl.Common.VersionControlException(
						Util.Global.GetString(typeof(Log), "Unable to lock the Toad version control log file, operation aborted."));
			}
		}
		/// <summary>
		/// Runs when the file is checked out or offline. The file is checked in if it was written,
		/// if it differs from the repository, or if the comparison itself fails; otherwise the
		/// check-out is undone. It then always clears all cached state, so the next call resolves
		/// the folder and path again.
		/// </summary>
		public void UnlockLogFile(System.Windows.Forms.MethodInvoker CancelCheck)
		{
			if (IsLocked)
			{
				Quest.VersionControl.Common.IActionOptions option =
					new Quest.VersionControl.Common.ActionOptions();

				if (folder == null)
				{
					folder = manager.GetSettingsFolder();
				}
				if (path == null)
				{
					path = System.IO.Path.Combine(manager.GetSettingsPath(), logFile);
				}

				System.Collections.Generic.List<string> filename = new System.Collections.Generic.List<string>(
						new string[] { path });

				bool isDifferent;
				if (changed ||
					!manager.GetIsDifferent(folder, path, null, path, out isDifferent) ||
						isDifferent)
				{
					manager.CheckInFiles(folder, filename, false, ref option);
				}
				else
				{
					manager.UndoCheckOutFiles(folder, filename);
				}
			}

			changed = false;
			folder = null;
			path = null;

			locked = false;
			workOffline = false;
		}

		/// <summary>
		/// The user recorded is createInfo.Locker, falling back to the provider user name when that
		/// is empty. An absent alterInfo is stored as an empty revision. createInfo must not be
		/// null.
		/// </summary>
		internal void AddLogEntry(Toad.Trl.ITrl trl, string trlFolder,
				uint crcCreate, uint crcAlter,
			Quest.VersionControl.Common.IRevisionInfo createInfo, Quest.VersionControl.Common.IRevisionInfo alterInfo)
		{
			string trlPathForLog = GetTrlPathForLog( trl );

			LogEntry entry = new LogEntry(trlPathForLog, trlFolder,
					crcCreate, crcAlter,
					string.IsNullOrEmpty(createInfo.Locker) ?
						manager.Setting.ProviderSetting.Username : createInfo.Locker,
					createInfo.Message,
					createInfo.Revision, alterInfo != null ? alterInfo.Revision : string.Empty);
			AddLogEntry(entry);
		}

		/// <summary>
		/// Same as the overload above, but overrides the entry's TimeStamp before appending.
		/// </summary>
		internal void AddLogEntry(Toad.Trl.ITrl trl, string trlFolder,
				uint crcCreate, uint crcAlter,
			Quest.VersionControl.Common.IRevisionInfo createInfo, Quest.VersionControl.Common.IRevisionInfo alterInfo,
			System.DateTime timestamp)
		{
			string trlPathForLog = GetTrlPathForLog( trl );
			
			LogEntry entry = new LogEntry(trlPathForLog, trlFolder,
					crcCreate, crcAlter,
					string.IsNullOrEmpty(createInfo.Locker) ?
						manager.Setting.ProviderSetting.Username : createInfo.Locker,
					createInfo.Message,
					createInfo.Revision, alterInfo != null ? alterInfo.Revision : string.Empty);
			entry.TimeStamp = timestamp;
			AddLogEntry(entry);
		}

		/// <summary>
		/// We'll have to do special stuff in the case of SQLServer since it has a 
		/// flat heirarchy. 
		/// </summary>
		public static string GetTrlPathForLog( Toad.Trl.ITrl trl )
		{
			// Example: for a server-level script, a path "/xyz/a/b" becomes "/SQLserver/a/b".
			// Substring(4) needs a path of at least four characters.
			string trlPathForLog = trl.Parser.Path;
			if( (trl is SqlScript.SqlScriptFolderTrl) ||
				(trl is SqlScript.SqlScriptTrl) )
			{
				if( IsScriptInServer( trl ) )
				{
					trlPathForLog = "/SQLserver" + trlPathForLog.Substring( 4 );
				}
			}
			return trlPathForLog;
		}

		/// <summary>
		/// Rewrites the local log without the rows for one object, or, for a schema, without every
		/// row under that schema name. It sets changed so that UnlockLogFile checks the file in.
		/// </summary>
		internal void RemoveLog(Toad.Trl.ITrl trl)
		{
			// An object counts as a schema when its parser type matches the type of its
			// connection's schema node.
			bool isSchema = trl.Parser.Type == trl.Connection.SchemaTrl.Parser.Type;
			if (folder == null)
			{
				folder = manager.GetSettingsFolder();
			}
			if (path == null)
			{
				path = System.IO.Path.Combine(manager.GetSettingsPath(), logFile);
			}

			if (!string.IsNullOrEmpty(folder) && !string.IsNullOrEmpty (path) &&
			    manager.GetRevision (folder, path, path, null).Success)
			{
				string line;
				string tCheck = trl.Parser.Path;
				string nCheck = isSchema ? Toad.Trl.TrlParser.Encode(trl.Name) : null;
				try
				{
					// The whole file is read into memory before the StreamWriter truncates it, so
					// rows are filtered from the in-memory copy.
					line = System.IO.File.ReadAllText (path);
					if (!string.IsNullOrEmpty (line))
					{
						new System.IO.FileInfo(path).IsReadOnly = false;
						using (System.IO.StreamWriter writer = new System.IO.StreamWriter (path, false))
						{
							int index = 0, last = 0;
							short fieldCount = 0;
							// Tabs are counted rather than lines. Once FieldCount_OLD - 1 tabs
							// have passed, the row runs to the next '\n' or to the end of the
							// text, so line breaks inside earlier fields stay within one row. Text
							// after the last complete row is not written back.
							while ((index = line.IndexOf ('\t', index)) != -1)
							{
								fieldCount++;
								index++;
								if (fieldCount >= LogEntry.FieldCount_OLD - 1)
								{
									fieldCount = 0;
									int nl = line.IndexOf ('\n', index);
									if (nl == -1)
									{
										nl = line.Length;
									}
									string row = line.Substring(last, (index = nl) - last);
									last = index = index + 1;
									string[] fields = row.Split('\t');
									// Example: the first field "/x/s/t" splits into "", "x", "s",
									// "t", so tPath is "s".
									string[] tFields = fields.Length > 0 == true ? fields[0].Split('/') : null;
									string tPath = tFields.Length > 2 == true ? tFields[2] : null;
									// For a schema, every non-blank row is kept except those whose
									// third path segment equals the encoded schema name. For any
									// other object, every non-blank row is kept
									// except those whose first field equals this object's path.
									if ((row.Trim () != string.Empty && !isSchema && fields[0] != tCheck) || (row.Trim () != string.Empty && isSchema && tPath != nCheck)) //keep everything in log except what has been deleted
									{
										writer.WriteLine (row.TrimEnd ('\r', '\n'));
									}
								}
							}
						}
						changed = true;
					}
				} catch (System.IO.IOException)
				{ }//do nothing, it will get trimmed at some point by somebody
			}
		}

		/// <summary>
		/// Parses the script's host/port string as a path; a script counts as server-level when
		/// that path has no schema.
		/// </summary>
		private static bool IsScriptInServer( Toad.Trl.ITrl trl )
		{
			string hostport = trl.Parser.HostPort;
			if( string.IsNullOrEmpty( hostport ) ) return false;
			Toad.Trl.TrlParser parser = new Toad.Trl.TrlParser(hostport);
			return parser.Schema == null;
		}


		/// <summary>
		/// Locks first if needed, which may prompt the user or throw. A log of 1825361100 bytes or
		/// more is trimmed before the append. The object initializer clears the read-only flag
		/// before Length is read. IOExceptions are swallowed, and changed is then left unset.
		/// </summary>
		internal void AddLogEntry( LogEntry entry )
		{
			if( !IsLocked ) LockLogFile( null );
			try
			{
				if( (new System.IO.FileInfo(path) { IsReadOnly = false }).Length >= 1825361100L )
				{
					TrimLog( path );
				}

				System.IO.File.AppendAllText( path, entry.ToString() +
						System.Environment.NewLine );
				changed = true;
			}
			catch( System.IO.IOException )
			{ }//do nothing, it will get trimmed at some point by somebody
		}

		/// <summary>
		/// Returns the newest entries first, at most count of them, or all when count is -1.
		/// </summary>
		internal System.Collections.Generic.List<LogEntry> GetLogEntries( int count )
		{
			System.Collections.Generic.List<LogEntry> entries = new System.Collections.Generic.List<LogEntry>();
			if (folder == null)
			{
				folder = manager.GetSettingsFolder();
			}
			if (path == null)
			{
				path = System.IO.Path.Combine(manager.GetSettingsPath(), logFile);
			}

			if (!string.IsNullOrEmpty (folder) == true && !string.IsNullOrEmpty (path) == true && manager.GetRevision (folder, path, path, null).Success)
			{
				System.Collections.Generic.List<System.Exception> exceptions = new System.Collections.Generic.List<System.Exception>();
				try
				{
					new System.IO.FileInfo(path).IsReadOnly = false;
					string[] lines = System.IO.File.ReadAllLines (path);
					// Walks backwards. A line with fewer than FieldCount_OLD - 1 fields is joined
					// to the lines before it until the entry has enough fields. ReadAllLines has
					// removed the line breaks, so the pieces are joined directly.
					for (int i = lines.Length - 1; i >= 0; i--)
					{
						string entry = lines [i];
						while (entry.Split ('\t').Length < LogEntry.FieldCount_OLD - 1)
						{
							i--;
							entry = lines [i] + entry;
						}
						entries.Add (LogEntry.Parse(entry));
						if (count != -1 && entries.Count >= count)
						{
							break;
						}
					}
				} catch (System.IO.IOException)
				{ }//do nothing

				if (exceptions.Count > 0)
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					foreach (System.Exception e in exceptions)
					{
						builder.AppendLine (e.Message);
					}
					Notification.NotificationManager.Exception(this, new Quest.VersionControl.Common.VersionControlException(builder.ToString()));
				}
			}

			// With count 0, the loop has already added one entry before breaking, and this removes
			// it, giving an empty list.
			if (count != -1 && entries.Count > count)
			{
				entries.RemoveRange (0, entries.Count - count);
			}

			return entries;
		}
		/// <summary>
		/// Returns every parsed entry whose text starts with the path and folder joined by a tab,
		/// in file order. If reading fails, the file is treated as empty.
		/// </summary>
		internal System.Collections.Generic.List<LogEntry> FindLogEntries(string trlPath, string trlFolder)
		{
			System.Collections.Generic.List<LogEntry> entries = new System.Collections.Generic.List<LogEntry> ();
			if (folder == null)
			{
				folder = manager.GetSettingsFolder ();
			}
			if (path == null)
			{
				path = System.IO.Path.Combine (manager.GetSettingsPath (), logFile);
			}

			if (!string.IsNullOrEmpty (folder) == true && !string.IsNullOrEmpty (path) == true && manager.GetRevision (folder, path, path, null).Success)
			{
				string[] lines = null;
				try
				{
					new System.IO.FileInfo(path).IsReadOnly = false;
					lines = System.IO.File.ReadAllLines (path);
				} catch (System.IO.IOException)
				{ }//do nothing

				System.Text.StringBuilder entry = new System.Text.StringBuilder(150);
				System.Collections.Generic.List<string> exceptions = new System.Collections.Generic.List<string>();
				string check = trlPath + "\t" + trlFolder;
				// Lines are collected into one buffer, which is dropped while it does not start with
				// the path and folder key, until a line starting with the key parses. A failed parse
				// drops the buffer only once it holds at least
				// FieldCount_OLD fields.
				foreach (string line in lines ?? new string[0])
				{
					entry.Append (line);
					if (!string.IsNullOrEmpty (line) == true && line.StartsWith (check))
					{
						try
						{
							entries.Add (LogEntry.Parse(entry.ToString()));
							entry.Length = 0;
						} catch
						{
							if (entry.ToString().Split ('\t').Length >= LogEntry.FieldCount_OLD)
							{
								entry.Length = 0;
							}
						}
					}
					else if (!entry.ToString().StartsWith (check))
					{
						entry.Length = 0;
					}
				}
				if (exceptions.Count > 0)
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					foreach (string e in exceptions)
					{
						builder.AppendLine (e);
					}
					Notification.NotificationManager.Exception(this, new Quest.VersionControl.Common.VersionControlException(builder.ToString()));
				}
			}
			return entries;
		}

		/// <summary>
		/// Returns the first match in the file, which is the earliest appended entry for that path,
		/// folder and create checksum. A VersionControlException from parsing is reported through
		/// NotificationManager, and null is returned.
		/// </summary>
		internal LogEntry FindLogEntry(string trlPath, string trlFolder, int crcCreate)
		{
			LogEntry entry = null;
			if (folder == null)
			{
				folder = manager.GetSettingsFolder();
			}
			if (path == null)
			{
				path = System.IO.Path.Combine(manager.GetSettingsPath(), logFile);
			}

			if (!string.IsNullOrEmpty (folder) && !string.IsNullOrEmpty (path) && manager.GetRevision (folder, path, path, null).Success)
			{
				string lines = null;
				try
				{
					new System.IO.FileInfo(path).IsReadOnly = false;
					lines = System.IO.File.ReadAllText (path);
				} catch (System.IO.IOException)
				{ }//do nothing

				if (!string.IsNullOrEmpty (lines))
				{
					string find = trlPath + "\t" + trlFolder + "\t" + crcCreate.ToString() + "\t";
					try
					{
						int index = 0;
						index = lines.IndexOf (find, index);
						entry = LogEntry.Parse(lines, index);
					} catch (Quest.VersionControl.Common.VersionControlException e)
					{
						Notification.NotificationManager.Exception(this, e);
					}
				}
			}
			return entry;
		}

		/// <summary>
		/// Trims only after confirming the repository has a revision of the log file.
		/// </summary>
		internal void TrimLog()
		{
			if (folder == null)
			{
				folder = manager.GetSettingsFolder();
			}
			if (path == null)
			{
				path = System.IO.Path.Combine(manager.GetSettingsPath(), logFile);
			}

			if (!string.IsNullOrEmpty(folder) &&
					!string.IsNullOrEmpty(path) &&
					manager.GetRevision(folder, path, path, null).Success)
			{
				TrimLog(path);
			}
		}

		/// <summary>
		/// Removes, in two passes, every entry whose path and folder key has some entry with "0" in
		/// its third field. That is the field FindLogEntry matches against crcCreate. The matching
		/// entries are removed, including the "0" entries themselves.
		/// </summary>
		internal void TrimLog(string fullFileName)
		{
			try
			{
				new System.IO.FileInfo(path).IsReadOnly = false;
				System.Text.StringBuilder entry = new System.Text.StringBuilder();
				System.Collections.Hashtable creates = new System.Collections.Hashtable(10000);
				using (System.IO.StreamReader reader = new System.IO.StreamReader(fullFileName))
				{
					while (!reader.EndOfStream)
					{
						string line = reader.ReadLine();
						if (!string.IsNullOrEmpty(line))
						{
							entry.Append(line);
							string[] fields = entry.ToString().Split('\t');
							// Non-empty lines are buffered until they hold at least FieldCount
							// fields. Only a buffer with exactly FieldCount fields counts as a
							// record. A buffer that overshoots is discarded, and so is a trailing
							// incomplete one.
							if( fields.Length >= LogEntry.FieldCount )
							{
								if (fields.Length == LogEntry.FieldCount)
								{
									string key = (fields [0] + "\t" + fields [1]);
									if (fields[2] == "0")
									{
										// The indexer is used so that two matching rows for the
										// same path and folder mark the key only once.
										creates[key] = true;
									}
								}
								entry.Length = 0;
							}
						}
					}
				}

				// With no keys found, the file is left untouched, but changed is still set below.
				if (creates.Count > 0)
				{
					//now kick out all the extra entries
					string temp = System.IO.Path.GetTempFileName();
					// The file is copied to a temporary file and read from there, because the
					// writer truncates the original while it is rebuilt.
					System.IO.File.Copy(fullFileName, temp, true);
					using (System.IO.StreamReader reader = new System.IO.StreamReader(temp))
					{
						using (System.IO.StreamWriter writer = new System.IO.StreamWriter(fullFileName))
						{
							entry.Length = 0;
							while (!reader.EndOfStream)
							{
								string line = reader.ReadLine();
								if (!string.IsNullOrEmpty(line))
								{
									entry.Append(line);
									string[] fields = entry.ToString().Split('\t');
									if( fields.Length >= LogEntry.FieldCount )
									{
										if (fields.Length == LogEntry.FieldCount)
										{
											string key = (fields [0] + "\t" + fields [1]);
											if (!creates.ContainsKey(key))
											{
												writer.WriteLine(entry.ToString().TrimEnd('\r', '\n'));
											}
										}
										entry.Length = 0;
									}
								}
							}
						}
					}
					System.IO.File.Delete(temp);
				}

				changed = true;
			}
			catch (System.IO.IOException)
			{ }//do nothing, it will get trimmed at some point by somebody
		}

		/// <summary>
		/// Compares only the manager's current setting with rSetting, using the == operator of the
		/// setting type.
		/// </summary>
		internal bool HasSameSettings(RepositorySetting rSetting, Quest.VersionControl.Common.IVersionControlProvider provider)
		{
			return manager.Setting == rSetting;
		}
	}
}
