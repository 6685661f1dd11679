using System;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The left panel of a Yukon-style wizard: the steps, the connection and the progress.
	/// </summary>
	public interface ILeftPanel
	{
	}
}
