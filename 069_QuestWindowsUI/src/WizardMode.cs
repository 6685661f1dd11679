using System;

namespace Quest.Windows.UI
{
	/// <summary>
	/// New: steps are taken in order and the last one finishes; Configure: any step may be opened
	/// while the current one is valid; View: steps are not validated when left.
	/// </summary>
	public enum WizardMode
	{
		New,
		Configure,
		View,
		BackStack = New
	}
}
