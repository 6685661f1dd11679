using DevExpress.XtraBars;
using Quest.Toad.Trl;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// A place where actions are rendered: its toolbars and popup menus, its selection and the
	/// connection the actions work on.
	/// </summary>
	public interface IUIInvocationPoint {
		int GetSelCount();
		IActionConnection GetConnection();
		BarLinksHolder GetPopupMenu(ActionLocation location, out int mergeOrder);
		ActionLocation TransformLocation(bool toolbar, string ipName, ActionLocation location);
		Bar GetToolbar(ActionLocation location, out int mergeOrder);
		ITrl[] GetDataTrls();
	}
}
