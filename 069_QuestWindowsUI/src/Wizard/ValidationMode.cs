using System;

namespace Quest.Windows.UI.Wizard
{
	/// <summary>
	/// Why a step is asked whether it is valid: it is being left, or the wizard is finishing.
	/// </summary>
	public enum ValidationMode
	{
		NotDefined,
		Deselect,
		Finish
	}
}
