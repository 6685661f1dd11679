/*
 * Fiscal calendar layouts: normal, or the 4-4-5, 5-4-4 and 4-5-4 week patterns.
 */
namespace Quest.Toad.QueryBuilder.DateRange
{
    public enum FiscalCalendarType
    {
        Normal,
        Calendar445,
        Calendar544,
        Calendar454,
    }
}
