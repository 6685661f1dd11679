using System;

namespace Quest.Toad.Gui.Confirmations
{
	public class ConfirmationForm : Quest.Toad.Gui.BaseForm
	{
	}
}
