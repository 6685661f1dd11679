/*
 * Lets the user pick a folder from a version control provider's tree and optionally create one.
 * SelectFolder logs in, shows the dialog modally and returns SelectedFolder on OK, otherwise null.
 * The constructor loads the top level, expands the first root and focuses the starting folder;
 * deeper levels load on expansion in folderList_BeforeExpand. The focus, double-click and Make New
 * handlers share selectedFolder, and makeNewFolder limits where creation is allowed.
 */
namespace Quest.VersionControl.Controls
{
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraTreeList;
	using DevExpress.XtraTreeList.Columns;
	using DevExpress.XtraTreeList.Nodes;
	using System;
	using System.ComponentModel;
	using System.Text;
	using System.IO;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using DevExpress.XtraEditors;
	using Quest.VersionControl.Common;
	using System.Xml;

	public sealed class SelectFolderDialog : VersionControlDialogForm
	{
		#region Private Fields

		private IContainer components;
		private ButtonPanelControl locationButtonPanel;
		private TextEdit teSelected;
		private TreeList folderList;
		private TreeListColumn colProject;
		private SimpleButton sbtnMakeNew;
		private SimpleButton sbtnOK;
		private SimpleButton sbtnCancel;
		private string selectedFolder;
		private string context;
		private IVersionControlProvider provider;
		private IProviderSetting providerSettings;
		private string makeNewFolder;

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectFolderDialog));
			this.locationButtonPanel = new ButtonPanelControl();
			this.sbtnMakeNew = new SimpleButton();
			this.sbtnOK = new SimpleButton();
			this.sbtnCancel = new SimpleButton();
			this.teSelected = new TextEdit();
			this.folderList = new TreeList();
			this.colProject = new TreeListColumn();
			this.locationButtonPanel.SuspendLayout();
			((ISupportInitialize)(this.teSelected.Properties)).BeginInit();
			((ISupportInitialize)(this.folderList)).BeginInit();
			this.SuspendLayout();
			// 
			// locationButtonPanel
			// 
			this.locationButtonPanel.ButtonDistance = 8;
			this.locationButtonPanel.ButtonMargin = 4;
			this.locationButtonPanel.ButtonOkExtendedSizeOn = false;
			this.locationButtonPanel.Buttons.Add(this.sbtnMakeNew);
			this.locationButtonPanel.Buttons.Add(this.sbtnOK);
			this.locationButtonPanel.Buttons.Add(this.sbtnCancel);
			this.locationButtonPanel.ButtonType = ButtonPanelType.Custom;
			this.locationButtonPanel.Controls.Add(this.sbtnMakeNew);
			this.locationButtonPanel.Controls.Add(this.sbtnOK);
			this.locationButtonPanel.Controls.Add(this.sbtnCancel);
			this.locationButtonPanel.DefaultResult = DialogResult.None;
			resources.ApplyResources(this.locationButtonPanel, "locationButtonPanel");
			this.locationButtonPanel.DrawSeparator = true;
			this.locationButtonPanel.Expanded = false;
			this.locationButtonPanel.Name = "locationButtonPanel";
			// 
			// sbtnMakeNew
			// 
			resources.ApplyResources(this.sbtnMakeNew, "sbtnMakeNew");
			this.sbtnMakeNew.Name = "sbtnMakeNew";
			this.sbtnMakeNew.Tag = "LEFT";
			this.sbtnMakeNew.Click += new EventHandler(this.sbtnMakeNew_Click);
			// 
			// sbtnOK
			// 
			resources.ApplyResources(this.sbtnOK, "sbtnOK");
			this.sbtnOK.Name = "sbtnOK";
			this.sbtnOK.Tag = "ACCEPT";
			// 
			// sbtnCancel
			// 
			this.sbtnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(this.sbtnCancel, "sbtnCancel");
			this.sbtnCancel.Name = "sbtnCancel";
			this.sbtnCancel.Tag = "CANCEL";
			// 
			// teSelected
			// 
			resources.ApplyResources(this.teSelected, "teSelected");
			this.teSelected.Name = "teSelected";
			this.teSelected.Properties.NullText = resources.GetString("teSelected.Properties.NullText");
			this.teSelected.Properties.ReadOnly = true;
			// 
			// folderList
			// 
			this.folderList.Columns.AddRange(new TreeListColumn[] { this.colProject });
			resources.ApplyResources(this.folderList, "folderList");
			this.folderList.Name = "folderList";
			this.folderList.BeginUnboundLoad();
			this.folderList.AppendNode(new object[] { null }, -1);
			this.folderList.AppendNode(new object[] { null }, 0);
			this.folderList.AppendNode(new object[] { null }, -1);
			this.folderList.EndUnboundLoad();
			this.folderList.OptionsBehavior.ResizeNodes = false;
			this.folderList.OptionsMenu.EnableColumnMenu = false;
			this.folderList.OptionsMenu.EnableFooterMenu = false;
			this.folderList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.folderList.OptionsView.ShowColumns = false;
			this.folderList.OptionsView.ShowFocusedFrame = false;
			this.folderList.OptionsView.ShowIndicator = false;
			this.folderList.FocusedNodeChanged += new FocusedNodeChangedEventHandler(this.folderList_FocusedNodeChanged);
			this.folderList.MouseDoubleClick += new MouseEventHandler(this.folderList_MouseDoubleClick);
			this.folderList.BeforeExpand += new BeforeExpandEventHandler(this.folderList_BeforeExpand);
			// 
			// colProject
			// 
			resources.ApplyResources(this.colProject, "colProject");
			this.colProject.FieldName = "Project";
			this.colProject.Name = "colProject";
			this.colProject.OptionsColumn.AllowEdit = false;
			this.colProject.OptionsColumn.AllowFocus = false;
			this.colProject.OptionsColumn.AllowMove = false;
			this.colProject.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.colProject.OptionsColumn.AllowSize = false;
			this.colProject.OptionsColumn.AllowSort = false;
			this.colProject.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// SelectFolderDialog
			// 
			this.AcceptButton = this.sbtnOK;
			resources.ApplyResources(this, "$this");
			this.StartPosition = FormStartPosition.CenterParent;
			this.CancelButton = this.sbtnCancel;
			this.Controls.Add(this.folderList);
			this.Controls.Add(this.teSelected);
			this.Controls.Add(this.locationButtonPanel);
			this.Name = "SelectFolderDialog";
			this.locationButtonPanel.ResumeLayout(false);
			this.locationButtonPanel.PerformLayout();
			((ISupportInitialize)(this.teSelected.Properties)).EndInit();
			((ISupportInitialize)(this.folderList)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Login comes first because the constructor queries the provider at once; a null folder
		/// makes the dialog start at providerSettings.RootFolder.
		/// </summary>
		public static string SelectFolder(IVersionControlProvider provider, IProviderSetting providerSettings, string context)
		{
			//	Connect to the database before trying to browse it.			
			provider.Login(providerSettings);

			//	Create a dialog to prompt for a project or folder.
			using (SelectFolderDialog dialog = new SelectFolderDialog(provider, providerSettings, null, context))
			{
				if (dialog.ShowDialog(Util.MainForm) == DialogResult.OK)
				{
					return dialog.SelectedFolder;
				}
			}
			return null;
		}

		public static string SelectFolder(IVersionControlProvider provider, IProviderSetting providerSettings,
			string folder, string context)
		{
			//	Connect to the database before trying to browse it.			
			provider.Login(providerSettings);

			//	Create a dialog to prompt for a project or folder.
			using (SelectFolderDialog dialog = new SelectFolderDialog(provider, providerSettings, folder, context))
			{
				if (dialog.ShowDialog(Util.MainForm) == DialogResult.OK)
				{
					return dialog.SelectedFolder;
				}
			}
			return null;
		}

		#region Public Properties

		public string SelectedFolder
		{
			get { return this.selectedFolder; }
		}

		#endregion

		#region Constructors

		public SelectFolderDialog(IVersionControlProvider provider, IProviderSetting providerSettings, string selectedFolder, string context)
		{
			InitializeComponent();

			this.provider = provider;

			this.context = context;
			this.providerSettings = providerSettings;
			this.selectedFolder = selectedFolder ?? providerSettings.RootFolder;

			this.sbtnOK.DialogResult = DialogResult.OK;

			try
			{
				// Any extension is stripped before comparing, so both "Subversion" and
				// "Subversion.xml" hide Make New; makeNewFolder then stays null.
				if (System.IO.Path.GetFileNameWithoutExtension(providerSettings.SubtypeId) == "Subversion")
				{
					this.sbtnMakeNew.Visible = false;
				}
				else
				{
					XmlDocument displayData = provider.GetDisplayData();
					this.makeNewFolder = string.Empty;
					if (displayData != null)
					{
						XmlElement makeDirectoryElement = displayData.SelectSingleNode("//makeDirectory") as XmlElement;
						if (makeDirectoryElement != null)
						{
							// When the makeDirectory element's enabled attribute is
							// "ValidWorking", creation is limited to the root folder and below; a
							// VersionControlException from the check lands in the catch.
							if (makeDirectoryElement.GetAttribute("enabled") == "ValidWorking")
							{
								provider.ValidateWorkingDirectory(providerSettings);
								this.makeNewFolder = providerSettings.RootFolder ?? string.Empty;
							}
						}
					}
					this.sbtnMakeNew.Enabled = true;
				}
			}
			catch (VersionControlException)
			{
				// With makeNewFolder null, every later focus change keeps Make New disabled.
				this.makeNewFolder = null;
				this.sbtnMakeNew.Enabled = false;
			}

			//	Go to the root folder and make sure that at least one project is found.
			folderList.Nodes.Clear();
			// Null loads the top level; expanding the first root loads its children through
			// folderList_BeforeExpand, so SelectNode has nodes to search.
			AppendChildNodes(null, null);
			if (folderList.Nodes.Count > 0)
			{
				folderList.Nodes[0].Expanded = true;
				if (!String.IsNullOrEmpty(this.selectedFolder))
				{
					SelectNode(this.selectedFolder, folderList.Nodes[0].Nodes);
				}
			}
			//	If there is still no selection, select the root.
			if (folderList.FocusedNode == null && folderList.Nodes.Count > 0)
			{
				// Called directly so selectedFolder, teSelected and Make New reflect the starting
				// node: the first root when nothing matched, else the focused node.
				folderList_FocusedNodeChanged(null, new FocusedNodeChangedEventArgs(null, folderList.Nodes[0]));
			}
			else if (folderList.FocusedNode != null)
			{
				folderList_FocusedNodeChanged(null, new FocusedNodeChangedEventArgs(null, folderList.FocusedNode));
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Descends toward project by comparing it with each node's full path in Tag, stopping at
		/// the first exact case-insensitive match or first ancestor; focus is unchanged if neither
		/// is found.
		/// </summary>
		private void SelectNode(string project, TreeListNodes nodes)
		{
			foreach (TreeListNode node in nodes)
			{
				string nodePath = node.Tag.ToString();
				if ((nodePath.Length == project.Length) &&
					(System.String.Compare(nodePath, project, StringComparison.CurrentCultureIgnoreCase) == 0))
				{
					this.folderList.FocusedNode = node;
					node.Selected = true;
					break;
				}
				else if (nodePath.Length < project.Length)
				{
					// Combining with a space and trimming gives the node path plus the provider's
					// separator: with '/' joins, "$/A" gives "$/A/", so "$/A/B" descends but
					// "$/AB" does not. Expanding loads the children the recursive call searches.
					if (project.StartsWith(provider.CombineFolderPaths(nodePath, " ", providerSettings).TrimEnd(new Char[] { ' ' })))
					{
						node.Expanded = true;
						this.SelectNode(project, node.Nodes);
						break;
					}
				}
			}
		}

		private void AppendChildNodes(string parentName, TreeListNode parentNode)
		{
			if (String.IsNullOrEmpty(parentName) || provider.FolderExists(parentName))
			{
				provider.ClearCache(null, null);
				List<string> folders = provider.GetFolderList(parentName);
				foreach (string folder in folders)
				{
					TreeListNode childNode = this.folderList.AppendNode(new object[] { folder }, parentNode);
					// Tag holds the full path read by SelectNode and the handlers, while the cell
					// shows only the folder name.
					childNode.Tag = provider.CombineFolderPaths(parentName, folder, providerSettings);
					//	DevExpress TreeList doesn't append the (+) anymore if you don't
					//	actually create sub nodes, so don't create them, just set this
					//	flag.
					childNode.HasChildren = true;
				}
			}
		}

		/// <summary>
		/// The finally makes Util.EndProcessing run even when the provider throws during loading.
		/// </summary>
		private void folderList_BeforeExpand(object sender, BeforeExpandEventArgs e)
		{
			Util.StartProcessing();
			try
			{
				string folder = e.Node.Tag as string;
				if (folder != null)
				{
					// Clearing first makes each expansion reload instead of duplicating nodes;
					// Make New relies on this to show a new folder.
					e.Node.Nodes.Clear();
					this.AppendChildNodes(folder, e.Node);
					if (e.Node.Nodes.Count == 0)
					{
						e.Node.HasChildren = false;
					}
				}
				else
				{
					e.Node.HasChildren = false;
				}
			}
			finally
			{
				Util.EndProcessing();
			}
		}

		/// <summary>
		/// Records the focused node's path, then enables Make New only when makeNewFolder is set, a
		/// node is focused and the selection equals makeNewFolder or lies below it.
		/// </summary>
		private void folderList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
		{
			if (e.Node != null)
			{
				this.selectedFolder = e.Node.Tag as string;
				if (this.selectedFolder != null)
				{
					teSelected.Text = this.selectedFolder;
					teSelected.ToolTip = this.teSelected.Text;
				}
			}
			if (this.makeNewFolder != null && this.selectedFolder != null)
			{
				if (this.selectedFolder == this.makeNewFolder ||
					this.selectedFolder.StartsWith(provider.CombineFolderPaths(this.makeNewFolder, string.Empty, this.providerSettings)))
				{
					this.sbtnMakeNew.Enabled = e.Node != null;
				}
				else
				{
					this.sbtnMakeNew.Enabled = false;
				}
			}
			else
			{
				this.sbtnMakeNew.Enabled = false;
			}
		}

		/// <summary>
		/// Double-clicking a node's cell or expand button accepts its path and closes the dialog
		/// with OK when the path is not null.
		/// </summary>
		private void folderList_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			TreeList tree = sender as TreeList;
			if (tree != null)
			{
				TreeListHitInfo hitInfo = tree.CalcHitInfo(e.Location);

				if ((hitInfo.HitInfoType == HitInfoType.Cell) || (hitInfo.HitInfoType == HitInfoType.Button))
				{
					hitInfo.Node.Selected = true;
					this.selectedFolder = hitInfo.Node.Tag as string;
					if (this.selectedFolder != null)
					{
						this.DialogResult = DialogResult.OK;
					}
				}
			}
		}

		/// <summary>
		/// Nothing happens on a null or empty name; on failure the provider's message is shown and
		/// the tree is left unchanged.
		/// </summary>
		private void sbtnMakeNew_Click(object sender, EventArgs e)
		{
			if (this.selectedFolder != null)
			{
				string name = this.SuggestNewFolderName(this.selectedFolder);

				name = LineInputForm.Show(
					Util.GetString(typeof(SelectFolderDialog), "New Project"),
					Util.GetString(typeof(SelectFolderDialog), "Enter name for new project"),
					name);

				if (!String.IsNullOrEmpty(name))
				{
					//	Create the new project here and then add to list.
					string folder = provider.CombineFolderPaths(this.selectedFolder, name, providerSettings);

					IRevisionInfo info = provider.NewFolder(folder, providerSettings);
					if (info.Success)
					{
						//	We know there aren't any nodes under this one, so lets fake
						//	an update.
						folderList.FocusedNode.Nodes.Clear();
						// Collapsing and re-expanding forces folderList_BeforeExpand to reload the
						// children, now including the new folder, before SelectNode focuses it.
						folderList.FocusedNode.HasChildren = true;
						folderList.FocusedNode.Expanded = false;
						folderList.FocusedNode.Expanded = true;

						SelectNode(folder, folderList.FocusedNode.Nodes);
					}
					else
					{
						MessageBox.Show(
							info.Message,
							Util.GetString(typeof(SelectFolderDialog), "New Project Failed"));
					}
				}
			}
		}

		/// <summary>
		/// Make a name that doesn't conflict with any nearby strings.
		/// </summary>
		/// <returns>A string suitable for a new project name, based on the current
		/// context.</returns>
		private string SuggestNewFolderName(string current)
		{
			// This localized default is returned when context is null or empty or every candidate
			// already appears in current.
			string result = Util.GetString(typeof(SelectFolderDialog), "NewProject");

			if (context != null)
			{
				if (current != null && !String.IsNullOrEmpty(context))
				{
					// Candidates are '|'-separated; invalid path and file name characters in each
					// become '_'.
					string[] strings = context.Split(new char[] { '|' });
					foreach (string str in strings)
					{
						StringBuilder name = new StringBuilder(str);
						foreach (char c in Path.GetInvalidPathChars())
						{
							name.Replace(c, '_');
						}
						foreach (char c in Path.GetInvalidFileNameChars())
						{
							name.Replace(c, '_');
						}
						// Joining "0" and "1" exposes the provider's separator when the result is
						// three characters, e.g. "0/1" gives '/', which is replaced too.
						string sep = provider.CombineFolderPaths("0", "1", providerSettings);
						if (sep.Length == 3)
						{
							name.Replace(sep[1], '_');
						}
						// The first candidate not found as a substring of current wins: with
						// context "Alpha|Beta" and current "$/Alpha", "Beta" is returned.
						if (!current.Contains(name.ToString()))
						{
							result = name.ToString();
							break;
						}
					}
				}
			}
			return result;
		}

		#endregion
	}
}
