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
		protected DevExpress.Utils.ToolTipController toolTip = new DevExpress.Utils.ToolTipController();

		[Localizable(true)]
		public virtual string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		public virtual void SaveConfig()
		{
		}

		/// <summary>The help text of a control of the page (its accessible description).</summary>
		public virtual string GetToolTip(Control control)
		{
			return control.AccessibleDescription;
		}
	}
}
