/*
 * How a date filter compares: against an absolute value, against an age in days, hours or minutes
 * ago, or within such a span. Only Absolute has an explicit 0, and the rest count up from it, so
 * WithinMinutes is 6.
 */
using Quest.Toad.GlobalizedProperties;

namespace Quest.Toad.Filter
{
    public enum DateTimeComparisonType
    {
        [GlobalizedName("Absolute")]
        Absolute = 0,
        [GlobalizedName("Days Ago")]
        DaysAgo,
        [GlobalizedName("Hours Ago")]
        HoursAgo,
        [GlobalizedName("Minutes Ago")]
        MinutesAgo,
        [GlobalizedName("Within Days")]
        WithinDays,
        [GlobalizedName("Within Hours")]
        WithinHours,
        [GlobalizedName("Within Minutes")]
        WithinMinutes,
    }
}
