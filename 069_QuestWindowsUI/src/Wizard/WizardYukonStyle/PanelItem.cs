using System;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	public class PanelItem : IPanelItem
	{
		private string m_caption;
		private Control m_panelControl;

		public string Caption
		{
			get { return m_caption; }
			set { m_caption = value; }
		}

		public Control PanelControl
		{
			get { return m_panelControl; }
			set { m_panelControl = value; }
		}
	}
}
