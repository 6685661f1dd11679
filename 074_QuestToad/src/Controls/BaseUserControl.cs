using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Quest.Toad.Controls
{
	/// <summary>
	/// Base of the application's user controls: skinned, with the help topic and shared image
	/// list providers and a tool tip controller.
	/// </summary>
	public class BaseUserControl : XtraUserControl
	{
		private IContainer baseComponents;
		protected HelpTopicProvider helpTopicProvider;
		protected GlobalImageListManager globalImageListManager;
		protected DevExpress.Utils.ToolTipController toolTip;

		public BaseUserControl()
		{
			this.baseComponents = new Container();
			this.helpTopicProvider = new HelpTopicProvider(this.baseComponents);
			this.globalImageListManager = new GlobalImageListManager(this.baseComponents);
			this.toolTip = new DevExpress.Utils.ToolTipController(this.baseComponents);
		}

		/// <summary>The help topic the control's provider holds for the control itself.</summary>
		public string HelpContext()
		{
			return helpTopicProvider.GetHelpTopic(this) ?? string.Empty;
		}

		public string HelpFile()
		{
			return helpTopicProvider.GetHelpFile(this) ?? string.Empty;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && baseComponents != null)
			{
				baseComponents.Dispose();
				baseComponents = null;
			}
			base.Dispose(disposing);
		}
	}
}
