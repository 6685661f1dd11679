/*
 * Lets the user set, for each database facility, the caption, visibility and order of the browser
 * tabs that are listed as security classes of type "Browser". Edits are held in tabSettings under
 * keys of the form "facility:className". They reach BrowserSettings.Instance.TypeSettings only in
 * SaveConfig. Before every rebuild or button action, SaveListChanges copies the current rows into
 * tabSettings. RepopulateList then prefers those entries over stored settings, so the edits
 * survive the rebuild. The order lives in the sort-order column: the move buttons swap its values,
 * and the next capture renumbers it 0, 1, 2, and so on within each level.
 */
using System;
using System.ComponentModel;
using System.Collections;
using Quest.Toad.Security;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Util;

namespace Quest.Toad.DatabaseBrowser
{
  public sealed class BrowserTabConfigControl : Settings.ConfigControl
  {
    private Controls.ToadLabel databaseTypeLabel;
    private DevExpress.XtraEditors.ComboBoxEdit databaseComboBox;
    private TreeList.ToadTreeList captionList;
    private DevExpress.XtraTreeList.Columns.TreeListColumn nameColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn captionColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn visibleColumn;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit;
    private DevExpress.XtraEditors.SimpleButton moveDown;
    private DevExpress.XtraEditors.SimpleButton moveUp;
    private System.ComponentModel.Container components = null;
    private DevExpress.XtraEditors.CheckEdit includeTabs;
    private DevExpress.XtraEditors.SimpleButton sortCaptionButton;
    private DevExpress.XtraEditors.SimpleButton defaultButton;
    private DevExpress.XtraTreeList.Columns.TreeListColumn sortOrderColumn;
    private DevExpress.XtraTreeList.Columns.TreeListColumn parentDescriptionColumn;

    /// <summary>
    /// Temporary storage for settings
    /// </summary>
    private System.Collections.Hashtable tabSettings = new System.Collections.Hashtable();
    /// <summary>
    /// When set, the next RepopulateList ignores BrowserSettings.Instance and uses class defaults
    /// for any row without a tabSettings entry. RepopulateList clears it at the end, so it lasts
    /// for one rebuild only.
    /// </summary>
    private bool ignoreSettings;

    public BrowserTabConfigControl()
    {
      InitializeComponent();
      // The ImageIndex values 26 and 25 set in InitializeComponent refer to this shared global
      // image list.
      moveUp.ImageList = moveDown.ImageList = Util.Global.ImageList;

      // Setup view
      string type = Util.Global.CurrentConnection != null ? Util.Global.CurrentConnection.Type : null;
      // The first facility that is not under "Any" is the fallback choice. A later facility
      // replaces it when its name equals the connection type, or when the type starts with the
      // name followed by "-", for example type "X-2" matches facility "X". If several facilities
      // match, the last one wins.
      Facility choice = null;
      foreach (Facility f in FacilityFactory.GetFacilities("Database/Security"))
      {
        if (f.Parent.Name != "Any")
        {
          databaseComboBox.Properties.Items.Add(f);
          if (choice == null || type != null && (f.Name == type || type.StartsWith(f.Name + "-")))
            choice = f;
        }
      }

      // Setting SelectedItem here fires nothing, because the change handler is attached only at
      // the end of the constructor.
      databaseComboBox.SelectedItem = choice;
      // With zero or one facility there is nothing to choose, so the selector and its label are
      // hidden.
      if (databaseComboBox.Properties.Items.Count <= 1)
      {
        databaseComboBox.Hide();
        databaseTypeLabel.Hide();
      }

      captionList.ShowingEditor += new System.ComponentModel.CancelEventHandler(captionList_ShowingEditor);

      // Filling the list by a direct call, before subscribing, runs the first load exactly once.
      // The list is still empty at this point, so SaveListChanges stores nothing.
      databaseComboBox_SelectedValueChanged(null, null);
      databaseComboBox.SelectedValueChanged += new System.EventHandler(this.databaseComboBox_SelectedValueChanged);
    }


    /// <summary>
    /// Save configuration data
    /// </summary>
    public override void SaveConfig()
    {
      // Edits made since the last rebuild exist only in the tree, so they are captured first. The
      // loop then overwrites the stored setting for every key in tabSettings, including keys of
      // other facilities.
      SaveListChanges(captionList.Nodes);

      // Save temporary tab settings
      foreach (System.Collections.DictionaryEntry entry in tabSettings)
        BrowserSettings.Instance.TypeSettings[entry.Key] = entry.Value;
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserTabConfigControl));
      this.defaultButton = new DevExpress.XtraEditors.SimpleButton();
      this.sortCaptionButton = new DevExpress.XtraEditors.SimpleButton();
      this.includeTabs = new DevExpress.XtraEditors.CheckEdit();
      this.moveDown = new DevExpress.XtraEditors.SimpleButton();
      this.moveUp = new DevExpress.XtraEditors.SimpleButton();
      this.captionList = new Quest.Toad.TreeList.ToadTreeList();
      this.nameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.captionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEdit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.visibleColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.parentDescriptionColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.sortOrderColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.databaseTypeLabel = new Quest.Toad.Controls.ToadLabel();
      this.databaseComboBox = new DevExpress.XtraEditors.ComboBoxEdit();
      ((System.ComponentModel.ISupportInitialize)(this.includeTabs.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.captionList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.databaseComboBox.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // defaultButton
      // 
      this.helpTopicProvider.SetHelpFile(this.defaultButton, "");
      this.helpTopicProvider.SetHelpTopic(this.defaultButton, "");
      resources.ApplyResources(this.defaultButton, "defaultButton");
      this.defaultButton.Name = "defaultButton";
      this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
      // 
      // sortCaptionButton
      // 
      this.helpTopicProvider.SetHelpFile(this.sortCaptionButton, "");
      this.helpTopicProvider.SetHelpTopic(this.sortCaptionButton, "");
      resources.ApplyResources(this.sortCaptionButton, "sortCaptionButton");
      this.sortCaptionButton.Name = "sortCaptionButton";
      this.sortCaptionButton.Click += new System.EventHandler(this.sortCaptionButton_Click);
      // 
      // includeTabs
      // 
      this.helpTopicProvider.SetHelpFile(this.includeTabs, "");
      this.helpTopicProvider.SetHelpTopic(this.includeTabs, "");
      resources.ApplyResources(this.includeTabs, "includeTabs");
      this.includeTabs.Name = "includeTabs";
      this.includeTabs.Properties.Caption = resources.GetString("includeTabs.Properties.Caption");
      this.includeTabs.CheckedChanged += new System.EventHandler(this.includeTabs_CheckedChanged);
      // 
      // moveDown
      // 
      this.helpTopicProvider.SetHelpFile(this.moveDown, "");
      this.helpTopicProvider.SetHelpTopic(this.moveDown, "");
      this.moveDown.ImageIndex = 26;
      resources.ApplyResources(this.moveDown, "moveDown");
      this.moveDown.Name = "moveDown";
      this.moveDown.Click += new System.EventHandler(this.moveDown_Click);
      // 
      // moveUp
      // 
      this.helpTopicProvider.SetHelpFile(this.moveUp, "");
      this.helpTopicProvider.SetHelpTopic(this.moveUp, "");
      this.moveUp.ImageIndex = 25;
      resources.ApplyResources(this.moveUp, "moveUp");
      this.moveUp.Name = "moveUp";
      this.moveUp.Click += new System.EventHandler(this.moveUp_Click);
      // 
      // captionList
      // 
      this.captionList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.InactiveCaption;
      this.captionList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
      this.captionList.Appearance.FocusedCell.Options.UseBackColor = true;
      this.captionList.Appearance.FocusedCell.Options.UseForeColor = true;
      this.captionList.Appearance.FocusedRow.BackColor = System.Drawing.SystemColors.InactiveCaption;
      this.captionList.Appearance.FocusedRow.ForeColor = System.Drawing.SystemColors.InactiveCaptionText;
      this.captionList.Appearance.FocusedRow.Options.UseBackColor = true;
      this.captionList.Appearance.FocusedRow.Options.UseForeColor = true;
      this.captionList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
                                                                                               this.nameColumn,
                                                                                               this.captionColumn,
                                                                                               this.visibleColumn,
                                                                                               this.parentDescriptionColumn,
                                                                                               this.sortOrderColumn});
      this.helpTopicProvider.SetHelpFile(this.captionList, "");
      this.helpTopicProvider.SetHelpTopic(this.captionList, "");
      resources.ApplyResources(this.captionList, "captionList");
      this.captionList.Name = "captionList";
      this.captionList.OptionsMenu.EnableColumnMenu = false;
      this.captionList.OptionsMenu.EnableFooterMenu = false;
      this.captionList.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.captionList.OptionsView.ShowButtons = false;
      this.captionList.OptionsView.ShowIndicator = false;
      this.captionList.OptionsView.ShowRoot = false;
      this.captionList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
                                                                                                         this.repositoryItemTextEdit,
                                                                                                         this.repositoryItemCheckEdit});
      // 
      // nameColumn
      // 
      resources.ApplyResources(this.nameColumn, "nameColumn");
      this.nameColumn.FieldName = "nameColumn";
      this.nameColumn.Name = "nameColumn";
      this.nameColumn.OptionsColumn.AllowMove = false;
      this.nameColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.nameColumn.OptionsColumn.AllowSort = false;
      this.nameColumn.OptionsColumn.ReadOnly = true;
      this.nameColumn.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // captionColumn
      // 
      resources.ApplyResources(this.captionColumn, "captionColumn");
      this.captionColumn.ColumnEdit = this.repositoryItemTextEdit;
      this.captionColumn.FieldName = "captionColumn";
      this.captionColumn.Name = "captionColumn";
      this.captionColumn.OptionsColumn.AllowMove = false;
      this.captionColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.captionColumn.OptionsColumn.AllowSort = false;
      this.captionColumn.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemTextEdit
      // 
      resources.ApplyResources(this.repositoryItemTextEdit, "repositoryItemTextEdit");
      this.repositoryItemTextEdit.Name = "repositoryItemTextEdit";
      // 
      // visibleColumn
      // 
      resources.ApplyResources(this.visibleColumn, "visibleColumn");
      this.visibleColumn.ColumnEdit = this.repositoryItemCheckEdit;
      this.visibleColumn.FieldName = "visibleColumn";
      this.visibleColumn.Name = "visibleColumn";
      this.visibleColumn.OptionsColumn.AllowMove = false;
      this.visibleColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.visibleColumn.OptionsColumn.AllowSort = false;
      this.visibleColumn.OptionsColumn.FixedWidth = true;
      this.visibleColumn.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemCheckEdit
      // 
      resources.ApplyResources(this.repositoryItemCheckEdit, "repositoryItemCheckEdit");
      this.repositoryItemCheckEdit.Name = "repositoryItemCheckEdit";
      // 
      // parentDescriptionColumn
      // 
      resources.ApplyResources(this.parentDescriptionColumn, "parentDescriptionColumn");
      this.parentDescriptionColumn.FieldName = "Category";
      this.parentDescriptionColumn.Name = "parentDescriptionColumn";
      this.parentDescriptionColumn.OptionsColumn.AllowMove = false;
      this.parentDescriptionColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.parentDescriptionColumn.OptionsColumn.AllowSort = false;
      this.parentDescriptionColumn.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // sortOrderColumn
      // 
      resources.ApplyResources(this.sortOrderColumn, "sortOrderColumn");
      this.sortOrderColumn.FieldName = "sortOrderColumn";
      this.sortOrderColumn.Name = "sortOrderColumn";
      this.sortOrderColumn.OptionsColumn.AllowFocus = false;
      this.sortOrderColumn.OptionsColumn.AllowMove = false;
      this.sortOrderColumn.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.sortOrderColumn.OptionsColumn.AllowSize = false;
      this.sortOrderColumn.OptionsColumn.ReadOnly = true;
      this.sortOrderColumn.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // databaseTypeLabel
      // 
      this.helpTopicProvider.SetHelpFile(this.databaseTypeLabel, "");
      this.helpTopicProvider.SetHelpTopic(this.databaseTypeLabel, "");
      resources.ApplyResources(this.databaseTypeLabel, "databaseTypeLabel");
      this.databaseTypeLabel.Name = "databaseTypeLabel";
      this.toolTip.SetSuperTip(this.databaseTypeLabel, null);
      // 
      // databaseComboBox
      // 
      this.helpTopicProvider.SetHelpFile(this.databaseComboBox, "");
      this.helpTopicProvider.SetHelpTopic(this.databaseComboBox, "");
      resources.ApplyResources(this.databaseComboBox, "databaseComboBox");
      this.databaseComboBox.Name = "databaseComboBox";
      this.databaseComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                              new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.databaseComboBox.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // BrowserTabConfigControl
      // 
      this.Controls.Add(this.defaultButton);
      this.Controls.Add(this.sortCaptionButton);
      this.Controls.Add(this.includeTabs);
      this.Controls.Add(this.moveDown);
      this.Controls.Add(this.moveUp);
      this.Controls.Add(this.captionList);
      this.Controls.Add(this.databaseTypeLabel);
      this.Controls.Add(this.databaseComboBox);
      this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
      this.helpTopicProvider.SetHelpTopic(this, "105");
      this.Name = "BrowserTabConfigControl";
      this.toolTip.SetSuperTip(this, null);
      ((System.ComponentModel.ISupportInitialize)(this.includeTabs.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.captionList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.databaseComboBox.Properties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Captures the rows of the previously shown facility before the rebuild replaces them. Their
    /// Tags still carry that facility's keys.
    /// </summary>
    private void databaseComboBox_SelectedValueChanged(object sender, System.EventArgs e)
    {
      // Save current
      SaveListChanges(captionList.Nodes);
      RepopulateList();
    }


    /// <summary>
    /// Each top node is a class name without "." and each child is a dotted name under the most
    /// recent top node. This relies on SecurityProviders listing each parent before its children.
    /// Default orders start at 1000, so rows without a setting sort after saved rows, whose orders
    /// start at 0.
    /// </summary>
    private void RepopulateList()
    {
      captionList.BeginUnboundLoad();
      captionList.ClearNodes();

      Facility facility = databaseComboBox.SelectedItem as Facility;
      if (facility != null)
      {
        TreeListNode top = null;
        int index = 1000;

        foreach (SecurityClass sc in SecurityProviders.SecurityClasses(facility.Name))
        {
          if (sc.Type == "Browser")
          {
            // Assume that no caption contains '.'
            int pos = sc.Name.IndexOf(".");

            // Caption or object name may contain operator, thus 
            // format the key in "retro-operated" order
            string txt = facility.Name + ":" + sc.Name;

            // Find out the setting (that may be unsaved)
            BrowserSettings.TabSetting t = tabSettings[txt] as BrowserSettings.TabSetting;
            // An unsaved entry in tabSettings wins. The stored setting is read only when there is
            // none and ignoreSettings is off.
            if (t == null && !ignoreSettings)
              // Save setting in local variable to keep others intact
              t = BrowserSettings.Instance.TypeSettings[txt] as BrowserSettings.TabSetting;

            bool v = true;
            string capt;
            string parent;
            int so;
            if (t != null)
            {
              capt = t.Caption;
              so = t.Order;
              v = t.Visible;
              parent = t.ParentDescription;
            }
            else
            {
              capt = sc.Caption;
              parent = sc.Tag as string;
              so = index;
            }

            // These rows get a null caption, and captionList_ShowingEditor then refuses to edit
            // it.
            if (sc.Tag is System.Type && (System.Type)sc.Tag == typeof(IObjectPaletteTab))
              // Avoid settings for IObjectPaletteTab
              capt = null;

            TreeListNode tn;
            if (pos < 0)
            {
              // No parent
              top = tn = captionList.AppendNode(new object[] { sc.Caption, capt, v, parent, so }, null);
            }
            else
              // Parent is from variable 'top'
              tn = captionList.AppendNode(new object[] { sc.Caption, capt, v, parent, so }, top);

            // The key stored in Tag is what SaveListChanges and the default button use to address
            // tabSettings.
            tn.Tag = txt;
            index++;
          }
        }
      }

      captionList.EndUnboundLoad();
      ignoreSettings = false;
    }


    /// <summary>
    /// Orders the sibling rows by their sort-order cell and stores each row with its rank. For
    /// example, rows A=1000, B=1002 and C=1001 become A=0, C=1 and B=2. SortedList.Add throws if
    /// two rows share an order; the move buttons only swap values, so they keep the orders
    /// distinct.
    /// </summary>
    private void SaveListChanges(TreeListNodes nodes)
    {
      // Commits a cell that is still being edited, so that its new value is the one read.
      captionList.CloseEditor();

      // Sort entries
      SortedList entries = new SortedList();
      foreach (TreeListNode node in nodes)
        entries.Add(node[this.sortOrderColumn], node);

      // Store according to position and last selection
      int index = 0;
      foreach (DictionaryEntry entry in entries)
      {
        TreeListNode node = entry.Value as TreeListNode;
        if (node != null)
        {
          // Save local in table
          tabSettings[node.Tag] = new BrowserSettings.TabSetting(
          (string)node[this.captionColumn],
          (string)node[this.parentDescriptionColumn],
          index,
          (bool)node[this.visibleColumn]);
        }
        index++;

        // Save children
        if (node.Nodes.Count > 0 && this.includeTabs.Checked)
          SaveListChanges(node.Nodes);
      }
    }


    /// <summary>
    /// Shows the tree structure only when child tabs are included. Unchecking it collapses every
    /// top node and also makes SaveListChanges skip the children.
    /// </summary>
    private void includeTabs_CheckedChanged(object sender, System.EventArgs e)
    {
      if (includeTabs.Checked)
      {
        captionList.OptionsView.ShowButtons =
          captionList.OptionsView.ShowRoot =
          true;
      }
      else
      {
        captionList.OptionsView.ShowButtons =
          captionList.OptionsView.ShowRoot =
          false;

        // Collapse all tree nodes
        foreach (TreeListNode node in captionList.Nodes)
          node.Expanded = false;
      }
    }


    /// <summary>
    /// Sorts the focused row's sibling group by caption, or by name when the caption is empty. With
    /// no focused row, the top level is sorted. Duplicate keys get "_" appended; for example, two
    /// "Tables" become "Tables" and "Tables_". The new ranks go into tabSettings, and
    /// RepopulateList then shows the new order.
    /// </summary>
    private void sortCaptionButton_Click(object sender, System.EventArgs e)
    {
      captionList.CloseEditor();
      // The capture is needed so that edits in other groups are not lost when the list is rebuilt
      // at the end.
      SaveListChanges(captionList.Nodes);

      // Find the nodes that must be sorted
      TreeListNodes groupNodes;
      // A single node has been selected
      if (captionList.FocusedNode != null)
        // Not top node
        if (captionList.FocusedNode.ParentNode != null)
          // Select nodes of parent
          groupNodes = captionList.FocusedNode.ParentNode.Nodes;

          // Top node is the group
        else
          // Select top nodes
          groupNodes = captionList.Nodes;
      else
        // Select top nodes
        groupNodes = captionList.Nodes;

      // Sort the nodes
      SortedList entries = new SortedList();
      foreach (TreeListNode node in groupNodes)
      {
        // Find the caption
        string s = (string)node[captionColumn];
        if (string.IsNullOrEmpty(s))
          s = (string)node[nameColumn];

        // Use this as key in the sorted list
        while (entries.Contains(s))
          // Already defined => Make unique
          s += "_";
        entries.Add(s, node);
      }

      // Store according to new position and last selection
      int index = 0;
      foreach (DictionaryEntry entry in entries)
      {
        TreeListNode node = entry.Value as TreeListNode;
        if (node != null)
        {
          // Save local in table
          tabSettings[(string)node.Tag] = new BrowserSettings.TabSetting(
            (string)node[this.captionColumn],
            (string)node[this.parentDescriptionColumn],
            index,
            (bool)node[this.visibleColumn]);
        }
        index++;
      }

      RepopulateList();
    }


    /// <summary>
    /// Drops the tabSettings entries of the focused group and of their direct children. The rebuild
    /// then runs with ignoreSettings set, so these rows show class defaults rather than stored
    /// values. Other rows keep the values just captured; children that were not captured because
    /// includeTabs is off also fall back to defaults.
    /// </summary>
    private void defaultButton_Click(object sender, System.EventArgs e)
    {
      captionList.CloseEditor();
      SaveListChanges(captionList.Nodes);

      // Find the nodes that must be sorted
      TreeListNodes groupNodes;
      // A single node has been selected
      if (captionList.FocusedNode != null)
        // Not top node
        if (captionList.FocusedNode.ParentNode != null)
          // Select nodes of parent
          groupNodes = captionList.FocusedNode.ParentNode.Nodes;

          // Top node is the group
        else
          // Select top nodes
          groupNodes = captionList.Nodes;
      else
        // Select top nodes
        groupNodes = captionList.Nodes;

      // Remove all settings for these
      foreach (TreeListNode node in groupNodes)
      {
        tabSettings.Remove((string)node.Tag);
        foreach (TreeListNode sub in node.Nodes)
          tabSettings.Remove((string)sub.Tag);
      }

      ignoreSettings = true;
      RepopulateList();
    }


    /// <summary>
    /// Swaps the sort-order value with the previous sibling. The swapped values are what
    /// SaveListChanges orders by the next time it runs. On the first row nothing happens.
    /// </summary>
    private void moveUp_Click(object sender, System.EventArgs e)
    {
      captionList.CloseEditor();

      TreeListNode node = captionList.FocusedNode;
      if (node != null)
      {
        // Find the nodes that must be sorted
        TreeListNodes groupNodes;
        // Not top node
        if (captionList.FocusedNode.ParentNode != null)
          // Select nodes of parent
          groupNodes = captionList.FocusedNode.ParentNode.Nodes;

        // Top node is the group
        else
          // Select top nodes
          groupNodes = captionList.Nodes;

        // Found current in group list 
        int current = groupNodes.IndexOf(captionList.FocusedNode);
        if (current > 0)
        {
          TreeListNode other = groupNodes[current - 1];
          object temp = other[this.sortOrderColumn];
          other[this.sortOrderColumn] = node[this.sortOrderColumn];
          node[this.sortOrderColumn] = temp;
        }
      }
    }


    /// <summary>
    /// Mirror of moveUp_Click using the next sibling. On the last row nothing happens.
    /// </summary>
    private void moveDown_Click(object sender, System.EventArgs e)
    {
      captionList.CloseEditor();

      TreeListNode node = captionList.FocusedNode;
      if (node != null)
      {
        // Find the nodes that must be sorted
        TreeListNodes groupNodes;
        // Not top node
        if (captionList.FocusedNode.ParentNode != null)
          // Select nodes of parent
          groupNodes = captionList.FocusedNode.ParentNode.Nodes;

        // Top node is the group
        else
          // Select top nodes
          groupNodes = captionList.Nodes;

        // Found current in group list 
        int current = groupNodes.IndexOf(captionList.FocusedNode);
        if (current < groupNodes.Count - 1)
        {
          TreeListNode other = groupNodes[current + 1];
          object temp = other[this.sortOrderColumn];
          other[this.sortOrderColumn] = node[this.sortOrderColumn];
          node[this.sortOrderColumn] = temp;
        }
      }
    }


    /// <summary>
    /// Rows whose caption was set to null in RepopulateList cannot be edited, so they stay unset.
    /// </summary>
    private void captionList_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Top node => Do not allow clearing caption on group
      if (captionList.FocusedColumn == captionColumn && captionList.FocusedNode != null && captionList.FocusedNode[captionColumn] == null)
        e.Cancel = true;
    }
  }
}
