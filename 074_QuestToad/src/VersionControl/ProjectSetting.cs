using System;

namespace Quest.Toad.VersionControl
{
	public class ProjectSetting
	{
	}
}
