using Quest.Toad.Plugin;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// A bar item that implements a plug-in's ActionItem.
	/// </summary>
	internal interface IActionItemImplementation {
		ActionItem Item { get; }
	}
}
