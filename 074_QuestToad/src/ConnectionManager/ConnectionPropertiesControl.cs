using System;

namespace Quest.Toad.ConnectionManager
{
	public class ConnectionPropertiesControl : Quest.Toad.Controls.BaseUserControl
	{
	}
}
