using System;

namespace Quest.Toad.Db
{
	public class ConfirmationTimeoutControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
