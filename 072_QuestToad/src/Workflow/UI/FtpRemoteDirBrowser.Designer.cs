namespace Quest.Toad.Workflow.UI
{
	partial class FtpRemoteDirBrowser
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FtpRemoteDirBrowser));
			this.ftpRemoteFileList1 = new EnterpriseDT.Net.Ftp.Forms.FTPRemoteFileList();
			this.ftpConnection = new EnterpriseDT.Net.Ftp.SecureFTPConnection(this.components);
			this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
			this.SuspendLayout();
			// 
			// ftpRemoteFileList1
			// 
			this.ftpRemoteFileList1.AllowDrop = true;
			this.ftpRemoteFileList1.ColumnDate.DisplayIndex = ((int)(resources.GetObject("ftpRemoteFileList1.ColumnDate.DisplayIndex")));
			this.ftpRemoteFileList1.ColumnDate.Text = resources.GetString("ftpRemoteFileList1.ColumnDate.Text");
			this.ftpRemoteFileList1.ColumnDate.Width = ((int)(resources.GetObject("ftpRemoteFileList1.ColumnDate.Width")));
			this.ftpRemoteFileList1.ColumnName.DisplayIndex = ((int)(resources.GetObject("ftpRemoteFileList1.ColumnName.DisplayIndex")));
			this.ftpRemoteFileList1.ColumnName.Text = resources.GetString("ftpRemoteFileList1.ColumnName.Text");
			this.ftpRemoteFileList1.ColumnName.Width = ((int)(resources.GetObject("ftpRemoteFileList1.ColumnName.Width")));
			this.ftpRemoteFileList1.ColumnSize.DisplayIndex = ((int)(resources.GetObject("ftpRemoteFileList1.ColumnSize.DisplayIndex")));
			this.ftpRemoteFileList1.ColumnSize.Text = resources.GetString("ftpRemoteFileList1.ColumnSize.Text");
			this.ftpRemoteFileList1.ColumnSize.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("ftpRemoteFileList1.ColumnSize.TextAlign")));
			this.ftpRemoteFileList1.Connection = this.ftpConnection;
			// 
			// 
			// 
			this.ftpRemoteFileList1.DirectoryLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ftpRemoteFileList1.DirectoryLabel.Dock")));
			this.ftpRemoteFileList1.DirectoryLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ftpRemoteFileList1.DirectoryLabel.ImeMode")));
			this.ftpRemoteFileList1.DirectoryLabel.Location = ((System.Drawing.Point)(resources.GetObject("ftpRemoteFileList1.DirectoryLabel.Location")));
			this.ftpRemoteFileList1.DirectoryLabel.Name = "DirectoryLabel";
			this.ftpRemoteFileList1.DirectoryLabel.Size = ((System.Drawing.Size)(resources.GetObject("ftpRemoteFileList1.DirectoryLabel.Size")));
			this.ftpRemoteFileList1.DirectoryLabel.TabIndex = ((int)(resources.GetObject("ftpRemoteFileList1.DirectoryLabel.TabIndex")));
			this.ftpRemoteFileList1.DirectoryLabel.Text = resources.GetString("ftpRemoteFileList1.DirectoryLabel.Text");
			this.ftpRemoteFileList1.DirectoryLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ftpRemoteFileList1.DirectoryLabel.TextAlign")));
			// 
			// 
			// 
			this.ftpRemoteFileList1.DirectoryPanel.Controls.Add(this.ftpRemoteFileList1.DirectoryTextBox);
			this.ftpRemoteFileList1.DirectoryPanel.Controls.Add(this.ftpRemoteFileList1.DirectoryLabel);
			this.ftpRemoteFileList1.DirectoryPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ftpRemoteFileList1.DirectoryPanel.Dock")));
			this.ftpRemoteFileList1.DirectoryPanel.Location = ((System.Drawing.Point)(resources.GetObject("ftpRemoteFileList1.DirectoryPanel.Location")));
			this.ftpRemoteFileList1.DirectoryPanel.Name = "DirectoryPanel";
			this.ftpRemoteFileList1.DirectoryPanel.Size = ((System.Drawing.Size)(resources.GetObject("ftpRemoteFileList1.DirectoryPanel.Size")));
			this.ftpRemoteFileList1.DirectoryPanel.TabIndex = ((int)(resources.GetObject("ftpRemoteFileList1.DirectoryPanel.TabIndex")));
			this.ftpRemoteFileList1.DirectoryPanelVisible = true;
			resources.ApplyResources(this.ftpRemoteFileList1, "ftpRemoteFileList1");
			this.ftpRemoteFileList1.ListBackColor = System.Drawing.SystemColors.Window;
			this.ftpRemoteFileList1.MenuItemCreateDirectory.Index = 3;
			this.ftpRemoteFileList1.MenuItemCreateDirectory.Text = resources.GetString("ftpRemoteFileList1.MenuItemCreateDirectory.Text");
			this.ftpRemoteFileList1.MenuItemDelete.Index = 2;
			this.ftpRemoteFileList1.MenuItemDelete.Text = resources.GetString("ftpRemoteFileList1.MenuItemDelete.Text");
			this.ftpRemoteFileList1.MenuItemDownload.Index = 0;
			this.ftpRemoteFileList1.MenuItemDownload.Text = resources.GetString("ftpRemoteFileList1.MenuItemDownload.Text");
			this.ftpRemoteFileList1.MenuItemRename.Index = 1;
			this.ftpRemoteFileList1.MenuItemRename.Text = resources.GetString("ftpRemoteFileList1.MenuItemRename.Text");
			this.ftpRemoteFileList1.MenuItemUpload.Index = -1;
			this.ftpRemoteFileList1.MenuItemUpload.Text = resources.GetString("ftpRemoteFileList1.MenuItemUpload.Text");
			this.ftpRemoteFileList1.Name = "ftpRemoteFileList1";
			this.ftpRemoteFileList1.PromptOnDelete = true;
			this.ftpRemoteFileList1.Sorting = System.Windows.Forms.SortOrder.None;
			this.ftpRemoteFileList1.Load += new System.EventHandler(this.ftpRemoteFileList1_Load);
			// 
			// ftpConnection
			// 
			this.ftpConnection.ClientPrivateKeyBytes = null;
			this.ftpConnection.ClientPrivateKeyPassphrase = "someone@mail.example";
			this.ftpConnection.DefaultSyncRules.FilterCallback = null;
			this.ftpConnection.DefaultSyncRules.IgnoreCase = false;
			this.ftpConnection.LicenseKey = "LICENSE-KEY-PLACEHOLDER";
			this.ftpConnection.LicenseOwner = "LICENSE-OWNER-PLACEHOLDER";
			this.ftpConnection.LocalDirectory = "c:\\Program Files\\Microsoft Visual Studio 9.0\\Common7\\IDE";
			this.ftpConnection.ParentControl = this.ftpRemoteFileList1;
			this.ftpConnection.Password = "someone@mail.example";
			this.ftpConnection.ServerAddress = "ftp.microsoft.com";
			this.ftpConnection.ServerCommonName = "ftp.microsoft.com";
			this.ftpConnection.UserName = "anonymous";
			// 
			// buttonPanelControl1
			// 
			this.buttonPanelControl1.ButtonDistance = 8;
			this.buttonPanelControl1.ButtonMargin = 4;
			this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
			this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancel;
			this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
			this.buttonPanelControl1.DrawSeparator = true;
			this.buttonPanelControl1.Expanded = false;
			this.buttonPanelControl1.Name = "buttonPanelControl1";
			this.buttonPanelControl1.Click += new System.EventHandler(this.buttonPanelControl1_Click);
			this.buttonPanelControl1.OKButtonClick += new System.EventHandler(this.buttonPanelControl1_Click);
			// 
			// FtpRemoteDirBrowser
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ControlBox = false;
			this.Controls.Add(this.buttonPanelControl1);
			this.Controls.Add(this.ftpRemoteFileList1);
			this.Name = "FtpRemoteDirBrowser";
			this.ResumeLayout(false);
		}

		#endregion

		private EnterpriseDT.Net.Ftp.Forms.FTPRemoteFileList ftpRemoteFileList1;
		private EnterpriseDT.Net.Ftp.SecureFTPConnection ftpConnection;
		private Quest.Toad.Controls.ButtonPanelControl buttonPanelControl1;
	}
}
