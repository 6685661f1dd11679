/*
 * Setup actions on an operation: none, start, stop or alter.
 */
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
    public enum SetUpAction
    {
        None,
        Start,
        Stop,
        Alter,
    }
}
