/*
 * Connects the object palette to the action framework, the connection notifications and the editor
 * commands. Actions find their merge targets through the invocation-point methods, which hand out
 * the left list's popup menu, its nested action submenus or its toolbar. They read the selected
 * objects through GetDataTrls, which fills selectionCache; List_SelectionChanged clears that
 * cache, and GetSelCount and the context-menu styling read it. Connection events reset the
 * remembered schema and type state and rebuild the UI. Static handlers serve the Analyst browser
 * and OLAP cube views, each paired with an Idle method that sets whether its item is enabled and
 * visible.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.QueryBuilder;

using ActiproSoftware.Text.Utility;

using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Customization;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Quest.Toad.Settings;
using Quest.Toad.ActionManagement;
using Quest.Toad.Trl;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Notification;

using DevExpress.XtraBars;
using ActiproSoftware.UIStudio.Dock;
using Quest.Toad.Analyst;

namespace Quest.Toad.DatabaseBrowser
{
	public partial class ObjectPaletteControl : Quest.Toad.Gui.ToolWinControl, Quest.Toad.ActionManagement.IActionExtensible,
		Quest.Toad.Notification.IConnectionEventSink, Quest.Toad.Notification.IConnectionHierarchyEventSink, Quest.Toad.Notification.ISettingsEventSink, 
		Quest.Toad.ActionManagement.IActionConnection, Quest.Toad.Gui.IConnectionControl, ILocalSchemaContext,
		Quest.Toad.ActionManagement.IUIInvocationPoint, Quest.Toad.Gui.IEditControl, Quest.Toad.Gui.IEditControlOpen, Quest.Toad.WebBrowser.IHistoryControl, IMessageFilter,
		Quest.Toad.Grid.IRepositoryHolder, Quest.Toad.Notification.IFocusEventSink
	{
		public virtual string ModuleName {
			get {
				return MODULE_NAME;
			}
		}

		object IActionExtensible.Instance {
			get {
				return this;
			}
		}

		/// <summary>
		/// Only the "Standard" invocation point exists here; any other name gets null.
		/// </summary>
		IUIInvocationPoint IActionExtensible.GetUIInvocationPoint(string ipName) {
			return ipName == "Standard" ? this : null;
		}

		/// <summary>
		/// The closed connection's remembered location is dropped, so reopening it does not restore
		/// a stale position; only the connection tree lists connections, so only that view is
		/// rebuilt.
		/// </summary>
		public void ConnectionClosedHandler(object sender, ConnectionEventArgs e) {
			lastConnectionLocations.Remove( e.Connection );
			if (PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview)
				RebuildUI();
		}

		public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs args) {
		}

		public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e) {
			if (PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview)
				Global.BeginInvoke(new MethodInvoker(RebuildUI));
		}

		/// <summary>
		/// In the connection tree, a change only refreshes the schema (when no browser form hosts
		/// the palette) and the actions. The other views reset their whole per-connection state and
		/// are rebuilt.
		/// </summary>
		public void ConnectionChangedHandler(object sender, ConnectionEventArgs e) {
			CurrentDocumentChanged(null, null);
			
			if (PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview) {
				// With a hosting browser form the connection belongs to that form, so a global
				// connection change leaves the schema alone.
				if (browserForm == null) {
					if ( e.Connection != null &&  ((Quest.Toad.Db.Connection)e.Connection).HasLastSchema )
						currentSchema = e.Connection.LastSchema;
					else currentSchema = null;
				}
				UpdateActions();
			}
			else {
				// Nodes still marked as expanding belong to the previous connection's tree, which
				// RebuildUI replaces.
				lock (expandingNodesSyncRoot) expandingNodes.Clear();

				if (browserForm == null) {
					Locked = false;
					if (e.Connection != null) {
						ITrl schemaTrl = ConnectionSchemaTrl;
						schemaTrlLocation = schemaTrl.Location;

						schemaType = schemaTrl.Parser.Type;
						lastLocation = null;

						if ( ((Quest.Toad.Db.Connection)e.Connection).HasLastSchema )
							CurrentSchema = e.Connection.LastSchema;
						else CurrentSchema = null;
						typeSchema = null;
						lastSchema = null;

						// Cached type controls are disposed and dropped only when the connection
						// type changes; switching between two connections of the same type keeps
						// them.
						if (lastConnectionType != e.Connection.Type) {
							lastConnectionType = e.Connection.Type;
							foreach (Control ctl in new IterIsolate( typeControls.Values))
								if (ctl != null) ctl.Dispose();
							typeControls.Clear();
						}


						if (IsTreeView)
							currentType = null;

						// Connection here is the global current connection, because no browser
						// form hosts the palette; its last visited location, kept in
						// lastConnectionLocations, is made active again.
						if ( lastConnectionLocations.ContainsKey(Connection))
							SetActiveTrl( TrlScheme.CreateTrl( lastConnectionLocations[ Connection], Connection));
					}
					else {
						// With no connection left, the default object viewer is released: a Form
						// is closed, a DocumentForm loses its connection, and any other control is
						// disposed.
						if (defaultObjectViewer != null) {
							Form f = defaultObjectViewer as Form;
							if (f != null)
								f.Close();
                            DocumentForm form = defaultObjectViewer as DocumentForm;
                            if (form != null)
                                form.Connection = null;
							if (f == null && form == null)
								// if it's not a form the dispose everything might not release unmanaged
								// resources
								defaultObjectViewer.Dispose();
						}
						CurrentSchema = null;
						lastLocation = null;
					}
					RebuildUI();
				}
			}
		}

		public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e) {
		}

		/// <summary>
		/// focusSelectedNode is moved into focus only once the selection event reports it selected,
		/// and then forgotten. Clearing selectionCache makes the next GetDataTrls rebuild it from
		/// the new selection.
		/// </summary>
		private void List_SelectionChanged( object sender, EventArgs e) {
			if (focusSelectedNode != null && focusSelectedNode.Selected) {
				leftList.List.FocusedNode = focusSelectedNode;
				focusSelectedNode = null;
			}

			selectionCache = null;
		}

		/// <summary>
		/// GetDataTrls fills selectionCache as a side effect, so the count is correct even right
		/// after a selection change.
		/// </summary>
		int IUIInvocationPoint.GetSelCount() {
			if (selectionCache == null) {
				// GetDataTrls contains lazy initialization for
				// selection cache - needed also here
				((IUIInvocationPoint)this).GetDataTrls();
			}
			return selectionCache.Length;
		}

		IActionConnection IUIInvocationPoint.GetConnection() {
			return this;
		}

		/// <summary>
		/// A plain parent ("ANY", the current action type or "BROWSER") merges into the popup menu
		/// itself. A path such as "BROWSER/Script/Advanced" is followed one level at a time:
		/// path[1] "Script" must name an ActionSubItem in the popup, then path[2] "Advanced" one
		/// inside it; when depth reaches path.Length (3) that submenu is returned. If a level has
		/// no match, the loop stops and null comes back with mergeOrder 0.
		/// </summary>
		BarLinksHolder IUIInvocationPoint.GetPopupMenu(ActionLocation location, out int mergeOrder) {
			if (location.Parent == "ANY" || location.Parent == currentActionType || location.Parent == "BROWSER") {
				mergeOrder = ActionsRenderer.FindMergeOrder(leftList.PopupMenu.ItemLinks, location.Section, location.Order);
				return leftList.PopupMenu;
			}
			else if (location.Parent.StartsWith("ANY/") || location.Parent.StartsWith(currentActionType + "/") || location.Parent.StartsWith("BROWSER/")) {
				// find subitem
				string[] path = location.Parent.Split('/');
				BarItemLinkCollection links = leftList.PopupMenu.ItemLinks;
				int depth = 1;
				bool searching = true;
				while (searching) {
					searching = false;
					foreach (BarItemLink link in links)
						if (link.Item is ActionSubItem) {
							ActionSubItem subItem = (ActionSubItem)link.Item;
							if (subItem.Menu.Name == path[depth]) {
								searching = true;
								depth++;
								if (depth >= path.Length) {
									mergeOrder = ActionsRenderer.FindMergeOrder(subItem.ItemLinks, location.Section, location.Order);
									return subItem;
								}
								links = subItem.ItemLinks;
								break;
							}
						}
				}
			}
			mergeOrder = 0;
			return null;
		}

		ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location) {
            return TransformActionLocation(toolbar, ipName, location);
		}

        /// <summary>
        /// Locations pass through unchanged, whatever the toolbar flag or invocation point.
        /// </summary>
        public static ActionLocation TransformActionLocation(bool toolbar, string ipName, ActionLocation location)
        {
            return location;
        }

		/// <summary>
		/// Unlike the popup menu, the toolbar accepts neither "BROWSER" nor nested paths.
		/// </summary>
		Bar IUIInvocationPoint.GetToolbar(ActionLocation location, out int mergeOrder) {
			if (location.Parent == "ANY" || location.Parent == currentActionType) {
				mergeOrder = ActionsRenderer.FindMergeOrder(leftList.Toolbar.ItemLinks, location.Section, location.Order);
				return leftList.Toolbar;
			}
			mergeOrder = 0;
			return null;
		}

		/// <summary>
		/// Nodes without an object are skipped. In the connection tree, objects whose connection
		/// differs from the first one are written to the current slot but not counted, so the next
		/// object overwrites them. Example: A(conn1), B(conn2), C(conn1) gives result[0]=A, B in
		/// slot 1, then C over it, count 2, and the cache becomes [A, C].
		/// </summary>
		ITrl[] IUIInvocationPoint.GetDataTrls() {
			if (selectionCache != null)
				return selectionCache;

			TreeListMultiSelection selection = leftList.List.Selection;
			ITrl[] result = new ITrl[selection.Count];

			int count = 0;
			bool different = PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview;

			foreach (TreeListNode node in selection) {
				ITrl trl = ObjectFromNode(node);
				if (trl != null) {
					result[count] = trl;
					if (different && count > 0 && result[count].Connection != result[0].Connection)
						continue;
					count++;
				}
			}

			// The array was sized for every selected node; when some were skipped, only the first
			// count entries are copied into the cache.
			if (result.Length != count) {
				selectionCache = new ITrl[count];
				for (int i = 0; i < count; i++)
					selectionCache[i] = result[i];
				return selectionCache;
			}
			return selectionCache = result;
		}

		/// <summary>
		/// The object comes from the focused node of the palette inside the Analyst browser tool
		/// window, not from trls.
		/// </summary>
		public static void ObjectViewSendToQueryBuilder(object sender, ITrl[] trls) {
			AnalystBrowserControl analystControl = (AnalystBrowserControl)Global.MainForm.GetToolWin(typeof(AnalystBrowserControl), true, true);
			ObjectPaletteControl c = analystControl.ObjectPaletteControl;
			TreeListNode node = c.leftList.List.FocusedNode;
			if (node != null) {
				ITrl trl = node.Tag as ITrl;
				if (trl != null)
					// insert the object into the query builder
					QueryBuilder.QueryBuilder.OpenQueryBuilder(sender, new ITrl[] { trl });
			}
		}

		public static void ObjectViewSendToQueryBuilderIdle(BarItem item) {
            DisableActionForCube(item);
		}

		#region OLAP Cube Save/Execute action
		public static void SaveCubeQuery(object sender, ITrl[] trls) {
			ICubeDataDov dov = FindCubeDov();
			if (dov != null)
				dov.SaveQuery();
		}

		/// <summary>
		/// Disabled first; the item is shown only while the active document holds a cube data view,
		/// and its enabled state then follows that view.
		/// </summary>
		public static void SaveCubeQueryIdle(BarItem item) {
			item.Enabled = false;
            ICubeDataDov dov = FindCubeDov();
            UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
			if (entry != null) {
				if (dov != null) {
					entry.BarItem.Visibility = BarItemVisibility.Always;
					item.Enabled = dov.IsSaveEnabled;
				}
				else
					entry.BarItem.Visibility = BarItemVisibility.Never;
			}
		}

		public static void ExecuteCubeQuery(object sender, ITrl[] trls) {
			ICubeDataDov dov = FindCubeDov();
			if (dov != null)
				dov.ExecuteQuery();
		}

		public static void ExecuteCubeQueryIdle(BarItem item) {
			item.Enabled = false;
			ICubeDataDov dov = FindCubeDov();
			UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
			if (entry != null) {
				if (dov != null) {
					entry.BarItem.Visibility = BarItemVisibility.Always;
					item.Enabled = dov.IsSaveEnabled;
				}
				else
					entry.BarItem.Visibility = BarItemVisibility.Never;
			}
		}

		/// <summary>
		/// The search runs from the active ObjectViewerForm to its visible ObjectControl children,
		/// then to each one's dock manager document windows. It returns the first direct child
		/// control that implements ICubeDataDov, or null when any step finds nothing.
		/// </summary>
		public static ICubeDataDov FindCubeDov() {
			ObjectViewerForm viewer = Global.MainForm.ActiveDocument as ObjectViewerForm;
			if (viewer != null) {
				foreach (Control cx in viewer.Controls) {
					if (cx.Visible) {
						ObjectControl ctlObject = cx as ObjectControl;
						if (ctlObject != null) {
							DockManager manager = ctlObject.Manager;
							if (manager != null) {
								foreach (DocumentWindow window in manager.DocumentWindows) {
									foreach (Control windowControl in window.Controls)
										if (windowControl is ICubeDataDov)
											return windowControl as ICubeDataDov;
								}
							}
						}

					}
				}
			}
			return null;
		}
		#endregion

        /// <summary>
        /// Enabled by default; when a cube view is active, the item is disabled and its action
        /// entry hidden.
        /// </summary>
        private static void DisableActionForCube(BarItem item)
        {
            item.Enabled = true;
            ICubeDataDov dov = FindCubeDov();
            if (dov != null)
            {
                item.Enabled = false;
                UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
                if (entry != null)
                    // hide it for olap
                    entry.BarItem.Visibility = BarItemVisibility.Never;
            }

        }

		public static void AddTableToProjectManagerIdle(BarItem item) {
			DisableActionForCube(item);
		}

		/// <summary>
		/// Like ObjectViewSendToQueryBuilder, it takes the focused object of the Analyst browser's
		/// palette rather than trls.
		/// </summary>
		public static void AddTableToProjectManager(object sender, ITrl[] trls) {
			AnalystBrowserControl analystControl = (AnalystBrowserControl)Global.MainForm.GetToolWin(typeof(AnalystBrowserControl), true, true);
			ObjectPaletteControl c = analystControl.ObjectPaletteControl;
			TreeListNode node = c.leftList.List.FocusedNode;
			if (node != null) {
				ITrl trl = node.Tag as ITrl;
				if (trl != null)
					Quest.Toad.ProjectManager.ProjectManagerControl.Add(sender, new ITrl[] { trl });
			}
		}

		/// <summary>
		/// Only the first selected object is checked; a selection led by a "FOLDER" object disables
		/// the item.
		/// </summary>
		public static void CheckTrl(BarItem item) {
			UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = entry.UIInvocationPoint.GetDataTrls();
			if (trls != null && trls.Length > 0 && trls[0].Parser.Type == "FOLDER")
				item.Enabled = false;
			else item.Enabled = true;
		}

		/// <summary>
		/// The Details item shows only when no browser form hosts the palette and no cached
		/// selected object is a "FOLDER".
		/// </summary>
		private void UpdateFontOnContextMenu() {
			bool hasChildren = leftList.List.FocusedNode != null && leftList.List.FocusedNode.HasChildren;
			leftList.DetailsItem.Visibility = BrowserForm == null ? BarItemVisibility.Always : BarItemVisibility.Never;
            //hide the menu item if this item acts like a folder
            if (selectionCache != null)
            {
                foreach (ITrl t in selectionCache)
                {
                    if (t.Parser.Type == "FOLDER")
                    {
                        leftList.DetailsItem.Visibility = BarItemVisibility.Never;
                        break;
                    }
                }
            }

			// When a double click opens details, Details is the bold default unless the focused
			// node has children, and every action item loses its bold font.
			if (BrowserSettings.Instance.DoubleClickOpensDetails && BrowserForm == null) {
				leftList.DetailsItem.Appearance.Font = new Font(this.Font, FontStyle.Bold);
				leftList.DetailsItem.Appearance.Options.UseFont = !hasChildren;
				foreach (BarItemLink link in leftList.PopupMenu.ItemLinks) {
					if (link.Item is ActionControlItem) {
						link.Item.Appearance.Options.UseFont = false;
					}
				}
			}
			else {
				leftList.DetailsItem.Appearance.Options.UseFont = false;

				// Otherwise Details turns bold only if no action item is already bold and the
				// focused node has no children.
				if (BrowserForm == null) {
					bool isBold = false;

					if (!hasChildren) {
						foreach (BarItemLink link in leftList.PopupMenu.ItemLinks)
							if (link.Item is ActionControlItem) {
								if (link.Item.Appearance.Options.UseFont) {
									isBold = true;
									break;
								}
							}
					}

					if (!isBold && !hasChildren) {
						leftList.DetailsItem.Appearance.Font = new Font(this.Font, FontStyle.Bold);
						leftList.DetailsItem.Appearance.Options.UseFont = !hasChildren;
					} else
						leftList.DetailsItem.Appearance.Options.UseFont = false;
				}
			}
		}


		/// <summary>
		/// Reads and writes the hosting browser form's connection, or the global current connection
		/// when there is no form; the setter casts to Quest.Toad.Db.Connection for the global case.
		/// </summary>
		[Browsable(false)]
		public IConnection Connection {
			get {
				if (browserForm == null) {
					return Global.CurrentConnection;
				}
				else {
					return browserForm.Connection;
				}
			}
			set {
				if (browserForm != null) {
					browserForm.Connection = value;
				}
				else {
					Global.CurrentConnection = (Quest.Toad.Db.Connection)value;
				}
			}
		}

		/// <summary>
		/// Handlers are kept in the control's Events list under connectionChangedEvent; the
		/// IActionConnection event forwards to this one.
		/// </summary>
		public event ConnectionChangedEventHandler ConnectionChanged {
			add { Events.AddHandler(connectionChangedEvent, value); }
			remove { Events.RemoveHandler(connectionChangedEvent, value); }
		}

		event ConnectionChangedEventHandler IActionConnection.ConnectionChanged {
			add { ConnectionChanged += value; }
			remove { ConnectionChanged -= value; }
		}

		/// <summary>
		/// Handlers added here are not stored.
		/// </summary>
		public event ConnectionChangingEventHandler ConnectionChanging {
			add { }
			remove { }
		}

		public bool CanCut {
			get { return false; }
		}

		/// <summary>
		/// With the left list active, copying needs a focused node. Otherwise the active control
		/// must be a TextEdit or a child whose parent is one.
		/// </summary>
		public bool CanCopy {
			get {
				if (ActiveControl == leftList) {
					return leftList.List.FocusedNode != null;
				}
				return (ActiveControl is TextEdit || (ActiveControl != null && ActiveControl.Parent is TextEdit)); 
			}
		}

		public bool CanPaste {
			get { return false; }
		}

		public bool CanDelete {
			get { return leftList.List.Focused && leftList.List.FocusedNode != null;  }
		}

		public bool CanSaveFile {
			get { return false; }
		}

		public bool CanSaveFileAs {
			get { return false; }
		}

		public bool CanClose {
			get { return true; }
		}

		public bool CanUndo {
			get { return false; }
		}

		public bool CanRedo {
			get { return false; }
		}

		public bool CanFind {
			get { return false; }
		}

		public bool CanReplace {
			get { return false; }
		}

		public bool CanRefresh {
			get { return true; }
		}

		public bool CanSelectAll {
			get { return true; }
		}

		public bool CanPrint {
			get { return true; }
		}

		/// <summary>
		/// Renaming is offered only when the focused node's Tag implements ITrlRename.
		/// </summary>
		public bool CanRename {
			get {
				ITrlRename crename = (leftList.List.FocusedNode != null ? leftList.List.FocusedNode.Tag as ITrlRename : null);
				return crename != null ? true : false;
			}
		}

		public bool IsModified {
			get { return false; }
		}

		public bool Passthrough {
			get { return false; }
		}

		public string FilterForSave {
			get { return null; }
		}

		public string FileName {
			get { return null; }
		}

		public void UpdateStatus() {
		}

		public void DoCut() {

		}

		/// <summary>
		/// A multi-selection becomes comma-separated object names, quoted where the connection's
		/// scheme requires it. The objects' locations are added under the
		/// "x-application/toad-trl-location" format.
		/// </summary>
		public void DoCopy() {
			if (ActiveControl == leftList) {
				if (this.leftList.List.Selection.Count > 1) {
					// copy all selected items in treelist
					StringBuilder all = new StringBuilder();
					StringCollection trlLocations = new StringCollection();
					foreach (TreeListNode tln in leftList.List.Selection) {
						if (all.Length > 0) all.Append(", ");
						ITrl trl = (tln.Tag as ITrl);
						if (trl != null) {
							ITrlScheme scheme = trl.Connection.Scheme;
							if (scheme.NeedsQuoteInSql(trl.Connection, trl.Name))
								all.Append(scheme.Quote(trl.Connection, trl.Name, true));
							else
								all.Append(trl.Name);
							trlLocations.Add(trl.Location);
						}
					}
					DataObject dtObj = new DataObject(DataFormats.Text, all.ToString());
					dtObj.SetData("x-application/toad-trl-location", false, trlLocations);
					Clipboard.SetDataObject(dtObj, false);
				}
				else if (this.leftList.List.FocusedNode != null) {
					object fnValue = leftList.List.FocusedNode.GetValue(leftList.List.FocusedColumn);
					if (fnValue != null) {
						DataObject dtObj = new DataObject(DataFormats.Text, fnValue);
						ITrl trl = (leftList.List.FocusedNode.Tag as ITrl);
						if (trl != null) {
							StringCollection trlLocations = new StringCollection();
							trlLocations.Add(trl.Location);
							dtObj.SetData("x-application/toad-trl-location", false, trlLocations);
						}
						Clipboard.SetDataObject(dtObj, false);
					}
				}
				return;
			}
			// A TextEdit, or the child of one, copies its selection, or all its text when nothing
			// is selected.
			TextEdit txtAct = ActiveControl as TextEdit;
			if (txtAct == null && ActiveControl != null) txtAct = ActiveControl.Parent as TextEdit;
			if (txtAct != null) {
				if (txtAct.SelectionLength > 0)
					Global.CopyToClipboard(txtAct.SelectedText);
				else
					Global.CopyToClipboard(txtAct.Text);
			}
		}

		public void DoPaste() {

		}

		/// <summary>
		/// Items are scanned in BarManager order. The first "drop" item that is enabled after
		/// UpdateStatus and is visible is invoked through its first enabled, visible link, and only
		/// that one runs.
		/// </summary>
		public void DoDelete() {
			//execute the drop action - use the first one as this is the only default one
            foreach (BarItem item in leftList.BarManager.Items)
            {
                UIActionEntry entry = UIActionEntry.GetUIActionEntry(item);
                if (entry != null && entry.InvocationPoint.Class == "drop")
                {
                    entry.UpdateStatus();
                    if (item.Enabled)
                    {
                        if (item.Visibility == BarItemVisibility.Always || item.Visibility == BarItemVisibility.OnlyInRuntime)
                        {
                            foreach (BarItemLink link in item.Links)
                            {
                                if (link.Enabled && link.Visible)
                                {
                                    UIActionEntry.Invoke(leftList.BarManager, new ItemClickEventArgs(link.Item, link));
                                    return;
                                }
                            }
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Renaming is started by switching the list into editing mode.
		/// </summary>
		public void DoRename() {
			ITrlRename crename = leftList.List.FocusedNode.Tag as ITrlRename;
			if (crename != null) {
				EditingMode = true;
			}
		}

		/// <summary>
		/// The file holds a Hashtable; its "Named" table goes to the named filters and its
		/// "Connection" table to the filter context. A key that is missing or not a Hashtable is
		/// skipped. The confirmation is posted through Global.BeginInvoke, after this call returns.
		/// </summary>
		public void DoFileOpen(string file) {
			BinaryFormatter formatter = new BinaryFormatter();
			//Using a binder to be able to load settings from Version 4.0 and back
			formatter.Binder = new FilterFileBinder(new LazyTypeBinder());

			using (Stream stream = File.OpenRead(file)) {
				Hashtable ht = (Hashtable)formatter.Deserialize(stream);
				Hashtable named = ht["Named"] as Hashtable;
				if (named != null) {
					Global.Settings.NamedFilters.ImportCollection(named);
				}
				Hashtable connection = ht["Connection"] as Hashtable;
				if (connection != null) {
					Global.Settings.FilterContext.ImportCollection(connection);
				}
			}
			Global.BeginInvoke(new MethodInvoker(this.OpenedFile));
		}

		private void OpenedFile() {
			ConfirmationForm.Show(Global.GetString( typeof(ObjectPaletteControl), "Imported filters successfully"));
		}

		/// <summary>
		/// Wraps another binder: the type it resolves, or else Type.GetType on the
		/// assembly-qualified name, must pass IsAllowed, or SerializationException is thrown with
		/// the type name.
		/// </summary>
		public sealed class FilterFileBinder : SerializationBinder {
			private readonly SerializationBinder inner;

			public FilterFileBinder(SerializationBinder inner) {
				this.inner = inner;
			}

			public override Type BindToType(string assemblyName, string typeName) {
				Type type = inner.BindToType(assemblyName, typeName);
				if (type == null)
					type = Type.GetType(typeName + ", " + assemblyName, false);
				if (type == null || !IsAllowed(type))
					throw new SerializationException(typeName);
				return type;
			}

			/// <summary>
			/// Arrays are judged by their element type. Primitives, enums, the listed system value
			/// types and System.UnitySerializationHolder pass at once. Generic types need every
			/// argument allowed and then their own namespace too: List&lt;string&gt; passes,
			/// Dictionary&lt;string, Uri&gt; fails on Uri's namespace System.
			/// </summary>
			private static bool IsAllowed(Type type) {
				if (type.IsArray)
					return IsAllowed(type.GetElementType());
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
					|| type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid) || type == typeof(Version)
					|| type.FullName == "System.UnitySerializationHolder")
					return true;
				if (type.IsGenericType) {
					foreach (Type arg in type.GetGenericArguments())
						if (!IsAllowed(arg))
							return false;
				}
				string ns = type.Namespace ?? "";
				return ns == "Quest.Toad" || ns.StartsWith("Quest.Toad.", StringComparison.Ordinal) || ns == "Quest.FastData"
					|| ns == "System.Collections" || ns == "System.Collections.Generic" || ns == "System.Collections.Specialized";
			}
		}

		public void DoFileSave(string file) {
		}

		public void DoFileSaveAs(string file) {
		}

		public void DoUndo() {
		}

		public void DoRedo() {
		}

		public void DoFind() {
		}

		public void DoFindNext() {
		}

		public void DoReplace() {
		}

		/// <summary>
		/// Refreshes the enabled and visible state of every action in the popup menu before it is
		/// shown.
		/// </summary>
		private void UpdateContextMenu() {
			foreach (BarItemLink link in leftList.PopupMenu.ItemLinks) {
				UIActionEntry entry = UIActionEntry.GetUIActionEntry(link.Item);
				if (entry != null) {
					entry.UpdateStatus();
				}
			}
		}
    }
}
