/*
 * Lets the user edit an FtpOperationOptions instance while browsing a local folder and a remote
 * FTP server side by side. The constructor fills default options. Load opens the connection. Shown
 * copies the options into the controls, lists the local folder and changes to the remote
 * directory, whose listing comes back through the DirectoryListed handler. Double-clicks in either
 * browser either navigate or queue FtpFileDescription entries in _options.FileList, which
 * RefreshFileList redraws in the files grid. The other control handlers write each change straight
 * back into _options, so callers assign Options before showing the form and read it after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraTreeList.Columns;
using EnterpriseDT.Net.Ftp;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Automation;
using System.Linq;
using System.Xml;
using System.Workflow.ComponentModel;

using Quest.Toad.Util;
using Quest.Toad.FTP;


namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Dialog form allowing the user to select a folder to browse and then select files to transfer.
    /// </summary>
    public sealed partial class FtpOperationForm : BaseModalForm
    {
        /// <summary>
        /// Owned by this form: it is connected in FtpOperationForm_Load and closed in
        /// FtpOperationForm_FormClosed. It also tracks the remote working directory that several
        /// handlers read through ServerDirectory.
        /// </summary>
        private readonly SecureFTPConnection _ftpConnection = new SecureFTPConnection();
    
        /// <summary>
        /// Replaced wholesale by the Options setter; every handler writes into whichever instance
        /// is current at that moment.
        /// </summary>
        FtpOperationOptions _options = new FtpOperationOptions();

        /// <summary>
        /// Handed to AutomationFileCollectionForm by btnActivityFiles_Click so the user can pick
        /// files produced by other activities.
        /// </summary>
        Activity currentActivity;

        public FtpOperationForm()
        {
            InitializeComponent();
            // Defaults used only until a caller assigns Options: the personal folder locally, the
            // server root remotely, and every file downloaded.
            _options.LocalDirectory =  Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            _options.RemoteDirectory = "/";
            _options.FileMask = "*.*";
            _options.Operation = "Download";
            _options.DateOption = DateOptions.None;
            
            var now = DateTime.Now;
            // The chained assignments give the option and the editor the same value, a custom
            // range from exactly 24 hours ago up to now.
            fromDateEdit.DateTime = _options.FromDate = now.AddDays(-1);
            toDateEdit.DateTime = _options.ToDate = now;

            _ftpConnection.LicenseKey = "YOUR-LICENSE-KEY";
            _ftpConnection.LicenseOwner = "YourLicenseOwner";
            // GetFileInfos results are never used directly; the remote browser is filled from this
            // handler instead.
            _ftpConnection.DirectoryListed += new FTPDirectoryListEventHandler(_ftpConnection_DirectoryListed);
            
            // The FileBrowser controls expose their inner tree lists, and double-clicks on those
            // drive all navigation and file queuing.
            localFileBrowser.TreeListControl.DoubleClick += new System.EventHandler(LocalTreeListControl_DoubleClick);
            remoteFileBrowser.TreeListControl.DoubleClick += new System.EventHandler(RemoteTreeListControl_DoubleClick);
        }

        /// <summary>
        /// On double click event listens for a click on a FileSystemInfo or Directory and updates the 
        /// Local directory, and local listing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LocalTreeListControl_DoubleClick(object sender, EventArgs e)
        {
            // DoubleClick carries no coordinates, so the node under the current mouse position is
            // found by hit testing.
            var hi = localFileBrowser.TreeListControl.CalcHitInfo(localFileBrowser.TreeListControl.PointToClient(Control.MousePosition));
            if (hi.Node != null)
            {
                if (hi.Node.Tag != null)
                {
                    // The synthetic ".." node also lands here, because PopulateLocal tags it with
                    // the parent DirectoryInfo.
                    if (hi.Node.Tag is DirectoryInfo)
                    {
                        var directory = (DirectoryInfo)hi.Node.Tag;
                        _ftpConnection.LocalDirectory = directory.FullName;
                        _options.LocalDirectory =  directory.FullName;

                        this.directoryButtonEdit.Text = directory.FullName;
                        PopulateLocal(new DirectoryInfo(directory.FullName));
                    }
                    // Index 1 is "Upload" in the combo's item order, so local files are queued
                    // only for uploads. The remote side of the entry is the directory last
                    // recorded in _options.
                    if (hi.Node.Tag is FileInfo  && comboBoxEdit1.SelectedIndex == 1)
                    {
                        var finfo = (FileInfo)hi.Node.Tag;
                        var fileDescriptor = new FtpFileDescription {FileName = finfo.Name, LocalDirectory = finfo.DirectoryName, RemoteDirectory = _options.RemoteDirectory,
                            Operation = this.comboBoxEdit1.Text};

                        // Duplicates are judged by FtpFileDescription's own equality.
                        if (!_options.FileList.Contains(fileDescriptor))
                        {
                            _options.FileList.Add(fileDescriptor);
                            RefreshFileList();
                        }
                    }
                }               
            }
        }

        /// <summary>
        /// On double click event listens for a click on a FileSystemInfo or Directory and updates the 
        /// Remote directory.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoteTreeListControl_DoubleClick(object sender, System.EventArgs e)
        {
            var hi = remoteFileBrowser.TreeListControl.CalcHitInfo(remoteFileBrowser.TreeListControl.PointToClient(Control.MousePosition));
            if (hi.Node != null)
            {
                // The browser stays disabled while the server round trips run; the finally block
                // re-enables it even if an FTP call throws.
                remoteFileBrowser.Enabled = false;
                try
                {
                    //some work around since data dictionary does not store remote parent dir
                    if (hi.Node.GetValue(0).Equals("..")) //this is how filteredd toad handles remote files thus result in the '..'
                    {
                        // The ".." node has a null Tag and is recognised only by its text;
                        // PopulateRemote drops any server entries named "..", so only this
                        // synthetic node can match.
                        _ftpConnection.ChangeWorkingDirectoryUp();
                        _ftpConnection.GetFileInfos();
                        // After the move up, the server reports the new path, which is then stored
                        // in _options and shown.
                        _options.RemoteDirectory = _ftpConnection.ServerDirectory;
                        remoteButtonEdit.Text = _ftpConnection.ServerDirectory;
                    }
                    else if (hi.Node.Tag is FTPFile)
                    {
                        var ftpFile = (FTPFile)hi.Node.Tag;
                        if (ftpFile.Dir)
                        {
                            _ftpConnection.ChangeWorkingDirectory(ftpFile.Path);
                            _ftpConnection.GetFileInfos();
                            remoteButtonEdit.Text = ftpFile.Path;
                            _options.RemoteDirectory = ftpFile.Path;
                        }
                        else if (!ftpFile.Dir && comboBoxEdit1.SelectedIndex == 0)
                        {
                            var fileDescriptor = new FtpFileDescription {FileName = ftpFile.Name, LocalDirectory = _options.LocalDirectory, RemoteDirectory = _ftpConnection.ServerDirectory,
                                Operation = this.comboBoxEdit1.Text};
                            if (!_options.FileList.Contains(fileDescriptor))
                            {
                                _options.FileList.Add(fileDescriptor);
                                RefreshFileList();
                            }
                        }
                    }
                }
                finally
                {
                    remoteFileBrowser.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole grid from _options.FileList. Values follow the designer's column
        /// order: name, operation, local directory, remote directory. Each node's Tag holds its
        /// descriptor so removeButton_Click can recover it.
        /// </summary>
        private void RefreshFileList()
        {
            filesTreeList.BeginUnboundLoad();
            try
            {
                filesTreeList.ClearNodes();
                foreach (FtpFileDescription descriptor in _options.FileList)
                {
                    filesTreeList.AppendNode(new[] {
                                            descriptor.FileName, descriptor.Operation, descriptor.LocalDirectory, descriptor.RemoteDirectory
                                            }, null, descriptor);
                }
            }
            finally
            {
                filesTreeList.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Updates only the display. Handlers that change the remote directory record it in
        /// _options themselves.
        /// </summary>
        private void _ftpConnection_DirectoryListed(object sender, FTPDirectoryListEventArgs e)
        {
            remoteButtonEdit.Text = e.DirectoryPath;
            this.PopulateRemote(e.DirectoryPath, e.FileInfos);
        }

        private void checkEdit1_CheckedChanged(object sender, EventArgs e)
        {
            _options.UseFileMask = useFileMaskCheckEdit.Checked;
            // Both groups sit at the same spot and size in the layout, so exactly one is visible
            // at a time: the file mask settings or the explicit file list.
            fileMaskGroup.Enabled = fileMaskGroup.Visible = useFileMaskCheckEdit.Checked;
            filesGroup.Enabled = filesGroup.Visible = !useFileMaskCheckEdit.Checked;
        }
       
        private void directoryButtonEdit_Properties_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Cancelling the dialog leaves the local directory unchanged. The text box itself is
            // read-only, so this button and double-clicking are the only ways to change the
            // directory.
            System.Windows.Forms.DialogResult result = folderBrowser.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                _options.LocalDirectory = folderBrowser.SelectedPath;

                directoryButtonEdit.Text = folderBrowser.SelectedPath;
                _ftpConnection.LocalDirectory = folderBrowser.SelectedPath;
                PopulateLocal(new DirectoryInfo(folderBrowser.SelectedPath));
            }
        }

        private void FtpOperationForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                _ftpConnection.Connect();
            }
            catch (Exception exception)
            {
                // Close is requested after the error is shown. IsConnected stays false, so the
                // server-type check below is skipped.
                ConfirmationForm.Show(System.Drawing.SystemIcons.Error, exception.Message);
                Close();
            }
            // Only the plain FTP protocol is asked for its system type. When the reply mentions
            // MVS, the server is switched to directory mode and the working directory is reset to
            // the root.
            if (_ftpConnection.IsConnected && _ftpConnection.Protocol.Equals(FileTransferProtocol.FTP))
            {
                // set mvs data set mode
                string return_system_report = _ftpConnection.GetSystemType();
                if (return_system_report.IndexOf("MVS", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    _ftpConnection.InvokeSiteCommand("site directorymode");
                    _ftpConnection.ServerDirectory = "/";
                }
            }
        }

        private void FtpOperationForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Guards the case where Load failed to connect.
            if (_ftpConnection.IsConnected)
            {
                _ftpConnection.Close();
            }
        }

        private void FtpOperationForm_Shown(object sender, System.EventArgs e)
        {
            // Any stored operation other than "Download", compared case-insensitively, selects
            // index 1, "Upload".
            comboBoxEdit1.SelectedIndex = _options.Operation.Equals("Download", StringComparison.InvariantCultureIgnoreCase) ? 0 : 1;
            useFileMaskCheckEdit.Checked = _options.UseFileMask;
            moveFilesCheckEdit.Checked = _options.MoveFiles;   
            RefreshFileList();
            fileMaskEdit.Text = _options.FileMask;
            switch (_options.DateOption)
            {
                case DateOptions.None:
                    noneCheckEdit.Checked = true;
                    break;
                case DateOptions.LastWeek:
                    weekCheckEdit.Checked = true;
                    break;
                case DateOptions.LastMonth:
                    monthCheckEdit.Checked = true;
                    break;
                case DateOptions.Custom:
                    // The editors are filled before the radio is checked, because checking it runs
                    // updateFileMaskOptions, which copies the editors' dates into _options. In the
                    // reverse order the editors' previous dates would overwrite the stored range.
                    fromDateEdit.DateTime = _options.FromDate;
                    toDateEdit.DateTime = _options.ToDate;
                    customCheckEdit.Checked = true;
                    break;
            }
            directoryButtonEdit.Text = _options.LocalDirectory;
       
            var localDir = new DirectoryInfo(_options.LocalDirectory);
            // Only the listing falls back to the personal folder when the stored path is gone;
            // directoryButtonEdit and _options still hold the stored path.
            PopulateLocal(localDir.Exists ? localDir : new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal)));
            
            // while we could directly check using the options, other processes other than toad 
            // may have accessed the server and changed the connection directory
            try
            {
                _ftpConnection.ChangeWorkingDirectory(_options.RemoteDirectory);
            }
            catch (FTPException exception )
            {
                        ConfirmationForm.Show(Confirmations.OKOnly, ConfirmationButtons.None, SystemIcons.Error,
                                              "Invalid Remote Directory",exception.Message);
                        // On an invalid stored directory the user is told, and the server root is
                        // tried instead. That second call is not wrapped, so its exceptions
                        // propagate.
                        _options.RemoteDirectory = "/";
                        _ftpConnection.ChangeWorkingDirectory(_options.RemoteDirectory);
            }
            // if we get an I/O exception here, its probably due to a connection time out
            try
            {
                // The returned array is discarded; the remote browser is filled by
                // _ftpConnection_DirectoryListed.
                _ftpConnection.GetFileInfos();
            }
            catch (IOException exception)
            {
                   ConfirmationForm.Show(Confirmations.OKOnly, ConfirmationButtons.None, SystemIcons.Error,
                                          "Timeout occured please try again.",exception.Message);
            }
        }

        private void moveFilesCheckEdit_CheckedChanged(object sender, EventArgs e)
        {
            _options.MoveFiles = moveFilesCheckEdit.Checked;
        }

        private void comboBoxEdit1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the visible text, which is "Download" or "Upload".
            _options.Operation = comboBoxEdit1.Text;
        }
        
        #region Load / Save
        /// <summary>
        /// Loads connection settings into the shared connection. It must be called before the form
        /// loads, because FtpOperationForm_Load connects with whatever settings the connection
        /// holds at that point.
        /// </summary>
        public void LoadFTPSettings(XmlNodeReader data)
        {
            _ftpConnection.ReadXml(data);
        }
        #endregion

        /// <summary>
        /// Replaces an empty or root remote directory with the connection's current directory, but
        /// only while no files are queued. For example, "/" with ServerDirectory "/home/data" and
        /// an empty FileList becomes "/home/data". With one file queued it stays "/".
        /// </summary>
        public void CheckRemoteDirectory()
        {
            if ( string.IsNullOrEmpty( _options.RemoteDirectory ) || _options.RemoteDirectory.Equals( "/" ) )
            {
                if ( !string.IsNullOrEmpty( _ftpConnection.ServerDirectory ) && _options.FileList.Count == 0 )
                {
                     _options.RemoteDirectory = _ftpConnection.ServerDirectory;
                }
            }
        }

        /// <summary>
        /// Assigning replaces the constructor defaults entirely, and later edits go into the
        /// assigned instance, which the caller still holds.
        /// </summary>
        public FtpOperationOptions Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
            }
        }

        public System.Workflow.ComponentModel.Activity CurrentActivity
        {
            get { return currentActivity; }
            set { currentActivity = value; }
        }

        #region PopulateLocal

        /// <summary>
        /// Node columns: 0 is the name, 1 is the formatted size (null for folders), 2 is the last
        /// write time.
        /// </summary>
        private void PopulateLocal(DirectoryInfo directoryInfo)
        {
            localFileBrowser.TreeListControl.ClearNodes();
 
            localFileBrowser.TreeListControl.BeginUnboundLoad();
            try
            {
                // Add parent as '..' and folder goes up one level
                if (directoryInfo.Parent != null)
                {
                    var node = localFileBrowser.TreeListControl.AppendNode(null, null);
                    node.SetValue(0, "..");
                    // Tagging with the parent DirectoryInfo lets LocalTreeListControl_DoubleClick
                    // handle ".." like any other folder.
                    node.Tag = directoryInfo.Parent;
                    node.ImageIndex = localFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                    node.SelectImageIndex = localFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                }
                            
                try
                {
                    FileSystemInfo[] fileInfo = directoryInfo.GetFileSystemInfos();
                    foreach (var filesystemInfo in fileInfo)
                    {   
                               
                        var node = localFileBrowser.TreeListControl.AppendNode(null, null);
                        node.SetValue(0, filesystemInfo.Name);
                        node.Tag = filesystemInfo;
                        string size = null;
                        if (filesystemInfo is FileInfo)
                        {
                            var file = filesystemInfo as FileInfo;
                            size = FTPCommon.FormatSize(file.Length);
                            node.ImageIndex = localFileBrowser.GetFileIconIndex(file.Extension, file.FullName);
                            node.SelectImageIndex = localFileBrowser.GetFileIconIndex(file.Extension, file.FullName);
                        }
                        else
                        {
                            node.ImageIndex = localFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                            node.SelectImageIndex = localFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                        }
                 
                        node.SetValue(1, size);
                        node.SetValue(2, filesystemInfo.LastWriteTime);
                    }
                }
                catch (UnauthorizedAccessException exception)
               {
                    // After an error the listing retries one level up, recursively. It stops at
                    // the first readable ancestor, or at a root whose listing also fails.
                    Global.DisplayMessage(Global.GetString(GetType(), "Unauthorized Access"), exception);
                    if (directoryInfo.Parent != null)
                    {
                        this.directoryButtonEdit.Text = directoryInfo.Parent.FullName;
                        this.PopulateLocal(new DirectoryInfo(directoryButtonEdit.Text));
                    }
                }
                catch (FileNotFoundException exception)
               {
                    Global.DisplayMessage(Global.GetString(GetType(), "File Not Found"), exception);
                    if (directoryInfo.Parent != null)
                    {
                        this.directoryButtonEdit.Text = directoryInfo.Parent.FullName;
                        this.PopulateLocal(new DirectoryInfo(directoryButtonEdit.Text));
                    }
                }
                catch (IOException exception)
               {
                    Global.DisplayMessage(Global.GetString(GetType(), "Device not ready"), exception);
                    if (directoryInfo.Parent != null)
                    {
                        this.directoryButtonEdit.Text = directoryInfo.Parent.FullName;
                        this.PopulateLocal(new DirectoryInfo(directoryButtonEdit.Text));
                    }
                }
            }
            finally
            {
                localFileBrowser.TreeListControl.EndUnboundLoad();

            }
        }
        #endregion

        #region PopulateRemote

        /// <summary>
        /// Public so it can be called with any listing. A null files array shows only the ".."
        /// entry, and that entry appears only when the directory is neither empty nor "/".
        /// </summary>
        public void PopulateRemote(string directory, FTPFile[] files)
        {
            remoteFileBrowser.Enabled = false;
               
            remoteFileBrowser.TreeListControl.ClearNodes();
            
            remoteFileBrowser.TreeListControl.BeginUnboundLoad();
            try
            {
                if (!string.IsNullOrEmpty(directory) && !directory.Equals("/"))
                {
                    var dotdot = remoteFileBrowser.TreeListControl.AppendNode(null, null);
                    dotdot.SetValue(0, "..");
                    // The null Tag is what separates this entry from real FTPFile nodes in
                    // RemoteTreeListControl_DoubleClick.
                    dotdot.Tag = null;
                    dotdot.ImageIndex = remoteFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                    dotdot.SelectImageIndex = remoteFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                }
                if (files != null)
                {
                    foreach (var ftpFile in files)
                    {
                        // Server-supplied "." and ".." entries are skipped so they cannot be
                        // confused with the synthetic parent entry.
                        if (!ftpFile.Name.Equals("..") && !ftpFile.Name.Equals("."))
                        {
                            var node = remoteFileBrowser.TreeListControl.AppendNode(null, null);
                            node.SetValue(0, ftpFile.Name);
                            node.Tag = ftpFile;
                            string size = null;
                            if (!ftpFile.Dir)
                            {
                                size = FTPCommon.FormatSize(ftpFile.Size);
                                // Any failure to get an icon from the remote name and path falls
                                // back to the icon for an empty extension.
                                try
                                {
                                    node.ImageIndex = remoteFileBrowser.GetFileIconIndex(System.IO.Path.GetExtension(ftpFile.Name), ftpFile.Path);
                                    node.SelectImageIndex = remoteFileBrowser.GetFileIconIndex(System.IO.Path.GetExtension(ftpFile.Name), ftpFile.Path);
                                }
                                catch
                                {
                                    node.ImageIndex = node.SelectImageIndex = remoteFileBrowser.GetFileIconIndex("", "");

                                }
                            }
                            else
                            {
                                node.ImageIndex = remoteFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                                node.SelectImageIndex = remoteFileBrowser.GetFolderIconIndex(EnumFolderType.FolderClosed);
                            }

                            node.SetValue(1, size);
                            node.SetValue(2, ftpFile.LastModified);
                        }
                    }
                }
            }
            finally
            {
                remoteFileBrowser.TreeListControl.EndUnboundLoad();
                remoteFileBrowser.Enabled = true;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Shared handler for the mask text, the four date radios and both date editors. It always
        /// copies the mask, then takes the date option from whichever radio is checked; the radios
        /// share one radio group.
        /// </summary>
        private void updateFileMaskOptions(object sender, EventArgs e)
        {
            _options.FileMask =  fileMaskEdit.Text;

            //DATES
            if (noneCheckEdit.Checked)
            {
                _options.DateOption = DateOptions.None;
                fromDateEdit.Enabled = toDateEdit.Enabled = false;
            }
            if (weekCheckEdit.Checked)
            {
                _options.DateOption = DateOptions.LastWeek;
                // For None, LastWeek and LastMonth the editors are disabled, and FromDate and
                // ToDate keep their previous values.
                fromDateEdit.Enabled = toDateEdit.Enabled = false;
            }
            if (monthCheckEdit.Checked)
            {
                _options.DateOption = DateOptions.LastMonth;
                fromDateEdit.Enabled = toDateEdit.Enabled = false;
            }
            if (customCheckEdit.Checked)
            {
                fromDateEdit.Enabled = toDateEdit.Enabled = true;
                _options.DateOption = DateOptions.Custom;
                // Editor changes reach _options only while Custom is checked, since this is the
                // only branch that copies the dates.
                _options.FromDate = fromDateEdit.DateTime;
                _options.ToDate = toDateEdit.DateTime;
            }
        }

        private void filesTreeList_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            // The designer starts this button disabled, so removal becomes possible only once a
            // row gains focus.
            removeButton.Enabled = e.Node != null;
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            if (filesTreeList.FocusedNode != null)
            {
                // The Tag set by RefreshFileList is the same descriptor object stored in FileList.
                var fileDescription = (FtpFileDescription)filesTreeList.FocusedNode.Tag;
                _options.FileList.Remove(fileDescription);
                RefreshFileList();
            }

        }

        private void btnActivityFiles_Click(object sender, EventArgs e)
        {
            // The picker is scoped to currentActivity, which is null unless a caller has set
            // CurrentActivity.
            var control = new AutomationFileCollectionForm();
            control.FileControl.Activity = currentActivity;
            control.FileControl.AttachmentCaption = "Automation files to FTP";
            if (control.ShowDialog() == DialogResult.OK)
            {
                foreach (FileDescription file in control.FileControl.EmailAttachments)
                {
                    // Each picked file uses the form's local directory, the connection's current
                    // remote directory and the selected operation. Unlike the double-click paths,
                    // the operation does not limit which files can be added.
                    var fileDescriptor = new FtpFileDescription { FileName = file.FileName, LocalDirectory = _options.LocalDirectory, RemoteDirectory = _ftpConnection.ServerDirectory,
                        Operation = this.comboBoxEdit1.Text};
                    if (!_options.FileList.Contains(fileDescriptor))
                    {
                        _options.FileList.Add(fileDescriptor);
                    }
                }
                // The grid is rebuilt once after the loop instead of once per file; a cancelled
                // picker adds nothing.
                RefreshFileList();
            }
        }

        #endregion Events
    }
}
