/*
 * A list of project items that adds no members of its own.
 */
using System.Collections.Generic;

namespace Quest.Toad.ProjectManager
{
    public sealed class ProjectItemCollection : List<ProjectItem>
    {
    }
}
