using System;

namespace Quest.Toad.Expression
{
	public sealed class Token
	{
	}
}
