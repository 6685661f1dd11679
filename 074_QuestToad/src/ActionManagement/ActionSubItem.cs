using DevExpress.XtraBars;
using Quest.Toad.Plugin;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// The submenu rendered for a manifest menu at an invocation point.
	/// </summary>
	public class ActionSubItem : BarSubItem {
		private readonly IUIInvocationPoint invocationPoint;
		private readonly ActionMenu menu;

		public ActionSubItem(IUIInvocationPoint invocationPoint, ActionMenu menu, BarManager manager, string caption)
			: base(manager, caption) {
			this.invocationPoint = invocationPoint;
			this.menu = menu;
		}

		public ActionMenu Menu {
			get { return menu; }
		}

		public IUIInvocationPoint InvocationPoint {
			get { return invocationPoint; }
		}
	}
}
