using System;

namespace Quest.Windows.UI.Wizard.WizardYukonStyle
{
	/// <summary>
	/// The progress shown while a step's work runs.
	/// </summary>
	public interface IProgressbar
	{
		void Start();
		void Stop();
	}
}
