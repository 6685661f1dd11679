/*
 * Supplies a toolbar check item whose caption and hint come from an action entry. It reuses an
 * instance registered with ActionItemInstanceManager, so other code can later read its checked
 * state through a container control.
 */
#pragma warning disable 1591

using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.Editor
{
	public sealed class ActionDebugCheck : BarCheckItem, IActionControl
	{
		private UIActionEntry entry;

		public ActionDebugCheck(UIActionEntry entry, BarManager manager)
		{
			this.entry = entry;

			this.Manager = manager;
			Caption = entry.InvocationPoint.Action.Caption;
			Hint = entry.InvocationPoint.Action.Hint;
		}

		public static DevExpress.XtraBars.BarItem CreateControl(UIActionEntry entry, BarManager manager)
		{
			// When an item is already registered, it is returned unchanged, and the entry passed
			// on this call is ignored.
			ActionDebugCheck result = ActionItemInstanceManager.GetInstance<ActionDebugCheck>(manager);

			if( result == null )
			{
				result = new ActionDebugCheck(entry, manager);
				ActionItemInstanceManager.AddInstance<ActionDebugCheck>(result);
			}
			return result;
		}
		public UIActionEntry GetUIActionEntry()
		{
			return entry;
		}

	    public static bool IsChecked(ContainerControl control)
		{
		    // Returns false if no item is registered or it is not always visible.
		    var instance = ActionItemInstanceManager.GetInstance<ActionDebugCheck>(control);
		    if (instance == null)
		        return false;
            return instance.Checked && instance.Visibility == BarItemVisibility.Always;
	    }
	}
}
