using System.Windows.Forms;

namespace Quest.Toad.Controls
{
	/// <summary>
	/// A user control whose images come from the shared image list.
	/// </summary>
	public class BaseUserImageListControl : BaseUserControl
	{
		public ImageList ImageList
		{
			get { return GlobalImageListManager.ImageList; }
		}
	}
}
