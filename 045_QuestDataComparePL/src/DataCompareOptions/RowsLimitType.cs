/*
 * Row-limiting modes; NoRestriction equals Default, and Count equals RecordsPerTable.
 */
namespace Quest.DataCompare.PL.DataCompareOptions
{
    public enum RowsLimitType
    {
        Default,
        PercentsFromTop,
        RecordsFromTop,
        EachNRecord,
        RecordsPerTable,
        NoRestriction = Default,
        Count = RecordsPerTable
    }
}
