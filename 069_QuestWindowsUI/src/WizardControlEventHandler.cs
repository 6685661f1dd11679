using System;

namespace Quest.Windows.UI
{
	public delegate void WizardControlEventHandler(object sender, WizardControlEventArgs args);
}
