/*
 * Where a search looks: object names, source code or column names.
 */
namespace Quest.Toad.ObjectSearch
{
    public enum SearchType
    {
        ObjectName,
        SourceCode,
        ColumnName
    }
}
