/*
 * Tool window that browses the open FTP connections held by FTPHub. Choosing a connection
 * subscribes to its DirectoryListed event and starts a background listing. Each listing that comes
 * back replaces the file list and starts it with a ".." entry. Double-clicking opens a folder,
 * goes up, or downloads a file into a local folder, and Upload sends a chosen local file. Only one
 * connection is subscribed at a time, and disposing the window unsubscribes it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using EnterpriseDT.Net.Ftp;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.FTP
{
	/// <summary>
	/// The FTP tool window: the connections open (FTPHub) and the remote folder of the one
	/// chosen. Double-clicking a folder opens it (".." goes up), a file is downloaded into the
	/// connection's default local folder; Upload sends a local file to the folder shown.
	/// </summary>
	public class ToolWindow : ToolWinControl
	{
		private readonly ComboBox connections = new ComboBox();
		private readonly ListView files = new ListView();
		private ToadFTPConnection connection;

		public ToolWindow()
		{
			Caption = Global.GetString(typeof(ToolWindow), "FTP");
			connections.Dock = DockStyle.Top;
			connections.DropDownStyle = ComboBoxStyle.DropDownList;
			connections.DisplayMember = "ConnectionName";
			// The list is rebuilt each time it drops down, so connections opened or closed since
			// the last look appear.
			connections.DropDown += delegate { FillConnections(); };
			connections.SelectedIndexChanged += delegate { Attach(connections.SelectedItem as ToadFTPConnection); };
			files.Dock = DockStyle.Fill;
			files.View = View.Details;
			files.FullRowSelect = true;
			files.Columns.Add(Global.GetString(typeof(ToolWindow), "Name"), 200);
			files.Columns.Add(Global.GetString(typeof(ToolWindow), "Size"), 80);
			files.Columns.Add(Global.GetString(typeof(ToolWindow), "Modified"), 130);
			files.DoubleClick += new EventHandler(files_DoubleClick);
			Button upload = new Button();
			upload.Text = Global.GetString(typeof(ToolWindow), "Upload...");
			upload.Dock = DockStyle.Bottom;
			upload.Click += new EventHandler(upload_Click);
			Controls.Add(files);
			Controls.Add(connections);
			Controls.Add(upload);
			FillConnections();
		}

		private void FillConnections()
		{
			object selected = connections.SelectedItem;
			connections.Items.Clear();
			foreach (ToadFTPConnection open in FTPHub.Connections)
				connections.Items.Add(open);
			// The earlier choice is kept if it is still open, otherwise the first connection is
			// chosen. Either change of selection goes through Attach.
			if (selected != null && connections.Items.Contains(selected))
				connections.SelectedItem = selected;
			else if (connections.Items.Count > 0)
				connections.SelectedIndex = 0;
		}

		private void Attach(ToadFTPConnection value)
		{
			// Choosing the connection already shown does nothing, so its listing is neither
			// cleared nor fetched again.
			if (connection == value)
				return;
			if (connection != null)
				connection.DirectoryListed -= connection_DirectoryListed;
			connection = value;
			files.Items.Clear();
			if (connection != null)
			{
				connection.DirectoryListed += connection_DirectoryListed;
				// The listing arrives later through DirectoryListed, not as a return value.
				connection.BackgroundGetFileInfos(null);
			}
		}

		private void connection_DirectoryListed(object sender, FTPDirectoryListEventArgs e)
		{
			// A listing that arrives after the window is disposed is dropped.
			if (IsDisposed)
				return;
			if (InvokeRequired)
			{
				// The event can come from another thread, so it is re-posted onto the UI thread
				// before the list is touched.
				BeginInvoke(new FTPDirectoryListEventHandler(connection_DirectoryListed), sender, e);
				return;
			}
			files.Items.Clear();
			// The ".." entry has a null Tag, and files_DoubleClick reads that null as "go up".
			files.Items.Add(new ListViewItem("..") { Tag = null });
			foreach (FTPFile file in e.FileInfos)
			{
				// Folders show an empty size and files show their byte count.
				ListViewItem item = new ListViewItem(new string[] { file.Name, file.Dir ? string.Empty : file.Size.ToString(), file.LastModified.ToString() });
				item.Tag = file;
				files.Items.Add(item);
			}
		}

		private void files_DoubleClick(object sender, EventArgs e)
		{
			if (connection == null || files.SelectedItems.Count == 0)
				return;
			FTPFile file = files.SelectedItems[0].Tag as FTPFile;
			if (file == null)
			{
				connection.ChangeWorkingDirectoryUp();
				connection.BackgroundGetFileInfos(null);
			}
			else if (file.Dir)
			{
				connection.ChangeWorkingDirectory(file.Name);
				connection.BackgroundGetFileInfos(null);
			}
			else
			{
				// Downloads go to the connection's default local folder, or to the general
				// file-open folder when that is empty.
				string folder = string.IsNullOrEmpty(connection.DefaultLocalDirectory) ? Global.Settings.FileOpenDirectory : connection.DefaultLocalDirectory;
				connection.BackgroundDownloadFile(Path.Combine(folder, file.Name), file.Name);
			}
		}

		private void upload_Click(object sender, EventArgs e)
		{
			if (connection == null)
				return;
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					connection.BackgroundUploadFile(new FileInfo(dialog.FileName));
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Attach(null);
			base.Dispose(disposing);
		}
	}
}
