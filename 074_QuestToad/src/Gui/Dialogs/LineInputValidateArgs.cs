using System;

namespace Quest.Toad.Gui.Dialogs
{
	public class LineInputValidateArgs : EventArgs
	{
	}
}
