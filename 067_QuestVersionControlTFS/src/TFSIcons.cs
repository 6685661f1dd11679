using System.Drawing;
using System.Windows.Forms;

namespace Quest.VersionControl.TFS
{
	/// <summary>
	/// Small icons of the TFS provider's dialogs. The icon images are not in the repository, so the
	/// list is empty and the labels show no image.
	/// </summary>
	internal static class TFSIcons
	{
		private static ImageList smallImageList;

		public static ImageList SmallImageList
		{
			get
			{
				if (smallImageList == null)
					smallImageList = new ImageList { ImageSize = new Size(16, 16) };
				return smallImageList;
			}
		}
	}
}
