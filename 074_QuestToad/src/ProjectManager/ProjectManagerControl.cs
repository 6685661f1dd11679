/*
 * Shows the projects held by ProjectContents as a DevExpress tree in a tool window and lets the
 * user add, rename, move, copy, delete and open their items. PopulateItems walks ProjectItem
 * children and AddItem appends one node per item, with the item in the node's Tag and an image
 * chosen from the item's TRL scheme and any open connection. Every change goes through ITrlProject
 * (AddTrl, MoveItem, RemoveItem, RenameItem, CopyFrom), after which the affected folder node is
 * rebuilt with PopulateItems. treeList_FocusedNodeChanged first hides and disables every named
 * button and sub-menu, then shows only the ones that fit the focused item, so it is re-run after
 * connection events, project switches and right clicks. ProjectContents is written to
 * ProjectManagerSettings.CurrentPMFile when the parent form closes, when the project file changes,
 * on manual refresh and after each static Add entry point.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.ViewInfo;
using Quest.Toad.ActionManagement;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.ImportExport;
using Quest.Toad.ObjectDetails;
using Quest.Toad.Processing;
using Quest.Toad.QueryBuilder;
using Quest.Toad.SQLRecall;
using Quest.Toad.Trl;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using Quest.Toad.Diagramming;
using Quest.Toad.VersionControl;
using Quest.Toad.VirtualViews;
using Quest.Toad.VirtualViews.ToadView;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Xml;
using Quest.Toad.TreeList;
using Quest.Toad.Gui;
using Quest.Toad.Printing;
using Quest.Toad.Grouping;
using Quest.Toad.WebBrowser;
using Quest.Toad.ObjectSearch;
using Quest.Toad.Analyst;
using Quest.Toad.ConnectionManager;


namespace Quest.Toad.ProjectManager
{
  /// <summary>
  /// Tool window that shows and edits the items of the projects.
  /// </summary>
  public sealed class ProjectManagerControl
      : ToolWinControl, IConnectionEventSink, IEditControl, IEditControlOpen, IActionExtensible, IUIInvocationPoint, IConnectionHierarchyEventSink
  {
    /// <summary>
    /// The action framework knows this control by the fixed module name "ProjectManager".
    /// </summary>
    string IActionExtensible.ModuleName
    {
      get { return "ProjectManager"; }
    }

    object IActionExtensible.Instance
    {
      get { return this; }
    }

    /// <summary>
    /// Only the invocation point named "Standard" is served, by this control itself. Any other name
    /// gets null, so actions aimed at other points are not rendered here.
    /// </summary>
    IUIInvocationPoint IActionExtensible.GetUIInvocationPoint(string ipName)
    {
      if (ipName == "Standard")
        return this;
      return null;
    }

    /// <summary>
    /// No connection of its own is offered to rendered actions.
    /// </summary>
    IActionConnection IUIInvocationPoint.GetConnection()
    {
      return null;
    }

    /// <summary>
    /// Only action locations whose Parent is "Project" are merged, and they go into the tree's
    /// context menu. The merge order comes from the location's section and order, so external
    /// actions fall between the existing links. Every other location gets null and a merge order of
    /// 0.
    /// </summary>
    BarLinksHolder IUIInvocationPoint.GetPopupMenu(ActionLocation location, out int mergeOrder)
    {
      if (location.Parent == "Project")
      {
        mergeOrder = ActionsRenderer.FindMergeOrder(popupMenu.ItemLinks, location.Section, location.Order);
        return popupMenu;
      }
      mergeOrder = 0;
      return null;
    }

    /// <summary>
    /// Locations are passed through unchanged.
    /// </summary>
    ActionLocation IUIInvocationPoint.TransformLocation(bool toolbar, string ipName, ActionLocation location)
    {
      return location;
    }

    /// <summary>
    /// This control offers no toolbar to external actions, so every request gets null and a merge
    /// order of 0.
    /// </summary>
    Bar IUIInvocationPoint.GetToolbar(ActionLocation location, out int mergeOrder)
    {
      mergeOrder = 0;
      return null;
    }

    /// <summary>
    /// Drop-down list of recently used project files, attached to the openProjectFile split button.
    /// It is kept apart from popupMenu, which is the tree's context menu.
    /// </summary>
    PopupMenu menu;
    /// <summary>
    /// Static, so every instance shares it. SetProject, selectProject_ItemClick and
    /// newProjectItem_ItemClick set it, and the static GetProjectFileList reads it to know which
    /// project to scan.
    /// </summary>
    private static ProjectItem currentProject;

    /// <summary>
    /// Actions rendered into objectSubItem for the focused TRL. The focus handler removes them and
    /// renders new ones on each focus change, so entries from earlier nodes do not pile up.
    /// </summary>
    private Trl.TrlActions renderedActions;

    /// <summary>
    /// The result is always a one-element array. The element stays null when no node has focus, and
    /// otherwise holds the Trl of the focused node's ProjectItem.
    /// </summary>
    ITrl[] IUIInvocationPoint.GetDataTrls()
    {
      ITrl[] trls = new ITrl[1];
      if (treeList.FocusedNode != null)
      {
        ProjectItem item;
        item = treeList.FocusedNode.Tag as ProjectItem;
        trls[0] = item.Trl;
      }
      return trls;
    }

    /// <summary>
    /// When non-null, AddItem removes this node from the tree's root level and clears the field
    /// before it appends another root-level item.
    /// </summary>
    TreeListNode historyNode;

    /// <summary>
    /// Reports how many tree nodes are selected, so actions can tell single from multiple
    /// selection.
    /// </summary>
    int IUIInvocationPoint.GetSelCount()
    {
      return treeList.Selection.Count;
    }

    /// <summary>
    /// Raises the create control event. Saves the project file when the parent form closes.
    /// </summary>
    protected override void OnCreateControl()
    {
      // The FormClosing subscription depends on ParentForm already being set, which is why it is
      // made here and not in the constructor. ParentForm_FormClosing then saves the project file.
      base.OnCreateControl();

      base.ParentForm.FormClosing += new System.Windows.Forms.FormClosingEventHandler(ParentForm_FormClosing);
    }

    // Keep track of the root items in the ProjectManager
    List<ProjectItem> rootItems = new List<ProjectItem>();
    /// <summary>
    /// Set to false while the in-place rename editor is open, so IEditControl.CanDelete reports
    /// false during a rename. treeList_HiddenEditor sets it back to true.
    /// </summary>
    private bool canDelete = true;
    private IContainer components;
    private DevExpress.XtraBars.BarManager barManager;
    private Bar bar;
    private BarSubItem selectProject;
    private BarDockControl barDockControlTop;
    private BarDockControl barDockControlBottom;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlRight;
    /// <summary>
    /// The single-column tree of the window. Each node's Tag normally holds a ProjectItem, and the
    /// column shows its label (or, for connection items, the connection description).
    /// </summary>
    private ToadTreeList treeList;
    private DevExpress.XtraTreeList.Columns.TreeListColumn projectColumn;
    private PopupMenu popupMenu;
    private BarButtonItem newFolderItem;
    private BarButtonItem newDirectoryItem;
    private BarButtonItem newFileItem;
    private BarButtonItem newUrlItem;
    private BarButtonItem renameItem;
    private RepositoryItemTextEdit repositoryItemEdit;
    private BarButtonItem browseItem;
    private BarSubItem expandItem;
    private BarButtonItem expandAllItem;
    private BarButtonItem expandCurrentItem;
    private BarSubItem collapseItem;
    private BarButtonItem collapseAllItem;
    private BarButtonItem collapseCurrentItem;
    private RepositoryItemComboBox repositoryItemComboBox1;
    private RepositoryItemComboBox repositoryItemComboBox2;
    private BarButtonItem newToDoItem;
    private BarSubItem sendToMenu;
    private BarButtonItem newProjectButton;
    private BarSubItem newItemMenu;
    private BarButtonItem remove;
    private BarButtonItem openItem;
    private BarButtonItem executeItem;
    private BarSubItem objectSubItem;
    private BarButtonItem newToDoList;
    private BarButtonItem newFTPItem;
    private BarButtonItem namedSQLItem;
    private BarButtonItem newDBItem;
    private BarButtonItem newObjectItem;
    private BarButtonItem openProjectFile;
    private BarButtonItem saveProjectFile;
    private BarButtonItem sendERtoQueryBuilder;
    private BarButtonItem newDirectoryItems;
    private BarButtonItem databaseConnectItem;
    private BarButtonItem databaseDisconnectItem;
    private BarButtonItem databaseReconnectItem;
    private BarButtonItem globalBindVariables;
    private BarButtonItem folderSortItem;

    /// <summary>
    /// The order matters: designer setup first, then the recent-files drop-down, then the
    /// notification subscription, and only at run time the tree, menus and initial project.
    /// </summary>
    public ProjectManagerControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      // Set images programmatically
      newDirectoryItem.ImageIndex = CompositeImageManager.CompositeImageIndex(372, 36);
      // Both toolbar images are composites built from two base images.
      newFolderItem.ImageIndex = CompositeImageManager.CompositeImageIndex(62, 164);


      // Create a popup-menu with bar manager populated with drop-down project/project file items (to avoid "Popup control cannot be nested in itself").
      menu = new PopupMenu();
      // openProjectFile acts as a split button. Its main click opens the file dialog through the
      // handler wired in InitializeComponent, and its arrow shows the recent-files menu.
      openProjectFile.ButtonStyle = BarButtonStyle.DropDown;
      openProjectFile.ActAsDropDown = false;
      openProjectFile.DropDownControl = menu;
      // Each click also rebuilds the recent-files list, so entries for deleted files are dropped
      // before the list is shown again.
      openProjectFile.ItemClick += new ItemClickEventHandler(menu_GetItemData);

      // Add ourselves to the Notification subscriber list.
      NotificationManager.AddSubscriber(this);

      // The design-mode guard keeps settings, ProjectContents and the action renderer from being
      // touched while the designer hosts the control.
      if (!Global.InDesignMode)
      {
        newProjectButton.ImageIndex = CompositeImageManager.CompositeImageIndex(62, 32);

        // Initialize the tree from initialized ProjectContents class
        PopulateItems(ProjectContents.RootItem);
        // The bar manager finishes initializing before the context menu is bound to the tree and
        // before external actions are merged into it.
        barManager.ForceInitialize();
        barManager.SetPopupContextMenu(treeList, popupMenu);

        // Render actions.
        ActionsRenderer.RenderExternalActions(this);

		// On OS versions below 5.1 (major below 5, or exactly 5.0) the Send To menu is hidden. The
		// focus handler repeats the same test later.
		if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0 || Environment.OSVersion.Version.Major < 5)
		{
          sendToMenu.Visibility = BarItemVisibility.Never;
		}

        // After populating the drop-down list and existing projects, select "just-opened" ProjectManager project for display.
        SetProject(ProjectManagerSettings.Instance.LastProject);
        // Only repaints the tree. Nothing is reloaded from disk here.
        DoRefresh();
      }
    }

    ///<summary>
    ///Returns the files of the current project that have one of the given extensions
    ///(all files if no extension is given).
    ///</summary>		
    public static string[] GetProjectFileList(params string[] extensions)
    {
      // Returns an empty array when no project has been selected yet. Otherwise it returns every
      // existing file under the current project that matches one of the extensions.
      List<string> files = new List<string>();

      if (currentProject != null)
      {
        files.AddRange(getFiles(currentProject, extensions));
      }
      return files.ToArray();
    }
    ///<summary>
    ///Returns the files below the given project item that have one of the given extensions
    ///(all files if no extension is given).
    ///</summary>		
    public static string[] GetProjectFileList(ProjectItem item, params string[] extensions)
    {
      // Same as the overload above, but starts from any given item rather than the current
      // project.
      List<string> files = new List<string>();

      files.AddRange(getFiles(item, extensions));

      return files.ToArray();
    }


    /// <summary>
    /// Collects existing files below a project item, filtered by extension.
    /// </summary>		
    private static IEnumerable<string> getFiles(ProjectItem item, string[] extensions)
    {
      // Recursive. The item itself counts only when its TRL scheme is "file" and File.Exists
      // holds, so directories are not listed. Extensions are compared case-insensitively against
      // Path.GetExtension, which includes the leading dot: ".SQL" matches "a.sql", but "SQL" does
      // not. With no extensions, every existing file is returned.
      var ret = new List<string>();
      if (TrlParser.GetScheme(item.TrlPath) == "file")
      {
        string path = TrlParser.GetPath(item.TrlPath);

        if (File.Exists(path))
        {
          if (extensions.Length == 0)
          {
            ret.Add(path);
          }
          else
          {
            string ext = Path.GetExtension(path);
            foreach (string extension in extensions)
            {
              if (string.Compare(extension, ext, true) == 0)
              {
                ret.Add(path);
                break;
              }
            }
          }

        }
      }
      // Children are searched whatever this item's scheme is, so files inside project folders and
      // to-do lists are found.
      foreach (ProjectItem child in item.ChildItems)
        ret.AddRange(getFiles(child, extensions));
      return ret.ToArray();
    }
    /// <summary>
    /// Populate the ProjectManager tree with datasources
    /// </summary>
    /// <param name="rootItem">The initialized root ProjectItem</param>
    public void PopulateItems(ProjectItem rootItem)
    {
      // Every call appends the root to rootItems. Reload paths remove the previous root first so
      // that FindParentTrl does not search stale roots.
      rootItems.Add(rootItem);
      // The projects drop-down is built first, then each project becomes a root-level node (null
      // parent), then the recent-files list is rebuilt.
      PopulateProjectsDropDown(rootItem);
      PopulateItems(rootItem, null);
      PopulateProjectFilesDropDown();
    }

    /// <summary>
    /// Populate the Project Files drop-down button list with Project Manager project files
    /// from <see cref="ProjectManagerSettings.RecentProjectFiles"/>.
    /// </summary>
    private void PopulateProjectFilesDropDown()
    {
      // Reset drop-down project files list - until we find a method to remove one-by-one dynamically created item
      while (menu.ItemLinks.Count > 0)
        menu.ItemLinks[0].Item.Dispose();

      // Check if files in RecentProjectFiles still exists, and remove missing
      for (int i = ProjectManagerSettings.Instance.RecentProjectFiles.Count - 1; i > -1; i--)
      {
        if (!File.Exists(ProjectManagerSettings.Instance.RecentProjectFiles[i].ToString()))
        {
          ProjectManagerSettings.Instance.RecentProjectFiles.Remove(ProjectManagerSettings.Instance.RecentProjectFiles[i]);
        }
      }
      // Captions carry a numbered mnemonic. For example, the first entry "C:\p\work.tpf" becomes
      // "&1 work.tpf", or "&1 work.tpf (Default)" when it equals DefaultPMFile.
      for (int i = 0; i < ProjectManagerSettings.Instance.RecentProjectFiles.Count; i++)
      {
        string projectFile = string.Format("&{0} {1}", i + 1, Path.GetFileName(ProjectManagerSettings.Instance.RecentProjectFiles[i].ToString()));

        if (ProjectManagerSettings.Instance.RecentProjectFiles[i].ToString() == ProjectManagerSettings.Instance.DefaultPMFile)
        {
          string filename = Path.GetFileName(ProjectManagerSettings.Instance.RecentProjectFiles[i].ToString());
          projectFile = string.Format("&{0} {1}", i + 1, filename + " (Default)");
        }

        BarButtonItem projectFileItem = new BarButtonItem(barManager, projectFile);
        projectFileItem.Visibility = BarItemVisibility.OnlyInRuntime;
        // The Tag keeps the full path, which recentProjectFile_ItemClick casts back to a string.
        // The Hint shows the same path.
        projectFileItem.Tag = ProjectManagerSettings.Instance.RecentProjectFiles[i];
        projectFileItem.Hint = ProjectManagerSettings.Instance.RecentProjectFiles[i].ToString();
        projectFileItem.ItemClick += new ItemClickEventHandler(recentProjectFile_ItemClick);
        menu.ItemLinks.Add(projectFileItem);

      }
    }
    /// <summary>
    /// Populate "Projects" dropdown from a <c>ProjectItem</c>s child items.
    /// </summary>
    /// <param name="parentItem">The parent item to find child items from</param>
    private void PopulateProjectsDropDown(ProjectItem parentItem)
    {
      // The drop-down is cleared and rebuilt only when the parent has a child list. With a null
      // list the existing entries stay.
      var childItems = parentItem.ChildItems;
      if (childItems != null)
      {
        while (selectProject.ItemLinks.Count > 0)
          selectProject.ItemLinks[0].Item.Dispose();
        // For each child in the child-items list, add a new <code>projectItem</code> to the drop-down. 
        foreach (var childItem in childItems)
        {
          // Each entry's Tag is the project's ProjectItem, which selectProject_ItemClick reads
          // back to set currentProject.
          var projectItem = new BarButtonItem {Caption = childItem.Label, ImageIndex = 32, Tag = childItem};
          projectItem.ItemClick += selectProject_ItemClick;
          selectProject.AddItem(projectItem);
        }
        // With a single project, show its name as the caption.
        if (selectProject.ItemLinks.Count == 1)
          selectProject.Caption = selectProject.ItemLinks[0].Caption;
      }
    }

    /// <summary>
    /// Populate the tree with datasources
    /// </summary>
    /// <param name="parentItem">The parent ProjectItem to populate from</param>
    /// <param name="parentNode">The parent node to populate</param>
    private void PopulateItems(ProjectItem parentItem, TreeListNode parentNode)
    {
      // Remove existing child nodes if any
      if (parentNode != null)
        parentNode.Nodes.Clear();
      
      // With a null parentNode, the children become root-level nodes and existing root nodes are
      // not removed here. Callers such as SetProject clear the tree first.
      var childItems = parentItem.ChildItems;
      if (childItems != null)
      {        
        // For each child, add a node id to the <code>parentNode</code>
        foreach (ProjectItem child in childItems)
          AddItem(child, parentNode);
      }
      // If nothing has focus, or the focused node has been detached (its TreeList is null after
      // the Clear above), focus moves to the first root node. That fires the focus event, which
      // recomputes menu state.
      if (treeList.FocusedNode == null || treeList.FocusedNode.TreeList == null)      
      {
        treeList.SetFocusedNode(treeList.Nodes.FirstNode);  // causes treeList_FocusedNodeChanged event to fire
      }
    }

    /// <summary>
    /// Add new node to <c>ProjectManager</c>s tree presentation.
    /// </summary>
    /// <param name="item">The new <c>ProjectItem</c> to attach and display</param>
    /// <param name="parentNode"><c>ProjectItem</c>s parent node</param>
    private void AddItem(ProjectItem item, TreeListNode parentNode)
    {      
      // BeginUnboundLoad and EndUnboundLoad are paired through try/finally. Recursive calls for
      // nested folders open and close their own pairs inside the outer one.
      try
      {
        treeList.BeginUnboundLoad();

        // There are three cases. A non-connection item whose scheme handler is loaded and needs no
        // connection gets a local node, a file check and recursion for folders. Any other
        // non-connection item gets a node with a default or connection-based image. A connection
        // item gets its connection description as caption and a connection image.
        if (item.ConnectNode == null)
        {                    
          string scheme = TrlParser.GetScheme(item.TrlPath);

          // The handler is looked up only when its scheme is loaded. An unregistered scheme yields
          // null and goes to the connection-style branch below.
          TrlScheme handler = 
            (TrlScheme.SchemeLoaded(scheme) ? TrlScheme.SchemeHandler(scheme) : null);

          // The history node is removed before a root-level item is added, and only then.
          if (parentNode == null && historyNode != null)
          {
            treeList.Nodes.Remove(historyNode);
            historyNode = null;
          }

          if (handler != null && !handler.NeedConnection)
          {
            ITrl trl = item.Trl is ProjectTrl ? (item.Trl as ProjectTrl) : item.Trl;
            TreeListNode node = treeList.AppendNode(new object[] { item.Label }, parentNode);            
            node.Tag = item;

            // Images come from the TRL only when it implements ITrlImages. Otherwise the node
            // keeps its default image.
            ITrlImages trlImage = (ITrlImages)(trl as ITrlImages);
            if (trlImage != null)
            { 
              node.ImageIndex = node.SelectImageIndex = trlImage.ImageIndex;
            }
            
            // Validate existence of file or folder if Trl scheme of type "file"
            if (TrlParser.GetScheme(item.TrlPath) == "file")
            {
              string nodePath = TrlParser.GetPath(item.TrlPath);
              if (File.Exists(nodePath))
              {
                item.IsPathValid = true;
              }
              else if (Directory.Exists(nodePath))
              {
                item.IsPathValid = true; 
              }
              else
                item.IsPathValid = false;
            }

            // PopulateItems if folder/directory
            ProjectTrl projectTrl = trl as ProjectTrl;
            // Project folders recurse through PopulateItems, which clears and rebuilds this node's
            // children. Nested folders are built depth-first this way.
            if (projectTrl != null)
            {
              PopulateItems(item, node);              
            }
          }
          else
          {            
            TreeListNode node = treeList.AppendNode(new object[] { item.Label }, parentNode);

            Connection conn = TrlScheme.ResolveOpenConnection(item.TrlPath);
            // A fixed default image index is set first and replaced only when a better one is
            // known.
            node.ImageIndex = node.SelectImageIndex = 50;
                
            // With an open connection, the TRL's own image is used. Without one, the item's stored
            // image is used, but only if it is within the global image list, so an out-of-range
            // index does not reach the tree.
            if (conn != null)
            {              
              ITrlImages trlImage = (ITrlImages)(item.Trl as ITrlImages);
              if (trlImage != null)
              {
                node.ImageIndex = node.SelectImageIndex = trlImage.ImageIndex;
              }
            }
            else if (item.ImageIndex < Global.ImageList.Images.Count)
            {
              node.ImageIndex = node.SelectImageIndex = item.ImageIndex;
            }            
            node.Tag = item;
          }
        }
        else
        {     
          // Connection items are captioned with the long connection description rather than
          // item.Label.
          TreeListNode node = 
            treeList.AppendNode(new object[] { item.ConnectNode.ConnectOptions.DescriptionLong }, parentNode);
          node.Tag = item;
          Connection conn = 
              TrlScheme.ResolveOpenConnection(item.TrlPath);
          // If the connection is open, NodeImage picks the current, connected or disconnected
          // image. Otherwise the provider's own image is shown.
          if (conn != null)
            NodeImage(node, conn);
          else
            node.SelectImageIndex = node.ImageIndex = Db.Provider.Instance(item.ConnectNode.ConnectOptions.ProviderType).ImageIndex;
        }
      }
      finally
      {
        // Runs even if building a node throws, so the tree does not stay in unbound-load mode.
        treeList.EndUnboundLoad();
      }
    }

    /// <summary>
    /// Called when focus is lost from an edit cell
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e">Sends in node with new display value from edit column</param>
    private void treeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      // Commits an in-place rename from the editor that renameItem_ItemClick opened.
      ProjectItem projectItem = e.Node.Tag as ProjectItem;
      if (projectItem != null)
      {
        // Conditionally set new display value - not whitespace or null-reference
        if (!string.IsNullOrEmpty((string)e.Value) && ((string)e.Value).Trim().Length > 0)
        {
          // FindParentTrl throws BaseException when no root owns the node.
          ITrlProject parentTrl = FindParentTrl(e.Node);
          string newLabel = (string)e.Value;

          try
          {
            parentTrl.RenameItem(projectItem, newLabel);

            // Applies only when a project-scheme item at the top level (the focused node has no
            // parent) was renamed. In that case the drop-down, caption, stored label and
            // LastProject all follow the new name.
            if (TrlParser.GetScheme(projectItem.TrlPath) == "project" & treeList.FocusedNode.ParentNode == null)
            {
              PopulateProjectsDropDown(ProjectContents.RootItem);
              selectProject.Caption = newLabel;
              projectItem.Label = newLabel;
              ProjectManagerSettings.Instance.LastProject = newLabel;

              // DoManualRefresh saves and reloads the file, then SetProject uses the just-updated
              // LastProject, so the renamed project is shown again.
              DoManualRefresh();
            }
          }
          catch
          {
            // If the rename fails, the cell is reset to the stored label before the exception is
            // rethrown to the caller.
            e.Node[e.Column] = projectItem.Label;
            throw;
          }

        }
        else
        {
          // White-space unacceptable - replace with original label
          e.Node[e.Column] = projectItem.Label;
        }
      }
    }

    /// <summary>
    /// Find a parent node with a ProjectTrl
    /// </summary>
    /// <param name="node">The node to search from</param>
    /// <returns></returns>
    private ITrlProject FindParentTrl(TreeListNode node)
    {
      // For a child node, the parent node's TRL must implement ITrlProject, or the cast throws.
      // Top-level nodes are resolved below by searching the children of each tracked root.
      if (node.ParentNode != null)
        return (ITrlProject)((ProjectItem)node.ParentNode.Tag).Trl;

      // Make sure this item is really a toplevel item.
      ProjectItem projectItem = (ProjectItem)node.Tag;
      foreach (ProjectItem root in rootItems)
      {
        foreach (ProjectItem child in root.ChildItems)
        {
          // Matching uses Equals, so the same project under a rebuilt root is still found.
          if (child.Equals(projectItem))
            return (ITrlProject)root.Trl;
        }
      }

      // Reached when a top-level node belongs to none of the roots in rootItems, for example after
      // its root was removed.
      throw new BaseException("Couldn't find root project item");
    }

    private void OpenTrls(TreeListNodes nodes)
    {
      // Runs after a connection opens. For each item whose scheme needs a connection, it
      // re-creates the TRL when the current one has no live connection, then refreshes the node
      // images. It recurses through the whole tree.
      foreach (TreeListNode node in nodes)
      {
        ProjectItem item = node.Tag as ProjectItem;
        if (item != null)
        {
          // Open Trl (resolve it) if specified by scheme
          if (TrlScheme.SchemeHandler(TrlParser.GetScheme(item.TrlPath)).NeedConnection)
          {
            Connection conn = TrlScheme.ResolveOpenConnection(item.TrlPath);
            if (conn != null)
            {
              // An item whose TRL is already connected keeps that TRL. Only disconnected or
              // connection-less items are rebuilt against the resolved connection.
              if (item.Trl.Connection == null || !item.Trl.Connection.Connected)
              {
                item.Trl = TrlScheme.CreateTrl(item.TrlPath, conn);
              }

              ITrlImages trlImages = item.Trl as ITrlImages;
              if (trlImages != null)
              {
                node.ImageIndex = trlImages.ImageIndex;
                node.SelectImageIndex = trlImages.SelectedImageIndex;
              }
            }
          }
        }

        // Do this recursively
        if (node.HasChildren)
        {
          OpenTrls(node.Nodes);
        }
      }
    }

    /// <summary>
    /// Runs after a connection closes. Every item whose resolved TRL used that exact connection
    /// (compared by reference) is unresolved, all the way down the tree.
    /// </summary>
    private void CloseTrls(TreeListNodes nodes, IConnection connection)
    {
      foreach (TreeListNode node in nodes)
      {
        ProjectItem item = node.Tag as ProjectItem;
        if (item != null && item.ResolvedTrl != null && item.ResolvedTrl.Connection == connection)
        {
          item.UnresolveTrl();
        }

        // Do this recursively
        if (node.HasChildren)
        {
          CloseTrls(node.Nodes, connection);
        }
      }
    }

    /// <summary>
    /// The tree's built-in node drag is cancelled. DoDragDrop below starts a drag with the
    /// application's own data formats instead.
    /// </summary>
    private void treeList_BeforeDragNode(object sender, BeforeDragNodeEventArgs e)
    {
      e.CanDrag = false;

      // This got a little involved. We're catching the case where you may select some items
      // then grab something that's not selected.
      TrlCollection trlCollection = new TrlCollection();

      // Both the focused node and the grabbed node are added to the selection, so grabbing an
      // unselected node still drags it along with what was selected.
      if (!treeList.Selection.Contains(treeList.FocusedNode))
        treeList.Selection.Add(treeList.FocusedNode);
      if (!treeList.Selection.Contains(e.Node))
        treeList.Selection.Add(e.Node);

      foreach (TreeListNode node in new IterIsolate(treeList.Selection))
      {
        ProjectItem item = node.Tag as ProjectItem;
        // Non-connection items are gathered into one TRL collection. Project folders are added
        // through their ProjectTrl.
        if (item != null && item.ConnectNode == null)
        {
          // Ignore cases where the TRL could be a listing node.
          ProjectTrl folderTrl = item.Trl as ProjectTrl;
          if (folderTrl != null)
            trlCollection.Add(folderTrl);
          else
            trlCollection.Add(item.Trl);
        }
        else
        {
          DataObject copyData = new DataObject("x-application/toad-connection-item", trlCollection);
          copyData.SetData("x-application/toad-project-item", e.Node);

          DoDragDrop(copyData, DragDropEffects.All);
        }
      }

      // Once the loop is done, all gathered TRLs are dragged together, with the grabbed node and
      // the list of their locations attached.
      if (trlCollection.Count > 0)
      {
        DataObject copyData = new DataObject("x-application/toad-trl-list", trlCollection);
        copyData.SetData("x-application/toad-project-item", e.Node);
        copyData.SetData("x-application/toad-trl-location", false, trlCollection.GetListLocation());
        DoDragDrop(copyData, DragDropEffects.All);
      }
    }

    private void treeList_DragOver(object sender, DragEventArgs e)
    {
      // Drag coordinates arrive in screen space and are converted to tree client coordinates
      // before the hit test. Over empty space the effect is not changed.
      TreeListHitInfo hitInfo = treeList.CalcHitInfo(treeList.PointToClient(new Point(e.X, e.Y)));
      if (hitInfo.Node != null)
      {
        e.Effect = FindDragEffect(hitInfo.Node, e);
      }
    }

    private DragDropEffects FindDragEffect(TreeListNode dropNode, DragEventArgs e)
    {
      try
      {
        // In Windows Forms drag events, KeyState bit 8 is the Ctrl key. Holding it asks for a copy
        // instead of a move.
        bool copy = (e.KeyState & 8) == 8;
        TreeListNode sourceProject = e.Data.GetData("x-application/toad-project-item") as TreeListNode;
        // A drag that started in this same tree uses the node-based rules. Dropped files or a TRL
        // list from elsewhere always get Copy.
        if (sourceProject != null && sourceProject.TreeList == treeList)
        {
          return FindDragEffect(dropNode, sourceProject, copy);
        }
        if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent("x-application/toad-trl-list"))
        {
          return DragDropEffects.Copy;
        }
      }
      catch (Exception ex)
      {
        // Any error while reading the drag data is reported and the drop is refused.
        NotificationManager.Exception(this, ex);
      }
      return DragDropEffects.None;
    }

    private DragDropEffects FindDragEffect(TreeListNode dropNode, TreeListNode sourceNode, bool copy)
    {
      // Nodes without a Tag cannot be dropped anywhere.
      object sourceTag = sourceNode.Tag;
      if (sourceTag == null)
        return DragDropEffects.None;

      bool onlineOnly = HasOnlineOnlyItem(sourceNode);

      // A folder or project cannot be dropped onto a plain item. For example, dragging folder
      // "Scripts" onto file "a.sql" gives None.
      if (sourceTag is ProjectItem && dropNode.Tag is ProjectItem)
      {
        ProjectItem sourceProject = (ProjectItem)sourceTag;
        ProjectItem dropProject = (ProjectItem)dropNode.Tag;

        bool sourceFolder = (sourceProject.ProjectItemType == ProjectItemType.Folder || sourceProject.ProjectItemType == ProjectItemType.Project);
        bool dropFolder = (dropProject.ProjectItemType == ProjectItemType.Folder || dropProject.ProjectItemType == ProjectItemType.Project);
        if (sourceFolder && !dropFolder)
          return DragDropEffects.None;        
      }

      // Dropping a node onto itself, or onto the parent it already sits in, is refused as a no-op.
      if (sourceNode.ParentNode != dropNode && sourceNode != dropNode)
      {
        if (!(dropNode.Tag is ProjectItem))
          return DragDropEffects.None;

        // A copy is allowed only when no node in the dragged subtree carries change history.
        if (copy)
        {
          if (onlineOnly)
            return DragDropEffects.Copy;
        }
        else
        {
          // A move into one of the node's own descendants is refused. For example, moving folder A
          // onto A/B finds A among B's ancestors and returns None.
          for (TreeListNode node = dropNode.ParentNode; node != null; node = node.ParentNode)
          {
            if (sourceNode == node)
              return DragDropEffects.None;
          }
          // A revision record is copied rather than moved. Other items are moved, again only when
          // the subtree carries no change history.
          if (onlineOnly)
          {
            if (sourceNode.Tag is RevisionRecord)
              return DragDropEffects.Copy;
            return DragDropEffects.Move;
          }
        }
      }
      return DragDropEffects.None;
    }

    private bool HasOnlineOnlyItem(TreeListNode node)
    {
      // Returns false as soon as this node or any descendant has a TRL (resolved project item or
      // revision record) that implements ITrlChangeHistory. Nodes without such a TRL, including
      // unresolved ones and leaves, count as true.
      ProjectItem item = node.Tag as ProjectItem;
      if (item != null && item.ResolvedTrl != null)
      {
        ITrlChangeHistory history = item.ResolvedTrl as ITrlChangeHistory;
        if (history != null)
          return false;
      }
      else
      {
        RevisionRecord record = node.Tag as RevisionRecord;
        if (record != null)
        {
          ITrlChangeHistory history = record.Trl as ITrlChangeHistory;
          if (history != null)
            return false;
        }
      }

      // A single child with change history makes the whole subtree false, which turns both copy
      // and move into None.
      foreach (TreeListNode childNode in node.Nodes)
      {
        if (!HasOnlineOnlyItem(childNode))
          return false;
      }

      return true;
    }

    private void treeList_DragDrop(object sender, DragEventArgs e)
    {
      try
      {
        // The drop point is hit-tested like in DragOver. Drops outside a ProjectItem node, or with
        // effect None, do nothing.
        TreeListHitInfo hitInfo = treeList.CalcHitInfo(treeList.PointToClient(new Point(e.X, e.Y)));
        if (hitInfo.Node != null)
        {
          if (hitInfo.Node.Tag is ProjectItem)
          {
            DragDropEffects effect = FindDragEffect(hitInfo.Node, e);
            if (effect != DragDropEffects.None)
            {
              // With several nodes selected, each one is copied or moved onto the target using the
              // effect worked out for the dragged node. The project is rebuilt once at the end.
              if (treeList.Selection.Count > 1)
              {
                // Reduce target project to one associated with the drag destination.
                TreeListNode projectNode = FindProjectNode(hitInfo.Node);

                // Get selected items from <code>treeList</code>.
                TreeListMultiSelection selection = treeList.Selection;
                int count = selection.Count;
                // The selection is copied into an array first, so nodes removed by moves do not
                // change what the loop visits.
                TreeListNode[] sourceNodes = new TreeListNode[count];
                for (int i = 0; i < count; i++)
                  sourceNodes[i] = selection[i];

                // Copy/move items
                for (int i = 0; i < count; i++)
                  CopyNode(hitInfo.Node, sourceNodes[i], effect, false);
                PopulateItems((ProjectItem)projectNode.Tag, projectNode);
              }
              else
              {
                // A single node from this tree goes through CopyNode, which also rebuilds the
                // target project.
                TreeListNode sourceProject = e.Data.GetData("x-application/toad-project-item") as TreeListNode;
                if (sourceProject != null && sourceProject.TreeList == treeList)
                {
                  CopyNode(hitInfo.Node, sourceProject, effect, true);
                }
                else
                {
                  TreeListNode projectNode = FindProjectNode(hitInfo.Node);
                  ITrlProject parentTrl = (ITrlProject)((ProjectItem)projectNode.Tag).Trl;
                  Array fileData = e.Data.GetData(DataFormats.FileDrop, false) as Array;
                  ProjectItem sourceItem = (ProjectItem)hitInfo.Node.Tag;
                  if (fileData != null)
                  {
                    foreach (string fileName in fileData)
                    {
                      ITrl itemData = TrlScheme.CreateTrl("file:///" + fileName);
                      itemData.Description = Path.GetFileName(fileName);
                      ProjectItem newItem = parentTrl.AddTrl(itemData);
                      if (hitInfo.Node != projectNode)
                      {
                        parentTrl.MoveItem(newItem, sourceItem);
                        sourceItem = newItem;
                      }
                    }
                    PopulateItems((ProjectItem)projectNode.Tag, projectNode);
                  }
                  else
                  {
                    // Dragged from Report Manager.
                    ITrlList trls = e.Data.GetData("x-application/toad-trl-list") as ITrlList;
                    if (trls != null)
                    {
                      foreach (ITrl trl in trls.GetTrls())
                      {
                        ProjectItem newItem = parentTrl.AddTrl(trl);
                        if (hitInfo.Node != projectNode)
                        {
                          parentTrl.MoveItem(newItem, sourceItem);
                          sourceItem = newItem;
                        }
                      }
                      PopulateItems((ProjectItem)projectNode.Tag, projectNode);
                    }
                  }
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        NotificationManager.Exception(this, ex);
      }

      // Even if FindDragEffect went wrong, we must end the dragging operation.
      e.Effect = DragDropEffects.None;
    }

    private void CopyNode(TreeListNode targetNode, TreeListNode sourceNode, DragDropEffects effect, bool refreshTree)
    {
      // The source is copied into the project folder that contains the target first, and removed
      // from its old place only afterwards. That way a Move never loses the item if the copy
      // fails.
      ProjectItem sourceProject = sourceNode.Tag as ProjectItem;
      if (targetNode.Tag is ProjectItem && sourceProject != null)
      {
        TreeListNode projectNode = FindProjectNode(targetNode);
        ITrlProject parentTrl = (ITrlProject)((ProjectItem)projectNode.Tag).Trl;
        ProjectItem projectItem = parentTrl.CopyFrom(sourceProject);
        // The copy lands in the project folder. It is moved under the target only when the target
        // is a different node.
        if (targetNode != projectNode)
        {
          parentTrl.MoveItem(projectItem, (ProjectItem)targetNode.Tag);
        }
        if (effect == DragDropEffects.Move)
        {
          ITrlProject sourceParentTrl = FindParentTrl(sourceNode);
          sourceParentTrl.RemoveItem((ProjectItem)sourceNode.Tag);
          // A root-level node is removed from the tree's root collection, any other node from its
          // parent's child collection.
          if (sourceNode.ParentNode == null)
            treeList.Nodes.Remove(sourceNode);
          else
            sourceNode.ParentNode.Nodes.Remove(sourceNode);
        }
        // Batch callers pass false and rebuild once after all nodes are processed.
        if (refreshTree)
          PopulateItems((ProjectItem)projectNode.Tag, projectNode);
      }
      else
      {
        // A revision record's TRL is added to the target's project folder and not positioned under
        // the target item.
        RevisionRecord record = sourceNode.Tag as RevisionRecord;
        if (targetNode.Tag is ProjectItem && record != null)
        {
          TreeListNode projectNode = FindProjectNode(targetNode);
          ITrlProject parentTrl = (ITrlProject)((ProjectItem)projectNode.Tag).Trl;
          parentTrl.AddTrl(record.Trl);

          if (refreshTree)
            PopulateItems((ProjectItem)projectNode.Tag, projectNode);
        }
      }
    }


    /// <summary>
    /// <p>Find a project node with a <code>ProjectTrl</code> where <code>ProjectTrl.ProjectItemType == ProjectItemType.Project</code>.</p>
    /// </summary>
    /// <param name="node">The node to search from</param>
    /// <returns>The node containing a project trl</returns>
    private TreeListNode FindProjectNode(TreeListNode node)
    {
      // Find a project node
      while (!IsProjectFolder((ProjectItem)node.Tag))
        node = node.ParentNode;
      // Walks up the parents until IsProjectFolder holds. Because standard folders and to-do lists
      // qualify as well as the project itself, the result is the nearest such folder. For example,
      // a file in standard folder F of project P yields F's node. The walk expects such an
      // ancestor to exist.
      return node;
    }

    /// <summary>
    /// Check for <code>Trl.Scheme.Project</code> in <paramref name="item"/>
    /// </summary>
    /// <param name="item">The item to inspect for <code>Trl.Scheme.Project</code>.</param>
    /// <returns><code>True</code> if root node in tree.</returns>
    private bool IsProjectFolder(ProjectItem item)
    {
      // The cast to ProjectTrl is reached only after the scheme check, thanks to &&'s
      // short-circuit. Toad View folders carry another folder type and so do not count.
      return (TrlParser.GetScheme(item.TrlPath) == "project" &&
           (((ProjectTrl)item.Trl).FolderItemType == "Standard"
           || ((ProjectTrl)item.Trl).FolderItemType == "ToDoList"
           || string.IsNullOrEmpty(((ProjectTrl)item.Trl).FolderItemType)
           ));
    }

    /// <summary>
    /// Handler for adding interactive action to node treelist item is clicked on. Provides for polymorphic behaviour.
    /// </summary>
    /// <remarks></remarks>		
    private void treeList_DoubleClick(object sender, EventArgs e)
    {
      // Also reached from openItem with null arguments; only the focused node is used. The action
      // is chosen by scheme handler type and then by scheme name.
      var selected = (ProjectItem) treeList.FocusedNode.Tag;
      var scheme = TrlParser.GetScheme(selected.TrlPath);
      var handler = TrlScheme.SchemeHandler(scheme);

      // The web scheme handler also covers local files. Folders, associated files and web links
      // each take their own route below.
      if (handler.GetType() == typeof(WebTrlScheme))
      {
        if (scheme == "file")
        {
          var path = TrlParser.GetPath(selected.TrlPath);
          // A path that exists as given keeps its own slashes (an absolute path outside Windows).
          var ind = File.Exists(path) || Directory.Exists(path) ? 0 : path.LastIndexOf("/") + 1;

          //remove '/' if it was added
          path = path.Substring(ind);

          // A path that is not a file opens in the browser form if it is a directory. Otherwise a
          // not-found message is shown. Either way nothing more happens.
          if (!File.Exists(path))
          {
            if (Directory.Exists(path))
            {
              BrowserForm.Open(path);
            }
            else
            {
              ConfirmationForm.Show(Confirmations.ProjectRemoveNode, ConfirmationButtons.OK,
                                    Global.ApplicationTitle,
                                    Global.GetString(typeof (ProjectManagerControl), "File not found: {0}", path));
            }
            return;
          }

          // The extension without its dot is matched against each comma-separated association. For
          // example, ".SQL" becomes "SQL" and matches an association listing "sql,tef", so the
          // main form opens the file.
          var fileType = Path.GetExtension(path);
          if (!string.IsNullOrEmpty(fileType))
          {
            if (fileType.IndexOf(".") == 0)
              fileType = fileType.Substring(1);

            foreach (FileAssociation fa in FileAssociations.Instance)
            {
              // An association may name several extensions ("sql,tef").
              if (Array.Exists(fa.Extension.Split(','), ext => ext.Equals(fileType, StringComparison.CurrentCultureIgnoreCase)))
              {
                Global.MainForm.OpenFile(path);
                return;
              }
            }
          }
        }

        // Web links, and files with no matching association, open in the browser form.
        BrowserForm.Open(selected.TrlPath);
        return;
      }

      // To-do, named SQL and FTP items each have their own opener.
      if (scheme == "todo")
      {
        OpenMemoEdit(selected);
        return;
      }
      if (scheme == "namedsql")
      {
        OpenNamedSQL(selected);
        return;
      }
      if (scheme == "edtFTP")
      {
        OpenFTPDocument(selected);
        return;
      }

      // Opening ToadView
      if (scheme == "project" && selected.FolderItemType == "ToadView")
      {
        var projectTrl = selected.Trl as ProjectTrl;
        var toadView = VirtualViewsContents.FindToadView(projectTrl.ToadViewName);
        if (toadView == null)
        {
          ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Exclamation,
                                Global.GetString(typeof (ProjectManagerControl), "Toad View Missing"),
                                Global.GetString(typeof (ProjectManagerControl),
                                                 "The Toad View named '{0}' could not be found", projectTrl.ToadViewName));
          return;
        }

        var trlReceiver = Global.MainForm.ActiveDocument as ITrlReceiver;
        if (trlReceiver != null && Global.MainForm.ActiveDocument.Connection != null)
        {
          // add with the connection from the current document
          trlReceiver.AddTrls(new ITrl[]
                {
                  new ToadViewTrl(
                    toadView.Parser, toadView.Statement, toadView.DefaultSchema, toadView.OriginalConnectionName,
                    Global.MainForm.ActiveDocument.Connection)
                });
          return;
        }

        ISqlDocument doc = SqlDocument.GetSqlDocument();
        if (doc != null)
          doc.ReceiveSql(toadView.QuotedName);
        return;
      }

      // Items that need a connection either resolve their TRL and send it to the active document
      // (or object details), or, for connection items, open that connection. Failures while
      // resolving are ignored.
      if (handler.NeedConnection)
      {
        if (selected.ConnectNode == null)
        {
          try
          {
            ITrl trl = TrlScheme.CreateTrl(selected.TrlPath, true);
            if (trl.Connection != null)
            {
              ITrlReceiver receiver = Global.MainForm.ActiveDocument as ITrlReceiver;
              if (receiver != null)
                receiver.AddTrls(new ITrl[] { trl });
              else
                ObjectDetailsControl.ShowTrl(trl);
            }
          }
          catch
          {
          }
        }
        else if (handler.NeedConnection)
        {
          ConnectionFacade.GetConnection(selected.ConnectNode.ConnectOptions, true);
        }
      }
    }
    /// <summary>
    /// Updates the visibility and state of the menu items for the focused node.
    /// </summary>
    /// <remarks></remarks>			
    private void treeList_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
      // don't allow multi-select projects
      bool multi = (treeList.Selection.Count > 1);

      // Determine availability of enumerated items via set of selected 
      if (treeList.FocusedNode != null)
      {
        ProjectItem projectItem = treeList.FocusedNode.Tag as ProjectItem;

        // Available to all ProjectItems
        ResetetItemVisibility(null, BarItemVisibility.Never);

        // Handle all non-connect nodes (they know it all)
        if (projectItem == null || projectItem.ConnectNode == null)
        {
          ITrl trl = null;

          // Check toolbar EnabledState
          int key = UIActionEntry.BuildActionID("DataReport.OpenDesign");
          BarItem openDesignItem = barManager.Items.FindById(key);
          if (openDesignItem != null)
          {
            openDesignItem.Visibility = BarItemVisibility.Never;
            openDesignItem.Enabled = false;
          }

          key = UIActionEntry.BuildActionID("DataReport.EditProperties");
          BarItem editPropertiesItem = barManager.Items.FindById(key);
          if (editPropertiesItem != null)
          {
            editPropertiesItem.Visibility = BarItemVisibility.Never;
            editPropertiesItem.Enabled = false;
          }

          key = UIActionEntry.BuildActionID("QueryBuilder.SendAsQuery");
          BarItem sendAsQueryItem = barManager.Items.FindById(key);
          if (sendAsQueryItem != null)
          {
            sendAsQueryItem.Visibility = BarItemVisibility.Never;
            sendAsQueryItem.Enabled = false;
          }

          key = UIActionEntry.BuildActionID("QueryBuilder.SendAsSubquery");
          BarItem sendAsSubqueryItem = barManager.Items.FindById(key);
          if (sendAsSubqueryItem != null)
          {
            sendAsSubqueryItem.Visibility = BarItemVisibility.Never;
            sendAsSubqueryItem.Enabled = false;
          }

          if (projectItem != null)
          {
            TrlScheme scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(projectItem.TrlPath));
            // For schemes that need a connection, the resolved TRL feeds the object sub-menu
            // below. Other items leave trl null.
            if (scheme.NeedConnection && projectItem.ResolvedTrl != null)
            {
              trl = projectItem.ResolvedTrl;
            }
            string schemeName = TrlParser.GetScheme(projectItem.TrlPath);
            switch (schemeName)
            {
              // Remove is offered only for files that exist. A directory counts as a valid path
              // but gets no Remove here.
              case "file":
                string path = TrlParser.GetPath(projectItem.TrlPath);
                if (File.Exists(path))
                {
                  projectItem.IsPathValid = true;
                  remove.Visibility = BarItemVisibility.Always;
                  remove.Enabled = true;
                }
                else if (Directory.Exists(path))
                {
                  projectItem.IsPathValid = true;
                }
                else
                {
                  projectItem.IsPathValid = false;
                }
                break;
              case "view":
                openItem.Visibility = BarItemVisibility.Always;
                remove.Visibility = BarItemVisibility.Always;
                renameItem.Visibility = BarItemVisibility.Always;
                openItem.Enabled = true;
                remove.Enabled = true;
                renameItem.Enabled = true;
                break;
              case "namedsql":
                openItem.Visibility = BarItemVisibility.Always;
                remove.Visibility = BarItemVisibility.Always;

                openItem.Enabled = true;
                remove.Enabled = true;

                break;
              case "todo":
                openItem.Visibility = BarItemVisibility.Always;
                remove.Visibility = BarItemVisibility.Always;
                renameItem.Visibility = BarItemVisibility.Always;
                openItem.Enabled = true;
                remove.Enabled = true;
                renameItem.Enabled = true;

                break;
              case "http":
                openItem.Visibility =
                  remove.Visibility = renameItem.Visibility = BarItemVisibility.Always;
                openItem.Enabled = remove.Enabled = renameItem.Enabled = true;
                break;
              case "project":
                // A Toad View folder can be opened and removed but not renamed. Its path counts as
                // valid only while the named view still exists.
                if (projectItem.ProjectItemType == ProjectItemType.ToadView)
                {
                  openItem.Visibility =
                    remove.Visibility = BarItemVisibility.Always;
                  renameItem.Visibility = BarItemVisibility.Never;
                  openItem.Enabled = remove.Enabled = true;
                  renameItem.Enabled = false;
                  var viewTrl = projectItem.Trl as ProjectTrl;
                  if (viewTrl != null)
                  {
                    if (VirtualViewsContents.FindToadView(viewTrl.ToadViewName) != null)
                    {
                      projectItem.IsPathValid = true;
                      break;
                    }
                  }
                  projectItem.IsPathValid = false;
                  break;
                }
                else
                {
                  // Standard folders enable every Add command. To-do lists skip this block, so
                  // their FTP, named SQL, database and directory-content commands stay disabled.
                  bool todoList = ((ProjectTrl)projectItem.Trl).FolderItemType == "ToDoList";
                  if (!todoList)
                  {
                    newFolderItem.Enabled = true;
                    newDirectoryItem.Enabled = true;
                    namedSQLItem.Enabled = true;
                    newUrlItem.Enabled = true;
                    newFileItem.Enabled = true;
                    newFTPItem.Enabled = true;
                    newDBItem.Enabled = true;
                    newDirectoryItems.Enabled = true;
                    folderSortItem.Enabled = (projectItem.ProjectItemType != ProjectItemType.ToadView);
                    folderSortItem.Visibility = BarItemVisibility.Always;
                  }
                }
                newItemMenu.Visibility = BarItemVisibility.Always;
                expandItem.Visibility = BarItemVisibility.Always;
                collapseItem.Visibility = BarItemVisibility.Always;
                openProjectFile.Visibility = BarItemVisibility.Always;
                saveProjectFile.Visibility = BarItemVisibility.Always;
                newProjectButton.Visibility = BarItemVisibility.Always;
                newFolderItem.Visibility = BarItemVisibility.Always;
                newDirectoryItem.Visibility = BarItemVisibility.Always;
                newToDoItem.Visibility = BarItemVisibility.Always;
                newToDoList.Visibility = BarItemVisibility.Always;
                namedSQLItem.Visibility = BarItemVisibility.Always;
                newUrlItem.Visibility = BarItemVisibility.Always;
                newFileItem.Visibility = BarItemVisibility.Always;
                newFTPItem.Visibility = BarItemVisibility.Always;
                remove.Visibility = BarItemVisibility.Always;
                renameItem.Visibility = BarItemVisibility.Always;
                collapseAllItem.Visibility = BarItemVisibility.Always;
                collapseCurrentItem.Visibility = BarItemVisibility.Always;
                expandCurrentItem.Visibility = BarItemVisibility.Always;
                expandAllItem.Visibility = BarItemVisibility.Always;
                newDBItem.Visibility = BarItemVisibility.Always;
                newDirectoryItems.Visibility = BarItemVisibility.Always;

                // Expand and collapse are enabled only when the folder has child nodes.
                if (treeList.FocusedNode.Nodes.Count > 0)
                {
                  collapseItem.Enabled = true;
                  expandItem.Enabled = true;
                }

                newItemMenu.Enabled = true;
                saveProjectFile.Enabled = true;
                openProjectFile.Enabled = true;
                newProjectButton.Enabled = true;
                newToDoItem.Enabled = true;
                newToDoList.Enabled = true;
                remove.Enabled = true;
                renameItem.Enabled = true;
                collapseAllItem.Enabled = true;
                collapseCurrentItem.Enabled = true;
                expandCurrentItem.Enabled = true;
                expandAllItem.Enabled = true;

                // To-do lists additionally lose file, URL, directory and folder creation, leaving
                // to-do items and to-do lists as the Add commands.
                if (((ProjectTrl)projectItem.Trl).FolderItemType == "ToDoList")
                {
                  newFileItem.Enabled =
                    newUrlItem.Enabled =
                    newDirectoryItem.Enabled =
                    newDirectoryItem.Enabled = newFolderItem.Enabled = false;
                }
                break;
              // Any other scheme only gets Open.
              default:
                openItem.Visibility = BarItemVisibility.Always;
                openItem.Enabled = true;
                break;
            }

            // Enable menu item for opening file in a suitable editor.
            if (schemeName == "file" && projectItem.IsPathValid)
            {
              if (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 0 || Environment.OSVersion.Version.Major < 5)
              {
                sendToMenu.Visibility = BarItemVisibility.Never;
              }
              else
              {
                sendToMenu.Visibility = BarItemVisibility.Always;
              }
              browseItem.Visibility = BarItemVisibility.Always;
              openItem.Visibility = BarItemVisibility.Always;
              sendToMenu.Enabled = true;
              browseItem.Enabled = true;
              openItem.Enabled = true;


              string sPath = TrlParser.Decode(projectItem.TrlPath);
              var ind = sPath.LastIndexOf("/") + 1;

              //remove '/' if it was added
              sPath = sPath.Substring(ind);

              // The facility registered for the file type decides whether Execute appears.
              FileAssociation association = FileAssociations.GetAssociation(sPath);
              Type facility = association.Facility.ImplementationType;
              executeItem.Visibility = BarItemVisibility.Always;

              // Check if binary file type.
              if (Path.GetExtension(sPath).Equals(".JOB", StringComparison.OrdinalIgnoreCase))
              {
                sendToMenu.Visibility = BarItemVisibility.Never;
              }
              // Execute is enabled when the facility implements IEditControlExecute and the file
              // exists, but not for .exe, .cmd, .com or .bat files, compared case-insensitively.
              // Otherwise it is hidden.
              bool pathIsEXE = (string.Compare(Path.GetExtension(sPath), ".EXE", true) == 0);
              bool pathIsCMD = (string.Compare(Path.GetExtension(sPath), ".CMD", true) == 0);
              bool pathIsCOM = (string.Compare(Path.GetExtension(sPath), ".COM", true) == 0);
              bool pathIsBAT = (string.Compare(Path.GetExtension(sPath), ".BAT", true) == 0);
              if (facility.GetInterface("Quest.Toad.Gui.IEditControlExecute") != null &&
                  File.Exists(TrlParser.GetPath(projectItem.TrlPath))
                  && !pathIsEXE && !pathIsBAT && !pathIsCOM && !pathIsCMD)
              {
                executeItem.Enabled = true;
              }
              else
              {
                executeItem.Enabled = false;
                executeItem.Visibility = BarItemVisibility.Never;
              }

              // Export and import wizard templates show Execute, which is enabled only when the
              // current connection is open.
              if (facility.Name == "ExportWizard" || facility.Name == "ImportWizard")
              {
                executeItem.Visibility = BarItemVisibility.Always;
                if ((Global.CurrentConnection != null) && Global.CurrentConnection.Connected)
                {
                  executeItem.Enabled = true;
                }
              }
              // Report files make the design and properties actions visible.
              if (facility.Name == "ReportForm")
              {
                if (openDesignItem != null)
                {
                  openDesignItem.Visibility = BarItemVisibility.Always;
                }
                if (editPropertiesItem != null)
                {
                  editPropertiesItem.Visibility = BarItemVisibility.Always;
                }
              }

              // Extension checks ignore case. For example, "model.ter" shows Send to Query Builder
              // and "q.tsm" shows Send As Subquery.
              string type = Path.GetExtension(sPath);
              if (string.Compare(type, ".SQL", true) == 0 && sendAsQueryItem != null)
              {
                sendAsQueryItem.Visibility = BarItemVisibility.Always;
              }
              if (string.Compare(type, ".TSM", true) == 0 && sendAsSubqueryItem != null)
              {
                sendAsSubqueryItem.Visibility = BarItemVisibility.Always;
                sendAsSubqueryItem.Enabled = true;
              }
              if (string.Compare(type, ".TER", true) == 0 && sendERtoQueryBuilder != null)
              {
                sendERtoQueryBuilder.Visibility = BarItemVisibility.Always;
                sendERtoQueryBuilder.Enabled = true;
              }
            }
          }
          else
          {
            // Nodes holding a revision record feed the record's TRL to the object sub-menu.
            var ver =
              treeList.FocusedNode.Tag as VersionControl.RevisionRecord;
            if (ver != null)
              trl = ver.Trl;
          }

          // Items that need a connection get Open, object creation, the object sub-menu and
          // Remove.
          if (projectItem != null && TrlScheme.SchemeHandler(TrlParser.GetScheme(projectItem.TrlPath)).NeedConnection)
          {
            openItem.Visibility = BarItemVisibility.Always;
            newObjectItem.Visibility = BarItemVisibility.Always;
            objectSubItem.Visibility = BarItemVisibility.Always;
            remove.Visibility = BarItemVisibility.Always;

            openItem.Enabled = true;
            newObjectItem.Enabled = true;
            objectSubItem.Enabled = true;
            remove.Enabled = true;
          }

          // Previously rendered object actions are removed before new ones are rendered, so each
          // focus change starts from an empty sub-menu.
          if (renderedActions != null)
          {
            renderedActions.RemoveActions();
            renderedActions = null;
          }
          // The object sub-menu is enabled only when the TRL resolves to an open connection. It is
          // hidden if rendering adds no links.
          objectSubItem.Enabled = ((trl != null) && TrlScheme.ResolveOpenConnection(trl.Location) != null);
          if (objectSubItem.Enabled)
          {
            renderedActions =
              TrlActions.RenderTrls(this, objectSubItem, bar, new ITrl[]
                                  {
                                    trl
                                  });
            if (objectSubItem.ItemLinks.Count == 0)
              objectSubItem.Visibility = BarItemVisibility.Never;
          }

        }
        else
        {
          // Connection node - we can still add child nodes and connections
          newItemMenu.Visibility = BarItemVisibility.Always;
          // Connection items always show connect, disconnect and reconnect, but the state from
          // IsConnected decides which of them are enabled.
          openItem.Visibility = BarItemVisibility.Always;
          newObjectItem.Visibility = BarItemVisibility.Always;
          remove.Visibility = BarItemVisibility.Always;
          databaseConnectItem.Visibility = BarItemVisibility.Always;
          databaseDisconnectItem.Visibility = BarItemVisibility.Always;
          databaseReconnectItem.Visibility = BarItemVisibility.Always;

          if (IsConnected(projectItem))
          {
            newItemMenu.Enabled = true;
            databaseDisconnectItem.Enabled = true;
            databaseReconnectItem.Enabled = true;
          }
          else
          {
            databaseConnectItem.Enabled = true;
          }


          openItem.Enabled = true;
          newObjectItem.Enabled = true;
          remove.Enabled = true;

          if (renderedActions != null)
          {
            renderedActions.RemoveActions();
            renderedActions = null;
          }
        }
      }

      // With several nodes selected, everything is reset again and only Send To and Remove are
      // shown.
      if (multi)
      {
        ResetetItemVisibility(null, BarItemVisibility.Never);

        sendToMenu.Visibility = BarItemVisibility.Always;
        remove.Visibility = BarItemVisibility.Always;

        // let's see what we're working with, if there are a combo of ok items and bad items, don't allow
        bool backoff = false;
        for (int i = 0; i < treeList.Selection.Count; i++)
        {
          ProjectItem item = treeList.Selection[i].Tag as ProjectItem;
          string type = TrlParser.GetScheme(item.TrlPath);

          // One project, to-do or connection node in the selection disables Send To. For example,
          // two files leave it enabled, while a file plus a to-do item disables it. Remove stays
          // enabled.
          if ((type == "project") || (type == "todo") || (item.ConnectNode != null))
          {
            backoff = true;
            break;
          }
        }

        // Enable multi-select operations
        if (backoff == false)
        {
          sendToMenu.Enabled = true;
        }
        remove.Enabled = true;
      }
    }

    // Reset all menu types to Never
    private void ResetetItemVisibility(BarButtonItem item, BarItemVisibility visibility)
    {
      // Hides and disables every BarButtonItem and BarSubItem with a non-empty Name. Items created
      // in code without a Name, such as the project and recent-file entries, are left alone.
      for (int i = 0; i < barManager.Items.Count; i++)
      {
        if (barManager.Items[i] is BarButtonItem || barManager.Items[i] is BarSubItem)
        {
          if (barManager.Items[i].Name != string.Empty)
          {
            barManager.Items[i].Visibility = BarItemVisibility.Never;
            barManager.Items[i].Enabled = false;
          }
        }
      }

      // The project selector and global bind variables stay available
      selectProject.Visibility = BarItemVisibility.Always;
      selectProject.Enabled = true;
      globalBindVariables.Visibility = BarItemVisibility.Always;
      globalBindVariables.Enabled = true;
    }

    /// <summary>
    /// Returns whether the connection of a project item matches an open connection.
    /// </summary>
    /// <remarks>
    /// This is an eyeballing operation just for returning a Toolbar item status
    /// </remarks>
    /// <param name="item">The ProjectItem to examine</param>        
    /// <returns>True is connected, False otherwise.</returns>
    private static bool IsConnected(ProjectItem item)
    {
      // Matches only by the long connection description against Global.Connections. The first
      // entry with the same description counts as connected.
      if (item != null && item.ConnectNode != null)
      {
        foreach (Connection connection in Global.Connections)
        {
          ConnectMediator cm = connection.ConnectOptions;
          if (item.ConnectNode.ConnectOptions.DescriptionLong == cm.DescriptionLong)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Edit a to-do item in the to-do dialog.
    /// </summary>
    /// <param name="item">The double clicked item for updating</param>
    private void OpenMemoEdit(ProjectItem item)
    {
      // DateTime.MinValue stands for "no due date", so the dialog keeps its own default in that
      // case. The dialog opens at the mouse position.
      ToDoListForm memoEdit = new ToDoListForm();
      memoEdit.Text = item.Label;
      memoEdit.Note = item.Text;
      if (item.DueDate != DateTime.MinValue)
        memoEdit.DueDate = item.DueDate;
      memoEdit.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y);

      // Note and due date are written back only on OK. The label is not changed here.
      if (memoEdit.ShowDialog() == DialogResult.OK)
      {
        item.Text = memoEdit.Note;
        item.DueDate = memoEdit.DueDate;
      }
    }

    /// <summary>
    /// Send the text of a Named SQL to the SQL document
    /// </summary>
    /// <param name="item"></param>
    private void OpenNamedSQL(ProjectItem item)
    {
      // Reads SQLRecall.xml from the application data folder, creating the folder when it is
      // missing.
      SQLRecallDataset ds = new SQLRecallDataset();

      string name = Path.Combine(Global.ApplicationDataDirectory, "SQLRecall");
      DirectoryInfo dirInfo = new DirectoryInfo(name);

      // If the folder does not exist yet, create it
      if (!dirInfo.Exists)
        dirInfo.Create();

      FileInfo xmlTable = new FileInfo(Path.Combine(name, "SQLRecall.xml"));
      if (File.Exists(xmlTable.FullName))
      {
        ds.SQLRecallTable.BeginLoadData();
        try
        {
          // A file that cannot be read is ignored, which leaves the table empty and sends nothing.
          ds.ReadXml(xmlTable.FullName);
        }
        catch (Exception)
        {
        }        
        finally
        {
          ds.SQLRecallTable.EndLoadData();
        }
      }

      if (ds != null)
      {
        for (int i = 0; i < ds.SQLRecallTable.Rows.Count; i++ )
        {
          SQLRecallDataset.SQLRecallTableRow row = (SQLRecallDataset.SQLRecallTableRow)ds.SQLRecallTable.Rows[i];
          // Every named row whose name equals the item label sends its SQL text followed by a line
          // break, so duplicate names send several statements.
          if (row.NamedSQL && row.Name == item.Label)
          {
            string sqlText = row.SQLText;
            if (!string.IsNullOrEmpty(sqlText))
            {
              Quest.Toad.Util.ISqlDocument doc = Quest.Toad.Util.SqlDocument.GetSqlDocument();
              if (doc != null)
              {
                doc.ReceiveSql(sqlText + "\r\n");
              }
            }
          }
        }
      }
    }


    /// <summary>
    /// Match the product item with an XML FTP session, and open the associated FTP Document
    /// </summary>
    /// <param name="item"></param>
    private void OpenFTPDocument(ProjectItem item)
    {
      // The decoded TRL is cut after its last '/' to get the local session file path, as in the
      // other file openers.
      string fileToOpen = TrlParser.Decode(item.TrlPath);
      var ind = fileToOpen.LastIndexOf("/") + 1;

      //remove '/' if it was added
      fileToOpen = fileToOpen.Substring(ind);
      XmlDocument doc = new XmlDocument();
      // With no resolver, loading the XML does not fetch external resources.
      doc.XmlResolver = null;

      if (File.Exists(fileToOpen))
      {
        doc.Load(fileToOpen);
        // The whole session XML goes to the FTP hub, then the FTP tool window is shown.
        FTPHub.OpenFTPDocument(doc.InnerXml);
        Global.MainForm.ShowToolWin(typeof(Quest.Toad.FTP.ToolWindow).FullName, true, false);
      }
      else
      {
        ConfirmationForm.Show(Confirmations.ProjectRemoveNode, ConfirmationButtons.OK, Global.ApplicationTitle, Global.GetString(typeof(ProjectManagerControl), "File not found: {0}", fileToOpen));
      }
    }


    /// <summary>
    /// Create and populate <code>treeList</code> when selected from dropdown item
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void selectProject_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The tree shows one project at a time. It is cleared, and the chosen project is rebuilt
      // from the ProjectItem stored in the entry's Tag.
      treeList.ClearNodes();
      selectProject.Caption = e.Item.Caption;
      ProjectManagerSettings.Instance.LastProject = selectProject.Caption;

      currentProject = e.Item.Tag as ProjectItem;
      AddItem(currentProject, null);

      // The new project node is expanded and menu state recomputed, since clearing and adding
      // nodes does not necessarily change focus.
      if (treeList.FocusedNode != null)
      {
        treeList.FocusedNode.Expanded = true;
        treeList_FocusedNodeChanged(null, null);
      }
    }

    // Show the named project, or the first project if it can't be found
    public void SetProject(string projectName)
    {
      // The tree is cleared first so that only the chosen project remains at the root.
      treeList.ClearNodes();

      ProjectItem name = ProjectContents.ProjectLookup("project:///" + TrlParser.Encode(projectName));
      if (name == null )
        name = ProjectContents.RootItem.ChildItems[0];

      if (name != null)
      {
        selectProject.Caption = name.Label;
        AddItem(name, null);
        ProjectManagerSettings.Instance.LastProject = name.Label;

        if (treeList.FocusedNode != null)
        {
          treeList.FocusedNode.Expanded = true;
          treeList_FocusedNodeChanged(null, null);
        }

        // currentProject is set last, after the node and settings are updated.
        currentProject = name;
      }
    }

    // Create new item in project and add it to drop-down
    private void newProjectItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Null or whitespace-only names are ignored.
      string projectName = LineInputForm.Show(Global.ApplicationTitle,
          Global.GetString(typeof(ProjectManagerControl), "Enter name of new project"),
          Global.GetString(typeof(ProjectManagerControl), "Untitled"));
      if (!string.IsNullOrEmpty(projectName) && projectName.Trim().Length > 0)
      {
        try
        {
          // The new project becomes a child of the ProjectContents root. The drop-down is rebuilt
          // and the tree switches to show only the new project.
          ProjectTrl newTrl = new ProjectTrl("project:///" + TrlParser.Encode(projectName));
          ProjectItem addedItem = ProjectContents.AddItem(newTrl, ProjectContents.RootItem);

          // Add to list and create node in project treeList
          PopulateProjectsDropDown(ProjectContents.RootItem);
          selectProject.Caption = projectName;
          ProjectManagerSettings.Instance.LastProject = selectProject.Caption;

          currentProject = addedItem;
          treeList.ClearNodes();
          AddItem(addedItem, null);

          treeList_FocusedNodeChanged(null, null);
        }
        catch (Exception exc)
        {
          // Any failure is shown as an error dialog instead of propagating.
          ConfirmationForm.Show(SystemIcons.Error,
              Global.GetString(typeof(ProjectManagerControl),
                              "Project can not be added to the Project Manager ({0})."
                              , exc.Message));
        }
      }
    }

    private void newFolderItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          // The new folder goes into the nearest project folder of the focused node, not
          // necessarily into the focused item itself.
          TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
          ProjectItem parentItem = (ProjectItem)projectNode.Tag;
          ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
          if (parentTrl != null)
          {
            string itemName = LineInputForm.Show(Global.ApplicationTitle,
                                                 Global.GetString(typeof(ProjectManagerControl),
                                                                  "Enter name of new project folder"),
                                                 Global.GetString(typeof(ProjectManagerControl), "Untitled"));
            // A cancelled dialog returns null. An empty name is not rejected here.
            if (itemName != null)
            {
              // Folder TRLs extend the parent location with the encoded name and carry the
              // "Standard" folder type.
              ProjectTrl newTrl = new ProjectTrl(parentTrl.Location + "/" + TrlParser.Encode(itemName), "Standard");
              if (ConfirmAdd(newTrl, parentTrl))
              {
                // Visible rows that belong to this project folder (their TRL path contains its
                // path) are recorded before the rebuild. RestoreExpansion then carries their
                // expanded state over to the new nodes.
                List<TreeListNode> oldNodes = new List<TreeListNode>();
                RowsInfo rowsInfo = projectNode.Nodes.TreeList.ViewInfo.RowsInfo;
                foreach (DevExpress.XtraTreeList.ViewInfo.RowInfo row in rowsInfo.Rows)
                {
                  if (((ProjectItem)row.Node.Tag).TrlPath.Contains(((ProjectItem)projectNode.Tag).TrlPath))
                    oldNodes.Add(row.Node);
                }
                parentTrl.AddTrl(newTrl);
                PopulateItems(parentItem, projectNode);
                RestoreExpansion(oldNodes, projectNode);
              }
            }
          }
        }
      }
    }

    private void RestoreExpansion(List<TreeListNode> oldNodes, TreeListNode newNodes)
    {
      // Only nodes that have children are matched, by TRL equality with the recorded nodes.
      // Recursion goes only into nodes that found a match.
      foreach (TreeListNode newNode in newNodes.Nodes)
      {
        if (newNode.HasChildren)
        {
          TreeListNode node = oldNodes.Find(
            delegate(TreeListNode item)
            {
              return ((ProjectItem)item.Tag).Trl == ((ProjectItem)newNode.Tag).Trl;
            }
            );

          if (node != null)
          {
            newNode.Expanded = node.Expanded;
            RestoreExpansion(oldNodes, newNode);
          }
        }
      }
    }

    private void newDirectoryItem_ItemClick(object sender, ItemClickEventArgs args)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
          ProjectItem parentItem = (ProjectItem)projectNode.Tag;
          ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
          if (parentTrl != null)
          {
            // Adds the chosen directory as one file-scheme item named after its last path segment.
            // Its contents are not added.
            using (FolderBrowserDialog folderDlg = new FolderBrowserDialog())
            {
              if (folderDlg.ShowDialog() == DialogResult.OK)
              {
                try
                {
                  ITrl itemData = TrlScheme.CreateTrl("file:///" + folderDlg.SelectedPath, null);
                  itemData.Description = Path.GetFileName(folderDlg.SelectedPath);
                  parentTrl.AddTrl(itemData);
                  PopulateItems(parentItem, projectNode);
                }
                catch (Exception exc)
                {
                  ConfirmationForm.Show(SystemIcons.Error,
                      Global.GetString(typeof(ProjectManagerControl),
                                      "This file can not be added to the Project Manager ({0})."
                                      , exc.Message));
                }
              }
            }
          }
        }
      }
    }

    private void newFileItem_ItemClick(object sender, ItemClickEventArgs args)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          bool refresh = false;
          TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
          ProjectItem parentItem = (ProjectItem)projectNode.Tag;
          ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
          if (parentTrl != null)
          {
            // Several files can be picked. Each passes ConfirmAdd separately, so duplicates are
            // skipped or replaced one at a time.
            using (OpenFileDialog openDlg = new OpenFileDialog())
            {
              openDlg.Filter = FileAssociations.DialogFilter;
              openDlg.Multiselect = true;
              openDlg.Title = "Add Files";
              if (openDlg.ShowDialog() == DialogResult.OK)
              {
                try
                {
                  foreach (string fileName in openDlg.FileNames)
                  {
                    ITrl itemData = TrlScheme.CreateTrl("file:///" + fileName, null);
                    itemData.Description = Path.GetFileName(fileName);
                    if (ConfirmAdd(itemData, parentTrl))
                    {
                      parentTrl.AddTrl(itemData);
                      refresh = true;
                    }
                  }
                }
                catch (Exception exc)
                {
                  ConfirmationForm.Show(SystemIcons.Error,
                      Global.GetString(typeof(ProjectManagerControl),
                                      "This file can not be added to the Project Manager ({0})."
                                      , exc.Message));
                }
                // If an exception stops the loop partway, files added before it still trigger the
                // rebuild.
                if (refresh)
                {
                  PopulateItems(parentItem, projectNode);
                }
              }
            }
          }
        }
      }
    }

    private void newUrlItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
          ProjectItem parentItem = (ProjectItem)projectNode.Tag;
          ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
          if (parentTrl != null)
          {
            ITrl trl;
            string url = LineInputForm.Show(Global.ApplicationTitle,
                                                 Global.GetString(typeof(ProjectManagerControl), "Enter name of new URL"),
                                                 Global.GetString(typeof(ProjectManagerControl), "http://"));

            if (url != null)
            {
              if (url.StartsWith("http://") || url.StartsWith("https://") || url.StartsWith("ftp://"))
              {
                System.Text.RegularExpressions.Regex reUrl =
                  new System.Text.RegularExpressions.Regex(@"^^(ht|f)tp(s?)\:\/\/[0-9a-zA-Z]([-.\w]*[0-9a-zA-Z])*(:(0-9)*)*(\/?)([a-zA-Z0-9\-\.\?\,\'\/\\\+&%\$#_=]*)?$");
                if (!reUrl.IsMatch(url))
                {
                  ConfirmationForm.Show(SystemIcons.Error,
                    Global.GetString(typeof(ProjectManagerControl),
                        "Project item cannot be added. URL is invalid: {0}", url));
                  return;
                }

                trl = TrlScheme.CreateTrl(url, null);
                if (ConfirmAdd(trl, parentTrl))
                {
                  parentTrl.AddTrl(trl);
                  PopulateItems(parentItem, projectNode);
                }
              }
              else
              {
                if (!File.Exists(url))
                {
                  ConfirmationForm.Show(SystemIcons.Error,
                    Global.GetString(typeof(ProjectManagerControl),
                    "Project item cannot be added. Invalid path: {0}"
                    , url));
                  return;
                }

                trl = TrlScheme.CreateTrl("file:///" + url, null);
                if (ConfirmAdd(trl, parentTrl))
                {
                  parentTrl.AddTrl(trl);
                  PopulateItems(parentItem, projectNode);
                }
              }
            }
          }
        }
      }
    }

    private void renameItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          FindProjectNode(treeList.FocusedNode);
          // Renaming turns on tree editing and opens the editor. CellValueChanged commits the new
          // text, and HiddenEditor turns editing off again.
          treeList.OptionsBehavior.Editable = true;
          canDelete = false;
          treeList.ShowEditor();
        }
      }
    }
    /// <summary>
    /// Show a file or folder in Explorer, or open a web link.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void browseItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // An existing file is selected in Explorer with "/select,", and an existing directory is
      // opened in Explorer. An http item opens in the browser form, and other schemes do nothing.
      ProjectItem selected = (ProjectItem)treeList.FocusedNode.Tag;
      var scheme = TrlParser.GetScheme(selected.TrlPath);
      var handler = TrlScheme.SchemeHandler(scheme);

      if (handler.GetType() == typeof(WebTrlScheme))
      {
        if (scheme == "file")
        {
          string path = TrlParser.GetPath(selected.TrlPath);
          if (File.Exists(path))
          {
            string app = "/select, " + path;
            Process.Start("explorer.exe", app);
            return;
          }

          if (Directory.Exists(path))
          {
            Process.Start("explorer.exe", path);
            return;
          }
        }

        if (scheme == "http")
          BrowserForm.Open(selected.TrlPath);
      }
    }

    private void SetExpanded(TreeListNodes nodes, bool expanded)
    {
      // Recursion descends only through nodes that have children, setting each one's expanded
      // state.
      foreach (TreeListNode node in nodes)
      {
        if (node.Nodes.Count > 0)
        {
          node.Expanded = expanded;
          SetExpanded(node.Nodes, expanded);
        }
      }
    }

    private void expandAllItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetExpanded(treeList.Nodes, true);
    }

    private void collapseAllItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      SetExpanded(treeList.Nodes, false);
    }

    private void expandCurrentItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.HasChildren)
        {
          treeList.FocusedNode.Expanded = true;
        }
      }
    }

    private void collapseCurrentItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.HasChildren)
        {
          treeList.FocusedNode.Expanded = false;
        }
      }
    }

    /// <summary>
    /// Find a project item
    /// </summary>
    /// <param name="itemTrl">The Trl to find</param>
    /// <param name="parentTrl"></param>
    /// <returns></returns>
    private static ProjectItem FindProjectItem(ITrl itemTrl, ProjectTrl parentTrl)
    {
      // Matches by display text: the first item whose label equals the TRL's description. It
      // returns null when none matches.
      ProjectItem item = null;
      foreach (ProjectItem check in parentTrl.GetProjectItems())
      {
        if (check.Label == itemTrl.Description)
        {
          item = check;
          break;
        }
      }
      return item;
    }

    /// <summary>
    /// Add a Trl from some source to the project
    /// </summary>
    /// <param name="trl">The Trl to add</param>
    /// <param name="foldername">The target foldername for adding the Trl</param>
    /// <param name="parentNode">The active parent node</param>
    private void Add(ITrl trl, string foldername, TreeListNode parentNode)
    {
      // Uses the root node of the given node rather than the nearest project folder. The folder
      // TRL is built from the project location and the raw folder name.
      TreeListNode projectNode = parentNode.RootNode;
      ProjectItem parentItem = (ProjectItem)projectNode.Tag;
      ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
      if (parentTrl != null)
      {
        ITrl folderTrl = TrlScheme.CreateTrl(parentTrl.Location + "/" + foldername, null);
        // Add new task to the folder where the user right-clicked.			
        ITrl newTrl = new ProjectTrl(folderTrl.Location + "/" + TrlParser.Encode(trl.Description), ((ProjectTrl)trl).FolderItemType, ((ProjectTrl)trl).ToadViewName);
        if (ConfirmAdd(newTrl, folderTrl))
        {
          parentTrl.AddTrl(newTrl, folderTrl);
          PopulateItems(parentItem, projectNode);
        }
      }
    }

    /// <summary>
    /// Add a file to a folder of the project
    /// </summary>
    /// <param name="filename">The file the new node represents</param>
    /// <param name="foldername">The name of the folder to query from</param>
    /// <param name="parentNode">The active project node/parent node</param>
    private void Add(string filename, string foldername, TreeListNode parentNode)
    {
      // Same layout as the TRL overload above: the file is added to the named folder of the root
      // project of the given node.
      TreeListNode projectNode = parentNode.RootNode;
      ProjectItem parentItem = (ProjectItem)projectNode.Tag;
      ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;

      if (parentTrl != null)
      {
        ITrl trl = TrlScheme.CreateTrl("file:///" + filename, null);
        trl.Description = Path.GetFileName(filename);
        ITrl folderTrl = TrlScheme.CreateTrl(parentTrl.Location + "/" + foldername, null);
        if (ConfirmAdd(trl, folderTrl))
        {
          parentTrl.AddTrl(trl, folderTrl);
          PopulateItems(parentItem, projectNode);
        }
      }
    }

    /// <summary>
    /// Add Trls to the current project
    /// </summary>
    /// <param name="trls">The Trls to add to project</param>
    /// <param name="parentNode">The active project node/parent node</param>
    private void Add(ITrl[] trls, TreeListNode parentNode)
    {
      bool refresh = false;
      // The static caller passes the focused node, so the project TRL and the project node below
      // come from the same starting point.
      ProjectTrl parentTrl = FindCurrentProject(parentNode);
      TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
      ProjectItem parentItem = (ProjectItem)projectNode.Tag;
      if (parentTrl != null)
      {
        foreach (ITrl trl in trls)
        {
          if (ConfirmAdd(trl, parentTrl))
          {
            parentTrl.AddTrl(trl);
            refresh = true;
          }
        }
        // Rebuilds once, and only if at least one TRL was actually added.
        if (refresh)
        {
          PopulateItems(parentItem, projectNode);
        }
      }
    }

    /// <summary>
    /// Check whether an item with the same name already exists in the folder and ask whether to replace it
    /// </summary>
    /// <param name="newTrl">The new Trl to check</param>
    /// <param name="parentTrl">The source Trl to check against</param>
    /// <returns></returns>
    private bool ConfirmAdd(ITrl newTrl, ITrl parentTrl)
    {
      // Looks for an item with the same label in the target folder. An identical TRL (same
      // ToString) returns false silently, so exact duplicates are skipped.
      ProjectTrl trl = new ProjectTrl(parentTrl.Location);
      ProjectItem projectItem = FindProjectItem(newTrl, trl);

      if (projectItem != null)
      {
        if (projectItem.Trl.ToString() == newTrl.ToString())
          return false;

        // A different item with the same name needs the user's consent. Yes removes the existing
        // item and returns true so the caller adds the new one, while No keeps the existing item.
        DialogResult resultx = ConfirmationForm.Show(Confirmations.ProjectManagerReplace, ConfirmationButtons.YesNo,
          SystemIcons.Question,
          Global.ApplicationTitle,
          Global.GetString(typeof(ProjectManagerControl), "The item \"{0}\" already exists in the project folder \"{1}\".\r\n\r\nDo you want to replace it?", newTrl.Description, parentTrl.Description));

        if (resultx == DialogResult.Yes)
        {
          trl.RemoveItem(projectItem);
          return true;
        }
        return false;
      }

      return true;
    }

    /// <summary>
    /// Find the current project in the treelist selection (searching parent nodes)
    /// </summary>
    /// <param name="parentNode">The selected parent node or it's children</param>
    /// <returns>The current project-node</returns>
    private ProjectTrl FindCurrentProject(TreeListNode parentNode)
    {
      ProjectTrl currentTrl = null;

      // Returns null when there is no node or the node holds no ProjectItem. Otherwise it returns
      // the ProjectTrl of the nearest project folder.
      if (parentNode != null && parentNode.Tag is ProjectItem)
      {
        if (parentNode != null || parentNode.Tag is ProjectItem)
        {
          TreeListNode projectNode = FindProjectNode(parentNode);
          ProjectItem projectItem = (ProjectItem)projectNode.Tag;
          currentTrl = projectItem.Trl as ProjectTrl;
        }
      }
      return currentTrl;
    }

    /// <summary>
    /// Add saved command to project manager node
    /// </summary>
    /// <param name="uri">The identifier to construct a Trl from</param>
    /// <param name="label">The description or name of the newly created Trl</param>
    /// <param name="parentNode">The new parent node.</param>
    private void Add(Uri uri, string label, TreeListNode parentNode)
    {
      // Without a usable target node, the first root node is used. If there is none, nothing is
      // added.
      if (parentNode == null || !(parentNode.Tag is ProjectItem))
      {
        //Default to first root node.
        parentNode = treeList.Nodes.FirstNode;
        if (parentNode == null || !(parentNode.Tag is ProjectItem))
          return;
      }

      TreeListNode projectNode = FindProjectNode(parentNode);
      ProjectItem parentItem = (ProjectItem)projectNode.Tag;
      ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;

      if (parentTrl != null)
      {
        try
        {
          ITrl trl;
          if (uri.IsFile) // absolute file path
            trl = TrlScheme.CreateTrl("file:///" + uri.LocalPath);
          else
            trl = TrlScheme.CreateTrl(uri.AbsoluteUri);

          trl.Description = label;
          
          if (ConfirmAdd(trl, parentTrl))
          {
            parentTrl.AddTrl(trl);
            PopulateItems(parentItem, projectNode);
          }
        }
        catch (ArgumentException)
        {
          ConfirmationForm.Show(SystemIcons.Error,
            Global.GetString(typeof(ProjectManagerControl),
            "Project item cannot be added. URL is invalid: {0}",
            uri.AbsoluteUri));
        }
      }
    }

    #region IConnectionEventSink Members

    void IConnectionEventSink.ConnectionCreatedHandler(object sender, Quest.Toad.Notification.ConnectionEventArgs e)
    {
      // After a connection opens, TRLs are re-resolved and menus recomputed. Then the images of
      // connection items matching the new connection are updated.
      OpenTrls(treeList.Nodes);

      treeList_FocusedNodeChanged(null, null);

      Connection connection = (Connection)e.Connection;
      foreach (TreeListNode node in new IterIsolate(treeList.Nodes))
      {
        SetConnectionNodeImage(node, connection, false);
      }
    }

    void IConnectionEventSink.ConnectionChangedHandler(object sender, ConnectionEventArgs e)
    {
    }

    void IConnectionEventSink.ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
    {
    }

    void IConnectionEventSink.ConnectionClosedHandler(object sender, ConnectionEventArgs e)
    {
      // After a connection closes, menus are recomputed, and matching connection items go back to
      // their provider image before TRLs using the connection are unresolved.
      treeList_FocusedNodeChanged(null, null);

      Connection connection = (Connection)e.Connection;
      foreach (TreeListNode node in new IterIsolate(treeList.Nodes))
      {
        SetConnectionNodeImage(node, connection, true);
      }

      CloseTrls(treeList.Nodes, e.Connection);
    }

    void IConnectionEventSink.ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
    {
    }

    #endregion

    #region IConnectionHierarchyEventSink Members

    void IConnectionHierarchyEventSink.ConnectionModifiedHandler(object sender, ConnectHierarchyEventArgs e)
    {
      switch (e.Action)
      {
        case HierarchyNodeAction.Modified:
          ModifyTreeNode(e.Node);
          break;
      }
    }

    private void ModifyTreeNode(Node node)
    {
    }

    #endregion

    #region IEditControl Members

    bool IEditControl.CanCut
    {
      // Cut and copy only need a non-empty selection.
      get { return treeList.Selection.Count > 0; }
    }

    bool IEditControl.CanCopy
    {
      get { return treeList.Selection.Count > 0; }
    }

    bool IEditControl.CanPaste
    {
      // Paste is offered for either clipboard format written by DoCut, DoCopy or another window.
      get { return Global.ClipboardContainsData("x-application/toad-trl-list") || Global.ClipboardContainsData("x-application/toad-project-item"); }
    }

    bool IEditControl.CanDelete
    {
      // Delete is refused while the rename editor is open.
      get { return treeList.FocusedNode != null && canDelete; }
    }

    bool IEditControl.CanSaveFile
    {
      get { return true; }
    }

    bool IEditControl.CanSaveFileAs
    {
      get { return true; }
    }

    bool IEditControl.CanClose
    {
      get { return true; }
    }

    bool IEditControl.CanUndo
    {
      get { return false; }
    }

    bool IEditControl.CanRedo
    {
      get { return false; }
    }

    bool IEditControl.CanFind
    {
      get { return false; }
    }

    bool IEditControl.CanRefresh
    {
      get { return true; }
    }

    bool IEditControl.CanSelectAll
    {
      get { return false; }
    }

    bool IEditControl.CanPrint
    {
      get { return true; }
    }

    bool IEditControl.CanRename
    {
      get
      {
        // Follows the rename item's state as last set by the focus handler.
        return renameItem.Enabled;
      }
    }

    bool IEditControl.IsModified
    {
      get { return false; }
    }

    bool IEditControl.Passthrough
    {
      get { return false; }
    }

    string IEditControl.FilterForSave
    {
      // Save dialogs offer only the .tpf project file type.
      get { return "Project Manager File (*.tpf)|*.tpf"; }
    }

    string IEditControl.FileName
    {
      // The file name reported to the host is the current project file from settings.
      get { return ProjectManagerSettings.Instance.CurrentPMFile; }
    }


    void IEditControl.UpdateStatus()
    {
    }

    void IEditControl.DoCut()
    {
      // The clipboard holds a CopiedItem (node id plus cut flag) and, under a second format, the
      // item's TRL path. Passing false to SetDataObject means the data is not kept after the
      // application exits.
      if (treeList.FocusedNode != null)
      {
        // Copy local copy to clipboard, remember it should be cut instead of copied.
        DataObject data = new DataObject("x-application/toad-project-item", new CopiedItem(treeList.FocusedNode, true));
        ProjectItem item = (treeList.FocusedNode.Tag as ProjectItem);
        System.Collections.Specialized.StringCollection files = new System.Collections.Specialized.StringCollection();
        files.Add(item.TrlPath);
        data.SetData("x-application/toad-trl-location", false, files);
        Clipboard.SetDataObject(data, false);
      }
    }

    void IEditControl.DoCopy()
    {
      // Same clipboard content as DoCut, with the cut flag set to false.
      if (treeList.FocusedNode != null)
      {
        // Copy local copy to clipboard.
        DataObject data = new DataObject("x-application/toad-project-item", new CopiedItem(treeList.FocusedNode, false));
        ProjectItem item = (treeList.FocusedNode.Tag as ProjectItem);
        System.Collections.Specialized.StringCollection files = new System.Collections.Specialized.StringCollection();
        files.Add(item.TrlPath);
        data.SetData("x-application/toad-trl-location", false, files);
        Clipboard.SetDataObject(data, false);
      }
    }

    void IEditControl.DoPaste()
    {
      if (treeList.FocusedNode != null)
      {
        // The node-based paste runs first. Because a node id is meaningful only in this tree, a
        // node that can no longer be found falls through to the TRL-path paste.
        if (Clipboard.ContainsData("x-application/toad-project-item"))
        {
          CopiedItem copied = Clipboard.GetData("x-application/toad-project-item") as CopiedItem;
          TreeListNode node = copied != null ? treeList.FindNodeByID(copied.NodeId) : null;
          if (copied != null && node != null)
          {
            // Use FindDragEffect to check for legal operation.
            DragDropEffects effect = FindDragEffect(treeList.FocusedNode, node, !copied.Cut);
            if (effect != DragDropEffects.None)
            {
              CopyNode(treeList.FocusedNode, node, effect, true);
            }
            return;
          }
        }


        if (Clipboard.ContainsData("x-application/toad-trl-location"))
        {
          System.Collections.Specialized.StringCollection copied = Clipboard.GetData("x-application/toad-trl-location") as System.Collections.Specialized.StringCollection;
          if (copied != null)
          {
            TreeListNode node = treeList.FocusedNode;
            ITrlProject trl = null;
            ProjectItem item;
            // Walks up from the focused node to the first item whose TRL implements ITrlProject.
            // Each copied path is added there and that node rebuilt.
            do
            {
              item = node.Tag as ProjectItem;
              if (item != null)
              {
                trl = item.Trl as ITrlProject;
                if (trl != null)
                  break;
              }

              node = node.ParentNode;
            } while (node != null);

            if (trl != null)
            {
              foreach (string file in copied)
              {
                trl.AddTrl(TrlScheme.CreateTrl(file));
              }
              
              PopulateItems(item, node);
            }
          }
        }

      }
    }

    void IEditControl.DoDelete()
    {
      DeleteItems();
    }

    /// <summary>
    /// Root nodes of the current projects are removed and the old root is dropped from rootItems.
    /// The old file is saved before the new one replaces the in-memory contents.
    /// </summary>
    void IEditControlOpen.DoFileOpen(string file)
    {
      // Remove root nodes currently in the tree
      foreach (ProjectItem root in ProjectContents.RootItem.ChildItems)
      {
        foreach (TreeListNode node in treeList.Nodes)
        {
          if (root.Equals(node.Tag))
          {
            treeList.Nodes.Remove(node);
            break;
          }
        }
      }
      rootItems.Remove(ProjectContents.RootItem);

      // Save any pending changes in the old project.
      ProjectContents.SaveFile(ProjectManagerSettings.Instance.CurrentPMFile);

      // Load new project. Store new file as current project file.
      ProjectContents.LoadFile(file);
      ProjectManagerSettings.Instance.CurrentPMFile = file;

      PopulateItems(ProjectContents.RootItem);
      SetProject(ProjectManagerSettings.Instance.LastProject);
    }

    void IEditControl.DoFileSave(string file)
    {
      // Saves to the given file and makes it the current project file.
      ProjectContents.SaveFile(file);
      ProjectManagerSettings.Instance.CurrentPMFile = file;
    }

    void IEditControl.DoFileSaveAs(string file)
    {
      // Identical to DoFileSave.
      ProjectContents.SaveFile(file);
      ProjectManagerSettings.Instance.CurrentPMFile = file;
    }

    void IEditControl.DoUndo()
    {
      return;
    }

    void IEditControl.DoRedo()
    {
      return;
    }

    void IEditControl.DoFind()
    {
      return;
    }

    void IEditControl.DoFindNext()
    {
      return;
    }
    /// <summary>
    /// Saves the project contents to the current project file.
    /// </summary>
    public void DoSave()
    {
      // Writes the in-memory projects to the current project file.
      ProjectContents.SaveFile(ProjectManagerSettings.Instance.CurrentPMFile);
    }

    /// <summary>
    /// Invoked from the Refresh button. Reloads the currently loaded ProjectManager file.
    /// </summary>
    public void DoManualRefresh()
    {
      // Saves first and then reloads the same file, so in-memory changes survive the reload.
      foreach (ProjectItem root in ProjectContents.RootItem.ChildItems)
      {
        foreach (TreeListNode node in treeList.Nodes)
        {
          if (root.Equals(node.Tag))
          {
            treeList.Nodes.Remove(node);
            break;
          }
        }
      }
      rootItems.Remove(ProjectContents.RootItem);

      // Save and reload the ProjectManager contents.
      ProjectContents.SaveFile(ProjectManagerSettings.Instance.CurrentPMFile);
      ProjectContents.LoadFile(ProjectManagerSettings.Instance.CurrentPMFile);

      PopulateItems(ProjectContents.RootItem);
      SetProject(ProjectManagerSettings.Instance.LastProject);
      treeList.Refresh();
    }

    /// <summary>
    /// Repaints the project tree.
    /// </summary>
    public void DoRefresh()
    {
      // Only repaints. Unlike DoManualRefresh and DoReload, it does not read the file.
      treeList.Refresh();
    }
    /// <summary>
    /// Invoked from menu. Reloads the currently loaded ProjectManager file.
    /// </summary>
    public void DoReload()
    {
      // Reloads without saving first, so unsaved in-memory changes are replaced by the file's
      // contents.
      foreach (ProjectItem root in ProjectContents.RootItem.ChildItems)
      {
        foreach (TreeListNode node in treeList.Nodes)
        {
          if (root.Equals(node.Tag))
          {
            treeList.Nodes.Remove(node);
            break;
          }
        }
      }
      rootItems.Remove(ProjectContents.RootItem);

      // Reload the ProjectManager contents.
      ProjectContents.LoadFile(ProjectManagerSettings.Instance.CurrentPMFile);

      PopulateItems(ProjectContents.RootItem);
      SetProject(ProjectManagerSettings.Instance.LastProject);
      treeList.Refresh();
    }

    void IEditControl.DoSelectAll()
    {
      return;
    }

    void IEditControl.DoPrint(bool prompt)
    {
      // Prints the tree itself through the DevExpress printing service.
      PrintServices.PrintDevExPrintable(treeList);
    }

    void IEditControl.DoRename()
    {
      renameItem_ItemClick(null, null);
    }

    void IEditControl.DoPrintPreview()
    {
      ((IEditControl)this).DoPrint(true);
    }

    System.Drawing.Printing.PrintDocument IEditControl.GetPrintDocument()
    {
      return null;
    }

    #region IEditControl Members

    /// <summary>
    /// Subscribers are accepted and dropped, so StatusChanged is never raised.
    /// </summary>
    event EventHandler IEditControl.StatusChanged
    {
      add
      {
      }
      remove
      {
      }
    }

    #endregion

    #endregion

    #region add to project interface

    /// <summary>
    /// Idle handler for sending to the Project Manager: disabled for folders and
    /// for items that support column categories.
    /// </summary>			
    public static void SendToProjectManagerIdle(BarItem item)
    {
      // Reads the TRLs from the invocation point that owns the menu item.
      UIActionEntry ae = UIActionEntry.GetUIActionEntry(item);			
      ITrl[] trl = ae.UIInvocationPoint.GetDataTrls();

      // Ignore directories.
      if (trl != null && trl.Length > 0)
      {
        // Disabled when the first TRL is a folder, or when any TRL supports column categories.
        // With no TRLs the item's state is left as it is.
        if (trl[0].Parser.Type == "FOLDER")
        {
          item.Enabled = false;
          return;
        }

        foreach (ITrl category in trl)
        {
          ITrlTypeExtended extendedCategory = category as ITrlTypeExtended;
          bool it = (extendedCategory != null) && extendedCategory.SupportsColumnCategories;
          if (it)
          {
            item.Enabled = false;
            return;
          }
        }
        item.Enabled = true;
      }
    }
    /// <summary>
    /// Create a new Project Manager node
    /// </summary>
    /// <param name="sender">The object sending the request</param>
    /// <param name="trls">The Trls to add to the Project Manager node</param>
    public static void Add(object sender, ITrl[] trls)
    {
      // May return null. Null or empty input, or no window, adds nothing.
      ProjectManagerControl pm = (ProjectManagerControl)Global.MainForm.GetToolWin(typeof(ProjectManagerControl), true);
      if (trls != null && trls.Length > 0 && pm != null)
      {
        // Add the actual data to project, conditionally save changes and reflect them in the project tree.
        if (pm.InvokeRequired)
        {
          pm.Invoke(new AddTrl(pm.Add), new object[] { trls, pm.treeList.FocusedNode });
          pm.Invoke(new SaveContents(pm.DoSave), null);
        }
        else
        {
          pm.Add(trls, pm.treeList.FocusedNode);
          pm.DoSave();
        }
      }
    }

    private delegate void AddTrl(ITrl[] trls, TreeListNode parentNode);

    /// <summary>
    /// Add a project folder item to a folder of the focused project
    /// </summary>
    /// <param name="trl">The Trl to add</param>
    /// <param name="foldername">The target foldername for adding the Trl</param>
    public static void Add(ITrl trl, string foldername)
    {
      // Same pattern as the TRL-array overload: add to the named folder, then save.
      ProjectManagerControl pm = (ProjectManagerControl)Global.MainForm.GetToolWin(typeof(ProjectManagerControl), true);
      if (pm != null)
      {
        // Add the actual data to project, conditionally save changes and reflect them in the project tree.
        if (pm.InvokeRequired)
        {
          pm.Invoke(new AddTrlToFolder(pm.Add), new object[] { trl, foldername, pm.treeList.FocusedNode });
          pm.Invoke(new SaveContents(pm.DoSave), null);
        }
        else
        {
          pm.Add(trl, foldername, pm.treeList.FocusedNode);
          pm.DoSave();
        }
      }
    }
    private delegate void AddTrlToFolder(ITrl trl, string foldername, TreeListNode parentNode);

    /// <summary>				
    /// Add a project-item to the ProjectManager
    /// </summary>
    /// <param name="filename">The filename of the file being added</param>
    /// <param name="foldername">The target foldername for the added Trl</param>
    public static void Add(string filename, string foldername)
    {
      // Same pattern: the file is added to the named folder, then the contents are saved.
      ProjectManagerControl pm = (ProjectManagerControl)Global.MainForm.GetToolWin(typeof(ProjectManagerControl), true);
      if (pm != null)
      {
        // Add the actual data to project, conditionally save changes and reflect them in the project tree.
        if (pm.InvokeRequired)
        {
          pm.Invoke(new AddFile(pm.Add), new object[] { filename, foldername, pm.treeList.FocusedNode });
          pm.Invoke(new SaveContents(pm.DoSave), null);
        }
        else
        {
          pm.Add(filename, foldername, pm.treeList.FocusedNode);
          pm.DoSave();
        }
      }
    }
    private delegate void AddFile(string filename, string foldername, TreeListNode parentNode);

    /// <summary>
    /// Add a Url saved search or command to the current Project Manager tab
    /// </summary>
    /// <param name="uri">The identifier for constructing a Trl</param>
    /// <param name="label">A name or description for the new ProjectManager node</param>
    public static void Add(Uri uri, string label)
    {
      GetProjectManagerControl();
      ProjectManagerControl pm = (ProjectManagerControl)Global.MainForm.GetToolWin(typeof(ProjectManagerControl), true);
      if (pm != null)
      {
        // Same thread marshalling as the other static adders, followed by a save.
        if (pm.InvokeRequired)
        {
          pm.Invoke(new AddUri(pm.Add), new object[] { uri, label, pm.treeList.FocusedNode });
          pm.Invoke(new SaveContents(pm.DoSave), null);
        }
        else
        {
          pm.Add(uri, label, pm.treeList.FocusedNode);
          pm.DoSave();
        }
      }
    }

    private delegate void AddUri(Uri uri, string label, TreeListNode parentNode);

    private delegate void SaveContents();
    #endregion

    private void newToDoList_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null && treeList.FocusedNode.Tag is ProjectItem)
      {
        // A to-do list that has focus becomes the parent itself. For any other focused item, the
        // nearest project folder is used.
        TreeListNode projectNode = treeList.FocusedNode;
        ProjectItem parentItem = (ProjectItem)projectNode.Tag;
        ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
        if (parentTrl.FolderItemType != "ToDoList")
        {
          projectNode = FindProjectNode(treeList.FocusedNode);
          parentItem = (ProjectItem)projectNode.Tag;
          parentTrl = parentItem.Trl as ProjectTrl;
        }
        if (parentTrl != null)
        {
          string listName = LineInputForm.Show(Global.ApplicationTitle,
                                               Global.GetString(typeof(ProjectManagerControl), "Enter name of new To-Do List"),
                                               Global.GetString(typeof(ProjectManagerControl), "Untitled"));
          if (listName != null)
          {
            ProjectTrl newTrl = new ProjectTrl(parentTrl.Location + "/" + TrlParser.Encode(listName), "ToDoList");
            if (ConfirmAdd(newTrl, parentTrl))
            {
              parentTrl.AddTrl(newTrl);
              PopulateItems(parentItem, projectNode);
            }
          }
        }
      }
    }

    private void newToDoItem_ItemClick(object sender, ItemClickEventArgs args)
    {
      if (treeList.FocusedNode != null && treeList.FocusedNode.Tag is ProjectItem)
      {
        // Parent selection works as in newToDoList_ItemClick: inside a focused to-do list,
        // otherwise in the nearest project folder.
        TreeListNode projectNode = treeList.FocusedNode;
        ProjectItem parentItem = (ProjectItem)projectNode.Tag;
        ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
        if (parentTrl.FolderItemType != "ToDoList")
        {
          projectNode = FindProjectNode(treeList.FocusedNode);
          parentItem = (ProjectItem)projectNode.Tag;
          parentTrl = parentItem.Trl as ProjectTrl;
        }
        if (parentTrl != null)
        {
          string itemName = LineInputForm.Show(Global.ApplicationTitle,
                                               Global.GetString(typeof(ProjectManagerControl), "Enter name of new To-Do Item"),
                                               Global.GetString(typeof(ProjectManagerControl), "To-Do Item"));
          if (itemName != null)
          {
            ITrl itemData = TrlScheme.CreateTrl("todo:///" + TrlParser.Encode(itemName), null);
            parentTrl.AddTrl(itemData);
            PopulateItems(parentItem, projectNode);
          }
        }
      }
    }

    private void sendToMenu_Click(object sender, ItemClickEventArgs e)
    {
      // For several nodes, each item's TRL name is checked and sent on its own, last selected
      // first. A missing file shows a message and the rest still continue.
      if (treeList.Selection.Count > 1)
      {
        TreeListMultiSelection selection = treeList.Selection;
        for (int i = selection.Count - 1; i >= 0; i--)
        {
          if (selection[i] != null)
          {
            ProjectItem item = selection[i].Tag as ProjectItem;
            if (item != null)
            {
              string fileName = item.Trl.Name;
              if (!File.Exists(fileName))
              {
                ConfirmationForm.Show(Confirmations.ProjectRemoveNode, ConfirmationButtons.OK, Global.ApplicationTitle,
                                      Global.GetString(typeof(ProjectManagerControl), "File not found: {0}", fileName));
              }
              else
              {
                SendToMenu.Send(fileName, e);
              }
            }
          }
        }
        return;
      }

      if (treeList.FocusedNode != null)
      {
        ProjectItem item = treeList.FocusedNode.Tag as ProjectItem;
        if (item != null)
        {
          string fileName = item.Trl.Name;
          // For a single file-scheme item, the path is read from the TRL parser's Type instead of
          // the TRL name.
          if (item.Trl.Parser.Scheme == "file")
            fileName = item.Trl.Parser.Type;

          if (!File.Exists(fileName))
          {
            ConfirmationForm.Show(Confirmations.ProjectRemoveNode, ConfirmationButtons.OK, Global.ApplicationTitle,
                                  Global.GetString(typeof(ProjectManagerControl), "File not found: {0}", fileName));
            return;
          }
          SendToMenu.Send(fileName, e);
        }
      }
    }

    private void sendToMenu_GetItemData(object sender, EventArgs e)
    {
      // The Send To entries are built when the sub-menu asks for its items, not in advance.
      SendToMenu.RenderMenu(sendToMenu, new SendToMenu.SendToItemClick(sendToMenu_Click));
    }

    private void toolTip_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
    {
      try
      {
        // Tooltips depend on the scheme: project items show the current project file, files their
        // decoded path, web items their decoded TRL, and to-do items their due date and text.
        // Errors, such as a node without a ProjectItem, are swallowed so no tooltip appears.
        TreeListHitInfo hitInfo = treeList.CalcHitInfo(e.ControlMousePosition);
        if (hitInfo.Node != null && hitInfo.Column != null)
        {
          ProjectItem item = hitInfo.Node.Tag as ProjectItem;
          toolTip.Rounded = true;
          toolTip.ShowShadow = true;
          string scheme = TrlParser.GetScheme(item.TrlPath);
          switch (scheme)
          {
            case "project":
              e.Info = new ToolTipControlInfo(hitInfo.Node, ProjectManagerSettings.Instance.CurrentPMFile.ToString());
              break;
            case "file":
              e.Info = new ToolTipControlInfo(hitInfo.Node, TrlParser.GetPath(TrlParser.Decode(item.TrlPath)));
              break;
            case "http":
            case "https":
            case "ftp":
              e.Info = new ToolTipControlInfo(hitInfo.Node, TrlParser.Decode(item.TrlPath));
              break;
            case "todo":
              string dueDate = item.DueDate == DateTime.MinValue ? string.Empty : item.DueDate.ToShortDateString();
              e.Info = new ToolTipControlInfo(hitInfo.Node,
                Global.GetString(typeof(ProjectManagerControl), "Due Date: {0}\n{1}", dueDate, item.Text));
              break;
          }
        }
      }
      catch
      {
      }
    }

    private void treeList_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      try
      {
        // To-do cells are drawn by hand: background, check image, then text offset by the image
        // width plus 2 pixels. Handled stops the default drawing.
        if (TrlParser.GetScheme(((ProjectItem)e.Node.Tag).TrlPath) == "todo")
        {
          Font font;
          Image image;
          ProjectItem item = e.Node.Tag as ProjectItem;
          // Completed items are struck through and use image 500. Open items use image 499.
          if (item.Completed)
          {
            font = new Font(e.Appearance.Font, FontStyle.Strikeout);
            image = Global.ImageList.Images[500];
          }
          else
          {
            // Overdue items are shown in red
            if (item.DueDate != DateTime.MinValue & item.DueDate < DateTime.Today)
              e.Appearance.ForeColor = Color.Red;
            font = e.Appearance.Font;
            image = Global.ImageList.Images[499];
          }

          // The whole cell is drawn here, so the default check and text drawing must stay
          // suppressed by Handled.
          e.Graphics.FillRectangle(e.Appearance.GetBackBrush(null), e.Bounds);
          e.Graphics.DrawImage(image, new Point(e.Bounds.X, e.Bounds.Y + 1));
          e.Graphics.DrawString(e.CellText, font, e.Appearance.GetForeBrush(null), e.Bounds.X + image.Width + 2, e.Bounds.Y);
          e.Handled = true;
        }
      }
      catch
      {
      }
    }

    private void treeList_MouseClick(object sender, MouseEventArgs e)
    {
      TreeListHitInfo hitInfo = treeList.CalcHitInfo(e.Location);
      // On to-do nodes, a click in the 16 by 16 pixel area at the top left of the cell toggles
      // Completed. For example, a click 10 pixels from the left edge toggles and one 20 pixels
      // away does not. The node is repainted either way.
      if (hitInfo.Node != null && TrlParser.GetScheme(((ProjectItem)hitInfo.Node.Tag).TrlPath) == "todo")
      {
        // A click on the check image toggles the completed state
        if (hitInfo.HitInfoType == HitInfoType.Cell
            && e.Location.X < hitInfo.Bounds.X + 16
            && e.Location.Y < hitInfo.Bounds.Y + 16)
        {
          ProjectItem item = hitInfo.Node.Tag as ProjectItem;
          if (item != null)
            item.Completed = !item.Completed;
        }
        treeList.InvalidateNode(hitInfo.Node);
      }
    }

    private void treeList_HiddenEditor(object sender, EventArgs e)
    {
      // Editing is turned off again whenever the editor closes, whether or not the rename was
      // committed.
      treeList.OptionsBehavior.Editable = false;
      canDelete = true;
    }

    private void remove_ItemClick(object sender, ItemClickEventArgs e)
    {
      DeleteItems();
    }

    private void DeleteItem()
    {
      // Asks first. A child is removed from its parent TRL and from the tree.
      TreeListNode node = treeList.FocusedNode;
      if (node != null)
      {
        if (node.Tag is ProjectItem)
        {
          ITrlProject parentTrl = FindParentTrl(node);
          DialogResult result =
            ConfirmationForm.Show(Confirmations.ProjectRemoveNode, ConfirmationButtons.YesNo,
                                  Global.ApplicationTitle,
                                  Global.GetString(typeof(ProjectManagerControl),
                                                   "Are you sure you want to remove the item from the project?"));
          if (result == DialogResult.Yes)
          {
            if (node.ParentNode != null)
            {
              parentTrl.RemoveItem((ProjectItem)node.Tag);
              node.ParentNode.Nodes.Remove(node);
            }
            else
            {
              // A project is a root node, and the last remaining project cannot be removed.
              // Otherwise the first remaining project is shown after removal.
              if (ProjectContents.RootItem.ChildItems.Count == 1)
              {
                ConfirmationForm.Show(Confirmations.ProjectRemoveNode, ConfirmationButtons.OK,
                  Global.ApplicationTitle,
                  Global.GetString(typeof(ProjectManagerControl), "At least one project is required."));
              }
              else
              {
                parentTrl.RemoveItem((ProjectItem)node.Tag);
                treeList.Nodes.Remove(node);
                treeList.ClearNodes();
                PopulateProjectsDropDown(ProjectContents.RootItem);
                SetProject(ProjectContents.RootItem.ChildItems[0].Label);
              }
            }
          }
        }
      }
    }

    private void DeleteItems()
    {
      // With a multi-selection, one confirmation covers all items. Removal runs from the end of
      // the selection back to the start.
      if (treeList.Selection.Count > 1)
      {
        // let's see what we're working with, from all selected items
        DialogResult result = ConfirmationForm.Show(Confirmations.ProjectRemoveNode, ConfirmationButtons.YesNo,
                                                    Global.ApplicationTitle,
                                                    Global.GetString(typeof (ProjectManagerControl),
                                                                     "Are you sure you want to remove these items from the project?"));

        if (result == DialogResult.Yes)
        {
          // Reverse iterate since foreach doesn't work with decreasing result set								
          TreeListMultiSelection selection = treeList.Selection;
          for (int i = selection.Count - 1; i >= 0; i--)
          {
            if (selection[i] != null)
            {
              ITrlProject parentTrl = FindParentTrl(selection[i]);
              parentTrl.RemoveItem((ProjectItem) selection[i].Tag);
              treeList.Nodes.Remove(selection[i]);
            }
          }

          // The tree is rebuilt from LastProject afterwards. If that project was deleted,
          // SetProject falls back to the first one.
          treeList.ClearNodes();
          PopulateProjectsDropDown(ProjectContents.RootItem);
          SetProject(ProjectManagerSettings.Instance.LastProject);
        }
      }
      else
      {
        // if we are doing single item... try that version
        DeleteItem();
      }
    }

    private void treeList_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
    {
      // Items whose path failed the existence check are drawn in gray.
      ProjectItem projectItem = e.Node.Tag as ProjectItem;
      if (projectItem != null)
      {
        if (!projectItem.IsPathValid)
        {
          e.Appearance.ForeColor = Color.Gray;
        }
      }
    }

    private void treeList_SelectionChanged(object sender, EventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        // A project root cannot be part of a multi-selection. If it has focus, the selection
        // shrinks to it alone, and a selected first root is dropped when other nodes are also
        // selected.
        if (treeList.FocusedNode.ParentNode == null & treeList.Selection.Count > 1)
        {
          treeList.Selection.Clear();
          treeList.FocusedNode.Selected = true;
        }

        if (treeList.Nodes.FirstNode != null && treeList.Nodes.FirstNode.Selected & (treeList.Selection.Count > 1))
        {
          treeList.Nodes.FirstNode.Selected = false;
        }
      }
    }

    private void openItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Open shares the double-click handler, which reads only the focused node.
      treeList_DoubleClick(null, null);
    }

    private void databaseConnectItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // All three connection commands work within a Busy scope, resolve the focused item's TRL
      // with its connection, and act only when the scheme needs a connection.
      using (new Busy())
      {
        ProjectItem projectItem = (ProjectItem)treeList.FocusedNode.Tag;
        string scheme = TrlParser.GetScheme(projectItem.TrlPath);
        TrlScheme handler = TrlScheme.SchemeHandler(scheme);
        if (handler.NeedConnection)
        {
          ITrl trl = TrlScheme.CreateTrl(projectItem.TrlPath, true);
          // Connects only when the resolved connection is not already connected.
          if (!trl.Connection.Connected)
          {
            trl.Connection.Connect();
          }
        }
      }
    }

    private void databaseDisconnectItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      using (new Busy())
      {
        ProjectItem projectItem = (ProjectItem)treeList.FocusedNode.Tag;
        string scheme = TrlParser.GetScheme(projectItem.TrlPath);
        TrlScheme handler = TrlScheme.SchemeHandler(scheme);
        if (handler.NeedConnection)
        {
          ITrl trl = TrlScheme.CreateTrl(projectItem.TrlPath, true);
          if (trl.Connection != null)
          {
            trl.Connection.Close();
          }
        }
      }
    }

    private void databaseReconnectItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      using (new Busy())
      {
        ProjectItem projectItem = (ProjectItem)treeList.FocusedNode.Tag;
        string scheme = TrlParser.GetScheme(projectItem.TrlPath);
        TrlScheme handler = TrlScheme.SchemeHandler(scheme);
        if (handler.NeedConnection)
        {
          ITrl trl = TrlScheme.CreateTrl(projectItem.TrlPath, true);
          // Reopens through ConnectionFacade with the item's stored connect options, and only if
          // closing succeeded.
          if (trl.Connection != null && trl.Connection.Close())
          {
            ConnectionFacade.GetConnection(projectItem.ConnectNode.ConnectOptions, true);
          }
        }
      }
    }

    private void executeItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        ProjectItem projectItem = treeList.FocusedNode.Tag as ProjectItem;
        // The path is the decoded TRL cut after its last '/', as in the focus handler.
        string path = TrlParser.Decode(projectItem.TrlPath);
        var ind = path.LastIndexOf("/") + 1;

        //remove '/' if it was added
        path = path.Substring(ind);
        FileAssociation association = FileAssociations.GetAssociation(path);
        Type facility = association.Facility.ImplementationType;
        // Facilities implementing IEditControlExecute are created with their parameterless
        // constructor and run the file. Export and import wizard facilities instead run the file
        // as a template when it exists.
        if (facility.GetInterface("Quest.Toad.Gui.IEditControlExecute") != null)
        {
          IEditControlExecute i = Activator.CreateInstance(facility) as IEditControlExecute;
          i.DoExecute(path);
        }
        else
        {
          if (facility.Name == "ExportWizard" && System.IO.File.Exists(path))
          {
            ExportWizard.ExecuteExportTemplate(path);
          }
          if (facility.Name == "ImportWizard" && System.IO.File.Exists(path))
          {
            ImportWizard.ExecuteImportTemplate(path);
          }
        }
      }
    }

    private void popupMenu_BeforePopup(object sender, CancelEventArgs e)
    {
      // Context menuing.
      if (treeList.FocusedNode != null)
      {
        ProjectItem projectItem = treeList.FocusedNode.Tag as ProjectItem;
        // When Execute is visible for a valid file, the first background task that exposes a file
        // name different from this path enables Execute. When Execute is hidden, creating
        // connection documents is switched off globally.
        if (executeItem.Visibility == BarItemVisibility.Always)
        {
          if (TrlParser.GetScheme(projectItem.TrlPath) == "file" && projectItem.IsPathValid)
          {
            string path = TrlParser.GetPath(projectItem.TrlPath);
            foreach (IBackgroundTask task in Global.MainForm.GetBackgroundTasks())
            {
              IBackgroundTaskExtended file = task as IBackgroundTaskExtended;
              if (file != null && path != file.FileName)
              {
                executeItem.Enabled = true;
                return;
              }
            }
            return;
          }
        }
        else
        {
          Global.CreateConnectionDocumentsEnabled = false;
        }
      }
      return;
    }

    private void treeList_AfterCollapse(object sender, NodeEventArgs e)
    {
      // Nodes showing image 165 switch to 164 on collapse, and expand reverses it, so this pair of
      // images follows the node's expanded state. Other images are not touched.
      if (e.Node.ImageIndex == 165)
      {
        e.Node.ImageIndex = 164;
        e.Node.SelectImageIndex = 164;
      }
    }

    private void treeList_AfterExpand(object sender, NodeEventArgs e)
    {
      if (e.Node.ImageIndex == 164)
      {
        e.Node.ImageIndex = 165;
        e.Node.SelectImageIndex = 165;
      }
    }

    private void newFTPItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      string displayName = null;
      XmlDocument doc = new XmlDocument();
      // No external resources are fetched when the connection XML is parsed.
      doc.XmlResolver = null;
      char[] delim = new char[] { ' ', ',', '(', ')', ':', '\t' };
      // The ftp session folder under application data is created even if no item ends up being
      // added.
      string root = Global.ApplicationDataDirectory + "\\Toad Projects\\ftp";
      if (!System.IO.Directory.Exists(root))
      {
        System.IO.Directory.CreateDirectory(root);
      }

      if ((treeList.FocusedNode != null) && (treeList.FocusedNode.Tag is ProjectItem))
      {
        TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
        ProjectItem parentItem = (ProjectItem)projectNode.Tag;
        ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
        if (parentTrl != null)
        {
          using (SelectConnection dialog = new SelectConnection())
          {
            if (dialog.ShowDialog() == DialogResult.OK)
            {
              displayName = dialog.ConnectionName;
              doc.LoadXml(dialog.ConnectionXML);                
            }
          }
          if (displayName != null)
          {
            // The session file is named after the first token of the connection name, split on
            // space, comma, parentheses, colon and tab. For example, "Prod Server" gives
            // "Prod.tfc". An existing file of that name is kept, not overwritten.
            string[] arr = displayName.Split(delim);
            string name = System.IO.Path.Combine(root, arr[0]);
            if (!File.Exists(name + ".tfc"))
            {
              doc.Save(name + ".tfc");
            }      
            // FTP items use the "edtFTP" scheme pointing at the session file, and the first token
            // becomes their description.
            ITrl itemData = TrlScheme.CreateTrl(@"edtFTP:///" + name + ".tfc", null);
            if (ConfirmAdd(itemData, parentTrl))
            {              
              itemData.Description = arr[0];
              parentTrl.AddTrl(itemData);
              PopulateItems(parentItem, projectNode);              
            }
          }
        }
      }
    }

    
    private void namedSQLItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
          ProjectItem parentItem = (ProjectItem)projectNode.Tag;
          ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
          if (parentTrl != null)
          {
            using (NamedSQLForm namedForm = new NamedSQLForm())
            {
              if (namedForm.ShowDialog() == DialogResult.OK)
              {
                if (!string.IsNullOrEmpty(TrlParser.Encode(namedForm.NamedSQL)))
                {
                  ITrl itemData = TrlScheme.CreateTrl(@"namedsql:///" + TrlParser.Encode(namedForm.NamedSQL));
                  parentItem.Text = namedForm.SQLText;
                  if (ConfirmAdd(itemData, parentTrl))
                  {
                    parentTrl.AddTrl(itemData);
                    PopulateItems(parentItem, projectNode);
                  }
                }
              }
            }
          }
        }
      }
    }

    private void newDBItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
          ProjectItem parentItem = (ProjectItem)projectNode.Tag;
          ProjectTrl parentTrl = parentItem.Trl as ProjectTrl;
          if (parentTrl != null)
          {
            // The chosen connection node is added through ProjectContents as a child of the
            // project folder, then that folder is rebuilt.
            SelectConnectionForm connFrm = new SelectConnectionForm();
            if (connFrm.ShowDialog() == DialogResult.OK)
            {
              ProjectContents.AddItem(connFrm.ConnectNode, parentItem);
              PopulateItems((ProjectItem)projectNode.Tag, projectNode);
            }
            connFrm.Dispose();
          }
        }
      }
    }

    private void newObjectItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Opens the object search form as a new document in the main window.
      ObjectSearchForm form = new ObjectSearchForm();
      Global.MainForm.AddDocument(form);
    }

    private void openProjectItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      string filename = null;
      OpenFileDialog dialog = new OpenFileDialog();      
      dialog.Filter = FileAssociations.DialogFilterForClass(GetType().FullName);
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        // Follows the same sequence as DoFileOpen, except the new path is stored before LoadFile
        // reads it and the tree is repainted at the end.
        filename = dialog.FileName;

        // Close old project, remove root nodes currently in the tree
        ProjectItem projectRoot = ProjectContents.RootItem;
        foreach (ProjectItem root in projectRoot.ChildItems)
        {
          foreach (TreeListNode node in treeList.Nodes)
          {
            if (root.Equals(node.Tag))
            {
              treeList.Nodes.Remove(node);
              break;
            }
          }
        }
        rootItems.Remove(projectRoot);

        // Save any pending changes in the old project.
        ProjectContents.SaveFile(ProjectManagerSettings.Instance.CurrentPMFile);

        // Load new project. Store new file as current project file.
        ProjectManagerSettings.Instance.CurrentPMFile = filename;
        ProjectContents.LoadFile(ProjectManagerSettings.Instance.CurrentPMFile);

        PopulateItems(ProjectContents.RootItem);
        SetProject(ProjectManagerSettings.Instance.LastProject);
        treeList.Refresh();
      }
    }

    private void saveProjectFile_ItemClick(object sender, ItemClickEventArgs e)
    {
      string filename = null;
      SaveFileDialog dialog = new SaveFileDialog();      
      dialog.Filter = FileAssociations.DialogFilterForClass(GetType().FullName);
      DialogResult result = dialog.ShowDialog();
      if (result == DialogResult.OK)
      {
        // Save As: writes the contents to the new file, makes it current, and reloads from it so
        // the tree now reflects that file.
        filename = dialog.FileName;

        // Save current project to new file.
        ProjectContents.SaveFile(filename);

        // Store new file as current project file.
        ProjectManagerSettings.Instance.CurrentPMFile = filename;

        // Reload currently opened project from new file (appears unchanged, but is a different file).
        ProjectContents.LoadFile(ProjectManagerSettings.Instance.CurrentPMFile);

        PopulateItems(ProjectContents.RootItem);
        SetProject(ProjectManagerSettings.Instance.LastProject);
        treeList.Refresh();
      }
    }

    private void recentProjectFile_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The Tag set by PopulateProjectFilesDropDown holds the full path. The file may have
      // disappeared since the list was built, hence the existence check.
      string filename = (string)e.Item.Tag;
      if (File.Exists(filename))
      {
        // Close old project, remove root nodes currently in the tree
        ProjectItem projectRoot = ProjectContents.RootItem;
        // Same close, save, switch and reload sequence as opening a project file from the dialog.
        foreach (ProjectItem root in projectRoot.ChildItems)
        {
          foreach (TreeListNode node in treeList.Nodes)
          {
            if (root.Equals(node.Tag))
            {
              treeList.Nodes.Remove(node);
              break;
            }
          }
        }
        rootItems.Remove(projectRoot);

        // Save any pending changes in the old project.
        ProjectContents.SaveFile(ProjectManagerSettings.Instance.CurrentPMFile);

        // Store new file as current project file.
        ProjectManagerSettings.Instance.CurrentPMFile = filename;
        ProjectContents.LoadFile(ProjectManagerSettings.Instance.CurrentPMFile);

        PopulateItems(ProjectContents.RootItem);
        SetProject(ProjectManagerSettings.Instance.LastProject);
        treeList.Refresh();
      }
      else
      {
        ConfirmationForm.Show(
          ConfirmationButtons.OK,
          SystemIcons.Warning,
          Global.GetString(typeof(ProjectManagerControl), "Error opening file"),
          Global.GetString(typeof(ProjectManagerControl), "File not found: {0}", filename));
      }
    }

    private void menu_GetItemData(object sender, EventArgs e)
    {
      // Rebuilds the recent-files list whenever the open button asks for its items.
      PopulateProjectFilesDropDown();
    }
    /// <summary>
    /// Send a .TER file stored in the project tree
    /// to the <c>DiagramControl</c> (er query builder)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>		
    private void sendToQueryBuilder_ItemClick(object sender, ItemClickEventArgs e)
    {
      ProjectItem item = (ProjectItem)treeList.FocusedNode.Tag;
      string scheme = TrlParser.GetScheme(item.TrlPath);

      if (scheme == "file")
      {
        // The decoded TRL is cut after its last '/' to get the local file path.
        string fileName = TrlParser.Decode(item.TrlPath);
        var ind = fileName.LastIndexOf("/") + 1;

        //remove '/' if it was added
        fileName = fileName.Substring(ind);
        string fileType = Path.GetExtension(fileName);
        if (!string.IsNullOrEmpty(fileType))
        {
          if (fileType.IndexOf(".") == 0)
            fileType = fileType.Substring(1);

          foreach (FileAssociation fa in FileAssociations.Instance)
          {
            // The extension is compared against each association's whole Extension string, not its
            // comma-separated parts. For example, an association listing "sql,tef" does not match
            // here. On a match, a new ER diagram control opens the file and sends it to the Query
            // Builder.
            if (fa.Extension.Equals(fileType, StringComparison.CurrentCultureIgnoreCase))
            {
              ErDiagramControl qb = new ErDiagramControl();
             
              // open the document and send it to the QB
              qb.DoFileOpen(fileName);
              qb.ToQueryBuilder();
              return;
            }
          }
        }
      }
    }

    /// <summary>
    /// Display the node image associated with the user connection.
    /// </summary>
    /// <param name="node">The connection node</param>
    /// <param name="conn">The connection we want to use associated icon</param>		
    /// <remarks></remarks>
    internal static void NodeImage(TreeListNode node, Connection conn)
    {
      // The provider image is the default. An open connection gets the current-connection image if
      // it is the current connection or no current connection exists, and the other-connection
      // image otherwise. A closed one gets image 221, and a null connection keeps the provider
      // image.
      ProjectItem projectItem = node.Tag as ProjectItem;
      int index = Db.Provider.Instance(
        projectItem.ConnectNode.ConnectOptions.ProviderType).ImageIndex;
      if (conn != null)
      {
        if (conn.Connected)
        {
          if (conn == Global.CurrentConnection || Global.CurrentConnection == null)
          {
            index = CurrentConnectedServiceImageIndex;
          }
          else
          {
            index = ConnectedServiceImageIndex;
          }
        }
        else
        {
          index = 221;
        }
      }
      node.SelectImageIndex = node.ImageIndex = index;
    }

    /// <summary>
    /// Each access builds a composite index from two base images.
    /// </summary>
    private static int ConnectedServiceImageIndex
    {
      get { return CompositeImageManager.CompositeImageIndex(443, 41); }
    }

    private static int CurrentConnectedServiceImageIndex
    {
      get { return CompositeImageManager.CompositeImageIndex(42, 41); }
    }

    /// <summary>
    /// Update the images of the connection nodes that match the given connection.
    /// </summary>
    /// <param name="node">The node to check and update</param>
    /// <param name="connection">The connection to match up with this node</param>
    /// <param name="closedHandler">True when the connection was closed.</param>
    private void SetConnectionNodeImage(TreeListNode node, Connection connection, bool closedHandler)
    {
      // Recursive over all descendants of the given node. Connection items whose long description
      // equals the connection's get NodeImage with the connection on open, or with null on close,
      // which resets them to the provider image.
      foreach (TreeListNode child in node.Nodes)
      {
        ProjectItem projectItem = child.Tag as ProjectItem;
        {
          if (projectItem != null && projectItem.ConnectNode != null)
          {
            if (!closedHandler)
            {
              ConnectMediator conn = connection.ConnectOptions;
              if (projectItem.ConnectNode.ConnectOptions.DescriptionLong == conn.DescriptionLong)
              {
                NodeImage(child, connection);
              }
            }
            else
            {
              if (connection != null)
              {
                ConnectMediator conn = connection.ConnectOptions;
                if (projectItem.ConnectNode.ConnectOptions.DescriptionLong == conn.DescriptionLong)
                {
                  NodeImage(child, null);
                }
              }
            }
          }
        }
        if (child.HasChildren)
        {
          SetConnectionNodeImage(child, connection, closedHandler);
        }
      }
    }

    /// <summary>
    /// Returns the Analyst browser if it is open, otherwise the ProjectManagerControl
    /// </summary>
    /// <returns>The control to add to</returns>
    private static Control GetProjectManagerControl()
    {    
      // An open Analyst browser is returned in preference to the Project Manager window.
      AnalystBrowserControl analyst = (AnalystBrowserControl)Global.MainForm.GetToolWin(typeof(AnalystBrowserControl), true, true);
      if (analyst != null)
        return analyst;

      ProjectManagerControl pm = (ProjectManagerControl)Global.MainForm.GetToolWin(typeof(ProjectManagerControl), true);
      return pm;
    }

    private void treeList_MouseDown(object sender, MouseEventArgs e)
    {
      // A right click re-runs the menu-state handler, so the context menu reflects the current
      // focus and selection when it opens.
      if (e.Button == MouseButtons.Right)
      {
        treeList_FocusedNodeChanged(sender, null);
      }
    }

    private void treeList_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
    {
    }

    private bool HasFiles(string path)
    {
      // True when the directory holds any file or subdirectory. Missing or unreadable paths throw
      // from the Directory calls.
      string[] files = Directory.GetFiles(path);
      if (files.Length > 0)
        return true;
      files = Directory.GetDirectories(path);
      if (files.Length > 0)
        return true;

      return false;
    }

    private void newDirectoryItems_ItemClick(object sender, ItemClickEventArgs e)
    {
      ProjectTrl parentTrl = null;
      if (treeList.FocusedNode != null)
      {
        if (treeList.FocusedNode.Tag is ProjectItem)
        {
          bool refresh = false;
          TreeListNode projectNode = FindProjectNode(treeList.FocusedNode);
          ProjectItem parentItem = (ProjectItem)projectNode.Tag;
          parentTrl = parentItem.Trl as ProjectTrl;
          if (parentTrl != null)
          {
            using (Gui.FolderBrowser.FolderBrowser folderDlg = new Gui.FolderBrowser.FolderBrowser())
            {
              
              folderDlg.NoNewFolderButton = true;
              folderDlg.Title = Global.GetString(typeof(ProjectManagerControl), "Add all files from the selected directory");
              folderDlg.ShowRemoteShares = true;
              folderDlg.ShowEditBox = true;
              folderDlg.BrowseForComputer = false;
              folderDlg.BrowseForPrinter = false;
              folderDlg.InitialPath = Global.ApplicationDataDirectory;
              if (folderDlg.ShowDialog() == DialogResult.OK)
              {
                try
                {
                  // Every subdirectory, at any depth, is listed, and the selected directory is
                  // appended last, so each one is processed once.
                  string[] dirs = Directory.GetDirectories(folderDlg.SelectedPath, "*.*", SearchOption.AllDirectories);
                  string[] r = new string[dirs.Length + 1];
                  dirs.CopyTo(r, 0);
                  r.SetValue(folderDlg.SelectedPath, dirs.Length);

                  dirs = r;
                  //first, start by creating folders for all that are missing
                  parentTrl = parentItem.Trl as ProjectTrl;
          
                  foreach (string dir in dirs)
                  {
                    try
                    {
                      // Each directory path is split on backslashes and segments containing ':'
                      // are skipped. Every other segment becomes a nested standard folder. For
                      // example, "C:\src\app" gives project folders src and src/app.
                      string[] DirectoryLevels = dir.Split(new string[] { "\\" }, StringSplitOptions.None);
                      string newDir = string.Empty;
                      parentTrl = parentItem.Trl as ProjectTrl;
                      for (int i = 0; i < DirectoryLevels.Length; i ++ )
                      {
                        if (!DirectoryLevels[i].Contains(":"))
                        {
                          newDir = DirectoryLevels[i];
                        }

                        if (!string.IsNullOrEmpty(newDir))
                        {
                          ProjectTrl newTrl = new ProjectTrl(parentTrl.Location + "/" + TrlParser.Encode(newDir), "Standard");
                          // An existing folder with an identical TRL makes ConfirmAdd return
                          // false, but parentTrl still moves to it below. Existing folders are
                          // therefore reused, not duplicated.
                          if (ConfirmAdd(newTrl, parentTrl))
                          {
                            parentTrl.AddTrl(newTrl);
                            PopulateItems(parentItem, projectNode);
                            parentTrl = newTrl;                                                        
                          }
                          parentTrl = newTrl;
                          
                        }
                      }
                      //Next add all the files in that directory
                      ProjectTrl filesTrl = new ProjectTrl(parentTrl.Location, "Standard") ;
                      if (this.HasFiles(dir))
                      {
                        try
                        {
                          string[] files = Directory.GetFiles(dir);
                          foreach (string innerFile in files)
                          {
                            ITrl itemData = TrlScheme.CreateTrl("file:///" + innerFile, null);
                            itemData.Description = Path.GetFileName(innerFile);
                            if (ConfirmAdd(itemData, filesTrl))
                            {
                              filesTrl.AddTrl(itemData);
                              refresh = true;
                            }
                          }
                        }
                        catch
                        {
                        }
                        
                      }
                    }
                    catch 
                    {
                    }
                  }
                }
                catch (Exception exc)
                {
                  ConfirmationForm.Show(SystemIcons.Error,
                      Global.GetString(typeof(ProjectManagerControl),
                                      "This file can not be added to the Project Manager ({0})."
                                      , exc.Message));
                }
                // Only file additions set refresh. Folder additions already rebuilt the project
                // node as they happened.
                if (refresh)
                {                  
                  PopulateItems(parentItem, projectNode);
                }
              }
            }
          }
        }
      }
    }

    private void ParentForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // The project file is written when the parent form closes, so in-memory changes are kept.
      ProjectContents.SaveFile(ProjectManagerSettings.Instance.CurrentPMFile);
    }

    private void globalBindVariables_ItemClick(object sender, ItemClickEventArgs e)
    {
      using (GlobalVariablesForm variablesForm = new GlobalVariablesForm())
      {
        // Edits the existing global bind variables, or a fresh table when none exist yet. Changes
        // are stored and saved only on OK.
        System.Data.DataTable currentTable = Quest.Toad.VirtualViews.GlobalVariablesContents.GlobalBinds ?? BindVariables.GetBindVariableTable(null);

        variablesForm.ParameterControl.Variables = currentTable;
        if (variablesForm.ShowDialog(Global.MainForm) == DialogResult.OK)
        {
          Quest.Toad.VirtualViews.GlobalVariablesContents.GlobalBinds = variablesForm.ParameterControl.Variables;
          Quest.Toad.VirtualViews.GlobalVariablesContents.SaveFile();
        }
      }
    }

    private void folderSortItem_ItemClick(object sender, ItemClickEventArgs e)
    {
      ProjectItem selectedItem = treeList.FocusedNode.Tag as ProjectItem;
      if (selectedItem != null)
      {
        // The focused item's children are sorted in place and its node rebuilt inside BeginUpdate
        // and EndUpdate, so the tree repaints once.
        treeList.BeginUpdate();
        selectedItem.ChildItems.Sort();
        treeList.FocusedNode.Nodes.Clear();
        PopulateItems(selectedItem, treeList.FocusedNode);
        treeList.EndUpdate();
      }
    }

#region Setup
/// <summary>
    /// Form overide for cleanup.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Undoes the AddSubscriber call made in the constructor, so notifications stop reaching
        // this control once it is disposed.
        NotificationManager.RemoveSubscriber(this);
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectManagerControl));
      this.barManager = new DevExpress.XtraBars.BarManager();
      this.bar = new DevExpress.XtraBars.Bar();
      this.selectProject = new DevExpress.XtraBars.BarSubItem();
      this.newProjectButton = new DevExpress.XtraBars.BarButtonItem();
      this.openProjectFile = new DevExpress.XtraBars.BarButtonItem();
      this.saveProjectFile = new DevExpress.XtraBars.BarButtonItem();
      this.globalBindVariables = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.newFolderItem = new DevExpress.XtraBars.BarButtonItem();
      this.newDirectoryItem = new DevExpress.XtraBars.BarButtonItem();
      this.newFileItem = new DevExpress.XtraBars.BarButtonItem();
      this.newUrlItem = new DevExpress.XtraBars.BarButtonItem();
      this.renameItem = new DevExpress.XtraBars.BarButtonItem();
      this.browseItem = new DevExpress.XtraBars.BarButtonItem();
      this.expandItem = new DevExpress.XtraBars.BarSubItem();
      this.expandAllItem = new DevExpress.XtraBars.BarButtonItem();
      this.expandCurrentItem = new DevExpress.XtraBars.BarButtonItem();
      this.collapseItem = new DevExpress.XtraBars.BarSubItem();
      this.collapseAllItem = new DevExpress.XtraBars.BarButtonItem();
      this.collapseCurrentItem = new DevExpress.XtraBars.BarButtonItem();
      this.newToDoItem = new DevExpress.XtraBars.BarButtonItem();
      this.sendToMenu = new DevExpress.XtraBars.BarSubItem();
      this.newItemMenu = new DevExpress.XtraBars.BarSubItem();
      this.newDirectoryItems = new DevExpress.XtraBars.BarButtonItem();
      this.newFTPItem = new DevExpress.XtraBars.BarButtonItem();
      this.newDBItem = new DevExpress.XtraBars.BarButtonItem();
      this.newObjectItem = new DevExpress.XtraBars.BarButtonItem();
      this.newToDoList = new DevExpress.XtraBars.BarButtonItem();
      this.namedSQLItem = new DevExpress.XtraBars.BarButtonItem();
      this.remove = new DevExpress.XtraBars.BarButtonItem();
      this.openItem = new DevExpress.XtraBars.BarButtonItem();
      this.executeItem = new DevExpress.XtraBars.BarButtonItem();
      this.objectSubItem = new DevExpress.XtraBars.BarSubItem();
      this.sendERtoQueryBuilder = new DevExpress.XtraBars.BarButtonItem();
      this.databaseConnectItem = new DevExpress.XtraBars.BarButtonItem();
      this.databaseReconnectItem = new DevExpress.XtraBars.BarButtonItem();
      this.databaseDisconnectItem = new DevExpress.XtraBars.BarButtonItem();
      this.folderSortItem = new DevExpress.XtraBars.BarButtonItem();
      this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.treeList = new Quest.Toad.TreeList.ToadTreeList();
      this.projectColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.popupMenu = new DevExpress.XtraBars.PopupMenu();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
      this.SuspendLayout();
      // 
      // toolTip
      // 
      this.toolTip.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
      this.toolTip.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTip_GetActiveObjectInfo);
      // 
      // barManager
      // 
      this.barManager.AllowCustomization = false;
      this.barManager.AllowQuickCustomization = false;
      this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar});
      this.barManager.DockControls.Add(this.barDockControlTop);
      this.barManager.DockControls.Add(this.barDockControlBottom);
      this.barManager.DockControls.Add(this.barDockControlLeft);
      this.barManager.DockControls.Add(this.barDockControlRight);
      this.barManager.Form = this;
      this.globalImageListManager.SetGlobalImages(this.barManager, "Images");
      this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.newFolderItem,
            this.newDirectoryItem,
            this.newFileItem,
            this.newUrlItem,
            this.renameItem,
            this.browseItem,
            this.expandItem,
            this.expandCurrentItem,
            this.expandAllItem,
            this.collapseItem,
            this.collapseCurrentItem,
            this.collapseAllItem,
            this.selectProject,
            this.newToDoItem,
            this.sendToMenu,
            this.newProjectButton,
            this.newItemMenu,
            this.remove,
            this.openItem,
            this.executeItem,
            this.objectSubItem,
            this.newToDoList,
            this.newFTPItem,
            this.namedSQLItem,
            this.newDBItem,
            this.newObjectItem,
            this.openProjectFile,
            this.saveProjectFile,
            this.sendERtoQueryBuilder,
            this.newDirectoryItems,
            this.databaseConnectItem,
            this.databaseReconnectItem,
            this.databaseDisconnectItem,
            this.globalBindVariables,
            this.folderSortItem});
      this.barManager.MaxItemId = 55;
      this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2});
      // 
      // bar
      // 
      this.bar.BarName = "Project Manager Bar";
      this.bar.DockCol = 0;
      this.bar.DockRow = 0;
      this.bar.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
      this.bar.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.selectProject),
            new DevExpress.XtraBars.LinkPersistInfo(this.newProjectButton),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.PaintStyle, this.openProjectFile, "", true, false, true, 0, null, DevExpress.XtraBars.BarItemPaintStyle.Standard),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveProjectFile, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.globalBindVariables)});
      this.bar.OptionsBar.AllowQuickCustomization = false;
      this.bar.OptionsBar.DisableClose = true;
      this.bar.OptionsBar.DisableCustomization = true;
      this.bar.OptionsBar.DrawDragBorder = false;
      this.bar.OptionsBar.UseWholeRow = true;
      resources.ApplyResources(this.bar, "bar");
      // 
      // selectProject
      // 
      resources.ApplyResources(this.selectProject, "selectProject");
      this.selectProject.Id = 20;
      this.selectProject.Name = "selectProject";
      this.selectProject.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
      // 
      // newProjectButton
      // 
      resources.ApplyResources(this.newProjectButton, "newProjectButton");
      this.newProjectButton.Id = 25;
      this.newProjectButton.ImageIndex = 32;
      this.newProjectButton.Name = "newProjectButton";
      this.newProjectButton.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newProjectItem_ItemClick);
      // 
      // openProjectFile
      // 
      resources.ApplyResources(this.openProjectFile, "openProjectFile");
      this.openProjectFile.Id = 44;
      this.openProjectFile.ImageIndex = 669;
      this.openProjectFile.MergeOrder = 4000;
      this.openProjectFile.Name = "openProjectFile";
      this.openProjectFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.openProjectItem_ItemClick);
      // 
      // saveProjectFile
      // 
      resources.ApplyResources(this.saveProjectFile, "saveProjectFile");
      this.saveProjectFile.Id = 45;
      this.saveProjectFile.ImageIndex = 670;
      this.saveProjectFile.MergeOrder = 4100;
      this.saveProjectFile.Name = "saveProjectFile";
      this.saveProjectFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.saveProjectFile_ItemClick);
      // 
      // globalBindVariables
      // 
      this.globalBindVariables.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
      resources.ApplyResources(this.globalBindVariables, "globalBindVariables");
      this.globalBindVariables.Id = 53;
      this.globalBindVariables.ImageIndex = 751;
      this.globalBindVariables.Name = "globalBindVariables";
      this.globalBindVariables.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.globalBindVariables_ItemClick);
      // 
      // barDockControlTop
      // 
      resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
      this.barDockControlTop.CausesValidation = false;
      this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
      // 
      // barDockControlBottom
      // 
      resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
      this.barDockControlBottom.CausesValidation = false;
      this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
      // 
      // barDockControlLeft
      // 
      resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
      this.barDockControlLeft.CausesValidation = false;
      this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
      // 
      // barDockControlRight
      // 
      resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
      this.barDockControlRight.CausesValidation = false;
      this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
      // 
      // newFolderItem
      // 
      resources.ApplyResources(this.newFolderItem, "newFolderItem");
      this.newFolderItem.Id = 2;
      this.newFolderItem.ImageIndex = 627;
      this.newFolderItem.Name = "newFolderItem";
      this.newFolderItem.Tag = "";
      this.newFolderItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newFolderItem_ItemClick);
      // 
      // newDirectoryItem
      // 
      resources.ApplyResources(this.newDirectoryItem, "newDirectoryItem");
      this.newDirectoryItem.Id = 3;
      this.newDirectoryItem.ImageIndex = 163;
      this.newDirectoryItem.Name = "newDirectoryItem";
      this.newDirectoryItem.Tag = "";
      this.newDirectoryItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newDirectoryItem_ItemClick);
      // 
      // newFileItem
      // 
      resources.ApplyResources(this.newFileItem, "newFileItem");
      this.newFileItem.Id = 4;
      this.newFileItem.ImageIndex = 46;
      this.newFileItem.Name = "newFileItem";
      this.newFileItem.Tag = "";
      this.newFileItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newFileItem_ItemClick);
      // 
      // newUrlItem
      // 
      resources.ApplyResources(this.newUrlItem, "newUrlItem");
      this.newUrlItem.Id = 5;
      this.newUrlItem.ImageIndex = 66;
      this.newUrlItem.Name = "newUrlItem";
      this.newUrlItem.Tag = "";
      this.newUrlItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newUrlItem_ItemClick);
      // 
      // renameItem
      // 
      resources.ApplyResources(this.renameItem, "renameItem");
      this.renameItem.Id = 6;
      this.renameItem.ImageIndex = 142;
      this.renameItem.MergeOrder = 8;
      this.renameItem.Name = "renameItem";
      this.renameItem.Tag = "";
      this.renameItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.renameItem_ItemClick);
      // 
      // browseItem
      // 
      resources.ApplyResources(this.browseItem, "browseItem");
      this.browseItem.Id = 7;
      this.browseItem.MergeOrder = 5;
      this.browseItem.Name = "browseItem";
      this.browseItem.Tag = "";
      this.browseItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.browseItem_ItemClick);
      // 
      // expandItem
      // 
      resources.ApplyResources(this.expandItem, "expandItem");
      this.expandItem.Id = 8;
      this.expandItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.expandAllItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.expandCurrentItem)});
      this.expandItem.MergeOrder = 9;
      this.expandItem.Name = "expandItem";
      this.expandItem.Tag = "";
      // 
      // expandAllItem
      // 
      resources.ApplyResources(this.expandAllItem, "expandAllItem");
      this.expandAllItem.Id = 10;
      this.expandAllItem.Name = "expandAllItem";
      this.expandAllItem.Tag = "";
      this.expandAllItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.expandAllItem_ItemClick);
      // 
      // expandCurrentItem
      // 
      resources.ApplyResources(this.expandCurrentItem, "expandCurrentItem");
      this.expandCurrentItem.Id = 9;
      this.expandCurrentItem.Name = "expandCurrentItem";
      this.expandCurrentItem.Tag = "";
      this.expandCurrentItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.expandCurrentItem_ItemClick);
      // 
      // collapseItem
      // 
      resources.ApplyResources(this.collapseItem, "collapseItem");
      this.collapseItem.Id = 11;
      this.collapseItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.collapseAllItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.collapseCurrentItem)});
      this.collapseItem.MergeOrder = 10;
      this.collapseItem.Name = "collapseItem";
      this.collapseItem.Tag = "";
      // 
      // collapseAllItem
      // 
      resources.ApplyResources(this.collapseAllItem, "collapseAllItem");
      this.collapseAllItem.Id = 13;
      this.collapseAllItem.Name = "collapseAllItem";
      this.collapseAllItem.Tag = "";
      this.collapseAllItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.collapseAllItem_ItemClick);
      // 
      // collapseCurrentItem
      // 
      resources.ApplyResources(this.collapseCurrentItem, "collapseCurrentItem");
      this.collapseCurrentItem.Id = 12;
      this.collapseCurrentItem.Name = "collapseCurrentItem";
      this.collapseCurrentItem.Tag = "";
      this.collapseCurrentItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.collapseCurrentItem_ItemClick);
      // 
      // newToDoItem
      // 
      resources.ApplyResources(this.newToDoItem, "newToDoItem");
      this.newToDoItem.Id = 22;
      this.newToDoItem.ImageIndex = 498;
      this.newToDoItem.Name = "newToDoItem";
      this.newToDoItem.Tag = "";
      this.newToDoItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newToDoItem_ItemClick);
      // 
      // sendToMenu
      // 
      resources.ApplyResources(this.sendToMenu, "sendToMenu");
      this.sendToMenu.Id = 23;
      this.sendToMenu.MergeOrder = 6000;
      this.sendToMenu.Name = "sendToMenu";
      this.sendToMenu.Tag = "2";
      this.sendToMenu.GetItemData += new System.EventHandler(this.sendToMenu_GetItemData);
      // 
      // newItemMenu
      // 
      resources.ApplyResources(this.newItemMenu, "newItemMenu");
      this.newItemMenu.Id = 26;
      this.newItemMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Caption, this.newFolderItem, "New &Folder"),
            new DevExpress.XtraBars.LinkPersistInfo(this.newDirectoryItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.newDirectoryItems),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Caption, this.newFileItem, "&Existing File"),
            new DevExpress.XtraBars.LinkPersistInfo(this.newFTPItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.newUrlItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.newDBItem, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.newObjectItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.newToDoList, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.newToDoItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.namedSQLItem)});
      this.newItemMenu.MergeOrder = 4000;
      this.newItemMenu.Name = "newItemMenu";
      this.newItemMenu.Tag = "";
      // 
      // newDirectoryItems
      // 
      resources.ApplyResources(this.newDirectoryItems, "newDirectoryItems");
      this.newDirectoryItems.Id = 51;
      this.newDirectoryItems.ImageIndex = 46;
      this.newDirectoryItems.Name = "newDirectoryItems";
      this.newDirectoryItems.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newDirectoryItems_ItemClick);
      // 
      // newFTPItem
      // 
      resources.ApplyResources(this.newFTPItem, "newFTPItem");
      this.newFTPItem.Id = 40;
      this.newFTPItem.ImageIndex = 592;
      this.newFTPItem.Name = "newFTPItem";
      this.newFTPItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newFTPItem_ItemClick);
      // 
      // newDBItem
      // 
      resources.ApplyResources(this.newDBItem, "newDBItem");
      this.newDBItem.Id = 42;
      this.newDBItem.ImageIndex = 40;
      this.newDBItem.Name = "newDBItem";
      this.newDBItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newDBItem_ItemClick);
      // 
      // newObjectItem
      // 
      resources.ApplyResources(this.newObjectItem, "newObjectItem");
      this.newObjectItem.Id = 43;
      this.newObjectItem.Name = "newObjectItem";
      this.newObjectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newObjectItem_ItemClick);
      // 
      // newToDoList
      // 
      resources.ApplyResources(this.newToDoList, "newToDoList");
      this.newToDoList.Id = 39;
      this.newToDoList.ImageIndex = 204;
      this.newToDoList.Name = "newToDoList";
      this.newToDoList.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.newToDoList_ItemClick);
      // 
      // namedSQLItem
      // 
      resources.ApplyResources(this.namedSQLItem, "namedSQLItem");
      this.namedSQLItem.Id = 41;
      this.namedSQLItem.ImageIndex = 124;
      this.namedSQLItem.Name = "namedSQLItem";
      this.namedSQLItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.namedSQLItem_ItemClick);
      // 
      // remove
      // 
      resources.ApplyResources(this.remove, "remove");
      this.remove.Id = 35;
      this.remove.ImageIndex = 7;
      this.remove.MergeOrder = 7000;
      this.remove.Name = "remove";
      this.remove.Tag = "";
      this.remove.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.remove_ItemClick);
      // 
      // openItem
      // 
      resources.ApplyResources(this.openItem, "openItem");
      this.openItem.Id = 36;
      this.openItem.MergeOrder = 1000;
      this.openItem.Name = "openItem";
      this.openItem.Tag = "";
      this.openItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.openItem_ItemClick);
      // 
      // executeItem
      // 
      resources.ApplyResources(this.executeItem, "executeItem");
      this.executeItem.Id = 37;
      this.executeItem.ImageIndex = 119;
      this.executeItem.MergeOrder = 2000;
      this.executeItem.Name = "executeItem";
      this.executeItem.Tag = "1";
      this.executeItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.executeItem_ItemClick);
      // 
      // objectSubItem
      // 
      resources.ApplyResources(this.objectSubItem, "objectSubItem");
      this.objectSubItem.Id = 38;
      this.objectSubItem.MergeOrder = 3000;
      this.objectSubItem.Name = "objectSubItem";
      // 
      // sendERtoQueryBuilder
      // 
      resources.ApplyResources(this.sendERtoQueryBuilder, "sendERtoQueryBuilder");
      this.sendERtoQueryBuilder.Id = 50;
      this.sendERtoQueryBuilder.ImageIndex = 745;
      this.sendERtoQueryBuilder.Name = "sendERtoQueryBuilder";
      this.sendERtoQueryBuilder.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.sendToQueryBuilder_ItemClick);
      // 
      // databaseConnectItem
      // 
      resources.ApplyResources(this.databaseConnectItem, "databaseConnectItem");
      this.databaseConnectItem.Id = 4242;
      this.databaseConnectItem.ImageIndex = 40;
      this.databaseConnectItem.Name = "databaseConnectItem";
      this.databaseConnectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.databaseConnectItem_ItemClick);
      // 
      // databaseReconnectItem
      // 
      resources.ApplyResources(this.databaseReconnectItem, "databaseReconnectItem");
      this.databaseReconnectItem.Id = 4244;
      this.databaseReconnectItem.Name = "databaseReconnectItem";
      this.databaseReconnectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.databaseReconnectItem_ItemClick);
      // 
      // databaseDisconnectItem
      // 
      resources.ApplyResources(this.databaseDisconnectItem, "databaseDisconnectItem");
      this.databaseDisconnectItem.Id = 4243;
      this.databaseDisconnectItem.Name = "databaseDisconnectItem";
      this.databaseDisconnectItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.databaseDisconnectItem_ItemClick);
      // 
      // folderSortItem
      // 
      resources.ApplyResources(this.folderSortItem, "folderSortItem");
      this.folderSortItem.Id = 54;
      this.folderSortItem.ImageIndex = 403;
      this.folderSortItem.Name = "folderSortItem";
      this.folderSortItem.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.folderSortItem_ItemClick);
      // 
      // repositoryItemComboBox1
      // 
      resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
      this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
      this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
      // 
      // repositoryItemComboBox2
      // 
      resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
      this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
      this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
      // 
      // treeList
      // 
      this.treeList.AllowDrop = true;
      this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.projectColumn});
      resources.ApplyResources(this.treeList, "treeList");
      this.globalImageListManager.SetGlobalImages(this.treeList, "SelectImageList");
      this.helpTopicProvider.SetHelpFile(this.treeList, "");
      this.helpTopicProvider.SetHelpTopic(this.treeList, "");
      this.treeList.Name = "treeList";
      this.treeList.OptionsBehavior.AllowIncrementalSearch = true;
      this.treeList.OptionsBehavior.AutoMoveRowFocus = true;
      this.treeList.OptionsBehavior.AutoNodeHeight = false;
      this.treeList.OptionsBehavior.AutoSelectAllInEditor = false;
      this.treeList.OptionsBehavior.CanCloneNodesOnDrop = true;
      this.treeList.OptionsBehavior.DragNodes = true;
      this.treeList.OptionsBehavior.Editable = false;
      this.treeList.OptionsBehavior.MoveOnEdit = false;
      this.treeList.OptionsMenu.EnableColumnMenu = false;
      this.treeList.OptionsMenu.EnableFooterMenu = false;
      this.treeList.OptionsPrint.UsePrintStyles = true;
      this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.treeList.OptionsSelection.MultiSelect = true;
      this.treeList.OptionsView.ShowColumns = false;
      this.treeList.OptionsView.ShowHorzLines = false;
      this.treeList.OptionsView.ShowIndicator = false;
      this.treeList.OptionsView.ShowVertLines = false;
      this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemEdit});
      this.treeList.ToolTipController = this.toolTip;
      this.treeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
      this.treeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.treeList_NodeCellStyle);
      this.treeList.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.treeList_BeforeDragNode);
      this.treeList.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList_AfterExpand);
      this.treeList.AfterCollapse += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList_AfterCollapse);
      this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeList_FocusedNodeChanged);
      this.treeList.SelectionChanged += new System.EventHandler(this.treeList_SelectionChanged);
      this.treeList.HiddenEditor += new System.EventHandler(this.treeList_HiddenEditor);
      this.treeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeList_CustomDrawNodeCell);
      this.treeList.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList_CellValueChanged);
      this.treeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.treeList_DragDrop);
      this.treeList.DragOver += new System.Windows.Forms.DragEventHandler(this.treeList_DragOver);
      this.treeList.DoubleClick += new System.EventHandler(this.treeList_DoubleClick);
      this.treeList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseClick);
      this.treeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeList_MouseDown);
      // 
      // projectColumn
      // 
      resources.ApplyResources(this.projectColumn, "projectColumn");
      this.projectColumn.ColumnEdit = this.repositoryItemEdit;
      this.projectColumn.FieldName = "projectColumn";
      this.projectColumn.Name = "projectColumn";
      this.projectColumn.OptionsColumn.AllowMove = false;
      this.projectColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.projectColumn.OptionsColumn.AllowSize = false;
      this.projectColumn.OptionsColumn.AllowSort = false;
      this.projectColumn.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemEdit
      // 
      resources.ApplyResources(this.repositoryItemEdit, "repositoryItemEdit");
      this.repositoryItemEdit.Name = "repositoryItemEdit";
      // 
      // popupMenu
      // 
      this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.openItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.executeItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.objectSubItem),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Caption, this.sendERtoQueryBuilder, "Send to Quer&y Builder"),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Caption, this.newItemMenu, "&Add", true),
            new DevExpress.XtraBars.LinkPersistInfo(this.browseItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.sendToMenu),
            new DevExpress.XtraBars.LinkPersistInfo(this.remove, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.databaseConnectItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.databaseReconnectItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.databaseDisconnectItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.renameItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.folderSortItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.expandItem),
            new DevExpress.XtraBars.LinkPersistInfo(this.collapseItem)});
      this.popupMenu.Manager = this.barManager;
      this.popupMenu.Name = "popupMenu";
      this.popupMenu.BeforePopup += new System.ComponentModel.CancelEventHandler(this.popupMenu_BeforePopup);
      // 
      // ProjectManagerControl
      // 
      this.Controls.Add(this.treeList);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "Project_Manager\\Project_Manager.htm");
      this.Name = "ProjectManagerControl";
      resources.ApplyResources(this, "$this");
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion Setup    
    #region Inner classes

    /// <summary>
    /// Save a copied item from ProjectManagers tree control
    /// </summary>
    [Serializable]
    public sealed class CopiedItem
    {
      /// <summary>
      /// Unique identifier for TreeListNode
      /// </summary>
      public int NodeId;
      /// <summary>
      /// True when the item was cut instead of copied
      /// </summary>
      public bool Cut;

      /// <summary>
      /// Remember the identifier of a TreeListNode
      /// </summary>
      /// <param name="node">TreeListNode</param>
      /// <param name="cut">True when the item was cut</param>		
      public CopiedItem(TreeListNode node, bool cut)
      {
        // Node ids identify nodes only within this tree, so DoPaste looks the id up with
        // FindNodeByID. The Cut flag decides between move and copy there.
        this.NodeId = node.Id;
        this.Cut = cut;
      }
    }

    #endregion    

  }
}
