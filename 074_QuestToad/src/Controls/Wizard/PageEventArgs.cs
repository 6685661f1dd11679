using System;

namespace Quest.Toad.Controls.Wizard
{
	public class PageEventArgs : EventArgs
	{
	}
}
