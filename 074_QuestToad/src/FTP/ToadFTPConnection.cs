using EnterpriseDT.Net.Ftp;
using EnterpriseDT.Util.Debug;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace Quest.Toad.FTP
{
    /// <summary>
    /// Encapsulates the secure FTP connection with functions and status events.
    /// </summary>
    public sealed class ToadFTPConnection : SecureFTPConnection, IBackgroundTask
    {
        private Logger logger = Logger.GetLogger(typeof(ToadFTPConnection));
        private OutputEventArgs.OutputCategory category = new OutputEventArgs.OutputCategory(Global.GetString(typeof(ToadFTPConnection), "FTP"));

        private bool _canCancel;
        private BackgroundProcess process;
        private string _description;
        private int _totalSteps;
        private int _finishedSteps;
        private long _fileSize;

        private string _connectionName;

        /// <summary>
        /// Constructs a new instance of the ToadFTPConnection class.
        /// </summary>
        public ToadFTPConnection()
        {
            // Every status event is routed to a handler that writes to the output pane, updates
            // the background process, or both.
            Connecting += new FTPConnectionEventHandler(FTPConnecting);
            Connected += new FTPConnectionEventHandler(FTPConnected);
            Error += new FTPErrorEventHandler(FTPError);
            Closing += new FTPConnectionEventHandler(FTPClosing);
            Closed += new FTPConnectionEventHandler(FTPClosed);
            CommandSent += new FTPMessageHandler(FTPCommandSent);
            ReplyReceived += new FTPMessageHandler(FTPReplyReceived);
            Uploading += new FTPFileTransferEventHandler(ToadFTPConnection_Uploading);
            Uploaded += new FTPFileTransferEventHandler(ToadFTPConnection_Uploaded);
            Downloading += new FTPFileTransferEventHandler(ToadFTPConnection_Downloading);
            Downloaded += new FTPFileTransferEventHandler(ToadFTPConnection_Downloaded);
            BytesTransferred += new BytesTransferredHandler(ToadFTPConnection_BytesTransferred);
            DirectoryListing += new FTPDirectoryListEventHandler(ToadFTPConnection_DirectoryListing);
            DirectoryListed += new FTPDirectoryListEventHandler(ToadFTPConnection_DirectoryListed);
        }

        /// <summary>
        /// Signature used to marshal DisplayMessage through Global.Invoke.
        /// </summary>
        private delegate DialogResult displayMessageDelegate(ConfirmationButtons buttons, Icon icon, string message);
        private static DialogResult DisplayMessage(ConfirmationButtons buttons, Icon icon, string message)
        {
            return ConfirmationForm.Show(Confirmations.Generic, buttons, icon, Global.ApplicationTitle, message, null);
        }

        /// <summary>
        /// Starts the process of uploading a file on a background thread.
        /// </summary>
        /// <param name="fileInfo">The file you want to upload to the FTP server.</param>
        public void BackgroundUploadFile(FileInfo fileInfo)
        {
            logger.Debug("Begin Background Upload File");

            string remotePath;
            // Both joins give a single separator. "/pub/" + "a.txt" and "/pub" + "/" + "a.txt"
            // both become "/pub/a.txt".
            if (ServerDirectory.EndsWith("/"))
            {
                remotePath = ServerDirectory + fileInfo.Name;
            }
            else
            {
                remotePath = ServerDirectory + "/" + fileInfo.Name;
            }

            //check if file is on server
            IAsyncResult result = BeginGetFiles(ServerDirectory, null, null);
            // The wait for the listing is bounded at 3000 ms before the result is read.
            result.AsyncWaitHandle.WaitOne(3000);
            try
            {
                //if local file name also exists in remote dir prompt to overwrite
                string[] files = EndGetFiles(result);
                bool fileExists = false;
                foreach (string file in files)
                {
                    // The match is exact and case-sensitive against the local file name. Null or
                    // empty entries in the listing are skipped.
                    if (!string.IsNullOrEmpty(file) && file.Equals(fileInfo.Name))
                    {
                        fileExists = true;
                        break;
                    }
                }

                if (fileExists)
                {
                    string message = Global.GetString(typeof(ToadFTPConnection), "File already exists on the remote server, would you like to overwrite?");
                    // Windows Forms dialogs belong on the UI thread. The delegate lets
                    // Global.Invoke run DisplayMessage there and return its DialogResult.
                    DialogResult dialogResult = (DialogResult)Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.YesNo, SystemIcons.Question, message});
                    // Unless the result is Yes, the method leaves before any upload is started.
                    if (dialogResult != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }
            catch (Exception x)
            {
                // A failed existence check is shown to the user and the upload is not started.
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
                return;
            }
            finally
            {
                // The wait handle is closed on every path, including both early returns.
                result.AsyncWaitHandle.Close();
            }

            // The check's IAsyncResult is passed only as the state object. The callback reads only
            // its own result.
            BeginUploadFile(fileInfo.FullName, remotePath, new AsyncCallback(BackgroundUploadFileCallback), result);
            logger.Debug("End Background Upload File");
        }

        private void BackgroundUploadFileCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Upload File Callback");

            try
            {
                EndUploadFile(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Upload File Callback");
        }

        /// <summary>
        /// Starts the process of uploading a local directory on a background thread.
        /// </summary>
        /// <param name="dirInfo">The directory you want to upload to the remote FTP server.</param>
        public void BackgroundUploadDirectory(DirectoryInfo dirInfo)
        {
            logger.Debug("Begin Background Upload Directory");

            string remotePath;
            // The directory path is joined the same way as the file path in BackgroundUploadFile.
            if (ServerDirectory.EndsWith("/"))
            {
                remotePath = ServerDirectory + dirInfo.Name;
            }
            else
            {
                remotePath = ServerDirectory + "/" + dirInfo.Name;
            }

            //check if directory exists on remote server
            IAsyncResult result = BeginExists(remotePath, null, null);
            // The existence check is given the same 3000 ms wait as the file check.
            result.AsyncWaitHandle.WaitOne(3000);
            try
            {
                //if local directory also exists in remote dir prompt to overwrite
                bool exists = EndExists(result);
                if (exists)
                {
                    string message = Global.GetString(typeof(ToadFTPConnection), "Directory already exists on the remote server, would you like to overwrite?");
                    DialogResult dialogResult = (DialogResult)Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.YesNo, SystemIcons.Question, message});
                    if (dialogResult != DialogResult.Yes)
                    {
                        return;
                    }
                }
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
                return;
            }
            finally
            {
                result.AsyncWaitHandle.Close();
            }

            BeginUploadDirectory(dirInfo.FullName, remotePath, new AsyncCallback(BackgroundUploadDirectoryCallback), this);
            logger.Debug("End Background Upload Directory");
        }

        private void BackgroundUploadDirectoryCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Upload Directory Callback");

            try
            {
                EndUploadDirectory(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Upload Directory Callback");
        }

        /// <summary>
        /// Start the connection process on a background thread.
        /// </summary>
        public void BackgroundConnect()
        {
            logger.Debug("Begin Background Connect");
            BeginConnect(new AsyncCallback(BackgroundConnectCallback), this);
            logger.Debug("End Background Connect");
        }

        private void BackgroundConnectCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Connect Callback");

            try
            {
                EndConnect(result);
                // The extra MVS setup is sent only over plain FTP, and only after EndConnect shows
                // the connection is open.
                if (IsConnected && Protocol.Equals(FileTransferProtocol.FTP))
                {
                    logger.Debug("Getting System Type");
                    string systemType = GetSystemType();
                    logger.Debug(systemType);
                    // The system type is matched as a substring, ignoring case.
                    if (systemType.IndexOf("MVS", StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        logger.Debug("Invoking site command directorymode");
                        // The site command is sent before the directory change, and the working
                        // directory is then reset to the root.
                        InvokeSiteCommand("directorymode");
                        logger.Debug("Changing working directory");
                        ChangeWorkingDirectory("/");
                    }
                }
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }

            logger.Debug("End Background Connect Callback");
        }


        /// <summary>
        /// Starts the process of closing the connection with
        /// the target server on a background thread.
        /// </summary>
        public void BackgroundClose()
        {
            logger.Debug("Begin Background Close");
            BeginClose(new AsyncCallback(BackgroundCloseCallback), this);
            logger.Debug("End Background Close");
        }

        private void BackgroundCloseCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Close Callback");
            try
            {
                EndClose(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Close Callback");
        }

        /// <summary>
        /// Starts the process of changing the ServerDirectory of this main FTP connection.
        /// </summary>
        /// <param name="remoteDirectory">The directory that you want to change to on the remote server.</param>
        public void BackgroundChangeWorkingDirectory(string remoteDirectory)
        {
            logger.Debug("Begin Background Change Working Directory");
            BeginChangeWorkingDirectory(remoteDirectory, new AsyncCallback(BackgroundChangeWorkingDirectoryCallback), this);
            logger.Debug("End Background Change Working Directory");
        }

        private void BackgroundChangeWorkingDirectoryCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Change Working Directory Callback");

            try
            {
                EndChangeWorkingDirectory(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Change Working Directory Callback");
        }

        /// <summary>
        /// Starts the process of building the collection of child objects in the main FTP connections ChildConnections property.
        /// </summary>
        /// <param name="remoteDirectory">The remote path to the directory that status events should be raised for,
        /// pass null to use the current server directory.</param>
        public void BackgroundGetFileInfos(string remoteDirectory)
        {
            logger.Debug("Begin Background Get File Infos");
            // A null or empty argument lists the current server directory.
            if (string.IsNullOrEmpty(remoteDirectory))
            {
                BeginGetFileInfos(new AsyncCallback(BackgroundGetFileInfosCallback), this);
            }
            else
            {
                BeginGetFileInfos(remoteDirectory, new AsyncCallback(BackgroundGetFileInfosCallback), this);
            }
            logger.Debug("End Background Get File Infos");
        }

        private void BackgroundGetFileInfosCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Get File Infos Callback");

            try
            {
                EndGetFileInfos(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Get File Infos Callback");
        }

        /// <summary>
        /// Starts the process of going up one directory on the remote FTP server.
        /// </summary>
        public void BackgroundChangeWorkingDirectoryUp()
        {
            logger.Debug("Begin Background Change Working Directory Up");
            BeginChangeWorkingDirectoryUp(new AsyncCallback(BackgroundChangeWorkingDirectoryUpCallback), this);
            logger.Debug("End Background Change Working Directory Up");
        }

        private void BackgroundChangeWorkingDirectoryUpCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Change Working Directory Up Callback");

            try
            {
                EndChangeWorkingDirectoryUp(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Change Working Directory Up Callback");
        }

        /// <summary>
        /// Starts the process of downloading a remote file on a background thread.
        /// </summary>
        /// <param name="localPath">The location on your local machine that you want to save the file to.</param>
        /// <param name="remoteFile">The file on the remote server that you want to download</param>
        public void BackgroundDownloadFile(string localPath, string remoteFile)
        {
            FileInfo fileInfo = new FileInfo(localPath);
            try
            {
                // The local file is created, or truncated if it exists, and closed at once. This
                // way a bad path or missing permission is reported before any transfer begins.
                using (FileStream fs = fileInfo.Create()) { }
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
                // Nothing is downloaded when the local file cannot be created.
                return;
            }
            logger.Debug("Begin Background Download File");
            BeginDownloadFile(localPath, remoteFile, new AsyncCallback(BackgroundDownloadFileCallback), this);
            logger.Debug("End Background Download File");
        }

        private void BackgroundDownloadFileCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Download File Callback");

            try
            {
                EndDownloadFile(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }

            logger.Debug("End Background Download File Callback");
        }

        /// <summary>
        /// Start the process of downloading a remote directory on a background thread.
        /// </summary>
        /// <param name="localPath">The directory on your local file system you want to download to.</param>
        /// <param name="remotePath">The path of the remote directory on the server you want to download from.</param>
        public void BackgroundDownloadDirectory(string localPath, string remotePath)
        {
            logger.Debug("Begin Background Download Directory");
            BeginDownloadDirectory(localPath, remotePath, new AsyncCallback(BackgroundDownloadDirectoryCallback), this);
            logger.Debug("End Background Download Firectory");
        }

        private void BackgroundDownloadDirectoryCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Download Directory Callback");

            try
            {
                EndDownloadDirectory(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Download Directory Callback");
        }

        /// <summary>
        /// Begin the process of deleting a file from the remote FTP server.
        /// </summary>
        /// <param name="remoteFile">The file to delete from the FTP server.</param>
        public void BackgroundDeleteFile(string remoteFile)
        {
            logger.Debug("Begin Background Delete File");
            BeginDeleteFile(remoteFile, new AsyncCallback(BackgroundDeleteFileCallback), this);
            logger.Debug("End Background Delete File");
        }

        private void BackgroundDeleteFileCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Delete File Callback");

            try
            {
                EndDeleteFile(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Delete File Callback");
        }

        /// <summary>
        /// Begin the process of deleting a directory from the remote FTP server.
        /// </summary>
        /// <param name="remoteFile">The file to delete from the FTP server.</param>
        public void BackgroundDeleteDirectoryTree(string remoteFile)
        {
            logger.Debug("Begin Background Delete Directory Tree");
            BeginDeleteDirectoryTree(remoteFile, new AsyncCallback(BackgroundDeleteDirectoryTreeCallback), this);
            logger.Debug("End Background Delete Directory Tree");
        }

        private void BackgroundDeleteDirectoryTreeCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Delete Directory Tree Callback");

            try
            {
                EndDeleteDirectoryTree(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Delete Directory Tree Callback");
        }


        /// <summary>
        /// Starts the process of creating a remote directory on the FTP server.
        /// </summary>
        /// <param name="remotePath">The directory path that you want to create.</param>
        public void BackgroundCreateDirectory(string remotePath)
        {
            logger.Debug("Begin Background Create Directory");
            BeginCreateDirectory(remotePath, new AsyncCallback(BackgroundCreateDirectoryCallback), this);
            logger.Debug("End Background Create Directory");
        }

        private void BackgroundCreateDirectoryCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Create Directory Callback");

            try
            {
                EndCreateDirectory(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Create Directory Callback");
        }

        /// <summary>
        /// Starts the process to rename a remote file on the ftp server.
        /// </summary>
        /// <param name="from">The name of the file that you want to rename.</param>
        /// <param name="to">What the file should be renamed to.</param>
        public void BackgroundRenameFile(string from, string to)
        {
            logger.Debug("Begin Background Rename File");
            BeginRenameFile(from, to, new AsyncCallback(BackgroundRenameFileCallback), this);
            logger.Debug("End Background Rename File");
        }

        private void BackgroundRenameFileCallback(IAsyncResult result)
        {
            logger.Debug("Begin Background Rename File Callback");

            try
            {
                EndRenameFile(result);
            }
            catch (Exception x)
            {
                Global.Invoke(new displayMessageDelegate(DisplayMessage), new object[] { ConfirmationButtons.OK, SystemIcons.Error, x.Message});
            }
            logger.Debug("End Background Rename File Callback");
        }

        #region Private Methods

        private void ToadFTPConnection_BytesTransferred(object sender, BytesTransferredEventArgs e)
        {
            // FinishedSteps is kept as a percentage of the current file, which is why transfers
            // set TotalSteps to 100. ByteCount is used as the running amount transferred so far.
            _finishedSteps = CalculatePercent(e.ByteCount);
        }

        private void ToadFTPConnection_DirectoryListed(object sender, FTPDirectoryListEventArgs e)
        {
            logger.Debug("Begin Directory Listed Event");

            string message = Global.GetString(typeof(ToadFTPConnection), "Finished directory list: {0}");
            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(message, e.DirectoryPath));
            EndProcess();

            logger.Debug("End Directory Listed Event");
        }

        private void ToadFTPConnection_DirectoryListing(object sender, FTPDirectoryListEventArgs e)
        {
            logger.Debug("Begin Directory Listing Event");
            // Any process left from an earlier operation is closed before the listing starts its
            // own. That process has no steps and cannot be cancelled.
            EndProcess();
            CreateProcess(false, false);

            string message = Global.GetString(typeof(ToadFTPConnection), "Pulling directory listing: {0}");
            _description = string.Format(message, e.DirectoryPath);

            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, _description);

            logger.Debug("End Directory Listing Event");
        }

        private void ToadFTPConnection_Downloaded(object sender, FTPFileTransferEventArgs e)
        {
            logger.Debug("Begin Downloaded Event");

            string message = Global.GetString(typeof(ToadFTPConnection), "Downloaded: {0} to {1}");
            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(message, e.RemotePath, e.LocalDirectory));
            EndProcess();

            logger.Debug("End Downloaded Event");
        }

        private void ToadFTPConnection_Downloading(object sender, FTPFileTransferEventArgs e)
        {
            logger.Debug("Begin Downloading Event");
            EndProcess();
            // Transfers are the only processes that can be cancelled and that report steps. Their
            // progress comes from BytesTransferred against the file size stored next.
            CreateProcess(true, true);
            _fileSize = e.FileSize;

            string message = Global.GetString(typeof(ToadFTPConnection), "Downloading: {0} to {1}");
            _description = string.Format(message, e.RemotePath, e.LocalDirectory);

            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, _description);
            logger.Debug("End Downloading Event");
        }

        private void ToadFTPConnection_Uploaded(object sender, FTPFileTransferEventArgs e)
        {
            logger.Debug("Begin Uploaded Event");

            string message = Global.GetString(typeof(ToadFTPConnection), "Uploaded: {0} to {1}");
            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(message, e.LocalPath, e.RemoteDirectory));
            EndProcess();

            logger.Debug("End Uploaded Event");
        }

        private void ToadFTPConnection_Uploading(object sender, FTPFileTransferEventArgs e)
        {
            logger.Debug("Begin Uploading Event");
            EndProcess();
            // Uploads follow the same order as downloads. The old process is ended, a cancellable
            // 100-step one is created, and then the size that percentages are measured against is
            // recorded.
            CreateProcess(true, true);
            _fileSize = e.FileSize;

            string message = Global.GetString(typeof(ToadFTPConnection), "Uploading: {0} to {1}");
            _description = string.Format(message, e.LocalPath, e.RemoteDirectory);

            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, _description);

            logger.Debug("End Uploading Event");
        }

        private void FTPReplyReceived(object sender, FTPMessageEventArgs e)
        {
            logger.Debug("Begin Reply Received Event");

            string message = Global.GetString(typeof(ToadFTPConnection), "Reply received: {0}");
            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(message, e.Message));

            logger.Debug("End Reply Received Event");
        }

        private void FTPCommandSent(object sender, FTPMessageEventArgs e)
        {
            logger.Debug("Begin Command Sent Event");

            string message = Global.GetString(typeof(ToadFTPConnection), "Command sent: {0}");
            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(message, e.Message));
            logger.Debug(string.Format("Command sent: {0} ID: {1}", e.Message, e.TaskID));

            logger.Debug("End Command Sent Event");
        }

        private void FTPClosed(object sender, FTPConnectionEventArgs e)
        {
            logger.Debug("Begin Closed Event");

            string message = Global.GetString(typeof(ToadFTPConnection), "Successfully disconnected from {0}:{1}");
            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(message, e.ServerAddress, e.ServerPort));

            // FTPHub is told of the closed connection after the output message is sent.
            FTPHub.FTPConnectionClosed(sender, this);

            logger.Debug("End Closed Event");
        }

        private void FTPClosing(object sender, FTPConnectionEventArgs e)
        {
            logger.Debug("Begin Closing Event");

            string message = Global.GetString(typeof(ToadFTPConnection), "Closing connection {0}:{1}");
            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(message, e.ServerAddress, e.ServerPort));

            logger.Debug("End Closing Event");
        }

        private void FTPError(object sender, FTPErrorEventArgs e)
        {
            logger.Debug("Begin FTPError Event");

            string address = string.Empty;
            string port = string.Empty;
            string username = string.Empty;
            // Server details are read only when the sender is a SecureFTPConnection. Any other
            // sender leaves them empty and falls through to the generic message.
            if (sender is SecureFTPConnection)
            {
                address = (sender as SecureFTPConnection).ServerAddress;
                port = (sender as SecureFTPConnection).ServerPort.ToString();
                username = (sender as SecureFTPConnection).UserName;
            }

            string errorMessage;
            // The detailed message is used only when address, port and user name are all
            // non-empty.
            if (!string.IsNullOrEmpty(address) && !string.IsNullOrEmpty(port) && !string.IsNullOrEmpty(username))
            {
                errorMessage = Global.GetString(typeof(ToadFTPConnection), "Error connecting to {0}:{1} as ({2})", address, port, username);
            }
            else
            {
                errorMessage = Global.GetString(typeof(ToadFTPConnection), "Error connecting - Message:{0}");
            }

            Image image = SystemIcons.Error.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, string.Format(errorMessage, e.Exception.Message));
            logger.Debug(errorMessage);
            // An error closes the current process so the progress display does not stay open.
            EndProcess();

            logger.Debug("End FTPError Event");
        }

        private void FTPConnected(object sender, FTPConnectionEventArgs e)
        {
            logger.Debug("Begin Connected Event");

            // Success is announced, and FTPHub told of the connection, only when the event reports
            // IsConnected.
            if (e.IsConnected)
            {
                string message = Global.GetString(typeof(ToadFTPConnection), "Successfully connected to {0}:{1}");
                Image image = SystemIcons.Information.ToBitmap();
                NotificationManager.SendOutput(sender, image, category, string.Format(message, e.ServerAddress, e.ServerPort));
                FTPHub.FTPConnectionOpened(sender, this);
                // The process created in FTPConnecting is ended once the connection is up.
                EndProcess();
            }

            logger.Debug("End Connected Event");
        }

        private void FTPConnecting(object sender, FTPConnectionEventArgs e)
        {
            logger.Debug("Begin Connecting Event");
            EndProcess();
            // Connecting shows a process that cannot be cancelled and has no steps.
            CreateProcess(false, false);

            string message = Global.GetString(typeof(ToadFTPConnection), "Connecting to {0}:{1}");
            // The description is stored so the Description property reports it while the process
            // runs.
            _description = string.Format(message, ServerAddress, ServerPort);

            Image image = SystemIcons.Information.ToBitmap();
            NotificationManager.SendOutput(sender, image, category, _description);
            logger.Debug("End Connecting Event");

        }

        private void CreateProcess(bool canCancel, bool hasSteps)
        {
            _canCancel = canCancel;
            if (hasSteps)
            {
                //the total amount of steps in the futures progress bar is 100
                _totalSteps = 100;
            }
            else
            {
                // A process without steps clears the stored file size. Without this, a size left
                // over from an earlier transfer could still drive CalculatePercent.
                _fileSize = 0;
                _totalSteps = 0;
            }
            // Only one BackgroundProcess is held at a time. Callers run EndProcess first so the
            // earlier one is disposed and not simply overwritten.
            process = new BackgroundProcess(this);
        }

        /// <summary>
        /// Ends the currently executing background process
        /// </summary>
        public void EndProcess()
        {
            // The null check lets EndProcess run any number of times. Many event handlers and
            // Cancel call it without knowing whether a process is still open.
            if (process != null)
            {
                process.Dispose();
                process = null;
            }
        }

        private int CalculatePercent(long amountTransfered)
        {
            if (_fileSize > 0)
            {
                // Multiplying before dividing keeps the integer result from dropping to zero, and
                // the long type leaves room for large files. For example, 512000 bytes of a
                // 2048000-byte file gives 51200000 / 2048000 = 25. A _fileSize of zero or less
                // returns 0, so a transfer of unknown size never divides by zero.
                return (int)((amountTransfered * 100) / _fileSize);
            }
            return 0;
        }
        #endregion

        #region configuration
        /// <summary>
        /// Serializes this FTP connection's properties to an XML node.
        /// </summary>
        /// <param name="writer">The XmlWriter that writes out the FTP connection settings.</param>
        public override void WriteXml(XmlWriter writer)
        {
            // The base settings are written first, then the three extra elements that ParseXml
            // reads back by name.
            base.WriteXml(writer);

            writer.WriteElementString("RestoreDirectoriesOnReconnect", RestoreDirectoriesOnReconnect.ToString());
            writer.WriteElementString("DefaultLocalDirectory", DefaultLocalDirectory);
            writer.WriteElementString("DefaultRemoteDirectory", DefaultRemoteDirectory);
        }

        /// <summary>
        /// Deserializes an XML element to create a FTP connection.
        /// </summary>
        /// <param name="element">An XML element that contains settings for a connection.</param>
        protected override void ParseXml(XmlElement element)
        {
            base.ParseXml(element);

            // Each element is optional. A missing one leaves the property at its current value.
            XmlElement restoreOnReconnect = element["RestoreDirectoriesOnReconnect"];
            if (restoreOnReconnect != null)
            {
                // bool.Parse accepts only "True" or "False", ignoring case and surrounding white
                // space. Any other text throws out of ParseXml.
                RestoreDirectoriesOnReconnect = bool.Parse(restoreOnReconnect.InnerText);
            }
            XmlElement localDirectory = element["DefaultLocalDirectory"];
            if (localDirectory != null)
            {
                DefaultLocalDirectory = localDirectory.InnerText;
            }
            XmlElement remoteDirectory = element["DefaultRemoteDirectory"];
            if (remoteDirectory != null)
            {
                DefaultRemoteDirectory = remoteDirectory.InnerText;
            }
        }

        /// <summary>
        /// The name of the connection that is shown in the FTP Browser
        /// </summary>
        public string ConnectionName
        {
            get
            {
                // A name set to null or empty falls back to address, port and user, for example
                // "host:21 (user)".
                if (!string.IsNullOrEmpty(_connectionName))
                {
                    return _connectionName;
                }
                else
                {
                    return string.Format("{0}:{1} ({2})", ServerAddress, ServerPort, UserName);
                }
            }
            set
            {
                _connectionName = value;
            }
        }

        /// <summary>
        /// Determines whether or not Toad should attempt to change the working directory back to the what it was before a reconnect
        /// </summary>
        public bool RestoreDirectoriesOnReconnect { get; set; }

        /// <summary>
        /// The default directory on the local file system that should be shown for this connection.
        /// </summary>
        public string DefaultLocalDirectory { get; set; }

        /// <summary>
        /// The default directory on the remote file system that should be shown for this connection.
        /// </summary>
        public string DefaultRemoteDirectory { get; set; }
        #endregion

        #region IBackgroundTask Members

        /// <summary>
        /// The description of the task that is being performed.
        /// May change during the life of the IBackgroundTask (such as when execution is passed to a different application).
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// If the task supports cancel processing, this would return <c>true</c>,
        /// otherwise, it returns <c>false</c>.
        /// Task may have moments when it is not allowed to cancel (such as when
        /// calling an external process).
        /// </summary>
        public bool CanCancel
        {
            get
            {
                return _canCancel;
            }
        }

        /// <summary>
        /// Specifies the total number of 'steps' involved in performing the task.
        /// </summary>
        public int TotalSteps
        {
            get
            {
                return this._totalSteps;
            }
        }

        /// <summary>
        /// Specifies if the task is still processing.
        /// </summary>
        public bool Processing
        {
            get
            {
                // Processing always reports true. Whether a task is running is shown by the
                // BackgroundProcess existing, not by this value.
                return true;
            }
        }

        /// <summary>
        /// Specifies the number of steps in the total that have been completed.
        /// </summary>
        public int FinishedSteps
        {
            get
            {
                return _finishedSteps;
            }
        }

        /// <summary>
        /// Requests that the task be cancelled.
        /// </summary>
        public void Cancel()
        {
            // The transfer is cancelled before the process is ended, so the progress display
            // closes even if no further event arrives.
            CancelTransfer();
            EndProcess();
        }

        #endregion
    }
}
