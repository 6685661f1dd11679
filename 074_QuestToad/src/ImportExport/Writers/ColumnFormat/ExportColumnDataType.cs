/*
 * Internal categories of exported column data, with Unknow as the catch-all.
 */
namespace Quest.Toad.ImportExport.Writers.ColumnFormat
{
    internal enum ExportColumnDataType
    {
        DateTime,
        Integer,
        Number,
        Money,
        OracleNumber,
        Unknow
    }
}
