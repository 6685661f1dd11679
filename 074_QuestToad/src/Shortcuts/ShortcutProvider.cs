using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraBars;

namespace Quest.Toad.Shortcuts
{
	/// <summary>
	/// Gives bar items the keys of their named shortcuts. An item's name that no shortcut has yet
	/// becomes a shortcut, with the item's own keys as its default, so the options can rebind it.
	/// </summary>
	public sealed class ShortcutProvider : Component
	{
		private static readonly Dictionary<BarItem, string> names = new Dictionary<BarItem, string>();

		public ShortcutProvider()
		{
		}

		public ShortcutProvider(IContainer container)
		{
			if (container != null)
				container.Add(this);
		}

		/// <summary>Names the item's shortcut; a null name (the designer's default) names none.</summary>
		public void SetShortcutName(BarItem item, string name)
		{
			lock (names)
			{
				if (name == null)
				{
					names.Remove(item);
					return;
				}
				names[item] = name;
			}
			if (Shortcut.Find(name) == null)
				new Shortcut(name, item.Caption, item.ItemShortcut);
			RefreshShortcut(item);
		}

		/// <summary>Applies the current binding of the item's shortcut to the item.</summary>
		public static void RefreshShortcut(BarItem item)
		{
			string name;
			lock (names)
			{
				if (!names.TryGetValue(item, out name))
					return;
			}
			Shortcut shortcut = Shortcut.Find(name);
			if (shortcut != null)
				item.ItemShortcut = shortcut.MainShortcut;
		}
	}
}
