/*
 * Shows the connection hierarchy as a tree and keeps each tree node's image and column values in
 * step with connection and hierarchy notifications. It also offers toolbar and popup-menu commands
 * to create, connect, rename, categorise, move and remove connections. The table nodeConnection
 * maps each tree node to its live Connection, and most enable checks and click handlers read it.
 * The constructor fills the tree from Global.ConnHierarchy and subscribes to the static
 * notification sources, which Dispose undoes. Focus and selection changes run through
 * SetPopupContextMenu, UpdateGroupActions and UpdateActions before the control raises its own
 * events. The control can also open connection or command files and host external actions in its
 * toolbar and menus.
 */
namespace Quest.Toad.ConnectionManager
{
    using System;
    using DevExpress.Utils;
    using DevExpress.Utils.Menu;
    using DevExpress.Utils.Paint;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Columns;
    using DevExpress.XtraTreeList.Nodes;
    using Quest.Toad.ActionManagement;
    using Quest.Toad.Controls;
    using Quest.Toad.Db;
    using Quest.Toad.Gui;
    using Quest.Toad.Gui.Confirmations;
    using Quest.Toad.Gui.Dialogs;
    using Quest.Toad.Grouping;
    using Quest.Toad.Map;
    using Quest.Toad.Notification;
    using Quest.Toad.Printing;
    using Quest.Toad.Processing;
    using Quest.Toad.ServiceManager;
    using Quest.Toad.TreeList;
    using Quest.Toad.Trl;
    using Quest.Toad.Util;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Resources;
    using System.Security.Cryptography;
    using System.Windows.Forms;
    using System.Xml;


    /// <summary>
    /// Every tree node carries a hierarchy Node in its Tag, and all lookups cast it back from
    /// there. The sink interfaces receive connection-created, changed, closed and
    /// hierarchy-modified callbacks. The edit-control and invocation-point interfaces let the main
    /// form and the action framework drive the control and query its selection.
    /// </summary>
    public class ConnectionControl : BaseUserImageListControl, IConnectionEventSink, IEditControl, IEditControlOpen, IActionExtensible, IActionConnection, IConnectionControl, IUIInvocationPoint, IConnectionHierarchyEventSink
    {
        /// <summary>
        /// UIActionEntry.BuildActionID hashes this action name into the bar item Id that
        /// SecurityMigrationVisible looks up. That item is there only if an external action with
        /// this name was rendered into this bar manager.
        /// </summary>
        private const string securityDialogIDName = "SqlServer.SecurityDialog";
        /// <summary>
        /// Each of these nine fields stores a column's designed VisibleIndex, captured at the end
        /// of the constructor. ShowColumns can then hide a column with -1 and later put it back at
        /// its original position.
        /// </summary>
        private int captionColumnVisibleIndex;
        private int autoConnectColumnVisibleIndex;
        private int canAutoConnectColumnVisibleIndex;
        private int databaseColumnVisibleIndex;
        private int hostColumnVisibleIndex;
        private int savePasswordColumnVisibleIndex;
        private int userColumnVisibleIndex;
        private int osAuthenticationColumnVisibleIndex;
        private int usesPasswordColumnVisibleIndex;
        /// <summary>
        /// captionButtonEdit_EditValueChanged sets this to true. InvokeRename clears it when a
        /// rename starts, and the reset button clears it too. connectionList_CellValueChanged
        /// assigns the typed text to the node only while it is true.
        /// </summary>
        private bool renameEditValueChangedFlag;
        /// <summary>
        /// Maps each TreeListNode to its Connection. RefreshTreeNode adds entries when given a
        /// connection; ConnectionClosedHandler and RemoveTreeNode remove them. Hashtable returns
        /// null for a missing key, so every cast of a lookup yields null for a node with no
        /// connection, and callers treat that as "not connected".
        /// </summary>
        private Hashtable nodeConnection = new Hashtable();

        private System.ComponentModel.IContainer components;
        private ToadTreeList connectionList;
        private Bar toolBar;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private PopupMenu connectionMenu;
        private BarButtonItem connectItem;
        private BarButtonItem disconnectItem;
        private BarButtonItem setCurrentItem;
        private BarButtonItem propertiesItem;
        private BarButtonItem reconnectItem;
        private BarButtonItem openItem;
        private RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private BarSubItem documentsItem;
        private PopupMenu groupMenu;
        private BarSubItem newSubItem;
        private BarButtonItem connectionItem;
        private BarButtonItem newGroupItem;
        private BarButtonItem barSelectColumns;
        internal TreeListColumn captionColumn;
        internal TreeListColumn autoConnectColumn;
        internal TreeListColumn canAutoConnectColumn;
        internal TreeListColumn databaseColumn;
        internal TreeListColumn hostColumn;
        internal TreeListColumn savePasswordColumn;
        internal TreeListColumn userColumn;
        internal TreeListColumn osAuthenticationColumn;
        internal TreeListColumn usesPasswordColumn;
        private RepositoryItemCheckEdit canAutoConnectEditControl;
        private BarButtonItem bbiDisconnectAll;
        private BarButtonItem removeItem;
        private BarSubItem serviceItem;
        private BarButtonItem startItem;
        private BarButtonItem stopItem;
        private BarButtonItem pauseItem;
        private RepositoryItemButtonEdit captionButtonEdit;
        private BarButtonItem renameItem;
        private BarButtonItem exportItem;
        private BarButtonItem importItem;
        private BarButtonItem createItem;
        private BarButtonItem createLikeItem;
        private BarButtonItem serviceManagerItem;
        private BarButtonItem sortByNameItem;
        private BarButtonItem bbiChangePassword;
        private BarSubItem barMenuCategory;
        private BarButtonItem DBExplorer;
        private BarButtonItem QueryBuilder;
        private BarButtonItem Editor;
        private BarButtonItem createDatabaseItem;

        /// <summary>
        /// Order matters here. InitializeComponent must run before ForceLinkCreate, because the bar
        /// items must exist before their links are created. In design mode all runtime wiring is
        /// skipped, but the default column indexes are still captured.
        /// </summary>
        public ConnectionControl()
        {
            InitializeComponent();
            // Creates the bar item links at once, so external actions rendered next and later
            // lookups by item Id find items that already sit in their menus and toolbar.
            barManager.ForceLinkCreate();
            if (!Global.InDesignMode)
            {
                // External actions are placed into the toolbar and popup menus through the
                // IUIInvocationPoint members below, before the tree is filled and enable states
                // are first computed.
                ActionsRenderer.RenderExternalActions(this);
                PopulateTree();
                SetPopupContextMenu();
                UpdateGroupActions();
                UpdateActions();

                // These subscriptions go to static or singleton sources, so Dispose has to remove
                // each one. Otherwise those sources would keep this control reachable and keep
                // calling it after disposal.
                NotificationManager.AddSubscriber(this);
                NotificationManager.ConnectionBeforeMoveEvent += new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionBeforeMoveEvent);
                NotificationManager.ConnectionAfterMoveEvent += new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionAfterMoveEvent);

                // The focus and selection handlers are attached only after PopulateTree. Nodes
                // created and expanded during the initial fill therefore do not run the action
                // refresh or raise FocusChange or ConnectionChanged.
                connectionList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.connectionList_FocusedNodeChanged);
                connectionList.SelectionChanged += new EventHandler(connectionList_SelectionChanged);

                ConnectionHierarchy.Instance.ServiceStatusEvent += this.ServiceStatusEventHandler;
                // The designer image indices are replaced by composite indices, each built by
                // CompositeImageManager from two image-list indices.
                this.createItem.ImageIndex = CompositeImageManager.CompositeImageIndex(62, 39);
                this.createLikeItem.ImageIndex = CompositeImageManager.CompositeImageIndex(304, 39);
                this.connectionItem.ImageIndex = CompositeImageManager.CompositeImageIndex(62, 39);
                this.newGroupItem.ImageIndex = CompositeImageManager.CompositeImageIndex(62, 162);
                this.connectItem.ImageIndex = CompositeImageManager.CompositeImageIndex(17, 39);
                this.disconnectItem.ImageIndex = CompositeImageManager.CompositeImageIndex(18, 39);
                this.bbiDisconnectAll.ImageIndex = CompositeImageManager.CompositeImageIndex(18, 45);
                this.importItem.ImageIndex = CompositeImageManager.CompositeImageIndex(30, 41);
                this.exportItem.ImageIndex = CompositeImageManager.CompositeImageIndex(31, 41);
                // On this platform type, the import button drops the handler attached in
                // InitializeComponent and starts the import wizard instead. Removing the old
                // handler first leaves the button with exactly one handler.
                if (MapValidation.ApplicationPlatformType == ApplicationPlatformType.SqlServer)
                {
                    this.importItem.ItemClick -= new ItemClickEventHandler(this.importXmlConnectionsItem_ItemClick);
                    this.importItem.ItemClick += new ItemClickEventHandler(this.StartImportServersWizard_ItemClick);
                }
            }

            // Set default visible index
            captionColumnVisibleIndex = this.captionColumn.VisibleIndex;
            autoConnectColumnVisibleIndex = this.autoConnectColumn.VisibleIndex;
            canAutoConnectColumnVisibleIndex = this.canAutoConnectColumn.VisibleIndex;
            databaseColumnVisibleIndex = this.databaseColumn.VisibleIndex;
            hostColumnVisibleIndex = this.hostColumn.VisibleIndex;
            savePasswordColumnVisibleIndex = this.savePasswordColumn.VisibleIndex;
            userColumnVisibleIndex = this.userColumn.VisibleIndex;
            osAuthenticationColumnVisibleIndex = this.osAuthenticationColumn.VisibleIndex;
            usesPasswordColumnVisibleIndex = this.usesPasswordColumn.VisibleIndex;
        }

        /// <summary>
        /// Unsubscribes from exactly the sources the constructor subscribed to. Removing a handler
        /// that was never added, as happens in design mode, is a no-op for C# events.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                NotificationManager.RemoveSubscriber(this);
                NotificationManager.ConnectionBeforeMoveEvent -= new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionBeforeMoveEvent);
                NotificationManager.ConnectionAfterMoveEvent -= new EventHandler<ConnectionMoveEventArgs>(NotificationManager_ConnectionAfterMoveEvent);
                ConnectionHierarchy.Instance.ServiceStatusEvent -= this.ServiceStatusEventHandler;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gives host code direct access to the tree, for example to read nodes returned by
        /// HideAllGroupsExceptThisOne.
        /// </summary>
        [Category("Toad"), Browsable(true), Description("The Control that hosts the list of connections.")]
        public ToadTreeList ConnectionTree
        {
            get { return this.connectionList; }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [Description("Toggles the visibility of the toolbar")]
        [DefaultValue(true)]
        public bool ToolBarVisible
        {
            get { return this.toolBar.Visible; }
            set { this.toolBar.Visible = value; }
        }

        /// <summary>
        /// These visibility properties pass straight through to single bar items, so host code can
        /// hide commands without reaching into the bar manager.
        /// </summary>
        public BarItemVisibility DocumentsItemVisible
        {
            get { return this.documentsItem.Visibility; }
            set { this.documentsItem.Visibility = value; }
        }

        public BarItemVisibility SetCurrentConnectionVisible
        {
            get { return this.setCurrentItem.Visibility; }
            set { this.setCurrentItem.Visibility = value; }
        }

        public BarItemVisibility NewGroupConnectionVisible
        {
            get { return this.connectionItem.Visibility; }
            set { this.connectionItem.Visibility = value; }
        }

        public BarItemVisibility CategorySubMenuVisible
        {
            get { return this.barMenuCategory.Visibility; }
            set { this.barMenuCategory.Visibility = value; }
        }

        public BarItemVisibility ReconnectVisible
        {
            get { return this.reconnectItem.Visibility; }
            set { this.reconnectItem.Visibility = value; }
        }

        public BarItemVisibility PropertiesVisible
        {
            get { return this.propertiesItem.Visibility; }
            set { this.propertiesItem.Visibility = value; }
        }

        /// <summary>
        /// The getter reports Never when no external action with securityDialogIDName was rendered.
        /// The setter then does nothing.
        /// </summary>
        public BarItemVisibility SecurityMigrationVisible
        {
            get
            {
                int actionID = UIActionEntry.BuildActionID(securityDialogIDName);
                BarItem item = this.barManager.Items.FindById(actionID);
                return item != null ? item.Visibility : BarItemVisibility.Never;
            }
            set
            {
                int actionID = UIActionEntry.BuildActionID(securityDialogIDName);
                BarItem item = this.barManager.Items.FindById(actionID);
                if (item != null)
                    item.Visibility = value;
            }
        }

        public BarItemVisibility SelectColumnsVisibility
        {
            get { return this.barSelectColumns.Visibility; }
            set { this.barSelectColumns.Visibility = value; }
        }

        /// <summary>
        /// The handlers for this and the following events are stored in the Component.Events list
        /// under static key objects. The private Raise methods and
        /// connectionList_FocusedNodeChanged read them back and call them.
        /// </summary>
        [Category("Property Changed"), Browsable(true), Description("Called whenever the focused connection changes.")]
        public event EventHandler<ConnectionControlSelectionArgs> FocusChange
        {
            add { this.Events.AddHandler(focusChangeEvent, value); }
            remove { this.Events.RemoveHandler(focusChangeEvent, value); }
        }

        [Category("Property Changed"), Browsable(true), Description("Called whenever the selected connection changes.")]
        public event EventHandler<ConnectionControlSelectionArgs> SelectionChange
        {
            add { this.Events.AddHandler(selectionChangeEvent, value); }
            remove { this.Events.RemoveHandler(selectionChangeEvent, value); }
        }

        /// <summary>
        /// When ConnectRequest has a subscriber, CanConnect allows at most one selected node.
        /// connectItem_ItemClick first passes the request to the subscriber, which can set Handled
        /// to stop the default connect.
        /// </summary>
        [Category("Connection"), Browsable(true), Description("Called whenever the user double-clicks or chooses the Connect command")]
        internal event EventHandler<ConnectionControlConnectRequestArgs> ConnectRequest
        {
            add { this.Events.AddHandler(connectRequestEvent, value); }
            remove { this.Events.RemoveHandler(connectRequestEvent, value); }
        }

        /// <summary>
        /// With a null argument, the node to select is resolved in this order: the current
        /// connection's options, then the most recently connected entry in the hierarchy. If the
        /// options have no tree node, the first root node is used instead. For example, with no
        /// current connection and entries last connected on two different dates, the later one is
        /// focused.
        /// </summary>
        public void SelectTreeNode(ConnectMediator connectInfo)
        {
            if (connectInfo == null)
            {
                if (Global.CurrentConnection != null)
                {
                    connectInfo = Global.CurrentConnection.ConnectOptions;
                }
                else if (Global.ConnHierarchy != null)
                {
                    connectInfo = this.FindLastOpened();
                }
            }
            if (connectInfo != null)
            {
                TreeListNode treeNode = this.FindTreeNode(connectInfo);
                if (treeNode == null)
                {
                    // node does not exist (may be lost)
                    treeNode = this.connectionList.Nodes.FirstNode;
                }
                this.SelectTreeNode(treeNode); // build the tree if required and then select it
            }
        }

        /// <summary>
        /// Root nodes can be hidden by Populate (when empty) or by the HideAll methods, so the root
        /// is made visible before the node itself. Only the root and the node are touched, not the
        /// levels in between.
        /// </summary>
        private void VisibleToRoot(TreeListNode node)
        {
            if (node == null)
                return;

            node.TreeList.BeginUpdate();
            try
            {
                node.RootNode.Visible = true;
                node.Visible = true;
            }
            finally
            {
                node.TreeList.EndUpdate();
            }
        }

        /// <summary>
        /// If the node already has focus, setting FocusedNode would not raise FocusedNodeChanged.
        /// The handler is therefore called directly, with the same node as old and new, so menus,
        /// actions and the focus events still refresh.
        /// </summary>
        private void SelectTreeNode(TreeListNode treeNode)
        {
            if (treeNode != null)
            {
                this.connectionList.ForceInitialize(); // force the hierarchy to be loaded into the tree
                if (treeNode.Level > 0)
                {
                    this.VisibleToRoot(treeNode);
                }
                if (this.connectionList.FocusedNode == treeNode)
                {
                    FocusedNodeChangedEventArgs args = new FocusedNodeChangedEventArgs(treeNode, treeNode);
                    this.connectionList_FocusedNodeChanged(this.connectionList, args);
                }
                else
                {
                    // Selection is reduced to this one node so that TrueSelection and multi-node
                    // commands act on what is now focused.
                    this.connectionList.FocusedNode = treeNode;
                    this.connectionList.Selection.Clear(); // clear selection
                    this.connectionList.Selection.Add(treeNode);
                    this.connectionList.MakeNodeVisible(treeNode);
                }
            }
        }

        /// <summary>
        /// Compares the best entry of each root group by LastConnectionDate. Because the comparison
        /// is strict, a tie keeps the first one found in hierarchy order.
        /// </summary>
        private ConnectMediator FindLastOpened()
        {
            ConnectMediator result = null;

            if (Global.ConnHierarchy != null)
            {
                foreach (ConnGroupNode groupNode in Global.ConnHierarchy.Root)
                {
                    ConnectMediator mediator = FindLastOpened(groupNode);
                    if (mediator != null)
                    {
                        if (result == null || mediator.LastConnectionDate > result.LastConnectionDate)
                            result = mediator;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks a group depth-first: subgroups recurse and connections compare directly. An empty
        /// group, or a null group, gives null. Connection children are expected to have non-null
        /// ConnectOptions, since their date is read without a check.
        /// </summary>
        private ConnectMediator FindLastOpened(ConnGroupNode groupNode)
        {
            ConnectMediator result = null;
            if (groupNode == null)
            {
                return result;
            }

            foreach (Node node in groupNode)
            {
                ConnectMediator mediator;
                if (node.IsGroup)
                {
                    mediator = FindLastOpened((ConnGroupNode)node);
                    if (mediator != null)
                    {
                        if (result == null || mediator.LastConnectionDate > result.LastConnectionDate)
                        {
                            result = mediator;
                        }
                    }
                }
                else
                {
                    if (result == null || node.ConnectOptions.LastConnectionDate > result.LastConnectionDate)
                    {
                        result = node.ConnectOptions;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A node counts as connected only if the table holds a connection for it and that
        /// connection reports Connected. A closed connection still in the table returns false.
        /// </summary>
        private bool NodeConnected(TreeListNode node)
        {
            Connection conn = (Connection)this.nodeConnection[node];
            return (conn != null && conn.Connected);
        }

        // find a connection tree root node linked to the specified connection provider
        private TreeListNode FindProviderNode(ConnectMediator connOptions)
        {
            foreach (TreeListNode node in this.connectionList.Nodes)
            {
                Node connNode = (Node)node.Tag;
                if (connNode.ConnectOptions != null && connOptions != null && connOptions.GetType() == connNode.ConnectOptions.GetType())
                {
                    return node;
                }
            }
            return null;
        }

        // find a tree node that holds a specified connection options
        private TreeListNode FindTreeNode(ConnectMediator connectInfo)
        {
            TreeListNode result = null;
            if (connectInfo != null)
            {
                TreeListNode providerNode = this.FindProviderNode(connectInfo);
                result = this.FindTreeNode(providerNode, connectInfo);
            }
            return result;
        }

        // recursively find a tree node that holds specified connection options
        private TreeListNode FindTreeNode(TreeListNode treeNode, ConnectMediator connOptions)
        {
            if (treeNode != null && treeNode.Tag != null && ((Node)treeNode.Tag).ConnectOptions == connOptions)
            {
                return treeNode;
            }
            if (treeNode != null)
            {
                foreach (TreeListNode node in treeNode.Nodes)
                {
                    TreeListNode nextNode = FindTreeNode(node, connOptions);
                    if (nextNode != null)
                    {
                        return nextNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks up the hierarchy node that owns this connection's options, then adds and selects
        /// its tree node.
        /// </summary>
        private TreeListNode AddNewConnectionNode(Connection connection)
        {
            Node node = Global.ConnHierarchy.Find(connection.ConnectOptions);
            return this.AddNewConnectionNode(connection, node);
        }

        // add new node to the tree and sort
        private TreeListNode AddNewConnectionNode(Connection connection, Node hierNode)
        {
            TreeListNode parentNode = this.FindTreeNode(hierNode.Parent.ConnectOptions);
            TreeListNode treeNode = this.AddTreeNode(parentNode, hierNode, connection);
            this.SelectTreeNode(treeNode);
            return treeNode;
        }

        /// <summary>
        /// If no parent tree node is given, it uses the provider root found from the node's
        /// options. A hierarchy node that is not yet attached is added to the parent tree node's
        /// ConnGroupNode, so in that case the parent must be non-null and tagged with a group.
        /// </summary>
        private TreeListNode AddTreeNode(TreeListNode parent, Node hierNode, Connection conn)
        {
            ConnectMediator connOptions = hierNode.ConnectOptions;
            if (parent == null && connOptions != null)
            {
                parent = this.FindProviderNode(connOptions);
            }
            // hang on the hierarchy
            if (hierNode.Parent == null)
            {
                ConnGroupNode parentNode = (ConnGroupNode)parent.Tag;
                parentNode.Add(hierNode);
            }
            // insert the node (sorted by title)
            TreeListNode node = this.CreateNode(parent, hierNode, conn);
            return node;
        }

        /// <summary>
        /// The Tag is set before RefreshTreeNode, because the refresh reads the hierarchy node back
        /// from the Tag. The unbound-load bracket batches the append and the value assignments into
        /// one tree update.
        /// </summary>
        private TreeListNode CreateNode(TreeListNode parent, Node hierNode, Connection conn)
        {
            TreeListNode node = null;

            this.connectionList.BeginUnboundLoad();
            try
            {
                node = this.connectionList.AppendNode(null, parent); // will insert sorted
                node.Tag = hierNode;
                this.RefreshTreeNode(node, conn);
            }
            finally
            {
                this.connectionList.EndUnboundLoad();
            }

            // Created is false while the constructor fills the tree, so the initial load keeps
            // hierarchy order. Later, a node added together with a connection moves to index 0 if
            // the MoveToTopOnConnect setting is on.
            if (Created && (conn != null) && Global.Settings.MoveToTopOnConnect)
            {
                this.connectionList.SetNodeIndex(node, 0);
            }

            return node;
        }

        /// <summary>
        /// A null conn leaves any existing table entry in place. The image, however, is computed
        /// from the conn argument, not from the table. ModifyTreeNode passes the table entry so
        /// that the image keeps its connected state.
        /// </summary>
        private void RefreshTreeNode(TreeListNode node, Connection conn)
        {
            if (conn != null)
            {
                this.nodeConnection[node] = conn;
            }

            this.RefreshTreeNode(node);
            NodeImage(node, conn);
        }

        /// <summary>
        /// Root nodes get only the caption. All deeper nodes get every column from their
        /// ConnectOptions, which must be non-null here. An empty host falls back to
        /// HostNameDefault, and an empty user name shows the localized "N/A" text.
        /// </summary>
        private void RefreshTreeNode(TreeListNode node)
        {
            Node hierNode = node.Tag as Node;
            String caption = hierNode.Name;
            if (node.ParentNode == null)
            {
                // setting hierarchy node caption
                node.SetValue(this.captionColumn, caption);
            }
            else
            {
                // setting connection node data
                ConnectionFormUtils.AdjustConnectionPosition(node);
                ConnectMediator connOptions = hierNode.ConnectOptions;
                bool autoConnect = connOptions.AutoConnect;
                bool canAutoConnect = connOptions.CanAutoConnect;
                String database = connOptions.Database;
                String host = connOptions.HostName as String;
                if (host == null || host.Length == 0)
                {
                    host = connOptions.HostNameDefault;
                }
                bool savePassword = connOptions.SavePassword;
                String user = null;
                if (connOptions.UserName == null || connOptions.UserName.Length == 0)
                {
                    user = Global.GetString(typeof(ConnectionControl), "N/A");
                }
                else
                {
                    user = connOptions.UserName;
                }
                bool osAuthentication = connOptions.WindowsAuthentication;
                bool usesPassword = connOptions.UsesPassword;
                // set the column values
                node.SetValue(this.captionColumn, caption);
                node.SetValue(this.autoConnectColumn, autoConnect);
                node.SetValue(this.canAutoConnectColumn, canAutoConnect);
                node.SetValue(this.databaseColumn, database);
                node.SetValue(this.hostColumn, host);
                node.SetValue(this.savePasswordColumn, savePassword);
                node.SetValue(this.userColumn, user);
                node.SetValue(this.osAuthenticationColumn, osAuthentication);
                node.SetValue(this.usesPasswordColumn, usesPassword);
            }
        }

        /// <summary>
        /// Group images: a root-level group with options takes its provider's image. A nested group
        /// with options takes the provider image only when its name is one of the three listed
        /// names, compared case-insensitively. Every other group gets 162. Connection nodes get
        /// ConnectionImage. The same index is used for both the normal and the selected image.
        /// </summary>
        internal static void NodeImage(TreeListNode node, Connection conn)
        {
            int imageIndex;
            Node hierNode = node.Tag as Node;
            if (hierNode.IsGroup)
            {
                if (hierNode.Parent == Global.ConnHierarchy.Root && hierNode.ConnectOptions != null)
                {
                    imageIndex = Provider.Instance(hierNode.ConnectOptions.ProviderType).ImageIndex;
                }
                else
                {
                    if (hierNode.ConnectOptions != null && hierNode.Parent != Global.ConnHierarchy.Root)
                    {
                        // The name test uses In, with StringComparison.InvariantCultureIgnoreCase,
                        // against the fixed three-name list.
                        if (hierNode.Name.In(new[] { "Sybase ASE", "Sybase IQ", "Sybase SQL Anywhere" }, StringComparison.InvariantCultureIgnoreCase))
                        {
                            imageIndex = Provider.Instance(hierNode.ConnectOptions.ProviderType).ImageIndex;
                        }
                        else
                        {
                            imageIndex = 162;
                        }
                    }
                    else
                    {
                        imageIndex = 162;
                    }
                }
            }
            else
            {
                imageIndex = ConnectionImage(conn);
            }
            node.SelectImageIndex = node.ImageIndex = imageIndex;
        }

        /// <summary>
        /// Chooses the connection image. No connection gives 40. A connection that is connected and
        /// is also the current one, or any connected one while no connection is current, gives the
        /// current-connection image. Any other connected one gives the connected image. A closed
        /// connection gives 221. For example, if A is current and B is also connected, A gets the
        /// current image and B the connected image.
        /// </summary>
        internal static int ConnectionImage(Connection conn)
        {
            int imageIndex = 40;
            if (conn != null)
            {
                if (conn.Connected)
                {
                    if (conn == Global.CurrentConnection || Global.CurrentConnection == null)
                        imageIndex = CurrentConnectedServiceImageIndex;
                    else
                        imageIndex = ConnectedServiceImageIndex;
                }
                else
                {
                    imageIndex = 221;
                }
            }
            return imageIndex;
        }

        /// <summary>
        /// BeginUpdate and EndUpdate wrap the whole recursive fill, so the tree repaints once.
        /// </summary>
        private void PopulateTree()
        {
            this.connectionList.BeginUpdate();
            this.Populate(null, Global.ConnHierarchy.Root);
            this.connectionList.EndUpdate();
        }

        /// <summary>
        /// Copies the children of hierNodeParent under treeNodeParent, in order. Groups get plain
        /// nodes. Connections go through AddTreeNode together with any connection already open for
        /// them. Expansion is decided after each child's own subtree is filled, so an expanded
        /// state travels up one level per return.
        /// </summary>
        private void Populate(TreeListNode treeNodeParent, Node hierNodeParent)
        {
            for (int count = 0; count < hierNodeParent.ChildCount; count++)
            {
                TreeListNode treeNode;
                Node hierNode = hierNodeParent.Child(count);
                Connection conn = null;
                if (hierNode.IsGroup)
                {
                    // for groups - simply create a tree node
                    treeNode = this.CreateNode(treeNodeParent, hierNode, null);
                }
                else
                {
                    // for connections - may be there was a connection made before,
                    // so try to find it in the list of connections
                    conn = ConnectionHierarchy.FindConnection(hierNode);
                    treeNode = this.AddTreeNode(treeNodeParent, hierNode, conn);
                }
                // The recursion goes into groups and also into list nodes that have children, so
                // connection entries with their own children appear as subtrees.
                if (hierNode.IsGroup || (hierNode is ConnListNode && ((ConnListNode)hierNode).ChildCount > 0))
                {
                    this.Populate(treeNode, hierNode);
                }
                // A top-level group with children starts expanded; an empty one is hidden, and
                // RemoveTreeNode and VisibleToRoot keep to that rule later. A nested group that
                // ended up expanded also expands its parent.
                if (hierNode.IsGroup)
                {
                    if (treeNodeParent == null)
                    {
                        if (treeNode.HasChildren)
                        {
                            treeNode.Expanded = true;
                        }
                        else
                        {
                            treeNode.Visible = false;
                        }
                    }
                    else if (treeNode.Expanded == true)
                    {
                        treeNodeParent.Expanded = true;
                    }
                }
                else
                {
                    // A connection that is already connected expands its parent, so open
                    // connections are visible at start-up.
                    if ((conn != null) && (conn.Connected))
                    {
                        treeNodeParent.Expanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Called for hierarchy Added notifications. No connection exists yet, so the node is
        /// created with a null connection and the disconnected image.
        /// </summary>
        private void AddTreeNode(Node node)
        {
            this.AddNewConnectionNode(null, node);
        }

        /// <summary>
        /// Re-reads the columns and image, using the table entry so a connected node keeps its
        /// image. It then refreshes the enable states and raises SelectionChange, so listeners see
        /// the edited options.
        /// </summary>
        private void ModifyTreeNode(Node node)
        {
            TreeListNode treeNode = this.FindTreeNode(node.ConnectOptions);
            if (treeNode != null)
            {
                this.RefreshTreeNode(treeNode, this.nodeConnection[treeNode] as Connection);
                this.UpdateActions();
                this.RaiseSelectionChanged(node);
            }
        }

        /// <summary>
        /// Only connection nodes can have table entries, so groups skip the Remove. After the node
        /// is deleted, the root's visibility follows whether it still has children. The Tag is
        /// cleared so nothing reaches the hierarchy node through the detached tree node.
        /// </summary>
        private void RemoveTreeNode(Node node)
        {
            TreeListNode treeNode = this.FindTreeNode(node.ConnectOptions);
            if (treeNode != null)
            {
                // remove from the list of tree nodes linked to open connections
                if (!node.IsGroup)
                {
                    this.nodeConnection.Remove(treeNode);
                }

                // remove from the tree
                TreeListNode rootNode = treeNode.RootNode;
                this.connectionList.DeleteNode(treeNode);
                rootNode.Visible = rootNode.HasChildren; // hide root node if it is empty
                treeNode.Tag = null;
                treeNode = null;
            }
        }

        /// <summary>
        /// The sender passed to listeners is the tree list, not this control. The args carry the
        /// given node together with the focused node's connection (this.Connection), which can
        /// belong to a different node.
        /// </summary>
        private void RaiseSelectionChanged(Node node)
        {
            EventHandler<ConnectionControlSelectionArgs> handler = (EventHandler<ConnectionControlSelectionArgs>)this.Events[selectionChangeEvent];
            if (handler != null)
            {
                ConnectionControlSelectionArgs args = new ConnectionControlSelectionArgs(node, this.Connection);
                handler(this.connectionList, args);
            }
        }

        /// <summary>
        /// Works like RaiseSelectionChanged, but uses the FocusChange handler list.
        /// </summary>
        private void RaiseFocusChanged(Node node)
        {
            EventHandler<ConnectionControlSelectionArgs> handler = (EventHandler<ConnectionControlSelectionArgs>)this.Events[focusChangeEvent];
            if (handler != null)
            {
                ConnectionControlSelectionArgs args = new ConnectionControlSelectionArgs(node, this.Connection);
                handler(this.connectionList, args);
            }
        }

        /// <summary>
        /// Narrows the control to one provider. It hides the toolbar and the Properties and New
        /// Connection items, shows only the root nodes whose options have the same runtime type as
        /// connOptions, and focuses the last matching root. A root with the name tested below is
        /// treated as a container whose grandchildren decide its visibility.
        /// </summary>
        public void HideAllGroupsExceptThisOne(ConnectMediator connOptions)
        {
            if (connOptions != null)
            {
                ToolBarVisible = false;
                PropertiesVisible = BarItemVisibility.Never;
                NewGroupConnectionVisible = BarItemVisibility.Never;
                TreeListNode node = null;
                foreach (TreeListNode treeNOde in this.connectionList.Nodes)
                {
                    if (((Node)treeNOde.Tag).Name.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
                    {
                        foreach (TreeListNode subTreeListNOde in treeNOde.Nodes)
                        {
                            if (subTreeListNOde.HasChildren)
                            {
                                foreach (TreeListNode sybTreeListNOde in subTreeListNOde.Nodes)
                                {
                                    // Once a grandchild matches, node equals this root, so any
                                    // grandchildren checked after it cannot hide the root again.
                                    treeNOde.Visible = (node == treeNOde) || (connOptions.GetType() == ((Node)sybTreeListNOde.Tag).ConnectOptions.GetType());
                                    if (treeNOde.Visible)
                                        node = treeNOde;
                                }
                            }
                            SelectTreeNode(node);
                            newGroupItem.Visibility = BarItemVisibility.Never;
                        }
                    }
                    else
                    {
                        // Any other root is shown exactly when its options' runtime type equals
                        // connOptions' type. The last visible root stays in node and is focused
                        // after the loop.
                        treeNOde.Visible = (connOptions.GetType() == ((Node)treeNOde.Tag).ConnectOptions.GetType());
                        if (treeNOde.Visible)
                            node = treeNOde;
                    }
                }
                this.SelectTreeNode(node);
                this.newGroupItem.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Same filtering as the mediator overload, but it compares the provider type string and
        /// lets the caller decide whether the toolbar stays visible. It returns the child
        /// collection of the last visible root, or null when providerType is empty or nothing
        /// matches.
        /// </summary>
        public TreeListNodes HideAllGroupsExceptThisOne(string providerType, bool hideToolBar)
        {
            TreeListNodes treeListNodes = null;
            if (!String.IsNullOrEmpty(providerType))
            {
                ToolBarVisible = !hideToolBar;
                PropertiesVisible = BarItemVisibility.Never;
                NewGroupConnectionVisible = BarItemVisibility.Never;
                TreeListNode node = null;
                foreach (TreeListNode treeNOde in this.connectionList.Nodes)
                {
                    if (((Node) treeNOde.Tag).Name.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
                    {
                        foreach (TreeListNode subTreeListNOde in treeNOde.Nodes)
                        {
                            if (subTreeListNOde.HasChildren)
                            {
                                foreach (TreeListNode sybTreeListNOde in subTreeListNOde.Nodes)
                                {
                                    treeNOde.Visible = (node == treeNOde) ||
                                        providerType.Equals(((Node) sybTreeListNOde.Tag).ConnectOptions.ProviderType);
                                    if (treeNOde.Visible)
                                    {
                                        node = treeNOde;
                                        treeListNodes = node.Nodes;
                                    }
                                }
                            }
                            SelectTreeNode(node);
                            newGroupItem.Visibility = BarItemVisibility.Never;
                        }
                    }
                    else
                    {
                        treeNOde.Visible = providerType.Equals(((Node) treeNOde.Tag).ConnectOptions.ProviderType);
                        if (treeNOde.Visible)
                        {
                            node = treeNOde;
                            treeListNodes = node.Nodes;
                        }
                    }
                }
                this.SelectTreeNode(node);
                this.newGroupItem.Visibility = BarItemVisibility.Never;
            }
            return treeListNodes;
        }

        /// <summary>
        /// Works the other way round from HideAllGroupsExceptThisOne: roots whose provider type is
        /// in providerTypes are hidden, and all others keep their current visibility (they are
        /// never set to true here). The last root still visible is focused. With a null or empty
        /// array nothing changes.
        /// </summary>
        public void HideAllGroupsByType(string[] providerTypes, bool hideToolBar)
        {
            if (providerTypes != null && providerTypes.Length > 0)
            {
                ToolBarVisible = !hideToolBar;
                PropertiesVisible = BarItemVisibility.Never;
                NewGroupConnectionVisible = BarItemVisibility.Never;
                TreeListNode node = null;
                foreach (TreeListNode treeNOde in this.connectionList.Nodes)
                {
                    if (((Node)treeNOde.Tag).Name.Equals("Sybase", StringComparison.InvariantCultureIgnoreCase))
                    {
                        foreach (TreeListNode subTreeListNOde in treeNOde.Nodes)
                        {
                            if (subTreeListNOde.HasChildren)
                            {
                                foreach (TreeListNode sybTreeListNOde in subTreeListNOde.Nodes)
                                {
                                    if (providerTypes.Contains(((Node)sybTreeListNOde.Tag).ConnectOptions.ProviderType))
                                    {
                                        treeNOde.Visible = false;
                                    }
                                    if (treeNOde.Visible)
                                        node = treeNOde;
                                }
                            }
                            SelectTreeNode(node);
                            newGroupItem.Visibility = BarItemVisibility.Never;
                        }
                    }
                    else
                    {
                        if (providerTypes.Contains(((Node)treeNOde.Tag).ConnectOptions.ProviderType))
                        {
                            treeNOde.Visible = false;
                        }
                        if (treeNOde.Visible)
                            node = treeNOde;
                    }
                }
                this.SelectTreeNode(node);
                this.newGroupItem.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Called when a connection opens. A node that already exists is refreshed with the
        /// connection and selected; otherwise a new node is added and selected. If the node was
        /// already focused, SelectTreeNode raised no real focus change, so the handler is run again
        /// so that ConnectionChanged reports the new connection.
        /// </summary>
        public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
        {
            Connection conn = (Connection)e.Connection;
            ConnectMediator connOptions = conn.ConnectOptions;
            TreeListNode treeNode = this.FindTreeNode(connOptions);
            if (treeNode != null)
            {
                this.RefreshTreeNode(treeNode, conn);
                this.SelectTreeNode(treeNode);
            }
            else
            {
                treeNode = this.AddNewConnectionNode(conn);
            }
            if (treeNode == this.connectionList.FocusedNode)
            {
                this.connectionList_FocusedNodeChanged(this.connectionList, new FocusedNodeChangedEventArgs(treeNode, treeNode));
            }
        }

        /// <summary>
        /// Refreshes images for nodes that now show the current-connection image or image 43, and
        /// for the node of the changed connection. This moves the current marker from the old node
        /// to the new one. The changed connection's node is selected, and StatusChanged is raised
        /// at the end.
        /// </summary>
        public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
        {
            foreach (DictionaryEntry entry in new Util.Iterators.IterIsolate(this.nodeConnection))
            {
                Connection conn = (Connection)entry.Value;
                TreeListNode node = (TreeListNode)entry.Key;
                if (node.ImageIndex == CurrentConnectedServiceImageIndex ||
                    node.ImageIndex == 43 ||
                    conn == e.Connection)
                {
                    NodeImage(node, conn);
                    if (conn == e.Connection)
                    {
                        this.SelectTreeNode(node);
                    }
                }
            }
            this.DoStatusChanged();
        }

        public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
        {
        }

        /// <summary>
        /// Resets the node to the disconnected image and drops its table entry. The loop stops
        /// after the first match, so one connection is assumed to have at most one node. If that
        /// node has focus, the focus handler runs again so the commands and ConnectionChanged
        /// reflect the closed state.
        /// </summary>
        public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
        {
            foreach (DictionaryEntry entry in new Util.Iterators.IterIsolate(this.nodeConnection))
            {
                Connection conn = (Connection)entry.Value;
                if (conn == e.Connection)
                {
                    TreeListNode node = (TreeListNode)entry.Key;
                    NodeImage(node, null);
                    this.nodeConnection.Remove(node);
                    // if current connection - emulate change action
                    if (node == this.connectionList.FocusedNode)
                    {
                        this.connectionList_FocusedNodeChanged(this.connectionList, new FocusedNodeChangedEventArgs(node, node));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Sends each hierarchy change to the matching tree operation. Other action values are
        /// ignored.
        /// </summary>
        public void ConnectionModifiedHandler(object sender, ConnectHierarchyEventArgs e)
        {
            switch (e.Action)
            {
                case HierarchyNodeAction.Added:
                    this.AddTreeNode(e.Node);
                    break;
                case HierarchyNodeAction.Modified:
                    this.ModifyTreeNode(e.Node);
                    break;
                case HierarchyNodeAction.Removed:
                    this.RemoveTreeNode(e.Node);
                    break;
                default:
                    break;
            }
        }

        public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs args)
        {
        }

        #region IEditControl Members

        /// <summary>
        /// The nodes every multi-node command acts on: the explicit selection if it is non-empty,
        /// else the focused node alone, else an empty array. Callers can always loop over it
        /// without a null check.
        /// </summary>
        private TreeListNode[] TrueSelection
        {
            get
            {
                TreeListNode[] result;
                TreeListMultiSelection selection = this.connectionList.Selection;
                if (selection.Count > 0)
                {
                    result = new TreeListNode[selection.Count];
                    for (int i = 0; i < selection.Count; i++)
                    {
                        result[i] = selection[i];
                    }
                }
                else if (this.connectionList.FocusedNode != null)
                {
                    result = new TreeListNode[1];
                    result[0] = this.connectionList.FocusedNode;
                }
                else
                {
                    result = new TreeListNode[0];
                }
                return result;
            }
        }

        /// <summary>
        /// The focused node, or, when nothing has focus, the last node in the selection. It is null
        /// when neither exists.
        /// </summary>
        public TreeListNode TrueActiveNode
        {
            get
            {
                TreeListNode result = this.connectionList.FocusedNode;
                if (result == null && this.connectionList.Selection.Count > 0)
                {
                    result = this.connectionList.Selection[this.connectionList.Selection.Count - 1];
                }
                return result;
            }
        }

        /// <summary>
        /// Only nodes whose Tag is a ConnGroupNode count as groups; a null node is not a group.
        /// </summary>
        private static bool IsGroup(TreeListNode node)
        {
            return (node != null && node.Tag is ConnGroupNode);
        }

        /// <summary>
        /// Recomputes the enabled state of every command from the current focus, selection and
        /// table. Each handler that changes state calls it. The category submenu is rebuilt each
        /// time it is enabled. The mediator that CanCreateLike returns is not needed here.
        /// </summary>
        private void UpdateActions()
        {
            this.documentsItem.Enabled = this.CanDocuments();
            this.connectItem.Enabled = this.CanConnect();
            this.disconnectItem.Enabled = this.CanDisconnect();
            this.bbiDisconnectAll.Enabled = this.CanDisconnectAll();
            this.reconnectItem.Enabled = this.CanDisconnect();
            this.setCurrentItem.Enabled = this.CanSetCurrent();
            this.removeItem.Enabled = this.CanRemove();
            this.renameItem.Enabled = this.CanRename;
            this.propertiesItem.Enabled = this.CanProperties();
            this.createItem.Enabled = this.CanCreate();
            this.connectionItem.Enabled = this.CanCreateInGroupMenu();
            ConnectMediator dummy;
            this.createLikeItem.Enabled = this.CanCreateLike(out dummy);
            this.exportItem.Enabled = CanExport();
            this.barMenuCategory.Enabled = this.CanSetCategory();
            // Create Database is shown or hidden instead of being enabled or disabled.
            this.createDatabaseItem.Visibility = CanCreateDatabase();

            if (barMenuCategory.Enabled)
                InitCategoryMenuItem();

            SetTDA();
        }

        /// <summary>
        /// Visible only for a focused host node that has a live, connected connection whose
        /// provider type is one of the two strings listed. Every other case returns Never.
        /// </summary>
        private BarItemVisibility CanCreateDatabase()
        {
            TreeListNode node = connectionList.FocusedNode;
            if (node == null)
            {
                return BarItemVisibility.Never;
            }

            if (!(node.Tag is ConnHostNode))
            {
                return BarItemVisibility.Never;
            }

            Connection conn = (Connection)(nodeConnection[node]);

            if (conn == null)
            {
                return BarItemVisibility.Never;
            }

            if (conn != null && !conn.Connected)
            {
                return BarItemVisibility.Never;
            }

            if (!conn.Provider.Type.Equals("IQ") && !conn.Provider.Type.Equals("SQLAnywhere"))
            {
                return BarItemVisibility.Never;
            }

            return BarItemVisibility.Always;
        }
        
        /// <summary>
        /// On the Analyst platform type, with exactly one focused node, the Editor item is enabled,
        /// and the two other items are enabled only when that node is connected. On every other
        /// platform type all three items are hidden.
        /// </summary>
        private void SetTDA()
        {
            if (MapValidation.ApplicationPlatformType == ApplicationPlatformType.Analyst)
            {
                if (this.connectionList.Selection.Count > 1 || this.connectionList.FocusedNode == null)
                {
                    DBExplorer.Enabled = QueryBuilder.Enabled = Editor.Enabled = false;
                    return;
                }
                Editor.Enabled = true;

                Connection conn = (Connection)this.nodeConnection[this.connectionList.FocusedNode];
                DBExplorer.Enabled = QueryBuilder.Enabled = conn != null && conn.Connected;
            }
            else
            {
                DBExplorer.Visibility = QueryBuilder.Visibility = Editor.Visibility = BarItemVisibility.Never;
            }
        }

        private bool IsConnected()
        {
            if (this.connectionList.FocusedNode == null)
            {
                return false;
            }
            Connection conn = (Connection)this.nodeConnection[this.connectionList.FocusedNode];
            if (conn == null || !conn.Connected || conn == Global.CurrentConnection)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Export needs at least one host node somewhere in the hierarchy.
        /// </summary>
        private static bool CanExport()
        {
            return Global.ConnHierarchy.HasHostNode(null);
        }

        /// <summary>
        /// Every node in TrueSelection must be a host node that is not yet connected; one group or
        /// one connected node disables the command. With a ConnectRequest subscriber, at most one
        /// node may be involved, because only the active node is passed to the subscriber.
        /// </summary>
        private bool CanConnect()
        {
            TreeListNode[] selection = this.TrueSelection;
            foreach (TreeListNode node in selection)
            {
                if (!(node.Tag is ConnHostNode) || this.NodeConnected(node))
                {
                    return false;
                }
            }
            if (this.Events[connectRequestEvent] != null)
            {
                return (selection.Length <= 1);
            }
            return (selection.Length > 0);
        }

        /// <summary>
        /// Every node in TrueSelection must be a connected host node, and there must be at least
        /// one. Reconnect uses the same rule.
        /// </summary>
        private bool CanDisconnect()
        {
            TreeListNode[] selection = this.TrueSelection;
            foreach (TreeListNode node in selection)
            {
                if (!(node.Tag is ConnHostNode) || !this.NodeConnected(node))
                {
                    return false;
                }
            }
            return (selection.Length > 0);
        }

        /// <summary>
        /// True whenever at least one tree node has a connection in the table, connected or not.
        /// </summary>
        private bool CanDisconnectAll()
        {
            return nodeConnection.Count > 0;
        }

        /// <summary>
        /// Exactly one focused node with a live, connected connection that is not already the
        /// current one.
        /// </summary>
        private bool CanSetCurrent()
        {
            if (this.connectionList.Selection.Count > 1 || this.connectionList.FocusedNode == null)
            {
                return false;
            }
            Connection conn = (Connection)this.nodeConnection[this.connectionList.FocusedNode];
            if (conn == null || !conn.Connected || conn == Global.CurrentConnection)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when the single focused node's connection has at least one open document in
        /// the main form. The Documents submenu would otherwise be empty.
        /// </summary>
        private bool CanDocuments()
        {
            bool result = false;
            if (this.connectionList.FocusedNode != null && this.connectionList.Selection.Count <= 1)
            {
                Connection conn = (Connection)this.nodeConnection[this.connectionList.FocusedNode];
                if (conn != null)
                {
                    foreach (DocumentForm form in Global.MainForm.Documents)
                    {
                        if (form.Connection == conn)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Every node in TrueSelection must carry a Tag and have a parent tree node, so root nodes
        /// can never be removed. Nodes inside the branch of a connection node, and nodes whose
        /// provider type is "Local Storage", also block removal. Those nodes must have non-null
        /// ConnectOptions.
        /// </summary>
        private bool CanRemove()
        {
            TreeListNode[] selection = this.TrueSelection;
            foreach (TreeListNode node in selection)
            {
                if (node.Tag == null || node.ParentNode == null)
                {
                    return false;
                }
                Node hierNode = node.Tag as Node;
                if (hierNode != null)
                {
                    ConnListNode listNode = hierNode as ConnListNode;
                    if (listNode != null && listNode.IsInBranchOfConnNode())
                    {
                        return false;
                    }
                    if (hierNode.ConnectOptions.ProviderType.Equals("Local Storage"))
                    {
                        return false;
                    }
                }
            }
            return (selection.Length > 0);
        }

        /// <summary>
        /// Same rules as CanRemove, except that the "Local Storage" provider type does not block
        /// it.
        /// </summary>
        private bool CanSetCategory()
        {
            TreeListNode[] selection = this.TrueSelection;
            foreach (TreeListNode node in selection)
            {
                if (node.Tag == null || node.ParentNode == null)
                {
                    return false;
                }
                Node hierNode = node.Tag as Node;
                if (hierNode != null)
                {
                    ConnListNode listNode = hierNode as ConnListNode;
                    if (listNode != null && listNode.IsInBranchOfConnNode())
                    {
                        return false;
                    }
                }
            }
            return (selection.Length > 0);
        }

        /// <summary>
        /// Exactly one focused node with a Tag that is not a group.
        /// </summary>
        private bool CanProperties()
        {
            if (this.connectionList.Selection.Count > 1 || this.connectionList.FocusedNode == null)
            {
                return false;
            }
            TreeListNode node = this.connectionList.FocusedNode;
            if (node.Tag == null || IsGroup(node))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With no focused node, Create is always allowed; otherwise it follows
        /// CanCreateInGroupMenu.
        /// </summary>
        private bool CanCreate()
        {
            TreeListNode node = this.connectionList.FocusedNode;
            if (node != null)
            {
                if (!this.CanCreateInGroupMenu())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Creating is refused only inside the branch of a connection node; all other cases,
        /// including no focus, allow it.
        /// </summary>
        private bool CanCreateInGroupMenu()
        {
            TreeListNode node = this.connectionList.FocusedNode;
            if (node != null)
            {
                ConnListNode hierNode = node.Tag as ConnListNode;
                if (hierNode != null && hierNode.IsInBranchOfConnNode())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the focused host node's options as a template, when that node is outside any
        /// connection-node branch and its options allow configuring. Otherwise it gives a null
        /// mediator and false.
        /// </summary>
        private bool CanCreateLike(out ConnectMediator mediator)
        {
            TreeListNode node = this.connectionList.FocusedNode;
            if (node != null)
            {
                ConnHostNode hierNode = node.Tag as ConnHostNode;
                if (hierNode != null && !hierNode.IsInBranchOfConnNode() && hierNode.ConnectOptions.AllowConfigure)
                {
                    mediator = hierNode.ConnectOptions;
                    return true;
                }
            }
            mediator = null;
            return false;
        }

        /// <summary>
        /// Starts hidden and disabled. For host nodes whose provider type is not "Local Storage",
        /// the item becomes visible for the four listed provider types. For one further provider
        /// type it is always visible, but enabled only with a live connection that does not use OS
        /// authentication and reports a server major version of 9 or higher.
        /// </summary>
        private void CanChangePassword(BarButtonItem bbiChangePassword)
        {
            bbiChangePassword.Visibility = BarItemVisibility.Never;
            bbiChangePassword.Enabled = false;

            TreeListNode node = this.connectionList.FocusedNode;
            if (node != null)
            {
                ConnHostNode hierNode = node.Tag as ConnHostNode;
                if (hierNode != null && !hierNode.ConnectOptions.ProviderType.Equals("Local Storage"))
                {
                    Connection conn = (Connection)nodeConnection[connectionList.FocusedNode];
                    var providerType = hierNode.ConnectOptions.ProviderType;
                    bool barVisible = providerType.Equals("Oracle")
                        || providerType.Equals("Sybase")
                        || providerType.Equals("MySQL")
                        || providerType.Equals("TeamServer");
                    // This provider's result replaces the list test above, so a missing connection
                    // or OS authentication hides the enable check even though the item stays
                    // visible.
                    if (providerType.Equals("SqlServer"))
                    {
                        bbiChangePassword.Visibility = BarItemVisibility.Always;
                        barVisible = conn != null
                            && !hierNode.ConnectOptions.WindowsAuthentication
                            && conn.Version.Major >= 9;
                    }
                    if (barVisible)
                    {
                        bbiChangePassword.Visibility = BarItemVisibility.Always;
                        if (conn == null)
                        {
                            // With no live connection, a throwaway connection is built from a new
                            // mediator created from the stored options, marked as not notifying
                            // and disconnected, only so its CanChangePassword can be read.
                            ConnectMediator mediator = ConnectMediator.CreateInstance(hierNode.ConnectOptions);
                            mediator.Notification = false;
                            mediator.Disconnected = true;
                            Provider provider = Provider.Instance(mediator.ProviderType);
                            conn = provider.CreateConnection(mediator);
                        }
                        bbiChangePassword.Enabled = conn.CanChangePassword;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same provider tests as CanChangePassword to decide whether to act. A node with
        /// no live connection gets a temporary disconnected connection. On success its options are
        /// copied back into the hierarchy. A live connection changes its own password, and its
        /// options are then announced as modified.
        /// </summary>
        private void bbiChangePassword_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = this.connectionList.FocusedNode;
            if (node != null)
            {
                ConnHostNode hierNode = node.Tag as ConnHostNode;
                if (hierNode != null)
                {
                    var conn = (Connection)nodeConnection[connectionList.FocusedNode];
                    var providerType = hierNode.ConnectOptions.ProviderType;
                    var allowChangePassword = providerType.Equals("Oracle")
                        || providerType.Equals("Sybase")
                        || providerType.Equals("MySQL")
                        || providerType.Equals("TeamServer");
                    if (hierNode.ConnectOptions.ProviderType.Equals("SqlServer"))
                    {
                        allowChangePassword = conn != null
                            && conn.Version.Major >= 9;
                    }
                    if (allowChangePassword)
                    {
                        if (conn == null)
                        {
                            ConnectMediator mediator = ConnectMediator.CreateInstance(hierNode.ConnectOptions);
                            mediator.Notification = false;
                            mediator.Disconnected = true;
                            Provider provider = Provider.Instance(mediator.ProviderType);
                            conn = (Connection)provider.CreateConnection(mediator);
                            if (conn.ChangePassword())
                            {
                                // Copy would bring across the temporary mediator's
                                // Notification=false and Disconnected=true. The stored options'
                                // own two flags are saved and put back, so only the credentials
                                // change. For example, stored true/false stays true/false.
                                bool save = hierNode.ConnectOptions.Notification;
                                bool disc = hierNode.ConnectOptions.Disconnected;
                                hierNode.ConnectOptions.Copy(conn.ConnectOptions);
                                hierNode.ConnectOptions.Notification = save;
                                hierNode.ConnectOptions.Disconnected = disc;
                                Global.ConnHierarchy.SignalModified(hierNode.ConnectOptions);
                            }
                        }
                        else
                        {
                            if (conn.ChangePassword())
                            {
                                Global.ConnHierarchy.SignalModified(conn.ConnectOptions);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// New Group is disabled with no focus, inside a connection-node branch, or on a "Local
        /// Storage" host node. It is enabled on every other focused node.
        /// </summary>
        private void UpdateGroupActions()
        {
            TreeListNode node = this.connectionList.FocusedNode;
            if (node != null)
            {
                ConnListNode hierNode = node.Tag as ConnListNode;
                if (hierNode != null && hierNode.IsInBranchOfConnNode())
                {
                    this.newGroupItem.Enabled = false;
                }
                else
                {
                    ConnHostNode hostNode = node.Tag as ConnHostNode;
                    if (hostNode != null)
                    {
                        this.newGroupItem.Enabled = !hostNode.ConnectOptions.ProviderType.Equals("Local Storage");
                    }
                    else
                    {
                        this.newGroupItem.Enabled = true;
                    }
                }
            }
            else
            {
                this.newGroupItem.Enabled = false;
            }
        }

        /// <summary>
        /// Refreshes the popup menu and the enable states first, then raises SelectionChange for
        /// the active node, but only when that node has ConnectOptions.
        /// </summary>
        private void connectionList_SelectionChanged(object sender, System.EventArgs e)
        {
            this.SetPopupContextMenu();
            this.UpdateGroupActions();
            this.UpdateActions();
            EventHandler<ConnectionControlSelectionArgs> handler = (EventHandler<ConnectionControlSelectionArgs>)this.Events[selectionChangeEvent];
            if (handler != null)
            {
                TreeListNode node = TrueActiveNode;
                if (node != null)
                {
                    Node connNode = node.Tag as Node;
                    if (connNode != null && connNode.ConnectOptions != null)
                    {
                        this.RaiseSelectionChanged(connNode);
                    }
                }
            }
        }

        /// <summary>
        /// An empty focus or a group node gets the group menu; any other node gets the connection
        /// menu. The menu is switched on every focus and selection change, so a right-click shows
        /// the menu for the node now active.
        /// </summary>
        private void SetPopupContextMenu()
        {
            TreeListNode node = TrueActiveNode;
            if (node == null || IsGroup(node))
            {
                this.barManager.SetPopupContextMenu(this.connectionList, this.groupMenu);
            }
            else
            {
                this.barManager.SetPopupContextMenu(this.connectionList, this.connectionMenu);
            }
        }

        /// <summary>
        /// Connection states can change elsewhere without any focus change here, so the enable
        /// states are recomputed just before the menu opens. The password item is computed only
        /// here, not in UpdateActions.
        /// </summary>
        private void connectionMenu_BeforePopup(object sender, CancelEventArgs e)
        {
            this.UpdateActions();
            this.CanChangePassword(bbiChangePassword);
        }

        /// <summary>
        /// Does the same refresh for any popup menu the bar manager is about to show, including the
        /// group menu.
        /// </summary>
        private void barManager_QueryShowPopupMenu(object sender, QueryShowPopupMenuEventArgs e)
        {
            this.UpdateGroupActions();
            this.UpdateActions();
            this.CanChangePassword(bbiChangePassword);
        }

        /// <summary>
        /// Finds the licensed import action by name and calls a public static, parameterless
        /// InvokeWizard method on its type through reflection. A missing action, an unlicensed
        /// action or a missing method does nothing.
        /// </summary>
        private void StartImportServersWizard_ItemClick(object sender, ItemClickEventArgs e)
        {
            ActionEntry action = ActionManager.GetActionByName("SqlServerProvider.ImportRegisteredServers");
            if (action != null && !action.NotLicensed)
            {
                Type actionType = action.Invoker.ActionType;
                MethodInfo invokeMethod = actionType.GetMethod("InvokeWizard");
                if (invokeMethod != null)
                {
                    invokeMethod.Invoke(null, null);
                }
            }
        }

        /// <summary>
        /// A ConnectRequest subscriber sees only the active node and its connection. If it sets
        /// Handled, nothing else happens. Otherwise each selected node is processed inside a Busy
        /// scope: nodes with no connection get a new one from their options, nodes with a closed
        /// connection are reconnected, and nodes already connected are skipped.
        /// </summary>
        private void connectItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            EventHandler<ConnectionControlConnectRequestArgs> handler = (EventHandler<ConnectionControlConnectRequestArgs>)this.Events[connectRequestEvent];
            if (handler != null)
            {
                ConnectionControlConnectRequestArgs args = new ConnectionControlConnectRequestArgs((Node)this.TrueActiveNode.Tag, (Connection)this.Connection);
                handler(this, args);
                if (args.Handled)
                {
                    return;
                }
            }
            using (new Busy())
            {
                foreach (TreeListNode node in this.TrueSelection)
                {
                    Node hierNode = (Node)node.Tag;
                    if (hierNode != null)
                    {
                        Connection conn = (Connection)this.nodeConnection[node];
                        if (conn == null)
                        {
                            // get a connection for the selection
                            ConnectionFacade.NewConnection(hierNode.ConnectOptions);
                        }
                        else if (!conn.Connected)
                        {
                            // open the connection for the selection
                            conn.Connect();
                        }
                    }
                }
                this.UpdateActions();
            }
        }

        /// <summary>
        /// Only nodes with a hierarchy parent are collected. With exactly one node the prompt names
        /// it; otherwise the generic prompt is used. The hierarchy removes the nodes only after a
        /// Yes answer to the confirmation.
        /// </summary>
        private void removeItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            NodeCollection nodes = new NodeCollection();
            foreach (TreeListNode node in this.TrueSelection)
            {
                if (node.Tag != null && node.Tag is Node && ((Node)node.Tag).Parent != null)
                {
                    nodes.Add((Node)node.Tag);
                }
            }
            string message = null;
            if (nodes.Count == 1)
            {
                message = Global.GetString(typeof(ConnectionControl), "Remove \"{0}\"?", nodes[0].Name);
            }
            else
            {
                message = Global.GetString(typeof(ConnectionControl), "Remove the selected items?");
            }
            DialogResult result = ConfirmationForm.Show(Confirmations.RemoveConnectionItem, ConfirmationButtons.YesNo, Global.ApplicationTitle, message);
            if (result == DialogResult.Yes)
            {
                Global.ConnHierarchy.Remove(nodes);
                this.UpdateActions();
            }
        }

        /// <summary>
        /// Goes through the selection in order. The first node that has a connection becomes
        /// current, and the loop stops. Nodes before it without a connection are marked
        /// Disconnected and connected in the background. For example, with selection [A without
        /// connection, B with one], A starts a background connect and B becomes current.
        /// </summary>
        private void setCurrentItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            foreach (TreeListNode node in this.TrueSelection)
            {
                Connection conn = (Connection)this.nodeConnection[node];
                if (conn != null)
                {
                    Global.CurrentConnection = conn;
                    break;
                }
                else
                {
                    Node connNode = (Node)node.Tag;
                    if (connNode != null)
                    {
                        connNode.ConnectOptions.Disconnected = true;
                        Provider.BackgroundConnect(connNode.ConnectOptions);
                    }
                }
            }
            this.UpdateActions();
        }

        /// <summary>
        /// A node without a live connection opens the properties dialog in its disconnected style
        /// for the stored options. A connected node opens the dialog for the connection itself.
        /// </summary>
        private void propertiesItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = this.connectionList.FocusedNode;
            if (node != null)
            {
                Node hierNode = node.Tag as Node;
                if (hierNode != null && hierNode.ConnectOptions != null)
                {
                    ConnectMediator connOptions = hierNode.ConnectOptions;
                    Connection conn = (Connection)this.nodeConnection[node];
                    if (conn == null)
                    {
                        ConnectionPropertiesForm.ShowDialog(connOptions, ConnectionFormStyle.PropertiesDisconnected);
                    }
                    else
                    {
                        ConnectionPropertiesForm.ShowDialog(conn);
                    }
                }
            }
        }

        /// <summary>
        /// A connection is disposed only when Close reports success, so a refused close leaves it
        /// open. The table entry is not removed here; ConnectionClosedHandler removes it.
        /// </summary>
        private void disconnectItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            foreach (TreeListNode node in this.TrueSelection)
            {
                // close created connection
                Connection conn = (Connection)this.nodeConnection[node];
                if (conn != null)
                {
                    if (conn.Close())
                    {
                        conn.Dispose();
                    }
                }
            }
            this.UpdateActions();
        }

        /// <summary>
        /// Closes every connection of Visible visibility through the hierarchy, then refreshes the
        /// enable states.
        /// </summary>
        private void bbiDisconnectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            Global.ConnHierarchy.CloseAllConnections(ConnectionVisibility.Visible);
            this.UpdateActions();
        }

        /// <summary>
        /// Only a double-click on a host node acts: a connected node becomes current, any other
        /// node connects. Both handlers are called with null args, which neither of them reads.
        /// </summary>
        private void connectionList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TreeListHitInfo info = this.connectionList.CalcHitInfo(e.Location);
            if ((info.Node != null) && (info.Node.Tag is ConnHostNode))
            {
                if (this.NodeConnected(info.Node))
                {
                    this.setCurrentItem_ItemClick(sender, null);
                }
                else
                {
                    this.connectItem_ItemClick(sender, null);
                }
            }
        }

        /// <summary>
        /// When the click comes from a popup-menu link, it behaves like the group menu's
        /// new-connection item and uses the active node as a template. From the toolbar it opens an
        /// empty new-connection dialog.
        /// </summary>
        private void createItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (e.Link.LinkedObject is PopupMenu)
            {
                this.connectionItem_ItemClick(sender, e);
            }
            else
            {
                ConnectionPropertiesForm.ShowDialog();
            }
        }

        /// <summary>
        /// Opens the new-connection dialog seeded with the focused host's options, but only while
        /// CanCreateLike still accepts the focus.
        /// </summary>
        private void createLikeItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ConnectMediator connOptions;
            if (CanCreateLike(out connOptions))
            {
                ConnectionPropertiesForm.ShowDialog(connOptions, ConnectionFormStyle.NewConnection);
            }
        }

        /// <summary>
        /// Starts a background connect for each selected node that has no connection yet; nodes
        /// that already have a connection are left alone. The designer hides this item.
        /// </summary>
        private void openItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            foreach (TreeListNode node in this.TrueSelection)
            {
                Connection conn = (Connection)this.nodeConnection[node];
                if (conn == null)
                {
                    // open the default database
                    Node connNode = (Node)node.Tag;
                    if (connNode != null)
                    {
                        connNode.ConnectOptions.Disconnected = true;
                        Provider.BackgroundConnect(connNode.ConnectOptions);
                    }
                }
            }
            this.UpdateActions();
        }

        /// <summary>
        /// True only while reconnectItem_ItemClick is between setting and clearing the static
        /// field, and only for the connection it is reconnecting. The field is static, so the
        /// answer is shared by all instances.
        /// </summary>
        public static bool IsReconnecting(Connection conn)
        {
            return (reconnecting == conn);
        }

        private static Connection reconnecting;

        /// <summary>
        /// reconnecting is set before Close, so code reached during the close can call
        /// IsReconnecting. The finally block clears it even if Close or NewConnection throws. A new
        /// connection is made only when Close succeeds.
        /// </summary>
        private void reconnectItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode[] nodes = this.TrueSelection;
            foreach (TreeListNode node in nodes)
            {
                // reconnect open connection
                Connection conn = (Connection)this.nodeConnection[node];
                if (conn != null)
                {
                    try
                    {
                        reconnecting = conn;
                        if (conn.Close())
                        {
                            // creates new connection and reuses the current container
                            ConnectionFacade.NewConnection(conn.ConnectOptions);
                        }
                    }
                    finally
                    {
                        reconnecting = null;
                    }
                }
            }
        }

        /// <summary>
        /// The submenu is rebuilt only when exactly one node is selected; with any other count it
        /// is not rebuilt.
        /// </summary>
        private void documentsItem_GetItemData(object sender, EventArgs e)
        {
            TreeListMultiSelection selecton = this.connectionList.Selection;
            if (selecton.Count == 1)
            {
                Connection conn = (Connection)this.nodeConnection[selecton[0]];
                PopulateDocuments(documentsItem, conn);
            }
        }

        /// <summary>
        /// Disposes the previous items and returns empty for a null connection. Otherwise it adds
        /// one button per main-form document bound to this connection, captioned with the document
        /// caption. The glyph is the action's glyph registered for that form type, if any. The form
        /// is kept in the Tag, so the click handler can activate it.
        /// </summary>
        internal static void PopulateDocuments(BarSubItem subItem, Connection connection)
        {
            ClearBarItems(subItem.ItemLinks);
            if (connection == null)
            {
                return;
            }
            foreach (DocumentForm form in Global.MainForm.Documents)
            {
                if (form.Connection == connection)
                {
                    string itemCaption = form.DocumentCaption();
                    BarButtonItem barItem = new BarButtonItem(subItem.Manager, itemCaption);
                    ActionEntry action = ActionManager.GetActionByType(form.GetType());
                    if (action != null)
                    {
                        barItem.Glyph = action.Glyph;
                    }
                    barItem.Tag = form;
                    barItem.ItemClick +=
                        delegate(object sender, ItemClickEventArgs e)
                        {
                            DocumentForm target = e.Item.Tag as DocumentForm;
                            if (target != null)
                            {
                                Global.MainForm.ActiveDocument = target;
                            }
                        };
                    subItem.AddItem(barItem);
                }
            }
        }

        /// <summary>
        /// The links are copied to an array first, so disposing them does not change the collection
        /// being enumerated. The items are disposed too, because callers create new items on every
        /// rebuild.
        /// </summary>
        private static void ClearBarItems(BarItemLinkCollection barItemLinks)
        {
            foreach (BarItemLink itemLink in barItemLinks.Cast<BarItemLink>().ToArray())
            {
                itemLink.Item.Dispose();
                itemLink.Dispose();
            }
        }

        /// <summary>
        /// Tooltip text is chosen in this order: an unlicensed node gets the "not licensed"
        /// message, a node with a connection gets its Hint, and a connection node without one gets
        /// DescriptionLong only when it uses a custom name. In all other cases only SelectedObject
        /// is set.
        /// </summary>
        private void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            if (e.SelectedControl == this.connectionList)
            {
                TreeListHitInfo info = this.connectionList.CalcHitInfo(e.ControlMousePosition);
                e.SelectedObject = info.Node;
                if (info.Node != null)
                {
                    Connection conn = (Connection)this.nodeConnection[info.Node];
                    Node node = info.Node.Tag as Node;
                    if (node != null && node.ConnectOptions != null && !node.ConnectOptions.IsLicensed)
                    {
                        e.Info = new ToolTipControlInfo(info.Node, Global.GetString(typeof(GroupSelectionControl), "Connection type not licensed."));
                    }
                    else if (conn != null)
                    {
                        e.Info = new ToolTipControlInfo(info.Node, conn.Hint);
                    }
                    else if (node != null)
                    {
                        if (!node.IsGroup && node.ConnectOptions.UseCustomName)
                        {
                            e.Info = new ToolTipControlInfo(info.Node, node.ConnectOptions.DescriptionLong);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The two listed names open a blank new-connection dialog. Otherwise a new mediator of the
        /// same runtime type is created. For a group, its GroupPath is the group's full path, so
        /// the new entry goes inside the group. For a connection, it is that node's GroupPath, so
        /// the new entry becomes a sibling.
        /// </summary>
        private void connectionItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = this.TrueActiveNode;
            if (node != null)
            {
                Node hierNode = node.Tag as Node;
                if (hierNode.Name.In(new[] { "Local Storage Connection", "Local Storage" }, StringComparison.InvariantCultureIgnoreCase))
                {
                    ConnectionPropertiesForm.ShowDialog(null, ConnectionFormStyle.NewConnection);
                    return;
                }
                ConnectMediator likeNode = ConnectMediator.CreateInstance(hierNode.ConnectOptions.GetType());
                if (hierNode.IsGroup)
                {
                    likeNode.GroupPath = hierNode.GroupPathFull;
                }
                else
                {
                    likeNode.GroupPath = hierNode.GroupPath;
                }
                ConnectionPropertiesForm.ShowDialog(likeNode, ConnectionFormStyle.NewConnection);
            }
            else
            {
                ConnectionPropertiesForm.ShowDialog();
            }
        }

        /// <summary>
        /// From a connection node, the group is created in its parent. The name comes from a
        /// line-input dialog validated by GroupNameValidationHandler, and a cancelled dialog (null)
        /// does nothing. The new group is added with an empty second argument and announced through
        /// SignalAdded.
        /// </summary>
        private void newGroupItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListNode node = this.TrueActiveNode;
            if (node != null)
            {
                Node hierNode = node.Tag as Node;
                if (!hierNode.IsGroup)
                {
                    hierNode = hierNode.Parent;
                }
                string prompt = Global.GetString(typeof(ConnectionControl), "New Group");
                string message = Global.GetString(typeof(ConnectionControl), "Enter name of new group within {0}.", hierNode.Name);
                string text = LineInputForm.Show(prompt, message, null, null, new LineInputValidateHandler(this.GroupNameValidationHandler));
                if (text != null)
                {
                    ConnGroupNode group = hierNode as ConnGroupNode;
                    ConnGroupNode newNode = group.AddGroup(text, String.Empty);
                    Global.ConnHierarchy.SignalAdded(newNode);
                }
            }
        }

        /// <summary>
        /// An active in-place editor means a rename is in progress: the parent group is checked,
        /// and the node itself is passed so its own name does not count as a duplicate. Without an
        /// editor a new group is being added, so no node is excluded. Any error text goes back to
        /// the dialog through ErrorText.
        /// </summary>
        void GroupNameValidationHandler(object sender, LineInputValidateArgs e)
        {
            Node activeNode = this.TrueActiveNode.Tag as Node;
            ConnGroupNode parentNode;
            ConnGroupNode node;
            if (this.connectionList.ActiveEditor != null)
            {
                // rename: parent node must be a group
                parentNode = activeNode.Parent as ConnGroupNode;
                node = activeNode as ConnGroupNode;
            }
            else
            {
                // new group: activeNode can be a group or group member
                if (!activeNode.IsGroup)
                {
                    activeNode = activeNode.Parent;
                }
                parentNode = activeNode as ConnGroupNode;
                node = null;
            }
            string errorMessage = Global.ConnHierarchy.ValidateGroupName(e.Text, parentNode, node);
            if (errorMessage != null)
            {
                e.ErrorText = errorMessage;
            }
        }

        /// <summary>
        /// False while the in-place editor is open, so Delete is not turned into a remove of the
        /// node being renamed.
        /// </summary>
        public bool CanDelete
        {
            get { return this.connectionList.ActiveEditor == null && this.removeItem.Enabled; }
        }

        public bool CanSelectAll
        {
            get { return true; }
        }

        /// <summary>
        /// The editor check is repeated because DoDelete can be called without first asking
        /// CanDelete.
        /// </summary>
        public void DoDelete()
        {
            if (this.connectionList.ActiveEditor == null)
            {
                this.removeItem_ItemClick(null, null);
            }
        }

        public void DoRename()
        {
            this.renameItem_ItemClick(null, null);
        }

        public void DoSelectAll()
        {
        }

        #endregion

        #region IEditControl Members

        public virtual bool Passthrough
        {
            get { return false; }
        }

        public bool CanCut
        {
            get { return false; }
        }

        public bool CanCopy
        {
            get { return false; }
        }

        public bool CanPaste
        {
            get { return false; }
        }

        public bool CanSaveFile
        {
            get { return false; }
        }

        /// <summary>
        /// Save As needs a current connection, because DoFileSave writes the current connection,
        /// not the focused one.
        /// </summary>
        public bool CanSaveFileAs
        {
            get { return (Global.CurrentConnection != null); }
        }

        public bool CanClose
        {
            get { return true; }
        }

        public bool CanUndo
        {
            get { return false; }
        }

        public bool CanRedo
        {
            get { return false; }
        }

        public bool CanFind
        {
            get { return false; }
        }

        public bool CanReplace
        {
            get { return false; }
        }

        public bool CanRefresh
        {
            get { return false; }
        }

        public bool CanPrint
        {
            get { return true; }
        }

        /// <summary>
        /// A rename is allowed for a focused node below root level whose options are set and whose
        /// provider type is not "Local Storage", unless it sits inside a connection-node branch. A
        /// Tag that is not a Node goes straight to the level test.
        /// </summary>
        public bool CanRename
        {
            get
            {
                if (this.connectionList == null || this.connectionList.FocusedNode == null)
                {
                    return false;
                }
                if (this.connectionList.FocusedNode.Tag != null)
                {
                    Node node = this.connectionList.FocusedNode.Tag as Node;
                    if (node != null)
                    {
                        ConnListNode listNode = node as ConnListNode;
                        if (listNode != null && listNode.IsInBranchOfConnNode())
                        {
                            return false;
                        }
                        if (node.ConnectOptions == null || node.ConnectOptions.ProviderType.Equals("Local Storage"))
                        {
                            return false;
                        }
                    }
                }
                return (this.connectionList.FocusedNode.Level > 0);
            }
        }

        public bool IsModified
        {
            get { return false; }
        }

        /// <summary>
        /// Localized file-dialog filter used when the main form saves this control's content.
        /// </summary>
        public string FilterForSave
        {
            get { return Global.GetString(typeof(ConnectionControl), "Toad Connection Specification (*.tcs)|*.tcs"); }
        }

        public string FileName
        {
            get { return null; }
        }

        public void UpdateStatus()
        {
        }

        public void DoCut()
        {
        }

        public void DoCopy()
        {
        }

        public void DoPaste()
        {
        }

        /// <summary>
        /// A file whose root element is Connection just opens that connection. Otherwise each child
        /// element of the root runs in document order as a command: Connection, Open, Script,
        /// Commit, Rollback, Invoke, DeleteAfterRead and Exit. Unknown elements are ignored. The
        /// file is deleted only after every element has been handled.
        /// </summary>
        public void DoFileOpen(string file)
        {
            FileInfo fileInfo = new FileInfo(file);
            StreamReader source = fileInfo.OpenText();
            string xml = source.ReadToEnd();
            source.Close();
            XmlDocument document = new XmlDocument();
            // With XmlResolver set to null, XmlDocument resolves no external DTDs or entities
            // while loading.
            document.XmlResolver = null;
            document.LoadXml(xml);
            bool deleteAfterRead = false;
            if (document.DocumentElement.Name == "Connection")
            {
                ConnectFromFile(xml);
            }
            else
            {
                foreach (XmlNode n in document.DocumentElement.ChildNodes)
                {
                    XmlElement e = n as XmlElement;
                    if (e != null)
                    {
                        switch (e.Name)
                        {
                            case "Connection":
                                ConnectFromFile(e.OuterXml);
                                break;
                            case "Open":
                                if (e.HasAttribute("Filename"))
                                {
                                    Global.MainForm.OpenFile(e.GetAttribute("Filename"));
                                }
                                else if (e.HasAttribute("Trl"))
                                {
                                    // The Trl form opens a database browser on that Trl and then
                                    // runs each nested Invoke action. The actions are found by
                                    // rendering that Trl's actions into a temporary bar manager
                                    // and popup menu, which the using blocks dispose of
                                    // afterwards.
                                    System.Collections.Specialized.StringCollection actions = new System.Collections.Specialized.StringCollection();
                                    foreach (XmlNode n2 in e.ChildNodes)
                                    {
                                        XmlElement e2 = n2 as XmlElement;
                                        if (e2 != null && e2.Name == "Invoke")
                                        {
                                            actions.Add(e2.GetAttribute("Action"));
                                        }
                                    }
                                    ITrl trl = TrlScheme.CreateTrl(e.GetAttribute("Trl"));
                                    Quest.Toad.DatabaseBrowser.DatabaseBrowserForm dbBrowser = new Quest.Toad.DatabaseBrowser.DatabaseBrowserForm();
                                    Global.MainForm.AddDocument(dbBrowser);
                                    dbBrowser.ObjectPalette.SetActiveTrl(trl);
                                    if (actions.Count > 0)
                                    {
                                        using (BarManager barManager = new BarManager())
                                        using (PopupMenu popupMenu = new PopupMenu(barManager))
                                        {
                                            TrlActions.RenderTrls(this, popupMenu, new ITrl[] { trl }, false);
                                            foreach (string actionName in actions)
                                            {
                                                foreach (BarItem barItem in barManager.Items)
                                                {
                                                    UIActionEntry uiEntry = UIActionEntry.GetUIActionEntry(barItem);
                                                    if (uiEntry != null)
                                                    {
                                                        // Actions are matched by "Module.ActionID"; for
                                                        // example, module M with action ID A gives "M.A".
                                                        // Only the first matching item is invoked.
                                                        string text = uiEntry.InvocationPoint.Action.Module.Name + "." + uiEntry.InvocationPoint.Action.ActionID;
                                                        if (text == actionName)
                                                        {
                                                            UIActionEntry.Invoke(barManager, new ItemClickEventArgs(barItem, barItem.Links[0]));
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case "Script":
                                // Action="Edit" opens the script text in a new editor. Any other
                                // value runs it on the current connection and sends each command
                                // result to the script results view. With no current connection
                                // nothing runs, and errors are reported through
                                // NotificationManager, not thrown.
                                if (e.GetAttribute("Action") == "Edit")
                                {
                                    Quest.Toad.Editor.EditorForm editForm = new Quest.Toad.Editor.EditorForm();
                                    editForm.Editor.Document.Text = e.InnerText;
                                    Global.MainForm.AddDocument(editForm);
                                }
                                else
                                {
                                    try
                                    {
                                        if (Global.CurrentConnection != null)
                                        {
                                            using (ScriptEngine engine = new ScriptEngine(Global.CurrentConnection))
                                            {
                                                engine.CommandExecuted += new ScriptEngineEventHandler(ScriptResults.ScriptResultsControl.ShowCommandResultCallback);
                                                engine.ExecuteScript(e.InnerText);
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        NotificationManager.Exception(this, ex);
                                    }
                                }
                                break;
                            case "Commit":
                                if (Global.CurrentConnection != null)
                                {
                                    Global.CurrentConnection.Commit();
                                }
                                break;
                            case "Rollback":
                                if (Global.CurrentConnection != null)
                                {
                                    Global.CurrentConnection.Rollback();
                                }
                                break;
                            case "Invoke":
                                // Searches the main form's bar items that have at least one link,
                                // skips unlicensed actions, and invokes the first item whose
                                // "Module.ActionID" equals the Action attribute.
                                string instruction = e.GetAttribute("Action");
                                foreach (BarItem barItem in Global.MainForm.BarManager.Items)
                                {
                                    if (barItem.Links.Count > 0)
                                    {
                                        UIActionEntry uiEntry = UIActionEntry.GetUIActionEntry(barItem);
                                        if (uiEntry != null)
                                        {
                                            ActionEntry actionEntry = uiEntry.InvocationPoint.Action;
                                            if (!actionEntry.NotLicensed)
                                            {
                                                string text = string.Format("{0}.{1}", actionEntry.Module.Name, actionEntry.ActionID);
                                                if (text == instruction)
                                                {
                                                    UIActionEntry.Invoke(Global.MainForm.BarManager, new ItemClickEventArgs(barItem, barItem.Links[0]));
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }
                                break;
                            case "DeleteAfterRead":
                                // The comparison ignores case, so "TRUE" or "True" also mark the
                                // file for deletion.
                                if (string.Compare(e.InnerText, "true", true) == 0)
                                {
                                    deleteAfterRead = true;
                                }
                                break;
                            case "Exit":
                                Global.MainForm.Close();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // The File.Exists check keeps this from failing when an earlier command has already
            // removed the file.
            if (deleteAfterRead && File.Exists(file))
            {
                File.Delete(file);
            }
        }

        public static void ConnectFromFile(string xml)
        {
            ConnectMediator mediator = ConnectMediator.CreateInstance(xml);
            TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();
            Encryption.SetupDesProvider(desProvider, Encryption.Key);
            mediator.ConvertPassword(Encryption.ObfuscationCryptoProvider(), desProvider);
            Connection conn = ConnectionFacade.GetConnection(mediator, true);
            if (conn != null)
            {
                Global.CurrentConnection = conn;
            }
        }

        /// <summary>
        /// Builds a separate mediator from the current options' XML and converts its password in
        /// the opposite direction to ConnectFromFile. The saved file can then be read back by
        /// ConnectFromFile. Nothing is written when there is no current connection.
        /// </summary>
        public void DoFileSave(string file)
        {
            if (Global.CurrentConnection != null)
            {
                ConnectMediator mediator = ConnectMediator.CreateInstance(Global.CurrentConnection.ConnectOptions.Xml);
                TripleDESCryptoServiceProvider desProvider = new TripleDESCryptoServiceProvider();
                Encryption.SetupDesProvider(desProvider, Encryption.Key);
                mediator.ConvertPassword(desProvider, Encryption.ObfuscationCryptoProvider());
                mediator.XmlDocument.Save(file);
            }
        }

        public void DoFileSaveAs(string file)
        {
            this.DoFileSave(file);
        }

        public void DoUndo()
        {
        }

        public void DoRedo()
        {
        }

        public void DoFind()
        {
        }

        public void DoFindNext()
        {
        }

        public void DoRefresh()
        {
        }

        /// <summary>
        /// Always prints the tree list directly; the prompt flag is not used, and preview takes the
        /// same path.
        /// </summary>
        public void DoPrint(bool prompt)
        {
            PrintServices.PrintDevExPrintable(this.connectionList);    
        }

        public void DoPrintPreview()
        {
            this.DoPrint(true);
        }

        public PrintDocument GetPrintDocument()
        {
            return null;
        }

        /// <summary>
        /// Static key objects for the Events list; one object per event, shared by all instances.
        /// </summary>
        static readonly private object focusChangeEvent = new object();

        static readonly private object selectionChangeEvent = new object();

        static readonly private object connectRequestEvent = new object();

        private static readonly object statusChangedEvent = new object();

        public event EventHandler StatusChanged
        {
            add
            {
                this.Events.AddHandler(statusChangedEvent, value);
            }
            remove
            {
                this.Events.RemoveHandler(statusChangedEvent, value);
            }
        }

        /// <summary>
        /// Listeners receive null for both the sender and the args.
        /// </summary>
        protected void DoStatusChanged()
        {
            EventHandler handler = (EventHandler)this.Events[statusChangedEvent];
            if (handler != null)
            {
                handler(null, null);
            }
        }

        #endregion

        #region IActionExtensible 접속자

        /// <summary>
        /// Module name that the action framework uses for actions placed on this control.
        /// </summary>
        public string ModuleName
        {
            get { return "ConnectionManager"; }
        }

        public object Instance
        {
            get { return this; }
        }

        /// <summary>
        /// "OnlyFocused" gives a view that considers just the focused node, and "Standard" gives
        /// this control, which considers the whole selection. Any other name gives null.
        /// </summary>
        public IUIInvocationPoint GetUIInvocationPoint(string ipName)
        {
            if (ipName == "OnlyFocused")
            {
                return new FocusOnlyInvocationPoint(this);
            }
            else if (ipName == "Standard")
            {
                return this;
            }
            else
            {
                return null;
            }
        }

        IActionConnection IUIInvocationPoint.GetConnection()
        {
            return this;
        }

        /// <summary>
        /// One Trl per selected node that has a connection in the table; nodes without one are
        /// skipped. Only the explicit selection counts, with no fallback to the focused node.
        /// </summary>
        ITrl[] IUIInvocationPoint.GetDataTrls()
        {
            TreeListMultiSelection selection = this.connectionList.Selection;
            ArrayList trls = new ArrayList();
            foreach (TreeListNode node in selection)
            {
                Connection conn = (Connection)this.nodeConnection[node];
                if (conn != null)
                {
                    trls.Add(conn.TypeTrl);
                }
            }
            return (ITrl[])trls.ToArray(typeof(ITrl));
        }

        /// <summary>
        /// Counts only selected nodes that have a connection in the table, so the selected groups
        /// and connection entries without one do not count.
        /// </summary>
        int IUIInvocationPoint.GetSelCount()
        {
            TreeListMultiSelection selection = this.connectionList.Selection;
            int count = 0;
            foreach (TreeListNode node in selection)
            {
                if (this.nodeConnection[node] != null)
                {
                    count++;
                }
            }
            return count;
        }

        ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location)
        {
            return location;
        }

        /// <summary>
        /// Only locations without a parent are merged into the toolbar, at the order FindMergeOrder
        /// computes; all others get null and merge order 0.
        /// </summary>
        Bar IUIInvocationPoint.GetToolbar(ActionLocation location, out int mergeOrder)
        {
            if (location.Parent == null)
            {
                mergeOrder = ActionsRenderer.FindMergeOrder(this.toolBar.ItemLinks, location.Section, location.Order);
                return this.toolBar;
            }
            mergeOrder = 0;
            return null;
        }

        /// <summary>
        /// The location parent names the target: "Connection" is the connection menu, "Group" the
        /// group menu, and "Group/New" the New submenu. Any other parent gets null.
        /// </summary>
        BarLinksHolder IUIInvocationPoint.GetPopupMenu(ActionLocation location, out int mergeOrder)
        {
            if (location.Parent == "Connection")
            {
                mergeOrder = ActionsRenderer.FindMergeOrder(this.connectionMenu.ItemLinks, location.Section, location.Order);
                return this.connectionMenu;
            }
            if (location.Parent == "Group")
            {
                mergeOrder = ActionsRenderer.FindMergeOrder(this.groupMenu.ItemLinks, location.Section, location.Order);
                return this.groupMenu;
            }
            if (location.Parent == "Group/New")
            {
                mergeOrder = ActionsRenderer.FindMergeOrder(this.newSubItem.ItemLinks, location.Section, location.Order);
                return this.newSubItem;
            }
            mergeOrder = 0;
            return null;
        }

        /// <summary>
        /// A view of the control that reports only the focused node, for actions that work on one
        /// connection. Menu and toolbar placement is delegated to the control, so both views merge
        /// into the same bars.
        /// </summary>
        private sealed class FocusOnlyInvocationPoint : IUIInvocationPoint
        {
            public FocusOnlyInvocationPoint(ConnectionControl control)
            {
                this.control = control;
            }

            /// <summary>
            /// 1 when the focused node has a connection in the table, otherwise 0.
            /// </summary>
            public int GetSelCount()
            {
                TreeListNode node = control.connectionList.FocusedNode;
                if ((node != null) && (control.nodeConnection[node] != null))
                {
                    return 1;
                }
                return 0;
            }

            public IActionConnection GetConnection()
            {
                return control;
            }

            public BarLinksHolder GetPopupMenu(ActionLocation location, out int mergeOrder)
            {
                return ((IUIInvocationPoint)this.control).GetPopupMenu(location, out mergeOrder);
            }

            ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location)
            {
                return location;
            }

            public Bar GetToolbar(ActionLocation extensionSection, out int mergeOrder)
            {
                return ((IUIInvocationPoint)this.control).GetToolbar(extensionSection, out mergeOrder);
            }

            /// <summary>
            /// A focused node with a connection gives its single TypeTrl; otherwise the result is
            /// an empty array.
            /// </summary>
            public ITrl[] GetDataTrls()
            {
                TreeListNode node = control.connectionList.FocusedNode;
                Connection conn = (Connection)control.nodeConnection[node];
                if (conn != null)
                {
                    return new ITrl[] { conn.TypeTrl };
                }
                else
                {
                    return new ITrl[0];
                }
            }

            private ConnectionControl control;
        }

        /// <summary>
        /// Each column has its own bit, so sets combine with |. For example, Default = Caption(1) |
        /// Host(16) | Database(8) | User(64) = 89.
        /// </summary>
        [Flags]
        public enum ColumnNames : short
        {
            Caption = 1,
            AutoConnect = 1 << 1,
            CanAutoConnect = 1 << 2,
            Database = 1 << 3,
            Host = 1 << 4,
            SavePassword = 1 << 5,
            User = 1 << 6,
            OsAuthentication = 1 << 7,
            UsesPassword = 1 << 8,
            // The column sets the automation connection pickers ask for.
            ConnectionDescription = Caption,
            /// <summary>
            /// ShowColumns(Default) shows caption, host, user and database at their designed
            /// positions and hides the other five.
            /// </summary>
            Default = Caption | User | Host | Database,
        }


        /// <summary>
        /// Returns the connection of the focused node
        /// </summary>
        public IConnection Connection
        {
            // The Hashtable lookup gives null for a focused node that has no connection.
            get
            {
                TreeListNode node = this.connectionList.FocusedNode;

                if (node != null)
                {
                    return ((IConnection)this.nodeConnection[node]);
                }

                return (null);
            }
            set
            {
            }
        }

        #endregion

        /// <summary>
        /// Refreshes the menu and the enable states, then raises FocusChange for nodes with
        /// options. ConnectionChanged is raised only when the focused node's connection differs
        /// from lastConnection. For example, moving focus between two nodes that both have no
        /// connection raises nothing, while moving from a connected node to one without a
        /// connection raises it with null.
        /// </summary>
        private void connectionList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            this.SetPopupContextMenu();
            this.UpdateGroupActions();
            this.UpdateActions();
            EventHandler<ConnectionControlSelectionArgs> handler = (EventHandler<ConnectionControlSelectionArgs>)this.Events[focusChangeEvent];
            if (handler != null)
            {
                TreeListNode node = TrueActiveNode;
                if (node != null)
                {
                    Node connNode = node.Tag as Node;
                    if (connNode != null && connNode.ConnectOptions != null)
                    {
                        this.RaiseFocusChanged(connNode);
                    }
                }
            }

            IConnection newConnection = this.Connection;
            if (newConnection != lastConnection)
            {
                ConnectionChangedEventHandler chandler = (ConnectionChangedEventHandler)this.Events[connectionChangedEvent];
                if (chandler != null)
                {
                    chandler(this, new ConnectionEventArgs(newConnection));
                }
                lastConnection = newConnection;
            }
        }

        /// <summary>
        /// The connection last reported through ConnectionChanged. It starts null, so the first
        /// focus on a node without a connection raises nothing.
        /// </summary>
        private IConnection lastConnection = null;

        /// <summary>
        /// Opens the tree's own column-chooser.
        /// </summary>
        private void barSelectColumns_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.connectionList.ColumnsCustomization();
        }

        static readonly private object connectionChangedEvent = new object();

        public event ConnectionChangedEventHandler ConnectionChanged
        {
            add
            {
                this.Events.AddHandler(connectionChangedEvent, value);
            }
            remove
            {
                this.Events.RemoveHandler(connectionChangedEvent, value);
            }
        }

        /// <summary>
        /// The add and remove accessors store nothing, so handlers attached here are never called.
        /// </summary>
        public event ConnectionChangingEventHandler ConnectionChanging
        {
            add { }
            remove { }
        }

        #region Category Handling
        /// <summary>
        /// Rebuilt from scratch on every UpdateActions while enabled. "None" comes first and clears
        /// the category. Next come the used and predefined categories, each with a glyph the size
        /// of the image list filled with its colour and outlined in ControlText. "New category"
        /// comes last.
        /// </summary>
        private void InitCategoryMenuItem()
        {
            ClearBarItems(this.barMenuCategory.ItemLinks);

            // Item1: none -> category "" -> deletes any category
            BarButtonItem noCategoryMenuItem = new BarButtonItem();
            noCategoryMenuItem.Caption = Global.GetString(typeof(ConnectionControl), "None");
            noCategoryMenuItem.ItemClick += delegate(object sender, ItemClickEventArgs e)
            {
                setCategoryToSelectedNodes(null);
            };
            this.barMenuCategory.AddItem(noCategoryMenuItem);

            // Item2-x: all existing categories
            List<ConnectMediatorCategory> categories = Global.ConnHierarchy.UsedAndPredifinedCategories();
            foreach (ConnectMediatorCategory category in categories)
            {
                // create image with category color
                Bitmap bmp = new Bitmap(Global.ImageList.ImageSize.Width, Global.ImageList.ImageSize.Height);
                using (Graphics gfx = Graphics.FromImage(bmp))
                {
                    using (Brush br = new SolidBrush(category.Color))
                        gfx.FillRectangle(br, 0, 0, bmp.Width, bmp.Height);
                    using (Pen pen = new Pen(SystemColors.ControlText))
                        gfx.DrawRectangle(pen, 0, 0, bmp.Width - 1, bmp.Height - 1);
                }

                BarButtonItem itemElement = new BarButtonItem();
                itemElement.Caption = category.Name;
                itemElement.Tag = category;
                itemElement.Glyph = bmp;

                // Menu option elements
                BarButtonItem barIt = itemElement;
                barIt.ItemClick += new ItemClickEventHandler(this.category_ItemClick);
                this.barMenuCategory.AddItem(barIt);
            }

            // Last Item: new category
            {
                // new category
                BarButtonItem newCategoryMenuItem = new BarButtonItem();
                newCategoryMenuItem.Caption = Global.GetString(typeof(ConnectionControl), "New category");
                newCategoryMenuItem.Glyph = Global.ImageList.Images[(int)StdEnlargedIcons.NewGroup];
                newCategoryMenuItem.ItemClick += new ItemClickEventHandler(this.bbiNewItem_ItemClick);
                this.barMenuCategory.AddItem(newCategoryMenuItem);
            }
        }

        /// <summary>
        /// Assigns the category only when the category dialog returns OK.
        /// </summary>
        private void bbiNewItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ConnectionCategoryForm dlg = new ConnectionCategoryForm();
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                setCategoryToSelectedNodes(dlg.Category);
            }
        }

        /// <summary>
        /// The category travels in the item's Tag, which InitCategoryMenuItem sets.
        /// </summary>
        private void category_ItemClick(object sender, ItemClickEventArgs e)
        {
            ConnectMediatorCategory category = e.Item.Tag as ConnectMediatorCategory;
            if (category != null)
            {
                setCategoryToSelectedNodes(category);
            }
        }

        /// <summary>
        /// Applies the category, or null for "None", to each node in TrueSelection and to
        /// everything below it.
        /// </summary>
        private void setCategoryToSelectedNodes(ConnectMediatorCategory category)
        {
            foreach (TreeListNode n in this.TrueSelection)
            {
                setCategoryToNode(n, category);
            }
        }

        /// <summary>
        /// Only host nodes store the category; each one is repainted and announced as modified. The
        /// recursion runs for every node with children, so setting a category on a group reaches
        /// all hosts in it while the group itself keeps none.
        /// </summary>
        private void setCategoryToNode(TreeListNode node, ConnectMediatorCategory category)
        {
            // recursively set category for the whole group
            ConnHostNode conNode = node.Tag as ConnHostNode;
            if (conNode != null)
            {
                conNode.ConnectOptions.Category = category;
                connectionList.InvalidateNode(node);

                Global.ConnHierarchy.SignalModified(conNode.ConnectOptions);
            }

            if (node.HasChildren)
            {
                foreach (TreeListNode n in node.Nodes)
                {
                    setCategoryToNode(n, category);
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Nodes with unlicensed options cannot receive focus, so focus-based commands never act on
        /// them.
        /// </summary>
        private void connectionList_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            if (e.Node != null && e.Node.Tag != null)
            {
                Node connNode = (Node) e.Node.Tag;
                // Only autonomous connections
                if (connNode != null && connNode.ConnectOptions != null && !connNode.ConnectOptions.IsLicensed)
                {
                    e.CanFocus = false;
                }
            }
        }

        private void connectionList_CustomDrawNodeIndent(object sender, CustomDrawNodeIndentEventArgs e)
        {
            ConnectionControl.DrawConnectionCategory(this.connectionList, e);
        }

        /// <summary>
        /// Acts only for nodes whose options have a category. After the default indent is drawn, a
        /// filled circle in the category colour goes at the right end of the indent. For example,
        /// with bounds X=0, Width=40, Height=18, the circle starts at x=25, y=2 with a diameter of
        /// 13. The previous smoothing mode is restored afterwards.
        /// </summary>
        internal static void DrawConnectionCategory(TreeList treeList, CustomDrawNodeIndentEventArgs e)
        {
            Node node = e.Node.Tag as Node;
            if (node != null && node.ConnectOptions != null && node.ConnectOptions.Category != null)
            {
                // Pass the original implementation to paint the standard indent
                treeList.Painter.DefaultPaintHelper.DrawNodeIndent(e);

                // Do not forget to set up e.Handled to true if you would like 
                // to override the standard PaintHelper painter. Do not set up
                // e.Handled to true to paint the indent using standard PaintHelper's
                // default painter.
                using (SolidBrush br = new SolidBrush(node.ConnectOptions.Category.Color))
                {
                    SmoothingMode oMode = e.Graphics.SmoothingMode;
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.FillEllipse(br, e.Bounds.X + e.Bounds.Width - e.Bounds.Height + 3, e.Bounds.Y + 2,
                                            e.Bounds.Height - 5, e.Bounds.Height - 5);
                    e.Graphics.SmoothingMode = oMode;
                }
                e.Handled = true;
            }
        }

        private void connectionList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
        {
            PaintOutBackgroudForGroupNodes(e);
        }

        /// <summary>
        /// For group rows, every column after the first is painted with just the row background
        /// (the focused-row brush when focused) and a focus rectangle. Group rows therefore show
        /// nothing in the detail columns. Setting Handled skips the default cell drawing.
        /// </summary>
        internal static void PaintOutBackgroudForGroupNodes(CustomDrawNodeCellEventArgs e)
        {
            ConnGroupNode node = e.Node.Tag as ConnGroupNode;
            if (node != null && e.Column.AbsoluteIndex > 0)
            {
                Brush br = null;
                if (e.Focused)
                {
                    br = e.Node.TreeList.Appearance.FocusedRow.GetBackBrush(e.Cache);
                }
                else
                {
                    br = e.Appearance.GetBackBrush(e.Cache);
                }
                e.Graphics.FillRectangle(br, e.Bounds);

                if (e.Focused)
                {
                    XPaint.Graphics.DrawFocusRectangle(e.Graphics, e.Bounds, e.Appearance.ForeColor, e.Appearance.BackColor);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// The caption appears in bold for nodes showing the current-connection image. Unlicensed
        /// nodes get gray text in every column.
        /// </summary>
        private void connectionList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
        {
            if (e.Node == null)
                return;

            if (e.Column == this.captionColumn)
            {
                // Connections only
                if (e.Node.ImageIndex == CurrentConnectedServiceImageIndex)
                    e.Appearance.Font = new Font(DevExpress.Utils.AppearanceObject.DefaultFont, FontStyle.Bold);
            }

            if (e.Node.Tag != null)
            {
                Node connectionNode = (Node)e.Node.Tag;
                if (connectionNode != null && connectionNode.ConnectOptions != null)
                {
                    // Only autonomous connections
                    if (!connectionNode.ConnectOptions.IsLicensed)
                    {
                        e.Appearance.ForeColor = SystemColors.GrayText;
                    }
                }
            }
        }

        private void renameItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            InvokeRename();
        }

        /// <summary>
        /// Editing is turned on only for the length of a rename. The rename takes the caption
        /// column and the button editor, and the button that resets to the default name is hidden
        /// for groups. Root nodes (level 0) are never renamed. connectionList_HiddenEditor turns
        /// editing off again.
        /// </summary>
        private void InvokeRename()
        {
            if (connectionList.FocusedNode.Level > 0)
            {
                renameEditValueChangedFlag = false; // not changed yet
                connectionList.FocusedColumn = this.captionColumn; // activate editable column
                Node node = (Node) (connectionList.FocusedNode.Tag);
                captionButtonEdit.Buttons[0].Visible = !node.IsGroup; // do not show button for groups
                captionColumn.ColumnEdit = this.captionButtonEdit; // activate editable button
                connectionList.OptionsBehavior.Editable = true;
                connectionList.ShowEditor();
            }
        }

        /// <summary>
        /// Turns editing off and detaches the button editor once the in-place editor closes.
        /// </summary>
        private void connectionList_HiddenEditor(object sender, System.EventArgs e)
        {
            connectionList.OptionsBehavior.Editable = false;
            captionColumn.ColumnEdit = null; // hide editable column
        }

        /// <summary>
        /// The typed text is applied only when the flag shows the user edited it: the trimmed text
        /// becomes the node name unless it is unchanged. A Modified notification is sent in every
        /// other case, including after the reset button, which has already changed the name itself.
        /// </summary>
        private void connectionList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            Node node = (Node) (e.Node.Tag);
            // Value can be changed when this node is focused first time
            // or when it was already focused (Rename menu item or click on the cell)
            // In both cases the change must be handled
            // But besides, it can be changed when the edit cell loses focus
            // because no text was typed, so we must not change name then
            string text = ((string) e.Value).TrimEnd();
            if (renameEditValueChangedFlag)
            {
                if (text == node.Name)
                    return; // not changed
                node.Name = text; // fire signal
            }
            ConnectHierarchyEventArgs hargs =
                new ConnectHierarchyEventArgs(node, HierarchyNodeAction.Modified);
            NotificationManager.ConnectionModified(this, hargs);
        }

        /// <summary>
        /// Setting Name to null makes the node fall back to its default name, which is then shown
        /// in the editor and marked as modified so the tree commits it. Setting Text can raise
        /// EditValueChanged, which sets the flag, so the flag is cleared last. That keeps
        /// CellValueChanged from assigning the text again.
        /// </summary>
        private void captionButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            Node node = (Node) (connectionList.FocusedNode.Tag);
            node.Name = null; // default name goes when null value went
            ButtonEdit ed = (ButtonEdit) sender;
            ed.Text = node.Name;
            ed.IsModified = true;
            renameEditValueChangedFlag = false; // temporarily
        }

        private void captionButtonEdit_EditValueChanged(object sender, System.EventArgs e)
        {
            renameEditValueChangedFlag = true;
        }

        /// <summary>
        /// Groups are checked by GroupNameValidationHandler in rename mode, because the in-place
        /// editor is active. Hosts are checked by ValidateHostName. Cancelling keeps the editor
        /// open and shows the error text.
        /// </summary>
        private void captionButtonEdit_Validating(object sender, CancelEventArgs e)
        {
            ButtonEdit editor = sender as ButtonEdit;
            Node node = this.TrueActiveNode.Tag as Node;
            if (node.IsGroup)
            {
                LineInputValidateArgs lineInputArgs = new LineInputValidateArgs(editor.Text);
                this.GroupNameValidationHandler(editor, lineInputArgs);
                if (!String.IsNullOrEmpty(lineInputArgs.ErrorText))
                {
                    editor.ErrorText = lineInputArgs.ErrorText;
                    e.Cancel = true;
                }
            }
            else
            {
                string errorMessage = Global.ConnHierarchy.ValidateHostName(editor.Text);
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    editor.ErrorText = errorMessage;
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The same error text that Validating set on the editor is passed on to the tree's
        /// invalid-value message.
        /// </summary>
        private void connectionList_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            e.ErrorText = connectionList.ActiveEditor.ErrorText;
        }
        #endregion


        #region Connection services

        /// <summary>
        /// Acts only once the control is created. Nodes that show either connected image keep it,
        /// so service status never overrides connection state. Running and NotImplemented both fall
        /// back to plain image 40.
        /// </summary>
        void ServiceStatusEventHandler(object sender, ConnectionHierarchy.ServiceStatusArgs args)
        {
            if (Created)
            {
                TreeListNode node = this.FindTreeNode(args.ConnectionOptions);
                if (node != null)
                {
                    if (node.ImageIndex != CurrentConnectedServiceImageIndex &&
                        node.ImageIndex != ConnectedServiceImageIndex)
                    {
                        switch (args.ServiceStatus)
                        {
                            case ConnectionHierarchy.ServiceStatus.Cloud:
                                node.ImageIndex = node.SelectImageIndex = CloudServiceImageIndex;
                                break;
                            case ConnectionHierarchy.ServiceStatus.Paused:
                                node.ImageIndex = node.SelectImageIndex = PausedServiceImageIndex;
                                break;
                            case ConnectionHierarchy.ServiceStatus.Running:
                            case ConnectionHierarchy.ServiceStatus.NotImplemented:
                                node.ImageIndex = node.SelectImageIndex = 40;
                                break;
                            case ConnectionHierarchy.ServiceStatus.Stopped:
                                node.ImageIndex = node.SelectImageIndex = StoppedServiceImageIndex;
                                break;
                            case ConnectionHierarchy.ServiceStatus.Unknown:
                                node.ImageIndex = node.SelectImageIndex = UnknownServiceImageIndex;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These image properties are recomputed on each access from two image-list indices through
        /// CompositeImageManager.
        /// </summary>
        private static int CloudServiceImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(662, 41); }
        }

        private static int StoppedServiceImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(444, 41); }
        }

        private static int UnknownServiceImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(221, 41); }
        }

        private static int PausedServiceImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(445, 41); }
        }

        private static int ConnectedServiceImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(443, 41); }
        }

        private static int CurrentConnectedServiceImageIndex
        {
            get { return CompositeImageManager.CompositeImageIndex(42, 41); }
        }

        /// <summary>
        /// Start, stop and pause all act on the service of the first node in TrueSelection only.
        /// </summary>
        private void startItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ServiceManager.Instance.StartService(FindServiceSelected());
        }

        private void stopItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ServiceManager.Instance.StopService(FindServiceSelected());
        }

        private void pauseItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ServiceManager.Instance.PauseService(FindServiceSelected());
        }

        /// <summary>
        /// Returns the service for the first node in TrueSelection and ignores the rest. An empty
        /// selection gives null.
        /// </summary>
        private Quest.Toad.ServiceManager.IService FindServiceSelected()
        {
            foreach (TreeListNode n in TrueSelection)
            {
                Node hierNode = (Node)n.Tag;
                return Provider.ConnectionService(hierNode.ConnectOptions, true);
            }
            return null;
        }

        /// <summary>
        /// All three items start disabled. The first selected node with options that yields a
        /// service decides their state, and the method returns after it. A node whose service
        /// lookup returns null or throws is skipped.
        /// </summary>
        private void serviceItem_Popup(object sender, EventArgs e)
        {
            TreeListNode[] selection = this.TrueSelection;
            startItem.Enabled = stopItem.Enabled = pauseItem.Enabled = false;

            foreach (TreeListNode node in selection)
            {
                ConnectMediator mediator = ((Node)node.Tag).ConnectOptions;
                if (mediator != null)
                {
                    try
                    {
                        if (Quest.Toad.Db.Provider.ConnectionService(mediator, true) == null)
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        continue;
                    }

                    // When background polling is off, the status is fetched now and applied
                    // through ServiceStatusEventHandler, so the image tested below is up to date.
                    if (!Global.Settings.PollConnectionServices)
                    {
                        ConnectionHierarchy.ServiceStatus status = ConnectionHierarchy.GetServiceStatus(mediator);
                        if (status != ConnectionHierarchy.ServiceStatus.NotImplemented)
                        {
                            ServiceStatusEventHandler(this, new ConnectionHierarchy.ServiceStatusArgs(mediator, status));
                        }
                    }

                    // Enablement follows the image. Paused enables Start and Stop. Stopped enables
                    // only Start. Any other image enables Pause and Stop. A connected node keeps
                    // its connection image, so it also counts as "other".
                    startItem.Enabled = (node.ImageIndex == PausedServiceImageIndex ||
                    node.ImageIndex == StoppedServiceImageIndex);
                    pauseItem.Enabled = !(node.ImageIndex == PausedServiceImageIndex ||
                        node.ImageIndex == StoppedServiceImageIndex);
                    stopItem.Enabled = !(node.ImageIndex == StoppedServiceImageIndex);

                    return;
                }
            }
        }
        #endregion


        /// <summary>
        /// Each flag present puts its column back at the index captured in the constructor; each
        /// flag absent sets VisibleIndex to -1, which hides the column. For example,
        /// ColumnNames.Caption alone leaves just the caption column.
        /// </summary>
        public void ShowColumns(ColumnNames columnNames)
        {
            if ((((short)columnNames & ((short)(ColumnNames.Caption))) == ((short)ColumnNames.Caption)))
            {
                captionColumn.VisibleIndex = captionColumnVisibleIndex;
            }
            else
            {
                captionColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.AutoConnect))) == ((short)ColumnNames.AutoConnect)))
            {
                autoConnectColumn.VisibleIndex = autoConnectColumnVisibleIndex;
            }
            else
            {
                autoConnectColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.CanAutoConnect))) == ((short)ColumnNames.CanAutoConnect)))
            {
                canAutoConnectColumn.VisibleIndex = canAutoConnectColumnVisibleIndex;
            }
            else
            {
                canAutoConnectColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.Database))) == ((short)ColumnNames.Database)))
            {
                databaseColumn.VisibleIndex = databaseColumnVisibleIndex;
            }
            else
            {
                databaseColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.Host))) == ((short)ColumnNames.Host)))
            {
                hostColumn.VisibleIndex = hostColumnVisibleIndex;
            }
            else
            {
                hostColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.SavePassword))) == ((short)ColumnNames.SavePassword)))
            {
                savePasswordColumn.VisibleIndex = savePasswordColumnVisibleIndex;
            }
            else
            {
                savePasswordColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.User))) == ((short)ColumnNames.User)))
            {
                userColumn.VisibleIndex = userColumnVisibleIndex;
            }
            else
            {
                userColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.OsAuthentication))) == ((short)ColumnNames.OsAuthentication)))
            {
                osAuthenticationColumn.VisibleIndex = osAuthenticationColumnVisibleIndex;
            }
            else
            {
                osAuthenticationColumn.VisibleIndex = -1;
            }

            if ((((short)columnNames & ((short)(ColumnNames.UsesPassword))) == ((short)ColumnNames.UsesPassword)))
            {
                usesPasswordColumn.VisibleIndex = usesPasswordColumnVisibleIndex;
            }
            else
            {
                usesPasswordColumn.VisibleIndex = -1;
            }
        }

        #region Notifications

        /// <summary>
        /// Moves the tree nodes to match a hierarchy move before it completes. If either side has
        /// no tree node, nothing happens. InsideFist takes the target's position under the target's
        /// parent and reparents first if needed. Below puts the node inside a group target, or at
        /// the target's index under the target's parent.
        /// </summary>
        private void NotificationManager_ConnectionBeforeMoveEvent(object sender, ConnectionMoveEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode nodeSource = this.FindTreeNode(e.SourceNode.ConnectOptions);
            DevExpress.XtraTreeList.Nodes.TreeListNode nodeTarget = this.FindTreeNode(e.TargetNode.ConnectOptions);
            if ((nodeSource == null) || (nodeTarget == null))
            {
                return;
            }
            this.connectionList.BeginUpdate();

            if (e.Effect == MoveEffect.InsideFist)
            {
                // The target's index is read before the move, and SetNodeIndex then puts the
                // source there, in the slot the target occupied.
                int index = nodeTarget.ParentNode.Nodes.IndexOf(nodeTarget);
                if (nodeSource.ParentNode != nodeTarget.ParentNode)
                {
                    this.connectionList.MoveNode(nodeSource, nodeTarget.ParentNode);
                }
                this.connectionList.SetNodeIndex(nodeSource, index);

                ConnectionFormUtils.AdjustConnectionPosition(nodeSource);
            }
            else
            {
                if (e.Effect == MoveEffect.Below)
                {
                    if (e.TargetNode.IsGroup)
                    {
                        this.connectionList.MoveNode(nodeSource, nodeTarget);
                        ConnectionFormUtils.AdjustConnectionPosition(nodeSource);
                    }
                    else
                    {
                        this.connectionList.MoveNode(nodeSource, nodeTarget.ParentNode);
                        int index = nodeTarget.ParentNode.Nodes.IndexOf(nodeTarget);
                        this.connectionList.SetNodeIndex(nodeSource, index);
                    }
                }
            }
            // The moved node is scrolled into view, and the tree is refreshed before the update
            // bracket ends.
            this.connectionList.MakeNodeVisible(nodeSource);
            this.connectionList.Refresh();

            this.connectionList.EndUpdate();
        }

        /// <summary>
        /// Once the move is done, SelectionChange is raised for the moved node so listeners see its
        /// new place.
        /// </summary>
        private void NotificationManager_ConnectionAfterMoveEvent(object sender, ConnectionMoveEventArgs e)
        {
            RaiseSelectionChanged(e.SourceNode);
        }
        #endregion

        #region Drag and drop

        /// <summary>
        /// With KeepSelectedOnClick, the multi-selection survives the mouse-down so that it can be
        /// dragged. A plain left click that ends on a cell with no drag then reduces the selection
        /// to the clicked node.
        /// </summary>
        private void connectionList_MouseUp(object sender, MouseEventArgs e)
        {
            TreeList mom = sender as TreeList;
            if (mom.OptionsBehavior.KeepSelectedOnClick
                && ModifierKeys == Keys.None
                && e.Button == MouseButtons.Left
                && mom.Selection.Count > 1)
            {
                TreeListHitInfo info = mom.CalcHitInfo(e.Location);
                if (info.HitInfoType == HitInfoType.Cell ||
                    info.HitInfoType == HitInfoType.PreviewLine)
                {
                    if (info.Node != null)
                    {
                        mom.Selection.Clear();
                        info.Node.Selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Cancels the tree's own single-node drag and starts a drag that carries the whole
        /// Selection object. DragOver and DragDrop read it back by its TreeListMultiSelection type.
        /// </summary>
        private void connectionList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
        {
            Node node = e.Node.Tag as Node;
            if (node != null)
            {
                e.CanDrag = false;
                TreeList mom = sender as TreeList;
                mom.DoDragDrop(mom.Selection, DragDropEffects.All);
            }
        }

        /// <summary>
        /// Bit 4 of KeyState is the Shift key, which chooses InsideFist; otherwise the move is
        /// Below. One illegal source node disables the drop. If the cursor is over no node, the
        /// method returns and Effect is left as it was.
        /// </summary>
        private void connectionList_DragOver(object sender, DragEventArgs e)
        {
            TreeList mom = sender as TreeList;
            TreeListHitInfo info = mom.CalcHitInfo(mom.PointToClient(new Point(e.X, e.Y)));
            List<Node> source = null;
            Node target = null;
            if (info.Node != null)
            {
                target = info.Node.Tag as Node;
                source = GetDragNodes(e.Data);
            }
            else
            {
                return;
            }
            MoveEffect effect = (e.KeyState & 4) == 4 ? MoveEffect.InsideFist : MoveEffect.Below;
            foreach (var s in source)
            {
                if (!ConnectionHierarchy.IsMoveLegal(s, target, effect))
                {
                    e.Effect = DragDropEffects.None;
                    return;
                }
            }
            e.Effect = DetermineDragEffect(e);
        }

        /// <summary>
        /// Moves the top-level dragged nodes in the hierarchy one by one, with the same Shift rule
        /// as DragOver, but only when the effect is Move. A Ctrl-drag that gives Copy changes
        /// nothing. Effect is reset to None at the end.
        /// </summary>
        private void connectionList_DragDrop(object sender, DragEventArgs e)
        {
            TreeList mom = sender as TreeList;
            TreeListHitInfo info = mom.CalcHitInfo(mom.PointToClient(new Point(e.X, e.Y)));
            List<Node> source = null;
            Node target = null;
            if (info.Node != null)
            {
                target = info.Node.Tag as Node;
                source = GetDragNodes(e.Data);
            }
            if (source != null && source.Count > 0 && target != null)
            {
                e.Effect = DetermineDragEffect(e);
                if (e.Effect == DragDropEffects.Move)
                {
                    bool before = (e.KeyState & 4) == 4;
                    MoveEffect moveEffect = before ? MoveEffect.InsideFist : MoveEffect.Below;
                    foreach (Node s in source)
                    {
                        Global.ConnHierarchy.Move(s, target, moveEffect);
                    }
                }
            }
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Bit 8 of KeyState is the Ctrl key. Ctrl with Copy allowed gives Copy; otherwise Move
        /// when it is allowed, else None. The drag starts with All, so both are allowed.
        /// </summary>
        private static DragDropEffects DetermineDragEffect(DragEventArgs e)
        {
            bool isCopy = (e.KeyState & 8) == 8;
            if (isCopy && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
            {
                return DragDropEffects.Copy;
            }
            if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
            {
                return DragDropEffects.Move;
            }
            return DragDropEffects.None;
        }

        /// <summary>
        /// Drops every selected node that has another selected node among its ancestors, so a
        /// subtree moves only once. For example, a selection of group G and its child C gives only
        /// G. Nodes with a non-Node Tag are skipped, and a missing selection gives an empty list.
        /// </summary>
        private static List<Node> GetDragNodes(IDataObject data)
        {
            List<Node> result = new List<Node>();
            TreeListMultiSelection selection = (TreeListMultiSelection)data.GetData(typeof(TreeListMultiSelection));
            if (selection == null)
            {
                return result;
            }
            foreach (TreeListNode n1 in selection)
            {
                bool skip = false;
                foreach (TreeListNode n2 in selection)
                {
                    if (n1 != n2 && n1.HasAsParent(n2))
                    {
                        skip = true;
                    }
                }
                if (!skip)
                {
                    Node node = n1.Tag as Node;
                    if (node != null)
                    {
                        result.Add(node);
                    }
                }
            }
            return result;
        }

        #endregion

        #region ExportConnections, Sort
        private void exportItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportConnectionForm f = new ExportConnectionForm();
            f.Show();
        }

        /// <summary>
        /// UserCanceled is checked straight after construction, and the form is shown only when the
        /// user did not cancel.
        /// </summary>
        private void importXmlConnectionsItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ImportConnectionForm frm = new ImportConnectionForm();
            if (!frm.UserCanceled)
            {
                frm.Show();
            }
        }

        private void importLegacyFileItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            ConnectionImporter.ImportLegacyConnections(true);
        }

        private void serviceManagerItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            Global.MainForm.GetToolWin(typeof(ServiceManagerControl), true);
        }

        /// <summary>
        /// Sorts the active group's children by name through the hierarchy; when the active node is
        /// not a group nothing happens.
        /// </summary>
        private void sortByNameItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            Sort(n => n.Name);
        }

        private void Sort<TResult>(Func<Node, TResult> expression)
        {
            TreeListNode treeNode = this.TrueActiveNode;
            if (treeNode != null)
            {
                ConnGroupNode node = treeNode.Tag as ConnGroupNode;
                if (node != null)
                {
                    Global.ConnHierarchy.Sort(node, expression);
                }
            }
        }
        #endregion

        #region Database Browser
        /// <summary>
        /// Gets or opens a connection for the node's options and makes it current when one is
        /// returned.
        /// </summary>
        private Connection OpenConnectionNode(TreeListNode treeNode)
        {
            Node node = treeNode.Tag as Node;
            Connection conn = ConnectionFacade.GetConnection(node.ConnectOptions, true);
            if (conn != null)
                Global.CurrentConnection = conn;
            return conn;
        }

        /// <summary>
        /// Acts on the first selected node. If no object viewer is open, a new one is created for
        /// that node's connection and activated. Otherwise a live connection just becomes current;
        /// a node without one is connected first and gets its own new viewer. In both of those
        /// cases the first viewer found is activated again at the end.
        /// </summary>
        private void DBExplorer_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListMultiSelection selecton = this.connectionList.Selection;
            Connection conn = (Connection)this.nodeConnection[selecton[0]];
            bool firstFind = false;
            DocumentForm oldDocume = null;
            foreach (DocumentForm form in Global.MainForm.Documents)
            {
                if ((form is Quest.Toad.DatabaseBrowser.ObjectViewerForm) && !firstFind)
                {
                    firstFind = true;
                    oldDocume = form;
                }
            }
            if (!firstFind)
            {
                Global.MainForm.ActiveDocument = DocumentForm.CreateDocument(typeof(Quest.Toad.DatabaseBrowser.ObjectViewerForm), conn);
                return;
            }
            if (conn != null)
                Global.CurrentConnection = conn;
            else
            {
                TreeListNode treeNode = selecton[0];
                Connection newConnection = OpenConnectionNode(treeNode);
                Global.MainForm.ActiveDocument = DocumentForm.CreateDocument(typeof(Quest.Toad.DatabaseBrowser.ObjectViewerForm), newConnection);
            }
            Global.MainForm.ActiveDocument = oldDocume;
        }

        /// <summary>
        /// Opens a query builder on the first selected node's live connection, or first opens a
        /// connection for that node.
        /// </summary>
        private void QueryBuilder_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListMultiSelection selecton = this.connectionList.Selection;
            Connection conn = (Connection)this.nodeConnection[selecton[0]];
            if (conn != null)
            {
                DocumentForm.CreateDocument(typeof(Quest.Toad.QueryBuilder.QueryBuilder), conn); 
                return;
            }
            TreeListNode treeNode = selecton[0];
            Connection newConnection = OpenConnectionNode(treeNode);
            DocumentForm.CreateDocument(typeof(Quest.Toad.QueryBuilder.QueryBuilder), newConnection); 
        }

        /// <summary>
        /// Works like QueryBuilder_ItemClick but opens an editor document.
        /// </summary>
        private void Editor_ItemClick(object sender, ItemClickEventArgs e)
        {
            TreeListMultiSelection selecton = this.connectionList.Selection;
            Connection conn = (Connection)this.nodeConnection[selecton[0]];
            if (conn != null)
            {
                DocumentForm.CreateDocument(typeof(Quest.Toad.Editor.EditorForm), conn);
                return;
            }
            TreeListNode treeNode = selecton[0];
            Connection newConnection = OpenConnectionNode(treeNode);
            DocumentForm.CreateDocument(typeof(Quest.Toad.Editor.EditorForm), newConnection); 
        }


        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Builds the tree with nine columns: only the caption column can be edited, and none can
        /// be sorted. It also builds the bar manager with its toolbar, the connection and group
        /// popup menus and all their items, and wires every handler above. The tree starts
        /// non-editable, with multi-select and node dragging on. The import handler attached here
        /// is the one the constructor may swap.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionControl));
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.connectionList = new ToadTreeList();
            this.captionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.hostColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.userColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.databaseColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.autoConnectColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.canAutoConnectEditControl = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.canAutoConnectColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.savePasswordColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.osAuthenticationColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.usesPasswordColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.toolBar = new DevExpress.XtraBars.Bar();
            this.createItem = new DevExpress.XtraBars.BarButtonItem();
            this.createLikeItem = new DevExpress.XtraBars.BarButtonItem();
            this.connectItem = new DevExpress.XtraBars.BarButtonItem();
            this.disconnectItem = new DevExpress.XtraBars.BarButtonItem();
            this.propertiesItem = new DevExpress.XtraBars.BarButtonItem();
            this.importItem = new DevExpress.XtraBars.BarButtonItem();
            this.exportItem = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.bbiDisconnectAll = new DevExpress.XtraBars.BarButtonItem();
            this.removeItem = new DevExpress.XtraBars.BarButtonItem();
            this.setCurrentItem = new DevExpress.XtraBars.BarButtonItem();
            this.reconnectItem = new DevExpress.XtraBars.BarButtonItem();
            this.openItem = new DevExpress.XtraBars.BarButtonItem();
            this.documentsItem = new DevExpress.XtraBars.BarSubItem();
            this.newSubItem = new DevExpress.XtraBars.BarSubItem();
            this.connectionItem = new DevExpress.XtraBars.BarButtonItem();
            this.newGroupItem = new DevExpress.XtraBars.BarButtonItem();
            this.barSelectColumns = new DevExpress.XtraBars.BarButtonItem();
            this.serviceItem = new DevExpress.XtraBars.BarSubItem();
            this.startItem = new DevExpress.XtraBars.BarButtonItem();
            this.pauseItem = new DevExpress.XtraBars.BarButtonItem();
            this.stopItem = new DevExpress.XtraBars.BarButtonItem();
            this.serviceManagerItem = new DevExpress.XtraBars.BarButtonItem();
            this.renameItem = new DevExpress.XtraBars.BarButtonItem();
            this.sortByNameItem = new DevExpress.XtraBars.BarButtonItem();
            this.bbiChangePassword = new DevExpress.XtraBars.BarButtonItem();
            this.barMenuCategory = new DevExpress.XtraBars.BarSubItem();
            this.DBExplorer = new DevExpress.XtraBars.BarButtonItem();
            this.QueryBuilder = new DevExpress.XtraBars.BarButtonItem();
            this.Editor = new DevExpress.XtraBars.BarButtonItem();
            this.createDatabaseItem = new DevExpress.XtraBars.BarButtonItem();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.captionButtonEdit = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            this.connectionMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.groupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.connectionList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.canAutoConnectEditControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.captionButtonEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
            // 
            // connectionList
            // 
            this.connectionList.AllowDrop = true;
            this.connectionList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.captionColumn,
            this.hostColumn,
            this.userColumn,
            this.databaseColumn,
            this.autoConnectColumn,
            this.canAutoConnectColumn,
            this.savePasswordColumn,
            this.osAuthenticationColumn,
            this.usesPasswordColumn});
            resources.ApplyResources(this.connectionList, "connectionList");
            this.globalImageListManager.SetGlobalImages(this.connectionList, new string[] {
            "SelectImageList"});
            this.helpTopicProvider.SetHelpFile(this.connectionList, "");
            this.helpTopicProvider.SetHelpTopic(this.connectionList, "");
            this.connectionList.MenuManager = this.barManager;
            this.connectionList.Name = "connectionList";
            this.connectionList.OptionsBehavior.AllowIncrementalSearch = true;
            this.connectionList.OptionsBehavior.AutoNodeHeight = false;
            this.connectionList.OptionsBehavior.AutoSelectAllInEditor = false;
            this.connectionList.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.connectionList.OptionsBehavior.DragNodes = true;
            this.connectionList.OptionsBehavior.Editable = false;
            this.connectionList.OptionsBehavior.ImmediateEditor = false;
            this.connectionList.OptionsBehavior.MoveOnEdit = false;
            this.connectionList.OptionsBehavior.ResizeNodes = false;
            this.connectionList.OptionsMenu.EnableColumnMenu = false;
            this.connectionList.OptionsMenu.EnableFooterMenu = false;
            this.connectionList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.connectionList.OptionsSelection.MultiSelect = true;
            this.connectionList.OptionsView.ShowHorzLines = false;
            this.connectionList.OptionsView.ShowIndicator = false;
            this.connectionList.OptionsView.ShowVertLines = false;
            this.connectionList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.canAutoConnectEditControl,
            this.captionButtonEdit});
            this.connectionList.ToolTipController = this.toolTip;
            this.connectionList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.connectionList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.connectionList_NodeCellStyle);
            this.connectionList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.connectionList_MouseUp);
            this.connectionList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.connectionList_CustomDrawNodeCell);
            this.connectionList.DragOver += new System.Windows.Forms.DragEventHandler(this.connectionList_DragOver);
            this.connectionList.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.connectionList_BeforeDragNode);
            this.connectionList.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.connectionList_BeforeFocusNode);
            this.connectionList.CustomDrawNodeIndent += new DevExpress.XtraTreeList.CustomDrawNodeIndentEventHandler(this.connectionList_CustomDrawNodeIndent);
            this.connectionList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.connectionList_MouseDoubleClick);
            this.connectionList.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.connectionList_InvalidValueException);
            this.connectionList.HiddenEditor += new System.EventHandler(this.connectionList_HiddenEditor);
            this.connectionList.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.connectionList_CellValueChanged);
            this.connectionList.DragDrop += new System.Windows.Forms.DragEventHandler(this.connectionList_DragDrop);
            // 
            // captionColumn
            // 
            resources.ApplyResources(this.captionColumn, "captionColumn");
            this.captionColumn.FieldName = "caption";
            this.captionColumn.Name = "captionColumn";
            this.captionColumn.OptionsColumn.AllowSort = false;
            // 
            // hostColumn
            // 
            resources.ApplyResources(this.hostColumn, "hostColumn");
            this.hostColumn.FieldName = "host";
            this.hostColumn.Name = "hostColumn";
            this.hostColumn.OptionsColumn.AllowEdit = false;
            this.hostColumn.OptionsColumn.AllowSort = false;
            // 
            // userColumn
            // 
            resources.ApplyResources(this.userColumn, "userColumn");
            this.userColumn.FieldName = "user";
            this.userColumn.Name = "userColumn";
            this.userColumn.OptionsColumn.AllowEdit = false;
            this.userColumn.OptionsColumn.AllowSort = false;
            // 
            // databaseColumn
            // 
            resources.ApplyResources(this.databaseColumn, "databaseColumn");
            this.databaseColumn.FieldName = "database";
            this.databaseColumn.Name = "databaseColumn";
            this.databaseColumn.OptionsColumn.AllowEdit = false;
            this.databaseColumn.OptionsColumn.AllowSort = false;
            // 
            // autoConnectColumn
            // 
            resources.ApplyResources(this.autoConnectColumn, "autoConnectColumn");
            this.autoConnectColumn.ColumnEdit = this.canAutoConnectEditControl;
            this.autoConnectColumn.FieldName = "autoConnect";
            this.autoConnectColumn.Name = "autoConnectColumn";
            this.autoConnectColumn.OptionsColumn.AllowEdit = false;
            this.autoConnectColumn.OptionsColumn.AllowSort = false;
            // 
            // canAutoConnectEditControl
            // 
            resources.ApplyResources(this.canAutoConnectEditControl, "canAutoConnectEditControl");
            this.globalImageListManager.SetGlobalImages(this.canAutoConnectEditControl, null);
            this.canAutoConnectEditControl.Name = "canAutoConnectEditControl";
            this.canAutoConnectEditControl.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Inactive;
            this.canAutoConnectEditControl.ReadOnly = true;
            // 
            // canAutoConnectColumn
            // 
            resources.ApplyResources(this.canAutoConnectColumn, "canAutoConnectColumn");
            this.canAutoConnectColumn.ColumnEdit = this.canAutoConnectEditControl;
            this.canAutoConnectColumn.FieldName = "canAutoConnect";
            this.canAutoConnectColumn.Name = "canAutoConnectColumn";
            this.canAutoConnectColumn.OptionsColumn.AllowEdit = false;
            this.canAutoConnectColumn.OptionsColumn.AllowSort = false;
            // 
            // savePasswordColumn
            // 
            resources.ApplyResources(this.savePasswordColumn, "savePasswordColumn");
            this.savePasswordColumn.ColumnEdit = this.canAutoConnectEditControl;
            this.savePasswordColumn.FieldName = "savePassword";
            this.savePasswordColumn.Name = "savePasswordColumn";
            this.savePasswordColumn.OptionsColumn.AllowEdit = false;
            this.savePasswordColumn.OptionsColumn.AllowSort = false;
            // 
            // osAuthenticationColumn
            // 
            resources.ApplyResources(this.osAuthenticationColumn, "osAuthenticationColumn");
            this.osAuthenticationColumn.ColumnEdit = this.canAutoConnectEditControl;
            this.osAuthenticationColumn.FieldName = "osAuthentication";
            this.osAuthenticationColumn.Name = "osAuthenticationColumn";
            this.osAuthenticationColumn.OptionsColumn.AllowEdit = false;
            this.osAuthenticationColumn.OptionsColumn.AllowSort = false;
            // 
            // usesPasswordColumn
            // 
            resources.ApplyResources(this.usesPasswordColumn, "usesPasswordColumn");
            this.usesPasswordColumn.ColumnEdit = this.canAutoConnectEditControl;
            this.usesPasswordColumn.FieldName = "usesPassword";
            this.usesPasswordColumn.Name = "usesPasswordColumn";
            this.usesPasswordColumn.OptionsColumn.AllowEdit = false;
            this.usesPasswordColumn.OptionsColumn.AllowSort = false;
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.toolBar});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.globalImageListManager.SetGlobalImages(this.barManager, new string[] {
            "Images"});
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.connectItem,
            this.disconnectItem,
            this.bbiDisconnectAll,
            this.removeItem,
            this.setCurrentItem,
            this.propertiesItem,
            this.reconnectItem,
            this.openItem,
            this.documentsItem,
            this.newSubItem,
            this.connectionItem,
            this.newGroupItem,
            this.barSelectColumns,
            this.serviceItem,
            this.startItem,
            this.stopItem,
            this.pauseItem,
            this.renameItem,
            this.exportItem,
            this.importItem,
            this.createItem,
            this.createLikeItem,
            this.serviceManagerItem,
            this.sortByNameItem,
            this.bbiChangePassword,
            this.barMenuCategory,
            this.DBExplorer,
            this.QueryBuilder,
            this.Editor,
            this.createDatabaseItem});
            this.barManager.MaxItemId = 50;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1});
            this.barManager.QueryShowPopupMenu += new DevExpress.XtraBars.QueryShowPopupMenuEventHandler(this.barManager_QueryShowPopupMenu);
            // 
            // toolBar
            // 
            this.toolBar.BarName = "ConnectionBar";
            this.toolBar.DockCol = 0;
            this.toolBar.DockRow = 0;
            this.toolBar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.toolBar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.createItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.createLikeItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.connectItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.disconnectItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.propertiesItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.importItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.exportItem)});
            this.toolBar.OptionsBar.AllowQuickCustomization = false;
            this.toolBar.OptionsBar.DisableClose = true;
            this.toolBar.OptionsBar.DisableCustomization = true;
            this.toolBar.OptionsBar.DrawDragBorder = false;
            this.toolBar.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.toolBar, "toolBar");
            // 
            // createItem
            // 
            resources.ApplyResources(this.createItem, "createItem");
            this.createItem.Id = 32;
            this.createItem.ImageIndex = 62;
            this.createItem.Name = "createItem";
            this.createItem.Tag = "Create";
            this.createItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.createItem_ItemClick);
            // 
            // createLikeItem
            // 
            resources.ApplyResources(this.createLikeItem, "createLikeItem");
            this.createLikeItem.Id = 33;
            this.createLikeItem.ImageIndex = 304;
            this.createLikeItem.Name = "createLikeItem";
            this.createLikeItem.Tag = "CreateLike";
            this.createLikeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.createLikeItem_ItemClick);
            // 
            // connectItem
            // 
            resources.ApplyResources(this.connectItem, "connectItem");
            this.connectItem.Id = 0;
            this.connectItem.ImageIndex = 17;
            this.connectItem.MergeOrder = 4000;
            this.connectItem.Name = "connectItem";
            this.connectItem.Tag = "Connect";
            this.connectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.connectItem_ItemClick);
            // 
            // disconnectItem
            // 
            resources.ApplyResources(this.disconnectItem, "disconnectItem");
            this.disconnectItem.Id = 1;
            this.disconnectItem.ImageIndex = 18;
            this.disconnectItem.MergeOrder = 4100;
            this.disconnectItem.Name = "disconnectItem";
            this.disconnectItem.Tag = "Connect";
            this.disconnectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.disconnectItem_ItemClick);
            // 
            // propertiesItem
            // 
            resources.ApplyResources(this.propertiesItem, "propertiesItem");
            this.propertiesItem.Id = 5;
            this.propertiesItem.ImageIndex = 44;
            this.propertiesItem.MergeOrder = 8000;
            this.propertiesItem.Name = "propertiesItem";
            this.propertiesItem.Tag = "Properties";
            this.propertiesItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.propertiesItem_ItemClick);
            // 
            // importItem
            // 
            resources.ApplyResources(this.importItem, "importItem");
            this.importItem.Id = 31;
            this.importItem.ImageIndex = 30;
            this.importItem.Name = "importItem";
            this.importItem.Tag = "Import";
            this.importItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.importXmlConnectionsItem_ItemClick);
            // 
            // exportItem
            // 
            resources.ApplyResources(this.exportItem, "exportItem");
            this.exportItem.Id = 30;
            this.exportItem.ImageIndex = 31;
            this.exportItem.Name = "exportItem";
            this.exportItem.Tag = "Export";
            this.exportItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.exportItem_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
            this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
            // 
            // bbiDisconnectAll
            // 
            resources.ApplyResources(this.bbiDisconnectAll, "bbiDisconnectAll");
            this.bbiDisconnectAll.Id = 23;
            this.bbiDisconnectAll.ImageIndex = 18;
            this.bbiDisconnectAll.MergeOrder = 4200;
            this.bbiDisconnectAll.Name = "bbiDisconnectAll";
            this.bbiDisconnectAll.Tag = "Connect";
            this.bbiDisconnectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDisconnectAll_ItemClick);
            // 
            // removeItem
            // 
            resources.ApplyResources(this.removeItem, "removeItem");
            this.removeItem.Id = 3;
            this.removeItem.ImageIndex = 7;
            this.removeItem.MergeOrder = 7000;
            this.removeItem.Name = "removeItem";
            this.removeItem.Tag = "Remove";
            this.removeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.removeItem_ItemClick);
            // 
            // setCurrentItem
            // 
            resources.ApplyResources(this.setCurrentItem, "setCurrentItem");
            this.setCurrentItem.Id = 4;
            this.setCurrentItem.MergeOrder = 2000;
            this.setCurrentItem.Name = "setCurrentItem";
            this.setCurrentItem.Tag = "Connect";
            this.setCurrentItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.setCurrentItem_ItemClick);
            // 
            // reconnectItem
            // 
            resources.ApplyResources(this.reconnectItem, "reconnectItem");
            this.reconnectItem.Id = 8;
            this.reconnectItem.MergeOrder = 6100;
            this.reconnectItem.Name = "reconnectItem";
            this.reconnectItem.Tag = "Misc";
            this.reconnectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.reconnectItem_ItemClick);
            // 
            // openItem
            // 
            resources.ApplyResources(this.openItem, "openItem");
            this.openItem.Id = 9;
            this.openItem.MergeOrder = 5200;
            this.openItem.Name = "openItem";
            this.openItem.Tag = "";
            this.openItem.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.openItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.openItem_ItemClick);
            // 
            // documentsItem
            // 
            resources.ApplyResources(this.documentsItem, "documentsItem");
            this.documentsItem.Id = 13;
            this.documentsItem.MergeOrder = 1000;
            this.documentsItem.Name = "documentsItem";
            this.documentsItem.Tag = "Documents";
            this.documentsItem.GetItemData += new System.EventHandler(this.documentsItem_GetItemData);
            // 
            // newSubItem
            // 
            resources.ApplyResources(this.newSubItem, "newSubItem");
            this.newSubItem.Id = 15;
            this.newSubItem.MergeOrder = 1000;
            this.newSubItem.Name = "newSubItem";
            this.newSubItem.Tag = "New";
            // 
            // connectionItem
            // 
            resources.ApplyResources(this.connectionItem, "connectionItem");
            this.connectionItem.Id = 16;
            this.connectionItem.ImageIndex = 40;
            this.connectionItem.MergeOrder = 100;
            this.connectionItem.Name = "connectionItem";
            this.connectionItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.connectionItem_ItemClick);
            // 
            // newGroupItem
            // 
            resources.ApplyResources(this.newGroupItem, "newGroupItem");
            this.newGroupItem.Id = 17;
            this.newGroupItem.ImageIndex = 162;
            this.newGroupItem.MergeOrder = 200;
            this.newGroupItem.Name = "newGroupItem";
            this.newGroupItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newGroupItem_ItemClick);
            // 
            // barSelectColumns
            // 
            resources.ApplyResources(this.barSelectColumns, "barSelectColumns");
            this.barSelectColumns.Id = 21;
            this.barSelectColumns.MergeOrder = 8000;
            this.barSelectColumns.Name = "barSelectColumns";
            this.barSelectColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barSelectColumns_ItemClick);
            // 
            // serviceItem
            // 
            resources.ApplyResources(this.serviceItem, "serviceItem");
            this.serviceItem.Id = 25;
            this.serviceItem.ImageIndex = 334;
            this.serviceItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.startItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.pauseItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.stopItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.serviceManagerItem, true)});
            this.serviceItem.MergeOrder = 5000;
            this.serviceItem.Name = "serviceItem";
            this.serviceItem.Tag = "String";
            this.serviceItem.Popup += new System.EventHandler(this.serviceItem_Popup);
            // 
            // startItem
            // 
            resources.ApplyResources(this.startItem, "startItem");
            this.startItem.Id = 26;
            this.startItem.ImageIndex = 511;
            this.startItem.Name = "startItem";
            this.startItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.startItem_ItemClick);
            // 
            // pauseItem
            // 
            resources.ApplyResources(this.pauseItem, "pauseItem");
            this.pauseItem.Id = 28;
            this.pauseItem.ImageIndex = 664;
            this.pauseItem.Name = "pauseItem";
            this.pauseItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.pauseItem_ItemClick);
            // 
            // stopItem
            // 
            resources.ApplyResources(this.stopItem, "stopItem");
            this.stopItem.Id = 27;
            this.stopItem.ImageIndex = 512;
            this.stopItem.Name = "stopItem";
            this.stopItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.stopItem_ItemClick);
            // 
            // serviceManagerItem
            // 
            resources.ApplyResources(this.serviceManagerItem, "serviceManagerItem");
            this.serviceManagerItem.Id = 40;
            this.serviceManagerItem.Name = "serviceManagerItem";
            this.serviceManagerItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.serviceManagerItem_ItemClick);
            // 
            // renameItem
            // 
            resources.ApplyResources(this.renameItem, "renameItem");
            this.renameItem.Id = 29;
            this.renameItem.MergeOrder = 7500;
            this.renameItem.Name = "renameItem";
            this.renameItem.Tag = "Rename";
            this.renameItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.renameItem_ItemClick);
            // 
            // sortByNameItem
            // 
            resources.ApplyResources(this.sortByNameItem, "sortByNameItem");
            this.sortByNameItem.Id = 42;
            this.sortByNameItem.ImageIndex = 403;
            this.sortByNameItem.Name = "sortByNameItem";
            this.sortByNameItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.sortByNameItem_ItemClick);
            // 
            // bbiChangePassword
            // 
            resources.ApplyResources(this.bbiChangePassword, "bbiChangePassword");
            this.bbiChangePassword.Id = 43;
            this.bbiChangePassword.Name = "bbiChangePassword";
            this.bbiChangePassword.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiChangePassword_ItemClick);
            // 
            // barMenuCategory
            // 
            resources.ApplyResources(this.barMenuCategory, "barMenuCategory");
            this.barMenuCategory.Id = 44;
            this.barMenuCategory.MenuCaption = "Category";
            this.barMenuCategory.Name = "barMenuCategory";
            // 
            // DBExplorer
            // 
            resources.ApplyResources(this.DBExplorer, "DBExplorer");
            this.DBExplorer.Id = 45;
            this.DBExplorer.ImageIndex = 744;
            this.DBExplorer.Name = "DBExplorer";
            this.DBExplorer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.DBExplorer_ItemClick);
            // 
            // QueryBuilder
            // 
            resources.ApplyResources(this.QueryBuilder, "QueryBuilder");
            this.QueryBuilder.Id = 46;
            this.QueryBuilder.ImageIndex = 264;
            this.QueryBuilder.Name = "QueryBuilder";
            this.QueryBuilder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.QueryBuilder_ItemClick);
            // 
            // Editor
            // 
            resources.ApplyResources(this.Editor, "Editor");
            this.Editor.Id = 47;
            this.Editor.ImageIndex = 35;
            this.Editor.Name = "Editor";
            this.Editor.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.Editor_ItemClick);
            // 
            // createDatabaseItem
            // 
            this.createDatabaseItem.Id = 49;
            this.createDatabaseItem.Name = "createDatabaseItem";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.globalImageListManager.SetGlobalImages(this.repositoryItemCheckEdit1, null);
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // captionButtonEdit
            // 
            resources.ApplyResources(this.captionButtonEdit, "captionButtonEdit");
            this.captionButtonEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("captionButtonEdit.Buttons"))), resources.GetString("captionButtonEdit.Buttons1"), ((int)(resources.GetObject("captionButtonEdit.Buttons2"))), ((bool)(resources.GetObject("captionButtonEdit.Buttons3"))), ((bool)(resources.GetObject("captionButtonEdit.Buttons4"))), ((bool)(resources.GetObject("captionButtonEdit.Buttons5"))), ((DevExpress.XtraEditors.ImageLocation)(resources.GetObject("captionButtonEdit.Buttons6"))), ((System.Drawing.Image)(null)), new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space | System.Windows.Forms.Keys.Alt), serializableAppearanceObject1, resources.GetString("captionButtonEdit.Buttons7"), null, null, ((bool)(resources.GetObject("captionButtonEdit.Buttons8"))))});
            this.captionButtonEdit.Name = "captionButtonEdit";
            this.captionButtonEdit.Validating += new System.ComponentModel.CancelEventHandler(this.captionButtonEdit_Validating);
            this.captionButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.captionButtonEdit_ButtonClick);
            this.captionButtonEdit.EditValueChanged += new System.EventHandler(this.captionButtonEdit_EditValueChanged);
            // 
            // connectionMenu
            // 
            this.connectionMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.documentsItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.DBExplorer, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.QueryBuilder),
            new DevExpress.XtraBars.LinkPersistInfo(this.Editor),
            new DevExpress.XtraBars.LinkPersistInfo(this.createItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.createLikeItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.newGroupItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.connectItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.setCurrentItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiChangePassword),
            new DevExpress.XtraBars.LinkPersistInfo(this.reconnectItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.disconnectItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDisconnectAll),
            new DevExpress.XtraBars.LinkPersistInfo(this.serviceItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.removeItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.renameItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMenuCategory, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.propertiesItem)});
            this.connectionMenu.Manager = this.barManager;
            this.connectionMenu.Name = "connectionMenu";
            this.connectionMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.connectionMenu_BeforePopup);
            // 
            // groupMenu
            // 
            this.groupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.connectionItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.newGroupItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.sortByNameItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.bbiDisconnectAll, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.removeItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.renameItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.barMenuCategory, true)});
            this.groupMenu.Manager = this.barManager;
            this.groupMenu.Name = "groupMenu";
            // 
            // ConnectionControl
            // 
            this.Controls.Add(this.connectionList);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ConnectionControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.connectionList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.canAutoConnectEditControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.captionButtonEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.connectionMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMenu)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
