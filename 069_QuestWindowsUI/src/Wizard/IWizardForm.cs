using System;
using System.Drawing;

namespace Quest.Windows.UI.Wizard
{
	/// <summary>
	/// The form as its steps see it.
	/// </summary>
	public interface IWizardForm
	{
		Size Size { get; set; }
		bool ControlBox { get; set; }
		void Close();
	}
}
