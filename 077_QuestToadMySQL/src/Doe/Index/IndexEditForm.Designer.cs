namespace Quest.Toad.MySQL.Doe.Index
{
  partial class IndexEditForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Forms Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndexEditForm));
      this.generalPageControl = new Quest.Toad.Doe.Base.DoePageControl();
      this.label2 = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.tableColumnsTree = new DevExpress.XtraTreeList.TreeList();
      this.availableNameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.availableDatatypeColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.availableCommentColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.rightButton = new DevExpress.XtraEditors.SimpleButton();
      this.leftButton = new DevExpress.XtraEditors.SimpleButton();
      this.downButton = new DevExpress.XtraEditors.SimpleButton();
      this.upButton = new DevExpress.XtraEditors.SimpleButton();
      this.indexColumnTree = new DevExpress.XtraTreeList.TreeList();
      this.indexColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.ascendingColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.ascendingCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.topPanel = new System.Windows.Forms.Panel();
      this.propertiesLabel = new Quest.Toad.Controls.ToadLabel();
      this.propertyGrid = new Quest.Toad.GlobalizedProperties.LivePropertyGrid();
      this.nameEdit = new DevExpress.XtraEditors.TextEdit();
      this.nameLabel = new Quest.Toad.Controls.ToadLabel();
      this.generalPageControl.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tableColumnsTree)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.indexColumnTree)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.ascendingCheckEdit)).BeginInit();
      this.topPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
      this.SuspendLayout();
      // 
      // generalPageControl
      // 
      this.generalPageControl.Controls.Add(this.tableColumnsTree);
      this.generalPageControl.Controls.Add(this.rightButton);
      this.generalPageControl.Controls.Add(this.leftButton);
      this.generalPageControl.Controls.Add(this.downButton);
      this.generalPageControl.Controls.Add(this.upButton);
      this.generalPageControl.Controls.Add(this.indexColumnTree);
      this.generalPageControl.Controls.Add(this.topPanel);
      this.generalPageControl.Controls.Add(this.label2);
      this.generalPageControl.Controls.Add(this.label1);
      resources.ApplyResources(this.generalPageControl, "generalPageControl");
      this.helpTopicProvider.SetHelpFile(this.generalPageControl, "TS10.chm");
      this.helpTopicProvider.SetHelpTopic(this.generalPageControl, "Indexes\\Defining_Index_Properties.htm");
      this.generalPageControl.ImageIndex = 44;
      this.generalPageControl.Name = "generalPageControl";
      this.generalPageControl.ShowLabel = true;
      this.generalPageControl.ShowPage = true;
      this.toolTip.SetSuperTip(this.generalPageControl, null);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.helpTopicProvider.SetHelpFile(this.label2, "");
      this.helpTopicProvider.SetHelpTopic(this.label2, "");
      this.label2.Name = "label2";
      this.toolTip.SetSuperTip(this.label2, null);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.helpTopicProvider.SetHelpFile(this.label1, "");
      this.helpTopicProvider.SetHelpTopic(this.label1, "");
      this.label1.Name = "label1";
      this.toolTip.SetSuperTip(this.label1, null);
      // 
      // tableColumnsTree
      // 
      resources.ApplyResources(this.tableColumnsTree, "tableColumnsTree");
      this.tableColumnsTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.availableNameColumn,
            this.availableDatatypeColumn,
            this.availableCommentColumn});
      this.helpTopicProvider.SetHelpFile(this.tableColumnsTree, "");
      this.helpTopicProvider.SetHelpTopic(this.tableColumnsTree, "");
      this.tableColumnsTree.Name = "tableColumnsTree";
      this.tableColumnsTree.OptionsBehavior.AllowExpandOnDblClick = false;
      this.tableColumnsTree.OptionsBehavior.AutoChangeParent = false;
      this.tableColumnsTree.OptionsBehavior.Editable = false;
      this.tableColumnsTree.OptionsView.ShowButtons = false;
      this.tableColumnsTree.OptionsView.ShowIndicator = false;
      this.tableColumnsTree.OptionsView.ShowRoot = false;
      this.tableColumnsTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tableColumnsTree_FocusedNodeChanged);
      // 
      // availableNameColumn
      // 
      resources.ApplyResources(this.availableNameColumn, "availableNameColumn");
      this.availableNameColumn.FieldName = "Name";
      this.availableNameColumn.Name = "availableNameColumn";
      // 
      // availableDatatypeColumn
      // 
      resources.ApplyResources(this.availableDatatypeColumn, "availableDatatypeColumn");
      this.availableDatatypeColumn.FieldName = "Datatype";
      this.availableDatatypeColumn.Name = "availableDatatypeColumn";
      // 
      // availableCommentColumn
      // 
      resources.ApplyResources(this.availableCommentColumn, "availableCommentColumn");
      this.availableCommentColumn.FieldName = "Comment";
      this.availableCommentColumn.Name = "availableCommentColumn";
      // 
      // rightButton
      // 
      resources.ApplyResources(this.rightButton, "rightButton");
      this.globalImageListManager.SetGlobalImageList(this.rightButton, ((System.Collections.Specialized.StringCollection)(resources.GetObject("rightButton.GlobalImageList"))));
      this.helpTopicProvider.SetHelpFile(this.rightButton, "");
      this.helpTopicProvider.SetHelpTopic(this.rightButton, "");
      this.rightButton.ImageIndex = 23;
      this.rightButton.Name = "rightButton";
      this.rightButton.Click += new System.EventHandler(this.rightButton_Click);
      // 
      // leftButton
      // 
      resources.ApplyResources(this.leftButton, "leftButton");
      this.globalImageListManager.SetGlobalImageList(this.leftButton, ((System.Collections.Specialized.StringCollection)(resources.GetObject("leftButton.GlobalImageList"))));
      this.helpTopicProvider.SetHelpFile(this.leftButton, "");
      this.helpTopicProvider.SetHelpTopic(this.leftButton, "");
      this.leftButton.ImageIndex = 24;
      this.leftButton.Name = "leftButton";
      this.leftButton.Click += new System.EventHandler(this.leftButton_Click);
      // 
      // downButton
      // 
      resources.ApplyResources(this.downButton, "downButton");
      this.globalImageListManager.SetGlobalImageList(this.downButton, ((System.Collections.Specialized.StringCollection)(resources.GetObject("downButton.GlobalImageList"))));
      this.helpTopicProvider.SetHelpFile(this.downButton, "");
      this.helpTopicProvider.SetHelpTopic(this.downButton, "");
      this.downButton.ImageIndex = 26;
      this.downButton.Name = "downButton";
      this.downButton.Click += new System.EventHandler(this.downButton_Click);
      // 
      // upButton
      // 
      resources.ApplyResources(this.upButton, "upButton");
      this.globalImageListManager.SetGlobalImageList(this.upButton, ((System.Collections.Specialized.StringCollection)(resources.GetObject("upButton.GlobalImageList"))));
      this.helpTopicProvider.SetHelpFile(this.upButton, "");
      this.helpTopicProvider.SetHelpTopic(this.upButton, "");
      this.upButton.ImageIndex = 25;
      this.upButton.Name = "upButton";
      this.upButton.Click += new System.EventHandler(this.upButton_Click);
      // 
      // indexColumnTree
      // 
      resources.ApplyResources(this.indexColumnTree, "indexColumnTree");
      this.indexColumnTree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.indexColumn,
            this.ascendingColumn});
      this.helpTopicProvider.SetHelpFile(this.indexColumnTree, "");
      this.helpTopicProvider.SetHelpTopic(this.indexColumnTree, "");
      this.indexColumnTree.Name = "indexColumnTree";
      this.indexColumnTree.OptionsBehavior.AllowExpandOnDblClick = false;
      this.indexColumnTree.OptionsBehavior.AutoChangeParent = false;
      this.indexColumnTree.OptionsView.ShowButtons = false;
      this.indexColumnTree.OptionsView.ShowIndicator = false;
      this.indexColumnTree.OptionsView.ShowRoot = false;
      this.indexColumnTree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.ascendingCheckEdit});
      this.indexColumnTree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.indexColumnTree_FocusedNodeChanged);
      // 
      // indexColumn
      // 
      resources.ApplyResources(this.indexColumn, "indexColumn");
      this.indexColumn.FieldName = "Name";
      this.indexColumn.Name = "indexColumn";
      this.indexColumn.OptionsColumn.AllowEdit = false;
      this.indexColumn.OptionsColumn.AllowSort = false;
      this.indexColumn.OptionsColumn.ReadOnly = true;
      // 
      // ascendingColumn
      // 
      resources.ApplyResources(this.ascendingColumn, "ascendingColumn");
      this.ascendingColumn.ColumnEdit = this.ascendingCheckEdit;
      this.ascendingColumn.FieldName = "Datatype";
      this.ascendingColumn.Name = "ascendingColumn";
      this.ascendingColumn.OptionsColumn.AllowSort = false;
      this.ascendingColumn.OptionsColumn.FixedWidth = true;
      // 
      // ascendingCheckEdit
      // 
      resources.ApplyResources(this.ascendingCheckEdit, "ascendingCheckEdit");
      this.ascendingCheckEdit.Name = "ascendingCheckEdit";
      // 
      // topPanel
      // 
      this.topPanel.Controls.Add(this.propertiesLabel);
      this.topPanel.Controls.Add(this.propertyGrid);
      this.topPanel.Controls.Add(this.nameEdit);
      this.topPanel.Controls.Add(this.nameLabel);
      resources.ApplyResources(this.topPanel, "topPanel");
      this.helpTopicProvider.SetHelpFile(this.topPanel, "");
      this.helpTopicProvider.SetHelpTopic(this.topPanel, "");
      this.topPanel.Name = "topPanel";
      this.toolTip.SetSuperTip(this.topPanel, null);
      // 
      // propertiesLabel
      // 
      this.helpTopicProvider.SetHelpFile(this.propertiesLabel, "");
      this.helpTopicProvider.SetHelpTopic(this.propertiesLabel, "");
      resources.ApplyResources(this.propertiesLabel, "propertiesLabel");
      this.propertiesLabel.Name = "propertiesLabel";
      this.toolTip.SetSuperTip(this.propertiesLabel, null);
      // 
      // propertyGrid
      // 
      resources.ApplyResources(this.propertyGrid, "propertyGrid");
      this.helpTopicProvider.SetHelpFile(this.propertyGrid, "");
      this.helpTopicProvider.SetHelpTopic(this.propertyGrid, "");
      this.propertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
      this.propertyGrid.Name = "propertyGrid";
      this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
      this.toolTip.SetSuperTip(this.propertyGrid, null);
      this.propertyGrid.ToolbarVisible = false;
      // 
      // nameEdit
      // 
      resources.ApplyResources(this.nameEdit, "nameEdit");
      this.helpTopicProvider.SetHelpFile(this.nameEdit, "");
      this.helpTopicProvider.SetHelpTopic(this.nameEdit, "");
      this.nameEdit.Name = "nameEdit";
      this.nameEdit.EditValueChanged += new System.EventHandler(this.nameEdit_EditValueChanged);
      // 
      // nameLabel
      // 
      this.helpTopicProvider.SetHelpFile(this.nameLabel, "");
      this.helpTopicProvider.SetHelpTopic(this.nameLabel, "");
      resources.ApplyResources(this.nameLabel, "nameLabel");
      this.nameLabel.Name = "nameLabel";
      this.toolTip.SetSuperTip(this.nameLabel, null);
      // 
      // IndexEditForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.generalPageControl);
      this.helpTopicProvider.SetHelpFile(this, "TS10.chm");
      this.helpTopicProvider.SetHelpTopic(this, "Indexes\\Defining_Index_Properties.htm");
      this.Name = "IndexEditForm";
      this.Pages.AddRange(new Quest.Toad.Doe.Base.DoePageControl[] {
            this.generalPageControl});
      this.ShowRefresh = false;
      this.ShowSqlPage = true;
      this.toolTip.SetSuperTip(this, null);
      this.TopPanel = this.topPanel;
      this.Controls.SetChildIndex(this.generalPageControl, 0);
      this.generalPageControl.ResumeLayout(false);
      this.generalPageControl.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tableColumnsTree)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.indexColumnTree)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.ascendingCheckEdit)).EndInit();
      this.topPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nameEdit.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
      this.ResumeLayout(false);

    }

    #endregion
    private Quest.Toad.Doe.Base.DoePageControl generalPageControl;
    private System.Windows.Forms.Panel topPanel;
    private DevExpress.XtraEditors.TextEdit nameEdit;
    private Quest.Toad.Controls.ToadLabel nameLabel;
    private Quest.Toad.Controls.ToadLabel propertiesLabel;
    private Quest.Toad.GlobalizedProperties.LivePropertyGrid propertyGrid;
    private DevExpress.XtraTreeList.TreeList indexColumnTree;
    private DevExpress.XtraEditors.SimpleButton downButton;
    private DevExpress.XtraEditors.SimpleButton upButton;
    private DevExpress.XtraEditors.SimpleButton rightButton;
    private DevExpress.XtraEditors.SimpleButton leftButton;
    private DevExpress.XtraTreeList.Columns.TreeListColumn indexColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn ascendingColumn;
    private System.Windows.Forms.Label label1;
    private DevExpress.XtraTreeList.TreeList tableColumnsTree;
    private DevExpress.XtraTreeList.Columns.TreeListColumn availableNameColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn availableDatatypeColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn availableCommentColumn;
    private System.Windows.Forms.Label label2;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ascendingCheckEdit;
  }
}
