/*
 * Collects the actions registered for the object types of a selection and exposes them to the
 * action framework through IUIInvocationPoint. Each RenderTrls call first removes whatever was
 * rendered into the same menu before. It then creates one UIActionEntry per invocation point of
 * each distinct type and records the result in a static map keyed by menu. RemoveActions later
 * looks the menu up in that map and disposes the entries. The interface methods give the entries
 * the menu, toolbar, selection count and connection they build on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// The actions offered on selected database objects: those that extend the module named
	/// after the objects' type, put into a menu and a toolbar for as long as the selection
	/// lasts.
	/// </summary>
	public sealed class TrlActions : IUIInvocationPoint
	{
		private readonly object sender;
		private readonly object context;
		private readonly BarLinksHolder menu;
		private readonly Bar toolbar;
		private readonly ITrl[] trls;
		private readonly List<UIActionEntry> entries = new List<UIActionEntry>();
		/// <summary>
		/// Shared by all instances and guarded by a lock; each menu maps to at most one rendered
		/// set of actions.
		/// </summary>
		private static readonly Dictionary<BarLinksHolder, TrlActions> rendered = new Dictionary<BarLinksHolder, TrlActions>();

		private TrlActions(object sender, object context, BarLinksHolder menu, Bar toolbar, ITrl[] trls)
		{
			this.sender = sender;
			this.context = context;
			this.menu = menu;
			this.toolbar = toolbar;
			this.trls = trls;
		}

		public static TrlActions RenderTrls(object sender, BarLinksHolder menu, Bar toolbar, ITrl[] trls)
		{
			return RenderTrls(sender, null, menu, toolbar, trls);
		}

		public static TrlActions RenderTrls(object sender, BarLinksHolder menu, ITrl[] trls, bool toolbar)
		{
			return RenderTrls(sender, null, menu, null, trls);
		}

		public static TrlActions RenderTrls(object sender, BarLinksHolder menu, BarLinksHolder subMenu, ITrl[] trls, bool toolbar)
		{
			return RenderTrls(sender, null, subMenu ?? menu, null, trls);
		}

		public static TrlActions RenderTrls(object sender, object context, BarLinksHolder menu, ITrl[] trls, bool toolbar)
		{
			return RenderTrls(sender, context, menu, null, trls);
		}

		/// <summary>
		/// Replaces the actions put into the menu before with those of the given objects.
		/// </summary>
		private static TrlActions RenderTrls(object sender, object context, BarLinksHolder menu, Bar toolbar, ITrl[] trls)
		{
			// Runs first so that rendering into a menu that already holds actions replaces them
			// rather than adding a second set.
			RemoveActions(menu, toolbar);
			TrlActions actions = new TrlActions(sender, context, menu, toolbar, trls);
			List<string> types = new List<string>();
			// Collects each object type once and skips null objects and objects without a type, so
			// a selection of three objects of one type yields one type.
			foreach (ITrl trl in trls)
				if (trl != null && trl.Parser.Type != null && !types.Contains(trl.Parser.Type))
					types.Add(trl.Parser.Type);
			// One table shared by all entries of this render and passed to every UIActionEntry.
			Hashtable submenues = new Hashtable();
			foreach (string type in types)
			{
				List<ActionInvocationPoint> points = ActionManager.GetInvocationPoints(type);
				if (points != null)
					foreach (ActionInvocationPoint point in points)
						actions.entries.Add(new UIActionEntry(context ?? sender, submenues, point, actions));
			}
			// Without a menu nothing is recorded, so RemoveActions by menu cannot find these
			// actions; only the returned instance can remove them.
			if (menu != null)
				lock (rendered)
					rendered[menu] = actions;
			return actions;
		}

		/// <summary>Takes the actions put into the menu (and toolbar) out again.</summary>
		public static void RemoveActions(BarLinksHolder menu, Bar toolbar)
		{
			TrlActions actions;
			lock (rendered)
			{
				if (menu == null || !rendered.TryGetValue(menu, out actions))
					return;
				// Removed inside the lock but disposed outside it, so disposing entries never runs
				// while the map is locked.
				rendered.Remove(menu);
			}
			actions.RemoveActions();
		}

		public static void RemoveActions(BarLinksHolder menu)
		{
			RemoveActions(menu, null);
		}

		public void RemoveActions()
		{
			foreach (UIActionEntry entry in entries)
				entry.Dispose();
			entries.Clear();
		}

		int IUIInvocationPoint.GetSelCount()
		{
			return trls.Length;
		}

		IActionConnection IUIInvocationPoint.GetConnection()
		{
			// Null when the sender is not an IActionConnection.
			return sender as IActionConnection;
		}

		BarLinksHolder IUIInvocationPoint.GetPopupMenu(ActionLocation location, out int mergeOrder)
		{
			mergeOrder = 0;
			return menu;
		}

		ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location)
		{
			return location;
		}

		Bar IUIInvocationPoint.GetToolbar(ActionLocation location, out int mergeOrder)
		{
			mergeOrder = 0;
			return toolbar;
		}

		ITrl[] IUIInvocationPoint.GetDataTrls()
		{
			return trls;
		}
	}
}
