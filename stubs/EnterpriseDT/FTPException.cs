// Stand-in for edtFTPnet: an FTP failure.
namespace EnterpriseDT.Net.Ftp
{
    public class FTPException : System.Exception
    {
        public FTPException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
