using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Quest.Toad.FTP
{
	/// <summary>
	/// A list of files and folders (local or on an FTP server): a tree list whose owner fills the
	/// nodes, with folder pictures and the shell's picture for each file type.
	/// </summary>
	public class FileBrowser : UserControl
	{
		private readonly DevExpress.XtraTreeList.TreeList treeList = new DevExpress.XtraTreeList.TreeList();
		private readonly ImageList images = new ImageList();
		private readonly Dictionary<string, int> fileIcons = new Dictionary<string, int>();

		public FileBrowser()
		{
			images.ColorDepth = ColorDepth.Depth32Bit;
			images.Images.Add(SystemIcons.WinLogo.ToBitmap());
			images.Images.Add(SystemIcons.WinLogo.ToBitmap());
			treeList.Dock = DockStyle.Fill;
			treeList.SelectImageList = images;
			treeList.Columns.AddVisible("Name", "Name");
			treeList.Columns.AddVisible("Size", "Size");
			Controls.Add(treeList);
		}

		/// <summary>The tree list that shows the entries.</summary>
		public DevExpress.XtraTreeList.TreeList TreeListControl
		{
			get { return treeList; }
		}

		public int GetFolderIconIndex(EnumFolderType type)
		{
			return type == EnumFolderType.FolderOpen ? 1 : 0;
		}

		/// <summary>The picture of a file type (taken once per extension from the file itself when it exists).</summary>
		public int GetFileIconIndex(string extension, string fullName)
		{
			string key = (extension ?? string.Empty).ToLowerInvariant();
			int index;
			if (!fileIcons.TryGetValue(key, out index))
			{
				Icon icon = null;
				try
				{
					if (!string.IsNullOrEmpty(fullName) && File.Exists(fullName))
						icon = Icon.ExtractAssociatedIcon(fullName);
				}
				catch
				{
					icon = null;
				}
				images.Images.Add((icon ?? SystemIcons.Application).ToBitmap());
				index = images.Images.Count - 1;
				fileIcons[key] = index;
			}
			return index;
		}
	}
}
