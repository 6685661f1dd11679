using System;

namespace Quest.Toad.Util.InterprocessDataCopy
{
	public sealed class InterprocessDataCopy
	{
	}
}
