using System;
using System.Diagnostics;
using System.IO;
using DevExpress.XtraBars;

namespace Quest.Toad.Util
{
	/// <summary>
	/// The "Send To" submenu: one item for each entry of the user's Send To folder. Choosing an
	/// item opens that entry with the file.
	/// </summary>
	public static class SendToMenu
	{
		public delegate void SendToItemClick(object sender, ItemClickEventArgs e);

		/// <summary>
		/// Replaces the items of an earlier rendering with the current Send To entries.
		/// </summary>
		public static void RenderMenu(BarSubItem menu, SendToItemClick click)
		{
			for (int i = menu.ItemLinks.Count - 1; i >= 0; i--)
			{
				BarItem old = menu.ItemLinks[i].Item;
				if (old.Tag is FileInfo)
				{
					menu.ItemLinks.RemoveAt(i);
					old.Dispose();
				}
			}

			string folder = Environment.GetFolderPath(Environment.SpecialFolder.SendTo);
			if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
				return;
			foreach (FileInfo target in new DirectoryInfo(folder).GetFiles())
			{
				if ((target.Attributes & FileAttributes.Hidden) != 0)
					continue;
				BarButtonItem item = new BarButtonItem(menu.Manager, Path.GetFileNameWithoutExtension(target.Name));
				item.Tag = target;
				item.ItemClick += new ItemClickEventHandler(click);
				menu.ItemLinks.Add(item);
			}
		}

		/// <summary>
		/// Opens the chosen Send To entry with the file.
		/// </summary>
		public static void Send(string fileName, ItemClickEventArgs e)
		{
			FileInfo target = e.Item.Tag as FileInfo;
			if (target != null)
				Process.Start(target.FullName, "\"" + fileName + "\"");
		}
	}
}
