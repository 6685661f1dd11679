using DevExpress.XtraBars;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.Localization
{
	/// <summary>
	/// Toolbar customization of the main window.
	/// </summary>
	public static class CustomizationControl
	{
		/// <summary>
		/// Adds a user menu ("Parent/Name": under a main menu, or on the menu bar) that was
		/// made in the customization and kept in the settings.
		/// </summary>
		public static void CreateSubMenu(string menu)
		{
			MainForm form = Global.MainForm;
			if (form == null || string.IsNullOrEmpty(menu))
				return;
			string[] path = menu.Split('/');
			BarLinksHolder parent = form.MenuBar;
			for (int i = 0; i < path.Length - 1 && parent != null; i++)
			{
				BarSubItem found = null;
				foreach (BarItemLink link in parent.ItemLinks)
				{
					if (link.Item is BarSubItem && (string)link.Item.Tag == path[i])
						found = (BarSubItem)link.Item;
				}
				parent = found;
			}
			if (parent == null)
				return;
			BarSubItem item = new BarSubItem(form.BarManager, path[path.Length - 1]);
			item.Tag = path[path.Length - 1];
			parent.AddItem(item);
		}
	}
}
