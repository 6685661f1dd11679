using System;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// One captioned part of the left panel.
	/// </summary>
	public interface IPanelItem
	{
		string Caption { get; set; }
		Control PanelControl { get; set; }
	}
}
