// Stand-in for Syncfusion XlsIO: fill pattern of a style.
namespace Syncfusion.XlsIO
{
    public enum ExcelPattern
    {
        None,
        Solid
    }
}
