/*
 * Keeps the single tree of saved connection settings: one top-level group per provider, with
 * nested groups and host nodes that each hold a ConnectMediator. It also tracks the open
 * Connection objects and which one is current. Edits to the tree go through Move, Remove, AddHost
 * and the Signal methods, which raise NotificationManager events and then save the whole tree
 * through ConnectionHierarchyStorage. The finders match mediators either by reference (Find,
 * FindHost) or through the mediator's IsEqual and IsSimilar. A background thread, started when the
 * first ServiceStatusEvent handler is attached, checks each host's service status on worker
 * threads and posts the results to the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Quest.Toad.Cache;
using Quest.Toad.Db;
using BackgroundConnector = Quest.Toad.Db.Provider.BackgroundConnector;
using ConnectionCreatedArgs = Quest.Toad.Db.Provider.ConnectionCreatedArgs;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.DocumentGroup;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Plugin;
using Quest.Toad.QueryBuilder;
using Quest.Toad.ServiceManager;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Grouping;
using Quest.Toad.Util;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.ConnectionManager {
	public sealed class ConnectionHierarchy: ISettingsEventSink {

		/// <summary>
		/// Once more than this many service checks are recorded in serviceThreads, CheckServices
		/// stops queueing new ones and waits, so at most six checks can be in flight at one time.
		/// </summary>
		private const int maxServicePolls = 5;

		/// <summary>
		/// Predicate used by FindAll and FindOne: it gets each host node's mediator plus the
		/// caller's input and returns true for a match.
		/// </summary>
		public delegate bool FindNodeDelegate<T>(ConnectMediator mediator, T input);

		/// <summary>
		/// Guards only the lazy creation of the singleton in Instance.
		/// </summary>
		private static object instanceLock = new object();
		private static ConnectionHierarchy instance;
		private ConnectionCollection connections = new ConnectionCollection();
		private ConnGroupNode rootNode;
		private Connection currentConnection;
		/// <summary>
		/// Background connectors still running from StartAutoConnections; set to null once the last
		/// one reports Done.
		/// </summary>
		private List<BackgroundConnector> startupConnectors;
		/// <summary>
		/// Numbered error lines collected during auto-connect, shown together in one dialog when
		/// the last connector finishes.
		/// </summary>
		private List<String> startupConnectorErrors;
		/// <summary>
		/// Serves both as the lock and Monitor object for service polling and as the set of
		/// mediators whose check is in flight. The value is the dedicated thread, or null when the
		/// check went to the thread pool.
		/// </summary>
		private Dictionary<ConnectMediator, System.Threading.Thread> serviceThreads = new Dictionary<ConnectMediator, System.Threading.Thread>();
		/// <summary>
		/// The polling loop thread; CheckServices sets it back to null on exit, so the next
		/// SettingsChanged starts a new one.
		/// </summary>
		private System.Threading.Thread serviceThread;
		/// <summary>
		/// Copied from the settings on each SettingsChanged; when false, one pass reports
		/// NotImplemented for every host and the loop ends.
		/// </summary>
		private bool pollServices;

		public enum ServiceStatus { Unknown, Stopped, Paused, Running, NotImplemented, Cloud };

		/// <summary>
		/// Payload for ServiceStatusEvent, pairing a host's mediator with the status found for it.
		/// </summary>
		internal sealed class ServiceStatusArgs {
			internal readonly ConnectMediator ConnectionOptions;
			internal readonly ServiceStatus ServiceStatus;

			internal ServiceStatusArgs(ConnectMediator connectionOptions, ServiceStatus serviceStatus) {
				this.ConnectionOptions = connectionOptions;
				this.ServiceStatus = serviceStatus;
			}
		}

		/// <summary>
		/// Passes the mediator and the polling flag, as it stood when the check was queued, to
		/// CheckService.
		/// </summary>
		private sealed class CheckServiceArgument {
			public readonly ConnectMediator Mediator;
			public readonly bool PollService;

			public CheckServiceArgument(ConnectMediator mediator, bool pollService) {
				Mediator = mediator;
				PollService = pollService;
			}
		}

		internal delegate void ServiceStatusHandler(object sender, ServiceStatusArgs args);
		private ServiceStatusHandler serviceStatusEvent;

		/// <summary>
		/// Builds the singleton: the provider groups are created first so that Load can place saved
		/// hosts under them. It then subscribes to settings notifications and to service updates,
		/// which wake the polling thread.
		/// </summary>
		private ConnectionHierarchy() {
			rootNode = new ConnGroupNode("root");
			RootNodeInitialization(rootNode);
			ConnectionHierarchyStorage.Instance.Load(this, false);
			NotificationManager.AddSubscriber(this);
			ServiceManager.ServiceManager.Instance.ServicesUpdated += Instance_ServicesUpdated;
		}

		/// <summary>
		/// Builds a separate hierarchy from the given file; unlike the singleton it does not
		/// subscribe to notifications or service updates.
		/// </summary>
		public ConnectionHierarchy(string file) {
			rootNode = new ConnGroupNode("root");
			RootNodeInitialization(rootNode);
			ConnectionHierarchyStorage.Instance.Load(this, file, false, true);
		}

		/// <summary>
		/// Adds one top-level group for each provider returned by Provider.GetProviders, in that
		/// order.
		/// </summary>
		private static void RootNodeInitialization(ConnGroupNode node) {
			List<Facility> providers = new List<Facility>(Provider.GetProviders());
			Provider provider;
			foreach (Facility facility in providers) {
				provider = Provider.Instance(facility);
				node.AddGroup(provider);
			}
		}

		public static bool Initialized {
			get { return instance != null; }
		}

		/// <summary>
		/// Double-checked creation: the unlocked test avoids taking the lock once the instance
		/// exists, and the second test under the lock stops two threads from both constructing one.
		/// </summary>
		public static ConnectionHierarchy Instance {
			get {
				if (instance != null)
					return instance;
				Lock.Acquire(instanceLock);
				try {
					if (instance == null)
						instance = new ConnectionHierarchy();
					return instance;
				}
				finally {
					Lock.Release(instanceLock);
				}
			}
		}

		/// <summary>
		/// Resets the connector and error lists before walking the tree, so IsAutoConnection and
		/// HasAutoConnections see only this run.
		/// </summary>
		internal void StartAutoConnections() {
			startupConnectors = new List<BackgroundConnector>();
			startupConnectorErrors = new List<string>();
			StartAutoConnections(this.Root);
		}

		/// <summary>
		/// Walks groups recursively and starts a background connect for each host marked
		/// AutoConnect. A connect that throws at once is recorded as a numbered error instead of
		/// stopping the walk.
		/// </summary>
		private void StartAutoConnections(ConnGroupNode parentNode) {
			foreach(Node node in parentNode) {
				if (node.IsGroup) {
					StartAutoConnections(node as ConnGroupNode);
					continue;
				}
				if (!node.ConnectOptions.AutoConnect) continue; 
				try {
					if (node.ConnectOptions.ProviderType.Equals("Teradata", StringComparison.InvariantCulture) &&
						!node.ConnectOptions.CanAutoConnect) {
							return;
					}
					BackgroundConnector startupConnector = Provider.BackgroundConnect(node.ConnectOptions);
					startupConnector.Done += startupConnector_Done;
					startupConnectors.Add(startupConnector);
				}
				catch (Exception ex) {
					startupConnectorErrors.Add(string.Format("({0})  {1} : {2}", startupConnectorErrors.Count + 1, node.ConnectOptions.Name, ex.Message));
				}
			}
		}

		/// <summary>
		/// Runs as each auto-connector finishes. A failure is recorded and the args are flagged
		/// Handled. When the list becomes empty, the collected errors are shown in a single warning
		/// dialog, for example "(1)  name : message", and both lists are set to null.
		/// </summary>
		private void startupConnector_Done(object sender, ConnectionCreatedArgs e) {
			BackgroundConnector currentConnector = sender as BackgroundConnector;
			if (e.Exception != null) {
				startupConnectorErrors.Add(string.Format("({0})  {1} : {2}", startupConnectorErrors.Count + 1, currentConnector.Mediator.Name, e.Exception.Message));
				e.Handled = true;
			}
			startupConnectors.Remove(currentConnector);
			if (startupConnectors.Count == 0) {
				if (startupConnectorErrors.Count > 0) {
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					foreach(string error in startupConnectorErrors) {
						sb.Append(error + "\r\n");
					}
					ConfirmationForm.Show(Confirmations.AutoConnectFailed, ConfirmationButtons.OK,
						System.Drawing.SystemIcons.Warning, Global.GetString(this.GetType(), "Toad"), Global.GetString(this.GetType(), "The following \"Auto-Connections\" failed:"), null, sb.ToString());					
				}
				startupConnectorErrors.Clear();
				startupConnectorErrors = null;
				startupConnectors = null;
			}
		}

		/// <summary>
		/// True only while startup connectors are still pending and one of them owns this exact
		/// Connection instance.
		/// </summary>
		internal bool IsAutoConnection(Connection connection) {
			if (startupConnectors != null) {
				foreach (BackgroundConnector bgc in startupConnectors) {
					if (connection == bgc.Connection) {
						return true;
					}
				}
			}
			return false;
		}

		internal bool HasAutoConnections() {
			return (startupConnectors != null && startupConnectors.Count > 0);
		}

		public ConnectionCollection Connections {
			get { return connections;  }
		}

		/// <summary>
		/// The setter raises ConnectionChanged only when the value actually changes, so setting the
		/// same connection again does nothing.
		/// </summary>
		public Connection CurrentConnection {
			get { return currentConnection; }
			set {
				if (currentConnection != value) {
					currentConnection = value;
					NotificationManager.ConnectionChanged(this, currentConnection);
				}
			}
		}

		/// <summary>
		/// Returns null when the name is valid, otherwise a localized message. It applies the host
		/// name rules, then rejects a backslash, then rejects a sibling group with the same name.
		/// The comparison is case-sensitive under the current culture, and it skips
		/// inplaceContextNode so a group being renamed does not clash with itself.
		/// </summary>
		internal string ValidateGroupName(string name, ConnGroupNode parentGroupNode, ConnGroupNode inplaceContextNode) {
			string result = ValidateHostName(name);
			if (result != null)
				return result;
			if (name.IndexOf("\\") != -1)
				return Global.GetString(this.GetType(), "Cannot use \"{0}\" in a group name.", "\\");
			foreach (Node node in parentGroupNode) {
				if (node != inplaceContextNode && node.IsGroup && node.Name.Equals(name, StringComparison.CurrentCulture))
					return Global.GetString(this.GetType(), "Group \"{0}\" already exists under this group.", name);
			}
			return null;
		}

		/// <summary>
		/// Null, empty or whitespace-only names are blank; a name of 250 characters passes and one
		/// of 251 fails.
		/// </summary>
		internal string ValidateHostName(string name) {
			if (name == null || name.Trim().Length == 0)
				return Global.GetString(this.GetType(), "Name cannot be blank.");
			if (name.Length > 250)
				return Global.GetString(this.GetType(), "Name must be less than or equal to 250 characters.");
			return null;
		}

		/// <summary>
		/// Looks only at the root's direct children and matches the exact runtime type of their
		/// ConnectOptions. It returns null when nothing matches or when the match is not a group.
		/// </summary>
		public ConnGroupNode FindGroup(Type mediatorType) {
			foreach (Node node in this.Root) {
				if (mediatorType == node.ConnectOptions.GetType())
					return node as ConnGroupNode;
			}
			return null;
		}

		/// <summary>
		/// Searches the whole tree and returns every matching host node; an empty collection means
		/// no match.
		/// </summary>
		public NodeCollection FindAll<T>(T input, FindNodeDelegate<T> del) {
			return FindHost<T>(Root, input, del, /*onlyOne*/ false);
		}

		/// <summary>
		/// Runs the search in single-result mode and returns its first node, or null.
		/// </summary>
		public Node FindOne<T>(T input, FindNodeDelegate<T> del) {
			foreach (Node node in FindHost<T>(Root, input, del, true)) {
				return node;
			}
			return null;
		}

		/// <summary>
		/// Matches the exact mediator type, so hosts whose mediator is a further subclass of
		/// mediatorType are not included.
		/// </summary>
		public NodeCollection FindAll(Type mediatorType) {
			if (mediatorType == null)
				throw new ArgumentNullException("mediatorType");
			if (!mediatorType.IsSubclassOf(typeof(ConnectMediator)))
				throw new ArgumentException("Must be a descendent type of ConnectMediator", "mediatorType");

			return FindHost<Type>(Root, mediatorType, (ConnectMediator mediator, Type input) => { return mediator.GetType() == input; }, false);
		}
		//
		// Used to remove duplicates when iterating databases
		//
		public void PruneAllDuplicates() {
			PruneDuplicates(this.rootNode);
		}

		/// <summary>
		/// Finds the host node by reference to the mediator; if none is found nothing is raised or
		/// saved.
		/// </summary>
		public void SignalModified(ConnectMediator mediator) {
			Node node = Find(mediator);
			if (node != null) {
				ConnectHierarchyEventArgs args = new ConnectHierarchyEventArgs(node, HierarchyNodeAction.Modified);
				NotificationManager.ConnectionModified(this, args);
				ConnectionHierarchyStorage.Instance.Save(this);
			}
		}

		public void SignalModified(Node node) {
			if (node != null) {
				ConnectHierarchyEventArgs args = new ConnectHierarchyEventArgs(node, HierarchyNodeAction.Modified);
				NotificationManager.ConnectionModified(this, args);
				ConnectionHierarchyStorage.Instance.Save(this);
			}
		}

		/// <summary>
		/// Unlike the SignalModified overloads, this only raises the notification and does not save
		/// the tree.
		/// </summary>
		public void SignalAdded(Node node) {
			if (node != null) {
				ConnectHierarchyEventArgs args = new ConnectHierarchyEventArgs(node, HierarchyNodeAction.Added);
				NotificationManager.ConnectionModified(this, args);
			}
		}

		/// <summary>
		/// Closes the open connection first and returns null if it won't close. The new settings
		/// are copied into the existing mediator object rather than replacing it, so the tree node,
		/// which is found by reference, keeps pointing at the updated settings. It then starts a
		/// background connect with them.
		/// </summary>
		public BackgroundConnector Modify(Connection connection, ConnectMediator newMediator) {
			ConnectMediator mediator = connection.ConnectOptions;
			if (!EnsureConnectionClosed(connection)) {
				return null;
			}
			mediator.Copy(newMediator);
			return Provider.BackgroundConnect(mediator);
		}

		/// <summary>
		/// A move is refused when a node is missing, the target is the root, source and target are
		/// the same node or belong to different providers, or a group would land on a host. It is
		/// also refused for a default effect on a target without a group path, a Below move onto
		/// the current parent, a group moved into its own subtree (target path starting with the
		/// source's full path), and either node lying inside a host's branch.
		/// </summary>
		public static bool IsMoveLegal(Node source, Node target, MoveEffect effect) {
			if (source == null || target == null) return false;
			if (target.Parent == null) return false;
			if (source == target) return false;
			if (source.ConnectOptions.ProviderType != target.ConnectOptions.ProviderType) return false;

			if (source.IsGroup && !target.IsGroup) return false;

			if (effect == default(MoveEffect) && target.GroupPath == null) return false;
			if (effect == MoveEffect.Below && source.Parent == target) return false;

			if (source.IsGroup && target.GroupPathFull.StartsWith(source.GroupPathFull)) return false;
			ConnListNode sourceConnListNode = source as ConnListNode;
			if (sourceConnListNode != null && sourceConnListNode.IsInBranchOfConnNode()) return false;
			ConnListNode targetConnListNode = target as ConnListNode;
			if (targetConnListNode != null && targetConnListNode.IsInBranchOfConnNode()) return false;

			return true;
		}

		/// <summary>
		/// Below on a group appends the source as that group's child; any other case inserts it
		/// into the target's parent at the target's current index. Listeners get
		/// ConnectionBeforeMove before the change and ConnectionAfterMove after it, and then the
		/// tree is saved.
		/// </summary>
		public bool Move(Node source, Node target, MoveEffect effect) {
			if (!IsMoveLegal(source, target, effect)) {
				return false;
			}

			ConnectionMoveEventArgs args = new ConnectionMoveEventArgs(source, target, effect);
			NotificationManager.ConnectionBeforeMove(this, args);

			if (target.IsGroup && effect == MoveEffect.Below) {
				target.Add(source);
			}
			else {
				int targetIndex = ((ConnGroupNode)target.Parent).IndexOf(target);
				target.Parent.Insert(source, targetIndex);
			}

			NotificationManager.ConnectionAfterMove(this, args);

			ConnectionHierarchyStorage.Instance.Save(this);
			return true;
		}

		public ConnectMediator Find(ConnectMediator mediator, bool ignorePath) {
			return FindExistingConnection(rootNode, mediator, ignorePath);
		}

		public ConnectMediator FindSimilarMediator(ConnectMediator mediator) {
			return FindSimilarMediator(rootNode, mediator);
		}

		/// <summary>
		/// Descends into the first group that holds a similar mediator anywhere below it and
		/// returns that group's result; later groups are not searched.
		/// </summary>
		private ConnectMediator FindSimilarMediator(ConnGroupNode parent, ConnectMediator mediator) {
			foreach (Node node in parent) {
				if (node.IsGroup) {
					if (!IsSimilar((ConnGroupNode) node, mediator)) {
						continue;
					}
					return FindSimilarMediator((ConnGroupNode) node, mediator);
				}
				if (mediator.IsSimilar(node.ConnectOptions)) {
					return node.ConnectOptions;
				}
			}
			return null;
		}

		public bool FindSimilar(ConnectMediator mediator) {
			return IsSimilar(rootNode, mediator);
		}

		/// <summary>
		/// True when any host anywhere below parent has a mediator that the given one reports as
		/// similar.
		/// </summary>
		private bool IsSimilar(ConnGroupNode parent, ConnectMediator mediator) {
			foreach (Node node in parent) {
				if (node.IsGroup) {
					if (!IsSimilar((ConnGroupNode) node, mediator)) {
						continue;
					}
					return true;
				}
				if (mediator.IsSimilar(node.ConnectOptions)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when any non-group node exists below startNode, at any depth; null starts from the
		/// root. A root whose groups are all empty gives false.
		/// </summary>
		internal bool HasHostNode(Node startNode) {
			bool doesHaveAHostNode = false;
			if (startNode == null)
				startNode = rootNode;
			for (int index = 0, len = startNode.ChildCount; index < len; ++index) {
				Node node = startNode.Child(index);
				if (node.IsGroup) {
					if (!HasHostNode(node)) {
						continue;
					}
					doesHaveAHostNode = true;
					break;
				}

				doesHaveAHostNode = true;
				break;
			}
			return doesHaveAHostNode;
		}

		/// <summary>
		/// Each node is removed through Remove(Node), so nodes whose connection won't close stay in
		/// the tree.
		/// </summary>
		public void Remove(NodeCollection nodes) {
			if (nodes != null) {
				nodes.Prune();
				foreach (Node node in nodes) {
					Remove(node);	
				}
			}
		}

		/// <summary>
		/// Writes only the root, its direct groups and their direct children; deeper levels are not
		/// included. Each child of the root is cast to ConnGroupNode by the foreach.
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder sb = new System.Text.StringBuilder(rootNode.ToString());
			foreach (ConnGroupNode connectionViewNode in rootNode) {
				sb.Append("\t");
				sb.Append(connectionViewNode.ToString());
				foreach (Node node in connectionViewNode) {
					sb.Append("\t\t");
					sb.Append(node.ToString());
				}
			}
			return sb.ToString();
		}

		/// <summary>
		/// Matches the node's mediator by reference against the singleton's open connections; null
		/// when the node has none or no connection uses it.
		/// </summary>
		public static Connection FindConnection(Node node) {
			if (node != null && node.ConnectOptions != null) {
				foreach (Connection connection in ConnectionHierarchy.Instance.Connections) {
					if (connection.ConnectOptions == node.ConnectOptions) {
						return connection;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Unlike FindConnection, this matches through IsEqual with the path ignored, looks in
		/// Global.Connections, and accepts only connections that are currently connected.
		/// </summary>
		public static Connection FindFirstConnection(ConnectMediator mediator) {
			if (mediator != null) {
				foreach (Connection connection in Global.Connections) {
					if (connection.Connected && connection.ConnectOptions.IsEqual(mediator, true)) {
						return connection;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing when document creation is disabled, which RemoveConnection does while it
		/// switches the current connection. Otherwise it opens the browser, editor and query
		/// builder documents chosen in the settings. A new editor is not created when the active
		/// document is an editor that is Recyclable and can handle this connection.
		/// </summary>
		private static void CreateConnectionDocuments(Connection connection) {
			if (Global.MainForm.InvokeRequired && Global.UnitTesting) {
				Global.MainForm.Invoke(new Action<Connection>(CreateConnectionDocuments), connection);
				return;
			}
			if (Global.CreateConnectionDocumentsEnabled) {
				// engineering C J1, ensure new connection docs dialog appears before document is created
				// if this is the first connection
				if (MapValidation.IsAnalystsApp() && !Global.Settings.NewConnDocsDialogShown && !Global.BatchMode) {
					using (NewConnDocsDialog newConnDlg = new NewConnDocsDialog()) {
						newConnDlg.ShowDialog(Global.MainForm);
					}
				}

				// engineering C J1, if analyst and there is an unsaved and unnamed query builder, do not create any new connection documents
				if (!MapValidation.IsAnalystsApp() ||
					(MapValidation.IsAnalystsApp() && !IsQueryBuilderActiveDocument()))
				{
					if (Global.Settings.NewConnectionBrowser) {
						Analyst.AnalystActionManager.OpenDatabaseBrowserDocument(connection);
					}
					if (Global.Settings.NewConnectionEditor) {
						EditorForm editor = Global.MainForm.ActiveDocument as EditorForm;
						if (editor == null || !editor.Recyclable || !editor.CanHandle(connection))
							DocumentForm.CreateDocument(typeof(EditorForm), connection);
					}
					if (Global.Settings.NewConnectionQueryBuilder) {
						DocumentForm.CreateDocument(typeof(QueryBuilder.QueryBuilder), connection);
					}
				}
			}
		}

		// engineering C J1, check whether active document is unsaved query builder
		private static bool IsQueryBuilderActiveDocument() {
			QueryBuilder.QueryBuilder qb = Global.MainForm.ActiveDocument as QueryBuilder.QueryBuilder;
			if (qb != null) {
				return true;
			}
			else {
				return false;
			}
		}

		/// <summary>
		/// Places the host in the group named by the mediator's group path, falling back to its
		/// provider's top-level group when that path is not found.
		/// </summary>
		internal Node AddHost(ConnectMediator connectMediator) {
			ConnGroupNode connList = FindGroup(connectMediator.GroupPath);
			if (connList == null) {
				connList = FindGroup(connectMediator.GetType());
			}
			Node node = AddHost(connList, connectMediator);
			return node;
		}

		/// <summary>
		/// Reuses the existing node when this same mediator instance is already in the list, so
		/// adding twice creates no duplicate. The tree is saved in both cases.
		/// </summary>
		internal Node AddHost(ConnListNode connList, ConnectMediator connectMediator) {
			Node node = FindHost(connList, connectMediator);
			if (node == null) {
				node = new ConnHostNode(connectMediator);
				connList.Add(node);
			}
			ConnectionHierarchyStorage.Instance.Save(this);
			return node;
		}

		internal ConnGroupNode AddGroup(ConnListNode connList, string name, string description) {
			return ConnGroupNode.AddGroup(connList, name, description);
		}

		//
		// Get a collection of groups
		//
		private NodeCollection FindHost<T>(ConnListNode connList, T input, FindNodeDelegate<T> del, bool onlyOne) {
			NodeCollection nodes = new NodeCollection();
			if (connList == null) {
				return nodes;
			}
			foreach (Node node in connList) {
				if (!node.IsGroup && del(node.ConnectOptions, input)) {
					nodes.Add(node);
					if (onlyOne) {
						return nodes;
					}
					continue;
				}
				if (node.ChildCount > 0) {
					if (onlyOne) {
						foreach (Node found in FindHost<T>(node as ConnListNode, input, del, true)) {
							nodes.Add(found);
							return nodes;
						}
						continue;
					}
					nodes.AddRange(FindHost<T>(node as ConnListNode, input, del, false));
				}
			}
			return nodes;
		}

		/// <summary>
		/// Descends only into nodes whose full group path is a prefix of the mediator's group path.
		/// A mediator with a null GroupPath is therefore matched only among the direct children of
		/// connList.
		/// </summary>
		private Node FindHost(ConnListNode connList, ConnectMediator mediator) {
			if (connList == null || mediator == null) {
				return null;
			}

			foreach (Node node in connList) {
				//
				// Exact match. Always find since hosts must be unique pointers
				//
				if (!node.IsGroup && Object.ReferenceEquals(mediator, node.ConnectOptions)) {
					return node;
				}
				if (node.ChildCount > 0) {
					//
					// Only descend into groups whose path is a prefix of the mediator's group path.
					//
					if (mediator.GroupPath != null && mediator.GroupPath.StartsWith(node.GroupPathFull)) {
						Node foundNode = FindHost(node as ConnListNode, mediator);
						if (foundNode != null) {
							return foundNode;
						}
					}
				}
			}
			return null;
		}

		//
		// Used to remove duplicates when iterating databases
		//
		private void PruneDuplicates(Node parentNode) {
			for (int index = parentNode.ChildCount - 1; index >= 0; --index) {
				Node node = parentNode.Child(index);
				if (node.IsGroup) {
					PruneDuplicates(node);
					continue;
				}

				for (int otherIndex = index - 1; otherIndex >= 0; --otherIndex) {
					Node otherNode = parentNode.Child(otherIndex);
					if (otherNode.IsGroup) continue;

					if (node.ConnectOptions.IsEqual(otherNode.ConnectOptions, false)) {
						Remove(otherNode);
						--index;
					}
				}
			}
		}

		/// <summary>
		/// Follows the path segments from the root and returns the deepest group found. For
		/// segments A, B, C where A and B exist but C does not, it returns B; when the first
		/// segment is missing, or the path is empty, it returns null.
		/// </summary>
		internal ConnGroupNode FindGroup(string groupPath) {
			StringCollection path = ConnectMediator.PathToCollection(groupPath);
			ConnGroupNode node = (ConnGroupNode) FindGroup(rootNode, path.GetEnumerator());
			return node;
		}

		private ConnectMediator FindExistingConnection(ConnListNode parent, ConnectMediator mediator, bool ignorePath) {
			foreach (Node node in parent) {
				if (!node.IsGroup && mediator.IsEqual(node.ConnectOptions, ignorePath)) {
					return node.ConnectOptions;
				}
				if (node.ChildCount > 0) {
					ConnectMediator conn = FindExistingConnection(node as ConnListNode, mediator, ignorePath);
					if (conn != null) {
						return conn;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Each recursion consumes one segment from the shared enumerator; a null from the deeper
		/// level means the current node is the last group matched.
		/// </summary>
		private Node FindGroup(Node parentNode, StringEnumerator pathIterator) {
			if (pathIterator.MoveNext()) {
				for (int index = 0; index < parentNode.ChildCount; ++index) {
					Node node = parentNode.Child(index);

					if (node.IsGroup && pathIterator.Current == node.Name) {
						Node resultNode = FindGroup(node, pathIterator);
						if (resultNode == null) {
							return node;
						}
						return resultNode;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A node with children is never removed here; a host is removable when it has no open
		/// connection or that connection agrees to close.
		/// </summary>
		private static bool NodeCanBeRemoved(Node node) {
			if (node.ChildCount > 0) {
				return false;
			}
			Connection conn = ConnectionHierarchy.FindConnection(node);
			return EnsureConnectionClosed(conn);
		}

		/// <summary>
		/// Returns true for a null or disconnected connection. A connected one is disposed only
		/// after Close succeeds; when Close returns false, the caller leaves things in place.
		/// </summary>
		private static bool EnsureConnectionClosed(Connection conn) {
			if (IsConnected(conn)) {
				if (!conn.Close()) {
					return false;
				}
				conn.Dispose();
			}
			return true;
		}

		private static bool IsConnected(Connection conn) {
			return conn != null && conn.Connected;
		}

		/// <summary>
		/// Children are removed first, last to first, so that indexes stay valid. The node itself
		/// goes only if every child went and its connection closed. Listeners get the Removed
		/// notification while the node is still attached, and the tree is saved after each removal.
		/// </summary>
		public bool Remove(Node node) {
			if (node == null || node.Parent == null) {
				return false;
			}
			for(int nodeIterator = node.ChildCount - 1; nodeIterator >= 0; --nodeIterator) {
				Remove(node.Child(nodeIterator));
			}
			if (NodeCanBeRemoved(node)) {
				ConnectHierarchyEventArgs args = new ConnectHierarchyEventArgs(node, HierarchyNodeAction.Removed);
				NotificationManager.ConnectionModified(this, args);
				Node parent = node.Parent;
				parent.Remove(node);
				node = null;
				ConnectionHierarchyStorage.Instance.Save(this);
				return true;
			}
			return false;
		}

		private delegate void AddConnectionHandler(object sender, Connection connection);

		/// <summary>
		/// Runs on the UI thread: the host is added to the tree before ConnectionCreated is raised,
		/// and it becomes current before any documents are opened for it.
		/// </summary>
		private void AddConnectionInternal(object sender, Connection connection) {
			AddHost(connection.ConnectOptions);
			NotificationManager.ConnectionCreated(this, new ConnectionEventArgs(connection));
			CurrentConnection = connection;
			CreateConnectionDocuments(connection);
		}

		/// <summary>
		/// The connection joins the list at once. Tree and document work waits until the main form
		/// exists and is posted with BeginInvoke when called from another thread.
		/// </summary>
		internal void AddConnection(object sender, Connection connection) {
			connections.Add(connection);
			if (Global.MainForm != null && Global.MainForm.Created) {
				if (Global.InvokeRequired) {
					Global.BeginInvoke(new AddConnectionHandler(AddConnectionInternal), sender, connection);
				}
				else {
					AddConnectionInternal(sender, connection);
				}
			}
		}

		/// <summary>
		/// Sorts groups recursively, then reorders this level by the key through Move. Hosts are
		/// placed from index 0 in key order, and groups are placed in key order starting at the
		/// first group's index. Each Move saves the tree. For example, hosts C, A, B end up as A,
		/// B, C.
		/// </summary>
		internal void Sort<TResult>(ConnGroupNode parent, Func<Node, TResult> expression) {
			List<Node> hosts = new List<Node>();
			List<Node> groups = new List<Node>();
			foreach (Node node in parent) {
				if (node.IsGroup) {
					this.Sort(node as ConnGroupNode, expression);
					groups.Add(node);
				}
				else {
					hosts.Add(node);
				}
			}
			IOrderedEnumerable<Node> e = hosts.OrderBy(expression);
			int i = 0;
			foreach (Node node in e) {
				this.Move(node, parent.Child(i++), MoveEffect.Above);
			}
			if (groups.Count > 0) {
				e = groups.OrderBy(expression);
				i = parent.IndexOf(groups.First());
				foreach (Node node in e) {
					this.Move(node, parent.Child(i++), MoveEffect.Above);
				}
			}
		}

		/// <summary>
		/// Asks to cancel running queries and returns false if the user declines. With auto-commit
		/// off and open transactions, Yes commits, No rolls back, and Cancel returns false.
		/// </summary>
		internal static bool QueryConnectionCanClose(Connection connection) {
			if (connection.Active) {
				if (ConfirmationForm.Show(Confirmations.CancelQueriesOnClose, ConfirmationButtons.YesNo, System.Drawing.SystemIcons.Warning, Global.GetString(typeof(ConnectionHierarchy), "Cancel active queries"), Global.GetString(typeof(ConnectionHierarchy), "Cancel the queries that are currently running on connection {0}?", connection.Name)) == DialogResult.Yes) {
					connection.Cancel();
				}
				else {
					return false;
				}
			}
			if (!connection.AutoCommit && connection.CheckForTransactions()) {
				switch (ConfirmationForm.Show(Confirmations.CommitOnClose, ConfirmationButtons.YesNoCancel, System.Drawing.SystemIcons.Warning, Global.GetString(typeof(ConnectionHierarchy), "Commit data"), Global.GetString(typeof(ConnectionHierarchy), "Commit data on connection before closing (Choose No to roll back) on connection {0}?", connection.Name))) {
				case DialogResult.Yes:	connection.Commit();  break;
				case DialogResult.No:	connection.Rollback();  break;
				case DialogResult.Cancel: return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Document-group monitoring is switched off while connections close and switched back on
		/// in finally, even if a close throws. With Visible, connections whose settings are hidden
		/// are skipped; a connection is disposed only when Close succeeded.
		/// </summary>
		internal void CloseAllConnections(ConnectionVisibility visibility) {
			DocumentGroupMonitor.Instance.Disabled = true;
			try {
				foreach (Connection connection in new IterIsolate(Connections)) {
					if (visibility == ConnectionVisibility.Visible && !connection.ConnectOptions.Visible) continue;
					if (connection.Close())
						connection.Dispose();
				}
			}
			finally {
				DocumentGroupMonitor.Instance.Disabled = false;
			}
		}

		/// <summary>
		/// For a tracked connection, this force-closes and removes the nodes under its host, then
		/// drops it from the list and clears the password unless it is saved. When it was the
		/// current connection, the first remaining visible connection becomes current, or none if
		/// it is reconnecting. Document creation is switched off during that switch and restored
		/// afterwards.
		/// </summary>
		internal void RemoveConnection(Connection connection) {
			int index = connections.IndexOf(connection);
			if (index >= 0) {
				ConnListNode hostGroup = Find(connection.ConnectOptions) as ConnListNode;
				if (hostGroup != null) {
					foreach (Node node in new IterIsolate(hostGroup)) {
						Connection conn = ConnectionHierarchy.FindConnection(node);
						if (conn != null) {
							conn.ForceClose();
						}
						Remove(node);
					}
				}
				connections.RemoveAt(index);
				if (!connection.ConnectOptions.SavePassword) {
					// Purge password
					connection.ConnectOptions.Password = null;
				}
			}
			ConnectionLiveCache.ConnectionClosed(connection);
			if (connection == currentConnection) {
				bool wasEnabled = Global.CreateConnectionDocumentsEnabled;
				Global.CreateConnectionDocumentsEnabled = false;
				try {
					Connection newConnection = null;
					foreach (Connection conn in connections) {
						if (conn.ConnectOptions.Visible) {
							newConnection = conn;
							break;
						}
					}
					if (newConnection != null && !ConnectionControl.IsReconnecting(connection)) {
						CurrentConnection = newConnection;
					}
					else {
						CurrentConnection = null;
					}
				} finally {
					Global.CreateConnectionDocumentsEnabled = wasEnabled;;
				}
			}
		}

		/// <summary>
		/// Finds the host node holding this exact mediator instance, searching only along its group
		/// path.
		/// </summary>
		public Node Find(ConnectMediator connectOptions) {
			return FindHost(rootNode, connectOptions);
		}

		/// <summary>
		/// Collects each distinct non-null category used by a host anywhere below root.
		/// </summary>
		private void UsedCategories(HashSet<ConnectMediatorCategory> categories, ConnGroupNode root) {
			foreach (Node node in root) {
				if (node.IsGroup) {
					UsedCategories(categories, (node as ConnGroupNode));
				}
				else {
					ConnectMediatorCategory currentCategory = node.ConnectOptions.Category;
					if (currentCategory != null && !categories.Contains(currentCategory)) {
						categories.Add(currentCategory);
					}
				}
			}
		}

		/// <summary>
		/// Three localized categories, each with a fixed ARGB colour.
		/// </summary>
		static private List<ConnectMediatorCategory> GetPredefinedCategories() {
			List<ConnectMediatorCategory> categories = new List<ConnectMediatorCategory>(
			);
			categories.AddRange(
				new ConnectMediatorCategory[] {
					new ConnectMediatorCategory(Global.GetString(typeof(ConnectionPropertiesControl), "Production"), System.Drawing.Color.FromArgb(255, 210, 124, 124)),
					new ConnectMediatorCategory(Global.GetString(typeof(ConnectionPropertiesControl), "Development"), System.Drawing.Color.FromArgb(255, 188, 207, 135)),
					new ConnectMediatorCategory(Global.GetString(typeof(ConnectionPropertiesControl), "Test"), System.Drawing.Color.FromArgb(255, 255, 220, 129))
				}
			);
			return categories;
		}

		/// <summary>
		/// Returns the distinct categories in use, ordered by the category type's own sort order.
		/// </summary>
		public List<ConnectMediatorCategory> UsedCategories() {
			HashSet<ConnectMediatorCategory> set = new HashSet<ConnectMediatorCategory>();
			UsedCategories(set, Root);
			List<ConnectMediatorCategory> result = new List<ConnectMediatorCategory>(set.Count);
			foreach (ConnectMediatorCategory current in set) {
				result.Add(current);
			}
			result.Sort();
			return result;
		}

		/// <summary>
		/// Adds each predefined category whose name is not already in use. A used category named
		/// like a predefined one replaces it, so the list never holds two entries with that name
		/// even when their colours differ.
		/// </summary>
		public List<ConnectMediatorCategory> UsedAndPredifinedCategories() {
			List<ConnectMediatorCategory> result = UsedCategories();
			List<ConnectMediatorCategory> predifinedCategories = GetPredefinedCategories();
			foreach (ConnectMediatorCategory category in result) {
				foreach (ConnectMediatorCategory predifinedCategory in predifinedCategories) {
					if (predifinedCategory.Name == category.Name) {
						predifinedCategories.Remove(predifinedCategory);
						break;
					}
				}
				if (predifinedCategories.Count == 0)
					break;
			}
			result.AddRange(predifinedCategories);
			result.Sort();
			return result;
		}

		/// <summary>
		/// Replaces every host's category that equals oldCategory and raises a Modified
		/// notification for each host changed.
		/// </summary>
		private void UpdateCategory(ConnectMediatorCategory oldCategory, ConnectMediatorCategory newCategory, ConnGroupNode root) {
			foreach (Node node in root) {
				if (node.IsGroup) {
					UpdateCategory(oldCategory, newCategory, node as ConnGroupNode);
				}
				else {
					ConnectMediatorCategory currentCategory = node.ConnectOptions.Category;
					if (currentCategory != null && currentCategory.Equals(oldCategory)) {
						node.ConnectOptions.Category = newCategory;
						NotificationManager.ConnectionModified(this, new ConnectHierarchyEventArgs(node, HierarchyNodeAction.Modified));
					}
				}
			}
		}

		public void UpdateCategory(ConnectMediatorCategory oldCategory, ConnectMediatorCategory newCategory) {
			UpdateCategory(oldCategory, newCategory, Root);
		}

		public ConnGroupNode Root {
			get { return rootNode;  }
		}

		/// <summary>
		/// Adding or removing a handler reruns SettingsChanged, which starts the polling thread if
		/// none is running or wakes the existing one to pick up the change.
		/// </summary>
		internal event ServiceStatusHandler ServiceStatusEvent {
			add { serviceStatusEvent += value; ((ISettingsEventSink)this).SettingsChanged(this, null); }
			remove { serviceStatusEvent -= value; ((ISettingsEventSink)this).SettingsChanged(this, null); }
		}

		/// <summary>
		/// Under the serviceThreads lock, this refreshes pollServices and either starts the
		/// lowest-priority polling thread or pulses the one waiting in CheckServices.
		/// </summary>
		void ISettingsEventSink.SettingsChanged(object sender, EventArgs args) {
			lock (serviceThreads) {
				pollServices = Global.Settings.PollConnectionServices;
				if (serviceThread == null) {
					serviceThread = Plugin.Plugin.CreateThread(CheckServices);
					serviceThread.Priority = System.Threading.ThreadPriority.Lowest;
					serviceThread.Start();
				}
				else {
					System.Threading.Monitor.PulseAll(serviceThreads);
				}
			}
		}

		void ISettingsEventSink.RevertSettings(object sender, EventArgs args) {
		}

		private void RaiseServiceStatusEvent(ConnectMediator mediator, ServiceStatus status) {
			if (serviceStatusEvent != null) {
				serviceStatusEvent(this, new ServiceStatusArgs(mediator, status));
			}
		}

		/// <summary>
		/// Pulsing ends the polling thread's 20-second wait early, so statuses are checked again
		/// right away.
		/// </summary>
		private void Instance_ServicesUpdated(object sender, EventArgs e) {
			// When any service is started, we want to update the status of the connection services.
			lock (serviceThreads) {
				System.Threading.Monitor.PulseAll(serviceThreads);
			}
		}

		/// <summary>
		/// The always-true predicate makes FindAll return every host node in the tree; the int
		/// input is unused.
		/// </summary>
		private Quest.Toad.Grouping.NodeCollection GetAllHostNodes() {
			return FindAll(1, delegate(ConnectMediator mediator, int dummy) { return true; });
		}

		/// <summary>
		/// Loops while ServiceStatusEvent has handlers and holds the serviceThreads lock except
		/// inside Monitor.Wait. Each pass queues one check per host not already in flight, using
		/// the thread pool or a dedicated thread if queueing fails. While more than five checks are
		/// recorded it waits, and a finishing check pulses it. Example: with six recorded, it waits
		/// until one check removes itself and leaves five.
		/// </summary>
		private void CheckServices() {
			try {
				lock (serviceThreads) {
					while (serviceStatusEvent != null) {
						NodeCollection hosts = GetAllHostNodes();
						foreach (Node host in hosts) {
							ConnectMediator mediator = host.ConnectOptions;
							// Only start a check if this connection is not already being checked.
							if (!serviceThreads.ContainsKey(mediator)) {
								// asynchronously check the status of the mediator
								if (!System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(CheckService), new CheckServiceArgument(mediator, pollServices))) {
									System.Threading.Thread checkThread = Plugin.Plugin.CreateThread(CheckService);
									checkThread.Priority = System.Threading.ThreadPriority.Lowest;
									serviceThreads.Add(mediator, checkThread);
									checkThread.Start(new CheckServiceArgument(mediator, pollServices));
								}
								else {
									// Mark that we started a task to poll this instnace.
									serviceThreads.Add(mediator, null);
								}
							}
							while (serviceThreads.Count > maxServicePolls) {
								System.Threading.Monitor.Wait(serviceThreads);
							}
						}

						if (!pollServices) {
							// If pollServices is false, no need to do this again.
							break;
						}

						// wait before checking all of the tasks again.
						System.Threading.Monitor.Wait(serviceThreads, 20 * 1000);
					}
					serviceThread = null;
				}
			}
			catch (Exception ex) {
				NotificationManager.Exception(this, ex);
				return;
			}
		}

		/// <summary>
		/// The status is raised on the UI thread with BeginInvoke. The finally always frees the
		/// mediator's entry, and it pulses while the set is over the limit so that CheckServices
		/// can continue. Without polling, NotImplemented is reported and no service is queried.
		/// </summary>
		private void CheckService(object arg) {
			try {
				ConnectMediator mediator = ((CheckServiceArgument)arg).Mediator;
				try {
					ServiceStatus status = ServiceStatus.NotImplemented;
					if (((CheckServiceArgument)arg).PollService) {
						status = GetServiceStatus(mediator);
					}
					Global.BeginInvoke(new MethodInvoker(delegate() { RaiseServiceStatusEvent(mediator, status); }));
				}
				finally {
					lock (serviceThreads) {
						if (serviceThreads.Count > maxServicePolls) {
							System.Threading.Monitor.PulseAll(serviceThreads);
						}
						serviceThreads.Remove(mediator);
					}
				}
			}
			catch (Exception ex) {
				NotificationManager.Exception(this, ex);
				return;
			}
		}

		/// <summary>
		/// A failed service lookup is swallowed, and the provider's default status is used instead.
		/// A paused or stopped service also has its connections closed through the service manager.
		/// InvalidOperationException, AccessViolationException and Win32Exception while reading the
		/// state give Unknown.
		/// </summary>
		internal static ServiceStatus GetServiceStatus(ConnectMediator mediator) {
			ServiceManager.IService service = null;
			try {
				service = Provider.ConnectionService(mediator, true);
			}
			catch {}
			ServiceStatus status;
			if (service != null) {
				try {
					if (service.Running) status = ServiceStatus.Running;
					else if (service.Paused) {
						status = ServiceStatus.Paused;
	                    ServiceManager.ServiceManager.Instance.CloseConnections(service, true);
					}
					else {
						status = ServiceStatus.Stopped;
	                    ServiceManager.ServiceManager.Instance.CloseConnections(service, true);
					}
				}
				catch (InvalidOperationException) {
					status = ServiceStatus.Unknown;
				}
				catch (AccessViolationException) {
					status = ServiceStatus.Unknown;
				}
				catch (Win32Exception) {
					status = ServiceStatus.Unknown;
				}
			}
			else {
				status = Provider.GetDefaultServiceStatus(mediator);
			}
			return status;
		}
	}
}
