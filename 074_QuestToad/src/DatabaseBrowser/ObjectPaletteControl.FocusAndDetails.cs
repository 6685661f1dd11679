/*
 * Handles focus moving in the object palette's left-hand tree. A timer tick settles the focused
 * node, makes the palette follow that node's connection and refreshes the object viewer through
 * UpdateDov, which asks DisplayDov to build or refill a detail control. The control built for each
 * current type is kept in typeControls, so a later node of that type can refill it rather than
 * build a new one, while placeholder ExceptionControl and ObjectListDov controls are disposed.
 * Helpers find the type and schema of the focused branch, fill extra tree columns from Trl data,
 * show a column list after a short delay, set help topics and captions, and open a details viewer
 * on double-click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Linq;

using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Help;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Gui;
using Quest.Toad.Grid;
using Quest.Toad.ObjectDetails;
using Quest.Toad.WebBrowser;
using Quest.Toad.Processing;
using Quest.Toad.Exceptions;
using Quest.Toad.Cache;
using Quest.Toad.ActionManagement;
using Quest.Toad.Presentation;
using Quest.Toad.Dov;
using Quest.Toad.Db;
using System.Reflection;

namespace Quest.Toad.DatabaseBrowser
{
    public partial class ObjectPaletteControl : ToolWinControl, IActionExtensible, IConnectionEventSink, IConnectionHierarchyEventSink, ISettingsEventSink, IFocusEventSink, IActionConnection, IConnectionControl, ILocalSchemaContext, IUIInvocationPoint, IEditControl, IEditControlOpen, IHistoryControl, IMessageFilter, IRepositoryHolder
    {
        #region Private methods

        /// <summary>
        /// Finds the type, the schema and the tree node that heads the focused branch. Each output
        /// is null when it cannot be found. The result comes from the focused node's own Trl, from
        /// the nearest ExtraTabTrl above it, or from neither.
        /// </summary>
        private void FindSchemaType(out string type, out string schema, out TreeListNode parentListNode)
        {
            // Climbs from the focused node to the nearest node that has children and is not a
            // sub-folder node, so a focused leaf resolves to the branch that holds it. The node
            // becomes null if no such node exists.
            TreeListNode node = LeftList.List.FocusedNode;
            while (node != null && (node.Tag is SubParentNode || !node.HasChildren))
                node = node.ParentNode;

            if (node != null && node.Tag is ITrl)
            {
                // An extra-tab branch gives its own type, and its schema only when it lives in a
                // schema. The branch node itself becomes the parent.
                var extraTrl = node.Tag as ExtraTabTrl;
                if (extraTrl != null)
                {
                    schema = extraTrl.InSchema ? extraTrl.Parser.Schema : null;
                    type = extraTrl.Parser.Type;
                    parentListNode = node;
                    return;
                }

                var trl = (ITrl)node.Tag;
                // The parser is stripped of database object, schema and extra, so
                // parser.ToString() yields a type-level location on the same connection.
                var parser = new TrlParser(trl);
                type = parser.Type;
                schema = parser.Schema;
                parser.DatabaseObject = parser.Schema = null;
                parser.Extra = null;
                // A dummy scheme yields no parent and no schema, but type keeps the parsed value.
                if (parser.Scheme == "dummy")
                {
                    parentListNode = null;
                    schema = null;
                    return;
                }

                // The rebuilt type-level Trl shows whether this type is schema-bound. If it is an
                // ITrlType that is not in a schema, the schema output is dropped.
                ITrl dummyTrl = TrlScheme.CreateTrl(parser.ToString(), trl.Connection);
                var dummyType = dummyTrl as ITrlType;
                if (dummyType != null && !dummyType.InSchema)
                    schema = null;

                parentListNode = null;
                // Walks the ancestors up to the root and returns at the first Trl ancestor of a
                // different type. Each same-type ancestor that is not an object overwrites
                // parentListNode, so the highest one below the type change wins. If every ancestor
                // was an object, the parent is null.
                while (node != null)
                {
                    var ancestorTrl = node.Tag as ITrl;
                    if (ancestorTrl != null)
                    {
                        if (ancestorTrl.Parser.Type != type)
                            return;

                        if (!(ancestorTrl is ITrlObject))
                            parentListNode = node;
                    }
                    node = node.ParentNode;
                }
            }
            else
            {
                // Without a Trl tag, the nearest node at or above this one that holds an
                // ExtraTabTrl supplies type and schema and becomes the parent. If there is none,
                // or the starting node was null, the parent and both outputs end up null.
                parentListNode = node;
                if (node != null)
                {
                    var extraTrl = parentListNode.Tag as ExtraTabTrl;
                    while (extraTrl == null)
                    {
                        parentListNode = parentListNode.ParentNode;
                        if (parentListNode == null)
                            break;
                        extraTrl = parentListNode.Tag as ExtraTabTrl;
                    }
                    if (extraTrl != null)
                    {
                        var parser = new TrlParser(extraTrl);
                        type = parser.Type;
                        schema = parser.Schema;
                        return;
                    }
                }
                type = schema = null;
            }
        }

        /// <summary>
        /// Focuses and selects the node. A node stored in dontFocusNode is skipped once and the
        /// marker is cleared, so the next request for that node goes through.
        /// </summary>
        private void SetFocusedNode(TreeListNode node)
        {
            if (node == dontFocusNode)
            {
                dontFocusNode = null;
                return;
            }

            // BeforeExpand is detached so that expansion caused by focusing does not run
            // List_BeforeExpand. It is reattached even when focusing throws a
            // NullReferenceException, because that exception is swallowed.
            LeftList.List.BeforeExpand -= List_BeforeExpand;
            try
            {
                LeftList.List.FocusedNode = node;
                LeftList.List.Selection.Set(node);
            }
            catch (NullReferenceException)
            {
            }
            LeftList.List.BeforeExpand += List_BeforeExpand;
        }

        /// <summary>
        /// Deferred handler for focus changes. The timer acts one-shot: it is stopped at once and
        /// restarted only while LiveCache is updating, which postpones the work until the cache is
        /// idle.
        /// </summary>
        private void changedFocus_Tick(object sender, EventArgs e)
        {
            changedFocusTimer.Stop();

            if (LiveCache.CurrentlyUpdating)
            {
                changedFocusTimer.Start();
                return;
            }
             
            if(Connection == null)
                return;

            // changedFocusPending and changedFocusCall form a reentrancy guard. A nested call
            // during the loop only sets the pending flag and leaves, and the running loop repeats
            // until no new request has arrived.
            changedFocusPending = true;
            if (changedFocusCall)
                return;

            try
            {
                changedFocusCall = true;

                do
                {
                    changedFocusPending = false;

                    if (LeftList.List.FocusedNode != null)
                    {
                        var trl = LeftList.List.FocusedNode.Tag as ITrl;
                        if (trl != null)
                        {
                            // A location is recorded per connection only for nodes that map to an
                            // object. ConnectionChangedCallback later restores it when that
                            // connection becomes active again.
                            if (ObjectFromNode(LeftList.List.FocusedNode) != null)
                                lastConnectionLocations[trl.Connection] = trl.Location;
                            // Nodes of type EXCEPTION never switch the active connection; any
                            // other Trl node makes the palette follow its connection.
                            if (trl.Parser.Type != "EXCEPTION")
                                if (trl.Connection != Connection)
                                    Connection = trl.Connection;
                        }
                    }

                    UpdateDov();

                    // The recreating flag keeps UpdateDov from pulling focus back to the tree; it
                    // is dropped once nothing is selected.
                    if (!HasSelection && recreating)
                        recreating = false;
                } while (changedFocusPending);
            }
            finally
            {
                // Resetting in finally keeps an exception in UpdateDov from leaving every later
                // tick returning early.
                changedFocusCall = false;
            }
        }

        /// <summary>
        /// Rebuilds the extra columns for the children of parentNode inside one unbound-load batch.
        /// </summary>
        private void UpdateColumns(TreeListNode parentNode)
        {
            LeftList.List.BeginUnboundLoad();
            ClearExtraColumns();
            AddExtraColumns(parentNode);
            LeftList.List.EndUnboundLoad();
        }

        /// <summary>
        /// Recurses through sub-folder nodes. Columns are added only for Trl children whose type
        /// equals currentType.
        /// </summary>
        private void AddExtraColumns(TreeListNode parentNode)
        {
            foreach (TreeListNode node in new IterIsolate(parentNode.Nodes))
            {
                if (node.Tag is SubParentNode)
                    AddExtraColumns(node);
                else
                {
                    var trl = node.Tag as ITrl;
                    if (trl != null && trl.Parser.Type == currentType)
                        AddColumns(node, trl);
                }
            }
        }

        /// <summary>
        /// Resets the help file and topic to the defaults. Both are overridden only when the Trl is
        /// an ITrlHelpTopic with a non-empty topic and a non-empty help file that exists on disk;
        /// every other case keeps the defaults.
        /// </summary>
        private void SetHelpTopic(ITrl trl)
        {
            helpTopicProvider.SetHelpFile(this, defaultHelpFile);
            helpTopicProvider.SetHelpTopic(this, defaultHelpTopic);

            var helpTrl = trl as ITrlHelpTopic;

            bool isValidHelpTopicTrl = (helpTrl != null);

            bool hasHelpTopic = false;
            if (isValidHelpTopicTrl)
            {
                hasHelpTopic = !String.IsNullOrEmpty(helpTrl.HelpTopic);
            }

            bool hasValidHelpFile = false;
            if (isValidHelpTopicTrl)
            {
                if (hasHelpTopic && !String.IsNullOrEmpty(helpTrl.HelpFile))
                {
                    // The file is looked up under HelpSystem.HelpPath. If it is missing there, the
                    // defaults stay even though HelpTopic is set.
                    string fullHelpFileName = Path.Combine(HelpSystem.HelpPath, helpTrl.HelpFile);
                    hasValidHelpFile = File.Exists(fullHelpFileName);
                }
            }

            if (hasValidHelpFile)
            {
                if (hasHelpTopic)
                {
                    helpTopicProvider.SetHelpFile(this, helpTrl.HelpFile);
                    helpTopicProvider.SetHelpTopic(this, helpTrl.HelpTopic);
                }
            }
        }

        /// <summary>
        /// Raises the palette's own connection-changed event with the current Connection, not
        /// args.Connection. It then resets per-connection state: the schema comes from the new
        /// connection's last schema, the schema Trl's location and type are cached, and the type
        /// locations are cleared.
        /// </summary>
        private void ConnectionChangedCallback(object sender, ConnectionEventArgs args)
        {
            var h = (ConnectionChangedEventHandler)Events[connectionChangedEvent];
            if (h != null)
                h(this, new ConnectionEventArgs(Connection));

            typeSchema = null;
            if (args.Connection != null)
            {
                currentSchema = args.Connection.LastSchema;

                var trl = ConnectionSchemaTrl;
                schemaTrlLocation = trl.Location;
                schemaType = trl.Parser.Type;
            }
            else
                currentSchema = null;

            typeLocations.Clear();

            // Outside the connection treeview layout, the last object location saved for this
            // connection in changedFocus_Tick is made active again before the UI is rebuilt.
            if (PaneType != BrowserSettings.LeftPaneType.ConnectionTreeview)
            {
                if (Connection != null && lastConnectionLocations.ContainsKey(Connection))
                    SetActiveTrl(TrlScheme.CreateTrl(lastConnectionLocations[Connection], Connection));

                if (Connection != null)
                    RebuildUI();
            }
        }

        private void defaultObjectViewer_Disposed(object sender, EventArgs e)
        {
            // Dropping the reference stops UpdateDov from using a disposed viewer and lets
            // OpenDetails create a new one.
            DefaultObjectViewer = null;
        }

        private void List_DoubleClick(object sender, System.EventArgs e)
        {
            // Only double-clicks on a cell, row or row indicator are handled; anything else is
            // ignored.
            var info = LeftList.List.CalcHitInfo(LeftList.List.PointToClient(MousePosition));
            if (info.HitInfoType != HitInfoType.Cell && info.HitInfoType != HitInfoType.Row && info.HitInfoType != HitInfoType.RowIndicator)
            {
                return;
            }
            
            // A custom tab's default action gets the first chance, unless double-click is set to
            // open details and the palette has no browser form. The tab returns true when it
            // handled the click.
            if (LeftList.List.FocusedNode != null && (!BrowserSettings.Instance.DoubleClickOpensDetails || BrowserForm != null))
            {
                var tab = CustomTab(LeftList.List.FocusedNode);
                if (tab != null && tab.DefaultAction(LeftList.List.FocusedNode, DefaultObjectViewer != null)) return;
            }

            // Next, the active document may accept a clone of the focused Trl. If it takes the
            // clone, the click is done.
            var receiver = Global.MainForm.ActiveDocument as ITrlReceiver;
            if (receiver != null)
            {
                var node = LeftList.List.FocusedNode;
                if (node != null)
                {
                    var trl = node.Tag as ITrl;
                    if (trl != null)
                    {
                        if (receiver.AddTrls(new ITrl[] { CloneTrl(trl) }))
                        {
                            return;
                        }
                    }
                }
            }

            // Nodes with children stop here.
            if (LeftList.List.FocusedNode != null && LeftList.List.FocusedNode.HasChildren) return; 

            UpdateFontOnContextMenu();

            // Details open when the setting asks for it or when the Details menu item uses its own
            // font, a flag that UpdateFontOnContextMenu has just refreshed. Palettes with a
            // browser form skip this step.
            if (BrowserSettings.Instance.DoubleClickOpensDetails || LeftList.DetailsItem.Appearance.Options.UseFont)
            {
                if (BrowserForm == null)
                {
                    // An existing object viewer document that is not active is brought forward
                    // instead of opening details again.
                    var doc = DefaultObjectViewer as ObjectViewerForm;
                    if (doc != null && DefaultObjectViewer != Global.MainForm.ActiveDocument)
                    {                    
                        Global.MainForm.ActiveDocument = doc;
                        return;
                    }

                    OpenDetails(null, null);

                    return;
                }
            }

            // Otherwise the status of each action entry with the default invocation class is
            // refreshed. The first enabled, visible link found is invoked, and only that one
            // action runs.
            foreach (BarItem entry in LeftList.BarManager.Items)
            {
                var uientry = UIActionEntry.GetUIActionEntry(entry);
                if (uientry != null)
                {
                    if (uientry.InvocationPoint.Class == "default")
                    {
                        uientry.UpdateStatus();
                        if (entry.Enabled)
                            if (entry.Visibility == BarItemVisibility.Always || entry.Visibility == BarItemVisibility.OnlyInCustomizing)
                                foreach (BarItemLink link in entry.Links)
                                    if (link.Enabled && link.Visible)
                                    {
                                        UIActionEntry.Invoke(LeftList.BarManager, new ItemClickEventArgs(link.Item, link));
                                        return;
                                    }
                    }
                }
            }
        }

        /// <summary>
        /// Creates the default viewer on first use. Depending on the ObjectPaletteDetails setting,
        /// it is either a follower control in the ObjectDetailsControl tool window or a new
        /// ObjectViewerForm document. Later calls only bring the existing viewer forward. The
        /// double-click path calls it with null sender and args.
        /// </summary>
        private void OpenDetails(object sender, ItemClickEventArgs args)
        {
            if (DefaultObjectViewer == null)
            {
                if (BrowserSettings.Instance.ObjectPaletteDetails)
                {
                    var detTW = (ObjectDetailsControl)Global.MainForm.GetToolWin(typeof(ObjectDetailsControl), true);

                    DefaultObjectViewer = new ObjectDetailsFollowerControl();
                    string name = DefaultObjectViewer.Text;

                    // The tab caption is the Trl name when the new viewer already carries a Trl in
                    // Tag, and its Text otherwise.
                    var trl = DefaultObjectViewer.Tag as ITrl;
                    if (trl != null)
                        name = trl.Name;

                    detTW.AddControl(DefaultObjectViewer, name);
                }
                else
                {
                    var doc = new ObjectViewerForm();
                    Global.MainForm.AddDocument(doc);
                    DefaultObjectViewer = doc;
                }
            }
            else
            {
                var doc = DefaultObjectViewer as DocumentForm;
                if (doc != null)
                    Global.MainForm.ActiveDocument = doc;
                else
                    Global.MainForm.GetToolWin(typeof(ObjectDetailsControl), true);
            }
        }

        // This procedure is processed every time the trv changes focus.  It is time
        // critical to be efficient.  The DOV control is not destroyed to maintain
        // focus state and to prevent flickering of the form.
        private void UpdateDov()
        {
            // With no current type, the viewer only shows a no-object message. Any
            // ExceptionControl already present is disposed first, so messages do not pile up, and
            // the caption is cleared.
            if (CurrentType == null)
            {
                if (DefaultObjectViewer != null)
                {
                    foreach (Control ctl in DefaultObjectViewer.Controls)
                    {
                        if (ctl is ExceptionControl)
                        {
                            ctl.Dispose();
                            break;
                        }
                    }
                    SetViewerCaption(DefaultObjectViewer, null, string.Empty);
                    Control control = new ExceptionControl(NoObjectString);
                    control.Dock = DockStyle.Fill;
                    control.Parent = DefaultObjectViewer;
                    control.BringToFront();
                    control.Show();
                    control.Name = "RhsObject";
                }
                return;
            }

            // Despite its name, exceptionMessage ends up holding whatever control DisplayDov
            // produced, or an ExceptionControl placeholder.
            Control exceptionMessage = null;
            string title = null;

            using (new Busy())
            {
                try
                {
                    Control oldControl = null;
                    var focusedNode = LeftList.List.FocusedNode;
                    ITrl trl = null;
                    string subFolder = null;

                    // When nothing is focused but exactly one node is selected, that node is
                    // focused and the method returns without updating the viewer in this pass. The
                    // finally block still runs.
                    if (focusedNode == null && LeftList.List.Selection.Count == 1)
                    {
                        focusedNode = LeftList.List.Selection[0];
                        LeftList.List.FocusedNode = focusedNode;
                        return;
                    }
                    if (focusedNode != null)
                    {
                        if (focusedNode.Tag is ITrl)
                            trl = (ITrl)focusedNode.Tag;
                        else
                        {
                            // A sub-folder node takes its Trl from the nearest Trl ancestor, or
                            // from CurrentTypeTrl when there is none. Its full sub folder is
                            // passed to the view as context.
                            var sp = focusedNode.Tag as SubParentNode;
                            if (sp != null)
                            {
                                subFolder = sp.FullSubFolder;
                                for (var pnode = focusedNode.ParentNode; pnode != null; pnode = pnode.ParentNode)
                                {
                                    trl = pnode.Tag as ITrl;
                                    if (trl != null) break;
                                }
                                if (trl == null)
                                    trl = CurrentTypeTrl;
                            }
                        }
                    }

                    // When the column list is shown, it is updated for this Trl. When it is only
                    // available, the splitter is shown just for ITrlColumnList Trls.
                    if (columnListVisible)
                        UpdateColumnList(trl);
                    else if (columnListAvailable)
                        collapsibleSplitter.Visible = (trl is ITrlColumnList);

                    if (LeftList.List.FocusedNode != null)
                        LeftList.List.MakeNodeVisible(LeftList.List.FocusedNode);
                    if (DefaultObjectViewer != null)
                    {
                        // The child docked to fill is the control currently displayed.
                        // Placeholders and object lists are disposed. Any other control has its
                        // locks released and is hidden, unless it is the cached control for the
                        // current type, which stays in place for reuse.
                        foreach (Control ctl in DefaultObjectViewer.Controls)
                        {
                            if (ctl.Dock == DockStyle.Fill)
                            {
                                oldControl = ctl;
                                break;
                            }
                        }
                        if (oldControl is ExceptionControl || oldControl is DefaultTrlShowFactory.ObjectListDov)
                            oldControl.Dispose();
                        else if (oldControl != null)
                        {
                            if (!typeControls.ContainsKey(CurrentType) || typeControls[CurrentType] != oldControl)
                            {
                                var dov = oldControl as IDov;
                                if (dov != null)
                                    dov.ReleaseLocks();

                                oldControl.Hide();
                            }
                        }
                        // oldControl is then switched to the cached control for this type, or to
                        // null, so DisplayDov can refill it instead of building a new one.
                        if (typeControls.ContainsKey(CurrentType))
                            oldControl = typeControls[CurrentType];
                        else
                            oldControl = null;
                    }
                    exceptionMessage = null;
                    var customTab = CustomTab(focusedNode);
                    if (trl != null || customTab != null)
                    {
                        // Without a viewer there is nowhere to show the result, so the method
                        // returns; the pending refreshes in finally still run.
                        if (DefaultObjectViewer == null)
                            return;
                        exceptionMessage = DisplayDov(null, trl, oldControl, focusedNode, customTab, subFolder);
                        DefaultObjectViewer.Tag = trl;
                        if (customTab != null)
                            title = customTab.ViewerCaption(focusedNode);
                        if (title == null && trl != null)
                            title = trl.Description;
                        SetViewerCaption(DefaultObjectViewer, exceptionMessage, title);
                    }
                    else
                        SetViewerCaption(DefaultObjectViewer, exceptionMessage, string.Empty);

                    // When no control was produced, the placeholder says either that the left side
                    // is still loading (AppStarting cursor) or that there is no object.
                    if (exceptionMessage == null)
                    {
                        if (Cursor == Cursors.AppStarting)
                            exceptionMessage = new ExceptionControl(WaitingLHSString);
                        else
                            exceptionMessage = new ExceptionControl(NoObjectString);
                    }
                    exceptionMessage.Dock = DockStyle.Fill;
                    exceptionMessage.Parent = DefaultObjectViewer;
                    exceptionMessage.BringToFront();
                    exceptionMessage.Show();
                    exceptionMessage.Name = "RhsObject";

                    // A placeholder only hides the cached control, so the cached control can be
                    // reused when an object is selected again.
                    if (exceptionMessage is ExceptionControl)
                    {
                        if (oldControl != null)
                            oldControl.Hide();
                    }
                    else
                    {
                        // Real controls are cached per type, but object lists are not. The
                        // previous control is disposed unless it is still the cache entry for the
                        // type, and leftover object lists in the viewer are disposed with it.
                        if (!(exceptionMessage is DefaultTrlShowFactory.ObjectListDov))
                            typeControls[CurrentType] = exceptionMessage;
                        if (DefaultObjectViewer != null && oldControl != exceptionMessage)
                        {
                            if (!typeControls.ContainsKey(CurrentType) || typeControls[CurrentType] != oldControl)
                            {
                                if (oldControl != null)
                                    oldControl.Dispose();
                                foreach (Control ctl in new IterIsolate(DefaultObjectViewer.Controls))
                                    if (ctl != exceptionMessage && ctl is DefaultTrlShowFactory.ObjectListDov)
                                        ctl.Dispose();
                            }
                        }
                    }

                    if (DefaultObjectViewer is DocumentForm)
                        Global.MainForm.UpdateEditControlCaption((DocumentForm)DefaultObjectViewer);

                    var doc = DefaultObjectViewer as ObjectViewerForm;
                    if (doc != null)
                        doc.Trl = trl;

                    // The tree takes focus back only when the main form is active and the palette
                    // is not being recreated.
                    if (!recreating && Form.ActiveForm == Global.MainForm)
                        LeftList.List.Focus();
                }
                finally
                {
                    // Refreshes queued while the view was being built are applied afterwards. Each
                    // queued Trl with a cache is invalidated unless its update is still
                    // processing. The queue is copied and cleared first, so entries queued during
                    // invalidation wait for the next pass.
                    var refreshs = pendingRefreshs.ToArray();
                    pendingRefreshs.Clear();
                    foreach (ITrl pending in refreshs)
                    {
                        var cache = pending as ITrlCache;
                        var update = pending as ITrlUpdate;
                        if (cache != null && (update == null || !update.Processing))
                            cache.InvalidateCache();
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the column list beside the tree for the given Trl. While the popup menu
        /// is open, a change in visibility is postponed until the menu closes, and the Trl focused
        /// at that moment is used.
        /// </summary>
        private void UpdateColumnList(ITrl trl)
        {
            ITrlColumnList tcl = trl as ITrlColumnList;

            updateShowColumnListTimer.Stop();

            // If menu open, then defer
            if (LeftList.PopupMenu.Opened)
            {
                if ((!collapsibleSplitter.Visible && tcl != null) || (collapsibleSplitter.Visible && tcl == null))
                {
                    LeftList.PopupMenu.CloseUp += PopupMenu_CloseUp;
                    return;   
                }
            }

            // Palettes with a browser form never show the list. Showing waits 200 ms on a new
            // timer that captures the Trl; the previous timer was stopped above, so rapid focus
            // changes only show the latest one.
            if (tcl != null && BrowserForm == null)
            {
                updateShowColumnListTimer = new Timer();
                updateShowColumnListTimer.Interval = 200;
                updateShowColumnListTimer.Tick += (object sender, EventArgs e) => UpdateShowColumnListTimer_Tick(trl);
                updateShowColumnListTimer.Start();
            }
            else
            {
                columnList.Hide();
                collapsibleSplitter.Visible = false;      
            }
        }

        private void PopupMenu_CloseUp(object sender, EventArgs e)
        {
            // Unsubscribing first makes the handler run once per deferral.
            LeftList.PopupMenu.CloseUp -= PopupMenu_CloseUp;
            UpdateColumnList(GetFocusedNodeTrl());
        }

        private void UpdateShowColumnListTimer_Tick(ITrl trl)
        {
            updateShowColumnListTimer.Stop();
            columnList.Show();
            if (!collapsibleSplitter.Visible)
            {
                // SplitterStateToggled is detached while the splitter is made visible, so this
                // change in code does not run the toggle handler.
                collapsibleSplitter.SplitterStateToggled -= collapsibleSplitter_SplitterStateToggled;
                collapsibleSplitter.Visible = columnList.Visible = true;
                collapsibleSplitter.SplitterStateToggled += collapsibleSplitter_SplitterStateToggled;
            }
            columnList.Trl = trl;
        }

        /// <summary>
        /// Restores the normal cursor. When the tree ended up empty, a visible waiting placeholder
        /// is changed to the no-object message.
        /// </summary>
        private void SetDefaultCursor()
        {
            Cursor = Cursors.Default;
            if (defaultObjectViewer != null)
            {
                if (LeftList.List.Nodes.Count == 0)
                {
                    foreach (Control c in DefaultObjectViewer.Controls)
                    {
                        if (c.Dock == DockStyle.Fill && c.Visible)
                        {
                            var ec = c as ExceptionControl;
                            if (ec != null && ec.Message == WaitingLHSString)
                                ec.Message = NoObjectString;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Public entry for showing a Trl in a parent without a tree node, custom tab or sub-folder
        /// context.
        /// </summary>
        public static Control DisplayDov(Control parent, ITrl trl, Control oldControl)
        {
            return DisplayDov(parent, trl, oldControl, null, null, null);
        }

        /// <summary>
        /// Builds the control for a node. A custom tab's Show comes first; if it gives nothing, the
        /// Trl's TrlShow view is used, refilling oldControl through ITrlShowExtended when both
        /// exist. Exceptions from Show are returned as an ExceptionControl rather than thrown.
        /// </summary>
        private static Control DisplayDov(Control parent, ITrl trl, Control oldControl, TreeListNode node, IObjectPaletteTab tab, string context)
        {
            Control control = null;
            string title = null;
            if (tab != null)
            {
                try
                {
                    control = tab.Show(node, oldControl);
                    title = tab.ViewerCaption(node);
                }
                catch (Exception ex)
                {
                    control = new ExceptionControl(ex);
                }
            }

            if (trl != null)
            {
                // ExtraTabTrl nodes get no view from the factory.
                if (control == null && !(trl is ExtraTabTrl))
                {
                    var view = (ITrlShow)ViewFactory.CreateView(ViewTypes.TrlShow, trl, context);
                    var viewExtended = view as ITrlShowExtended;
                    var trlUpdate = trl as ITrlUpdate;

                    // A disposed oldControl cannot be refilled, so the plain Show path is taken
                    // instead.
                    if (oldControl != null && oldControl.IsDisposed)
                        oldControl = null;

                    if (viewExtended != null && oldControl != null)
                    {
                        if (trlUpdate != null)
                            trlUpdate.BackgroundProcessing = true;
                        try
                        {
                            control = viewExtended.Show(oldControl);
                        }
                        catch (Exception ex)
                        {
                            control = new ExceptionControl(ex);
                        }
                    }
                    else if (view != null)
                    {
                        if (trlUpdate != null)
                            trlUpdate.BackgroundProcessing = true;
                        try
                        {
                            control = view.Show();
                        }
                        catch (Exception ex)
                        {
                            control = new ExceptionControl(ex);
                        }
                    }
                }

                // The title falls back to the Trl description when the tab gave none.
                if (title == null)
                    title = trl.Description;
            }
            
            if (control != null)
                control.Dock = DockStyle.Fill;

            // A null control clears the caption whatever the title is.
            SetViewerCaption(parent, control, title);

            if (parent != null && control != null)
            {
                control.Parent = parent;
                var doc = parent as ObjectViewerForm;
                // For an object viewer document, the Trl's IDocumentFormController decides which
                // connections the document can handle. Otherwise the parameterless default is
                // applied.
                if (doc != null)
                {
                    var hasCanHandle = false;
                    if (trl != null)
                    {
                        var canHandle = trl as IDocumentFormController;
                        if (canHandle != null)
                        {
                            doc.SetCanHandleConnection(canHandle.CanHandle);
                            hasCanHandle = true;
                        }
                    }
                    if (!hasCanHandle)
                        doc.SetCanHandleConnection();
                }
            }

            return control;
        }

        /// <summary>
        /// Documents show the name through FileName and other controls through Text. A null control
        /// clears it.
        /// </summary>
        private static void SetViewerCaption(Control viewer, Control control, string name)
        {
            DocumentForm doc = viewer as DocumentForm;
            if (doc != null)
            {
                if (control != null)
                    doc.FileName = name;
                else
                    doc.FileName = null;
            }
            else
            {
                if (viewer != null)
                {
                    if (control != null)
                        viewer.Text = name;
                    else
                        viewer.Text = null;
                }
            }
        }

        /// <summary>
        /// Creates a tab and adds it to tabs. Inside a category, the tab's Tag is the shared
        /// TypeList and the type is appended to it, so one tab can stand for several types;
        /// otherwise Tag is the type string. Icons come from ITrlImages only when tab icons are
        /// enabled.
        /// </summary>
        private XtraTabPage CreatePage(ITrl trl, string name, string type, TypeList categoryList)
        {
            var tabPage = new XtraTabPage();
            tabPage.Name = tabPage.Text = name;
            if (categoryList != null)
            {
                tabPage.Tag = categoryList;
                categoryList.Types.Add(type);
            }
            else
                tabPage.Tag = type;
            if (BrowserSettings.Instance.ShowTabIcons)
            {
                var ctrl = trl as ITrlImages;
                if (ctrl != null)
                    tabPage.ImageIndex = ctrl.ImageIndex;
            }
            tabs.TabPages.Add(tabPage);

            return tabPage;
        }

        /// <summary>
        /// For each extra column value marked to show in the browser, finds or creates a tree
        /// column named after its caption and writes the value into the node. Columns are matched
        /// by caption, so Trls with the same caption share one column.
        /// </summary>
        private void AddColumns(TreeListNode node, ITrl trl)
        {
            var ctrl = trl as ITrlExtraColumns;
            if (ctrl != null)
            {
                var columnValues = ctrl.ExtraColumns;
                if (columnValues == null)
                    return;
                foreach (var columnValue in columnValues)
                {
                    if (!columnValue.ShowInBrowser)
                        continue;
                    string name = columnValue.Caption;
                    object value = columnValue.Value;

                    var column = LeftList.List.Columns[name];

                    if (column == null)
                    {
                        column = LeftList.List.Columns.AddField(name);
                        column.OptionsColumn.AllowMove = false;
                        column.OptionsColumn.AllowMoveToCustomizationForm = false;
                        column.OptionsColumn.ReadOnly = true;
                        column.OptionsColumn.ShowInCustomizationForm = false;
                        // New columns go at the end: with three columns after adding, VisibleIndex
                        // is 2.
                        column.VisibleIndex = LeftList.List.Columns.Count - 1;

                        if (columnValue.ExtraColumn != null && columnValue.ExtraColumn.SourceColumn != null)
                        {
                            // The editor comes from the repository generator for the source
                            // column. Button editors lose their buttons and show empty text for
                            // null.
                            column.ColumnEdit = repositoryGenerator.RepositoryItem(columnValue.ExtraColumn.SourceColumn);

                            var repo = column.ColumnEdit as RepositoryItemButtonEdit;
                            if (repo != null)
                            {
                                repo.Buttons.Clear();
                                repo.NullText = string.Empty;
                            }
                        }
                    }
                    node[column] = value;
                }
            }
        }

        /// <summary>
        /// Disposes each disposable Trl in typeTrls and then drops the list, so a second call does
        /// nothing.
        /// </summary>
        private void ClearTypeTrls()
        {
            if (typeTrls != null)
            {
                foreach (ITrl trl in typeTrls)
                {
                    var d = trl as IDisposable;
                    if (d != null)
                        d.Dispose();
                }
                typeTrls = null;
            }
        }
        #endregion Private methods

        public void SettingsChanged(object sender, EventArgs args)
        {
            // The handling is deferred through Global.BeginInvoke to the parameterless
            // SettingsChanged overload instead of running inside the event.
            Global.BeginInvoke(new MethodInvoker(SettingsChanged));
        }
    }
}
