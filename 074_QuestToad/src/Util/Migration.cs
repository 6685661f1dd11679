/*
 * Carries settings, DB2 catalog entries and license keys from an earlier installed edition into
 * the running one. Candidates come from registry keys under SOFTWARE\LorleFen, and each is kept
 * only when a settings folder holding a settings file is found for it. MigrateSettings lets the
 * user pick one, builds a flat list of folder and file copies, and has a modal progress dialog run
 * it one item per callback, sharing the list, step counter and dialog through static fields. After
 * the copy, shortcut names, the share path, SQL Server templates, stored paths and the DB2 catalog
 * are adjusted, and scheduled tasks naming the product are reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Quest.Toad.Db;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Settings;
using System.Diagnostics;
using Quest.Toad.Gui.Dialogs;

namespace Quest.Toad.Util
{
	public static class Migration
	{
		/// <summary>
		/// Module tag for log lines; some calls below pass the literal "MIGRATION" or "Migration"
		/// instead.
		/// </summary>
		private const string LOGMODULE = "MIGRATION";

		#region MigrationItem
		/// <summary>
		/// One unit of copy work: a file copy when IsFile is true, otherwise a folder to create at
		/// Target, with Source kept only for display.
		/// </summary>
		internal sealed class MigrationItem
		{
			public MigrationItem( string source, string target, bool isFile )
			{
				this.source = source;
				this.target = target;
				this.isFile = isFile;
			}

			public override string ToString()
			{
				return string.Format( "{0} -> {1}", this.source, this.target );
			}

			public string Source
			{
				get
				{
					return this.source;
				}
				set
				{
					this.source = value;
				}
			}

			public string Target
			{
				get
				{
					return this.target;
				}
				set
				{
					this.target = value;
				}
			}

			public bool IsFile
			{
				get
				{
					return this.isFile;
				}
				set
				{
					this.isFile = value;
				}
			}

			private string source;
			private string target;
			private bool isFile;

		} //MigrationItem

		#endregion

		#region Events

		#region ProgressDialog

		#region progressDlg_OnUserCancelled
		/// <summary>
		/// Undoes the copy when the user cancels by deleting each listed target that now exists.
		/// Because getMigrationItems only lists targets that were missing beforehand, only files
		/// and folders created by this run can be hit. Folders are deleted non-recursively, so a
		/// folder goes only once it is empty, and the order IterReverse gives decides whether its
		/// copied files are gone first. Every delete error is swallowed so one locked file does not
		/// stop the rest.
		/// </summary>
		static void progressDlg_OnUserCancelled( object sender, EventArgs e )
		{

			foreach( MigrationItem migrationItem in new Quest.Toad.Util.Iterators.IterReverse( migrationItems ) )
			{
				if( migrationItem.IsFile )
				{
					if( File.Exists( migrationItem.Target ) )
					{
						try
						{
							File.Delete( migrationItem.Target );
						}
						catch
						{
						}
					}
				}
				else
				{
					if( Directory.Exists( migrationItem.Target ) )
					{
						try
						{
							Directory.Delete( migrationItem.Target, false );
						}
						catch
						{
						}
					}
				}
			}
		}
		#endregion

		#region progressDlg_OnBeforeProgressUpdate
		/// <summary>
		/// Shows the item at the current step index, which DoStep has not yet processed because
		/// DoStep only advances step after its work. For a file it shows the file name and the name
		/// of its source folder; for a folder, the last segment of the source path. When step has
		/// passed the end of the list, the lines are left as they are.
		/// </summary>
		static void progressDlg_OnBeforeProgressUpdate( object sender, EventArgs e )
		{
			if( step < migrationItems.Count )
			{
				if( migrationItems[ step ].IsFile )
				{
					string fileName = Path.GetFileName( migrationItems[ step ].Source );
					string folder = Path.GetFileName( Path.GetDirectoryName( migrationItems[ step ].Source ) );

					progressDlg.SetLine( Animation.WinProgressDialog.ProgressLines.LineOne, Global.GetString( typeof( Migration ), "Copying file..." ), true );
					progressDlg.SetLine( Animation.WinProgressDialog.ProgressLines.LineTwo, Global.GetString( typeof( Migration ), "'{0}' to '{1}'", fileName, folder ), true );
				}
				else
				{
					string folder = Path.GetFileName( migrationItems[ step ].Source );
					progressDlg.SetLine( Animation.WinProgressDialog.ProgressLines.LineOne, Global.GetString( typeof( Migration ), "Creating folder..." ), true );
					progressDlg.SetLine( Animation.WinProgressDialog.ProgressLines.LineTwo, Global.GetString( typeof( Migration ), "'{0}'", folder ), true );
				}
			}
		}
		#endregion

		#region DoStep
		/// <summary>
		/// Performs the item at step and returns the new step count for the progress callback. A
		/// file copy does not overwrite, so an existing target makes File.Copy throw; such a target
		/// is normally excluded when the list is built. Past the end of the list nothing is done,
		/// yet step still grows, so the returned count keeps rising.
		/// </summary>
		private static UInt32 DoStep()
		{
			if( step < migrationItems.Count )
			{
				MigrationItem migrationItem = ( MigrationItem )migrationItems[ step ];
				if( migrationItem.IsFile )
				{
					File.Copy( migrationItem.Source, migrationItem.Target );
				}
				else
				{
					Directory.CreateDirectory( migrationItem.Target );
				}
			}

			// Advances even past the end, so the returned count goes beyond total.
			step++;

			return ( UInt32 )step;
		}
		#endregion

		#endregion

		#endregion

		#region Methods

		/// <summary>
		/// Static state shared by MigrateSettingsDirectory and the dialog callbacks: total is the
		/// item count, step the index of the next item, migrationItems the work list, and
		/// progressDlg the dialog in use.
		/// </summary>
		private static int total;
		private static int step;
		static List<MigrationItem> migrationItems;
		static Animation.WinProgressDialog progressDlg;

		#region MigrateSettings()

		/// <summary>
		/// Builds a fresh list on each read by probing the registry product keys in a fixed order.
		/// Index 0 is always probed; 2, 1 and -3 are added only when the application is not
		/// freeware. Two analyst product names, each with and without " Trial", are probed only for
		/// a non-freeware analysts edition. processKey decides where each hit lands in the list.
		/// </summary>
		internal static List<MigrationCandidate> Candidates
		{
			get
			{
				List<MigrationCandidate> result = new List<MigrationCandidate>();
				List<int> candidateKeys = new List<int>( 4 );

				candidateKeys.Add( 0 );
				if( !MapValidation.IsAppFreeware() )
				{
					candidateKeys.Add( 2 );
					candidateKeys.Add( 1 );
					candidateKeys.Add( -3 );
				}

				foreach( int keyIndex in candidateKeys )
				{
					string regKeyName = MapValidation.RegistrySubKeyName( keyIndex );
					processKey( regKeyName, result );
				}

				if( MapValidation.IsAnalystsApp() && !MapValidation.IsAnalystFreeware() )
				{
					processKey( "Toad for Data Analysis", result );
					processKey( "Toad for Data Analysis Trial", result );

					processKey( "Toad for Data Analysts", result );
					processKey( "Toad for Data Analysts Trial", result );
				}

				return result;
			}
		}

		/// <summary>
		/// Looks up SOFTWARE\LorleFen\&lt;productName&gt; under HKLM, falling back to HKCU. A key
		/// with no subkeys is one installation whose last path segment names it, and it is appended
		/// with version 1.0. A key with subkeys holds one version per subkey, and each accepted
		/// version is inserted at the front, ahead of entries found earlier. Only entries whose
		/// settings folder contains the settings file are added.
		/// </summary>
		private static void processKey( string productName, List<MigrationCandidate> candidates )
		{
			string key = string.Format( @"SOFTWARE\LorleFen\{0}", productName );
			try
			{
				RegistryKey regKey = Registry.LocalMachine.OpenSubKey( key );
				if( regKey == null )
				{
					regKey = Registry.CurrentUser.OpenSubKey( key );
				}

				// With no subkeys, the INSTALLDIR value sits on the product key itself; errors in
				// this branch are ignored without a log line.
				if( regKey != null && regKey.SubKeyCount == 0 ) //singe candidate
				{
					try
					{
						string installDir = ( string )regKey.GetValue( "INSTALLDIR", null );
						if( installDir != null )
						{
							string settingsDir = settingsDirectory( regKeyShortName( regKey ), installDir );
							string settingFile = Path.Combine( settingsDir, ToadSettings.SettingFileNameOnly );

							if( settingsDir != null && File.Exists( settingFile ) )
							{
								candidates.Add( new MigrationCandidate( regKeyShortName( regKey ), new DatabaseVersion( 1, 0 ), installDir, settingsDir ) );
							}
						}
					}
					catch
					{
					}
				}
				else if( regKey != null ) //multiple versions upgrade
				{
					DatabaseVersion currentVersion = MapValidation.ApplicationShortVersion;
					Quest.Toad.SupportBundle.DebugLogging.Debug( LOGMODULE, "subkey count {0}", regKey.SubKeyCount );
					// Each subkey is tried on its own, so one that throws is logged and skipped
					// while the rest are still checked.
					foreach( string regSubKeyName in regKey.GetSubKeyNames() )
					{
						try
						{
							RegistryKey regSubKey = regKey.OpenSubKey( regSubKeyName );
							Quest.Toad.SupportBundle.DebugLogging.Debug( LOGMODULE, "Opened regSubKey: " + regSubKey.ToString() );
							string installDir = ( string )regSubKey.GetValue( "INSTALLDIR", null );
							if( installDir != null )
							{
								Quest.Toad.SupportBundle.DebugLogging.Debug( LOGMODULE, "Opened INSTALLDIR: " + installDir );
								DatabaseVersion candidateVersion = new DatabaseVersion( regKeyShortName( regSubKey ) );
								Quest.Toad.SupportBundle.DebugLogging.Debug( LOGMODULE, "candidateVersion: " + candidateVersion.ToString() );
								// Accepts a version no newer than the running one and at most one
								// major number behind, as DatabaseVersion compares them. With the
								// running version 6.1: 5.2 passes (6 - 5 = 1), 4.9 fails (6 - 4 =
								// 2), and 6.2 fails because it is newer.
								if( candidateVersion <= currentVersion && ( currentVersion.Major - candidateVersion.Major ) <= 1 ) //fix for EA9 upgrade
								{
									Quest.Toad.SupportBundle.DebugLogging.Debug( LOGMODULE, "earlier version found" );
									string candidateFullName = regKeyShortName( regKey ) + " " + candidateVersion.ToString();
									Quest.Toad.SupportBundle.DebugLogging.Debug( LOGMODULE, "candidateFullName: " + candidateFullName );
									// Skips the entry that matches the running application's full
									// name, so the current installation is never offered as its
									// own source.
									if( candidateFullName != MapValidation.ApplicationFullName )
									{
										string settingsDir = settingsDirectory( candidateFullName, installDir );
										// Analysts editions also try a folder named with "
										// (Read-Only) " between the product name and the version.
										if( settingsDir == null && MapValidation.IsAnalystsApp() )
										{
											settingsDir = settingsDirectory( regKeyShortName( regKey ) + " (Read-Only) " + candidateVersion.ToString(), installDir );
										}

										string settingsFile = Path.Combine( settingsDir, ToadSettings.SettingFileNameOnly );
										Quest.Toad.SupportBundle.DebugLogging.Debug( LOGMODULE, "candidateSettings =  " + settingsFile );
										if( settingsDir != null && File.Exists( settingsFile ) )
										{
											// Front insertion puts later-accepted versions ahead
											// of earlier-accepted ones and of any single-key
											// entries.
											candidates.Insert( 0, new MigrationCandidate( regKeyShortName( regKey ), candidateVersion, installDir, settingsDir ) );
										}
									}
								}
							}
						}
						catch( Exception e )
						{
							string message = e.Message;
							Quest.Toad.SupportBundle.DebugLogging.Warning( "MIGRATION", string.Format( "Exception on opening subkey {0} : {1}", regSubKeyName, e.Message ) );
						}
					}
				}
			}
			catch( Exception e )
			{
				Quest.Toad.SupportBundle.DebugLogging.Warning( "MIGRATION", string.Format( "Exception  on opening key {0} :{1}", key, e.Message ) );
			}
		}

		private static string regKeyShortName( RegistryKey regKey )
		{
			// Returns the last part of the key path; for "...\LorleFen\Toad for DB2\5.2"
			// this is "5.2".
			int lastBackslashIndex = regKey.Name.LastIndexOf( @"\" );
			if( lastBackslashIndex != -1 )
			{
				return regKey.Name.Substring( lastBackslashIndex + 1 );
			}
			else
			{
				return regKey.Name;
			}
		}

		/// <summary>
		/// Looks in three places in order: roaming AppData\LorleFen\&lt;fullName&gt;, then
		/// the same under local AppData, then the local folder named after the install directory's
		/// last segment. It returns null only when the last place has no settings.xml. The first
		/// two places are accepted as soon as the folder exists, whether or not a settings file is
		/// in it.
		/// </summary>
		private static string settingsDirectory( string fullName, string installDir )
		{
			string settingsDir = Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ) + @"\LorleFen\" + fullName;
			Quest.Toad.SupportBundle.DebugLogging.Debug( "MIGRATION", "settingsDir: " + settingsDir );
			if( !Directory.Exists( settingsDir ) )
			{
				Quest.Toad.SupportBundle.DebugLogging.Debug( "MIGRATION", "settingsDir does not exist " );
				settingsDir = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) + @"\LorleFen\" + fullName;
				Quest.Toad.SupportBundle.DebugLogging.Debug( "MIGRATION", "settingsDir: " + settingsDir );
				if( !Directory.Exists( settingsDir ) )
				{
					Quest.Toad.SupportBundle.DebugLogging.Debug( "MIGRATION", "settingsDir does not exist " );
					// The substring keeps its leading backslash, so "C:\Apps\Toad 6.1" gives
					// "...\LorleFen\" + "\Toad 6.1".
					settingsDir = Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) + @"\LorleFen\" + installDir.Substring( installDir.LastIndexOf( @"\" ) );
					Quest.Toad.SupportBundle.DebugLogging.Debug( "MIGRATION", "settingsDir: " + settingsDir );
					if( !File.Exists( Path.Combine( settingsDir, "settings.xml" ) ) )
					{ //settings file not found in this folder
						settingsDir = null;
					}
				}
			}
			if( settingsDir == null )
			{
				Quest.Toad.SupportBundle.DebugLogging.Debug( "MIGRATION", "settingsDir not found. " );
			}
			return settingsDir;
		}
		/// <summary>
		/// Copies the candidate's settings tree into this version's data folder using a modal
		/// progress dialog, then fixes shortcuts and the share path and reloads the settings and
		/// connections. It returns true only if every step finishes without throwing; exceptions
		/// still reach the caller. 'step' is reset to zero before the dialog starts.
		/// </summary>
		private static bool MigrateSettingsDirectory( MigrationCandidate candidate )
		{
			// result stays false if anything throws; the finally only disposes the dialog, so the
			// exception still reaches the caller.
			bool result = false;
			progressDlg = new Toad.Animation.WinProgressDialog( Global.MainForm.Handle );
			try
			{
				// The list covers the candidate's whole settings tree and targets the same
				// relative paths under this version's data folder.
				migrationItems = getMigrationItems( candidate.SettingsDirectory, Global.ApplicationDataDirectory, candidate );
				total = migrationItems.Count;

				progressDlg.Title = Global.GetString( typeof( Migration ), "Migrating Settings..." );
				progressDlg.CancelMessage = Global.GetString( typeof( Migration ), "Cancelling migration..." );
				progressDlg.Flags = Animation.WinProgressDialog.ProgressFlags.Modal | Animation.WinProgressDialog.ProgressFlags.AutoTime | Animation.WinProgressDialog.ProgressFlags.NoMinimize;
				progressDlg.Animation = Animation.WinProgressDialog.ProgressAnimations.FileCopy;
				progressDlg.Total = ( uint )total;
				step = 0;
				progressDlg.Complete = ( uint )step;
				// The handlers are attached to the new dialog instance made for this call, and it
				// is disposed in the finally.
				progressDlg.UserCancelled += new Animation.WinProgressDialog.UserCancelledHandler( progressDlg_OnUserCancelled );
				progressDlg.BeforeProgressUpdate += new Animation.WinProgressDialog.BeforeProgressUpdateHandler( progressDlg_OnBeforeProgressUpdate );

				Animation.WinProgressDialog.ProgressOperationCallback progressCallback = new Animation.WinProgressDialog.ProgressOperationCallback( DoStep );
				// DoStep is the callback that does the copying; the code after Start relies on the
				// copied files, such as the keyboard and settings files, being in place.
				progressDlg.Start( progressCallback );

				// Reads the binding list from the old folder, but the renames are written into the
				// copies under the new data folder.
				RenameCustomShortcuts( candidate.SettingsDirectory );

				// Rewrites the share root in the copied settings file, before the settings and
				// connection hierarchy are reloaded from the new folder.
				UpdateNetworkSharePath( Path.Combine( candidate.SettingsDirectory, ToadSettings.SettingFileNameOnly ), Path.Combine( Global.ApplicationDataDirectory, ToadSettings.SettingFileNameOnly ) );

				ToadSettings.UnloadSettings();

				ConnectionManager.ConnectionHierarchyStorage.Instance.Load( Global.ConnHierarchy, true );

				result = true;
			}
			finally
			{
				progressDlg.Dispose();
			}
			return result;
		}
		/// <summary>
		/// Renames action names in each keyboard binding file. orgName and newName are paired by
		/// index, so an entry must be added to both lists at the same position, or the wrong new
		/// name is written.
		/// </summary>
		private static void RenameCustomShortcuts( string sourceDir )
		{
			List<string> fileList = new List<string>();
			Shortcuts.Shortcut.LoadAvailableBindings( Path.Combine( sourceDir, @"Keyboard" ), fileList, true );

			List<string> orgName = new List<string>();
			List<string> newName = new List<string>();

			// Update this list as needed to handle maybe renamed action names
			orgName.Add( "Editor.ToadInsight.InvokeFavoritesFolder" );
			newName.Add( "Editor.CodeCompletion.InvokeFavoritesFolder" );
			orgName.Add( "Editor.ToadInsight.InvokeMemberList" );
			newName.Add( "Editor.CodeCompletion.InvokeMemberList" );
			orgName.Add( "Editor.Tools.SqlToEmbeddedSql" );
			newName.Add( "Editor.Tools.AddApplicationCode" );
			orgName.Add( "Editor.Tools.EmbeddedSqlToSql" );
			newName.Add( "Editor.Tools.RemoveApplicationCode" );

			foreach( string file in fileList )
			{
				ExecuteShortcutRename( Path.Combine( sourceDir, @"Keyboard\" + file ), Path.Combine( Global.ApplicationDataDirectory, @"Keyboard\" + file ), orgName, newName );
			}
		}

		/// <summary>
		/// Pairs the source and target files by child position: the Name of source child i is
		/// checked, and a match is written to target child i. This relies on both files listing
		/// their children in the same order. Example: if source child 3 is a Shortcut named
		/// Editor.ToadInsight.InvokeMemberList, target child 3 gets
		/// Editor.CodeCompletion.InvokeMemberList. Both files must exist and the source root must
		/// be Shortcuts; the target is saved only when at least one name changed.
		/// </summary>
		private static void ExecuteShortcutRename( string sourceFile, string targetFile, List<string> oldNames, List<string> newNames )
		{
			if( File.Exists( sourceFile ) && File.Exists( targetFile ) )
			{
				XmlDocument sourceDoc = new XmlDocument();
				sourceDoc.XmlResolver = null;
				sourceDoc.Load( sourceFile );
				XmlElement shortCuts = sourceDoc.DocumentElement;

				XmlDocument targetDoc = new XmlDocument();
				targetDoc.XmlResolver = null;
				targetDoc.Load( targetFile );
				XmlElement targetDocRoot = targetDoc.DocumentElement;

				if( shortCuts.Name == "Shortcuts" )
				{
					Boolean docNeedSave = false;
					for( int i = 0; i < shortCuts.ChildNodes.Count; i++ )
					{
						XmlElement element = shortCuts.ChildNodes[ i ] as XmlElement;
						XmlElement newTargetElement = targetDocRoot.ChildNodes[ i ] as XmlElement;

						if( element != null )
						{
							if( element.Name == "Shortcut" )
							{
								for( int j = 0; j < oldNames.Count; j++ )
								{
									if( element.GetAttribute( "Name" ) == oldNames[ j ] )
									{
										newTargetElement.SetAttribute( "Name", newNames[ j ] );
										docNeedSave = true;
									}
								}
							}

						}
					}
					if( docNeedSave )
					{
						targetDoc.Save( targetFile );
					}
				}
			}
		}

		/// <summary>
		/// When the old settings used the network share for neither OneClick nor connections, the
		/// new settings' share root is set to the user's Documents folder plus "\Shared Toad" and
		/// saved. Any failure, such as an unreadable file, is swallowed and the settings are left
		/// as they were.
		/// </summary>
		private static void UpdateNetworkSharePath( string sourceFile, string targetFile )
		{
			if( File.Exists( sourceFile ) )
			{
				try
				{
					ToadSettings settings = ToadSettings.LoadSettings( sourceFile );

					if( !settings.OneClickUseNetworkShare && !settings.ConnectionUseNetworkShare )
					{ //only need to update in these cases
						if( File.Exists( targetFile ) )
						{
							ToadSettings newSettings = ToadSettings.LoadSettings( targetFile );
							newSettings.NetworkShareRoot = Environment.GetFolderPath( Environment.SpecialFolder.Personal ) + @"\Shared Toad";

							newSettings.SaveSettings();
						}
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Builds the work list for one folder and recurses into its subfolders depth-first. When
		/// the target folder is missing, its create item comes first, so DoStep creates a folder
		/// before copying files into it; the files follow, then each subfolder's items. Files
		/// already present in the target are left out, so existing settings are never overwritten
		/// and DoStep's non-overwriting copy does not meet them.
		/// </summary>
		private static List<MigrationItem> getMigrationItems( string sourceDir, string targetDir, MigrationCandidate candidate )
		{
			List<MigrationItem> migrationItems = new List<MigrationItem>();

			if( !Directory.Exists( targetDir ) )
			{
				migrationItems.Add( new MigrationItem( sourceDir, targetDir, false ) );
			}

			string[] files = Directory.GetFiles( sourceDir );
			foreach( string file in files )
			{
				// The tests use Contains on the full path, so a "Version Control" or log name
				// anywhere in the path counts. Example: Language.SQL.SqlServer.xml is kept,
				// Language.SQL.SqlServer.Custom.xml is dropped, Toad.log is dropped, and Odbc.xml
				// is dropped only on an exact, case-sensitive name match.
				if( !File.Exists( Path.Combine( targetDir, Path.GetFileName( file ) ) ) && //does not exist already
					 !file.Contains( "Action.log" ) && !file.Contains( "ExceptionTrace.log" ) && !file.Contains( "Toad.log" ) && !file.Contains( "features.pck" ) && //not the log files
					 ( !file.Contains( "Version Control" ) || NeedToMigrateVersionControlSettings( candidate ) ) &&//only migrate Version Control Settings if saved in the same formant
					 ( !file.Contains( "Language.SQL.SqlServer" ) || file.Contains( "Language.SQL.SqlServer.xml" ) ) && //only migrate Language.SQL.SqlServer.xml if exists
					 string.Compare( Path.GetFileName( file ), "Odbc.xml", false ) != 0
					 )
				{
					migrationItems.Add( new MigrationItem( file, Path.Combine( targetDir, Path.GetFileName( file ) ), true ) );
				}
			}

			string[] subdirs = Directory.GetDirectories( sourceDir );
			foreach( string subdir in subdirs )
			{
				//Do not migrate the Cache folder
				if( string.Compare( Path.GetFileName( subdir ), "cache", true ) != 0 )
				{
					migrationItems.AddRange( getMigrationItems( subdir, Path.Combine( targetDir, Path.GetFileName( subdir ) ), candidate ) );
				}
			}
			return migrationItems;
		}


		/// <summary>
		/// Version control files are carried over unless the candidate is an SQL Server edition
		/// before 5.8, a DB2 edition before 5.2, or a Studio edition before 6.5; product names are
		/// matched case-insensitively anywhere in the identity. Example: "Toad for DB2" 5.1 gives
		/// false, so its Version Control files are skipped.
		/// </summary>
		private static bool NeedToMigrateVersionControlSettings( MigrationCandidate candidate )
		{
			if( candidate.ProductIdentity.IndexOf( "Toad for SQL Server", StringComparison.InvariantCultureIgnoreCase ) >= 0 &&
				 candidate.Version.CompareTo( new DatabaseVersion( 5, 8 ) ) < 0 )
			{
				return false;
			}
			if( candidate.ProductIdentity.IndexOf( "Toad for DB2", StringComparison.InvariantCultureIgnoreCase ) >= 0 &&
				 candidate.Version.CompareTo( new DatabaseVersion( 5, 2 ) ) < 0 )
			{
				return false;
			}
			if( candidate.ProductIdentity.IndexOf( "Toad Studio", StringComparison.InvariantCultureIgnoreCase ) >= 0 &&
				 candidate.Version.CompareTo( new DatabaseVersion( 6, 5 ) ) < 0 )
			{
				return false;
			}

			return true;
		}
		#endregion

		#region DB2

		/// <summary>
		/// Runs db2cfimp.exe from %DB2PATH%\BIN on the given file, reading standard error and then
		/// standard output to their ends. Success means the tool printed nothing at all: any
		/// output, even an informational line, is returned in message and gives false. A start
		/// failure also gives false, with the exception text as message.
		/// </summary>
		private static Boolean db2ImportCatalog( String name, out String message )
		{
			String messageSuccess = Global.GetString( typeof( Migration ), "Profile import completed.", new Object[] { } );
			message = String.Empty;
			Boolean result = false;

			String db2Path = Path.Combine( Environment.GetEnvironmentVariable( "DB2PATH" ), "BIN" );
			Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", String.Format( "DB2 Path: {0}", db2Path ) );

			try
			{
				System.Diagnostics.Process newProcess = new Process();
				newProcess.StartInfo.FileName = Path.Combine( db2Path, "db2cfimp.exe" );
				Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", "...newProcess.StartInfo.FileName: " + newProcess.StartInfo.FileName );

				newProcess.StartInfo.Arguments = String.Format( "\"{0}\"", name );
				Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", "...newProcess.StartInfo.Arguments: " + newProcess.StartInfo.Arguments );

				newProcess.StartInfo.UseShellExecute = false;
				newProcess.StartInfo.CreateNoWindow = true;
				newProcess.StartInfo.RedirectStandardError = true;
				newProcess.StartInfo.RedirectStandardOutput = true;
				newProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

				newProcess.Start();


				message = newProcess.StandardError.ReadToEnd();
				message += newProcess.StandardOutput.ReadToEnd();
				newProcess.WaitForExit();
				Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", "...result: " + message );

				if( message.Length == 0 )
				{
					message = messageSuccess;
					result = true;
				}
			}
			catch( Exception ex )
			{
				message = ex.Message;
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Reads the install folder of a named DB2 copy from HKLM and appends BIN. When the key is
		/// missing, the result is just the relative "BIN".
		/// </summary>
		private static String getDb2Path( String name )
		{
			String result = String.Empty;

			String regKeyPath = String.Format( @"SOFTWARE\IBM\DB2\InstalledCopies\{0}", name );
			RegistryKey regkey = Registry.LocalMachine.OpenSubKey( regKeyPath );
			if( regkey != null )
			{
				result = ( String )regkey.GetValue( "DB2 Path Name" );
			}
			return Path.Combine( result, "BIN" );
		}

		/// <summary>
		/// Exports the named DB2 copy's catalog into a new temp file with the MAINTAIN option,
		/// using db2cfexp.exe from that copy's BIN folder. fileName is set before any check, so it
		/// names a temp file even on failure. As with the import, success means the tool printed no
		/// output.
		/// </summary>
		private static Boolean db2ExportCatalog( String name, out String fileName, out String message )
		{
			String messageSuccess = Global.GetString( typeof( Migration ), "Profile export completed.", new Object[] { } );
			message = String.Empty;
			fileName = System.IO.Path.GetTempFileName();
			Boolean result = false;

			String db2Path = getDb2Path( name );
			if( String.IsNullOrEmpty( db2Path ) || !Directory.Exists( db2Path ) )
			{
				message = "Unable to find DB2 path for exporting.";
				return false;
			}

			Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", String.Format( "DB2 Path: {0}", db2Path ) );
			try
			{
				System.Diagnostics.Process newProcess = new Process();
				newProcess.StartInfo.FileName = Path.Combine( db2Path, "db2cfexp.exe" );
				Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", "...newProcess.StartInfo.FileName: " + newProcess.StartInfo.FileName );

				newProcess.StartInfo.Arguments = String.Format( "\"{0}\" {1}", fileName, "MAINTAIN" );
				Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", "...newProcess.StartInfo.Arguments: " + newProcess.StartInfo.Arguments );

				newProcess.StartInfo.UseShellExecute = false;
				newProcess.StartInfo.CreateNoWindow = true;
				newProcess.StartInfo.RedirectStandardError = true;
				newProcess.StartInfo.RedirectStandardOutput = true;
				newProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

				newProcess.Start();

				message = newProcess.StandardError.ReadToEnd();
				message += newProcess.StandardOutput.ReadToEnd();
				newProcess.WaitForExit();
				Quest.Toad.SupportBundle.DebugLogging.Debug( "Migration", "...result: " + message );

				if( message.Length == 0 )
				{
					message = messageSuccess;
					result = true;
				}
			}
			catch( Exception ex )
			{
				message = ex.Message;
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Runs only when the connection tree has a DB2 group with children. If the registry
		/// records which DB2 copy the old version used, that copy's catalog is exported and
		/// re-imported; otherwise a previously saved toadcatexport file for a derived copy name is
		/// imported. Every failure shows a message asking the user to handle the catalog by hand,
		/// and none of them throws.
		/// </summary>
		private static void PostMigrationDb2( MigrationCandidate candidate )
		{
			if( !ConnectionsContainsDb2() )
			{
				return;
			}

			String db2CopyName = Db2CopyNameRegistry( candidate );
			if( !String.IsNullOrEmpty( db2CopyName ) )
			{
				String exportFileName = String.Empty;
				String message = String.Empty;
				Boolean corrupt = false;

				if( !db2ExportCatalog( db2CopyName, out exportFileName, out message ) )
				{
					corrupt = true;
				}
				else if( !db2ImportCatalog( exportFileName, out message ) )
				{
					corrupt = true;
				}

				if( corrupt )
				{
					ConfirmationForm.Show( Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Information
						 , Global.GetString( typeof( Migration ), "Error processing DB2 Catalog" )
						 , Global.GetString( typeof( Migration ), String.Format( "Error processing previous DB2 Catalog: {0}\n\n{1}", message, "Please process manually before connecting to DB2 connections." ) )
						  );
				}
			}
			else
			{
				db2CopyName = Db2CopyNameLookup( candidate );
				String exportFileName = Path.Combine( System.Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ), String.Format( @"IBM\DB2\{0}\{1}", db2CopyName, @"toadcatexport" ) );
				String message = String.Empty;

				if( File.Exists( exportFileName ) )
				{
					if( !db2ImportCatalog( exportFileName, out message ) )
					{
						ConfirmationForm.Show( Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Information
							 , Global.GetString( typeof( Migration ), "Error processing DB2 Catalog" )
							 , Global.GetString( typeof( Migration ), String.Format( "Error processing previous DB2 Catalog: {0}\n\n{1}", message, "Please process manually before connecting to DB2 connections." ) )
							  );
					}
				}
				else
				{
					ConfirmationForm.Show( Confirmations.Generic, ConfirmationButtons.OK, SystemIcons.Information
						 , Global.GetString( typeof( Migration ), "Error processing DB2 Catalog" )
						 , Global.GetString( typeof( Migration ), String.Format( "Previous DB2 catalog entry not found. Please import manually." ) )
						  );
				}
			}
		}

		/// <summary>
		/// Derives a DB2 copy name as prefix, suffix, then major and minor digits. The analyst
		/// title is checked first. Example: "Toad for DB2 Trial" 5.2 gives "Toad" + "T" + "52" =
		/// "ToadT52", and an analyst beta 3.0 gives "TA" + "BETA" + "30". An identity matching
		/// neither product gives an empty string.
		/// </summary>
		private static String Db2CopyNameLookup( MigrationCandidate candidate )
		{
			String packagePrefix = String.Empty;
			String packageSuffix = String.Empty;
			String productVersion = String.Empty;

			if( candidate.ProductIdentity.Contains( MapValidation.AnalystAppTitle() ) )
			{
				packagePrefix = "TA";

				if( candidate.ProductIdentity.Contains( "Trial" ) )
				{
					packageSuffix = "EVAL";
				}
				else if( candidate.ProductIdentity.Contains( "Beta" ) )
				{
					packageSuffix = "BETA";
				}
				else
				{
					packageSuffix = "COM";
				}
			}
			else if( candidate.ProductIdentity.Contains( "Toad for DB2" ) )
			{
				packagePrefix = "Toad";

				if( candidate.ProductIdentity.Contains( "Trial" ) )
				{
					packageSuffix = "T";
				}
				else if( candidate.ProductIdentity.Contains( "Freeware" ) )
				{
					packageSuffix = "F";
				}
				else if( candidate.ProductIdentity.Contains( "Beta" ) )
				{
					packageSuffix = "B";
				}
				else
				{
					packageSuffix = "C";
				}
			}

			if( !String.IsNullOrEmpty( packagePrefix ) && !String.IsNullOrEmpty( packageSuffix ) )
			{
				productVersion = String.Format( "{0}{1}", candidate.Version.Major, candidate.Version.Minor );
				return String.Format( "{0}{1}{2}", packagePrefix, packageSuffix, productVersion );
			}
			return String.Empty;
		}

		/// <summary>
		/// Reads DB2COPY from the candidate's version key, first under HKLM and then under HKCU.
		/// The result is empty when no key is found, and null when the key exists but lacks the
		/// value; the caller checks for both.
		/// </summary>
		private static String Db2CopyNameRegistry( MigrationCandidate candidate )
		{
			String result = String.Empty;
			String regKeyPath = String.Format( @"SOFTWARE\LorleFen\{0}\{1}", candidate.ProductIdentity.Trim(), candidate.Version );
			RegistryKey regkey = Registry.LocalMachine.OpenSubKey( regKeyPath );

			if( regkey == null )
			{
				regkey = Registry.CurrentUser.OpenSubKey( regKeyPath );
			}
			if( regkey != null )
			{
				result = ( String )regkey.GetValue( "DB2COPY" );
			}

			return result;
		}

		/// <summary>
		/// Only top-level groups are checked, and the group must be named exactly "DB2".
		/// </summary>
		private static Boolean ConnectionsContainsDb2()
		{
			foreach( ConnectionManager.ConnListNode connectionGroup in ConnectionManager.ConnectionHierarchy.Instance.Root )
			{
				if( connectionGroup.Name == "DB2" && connectionGroup.ChildCount > 0 )
				{ //db2 connection found
					return true;
				}
			}
			return false;
		}

		#endregion

		#region Post Migration SqlServer

		private static void PostMigrationSqlServer()
		{
			MergeSqlServerAutoReplaceTemplates();
		}

		/// <summary>
		/// Merges every SqlServer code template file in the copied folder into one Auto-replace
		/// merge file, keeping the first template found for each title. Each source file is deleted
		/// once the merge file is saved; an older merge file is read too and then rewritten.
		/// </summary>
		private static void MergeSqlServerAutoReplaceTemplates()
		{
			String sourceDir = Path.Combine( Global.ApplicationDataDirectory, @"Templates\CodeTemplates\" );
			String document = Path.Combine( sourceDir, "CodeTemplate.SQL.SqlServer.merge.xml" );
			String name = "SQL (SQLServer)";

			if( Directory.Exists( sourceDir ) )
			{
				// The pattern also matches the merge file itself, which is how an earlier merge is
				// read back in before it is rewritten.
				String[] files = System.IO.Directory.GetFiles( sourceDir, "*CodeTemplate.SQL.SqlServer*" );
				if( files.Length > 0 )
				{
					XmlDocument doc = new XmlDocument();

					XmlElement root = doc.CreateElement( "CodeTemplate" );
					XmlDeclaration dec = doc.CreateXmlDeclaration( "1.0", "utf-8", null );
					doc.InsertBefore( dec, doc.DocumentElement );
					doc.AppendChild( root );

					XmlAttribute guid = doc.CreateAttribute( "Guid" );
					guid.Value = "";
					XmlAttribute key = doc.CreateAttribute( "Key" );
					key.Value = name;
					root.Attributes.Append( key );
					root.Attributes.Append( guid );

					XmlNode templates = doc.CreateNode( XmlNodeType.Element, "Templates", "" );
					List<String> allName = new List<String>();
					XmlAttribute category = doc.CreateAttribute( "Category" );
					category.Value = "Auto-replace";
					templates.Attributes.Append( category );
					// The same Guid attribute object is appended to the root, to the Templates
					// element and to each template.
					templates.Attributes.Append( guid );
					root.AppendChild( templates );


					foreach( var file in files )
					{
						XmlDocument docLoad = new XmlDocument();
						docLoad.XmlResolver = null;
						docLoad.Load( file );
						XmlNode node = null;

						// Files rooted at CodeTemplate keep their templates under the first child;
						// in any other file, the root's own children are the templates.
						if( docLoad.DocumentElement.Name == "CodeTemplate" )
						{
							node = docLoad.DocumentElement.FirstChild;
						}
						else
						{
							node = docLoad.DocumentElement;
						}

						foreach( XmlNode nodeLoad in node.ChildNodes )
						{
							XmlNode template = doc.CreateNode( XmlNodeType.Element, "Template", "" );
							XmlAttribute title = doc.CreateAttribute( "Title" );
							// Each template child must have a Title attribute. A title seen in an
							// earlier file wins, so the file order from GetFiles decides which
							// text is kept for a duplicate title.
							title.Value = nodeLoad.Attributes[ "Title" ].Value;
							if( !allName.Contains( title.Value ) )
							{
								allName.Add( title.Value );
								template.Attributes.Append( title );
								template.Attributes.Append( guid );
								template.InnerText = nodeLoad.InnerText;
								templates.AppendChild( template );
							}
						}

					}
					// Sources are deleted only after the save succeeds, so a failed save leaves
					// every original file in place.
					doc.Save( document );
					foreach( var file in files )
					{
						if( string.Compare( Path.GetFileName( file ), Path.GetFileName( document ), true ) != 0 )
						{
							System.IO.File.Delete( file );
						}
					}
				}
			}
		}

		#endregion

		#region Post Migration Initialization

		/// <summary>
		/// Rebases stored paths that point into the old settings folder and replaces the project
		/// manager file. It also moves canned report templates, re-initialises SQL, and reloads the
		/// session when the candidate's major version is 2 or more. Each migration facility
		/// registered under Module/Migration then gets the candidate. It returns true whenever it
		/// finishes; exceptions propagate to MigrateSettings.
		/// </summary>
		private static Boolean PostMigrationInitialization( MigrationCandidate candidate )
		{
			if( PathToCandidateSettingsFolder( Global.Settings.NetworkShareRoot, candidate ) )
			{
				Global.Settings.NetworkShareRoot = ConvertPathToSettingsFolder( Global.Settings.NetworkShareRoot, candidate );
			}

			if( PathToCandidateSettingsFolder( Editor.EditorSettings.Instance.SnippetsDirectory, candidate ) )
			{
				Editor.EditorSettings.Instance.SnippetsDirectory = ConvertPathToSettingsFolder( Editor.EditorSettings.Instance.SnippetsDirectory, candidate );
			}

			if( PathToCandidateSettingsFolder( ImportExport.ImportExportSettings.Instance.FileFolder, candidate ) )
			{
				ImportExport.ImportExportSettings.Instance.FileFolder = ConvertPathToSettingsFolder( ImportExport.ImportExportSettings.Instance.FileFolder, candidate );
			}

			// If the project manager file lived in the old folder, it is dropped as the current
			// and recent file, and the old ProjectManager.tpf is copied over the new one.
			if( PathToCandidateSettingsFolder( ProjectManager.ProjectManagerSettings.Instance.PreviousXmlSettingsPath, candidate ) )
			{
				String sourceFile = Path.Combine( candidate.SettingsDirectory, @"ModuleSettings\ProjectManager.tpf" );
				if( ProjectManager.ProjectManagerSettings.Instance.CurrentPMFile == ProjectManager.ProjectManagerSettings.Instance.PreviousXmlSettingsPath )
				{
					ProjectManager.ProjectManagerSettings.Instance.CurrentPMFile = ProjectManager.ProjectManagerSettings.Instance.DefaultPMFile;
				}
				for( Int32 i = 0 ; i < ProjectManager.ProjectManagerSettings.Instance.RecentProjectFiles.Count ; i++ )
				{
					if( ProjectManager.ProjectManagerSettings.Instance.RecentProjectFiles[ i ].ToString() == ProjectManager.ProjectManagerSettings.Instance.PreviousXmlSettingsPath )
					{
						ProjectManager.ProjectManagerSettings.Instance.RecentProjectFiles.RemoveAt( i );
					}
				}

				if( File.Exists( sourceFile ) )
				{
					String targetFile = Path.Combine( Global.ApplicationDataDirectory, @"ModuleSettings\ProjectManager.tpf" );
					File.Copy( sourceFile, targetFile, true );
					UpdateProjectManagerFilePathLocations( targetFile );
				}
			}

			// Migrate canned report template files to the new folder.
			String cannedReportSource = Path.Combine( Global.ApplicationDirectory, @"Templates\Reports" );
			if( Directory.Exists( cannedReportSource ) )
			{
				ActionManagement.ActionEntry act = ActionManagement.ActionManager.GetActionByName( "CannedReports.ShowCannedReports" );
				if( act != null )
				{
					Type actionType = act.Invoker.ActionType;
					// The static MigrateCannedReports(String) method is looked up by reflection on
					// the action's type and given the installed Templates\Reports folder.
					System.Reflection.MethodInfo mi = actionType.GetMethod( "MigrateCannedReports", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.ExactBinding | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.FlattenHierarchy, null, new Type[] { typeof( String ) }, null );
					mi.Invoke( null, new Object[] { cannedReportSource } );
				}
			}

			Db.Sql.Init();

			if( candidate.Version.Major >= 2 )
			{
				Global.MainForm.LoadSession( Global.Settings.CurrentSession );
			}

			foreach( Facility f in FacilityFactory.GetFacilities( "Module/Migration" ) )
			{
				MigrationFacility migrationFacility = ( MigrationFacility )f.Instance;
				migrationFacility.PerformMigration( candidate );
			}

			return true;
		}

		/// <summary>
		/// In a top-level folder item captioned "Sample Project", every File item two levels down
		/// whose path contains \Plugins\Odbc\Sample Database is made relative to the application
		/// folder. Example: C:\Old\Toad\Plugins\Odbc\Sample Database\a.db becomes
		/// %ApplicationDirectory%\Plugins\Odbc\Sample Database\a.db. Errors on one item are
		/// skipped, and the file is always saved.
		/// </summary>
		private static void UpdateProjectManagerFilePathLocations( String sourceFile )
		{
			XmlDocument sourceDoc = new XmlDocument();
			sourceDoc.XmlResolver = null;
			sourceDoc.Load( sourceFile );
			XmlElement targetRoot = sourceDoc.DocumentElement;

			XmlNodeList nodes = targetRoot.SelectNodes( "Item" );

			foreach( XmlElement projectNode in nodes )
			{
				try
				{
					if( projectNode.HasAttribute( "Type" ) && projectNode.HasAttribute( "Caption" ) &&
						 projectNode.Attributes[ "Type" ].Value.Equals( "Folder" ) && projectNode.Attributes[ "Caption" ].Value.Equals( "Sample Project" ) )
					{

						XmlNodeList dbNodes = projectNode.SelectNodes( "Item/Item" );
						foreach( XmlElement connectionNodes in dbNodes )
						{
							if( connectionNodes.HasAttribute( "Type" ) && connectionNodes.HasAttribute( "Value" ) && connectionNodes.Attributes[ "Type" ].Value.Equals( "File" ) )
							{
								String sourceVal = connectionNodes.Attributes[ "Value" ].Value;
								int pluginPos = connectionNodes.Attributes[ "Value" ].Value.IndexOf( @"\Plugins\Odbc\Sample Database" );
								if( pluginPos >= 0 )
								{
									connectionNodes.Attributes[ "Value" ].Value = @"%ApplicationDirectory%" + sourceVal.Substring( pluginPos );
								}
							}
						}
					}
				}
				catch
				{
				}
			}
			sourceDoc.Save( sourceFile );
		}

		private static Boolean PathToCandidateSettingsFolder( String path, MigrationCandidate candidate )
		{
			// A case-insensitive prefix test on the plain string; a null path throws.
			return path.StartsWith( candidate.SettingsDirectory, StringComparison.InvariantCultureIgnoreCase );
		}

		/// <summary>
		/// Expects a path that passed PathToCandidateSettingsFolder. The leading backslash is
		/// removed because Path.Combine would treat "\Snippets" as rooted and drop the data folder.
		/// Example: with settings folder C:\Old, C:\Old\Snippets becomes &lt;data
		/// folder&gt;\Snippets.
		/// </summary>
		private static String ConvertPathToSettingsFolder( String path, MigrationCandidate candidate )
		{
			String relativePath = path.Substring( candidate.SettingsDirectory.Length );
			if( relativePath.StartsWith( @"\" ) )
			{
				relativePath = relativePath.Substring( 1 );
			}
			return Path.Combine( Global.ApplicationDataDirectory, relativePath );
		}

		#endregion

		#region CheckScheduledTasks

		/// <summary>
		/// Collects scheduled tasks whose application path contains the product's short name and
		/// lists them in one message; each opened task is closed before the next. Any error drops
		/// the whole check without a message.
		/// </summary>
		private static void CheckScheduledTasks()
		{
			try
			{
				ScheduledTasks tasks = new ScheduledTasks();
				String[] taskNames = tasks.GetTaskNames();
				System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
				foreach( String taskName in taskNames )
				{
					Task task = tasks.OpenTask( taskName );
					if( task.ApplicationName.Contains( MapValidation.ApplicationShortName ) )
					{
						strBuilder.AppendLine( task.Name );
					}
					task.Close();
				}
				if( strBuilder.Length > 0 )
				{
					strBuilder.Insert( 0, Global.GetString( typeof( Migration ), "The following scheduled tasks are using older versions of {0}. \r\nTo run these tasks with this version of {0} please edit the application path using the Job Manager or Windows Task Scheduler:\r\n\r\n", MapValidation.ApplicationShortName ) );
					ConfirmationForm.Show( ConfirmationButtons.OK, System.Drawing.SystemIcons.Information, Global.GetString( typeof( Migration ), "Automation Scripts" ), strBuilder.ToString() );
				}
			}
			catch
			{
				//EAT ALL EXCEPTIONS!
			}
		}

		#endregion

		#endregion

		#region MigrateSettings()

		/// <summary>
		/// Entry point for settings migration; it returns true only when the user picked a
		/// candidate and its folder copy finished. The SQL Server template merge runs before the
		/// path and facility steps, and the DB2 catalog step runs after them. Whatever happens with
		/// candidates, the scheduled task check runs and SettingsMigrationPresented is set, unless
		/// an exception escapes from the copy or the post steps.
		/// </summary>
		public static Boolean MigrateSettings()
		{
			Boolean result = false;

			// Read once: each read of Candidates rescans the registry and the disk.
			List<MigrationCandidate> candidates = Candidates;
			if( candidates.Count > 0 )
			{
				using( MigrationSelectionForm migrationSelectionFrm = new MigrationSelectionForm( candidates ) )
				{
					if( migrationSelectionFrm.ShowDialog( Global.MainForm ) == DialogResult.OK )
					{
						MigrationCandidate selectedCandidate = ( MigrationCandidate )migrationSelectionFrm.SelectedItem;

						if( MigrateSettingsDirectory( selectedCandidate ) )
						{
							if( MapValidation.IsSqlServerApp() || MapValidation.IsAnalystsApp() )
							{
								PostMigrationSqlServer();
							}
							PostMigrationInitialization( selectedCandidate );
							PostMigrationDb2( selectedCandidate );

							if( MapValidation.IsAnalystsApp() )
							{
								Help.HelpSystem.ShowTopic( @"Welcome\Whats_New.htm" );
							}
							else if( MapValidation.IsDB2App() )
							{
								Help.HelpSystem.ShowTopic( @"Welcome\Whats_New_DB2.htm" );
							}
							else if( MapValidation.IsSqlServerApp() )
							{
								Help.HelpSystem.ShowTopic( @"Welcome\Whats_New_SQLServer.htm" );
							}

							Notification.NotificationManager.SettingChanged( selectedCandidate );
							result = true;
						}
					}
				}
			}
			CheckScheduledTasks();

			Global.SettingsMigrationPresented = true;
			return result;
		}

		#endregion

		#region LicenseKey

		/// <summary>
		/// Loads license keys from each full-edition candidate, first from its install folder and
		/// then from CommonAppData\LorleFen\&lt;candidate&gt;. Invalid keys are ignored.
		/// </summary>
		public static void GetMigrationLicenseKeys()
		{
			List<MigrationCandidate> candidates = Candidates;

			foreach( MigrationCandidate candidate in candidates )
			{
				// Only full editions are used: identities containing Beta, Freeware or Trial are
				// skipped.
				if( candidate.ProductIdentity.IndexOf( "Beta" ) < 0 &&
					 candidate.ProductIdentity.IndexOf( "Freeware" ) < 0 &&
					 candidate.ProductIdentity.IndexOf( "Trial" ) < 0 &&
					 candidate != null )
				{
					String candidateKey = Path.Combine( candidate.InstallDirectory, "license.key" );
					if( File.Exists( candidateKey ) )
					{
						try
						{
							MapValidation.LoadLicenseKeys( candidateKey );
						}
						catch
						{ //Don't do anything about an invalid key
						}
					}
					try
					{
						String parentdir = Environment.GetFolderPath( System.Environment.SpecialFolder.CommonApplicationData );
						// The folder name comes from the candidate's ToString.
						parentdir += @"\LorleFen\" + candidate.ToString();
						candidateKey = Path.Combine( parentdir, "license.key" );
						if( File.Exists( candidateKey ) )
						{
							MapValidation.LoadLicenseKeys( candidateKey );
						}
					}
					catch
					{ //Don't do anything about an invalid key
					}
				}
			}
		}

		/// <summary>
		/// Copies one license key only when the common key file is missing or empty, choosing the
		/// newest full-edition candidate by Version. It returns true only when a copy and key
		/// reload succeed.
		/// </summary>
		public static Boolean MigrateLicenseKey()
		{ //TDC-2419
			Boolean result = false;
			String licenseKeyTarget = Path.Combine( Global.CommonApplicationDataDirectory, "license.key" );

			FileInfo fileInfo = new FileInfo( licenseKeyTarget );
			// The Exists test must come first, because FileInfo.Length throws for a missing file.
			if( !File.Exists( licenseKeyTarget ) || fileInfo.Length == 0 ) //target doesn't have key, look for source keys
			{
				List<MigrationCandidate> candidates = Candidates;

				MigrationCandidate candidateWithKeyFile = null;
				foreach( MigrationCandidate candidate in candidates )
				{
					if( candidate.ProductIdentity.IndexOf( "Beta" ) < 0 &&
						 candidate.ProductIdentity.IndexOf( "Freeware" ) < 0 &&
						 candidate.ProductIdentity.IndexOf( "Trial" ) < 0 &&
						 ( candidateWithKeyFile == null ||
						 candidate.Version > candidateWithKeyFile.Version ) //TDC-2797
						 )
					{
						candidateWithKeyFile = candidate;
					}
				}

				if( candidateWithKeyFile != null )
				{
					// Sources are tried in order: KeyDirectory, then
					// CommonAppData\LorleFen\<settings folder name>, then the install folder.
					String licenseKeySource = Path.Combine( candidateWithKeyFile.KeyDirectory, "license.key" );
					if( !File.Exists( licenseKeySource ) )
					{
						// Takes the last folder name of the settings path, even with a trailing
						// backslash. Example: ...\LorleFen\Toad 5.2\ gives "Toad 5.2\" because the
						// trimmed copy only sets the start index.
						String settingsFolderName = candidateWithKeyFile.SettingsDirectory.Substring( candidateWithKeyFile.SettingsDirectory.TrimEnd( '\\' ).LastIndexOf( '\\' ) + 1 );
						String parentdir = Environment.GetFolderPath( System.Environment.SpecialFolder.CommonApplicationData );
						parentdir += @"\LorleFen\" + settingsFolderName;
						licenseKeySource = Path.Combine( parentdir, "license.key" );
					}
					if( !File.Exists( licenseKeySource ) )
					{
						licenseKeySource = Path.Combine( candidateWithKeyFile.InstallDirectory, "license.key" );
					}

					if( File.Exists( licenseKeySource ) )
					{
						try
						{
							// Copies without overwrite, so an existing empty target makes this
							// throw and the per-user fallback is used.
							File.Copy( licenseKeySource, licenseKeyTarget );
							MapValidation.ReloadKey();
							result = true;
						}
						catch
						{ //in case of exceptioninthe copy
							// On any copy or reload failure, the key is placed in the per-user
							// data folder instead, and a second failure leaves result false.
							licenseKeyTarget = Path.Combine( Global.ApplicationDataDirectory, "license.key" );
							try
							{
								File.Copy( licenseKeySource, licenseKeyTarget );
								MapValidation.ReloadKey();
								result = true;
							}
							catch
							{
							}
						}
					}
				}
			}
			return result;
		}


		#endregion
	}
}
