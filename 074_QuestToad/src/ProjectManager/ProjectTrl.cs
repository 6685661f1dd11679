using System;

namespace Quest.Toad.ProjectManager
{
	public class ProjectTrl
	{
	}
}
