/*
 * Shows version-controlled SQL scripts as a tab in the object palette tree, under a server-scripts
 * parent node and a schema-scripts parent node. InitializeObjectPalette binds the tree and palette
 * first, and CreateNodes then creates or adopts the parent nodes and fills them through
 * UpdateNode. UpdateNode asks the repository manager for the handled objects, sorts them by
 * location and nests them by path prefix. Repository updates and drop, create or alter
 * notifications under a parent location queue a rebuild of that node through Global.BeginInvoke.
 * Focused and expanded locations are remembered across rebuilds, and dragging one non-root script
 * onto a folder node renames it into that folder.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Trl;
using Quest.Toad.Db;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.TreeList;
using Quest.Toad.DatabaseBrowser;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.VersionControl;
using DevExpress.XtraBars;
using Quest.Toad.Controls;
using System.Threading;
using Quest.Toad.Notification;

namespace Quest.Toad.ChangeHistory.SqlScript {
	public sealed class SqlPaletteTab : IObjectPaletteTab, IDBObjectEventSink, IDisposable, ITrlHelpTopic {
		#region Private Data

		private ObjectPaletteControl objectPalette;
		private ToadTreeList treeList;
		/// <summary>
		/// Parent of server-level scripts; null until CreateNodes sets it or after GetTabType sees
		/// a new pane type, and ServerParentLocation returns null while it is null.
		/// </summary>
		private TreeListNode serverParentNode;
		private TreeListNode schemaParentNode;
		/// <summary>
		/// Location of the focused trl, used by UpdateChangeHistoryNodes to refocus the matching
		/// node after a rebuild; null when the focused node carries no trl.
		/// </summary>
		private string focusLocation;
		private BrowserSettings.LeftPaneType oldPaneType;
		/// <summary>
		/// Result of the last queued server rebuild; UpdateLocation queues another only once this
		/// one has completed.
		/// </summary>
		private IAsyncResult serverInvoke;
		private IAsyncResult schemaInvoke;
		private PaletteTabUpdateEventHandler updatedHandler;

		// A collection of the locations which are expanded.
		Dictionary<string,object> expandedLocations = new Dictionary<string,object>();

		#endregion

		#region Properties

		/// <summary>
		/// The connection is taken from the palette, then from the trl tagged on the server node,
		/// then from Global.CurrentConnection.
		/// </summary>
		private string ServerParentLocation {
			get {
				if (serverParentNode != null) {
					IConnection connection = objectPalette.Connection;
					if (connection == null && serverParentNode != null) {
						ITrl trl = serverParentNode.Tag as ITrl;
						if (trl != null)
							connection = trl.Connection;
					}
					if (connection == null)
						connection = Global.CurrentConnection;
					return CalculateServerParentLocation(connection);
				}
				return null;
			}
		}

		internal static string CalculateServerParentLocation(IConnection connection) {
			return "sql://" + TrlParser.Encode(connection.TypeTrl) + "/SQL/";
		}

		/// <summary>
		/// Null when there is no palette or no current schema; the connection fallback order
		/// matches ServerParentLocation but reads the schema node's tag.
		/// </summary>
		private string SchemaParentLocation {
			get {
				if (objectPalette != null) {
					string schema = objectPalette.CurrentSchema;
					if (schema != null) {
						IConnection connection = objectPalette.Connection;
						if (connection == null && schemaParentNode != null) {
							ITrl trl = schemaParentNode.Tag as ITrl;
							if (trl != null)
								connection = trl.Connection;
						}
						if (connection == null)
							connection = Global.CurrentConnection;
						return CalculateSchemaParentLocation(connection, schema);
					}
				}
				return null;
			}
		}

		internal static string CalculateSchemaParentLocation(IConnection connection, string schema) {
			TrlParser root = new TrlParser(connection.SchemaTrl);
			root.Schema = schema;
			return "sql://" + TrlParser.Encode(root.Trl) + "/SQL/" + TrlParser.Encode(schema) + "/";
		}

		#endregion

		/// <summary>
		/// Rebuilds only the server node, and only while repository notifications are not
		/// suspended.
		/// </summary>
		private void RepositoryUpdated(object sender,EventArgs e) {
			if (!RepositoryManager.SuspendedNotifications) {
				UpdateServerNode();
			}
		}

		/// <summary>
		/// The tab subscribes to a static event, so the repository manager keeps a reference to
		/// every constructed tab until it is disposed.
		/// </summary>
		public SqlPaletteTab() {
			RepositoryManager.RepositoryUpdated += new EventHandler(RepositoryUpdated);
		}

		// IObjectPaletteTab interface imiplementation
		public void InitializeObjectPalette(ObjectPaletteControl control, ToadTreeList treeList) {
			// Dispose detaches these handlers; CreateNodes and the handlers depend on treeList, so
			// this must run first.
			this.treeList = treeList;
			treeList.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(treeList_BeforeExpand);
			treeList.BeforeCollapse += new DevExpress.XtraTreeList.BeforeCollapseEventHandler(treeList_BeforeCollapse);
			treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(treeList_FocusedNodeChanged);
			treeList.DragDrop += new DragEventHandler(treeList_DragDrop);
			treeList.DragOver += new DragEventHandler(treeList_DragOver);
			objectPalette = control;
		}

		public string GetTabCaption(ObjectPaletteTabType tabType) {
			switch (tabType) {
				case ObjectPaletteTabType.Global: return Global.GetString(GetType(), "Enterprise Scripts");
				case ObjectPaletteTabType.Server:
				case ObjectPaletteTabType.VersionControlServer: return Global.GetString(GetType(),"Server Scripts");
				default: return Global.GetString(typeof(SqlPaletteTab), "Scripts");
			}
		}

		public Control Show(TreeListNode node, Control previous) {
			return null;
		}

		public bool DefaultAction(TreeListNode node,bool hasDov) {
			return false;
		}

		public string ViewerCaption(TreeListNode node) {
			return null;
		}

		public string NodeComment(TreeListNode node) {
			return null;
		}

		/// <summary>
		/// On a change of pane type since the last call, both parent nodes are removed and
		/// forgotten so CreateNodes builds fresh ones. Treeview panes get both server and schema
		/// tabs; other pane types get only the schema tab.
		/// </summary>
		public ObjectPaletteTabType GetTabType(BrowserSettings.LeftPaneType type) {
			if (oldPaneType != type) {
				RemoveNode(serverParentNode);
				RemoveNode(schemaParentNode);
				serverParentNode = schemaParentNode = null;
			}
			oldPaneType = type;
			if (type == BrowserSettings.LeftPaneType.Treeview)
				return ObjectPaletteTabType.VersionControlServer | ObjectPaletteTabType.VersionControlSchema;
			else
				return ObjectPaletteTabType.VersionControlSchema;
		}

		/// <summary>
		/// The focus handler is detached while building and then called once at the end, so actions
		/// are rendered for the final focus only. In treeview mode the caller's node becomes the
		/// server or schema parent; otherwise both parents are appended when a repository manager
		/// exists for the connection's type trl, and a single "No version control" node is added
		/// when none does.
		/// </summary>
		public void CreateNodes(TreeListNode parentNode,ObjectPaletteTabType type,BrowserSettings.LeftPaneType paneType,string schema) {
			treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
			if (paneType == BrowserSettings.LeftPaneType.Treeview) {
				NotificationManager.RemoveSubscriber(this);
				switch (type) {
					case ObjectPaletteTabType.VersionControlServer:
						serverParentNode = parentNode;
						UpdateNode(serverParentNode, ServerParentLocation);
						break;
					default:
						schemaParentNode = parentNode;
						UpdateNode(schemaParentNode, SchemaParentLocation);
						break;
				}
				NotificationManager.AddSubscriber(this);
			} else if (objectPalette != null && objectPalette.Connection != null) {
				RepositoryManager manager = RepositoryManager.GetManager(objectPalette.Connection.TypeTrl, true);
				if (manager != null) {
					AttachServerNode(treeList, parentNode);
					AttachSchemaNode(treeList, parentNode);
					treeList.OptionsView.ShowRoot = true;
				} else {
					TreeListNode node = treeList.AppendNode(new object[] { Global.GetString(typeof(SqlPaletteTab), "No version control") }, -1, 330, 330, -1);
					if (objectPalette != null && objectPalette.Connection != null)
						node.Tag = objectPalette.Connection.TypeTrl;
				}
			}
			treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
			treeList_FocusedNodeChanged(null, null);
		}

		/// <summary>
		/// Allows a copy only when exactly one trl is dragged, it passes CheckNotRoot, and the
		/// hovered node's trl has a parent that DecodeParent can resolve.
		/// </summary>
		void treeList_DragOver(object sender, DragEventArgs e) {
			if (e.Data.GetData("x-application/toad-trl-list") is ITrlList trlList && trlList.GetTrls().Count == 1) {
				foreach (ITrl trl in trlList.GetTrls()) {
					if (SqlScriptActions.CheckNotRoot(trl)) {
						TreeListNode node = treeList.CalcHitInfo(treeList.PointToClient(new Point(e.X, e.Y))).Node;
						if (node != null) {
							ITrl targetTrl = node.Tag as ITrl;
							if (targetTrl != null && SqlScriptActions.DecodeParent(targetTrl) != null) {
								// Walks from the hovered node up to the top; if any node on the
								// way is the dragged item, the drop is refused. For example,
								// dragging folder A over A/B finds A while climbing, which blocks
								// moving a folder into its own subtree.
								do {
									ITrl t = node.Tag as ITrl;
									if (t != null && t.Location == trl.Location) {
										e.Effect = DragDropEffects.None;
										return;
									}
									node = node.ParentNode;
								} while (node != null);
								e.Effect = DragDropEffects.Copy;
								return;
							}
						}
					}
				}
			}
			e.Effect = DragDropEffects.None;
		}

		/// <summary>
		/// Repeats the DragOver checks, then renames the item to the target's decoded parent
		/// location plus the item's name. A parent of ".../X/" and an item named "s.sql" give
		/// ".../X/s.sql"; folders get a trailing slash added.
		/// </summary>
		void treeList_DragDrop(object sender, DragEventArgs e) {
			if (e.Data.GetData("x-application/toad-trl-list") is ITrlList trlList && trlList.GetTrls().Count == 1) {
				foreach (ITrl trl in trlList.GetTrls()) {
					if (SqlScriptActions.CheckNotRoot(trl)) {
						TreeListNode node = treeList.CalcHitInfo(treeList.PointToClient(new Point(e.X, e.Y))).Node;
						if (node != null) {
							ITrl targetTrl = node.Tag as ITrl;
							if (targetTrl != null) {
								string parentLoc = SqlScriptActions.DecodeParent(targetTrl);
								if (parentLoc != null) {
									do {
										ITrl t = node.Tag as ITrl;
										if (t != null && t.Location == trl.Location) {
											return;
										}
										node = node.ParentNode;
									} while (node != null);
									string newLoc = parentLoc + trl.Name;
									if (trl is SqlScriptFolderTrl) {
										SqlScriptActions.RenameItem(trl, new SqlScriptFolderTrl(newLoc + "/",
											trl.Connection));
									} else {
										SqlScriptActions.RenameItem(trl, new SqlScriptTrl(newLoc, trl.Connection));
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Acts only while the palette's current type is "SQL". Palette actions are cleared, then
		/// re-rendered for the focused trl. A focused node without a trl leaves the actions cleared
		/// and focusLocation null.
		/// </summary>
		private void treeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e) {
			if (objectPalette == null || treeList == null) return;
			if (objectPalette.CurrentType == "SQL" && treeList.FocusedNode != null) {
				TrlActions.RemoveActions(objectPalette.PopupMenu, null);
				ITrl trl = treeList.FocusedNode.Tag as ITrl;
				if (trl != null) {
					TrlActions.RenderTrls(this, objectPalette.PopupMenu, objectPalette.Toolbar, new ITrl[] { trl });
					focusLocation = trl.Location;
					return;
				}
				focusLocation = null;
			}
		}

		/// <summary>
		/// Detaches the node from its parent, or from the root collection when it is top-level; a
		/// node in neither place is ignored.
		/// </summary>
		private void RemoveNode(TreeListNode node) {
			if (node != null) {
				if (node.ParentNode != null)
					node.ParentNode.Nodes.Remove(node);
				else if (treeList != null && treeList.Nodes.IndexOf(node) >= 0)
					treeList.Nodes.Remove(node);
			}
		}

		/// <summary>
		/// Only folder nodes are tracked; the dictionary's keys act as a set of expanded locations
		/// and the values are unused.
		/// </summary>
		private void treeList_BeforeCollapse(object sender, DevExpress.XtraTreeList.BeforeCollapseEventArgs e) {
			if (e.Node != null && e.Node.Tag is SqlScriptFolderTrl)
				expandedLocations.Remove(((ITrl) e.Node.Tag).Location);
		}

		private void treeList_BeforeExpand(object sender, DevExpress.XtraTreeList.BeforeExpandEventArgs e) {
			if (e.Node != null && e.Node.Tag is SqlScriptFolderTrl)
				expandedLocations[((ITrl) e.Node.Tag).Location] = null;
		}

		/// <summary>
		/// ServerParentLocation is read only after serverParentNode is assigned, because the getter
		/// returns null while the node is null. The node is re-expanded if its location was
		/// recorded as expanded.
		/// </summary>
		private void AttachServerNode(ToadTreeList treeList, TreeListNode parentNode) {
			NotificationManager.RemoveSubscriber(this);
			serverParentNode = treeList.AppendNode(new object[] { Global.GetString(GetType(), "Server Scripts"), 1 }, parentNode);
			serverParentNode.ImageIndex = serverParentNode.SelectImageIndex = 36;
			serverParentNode.Tag = new SqlScriptFolderTrl(ServerParentLocation, objectPalette.Connection);
			UpdateNode(serverParentNode, ServerParentLocation);
			if (expandedLocations.ContainsKey(ServerParentLocation))
				serverParentNode.Expanded = true;
			NotificationManager.AddSubscriber(this);
		}

		/// <summary>
		/// SchemaParentLocation can be null when there is no current schema, so it is checked
		/// before ContainsKey, which would throw on a null key.
		/// </summary>
		private void AttachSchemaNode(ToadTreeList treeList, TreeListNode parentNode) {
			NotificationManager.RemoveSubscriber(this);
			schemaParentNode = treeList.AppendNode(new object[] { Global.GetString(GetType(), "Scripts"), 2 }, parentNode);
			schemaParentNode.ImageIndex = schemaParentNode.SelectImageIndex = 36;
			schemaParentNode.Tag = new SqlScriptFolderTrl(SchemaParentLocation, objectPalette.Connection);
			UpdateNode(schemaParentNode, SchemaParentLocation);
			if (SchemaParentLocation != null && expandedLocations.ContainsKey(SchemaParentLocation))
				schemaParentNode.Expanded = true;
			NotificationManager.AddSubscriber(this);
		}

		/// <summary>
		/// Locks on the tree list and wraps the rebuild in BeginUpdate/EndUpdate so the tree
		/// repaints once. TreeList is checked again because the node can be detached meanwhile.
		/// Updated is then raised with the Schema type and the current schema.
		/// </summary>
		private void UpdateSchemaNode() {
			if (schemaParentNode != null && schemaParentNode.TreeList != null) {
				lock (schemaParentNode.TreeList) {
					if (schemaParentNode.TreeList != null)
						schemaParentNode.TreeList.BeginUpdate();
					try {
						UpdateNode(schemaParentNode, SchemaParentLocation);
					} finally {
						if (schemaParentNode.TreeList != null)
							schemaParentNode.TreeList.EndUpdate();
					}
					if (updatedHandler != null)
						updatedHandler(this, new PaletteTabUpdateEventArgs(ObjectPaletteTabType.Schema, objectPalette.CurrentSchema));
				}
			}
		}

		/// <summary>
		/// Same as UpdateSchemaNode for the server node; Updated is raised with the Server type and
		/// a null schema.
		/// </summary>
		private void UpdateServerNode() {
			if (serverParentNode != null && serverParentNode.TreeList != null) {
				lock (serverParentNode.TreeList) {
					if (serverParentNode.TreeList != null)
						serverParentNode.TreeList.BeginUpdate();
					try {
						UpdateNode(serverParentNode, ServerParentLocation);
					} finally {
						if (serverParentNode.TreeList != null)
							serverParentNode.TreeList.EndUpdate();
					}
					if (updatedHandler != null)
						updatedHandler(this, new PaletteTabUpdateEventArgs(ObjectPaletteTabType.Server, null));
				}
			}
		}

		/// <summary>
		/// Matches by location prefix and checks the server location first. A rebuild is queued
		/// only when none is pending, so a burst of notifications collapses into one rebuild.
		/// Locations under neither parent are ignored.
		/// </summary>
		private void UpdateLocation(ITrl trl) {
			if (ServerParentLocation != null && trl.Location.StartsWith(ServerParentLocation)) {
				if (serverInvoke == null || serverInvoke.IsCompleted)
					serverInvoke = Global.BeginInvoke(new ThreadStart(this.UpdateServerNode));
			} else if (SchemaParentLocation != null && trl.Location.StartsWith(SchemaParentLocation)) {
				if (schemaInvoke == null || schemaInvoke.IsCompleted)
					schemaInvoke = Global.BeginInvoke(new ThreadStart(this.UpdateSchemaNode));
			}
		}

		/// <summary>
		/// Skips a null root, a root no longer attached to the tree, and a disposed tree.
		/// </summary>
		private void UpdateNode(TreeListNode root, string parentLocation) {
			if (root == null || (root.ParentNode == null && treeList.Nodes.IndexOf(root) < 0) || treeList.IsDisposed)
				return;
			// Expand and focus handlers are off during the rebuild, so clearing focus and children
			// leaves expandedLocations and focusLocation untouched.
			treeList.BeforeExpand -= treeList_BeforeExpand;
			treeList.FocusedNodeChanged -= treeList_FocusedNodeChanged;
			root.TreeList.FocusedNode = null;
			root.Nodes.Clear();
			ITrl trl = TrlScheme.CreateTrl(parentLocation);
			// A VersionControlException leaves the node empty instead of propagating.
			try {
				RepositoryManager manager = RepositoryManager.GetManager(trl, true);
				if (manager != null)
					UpdateChangeHistoryNodes(root, manager.GetHandledObjects(trl), parentLocation);
			} catch (Quest.VersionControl.Common.VersionControlException) {
			}
			treeList.BeforeExpand += treeList_BeforeExpand;
			treeList.FocusedNodeChanged += treeList_FocusedNodeChanged;
			// Renders actions for whatever node the rebuild refocused.
			treeList_FocusedNodeChanged(null, null);
		}

		/// <summary>
		/// Sorting by location places each folder right before its contents, e.g. ".../A/",
		/// ".../A/x", ".../B". Two objects with the same location make SortedDictionary.Add throw.
		/// Deleted objects are skipped.
		/// </summary>
		private void UpdateChangeHistoryNodes(TreeListNode root, List<IDatabaseObject> list, string parentLocation) {
			TreeListNode lastParent = null;
			string lastLocation = null;
			SortedDictionary<ITrl, IDatabaseObject> sortedObjects = new SortedDictionary<ITrl, IDatabaseObject>(new TrlComparer());

			foreach (IDatabaseObject dbo in list)
				sortedObjects.Add(dbo.Trl, dbo);
			foreach (KeyValuePair<ITrl, IDatabaseObject> sortedObject in sortedObjects) {
				if (!sortedObject.Value.Deleted) {
					ITrl trl = sortedObject.Key;
					string location = trl.Location;
					// lastParent is the node added last. Trace: A goes under root. "x" starts with
					// ".../A/", so it nests under A. ".../B" does not start with ".../A/x/";
					// climbing reaches A, which does not match and sits under root, so B is added
					// under root.
					if (lastParent != null) {
						string current = lastLocation;
						if (!current.EndsWith("/"))
							current += "/";
						if (location.StartsWith(current)) {
							lastParent = AddNode(lastParent, trl);
						} else {
							while (lastParent.ParentNode != root) {
								lastParent = lastParent.ParentNode;
								if (location.StartsWith(((ITrl) lastParent.Tag).Location)) {
									lastParent = AddNode(lastParent, trl);
									break;
								}
							}
							if (lastParent.ParentNode == root)
								lastParent = AddNode(root, trl);
						}
					} else {
						lastParent = AddNode(root, trl);
					}
					// Restores focus to the node whose location was focused before the rebuild.
					if (location == focusLocation && !root.TreeList.IsDisposed)
						root.TreeList.FocusedNode = lastParent;
					lastLocation = location;
				}
			}
		}

		private static TreeListNode AddNode(TreeListNode parent, ITrl trl) {
			// The second column gets the parent's current child count, which is the new node's
			// position.
			TreeListNode node = parent.TreeList.AppendNode(new object[] { trl.Name, parent != null ? parent.Nodes.Count : 0 }, parent);
			if (trl is ITrlImages trlImages) {
				int changeHistoryImageIndex = RepositoryManager.GetStatusModifier(trl);
				int normalImageIndex = trlImages.ImageIndex;
				int selectedImageIndex = trlImages.SelectedImageIndex;
				int stateImageIndex = trlImages.StateImageIndex;

				// A status modifier other than -1 is combined into each normal, selected or state
				// image that is not -1; -1 means no image.
				if (changeHistoryImageIndex != -1) {
					if (trlImages.ImageIndex != -1)
						normalImageIndex = CompositeImageManager.CompositeImageIndex(
							changeHistoryImageIndex,
							trlImages.ImageIndex
						);
					if (trlImages.SelectedImageIndex != -1)
						selectedImageIndex = CompositeImageManager.CompositeImageIndex(
							changeHistoryImageIndex,
							selectedImageIndex
						);
					if (stateImageIndex != -1)
						stateImageIndex = CompositeImageManager.CompositeImageIndex(
							changeHistoryImageIndex,
							stateImageIndex
						);
				}

				node.ImageIndex = normalImageIndex;
				node.SelectImageIndex = selectedImageIndex;
				node.StateImageIndex = stateImageIndex;

			} else
				node.ImageIndex = node.SelectImageIndex = -1;
			node.Tag = trl;
			// Folder nodes always show an expand button.
			if (trl is SqlScriptFolderTrl)
				node.HasChildren = true;
			return node;
		}

		#region Notification Events

		/// <summary>
		/// Orders trls by a culture-sensitive comparison of their Location strings.
		/// </summary>
		private sealed class TrlComparer : IComparer<ITrl> {
			#region IComparer<ITrl> Members
			public int Compare(ITrl x, ITrl y) {
				return x.Location.CompareTo(y.Location);
			}
			#endregion
		}

		#endregion

		#region IObjectPaletteTab Members
		/// <summary>
		/// Backed by updatedHandler so that Dispose can drop every subscriber at once.
		/// </summary>
		public event PaletteTabUpdateEventHandler Updated {
			add { updatedHandler += value; }
			remove { updatedHandler -= value; }
		}

		public int GetImageIndex(ObjectPaletteTabType type) {
			return 290;
		}
		#endregion

		#region IDBObjectEventSink Members

		/// <summary>
		/// The drop, create and alter notifications all route to UpdateLocation, which rebuilds the
		/// affected parent node.
		/// </summary>
		public void DBObjectDropNotification(object sender,Notification.DBObjectEventArgs args) {
			UpdateLocation(args.Trl);
		}

		public void DBObjectCreateNotification(object sender,Notification.DBObjectEventArgs args) {
			UpdateLocation(args.Trl);
		}

		public void DBObjectAlterNotification(object sender,Notification.DBObjectEventArgs args) {
			UpdateLocation(args.Trl);
		}

		/// <summary>
		/// Returns each known parent location without its trailing slash, schema first and then
		/// server; null locations are left out.
		/// </summary>
		public object[] GetListenPaths() {
			List<string> paths = new List<string>();
			string location = SchemaParentLocation;
			if (location != null)
				paths.Add(location.Substring(0,location.Length - 1));
			location = ServerParentLocation;
			if (location != null)
				paths.Add(location.Substring(0,location.Length - 1));
			return paths.ToArray();
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Detaches the tree handlers, the repository subscription and the notification subscription.
		/// </summary>
		public void Dispose() {
			// Removing a new delegate instance works because delegates compare equal when they
			// have the same target and method.
			if (treeList != null) {
				treeList.BeforeExpand -= new DevExpress.XtraTreeList.BeforeExpandEventHandler(treeList_BeforeExpand);
				treeList.BeforeCollapse -= new DevExpress.XtraTreeList.BeforeCollapseEventHandler(treeList_BeforeCollapse);
				treeList.FocusedNodeChanged -= new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(treeList_FocusedNodeChanged);
				treeList.DragDrop -= new DragEventHandler(treeList_DragDrop);
				treeList.DragOver -= new DragEventHandler(treeList_DragOver);
			}
			RepositoryManager.RepositoryUpdated -= new EventHandler(RepositoryUpdated);
			NotificationManager.RemoveSubscriber(this);
			updatedHandler = null;
		}
		#endregion
		#region ITrlHelpTopic Members

		public string HelpTopic {
			get { return "Version_Control\\Manage_Version_Control_for_Scripts.htm"; }
		}

		public string HelpFile {
			get { return "toad.chm"; }
		}

		#endregion
	}
}
