/*
 * Static handlers for SQL script palette actions: menu enablement, editing, creating scripts and
 * folders, deleting, and moving SqlScriptTrl and SqlScriptFolderTrl items. These items have a
 * local working copy and a version-control repository copy, reached through VCGetManager. The
 * creation handlers find the parent location with DecodeParent and prompt until a valid name is
 * given. Delete and move touch the local files first, then the repository, and raise DBObjectAlert
 * notifications. CheckNotRoot keeps the root SQL nodes out of edit, delete and drop handling.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using DevExpress.XtraBars;

using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Editor;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Dov;
using Quest.Toad.Notification;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;

using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl.SqlScript
{
	public static class SqlScriptActions
	{
        /// <summary>
        /// Uses only the first selected Trl: the item is enabled only if that Trl is under version
        /// control, and its visibility depends on the action ID, with other IDs keeping their
        /// visibility. Without an action entry or a selected Trl, the item is disabled.
        /// </summary>
        public static void IdleDelegate(BarItem item)
        {
            UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
            if (uiActionEntry != null)
            {
                // Determine the active node.
                var trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
                if (trls != null && trls.Length > 0)
                {
                    ITrl activeTrl = trls[0];
                    ObjectPaletteTabType tabType = ObjectPaletteControl.IsExtraTabTrl(typeof(SqlPaletteTab), activeTrl);
                    bool isVCTab = tabType == ObjectPaletteTabType.VersionControlSchema || tabType == ObjectPaletteTabType.VersionControlServer;

                    item.Enabled = VersionControlInstance.IsControlled(activeTrl);

                    switch (uiActionEntry.InvocationPoint.Action.ActionID)
                    {
                        case "NewFolder":
                        case "CreateScript":
                            // Creation actions are shown on SQL-type nodes that are not scripts
                            // themselves.
                            item.Visibility = (activeTrl.Parser.Type == "SQL" && !(activeTrl is SqlScriptTrl)) ? BarItemVisibility.Always : BarItemVisibility.Never;
                            break;
                        case "EditScript":
                        case "CopyExisting":
                            item.Visibility = (activeTrl is SqlScriptTrl) ? BarItemVisibility.Always : BarItemVisibility.Never;
                            break;
                        case "DropItem":
                            // Dropping is hidden on the version-control schema and server tabs.
                            item.Visibility = isVCTab ? BarItemVisibility.Never : BarItemVisibility.Always;
                            break;
                    }
                    return;
                }
            }
            item.Enabled = false;
        }

		/// <summary>
		/// Opens an editor for each selected script, skipping other Trl types and root nodes.
		/// </summary>
		public static void EditScript (object sender, ITrl[] parentTrls)
		{
			foreach (ITrl trl in parentTrls)
			{
				SqlScriptTrl scriptTrl = trl as SqlScriptTrl;
				if (scriptTrl != null && CheckNotRoot(trl))
				{
					// For a script with no local file, its modification state is first saved
					// through its repository manager, then the editor opens it.
					if (!File.Exists(scriptTrl.GetLocalFilePath()))
					{
						scriptTrl.VCGetManager().SaveScriptModificationState(scriptTrl);
					}
					EditorForm.NewEditorForm(trl);
				}
			}
		}

		public static void NewScript(object sender, ITrl[] parentTrls)
		{
			// Acts only on a single selection. The node is replaced by a folder Trl at the
			// location DecodeParent finds, and no location means no action.
			if (parentTrls.Length != 1) return;
			ITrl trl = parentTrls[0];

			string location = DecodeParent(trl);
			if (location == null) return;
			trl = new SqlScriptFolderTrl(location, trl.Connection);

			string name;
			// Prompts until the name has no slash and no character that is invalid in a file name,
			// so a/b or a?b asks again; cancelling returns null and ends the action.
			do
			{
                name = LineInputForm.Show(ComposeIcon(62, 290), Global.GetString(typeof(SqlScriptActions), "Create new SQL script"), Global.GetString(typeof(SqlScriptActions), "Enter name of new SQL script:"), Global.GetString(typeof(SqlScriptActions), "Untitled"));
				if (name == null) return;
			}
			while (name.Contains("/") || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0); // If name contains path indicator or invalid characters

			SqlScriptTrl newTrl = trl.VCGetManager().CreateScriptFile(trl, name);

			EditorForm.NewEditorForm(newTrl);
		}

		public static void NewFolder(object sender, ITrl[] parentTrls)
		{
			if (parentTrls.Length != 1) return;
			ITrl trl = parentTrls[0];

			string location = DecodeParent(trl);
			if (location == null) return;
			trl = new SqlScriptFolderTrl(location, trl.Connection);

			string name;
			// Folder names are checked against invalid path characters, a narrower set than for
			// file names, so a name such as a?b is accepted here.
			do
			{
                name = LineInputForm.Show(ComposeIcon(62, 36), Global.GetString(typeof(SqlScriptActions), "Create new SQL folder"), Global.GetString(typeof(SqlScriptActions), "Enter name of new SQL script folder:"), Global.GetString(typeof(SqlScriptActions), "Untitled"));
				if (name == null) return;
			}
			while (name.Contains("/") || name.IndexOfAny(Path.GetInvalidPathChars()) >= 0); // If name contains path indicator or invalid characters

			// With no repository manager for the folder, nothing is created.
			RepositoryManager manager = trl.VCGetManager();
			if (manager != null)
				manager.CreateScriptFolder(trl, name);
		}

		public static void DropItem(object sender, ITrl[] trls)
		{
			if (ConfirmationForm.Show(
				ConfirmationButtons.OKCancel,
				SystemIcons.Question,
				Global.GetString(typeof(SqlScriptActions), "Confirm"),
				Global.GetString(typeof(SqlScriptActions), "Are you sure you want to delete this object?"),
				null, null) != DialogResult.OK)
			{
				return;
			}

			// Runs only after the user answers OK to the confirmation.
			DeleteFilesFolders(sender, trls);
		}

		internal static void DeleteFilesFolders(object sender, ITrl[] trls)
		{
			foreach (ITrl trl in trls)
			{
				// Only version-controlled, non-root items are handled, and each one gets its own
				// ActionOptions message.
				if (VersionControlInstance.IsControlled(trl) && CheckNotRoot(trl))
				{
					SqlScriptTrl scriptTrl = trl as SqlScriptTrl;
					SqlScriptFolderTrl folderTrl = trl as SqlScriptFolderTrl;

					ActionOptions options = new ActionOptions(Global.GetString(typeof(RepositoryManager), "Deleted SQL files"));
					if (scriptTrl != null)
					{
						// The local working copy is deleted first; the repository delete runs only
						// if a committed copy exists. The dropped notification is raised for every
						// handled item, even when neither copy existed.
						if (File.Exists(scriptTrl.GetLocalFilePath()))
						{
							File.Delete(scriptTrl.GetLocalFilePath());
						}

						if (File.Exists(scriptTrl.GetRepositoryFilePath()))
						{
							scriptTrl.VCGetManager().Delete(new List<ITrl> { scriptTrl }, options);
						}
					}
					else if (folderTrl != null)
					{
						if (Directory.Exists(folderTrl.GetLocalFolderPath()))
						{
							// Directory.Delete with recursion removes the local folder together
							// with its contents.
							Directory.Delete(folderTrl.GetLocalFolderPath(), true);
						}

						// The folder is removed from the repository only when the repository
						// folder exists.
						if (Directory.Exists(folderTrl.GetRepositoryFolderPath()))
						{
							folderTrl.VCGetManager().Delete(new List<ITrl> { folderTrl }, options);
						}
					}

					NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Dropped);
				}
			}
		}

		/// <summary>
		/// Moves a script or script folder to the new trl's place: its local copy moves there,
		/// a committed one is copied there and deleted from the repository, so the next commit
		/// adds it at the new place.
		/// </summary>
		internal static void RenameItem(ITrl originalTrl, ITrl newTrl)
		{
			// originalTrl must be a script or a folder, and newTrl must be of the same kind; any
			// other pairing fails on the casts or on folderTrl.
			SqlScriptTrl scriptTrl = originalTrl as SqlScriptTrl;
			SqlScriptFolderTrl folderTrl = originalTrl as SqlScriptFolderTrl;
			bool committed;
			if (scriptTrl != null)
			{
				string target = ((SqlScriptTrl)newTrl).GetLocalFilePath();
				// File.Move needs the target's directory, so it is created first.
				Directory.CreateDirectory(Path.GetDirectoryName(target));
				// Whether the item is committed is read before anything moves, and this decides
				// the repository delete below.
				committed = File.Exists(scriptTrl.GetRepositoryFilePath());
				// The local copy is preferred. A committed item without a local copy is copied
				// from the repository; with neither, nothing moves but both notifications still
				// fire.
				if (File.Exists(scriptTrl.GetLocalFilePath()))
					File.Move(scriptTrl.GetLocalFilePath(), target);
				else if (committed)
					File.Copy(scriptTrl.GetRepositoryFilePath(), target);
			}
			else
			{
				string target = ((SqlScriptFolderTrl)newTrl).GetLocalFolderPath();
				committed = Directory.Exists(folderTrl.GetRepositoryFolderPath());
				// Directory.Move needs a target that does not exist yet; CopyFolder creates its
				// target itself.
				if (Directory.Exists(folderTrl.GetLocalFolderPath()))
					Directory.Move(folderTrl.GetLocalFolderPath(), target);
				else if (committed)
					CopyFolder(folderTrl.GetRepositoryFolderPath(), target);
			}
			if (committed)
				originalTrl.VCGetManager().Delete(new List<ITrl> { originalTrl }, new ActionOptions(Global.GetString(typeof(SqlScriptActions), "Moved to {0}", SqlScriptScheme.GetPath(newTrl))));
			NotificationManager.DBObjectAlert(null, originalTrl, ObjectActivity.Dropped);
			NotificationManager.DBObjectAlert(null, newTrl, ObjectActivity.Create, null, null, null);
		}

		/// <summary>
		/// Copies the files, then recurses into each subfolder; File.Copy does not overwrite, so an
		/// existing file at the target throws.
		/// </summary>
		private static void CopyFolder(string source, string target)
		{
			Directory.CreateDirectory(target);
			foreach (string file in Directory.GetFiles(source))
				File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
			foreach (string folder in Directory.GetDirectories(source))
				CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
		}

		internal static bool CheckNotRoot(ITrl trl)
		{
			return trl.Location != "sql:///SQL/"
				&& (trl.Connection == null
				|| ((trl.Location != "sql://" + TrlParser.Encode(trl.Connection.TypeTrl) + "/SQL/") &&
					(trl.Location != "sql://" + TrlParser.Encode(trl.Connection.SchemaTrl + "/" + TrlParser.Encode(trl.Parser.Schema)) + "/SQL/" + TrlParser.Encode(trl.Parser.Schema) + "/")));
		}

		internal static string DecodeParent(ITrl trl)
		{
			ObjectPaletteTabType type = ObjectPaletteControl.IsExtraTabTrl(typeof(SqlPaletteTab), trl);
			switch (type)
			{
                case ObjectPaletteTabType.Global:
                case ObjectPaletteTabType.VersionControlServer:
                    return SqlPaletteTab.CalculateServerParentLocation(trl.Connection);
                case ObjectPaletteTabType.Schema:
                case ObjectPaletteTabType.VersionControlSchema:
					return SqlPaletteTab.CalculateSchemaParentLocation(trl.Connection, trl.Parser.Schema);
                case ObjectPaletteTabType.Server:
					if (trl.Connection == null)
						return null;
					else
						return "sql://" + TrlParser.Encode(trl.Connection.TypeTrl) + "/SQL/";
				default:
					if (trl is SqlScriptTrl || trl is SqlScriptFolderTrl) // Perform actions on folders when the dialog is opened on a script or folder (the right-click menu also has these actions)
						return trl.Location.Substring(0, trl.Location.LastIndexOf('/')+1);
					else
						return null;
			}
		}

        /// <summary>
        /// Looks up the composite of a modifier image drawn over a base image in the global image
        /// list.
        /// </summary>
        private static Image ComposeIcon(int modifierImageIndex, int baseImageIndex)
        {
            return Global.ImageList.Images[CompositeImageManager.CompositeImageIndex(modifierImageIndex, baseImageIndex)];
        }
    }
}
