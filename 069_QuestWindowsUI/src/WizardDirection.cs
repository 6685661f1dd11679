using System;

namespace Quest.Windows.UI
{
	public enum WizardDirection
	{
		NotDefined,
		Forward,
		Backward,
		Finishing,
		Finish,
		Cancel
	}
}
