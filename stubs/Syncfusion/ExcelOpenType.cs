// Stand-in for Syncfusion XlsIO: how a workbook is opened (all the same here).
namespace Syncfusion.XlsIO
{
    public enum ExcelOpenType
    {
        Automatic,
        LoadPtgArraysAsValues
    }
}
