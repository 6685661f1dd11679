/*
 * Builds and refreshes the left-hand object palette of the browser control. It reacts to
 * view-option menu clicks and drag starts, and rebuilds the palette as a flat tree, a type
 * drop-down, tab pages or a type tree, optionally grouped per connection. RebuildUI is the centre:
 * it clears the old Trl state and either hides everything when no connection is usable, or
 * repopulates the chosen layout from the Trls returned by ReadTypes, which adds extra-tab Trls to
 * a connection's type list. TypeSettings supplies each type's caption and group, and SetNodeImage
 * composes cache and version-control overlays onto node icons. During a rebuild the tab, type-list
 * and focus handlers are detached so that programmatic selection changes don't fire them, and
 * UpdateContent defers the content refresh to a timer.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using Quest.Toad.Notification;
using System.ComponentModel;
using Quest.Toad.Util;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using System.Drawing;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using System.Windows.Forms.VisualStyles;
using System.Windows.Input;
using Quest.Toad.Controls;
using Quest.Toad.VersionControl;
using Quest.PersistentCache;

namespace Quest.Toad.DatabaseBrowser
{
    public partial class ObjectPaletteControl : Quest.Toad.Gui.ToolWinControl, 
        IActionExtensible, IConnectionEventSink, IConnectionHierarchyEventSink,
        ISettingsEventSink, IActionConnection, IConnectionControl, ILocalSchemaContext, 
        IUIInvocationPoint, IEditControl, IEditControlOpen, Quest.Toad.WebBrowser.IHistoryControl,
        IMessageFilter, IRepositoryHolder, IFocusEventSink
    {
        /// <summary>
        /// Maps the clicked view menu item to a left-pane layout, saves it to the shared
        /// BrowserSettings, optionally toggles tab icons, and then rebuilds. For example, clicking
        /// TreeItem sets paneType to Treeview, stores it and calls RebuildUI, which redraws the
        /// palette as a type tree.
        /// </summary>
        void ChangeViewOption(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item == leftList.TabbedMultilineItem)
            {
                paneType = BrowserSettings.LeftPaneType.TabbedMultiline;
            }
            else if (e.Item == leftList.TabbedSinglelineItem)
            {
                paneType = BrowserSettings.LeftPaneType.Tabbed;
            }
            else if (e.Item == leftList.TreeItem)
            {
                paneType = BrowserSettings.LeftPaneType.Treeview;
            }
            else if (e.Item == leftList.FlatTreeItem)
            {
                paneType = BrowserSettings.LeftPaneType.FlatTree;
            }
            else if (e.Item == leftList.DropDownItem)
            {
                paneType = BrowserSettings.LeftPaneType.Dropdown;
            }
            else if (e.Item == leftList.ConnectionTreeItem)
            {
                paneType = BrowserSettings.LeftPaneType.ConnectionTreeview;
            }
            else if (paneType == BrowserSettings.Instance.PaneType)
            {
                paneType = BrowserSettings.LeftPaneType.Default;
            }

            // Writes the PaneType property, not the paneType field, into the settings, and it does
            // so on every click, including the icon toggle.
            BrowserSettings.Instance.PaneType = PaneType;
            // The icon toggle is checked apart from the layout chain above and flips the global
            // flag. RebuildUI reads that flag when it assigns the drop-down's image list.
            if (e.Item == leftList.ShowIconItem)
            {
                BrowserSettings.Instance.ShowTabIcons = !BrowserSettings.Instance.ShowTabIcons;
            }

            // One rebuild applies both the layout and the icon change. It does nothing while the
            // control is Locked.
            RebuildUI();
        }

        /// <summary>
        /// Starts a custom drag that carries cloned Trls of every selected node instead of letting
        /// the tree list move its nodes.
        /// </summary>
        void List_BeforeDragNode(object sender, DevExpress.XtraTreeList.BeforeDragNodeEventArgs e)
        {
            // Turning off the tree list's own node drag leaves DoDragDrop below as the only drag
            // operation.
            e.CanDrag = false;

            TrlCollection trls = new TrlCollection();
            // Adds the focused node and the node being dragged to the selection, so that dragging
            // an unselected node still includes it in the payload.
            if (!leftList.List.Selection.Contains(leftList.List.FocusedNode))
            {
                leftList.List.Selection.Add(leftList.List.FocusedNode);
            }
            if (!leftList.List.Selection.Contains(e.Node))
            {
                leftList.List.Selection.Add(e.Node);
            }
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in new Util.Iterators.IterIsolate(leftList.List.Selection))
            {
                // Nodes without an ITrl tag are skipped. In the tree layouts built by RebuildUI
                // these are the connection nodes and the group parent nodes, which get no Tag.
                ITrl trl = node.Tag as Quest.Toad.Trl.ITrl;
                if (trl != null)
                {
                    // Each Trl goes through CloneTrl before it is added to the payload.
                    trls.Add(CloneTrl(trl));
                }
            }
            // If no selected node carries a Trl, no drag starts at all.
            if (trls.Count > 0)
            {
                // The Trl list is stored under one custom format and its list location under a
                // second one, with auto-conversion turned off. Only Copy is offered as a drop
                // effect.
                System.Windows.Forms.DataObject data = new DataObject("x-application/toad-trl-list", trls);
                data.SetData("x-application/toad-trl-location", false, trls.GetListLocation());
                DoDragDrop(data, DragDropEffects.Copy);
            }
        }

        /// <summary>
        /// Requests a content refresh. When updateContentCount is zero it only enables
        /// updateContentTimer and leaves the count at zero. Otherwise it increments the count and
        /// leaves the timer as it is, so a count of 2 becomes 3. The count is not reset anywhere in
        /// this method.
        /// </summary>
        private void UpdateContent()
        {
            if (updateContentCount == 0)
            {
                updateContentTimer.Enabled = true;
            }
            else
            {
                updateContentCount += 1;
            }
        }

        /// <summary>
        /// Rebuilds the whole palette for the current connection and layout. Without a usable
        /// connection it clears all Trl state and hides the panels. Otherwise it clears and
        /// repopulates the tabs, the type drop-down, the schema list and the tree nodes, then
        /// reattaches its event handlers and schedules a content refresh.
        /// </summary>
        void RebuildUI()
        {
            if (Locked)
            {
                return;
            }
            // The cached selection is dropped on every rebuild that isn't skipped by Locked.
            selectionCache = null;

            // FocusedNodeChanged stays detached while nodes are cleared and added. Only the
            // connected branch attaches it again near the end, so after the empty branch the
            // handler remains detached.
            leftList.List.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(FocusedNodeChanged);

            // The schema box accepts typed text only when the EditableSchemaList setting is on;
            // otherwise it becomes pick-only.
            if (BrowserSettings.Instance.EditableSchemaList)
            {
                schemaList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            }
            else
            {
                schemaList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            }


            // The schema-change delay follows the editor's AutoListDelay with a floor of 100: a
            // setting of 50 yields 100, and 300 stays 300.
            changedSchemaTimer.Interval = Math.Max(EditorSettings.Instance.AutoListDelay, 100);

            UpdateBackground();

            // The empty branch runs when there is no connection, unless the ConnectionTreeview
            // layout still has visible connections to list. That layout can show every connection
            // without a current one.
            if (Connection == null && (PaneType != BrowserSettings.LeftPaneType.ConnectionTreeview || Global.VisibleConnections.Count == 0))
            {
                // Every Trl reference of the old content is released before the panels are hidden.
                currentTrl = null;
                databaseTrl = null;
                typeTrls = null;
                dontFocusNode = null;
                
                columnList.Trl = null;

                shownTypes.Clear();
                UnsubscribeAllTrlUpdate();
                schemaListPanel.Visible = false;
                criteriaPanel.Visible = false;
                typeList.Visible = false;
                tabs.Visible = false;

                // TabChanged is detached only around clearing the pages, so removing the selected
                // page does not fire it.
                tabs.SelectedPageChanged -= new DevExpress.XtraTab.TabPageChangedEventHandler(TabChanged);
                tabs.TabPages.Clear();
                tabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(TabChanged);
                
                ClearNodes(leftList.List.Nodes, true, true);
                leftList.FilteredPanel.Visible = false;
                leftList.Clear();

                // The column list and the actions are refreshed against the now-empty state.
                UpdateColumnList(null);
                UpdateActions();
            }
            else
            {
                StartRecreate();
                tabs.Visible = false;
                bool isTab = false;
                // Both selection handlers are detached so that filling the items and setting
                // SelectedItem or SelectedTabPage don't fire them. The finally block attaches them
                // again even if population throws.
                typeList.SelectedIndexChanged -= new EventHandler(TypeListChanged);
                tabs.SelectedPageChanged -= new DevExpress.XtraTab.TabPageChangedEventHandler(TabChanged);

                // schemaTrlLocation and schemaType are refreshed from the connection's SchemaTrl
                // unless heterogeneousQuery is set. The tree build compares against
                // schemaTrlLocation to keep the schema type out of groups.
                if (!heterogeneousQuery && Connection != null)
                {
                    ITrl schemaTrl = Connection.SchemaTrl;
                    schemaTrlLocation = schemaTrl.Location;
                    schemaType = schemaTrl.Parser.Type;
                }

                try
                {
                    // All visual lists and the trl2Node map, which links read-only Trl parsers to
                    // tree nodes, are emptied before repopulation.
                    tabs.TabPages.Clear();
                    typeList.Properties.Items.Clear();
                    schemaList.Properties.Items.Clear();
                    trl2Node.Clear();
                    ClearTypeTrls();
                    ClearNodes(leftList.List.Nodes, true, true);
                    leftList.List.Selection.Clear();
                    // The flat tree layout is set up here and skips the type-reading code in the
                    // else branch. It shows the schema picker whenever the connection supports
                    // schemas, plus the criteria panel and root lines.
                    if (IsFlatTreeView)
                    {
                        schemaListPanel.Visible = Connection.Capabilities.HasSchema;
                        criteriaPanel.Visible = true;
                        typeList.Visible = false;
                        leftList.List.OptionsView.ShowRoot = true;
                    }
                    else
                    {
                        switch (PaneType)
                        {
                            case BrowserSettings.LeftPaneType.Dropdown:
                                {
                                    // The schema picker appears only when the connection supports
                                    // schemas and AnySchemaTrl finds at least one schema-level
                                    // type.
                                    schemaListPanel.Visible = Connection.Capabilities.HasSchema && AnySchemaTrl();
                                    criteriaPanel.Visible = true;
                                    typeList.Visible = true;
                                    // The drop-down gets the shared image list only while
                                    // ShowTabIcons is on.
                                    typeList.Properties.SmallImages = BrowserSettings.Instance.ShowTabIcons ? Global.ImageList : null;
                                    leftList.List.OptionsView.ShowRoot = false;
                                    break;
                                }
                            case BrowserSettings.LeftPaneType.Tabbed:
                                {
                                    schemaListPanel.Visible = Connection.Capabilities.HasSchema && AnySchemaTrl();
                                    criteriaPanel.Visible = true;
                                    typeList.Visible = false;
                                    // isTab makes the finally block show the tab control once its
                                    // pages exist; until then it stays hidden.
                                    isTab = true;
                                    tabs.MultiLine = DevExpress.Utils.DefaultBoolean.False;
                                    tabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
                                    tabs.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
                                    leftList.List.OptionsView.ShowRoot = false;
                                    break;
                                }
                            case BrowserSettings.LeftPaneType.TabbedMultiline:
                                {
                                    schemaListPanel.Visible = Connection.Capabilities.HasSchema && AnySchemaTrl();
                                    criteriaPanel.Visible = true;
                                    typeList.Visible = false;
                                    isTab = true;
                                    // The only difference from the Tabbed case is that the headers
                                    // wrap onto several lines.
                                    tabs.MultiLine = DevExpress.Utils.DefaultBoolean.True;
                                    tabs.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
                                    tabs.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
                                    leftList.List.OptionsView.ShowRoot = false;
                                    break;
                                }
                            // Both tree layouts share this code. Treeview lists the current
                            // connection's types at the root, and ConnectionTreeview adds one
                            // top-level node per connection.
                            case BrowserSettings.LeftPaneType.Treeview:
                            case BrowserSettings.LeftPaneType.ConnectionTreeview:
                                {
                                    // The tree layouts use no schema list, so the previous
                                    // databaseTrl is disposed and cleared here. It is only cleared
                                    // when it implements IDisposable.
                                    IDisposable d = databaseTrl as IDisposable;
                                    if (d != null)
                                    {
                                        d.Dispose();
                                        databaseTrl = null;
                                    }
                                    schemaListPanel.Visible = false;
                                    criteriaPanel.Visible = true;
                                    typeList.Visible = false;
                                    leftList.List.OptionsView.ShowRoot = true;
                                    List<ITrl> trls = new List<ITrl>(); ;
                                    if (PaneType == BrowserSettings.LeftPaneType.Treeview)
                                    {
                                        trls.Add(ConnectionTypeTrl);
                                    }
                                    else
                                    {
                                        // Iterates Global.Connections and skips heterogeneous
                                        // ones. The empty-branch test above counts
                                        // Global.VisibleConnections instead.
                                        foreach (IConnection connection in Global.Connections)
                                        {
                                            if (!connection.TypeTrl.Connection.Capabilities.Heterogeneous)
                                            {
                                                trls.Add(connection.TypeTrl);
                                            }
                                        }
                                    }
                                    foreach (ITrl t in trls)
                                    {
                                        // Roots that are not ITrlList contribute no nodes.
                                        ITrlList typeListTrl = t as ITrlList;
                                        if (typeListTrl != null)
                                        {
                                            DevExpress.XtraTreeList.Nodes.TreeListNode connectionNode;
                                            if (PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview)
                                            {
                                                // The second cell holds the number of siblings at
                                                // insertion, so the first connection gets 0, the
                                                // next gets 1, and so on. Type and group nodes
                                                // follow the same pattern under their parent.
                                                connectionNode = leftList.List.AppendNode(new object[] { t.Connection.ConnectOptions.Name, leftList.List.Nodes.Count }, null);
                                                connectionNode.ImageIndex = connectionNode.SelectImageIndex = t.Connection.ImageIndex;
                                                connectionNode.HasChildren = true;
                                            }
                                            else
                                            {
                                                connectionNode = null;
                                            }

                                            foreach (ITrl typeTrl in ReadTypes(t))
                                            {
                                                ITrl someTrl = typeTrl;
                                                ITrlType typeTrlType = someTrl as ITrlType;
                                                // A type is shown when it is an ITrlType outside the
                                                // schema level, or when the connection has no
                                                // schemas at all. On a schema-capable connection,
                                                // schema-level types and non-ITrlType Trls are left
                                                // out.
                                                if ((typeTrlType != null && !typeTrlType.InSchema) || !t.Connection.Capabilities.HasSchema)
                                                {
                                                    BrowserSettings.TabSetting some = TypeSettings(someTrl);
                                                    // This can only run for a connection without
                                                    // schemas. Such a type is re-created with the
                                                    // connection's DefaultSchema filled in, so its Trl
                                                    // names a concrete schema.
                                                    if (typeTrlType == null || typeTrlType.InSchema)
                                                    {
                                                        someTrl = TrlScheme.CreateTrl(new TrlParser(someTrl)
                                                        {
                                                            Schema = someTrl.Connection.DefaultSchema
                                                        }.Trl, someTrl.Connection);
                                                    }

                                                    DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = null;
                                                    // Types with a ParentDescription are grouped, except
                                                    // the schema type itself. An existing sibling whose
                                                    // first cell matches the description is reused;
                                                    // otherwise a new group node with the generic folder
                                                    // image is appended under the connection node or at
                                                    // the root.
                                                    if (some.ParentDescription != null && someTrl.Location != schemaTrlLocation)
                                                    {
                                                        foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in (connectionNode == null ? leftList.List.Nodes : connectionNode.Nodes))
                                                        {
                                                            if ((string)node[0] == some.ParentDescription)
                                                            {
                                                                parentNode = node;
                                                                break;
                                                            }
                                                        }
                                                        if (parentNode == null)
                                                        {
                                                            parentNode = leftList.List.AppendNode(new object[] { some.ParentDescription, connectionNode == null ? leftList.List.Nodes.Count : connectionNode.Nodes.Count }, connectionNode);
                                                            SetNodeImage(parentNode, null);
                                                            parentNode.HasChildren = true;
                                                        }
                                                    }
                                                    // Ungrouped types hang directly under the connection
                                                    // node, or at the root in Treeview, where
                                                    // connectionNode is null.
                                                    if (parentNode == null)
                                                    {
                                                        parentNode = connectionNode;
                                                    }
                                                    DevExpress.XtraTreeList.Nodes.TreeListNode typeNode = leftList.List.AppendNode(new object[] { some.Caption, parentNode == null ? leftList.List.Nodes.Count : parentNode.Nodes.Count }, parentNode);
                                                    // AddColumns runs only for the node whose Trl type
                                                    // equals the current Trl's type.
                                                    if (currentTrl != null && someTrl.Parser.Type == currentTrl.Parser.Type)
                                                    {
                                                        AddColumns(typeNode, someTrl);
                                                    }
                                                    SetNodeImage(typeNode, someTrl);
                                                    // List Trls other than ObjectTrl are marked
                                                    // expandable, so children can be loaded when the
                                                    // node is expanded.
                                                    if (someTrl is ITrlList && !(someTrl is Quest.Toad.Trl.ObjectTrl))
                                                    {
                                                        typeNode.HasChildren = true;
                                                    }
                                                    if (parentNode != null)
                                                    {
                                                        parentNode.Expanded = true;
                                                    }
                                                    typeNode.Tag = someTrl;
                                                    // The node is indexed by a read-only parser of its
                                                    // Trl. A second type with an equal parser overwrites
                                                    // the earlier entry.
                                                    trl2Node[someTrl.Parser.AsReadOnly()] = typeNode;
                                                }
                                            }
                                        }
                                    }
                                    break;
                                }
                        }
                        // Runs for the drop-down and tab layouts and for any other non-tree layout
                        // the switch above didn't handle. It reads the current connection's types
                        // into typeTrls and fills the chosen control.
                        if (!IsTreeView)
                        {
                            try
                            {
                                ITrl connectionTypeTrl = ConnectionTypeTrl;
                                ITrlList typeTrlList = connectionTypeTrl as ITrlList;
                                if (typeTrlList != null)
                                {
                                    // The typeLists dictionary is kept between rebuilds and only
                                    // the Types inside each entry are emptied. A group with no
                                    // types left is then handled like a new group below.
                                    ClearTypeTrls();
                                    foreach (TypeList l in typeLists.Values)
                                    {
                                        l.Types.Clear();
                                    }
                                    shownTypes.Clear();
                                    typeTrls = ReadTypes(connectionTypeTrl);
                                    bool typeExists = false;
                                    // Maps a group name to the combo item or tab page that stands
                                    // for the whole group, so later members of the group can
                                    // select it.
                                    Hashtable tabMapping = new Hashtable();
                                    for (int i = 0; i < typeTrls.Count; i++)
                                    {
                                        ITrl t = typeTrls[i];
                                        ITrlTypeExtended nextExtended = t as ITrlTypeExtended;
                                        // A type is hidden only when it implements
                                        // ITrlTypeExtended and reports that it is unavailable in
                                        // CurrentSchema.
                                        if (nextExtended == null || nextExtended.AvailableInSchema(CurrentSchema))
                                        {
                                            shownTypes.Add(t);
                                            TrlParser nextTrlParser = new TrlParser(t);
                                            string nextTypeName = nextTrlParser.Type;
                                            BrowserSettings.TabSetting nextTab = TypeSettings(t);
                                            // This compares with the currentType field, while the
                                            // group branch below compares with the CurrentType
                                            // property.
                                            bool isCurrentType = nextTypeName == currentType;
                                            if (isCurrentType)
                                            {
                                                typeExists = true;
                                            }
                                            TypeList tl = null;
                                            // An ungrouped type uses its caption as the entry name
                                            // and keeps tl null. Only grouped types get a
                                            // TypeList.
                                            string groupName = nextTab.ParentDescription;
                                            if (groupName == null)
                                            {
                                                groupName = nextTab.Caption;
                                            }
                                            else
                                            {
                                                if (typeLists.ContainsKey(groupName))
                                                {
                                                    tl = typeLists[groupName];
                                                    // Later members of a group that already has types
                                                    // are merged into its TypeList. If one of them is
                                                    // the current type, the group's entry is selected
                                                    // and the type becomes the group's DefaultType. For
                                                    // example, with two types under group "X", the first
                                                    // creates the entry and the second ends here.
                                                    if (tl.Types.Count > 0)
                                                    {
                                                        typeLists[groupName].Types.Add(nextTrlParser.Type);
                                                        if (nextTypeName == CurrentType)
                                                        {
                                                            switch (PaneType)
                                                            {
                                                                case BrowserSettings.LeftPaneType.Dropdown:
                                                                    typeList.SelectedItem = tabMapping[groupName];
                                                                    break;

                                                                case BrowserSettings.LeftPaneType.Treeview:
                                                                case BrowserSettings.LeftPaneType.FlatTree:
                                                                    break;

                                                                default:
                                                                    tabs.SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)tabMapping[groupName];
                                                                    break;
                                                            }
                                                            typeLists[groupName].DefaultType = nextTypeName;
                                                        }
                                                        // Skips entry creation, so a group gets a single
                                                        // combo item or tab page.
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    // The first member of a group not yet in the
                                                    // dictionary creates its TypeList.
                                                    tl = new TypeList();
                                                    typeLists.Add(groupName, tl);
                                                }
                                            }

                                            switch (PaneType)
                                            {
                                                case BrowserSettings.LeftPaneType.Dropdown:
                                                    {
                                                        // Types without ITrlImages get -1, which means no
                                                        // icon.
                                                        int imageIndex = t is ITrlImages ? ((ITrlImages)t).ImageIndex : -1;
                                                        DevExpress.XtraEditors.Controls.ImageComboBoxItem item;
                                                        if (tl != null)
                                                        {
                                                            // A group item carries its TypeList as value, and an
                                                            // ungrouped item carries the type name string. The
                                                            // fallback search after the loop relies on this
                                                            // difference.
                                                            item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(groupName, tl, imageIndex);
                                                            tl.Types.Add(nextTrlParser.Type);
                                                            tabMapping.Add(groupName, item);
                                                        }
                                                        else
                                                        {
                                                            item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(groupName, nextTypeName, imageIndex);
                                                        }

                                                        typeList.Properties.Items.Add(item);
                                                        if (isCurrentType)
                                                        {
                                                            typeList.SelectedItem = item;
                                                        }
                                                        continue;
                                                    }
                                                case BrowserSettings.LeftPaneType.Tabbed:
                                                case BrowserSettings.LeftPaneType.TabbedMultiline:
                                                    {
                                                        // The page is added through CreatePage. Only group
                                                        // pages are remembered in tabMapping, so later group
                                                        // members can select them.
                                                        DevExpress.XtraTab.XtraTabPage page = CreatePage(t, groupName, nextTypeName, tl);
                                                        if (tl != null)
                                                        {
                                                            tabMapping[groupName] = page;
                                                        }
                                                        if (isCurrentType)
                                                        {
                                                            tabs.SelectedTabPage = page;
                                                        }
                                                        continue;
                                                    }
                                                // The tree layouts create no entries here and only
                                                // record the type in its group below. Any other
                                                // layout skips the type.
                                                case BrowserSettings.LeftPaneType.Treeview:
                                                case BrowserSettings.LeftPaneType.FlatTree:
                                                    break;

                                                default:
                                                    continue;
                                            }

                                            if (tl != null)
                                            {
                                                tl.Types.Add(nextTrlParser.Type);
                                            }
                                        }
                                    }
                                    // When the previously current type is not among the shown
                                    // types, the control switches to the list's default type and
                                    // refreshes the criteria. It then selects the drop-down item
                                    // whose TypeList contains currentType or whose string value
                                    // equals it. In tab layouts the drop-down is empty, so nothing
                                    // is selected.
                                    if (!typeExists)
                                    {
                                        InternalSetType(DefaultType(typeTrlList), false);
                                        UpdateCriteria();
                                        foreach (DevExpress.XtraEditors.Controls.ImageComboBoxItem item in typeList.Properties.Items)
                                        {
                                            TypeList tl = item.Value as TypeList;
                                            if (tl != null)
                                            {
                                                bool found = false;
                                                foreach (string typeName in tl.Types)
                                                {
                                                    if (typeName == currentType)
                                                    {
                                                        typeList.SelectedItem = item;
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                if (found)
                                                {
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                string name = item.Value as string;
                                                if (name == currentType)
                                                {
                                                    typeList.SelectedItem = item;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    if (PaneType == BrowserSettings.LeftPaneType.Dropdown)
                                    {
                                        // Sets as many drop-down rows as there are items, so every
                                        // entry is visible at once.
                                        typeList.Properties.DropDownRows = typeList.Properties.Items.Count;
                                    }
                                }
                                // The previous schema Trl is disposed before ConnectionSchemaTrl
                                // replaces it. Note that databaseTrl is not set to null here.
                                IDisposable d = databaseTrl as IDisposable;
                                if (d != null)
                                {
                                    d.Dispose();
                                }
                                databaseTrl = ConnectionSchemaTrl;
                                UpdateDatabaseFilter();
                                // If the schema Trl supports updates, DatabaseListUpdated is
                                // subscribed and background processing is enabled before
                                // UpdateDatabaseTrl fills the schema list.
                                ITrlUpdate schemaUpdate = databaseTrl as ITrlUpdate;
                                if (schemaUpdate != null)
                                {
                                    schemaUpdate.Updated += new EventHandler(DatabaseListUpdated);
                                    schemaUpdate.BackgroundProcessing = true;
                                }
                                UpdateDatabaseTrl();
                                UpdateContent();
                            }
                            catch (Exception x)
                            {
                                // A failure while reading types or schemas is reported through
                                // NotificationManager and not rethrown. The finally block still
                                // restores the handlers.
                                NotificationManager.Exception(this, x);
                            }
                        }
                    }
                }
                finally
                {
                    // Tabs become visible only for the two tabbed layouts. In every other layout
                    // they stay hidden from the start of the rebuild.
                    if (isTab)
                    {
                        tabs.Visible = true;
                    }
                    tabs.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(TabChanged);
                    typeList.SelectedIndexChanged += new EventHandler(TypeListChanged);
                }

                // Removing the delegate before adding it keeps a single subscription. Removing a
                // handler that isn't attached has no effect in .NET.
                leftList.List.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(FocusedNodeChanged);
                leftList.List.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(FocusedNodeChanged);

                // Schedules a content refresh and then relays out the children, because the
                // visibility of several panels may have changed.
                UpdateContent();
                ResizeChildren(null, null);
            }
        }

        /// <summary>
        /// Returns true at the first Trl in the connection's type list whose InSchema() is true,
        /// and false when none is or the list is empty.
        /// </summary>
        private bool AnySchemaTrl()
        {
            foreach (ITrl trl in ConnectionTypeTrl.GetTrls())
            {
                if (trl.InSchema())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Tints the palette rows and the empty area with the connection category's color, blended
        /// against SystemColors.Window. This only happens when ShowPaletteCategory is on and the
        /// connection has a category. Every other case turns UseBackColor off, so the default
        /// appearance returns.
        /// </summary>
        private void UpdateBackground()
        {
            if (Connection == null || !Global.Settings.ShowPaletteCategory)
            {
                leftList.List.Appearance.Row.Options.UseBackColor = false;
                leftList.List.Appearance.Empty.Options.UseBackColor = false;
            }
            else
            {
                if(Connection.ConnectOptions.Category != null)
                {
                    Color color = Connection.ConnectOptions.Category.BlendColor(SystemColors.Window);
                    leftList.List.Appearance.Empty.BackColor = color;
                    leftList.List.Appearance.Row.BackColor = color;
                    leftList.List.Appearance.Row.Options.UseBackColor = true;
                    leftList.List.Appearance.Empty.Options.UseBackColor = true;
                }
                else
                {
                    leftList.List.Appearance.Row.Options.UseBackColor = false;
                    leftList.List.Appearance.Empty.Options.UseBackColor = false;
                }
            }
        }

        /// <summary>
        /// Assigns the icons of a tree node. A null Trl marks a group node, which gets one of two
        /// fixed indexes depending on whether it is expanded. Otherwise the base images come from
        /// ITrlImages (-1 when absent), and a decoration built from cache state and version-control
        /// status is composed onto each base index that exists.
        /// </summary>
        private static void SetNodeImage(DevExpress.XtraTreeList.Nodes.TreeListNode node, ITrl trl)
        {
            if (trl == null)
            {
                int imageIndex = node.Expanded ? 163 : 162;
                node.SelectImageIndex = node.ImageIndex = imageIndex;
            }
            else
            {
                ITrlImages images = trl as ITrlImages;
                int imageIndex = -1;
                int selectedImageIndex = -1;
                int stateImageIndex = -1;
                if (images != null)
                {
                    imageIndex = images.ImageIndex;
                    selectedImageIndex = images.SelectedImageIndex;
                    stateImageIndex = images.StateImageIndex;
                }

                int decoration = -1;
                // A decoration is set only when the cache has a State dimension and an entry for
                // this Trl's prepared location.
                if (Quest.PersistentCache.PersistentCache.Contains(DimensionTypes.State) &&
                    Quest.PersistentCache.PersistentCache.Contains(Global.PrepareForSelectParameter(trl.Location), DimensionTypes.State))
                {
                    decoration = 455;
                }

                // GetStatusModifier returns -1 when there is no status overlay to add.
                int statusOverlay = VersionControlInstance.GetStatusModifier(trl);
                if (statusOverlay != -1)
                {
                    // When there is both a cache decoration and a status overlay, they are first
                    // merged into one composite index, with the status overlay passed first.
                    if (decoration != -1)
                    {
                        decoration = Quest.Toad.Controls.CompositeImageManager.CompositeImageIndex(statusOverlay, decoration);
                    }
                    else
                    {
                        decoration = statusOverlay;
                    }
                }

                if (decoration != -1)
                {
                    // An index of -1 stays -1, so no image is created where the Trl has none. A
                    // base of 10 becomes CompositeImageIndex(decoration, 10).
                    if (imageIndex != -1)
                    {
                        imageIndex = Quest.Toad.Controls.CompositeImageManager.CompositeImageIndex(decoration, imageIndex);
                    }
                    if (selectedImageIndex != -1)
                    {
                        selectedImageIndex = Quest.Toad.Controls.CompositeImageManager.CompositeImageIndex(decoration, selectedImageIndex);
                    }
                    if (stateImageIndex != -1)
                    {
                        stateImageIndex = Quest.Toad.Controls.CompositeImageManager.CompositeImageIndex(decoration, stateImageIndex);
                    }
                }

                node.ImageIndex = imageIndex;
                node.SelectImageIndex = selectedImageIndex;
                node.StateImageIndex = stateImageIndex;
            }
        }

        /// <summary>
        /// Returns the caption, group, order and visibility for a type. The stored setting is
        /// looked up under "&lt;connection type&gt;:&lt;parser type&gt;" unless ReplacedTabs is
        /// set. If nothing is found, it falls back to the Trl's name, the ITrlType
        /// ParentDescription (null for other Trls), order 0 and visible.
        /// </summary>
        private BrowserSettings.TabSetting TypeSettings(ITrl trl)
        {
            BrowserSettings.TabSetting result = ReplacedTabs ? null : (BrowserSettings.TabSetting)BrowserSettings.Instance.TypeSettings[trl.Connection.Type + ":" + trl.Parser.Type];
            if (result == null)
            {
                result = new BrowserSettings.TabSetting(trl.Name, (trl as ITrlType)?.ParentDescription, 0, true);
            }
            // In the flat tree every type is given the same single-space group, keeping its
            // caption, order and visibility.
            if (IsFlatTreeView)
            {
                result = new BrowserSettings.TabSetting(result.Caption, " ", result.Order, result.Visible);
            }
            // Extra tab Trls always show their own name, whatever the stored caption says.
            if (trl is ExtraTabTrl)
            {
                result.Caption = trl.Name;
            }
            return result;
        }

        /// <summary>
        /// Returns a connection's type Trls plus one or more ExtraTabTrls for each registered extra
        /// tab, then filters the result through the static overload with the current PaneType and
        /// ReplacedTabs. ConnectionTreeview gets no extra tabs at all.
        /// </summary>
        private TrlCollection ReadTypes(ITrl typelisttrl)
        {
            TrlParser parser = new TrlParser(typelisttrl);
            TrlCollection returnvalue = typelisttrl.GetTrls();

            if (PaneType != BrowserSettings.LeftPaneType.ConnectionTreeview)
            {
                foreach (KeyValuePair<string, IObjectPaletteTab> nextTab in extraTabs)
                {
                    // The tab's key becomes the parser's type, so each extra tab's location sits
                    // below that type in the Trl path.
                    parser.Type = nextTab.Key;
                    ObjectPaletteTabType tabType = nextTab.Value.GetTabType(PaneType);
                    if (PaneType != BrowserSettings.LeftPaneType.Treeview)
                    {
                        // Layouts other than Treeview get one Trl at the location picked by
                        // TabExpandLocation.
                        ExtraTabTrl tabTrl = new ExtraTabTrl(this, TabExpandLocation(parser, tabType), tabType, typelisttrl.Connection, nextTab.Value);
                        // The test holds when tabType has no flags outside the two version-control
                        // flags, including a tabType of zero. Such a tab is disposed and left out
                        // unless version control controls its Trl.
                        if ((tabType & (ObjectPaletteTabType.VersionControlServer | ObjectPaletteTabType.VersionControlSchema)) == tabType && !VersionControlInstance.IsControlled(tabTrl))
                        {
                            tabTrl.Dispose();
                        }
                        else
                        {
                            returnvalue.Add(tabTrl);
                        }
                    }
                    else
                    {
                        // Treeview gets one Trl per Global, Server and VersionControlServer flag,
                        // each with its own suffix. The VersionControlSchema flag adds nothing
                        // here.
                        if ((tabType & ObjectPaletteTabType.Global) == ObjectPaletteTabType.Global)
                        {
                            returnvalue.Add(new ExtraTabTrl(this, parser.Trl + "/GLOBAL", ObjectPaletteTabType.Global, typelisttrl.Connection, nextTab.Value));
                        }
                        if ((tabType & ObjectPaletteTabType.Server) == ObjectPaletteTabType.Server)
                        {
                            returnvalue.Add(new ExtraTabTrl(this, parser.Trl + "/SERVER", ObjectPaletteTabType.Server, typelisttrl.Connection, nextTab.Value));
                        }
                        if ((tabType & ObjectPaletteTabType.VersionControlServer) == ObjectPaletteTabType.VersionControlServer)
                        {
                            ExtraTabTrl tabTrl = new ExtraTabTrl(this, parser.Trl + "/VCSERVER", ObjectPaletteTabType.VersionControlServer, typelisttrl.Connection, nextTab.Value);
                            if (VersionControlInstance.IsControlled(tabTrl))
                            {
                                returnvalue.Add(tabTrl);
                            }
                            else
                            {
                                // An uncontrolled version-control server tab is disposed rather
                                // than added.
                                tabTrl.Dispose();
                            }
                        }
                    }
                }
            }
            return ReadTypes(returnvalue, PaneType, ReplacedTabs);
        }


        /// <summary>
        /// Returns the tab type of an ExtraTabTrl whose tab object has exactly the given runtime
        /// type; a subclass does not match. Any other Trl yields the enum's default value.
        /// </summary>
        public static ObjectPaletteTabType IsExtraTabTrl(System.Type type, ITrl trl)
        {
            ExtraTabTrl trlTab = trl as ExtraTabTrl;
            if (trlTab != null && trlTab.Tab.GetType() == type)
            {
                return trlTab.TabType;
            }
            else
            {
                return default(ObjectPaletteTabType);
            }
        }

        /// <summary>
        /// Picks the location suffix by flag precedence: Global, then Server, then
        /// VersionControlServer, then VersionControlSchema, and otherwise "/SCHEMA". For example,
        /// Global combined with Server gives "/GLOBAL".
        /// </summary>
        private string TabExpandLocation(TrlParser tabparser, ObjectPaletteTabType type)
        {
            if ((type & ObjectPaletteTabType.Global) != 0)
            {
                return tabparser.Trl + "/GLOBAL";
            }
            else if ((type & ObjectPaletteTabType.Server) != 0)
            {
                return tabparser.Trl + "/SERVER";
            }
            else if ((type & ObjectPaletteTabType.VersionControlServer) != 0)
            {
                return tabparser.Trl + "/VCSERVER";
            }
            else if ((type & ObjectPaletteTabType.VersionControlSchema) != 0)
            {
                // A parser that already names a schema is used as it is; otherwise the encoded
                // CurrentSchema is appended as the next path segment.
                if (!String.IsNullOrEmpty(tabparser.Schema))
                {
                    return tabparser.Trl;
                }
                else
                {
                    return tabparser.Trl + "/" + TrlParser.Encode(CurrentSchema);
                }
            }                                        
            else
            {
                return tabparser.Trl + "/SCHEMA";
            }
        }

        /// <summary>
        /// Static variant for callers outside an instance. It casts to ITrlList, which throws
        /// InvalidCastException for other Trls, adds no extra tabs and passes true for the
        /// replaced-tabs argument.
        /// </summary>
        public static TrlCollection ReadTypes(ITrl typelisttrl, BrowserSettings.LeftPaneType paneType)
        {
            ITrlList trllist = (ITrlList)typelisttrl;
            return ReadTypes(trllist.GetTrls(), paneType, true);
        }
    }
}
