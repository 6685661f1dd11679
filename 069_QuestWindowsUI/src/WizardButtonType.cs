using System;

namespace Quest.Windows.UI
{
	public enum WizardButtonType
	{
		OK,
		Back,
		Next,
		Finish,
		Cancel,
		Help,
		Refresh,
		Schedule,
		Script,
		Forward = Next
	}
}
