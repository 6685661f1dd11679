using System;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// A tool bar command of the current step; a Script handler gives the script, or cancels.
	/// </summary>
	public class WizardYukonStyleEventArgs : WizardControlEventArgs
	{
		public string Script;

		public WizardYukonStyleEventArgs(IWizardControl control) : base(control)
		{
		}
	}
}
