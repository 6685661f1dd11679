/*
 * Outcomes as flags, one bit each; Unknown aliases Undefined (0) and Success aliases Succeeded
 * (8).
 */
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
    [System.Flags]
    public enum OperationResult
    {
        Undefined = 0x0,
        Cancelled = 0x1,
        Error = 0x2,
        Warning = 0x4,
        Succeeded = 0x8,
        Unknown = Undefined,
        Success = Succeeded,
    }
}
