using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Workflow.Activities;

namespace Quest.Toad.Workflow.UI
{
	public sealed partial class FtpRemoteDirBrowser : Form
	{
		private readonly List<FileDescription> _files = new List<FileDescription>();
		private string _remoteDir;

		public FtpRemoteDirBrowser()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A null connection reader keeps the designer's connection settings. An empty remoteDir
		/// leaves the directory box unchanged.
		/// </summary>
		public FtpRemoteDirBrowser(XmlNodeReader ftpConnData, string remoteDir)
		{
			InitializeComponent();

			//load the existing connection settings if available (this allows us to skip the login on favorites/recents)
			if (ftpConnData != null)
				ftpConnection.ReadXml(ftpConnData);

			if (!string.IsNullOrEmpty(remoteDir))
				RemoteDir = remoteDir;
		}

		public string RemoteDir
		{
			get { return _remoteDir; }
			// Keeps the field and the directory box in step.
			set { ftpRemoteFileList1.DirectoryTextBox.Text = _remoteDir = value; }
		}

		public List<FileDescription> SelectedRemoteFiles
		{
			get { return _files; }
		}

		/// <summary>
		/// Wired to both Click and OKButtonClick, so the list is cleared first to avoid duplicate
		/// entries.
		/// </summary>
		private void buttonPanelControl1_Click(object sender, EventArgs e)
		{
			//get all returned selected file items
			_files.Clear();
			foreach (var i in ftpRemoteFileList1.SelectedFileItems)
			{
				FileDescription fileInfo = new FileDescription {FileName = i.FileName};
				_files.Add(fileInfo);
			}

			//get the path for the FTP transfer, note: the FileName only, within the FTP browser, of the selected file is all that we want.
			_remoteDir = ftpRemoteFileList1.DirectoryTextBox.Text;

			if (ftpConnection.IsConnected)
				ftpConnection.Close();
		}

		private void ftpRemoteFileList1_Load(object sender, EventArgs e)
		{
			// Connects as soon as the list loads. The MVS adjustment applies only to plain FTP,
			// never to the secure protocols.
			ftpConnection.Connect();

			if (ftpConnection.IsConnected && ftpConnection.Protocol.Equals(EnterpriseDT.Net.Ftp.FileTransferProtocol.FTP))
			{
				string systemType = ftpConnection.GetSystemType();

				if (systemType.IndexOf("MVS", StringComparison.InvariantCultureIgnoreCase) >= 0)
				{
					// After switching the MVS server's listing mode, the list is reset to the root
					// and reloaded.
					ftpConnection.InvokeSiteCommand("site directorymode");
					//refresh
					ftpConnection.ServerDirectory = "/";
					ftpRemoteFileList1.RefreshFileList();
				}
			}
		}
	}
}
