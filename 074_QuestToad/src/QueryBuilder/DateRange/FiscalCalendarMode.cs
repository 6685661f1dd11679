/*
 * How a fiscal year is anchored: to the first of a month or the first of a week.
 */
namespace Quest.Toad.QueryBuilder.DateRange
{
    public enum FiscalCalendarMode
    {
        FirstOfMonth,
        FirstOfWeek,
    }
}
