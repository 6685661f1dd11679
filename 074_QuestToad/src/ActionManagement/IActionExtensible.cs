namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// A module window that takes actions from the manifests: its module name selects the
	/// invocation points and menus, and each named invocation point is a place (toolbar, popup
	/// menu) where the actions are rendered.
	/// </summary>
	public interface IActionExtensible {
		string ModuleName { get; }
		object Instance { get; }
		IUIInvocationPoint GetUIInvocationPoint(string ipName);
	}
}
