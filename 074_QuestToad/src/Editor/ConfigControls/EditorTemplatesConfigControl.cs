/*
 * Lets the user edit the auto-replace templates of each editor language, shown as a tree of
 * categories and templates, with the focused node's text in a memo. When the control loads, it
 * fills the language list and selects index 0. That raises SelectedIndexChanged, which loads that
 * language's template document into the tree. When focus moves, the memo text is copied into the
 * old template node's Tag and the new node's Tag is shown, and every edit sets the shared modified
 * flag. A language switch saves pending edits after backing up the document the first time that
 * key is saved, SaveConfig saves and drops the backups, and Dispose loads any remaining backups
 * back into their managers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Resources;
using System.Xml;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using NJFLib.Controls;
using Quest.Toad.Util;

namespace Quest.Toad.Editor.ConfigControls
{
	
	public sealed class EditorTemplatesConfigControl : Quest.Toad.Settings.ConfigControl
	{
	    /// <summary>
	    /// Localized captions filled in by the constructor: the name of the category created when a
	    /// template is added with nothing focused, the description given to new categories, and the
	    /// name given to new nodes.
	    /// </summary>
	    private string noCatName;
        private string newCatDesc;
        private string newName;
        /// <summary>
        /// Set by memo edits, node additions, Tag changes, renames and deletes, and cleared after a
        /// load or a completed save. Both save paths write only while it is true.
        /// </summary>
        private bool modified;
        /// <summary>
        /// Key of the language currently shown in the tree. It stays empty until the first load,
        /// and both save paths check its length.
        /// </summary>
        string loadedKey = string.Empty;

        /// <summary>
        /// Maps a language key to a clone of its XmlDocument, taken before that key's first save.
        /// It is created in the Load handler, so it is null before then.
        /// </summary>
        Hashtable savedTemplates;

		private DevExpress.XtraEditors.PanelControl topPanel;
        private Quest.Toad.TreeList.ToadTreeList treeList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn nameColumn;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit editString;
		private DevExpress.XtraEditors.ComboBoxEdit languageDropDownList;
		private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.PopupMenu popTreeList;
        private DevExpress.XtraBars.BarButtonItem bbiRename;
        private DevExpress.XtraBars.BarButtonItem bbiDelete;
        private DevExpress.XtraBars.BarButtonItem bbiAddCategory;
        private DevExpress.XtraBars.BarButtonItem bbiAddTemplate;
        private DevExpress.XtraEditors.PanelControl fillPanel;
        private CollapsibleSplitter collapsibleSplitter1;
        private DevExpress.XtraEditors.MemoEdit memoEdit;
		private DevExpress.XtraEditors.LabelControl labelControl1;

        private IContainer components;

		public EditorTemplatesConfigControl()
		{
			InitializeComponent();

            this.noCatName = Global.GetString(typeof(EditorTemplatesConfigControl), "<No Category>");
            this.newCatDesc = Global.GetString(typeof(EditorTemplatesConfigControl), "Specify category description here");
            this.newName = Global.GetString(typeof(EditorTemplatesConfigControl), "<New>");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
		    if (disposing)
		    {
                // A backup still present means a language switch wrote edits into a manager's
                // document and no SaveConfig followed, so the unmodified XML is loaded back into
                // that manager.
                if (this.savedTemplates != null)
                foreach (string key in this.savedTemplates.Keys)
                {
                    EditorTemplates.Manager(key).Document.LoadXml(((XmlDocument)this.savedTemplates[key]).OuterXml);
                }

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EditorTemplatesConfigControl));
			this.topPanel = new DevExpress.XtraEditors.PanelControl();
			this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.languageDropDownList = new DevExpress.XtraEditors.ComboBoxEdit();
			this.treeList = new Quest.Toad.TreeList.ToadTreeList();
			this.nameColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.editString = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barManager = new DevExpress.XtraBars.BarManager(this.components);
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.bbiRename = new DevExpress.XtraBars.BarButtonItem();
			this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
			this.bbiAddCategory = new DevExpress.XtraBars.BarButtonItem();
			this.bbiAddTemplate = new DevExpress.XtraBars.BarButtonItem();
			this.popTreeList = new DevExpress.XtraBars.PopupMenu(this.components);
			this.fillPanel = new DevExpress.XtraEditors.PanelControl();
			this.memoEdit = new DevExpress.XtraEditors.MemoEdit();
			this.collapsibleSplitter1 = new NJFLib.Controls.CollapsibleSplitter();
			((System.ComponentModel.ISupportInitialize)(this.topPanel)).BeginInit();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.languageDropDownList.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editString)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.popTreeList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.fillPanel)).BeginInit();
			this.fillPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.memoEdit.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// topPanel
			// 
			this.topPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.topPanel.Controls.Add(this.labelControl1);
			this.topPanel.Controls.Add(this.languageDropDownList);
			resources.ApplyResources(this.topPanel, "topPanel");
			this.helpTopicProvider.SetHelpFile(this.topPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.topPanel, "");
			this.topPanel.Name = "topPanel";

			this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
			this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
			resources.ApplyResources(this.labelControl1, "labelControl1");
			this.labelControl1.Name = "labelControl1";
			// 
			// languageDropDownList
			// 
			this.helpTopicProvider.SetHelpFile(this.languageDropDownList, "");
			this.helpTopicProvider.SetHelpTopic(this.languageDropDownList, "");
			resources.ApplyResources(this.languageDropDownList, "languageDropDownList");
			this.languageDropDownList.Name = "languageDropDownList";
			this.languageDropDownList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																																														   new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("languageDropDownList.Properties.Buttons"))))});
			this.languageDropDownList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
			this.languageDropDownList.SelectedIndexChanged += new System.EventHandler(this.languageDropDownList_SelectedIndexChanged);
			// 
			// treeList
			// 
			this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Highlight;
			this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.treeList.Appearance.FocusedCell.Options.UseBackColor = true;
			this.treeList.Appearance.FocusedCell.Options.UseForeColor = true;
			this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
																													this.nameColumn});
			resources.ApplyResources(this.treeList, "treeList");
			this.globalImageListManager.SetGlobalImages(this.treeList, null);
			this.helpTopicProvider.SetHelpFile(this.treeList, "");
			this.helpTopicProvider.SetHelpTopic(this.treeList, "");
			this.treeList.MenuManager = this.barManager;
			this.treeList.Name = "treeList";
			this.treeList.OptionsBehavior.AutoNodeHeight = false;
			this.treeList.OptionsBehavior.Editable = false;
			this.treeList.OptionsBehavior.ResizeNodes = false;
			this.treeList.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.treeList.OptionsView.ShowColumns = false;
			this.treeList.OptionsView.ShowHorzLines = false;
			this.treeList.OptionsView.ShowIndicator = false;
			this.treeList.OptionsView.ShowVertLines = false;
			this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																											   this.editString});
			this.treeList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
			this.treeList.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeList_AfterFocusNode);
			this.treeList.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.treeList_BeforeFocusNode);
			this.treeList.HiddenEditor += new System.EventHandler(this.treeList_HiddenEditor);
			this.treeList.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList_CellValueChanged);
			this.treeList.NodeChanged += new DevExpress.XtraTreeList.NodeChangedEventHandler(this.treeList_NodeChanged);
			// 
			// nameColumn
			// 
			resources.ApplyResources(this.nameColumn, "nameColumn");
			this.nameColumn.ColumnEdit = this.editString;
			this.nameColumn.FieldName = "treeListColumn1";
			this.nameColumn.Name = "nameColumn";
			// 
			// editString
			// 
			resources.ApplyResources(this.editString, "editString");
			this.editString.Name = "editString";
			// 
			// barManager
			// 
			this.barManager.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] {
																								 ((DevExpress.XtraBars.BarManagerCategory)(resources.GetObject("barManager.Categories")))});
			this.barManager.DockControls.Add(this.barDockControlTop);
			this.barManager.DockControls.Add(this.barDockControlBottom);
			this.barManager.DockControls.Add(this.barDockControlLeft);
			this.barManager.DockControls.Add(this.barDockControlRight);
			this.barManager.Form = this;
			this.globalImageListManager.SetGlobalImages(this.barManager, null);
			this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
																				this.bbiRename,
																				this.bbiDelete,
																				this.bbiAddCategory,
																				this.bbiAddTemplate});
			this.barManager.MaxItemId = 4;
			this.helpTopicProvider.SetHelpFile(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlTop, "");
			this.helpTopicProvider.SetHelpFile(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlBottom, "");
			this.helpTopicProvider.SetHelpFile(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlLeft, "");
			this.helpTopicProvider.SetHelpFile(this.barDockControlRight, "");
			this.helpTopicProvider.SetHelpTopic(this.barDockControlRight, "");
			// 
			// bbiRename
			// 
			resources.ApplyResources(this.bbiRename, "bbiRename");
			this.bbiRename.CategoryGuid = new System.Guid("121826f9-196f-424d-9faf-c3a10087503d");
			this.bbiRename.Id = 0;
			this.bbiRename.Name = "bbiRename";
			this.bbiRename.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiRename_ItemClick);
			// 
			// bbiDelete
			// 
			resources.ApplyResources(this.bbiDelete, "bbiDelete");
			this.bbiDelete.CategoryGuid = new System.Guid("121826f9-196f-424d-9faf-c3a10087503d");
			this.bbiDelete.Id = 1;
			this.bbiDelete.Name = "bbiDelete";
			this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiDelete_ItemClick);
			// 
			// bbiAddCategory
			// 
			resources.ApplyResources(this.bbiAddCategory, "bbiAddCategory");
			this.bbiAddCategory.CategoryGuid = new System.Guid("121826f9-196f-424d-9faf-c3a10087503d");
			this.bbiAddCategory.Id = 2;
			this.bbiAddCategory.Name = "bbiAddCategory";
			this.bbiAddCategory.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.bbiAddCategory.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddCategory_ItemClick);
			// 
			// bbiAddTemplate
			// 
			resources.ApplyResources(this.bbiAddTemplate, "bbiAddTemplate");
			this.bbiAddTemplate.CategoryGuid = new System.Guid("121826f9-196f-424d-9faf-c3a10087503d");
			this.bbiAddTemplate.Id = 3;
			this.bbiAddTemplate.Name = "bbiAddTemplate";
			this.bbiAddTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiAddTemplate_ItemClick);
			// 
			// popTreeList
			// 
			this.popTreeList.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
																									new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddTemplate),
																									new DevExpress.XtraBars.LinkPersistInfo(this.bbiAddCategory),
																									new DevExpress.XtraBars.LinkPersistInfo(this.bbiDelete),
																									new DevExpress.XtraBars.LinkPersistInfo(this.bbiRename)});
			this.popTreeList.Manager = this.barManager;
			this.popTreeList.Name = "popTreeList";
			this.popTreeList.Popup += new System.EventHandler(this.popTreeList_Popup);
			// 
			// fillPanel
			// 
			this.fillPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.fillPanel.Controls.Add(this.memoEdit);
			this.fillPanel.Controls.Add(this.collapsibleSplitter1);
			this.fillPanel.Controls.Add(this.treeList);
			resources.ApplyResources(this.fillPanel, "fillPanel");
			this.helpTopicProvider.SetHelpFile(this.fillPanel, "");
			this.helpTopicProvider.SetHelpTopic(this.fillPanel, "");
			this.fillPanel.Name = "fillPanel";
			// 
			// memoEdit
			// 
			resources.ApplyResources(this.memoEdit, "memoEdit");
			this.helpTopicProvider.SetHelpFile(this.memoEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.memoEdit, "");
			this.memoEdit.Name = "memoEdit";
			this.memoEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.memoEdit_EditValueChanging);
			// 
			// collapsibleSplitter1
			// 
			this.collapsibleSplitter1.AnimationDelay = 20;
			this.collapsibleSplitter1.AnimationStep = 20;
			this.collapsibleSplitter1.BorderStyle3D = System.Windows.Forms.Border3DStyle.Flat;
			this.collapsibleSplitter1.ControlToHide = this.treeList;
			this.collapsibleSplitter1.ExpandParentForm = false;
			this.helpTopicProvider.SetHelpFile(this.collapsibleSplitter1, "");
			this.helpTopicProvider.SetHelpTopic(this.collapsibleSplitter1, "");
			this.collapsibleSplitter1.HotColor = System.Drawing.Color.Lavender;
			resources.ApplyResources(this.collapsibleSplitter1, "collapsibleSplitter1");
			this.collapsibleSplitter1.Name = "collapsibleSplitter1";
			this.collapsibleSplitter1.TabStop = false;
			this.collapsibleSplitter1.UseAnimations = false;
			this.collapsibleSplitter1.VisualStyle = NJFLib.Controls.VisualStyles.XP;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.fillPanel);
			this.Controls.Add(this.topPanel);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "82");
			this.Name = "EditorTemplatesConfigControl";
			this.Load += new System.EventHandler(this.EditorTemplatesConfigControl_Load);
			((System.ComponentModel.ISupportInitialize)(this.topPanel)).EndInit();
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.languageDropDownList.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editString)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.popTreeList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.fillPanel)).EndInit();
			this.fillPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.memoEdit.Properties)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

        private void EditorTemplatesConfigControl_Load(object sender, System.EventArgs e)
        {
		    this.treeList.CustomPopupMenu = this.popTreeList;
            this.savedTemplates = new Hashtable();
            this.languageDropDownList.Properties.Sorted = true;

            foreach (string key in EditorTemplates.Templates.Keys)
			{
				EditorTemplates.TemplateKey templateKey = (EditorTemplates.TemplateKey) EditorTemplates.Templates[key];
				this.languageDropDownList.Properties.Items.Add(templateKey);
			}
			
			// Raises SelectedIndexChanged, which loads the selected language into the tree.
			// Because Sorted is set, index 0 is the first item in sorted order, not the first key
			// enumerated.
			this.languageDropDownList.SelectedIndex = 0;
        }
        
		/// <summary>
		/// Writes changes to a document before saving.
		/// </summary>
		public override void SaveConfig()
		{
		    // The focused template's memo text is copied into its Tag first, because memo text
		    // reaches a node only when focus changes. Nothing is written if no edits were made, no
		    // language is loaded, or IsValidFreeware returns true for the current connection. No
		    // backup is taken on this path.
		    if (this.modified && this.loadedKey.Length > 0 && !Map.MapValidation.IsValidFreeware(Global.CurrentConnection))
		    {
                this.gatherTemplate(this.treeList.FocusedNode);
                this.saveTemplateFile(this.loadedKey, false);
            }

		    // Dropping the backups keeps Dispose from loading the pre-edit documents over the ones
		    // just saved.
		    this.savedTemplates.Clear();
		}

        /// <summary>
        /// BeforeFocusNode passes the node that is losing focus, so its edited text is stored
        /// before AfterFocusNode replaces the memo contents.
        /// </summary>
        private void treeList_BeforeFocusNode(object sender, DevExpress.XtraTreeList.BeforeFocusNodeEventArgs e)
        {
            this.gatherTemplate(e.OldNode);
        }

        private void treeList_AfterFocusNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            this.displayTemplate(e.Node);
        }

        private void gatherTemplate(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // Only template nodes, which have a parent, take the memo text. A category's
            // description is shown in the memo but never written back from it.
            if ((node != null) && (node.ParentNode != null))
            {
                node.Tag = this.memoEdit.Text;
            }
        }

        private void displayTemplate(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // The change handler is detached while the memo is filled, so showing a node does not
            // set modified. A node without a string Tag shows an empty memo.
            this.memoEdit.EditValueChanging -= new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.memoEdit_EditValueChanging);
            if ((node != null) && (node.Tag is string))
            {
                this.memoEdit.Text = (string)node.Tag;
            }
            else
            {
                this.memoEdit.Text = string.Empty;
            }
            this.memoEdit.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.memoEdit_EditValueChanging);
        }

        private void loadTemplateFile(string key)
        {
            XmlDocument doc = EditorTemplates.Manager(key).Document;
            
            this.treeList.BeginUpdate();
            try
            {
                this.treeList.Nodes.Clear();
            
                // Only Templates elements whose Category is Auto-replace, compared
                // case-insensitively, become tree nodes. The Category and Title attributes are
                // read without null checks.
                XmlNodeList groups = doc.SelectNodes("CodeTemplate/Templates");
                foreach (XmlNode group in groups)
                {
                    if (string.Compare(group.Attributes["Category"].Value, "Auto-replace", true) == 0)
                    {
                        DevExpress.XtraTreeList.Nodes.TreeListNode parentNode = this.treeList.AppendNode(
                            new object[] { group.Attributes["Category"].Value }, null);
                        XmlAttribute descAttr = group.Attributes["Description"];
                        if (descAttr != null)
                        {
                            parentNode.Tag = descAttr.Value;
                        }

                        foreach (XmlNode template in group.ChildNodes)
                        {
                            DevExpress.XtraTreeList.Nodes.TreeListNode childNode = this.treeList.AppendNode(
                                new object[] {template.Attributes["Title"].Value}, parentNode);
                            // Each child node shows its Title and keeps its template body in Tag.
                            childNode.Tag = template.InnerText;
                        }
                    }
                }
            
                this.displayTemplate(this.treeList.FocusedNode);
            }
            finally
            {
                // The finally block runs even if reading the XML throws: it expands the tree,
                // resumes redrawing and records the key. It also clears modified, because the
                // AppendNode calls and Tag assignments above are reported to treeList_NodeChanged.
                this.treeList.ExpandAll();
                this.treeList.EndUpdate();
                this.loadedKey = key;
                this.modified = false;
            }
        }

        /// <summary>
        /// Rebuilds the key's manager document from the tree and saves it with SaveMergeDocument.
        /// With createBackup true, the document is cloned into savedTemplates only on that key's
        /// first save, so Dispose restores the state from before any edits.
        /// </summary>
        private void saveTemplateFile(string key, bool createBackup)
        {
            TemplateManager mgr = EditorTemplates.Manager(key);

            // Save the unmodified XML document if this is the first modification.

            if (createBackup && (this.savedTemplates[key] == null))
            {
                XmlDocument backup = (XmlDocument)mgr.Document.Clone();
                this.savedTemplates[key] = backup;
            }

            // Copy to the specified XML document.

            mgr.Mode = TemplateManagerMode.Copy;
            XmlDocument doc = mgr.Document;

            XmlNode root = doc.SelectSingleNode("CodeTemplate");
            if (root != null)
            {
                // RemoveAll clears the root's attributes as well as its children, so the Key
                // attribute is added back. After this the document holds only the categories that
                // are in the tree. If there is no CodeTemplate root, nothing is saved and modified
                // stays set.
                root.RemoveAll();
                XmlAttribute keyAttr = doc.CreateAttribute("Key");
                keyAttr.Value = key;
                root.Attributes.Append(keyAttr);

                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode parent in this.treeList.Nodes)
                {
                    XmlNode parentNode = doc.CreateElement("Templates");
                    root.AppendChild(parentNode);
        
                    XmlAttribute attr = doc.CreateAttribute("Guid");
                    attr.Value = "";
                    parentNode.Attributes.Append(attr);
        
                    attr = doc.CreateAttribute("Category");
                    // Each category becomes a Templates element with an empty Guid, its displayed
                    // name as Category and its Tag as Description. Each child becomes a Template
                    // element whose text is its Tag and whose Title is its displayed name.
                    attr.Value = parent.GetDisplayText(this.nameColumn);
                    parentNode.Attributes.Append(attr);

                    attr = doc.CreateAttribute("Description");
                    attr.Value = (string)parent.Tag;
                    parentNode.Attributes.Append(attr);
        
                    foreach (DevExpress.XtraTreeList.Nodes.TreeListNode child in parent.Nodes)
                    {
                        XmlNode childNode = doc.CreateElement("Template");
                        childNode.InnerText = (string)child.Tag;
                        parentNode.AppendChild(childNode);
        
                        attr = doc.CreateAttribute("Guid");
                        attr.Value = "";
                        childNode.Attributes.Append(attr);
        
                        attr = doc.CreateAttribute("Title");
                        attr.Value = child.GetDisplayText(this.nameColumn);
                        childNode.Attributes.Append(attr);
                    }
                }

                mgr.SaveMergeDocument();
                // Refreshes the language's auto-replace list after the document is saved.
                EditorLanguages.RefreshAutoReplace(key);    
                this.modified = false;
            }
        }

        /// <summary>
        /// With true, the focused cell is made to look like a plain text box and the in-place
        /// editor opens for renaming. With false, the highlight colours and read-only state set in
        /// InitializeComponent come back. treeList_HiddenEditor calls this with false when editing
        /// ends.
        /// </summary>
        private void SetEditable(bool value)
        {
            if (value)
            {
                this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.WindowText;
                this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Window;

                this.treeList.OptionsBehavior.Editable = true;
                this.treeList.ShowEditor();
            }
            else
            {
                this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.SystemColors.HighlightText;
                this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.SystemColors.Highlight;
                
                this.treeList.OptionsBehavior.Editable = false;
            }
        }

        private void bbiRename_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.SetEditable(true);
        }

        private void treeList_HiddenEditor(object sender, System.EventArgs e)
        {
            this.SetEditable(false);
        }

        private void popTreeList_Popup(object sender, System.EventArgs e)
        {
            // With nothing focused, only the two add items can be used.
            if (this.treeList.FocusedNode == null)
            {
                this.bbiAddTemplate.Enabled = true;
                this.bbiAddCategory.Enabled = true;
                this.bbiRename.Enabled = false;
                this.bbiDelete.Enabled = false;
            }
            else
            {
                this.bbiAddTemplate.Enabled = true;
                this.bbiAddCategory.Enabled = true;
                // For example, a focused category named Auto-replace disables both Rename and
                // Delete, and a template with no children enables both. A category that still
                // holds templates allows Rename but not Delete. This comparison is case-sensitive,
                // unlike the one in loadTemplateFile.
                this.bbiRename.Enabled = (string)this.treeList.FocusedNode.GetValue(this.nameColumn) != "Auto-replace";
                this.bbiDelete.Enabled = this.bbiRename.Enabled && !this.treeList.FocusedNode.HasChildren;
            }
        }

        private void addCategory()
        {
            // Appends a top-level node named with newName and the default description, then
            // focuses it and opens it for renaming.
            DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList.AppendNode(new object[] {this.newName}, null);
            node.Tag = this.newCatDesc;
            this.treeList.FocusedNode = node;
            this.SetEditable(true);
        }

        private void addNoCategory()
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList.AppendNode(new object[] {this.noCatName}, null);
            node.Tag = this.newCatDesc;
            this.treeList.FocusedNode = node;
        }

        private void addTemplate()
        {
            // With nothing focused, a category named noCatName is created and focused first, so
            // parent below is never null.
            if (this.treeList.FocusedNode == null)
            {
                this.addNoCategory();
            }

            DevExpress.XtraTreeList.Nodes.TreeListNode parent = this.treeList.FocusedNode;
            // When a template is focused, the new template goes into that template's category.
            if (parent.ParentNode != null)
            {
                parent = parent.ParentNode;
            }

            DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList.AppendNode(new object[] {this.newName}, parent);
            node.Tag = string.Empty;
            this.treeList.FocusedNode = node;
            this.SetEditable(true);
        }

        private void bbiAddTemplate_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.addTemplate();
        }

        private void bbiAddCategory_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.addCategory();
        }

        private void languageDropDownList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Pending edits for the outgoing language are gathered and saved, with a backup,
            // before the newly selected key is loaded.
            if (this.modified && this.loadedKey.Length > 0)
            {
                this.gatherTemplate(this.treeList.FocusedNode);
                this.saveTemplateFile(this.loadedKey, true);
            }

            EditorTemplates.TemplateKey key = (EditorTemplates.TemplateKey)this.languageDropDownList.SelectedItem;
            this.loadTemplateFile(key.Key);
        }

        private void treeList_NodeChanged(object sender, DevExpress.XtraTreeList.NodeChangedEventArgs e)
        {
            // Here only added nodes and Tag changes count as modifications. Renames are caught by
            // treeList_CellValueChanged and removals by bbiDelete_ItemClick.
            if ((e.ChangeType == DevExpress.XtraTreeList.NodeChangeTypeEnum.Tag) ||
                (e.ChangeType == DevExpress.XtraTreeList.NodeChangeTypeEnum.Add))
            {
                this.modified = true;
            }
        }

        private void memoEdit_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {
            this.modified = true;
        }

        private void treeList_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            if (e.Column == this.nameColumn)
            {
                this.modified = true;
            }
        }

        private void bbiDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The popup enables Delete only for childless nodes not named Auto-replace, so a
            // category can be removed only once it is empty.
            this.treeList.Nodes.Remove(this.treeList.FocusedNode);
            this.modified = true;
        }
	}
}
