using System;

namespace Quest.Toad.Trl
{
	public class TrlHolder
	{
	}
}
