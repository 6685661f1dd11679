// Stand-in for Syncfusion XlsIO: the application.
namespace Syncfusion.XlsIO
{
    public interface IApplication
    {
        IWorkbooks Workbooks { get; }
        event PasswordRequiredEventHandler OnPasswordRequired;
    }

    internal class Application : IApplication, IWorkbooks
    {
        public IWorkbooks Workbooks { get { return this; } }
        public event PasswordRequiredEventHandler OnPasswordRequired;

        public IWorkbook Open(string fileName, ExcelOpenType openType)
        {
            return new Workbook(new ClosedXML.Excel.XLWorkbook(fileName), ExcelVersionOf(fileName));
        }

        public IWorkbook Open(string fileName, ExcelParseOptions options, bool readOnly, string password, ExcelOpenType openType)
        {
            // This stub drops the parse options, the read-only flag and the password, and never
            // raises OnPasswordRequired, so an encrypted workbook is not opened as XlsIO opens it.
            return Open(fileName, openType);
        }

        public IWorkbook Create(string[] names)
        {
            var book = new ClosedXML.Excel.XLWorkbook();
            foreach (string name in names) book.Worksheets.Add(name);
            return new Workbook(book, ExcelVersion.Excel2007);
        }

        public IWorkbook Create(int count)
        {
            var names = new string[count];
            for (int i = 0; i < count; i++) names[i] = "Sheet" + (i + 1);
            return Create(names);
        }

        private static ExcelVersion ExcelVersionOf(string fileName)
        {
            return fileName.EndsWith(".xls", System.StringComparison.OrdinalIgnoreCase) ? ExcelVersion.Excel97to2003 : ExcelVersion.Excel2007;
        }
    }
}
