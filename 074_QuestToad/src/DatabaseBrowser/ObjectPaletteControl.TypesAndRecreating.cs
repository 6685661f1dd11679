/*
 * Builds and orders the object-type entries shown in the browser's left pane, picks a default
 * type, fills the schema drop-down from the database list, and restores the user's previous
 * selection after the pane is rebuilt. updateContentTimer_Tick drives a refresh. In tree view it
 * builds a caption path in recreateSelection and a location string in recreateLocation, then
 * CheckSelection, CheckNodeSelection and CheckParents walk the tree nodes to focus and expand the
 * matching ones. In drop-down view it clears the nodes and reads the current type directly.
 * DoneRecreating resets the shared recreate state. ClearNodes and ExpandNode keep trl2Node in step
 * with the nodes that exist.
 */
using System;
using System.Windows.Forms;

namespace Quest.Toad.DatabaseBrowser
{
   public partial class ObjectPaletteControl : Quest.Toad.Gui.ToolWinControl, Quest.Toad.ActionManagement.IActionExtensible,
                                               Quest.Toad.Notification.IConnectionEventSink, Quest.Toad.Notification.IConnectionHierarchyEventSink, Quest.Toad.Notification.ISettingsEventSink,
                                               Quest.Toad.ActionManagement.IActionConnection, Quest.Toad.Gui.IConnectionControl, Quest.Toad.Db.ILocalSchemaContext,
                                               Quest.Toad.ActionManagement.IUIInvocationPoint, Quest.Toad.Gui.IEditControl, Quest.Toad.Gui.IEditControlOpen,
                                               Quest.Toad.WebBrowser.IHistoryControl, System.Windows.Forms.IMessageFilter, Quest.Toad.Grid.IRepositoryHolder, Quest.Toad.Notification.IFocusEventSink
   {
        /// <summary>
        /// Returns the type of the entry with the lowest order among those that pass the security
        /// check and are not hidden by their tab setting, or null if none qualifies. Entries
        /// without a setting get 1000, 1001, … in enumeration order. For example, A (no setting,
        /// 1000), B (setting order 5) and C (no setting, 1001) yield B.
        /// </summary>
        private string DefaultType(Quest.Toad.Trl.ITrlList typelisttrl)
        {
            int defaultOrder = 1000;
            int selectedOrder = -1;
            Quest.Toad.Trl.ITrl selectedTrl = null;

            foreach (var trl in typelisttrl.GetTrls())
            {
                var parser = new Quest.Toad.Trl.TrlParser(trl);
                if (Quest.Toad.Trl.TrlSecurity.CheckSecurity(trl.Connection, parser.Type))
                {
                    // When ReplacedTabs is set, stored settings are ignored and every entry uses
                    // the default order. Otherwise the setting is looked up under the key
                    // "connection type:object type".
                    BrowserSettings.TabSetting tabsetting = ReplacedTabs ? null : (BrowserSettings.TabSetting)BrowserSettings.Instance.TypeSettings[trl.Connection.Type + ":" + parser.Type];
                    int order = defaultOrder;
                    if (tabsetting != null)
                    {
                        if (!tabsetting.Visible)
                        {
                            // A hidden tab is skipped before defaultOrder is incremented, so it
                            // does not use up a default order number.
                            continue;
                        }
                        order = tabsetting.Order;
                    }
                    // A negative selectedOrder means nothing has been chosen yet. The strict
                    // less-than keeps the earlier entry when two orders tie.
                    if (selectedOrder < 0 || order < selectedOrder)
                    {
                        selectedOrder = order;
                        selectedTrl = trl;
                    }
                    defaultOrder++;
                }
            }
            if (selectedTrl != null)
            {
                // The selected entry is parsed again because only its type string is returned.
                var parser = new Quest.Toad.Trl.TrlParser(selectedTrl);
                return parser.Type;
            }
            return null;
        }

        /// <summary>
        /// Adds the extra-tab entries to the given collection itself, then returns the filtered and
        /// ordered result of the static overload. The caller's collection is therefore changed.
        /// </summary>
        private Quest.Toad.Trl.TrlCollection ReadTypes(Quest.Toad.Trl.TrlCollection trls)
        {
            // This one parser, built from the connection's type trl, is reused for every extra
            // tab: its Schema is set once and its Type is overwritten on each pass.
            var parser = new Quest.Toad.Trl.TrlParser(ConnectionTypeTrl);
            // In tree view the extra tabs take the schema of the first entry whose schema is
            // neither empty nor the placeholder value, so they sit under the same schema as the
            // listed types.
            if (IsTreeView)
            {
                foreach (var i in trls)
                {
                    if (!string.IsNullOrEmpty(i.Parser.Schema) && i.Parser.Schema != "DB2_SCHEMA_PLACEHOLDER")
                    {
                        parser.Schema = i.Parser.Schema;
                        break;
                    }
                }
            }
            foreach (var i in extraTabs)
            {
                parser.Type = i.Key;
                var tabtype = i.Value.GetTabType(PaneType);
                // The flags are tested separately, so one extra tab can add both a version-control
                // entry and a schema entry. The version-control entry is kept only if version
                // control reports it as controlled; otherwise it is disposed, because nothing else
                // holds it.
                if ((tabtype & ObjectPaletteTabType.VersionControlSchema) != 0)
                {
                    var trl = new ExtraTabTrl(this, TabExpandLocation(parser, ObjectPaletteTabType.VersionControlSchema), ObjectPaletteTabType.VersionControlSchema,
                                              Connection, i.Value);

                    if (Quest.Toad.VersionControl.VersionControlInstance.IsControlled(trl))
                    {
                        trls.Add(trl);
                    }
                    else
                    {
                        trl.Dispose();
                    }
                }
                if ((tabtype & ObjectPaletteTabType.Schema) != 0)
                {
                    trls.Add(new ExtraTabTrl(this, TabExpandLocation(parser, ObjectPaletteTabType.Schema), ObjectPaletteTabType.Schema, Connection, i.Value));
                }
            }

            return ReadTypes(trls, PaneType, ReplacedTabs);
        }

        /// <summary>
        /// Filters the entries and returns them in display order. A SortedList is keyed either by
        /// caption text, when the drop-down is sorted alphabetically, or by numeric order. Only one
        /// kind of key is used per call, because doresort is fixed before the loop.
        /// </summary>
        private static Quest.Toad.Trl.TrlCollection ReadTypes(Quest.Toad.Trl.TrlCollection trls, BrowserSettings.LeftPaneType paneType, bool replacedTabs)
        {

            System.Collections.SortedList order = new System.Collections.SortedList();
            int defaultOrder = 1000;
            // Alphabetical ordering applies only to the drop-down pane with the SortDropDown
            // setting on. The tree view and other panes always use numeric order.
            bool doresort = BrowserSettings.Instance.SortDropDown && paneType == BrowserSettings.LeftPaneType.Dropdown;
            string connectionSchemaType = null;

            foreach (var trl in trls)
            {
                var parser = new Quest.Toad.Trl.TrlParser(trl);
                // The schema type is taken from the first entry that has a connection. It is used
                // below to find the entry that represents schemas themselves.
                if (connectionSchemaType == null && trl.Connection != null) connectionSchemaType = trl.Connection.SchemaTrl.Parser.Type;

                if (trl is Quest.Toad.Trl.ShowListTrl) continue;
                // When tabs are replaced, entries that fail the security check are still shown.
                if (!Quest.Toad.Trl.TrlSecurity.CheckSecurity(trl.Connection, parser.Type) && !replacedTabs)
                {
                    continue;
                }
                BrowserSettings.TabSetting tabsetting =
                    replacedTabs || trl.Connection == null ? null : (BrowserSettings.TabSetting)BrowserSettings.Instance.TypeSettings[trl.Connection.Type + ":" + parser.Type];
                int direct = defaultOrder;
                // In the connection tree view only the types accepted by
                // IncludeInConnectionTreeview are kept. This check uses the entry's connection
                // type.
                if (paneType == BrowserSettings.LeftPaneType.ConnectionTreeview && !IncludeInConnectionTreeview(trl.Parser, trl.Connection.Type, connectionSchemaType))
                {
                    continue;
                }

                // For a connection without schemas, the entry of the schema type itself is
                // dropped, since there is nothing to list under it.
                if (trl.Connection != null && !trl.Connection.Capabilities.HasSchema && connectionSchemaType == parser.Type) continue;

                string text;

                // Caption precedence with a setting is: the setting's ParentDescription, then the
                // extra tab's own name, then the setting's Caption, then the entry name. The order
                // comes from the setting instead of the running default.
                if (tabsetting != null)
                {
                    if (!tabsetting.Visible)
                    {
                        continue;
                    }
                    if (tabsetting.ParentDescription != null)
                    {
                        text = tabsetting.ParentDescription;
                    }
                    else if (trl is ObjectPaletteControl.ExtraTabTrl)
                    {
                        text = trl.Name;
                    }
                    else if (tabsetting.Caption != null)
                    {
                        text = tabsetting.Caption;
                    }
                    else
                    {
                        text = trl.Name;
                    }
                    direct = tabsetting.Order;
                }
                else
                {
                    // Without a setting, a type entry's ParentDescription is preferred over its
                    // name, so entries sharing a parent description get the same caption text.
                    var trltype = trl as Quest.Toad.Trl.ITrlType;
                    if (trltype == null || trltype.ParentDescription == null)
                    {
                        text = trl.Name;
                    }
                    else
                    {
                        text = trltype.ParentDescription;
                    }
                }

                // Duplicate captions are made unique by appending underscores, so two "Tables"
                // entries become "Tables" and "Tables_". Both are kept, in the list's comparer
                // order.
                if (doresort)
                {
                    while (order.Contains(text))
                    {
                        text += "_";
                    }
                    order.Add(text, trl);
                }
                else
                {
                    // Order collisions move to the next free number. Two tabs with order 5 become
                    // 5 and 6, and a later tab with order 6 then becomes 7.
                    while (order.Contains(direct))
                    {
                        direct++;
                    }
                    order.Add(direct, trl);
                }
                // Only kept entries advance the default order, so the default numbers follow the
                // kept entries without gaps.
                defaultOrder++;
            }


            // The DictionaryEntry enumeration of a SortedList is in ascending key order, which
            // becomes the display order.
            var result = new Quest.Toad.Trl.TrlCollection();
            foreach (System.Collections.DictionaryEntry i in order)
            {
                result.Add((Quest.Toad.Trl.ITrl)i.Value);
            }
            return result;
        }

        /// <summary>
        /// Convenience overload that reads the connection type and schema type from the entry's own
        /// connection, so the entry must have one.
        /// </summary>
        public static bool IncludeInConnectionTreeview(Quest.Toad.Trl.ITrl trl)
        {
            return IncludeInConnectionTreeview(trl.Parser, trl.Connection.Type, trl.Connection.SchemaTrl.Parser.Type);
        }

        /// <summary>
        /// SNAPSHOT is shown only for the "Local Storage" and "TeamServer" connection types. The
        /// fixed list of table, view, synonym, folder, dataset and query types is always shown. Any
        /// other type is shown only if it is the connection's schema type. The position of the
        /// default label does not affect which case matches.
        /// </summary>
        public static bool IncludeInConnectionTreeview(Quest.Toad.Trl.ITrlParser parser, string connectionType, string schemaType)
        {
            string type = parser.Type;
            
            switch (type)
            {
                case "SNAPSHOT":
                    if (connectionType.Equals("Local Storage") || connectionType.Equals("TeamServer"))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    if (schemaType != type)
                    {
                        return false;
                    }
                    return true;
                case "TABLE":
                case "VIEW":
                case "SYNONYM":
                case "FOLDERLIST":
                case "PUBLICSYNONYM":
                case "DATASET":
                case "QUERY":
                    return true;
            }
        }

        /// <summary>
        /// Makes the database list read its children, using the filter context when the trl
        /// supports filtering. Only the call's effect matters, so the returned collection is
        /// discarded. It then refreshes the schema list.
        /// </summary>
        private void UpdateDatabaseTrl()
        {
            var listtrl = databaseTrl as Quest.Toad.Trl.ITrlList;
            if (listtrl != null)
            {
                var ut = databaseTrl as Quest.Toad.Trl.ITrlUpdate;
                if (ut != null)
                {
                    // The Updated handler is detached while the list is read, so an update raised
                    // by that read is not handled here. Reattaching it afterwards also keeps it
                    // from being subscribed twice across repeated calls.
                    ut.Updated -= new EventHandler(DatabaseListUpdated);
                }
                var ft = databaseTrl as Quest.Toad.Trl.ITrlFilter;
                if (ft != null)
                {
                    ft.GetFilteredTrls(Quest.Toad.Util.Global.Settings.FilterContext[databaseTrl]).GetType();
                }
                else
                {
                    listtrl.GetTrls().GetType();
                }
                if (ut != null)
                {
                    ut.Updated += new EventHandler(DatabaseListUpdated);
                }
                // If the list is not still loading, its data is applied now. Otherwise the
                // reattached Updated handler is left to run DatabaseListUpdated when loading ends.
                if (ut == null || !ut.Processing)
                {
                    DatabaseListUpdated(databaseTrl, null);
                }
            }
        }

        /// <summary>
        /// Decides whether a node matches level i of the pending recreate state. The node matches
        /// in one of three ways: an exact location match at the final level, a location that is an
        /// ancestor of recreateLocation, or a caption that matches recreateSelection[i] with
        /// matching parents. On a match it focuses (and possibly expands) the node and returns its
        /// location; otherwise it returns null.
        /// </summary>
        private string CheckNodeSelection(DevExpress.XtraTreeList.Nodes.TreeListNode node, int i)
        {
            var trl = node.Tag as Quest.Toad.Trl.ITrl;
            if (trl != null)
            {
                var location = trl.Location;
                // At the final caption level with a location pending, only an exact location match
                // counts, so a sibling that merely shares the caption is not chosen.
                if (recreateSelection.Count > 0 && recreateSelection.Count - 1 == i && recreateLocation != null)
                {
                    if (recreateLocation == location)
                    {
                        SetFocusedNode(node);
                        return location;
                    }
                    return null;
                }
                if (recreateLocation != null && recreateLocation.StartsWith(location))
                {
                    // The location must end exactly at a '/' boundary of recreateLocation. For
                    // example, "x/ab" is accepted for "x/ab/c", but not for "x/abc", even though
                    // StartsWith is true.
                    if (location.Length == recreateLocation.Length || recreateLocation.Length > location.Length && recreateLocation[location.Length] == '/')
                    {
                        SetFocusedNode(node);
                        // A node that is only an ancestor of the target is expanded so its
                        // children load and the walk can go deeper.
                        if (recreateLocation.Length != location.Length && IsTreeView)
                        {
                            ExpandNode(node);
                        }
                        return location;
                    }
                }
                // Column 0 holds the caption that StartRecreate recorded. CheckParents also
                // requires the ancestors to match the earlier levels, so identical captions under
                // different parents are told apart.
                if (recreateSelection.Count > i && (string)node[0] == recreateSelection[i] && CheckParents(node, i))
                {
                    SetFocusedNode(node);
                    if (IsTreeView)
                    {
                        // Intermediate levels and extra tabs are expanded so the next level loads.
                        // A final non-list entry is handed to TrlUpdated with an empty collection.
                        if (i != recreateSelection.Count - 1 || node.Tag is ExtraTabTrl)
                        {
                            ExpandNode(node);
                        }
                        else if (i == recreateSelection.Count - 1 && !(trl is Quest.Toad.Trl.ITrlList))
                        {
                            TrlUpdated(trl, new Quest.Toad.Trl.TrlCollection(), true, true);
                        }
                    }
                    return location;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first search at caption level i that returns the first matching location. Nodes
        /// without a tag, or holding a SubParentNode, are only grouping nodes, so their children
        /// are searched at the same level.
        /// </summary>
        private string CheckSelectionInternal(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, int i)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                string location;
                if (node.Tag == null || node.Tag is SubParentNode)
                {
                    location = CheckSelectionInternal(node.Nodes, i);
                }
                else
                {
                    location = CheckNodeSelection(node, i);
                }
                if (location != null)
                {
                    return location;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs one matching pass over a set of nodes at level i. Recreation ends when no node
        /// matched, the final level is reached, the pane is not a tree, or the exact location was
        /// hit. This happens only when the node set is not empty, so an unloaded level keeps the
        /// state for a later pass.
        /// </summary>
        private void CheckSelection(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, int i)
        {
            string location = null;

            if (recreateSelection.Count > i || recreateLocation != null)
            {
                location = CheckSelectionInternal(nodes, i);
            }
            if (location == null || i == recreateSelection.Count - 1 || !IsTreeView || recreateLocation == location)
            {
                if (nodes.Count > 0)
                {
                    DoneRecreating();
                }
            }
        }

        /// <summary>
        /// Walks up from the node, skipping grouping nodes, and compares each trl ancestor with
        /// recreateSelection from level i-1 down to 0. For example, with ["Schemas","HR","Tables"]
        /// and i=2, the parent must be "HR" and the next trl ancestor "Schemas". Running out of
        /// ancestors counts as a match.
        /// </summary>
        private bool CheckParents(DevExpress.XtraTreeList.Nodes.TreeListNode node, int i)
        {
            var current = node;

            for (int j = Math.Min(i, recreateSelection.Count) - 1; j >= 0; j--)
            {
                do
                {
                    current = current.ParentNode;
                } while (current != null && (current.Tag == null || current.Tag is SubParentNode));
                if (current == null)
                {
                    return true;
                }
                if ((string)current[0] != recreateSelection[j])
                {
                    // A mismatched ancestor abandons the whole recreation, not just this
                    // candidate.
                    DoneRecreating();
                    return false;
                }
            }
            return true;
        }

        private void DoneRecreating()
        {
            recreateSelection.Clear();
            recreateLocation = null;
        }

        /// <summary>
        /// Only list entries can load children. The node is recorded in trl2Node under the
        /// read-only parser key, the same key ClearNodes removes, before ReadTrl starts with a wait
        /// cursor.
        /// </summary>
        private void ExpandNode(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node.Tag is Quest.Toad.Trl.ITrlList)
            {
                trl2Node[Quest.Toad.Trl.TrlReadOnlyParserExtension.AsReadOnly(((Quest.Toad.Trl.ITrl)node.Tag).Parser)] = node;
                Cursor = Cursors.WaitCursor;
                ReadTrl((Quest.Toad.Trl.ITrl)node.Tag);
            }
        }

        /// <summary>
        /// Clears a node collection and returns its parent node, which is null for the root. With
        /// current set, it first detaches this control from the current trl's update and range
        /// events and drops it. Descendants are cleared first so their trl2Node entries are removed
        /// too.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode ClearNodes(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, bool current, bool focus)
        {
            if (currentTrl != null)
            {
                if (current)
                {
                    var ut = currentTrl as Quest.Toad.Trl.ITrlUpdate;
                    if (ut != null)
                    {
                        this.UnsubscribeFromTrlUpdate(ut);
                    }
                    var ute = currentTrl as Quest.Toad.Trl.ITrlUpdateExtended;
                    if (ute != null)
                    {
                        ute.RangeAvailable -= new Quest.Toad.Trl.RangeAvailableHandler(TrlRangeAvailable);
                    }
                    currentTrl = null;
                }
            }
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in new Quest.Toad.Util.Iterators.IterIsolate(nodes))
            {
                if (node.Nodes.Count > 0)
                {
                    // Recursive calls pass false for both flags, so only the outermost call
                    // touches currentTrl and the focus.
                    ClearNodes(node.Nodes, false, false);
                }
                var trl = node.Tag as Quest.Toad.Trl.ITrl;
                if (trl != null)
                {
                    trl2Node.Remove(Quest.Toad.Trl.TrlReadOnlyParserExtension.AsReadOnly(trl.Parser));
                }
            }
            // Checks whether the focused node lies inside the cleared collection. It climbs until
            // a parent owns this collection; reaching the top without one means the focus is
            // elsewhere, unless the collection is the root. Focus is then moved only in the first
            // case.
            if (focus)
            {
                var n = leftList.List.FocusedNode;
                if (n != null)
                {
                    while (n.ParentNode != null)
                    {
                        if (n.ParentNode.Nodes == nodes)
                        {
                            break;
                        }
                        n = n.ParentNode;
                    }

                    if (n.ParentNode == null)
                    {
                        if (nodes != leftList.List.Nodes)
                            focus = false;
                    }
                }
            }
            if (focus)
            {
                nodes.Clear();
                // After clearing, focus moves to the owner of the cleared collection, or to the
                // first root node when the root collection was cleared.
                if (nodes.ParentNode != null)
                {
                    SetFocusedNode(nodes.ParentNode);
                }
                else
                {
                    SetFocusedNode(leftList.List.Nodes.FirstNode);
                }
            }
            else
            {
                nodes.Clear();
            }
            return nodes.ParentNode;
        }

        /// <summary>
        /// Fills the schema drop-down from the database list and selects a schema. The choice is,
        /// in order: "*" when allowed and no schema was chosen, then an exact name match, then a
        /// case-insensitive match, then the first available item.
        /// </summary>
        private void DatabaseListUpdated(object sender, System.EventArgs e)
        {
            if (databaseTrl == null)
            {
                return;
            }
            // In drop-down mode a change in which types are available may rebuild the whole UI,
            // and that rebuild replaces this refresh.
            if (!IsTreeView && typeTrls != null && CheckAvailableInSchema())
            {
                return;
            }
            var ut = databaseTrl as Quest.Toad.Trl.ITrlUpdate;
            var listtrl = databaseTrl as Quest.Toad.Trl.ITrlList;
            var filtertrl = databaseTrl as Quest.Toad.Trl.ITrlFilter;
            bool processing = ut != null && ut.Processing;
            // The default schema is the current schema, or the connection's last schema when none
            // is set.
            string defaultschema = this.CurrentSchema;
            if (string.IsNullOrEmpty(defaultschema) && Connection != null)
            {
                defaultschema = Connection.LastSchema;
            }
            Quest.Toad.Trl.TrlCollection trls;
            if (filtertrl != null)
            {
                trls = filtertrl.GetFilteredTrls(Quest.Toad.Util.Global.Settings.FilterContext[databaseTrl]);
            }
            else
            {
                trls = listtrl.GetTrls();
            }
            // Loading is checked again after the read, since the read itself can start an update.
            // The list is then filled later by the Updated event.
            if ((processing || (ut != null && ut.Processing)))
            {
                return;
            }
            this.schemaList.Properties.Items.Clear();
            bool selected = false;
            if (this.allowAllSchema)
            {
                this.schemaList.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem("*"));
                // "*" becomes the default when it is already the default, or when the connection
                // has neither a last schema nor a specified default.
                if (defaultschema == "*" || (!(Connection as Quest.Toad.Db.Connection).HasLastSchema && !(Connection as Quest.Toad.Db.Connection).SpecifiedDefault))
                {
                    defaultschema = "*";
                    // When the index already equals the target, assigning it changes nothing, so
                    // the change handler is called directly to make sure it runs. The same pattern
                    // recurs below.
                    if (this.schemaList.SelectedIndex != 0)
                    {
                        this.schemaList.SelectedIndex = 0;
                    }
                    else
                    {
                        schemaList_SelectedIndexChanged(null, null);
                    }
                    selected = true;
                }
            }
            if (!this.IsTreeView)
            {
                int maybeindex = -1;
                foreach (var sch in trls)
                {
                    var acc = sch as Quest.Toad.Trl.ITrlAccess;
                    // Schemas the user cannot access are not offered.
                    if (acc != null && !acc.HasAccess)
                    {
                        continue;
                    }
                    string schema = sch.Name;
                    var img = sch as Quest.Toad.Trl.ITrlImages;
                    if (img != null && img.ImageIndex >= 0)
                    {
                        this.schemaList.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(schema, img.ImageIndex));
                    }
                    else
                    {
                        this.schemaList.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(schema));
                    }
                    if (schema == defaultschema)
                    {
                        int idx = this.schemaList.Properties.Items.Count - 1;
                        if (this.schemaList.SelectedIndex != idx)
                        {
                            this.schemaList.SelectedIndex = idx;
                        }
                        else
                        {
                            schemaList_SelectedIndexChanged(null, null);
                        }
                        selected = true;
                    }
                    else if (!selected && string.Compare(schema, defaultschema, true) == 0)
                    {
                        maybeindex = this.schemaList.Properties.Items.Count - 1;
                    }
                }
                if (!selected && maybeindex >= 0)
                {
                    if (this.schemaList.SelectedIndex != maybeindex)
                    {
                        this.schemaList.SelectedIndex = maybeindex;
                    }
                    else
                    {
                        schemaList_SelectedIndexChanged(null, null);
                    }
                    selected = true;
                }
            }
            if (!selected && !this.IsTreeView)
            {
                // A non-standard schema is shown by typing its name. If that name resolves to an
                // item, the flag is cleared and the method ends here.
                if (nonStandardSchema && !string.IsNullOrEmpty(defaultschema))
                {
                    this.schemaList.Text = defaultschema;
                    if (this.schemaList.SelectedIndex >= 0)
                    {
                        nonStandardSchema = false;
                        return;
                    }
                }
                else if (this.schemaList.SelectedIndex < 0)
                {
                    // With "*" at index 0, the first real schema at index 1 is preferred. Without
                    // any schema items, the current schema is put in as the edit value.
                    if (this.allowAllSchema)
                    {
                        if (this.schemaList.Properties.Items.Count > 1)
                        {
                            this.schemaList.SelectedIndex = 1;
                        }
                        else
                        {
                            this.schemaList.EditValue = currentSchema;
                        }
                    }
                    else if (this.schemaList.Properties.Items.Count > 0)
                    {
                        this.schemaList.SelectedIndex = 0;
                    }
                    else
                    {
                        this.schemaList.EditValue = currentSchema;
                    }
                    // If nothing could be selected, the change handler still runs once so the pane
                    // reflects the current schema value.
                    if (!processing && this.schemaList.SelectedIndex < 0)
                    {
                        schemaList_SelectedIndexChanged(null, null);
                        return;
                    }
                }
                else
                {
                    schemaList_SelectedIndexChanged(null, null);
                }
            }
        }

        private void StartRecreate()
        {
            StartRecreate(leftList.List.FocusedNode);
        }

        /// <summary>
        /// Records the path from the root to the node as trl node captions, root first, in
        /// recreateSelection. recreateLocation is filled at most once, from the first trl node met
        /// at the top of the loop. An expanded node adds a trailing null level, so on rebuild that
        /// node is not the last level and CheckNodeSelection expands it again.
        /// </summary>
        private void StartRecreate(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            recreating = true;
            recreateSelection.Clear();
            if (node != null && node.Expanded)
            {
                recreateSelection.Add(null);
            }
            while (true)
            {
                if (recreateLocation == null && node != null)
                {
                    var trl = node.Tag as Quest.Toad.Trl.ITrl;
                    if (trl != null)
                    {
                        recreateLocation = trl.Location;
                    }
                }
                // Grouping nodes without a trl are skipped, so their captions are never part of
                // the path, matching how CheckParents skips them.
                while (node != null && !(node.Tag is Quest.Toad.Trl.ITrl))
                {
                    node = node.ParentNode;
                }
                if (node == null)
                {
                    return;
                }
                recreateSelection.Insert(0, (string)node[0]);
                node = node.ParentNode;
            }
        }

        /// <summary>
        /// Rebuilds the action items only when the action type, the connection or the double-click
        /// setting has changed since the last render.
        /// </summary>
        private void UpdateActions()
        {
            int i = 0;
            if (lastRenderedType != this.currentActionType || this.lastRenderedConnection != this.Connection || lastOpenAction != BrowserSettings.Instance.DoubleClickOpensDetails)
            {
                lastRenderedType = this.currentActionType;
                lastRenderedConnection = this.Connection;
                lastOpenAction = BrowserSettings.Instance.DoubleClickOpensDetails;
                // The index advances only past items that are kept, because RemoveAt shifts the
                // next item into the same position.
                while (leftList.BarManager.Items.Count > i)
                {
                    var item = leftList.BarManager.Items[i];
                    if (Quest.Toad.ActionManagement.UIActionEntry.GetUIActionEntry(item) != null || item is Quest.Toad.ActionManagement.ActionSubItem)
                    {
                        item.Links.Clear();
                        leftList.BarManager.Items.RemoveAt(i);
                        item.Dispose();
                    }
                    else
                    {
                        i++;
                    }
                }
                if (Connection != null)
                {
                    // The dock controls are batched in BeginUpdate and EndUpdate while the actions
                    // render. The finally block makes sure EndUpdate runs even if rendering
                    // throws.
                    foreach (DevExpress.XtraBars.BarDockControl i2 in leftList.BarManager.DockControls)
                    {
                        i2.BeginUpdate();
                    }
                    try
                    {
                        Quest.Toad.ActionManagement.ActionsRenderer.RenderExternalActions(this);
                        // The first popup link that is not the details item starts a new group,
                        // which separates the rendered actions from the details entry.
                        foreach (DevExpress.XtraBars.BarItemLink item in this.PopupMenu.ItemLinks)
                        {
                            if (item.Item != leftList.DetailsItem)
                            {
                                item.BeginGroup = true;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        foreach (DevExpress.XtraBars.BarDockControl i2 in leftList.BarManager.DockControls)
                        {
                            i2.EndUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deferred refresh of the pane. If the connection's sync object is busy, it releases the
        /// connection and retries in 50 ms. Otherwise the monitor is entered and left at once, only
        /// to probe that the connection is free, and the interval goes back to 100 ms.
        /// </summary>
        private void updateContentTimer_Tick(object sender, EventArgs e)
        {
            updateContentTimer.Stop();
            if (Connection == null)
            {
                return;
            }
            var currentConnection = this.Connection;
            var dbConnection = currentConnection.Db();
            object sync = ((Quest.Toad.Db.Connection)currentConnection).SyncObject(dbConnection);
            if (!System.Threading.Monitor.TryEnter(sync))
            {
                currentConnection.Release(dbConnection);
                updateContentTimer.Interval = 50;
                updateContentTimer.Start();
                return;
            }
            this.updateContentTimer.Interval = 100;
            System.Threading.Monitor.Exit(sync);
            currentConnection.Release(dbConnection);
            if (!this.IsTreeView && typeTrls != null)
            {
                // In drop-down mode, grid columns beyond the first two and the repository items
                // they used are removed before the types are shown again.
                if (leftList.List.Columns.Count > 2)
                {
                    leftList.List.ClearSorting();
                    do
                    {
                        leftList.List.Columns.RemoveAt(2);
                    }
                    while (leftList.List.Columns.Count > 2);
                    while (persistentRepository.Items.Count > 0)
                    {
                        persistentRepository.Items[0].Dispose();
                    }
                }
                if (CheckAvailableInSchema())
                {
                    return;
                }
                ResizeChildren(null, null);
            }
            UpdateActions();
            try
            {
                var connection = currentConnection as Quest.Toad.Db.Connection;
                var schemaTrl = connection.SchemaTrl;
                // A remembered location is reused only if it lies under this connection's type
                // path, so a location from another connection is not restored.
                if (recreateLocation == null && lastLocation != null)
                {
                    if (lastLocation.StartsWith(connection.TypeTrlPath))
                    {
                        recreateLocation = lastLocation;
                    }
                }
                if (IsTreeView)
                {
                    var parser = new Quest.Toad.Trl.TrlParser(ConnectionTypeTrl);
                    // With no type chosen yet, the highest-priority visible type from DefaultType
                    // is set, and the actions are updated for it.
                    if (currentType == null)
                    {
                        InternalSetType(DefaultType(ConnectionTypeTrl as Quest.Toad.Trl.ITrlList), false);
                        UpdateActions();
                    }
                    parser.Type = currentType;
                    Quest.Toad.Trl.ITrl trl;
                    if (currentType != null && extraTabs.ContainsKey(currentType))
                    {
                        var tabtype = (extraTabs[currentType].GetTabType(PaneType));
                        trl = new ExtraTabTrl(this,
                                              TabExpandLocation(parser, tabtype), tabtype, connection, extraTabs[currentType]);
                    }
                    else
                    {
                        trl = Quest.Toad.Trl.TrlScheme.CreateTrl(parser.ToString(), connection);
                    }
                    // Builds the caption path to restore when it was not filled in beforehand. For
                    // a type in a schema, the result is roughly [schema tab caption, current
                    // schema, optional parent description, type caption, item name or last
                    // schema].
                    if (trl != null && !this.prefilledRecreating)
                    {
                        recreateSelection.Clear();
                        var tabsetting = TypeSettings(trl);
                        if (tabsetting.ParentDescription != null) recreateSelection.Add(tabsetting.ParentDescription);
                        recreateSelection.Add(tabsetting.Caption);
                        bool innamespace = false;
                        if (recreateLocation != null)
                        {
                            innamespace = recreateLocation.StartsWith(trl.Location);
                        }
                        // If the remembered location is inside this type, the name of the entry at
                        // that location becomes the last level. The temporary trl is disposed once
                        // its name is read.
                        if (recreateLocation != null && innamespace != false)
                        {
                            var addTrl = Quest.Toad.Trl.TrlScheme.CreateTrl(recreateLocation, trl.Connection);
                            recreateSelection.Add(addTrl.Name);
                            var d = addTrl as IDisposable;
                            if (d != null)
                                d.Dispose();
                        }
                        else if (this.CurrentType == schemaTrl.Parser.Type)
                        {
                            recreateSelection.Add(connection.LastSchema);
                        }
                        var tt = trl as Quest.Toad.Trl.ITrlType;
                        bool inschema = tt == null || tt.InSchema;
                        if (inschema)
                        {
                            if (this.currentSchema == null) this.currentSchema = connection.LastSchema;
                            recreateSelection.Insert(0, this.currentSchema);
                            tabsetting = TypeSettings(schemaTrl);
                            recreateSelection.Insert(0, tabsetting.Caption);
                        }
                        var d2 = trl as IDisposable;
                        if (d2 != null)
                            d2.Dispose();
                    }
                    connection = null;
                    // Matching starts at level 0 from the root nodes. Deeper levels follow as
                    // nodes expand.
                    CheckSelection(leftList.List.Nodes, 0);
                }
                else
                {
                    connection = null;
                    var trl = CurrentTypeTrl;
                    // Drop-down mode: the old nodes and current trl are released before the new
                    // type's trl is installed. It is read directly unless CreateParentTypes
                    // handles it.
                    this.ClearNodes(leftList.List.Nodes, true, true);
                    this.currentTrl = trl;
                    if (currentTrl != null)
                    {
                        if (!CreateParentTypes(null, this.currentType))
                        {
                            Cursor = Cursors.WaitCursor;
                            ReadTrl(currentTrl);
                        }
                    }
                }
                prefilledRecreating = false;
                FocusedNodeChanged(null, null);
            }
            finally
            {
                SetDefaultCursor();
                // If more than one update was counted, the tick runs once more right away to pick
                // up the later request. The counter is reset to 0 in both cases.
                if (updateContentCount > 1)
                {
                    updateContentCount = 0;
                    updateContentTimer_Tick(null, null);
                }
                else
                {
                    updateContentCount = 0;
                }
            }
        }

        /// <summary>
        /// Returns true and rebuilds the UI when any extended type's availability in the current
        /// schema differs from whether it is shown. Callers then stop their own refresh, and the
        /// pending update count is reset.
        /// </summary>
        private bool CheckAvailableInSchema()
        {
            foreach (Quest.Toad.Trl.ITrl trl in typeTrls)
            {
                Quest.Toad.Trl.ITrlTypeExtended tt = trl as Quest.Toad.Trl.ITrlTypeExtended;
                if (tt != null)
                {
                    bool available = tt.AvailableInSchema(CurrentSchema);
                    if ((available && !shownTypes.Contains(trl)) || (!available && shownTypes.Contains(trl)))
                    {
                        RebuildUI();
                        updateContentCount = 0;
                        return true;
                    }
                }
            }
            return false;
        }
   }
}
