// Stand-in for Syncfusion XlsIO: parse options (not used here).
namespace Syncfusion.XlsIO
{
    public enum ExcelParseOptions
    {
        Default
    }
}
