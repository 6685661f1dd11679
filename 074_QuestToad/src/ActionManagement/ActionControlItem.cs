using DevExpress.XtraBars;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// The button rendered for an action that names no item factory: it shows the action's
	/// caption, and a click invokes the action of its entry.
	/// </summary>
	public class ActionControlItem : BarButtonItem, IActionControl {
		private readonly UIActionEntry entry;

		public ActionControlItem(UIActionEntry entry, BarManager manager) {
			this.entry = entry;
			Manager = manager;
			Caption = entry.InvocationPoint.Action.Caption;
			ItemClick += UIActionEntry.Invoke;
		}

		public UIActionEntry GetUIActionEntry() {
			return entry;
		}
	}
}
