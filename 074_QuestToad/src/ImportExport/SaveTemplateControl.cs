using System;

namespace Quest.Toad.ImportExport
{
	public class SaveTemplateControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
