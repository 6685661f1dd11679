using System;

namespace Quest.Toad.Grouping
{
	public class GroupExecuteStatusEventArgs : EventArgs
	{
	}
}
