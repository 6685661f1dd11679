// Stand-in for Syncfusion XlsIO: error event data.
namespace Syncfusion.XlsIO
{
    public class ErrorEventArgs : System.EventArgs
    {
    }
}
