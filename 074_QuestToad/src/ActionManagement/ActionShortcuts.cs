using Quest.Toad.Shortcuts;

namespace Quest.Toad.ActionManagement {
	/// <summary>
	/// The keyboard shortcuts of actions: one registered shortcut per action, under the action's
	/// shortcut name, with the manifest's default keys.
	/// </summary>
	public static class ActionShortcuts {
		public static Shortcut GetShortcut(ActionEntry entry) {
			Shortcut shortcut = Shortcut.Find(entry.ShortcutName);
			if (shortcut == null) {
				shortcut = new Shortcut(entry.ShortcutName, entry.Caption,
					entry.DefaultShortcut == null ? null : Shortcut.String2Shortcut(entry.DefaultShortcut));
			}
			return shortcut;
		}
	}
}
