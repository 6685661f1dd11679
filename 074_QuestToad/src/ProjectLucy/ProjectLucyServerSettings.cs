using System;

namespace Quest.Toad.ProjectLucy
{
	public class ProjectLucyServerSettings
	{
	}
}
