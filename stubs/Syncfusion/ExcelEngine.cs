// Stand-in for Syncfusion XlsIO: the engine: its application opens and creates workbooks.
namespace Syncfusion.XlsIO
{
    public class ExcelEngine : System.IDisposable
    {
        public ExcelEngine()
        {
            Excel = new Application();
        }

        public IApplication Excel { get; private set; }

        public void Dispose()
        {
        }
    }
}
