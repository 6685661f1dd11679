using System;

namespace Quest.Toad.Editor
{
	public sealed class Statement
	{
	}
}
