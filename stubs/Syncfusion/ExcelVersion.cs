// Stand-in for Syncfusion XlsIO: file format; both are written as .xlsx here.
namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        Excel97to2003,
        Excel2007
    }
}
