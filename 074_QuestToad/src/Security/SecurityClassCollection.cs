using System;

namespace Quest.Toad.Security
{
	public class SecurityClassCollection
	{
	}
}
