// Stand-in for edtFTPnet: event data and handlers of an FTP connection.
using System;

namespace EnterpriseDT.Net.Ftp
{
    public class FTPConnectionEventArgs : EventArgs
    {
        public string ServerAddress { get; internal set; }
        public int ServerPort { get; internal set; }
        public bool IsConnected { get; internal set; }
    }

    public class FTPMessageEventArgs : EventArgs
    {
        public string Message { get; internal set; }
        public int TaskID { get; internal set; }
    }

    public class FTPErrorEventArgs : EventArgs
    {
        public Exception Exception { get; internal set; }
    }

    public class FTPDirectoryListEventArgs : EventArgs
    {
        public string DirectoryPath { get; internal set; }
        public FTPFile[] FileInfos { get; internal set; }
    }

    public class FTPFileTransferEventArgs : EventArgs
    {
        public string LocalPath { get; internal set; }
        public string LocalDirectory { get; internal set; }
        public string RemotePath { get; internal set; }
        public string RemoteDirectory { get; internal set; }
        public long FileSize { get; internal set; }
        public bool Cancel { get; set; }
    }

    public class BytesTransferredEventArgs : EventArgs
    {
        public long ByteCount { get; internal set; }
        public string RemoteFile { get; internal set; }
    }

    public delegate void FTPConnectionEventHandler(object sender, FTPConnectionEventArgs e);
    public delegate void FTPMessageHandler(object sender, FTPMessageEventArgs e);
    public delegate void FTPErrorEventHandler(object sender, FTPErrorEventArgs e);
    public delegate void FTPDirectoryListEventHandler(object sender, FTPDirectoryListEventArgs e);
    public delegate void FTPFileTransferEventHandler(object sender, FTPFileTransferEventArgs e);
    public delegate void BytesTransferredHandler(object sender, BytesTransferredEventArgs e);
}
