/*
 * Handles refresh, selection, printing and navigation for the object palette's left pane. Refresh
 * invalidates the caches of the TRL objects behind tree nodes or the current list. Any TRL that is
 * still processing is re-subscribed to, so its pending results still arrive. Static helpers find
 * the active palette and route clear-filter, refresh and open-viewer commands to it. Schema combo,
 * tab, type list and tree focus handlers keep current type, schema, criteria, actions and the
 * location history in step. They share currentTrl, recreateLocation, recreateSelection,
 * pendingRefreshs, keyReceived, trlHistory/historyIndex and two timers that delay schema and focus
 * processing.
 */
using System;
using System.Data;
using System.IO.Ports;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Design;
using System.Windows.Forms; 
using System.ComponentModel; 
using System.Security; 
using System.Reflection;
using Microsoft.Win32;
using Quest.Toad.Plugin;
using Quest.Toad.Printing;
using Quest.Toad.ActionManagement;
using Quest.Toad.ObjectDetails;
using Quest.Toad.Util;
using Quest.Toad.Util.Extensions;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Processing;
using Quest.Toad.Grid;
using Quest.Toad.Notification;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using Quest.Toad.VersionControl;
using Quest.Toad.Editor;
using Quest.Toad.WebBrowser;
using ActiproSoftware.SyntaxEditor; 
using ActiproSoftware.Shared.Drawing;

namespace Quest.Toad.DatabaseBrowser
{
    public partial class ObjectPaletteControl : Quest.Toad.Gui.ToolWinControl, Quest.Toad.ActionManagement.IActionExtensible, Quest.Toad.Notification.IConnectionEventSink, Quest.Toad.Notification.IConnectionHierarchyEventSink, Quest.Toad.Notification.ISettingsEventSink, Quest.Toad.ActionManagement.IActionConnection, Quest.Toad.Gui.IConnectionControl, Quest.Toad.Db.ILocalSchemaContext, Quest.Toad.ActionManagement.IUIInvocationPoint, Quest.Toad.Gui.IEditControl, Quest.Toad.Gui.IEditControlOpen, Quest.Toad.WebBrowser.IHistoryControl, System.Windows.Forms.IMessageFilter, Quest.Toad.Grid.IRepositoryHolder, Quest.Toad.Notification.IFocusEventSink
    {
        #region IConnectionControl/IEditControlOpen Members

        /// <summary>
        /// Records what to restore with StartRecreate, refreshes the focused node, and clears the
        /// version control cache. It then detaches the update handlers from currentTrl before
        /// touching any caches. The handlers are re-attached further down only if that TRL is still
        /// processing, so a handler is never added twice.
        /// </summary>
        public void DoRefresh()
        {
            StartRecreate();
            DoRefreshRight();
            VersionControlInstance.ClearCache();

            ITrlUpdate update = currentTrl as ITrlUpdate;
            ITrlUpdateExtended updateExtended;
            if (update != null)
            {
                UnsubscribeFromTrlUpdate(update);
                updateExtended = currentTrl as ITrlUpdateExtended;
                if (updateExtended != null)
                    updateExtended.RangeAvailable -= TrlRangeAvailable;
            }

            if (IsTreeView)
            {
                // Walks from the focused node up to the root. Nodes whose update is still
                // processing are skipped entirely, so their cache is not invalidated in the middle
                // of a read.
                for (TreeListNode node = leftList.List.FocusedNode; node != null; node = node.ParentNode)
                {
                    update = node.Tag as ITrlUpdate;
                    if (update != null)
                    {
                        if (update.Processing)
                            continue;
                        UnsubscribeFromTrlUpdate(update);
                        updateExtended = update as ITrlUpdateExtended;
                        if (updateExtended != null)
                            updateExtended.RangeAvailable -= TrlRangeAvailable;
                    }

                    ITrl trl = node.Tag as ITrl;
                    ITrlCache cache = node.Tag as ITrlCache;
                    if (cache != null && trl != null)
                    {
                        // inPending stays true only when no queued refresh has the same location.
                        // A node already queued by DoRefreshRight is therefore not invalidated a
                        // second time here.
                        bool inPending = true;
                        foreach (var item in pendingRefreshs)
                        {
                            if (trl.Location == item.Location)
                            {
                                inPending = false;
                                break;
                            }
                        }
                        if (inPending)
                            cache.InvalidateCache();
                    }
                }

                // currentTrl was detached above; it is re-attached only while still processing, so
                // its remaining results and ranges still reach this control.
                update = currentTrl as ITrlUpdate;
                if (update != null && update.Processing)
                {
                    SubscribeToTrlUpdate(update);
                    updateExtended = update as ITrlUpdateExtended;
                    if (updateExtended != null)
                        updateExtended.RangeAvailable += TrlRangeAvailable;
                }

                // If the first StartRecreate captured neither a location nor a selection, it is
                // called again before CheckSelection walks the root nodes starting at depth 0.
                if (!HasSelection)
                    StartRecreate();
                CheckSelection(leftList.List.Nodes, 0);
            }
            else
            {
                // List mode reloads the database list only when it is not mid-read. The Updated
                // handler is detached and the cache invalidated before UpdateDatabaseTrl runs.
                update = databaseTrl as ITrlUpdate;
                if (update == null || !update.Processing)
                {
                    if (update != null)
                        update.Updated -= DatabaseListUpdated;
                    ITrlCache cache = databaseTrl as ITrlCache;
                    if (cache != null)
                    {
                        cache.InvalidateCache();
                    }
                    UpdateDatabaseTrl();
                }

                if (currentTrl != null)
                {
                    update = currentTrl as ITrlUpdate; 
                    if (update == null || !update.Processing)
                    {
                        ITrlCache cache = currentTrl as ITrlCache;
                        if (cache != null)
                        {
                            cache.InvalidateCache();
                        }

                        // List TRLs are reread through ReadTrl. Any other TRL goes straight to
                        // TrlUpdated with an empty collection, so the view is rebuilt from
                        // nothing.
                        if (currentTrl is ITrlList)
                            ReadTrl(currentTrl);
                        else
                            TrlUpdated(currentTrl, new TrlCollection(), true, true);
                    }
                    else
                    {
                        // Still processing: nothing is invalidated, and the control only
                        // subscribes so the running read's results are displayed when they arrive.
                        SubscribeToTrlUpdate(update);
                        updateExtended = update as ITrlUpdateExtended;
                        if (updateExtended != null)
                            updateExtended.RangeAvailable += TrlRangeAvailable;
                    }
                }
            }
            // Restarting the focus timer makes the focus-dependent work run again once the refresh
            // has been started.
            changedFocusTimer.Start();
        }

        /// <summary>
        /// While the criteria editor is being edited, Select All applies to its text. Otherwise
        /// every root node is added to the tree selection.
        /// </summary>
        public void DoSelectAll()
        {
            if (criteriaEdit.IsEditorActive)
            {
                criteriaEdit.SelectAll();
            }
            else
            {
                leftList.List.Selection.Add(leftList.List.Nodes);
            }
        }

        /// <summary>
        /// Prints the left tree list through the DevExpress printable path; DoPrintPreview also
        /// lands here, with prompt set to true.
        /// </summary>
        public void DoPrint(bool prompt)
        {
            Printing.PrintServices.PrintDevExPrintable(leftList.List);
        }

        public void DoPrintPreview()
        {
            DoPrint(true);
        }

        public System.Drawing.Printing.PrintDocument GetPrintDocument() { return null; }

        #region Events
        public event System.EventHandler StatusChanged
        {
            add { }
            remove { }
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// Prefers the palette of the active database browser document. Failing that, it falls back
        /// to any opened tool window of this type and may return null, which every static caller
        /// below checks.
        /// </summary>
        public static ObjectPaletteControl ActivePalette
        {
            get
            {
                DatabaseBrowserForm form = Global.MainForm.ActiveDocument as DatabaseBrowserForm;
                if (form != null)
                    return form.ObjectPalette;
                ObjectPaletteControl result = Global.MainForm.FindOpenedToolWin(typeof(ObjectPaletteControl)) as ObjectPaletteControl;
                return result;
            }
        }

        /// <summary>
        /// Does nothing without a connection and a focused node. While a recreate is pending (the
        /// same test as HasSelection), the focused TRL is queued in pendingRefreshs once per
        /// location instead of being invalidated. Otherwise its cache is invalidated unless it is
        /// still processing.
        /// </summary>
        public void DoRefreshRight()
        {
            if (Connection != null && leftList.List.FocusedNode != null)
            {
                if (recreateLocation != null || recreateSelection.Count > 0)
                {
                    ITrl trl = leftList.List.FocusedNode.Tag as ITrl;
                    if (trl != null)
                    {
                        bool inPending = true;
                        foreach (var item in pendingRefreshs)
                        {
                            if (trl.Location == item.Location)
                            {
                                inPending = false;
                                break;
                            }
                        }
                        if (inPending)
                            pendingRefreshs.Add(trl);
                    }
                }
                else
                {
                    ITrlCache cache = leftList.List.FocusedNode.Tag as ITrlCache;
                    ITrlUpdate update = cache as ITrlUpdate;
                    if (cache != null)
                    {
                        if (update == null || !update.Processing)
                            cache.InvalidateCache();
                    }
                }
            }
        }

        /// <summary>
        /// In connection tree mode heterogeneousQuery is cleared, and the palette switches to the
        /// TRL's connection if needed. A matching top-level type is handled synchronously; anything
        /// else is searched for on a worker thread.
        /// </summary>
        public void SetActiveTrl(ITrl trl)
        {
            if (PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview)
                heterogeneousQuery = false;

            if (trl.Connection != Connection)
                Connection = trl.Connection;

            // When the TRL's parser type equals one of the connection's top-level types, type,
            // schema and recreateLocation are set directly, and UpdateContent restores focus to
            // that location.
            foreach (var type in ConnectionTypeTrl.GetTrls())
                if (type.Parser.Type == trl.Parser.Type)
                {
                    CurrentType = trl.Parser.Type;
                    CurrentSchema = trl.Parser.Schema;
                    recreateLocation = trl.Location;
                    UpdateContent();
                    return;
                }

            // The focused node is captured now so the worker can tell later whether the user moved
            // focus during the search.
            Plugin.Plugin.CreateThread(FocusFuzzyTrl).Start(new FocusTrlData { ConnectionTypeTrl = ConnectionTypeTrl, NewFocusTrl = trl, CurrentFocus = leftList.List.FocusedNode });
        }

        /// <summary>
        /// Runs on a worker thread. For each top-level type, a schema-bound type is rebuilt for the
        /// target's schema by changing a TrlParser and creating a new TRL on the target's
        /// connection. Its children are then scanned for the target location. The first match ends
        /// the search, and any exception is reported through NotificationManager rather than
        /// escaping the thread.
        /// </summary>
        private void FocusFuzzyTrl(object obj)
        {
            try
            {
                FocusTrlData data = (FocusTrlData)obj;
                foreach (ITrl attrib in data.ConnectionTypeTrl.GetTrls())
                {
                    Action nullifyExceptionReportDelegate = null;
                    {
                        ITrl attribTrl;
                        if (attrib.InSchema())
                        {
                            TrlParser p = new TrlParser(attrib);
                            p.Schema = data.NewFocusTrl.Parser.Schema;
                            attribTrl = TrlScheme.CreateTrl(p.Trl, data.NewFocusTrl.Connection);
                        }
                        else
                            attribTrl = attrib;

                        foreach (ITrl trl in attribTrl.GetTrls())
                        {
                            if (trl.Location == data.NewFocusTrl.Location)
                            {
                                if (nullifyExceptionReportDelegate == null)
                                    nullifyExceptionReportDelegate = delegate ()
                                    {
                                        if (leftList.List.FocusedNode == data.CurrentFocus)
                                        {
                                            CurrentType = attribTrl.Parser.Type;
                                            CurrentSchema = data.NewFocusTrl.Parser.Schema;
                                            recreateLocation = data.NewFocusTrl.Location;
                                            UpdateContent();
                                        }
                                    };
                                Global.BeginInvoke(nullifyExceptionReportDelegate);
                                return;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                NotificationManager.Exception(this, e);
            }
        }

        /// <summary>
        /// The action string is split at its first dot into module and action ID. For example,
        /// "Mod.Run.All" gives module "Mod" and ID "Run.All". A string with no dot does nothing.
        /// </summary>
        public void InvokeAction(string action)
        {
            int index = action.IndexOf('.');
            if (index >= 0)
            {
                string module = action.Substring(0, index);
                string name = action.Substring(index + 1);

                foreach (BarItem item in leftList.BarManager.Items)
                {
                    UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
                    if (entry != null)
                    {
                        ActionEntry entryAction = entry.InvocationPoint.Action;
                        if (entryAction.ActionID == name && entryAction.Module.Name == module)
                        {
                            // UpdateStatus refreshes the item's Enabled state before it is tested.
                            // The action is invoked only when the item is enabled and visible at
                            // runtime, through its first enabled, visible link, and the method
                            // returns after that single invocation.
                            entry.UpdateStatus();
                            if (item.Enabled && (item.Visibility == BarItemVisibility.Always || item.Visibility == BarItemVisibility.OnlyInRuntime))
                                foreach (BarItemLink link in item.Links)
                                    if (link.Enabled && link.Visible)
                                    {
                                        UIActionEntry.Invoke(leftList.BarManager, new ItemClickEventArgs(item, link));
                                        return;
                                    }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the stored filters for the active palette's connection and rebuilds the criteria.
        /// It then calls the update timer's tick handler directly, so the content reloads at once
        /// instead of waiting for the timer.
        /// </summary>
        public static void ClearFilters()
        {
            ObjectPaletteControl palette = ActivePalette;
            if (palette != null && palette.Connection != null)
            {
                Global.Settings.FilterContext.ClearCollection(palette.Connection);
                palette.UpdateCriteria();
                palette.updateContentTimer_Tick(null, null);
            }
        }

        /// <summary>
        /// Enables the menu item under the same condition ClearFilters checks: an active palette
        /// that has a connection.
        /// </summary>
        public static void ClearFiltersIdle(BarItem item)
        {
            ObjectPaletteControl palette = ActivePalette;
            item.Enabled = palette != null && palette.Connection != null;
        }

        public static void RefreshLeft()
        {
            ObjectPaletteControl palette = ActivePalette;
            if (palette != null)
                palette.DoRefresh();
        }

        public static void RefreshRight()
        {
            ObjectPaletteControl palette = ActivePalette;
            if (palette != null)
                palette.DoRefreshRight();
        }

        public static void OpenExternalDov(object instance, ITrl[] trls)
        {
            OpenExternalDov(instance, trls, null);
        }

        public static ObjectViewerForm OpenExternalDov(object instance, ITrl[] trls, string sModuleCaption)
        {
            return OpenExternalDov(instance, trls, sModuleCaption, null);
        }

        /// <summary>
        /// Shows each TRL in an object viewer inside a Busy scope. A form is created lazily and
        /// reused until DisplayDov returns a control for it. That form is then docked, and the next
        /// TRL gets a fresh one. For example, with [A, B] where A yields no control and B does, one
        /// form serves both and is docked for B. A form left unused at the end is disposed. The
        /// result is the last docked form, or null if none was docked.
        /// </summary>
        public static ObjectViewerForm OpenExternalDov(object instance, ITrl[] trls, string sModuleCaption, int? imageIndex)
        {
            using (new Busy() as IDisposable)
            {
                ObjectViewerForm dockableForm = null, form = null;
                foreach (ITrl trl in trls)
                {
                    if (form == null)
                    {
                        form = new ObjectViewerForm(false);
                        if (sModuleCaption != null)
                            form.SetModuleCaption(sModuleCaption);
                    }
                    if (imageIndex.HasValue)
                        form.ImageIndex = imageIndex;
                    Control c = DisplayDov(form, trl, null);
                    if (c != null)
                    {
                        SetViewerCaption(form, c, trl.Description);
                        Global.MainForm.AddDocument(form);
                        dockableForm = form;
                        form = null;
                    }
                }
                if (form != null)
                    form.Dispose();
                return dockableForm;
            }
        }

        /// <summary>
        /// Shows each TRL in the object details window while the Busy scope is active.
        /// </summary>
        public static void AddObjectDetails(object instance, ITrl[] trls)
        {
            using (new Busy() as IDisposable)
            {
                foreach (ITrl trl in trls)
                    ObjectDetailsControl.ShowTrl(trl);
            }
        }

        /// <summary>
        /// True while a recreate still has a location or a selection to restore.
        /// </summary>
        private bool HasSelection
        {
            get
            {
                return recreateSelection.Count > 0 || recreateLocation != null;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, connection tree mode always counts as a tree.
        /// Plain Treeview counts only when there is no connection or the connection supports
        /// schemas.
        /// </summary>
        private bool IsTreeView
        {
            get
            {
                return PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview ||
                    PaneType == BrowserSettings.LeftPaneType.Treeview &&
                    (Connection == null || Connection.Capabilities.HasSchema);
            }
        }

        /// <summary>
        /// The complement for plain Treeview: with a connection that lacks schemas, Treeview mode
        /// behaves as a flat tree. FlatTree mode is always flat.
        /// </summary>
        private bool IsFlatTreeView
        {
            get
            {
                return PaneType == BrowserSettings.LeftPaneType.FlatTree ||
                    Connection != null && !Connection.Capabilities.HasSchema &&
                    PaneType == BrowserSettings.LeftPaneType.Treeview;
            }
        }
        /// <summary>
        /// Localized messages looked up under this control's type; the same lookup serves
        /// NoObjectString below.
        /// </summary>
        private static string WaitingLHSString { get { return Global.GetString(typeof(ObjectPaletteControl), "Waiting for object list to refresh"); } }
        private static string NoObjectString { get { return Global.GetString(typeof(ObjectPaletteControl), "No object details to show"); } }


        /// <summary>
        /// The left list's bar manager, toolbar and popup menu are exposed so callers can reach the
        /// palette's actions.
        /// </summary>
        public DevExpress.XtraBars.BarManager BarManager { get { return leftList.BarManager; } }
        public DevExpress.XtraBars.Bar Toolbar { get { return leftList.Toolbar; } }
        public DevExpress.XtraBars.PopupMenu PopupMenu { get { return leftList.PopupMenu; } }
        #endregion

        #region Event Methods

        /// <summary>
        /// A selection made by typing restarts changedSchemaTimer, so the schema applies only after
        /// typing pauses. A mouse selection is applied at once by calling the tick handler
        /// directly.
        /// </summary>
        private void schemaList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (keyReceived)
            {
                keyReceived = false;
                changedSchemaTimer.Stop();
                changedSchemaTimer.Start();
                return;
            }
            changedSchemaTimer_Tick(null, null);
        }
        /// <summary>
        /// Stops the timer so it fires once per pause, then applies the selected schema and clears
        /// nonStandardSchema. If no new key has arrived and this control holds focus, focus moves
        /// to the left list later. The delayed delegate checks again that the control is not
        /// disposing and still contains focus.
        /// </summary>
        private void changedSchemaTimer_Tick(object sender, EventArgs e)
        {
            Action delegateSchemaChange = null;

            changedSchemaTimer.Stop();
            if (schemaList.SelectedIndex >= 0)
            {
                CurrentSchema = schemaList.SelectedItem.ToString();
                nonStandardSchema = false;
                if (!keyReceived)
                {
                    if (this.ContainsFocus)
                    {
                        if (delegateSchemaChange == null)
                            delegateSchemaChange = () =>
                                {
                                    if (this.IsNotDisposingOrDisposed() && base.ContainsFocus)
                                    {
                                        this.ActiveControl = leftList;
                                        if (object.ReferenceEquals(this.ActiveControl, leftList))
                                        {
                                            leftList.Focus();
                                        }
                                    }
                                };
                        BeginInvoke(delegateSchemaChange);
                    }
                }
            }
        }
        /// <summary>
        /// Any key marks the change as typed and opens the drop-down. Enter is consumed and commits
        /// the value through the Leave handler.
        /// </summary>
        private void schemaList_KeyPress(object sender, KeyPressEventArgs e)
        {
            keyReceived = true;
            if (e.KeyChar != '\r' && !schemaList.IsPopupOpen)
                schemaList.ShowPopup();
            if (e.KeyChar == '\r')
            {
                e.Handled = true;
                schemaList_Leave(null, null);
            }
        }

        /// <summary>
        /// Clears keyReceived first, so an item chosen from the list takes the immediate path in
        /// SelectedIndexChanged. Free text that matches no item is unquoted by the connection's
        /// scheme and marked as a non-standard schema.
        /// </summary>
        private void schemaList_Leave(object sender, EventArgs e)
        {
            keyReceived = false;
            if (schemaList.SelectedIndex >= 0)
            {
                schemaList_SelectedIndexChanged(null, null);
            }
            else if (Connection != null)
            {
                string s = schemaList.EditValue as string;
                if (s != null)
                {
                    CurrentSchema = Connection.Scheme.Unquote(Connection, s, true);
                    nonStandardSchema = true;
                }
            }
        }

        /// <summary>
        /// Resizes on becoming visible, since the tab header sizes may not have been laid out while
        /// hidden.
        /// </summary>
        private void ObjectPaletteControl_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
                ResizeChildren(null, null);
        }

        /// <summary>
        /// Reads the tab control's non-public ViewInfo by reflection so that only the tab header
        /// strip stays visible. The height is the header height plus 2; for example, a 22-pixel
        /// header gives 24. With no pages the height becomes 0.
        /// </summary>
        private void ResizeChildren(object sender, EventArgs e)
        {
            if (tabs.Visible && tabs.Width > 0)
            {
                if (tabs.TabPages.Count > 0)
                {
                    System.Reflection.PropertyInfo viewInfo = tabs.GetType().GetProperty("ViewInfo",
                        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

                    DevExpress.XtraTab.ViewInfo.BaseTabControlViewInfo viewInfoObj =
                        viewInfo.GetValue(tabs, null) as DevExpress.XtraTab.ViewInfo.BaseTabControlViewInfo;

                    tabs.Height = viewInfoObj.HeaderInfo.Bounds.Height + 2;
                }
                else
                    tabs.Height = 0;
            }
        }

        /// <summary>
        /// A valid page index selects the type stored in that page's Tag; an out-of-range index
        /// clears the current type.
        /// </summary>
        private void TabChanged(object sender, TabPageChangedEventArgs e)
        {
            if (tabs.SelectedTabPageIndex < tabs.TabPages.Count && tabs.SelectedTabPageIndex >= 0)
                SelectObject(tabs.TabPages[tabs.SelectedTabPageIndex].Tag);
            else
                CurrentType = null;
        }

        /// <summary>
        /// The selected combo item's Value is passed on as a tag; no selection clears the current
        /// type.
        /// </summary>
        private void TypeListChanged(object sender, EventArgs e)
        {
            if (typeList.SelectedItem != null)
                SelectObject((typeList.SelectedItem as ImageComboBoxItem).Value);
            else
                CurrentType = null;
        }

        /// <summary>
        /// A string tag is used as the type itself. A TypeList tag chooses its DefaultType only if
        /// that type is in its list, else the first type, else null. For example, with Types [A, B]
        /// and DefaultType C, the result is A.
        /// </summary>
        private void SelectObject(object tag)
        {
            string s = tag as string;
            if (s != null)
                CurrentType = s;
            else
            {
                TypeList l = (TypeList)tag;
                if (l.DefaultType != null && l.Types.Contains(l.DefaultType))
                    CurrentType = l.DefaultType;
                else if (l.Types.Count > 0)
                    CurrentType = l.Types[0];
                else
                    CurrentType = null;
            }
        }

        /// <summary>
        /// Leaves editing mode and restarts the focus timer, so heavy work waits until focus
        /// settles. FindSchemaType then derives the type, schema and parent node from the new
        /// focus.
        /// </summary>
        private void FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            EditingMode = false;
            changedFocusTimer.Stop();
            changedFocusTimer.Start();
            bool criteriaChanged = false;

            TreeListNode focusedNode = leftList.List.FocusedNode;

            string type, schema;
            TreeListNode parent;
            FindSchemaType(out type, out schema, out parent);

            // For an untagged grouping node with children and nothing derivable, the schema comes
            // from the first child's schema-bound type. A current schema of "*" is left unchanged.
            if (focusedNode != null
                && type == null
                && schema == null
                && parent == null
                && focusedNode.Tag == null
                && focusedNode.Nodes.Count > 0)
            {
                ITrlType trlSchemaType = focusedNode.Nodes[0].Tag as ITrlType;
                if (trlSchemaType != null && trlSchemaType.InSchema && currentSchema != "*")
                    currentSchema = ((ITrl)trlSchemaType).Parser.Schema;
            }

            // A new type (other than "EXCEPTION") is applied first. A schema found alongside it is
            // adopted, and also stored as the connection's LastSchema, only when the type's TRL is
            // schema-bound or is not a type TRL. Columns and criteria are then rebuilt, and
            // actions are marked for update.
            if (type != currentType && type != "EXCEPTION" && type != null)
            {
                InternalSetType(type, false);

                ITrl trl = CurrentTypeTrl;
                ITrlType trlType = trl as ITrlType;
                if (trl != null && (trlType == null || trlType.InSchema))
                {
                    if (schema != currentSchema && schema != null)
                    {
                        if (currentSchema != "*")
                            currentSchema = schema;
                        Connection.LastSchema = lastSchema = schema;
                    }
                }
                if (parent != null)
                    UpdateColumns(parent);
                UpdateCriteria();
                criteriaChanged = true;
            }
            else if (schema != currentSchema && schema != null)
            {
                if (currentSchema != "*")
                    currentSchema = schema;
                Connection.LastSchema = lastSchema = schema;
                if (parent != null)
                    UpdateColumns(parent);
                UpdateCriteria();
            }

            // In tree mode, focusing a schema node takes the schema from that node. A schema-bound
            // TRL gives its parser schema, any other TRL gives its name, and an untagged node that
            // is not a SubParentNode gives its first column value.
            if (IsTreeView)
                if (Connection != null)
                {
                    if (type == Connection.SchemaTrl.Parser.Type && ObjectFromNode(focusedNode) != null)
                    {
                        ITrl trl = focusedNode.Tag as ITrl;
                        if (trl != null)
                        {
                            ITrlType trlType = trl as ITrlType;
                            if (trlType == null || trlType.InSchema)
                                schema = trl.Parser.Schema;
                            else
                                schema = trl.Name;
                        }
                        else if (!(focusedNode.Tag is SubParentNode))
                            schema = (string)focusedNode[0];
                    }
                    if (schema != null)
                        currentSchema = schema;
                }

            // Finds the nearest ExtraTabTrl, starting at the focused node and moving up its
            // ancestors; tab is null when none is on the path.
            ExtraTabTrl tab = focusedNode != null ? focusedNode.Tag as ExtraTabTrl : null;
            for (TreeListNode n = focusedNode; n != null; n = n.ParentNode)
                if ((tab = n.Tag as ExtraTabTrl) != null)
                    break;
            SubParentNode subParent = focusedNode != null ? focusedNode.Tag as SubParentNode : null;

            // The parser is taken from the node's TRL, else the enclosing tab, else the
            // sub-parent's TRL, else the current ExtraTabTrl. Inside a tab, the action type
            // changes only when the parser's type equals the tab's type.
            if (focusedNode != null && (focusedNode.Tag is ITrl ||
                tab != null ||
                subParent != null && subParent.Trl != null ||
                currentTrl is ExtraTabTrl))
            {
                ITrlParser parser;
                if (focusedNode.Tag is ITrl)
                    parser = ((ITrl)focusedNode.Tag).Parser;
                else if (tab != null)
                    parser = tab.Parser;
                else if (subParent != null && subParent.Trl != null)
                    parser = subParent.Trl.Parser;
                else
                    parser = ((ExtraTabTrl)currentTrl).Parser;

                if (parser.Type != currentActionType && parser.Type != "EXCEPTION")
                {
                    if (tab == null || parser.Type == tab.Parser.Type)
                    {
                        InternalSetType(parser.Type, true);
                        criteriaChanged = true;
                    }
                }
                // Only showable TRL nodes update lastLocation. A location is added to the history
                // when it differs from the entry at historyIndex, or historyIndex is negative, and
                // no recreate is aiming at a different location. Restoring a selection therefore
                // does not record the intermediate nodes.
                if (focusedNode.Tag is ITrl &&
                    focusedNode.Tag is ITrlShow)
                {
                    lastLocation = ((ITrl)focusedNode.Tag).Location;
                    if ((historyIndex < 0 || trlHistory[historyIndex].ToString() != lastLocation)
                        && (recreateLocation == null || recreateLocation == lastLocation))
                    {
                        trlHistory.Add(lastLocation);
                        historyIndex = -1;
                    }
                }
                else
                    lastLocation = null;
            }
            else
                lastLocation = null;

            // Actions are rebuilt only when the data type or action type changed, not on
            // schema-only moves.
            if (criteriaChanged)
                UpdateActions();
        }

        /// <summary>
        /// Convenience overload for callers that do not need the populated flag.
        /// </summary>
        private void ReadTrl(ITrl trl)
        {
            bool populated;
            ReadTrl(trl, out populated);
        }

        #endregion
    }
}
