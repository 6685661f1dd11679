/*
 * Operation states, from skipped and waiting through processing to the outcomes; the values are
 * sequential, not flags.
 */
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
    public enum OperationState
    {
        Undefined,
        Skipped,
        NotStarted,
        Processing,
        Cancelled,
        Error,
        Warning,
        Succeeded,
        Waiting,
    }
}
