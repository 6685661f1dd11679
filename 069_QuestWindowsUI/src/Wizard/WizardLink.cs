using System;
using System.Windows.Forms;

namespace Quest.Windows.UI.Wizard
{
	/// <summary>
	/// A step of the form with its navigation link and the panel shown for it while it is selected.
	/// The form creates the links on its first layout (LinkCreated) and calls OnFirstSelect once
	/// (Initialized); a step that is not Enabled is hidden.
	/// </summary>
	public class WizardLink
	{
		public IWizardControl Control;
		public Control Link = null;
		public Control SelectedLink = null;
		public bool LinkCreated = false;
		public bool Initialized = false;
		public bool Enabled = true;

		public WizardLink(IWizardControl control)
		{
			Control = control;
		}
	}
}
