/*
 * Static handlers for a tree of SQL scripts and folders held in version control. They enable a
 * menu item only when a repository manager exists, and they create, edit, copy, delete and rename
 * scripts and folders. Each change is reported as an Add or Delete activity for an SqlScriptTrl or
 * SqlScriptFolderTrl location, together with a comment XML from ScriptInfo. DecodeParent gives the
 * parent location for new items, and CheckNotRoot keeps root folders from being edited, dropped or
 * renamed. A rename is sent as a Delete at the old location followed by an Add at the new one.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Doe;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Editor;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl;

namespace Quest.Toad.ChangeHistory.SqlScript
{
   public static class SqlScriptActions
   {
      /// <summary>
      /// Enables the item only when its action entry exists, its invocation point supplies at least
      /// one data TRL, and a repository manager is found for the first TRL. Every other path
      /// disables it.
      /// </summary>
      public static void HasRepository(BarItem item)
      {
         UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
         if (entry != null)
         {
            var dataTrls = entry.UIInvocationPoint.GetDataTrls();
            if (dataTrls != null && dataTrls.Length > 0)
            {
               var man = RepositoryManager.GetManager(dataTrls[0], true);
               item.Enabled = man != null;
               return;
            }
         }
         item.Enabled = false;
      }

      public static void EditScript(object sender, ITrl[] parentTrls)
      {
         foreach (var trl in parentTrls)
         {
            var sqlTrl = trl as SqlScriptTrl;
            if (sqlTrl != null && CheckNotRoot(trl))
            {
               // The source is read once before and once after switching to the local copy, and
               // both reads are normalized by PrepTextForCRC. A difference between the two means
               // the local copy has diverged.
               var source1 = RepositoryManager.PrepTextForCRC(sqlTrl.Source);
               // This stays true unless the prompt below is shown and answered No. When the script
               // is not checked out to the user, or the texts match, the local copy is always
               // edited.
               sqlTrl.SourceIsLocalCopy = true;
               var source2 = RepositoryManager.PrepTextForCRC(sqlTrl.Source);

               var man = RepositoryManager.GetManager(sqlTrl, true);
               if (man.IsCheckedOutToMe(sqlTrl, false) && (String.Compare(source1, source2) != 0))
               {
                  var result = ConfirmationForm.Show(ConfirmationButtons.YesNoCancel, "Version Control Script", "Script is checked out and appears to be changed locally.\r\nDo you want to edit the local copy?\r\n");
                  // Cancel leaves the loop, so any remaining selected scripts are not opened
                  // either.
                  if (result == DialogResult.Cancel) break;
                  if (result == DialogResult.Yes)
                     sqlTrl.SourceIsLocalCopy = true;
                  else
                     sqlTrl.SourceIsLocalCopy = false;
               }
               EditorForm.NewEditorForm(trl);

               // The options start as null and are passed by reference into CheckOut. The checkout
               // happens after the editor has been opened.
               Quest.VersionControl.Common.IActionOptions options = null;
               man.CheckOut(new TrlCollection(trl), String.Empty, null, true, ref options);
            }
         }
      }

      public static void NewScript(object sender, ITrl[] parentTrls)
      {
         // Acts only when exactly one parent is selected.
         if (parentTrls.Length == 1)
         {
            var parent = DecodeParent(parentTrls[0]);
            // A null result means the selection is neither a known palette tab nor a script or
            // folder, so nothing is created.
            if (parent == null) return;

            string name;
            // Asks again while the name contains '/', because '/' separates location segments.
            // Cancelling returns null and ends the loop.
            do
            {
               name = LineInputForm.Show(Global.GetString(typeof (SqlScriptActions), "Create new SQL script"), Global.GetString(typeof (SqlScriptActions), "Enter name of new SQL script:"), Global.GetString(typeof (SqlScriptActions), "Untitled"));
            } while (name != null && name.Contains("/"));
            if (name != null)
            {
               // DecodeParent always returns a location ending in '/', so the encoded name becomes
               // the last segment of the new script's location.
               var trl = new SqlScriptTrl(parent + TrlParser.Encode(name), parentTrls[0].Connection);

               var man = RepositoryManager.GetManager(trl, true);
               if (man != null)
               {
                  var exist = man.GetHandledObject(trl);
                  // Only an existing entry that is not deleted blocks creation. A deleted script
                  // at the same location can be added again.
                  if (exist != null && !exist.Deleted)
                  {
                     ConfirmationForm.Show(Global.GetString(typeof (SqlScriptActions), "Script already exists"));
                     return;
                  }

                  var source = Global.GetString(typeof (SqlScriptActions), "-- New SQL script");
                  // The Add is sent synchronously with placeholder source text. The editor is
                  // opened and a checkout requested only after this call returns.
                  RepositoryManager.SynchronousNotification(sender, new DBObjectEventArgs(trl, ObjectActivity.Add, null, source, source, ScriptInfo.CreateCommentXML(null, Global.GetString(typeof (SqlScriptActions), "Created"))));
                  EditorForm.NewEditorForm(trl);

                  Quest.VersionControl.Common.IActionOptions options = null;
                  man.CheckOut(new TrlCollection(trl), String.Empty, null, true, ref options);  
               }
            }
         }
      }

      public static void NewFolder(object sender, ITrl[] parentTrls)
      {
         if (parentTrls.Length == 1)
         {
            var parent = DecodeParent(parentTrls[0]);
            if (parent == null) return;
            
            string name;
            do
            {
               name = LineInputForm.Show(Global.GetString(typeof (SqlScriptActions), "Create new SQL folder"), Global.GetString(typeof (SqlScriptActions), "Enter name of new SQL script folder:"), Global.GetString(typeof (SqlScriptActions), "Untitled"));
            } while (name != null && name.Contains("/"));
            if (name != null)
            {
               // Folder locations end with '/', unlike script locations. DecodeParent and the
               // rename path rely on this difference.
               var trl = new SqlScriptFolderTrl(parent + TrlParser.Encode(name) + "/", parentTrls[0].Connection);

               var man = RepositoryManager.GetManager(trl, true);
               if (man != null)
               {
                  var exist = man.GetHandledObject(trl);
                  if (exist != null && !exist.Deleted)
                  {
                     ConfirmationForm.Show(Global.GetString(typeof (SqlScriptActions), "Folder already exists"));
                     return;
                  }

                  // A folder has no content, so an empty byte array is sent as its data.
                  NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Add, null, new byte[] { }, ScriptInfo.CreateCommentXML(null, Global.GetString(typeof (SqlScriptActions), "Created")));
               }
            }
         }
      }

      public static void DropItem(object sender, ITrl[] parentTrls)
      {
         foreach (var trl in parentTrls)
         {
            var man = RepositoryManager.GetManager(trl, true); 
            if (man != null)
            {
               var sqlTrl = trl as SqlScriptTrl;
               // Only scripts and folders can be dropped. Any other TRL is skipped.
               if (sqlTrl != null || trl is SqlScriptFolderTrl)
               {
                  if (CheckNotRoot(trl))
                  {
                     if (sqlTrl != null)
                     {
                        // The script's RecreateSource is sent as the old content of the Delete.
                        NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Delete, sqlTrl.RecreateSource, null, null, ScriptInfo.CreateCommentXML( null, Global.GetString(typeof(SqlScriptActions), "Deleted")));
                     }
                     else
                     {
                        // Every non-deleted object under the folder gets its own Delete first.
                        // Scripts carry their source, and anything else gets empty content. The
                        // folder itself is deleted last.
                        foreach (var dbo in man.GetHandledObjects(trl))
                        {
                           if (!dbo.Deleted)
                           {
                              sqlTrl = dbo.Trl as SqlScriptTrl;
                              if (sqlTrl != null)
                              {
                                 NotificationManager.DBObjectAlert(sender, sqlTrl, ObjectActivity.Delete, sqlTrl.RecreateSource, null, null, ScriptInfo.CreateCommentXML(null, Global.GetString(typeof(SqlScriptActions), "Deleted")));
                              }
                              else
                              {
                                 NotificationManager.DBObjectAlert(sender, dbo.Trl, ObjectActivity.Delete, new byte[] {}, null, ScriptInfo.CreateCommentXML(null, Global.GetString(typeof(SqlScriptActions), "Deleted")));
                              }
                           }
                        }

                        NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Delete, new byte[] { }, null, ScriptInfo.CreateCommentXML(null, Global.GetString(typeof(SqlScriptActions), "Deleted")));
                     }
                  }
               }
            }
         }
      }

      public static void RenameItem(object sender, ITrl[] trls)
      {
         foreach (var trl in trls)
         {
            var man = RepositoryManager.GetManager(trl, true); 
            if (man != null)
            {
               var sqlTrl = trl as SqlScriptTrl;
               if (sqlTrl != null || trl is SqlScriptFolderTrl)
               {
                  if (CheckNotRoot(trl))
                  {
                     string name;
                     do
                     {
                        name = LineInputForm.Show(Global.GetString(
                                                     typeof (SqlScriptActions), "Rename item"),
                                                  Global.GetString(typeof (SqlScriptActions), "Enter new name of script or folder:"),
                                                  Global.GetString(typeof (SqlScriptActions), trl.Name));
                     } while (name != null && name.Contains("/"));
                     // A cancelled prompt or an unchanged name does nothing.
                     if (name != null && trl.Name != name)
                     {
                        var path = trl.Location;
                        if (path.EndsWith("/"))
                           path = path.Substring(0, path.Length - 1);
                        var p = path.LastIndexOf('/');
                        path = String.Format("{0}/{1}", path.Substring(0, p), TrlParser.Encode(name));
                     
                        if (sqlTrl != null)
                           RenameItem(trl, new SqlScriptTrl(path, trl.Connection));
                        else
                           RenameItem(trl, new SqlScriptFolderTrl(String.Format("{0}/", path), trl.Connection));
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Moves one item to a new location. A script becomes a Delete at the old location and an Add
      /// at the new one, both carrying RecreateSource. A folder is moved one handled object at a
      /// time. The same "Moved from" comment is used for every notification, and the original TRL
      /// is passed as the sender.
      /// </summary>
      public static void RenameItem(ITrl originalTrl, ITrl newTrl)
      {
         var xml = ScriptInfo.CreateCommentXML(null, Global.GetString(typeof (SqlScriptActions), "Moved from {0} to {1}", SqlScriptScheme.GetPath(originalTrl), SqlScriptScheme.GetPath(newTrl)));
         var sqlTrl = originalTrl as SqlScriptTrl;
         if (sqlTrl != null)
         {
            var script = sqlTrl.RecreateSource;
            NotificationManager.DBObjectAlert(originalTrl, originalTrl, ObjectActivity.Delete, script, null, null, xml);
            NotificationManager.DBObjectAlert(originalTrl, newTrl, ObjectActivity.Add, null, script, script, xml);
         }
         else
         {
            var man = RepositoryManager.GetManager(originalTrl, true);
            if (man != null)
            {
               var folder = newTrl.Location;
               foreach (var dbo in man.GetHandledObjects(originalTrl))
               {
                  if (!dbo.Deleted)
                  {
                     var tp = folder + dbo.TrlPath.Substring(originalTrl.Location.Length);
                     if (dbo.Trl is SqlScriptTrl)
                     {
                        // Scripts go through the script branch of this method, so their source
                        // moves with them.
                        RenameItem(dbo.Trl, new SqlScriptTrl(tp, dbo.Trl.Connection));
                     }
                     else
                     {
                        NotificationManager.DBObjectAlert(originalTrl, dbo.Trl, ObjectActivity.Delete, new byte[]{}, null, xml);
                        NotificationManager.DBObjectAlert(originalTrl, new SqlScriptFolderTrl(tp, originalTrl.Connection), ObjectActivity.Add, null, new byte[] {}, xml);
                     }
                  }
               }
            }
         }
      }

      public static void CopyExistingScript(object sender, ITrl[] parentTrls)
      {
         // Acts only when exactly one parent is selected, and only if that parent can be decoded.
         if (parentTrls.Length == 1)
         {
            var parent = DecodeParent(parentTrls[0]);
            if (parent != null)
            {
               using (var open = new OpenFileDialog())
               {
                  open.Title = Global.GetString(typeof (SqlScriptActions), "Select Existing Script"); 
                  open.CheckFileExists = true;
                  open.CheckPathExists = true;
                  // The dialog lists only file types associated with the editor form.
                  open.Filter = FileAssociations.DialogFilterForClass(typeof(EditorForm).FullName);

                  if (open.ShowDialog() == DialogResult.OK && File.Exists(open.FileName))
                  {
                     var file = new FileInfo(open.FileName);

                     var name = file.Name;

                     // Only a ".sql" extension is removed from the suggested name, in any letter
                     // case. Other extensions remain part of the name.
                     if (String.Compare(file.Extension, ".SQL", true) == 0)     
                        name = Path.GetFileNameWithoutExtension(file.Name);

                     do
                     {
                        name = LineInputForm.Show(Global.GetString(typeof (SqlScriptActions), "Copy script to SQL scripts"), Global.GetString(typeof (SqlScriptActions), "Enter name of new SQL script:"), name);
                     } while (name != null && name.Contains("/"));
                     // Unlike NewScript, an empty name is rejected here as well as a cancelled
                     // prompt.
                     if (!String.IsNullOrEmpty(name))
                     {
                        var trl = new SqlScriptTrl(parent + TrlParser.Encode(name), parentTrls[0].Connection);

                        // The whole file is read as text and used as both versions of the content
                        // in the Add.
                        var script = File.ReadAllText(file.FullName);
                        var comment = ScriptInfo.CreateCommentXML(null, Global.GetString(typeof (SqlScriptActions), "Script added from file {0}", file.FullName));
                        ScriptInfo.CreateFilenameXML(comment, file.FullName);

                        NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Add, null, script, script, comment);
                     }
                  }
               }
            }
         }
      }

      internal static bool CheckNotRoot(ITrl trl)
      {
         return trl.Location != "sql:///SQL/" && (trl.Connection == null ||
                (trl.Location != "sql://" + TrlParser.Encode(trl.Connection.TypeTrl) + "/SQL/" &&
                trl.Location != "sql://" + TrlParser.Encode(trl.Connection.SchemaTrl + "/" + TrlParser.Encode(trl.Parser.Schema)) + "/SQL/" + TrlParser.Encode(trl.Parser.Schema) + "/"));
      }

      /// <summary>
      /// Returns the location that new items are created under, always ending in '/', or null when
      /// the TRL is neither a recognized palette tab nor a script or folder.
      /// </summary>
      internal static string DecodeParent(ITrl trl)
      {
          switch (ObjectPaletteControl.IsExtraTabTrl(typeof(SqlPaletteTab), trl))
         {
            case ObjectPaletteTabType.Global:
            case ObjectPaletteTabType.VersionControlServer:
               return SqlPaletteTab.CalculateServerParentLocation(trl.Connection);
            case ObjectPaletteTabType.Schema:
            case ObjectPaletteTabType.VersionControlSchema:
               return SqlPaletteTab.CalculateSchemaParentLocation(trl.Connection, trl.Parser.Schema);
            case ObjectPaletteTabType.Server:
               return "sql://" + TrlParser.Encode(trl.Connection.TypeTrl) + "/SQL/";
            default:
               if (trl is SqlScriptTrl || trl is SqlScriptFolderTrl)
                  return trl.Location.Substring(0, trl.Location.LastIndexOf('/') + 1);
               return null;
         }
      }
   }
}
