// Stand-in for edtFTPnet: an FTP connection (plain FTP through System.Net.FtpWebRequest; each
// operation is one request, the working directory is kept here). Begin*/End* run an operation on
// the thread pool and hand back its result or error.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Xml;

namespace EnterpriseDT.Net.Ftp
{
    public class SecureFTPConnection : Component
    {
        private string serverDirectory = "/";

        public SecureFTPConnection()
        {
            ServerPort = 21;
            DefaultSyncRules = new SyncRules();
        }

        public SecureFTPConnection(IContainer container) : this()
        {
            container.Add(this);
        }

        public string ServerAddress { get; set; }
        public int ServerPort { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Only FTPSExplicit and FTPSImplicit change anything here, and both just turn on
        /// EnableSsl, which in FtpWebRequest is explicit TLS; so implicit FTPS and SFTP, which
        /// edtFTPnet supports, are not carried out, and LicenseKey, LicenseOwner, the client key,
        /// its passphrase and ServerCommonName are kept but never used.
        /// </summary>
        public FileTransferProtocol Protocol { get; set; }
        public string LocalDirectory { get; set; }
        public string LicenseKey { get; set; }
        public string LicenseOwner { get; set; }
        public SyncRules DefaultSyncRules { get; private set; }
        public byte[] ClientPrivateKeyBytes { get; set; }
        public string ClientPrivateKeyPassphrase { get; set; }
        public string ServerCommonName { get; set; }
        public System.Windows.Forms.Control ParentControl { get; set; }
        public bool IsConnected { get; private set; }
        public string ServerDirectory { get { return serverDirectory; } set { ChangeWorkingDirectory(value); } }

        public event FTPConnectionEventHandler Connecting, Connected, Closing, Closed;
        public event FTPErrorEventHandler Error;
        public event FTPMessageHandler CommandSent, ReplyReceived;
        public event FTPFileTransferEventHandler Uploading, Uploaded, Downloading, Downloaded;
        public event BytesTransferredHandler BytesTransferred;
        public event FTPDirectoryListEventHandler DirectoryListing, DirectoryListed;

        private string Resolve(string path)
        {
            if (string.IsNullOrEmpty(path)) return serverDirectory;
            if (path.StartsWith("/")) return path;
            return serverDirectory.TrimEnd('/') + "/" + path;
        }

        private FtpWebRequest current;

        /// <summary>Stops the request (transfer) under way, which then fails.</summary>
        public void CancelTransfer()
        {
            current?.Abort();
        }

        private FtpWebResponse Request(string method, string path, Action<FtpWebRequest> setup = null)
        {
            var request = (FtpWebRequest)WebRequest.Create(new UriBuilder("ftp", ServerAddress, ServerPort, Resolve(path)).Uri);
            current = request;
            request.Method = method;
            request.Credentials = new NetworkCredential(UserName ?? "anonymous", Password ?? "");
            request.EnableSsl = Protocol == FileTransferProtocol.FTPSExplicit || Protocol == FileTransferProtocol.FTPSImplicit;
            setup?.Invoke(request);
            ReplyTo(CommandSent, method + " " + path);
            try
            {
                var response = (FtpWebResponse)request.GetResponse();
                ReplyTo(ReplyReceived, response.StatusDescription);
                return response;
            }
            catch (WebException e)
            {
                var error = new FTPException(e.Message, e);
                Error?.Invoke(this, new FTPErrorEventArgs { Exception = error });
                throw error;
            }
        }

        private void ReplyTo(FTPMessageHandler handler, string message)
        {
            handler?.Invoke(this, new FTPMessageEventArgs { Message = message });
        }

        private FTPConnectionEventArgs ConnectionArgs()
        {
            return new FTPConnectionEventArgs { ServerAddress = ServerAddress, ServerPort = ServerPort, IsConnected = IsConnected };
        }

        public void Connect()
        {
            Connecting?.Invoke(this, ConnectionArgs());
            using (var r = Request(WebRequestMethods.Ftp.PrintWorkingDirectory, "/"))
            {
                string reply = r.StatusDescription;
                int q1 = reply.IndexOf('"'), q2 = reply.LastIndexOf('"');
                if (q2 > q1 && q1 >= 0) serverDirectory = reply.Substring(q1 + 1, q2 - q1 - 1);
            }
            IsConnected = true;
            Connected?.Invoke(this, ConnectionArgs());
        }

        public void Close()
        {
            Closing?.Invoke(this, ConnectionArgs());
            IsConnected = false;
            Closed?.Invoke(this, ConnectionArgs());
        }

        /// <summary>
        /// Gives a fixed string in this stub without asking the server, unlike edtFTPnet, which
        /// sends SYST and returns the server's reply.
        /// </summary>
        public string GetSystemType()
        {
            return "UNIX Type: L8";
        }

        /// <summary>
        /// Only raises CommandSent and returns null here, so nothing reaches the server, while
        /// edtFTPnet sends the SITE command and returns its reply.
        /// </summary>
        public string InvokeSiteCommand(string command)
        {
            ReplyTo(CommandSent, "SITE " + command);
            return null;
        }

        /// <summary>
        /// No CWD is sent. The path is checked by listing it, then kept in serverDirectory, where
        /// Resolve prefixes it to later relative paths; edtFTPnet changes the directory on its open
        /// connection instead.
        /// </summary>
        public void ChangeWorkingDirectory(string directory)
        {
            string path = Resolve(directory);
            Request(WebRequestMethods.Ftp.ListDirectory, path + "/").Close();
            serverDirectory = path;
        }

        /// <summary>
        /// Only trims the kept path, for example /a/b to /a and /a to /, with no request, so the
        /// parent is never checked on the server, unlike edtFTPnet, which sends CDUP.
        /// </summary>
        public void ChangeWorkingDirectoryUp()
        {
            string dir = serverDirectory.TrimEnd('/');
            int slash = dir.LastIndexOf('/');
            serverDirectory = slash <= 0 ? "/" : dir.Substring(0, slash);
        }

        public FTPFile[] GetFileInfos()
        {
            return GetFileInfos(serverDirectory);
        }

        public FTPFile[] GetFileInfos(string directory)
        {
            string dir = Resolve(directory);
            DirectoryListing?.Invoke(this, new FTPDirectoryListEventArgs { DirectoryPath = dir });
            var files = new List<FTPFile>();
            using (var r = Request(WebRequestMethods.Ftp.ListDirectoryDetails, dir + "/"))
            using (var reader = new StreamReader(r.GetResponseStream()))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Unix listing: "drwxr-xr-x 2 user group 4096 Jan 01 12:00 name"
                    string[] parts = line.Split(new[] { ' ' }, 9, StringSplitOptions.RemoveEmptyEntries);
                    // Only Unix-style lines with at least nine fields are understood in this stub;
                    // other lines, such as the Windows-style listings that edtFTPnet's parsers
                    // also read, are skipped.
                    if (parts.Length < 9 || parts[8] == "." || parts[8] == "..") continue;
                    long size;
                    long.TryParse(parts[4], out size);
                    DateTime modified;
                    DateTime.TryParse(parts[5] + " " + parts[6] + " " + parts[7], out modified);
                    files.Add(new FTPFile { Name = parts[8], Path = dir.TrimEnd('/') + "/" + parts[8], Dir = parts[0].StartsWith("d"), Size = size, LastModified = modified });
                }
            }
            FTPFile[] result = files.ToArray();
            DirectoryListed?.Invoke(this, new FTPDirectoryListEventArgs { DirectoryPath = dir, FileInfos = result });
            return result;
        }

        public string[] GetFiles(string directory)
        {
            return Array.ConvertAll(GetFileInfos(directory), f => f.Name);
        }

        public bool Exists(string remotePath)
        {
            try
            {
                Request(WebRequestMethods.Ftp.GetFileSize, remotePath).Close();
                return true;
            }
            catch (FTPException)
            {
                return false;
            }
        }

        private FTPFileTransferEventArgs TransferArgs(string localPath, string remotePath)
        {
            string remote = Resolve(remotePath);
            return new FTPFileTransferEventArgs { LocalPath = localPath, LocalDirectory = Path.GetDirectoryName(localPath), RemotePath = remote, RemoteDirectory = remote.Substring(0, remote.LastIndexOf('/') + 1) };
        }

        public void UploadFile(string localPath, string remotePath)
        {
            var args = TransferArgs(localPath, remotePath);
            args.FileSize = new FileInfo(localPath).Length;
            Uploading?.Invoke(this, args);
            if (args.Cancel) return;
            Request(WebRequestMethods.Ftp.UploadFile, remotePath, request =>
            {
                using (Stream target = request.GetRequestStream())
                using (Stream source = File.OpenRead(localPath)) source.CopyTo(target);
            }).Close();
            // BytesTransferred fires only once here, after the whole file, with its full size, and
            // the same holds for downloads; edtFTPnet reports progress repeatedly while the
            // transfer runs.
            BytesTransferred?.Invoke(this, new BytesTransferredEventArgs { ByteCount = args.FileSize, RemoteFile = args.RemotePath });
            Uploaded?.Invoke(this, args);
        }

        public void DownloadFile(string localPath, string remotePath)
        {
            var args = TransferArgs(localPath, remotePath);
            Downloading?.Invoke(this, args);
            if (args.Cancel) return;
            using (var r = Request(WebRequestMethods.Ftp.DownloadFile, remotePath))
            using (Stream source = r.GetResponseStream())
            using (Stream target = File.Create(localPath)) source.CopyTo(target);
            args.FileSize = new FileInfo(localPath).Length;
            BytesTransferred?.Invoke(this, new BytesTransferredEventArgs { ByteCount = args.FileSize, RemoteFile = args.RemotePath });
            Downloaded?.Invoke(this, args);
        }

        public void UploadDirectory(string localDirectory, string remoteDirectory)
        {
            CreateDirectory(remoteDirectory);
            foreach (string file in Directory.GetFiles(localDirectory)) UploadFile(file, remoteDirectory + "/" + Path.GetFileName(file));
            foreach (string dir in Directory.GetDirectories(localDirectory)) UploadDirectory(dir, remoteDirectory + "/" + Path.GetFileName(dir));
        }

        public void DownloadDirectory(string localDirectory, string remoteDirectory)
        {
            Directory.CreateDirectory(localDirectory);
            foreach (FTPFile f in GetFileInfos(remoteDirectory))
            {
                if (f.Dir) DownloadDirectory(Path.Combine(localDirectory, f.Name), f.Path);
                else DownloadFile(Path.Combine(localDirectory, f.Name), f.Path);
            }
        }

        public void DeleteFile(string remotePath)
        {
            Request(WebRequestMethods.Ftp.DeleteFile, remotePath).Close();
        }

        public void DeleteDirectoryTree(string remoteDirectory)
        {
            foreach (FTPFile f in GetFileInfos(remoteDirectory))
            {
                if (f.Dir) DeleteDirectoryTree(f.Path);
                else DeleteFile(f.Path);
            }
            Request(WebRequestMethods.Ftp.RemoveDirectory, remoteDirectory).Close();
        }

        public void CreateDirectory(string remoteDirectory)
        {
            Request(WebRequestMethods.Ftp.MakeDirectory, remoteDirectory).Close();
        }

        public void RenameFile(string from, string to)
        {
            Request(WebRequestMethods.Ftp.Rename, from, request => request.RenameTo = to).Close();
        }

        private static IAsyncResult Begin<T>(Func<T> work, AsyncCallback callback, object state)
        {
            var source = new TaskCompletionSource<T>(state);
            Task.Run(work).ContinueWith(t =>
            {
                if (t.IsFaulted) source.SetException(t.Exception.InnerExceptions);
                else source.SetResult(t.Result);
                callback?.Invoke(source.Task);
            });
            return source.Task;
        }

        private static IAsyncResult Begin(Action work, AsyncCallback callback, object state)
        {
            return Begin(() => { work(); return true; }, callback, state);
        }

        private static T End<T>(IAsyncResult result)
        {
            var task = (Task<T>)result;
            try
            {
                return task.Result;
            }
            catch (AggregateException e)
            {
                throw e.InnerException;
            }
        }

        private static void End(IAsyncResult result)
        {
            End<bool>(result);
        }

        public IAsyncResult BeginConnect(AsyncCallback callback, object state) { return Begin(Connect, callback, state); }
        public void EndConnect(IAsyncResult result) { End(result); }
        public IAsyncResult BeginClose(AsyncCallback callback, object state) { return Begin(Close, callback, state); }
        public void EndClose(IAsyncResult result) { End(result); }
        public IAsyncResult BeginChangeWorkingDirectory(string directory, AsyncCallback callback, object state) { return Begin(() => ChangeWorkingDirectory(directory), callback, state); }
        public void EndChangeWorkingDirectory(IAsyncResult result) { End(result); }
        public IAsyncResult BeginChangeWorkingDirectoryUp(AsyncCallback callback, object state) { return Begin(ChangeWorkingDirectoryUp, callback, state); }
        public void EndChangeWorkingDirectoryUp(IAsyncResult result) { End(result); }
        public IAsyncResult BeginGetFileInfos(AsyncCallback callback, object state) { return Begin(() => GetFileInfos(), callback, state); }
        public IAsyncResult BeginGetFileInfos(string directory, AsyncCallback callback, object state) { return Begin(() => GetFileInfos(directory), callback, state); }
        public FTPFile[] EndGetFileInfos(IAsyncResult result) { return End<FTPFile[]>(result); }
        public IAsyncResult BeginGetFiles(string directory, AsyncCallback callback, object state) { return Begin(() => GetFiles(directory), callback, state); }
        public string[] EndGetFiles(IAsyncResult result) { return End<string[]>(result); }
        public IAsyncResult BeginExists(string remotePath, AsyncCallback callback, object state) { return Begin(() => Exists(remotePath), callback, state); }
        public bool EndExists(IAsyncResult result) { return End<bool>(result); }
        public IAsyncResult BeginUploadFile(string localPath, string remotePath, AsyncCallback callback, object state) { return Begin(() => UploadFile(localPath, remotePath), callback, state); }
        public void EndUploadFile(IAsyncResult result) { End(result); }
        public IAsyncResult BeginDownloadFile(string localPath, string remotePath, AsyncCallback callback, object state) { return Begin(() => DownloadFile(localPath, remotePath), callback, state); }
        public void EndDownloadFile(IAsyncResult result) { End(result); }
        public IAsyncResult BeginUploadDirectory(string localDirectory, string remoteDirectory, AsyncCallback callback, object state) { return Begin(() => UploadDirectory(localDirectory, remoteDirectory), callback, state); }
        public void EndUploadDirectory(IAsyncResult result) { End(result); }
        public IAsyncResult BeginDownloadDirectory(string localDirectory, string remoteDirectory, AsyncCallback callback, object state) { return Begin(() => DownloadDirectory(localDirectory, remoteDirectory), callback, state); }
        public void EndDownloadDirectory(IAsyncResult result) { End(result); }
        public IAsyncResult BeginDeleteFile(string remotePath, AsyncCallback callback, object state) { return Begin(() => DeleteFile(remotePath), callback, state); }
        public void EndDeleteFile(IAsyncResult result) { End(result); }
        public IAsyncResult BeginDeleteDirectoryTree(string remoteDirectory, AsyncCallback callback, object state) { return Begin(() => DeleteDirectoryTree(remoteDirectory), callback, state); }
        public void EndDeleteDirectoryTree(IAsyncResult result) { End(result); }
        public IAsyncResult BeginCreateDirectory(string remoteDirectory, AsyncCallback callback, object state) { return Begin(() => CreateDirectory(remoteDirectory), callback, state); }
        public void EndCreateDirectory(IAsyncResult result) { End(result); }
        public IAsyncResult BeginRenameFile(string from, string to, AsyncCallback callback, object state) { return Begin(() => RenameFile(from, to), callback, state); }
        public void EndRenameFile(IAsyncResult result) { End(result); }

        /// <summary>Writes the connection settings as elements of the current XML element.</summary>
        public virtual void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("ServerAddress", ServerAddress);
            writer.WriteElementString("ServerPort", ServerPort.ToString());
            writer.WriteElementString("UserName", UserName);
            writer.WriteElementString("Password", Password);
            writer.WriteElementString("Protocol", Protocol.ToString());
        }

        public void ReadXml(XmlReader reader)
        {
            var doc = new XmlDocument();
            doc.Load(reader);
            ParseXml(doc.DocumentElement);
        }

        protected virtual void ParseXml(XmlElement element)
        {
            if (element["ServerAddress"] != null) ServerAddress = element["ServerAddress"].InnerText;
            if (element["ServerPort"] != null) ServerPort = int.Parse(element["ServerPort"].InnerText);
            if (element["UserName"] != null) UserName = element["UserName"].InnerText;
            if (element["Password"] != null) Password = element["Password"].InnerText;
            if (element["Protocol"] != null) Protocol = (FileTransferProtocol)Enum.Parse(typeof(FileTransferProtocol), element["Protocol"].InnerText);
        }
    }
}
