using System;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	public delegate void WizardYukonStyleEventHandler(object sender, WizardYukonStyleEventArgs args);
}
