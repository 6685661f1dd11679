using System;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The Yukon-style wizard as its steps see it: its left panel with the connection and progress,
	/// and whether its welcome and finish steps are shown.
	/// </summary>
	public interface IWizardFormYS : IWizardForm
	{
		bool IsEnableWelcome { get; set; }
		bool IsEnableFinish { get; set; }
		ILeftPanel LeftPanel { get; }
		IProgressbar Progressbar { get; }
		IConnectionProperties ConnectionProperties { get; }
	}
}
