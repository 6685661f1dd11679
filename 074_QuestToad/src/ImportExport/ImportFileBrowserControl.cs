/*
 * Shows a one-level folder tree. AssignFolderFilterOptions rebuilds the tree from the options'
 * folder and its direct subfolders. Focusing a node writes that node's folder back into the same
 * options object, which FolderFilterOptions returns.
 */
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace Quest.Toad.ImportExport
{
	/// <summary>
	/// Chooses the folder whose files a folder import reads: the folder of the filter options
	/// and its subfolders; the focused one becomes the options' folder.
	/// </summary>
	public class ImportFileBrowserControl : UserControl
	{
		private readonly DevExpress.XtraTreeList.TreeList treeList = new DevExpress.XtraTreeList.TreeList();
		private FolderFilterOptions options = new FolderFilterOptions();

		public ImportFileBrowserControl()
		{
			TreeListColumn column = treeList.Columns.Add();
			column.Caption = "Folder";
			column.Visible = true;
			treeList.Dock = DockStyle.Fill;
			// Each node keeps its DirectoryInfo in Tag. A node without one leaves the options'
			// folder unchanged.
			treeList.FocusedNodeChanged += delegate
			{
				DirectoryInfo folder = treeList.FocusedNode != null ? treeList.FocusedNode.Tag as DirectoryInfo : null;
				if (folder != null)
					options.Folder = folder;
			};
			Controls.Add(treeList);
		}

		public DevExpress.XtraTreeList.TreeList TreeListControl
		{
			get { return treeList; }
		}

		public FolderFilterOptions FolderFilterOptions
		{
			get { return options; }
		}

		public void AssignFolderFilterOptions(FolderFilterOptions filterOptions)
		{
			// The caller's object is kept rather than copied, so focus changes write straight into
			// it.
			options = filterOptions;
			treeList.Nodes.Clear();
			// A null or non-existent folder leaves the tree empty and the options' folder
			// untouched.
			if (options.Folder == null || !options.Folder.Exists)
				return;
			TreeListNode root = treeList.AppendNode(new object[] { options.Folder.FullName }, null, options.Folder);
			// Only direct subfolders are listed, each by name, under a root that shows the full
			// path.
			foreach (DirectoryInfo folder in options.Folder.GetDirectories())
				treeList.AppendNode(new object[] { folder.Name }, root, folder);
			root.Expanded = true;
			// Focusing the root raises FocusedNodeChanged, which sets the options' folder to the
			// root folder itself.
			treeList.FocusedNode = root;
		}
	}
}
