using System;
using System.ComponentModel;
using Quest.Windows.UI.Wizard;

namespace Quest.Windows.UI
{
	/// <summary>
	/// A step change: the step concerned, the steps before and after it, the direction and the
	/// validation mode. Setting Cancel stops the change.
	/// </summary>
	public class WizardControlEventArgs : CancelEventArgs
	{
		public IWizardControl Control;
		public IWizardControl PreviousControl = null;
		public IWizardControl NextControl = null;
		public WizardDirection Direction = WizardDirection.NotDefined;
		public ValidationMode ValidationMode = ValidationMode.NotDefined;

		public WizardControlEventArgs(IWizardControl control)
		{
			Control = control;
		}
	}
}
