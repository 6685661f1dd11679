// Stand-in for Syncfusion XlsIO: asked for when an opened file is protected.
namespace Syncfusion.XlsIO
{
    public class PasswordRequiredEventArgs : System.EventArgs
    {
        public bool StopParsing { get; set; }
        public string NewPassword { get; set; }
    }

    public delegate void PasswordRequiredEventHandler(object sender, PasswordRequiredEventArgs e);
}
