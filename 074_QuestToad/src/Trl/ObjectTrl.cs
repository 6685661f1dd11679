/*
 * Builds the tabbed views for database-object trls and holds their cached metadata. ProcessedTabs
 * filters and orders an object's child trls into named tabs, using security checks and per-type
 * browser settings. CreateControl turns those tabs into empty document windows in an
 * ObjectControl's dock manager, arranged by each child's dock side. ShowObjectControl reuses an
 * earlier control when its window titles match the new tabs. LoadTabs fills each window's content
 * only once it is visible or selected. ObjectTrl also keeps comments, dependency lists and
 * relations in a SimpleObjectCache, writing trls as location strings and rebuilding trls from them
 * on read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows.Forms;


using ActiproSoftware.UIStudio.Dock;
using Quest.Toad.ActionManagement;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Dov;
using Quest.Toad.Exceptions;
using Quest.Toad.Settings;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Trl {
	/// <summary>
	/// Base for trls that stand for a database object with child trls; the children returned by
	/// GetTrls become the tabs of its view, and both constructors set OnlyMemory on the cached
	/// base.
	/// </summary>
	public abstract class ObjectTrl : CachedTrl, ITrlShowExtended, ITrlShow, ITrlExtraColumns, ITrlExtraColumnsAssignable, ITrlList, ITrlUpdate, ITrlImages, ITrlType, ITrlObject, ITrlContents, ITrlImagesNoConnection {
		/// <summary>
		/// Pairs the caption shown on a tab with the child trl it displays; the caption is matched
		/// against window Text when existing windows are looked up again.
		/// </summary>
		private struct TabInfo
		{
			public string name;
			public ITrl trl;

			public TabInfo(string name, ITrl trl)
			{
				this.name = name;
				this.trl = trl;
			}
		}

		/// <summary>
		/// Re-docks the windows already in the control into the default arrangement, taking them in
		/// processed-tab order and placing each by its trl's dock side; windows whose title matches
		/// no tab are left where they are.
		/// </summary>
		internal static void DefaultLayout(ObjectControl parentcontrol) {
			DocumentWindow selectdocwindow = parentcontrol.Manager.SelectedDocument as DocumentWindow;
			DocumentWindow[] windows = (DocumentWindow[])(parentcontrol.Manager.DocumentWindows.ToArray(typeof(DocumentWindow)));
			Dictionary<ActionDockLocation,DocumentWindow> dict = new Dictionary<ActionDockLocation,DocumentWindow>();	//	Keep track for each section of the last window that was (just or before) docked
			bool first = true;
			foreach (TabInfo info in ProcessedTabs((ITrl)((Control)parentcontrol).Tag)) {
				DocumentWindow window = null;
				// Matching is by title, and a matched slot is nulled so two tabs with the same
				// caption claim two different windows.
				for (int j = 0; j < windows.Length; j++) {
					if (windows[j] != null && windows[j].Text == info.name) {
						window = windows[j];
						windows[j] = null;
						break;
					}
				}
				// A tab with no window of that title is skipped, so it neither fills a side nor
				// clears the first flag.
				if (window == null) continue;
				ActionDockLocation location;
				ITrlObjectDock ctrl = info.trl as ITrlObjectDock;
				if (ctrl != null) {
					
					location = ctrl.DockSide;
				} else {
					// Children that do not implement ITrlObjectDock go to the Left side.
					location = ActionDockLocation.Left;
				}
				// This side already has a window, so that window is activated first; the content
				// control is then detached, the old window disposed, and a new window with the
				// same title, Tag and control is created after that activation and becomes the
				// side's latest window.
				if (dict.ContainsKey(location)) {
					((TabbedMdiWindow)(dict[location])).Activate();
					if (window.Controls.Count > 0) {
						Control control = window.Controls[0];
						control.Parent = null;
						string title = window.Text;
						window.Dispose();
						DocumentWindow newWindow = new DocumentWindow(parentcontrol.Manager, null, title, null, control);
						// The selection must point at the live window, or the final Activate would
						// target a disposed one.
						if (window == selectdocwindow)
							selectdocwindow = newWindow;
						newWindow.Tag = window.Tag;
						window = newWindow;
						((TabbedMdiWindow)window).Activate();
					}
					dict[location] = window;
				} else {
					dict[location] = window;
					//	First tab is created in parent.Manager, tab-windows cannot exist on their own, although you can merge them into the parent.Managers structure
					//   so we don't need first tab to be moved.
					if (!first) {
						((TabbedMdiWindow)window).Activate();
						// A side's first window, when it is not the very first window, splits the
						// layout: Bottom and Right move the new window into a new vertical or
						// horizontal container, while Top and Left move the existing Right window,
						// if any, instead. Example: Left then Right gives Left in place and Right
						// in a new horizontal container.
						switch (location) {
							case ActionDockLocation.Top:
								if (dict.ContainsKey(ActionDockLocation.Right)) {
									((TabbedMdiWindow)(dict[ActionDockLocation.Right])).MoveToNewVerticalTabbedMdiContainer();
								}
								break;
							case ActionDockLocation.Bottom:
								((TabbedMdiWindow)window).MoveToNewVerticalTabbedMdiContainer();
								break;
							case ActionDockLocation.Left:
								if (dict.ContainsKey(ActionDockLocation.Right)) {
									((TabbedMdiWindow)(dict[ActionDockLocation.Right])).MoveToNewHorizontalTabbedMdiContainer();
								}
								break;
							case ActionDockLocation.Right:
								((TabbedMdiWindow)window).MoveToNewHorizontalTabbedMdiContainer();
								break;
						}
					} else {
						first = false;
					}
				}
			}
			// Restores the window that was selected before the rearrangement.
			if (selectdocwindow != null) {
				((TabbedMdiWindow)selectdocwindow).Activate();
			}
		}
		
		/// <summary>
		/// Returns TabInfo entries sorted by tab number. Only ITrlShow children whose location
		/// contains '/' and that pass TrlSecurity are kept. The settings key is the connection type
		/// (or "Any"), a colon, the parser type, a dot and the decoded last location segment; for a
		/// child with no connection, type T and segment S, that is "Any:T.S". A non-ITrlList parent
		/// gives an empty list.
		/// </summary>
		private static ArrayList ProcessedTabs(ITrl parent) {
			ITrlList l = parent as ITrlList;
			ArrayList result = new ArrayList();
			if (l != null) {
				SortedList tabs = new SortedList();
				// Children without settings are numbered 1000, 1001 and so on in GetTrls order, so
				// configured Order values below 1000 sort ahead of them. Two tabs with the same
				// number make SortedList.Add throw.
				int tabNumber = 1000;
				foreach (ITrl t in l.GetTrls()) {
					if (t is ITrlShow) {
						int n = t.Location.LastIndexOf('/');
						if (n >= 0) {
							string type = TrlParser.Decode(t.Location.Substring(n+1));
							if (TrlSecurity.CheckSecurity(parent.Connection, t.Parser.Type, type)) {
								string conn = t.Connection == null ? "Any" : t.Connection.Type;
								BrowserSettings.TabSetting ts = (BrowserSettings.TabSetting)BrowserSettings.Instance.TypeSettings[conn + ":" + t.Parser.Type + "." + type];
								int tabNum = tabNumber;
								string tabName = t.Name;
								if (ts != null) {
									// Hidden tabs are dropped before tabNumber advances, so they
									// use up no default number.
									if (!ts.Visible) continue;
									tabNum = ts.Order;
									tabName = ts.Caption;
								}
								tabs.Add(tabNum,new TabInfo(tabName,t));
								tabNumber++;
							}
						}
					}
				}
				// SortedList enumerates in ascending key order, and that order becomes the tab
				// order.
				foreach (DictionaryEntry entry in tabs) {
					result.Add((TabInfo)entry.Value);
				}
			}
			return result;
		}

		/// <summary>
		/// Shared handler for the control's Load event and three dock manager events; the sender
		/// may be the ObjectControl or its DockManager. Each window that still holds a trl in Tag
		/// and is visible or selected gets its content built now. Tag is cleared once content
		/// exists, so each window is loaded once. Show errors become an ExceptionControl in the
		/// window.
		/// </summary>
		internal static void LoadTabs(object sender, EventArgs e) {
			ObjectControl c = sender as ObjectControl;
			if (c != null) sender = c.Manager;
			DockManager manager = sender as DockManager;
			if (manager != null) {
				foreach (DocumentWindow dc in manager.DocumentWindows) {
					if (dc == null) continue;
					if (dc.Tag == null) continue;
					if (!dc.Visible && dc != manager.SelectedDocument) continue;
					// Every non-null window Tag must implement ITrlShow, or this cast throws.
					ITrlShow ts = (ITrlShow)dc.Tag;
					Control cc;
					ITrlShowExtended showExtended = dc.Tag as ITrlShowExtended;
					// With exactly one existing control, ShowExtended receives it as the previous
					// control so it can reuse it; ShowObjectControl does this for nested object
					// views.
					if (showExtended != null && dc.Controls.Count == 1) {
						Control c2 = dc.Controls[0];
						try {
							cc = showExtended.Show(c2);
						} catch(Exception ex) {
							cc = new ExceptionControl(ex);
						}
					} else {
						try {
							cc = ts.Show();
						} catch(Exception ex) {
							cc = new ExceptionControl(ex);
						}
					}
					// A null result leaves Tag set, so a later event tries again.
					if (cc != null) {
						cc.Dock = DockStyle.Fill;
						cc.Parent = dc;
						dc.Tag = null;
					}
					// Controls other than the new one are hidden now and disposed through
					// BeginInvoke, which posts the Dispose to the message queue to run after the
					// current event.
					foreach (Control control in dc.Controls) {
						if (control != cc) {
							control.Hide();
							control.BeginInvoke(new System.Threading.ThreadStart(control.Dispose));
						}
					}
				}
			}
		}

		/// <summary>
		/// Localized caption of the folder that holds system objects; it is the initial
		/// SystemFolder of every instance.
		/// </summary>
		public static string SystemFolderString = Global.GetString(typeof(ObjectTrl),"System Objects");
		private string systemFolder = SystemFolderString;
		protected string SystemFolder
		{
			get { return systemFolder; }
			set { systemFolder = value; }
		}
		public abstract TrlCollection GetTrls();
		/// <summary>
		/// Read by DisplayName to choose between the schema-qualified object name and Name.
		/// </summary>
		private bool showSchema;
		/// <summary>
		/// Show database object names with or without schema.
		/// </summary>
		public bool ShowSchema
		{
			get { return showSchema; }
			set { showSchema = value; }
		}
		/// <summary>
		/// Returns owner of database object
		/// </summary>
		protected virtual string GetSchema()
		{
			return Parser.Schema;
		}

		public ObjectTrl(string trl, IConnection conn) : base(trl,conn) {
			OnlyMemory = true;
		}
		public ObjectTrl(ITrlParser parser, IConnection conn) : base(parser,conn) {
			OnlyMemory = true;
		}

		/// <summary>
		/// Both image indexes start at -1, the same value StateImageIndex always returns.
		/// </summary>
		private int imageIndex = -1;
		
		public virtual int ImageIndex {
			get {
				return imageIndex;
			}

			set {
				imageIndex = value;
			}
		}

		/// <summary>
		/// The selected image is the same as the normal image unless a subclass overrides this.
		/// </summary>
		public virtual int SelectedImageIndex {
			get {
				return ImageIndex;
			}
		}

		public virtual int StateImageIndex {
			get {
				return -1;
			}
		}
		/// <summary>
		/// Default image index to use if no connection passed in
		/// </summary>
		public int ImageIndexNoConnection
		{
			get { return imageIndexNoConnection; }
			set { imageIndexNoConnection = value; }
		}
		/// <summary>
		/// Image index for use when there are no connections
		/// </summary>
		private int imageIndexNoConnection = -1;
		
		/// <summary>
		/// Show always builds a new control; Show(previous) can reuse one.
		/// </summary>
		public virtual Control Show()
		{
			return ShowTabs(this);
		}
		public virtual Control Show(Control previous)
		{
			return ShowObjectControl(this, previous);
		}
		/// <summary>
		/// Returns a new <see cref="ObjectControl" /> instance.
		/// </summary>
		/// <param name="trl">The trl representing the Object.</param>
		/// <param name="previous">The previously used <see cref="ObjectControl" /> instance (used to reduce the amount of flicker).</param>
		public static Control ShowObjectControl(ITrl trl, Control previous) {
			bool bg = false;
			ITrlUpdate toUpdate = trl as ITrlUpdate;
			if (toUpdate != null) {
				bg = toUpdate.BackgroundProcessing;
			}
			// Tabs are computed before the previous-control check; when there is no previous
			// control, ShowTabs computes them again.
			ArrayList tabs = ProcessedTabs(trl);
			ObjectControl prev = previous as ObjectControl;
			if (prev == null) {
				return ShowTabs(trl);
			}
				bool reuse = true;
				DocumentWindow[] windows = (DocumentWindow[])(prev.Manager.DocumentWindows.ToArray(typeof(DocumentWindow)));
				DocumentWindow[] orderedWindows = null;
				if (prev != null && prev.Tag.GetType() == trl.GetType()) {
					if (tabs.Count != windows.Length) {
						reuse = false;
					} else {
						orderedWindows = new DocumentWindow[windows.Length];
						int j = 0;
						foreach (TabInfo info in tabs) {
							int i = 0;
							for (; i < windows.Length; i++) {
								DocumentWindow window = windows[i];
								if (window != null && window.Text == info.name) {
									orderedWindows[j] = window;
									windows[i] = null;
									break;
								}
							}
							// The loop ran off the end, so no unclaimed window has this tab's
							// title.
							if (i == windows.Length) {
								reuse = false;
								break;
							}
							j++;
						}
					}
				} else {
					reuse = false;
				}
				if (reuse) {
					// The trl's live cache is found and released right away, as CreateControl also
					// does.
					ILiveCache c = LiveCache.FindAndLockCache(trl);
					if (c != null) {
						c.Release();
					}
					// Tag and Trl both switch to the new trl; Tag is what the next reuse check
					// compares.
					prev.Tag = prev.Trl = trl;
					int i = 0;
					foreach (TabInfo info in tabs) {
						DocumentWindow dw = orderedWindows[i];
						// Setting Tag marks the window for reloading by LoadTabs.
						dw.Tag = info.trl;
						// Windows other than the selected one release the locks of their IDov
						// controls, since their content is about to be replaced; the selected
						// window's control can be handed to ShowExtended by LoadTabs.
						if (dw != prev.Manager.SelectedDocument) {
							foreach (object ctrl in dw.Controls) {
								IDov dov = ctrl as IDov;
								if (dov != null) {
									dov.ReleaseLocks();
								}
							}
						}
						ITrlUpdate tabUpdate = info.trl as ITrlUpdate;
						if (tabUpdate != null) {
							tabUpdate.BackgroundProcessing = bg;
						}
						i++;
					}
					// Loads the retargeted windows at once instead of waiting for a dock event.
					LoadTabs(prev.Manager, null);
					return prev;
				} else {
					return CreateControl(trl, tabs, bg);
				}
		}

		/// <summary>
		/// Creates one empty DocumentWindow per ITrlShow tab, with the child trl in its Tag, and
		/// leaves content creation to LoadTabs. Windows are arranged by dock side with the same
		/// rules as DefaultLayout. Each child's BackgroundProcessing is set to the parent's, and
		/// help file and topic come from ITrlHelpTopic children.
		/// </summary>
		private static ObjectControl CreateControl(ITrl parenttrl, ArrayList tabs, bool background) {
			ILiveCache c = LiveCache.FindAndLockCache(parenttrl);
			if (c != null) {
				c.Release();
			}
			ObjectControl objectControl = new ObjectControl();
			objectControl.Trl = parenttrl;
			DocumentWindow firstWindow = null;
			Dictionary<ActionDockLocation,DocumentWindow> dict = new Dictionary<ActionDockLocation,DocumentWindow>();	//	Keep track for each section of the last window that was (just or before) docked
			foreach (TabInfo trl in tabs) {
				ITrlUpdate toUpdate = trl.trl as ITrlUpdate;
				if (toUpdate != null) {
					toUpdate.BackgroundProcessing = background;
				}
				ITrlShow toShow = trl.trl as ITrlShow;
				if (toShow != null) {
					DocumentWindow window = new DocumentWindow(objectControl.Manager, null, trl.name, null, null);
					window.Tag = trl.trl;

					ActionDockLocation location;
					ITrlObjectDock ctrl = trl.trl as ITrlObjectDock;
					if (ctrl != null) {
						location = ctrl.DockSide;
					} else {
						location = ActionDockLocation.Left;
					}
					// Another window on a side already used: the side's last window is activated
					// before the new one, and the new window becomes the side's latest.
					if (dict.ContainsKey(location)) {
						((TabbedMdiWindow)(dict[location])).Activate();
						((TabbedMdiWindow)window).Activate();
						dict[location] = window;
					} else {
						dict[location] = window;
						((TabbedMdiWindow)window).Activate();
						//	First tab is created in parent.Manager, tab-windows cannot exist on their own, although you can merge them into the parent.Managers structure
						//   so we don't need first tab to be moved.
						if (firstWindow != null) {
							switch (location) {
								case ActionDockLocation.Top:
									if (dict.ContainsKey(ActionDockLocation.Right)) {
										((TabbedMdiWindow)(dict[ActionDockLocation.Right])).MoveToNewVerticalTabbedMdiContainer();
									}
									break;
								case ActionDockLocation.Bottom:
									((TabbedMdiWindow)window).MoveToNewVerticalTabbedMdiContainer();
									break;
								case ActionDockLocation.Left:
									if (dict.ContainsKey(ActionDockLocation.Right)) {
										((TabbedMdiWindow)(dict[ActionDockLocation.Right])).MoveToNewHorizontalTabbedMdiContainer();
									}
									break;
								case ActionDockLocation.Right:
									((TabbedMdiWindow)window).MoveToNewHorizontalTabbedMdiContainer();
									break;
							}
						}
					}
					// The first shown tab is remembered and activated at the end, so the view
					// opens on it.
					if (firstWindow == null) {
						firstWindow = window;
					}
					ITrlHelpTopic helptrl = trl.trl as ITrlHelpTopic;
					if (helptrl != null) {
						objectControl.HelpProvider.SetHelpFile(window, helptrl.HelpFile);
						objectControl.HelpProvider.SetHelpTopic(window, helptrl.HelpTopic);
					}
				}
			}
			// Tag holds the parent trl; ShowObjectControl compares its type when deciding on
			// reuse.
			objectControl.Tag = parenttrl;
			objectControl.Load += LoadTabs;
			if (firstWindow != null) {
				((TabbedMdiWindow)firstWindow).Activate();
			}
			// The handlers are attached after the windows are built and the first is activated,
			// and LoadTabs is then called directly to fill the visible windows.
			objectControl.Manager.SelectedDocumentChanged += LoadTabs;
			objectControl.Manager.WindowActivated += LoadTabs;
			objectControl.Manager.SelectedTabbedMdiContainerChanged += LoadTabs;
			LoadTabs(objectControl,null);
			return objectControl;
		}

		/// <summary>
		/// Always builds a new control, carrying the parent's BackgroundProcessing to every tab.
		/// </summary>
		public static Control ShowTabs(ITrl parenttrl)
		{
			bool bg = false;
			ITrlUpdate toUpdate = parenttrl as ITrlUpdate;
			if (toUpdate != null) {
				bg = toUpdate.BackgroundProcessing;
			}
			ArrayList tabs = ProcessedTabs(parenttrl);
			return CreateControl(parenttrl, tabs, bg);
		}

		/// <summary>
		/// The members below dereference this, so they need the live cache to be a
		/// SimpleObjectCache.
		/// </summary>
		private SimpleObjectCache CacheObject {
			get {
				return GetLiveCache() as SimpleObjectCache;
			}
		}

		public bool HasCachedComment {
			get {
				return CacheObject.HasComment;
			}
		}

		/// <summary>
		/// Each setter writes the value into the cache object and then passes it to CacheData to
		/// store it.
		/// </summary>
		public string CachedComment {
			get {
				return CacheObject.Comment;
			}
			set {
				CacheObject.Comment = value;
				CacheData(CacheObject);
			}
		}
		
		public bool HasCachedUses
		{
			get { return CacheObject.HasUses; }
		}
		/// <summary>
		/// Rebuilds trls from the stored locations with this trl's Connection; no stored uses gives
		/// an empty collection.
		/// </summary>
		public TrlCollection CachedUses {
			get {
				TrlCollection result = new TrlCollection();
				SimpleObjectCache cache = CacheObject;
				if (cache.Uses != null) {
					foreach (string t in cache.Uses) {
							result.Add(TrlScheme.CreateTrl(t, Connection));
					}
				}
				return result;
			}
			// Only each trl's Location is stored; a null value stores an empty list.
			set {
				StringCollection use = new StringCollection();
				if (value != null) {
					foreach (ITrl t in value) {
						use.Add(t.Location);
					}
				}
				CacheObject.Uses = use;
				CacheData(CacheObject);
			}
		}

		public bool HasCachedUsedBy
		{
			get { return CacheObject.HasUsedBy; }
		}
		public TrlCollection CachedUsedBy {
			get {
				TrlCollection result = new TrlCollection();
				SimpleObjectCache cache = CacheObject;
				if (cache.UsedBy != null) {
					foreach (string t in cache.UsedBy) {
							result.Add(TrlScheme.CreateTrl(t, Connection));
					}
				}
				return result;
			}
			set {
				StringCollection useda = new StringCollection();
				if (value != null) {
					foreach (ITrl t in value) {
						useda.Add(t.Location);
					}
				}
				CacheObject.UsedBy = useda;
				CacheData(CacheObject);
			}
		}

		public bool HasCachedReferedBy
		{
			get { return CacheObject.HasReferedBy; }
		}

		public bool HasCachedReferedTo
		{
			get { return CacheObject.HasReferedTo; }
		}

		/// <summary>
		/// Rebuilds relations from stored entries: both ends through TrlScheme.CreateTrl and the
		/// item lists as BaseTrl, all on this trl's Connection. No stored entries gives an empty
		/// array.
		/// </summary>
		public TrlRelation[] CachedReferedBy{
			get{
				SimpleObjectCache cache = CacheObject;
				if (cache.ReferedBy!=null) {
					TrlRelation[] result = new TrlRelation[cache.ReferedBy.Length];
					for(int i = 0; i < cache.ReferedBy.Length; i++)
					{
						SimpleObjectCache.RelationEntry entry = cache.ReferedBy[i];
						ITrl from = TrlScheme.CreateTrl(entry.ReferedFrom, Connection);
						ITrl to = TrlScheme.CreateTrl(entry.ReferedTo, Connection);
						ITrl[] fromitems = new ITrl[entry.ReferedFromItems.Count];
						for (int k = 0; k < fromitems.Length; k++) {
							fromitems[k] = new BaseTrl((string)entry.ReferedFromItems[k],Connection);
						}
						ITrl[] toitems = new ITrl[entry.ReferedToItems.Count];
						for (int k = 0; k < toitems.Length; k++) {
							toitems[k] = new BaseTrl((string)entry.ReferedToItems[k],Connection);
						}
						result[i] = new TrlRelation(entry.Name, to, toitems, from, fromitems);
					}
					return result;
				}
				return new TrlRelation[0];
			}
			// Flattens each relation into an entry of location strings, skipping item lists that
			// are null; a null value stores an empty array.
			set{
				SimpleObjectCache.RelationEntry[] result;
				if (value != null)
				{
					result = new SimpleObjectCache.RelationEntry[value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						SimpleObjectCache.RelationEntry entry = new SimpleObjectCache.RelationEntry();
						entry.Name = value[i].Name;
						entry.ReferedFrom = value[i].ReferedFrom.Location;
						if (value[i].ReferedFromItems!=null)
						{
							foreach (ITrl trl in value[i].ReferedFromItems)
							{
								entry.ReferedFromItems.Add(trl.Location);
							}
						}
						entry.ReferedTo = value[i].ReferedTo.Location;
						if (value[i].ReferedToItems!=null)
						{
							foreach (ITrl trl in value[i].ReferedToItems)
							{
								entry.ReferedToItems.Add(trl.Location);
							}
						}
						result[i] = entry;
					}
				}
				else
					result = new SimpleObjectCache.RelationEntry[0];

				CacheObject.ReferedBy = result;
				CacheData(CacheObject);
			}
		}

		/// <summary>
		/// Same conversion as CachedReferedBy, applied to the ReferedTo entries.
		/// </summary>
		public TrlRelation[] CachedReferedTo{
			get{
				if (CacheObject.ReferedTo!=null) {
					TrlRelation[] result = new TrlRelation[CacheObject.ReferedTo.Length];
					for(int i = 0; i < CacheObject.ReferedTo.Length; i++)
					{
						SimpleObjectCache.RelationEntry entry = CacheObject.ReferedTo[i];
						ITrl from = TrlScheme.CreateTrl(entry.ReferedFrom, Connection);
						ITrl to = TrlScheme.CreateTrl(entry.ReferedTo, Connection);
						ITrl[] fromitems = new ITrl[entry.ReferedFromItems.Count];
						for (int k = 0; k < fromitems.Length; k++) {
							fromitems[k] = new BaseTrl((string)entry.ReferedFromItems[k],Connection);
						}
						ITrl[] toitems = new ITrl[entry.ReferedToItems.Count];
						for (int k = 0; k < toitems.Length; k++) {
							toitems[k] = new BaseTrl((string)entry.ReferedToItems[k],Connection);
						}
						result[i] = new TrlRelation(entry.Name, to, toitems, from, fromitems);
					}
					return result;
				}
				return new TrlRelation[0];
			}
			set{
				SimpleObjectCache.RelationEntry[] result;
				if (value != null)
				{
					result = new SimpleObjectCache.RelationEntry[value.Length];
					for (int i = 0; i < value.Length; i++)
					{
						SimpleObjectCache.RelationEntry entry = new SimpleObjectCache.RelationEntry();
						entry.Name = value[i].Name;
						entry.ReferedFrom = value[i].ReferedFrom.Location;
						if (value[i].ReferedFromItems!=null)
						{
							foreach (ITrl trl in value[i].ReferedFromItems)
							{
								entry.ReferedFromItems.Add(trl.Location);
							}
						}
						entry.ReferedTo = value[i].ReferedTo.Location;
						if (value[i].ReferedToItems!=null)
						{
							foreach (ITrl trl in value[i].ReferedToItems)
							{
								entry.ReferedToItems.Add(trl.Location);
							}
						}
						result[i] = entry;
					}
				}
				else
					result = new SimpleObjectCache.RelationEntry[0];

				CacheObject.ReferedTo = result;
				CacheData(CacheObject);
			}
		}

		/// <summary>
		/// No data is generated for this trl; EncapsulateData wraps whatever data arrives in a
		/// SimpleObjectCache tied to this trl.
		/// </summary>
		protected override object GenerateData {
			get {
				return null;
			}
		}

		protected override object EncapsulateData(object data) {
			return new SimpleObjectCache(this,data);
		}
		#region ITrlUpdate Members

		/// <summary>
		/// Always reports that no processing is running.
		/// </summary>
		public bool Processing {
			get {
				return false;
			}
		}

		/// <summary>
		/// Copied from a parent onto its child tabs when the object view is created or reused.
		/// </summary>
		private bool backgroundProcessing;
		public bool BackgroundProcessing {
			get {
				return backgroundProcessing;
			}
			set {
				backgroundProcessing = value;
			}
		}

		#endregion

		#region ITrlObject Members

		public virtual bool InSchema {
			get {
				return true;
			}
		}

		private string subFolder;
		public virtual string ParentDescription {
			get {
				return null;
			}
		}

		private bool systemObject;
		public virtual bool SystemObject {
			get {
				return systemObject;
			}
			set {
				systemObject = value;
			}
		}

		/// <summary>
		/// Name to use when applying file filters
		/// </summary>
		public virtual string FilterName
		{
			get { return Name; }
		}
		public virtual string DisplayName
		{
			get
			{
				// With ShowSchema on and a database object name, schema S and object O give "S.O";
				// otherwise Name is used.
				if (showSchema && Parser.DatabaseObject != null)
				{
					return GetSchema() + "." + Parser.DatabaseObject;
				}
				return Name;
			}
		}

		/// <summary>
		/// System objects always report SystemFolder; setting a subfolder also clears SystemObject.
		/// </summary>
		public virtual string SubFolder {
			get {
				if (SystemObject) {
					return SystemFolder;
				}
				return subFolder;
			}
			set {
				subFolder = value;
				SystemObject = false;
			}
		}

		private List<TrlExtraColumnValue> extraColumns;
		public virtual List<TrlExtraColumnValue> ExtraColumns {
			get { return extraColumns; }
		}
		public virtual void SetExtraColumns(List<TrlExtraColumnValue> extra)
		{
			extraColumns = extra;
		}
		/// <summary>
		/// Returns the first child whose location ends in "/DATA", or null; GetPropertyTrl does the
		/// same for "/PROPERTIES".
		/// </summary>
		public virtual ITrl GetContentTrl() {
			foreach(ITrl t in GetTrls()) {
				if (t.Location.EndsWith("/DATA")) {
					return t;
				}
			}
			return null;
		}
		public virtual ITrl GetPropertyTrl() {
			foreach(ITrl t in GetTrls()) {
				if (t.Location.EndsWith("/PROPERTIES")) {
					return t;
				}
			}
			return null;
		}
		#endregion

	}

	/// <summary>
	/// A BaseTrl that also carries one object of any type in Data.
	/// </summary>
	public class DataTrl : BaseTrl,ITrlData {
		
		public DataTrl(string trl, IConnection connection) : base(trl,connection)
		{
		}

		public DataTrl(string trl) : base(trl)
		{
		}

		public DataTrl(TrlParser parser, IConnection connection) : base(parser,connection)
		{
		}

		public DataTrl(TrlParser parser) : base(parser)
		{
		}
	
		private object data;

		public virtual object Data {
			get {
				return data;
			}
			set {
				data = value;
			}
		}
	}

}

namespace Quest.Toad.Shortcuts {
	
	/// <summary>
	/// The shortcut list is static, so every instance shares the shortcuts added through
	/// AddShortcut.
	/// </summary>
	public sealed class CustomShortcutProvider : IShortcutFacility {
		private static System.Collections.ArrayList shortcuts = new System.Collections.ArrayList();

		public CustomShortcutProvider() {}
		
		public Shortcut[] GetShortcuts() {
			foreach (Facility f in FacilityFactory.GetFacilities("Module/CustomShortcuts")) {
				Type t = f.ImplementationType.GetType();
			}
			// ToArray copies the list into a new Shortcut array, so callers cannot change the
			// shared list through it.
			return (Shortcut[])shortcuts.ToArray(typeof(Shortcut));
		}

		public static void AddShortcut(Shortcut shortcut) {
			shortcuts.Add(shortcut);
		}

		public static void RemoveShortcut(Shortcut shortcut) {
			shortcuts.Remove(shortcut);
		}		
	}
	
}


namespace Quest.Toad.Security {
	/// <summary>
	/// Offers one "Role" SecurityClass per row returned by FetchRoleSql; a null connection gives an
	/// empty collection.
	/// </summary>
	public sealed class RoleSecurityClasses : ISecurityProvider {
		
		public static Sql FetchRoleSql = new Sql(typeof(RoleSecurityClasses), "FetchRoles", "Get roles defined", "SELECT username FROM lorlefen.toadsecurity WHERE usertype = 'R' AND username = name AND type = 'Role'", "Any", "1.0");
		public SecurityClassCollection GetSecurityClasses(string facilityType, IConnection connection) {
			SecurityClassCollection res = new SecurityClassCollection();
			if (connection != null) {
				// The using block disposes the reader when the read loop ends or throws.
				using (System.Data.IDataReader rdr = connection.Query(FetchRoleSql.String(connection))) {
					while (rdr.Read()) {
						// The first column is both the class name and the value placed into the
						// localized "Role {0}" caption.
						res.Add(new SecurityClass("Role", rdr.GetString(0),
							Global.GetString(typeof(RoleSecurityClasses),"Role {0}",rdr.GetString(0))));
					}
				}
			}
			return res;
		}
		public static void Init() {}
	}
}

namespace Quest.Toad.EMail {
	/// <summary>
	/// Plain holder of one message's header fields, with no behavior.
	/// </summary>
	public sealed class MailEnvelope {
		public string id;
		public DateTime date;
		public string from;
		public string subject;
		public bool unread;
		public int atts;
	}

}
