using System;

namespace Quest.Toad.Editor
{
	public class ScriptMapControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
