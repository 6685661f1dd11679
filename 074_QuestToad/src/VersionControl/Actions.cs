/*
 * Static handlers for version-control menu actions on database objects, plus the idle callbacks
 * that decide whether each bar item is visible and enabled. Each action handler first swaps an
 * empty selection for the item focused in the object palette. It then resolves the connection and
 * repository manager from the first selected item, or from the palette's current schema, and
 * throws InformationException when no manager exists. Finally it hands the work to the manager,
 * VersionControlInstance or a form. Idle callbacks locate the palette through
 * GetCurrentPaletteControl, which caches its last lookup in two static fields. A DEBUG region
 * holds test routines that drive the manager through add, modify and delete cycles and poll each
 * status with a timeout.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl.SqlScript;
using Quest.Toad.VersionControl.UI;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
    /// <summary>
    /// Holds no per-call state; the only mutable shared state is the pair of cached control fields
    /// used by GetCurrentPaletteControl.
    /// </summary>
    public static class Actions
    {
        /// <summary>
        /// Parameterless predicate that WaitForCondition polls; RefreshAndGetStatus supplies one
        /// that reads the manager's status for an item.
        /// </summary>
        private delegate bool Condition();

        /// <summary>
        /// Reuses an open perspective document whose connection and manager both match, bringing it
        /// and its containing form forward; only when none matches is a new document created for
        /// the selection.
        /// </summary>
        public static void ShowPerspective(object sender, ITrl[] trls)
        {
            // GetFocusedIfEmpty throws ArgumentNullException for a null array, so callers must
            // pass an array, which may be empty.
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            // Throws InformationException when no manager is configured, so nothing after this
            // line runs for unconfigured nodes.
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            foreach (DocumentForm doc in Global.MainForm.Documents)
            {
                ControlledObjectsPerspective vcPerspective = doc as ControlledObjectsPerspective;
                // The static object.Equals treats two nulls as equal and otherwise calls the first
                // value's Equals, so a null connection or manager is still compared without
                // throwing.
                if (vcPerspective != null &&
                    (Equals(vcPerspective.Connection, connection) && Equals(vcPerspective.RepositoryManager, manager)))
                {
                    doc.Show();
                    // Showing the document alone may leave its containing form in the background,
                    // so that form is activated as well.
                    if (vcPerspective.ParentForm != null)
                    {
                        vcPerspective.ParentForm.Activate();
                    }
                    // Stops at the first match, so at most one existing perspective is brought
                    // forward.
                    return;
                }
            }

            // Reached only when no open document matched both connection and manager.
            ControlledObjectsPerspective.CreateDocument(connection, manager, trls);
        }

        /// <summary>
        /// Acts only when exactly one item is selected; with one item GetFocusedIfEmpty leaves the
        /// array unchanged, so root is the item that was passed in.
        /// </summary>
        public static void Diff(object sender, ITrl[] trls)
        {
            if (trls.Length != 1)
            {
                return;
            }
            ITrl root = trls[0];
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            string localText = root.VCGetDbScript();
            // When the manager reports no revision (null), the left text stays null and its label
            // empty, so the form shows only the local side.
            string latestRevision = manager.GetDbObjectRevision(root);
            string latestText = latestRevision != null ? manager.GetObjectScript(root, latestRevision) : null;
            string topLabel = latestRevision != null ? Global.GetString(typeof (Actions), "Revision ") + latestRevision : string.Empty;
            DiffForm.Execute(Global.GetString(typeof (Actions), "Diff: ") + root.VCGetDisplayName(),
                             latestText,
                             topLabel,
                             localText,
                             Global.GetString(typeof (Actions), "Local object"));
        }

        /// <summary>
        /// Unlike Diff, this compares against the manager's repository script rather than the
        /// script of the object's recorded revision, and always uses the fixed label.
        /// </summary>
        public static void DiffWithLatestRevision(object sender, ITrl[] trls)
        {
            if (trls.Length != 1)
            {
                return;
            }
            ITrl root = trls[0];
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            string localText = root.VCGetDbScript();
            string latestText = manager.GetRepositoryScript(root);
            DiffForm.Execute(Global.GetString(typeof (Actions), "Diff with latest revision: ") + root.VCGetDisplayName(),
                             latestText,
                             Global.GetString(typeof (Actions), "Latest revision"),
                             localText,
                             Global.GetString(typeof (Actions), "Local object"));
        }

        /// <summary>
        /// History comes from VersionControlInstance; the manager lookup still runs first so an
        /// unconfigured node is rejected before any history query.
        /// </summary>
        public static void ShowHistory(object sender, ITrl[] trls)
        {
            if (trls.Length != 1)
            {
                return;
            }
            ITrl root = trls[0];
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            IList<RevisionRecord> records = VersionControlInstance.GetHistory(root);
            if (records.Count > 0)
            {
                // The lambda captures connection and manager so the history form can load the
                // items of a chosen path and revision on demand.
                RevisionHistoryForm.Execute(root.VCGetDisplayName(), records,
                                        (pathDir, revision) => manager.GetRevisionItems(connection, pathDir, revision));
            }
            else
            {
                // An empty history list is reported as an information message rather than opening
                // an empty form.
                throw new InformationException("No historical records found.");
            }
        }

        /// <summary>
        /// The resolved manager only validates configuration; the update itself is applied to the
        /// whole selection.
        /// </summary>
        public static void GetLatestRevision(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            VersionControlInstance.GetLatestRevision(trls);
        }

        public static void Commit(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            // The commit runs through CheckInBackgroundTask over the whole selection.
            CheckInBackgroundTask task = new CheckInBackgroundTask();
            task.Execute(trls);
        }

        public static void UndoChanges(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            // Unlike the other handlers, the undo passes the resolved manager along with the
            // selection.
            VersionControlInstance.UndoChanges(trls, manager);
        }

        public static void UpdateStatus(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            // Status is recomputed from scripts, which needs the live connection as well as the
            // selection.
            manager.RefreshStatusUsingScripts(connection, trls);
        }

        public static void AddToIgnoreList(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);
            manager.AddToIgnoreList(trls);
        }

        public static void RemoveFromIgnoreList(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);
            manager.RemoveFromIgnoreList(trls);
        }

        /// <summary>
        /// Locates only the first selected item; a null location ends silently, and a location with
        /// no file on disk is reported as an information message.
        /// </summary>
        public static void BrowseInWinExplorer(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            string localPath = manager.GetTrlLocation(trls[0]);
            if (localPath == null)
            {
                return;
            }
            bool exists = File.Exists(localPath);
            if (exists)
            {
                // The explorer "/select," switch opens the containing folder with the file
                // highlighted.
                Process.Start("explorer.exe", "/select," + localPath);
            }
            else
            {
                throw new InformationException(Global.GetString(typeof (Actions), "Unable to locate file."));
            }
        }

        /// <summary>
        /// Does not require a configured manager: the connection comes from the palette, else from
        /// the first item, and the item passed to the wizard may be null. The busy indicator spans
        /// the whole dialog.
        /// </summary>
        public static void Wizard(object sender, ITrl[] trls)
        {
            using (new Busy())
            {
                ObjectPaletteControl opc = sender as ObjectPaletteControl;
                Connection connection = null;
                if (opc != null)
                {
                    // These casts require the concrete Connection type; any other IConnection
                    // implementation throws InvalidCastException.
                    connection = (Connection) opc.Connection;
                }
                if (connection == null && trls != null && trls.Length> 0)
                {
                    connection = (Connection) trls[0].Connection;
                }
                ITrl trl = trls != null && trls.Length > 0 ? trls[0] : null;

                using (SetupWizardForm wizard = new SetupWizardForm(connection, trl))
                {
                    // Any result other than Cancel counts as completion and refreshes the palette
                    // so new version-control state is shown.
                    if (wizard.ShowDialog(Global.MainForm) != DialogResult.Cancel)
                    {
                        if (opc != null)
                        {
                            opc.DoRefresh();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Idle callback for the version-control items. With no manager the item is hidden. With
        /// one object or schema selected, visibility and enablement depend on the item name, ignore
        /// state and status. With none selected it is disabled, and with several the single-item
        /// actions are hidden.
        /// </summary>
        public static void CheckManagerIdle(BarItem item)
        {
            ITrl[] trls;
            IConnection connection;
            RepositoryManager manager;
            GetConnectionOnIdle(item, out trls, out connection, out manager);

            // When GetConnectionOnIdle found no palette, both trls and manager are null, so this
            // early return keeps trls.Length from being read.
            item.Visibility = manager != null ? BarItemVisibility.Always : BarItemVisibility.Never;
            if (manager == null)
            {
                return;
            }

            // File-system providers hide Diff and ShowHistory below.
            bool isFileProvider = manager.Setting.IsFileSystemProvider;

            if (trls.Length == 1)
            {
                // A single ObjectTrl counts as an object; if it is not one, an ITrlList counts as
                // a schema.
                ObjectTrl objectTrl = trls[0] as ObjectTrl;
                bool isSingleObject = objectTrl != null;

                ITrlList trlList = isSingleObject ? null : trls[0] as ITrlList;
                // An ObjectTrl whose parser type equals the connection's schema item parser type
                // is both a single object and a single schema, so it gets an ignore state yet
                // still hides the diff and history items.
                bool isSingleSchema = trlList != null || (objectTrl != null && objectTrl.Connection != null && trls[0].Parser.Type == trls[0].Connection.SchemaTrl.Parser.Type);

                // Any other single item keeps the visible, enabled state set earlier.
                if (!isSingleObject && !isSingleSchema)
                {
                    return;
                }

                // Ignore state is known only for objects; for schemas it stays null, which the
                // rules below treat as not ignored.
                bool? ignoredState = isSingleObject ? manager.IsIgnored(objectTrl) : (bool?)null;
                bool isControlledDatabase = isSingleObject && RepositoryManager.IsControlledDatabase(objectTrl);
                // Controlled databases skip the support check; otherwise the connection's
                // extension decides, and an unsupported item is disabled but left visible.
                if (!isControlledDatabase)
                {
                    bool vcSupported = trls[0].Connection.GetVersionControlExtension().GetVCSupported(trls[0]);
                    if (!vcSupported)
                    {
                        item.Enabled = false;
                        return;
                    }
                }

                // Commit, GetLatestRevision, UpdateObjectStatus and AddToIgnoreList fall through
                // to the common enable rule after the switch; every other listed name returns from
                // its case.
                switch (item.Name)
                {
                    case "Commit":
                    case "GetLatestRevision":
                    case "UpdateObjectStatus":
                        break;

                    case "AddToIgnoreList":
                        // Untracked items hide the add item; otherwise controlled databases hide
                        // it, and enablement then follows the common rule.
                        if (manager.GetTrlStatus(trls[0]) == VersionControlStatus.Untracked)
                        {
                            item.Visibility = BarItemVisibility.Never;
                        }
                        else
                        {
                            item.Visibility = isControlledDatabase ? BarItemVisibility.Never : BarItemVisibility.Always;
                        }
                        break;
                    case "RemoveFromIgnoreList":
                        if (manager.GetTrlStatus(trls[0]) == VersionControlStatus.Untracked)
                        {
                            item.Visibility = BarItemVisibility.Never;
                            return;
                        }

                        item.Visibility = isControlledDatabase ? BarItemVisibility.Never : BarItemVisibility.Always;

                        // The inverse of the common rule: enabled when the item is ignored or its
                        // ignore state is unknown.
                        item.Enabled = ignoredState == null || ignoredState.Value;
                        return;

                    case "Diff":
                        // Hidden for controlled databases, file-system providers and schema
                        // selections.
                        item.Visibility = isControlledDatabase || isFileProvider || isSingleSchema ? BarItemVisibility.Never : BarItemVisibility.Always;
                        return;

                    case "DiffWithLatestRevision":
                        item.Visibility = isControlledDatabase || isSingleSchema ? BarItemVisibility.Never : BarItemVisibility.Always;
                        return;

                    case "ShowHistory":
                        // Hidden for file-system providers, schemas, and items whose status is
                        // LocalObject or Untracked; the status is read up to twice.
                        item.Visibility = isFileProvider || isSingleSchema || manager.GetTrlStatus(trls[0]) == VersionControlStatus.LocalObject || manager.GetTrlStatus(trls[0]) == VersionControlStatus.Untracked ? BarItemVisibility.Never : BarItemVisibility.Always;
                        return;

                    case "BrowseInWinExplorer":
                        item.Visibility = isControlledDatabase || isSingleSchema ? BarItemVisibility.Never : BarItemVisibility.Always;
                        return;

                    case "UndoChanges":
                        // Stays visible but is enabled only for a status other than LocalObject or
                        // Untracked and a state not known to be ignored.
                        item.Enabled = manager.GetTrlStatus(trls[0]) != VersionControlStatus.LocalObject && manager.GetTrlStatus(trls[0]) != VersionControlStatus.Untracked &&
                                        (ignoredState == null || !ignoredState.Value);
                        return;
                }

                // Common rule: enabled unless known to be ignored. For example, an ignored object
                // disables Commit, while a schema (state null) leaves it enabled.
                item.Enabled = ignoredState == null || !ignoredState.Value;
                return;
            }
            
            // An empty selection disables every item; several items keep it enabled.
            if (trls.Length == 0)
            {
                item.Enabled = false;
                return;
            }
            
            // For multiple selections, single-item actions are hidden; other names stay visible
            // and enabled.
            switch (item.Name)
            {
                case "Diff":
                case "DiffWithLatestRevision":
                case "ShowHistory":
                case "BrowseInWinExplorer":
                    item.Visibility = BarItemVisibility.Never;
                    break;
            }
        }

        /// <summary>
        /// The inverse of CheckManagerIdle's first rule: the wizard shows only when no manager is
        /// found, which includes having no current palette.
        /// </summary>
        public static void WizardIdle(BarItem item)
        {
            ITrl[] trls;
            IConnection connection;
            RepositoryManager manager;
            GetConnectionOnIdle(item, out trls, out connection, out manager);
            item.Visibility = manager == null ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        /// <summary>
        /// Returns all nulls when no palette is current, leaving item.Enabled untouched. Otherwise
        /// it enables the item first so later checks only need to disable it, reads the item's data
        /// items, and resolves connection and manager without throwing.
        /// </summary>
        private static void GetConnectionOnIdle(BarItem item, out ITrl[] trls,
                                                out IConnection connection, out RepositoryManager manager)
        {
            ObjectPaletteControl opc = GetCurrentPaletteControl();
            if (opc == null)
            {
                trls = null;
                connection = null;
                manager = null;
                return;
            }
            item.Enabled = true;

            UIActionEntry uiae = UIActionEntry.GetUIActionEntry(item);
            trls = uiae.UIInvocationPoint.GetDataTrls();

            trls = GetFocusedIfEmpty(opc, trls);

            GetConnection(opc, trls, out connection, out manager);
        }

        /// <summary>
        /// The first item wins when any are given. With an empty array and a palette sender, a
        /// temporary BaseTrl is built from the connection's type path, "TABLE/" and the current
        /// schema (type path "X/" and schema "S" give "X/TABLE/S") only to ask for that schema's
        /// manager. Otherwise both outputs stay null.
        /// </summary>
        private static void GetConnection(object sender, ITrl[] trls,
                                          out IConnection connection, out RepositoryManager repositoryManager)
        {
            connection = null;
            repositoryManager = null;
            
            if (trls.Length != 0)
            {
                repositoryManager = trls[0].VCGetManager();
                connection = trls[0].Connection;
                return;
            }

            ObjectPaletteControl opc =sender as ObjectPaletteControl;
            if (opc != null)
            {
            string path = ((ObjectPaletteControl)sender).Connection.TypeTrlPath + "TABLE/" + opc.CurrentSchema;
            BaseTrl temp = new BaseTrl(path, opc.Connection);
            repositoryManager = temp.VCGetManager();
            connection = ((ObjectPaletteControl)sender).Connection;
        }
        }


        /// <summary>
        /// Returns a new one-element array only when the array is empty, a palette exists and it
        /// has a focused item; otherwise it returns the same array without changing it.
        /// </summary>
        private static ITrl[] GetFocusedIfEmpty(ObjectPaletteControl opc, ITrl[] trls)
        {
            if (trls == null)
            {
                throw new ArgumentNullException("trls");
            }

            if (trls.Length == 0 && opc != null)
            {
                ITrl trl = opc.GetFocusedTrl();
                if (trl != null)
                {
                    return new []{trl};
                }
            }
            return trls;
        }

        /// <summary>
        /// The non-throwing GetConnection plus a single null check on the manager; the thrown
        /// message is localized through Global.GetString.
        /// </summary>
        private static void GetConnectionAndCheckManager(object sender, ITrl[] trls,
                                                         out IConnection connection, out RepositoryManager repositoryManager)
        {
            GetConnection(sender, trls, out connection, out repositoryManager);
            if (repositoryManager == null)
            {
                throw new InformationException(Global.GetString(typeof (Actions), "Version Control is not configured for this node."));
            }
        }

        /// <summary>
        /// Cache keyed by the reference of the main form's current control; the palette lookup is
        /// redone only when that reference changes, and a null result is cached too.
        /// </summary>
        private static Control _lastControl;
        private static ObjectPaletteControl _lastObjectPaletteControl;
        /// <summary>
        /// Resolution order: a null control gives null; a palette is used directly; otherwise the
        /// control, or its nearest ancestor that is an MdiDocumentForm, must hold a
        /// DatabaseBrowserForm whose ObjectPalette is returned. Anything else gives null.
        /// </summary>
        private static ObjectPaletteControl GetCurrentPaletteControl()
        {
            Control c = Global.MainForm.CurrentControl;
            if (!ReferenceEquals(_lastControl, c))
            {
                _lastControl = c;

                if (c == null)
                {
                    _lastObjectPaletteControl = null;                    
                    return _lastObjectPaletteControl;
                }

                ObjectPaletteControl opc = c as ObjectPaletteControl;
                if (opc != null)
                {
                    _lastObjectPaletteControl = opc;
                    return _lastObjectPaletteControl;
                }

                MdiDocumentForm doc = c as MdiDocumentForm;
                if (doc == null)
                {
                    Control parent = c;
                    // Walks up the Parent chain until the top is passed or the first
                    // MdiDocumentForm is found.
                    do
                    {
                        parent = parent.Parent;
                        doc = parent as MdiDocumentForm;
                    } while (parent != null && doc == null);
                }

                if (doc != null)
                {
                    DatabaseBrowserForm bf = doc.DocumentForm as DatabaseBrowserForm;
                    if (bf != null)
                    {
                        _lastObjectPaletteControl = bf.ObjectPalette;
                        return _lastObjectPaletteControl;
                    }
                }
                
                _lastObjectPaletteControl = null;
                return _lastObjectPaletteControl;
            }
            return _lastObjectPaletteControl;
        }

        #region DEBUG

        /// <summary>
        /// Keeps the debug items hidden whenever idle runs.
        /// </summary>
        public static void IdleDEBUG(BarItem item)
        {
            item.Visibility = BarItemVisibility.Never;
        }

        /// <summary>
        /// Resolves the manager as the other handlers do, then saves the up-to-date object states
        /// for the selection.
        /// </summary>
        public static void SaveCurrentObjectStatesDEBUG(object sender, ITrl[] trls)
        {
            trls = GetFocusedIfEmpty(sender as ObjectPaletteControl, trls);

            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            manager.SaveUpToDateObjectStates(connection, trls);
        }


        /// <summary>
        /// Asks the connection's extension for the script of exactly one item; the result is keyed
        /// by item, so a missing key means no script was produced.
        /// </summary>
        public static void ShowObjectScriptDEBUG(object sender, ITrl[] trls)
        {
            if (trls.Length != 1)
            {
                MessageBox.Show("Select 1 TRL");
                return;
            }

            ITrl trl = trls[0];
            var scripts = trl.Connection.GetVersionControlExtension().GetScripts(new []{trl});
            if (scripts.ContainsKey(trl))
            {
                MessageBox.Show(scripts[trl], trl.ToString());
            }
            else
            {
                MessageBox.Show("Cannot get script.");
            }
        }

        /// <summary>
        /// Only the script count check runs here.
        /// </summary>
        public static void RunTestsDEBUG(object sender, ITrl[] trls)
        {
            GetScriptsTest(trls);
        }

        /// <summary>
        /// Script round trip: creates a uniquely named script under the server-level or
        /// schema-level folder, then checks Untracked after writing, UpToDate after an add submit,
        /// Modified after editing, UpToDate again, and Unknown after deletion, along with which of
        /// the local and repository files exist. Any failed check throws InformationException.
        /// </summary>
        private static void ScriptTest(object sender, ITrl[] trls)
        {
            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            ITrl parent;
            if (manager.Setting.ServerLevel)
            {
                string location = SqlPaletteTab.CalculateServerParentLocation(connection);
                parent = new SqlScriptFolderTrl(location, connection);
            }
            else
            {
                // Schema-level settings need a selected item with a schema to place the folder
                // under.
                if (trls.Length == 0)
                {
                    throw new ApplicationException("Select sub-schema TRL.");
                }
                else if (trls[0].Parser.Schema == null)
                {
                    throw new ApplicationException("Select sub-schema TRL.");
                }
                else
                {
                    string location = SqlPaletteTab.CalculateSchemaParentLocation(connection, trls[0].Parser.Schema);
                    parent = new SqlScriptFolderTrl(location, connection);
                }
            }

            // The name is "Script_" followed by the GUID's 32 hex digits in upper case with the
            // dashes removed.
            string scriptName = "Script_" + Guid.NewGuid().ToString().ToUpperInvariant().Replace("-", "");
            SqlScriptTrl trl = manager.CreateScriptFile(parent, scriptName);
            Assert(trl != null);
            Assert(File.Exists(trl.GetLocalFilePath()));
            Assert(!File.Exists(trl.GetRepositoryFilePath()));

            File.WriteAllText(trl.GetLocalFilePath(), "CREATE SOMETHING;");

            var status = RefreshAndGetStatus(manager, trl);
            Assert(status == VersionControlStatus.Untracked);

            ActionOptions options = new ActionOptions("VC auto test: script add");
            // The new item goes in the first array slot here; the modification submit below uses
            // the second slot.
            manager.SubmitChanges(connection, new []{trl}, null, null, options, null, null);
            status = RefreshAndGetStatus(manager, trl);
            Assert(status == VersionControlStatus.UpToDate);
            Assert(!File.Exists(trl.GetLocalFilePath()));
            Assert(File.Exists(trl.GetRepositoryFilePath()));

            // Runs when the local copy is absent, as the check above requires, so the modification
            // state is saved before the local file is written again.
            if (!File.Exists(trl.GetLocalFilePath()))
            {
                trl.VCGetManager().SaveScriptModificationState(trl);
            }

            File.WriteAllText(trl.GetLocalFilePath(), "CREATE SOMETHING; ALTER SOMETHING ADD ANYTHING;");
            status = RefreshAndGetStatus(manager, trl);
            Assert(status == VersionControlStatus.Modified);

            options = new ActionOptions("VC auto test: script modified");
            manager.SubmitChanges(connection, null, new []{trl}, null, options, null, null);
            status = RefreshAndGetStatus(manager, trl);
            Assert(status == VersionControlStatus.UpToDate);
            Assert(!File.Exists(trl.GetLocalFilePath()));
            Assert(File.Exists(trl.GetRepositoryFilePath()));

            SqlScriptActions.DeleteFilesFolders(null, new []{trl});
            status = RefreshAndGetStatus(manager, trl);
            Assert(status == VersionControlStatus.Unknown);
            Assert(!File.Exists(trl.GetLocalFilePath()));
            Assert(!File.Exists(trl.GetRepositoryFilePath()));
        }

        /// <summary>
        /// Object round trip, for SQL Server only: creates a table with a GUID-based name, checks
        /// Uninitialized before a refresh and Untracked after, then UpToDate after an add, Modified
        /// after an alter, UpToDate after a submit, Deleted after a drop, and no file after the
        /// repository delete.
        /// </summary>
        private static void ObjectTest(object sender, ITrl[] trls)
        {
            IConnection connection;
            RepositoryManager manager;
            GetConnectionAndCheckManager(sender, trls, out connection, out manager);

            string createScript, alterScript, dropScript, objectName;
            ITrl objectTrl;
            if (connection.Type == "SqlServer")
            {
                string schemaName = trls[0].Parser.Schema;
                objectName = "VC" + Guid.NewGuid().ToString().ToUpperInvariant().Replace("-", "");
                createScript = string.Format("CREATE TABLE dbo.{0} ( id int not null, data varchar(100) )", objectName);
                alterScript = string.Format("ALTER TABLE dbo.{0} ADD comments varchar(255)", objectName);
                dropScript = string.Format("DROP TABLE dbo.{0}", objectName);
                // The item path is the type path, "TABLE/", the schema, "/", the object name and
                // "//dbo" appended in that order.
                string path = connection.TypeTrlPath + "TABLE/" + schemaName + "/" + objectName + "//dbo";
                objectTrl = connection.Scheme.ImplementTrl(path, connection);
            }
            else
            {
                throw new NotSupportedException();
            }

            // Set right after the drop so the finally block does not drop the table a second time.
            bool isDropExecuted = false;
            try
            {
                connection.Execute(createScript);
                var status = manager.GetTrlStatus(objectTrl);
                Assert(status == VersionControlStatus.Uninitialized);
                status = RefreshAndGetStatus(manager, objectTrl);
                Assert(status == VersionControlStatus.Untracked);

                ActionOptions options = new ActionOptions("VC auto test: add");
                manager.SubmitChanges(connection, new[]{objectTrl}, null, null, options, null, null);

                status = RefreshAndGetStatus(manager, objectTrl);
                Assert(status == VersionControlStatus.UpToDate);

                connection.Execute(alterScript);
                status = RefreshAndGetStatus(manager, objectTrl);
                Assert(status == VersionControlStatus.Modified);

                options = new ActionOptions("VC auto test: modified");
                manager.SubmitChanges(connection, null, new[]{objectTrl}, null, options, null, null);

                status = RefreshAndGetStatus(manager, objectTrl);
                Assert(status == VersionControlStatus.UpToDate);
                
                connection.Execute(dropScript);
                isDropExecuted = true;
                status = RefreshAndGetStatus(manager, objectTrl);
                Assert(status == VersionControlStatus.Deleted);
                
                options = new ActionOptions("VC auto test: deleted");
                manager.Delete(new[]{objectTrl}, options);

                string location = manager.GetTrlLocation(objectTrl);
                Assert(!File.Exists(location));

                ConfirmationForm.Show(SystemIcons.Information, "Tests passed.");
            }
            finally 
            {
                // Cleanup errors are swallowed so they do not replace the test's own exception or
                // result.
                try
                {
                    if (!isDropExecuted)
                    {
                        connection.Execute(dropScript);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Passes when the query yields exactly one script per selected item; Count() enumerates
        /// the query to get the total.
        /// </summary>
        private static void GetScriptsTest(ITrl[] trls)
        {
            IEnumerable<KeyValuePair<ITrl, string>> scriptsQuery = RepositoryManager.GetDbScripts(trls);
            if (scriptsQuery.Count() != trls.Length)
            {
                Assert(false);
            }
        }
        
        /// <summary>
        /// Clears every cached status so it is recomputed, starts the status work for the item,
        /// polls until the status leaves Uninitialized, then reads it once more for the result.
        /// </summary>
        private static VersionControlStatus RefreshAndGetStatus(RepositoryManager manager, ITrl tableTrl)
        {
            RepositoryManager.ClearAllCache();
            RepositoryManager.GetStatusModifier(tableTrl);

            WaitForCondition(() => manager.GetTrlStatus(tableTrl) != VersionControlStatus.Uninitialized);

            var status = manager.GetTrlStatus(tableTrl);
            return status;
        }

        private static void Assert(bool condition)
        {
            if (!condition)
            {
                throw new InformationException("Test failed.");
            }
        }

        /// <summary>
        /// Sleeps 300 ms before each check within a 10 000 ms window, so a condition that turns
        /// true on the third check returns after about 900 ms. Never checking true ends in
        /// TimeoutException.
        /// </summary>
        private static void WaitForCondition(Condition exitCondition)
        {
            TimeSpan limit = TimeSpan.FromMilliseconds(10000);
            DateTime start = DateTime.Now;
            // Checks happen after each sleep, so a pass that starts just before the window ends
            // can check slightly past 10 seconds; roughly 34 checks fit in the window.
            while (start + limit > DateTime.Now)
            {
                Thread.Sleep(300);
                if (exitCondition.Invoke())
                {
                    return;
                }
            }
            throw new TimeoutException();
        }

        #endregion

        /// <summary>Orders trls by location, ordinal.</summary>
        internal sealed class TrlComparer : IComparer<ITrl>
        {
            /// <summary>
            /// Ordinal comparison of Location, so case and culture are ignored and "B" sorts before
            /// "a"; string.CompareOrdinal orders a null Location before any string.
            /// </summary>
            public int Compare(ITrl x, ITrl y)
            {
                return string.CompareOrdinal(x.Location, y.Location);
            }
        }
    }
}
