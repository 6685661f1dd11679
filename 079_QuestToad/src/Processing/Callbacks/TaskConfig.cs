/*
 * Task options as combinable bit flags; for example, CanCancel | CriticalSection equals 0x12.
 */
using System;

namespace Quest.Toad.Processing.Callbacks
{
    [Flags]
    public enum TaskConfig
    {
        None = 0x0,
        AllowDecreasePercent = 0x1,
        CanCancel = 0x2,
        WaitCancelationPending = 0x4,
        InvisibleInBackgroundProcesses = 0x8,
        CriticalSection = 0x10,
    }
}
