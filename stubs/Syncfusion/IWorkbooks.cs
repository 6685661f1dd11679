// Stand-in for Syncfusion XlsIO: the open workbooks.
namespace Syncfusion.XlsIO
{
    public interface IWorkbooks
    {
        IWorkbook Open(string fileName, ExcelOpenType openType);
        IWorkbook Open(string fileName, ExcelParseOptions options, bool readOnly, string password, ExcelOpenType openType);
        IWorkbook Create(string[] names);
        IWorkbook Create(int count);
    }
}
