using System;

namespace Quest.Toad.ConnectionManager
{
	public class ConnListNode
	{
	}
}
