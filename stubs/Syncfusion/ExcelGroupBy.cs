// Stand-in for Syncfusion XlsIO: what an outline group is made of.
namespace Syncfusion.XlsIO
{
    public enum ExcelGroupBy
    {
        ByRows,
        ByColumns
    }
}
