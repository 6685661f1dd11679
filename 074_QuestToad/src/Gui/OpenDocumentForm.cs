using System;

namespace Quest.Toad.Gui
{
	public class OpenDocumentForm : Quest.Toad.Gui.BaseForm
	{
	}
}
