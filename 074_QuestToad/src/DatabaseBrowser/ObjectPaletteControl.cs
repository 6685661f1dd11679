/*
 * Runs the left pane of the database browser. It lists database objects (ITrl) of one type and
 * schema for the current connection in a tree list, and adds a type selector, a schema list, a
 * filter-criteria editor and an optional column list. Outside design mode, the constructor wires
 * the list, settings, version-control and notification events, and adds one extra tab per
 * registered browser-tab facility. Changing the type, schema, pane layout or criteria first saves
 * per-type state in typeLocations and typeSchema, then rebuilds the UI or reloads content. When a
 * notification locks the connection, the nodes are cleared and a LockedControl is shown; unlocking
 * rebuilds the UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.ActionManagement;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Filter;
using Quest.Toad.Grid;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.ObjectDetails;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Extensions;
using System.Diagnostics;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTab.ViewInfo;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using NJFLib.Controls;
using Quest.Toad.VersionControl;
using DevExpress.XtraGrid;
using ListBox = System.Windows.Forms.ListBox;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using RadioButton = System.Windows.Forms.RadioButton;
using CheckBox = System.Windows.Forms.CheckBox;
using XtraMessageBox = DevExpress.XtraEditors.XtraMessageBox;

namespace Quest.Toad.DatabaseBrowser
{
	public partial class ObjectPaletteControl : ToolWinControl, IActionExtensible, IConnectionEventSink, IConnectionHierarchyEventSink, ISettingsEventSink,
		IActionConnection, IConnectionControl, ILocalSchemaContext, IUIInvocationPoint, IEditControl, IEditControlOpen, Quest.Toad.WebBrowser.IHistoryControl, IMessageFilter, IRepositoryHolder, IFocusEventSink
	{
		#region const etc

		/// <summary>
		/// Module key passed to Global.Settings when the settings checksums are read in the
		/// constructor.
		/// </summary>
		public const string MODULE_NAME = "DatabaseBrowser";
		private bool columnListAvailable = true;

		private bool allowAllSchema;
		private DatabaseBrowserForm browserForm;
		private Timer changedFocusTimer;
		private Timer changedSchemaTimer;
		private Timer clearPartialTimer;
		private ColumnListControl columnList;
		private bool columnListVisible;
		private string criteriaDisplay;
		private ButtonEdit criteriaEdit;
		private string defaultHelpFile = "Toad.chm";

		private string defaultHelpTopic = "Database_Browser\\Object_Explorer.htm";

		private bool heterogeneousQuery;
		private string currentSchema;
		private string lastSchema;
		private ITrl currentTrl;
		private string currentType;
		private string currentActionType;
		/// <summary>
		/// Browser-tab extensions keyed by facility name; the constructor's Add throws if two
		/// facilities share a name.
		/// </summary>
		private SortedDictionary<string, IObjectPaletteTab> extraTabs = new SortedDictionary<string, IObjectPaletteTab>();
		private int historyIndex = -1;
		private ITrl databaseTrl;

		private Control defaultObjectViewer;

		private string lastConnectionType;

		private string lastLocation;
		private LeftListControl leftList;

		/// <summary>The object list on the left.</summary>
		internal LeftListControl LeftList
		{
			get { return leftList; }
		}
		private bool nonStandardSchema;
		/// <summary>
		/// Starts as Default and is resolved lazily by the PaneType getter; only the
		/// heterogeneous-query case bypasses it.
		/// </summary>
		private BrowserSettings.LeftPaneType paneType = BrowserSettings.LeftPaneType.Default;
		private bool prefilledRecreating;
		private Dictionary<string, int> partialTrls = new Dictionary<string, int>();
		private string recreateLocation;
		private bool recreating;
		private StringCollection recreateSelection = new StringCollection();
		private ImageComboBoxEdit schemaList;
		private string schemaTrlLocation;
		private string schemaType;
		private ITrl[] selectionCache;
		private Dictionary<Type, byte[]> settingsCheckSums;
		/// <summary>
		/// Maps a type to the schema last used with it. Created on first need, and used only when
		/// BrowserSettings.SchemaPerType is on and the layout is not a tree view.
		/// </summary>
		private Dictionary<string, string> typeSchema;
		private Dictionary<IConnection, string> lastConnectionLocations = new Dictionary<IConnection, string>();
		private XtraTabControl tabs;
		private ImageComboBoxEdit typeList;
		private TrlCollection typeTrls;
		private TrlCollection shownTypes = new TrlCollection();
		private int updateContentCount;
		private Timer updateContentTimer;
		private Timer updateShowColumnListTimer = new Timer();
		private Dictionary<ParentNode, Dictionary<string, TreeListNode>> subFolders = new Dictionary<ParentNode, Dictionary<string, TreeListNode>>();
		/// <summary>
		/// Lets version-control status updates find the node showing an object so only that node's
		/// image is redrawn.
		/// </summary>
		private Dictionary<TrlReadOnlyParser, TreeListNode> trl2Node = new Dictionary<TrlReadOnlyParser, TreeListNode>();
		private MRUList trlHistory = new MRUList();
		private List<BarItem> optionAlternativeTrlItems = new List<BarItem>();
		private DevExpress.XtraEditors.DropDownButton btnDBFilterDropDown;
		private DevExpress.XtraEditors.DropDownButton btnCriteriaDropDown;
		private DevExpress.XtraEditors.PanelControl schemaListPanel;
		private DevExpress.XtraEditors.PanelControl criteriaPanel;
		private DevExpress.XtraEditors.PanelControl leftLeftPanel;
		private NJFLib.Controls.CollapsibleSplitter collapsibleSplitter;
		private ErrorProvider errorProvider;
		private Dictionary<string, Control> typeControls = new Dictionary<string, Control>();
		private Dictionary<string, TypeList> typeLists = new Dictionary<string, TypeList>();
		/// <summary>
		/// Maps a type name to the location string of the object focused when that type was left.
		/// CurrentType restores it on return, and changing the schema clears it.
		/// </summary>
		private Hashtable typeLocations = new Hashtable();
		private TreeListNode dontFocusNode;
		private List<ITrl> pendingRefreshs = new List<ITrl>();
		private TreeListNode focusSelectedNode;
		private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository;
		private RepositoryGenerator repositoryGenerator;

		private readonly HashSet<ITrlUpdate> subscribed = new HashSet<ITrlUpdate>();
		private LockedControl lockedControl;
		private ITrl hasAskedCheckedTooMuch;
		private bool editingMode;
		private bool keyReceived;
		private IConnection lastRenderedConnection;
		private string lastRenderedType;
		private bool lastOpenAction;
		private bool locked;
		private bool changedFocusCall;
		private bool changedFocusPending;

		#endregion

		#region init etc

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		public ObjectPaletteControl()
		{
			InitializeComponent();
			// In design mode only InitializeComponent runs, so the designer never touches the
			// cache, settings, notifications or facilities.
			if (!Global.InDesignMode)
			{
				// The persistent cache is connected from the cache settings before any list events
				// are wired.
				Quest.PersistentCache.PersistentCache.Connect(CacheSettings.Instance.PersistentCacheDirectory,
				                        CacheSettings.Instance.PersistentCacheShare,
				                        CacheSettings.Instance.PersistentCacheShareHiddenColumns);
				btnDBFilterDropDown.MenuManager = leftList.BarManager;
                btnCriteriaDropDown.MenuManager = leftList.BarManager;

				this.settingsCheckSums = Global.Settings.GetSettingsChecksums(MODULE_NAME);
				this.leftList.List.HiddenEditor += new EventHandler(List_HiddenEditor);
				this.leftList.List.CellValueChanged += new CellValueChangedEventHandler(List_CellValueChanged);
			    this.leftList.List.BeforeExpand += List_BeforeExpand;
				this.leftList.List.AfterExpand += List_AfterExpand;
				this.leftList.List.AfterCollapse += List_AfterCollapse;
				this.leftList.List.FocusedNodeChanged += FocusedNodeChanged;
				this.leftList.List.CompareNodeValues += new CompareNodeValuesEventHandler(List_CompareNodeValues);
				this.leftList.List.KeyUp += new KeyEventHandler(List_KeyUp);
				this.leftList.List.DoubleClick += new EventHandler(List_DoubleClick);
				this.leftList.List.BeforeDragNode += new BeforeDragNodeEventHandler(List_BeforeDragNode);
				this.leftList.TabbedMultilineItem.ItemClick += ChangeViewOption;
				this.leftList.TabbedSinglelineItem.ItemClick += ChangeViewOption;
				this.leftList.TreeItem.ItemClick += ChangeViewOption;
				this.leftList.FlatTreeItem.ItemClick += ChangeViewOption;
				this.leftList.ConnectionTreeItem.ItemClick += ChangeViewOption;
				this.leftList.DropDownItem.ItemClick += ChangeViewOption;
				this.leftList.ShowIconItem.ItemClick += ChangeViewOption;
				this.leftList.DetailsItem.ItemClick += OpenDetails;
				this.leftList.OptionsItem.GetItemData += OptionsItem_GetItemData;
				this.leftList.ExtraColumnItem.GetItemData += ExtraColumnItem_GetItemData;
				this.leftList.ExtraColumnItem.CloseUp += ExtraColumnItem_CloseUp;
				this.leftList.PopupMenu.BeforePopup += PopupMenu_BeforePopup;
				this.leftList.List.SelectionChanged += new EventHandler(List_SelectionChanged);
				this.leftList.List.SelectImageList = Global.ImageList;
				repositoryGenerator = new RepositoryGenerator(this);
				repositoryGenerator.CellNullText = string.Empty;
			    Resize += new EventHandler(ResizeChildren);
				Load += new EventHandler(ObjectPaletteControl_Load);
				this.VisibleChanged += new EventHandler(ObjectPaletteControl_VisibleChanged);
				VersionControlInstance.RepositoryUpdated += VersionControlInstance_RepositoryUpdated;
				VersionControlInstance.TrlStatusUpdated += VersionControlInstance_TrlStatusUpdated;
				Global.Settings.FilterContext.ContextChanged += FilterContext_ContextChanged;
				NotificationManager.AddSubscriber(this);
				// Each facility registered under Module/BrowserTab is instantiated as an
				// IObjectPaletteTab, stored under its name and handed this control and its tree
				// list.
				foreach (Facility facility in FacilityFactory.GetFacilities("Module/BrowserTab"))
				{
					IObjectPaletteTab newTab = (IObjectPaletteTab) facility.CreateInstance();
					this.extraTabs.Add(facility.Name, newTab);
					newTab.InitializeObjectPalette(this, this.leftList.List);
				}
				this.tabs.Images = Global.ImageList;

				this.Enter += new EventHandler(ObjectPaletteControl_Enter);
				this.leftList.BarManager.Images = Global.ImageList;
				// The connection may still be null here, so the schema trl location and parser
				// type are only recorded when one exists; ConnectionSchemaTrl itself requires a
				// connection.
				if (Connection != null)
				{
					ITrl schemaTrl = ConnectionSchemaTrl;
					this.schemaTrlLocation = schemaTrl.Location;
					this.schemaType = schemaTrl.Parser.Type;
				}
				this.helpTopicProvider.SetHelpFile(this, this.defaultHelpFile);
				this.helpTopicProvider.SetHelpTopic(this, this.defaultHelpTopic);
				this.helpTopicProvider.SetHelpTopic(this.criteriaEdit, "Database_Browser\\Filter_Schemas.htm");
				NotificationManager.ConnectionLockedEventHandler += NotificationManager_ConnectionLockedEventHandler;
				// Registers this control as an application-wide message filter, so its
				// IMessageFilter implementation sees messages on this thread's message loop.
				Application.AddMessageFilter(this);
				schemaList.Properties.SmallImages = Global.ImageList;
			}
		}

		/// <summary>
		/// F4 without modifiers opens every selected node whose tag is an ITrlShow in the object
		/// details tool window, titled by the node's ITrl name. Delete without modifiers goes to
		/// DoDelete. Keys with modifiers are ignored.
		/// </summary>
		private void List_KeyUp(object sender, KeyEventArgs e)
		{
            if (e.KeyCode == Keys.F4 && e.Modifiers == Keys.None)
            {
                // Open object in open detail control
                if (this.leftList.List.Selection.Count > 0)
                {
                    foreach (TreeListNode node in this.leftList.List.Selection)
                    {
                        if (node.Tag != null)
                        {
                            ITrlShow showTrl = node.Tag as ITrlShow;
                            if (showTrl != null)
                            {
                                Control control = showTrl.Show();
                                ObjectDetailsControl objectDetailsControl = (ObjectDetailsControl)Global.MainForm.GetToolWin(typeof(ObjectDetailsControl), true);
                                objectDetailsControl.AddControl(control, ((ITrl)showTrl).Name);
                            }
                        }
                    }
                } 
            } else  if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
            {
                DoDelete();
            }
        }

		/// <summary>
		/// Lock notifications for other connections are ignored.
		/// </summary>
		private void NotificationManager_ConnectionLockedEventHandler(object sender, ConnectionLockedEventArgs e)
		{
			if (e.Connection == Connection)
			{
				Locked = e.Locked;
			}
		}

		/// <summary>
		/// Switching to locked clears all nodes and puts a LockedControl over this connection.
		/// Switching back disposes that control and rebuilds the UI. Assigning the current value
		/// does nothing.
		/// </summary>
		private bool Locked
		{
			get { return locked; }
			set
			{
				if (locked != value)
				{
					locked = value;
					if (locked)
					{
						ClearNodes(leftList.List.Nodes, false, false);
						lockedControl = new LockedControl(this, Connection);
						this.Cursor = Cursors.Default;
					}
					else
					{
						if (lockedControl != null)
						{
							lockedControl.Dispose();
							lockedControl = null;
						}
						RebuildUI();
					}
				}
			}
		}

		/// <summary>
		/// Closing the in-place editor always ends editing mode, whether or not a value changed.
		/// </summary>
		private void List_HiddenEditor(object sender, EventArgs e)
		{
			EditingMode = false;
		}

		/// <summary>
		/// Performs an in-place rename. The object supplies the rename SQL and the renamed object;
		/// if the SQL is empty or no new object is returned, nothing runs. The first failing script
		/// result is rethrown and reported through NotificationManager, and the node keeps its old
		/// tag.
		/// </summary>
		private void List_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			ITrl trl = e.Node.Tag as ITrl;
			ITrlRename trlRename = trl as ITrlRename;
			if (e.Value != null && trlRename != null)
			{
				string newName = e.Value.ToString();
				string sql = trlRename.GetRenameSQL(newName);
				ITrl newTrl = trlRename.GetRenamedTrl(newName);
				if (!string.IsNullOrEmpty(sql) && newTrl != null)
				{
					try
					{
						using (ScriptEngine scriptEngine = new ScriptEngine(trl.Connection))
						{
                            // Pins the script to the old object's schema unless the new object is
                            // a type that lives outside schemas.
                            if (!(newTrl is ITrlType) || ((ITrlType)newTrl).InSchema)
							{
								// Fix script engine to dependent schema
								scriptEngine.DefaultSchema = trl.Parser.Schema;
							}
							foreach (CommandResult res in scriptEngine.ExecuteScript(sql))
							{
								if (res.Exception != null)
								{
									throw res.Exception;
								}
							}
							// A successful rename is announced as a drop of the old object
							// followed by a create of the new one. The create carries the recreate
							// source when the new object is an ITrlSource.
							NotificationManager.DBObjectAlert(this, trl, ObjectActivity.Drop, null, sql, null);
							string recreateSQL = ((newTrl as ITrlSource) != null) ? ((ITrlSource)newTrl).RecreateSource : null;
							NotificationManager.DBObjectAlert(this, newTrl, ObjectActivity.Create, recreateSQL, sql, null);
							// Assumes the focused node is the one just edited, and retags it with
							// the renamed object.
							leftList.List.FocusedNode.Tag = newTrl;
							EditingMode = false;
						}
					}
					catch (Exception exception)
					{
						NotificationManager.Exception(sender, exception);
					}
				}
			}
			// Reached on every path, including a null value, an object that cannot be renamed, or
			// a failed script.
			EditingMode = false;
		}

		/// <summary>
		/// Any repository change rebuilds the whole pane.
		/// </summary>
		private void VersionControlInstance_RepositoryUpdated(object sender, EventArgs args)
		{
			RebuildUI();
		}

		private void VersionControlInstance_TrlStatusUpdated(object sender, TrlStatusUpdatedEventArgs args)
		{
			TreeListNode node;
			// Only objects mapped in trl2Node to a node that still carries an ITrl get a new
			// image.
			if (trl2Node.TryGetValue(args.Key, out node) && node.Tag is ITrl)
			{
				SetNodeImage(node, node.Tag as ITrl);
			}
		}

		private void List_CompareNodeValues(object sender, CompareNodeValuesEventArgs e)
		{
			// Folder nodes (SubParentNode tags) are ranked against non-folder nodes with a sign
			// set by the sort direction: -1 ascending and 1 descending when the folder is Node1,
			// mirrored when it is Node2. This keeps folders out of the object runs.
			if (e.Node1.Tag is SubParentNode && !(e.Node2.Tag is SubParentNode))
			{
				e.Result = e.SortOrder == SortOrder.Ascending ? -1 : 1;
				return;
			}
			if (!(e.Node1.Tag is SubParentNode) && e.Node2.Tag is SubParentNode)
			{
				e.Result = e.SortOrder == SortOrder.Ascending ? 1 : -1;
				return;
			}
			// The first column sorts by the integer held in cell 1 of each node, for example 7 and
			// 3 give 4. If either cell is not an int, Result keeps the value the event arrived
			// with.
			if (e.Column == leftList.List.Columns[0])
			{
				int? n1 = e.Node1[1] as int?;
				int? n2 = e.Node2[1] as int?;
				if (n1.HasValue && n2.HasValue)
				{
					e.Result = n1.Value - n2.Value;
				}
			}
			else
			{
				string s1 = e.NodeValue1 as string;
				string s2 = e.NodeValue2 as string;
				// A null cell keeps the extreme start value. Ascending, null against "5" compares
				// double.MaxValue with 5 and gives 1. A non-null string that fails to parse sends
				// both values on to the date test.
				double d1 = (double)(e.SortOrder == SortOrder.Ascending ? double.MaxValue : double.MinValue);
				double d2 = (double)(e.SortOrder == SortOrder.Ascending ? double.MaxValue : double.MinValue);
				if ((e.NodeValue1 == null || s1 != null && double.TryParse(s1, out d1)) && (e.NodeValue2 == null || s2 != null && double.TryParse(s2, out d2)))
				{
					e.Result = d1 < d2 ? -1 : d1 == d2 ? 0 : 1;
				}
				else
				{
					DateTime t1 = e.SortOrder == SortOrder.Ascending ? DateTime.MaxValue : DateTime.MinValue;
					DateTime t2 = e.SortOrder == SortOrder.Ascending ? DateTime.MaxValue : DateTime.MinValue;
					// Same null handling for dates, parsed with the current culture. If either
					// value is neither a number nor a date, Result is left unchanged.
					if ((e.NodeValue1 == null || s1 != null && DateTime.TryParse(s1, out t1)) && (e.NodeValue2 == null || s2 != null && DateTime.TryParse(s2, out t2)))
					{
						e.Result = t1 < t2 ? -1 : t1 == t2 ? 0 : 1;
					}
				}
			}
		}

		private void PopupMenu_BeforePopup(object sender, CancelEventArgs e)
		{
			// Context-menu items and their font are refreshed just before each popup, so they
			// match the current selection.
			UpdateContextMenu();
			UpdateFontOnContextMenu();
		}

		#endregion

		#region connection properties

		protected virtual ITrl ConnectionSchemaTrl
		{
			get
			{
				// Uses the connection's plain schema trl when the connection has no type-specific
				// schema lists or the pane is a tree view. Otherwise the schema trl is copied with
				// its Schema part set to CurrentType, giving a per-type schema list.
				if (!Connection.Capabilities.TypeSpecificSchemaList || this.PaneType == BrowserSettings.LeftPaneType.Treeview || this.PaneType == BrowserSettings.LeftPaneType.ConnectionTreeview)
				{
					return Connection.SchemaTrl;
				}
				else
				{
					return TrlScheme.CreateTrl(new TrlParser(Connection.SchemaTrl) { Schema = CurrentType }.Trl, Connection);
				}
			}
		}

		protected virtual ITrl ConnectionTypeTrl
		{
			get
			{
				// An alternative type trl chosen in BrowserSettings, keyed by the default trl's
				// location, wins if the connection (cast to the concrete Connection class) still
				// offers one at that location. Otherwise the default is returned.
				ITrl def = Connection.TypeTrl;
				string altString = (string) BrowserSettings.Instance.AlternativeTypeTrls[def.Location];
				if (!string.IsNullOrEmpty(altString))
				{
					foreach (ITrl trl in ((Quest.Toad.Db.Connection)Connection).GetTypeTrlAlternatives())
					{
						if (trl.Location == altString)
						{
							return trl;
						}
					}
				}
				return def;
			}
		}

		protected virtual bool ReplacedTabs
		{
			// Always false here; derived controls may override it.
			get { return false; }
		}

		public Control DefaultObjectViewer
		{
			get { return this.defaultObjectViewer; }
			set
			{
				// When a viewer is replaced, cached type controls that have no parent are disposed
				// and the cache is emptied. Controls still placed in a parent are left alone.
				if (this.defaultObjectViewer != value)
				{
					if (this.defaultObjectViewer != null)
					{
						foreach (Control ctrl in typeControls.Values)
						{
							if (ctrl != null && ctrl.IsNotDisposingOrDisposed() && ctrl.Parent == null)
							{
								ctrl.Dispose();
							}
						}
						this.typeControls.Clear();
					}
					if (this.defaultObjectViewer != null)
					{
						this.defaultObjectViewer.Disposed -= new EventHandler(defaultObjectViewer_Disposed);
					}
					this.defaultObjectViewer = value;
					if (value != null)
					{
						this.defaultObjectViewer.Disposed += new EventHandler(defaultObjectViewer_Disposed);
					}
					// After UpdateDov, only the last Fill-docked child survives. With Fill
					// children A, B and C, C is kept and A and B are disposed.
					if (this.defaultObjectViewer != null)
					{
						UpdateDov();
						Control vDov = null;
						foreach (Control control in this.defaultObjectViewer.Controls)
						{
							if (control.Dock == DockStyle.Fill)
							{
								vDov = control;
							}
						}
						foreach (Control control in this.defaultObjectViewer.Controls)
						{
							if (control.Dock == DockStyle.Fill && !ReferenceEquals(control, vDov))
							{
								control.Dispose();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [display column list].
		/// </summary>
		/// <value><c>true</c> if [display column list]; otherwise, <c>false</c>.</value>
		public bool DisplayColumnList
		{
			get { return columnListAvailable; }
			set
			{
				// One chained assignment gives the splitter, the column list and both flags the
				// same value.
				collapsibleSplitter.Visible =
					this.columnList.Visible = this.columnListVisible = this.columnListAvailable = value;
			}
		}

		/// <summary>
		/// Gets or sets Browser
		/// </summary>
		/// <value>The browser.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public DatabaseBrowserForm BrowserForm
		{
			get { return this.browserForm; }
			set
			{
				// The form can be assigned only once; a second assignment throws, so its
				// ConnectionChanged handler is never attached twice.
				if (this.browserForm != null)
				{
					throw new Exception(Global.GetString(typeof(ObjectPaletteControl), "Only allowed to assign the explorer form once"));
				}
				this.browserForm = value;
				this.browserForm.ConnectionChanged += new ConnectionChangedEventHandler(this.ConnectionChangedCallback);
				this.helpTopicProvider.SetHelpTopic(this, "Database_Browser\\Object_Explorer.htm");
			}
		}

		#endregion

		#region change of type

		/// <summary>
		/// With actionsOnly set, only currentActionType follows val. Either change raises
		/// CurrentTypeChanged once. Example: both fields "TABLE", call with ("VIEW", true), then
		/// the action type becomes VIEW, currentType stays TABLE, and the event fires.
		/// </summary>
		private void InternalSetType(string val, bool actionsOnly)
		{
			bool changed = false;
			if (currentActionType != val)
			{
				this.currentActionType = val;
				changed = true;
			}
			if (!actionsOnly && currentType != val)
			{
				this.currentType = val;
				changed = true;
			}
			if (changed)
			{
				// Writes the type and the full call stack to the console on every change.
				Console.WriteLine("Changing to type {0}", currentType);
				Console.WriteLine(new StackTrace(true).ToString());
				EventHandler handler = (EventHandler)(Events[currentTypeChangedEvent]);
				if (handler != null)
				{
					handler(this, EventArgs.Empty);
				}
			}
		}

		public event EventHandler CurrentTypeChanged
		{
			// The handler is kept in the component's Events list under currentTypeChangedEvent,
			// which InternalSetType reads.
			add { Events.AddHandler(currentTypeChangedEvent, value); }
			remove { Events.RemoveHandler(currentTypeChangedEvent, value); }
		}

		/// <summary>
		/// Gets or sets CurrentType
		/// </summary>
		/// <value>The current type.</value>
		public string CurrentType
		{
			get { return this.currentType; }
			set
			{
				// Reassigning the same type, or the literal "EXCEPTION", is ignored.
				if (this.currentType != value && value != "EXCEPTION")
				{
					// Save current selection
					if (this.currentType != null)
					{
						TreeListNode curNode = leftList.List.FocusedNode;
						if (curNode != null)
						{
							ITrl curTrl = curNode.Tag as ITrl;
							if (curTrl != null)
							{
								this.typeLocations[this.currentType] = curTrl.Location;
							}
						}
					}
					// With schema-per-type in a non-tree layout, the schema in use is saved under
					// the outgoing type.
					if (BrowserSettings.Instance.SchemaPerType && !IsTreeView && this.currentType != null)
					{
						if (this.typeSchema == null)
						{
							this.typeSchema = new Dictionary<string, string>();
						}
						this.typeSchema[this.currentType] = this.currentSchema;
					}
					InternalSetType(value, false);
					if (this.currentType != null)
					{
						object obj = typeLocations[this.currentType];
						if (obj != null)
						{
							// Remembered focus from the last visit is queued as recreateLocation
							// so the rebuild can refocus it.
							this.recreateLocation = (string)obj;
						}
						if (BrowserSettings.Instance.SchemaPerType && !IsTreeView && typeSchema != null)
						{
							if (this.typeSchema == null)
							{
								this.typeSchema = new Dictionary<string, string>();
							}
							// TryGetValue sets currentSchema to null for a type never visited, so
							// CurrentSchema then falls back to Connection.LastSchema. The field is
							// set directly, so no content reload runs before RebuildUI.
							this.typeSchema.TryGetValue(this.currentType, out this.currentSchema);
						}
					}
					this.RebuildUI();
				}
			}
		}

		#endregion

		#region m_criteria

		/// <summary>
		/// Gets or sets CurrentCriteria
		/// </summary>
		/// <value>The criteria value.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public string CurrentCriteria
		{
			get
			{
				// Returns the stored filter for the current type trl as text. Without one it
				// returns the default criteria, and if building that default throws, it returns
				// the ContainsLike default.
				ITrl trl = CurrentTypeTrl;
				if (trl != null)
				{
					FilterInfo info = Global.Settings.FilterContext[trl];
					if (info != null)
					{
						return info.ToString();
					}
				}
				try
				{
					return FilterInfo.DefaultCriteria();
				}
				catch
				{
					return FilterInfo.DefaultCriteria(FilterCriteriaType.ContainsLike);
				}
			}
			set
			{
				ITrl trl = CurrentTypeTrl;
				ITrlFilter filter = trl as ITrlFilter;
				// Only filterable types accept criteria. The stored FilterInfo is cloned, or a
				// fresh FilterInfoType instance is created, so the stored one is replaced rather
				// than edited in place.
				if (filter != null)
				{
					FilterInfo info = Global.Settings.FilterContext[trl];
					if (info == null)
					{
						info = (FilterInfo)Activator.CreateInstance(filter.FilterInfoType);
					}
					else
					{
						info = (FilterInfo)info.Clone();
					}
					// Unchanged criteria text does nothing.
					if (info.ToString() != value)
					{
						info.FromString(value);
						Global.Settings.FilterContext[trl] = info;
						UpdateCriteria();
						StartRecreate();
						prefilledRecreating = true;
						ITrlCache cache = trl as ITrlCache;
						// Filters that need fresh data invalidate a cacheable type's cache; any
						// other case just reloads content.
						if (cache != null && info.NeedsCacheInvalidation)
						{
							cache.InvalidateCache();
						}
						else
						{
							UpdateContent();
						}
					}
				}
			}
		}

		#endregion

		#region paneType

		/// <summary>
		/// Gets PaneType
		/// </summary>
		/// <value>The type of the pane.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[System.ComponentModel.Browsable(false)]
		public BrowserSettings.LeftPaneType PaneType
		{
			get
			{
				// A heterogeneous query always shows the connection tree, whatever the field
				// holds.
				if (heterogeneousQuery)
				{
					return BrowserSettings.LeftPaneType.ConnectionTreeview;
				}
				// Default is resolved from the browser settings on first read and then kept; settings
				// that never chose a layout give the drop-down of types the designer lays out.
				if (this.paneType == BrowserSettings.LeftPaneType.Default)
				{
					this.paneType = BrowserSettings.Instance.PaneType == BrowserSettings.LeftPaneType.Default ? BrowserSettings.LeftPaneType.Dropdown : BrowserSettings.Instance.PaneType;
				}
				return this.paneType;
			}
			set
			{
				// Compares against the resolved getter value. In a heterogeneous query the field
				// is updated but no rebuild runs and the getter keeps returning
				// ConnectionTreeview.
				if (this.PaneType != value)
				{
					this.paneType = value;
					if (!heterogeneousQuery)
					{
						RebuildUI();
					}
				}
			}
		}

		#endregion

		#region misc

		/// <summary>
		/// Gets ItemCountString
		/// </summary>
		/// <value>The item count string.</value>
		public string ItemCountString
		{
			get
			{
				// In flat layouts only top-level nodes are counted, and exactly 1 uses the
				// singular text, for example 0 nodes gives "0 items, 0 selected". Tree views
				// report only the selection.
				int selCount = ((IUIInvocationPoint)this).GetSelCount();
				if (!IsTreeView)
				{
					int itemCount = this.leftList.List.Nodes.Count;
					if (itemCount != 1)
					{
						return
							Global.GetString(typeof(ObjectPaletteControl), "{0} items, {1} selected", itemCount, selCount);
					}
					return Global.GetString(typeof(ObjectPaletteControl), "1 item, {0} selected", selCount);
				}
				return Global.GetString(typeof(ObjectPaletteControl), "{0} selected", selCount);
			}
		}

		/// <summary>
		/// Gets LastLocation
		/// </summary>
		/// <value>The last location.</value>
		public string LastLocation
		{
			get { return this.lastLocation; }
		}

		/// <summary>
		/// Gets or sets CurrentSchema
		/// </summary>
		/// <value>The current schema.</value>
		public string CurrentSchema
		{
			get
			{
				// A null schema falls back to the connection's last schema.
				if (currentSchema == null && Connection != null)
				{
					return Connection.LastSchema;
				}
				return currentSchema;
			}
			set
			{
				if (this.currentSchema != value)
				{
					this.currentSchema = value;
					ITrl t = CurrentTypeTrl;
					ITrlType lt = t as ITrlType;
					// Content reloads when the type trl is not an ITrlType, lives in a schema, or
					// has a parent description in its settings.
					if (lt == null || lt.InSchema || TypeSettings(t).ParentDescription != null)
					{
						UpdateContent();
					}
					// Remembered per-type focus belongs to the old schema and is discarded.
					this.typeLocations.Clear();
					if (Connection != null && value != null && !IsTreeView)
					{
						// Tree views and null values do not update the connection's last schema.
						this.Connection.LastSchema = this.lastSchema = value;
					}
					// The handler is detached while EditValue is set, so updating the list does
					// not re-enter through schemaList_SelectedIndexChanged.
					schemaList.SelectedIndexChanged -= new EventHandler(schemaList_SelectedIndexChanged);
					schemaList.EditValue = this.currentSchema;
					schemaList.SelectedIndexChanged += new EventHandler(schemaList_SelectedIndexChanged);
				}
			}
		}

		/// <summary>
		/// Gets CurrentTypeTrl
		/// </summary>
		/// <value>The current type trl.</value>
		public ITrl CurrentTypeTrl
		{
			get
			{
				// A new type trl is built on every read, and the help topic is set to match it as
				// a side effect.
				ITrl trl = CreateTypeTrl(this.currentType, true);
				SetHelpTopic(trl);
				return trl;
			}
		}

		#endregion
    }
}
