// Stand-in for edtFTPnet: one entry of a remote directory listing.
namespace EnterpriseDT.Net.Ftp
{
    public class FTPFile
    {
        public string Name { get; internal set; }
        public string Path { get; internal set; }
        public bool Dir { get; internal set; }
        public long Size { get; internal set; }
        public System.DateTime LastModified { get; internal set; }
    }
}
