using System;

namespace Quest.Toad.Settings
{
	public sealed class ToadSettings : ModuleSettings
	{
	}
}
