using System;

namespace Quest.Toad.Tests.ExplorerDoe
{
	public class AutoTesterSettings
	{
	}
}
