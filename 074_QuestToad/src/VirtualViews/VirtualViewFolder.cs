using System.Collections.Generic;
using System.IO;
using System.Xml;
using Quest.Toad.VirtualViews.ToadView;

namespace Quest.Toad.VirtualViews
{
	/// <summary>
	/// A folder of saved Toad Views: its subfolders and its view files (*.tvw, a ToadView element
	/// with Location, Statement, DefaultSchema and Connection attributes), whose views it
	/// registers with VirtualViewsContents.
	/// </summary>
	public class VirtualViewFolder : VirtualViewItem
	{
		public const string FileExtension = ".tvw";

		private readonly List<VirtualViewItem> items = new List<VirtualViewItem>();

		public VirtualViewFolder(string name, string path)
			: base(name, path)
		{
		}

		public List<VirtualViewItem> Items
		{
			get { return items; }
		}

		/// <summary>Reads the folder's subfolders and views.</summary>
		public void PopulateFolder()
		{
			items.Clear();
			if (!Directory.Exists(Path))
			{
				return;
			}
			foreach (string dir in Directory.GetDirectories(Path))
			{
				VirtualViewFolder folder = new VirtualViewFolder(System.IO.Path.GetFileName(dir), dir);
				folder.PopulateFolder();
				items.Add(folder);
			}
			foreach (string file in Directory.GetFiles(Path, "*" + FileExtension))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(file);
				XmlElement e = doc.DocumentElement;
				ToadViewTrl trl = new ToadViewTrl(e.GetAttribute("Location"), e.GetAttribute("Statement"), e.GetAttribute("DefaultSchema"), e.GetAttribute("Connection"), null);
				items.Add(new VirtualViewItem(trl.Name, file));
				VirtualViewsContents.AddToadView(trl, trl.Name);
			}
		}

		/// <summary>Reads the folder again.</summary>
		public void Refresh()
		{
			PopulateFolder();
		}
	}
}
