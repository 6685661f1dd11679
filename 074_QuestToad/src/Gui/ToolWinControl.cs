using System.ComponentModel;
using Quest.Toad.Controls;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Base of the tool windows shown in the main window's dock panels; the panel shows the
	/// caption.
	/// </summary>
	public class ToolWinControl : BaseUserImageListControl
	{
		private string caption = string.Empty;

		[Localizable(true)]
		public virtual string Caption
		{
			get { return caption; }
			set { caption = value; }
		}
	}
}
