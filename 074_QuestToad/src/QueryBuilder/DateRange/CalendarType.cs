/*
 * Internal choice between a fiscal calendar and a manually set calendar.
 */
namespace Quest.Toad.QueryBuilder.DateRange
{
    internal enum CalendarType
    {
        Fiscal,
        Manual,
    }
}
