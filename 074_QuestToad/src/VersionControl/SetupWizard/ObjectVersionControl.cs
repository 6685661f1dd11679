/*
 * Shows a checkable tree of database objects and lets the user choose which of them a
 * RepositorySetting puts under version control. SetRepositorySetting stores the setting, the
 * connection and the connection's schema parser type, then rebuilds the tree. Top-level nodes come
 * from non-system schemas, filtered by DatabaseId, and from type entries that sit outside schemas.
 * Each is marked as having children, so its contents load on first expand. Clicking a node's state
 * image or pressing Space changes control in the setting, after which every loaded node's check is
 * re-read from the setting instead of being edited directly. The check lives in the colInclude
 * cell and is drawn as a state image.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;
using Quest.Toad.Util;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using CheckState=System.Windows.Forms.CheckState;
using Point=System.Drawing.Point;

namespace Quest.Toad.VersionControl.SetupWizard
{
	/// <summary>
	/// Summary description for ObjectVersionControl.
	/// </summary>
	public sealed class ObjectVersionControl : BaseUserControl
	{
		private System.ComponentModel.IContainer components;
        private ToadTreeList objectTree;
		private TreeListColumn colName;
		private TreeListColumn colImageIndex;
		private GlobalImageListManager globalImageListManager;
        private PopupMenu popupMenu;
        private BarManager barManager;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
		private TreeListColumn colInclude;
        private BarButtonItem bbiCheckAll;
        private BarButtonItem bbiUncheckAll;
    private System.Windows.Forms.ImageList imageListCheckBoxes;
    private RepositorySetting repositorySetting;
    private IConnection connection;
    private string schemaType;


        
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectVersionControl));
      this.objectTree = new Quest.Toad.TreeList.ToadTreeList();
      this.colInclude = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.colImageIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.globalImageListManager = new Quest.Toad.Controls.GlobalImageListManager(this.components);
      this.barManager = new DevExpress.XtraBars.BarManager(this.components);
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.bbiCheckAll = new DevExpress.XtraBars.BarButtonItem();
      this.bbiUncheckAll = new DevExpress.XtraBars.BarButtonItem();
      this.popupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
      this.imageListCheckBoxes = new System.Windows.Forms.ImageList(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.objectTree)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).BeginInit();
      this.SuspendLayout();
      // 
      // objectTree
      // 
      this.objectTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
      this.colInclude,
      this.colName,
      this.colImageIndex});
      resources.ApplyResources(this.objectTree, "objectTree");
      this.globalImageListManager.SetGlobalImageList(this.objectTree, ((System.Collections.Specialized.StringCollection)(resources.GetObject("objectTree.GlobalImageList"))));
      this.helpTopicProvider.SetHelpFile(this.objectTree, "");
      this.helpTopicProvider.SetHelpTopic(this.objectTree, "");
      this.objectTree.Name = "objectTree";
      this.objectTree.OptionsMenu.EnableColumnMenu = false;
      this.objectTree.OptionsMenu.EnableFooterMenu = false;
      this.objectTree.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.objectTree.OptionsView.ShowColumns = false;
      this.objectTree.OptionsView.ShowIndicator = false;
      this.objectTree.OptionsView.ShowVertLines = false;
      this.objectTree.StateImageList = this.imageListCheckBoxes;
      this.objectTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.objectTree_MouseDown);
      this.objectTree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.objectTree_KeyDown);
      this.objectTree.GetStateImage += new DevExpress.XtraTreeList.GetStateImageEventHandler(this.objectTree_GetStateImage);
      this.objectTree.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.objectTree_BeforeExpand);
      // 
      // colInclude
      // 
      resources.ApplyResources(this.colInclude, "colInclude");
      this.colInclude.FieldName = "Check";
      this.colInclude.Name = "colInclude";
      this.colInclude.OptionsColumn.AllowMove = false;
      this.colInclude.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.colInclude.OptionsColumn.AllowSize = false;
      this.colInclude.OptionsColumn.AllowSort = false;
      this.colInclude.OptionsColumn.FixedWidth = true;
      this.colInclude.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // colName
      // 
      resources.ApplyResources(this.colName, "colName");
      this.colName.FieldName = "Name";
      this.colName.Name = "colName";
      this.colName.OptionsColumn.AllowEdit = false;
      this.colName.OptionsColumn.AllowMove = false;
      this.colName.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.colName.OptionsColumn.AllowSize = false;
      this.colName.OptionsColumn.AllowSort = false;
      this.colName.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // colImageIndex
      // 
      resources.ApplyResources(this.colImageIndex, "colImageIndex");
      this.colImageIndex.FieldName = "ImageIndex";
      this.colImageIndex.Name = "colImageIndex";
      this.colImageIndex.OptionsColumn.AllowEdit = false;
      this.colImageIndex.OptionsColumn.AllowFocus = false;
      this.colImageIndex.OptionsColumn.AllowMove = false;
      this.colImageIndex.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.colImageIndex.OptionsColumn.AllowSize = false;
      this.colImageIndex.OptionsColumn.AllowSort = false;
      this.colImageIndex.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // barManager
      // 
      this.barManager.DockControls.Add(this.barDockControlTop);
      this.barManager.DockControls.Add(this.barDockControlBottom);
      this.barManager.DockControls.Add(this.barDockControlLeft);
      this.barManager.DockControls.Add(this.barDockControlRight);
      this.barManager.Form = this;
      this.globalImageListManager.SetGlobalImageList(this.barManager, ((System.Collections.Specialized.StringCollection)(resources.GetObject("barManager.GlobalImageList"))));
      this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
      this.bbiCheckAll,
      this.bbiUncheckAll});
      this.barManager.MaxItemId = 4;
      this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
      this.toolTip.SetSuperTip(this.barDockControlTop, null);
      this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
      this.toolTip.SetSuperTip(this.barDockControlBottom, null);
      this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
      this.toolTip.SetSuperTip(this.barDockControlLeft, null);
      this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
      this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
      this.toolTip.SetSuperTip(this.barDockControlRight, null);
      // 
      // bbiCheckAll
      // 
      resources.ApplyResources(this.bbiCheckAll, "bbiCheckAll");
      this.bbiCheckAll.Id = 2;
      this.bbiCheckAll.Name = "bbiCheckAll";
      this.bbiCheckAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiCheckAll_ItemClick);
      // 
      // bbiUncheckAll
      // 
      resources.ApplyResources(this.bbiUncheckAll, "bbiUncheckAll");
      this.bbiUncheckAll.Id = 3;
      this.bbiUncheckAll.Name = "bbiUncheckAll";
      this.bbiUncheckAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiUncheckAll_ItemClick);
      // 
      // popupMenu
      // 
      this.popupMenu.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
      new DevExpress.XtraBars.LinkPersistInfo(this.bbiCheckAll),
      new DevExpress.XtraBars.LinkPersistInfo(this.bbiUncheckAll)});
      this.popupMenu.Manager = this.barManager;
      this.popupMenu.Name = "popupMenu";
      // 
      // imageListCheckBoxes
      // 
      this.imageListCheckBoxes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCheckBoxes.ImageStream")));
      this.imageListCheckBoxes.TransparentColor = System.Drawing.Color.Magenta;
      this.imageListCheckBoxes.Images.SetKeyName(0, "");
      this.imageListCheckBoxes.Images.SetKeyName(1, "");
      this.imageListCheckBoxes.Images.SetKeyName(2, "");
      // 
      // ObjectVersionControl
      // 
      this.Controls.Add(this.objectTree);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.Name = "ObjectVersionControl";
      resources.ApplyResources(this, "$this");
      this.toolTip.SetSuperTip(this, null);
      ((System.ComponentModel.ISupportInitialize)(this.objectTree)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.popupMenu)).EndInit();
      this.ResumeLayout(false);

    
    }
		#endregion
    public ObjectVersionControl()
      : base()
    {
      InitializeComponent();
      // Node image indexes from TrlToImageIndex are looked up in this shared list.
      objectTree.SelectImageList = Global.ImageList;
    }

    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal IConnection Connection
    { 
      get { return connection; } 
    }
    
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal RepositorySetting RepositorySetting
    { 
      get { return repositorySetting; } 
    }
    public void SetRepositorySetting(RepositorySetting newSetting, IConnection newConnection)
    {
      // Captured once here, and later compared with parser types to tell schema nodes from other
      // nodes; a null connection leaves it null.
      schemaType = ((newConnection != null) ? newConnection.SchemaTrl.Parser.Type : null);
      connection = newConnection;
      repositorySetting = newSetting;
      RepositorySettingChanged();
    }
    private void RepositorySettingChanged()
    {
      RebuildObjectTree();
    }
    private void RebuildObjectTree()
    {
      // The try/finally ensures EndUpdate runs even if building throws, so the tree is not left
      // locked.
      objectTree.BeginUpdate();
      try
      {
        objectTree.Nodes.Clear();

        BuildConnectionTree();

        // Recomputes every check from the setting after the nodes exist, using the same rules as
        // after a toggle.
        RefreshTree();
      }
      finally
      {
        objectTree.EndUpdate();
      }
    }
    private void BuildConnectionTree()
    {
      // A file-controlled setting, or a missing connection or setting, leaves the tree empty.
      if ((connection != null) && (repositorySetting != null) && !repositorySetting.FileControl)
      {
        ITrlList typeTrl = connection.TypeTrl as ITrlList;
        ITrlList schemaTrl = connection.SchemaTrl as ITrlList;

        if (schemaTrl != null)
        {
          // folders to display
          foreach(ITrl trl in schemaTrl.GetTrls())
          {
            ObjectTrl objectTrl = trl as ObjectTrl;
            // Entries that are not ObjectTrl pass through; only an ObjectTrl flagged SystemObject
            // is skipped.
            if ((objectTrl == null) || (!objectTrl.SystemObject))
            {
              // An empty DatabaseId shows every schema; otherwise only the schema whose name
              // equals it is shown.
              if ((repositorySetting == null) || String.IsNullOrEmpty(repositorySetting.DatabaseId) || (repositorySetting.DatabaseId == trl.Name))
              {
                int imageIndex = TrlToImageIndex(trl);
                // A short result maps 1 to Checked, 0 to Unchecked and any other value to
                // Indeterminate, the same as TrlDBControlledToCheck.
                short dbControlled = repositorySetting.AreDatabaseTypesControlled(trl);
                // Lower-cased with the current culture and filled into the "{0} {1} objects" label
                // after the schema name.
                string displayNodeDb = CultureInfo.CurrentCulture.TextInfo.ToLower(connection.Scheme.ResolveDisplayName(connection, connection.SchemaTrl.Parser.Type));
                TreeListNode node = objectTree.AppendNode(
                  new Object[] { 
                    ((dbControlled == 1) ? CheckState.Checked : ((dbControlled == 0) ? CheckState.Unchecked : CheckState.Indeterminate)),
                    Global.GetString(typeof(ObjectVersionControl), "{0} {1} objects", trl.Name, displayNodeDb),
                    imageIndex
                  },
                  null
                );
                node.SelectImageIndex = node.ImageIndex = imageIndex;
                node.Tag = trl;
                // Having HasChildren set without child nodes shows an expand button; the children
                // are filled in by ExpandNode on the first expand.
                node.HasChildren = true;
              }
            }
          }
        }

        if (typeTrl != null)
        {
          TrlCollection trls = null;
          // Lists that implement ITrlVCObjectEnum supply their own version-control list, and the
          // others fall back to the full list.
          ITrlVCObjectEnum objectEnum = typeTrl as ITrlVCObjectEnum;
          if (objectEnum != null)
          {
            trls = objectEnum.GetVCListTrls();
          }
          else
          {
            trls = typeTrl.GetTrls();
          }
          foreach(ITrl currentTrl in trls)
          {
            if (RepositoryManager.IsSupported(currentTrl))
            {
              ITrlType trlType = (currentTrl as ITrlType);
              // Entries that are not ITrlType, or whose InSchema is set, get no top-level node.
              if ((trlType != null) && (!trlType.InSchema))
              {
                int imageIndex = TrlToImageIndex(currentTrl);
                TreeListNode node = objectTree.AppendNode(
                  new Object[] { 
                    TrlToCheck(currentTrl),
                    currentTrl.Description,
                    imageIndex
                  },
                  null
                );
                node.ImageIndex = imageIndex;
                node.Tag = currentTrl;
                node.HasChildren = true;
              }
            }
          }
        }
      }
    }
    private void ExpandNode(TreeListNode parentNode)
    {
      // Loads children only once; a node that already has children, or whose HasChildren is false,
      // is left as it is.
      if ((parentNode.Nodes.Count == 0) && parentNode.HasChildren)
      {
        objectTree.BeginUpdate();
        try
        {
          ITrl parentTrl = (parentNode.Tag as ITrl);
          if (parentTrl != null)
          {
            ExpandNode(parentTrl, parentNode);
          }
          // If loading produced nothing, HasChildren is cleared so the expand button disappears
          // and the node is not queried again.
          if (parentNode.Nodes.Count == 0)
          {
            parentNode.HasChildren = false;
          }
        }
        finally
        {
          objectTree.EndUpdate();
        }
      }
    }
    /// <summary>
    /// Returns -1 when the entry provides no image.
    /// </summary>
    private int TrlToImageIndex(ITrl trl)
    {
      ITrlImages trlImages = trl as ITrlImages;
      if (trlImages == null)
      {
        return -1;
      }
      return trlImages.ImageIndex;
    }
    /// <summary>
    /// Fully controlled is checked first, so it wins over mixed control.
    /// </summary>
    private CheckState TrlToCheck(ITrl trl)
    {
      if (repositorySetting.IsControlled(trl))
      {
        return CheckState.Checked;
      }

      if (repositorySetting.IsMixedControlled(trl))
      {
        return CheckState.Indeterminate;
      }

      return CheckState.Unchecked;
    }
    private CheckState TrlDBControlledToCheck(ITrl trl)
    {
      short control = repositorySetting.AreDatabaseTypesControlled(trl);
      if (control == 0)
      {
        return CheckState.Unchecked;
      }
      if (control == 1)
      {
        return CheckState.Checked;
      }
      return CheckState.Indeterminate;
    }
    private void ExpandNode(ITrl parentTrl, TreeListNode parentNode)
    {
      ITrlList list = parentTrl as ITrlList;
      if (list != null)
      {
        // Top-level nodes always expand, while a deeper node expands only when its parser type
        // differs from its connection's schema type; otherwise no children are added and
        // HasChildren is later cleared.
        if ((parentNode.ParentNode == null) || (parentTrl.Parser.Type != parentTrl.Connection.SchemaTrl.Parser.Type))
        {
          TrlCollection childrenTrls = null;

          ITrlVCObjectEnum trlVC = parentTrl as ITrlVCObjectEnum;
          if (trlVC != null)
          {
            childrenTrls = trlVC.GetVCListTrls();
          }
          else
          {
            childrenTrls = list.GetTrls();
          }

          foreach (ITrl childTrl in childrenTrls)
          {
            if (RepositoryManager.IsSupported(childTrl))
            {
              ITrlVCName trlName = (childTrl as ITrlVCName);
              TreeListNode node = parentNode.TreeList.AppendNode(
                new Object[] { 
                  TrlToCheck(childTrl),
                  ((trlName != null) ? trlName.GetDisplayName() : childTrl.Name),
                  TrlToImageIndex(childTrl)
                },
                parentNode
                );
              node.Tag = childTrl;
              // Only children of schema-type parents get an expand button; all other children are
              // leaves.
              node.HasChildren = (schemaType == parentTrl.Parser.Type);
            }
          }
        }
      }
    }
    private void objectTree_BeforeExpand(object sender, BeforeExpandEventArgs e)
    {
      using (new Busy())
      {
        ExpandNode(e.Node);
        // CanExpand follows the outcome of loading, so a node that turned out empty does not open.
        e.CanExpand = e.Node.HasChildren;
      }
    }
    private void ToggleCheck(TreeListNode node)
    {
      node.TreeList.BeginUpdate();
      try
      {
        using (new Busy())
        {
          ITrl trl = (node.Tag as ITrl);
          if (trl != null)
          {
            // A top-level schema node toggles its database types as a whole: a result of 1 removes
            // them, and 0 or mixed adds them.
            if ((trl.Parser.Type == schemaType) && (node.ParentNode == null))
            {
              if (repositorySetting.AreDatabaseTypesControlled(trl) == 1)
              {
                repositorySetting.RemoveDatabaseTypes(trl);
              }
              else
              {
                repositorySetting.AddDatabaseTypes(trl);
              }
            }
            else if (repositorySetting.IsControlled(trl))
            {
              // A controlled entry is removed together with its children, while a mixed or
              // uncontrolled entry is added, so mixed becomes controlled.
              repositorySetting.RemoveTrlAndChildren(trl);
            }
            else if (repositorySetting.IsMixedControlled(trl))
            {
              repositorySetting.AddControl(trl);
            }
            else
            {
              repositorySetting.AddControl(trl);
            }
          }
          // The setting holds the state, so the whole tree is re-read rather than only the clicked
          // node.
          RefreshTree();
        }
      }
      finally
      {
        node.TreeList.EndUpdate();
      }
    }
    private void RefreshTree()
    {
      foreach(TreeListNode node in objectTree.Nodes)
      {
        RefreshTree(node);
      }
    }
    private void RefreshTree(TreeListNode node)
    {
      ITrl trl = (node.Tag as ITrl);
      // Top-level schema-type nodes use the database-level check; every other node uses
      // TrlToCheck.
      if ((trl != null) && (trl.Parser.Type == schemaType))
      {
        if (node.ParentNode != null)
        {
          node.SetValue(colInclude, TrlToCheck(node.Tag as ITrl));
        }
        else
        {
          node.SetValue(colInclude, TrlDBControlledToCheck(trl));
        }
      }
      else
      {
        node.SetValue(colInclude, TrlToCheck(node.Tag as ITrl));
      }
      // Recurses only into nodes already loaded; unexpanded branches get their checks when they
      // are built.
      foreach(TreeListNode child in node.Nodes)
      {
        RefreshTree(child);
      }
    }

    private void bbiCheckAll_ItemClick(object sender, ItemClickEventArgs e)
    {
      // All top level objects should be added
      foreach(TreeListNode node in objectTree.Nodes)
      {
        // Only root nodes are passed, and their descendants' checks come from the setting on
        // refresh.
        repositorySetting.AddControl(node.Tag as ITrl);
      }
      RefreshTree();
    }

    private void bbiUncheckAll_ItemClick(object sender, ItemClickEventArgs e)
    {
      // All top level objects should be removed
      foreach(TreeListNode node in objectTree.Nodes)
      {
        repositorySetting.RemoveTrlAndChildren(node.Tag as ITrl);
      }
      RefreshTree();
    }


    private void objectTree_GetStateImage(object sender, DevExpress.XtraTreeList.GetStateImageEventArgs e)
    {
      // The cast relies on every node's colInclude cell holding a CheckState, which each
      // AppendNode call supplies.
      CheckState status = (CheckState)(e.Node.GetValue(colInclude));
      if (status == CheckState.Checked)
      {
        // Indexes into imageListCheckBoxes: 0 for checked, 1 for indeterminate, 2 for unchecked.
        e.NodeImageIndex = 0;
      }
      else if (status == CheckState.Indeterminate)
      {
        e.NodeImageIndex = 1;
      }
      else
      {
        e.NodeImageIndex = 2;
      }
    }

    private void objectTree_KeyDown(object sender, KeyEventArgs e)
    {
      // KeyData includes modifiers, so Shift+Space or Ctrl+Space does not toggle.
      if (e.KeyData == Keys.Space)
      {
        TreeListNode focusedNode = (sender as ToadTreeList).FocusedNode;
        if (focusedNode != null)
        {
          ToggleCheck(focusedNode);
        }
      }
    }

    private void objectTree_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        ToadTreeList treeView = (sender as ToadTreeList);
        TreeListHitInfo hitInfo = treeView.CalcHitInfo(new Point(e.X, e.Y));

        // Only a hit on the state image toggles; clicks on the text just select the node.
        if (hitInfo.HitInfoType == HitInfoType.StateImage)
        {
          ToggleCheck(hitInfo.Node);
        }
      }
    }

  }
}
