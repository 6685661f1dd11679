using System.ComponentModel;
using System.Windows.Forms;
using Quest.Toad.Controls;

namespace Quest.Toad.Settings
{
	/// <summary>
	/// Base of the option pages: a caption for the options tree, and SaveConfig to write the
	/// page back into the settings.
	/// </summary>
	public class ConfigControl : BaseUserControl, IConfigControl
	{
		private string caption = string.Empty;
		private ToolTip toolTip = new ToolTip();

		[Localizable(true)]
		public virtual string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		public virtual void SaveConfig()
		{
		}

		public virtual string GetToolTip(Control control)
		{
			return toolTip.GetToolTip(control);
		}
	}
}
