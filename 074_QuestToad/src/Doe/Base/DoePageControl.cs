using System;

namespace Quest.Toad.Doe.Base
{
	public class DoePageControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
