using System;

namespace Quest.Toad.ScriptResults
{
	public class ScriptResultsControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
