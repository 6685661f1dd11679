/*
 * Shows version-controlled SQL scripts for the palette's connection as a server-level folder and a
 * schema-level folder in a tree list. InitializeObjectPalette must run first to supply the tree
 * and palette and hook tree events. CreateNodes then either turns a supplied node into a folder
 * (tree-view pane) or appends both folders under a parent (other panes). UpdateNode rebuilds a
 * folder from the repository's flat listing, nesting items by location prefix. Repository updates
 * and object create, alter or drop notifications trigger rebuilds, and the focused item and the
 * root folders' expanded state are restored by location.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.TreeList;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.VersionControl.SqlScript;

namespace Quest.Toad.VersionControl.SqlScript
{
    public sealed class SqlPaletteTab : IObjectPaletteTab, Quest.Toad.Notification.IDBObjectEventSink, IDisposable, ITrlHelpTopic
    {
        private ObjectPaletteControl objectPalette;
        private ToadTreeList treeList;
        private TreeListNode serverParentNode;
        private TreeListNode schemaParentNode;
        private string focusLocation;
        private BrowserSettings.LeftPaneType oldPaneType;

        /// <summary>
        /// Null until a server folder node exists; the connection comes from the palette, else from
        /// the folder node's TRL, else from Global.CurrentConnection.
        /// </summary>
        private string ServerParentLocation
        {
            get
            {
                if (serverParentNode != null)
                {
                    Quest.Toad.Db.IConnection connection = objectPalette.Connection;
                    if (connection == null)
                    {
                        if (serverParentNode != null)
                        {
                            ITrl trl = serverParentNode.Tag as ITrl;
                            if (trl != null)
                            {
                                connection = trl.Connection;
                            }
                        }
                        if (connection == null)
                        {
                            connection = Global.CurrentConnection;
                        }
                    }
                    return CalculateServerParentLocation(connection);
                }
                return null;
            }
        }

        internal static string CalculateServerParentLocation(Quest.Toad.Db.IConnection connection)
        {
            if (connection == null)
                return null;
            else
                return "sql://" + TrlParser.Encode(connection.TypeTrl) + "/SQL/";
        }

        /// <summary>
        /// Requires a current schema on the palette; the connection fallback matches the server
        /// location but goes through the schema folder node's TRL.
        /// </summary>
        private string SchemaParentLocation
        {
            get
            {
                if (objectPalette != null)
                {
                    string currentSchema = objectPalette.CurrentSchema;
                    if (currentSchema != null)
                    {
                        Quest.Toad.Db.IConnection connection = objectPalette.Connection;
                        if (connection == null)
                        {
                            if (schemaParentNode != null)
                            {
                                ITrl trl = schemaParentNode.Tag as ITrl;
                                if (trl != null)
                                {
                                    connection = trl.Connection;
                                }
                            }
                            if (connection == null)
                            {
                                connection = Global.CurrentConnection;
                            }
                        }

                        return CalculateSchemaParentLocation(connection, currentSchema);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The connection's schema TRL is copied with its schema replaced, so the encoded
        /// connection part names the requested schema; the result ends in "/SQL/" followed by the
        /// encoded schema and a slash.
        /// </summary>
        internal static string CalculateSchemaParentLocation(Quest.Toad.Db.IConnection connection, string schema)
        {
            if (connection == null)
                return null;
            TrlParser connectionTrl = new TrlParser(connection.SchemaTrl);
            connectionTrl.Schema = schema;
            return "sql://" + TrlParser.Encode(connectionTrl.Trl) + "/SQL/" + TrlParser.Encode(schema) + "/";
        }

        /// <summary>
        /// Only the server folder is rebuilt here, and nothing happens while notifications are
        /// suspended.
        /// </summary>
        private void RepositoryUpdated(object sender, EventArgs e)
        {
            if (!VersionControlInstance.SuspendedNotifications)
            {
                UpdateServerNode();
            }
        }

        /// <summary>
        /// This subscription is undone only in Dispose.
        /// </summary>
        public SqlPaletteTab()
        {
            VersionControlInstance.RepositoryUpdated += RepositoryUpdated;
        }

        /// <summary>
        /// CreateNodes, the rebuilds and the drag handlers all use the tree and palette stored
        /// here, so this must run before them.
        /// </summary>
        public void InitializeObjectPalette(ObjectPaletteControl control, ToadTreeList treeList)
        {
            this.treeList = treeList;
            treeList.BeforeExpand += treeList_BeforeExpand;
            treeList.BeforeCollapse += treeList_BeforeCollapse;
            treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
            treeList.DragDrop += treeList_DragDrop;
            treeList.DragOver += treeList_DragOver;
            objectPalette = control;
        }

        public string GetTabCaption(ObjectPaletteTabType tabType)
        {
            switch (tabType)
            {
                case ObjectPaletteTabType.Global:
                    return Global.GetString(GetType(), "Enterprise Scripts");

                case ObjectPaletteTabType.Server:
                case ObjectPaletteTabType.VersionControlServer:
                    return Global.GetString(GetType(), "Server Scripts");
            }

            return Global.GetString(typeof(SqlPaletteTab), "Scripts");
        }

        public System.Windows.Forms.Control Show(TreeListNode node, System.Windows.Forms.Control previous)
        {
            return null;
        }

        public bool DefaultAction(TreeListNode node, bool hasDov) { return false; }
        public string ViewerCaption(TreeListNode node) { return null; }
        public string NodeComment(TreeListNode node) { return null; }

        /// <summary>
        /// Switching pane layout detaches both folder nodes, since they were built for the previous
        /// layout; the tree view offers both folder kinds, and any other layout offers only the
        /// schema kind.
        /// </summary>
        public ObjectPaletteTabType GetTabType(BrowserSettings.LeftPaneType type)
        {
            if (oldPaneType != type)
            {
                RemoveNode(serverParentNode);
                RemoveNode(schemaParentNode);
                serverParentNode = schemaParentNode = null;
            }
            oldPaneType = type;
            if (type == BrowserSettings.LeftPaneType.Treeview)
            {
                return ObjectPaletteTabType.VersionControlServer | ObjectPaletteTabType.VersionControlSchema;
            }

            return ObjectPaletteTabType.VersionControlSchema;
        }

        /// <summary>
        /// Focus tracking is unhooked while nodes are built so intermediate focus changes render no
        /// actions; at the end it is rehooked and run once by hand to sync the toolbar and popup.
        /// </summary>
        public void CreateNodes(TreeListNode parentNode, ObjectPaletteTabType type, BrowserSettings.LeftPaneType paneType, string schema)
        {

            treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
            if (paneType == BrowserSettings.LeftPaneType.Treeview)
            {
                // The notification subscription is removed while the folder node changes and added
                // back afterwards; the listen paths this tab reports come from the folder
                // locations.
                Quest.Toad.Notification.NotificationManager.RemoveSubscriber(this);
                switch (type)
                {
                    case ObjectPaletteTabType.VersionControlServer:
                        serverParentNode = parentNode;
                        UpdateNode(serverParentNode, ServerParentLocation);
                        break;
                    // Any value other than exactly VersionControlServer, including combined flags,
                    // makes the supplied node the schema folder.
                    default:
                        schemaParentNode = parentNode;
                        UpdateNode(schemaParentNode, SchemaParentLocation);
                        break;
                }
                Quest.Toad.Notification.NotificationManager.AddSubscriber(this);
            }
            else
            {
                if (objectPalette != null && objectPalette.Connection != null)
                {
                    if (VersionControlInstance.IsControlled(objectPalette.Connection.TypeTrl))
                    {
                        AttachServerNode(treeList, parentNode);
                        AttachSchemaNode(treeList, parentNode);
                        treeList.OptionsView.ShowRoot = true;
                    }
                    else
                    {
                        // An uncontrolled connection gets one placeholder node tagged with the
                        // connection's type TRL instead of folders.
                        TreeListNode newNode = treeList.AppendNode(new object[] { Global.GetString(typeof(SqlPaletteTab), "No version control") }, -1, 330, 330, -1);
                        if (objectPalette != null && objectPalette.Connection != null)
                        {
                            newNode.Tag = objectPalette.Connection.TypeTrl;
                        }
                    }
                }
            }
            treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
            treeList_FocusedNodeChanged(null, null);
        }

        /// <summary>
        /// A drop is offered only for exactly one dragged TRL that is not a root, aimed at a node
        /// whose TRL decodes to a parent folder. It is refused when the target or any ancestor is
        /// the dragged item, so a folder cannot go into itself or its own subtree. Copy is the
        /// effect shown, though the drop handler moves the item by renaming it.
        /// </summary>
        void treeList_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            ITrlList trlList = e.Data.GetData("x-application/toad-trl-list") as ITrlList;
            if (trlList != null && ((List<ITrl>)trlList.GetTrls()).Count == 1)
            {
                foreach (ITrl trl in (List<ITrl>)trlList.GetTrls())
                {
                    if (SqlScriptActions.CheckNotRoot(trl))
                    {
                        TreeListNode node = treeList.CalcHitInfo(treeList.PointToClient(new System.Drawing.Point(e.X, e.Y))).Node;
                        if (node != null)
                        {
                            ITrl nodeTrl = node.Tag as ITrl;
                            if (nodeTrl != null && SqlScriptActions.DecodeParent(nodeTrl) != null)
                            {
                                do
                                {
                                    ITrl checkTrl = node.Tag as ITrl;
                                    if (checkTrl != null && checkTrl.Location == trl.Location)
                                    {
                                        e.Effect = System.Windows.Forms.DragDropEffects.None;
                                        return;
                                    }
                                    node = node.ParentNode;
                                } while (node != null);
                                e.Effect = System.Windows.Forms.DragDropEffects.Copy;
                                return;
                            }
                        }
                    }
                }
            }
            e.Effect = System.Windows.Forms.DragDropEffects.None;
        }

        /// <summary>
        /// Repeats the checks of treeList_DragOver, since a drop can arrive without them having
        /// passed, then moves the item by renaming it under the target's parent.
        /// </summary>
        void treeList_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            ITrlList trlList = e.Data.GetData("x-application/toad-trl-list") as ITrlList;
            if (trlList != null && ((List<ITrl>)trlList.GetTrls()).Count == 1)
            {
                foreach (ITrl trl in (List<ITrl>)trlList.GetTrls())
                {
                    if (SqlScriptActions.CheckNotRoot(trl))
                    {
                        TreeListNode node = treeList.CalcHitInfo(treeList.PointToClient(new System.Drawing.Point(e.X, e.Y))).Node;
                        if (node != null)
                        {
                            ITrl nodeTrl = node.Tag as ITrl;
                            if (nodeTrl != null)
                            {
                                string parentNode = SqlScriptActions.DecodeParent(nodeTrl);
                                if (parentNode != null)
                                {
                                    while (node != null)
                                    {
                                        ITrl checkTrl = node.Tag as ITrl;
                                        if (checkTrl != null && checkTrl.Location == trl.Location)
                                        {
                                            return;
                                        }
                                        node = node.ParentNode;
                                    }

                                    // The new location is the decoded parent followed directly by
                                    // the item name; folders get a trailing slash added to that
                                    // location.
                                    string newLocation = parentNode + trl.Name;
                                    if (trl is SqlScriptFolderTrl)
                                        SqlScriptActions.RenameItem(trl, new SqlScriptFolderTrl(newLocation + "/", trl.Connection));
                                    else
                                        SqlScriptActions.RenameItem(trl, new SqlScriptTrl(newLocation, trl.Connection));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Also called with null arguments after rebuilds, so it reads the tree's focused node
        /// rather than the event data. Existing actions are removed whenever the palette shows SQL
        /// and a node is focused, but new ones are rendered only for a SQL-type TRL. focusLocation
        /// lets UpdateChangeHistoryNodes refocus the same item after a rebuild.
        /// </summary>
        void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            if (objectPalette != null && treeList != null)
            {
                if (objectPalette.CurrentType == "SQL" && treeList.FocusedNode != null)
                {
                    TrlActions.RemoveActions(objectPalette.PopupMenu);
                    ITrl trl = treeList.FocusedNode.Tag as ITrl;
                    if (trl != null && trl.Parser.Type == "SQL")
                    {
                        TrlActions.RenderTrls(this, objectPalette.PopupMenu, objectPalette.Toolbar, new ITrl[] { trl });
                        focusLocation = trl.Location;
                    }
                    else
                    {
                        focusLocation = null;
                    }
                }
            }
        }

        /// <summary>
        /// Handles both nested and top-level nodes; the IndexOf check skips a top-level node that
        /// is no longer in the tree.
        /// </summary>
        private void RemoveNode(TreeListNode node)
        {
            if (node != null)
            {
                if (node.ParentNode != null)
                {
                    node.ParentNode.Nodes.Remove(node);
                }
                else if (treeList != null)
                {
                    if (treeList.Nodes.IndexOf(node) >= 0)
                        treeList.Nodes.Remove(node);
                }
            }
        }

        /// <summary>
        /// Used as a set of folder locations, with every value null; the handlers below keep it
        /// current, and it is read only when the two root folders are reattached.
        /// </summary>
        private readonly Dictionary<string, object> expandedLocations = new Dictionary<string,object>();
        private void treeList_BeforeCollapse(object sender, BeforeCollapseEventArgs e)
        {
            if (e.Node != null)
            {
                SqlScriptFolderTrl sfolder = e.Node.Tag as SqlScriptFolderTrl;

                if (sfolder != null)
                {
                    expandedLocations.Remove(sfolder.Location);
                }
            }
        }

        private void treeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (e.Node != null)
            {
                SqlScriptFolderTrl sfolder = e.Node.Tag as SqlScriptFolderTrl;

                if (sfolder != null)
                {
                    expandedLocations[sfolder.Location] = null;
                }
            }
        }

        /// <summary>
        /// The second column value 1 places this folder before the schema folder, which gets 2. The
        /// folder TRL tag makes the node a drop target and an expandable folder.
        /// </summary>
        private void AttachServerNode(ToadTreeList treeList, TreeListNode parentNode)
        {
            Quest.Toad.Notification.NotificationManager.RemoveSubscriber(this);
            serverParentNode = treeList.AppendNode(new object[] { Global.GetString(GetType(), "Server Scripts"), 1 }, parentNode);
            serverParentNode.ImageIndex = serverParentNode.SelectImageIndex = 36;
            serverParentNode.Tag = new SqlScriptFolderTrl(ServerParentLocation, objectPalette.Connection);
            UpdateNode(serverParentNode, ServerParentLocation);
            if (expandedLocations.ContainsKey(ServerParentLocation))
                serverParentNode.Expanded = true;
            Quest.Toad.Notification.NotificationManager.AddSubscriber(this);
        }

        private void AttachSchemaNode(ToadTreeList treeList, TreeListNode parentNode)
        {
            // With no schema chosen there is no schema scripts folder to show.
            if (SchemaParentLocation == null)
                return;
            Quest.Toad.Notification.NotificationManager.RemoveSubscriber(this);
            schemaParentNode = treeList.AppendNode(new object[] { Global.GetString(GetType(), "Scripts"), 2 }, parentNode);
            schemaParentNode.ImageIndex = schemaParentNode.SelectImageIndex = 36;
            schemaParentNode.Tag = new SqlScriptFolderTrl(SchemaParentLocation, objectPalette.Connection);
            UpdateNode(schemaParentNode, SchemaParentLocation);
            if (expandedLocations.ContainsKey(SchemaParentLocation))
                schemaParentNode.Expanded = true;
            Quest.Toad.Notification.NotificationManager.AddSubscriber(this);
        }

        /// <summary>
        /// Reached through Global.BeginInvoke from UpdateLocation. The rebuild is wrapped in
        /// BeginUpdate and EndUpdate under a lock on the tree list, with the tree checked again
        /// before each call. Updated listeners are told the schema was refreshed.
        /// </summary>
        private void UpdateSchemaNode()
        {
            if (schemaParentNode != null && schemaParentNode.TreeList != null)
            {
                lock (schemaParentNode.TreeList)
                {
                    if (schemaParentNode.TreeList != null)
                        schemaParentNode.TreeList.BeginUpdate();
                    try
                    {
                        UpdateNode(schemaParentNode, SchemaParentLocation);
                    }
                    finally
                    {
                        if (schemaParentNode.TreeList != null)
                            schemaParentNode.TreeList.EndUpdate();
                    }

                    if (updatedHandler != null)
                    {
                        updatedHandler(this, new PaletteTabUpdateEventArgs(ObjectPaletteTabType.Schema, objectPalette.CurrentSchema));
                    }
                }
            }
        }

        /// <summary>
        /// Same as UpdateSchemaNode for the server folder, also reached directly from
        /// RepositoryUpdated; listeners get a Server update with no schema.
        /// </summary>
        private void UpdateServerNode()
        {
            if (serverParentNode != null && serverParentNode.TreeList != null)
            {
                lock (serverParentNode.TreeList)
                {
                    if (serverParentNode.TreeList != null)
                        serverParentNode.TreeList.BeginUpdate();
                    try
                    {
                        UpdateNode(serverParentNode, ServerParentLocation);
                    }
                    finally
                    {
                        if (serverParentNode.TreeList != null)
                            serverParentNode.TreeList.EndUpdate();
                    }

                    if (updatedHandler != null)
                    {
                        updatedHandler(this, new PaletteTabUpdateEventArgs(ObjectPaletteTabType.Server, null));
                    }
                }
            }
        }

        /// <summary>
        /// Each holds the last queued rebuild of its folder, so a burst of notifications queues at
        /// most one pending rebuild per folder.
        /// </summary>
        IAsyncResult serverInvoke;
        IAsyncResult schemaInvoke;

        /// <summary>
        /// A notification TRL under the server location rebuilds the server folder; otherwise one
        /// under the schema location rebuilds the schema folder. Anything else is ignored.
        /// </summary>
        private void UpdateLocation(ITrl trl)
        {
            if (ServerParentLocation != null && trl.Location.StartsWith(ServerParentLocation))
            {
                if (serverInvoke == null || serverInvoke.IsCompleted)
                {
                    serverInvoke = Global.BeginInvoke(new System.Threading.ThreadStart(UpdateServerNode));
                }
            }
            else if (SchemaParentLocation != null && trl.Location.StartsWith(SchemaParentLocation))
            {
                if (schemaInvoke == null || schemaInvoke.IsCompleted)
                {
                    schemaInvoke = Global.BeginInvoke(new System.Threading.ThreadStart(UpdateSchemaNode));
                }
            }
        }

        /// <summary>
        /// A root that is detached (no parent and not top-level) or a disposed tree is left alone.
        /// Expand and focus handlers are unhooked during the rebuild so clearing and appending
        /// neither record expansions nor re-render actions. A VersionControlException leaves the
        /// folder empty.
        /// </summary>
        private void UpdateNode(TreeListNode root, string parentLocation)
        {
            if (root == null || (root.ParentNode == null && treeList.Nodes.IndexOf(root) < 0) || treeList.IsDisposed)
            {
                return;
            }

            treeList.BeforeExpand -= treeList_BeforeExpand;
            treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;

            root.Nodes.Clear();
            ITrl trl = TrlScheme.CreateTrl(parentLocation);
            try
            {
                UpdateChangeHistoryNodes(root, VersionControlInstance.GetFoldersAndScripts(trl), parentLocation);
            }
            catch (Quest.VersionControl.Common.VersionControlException)
            {
            }

            treeList.BeforeExpand += treeList_BeforeExpand;
            treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;

            treeList_FocusedNodeChanged(null, null);
        }

        /// <summary>
        /// Turns a flat list into a tree by relying on the location sort, which puts a folder
        /// before its contents. Each item becomes a child of the previous item when it starts with
        /// that item's location plus "/". Otherwise it climbs the previous item's ancestors for a
        /// location prefix, falling back to root. Example: ".../A/", ".../A/x.sql", ".../B.sql"
        /// puts x.sql under A; B.sql fails against "x.sql/", climbs to A, fails again, and lands
        /// under root.
        /// </summary>
        private void UpdateChangeHistoryNodes(TreeListNode root, IList<ITrl> list, string parentLocation)
        {
            if (list == null)
            {
                return;
            }

            TreeListNode innerRoot = null;
            string lastLocation = null;
            // Only a concrete List<ITrl> is sorted, in place; any other list is taken in the order
            // given.
            if (list is List<ITrl>)
                ((List<ITrl>)list).Sort(new TrlComparer());
            foreach (ITrl trl in list)
            {
                string itemLocation = trl.Location;
                if (innerRoot != null)
                {
                    string stringBuilder = lastLocation;
                    if (!stringBuilder.EndsWith("/"))
                    {
                        stringBuilder += "/";
                    }
                    if (itemLocation.StartsWith(stringBuilder))
                    {
                        innerRoot = AddNode(innerRoot, trl);
                    }
                    else
                    {
                        // Go up and check for parent nodes.
                        bool added = false;
                        while (innerRoot.ParentNode != root)
                        {
                            innerRoot = innerRoot.ParentNode;
                            if (itemLocation.StartsWith(((ITrl)innerRoot.Tag).Location))
                            {
                                innerRoot = AddNode(innerRoot, trl);
                                added = true;
                                break;
                            }
                        }
                        if (!added)
                            innerRoot = AddNode(root, trl);
                    }
                }
                else
                {
                    if (root.TreeList == null)
                    {
                        return;
                    }
                    innerRoot = AddNode(root, trl);
                }
                // The item that had focus before the rebuild is focused again when its location
                // reappears.
                if (itemLocation == focusLocation && !root.TreeList.IsDisposed)
                {
                    root.TreeList.FocusedNode = innerRoot;
                }
                lastLocation = itemLocation;
            }
        }

        /// <summary>
        /// The second column holds the node's position among its siblings at append time. For TRLs
        /// with images, the version-control status modifier is composited onto each image index
        /// other than -1, which means no image. For example, modifier 5 with image 12 becomes the
        /// composite of {5, 12}. Folders get HasChildren so they show an expand button.
        /// </summary>
        private static TreeListNode AddNode(TreeListNode parent, ITrl trl)
        {
            TreeListNode newNode = parent.TreeList.AppendNode(new object[] { trl.Name, parent != null ? parent.Nodes.Count : 0 }, parent);
            ITrlImages images = trl as ITrlImages;
            if (images != null)
            {
                int modIm = VersionControlInstance.GetStatusModifier(trl);
                int imageIndex = images.ImageIndex;
                int selectedIndex = images.SelectedImageIndex;
                int stateIndex = images.StateImageIndex;
                if (modIm != -1)
                {
                    if (images.ImageIndex != -1)
                    {
                        imageIndex = Controls.CompositeImageManager.CompositeImageIndex(new int[] { modIm, images.ImageIndex });
                    }
                    if (images.SelectedImageIndex != -1)
                    {
                        selectedIndex = Controls.CompositeImageManager.CompositeImageIndex(new int[] { modIm, selectedIndex });
                    }
                    if (stateIndex != -1)
                    {
                        stateIndex = Controls.CompositeImageManager.CompositeImageIndex(new int[] { modIm, stateIndex });
                    }
                }
                
                newNode.ImageIndex = imageIndex;
                newNode.SelectImageIndex = selectedIndex;
                newNode.StateImageIndex = stateIndex;
            }
            else
            {
                newNode.ImageIndex = newNode.SelectImageIndex = -1;
            }
            newNode.Tag = trl;
            if (trl is SqlScriptFolderTrl)
                newNode.HasChildren = true;
            return newNode;
        }

        /// <summary>
        /// Orders by location string, so a folder's location sorts ahead of the locations nested
        /// under it.
        /// </summary>
        private sealed class TrlComparer : IComparer<ITrl>
        {
            #region IComparer<ITrl> Members

            public int Compare(ITrl x, ITrl y)
            {
                return x.Location.CompareTo(y.Location);
            }

            #endregion
        }

        #region IObjectPaletteTab Members

        private PaletteTabUpdateEventHandler updatedHandler;
        /// <summary>
        /// Add and remove retry a CompareExchange until no other thread changed the handler between
        /// the read and the swap. UpdateServerNode and UpdateSchemaNode raise this event.
        /// </summary>
        public event PaletteTabUpdateEventHandler Updated
        {
            add
            {
                PaletteTabUpdateEventHandler current = updatedHandler;
                PaletteTabUpdateEventHandler tbUpdated;
                do
                {
                    tbUpdated = current;
                    PaletteTabUpdateEventHandler c = (PaletteTabUpdateEventHandler)Delegate.Combine(tbUpdated, value);
                    current = System.Threading.Interlocked.CompareExchange(ref updatedHandler, c, tbUpdated);
                } while (current != tbUpdated);
            }
            remove
            {
                PaletteTabUpdateEventHandler current = updatedHandler;
                PaletteTabUpdateEventHandler tbUpdated;
                do
                {
                    tbUpdated = current;
                    PaletteTabUpdateEventHandler c = (PaletteTabUpdateEventHandler)Delegate.Remove(tbUpdated, value);
                    current = System.Threading.Interlocked.CompareExchange(ref updatedHandler, c, tbUpdated);
                } while (current != tbUpdated);
            }
        }

        #endregion

        #region IObjectPaletteTab Members


        /// <summary>
        /// The same image is used for every tab type.
        /// </summary>
        public int GetImageIndex(ObjectPaletteTabType type)
        {
            return 290;
        }

        #endregion

        #region IDBObjectEventSink Members

        /// <summary>
        /// Drop, create and alter notifications are treated alike; each only queues a rebuild of
        /// the folder containing the TRL.
        /// </summary>
        public void DBObjectDropNotification(object sender, Quest.Toad.Notification.DBObjectEventArgs args)
        {
            UpdateLocation(args.Trl);
        }

        public void DBObjectCreateNotification(object sender, Quest.Toad.Notification.DBObjectEventArgs args)
        {
            UpdateLocation(args.Trl);
        }

        public void DBObjectAlterNotification(object sender, Quest.Toad.Notification.DBObjectEventArgs args)
        {
            UpdateLocation(args.Trl);
        }

        public object[] GetListenPaths()
        {
            List<object> paths = new List<object>();
            string schemaLoc = SchemaParentLocation;
            if (schemaLoc != null)
                paths.Add(schemaLoc.Substring(0, schemaLoc.Length - 1));
            string serverLoc = ServerParentLocation;
            if (serverLoc != null)
                paths.Add(serverLoc.Substring(0, serverLoc.Length - 1));

            return paths.ToArray();
        }

        #endregion

        #region IDispose Members

        /// <summary>
        /// Releases the tree event hooks taken in InitializeObjectPalette and the repository hook,
        /// and clears Updated listeners.
        /// </summary>
        public void Dispose()
        {
            VersionControlInstance.RepositoryUpdated -= RepositoryUpdated;
            if (treeList != null)
            {
                treeList.BeforeExpand -= treeList_BeforeExpand;
                treeList.BeforeCollapse -= treeList_BeforeCollapse;
                treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
                treeList.DragDrop -= treeList_DragDrop;
            }
            updatedHandler = null;
        }

        #endregion

        public string HelpTopic
        {
            get { return "1141"; }
        }

        public string HelpFile
        {
            get { return "toad.chm"; }
        }
    }
}
