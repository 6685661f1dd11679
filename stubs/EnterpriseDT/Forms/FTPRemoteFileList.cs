// Stand-in for edtFTPnet: a list of the files in the connection's remote directory, with the
// directory shown above it and a context menu of file commands.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EnterpriseDT.Net.Ftp.Forms
{
    public class FTPRemoteFileList : UserControl
    {
        private readonly ListView list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public FTPRemoteFileList()
        {
            DirectoryPanel = new Panel { Dock = DockStyle.Top, Height = 24 };
            DirectoryLabel = new Label { Dock = DockStyle.Left, Text = "Directory:", TextAlign = ContentAlignment.MiddleLeft };
            DirectoryTextBox = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
            DirectoryPanel.Controls.Add(DirectoryTextBox);
            DirectoryPanel.Controls.Add(DirectoryLabel);
            ColumnName = new ColumnHeader { Text = "Name", Width = 200 };
            ColumnSize = new ColumnHeader { Text = "Size", Width = 80, TextAlign = HorizontalAlignment.Right };
            ColumnDate = new ColumnHeader { Text = "Modified", Width = 120 };
            list.Columns.AddRange(new[] { ColumnName, ColumnSize, ColumnDate });
            // No Click handlers are attached to these menu items in this stub, so choosing
            // Download, Upload, Rename, Delete or Create directory does nothing, whereas the
            // edtFTPnet control carries out the command on the selected files.
            MenuItemDownload = new MenuItem("Download");
            MenuItemUpload = new MenuItem("Upload");
            MenuItemRename = new MenuItem("Rename");
            MenuItemDelete = new MenuItem("Delete");
            MenuItemCreateDirectory = new MenuItem("Create directory");
            list.ContextMenu = new ContextMenu(new[] { MenuItemDownload, MenuItemUpload, MenuItemRename, MenuItemDelete, MenuItemCreateDirectory });
            list.DoubleClick += (s, e) => OpenSelected();
            Controls.Add(list);
            Controls.Add(DirectoryPanel);
        }

        public SecureFTPConnection Connection { get; set; }
        public Panel DirectoryPanel { get; private set; }
        public Label DirectoryLabel { get; private set; }
        public TextBox DirectoryTextBox { get; private set; }
        public ColumnHeader ColumnName { get; private set; }
        public ColumnHeader ColumnSize { get; private set; }
        public ColumnHeader ColumnDate { get; private set; }
        public MenuItem MenuItemDownload { get; private set; }
        public MenuItem MenuItemUpload { get; private set; }
        public MenuItem MenuItemRename { get; private set; }
        public MenuItem MenuItemDelete { get; private set; }
        public MenuItem MenuItemCreateDirectory { get; private set; }
        public bool PromptOnDelete { get; set; }
        public bool DirectoryPanelVisible { get { return DirectoryPanel.Visible; } set { DirectoryPanel.Visible = value; } }
        public Color ListBackColor { get { return list.BackColor; } set { list.BackColor = value; } }
        public SortOrder Sorting { get { return list.Sorting; } set { list.Sorting = value; } }

        public IEnumerable<FileItem> SelectedFileItems
        {
            get
            {
                foreach (ListViewItem item in list.SelectedItems) yield return new FileItem((FTPFile)item.Tag);
            }
        }

        /// <summary>Lists the connection's current remote directory again.</summary>
        public void RefreshFileList()
        {
            list.Items.Clear();
            if (Connection == null || !Connection.IsConnected) return;
            DirectoryTextBox.Text = Connection.ServerDirectory;
            foreach (FTPFile f in Connection.GetFileInfos())
                list.Items.Add(new ListViewItem(new[] { f.Name, f.Dir ? "" : f.Size.ToString(), f.LastModified.ToString("g") }) { Tag = f });
        }

        private void OpenSelected()
        {
            if (list.SelectedItems.Count != 1) return;
            var f = (FTPFile)list.SelectedItems[0].Tag;
            if (!f.Dir) return;
            Connection.ChangeWorkingDirectory(f.Path);
            RefreshFileList();
        }

        public class FileItem
        {
            internal FileItem(FTPFile file)
            {
                File = file;
            }

            public FTPFile File { get; private set; }
            public string FileName { get { return File.Name; } }
        }
    }
}
