using System;

namespace Quest.Windows.UI.Wizard
{
	/// <summary>
	/// The area an owner-drawn step takes: the step area, or the whole window down to the buttons'
	/// separator line.
	/// </summary>
	public enum OwnerDrawMode
	{
		UserArea,
		FullWindow
	}
}
