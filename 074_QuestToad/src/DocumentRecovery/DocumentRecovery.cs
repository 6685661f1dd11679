/*
 * Collects documents left in the recovery folder and offers them for reopening. RecoverDocuments,
 * when auto recovery is on, has GetDocumentsForRecovery merge every manifest file it can open
 * read-write into one RecoveryManifest, deleting each source, then drop stale entries through
 * CheckDocumentsForRecovery. If entries remain, a RecoveryControl tool window lists them and its
 * QueryForRecoverDocument event calls OpenDocument, which creates an editor, query builder or
 * diagram by the recovery file's extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Quest.Toad.ActionManagement;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Editor;
using Quest.Toad.Notification;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Util;
using Quest.Toad.Diagramming;
using Quest.Toad.Util.Iterators;
using DevExpress.XtraBars.Docking;

namespace Quest.Toad.DocumentRecovery
{
    public sealed class DocumentRecovery
    {
        /// <summary>
        /// Kept between calls; when auto recovery is off or the folder is missing, RecoverDocuments
        /// returns whatever an earlier call left here.
        /// </summary>
        private static RecoveryManifest recoveryManifest = null;
        private static List<EditorForm> recoveredEditors = new List<EditorForm>();


        public static RecoveryManifest RecoverDocuments()
        {
            if (Global.Settings.DocumentsAutoRecovery && Directory.Exists(DocumentRecoveryManager.DocumentsRecoveryFolder))
            {
                ActionInvoker.AppendLogEntry("ApplicationRecoverDocuments", null);
                recoveryManifest = GetDocumentsForRecovery();

                // Null when no manifest file exists and empty when all were locked or dropped; in
                // both cases no tool window is shown.
                if (recoveryManifest != null && recoveryManifest.DocumentCount > 0)
                {
                    RecoveryControl recoveryControl = (RecoveryControl)Global.MainForm.GetToolWin(typeof(RecoveryControl), true, true);
                    recoveryControl.FillControl(recoveryManifest);
                    recoveryControl.QueryForRecoverDocument += Control_QueryForRecoverDocument;
                    DockPanel dockPanel = (DockPanel)recoveryControl.Parent.Parent;

                    // The panel cannot be hidden, closed, floated or maximized while the list is
                    // offered.
                    dockPanel.Options.ShowAutoHideButton = false;
                    dockPanel.Options.ShowCloseButton = false;
                    dockPanel.Options.AllowFloating = false;
                    dockPanel.Options.ShowMaximizeButton = false;

                    return recoveryManifest;
                }
            }
            else
            {
                // With recovery off or no recovery folder, the tool window with this fixed id is
                // closed.
                Global.MainForm.CloseToolWindow(new Guid("2aefecfd-472c-4f13-b34f-0a7d7fe48c2d"));
            }

            return recoveryManifest;
        }

        private static void Control_QueryForRecoverDocument(object obj)
        {
            OpenDocument((RecoveryInfo)obj);
        }

        private static RecoveryManifest GetDocumentsForRecovery()
        {
            string[] manifests = DocumentRecovery.GetAllManifests();

            if (manifests.Length == 0)
            {
                return null;
            }

            recoveryManifest = new RecoveryManifest();

            foreach (string manifest in manifests)
            {
                // A manifest that cannot be opened read-write is skipped and left on disk, so its
                // entries are neither merged nor deleted.
                if (!IsManifestLocked(manifest))
                {
                    RecoveryManifest m = RecoveryManifest.LoadManifest(manifest);

                    foreach (RecoveryInfo recInfo in m.RecoveryInfo)
                    {
                        recoveryManifest.RecoveryInfo.Add(recInfo);
                    }

                    //save recoveryManifest before delete manifest
                    recoveryManifest.SaveManifest();
                    File.Delete(manifest);
                }
            }

            // The check and second save run only when entries were merged; from here the result is
            // never null, though it may be empty.
            if (recoveryManifest.DocumentCount > 0)
            {
                CheckDocumentsForRecovery(recoveryManifest);

                recoveryManifest.SaveManifest();
            }

            return recoveryManifest;
        }

        private static void CheckDocumentsForRecovery(RecoveryManifest manifest)
        {
            // Entries are removed from manifest.RecoveryInfo inside this loop, which walks an
            // IterIsolate over that list.
            foreach (RecoveryInfo recInfo in new IterIsolate(manifest.RecoveryInfo))
            {
                if (File.Exists(recInfo.RecoveryFileName))
                {
                    // An entry without a document file name is kept as long as its recovery file
                    // exists.
                    if (!string.IsNullOrEmpty(recInfo.DocumentFileName))
                    {
                        bool checkRecovery = true;

                        try
                        {
                            // A document written on disk after the recorded LastSaveTime is newer
                            // than the recovery copy, so the entry is dropped; if the time cannot
                            // be read, the error is logged and the entry kept.
                            if (File.Exists(recInfo.DocumentFileName) && File.GetLastWriteTime(recInfo.DocumentFileName) > recInfo.LastSaveTime)
                            {
                                checkRecovery = false;
                            }
                        }
                        catch (Exception exception)
                        {
                            NotificationManager.PreProcessException(exception);
                            Global.DocumentRecoveryManager.WriteOutput(string.Format("Document Recovery: Cannot get last user save time for document {0}. Error: {1}.", recInfo.DocumentFileName, exception.Message));
                        }

                        if (!checkRecovery)
                        {
                            manifest.RecoveryInfo.Remove(recInfo);
                        }
                    }
                }
                else
                {
                    manifest.RecoveryInfo.Remove(recInfo);
                    Global.DocumentRecoveryManager.WriteOutput(string.Format("Document Recovery: Recovery file not found {0}.", recInfo.RecoveryFileName));
                }
            }
        }

        private static void OpenDocument(RecoveryInfo recoveryInfo)
        {
            // Extensions compare case-insensitively; a file matching none of the three types opens
            // nothing.
            string ext = Path.GetExtension(recoveryInfo.RecoveryFileName);

            if (string.Compare(ext, DocumentRecoveryManager.EditorDocExt, true) == 0)
            {
                EditorForm newDocument = new EditorForm();
                newDocument.LoadAutoRecoveryFile(recoveryInfo.RecoveryFileName);

                if (!string.IsNullOrEmpty(recoveryInfo.DocumentFileName))
                {
                    newDocument.FileName = recoveryInfo.DocumentFileName;
                }

                Global.MainForm.AddDocument(newDocument);
                recoveredEditors.Add(newDocument);
            }
            else if (string.Compare(ext, DocumentRecoveryManager.QueryBuilderDocExt, true) == 0)
            {
                QueryBuilder.QueryBuilder newQueryBuilder = new QueryBuilder.QueryBuilder();
                // Unlike the editor and diagram, the query builder is added to the main form
                // before its recovery file is loaded.
                Global.MainForm.AddDocument(newQueryBuilder);
                newQueryBuilder.LoadAutoRecoveryFile(recoveryInfo.RecoveryFileName);

                if (!string.IsNullOrEmpty(recoveryInfo.DocumentFileName))
                {
                    newQueryBuilder.FileName = recoveryInfo.DocumentFileName;
                }
            }
            else if (string.Compare(ext, DocumentRecoveryManager.ErDiagramDocExt, true) == 0)
            {
                DiagramForm newDiagram = new DiagramForm();
                newDiagram.LoadAutoRecoveryFile(recoveryInfo.RecoveryFileName);
                if (!string.IsNullOrEmpty(recoveryInfo.DocumentFileName))
                {
                    newDiagram.FileName = recoveryInfo.DocumentFileName;
                }

                Global.MainForm.AddDocument(newDiagram);
            }
        }

        /// <summary>
        /// Any failure to open the file for read and write, not only a sharing conflict, counts as
        /// locked; on success the stream is closed at once.
        /// </summary>
        private static bool IsManifestLocked(string manifest)
        {
            try
            {
                using (new FileStream(manifest, FileMode.Open, FileAccess.ReadWrite))
                {
                    return false;
                }
            }
            catch
            {
                return true;
            }
        }

        public static string[] GetAllManifests()
        {
            // Only file names starting with Manifest and ending in .xml, in the top folder.
            return Directory.GetFiles(DocumentRecoveryManager.DocumentsRecoveryFolder, "Manifest*.xml");
        }
    }
}
