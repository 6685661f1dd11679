/*
 * Bit flags for pager days, from Sunday 1 to Saturday 64; WeekDays 62 is Monday to Friday and
 * WeekEnds 65 is Sunday plus Saturday.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties {
    [Flags]
    public enum PagerWorkingDays
    {
        Always = 0,
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        WednesDay = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        WeekDays = 62,
        WeekEnds = 65,
        EveryDay = 127
    }
}
