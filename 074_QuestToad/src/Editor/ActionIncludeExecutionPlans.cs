/*
 * Provides a checkable toolbar item whose caption and hint come from the action of a
 * UIActionEntry. CreateControl reuses the instance ActionItemInstanceManager returns for the
 * BarManager, building and registering a new one only when that lookup gives null. IsChecked reads
 * the state back from the instance found for a container control.
 */
using System;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Editor
{
	public sealed class ActionIncludeExecutionPlans : BarCheckItem, IActionControl
	{
		UIActionEntry entry;

		public ActionIncludeExecutionPlans (UIActionEntry entry, BarManager manager)
		{
			this.entry = entry;
			this.Manager = manager;

			this.Caption = entry.InvocationPoint.Action.Caption;
			this.Hint = entry.InvocationPoint.Action.Hint;

			this.ItemClick += new ItemClickEventHandler(this.ActionIncludeExecutionPlans_ItemClick);
		}

		#region Methods

		public static BarItem CreateControl (UIActionEntry entry, BarManager manager)
		{
			ActionIncludeExecutionPlans item = ActionItemInstanceManager.GetInstance<ActionIncludeExecutionPlans>(manager);
			if (item == null)
			{
				item = new ActionIncludeExecutionPlans(entry, manager);
				ActionItemInstanceManager.AddInstance<ActionIncludeExecutionPlans>(item);
			}
			return item;
		}

		public UIActionEntry GetUIActionEntry ()
		{
			return this.entry;
		}

		public void ActionIncludeExecutionPlans_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		/// <summary>
		/// Returns whether the action is checked and visible for the given control.
		/// </summary>
		public static bool IsChecked (System.Windows.Forms.ContainerControl control)
		{
			ActionIncludeExecutionPlans action = ActionItemInstanceManager.GetInstance<ActionIncludeExecutionPlans>(control);

			if (action == null) return false;

			// A hidden item counts as unchecked even when Checked is set; only
			// BarItemVisibility.Always passes.
			return action.Checked && action.Visibility == BarItemVisibility.Always;
		}

		#endregion
	}
}
