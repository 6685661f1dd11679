/*
 * Lets a container control that implements ISimpleExtensible act as its own extensible module,
 * invocation point and action connection. The constructor builds a popup menu bound to the
 * container's main control, then has ActionsRenderer render external actions against this object.
 * This object answers only for the container's one invocation point and places actions in the
 * popup menu. It offers no toolbar and forwards selection and data queries to the container.
 */
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Trl;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// Gives a control that is ISimpleExtensible the actions of its invocation point: they are
	/// rendered into a context menu of the control's main control, and run on the control's
	/// selected objects over the given connection.
	/// </summary>
	public sealed class SimpleExtensible : IActionExtensible, IUIInvocationPoint, IActionConnection {
		private readonly ContainerControl container;
		private readonly ISimpleExtensible extensible;
		private readonly IConnection connection;
		private readonly PopupMenu menu;

		public event ConnectionChangedEventHandler ConnectionChanged;

		public SimpleExtensible(ContainerControl container, IConnection connection) {
			this.container = container;
			// The cast throws when the container does not implement ISimpleExtensible.
			this.extensible = (ISimpleExtensible)container;
			this.connection = connection;
			BarManager manager = new BarManager();
			manager.Form = container;
			menu = new PopupMenu(manager);
			manager.SetPopupContextMenu(extensible.MainControl, menu);
			// The BarManager lives as long as the container and is disposed with it.
			container.Disposed += delegate { manager.Dispose(); };
			// Runs last, after the menu and all fields are set.
			ActionsRenderer.RenderExternalActions(this);
		}

		public string ModuleName {
			get { return extensible.ModuleName; }
		}

		public object Instance {
			get { return container; }
		}

		public IUIInvocationPoint GetUIInvocationPoint(string ipName) {
			return ipName == extensible.InvocationPoint ? this : null;
		}

		public IConnection Connection {
			get { return connection; }
		}

		public int GetSelCount() {
			return extensible.GetSelCount();
		}

		public IActionConnection GetConnection() {
			return this;
		}

		public BarLinksHolder GetPopupMenu(ActionLocation location, out int mergeOrder) {
			// mergeOrder is the position in the menu that fits the location's section and order.
			mergeOrder = ActionsRenderer.FindMergeOrder(menu.ItemLinks, location.Section, location.Order);
			return menu;
		}

		public ActionLocation TransformLocation(bool toolbar, string ipName, ActionLocation location) {
			return location;
		}

		public Bar GetToolbar(ActionLocation location, out int mergeOrder) {
			mergeOrder = -1;
			return null;
		}

		public ITrl[] GetDataTrls() {
			return extensible.GetDataTrls();
		}
	}
}
