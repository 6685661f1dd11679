using System;

namespace Quest.Toad.Dov
{
	public class ObjectControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
