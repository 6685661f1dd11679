/*
 * Binds one action to a DevExpress bar item: it builds the item and links it into menus and
 * toolbars, keeps the item's enabled state, visibility and shortcuts current, and routes clicks to
 * the action's handler. The main constructor runs CreateUIControls, then InitializeAccessControl,
 * then subscribes to idle and notification events and applies shortcuts. ConnectionChanged and
 * CurrentDocumentChanged set the connectionEnabled and documentGuidEnabled flags. GetActionEnabled
 * reads those flags during UpdateStatus, which the idle event drives. A static hashtable maps bar
 * items to entries so the static Invoke handler can find the entry for a clicked item, and Dispose
 * or the item's Disposed event removes the mapping.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;
using Quest.Toad.Processing;
using Quest.Toad.Security;
using Quest.Toad.Shortcuts;
using Quest.Toad.SupportBundle;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace Quest.Toad.ActionManagement {
	
	/// <summary>
	/// Provides client access to the Actions.
	/// </summary>
	public sealed class UIActionEntry : IDisposableExt, ISettingsEventSink, IFocusEventSink {
		private const string LOGMODULE = "ACTIONENTRY";

		/// <summary>
		/// Suffix for the caption of an item whose idle delegate failed;
		/// SetCaptionDisabledDueErrors adds it or strips it.
		/// </summary>
		private static readonly string CAPTIONSUFFIX_DISABLEDDUETOERROR = Global.GetString(typeof(UIActionEntry), " (Disabled due to errors)");
		/// <summary>
		/// Maps each BarItem that does not resolve through IActionControl to its owning entry,
		/// always under a lock on the table itself. Hashtable.Add throws on a duplicate key, which
		/// is why CreateItem only registers items that GetUIActionEntry cannot already resolve.
		/// </summary>
		private static Hashtable externalItems = new Hashtable();

		/// <summary>
		/// Offset that BuildActionID adds to a name's hash so generated ids stay clear of the low
		/// range.
		/// </summary>
		private const int ACTION_ITEM_ID = 2000;
		/// <summary>
		/// Type TRL path of the current connection when that connection is supported, otherwise
		/// empty. It keys the action's idle-error bookkeeping, so errors are tracked per connection
		/// type.
		/// </summary>
		private string baseTrlPathLast = string.Empty;


		private ActionInvocationPoint invPoint;
		private IUIInvocationPoint uiInvPoint;
		private object instance;
		private bool disposed;
		private int menuMergeOrder;
		private int toolbarMergeOrder;
		private string toolbarSection;
		private string menuSection;
		private BarItem item;
		private BarItem[] extraItems;
		/// <summary>
		/// Entries disabled while MapValidation.ExpiredFreeware is set. The list is created lazily
		/// in UpdateStatus and dropped by EnableExpiredActions.
		/// </summary>
		private static List<UIActionEntry> expiredDisabled;

		//
		// Cache idle delegate
		//
		private bool actionItemDelegate;
		/// <summary>
		/// Idle method cached after the first successful lookup. actionItemDelegate is true when
		/// the method takes an ActionItem rather than a BarItem.
		/// </summary>
		private MethodInfo idleDelegate;
		/// <summary>
		/// Null means the action has no selection-count restriction; this is also the result of an
		/// unparsable SelCount.
		/// </summary>
		private CompareSelCount selCountComparator;
		/// <summary>
		/// Both flags must be true before GetActionEnabled can return true.
		/// </summary>
		private bool documentGuidEnabled;
		private bool connectionEnabled;
		/// <summary>
		/// Shared by all entries; while it is set, Invoke defers every click.
		/// </summary>
		private static bool suppressInvoke = false;

		/// <summary>
		/// CreateUIControls must run first because InitializeAccessControl and the subscriptions
		/// below need the created item. When no menu or toolbar target is found, item stays null
		/// and the entry subscribes to nothing.
		/// </summary>
		internal UIActionEntry(object instance, Hashtable submenues, ActionInvocationPoint invPoint, IUIInvocationPoint uiInvPoint) {
			this.instance = instance;
			this.invPoint = invPoint;
			this.uiInvPoint = uiInvPoint;

			CreateUIControls(submenues);
			if (item != null) {
				InitializeAccessControl();

				//
				// Subscribe to the idle event
				//
				if (selCountComparator != null || invPoint.Action.IdleClassName != null) {
					NotificationManager.LazyIdleEvent += Application_Idle;
				}

				//
				// Just in case we are being created after something has been created..
				//
				UpdateStatus(true);

				NotificationManager.AddSubscriber(this);
				// Calling the settings handler directly applies the current shortcuts and builds
				// any extra shortcut items.
				SettingsChanged(null, null);
			}
		}

		/// <summary>
		/// Wraps an item created elsewhere. There is no UI invocation point, so no access control
		/// or idle polling is set up. The item is registered in externalItems so Invoke can resolve
		/// it, and registering the same item twice throws.
		/// </summary>
		internal UIActionEntry(object instance, ActionEntry entry, BarItem item) {
			this.item = item;
			this.instance = instance;
			invPoint = new ActionInvocationPoint(entry);

			SetupItem(item);

			item.Caption = invPoint.Action.Caption;
			item.ItemClick += Invoke;

			NotificationManager.AddSubscriber(this);
			SettingsChanged(null, null);
			lock (externalItems) {
				externalItems.Add(item, this);
			}
		}

		internal static void NotLicensedAction(ActionEntry entry) {
			ConfirmationForm.Show(Global.GetString(typeof(UIActionEntry), "This feature is not available with this license."));
		}

		/// <summary>
		/// While true, Invoke reschedules each click on a 100 ms timer instead of running it.
		/// </summary>
		public static bool SuppressInvoke {
			get {
				return suppressInvoke;
			}
			set {
				suppressInvoke = value;
			}
		}

		/// <summary>
		/// Resolves the entry for the clicked item and stops with a message for unlicensed actions.
		/// It then calls the handler method that takes (object, ItemClickEventArgs) when one
		/// exists, and otherwise falls back to the invoker's default Invoke.
		/// </summary>
		internal static void Invoke(object sender, ItemClickEventArgs e) {

			if (SuppressInvoke) {
				// Each deferred click gets its own timer. suppressedInvoke re-enters Invoke, so a
				// click made while suppression lasts keeps being pushed back 100 ms at a time.
				System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
				timer.Interval = 100;
				timer.Tick += suppressedInvoke;
				timer.Tag = e;
				timer.Start();
				return;
			}
			using (Busy busy = new Busy()) {
				UIActionEntry action = GetUIActionEntry(e.Item);
				ActionEntry entry = action.invPoint.Action;
				ActionInvoker invoker = entry.Invoker;

				if (entry.NotLicensed) {
					NotLicensedAction(entry);
					return;
				}

				// The lookup result is cached on the invoker, which entries for the same action
				// share. ExactBinding requires the handler's parameter types to be exactly
				// (object, ItemClickEventArgs), and a failed lookup is retried on the next click.
				if (invoker.ClickMethodInfo == null) {
					invoker.ClickMethodInfo = entry.Invoker.ActionType.GetMethod(entry.InvocationDelegateName,
						BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.ExactBinding,
							null, new Type[] { typeof(object), typeof(ItemClickEventArgs) }, null);
				}

				ITrl[] dataTrls = null;
				if (action.UIInvocationPoint != null) {
					dataTrls = action.UIInvocationPoint.GetDataTrls();
					// When the action is marked Invalidate, every data TRL location is invalidated
					// in LiveCache before the action runs, so the action reads fresh data.
					if (action.InvocationPoint.Action.Invalidate && dataTrls != null) {
						foreach (ITrl path in dataTrls) {
							LiveCache.InvalidateCache(path.Location, false);
						}
					}
				}

				// Data TRLs are passed only when there is a UI invocation point; entries built by
				// the external-item constructor get the instance alone.
				if (invoker.ClickMethodInfo == null) {
					if (action.UIInvocationPoint == null) {
						entry.Invoker.Invoke(action.Instance);
					} else {
						entry.Invoker.Invoke(action.Instance, dataTrls);
					}
				} else {
					invoker.UserInvoke(invoker.ClickMethodInfo, new object[] { action.Instance, e });
				}
			}
		}

		private static void suppressedInvoke(object sender, EventArgs e) {
			// The timer is stopped and disposed before re-invoking, so each deferred click fires
			// once; the item's manager stands in as the sender.
			var timer = (System.Windows.Forms.Timer)sender;
			var eventArgs = (ItemClickEventArgs)timer.Tag;
			timer.Stop();
			timer.Dispose();
			Invoke(eventArgs.Item.Manager, eventArgs);
		}

		/// <summary>
		/// Gets instance owning this action.
		/// </summary>
		public object Instance {
			get {
				return instance;
			}
		}

		internal BarItem BarItem {
			get {
				return item;
			}
		}

		/// <summary>
		/// Gets invocation point with all the static data.
		/// </summary>
		public ActionInvocationPoint InvocationPoint {
			get {
				return invPoint;
			}
		}

		/// <summary>
		/// Gets UI modifier.
		/// </summary>
		public IUIInvocationPoint UIInvocationPoint {
			get {
				return uiInvPoint;
			}
		}

		/// <summary>
		/// Gets item merge order.
		/// </summary>
		internal int MenuMergeOrder {
			get {
				return menuMergeOrder;
			}
		}

		/// <summary>
		/// Gets toolbar merge order.
		/// </summary>
		internal int ToolbarMergeOrder {
			get {
				return toolbarMergeOrder;
			}
		}

		/// <summary>
		/// Gets menu section.
		/// </summary>
		internal string MenuSection {
			get {
				return menuSection;
			}
		}

		/// <summary>
		/// Gets toolbar section.
		/// </summary>
		internal string ToolbarSection {
			get {
				return toolbarSection;
			}
		}

		/// <summary>
		/// Disposes the object..
		/// </summary>
		public void Dispose() {
			// The flag is set before any cleanup. Disposing the item raises Disposed, which calls
			// item_Disposed and then Dispose again, and that re-entry must return immediately.
			if (!disposed) {
				disposed = true;

				if (item != null) {
					lock (externalItems) {
						externalItems.Remove(item);
					}
					item.Dispose();
				}

				if (extraItems != null) {
					foreach (BarItem barItem in extraItems) {
						barItem.Dispose();
					}
					extraItems = null;
				}

				// The invocation point is disposed here only when it has no ExtendedModule.
				if (invPoint.ExtendedModule == null) {
					invPoint.Dispose();
				}

				NotificationManager.RemoveSubscriber(this);
				if (uiInvPoint != null) {
					IActionConnection conn = uiInvPoint.GetConnection();
					if (conn != null) {
						conn.ConnectionChanged -= ConnectionChanged;
					}
				}
				if (expiredDisabled != null) {
					expiredDisabled.Remove(this);
				}
				// Unsubscribing is harmless for entries that never subscribed to the idle event.
				NotificationManager.LazyIdleEvent -= Application_Idle;
				instance = null;
				uiInvPoint = null;

				DisposedObjectsTracker.TrackDisposedObject(this);
			}
		}

		/// <summary>
		/// Gets action id based on string.
		/// </summary>
		/// <param name="manager">Manager that manages given item.</param>
		/// <param name="name">String to convert to action id.</param>
		/// <returns>Action id.</returns>
		public static int GetActionId(BarManager manager, string name) {
			// Starts from the hashed id and steps up past ids the manager already uses. For
			// example, if the hash gives 5000 and ids 5000 and 5001 are taken, the result is 5002.
			int i = BuildActionID(name);

			while (manager.Items.FindById(i) != null) {
				i++;
			}

			return i;
		}

		public static void EnableExpiredActions() {
			// Runs a forced status update for each recorded entry while ExpiredFreeware is set,
			// then discards the list; a later disable creates a new one.
			if (expiredDisabled != null && MapValidation.ExpiredFreeware) {
				foreach (UIActionEntry action in expiredDisabled) {
					action.UpdateStatus(true);
				}
				expiredDisabled.Clear();
				expiredDisabled = null;
			}
		}

		public static int BuildActionID(string name)
		{
			// Hash results from -1 to 1999 are shifted up by another 2000, so they never collide
			// with the -1 meaning auto or with the low id range. For example, a hash of -1500
			// gives 500 and then 2500, and a hash of -2001 gives -1 and then 1999. Results below
			// -1 are returned unchanged.
			int hash = ACTION_ITEM_ID + name.GetHashCode();
			if (hash < ACTION_ITEM_ID && hash >= -1) { // -1 = auto
				hash += ACTION_ITEM_ID;
			}

			return hash;
		}

		public static UIActionEntry GetUIActionEntry(BarItem item) {
			// Items implementing IActionControl carry their own entry. Other items are looked up
			// in the table, and the Hashtable indexer returns null for an unknown item.
			IActionControl control = item as IActionControl;
			if (control != null) {
				return control.GetUIActionEntry();
			}
			lock (externalItems) {
				return (UIActionEntry)externalItems[item];
			}
		}

		/// <summary>
		/// Resets the merge orders to -1, which means not placed. It resolves the primary toolbar
		/// and popup-menu targets and creates one item in the menu's manager, or in the toolbar's
		/// manager when there is no menu. It links that item into both targets, adds further links
		/// to the same item for each extra location, and finally sets the item's category, tag, id,
		/// image and the not-licensed caption.
		/// </summary>
		private void CreateUIControls(Hashtable submenues) {
			BarLinksHolder menu = null;
			Bar toolbar = null;

			menuMergeOrder = -1;
			toolbarMergeOrder = -1;
			toolbarSection = null;
			menuSection = null;
			ActionLocation toolbarLocation = null;

			if (invPoint.ToolbarLocation != null)
			{
				// uiInvPoint must be non-null here for any action that declares a location. The
				// module's own toolbar is tried first, then the default one from ActionManager.
				toolbarLocation = uiInvPoint.TransformLocation(true, invPoint.Name, invPoint.ToolbarLocation);
				toolbar = uiInvPoint.GetToolbar(toolbarLocation, out toolbarMergeOrder);
				toolbarSection = toolbarLocation.Section;
				// if there's no custom toolbar in the module, try to render at the default place
				if (toolbar == null)
					toolbar = ActionManager.GetToolbar(toolbarLocation, out toolbarMergeOrder);
			}
			ActionLocation menuLocation=null;
			if (invPoint.PopupMenuLocation != null) {
				menuLocation = uiInvPoint.TransformLocation(false, invPoint.Name, invPoint.PopupMenuLocation);
				menuSection = menuLocation.Section;
				// When the parent is a submenu rendered in this pass, the link goes into that
				// submenu, with the merge order taken from the owner menu's section and order.
				// Otherwise the UI invocation point supplies the menu and the order.
				if (menuLocation.Parent != null && submenues.Contains(menuLocation.Parent)) {
					ActionsRenderer.RenderedMenu rend = (ActionsRenderer.RenderedMenu)submenues[menuLocation.Parent];
					menu = rend.SubMenu;
					ActionMenu owner = rend.Menu;
					menuMergeOrder = ActionsRenderer.MergeOrder(owner, menuLocation.Section, menuLocation.Order);
                }
                else
                {
					menu = uiInvPoint.GetPopupMenu(menuLocation, out menuMergeOrder);
                }
            }
			
			if (menu != null || toolbar != null) {
				BarManager manager;
				if (menu != null) {
					manager = menu.Manager;
				} else {
					manager = toolbar.Manager;
				}

				item = CreateItem(manager);
				if (menu!=null)
				{
					BarItemLink link = ActionsRenderer.InsertItemLink(menu, item, menuLocation.Parent, false);
					// An invisible action still gets its link, only hidden, so it keeps its place
					// and can be shown later.
					if (link!=null && !invPoint.Visible)
						link.Visible = false;
				}
				if (toolbar!=null)
				{
					BarItemLink link = ActionsRenderer.InsertItemLink(toolbar, item, toolbarLocation.Parent, true);
					if (link!=null && !invPoint.Visible)
						link.Visible = false;
				}
			}

			if (invPoint.ExtraLocation != null) {
				foreach (ActionExtraLocation el in invPoint.ExtraLocation)
				{
					//extra menu location
					if (el.PopupMenuLocation != null)
					{
						ActionLocation extrMenuLocation = uiInvPoint.TransformLocation(false, invPoint.Name, el.PopupMenuLocation);
						// Each extra menu location temporarily overwrites item.MergeOrder and
						// menuMergeOrder so that InsertItemLink positions the link there, and both
						// are restored afterwards. If the item did not exist before, itemOrder is
						// -1 and the new item keeps the extra location's order.
						int itemOrder = (item != null) ? item.MergeOrder : -1;
						int oldMenuMergedOrder = menuMergeOrder;
						if (el.PopupMenuLocation.Parent != null && submenues.Contains(extrMenuLocation.Parent))
						{
							ActionsRenderer.RenderedMenu rend = (ActionsRenderer.RenderedMenu)submenues[extrMenuLocation.Parent];
							menu = rend.SubMenu;
							ActionMenu owner = rend.Menu;
							menuMergeOrder = ActionsRenderer.MergeOrder(owner, extrMenuLocation.Section, extrMenuLocation.Order);
						}
						else
						{
							menu = uiInvPoint.GetPopupMenu(extrMenuLocation, out menuMergeOrder);
						}
						if (menu != null)
						{
							// workaround for old plugins (important for formdesigner module)
							if (item==null)
								item = CreateItem(menu.Manager);
							// The link is inserted using the item's merge order, so it must be set
							// before the insert.
							item.MergeOrder = menuMergeOrder;
						
							BarItemLink link = ActionsRenderer.InsertItemLink(menu, item, extrMenuLocation.Parent, false);
							if (link != null)
							{
								// A name on the extra location renames only this link, not the
								// shared item.
								if (el.Name != null)
									link.Caption = el.Name;
								if (!el.Visible)
									link.Visible = false;
							}
						}
						if (itemOrder >= 0)
							item.MergeOrder = itemOrder;
						menuMergeOrder = oldMenuMergedOrder;
					}
					//extra toolbar location
					if (el.ToolbarLocation != null)
					{
						ActionLocation extrToolbarLocation = uiInvPoint.TransformLocation(true, invPoint.Name, el.ToolbarLocation);

						// Only the merge order is restored. toolbarSection keeps the section of
						// the last extra toolbar location processed, and that value feeds item.Tag
						// below.
						int oldToolbarMergedOrder = toolbarMergeOrder;
						toolbar = uiInvPoint.GetToolbar(extrToolbarLocation, out toolbarMergeOrder);
						toolbarSection = extrToolbarLocation.Section;
						// if there's no custom toolbar in the module, try to render at the default place
						if (toolbar == null)
							toolbar = ActionManager.GetToolbar(extrToolbarLocation, out toolbarMergeOrder);
						
						if (toolbar!= null)
						{
							if (item == null)
								item = CreateItem(toolbar.Manager);
							BarItemLink link = ActionsRenderer.InsertItemLink(toolbar, item, extrToolbarLocation.Parent, true);
							if (link!=null)
							{
								if (el.Name != null)
									link.Caption = el.Name;
								if (!el.Visible)
									link.Visible = false;
							}
						}
						toolbarMergeOrder = oldToolbarMergedOrder;
					}
				}
			}

			if (item != null) {
				// The category is added to the manager the first time any action uses it, then
				// assigned by name.
				if (invPoint.Action.Category != null) {
					if (item.Manager.Categories.IndexOf(invPoint.Action.Category) < 0) {
						item.Manager.Categories.Add(invPoint.Action.Category);
					}
					item.Category = item.Manager.Categories[invPoint.Action.Category];
				}
				// The tag holds the menu section when the item was placed in a menu
				// (MenuMergeOrder is 0 or more), and the toolbar section otherwise.
				item.Tag = MenuMergeOrder < 0 ? toolbarSection : menuSection;

				SetupItem(item);

				// This runs after SetupItem because SetupItem overwrites the hint from the action
				// definition.
				if (invPoint.Action.NotLicensed) {
					item.Caption = Global.GetString(typeof(UIActionEntry), "{0} (Not Licensed)", item.Caption);
					item.Hint = Global.GetString(typeof(UIActionEntry), "{0} (Not Licensed)", item.Hint);
				}
			}
		}

		/// <summary>
		/// Builds the item through the invocation-point factory and registers it in externalItems
		/// unless it already resolves to an entry. The merge order comes from the menu if the item
		/// was placed in one, otherwise from the toolbar. The null checks only log; they do not
		/// stop execution.
		/// </summary>
		private BarItem CreateItem(BarManager manager) {

			if (manager == null) {
				DebugLogging.Error(LOGMODULE, "The manager is null");
			}

			BarItem item = CreateItem(invPoint, this, manager);

			// workaround for old plugins (important for formdesigner module)
			if (item == null) {
				DebugLogging.Error(LOGMODULE, "The item is null  " + manager.Bars[0].BarName);
			}
			UIActionEntry old = GetUIActionEntry(item);
			if (old == null) {
				lock (externalItems) {
					externalItems.Add(item, this);
				}
			}
			item.MergeOrder = MenuMergeOrder < 0 ? ToolbarMergeOrder : MenuMergeOrder;
			return item;
		}

		/// <summary>
		/// Hooks Disposed so the entry is torn down along with its item, then sets the name, hint,
		/// id and image. An exception is passed to PreProcessException and logged, and the item is
		/// left partly set up instead of the error propagating.
		/// </summary>
		private void SetupItem(BarItem setupItem) {
			try {
				setupItem.Disposed += item_Disposed;

				setupItem.Name = invPoint.Action.ActionID;
				setupItem.Hint = invPoint.Action.Hint;

				//
				// Accessing the items with the same id can cause the "streams" to get overwritten..
				//
				if (setupItem.Id == -1) {
					// The id is derived from "Module.ActionID" and bumped past ids the manager
					// already uses.
					setupItem.Id = GetActionId(setupItem.Manager, invPoint.Action.Module.Name + "." + invPoint.Action.ActionID);
				}

				int imageIndex = invPoint.Action.ImageIndex;
				// A non-negative image index takes precedence over the glyph.
				if (imageIndex >= 0) {
					setupItem.ImageIndex = imageIndex;
				} else {
					setupItem.Glyph = invPoint.Action.Glyph;
				}

			}
			catch (Exception exc) {
				NotificationManager.PreProcessException(exc);

				DebugLogging.Error(LOGMODULE, "{0} is causing problems: {1}", setupItem.Name, exc.Message);
			}


		}

		private void Application_Idle(object sender, EventArgs e) {
			// Idle updates are not forced, so GetActionEnabled also checks whether any link is
			// currently visible.
			UpdateStatus(false);
		}

		/// <summary>
		/// Force update.
		/// </summary>
		public void UpdateStatus() {
			UpdateStatus(true);
		}

		[UsableFromMainThreadOnly("Stuff of \"to many errors in idle delegate\" is not thread safety")]
		private void UpdateStatus(bool force) {
			// Entries whose invocation point has no ExtendedModule are never updated here. When
			// ExpiredFreeware is set, an enabled item is disabled and recorded for
			// EnableExpiredActions. Otherwise the result of GetActionEnabled decides: when it
			// returns true and an idle class is configured, the idle delegate receives the item
			// and sets its state itself.
			if (invPoint.ExtendedModule == null) {
				return;
			}
			if (MapValidation.ExpiredFreeware) {
				if (this.item != null && this.item.Enabled) {
					this.item.Enabled = false;
					if (expiredDisabled == null) {
						expiredDisabled = new List<UIActionEntry>();
					}
					expiredDisabled.Add(this);
				}
				return;
			}
			// The item is reread after each step because the idle delegate can dispose it.
			// item_Disposed then sets this.item to null.
			BarItem item = this.item;
			if (item != null) {
				bool oldEnabled = item.Enabled;

				if (GetActionEnabled(force)) {
					if (invPoint.Action.IdleClassName != null) {
						// The method taking a BarItem is looked up first, then the one taking an
						// ActionItem. If neither exists, idleDelegate stays null, the lookup
						// repeats on the next update, and the BaseException below is raised inside
						// the try block.
						if (idleDelegate == null) {
							Type type = invPoint.Action.Invoker.GetActionType(invPoint.Action.IdleClassName);
							idleDelegate = type.GetMethod(invPoint.Action.IdleDelegateName,
								BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy,
								null, new Type[] { typeof(BarItem) }, null);
							if (idleDelegate == null) {
								actionItemDelegate = true;
								idleDelegate = type.GetMethod(invPoint.Action.IdleDelegateName,
									BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.FlattenHierarchy,
									null, new Type[] { typeof(ActionItem) }, null);
							}
						}
						item = this.item;
						if (item != null) {
							try {
								if (idleDelegate == null) {
									throw new BaseException(string.Format("Idle delegate not found {0}.{1}.\nAction: {2}.{3}", invPoint.Action.InvocationClassName, invPoint.Action.InvocationDelegateName, invPoint.Action.Module.Name, invPoint.Action.ActionID));
								}
								if (actionItemDelegate) {
									ActionItemImplementation.InvokeIdle(invPoint, idleDelegate, item);
								} else {
									invPoint.Action.Invoker.InvokeDirect(idleDelegate, new object[] { item });
								}

								// After a successful call, the error flag is cleared and the
								// caption suffix removed only when the action reports an earlier
								// idle error for this path that has not reached the too-many
								// state.
								if (invPoint.Action.IsIdleErrorCaused(baseTrlPathLast) && !invPoint.Action.IsTooManyIdleErrors(baseTrlPathLast)) {
									invPoint.Action.SetTooManyIdleErrors(false, baseTrlPathLast);
									SetCaptionDisabledDueErrors(item, false);
								}
							}
							catch (Exception exc) {
								// Any failure marks the action as having too many idle errors for
								// the current TRL path and adds the suffix. The wrapped
								// IdleException then propagates to the idle caller.
								invPoint.Action.SetTooManyIdleErrors(true, baseTrlPathLast);
								SetCaptionDisabledDueErrors(item, true);
								throw new IdleException(Global.GetString(typeof(UIActionEntry), string.Format("Idle delegate error: {0}.{1}, action: {2}.{3}",
									invPoint.Action.InvocationClassName, invPoint.Action.InvocationDelegateName, invPoint.Action.Module.Name, invPoint.Action.ActionID)), exc);
							}
						}
					} else {
						item.Enabled = true;
					}
				} else {
					item.Enabled = false;
					// A disabled item shows the error suffix when too many idle errors are
					// recorded for the current path.
					if (invPoint.Action.IsTooManyIdleErrors(baseTrlPathLast)) {
						SetCaptionDisabledDueErrors(item, true);
					}
				}
				item = this.item;
				if (item != null) {
					if (oldEnabled != item.Enabled) {
						RefreshShortcuts();
						// For the "defaulthint" class, the popup hint is queued through
						// Global.BeginInvoke when the item becomes enabled, rather than shown
						// inline.
						if (item.Enabled && InvocationPoint.Class == "defaulthint") {
							Global.BeginInvoke(new ShowPopupItemHintDelegate(ShowPopupItemHint), Global.MainForm, item);
						}
					}
				}
			}
		}

		private void RefreshShortcuts() {
			// Extra items exist only to carry additional shortcuts, so they copy the main item's
			// enabled state before their shortcuts are refreshed.
			ShortcutProvider.RefreshShortcut(item);
			if (extraItems != null) {
				foreach (BarItem barItem in extraItems) {
					barItem.Enabled = item.Enabled;
					ShortcutProvider.RefreshShortcut(barItem);
				}
			}
		}

		/// <summary>
		/// Returns whether the caption changed. The suffix is added only when absent, so repeated
		/// calls with true keep a single suffix and return false after the first.
		/// </summary>
		private static bool SetCaptionDisabledDueErrors(BarItem barItem, bool bAddSuffix) {
			var setChanges = false;
			string oldCaption = barItem.Caption;
			int posSufix = oldCaption.LastIndexOf(CAPTIONSUFFIX_DISABLEDDUETOERROR, StringComparison.CurrentCulture);

			if (0 <= posSufix) {
				if (!bAddSuffix) {
					setChanges = true;
					barItem.Caption = oldCaption.Remove(posSufix, CAPTIONSUFFIX_DISABLEDDUETOERROR.Length);
				}
			} else {
				if (bAddSuffix) {
					setChanges = true;
					barItem.Caption = oldCaption + CAPTIONSUFFIX_DISABLEDDUETOERROR;
				}
			}

			return setChanges;
		}

		private static string BuildCaptionDisabledDueErrors(string originalCaption) {
			return originalCaption + CAPTIONSUFFIX_DISABLEDDUETOERROR;
		}

		private delegate void ShowPopupItemHintDelegate(object sender, BarItem item);

		private static void ShowPopupItemHint(object sender, BarItem item) {
			// Only the first link that is visible, has a positive width and sits on a visible bar
			// is used, and only if the settings allow default hints for this action. The point is
			// the link's centre in bar coordinates plus the bar margins. For example, left 40,
			// width 24 and margin 2 give x = 54.
			foreach (BarItemLink link in item.Links) {
				if (link.Visible && link.Bounds.Width > 0 && link.Bar != null && link.Bar.Visible) {
					UIActionEntry uiActionEntry = GetUIActionEntry(item);
					if (uiActionEntry == null || !Global.Settings.ShowDefaultHints(uiActionEntry.InvocationPoint.Action)) {
						break;
					}
					System.Windows.Forms.Control bar = link.Bar.GetBarControl();
					ToolTipController toolTipController = item.Manager.ToolTipController;
					// The beak and rounded style are set for this hint. NextHint puts them back
					// and detaches on the controller's BeforeShow.
					toolTipController.BeforeShow += NextHint;
					toolTipController.ShowBeak = true;
					toolTipController.Rounded = true;
					toolTipController.ShowHint(item.Hint, ToolTipLocation.BottomRight,
						bar.PointToScreen(new System.Drawing.Point(link.Bounds.Left + link.Bounds.Width / 2 + bar.Margin.Left,
						link.Bounds.Top + link.Bounds.Height / 2 + bar.Margin.Top)));
					break;
				}
			}
		}

		/// <summary>
		/// Disable hint to be able to show next popup item hint.
		/// </summary>
		/// <param name="sender">Controller calling the delegate.</param>
		/// <param name="e">Event arguments.</param>
		static private void NextHint(object sender, ToolTipControllerShowEventArgs e) {
			// Resets the controller to the plain style and unsubscribes itself, so one
			// subscription resets the style once.
			ToolTipController controller = (ToolTipController)sender;
			controller.ShowBeak = false;
			controller.Rounded = false;
			controller.BeforeShow -= NextHint;
		}

		private bool GetActionEnabled(bool force) {
			// Checks run in this order: licence, selection count, document and connection flags,
			// then the idle rules. Without an idle class the action is enabled. Too many idle
			// errors disable it, and a forced update enables it. On an unforced update it is
			// enabled only if a link sits on a visible bar, in a visible popup, under a sub-item
			// with Always or OnlyInRuntime visibility, or on any other linked object. Otherwise
			// the item is disabled and the idle delegate is not called.
			if (invPoint.Action.NotLicensed) {
				return false;
			}
			if (selCountComparator != null) {
				int selCount = uiInvPoint.GetSelCount();
				if (!selCountComparator.CountValid(selCount)) {
					return false;
				}
			}
			if (documentGuidEnabled && connectionEnabled) {
				if (InvocationPoint.Action.IdleClassName == null) {
					return true;
				}
				if (InvocationPoint.Action.IsTooManyIdleErrors(baseTrlPathLast)) {
					return false;
				}
				if (force) {
					return true;
				}
				foreach (BarItemLink link in item.Links) {
					if (link.Bar != null) {
						if (link.Bar.Visible) {
							return true;
						}
					} else {
						PopupMenu menu = link.LinkedObject as PopupMenu;
						if (menu != null) {
							if (menu.Visible) {
								return true;
							}
						} else {
							BarSubItem sub = link.LinkedObject as BarSubItem;
							if (sub != null) {
								BarItemVisibility visible = sub.Visibility;
								if (visible == BarItemVisibility.Always || visible == BarItemVisibility.OnlyInRuntime) {
									return true;
								}
							} else {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		private void ConnectionChanged(object sender, ConnectionEventArgs args) {
			bool supported;

			// With a database list, the action is supported when any listed database supports the
			// connection, and a null connection is never supported. An unlicensed action without a
			// list is supported only when its NotLicensedDBType equals the connection type. All
			// other actions are supported.
			if (invPoint.Action.Databases.Count > 0) {
				supported = false;

				if (args.Connection != null) {
					foreach (DatabaseInfo info in invPoint.Action.Databases) {
						if (info.Supported(args.Connection)) {
							supported = true;
						}
					}
				}
			} else if (invPoint.Action.NotLicensed) {
				supported = false;
				if (!string.IsNullOrEmpty(invPoint.Action.NotLicensedDBType) && args.Connection != null && invPoint.Action.NotLicensedDBType == args.Connection.Type) {
					supported = true;
				}
			} else {
				supported = true;
			}

			// isSecured stays true unless a security provider applies to a supported connection
			// and denies the action. A denial hides the item even when HideOnWrongDatabase is off.
			bool isSecured = true;
			if (supported && SecurityProviders.AnySecurity(args.Connection)) {
				isSecured = SecurityProviders.CheckSecurity(args.Connection, "Action", invPoint.Action.Module.Name + "."+invPoint.Action.ActionID);
				if (!isSecured) {
					supported = false;
				}
			}

			connectionEnabled = supported;
			// The TRL path is cleared whenever the action is not usable, so idle-error state is
			// then tracked under the empty key.
			baseTrlPathLast = (connectionEnabled && args.Connection != null) ? args.Connection.TypeTrlPath : string.Empty;
			if (invPoint.Action.HideOnWrongDatabase || !isSecured) {
				if (item != null) {
					SetVisibility(item, supported);
				}
			}
			if (invPoint.Action.ActionID == "SetupSecurity") {
				DebugLogging.Debug(LOGMODULE, "SetupSecurity = {0}", supported);
				DebugLogging.Debug(LOGMODULE, "Item visibility = {0}", item.Visibility);
			}
			// Entries with a selection-count rule wait for idle polling; the others are updated at
			// once.
			if (selCountComparator == null) {
				UpdateStatus(false);
			}
		}

		private static void SetVisibility(BarItem item, bool supported) {
			// The visibility is assigned only when it differs from the current value.
			BarItemVisibility vis = supported ? BarItemVisibility.Always : BarItemVisibility.Never;
			if (item.Visibility != vis) {
				item.Visibility = vis;
			}
		}

		private void InitializeAccessControl() {
			//
			// Sel count
			//
			selCountComparator = null;
			if (!invPoint.Action.NotLicensed) {
				string selCount = invPoint.SelCount;
				int len = selCount.Length;
				if (selCount.Length > 0) {
					try {
						if (selCount[len - 1] == '+') {
							selCountComparator = new CompareGreaterEqualCount(int.Parse(selCount.Substring(0, len - 1)));
						} else if (selCount[len - 1] == '-') {
							selCountComparator = new CompareLessEqualCount(int.Parse(selCount.Substring(0, len - 1)));
						} else if (len == 1 && selCount[0] == '*') {
							selCountComparator = null;
						} else {
							int pos = selCount.IndexOf('-');
							if (pos >= 0) {
								selCountComparator = new CompareBetweenCount(int.Parse(selCount.Substring(0, pos)), int.Parse(selCount.Substring(pos + 1)));
							} else {
								selCountComparator = new CompareEqualCount(int.Parse(selCount));
							}
						}
					} catch {
					}
				}
			}

			//
			// Document guid
			//
			documentGuidEnabled = invPoint.DocumentGuid == null;

			//
			// Check for db support
			//
			IActionConnection conn = uiInvPoint.GetConnection();
			// An action that lists databases, or a UI point that has a connection, starts
			// disabled. Without a connection the item is hidden. With one, the handler is hooked
			// and run once for the current connection.
			if (invPoint.Action.Databases.Count > 0 || conn != null) {
				connectionEnabled = false;
				if (conn == null) {
					SetVisibility(item, false);
				} else {
					conn.ConnectionChanged += ConnectionChanged;
					ConnectionChanged(this, new ConnectionEventArgs(conn.Connection));
				}
			} else {
				connectionEnabled = true;
			}
		}

		internal BarItem Item {
			get {
				return item;
			}
		}

		private void item_Disposed(object sender, EventArgs e) {
			// When the bar item is disposed elsewhere, the mapping is dropped and the field
			// cleared so Dispose does not dispose the item again.
			if (item != null) {
				lock (externalItems) {
					externalItems.Remove(item);
				}
				item = null;
			}
			Dispose();
		}

		/// <summary>
		/// The first global shortcut goes to the main item. Each further shortcut gets its own
		/// runtime-only item, but only when the invocation point has an ExtendedModule. For
		/// example, three shortcuts give the main item shorts[0] and two extra items carrying
		/// shorts[1] and shorts[2]. Extra items from the previous settings are disposed first.
		/// </summary>
		public void SettingsChanged(object sender, EventArgs args) {
			if (item != null) {
				BarShortcut[] shorts = GetShortcuts();
				if (extraItems != null) {
					foreach (BarItem barItem in extraItems) {
						barItem.Dispose();
					}
				}
				if (shorts.Length > 1 && invPoint.ExtendedModule != null) {
					extraItems = new BarItem[shorts.Length - 1];
					for (int i = 1; i < shorts.Length; i++) {
						BarItem barItem = CreateItem(invPoint, this, item.Manager);
						barItem.Visibility = BarItemVisibility.OnlyInRuntime;
						barItem.ItemShortcut = shorts[i];
						extraItems[i - 1] = barItem;
					}
				} else {
					extraItems = null;
				}
				if (shorts.Length > 0) {
					item.ItemShortcut = shorts[0];
				} else {
					item.ItemShortcut = null;
				}
				RefreshShortcuts();
			}
		}

		private BarShortcut[] GetShortcuts() {
			return ActionShortcuts.GetShortcut(invPoint.Action).GetBarShortcut(Scope.Global);
		}

		public void RevertSettings(object sender, EventArgs args) {
		}

		public void CurrentControlChanged(object sender, EditControlEventArgs args) {

		}

		public void CurrentDocumentChanged(object sender, EditControlEventArgs args) {
			// With a GUID list, the action is enabled only for a DocumentForm whose non-empty Guid
			// appears in the list; any other control disables it. Without a rule, the idle update
			// is queued rather than run inline.
			if (invPoint.DocumentGuid != null) {
				documentGuidEnabled = false;
				DocumentForm doc = args.Control as DocumentForm;
				if (doc != null) {
					Guid newGuid = Guid.Empty;
					if (!newGuid.Equals(doc.Guid)) {
						foreach (Guid guid in invPoint.DocumentGuid) {
							if (doc.Guid == guid) {
								documentGuidEnabled = true;
								break;
							}
						}
					}
				}
			} else {
				documentGuidEnabled = true;
			}
			if (selCountComparator == null) {
				Global.BeginInvoke(new EventHandler(Application_Idle), null, null);
			}
		}

		public void ApplicationActivated(object sender, EventArgs args) {
		}

		#region ItemCreation

		/// <summary>
		/// Without a delegate name, the item is a plain ActionControlItem. Otherwise a static
		/// factory on the invocation class is looked up, first by (UIActionEntry, BarManager), then
		/// by (ActionInvocationPoint). A factory returning ActionItem is called with the point and
		/// wrapped by ActionItemImplementation.Implement; any other factory is called with the
		/// entry and manager. If no factory is found, the result is null.
		/// </summary>
		internal BarItem CreateItem(ActionInvocationPoint point, UIActionEntry entry, BarManager manager) {
			if (point.InvocationDelegateName == null) {
				return new ActionControlItem(entry, manager);
			}
			Type type = point.Action.Invoker.GetActionType(point.InvocationClassName);
			MethodInfo info = type.GetMethod(point.InvocationDelegateName, 
				BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy,
				null, new Type[] { typeof(UIActionEntry), typeof(BarManager) }, null);
			if (info == null) {
				info = type.GetMethod(point.InvocationDelegateName, 
					BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy,
					null, new Type[] { typeof(ActionInvocationPoint) }, null);
			}
			if (info != null) {
				if (info.ReturnType == typeof(ActionItem)) {
					return ActionItemImplementation.Implement((ActionItem)info.Invoke(null, new object[] { point }), entry, manager);
				}
				return (BarItem)info.Invoke(null, new object[] { entry, manager });
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Gets trl associated with UIActionEntry's instance.
		/// </summary>
		/// <param name="uiEntry">UIActionEntry to get trl for.</param>
		/// <returns>Trl associated with instance.</returns>
		public static ITrl GetContextTrl(UIActionEntry uiEntry) {
			// The connection comes from the instance when it is an IConnectionControl, otherwise
			// from Global.CurrentConnection. The context is tried in this order: an
			// IContextSimpleExtensible UI point or instance, then an ILocalSchemaContext instance,
			// then the connection's schema TRL with the encoded default schema appended. When all
			// of these give null, the connection's TypeTrl is returned, or null if there is no
			// connection.
			object instance = uiEntry.Instance;
			ITrl trl = null;
			IConnectionControl connctl = instance as IConnectionControl;
			IConnection conn = null;
			if (connctl != null) {
				conn = connctl.Connection;
			} else {
                conn = Global.CurrentConnection;
			}

			IContextSimpleExtensible ext = uiEntry.UIInvocationPoint as IContextSimpleExtensible;
			if (ext == null) {
				ext = instance as IContextSimpleExtensible;
			}
			if (ext != null) {
				trl = ext.GetContextTrl();
			} else {
				ILocalSchemaContext local = instance as ILocalSchemaContext;
				if (local != null) {
					trl = local.CurrentTypeTrl;
				} else if (conn != null) {
					trl = TrlScheme.CreateTrl(conn.SchemaTrl + "/" + TrlParser.Encode(conn.DefaultSchema), conn);
				}
			}

			if (trl != null) {
				return trl;
			}
			if (conn != null) {
				return conn.TypeTrl;
			}
			return null;
		}

		/// <summary>
		/// Returns the merge order of the link placed under the given parent. A null parent or a
		/// match with the primary location returns the stored order; otherwise the first matching
		/// extra location with a resolvable target supplies it. Toolbars try the module first, then
		/// ActionManager, as in CreateUIControls. The stored order is the fallback.
		/// </summary>
		internal int GetItemMergeOrder(string parent, bool toolbar) {
			if (toolbar) {
				if (parent == null || (InvocationPoint.ToolbarLocation != null &&
					uiInvPoint.TransformLocation(true, InvocationPoint.Name, InvocationPoint.ToolbarLocation).Parent == parent)) {
					return ToolbarMergeOrder;
				}
				if (InvocationPoint.ExtraLocation != null) {
					foreach (ActionExtraLocation el in InvocationPoint.ExtraLocation) {
						if (el.ToolbarLocation != null) {
							ActionLocation extToolbarLocation = uiInvPoint.TransformLocation(true, InvocationPoint.Name, el.ToolbarLocation);
							if (extToolbarLocation.Parent == parent) {
								int order;
								Bar tmpToolbar;
								tmpToolbar = UIInvocationPoint.GetToolbar(extToolbarLocation, out order);
								if (tmpToolbar != null) // resultbarplugin bug as it does not implement GetToolbar
									return order;
								tmpToolbar = ActionManager.GetToolbar(extToolbarLocation, out order);
								if (tmpToolbar != null)
									return order;
							}
						}
					}
				}
				return ToolbarMergeOrder;
			} else {
				if (parent == null || (InvocationPoint.PopupMenuLocation != null &&
					uiInvPoint.TransformLocation(false, InvocationPoint.Name, InvocationPoint.PopupMenuLocation).Parent == parent )) {
					return MenuMergeOrder;
				}
				if (InvocationPoint.ExtraLocation != null) {
					foreach (ActionExtraLocation el in InvocationPoint.ExtraLocation) {
						if (el.PopupMenuLocation != null) {
							ActionLocation extPopupMenuLocation = uiInvPoint.TransformLocation(true, InvocationPoint.Name, el.PopupMenuLocation);
							int order;
							if (extPopupMenuLocation.Parent == parent && UIInvocationPoint.GetPopupMenu(extPopupMenuLocation, out order) != null) {
								return order;
							}
						}
					}
				}
				return MenuMergeOrder;
			}
		}

		public bool IsDisposed {
			get { return disposed; }
		}

		#region Access control comparators

		/// <summary>
		/// Base type for the selection-count rules parsed in InitializeAccessControl.
		/// </summary>
		private abstract class CompareSelCount {
			public abstract bool CountValid(int selCount);
		}
		
		private class CompareEqualCount : CompareSelCount {
			protected readonly int count;

			public CompareEqualCount(int count) {
				this.count = count;
			}
			public override bool CountValid(int selCount) {
				return selCount == count;
			}
		}

		/// <summary>
		/// Derives from CompareEqualCount only to reuse its count field.
		/// </summary>
		private class CompareGreaterEqualCount: CompareEqualCount {
			public CompareGreaterEqualCount(int count) : base(count) {
			}

			public override bool CountValid(int selCount) {
				return selCount >= count;
			}
		}

		private class CompareLessEqualCount: CompareEqualCount {
			public CompareLessEqualCount(int count) : base(count) {
			}

			public override bool CountValid(int selCount) {
				return selCount <= count;
			}
		}

		private class CompareBetweenCount: CompareSelCount {
			private readonly int lower;
			private readonly int upper;

			public CompareBetweenCount(int lower, int upper) {
				this.lower = lower;
				this.upper = upper;
			}

			public override bool CountValid(int selCount) {
				// Both bounds are inclusive; when lower exceeds upper, no count passes.
				return lower <= selCount && selCount <= upper;
			}
		}
		#endregion
	}
}
