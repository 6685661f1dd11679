namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// A bar item created for an action, which knows its action entry.
	/// </summary>
	public interface IActionControl {
		UIActionEntry GetUIActionEntry();
	}
}
