// Stand-in for edtFTPnet: the protocol of a connection (only plain FTP here).
namespace EnterpriseDT.Net.Ftp
{
    public enum FileTransferProtocol
    {
        FTP,
        FTPSExplicit,
        FTPSImplicit,
        SFTP
    }
}
