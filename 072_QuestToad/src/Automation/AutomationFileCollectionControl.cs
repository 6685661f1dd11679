/*
 * Lets the user pick the files that go with one workflow activity, using two tree lists: report
 * outputs on offer and files already chosen. Assigning an activity, through the constructor or the
 * Activity setter, runs Initialize. Initialize fills the chosen list from the activity's own
 * files, then fills the report list from outputs of enabled activities that come before it in the
 * workflow. Add and Delete, or a double-click, move selected nodes between the lists, and browsing
 * adds files from disk. resultingCollection is kept in step with the chosen list's node tags and
 * is what EmailAttachments returns.
 */
namespace Quest.Toad.Automation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Workflow.ComponentModel;
    using DevExpress.Utils;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.XtraTreeList.Columns;
    using System.IO;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList;
    using Quest.Toad.Controls;
    using Quest.Toad.Util;
    using Quest.Toad.Workflow.Activities;

    using Quest.Toad.TreeList;
    using Quest.Toad;

    public class AutomationFileCollectionControl : BaseUserControl
    {
        #region Controls

        /// <summary>
        /// The activity being edited; it stays null after the parameterless constructor, and
        /// Initialize then does nothing.
        /// </summary>
        private Activity act = null;
        /// <summary>
        /// Files the activity held when it was last initialized; for archive, delete and FTP
        /// activities the items are copied into a new array first.
        /// </summary>
        private FileDescription[] existingFiles;
        
        /// <summary>
        /// Files now shown in AttachmentCollList, in the order added; every add or remove on that
        /// list makes the same change here.
        /// </summary>
        private List<FileDescription> resultingCollection = new List<FileDescription>();
        private IContainer components;
        private Panel panel1;
        private ButtonEdit beBrowseForFile;
        private DevExpress.XtraEditors.SimpleButton sbtnAdd;
        private DevExpress.XtraEditors.SimpleButton sbtnDelete;
        private ToadTreeList AutomationReportlist;
        private TreeListColumn Col1;
        private ToadToolTipController toadToolTipController1;
        private Panel panel2;
        private ToadTreeList AttachmentCollList;
        private TreeListColumn AttachmentTitle;
        private OpenFileDialog openFileDialog1;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public AutomationFileCollectionControl()
        {
            // No activity is set, so both lists stay empty until the Activity property is
            // assigned.
            this.InitializeComponent();
        }

        /// <summary>
        /// Proper constructor with the current activity.
        /// </summary>
        public AutomationFileCollectionControl(Activity activity)
        {
            this.InitializeComponent();
            this.act = activity;
            this.Initialize();
        }

        /// <summary>
        /// Initialize the data upon construction.
        /// </summary>
        private void Initialize()
        {
            if (this.act != null)
            {
                // Existing files must load first, because AddFilesToReportList leaves out outputs
                // whose Description already appears in resultingCollection.
                LoadExistingFiles();

                LoadAutomationReports();

                // Icons are taken from the active automation form when there is one; otherwise the
                // lists keep their current image lists.
                AutomationForm form = Global.MainForm.ActiveDocument as AutomationForm;
                if (form != null)
                {
                    this.AutomationReportlist.StateImageList = form.ActivityImages;
                    this.AttachmentCollList.StateImageList = form.ActivityImages;
                }

                this.AttachmentCollList.FocusedNode = null;

                // The browse editor shows a localized prompt, and beBrowseForFile_Click blanks it
                // once files are picked.
                this.beBrowseForFile.Text = Global.GetString(typeof(AutomationFileCollectionControl), "Browse for file...");
            }
        }

        /// <summary>
        /// Reads the file list from whichever of the five handled activity types act is, then lists
        /// each file not yet in resultingCollection. A file with a description shows its
        /// ToString(); otherwise only the name shows, so 'C:\out\a.txt' appears as 'a.txt'.
        /// </summary>
        private void LoadExistingFiles()
        {
            List<FileDescription> attach = new List<FileDescription>();

            if (this.act is ArchiveActivity)
            {
                foreach (FileDescription fd in ((ArchiveActivity)this.act).ArchiveFiles)
                    attach.Add(fd);

                existingFiles = attach.ToArray();
            }
            else if (this.act is DeleteFilesActivity)
            {
                foreach (FileDescription fd in ((DeleteFilesActivity)this.act).FilesToDelete)
                    attach.Add(fd);

                existingFiles = attach.ToArray();
            }
            else if (this.act is SendEmailActivity)
            {
                this.existingFiles = ((SendEmailActivity)this.act).AttachmentFiles;
            }
            else if (this.act is DefaultDescriptionActivity)
            {
                this.existingFiles = ((DefaultDescriptionActivity)this.act).AttachmentFiles;
            }
            else if (this.act is FtpActivity)
            {
                foreach (FileDescription fd in ((FtpActivity)this.act).UploadFilePaths)
                    attach.Add(fd);

                existingFiles = attach.ToArray();
            }


            // Setting the same Activity again reruns Initialize without clearing
            // resultingCollection, so the Contains check keeps an entry from being listed twice.
            foreach (FileDescription fde in this.existingFiles)
            {
                if (!this.resultingCollection.Contains(fde))
                {
                    this.resultingCollection.Add(fde);
                    TreeListNode varNode = this.AttachmentCollList.AppendNode(
                        new object[] { !string.IsNullOrEmpty(fde.Description) ? fde.ToString() : Path.GetFileName(fde.FileName) }, this.AttachmentCollList.Nodes.ParentNode, fde);
                    varNode.ImageIndex = varNode.StateImageIndex = 23;
                }
            }
        }

        /// <summary>
        /// The search starts at the sibling just before the activity and assumes the activity has a
        /// parent; at index 2 it starts from index 1.
        /// </summary>
        private void LoadAutomationReports()
        {
            int indx = this.act.Parent.Activities.IndexOf(this.act) - 1;
            this.FindReportsToAdd(this.act.Parent, indx);
        }

        /// <summary>
        /// Checks the children of activity from startIndex down to 0, then moves up a level,
        /// starting just before activity's own position in its parent, and repeats until there is
        /// no parent. A negative startIndex, meaning the activity came first, skips the scan but
        /// the climb still goes on. Only the sibling itself is tested for IAttachment; the search
        /// does not go down into composite siblings.
        /// </summary>
        private void FindReportsToAdd(CompositeActivity activity, int startIndex)
        {
            if (startIndex >= 0)
            {
                for (int j = startIndex; j >= 0; j--)
                {
                    Activity act = activity.Activities[j];
                    // Skip disabled activities
                    if (!act.Enabled) continue;

                    if (act is IAttachment)
                    {
                        this.AddFilesToReportList((IAttachment)act, 23);
                    }
                }
            }

            if (activity.Parent != null)
            {
                // Get the position of the parent activity in the grandparent activity.
                int gpIndex = activity.Parent.Activities.IndexOf(activity) - 1;
                this.FindReportsToAdd(activity.Parent, gpIndex);
            }
        }

        /// <summary>
        /// Adds each report output from the activity unless its ReportOutput is empty or its
        /// Description matches a chosen attachment or a node already in the report list. iconIndex
        /// sets both image indexes, and sbtnAdd_Click passes it on when the node moves.
        /// </summary>
        private void AddFilesToReportList(IAttachment act, int iconIndex)
        {
            bool foundInReports;
            foreach (FileDescription fd in act.Items)
            {
                if (!string.IsNullOrEmpty(fd.ReportOutput) && !this.ItemIsInAttachment(fd))
                {
                    foundInReports = false;
                    foreach (TreeListNode node in this.AutomationReportlist.Nodes)
                    {
                        if (node.Tag is FileDescription && ((FileDescription)node.Tag).Description.Equals(fd.Description))
                        {
                            foundInReports = true;
                            break;
                        }
                    }

                    if (!foundInReports)
                    {
                        TreeListNode varNode = this.AutomationReportlist.AppendNode(
                        new object[] { fd.ToString() }, this.AutomationReportlist.Nodes.ParentNode, fd);
                        varNode.ImageIndex = varNode.StateImageIndex = iconIndex;
                    }
                }
            }
        }

        /// <summary>
        /// Check if a file reference is already in the attachment collection.
        /// </summary>
        /// <param name="attachmentItem">Report Output.</param>
        /// <returns>True if it exists, false otherwise.</returns>
        private bool ItemIsInAttachment(FileDescription attachmentItem)
        {
            // Matching is by Description only, so two different files with equal descriptions
            // count as one.
            foreach (FileDescription desc in this.resultingCollection)
            {
                if (attachmentItem.Description.Equals(desc.Description))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Asks for a file and adds it to the current list.
        /// </summary>
        private void beBrowseForFile_Click(object sender, EventArgs e)
        {
            // The dialog allows several files at once, and its settings accept names of files that
            // do not exist yet.
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                foreach (string fileName in this.openFileDialog1.FileNames)
                {
                    bool exists = false;
                    // Duplicates are found by comparing full paths with string.Equals, which is
                    // case-sensitive, so 'C:\A.txt' and 'c:\a.txt' are both added.
                    foreach (TreeListNode node in this.AttachmentCollList.Nodes)
                    {
                        exists = node.Tag is FileDescription && ((FileDescription)node.Tag).FileName.Equals(fileName);
                        if (exists) break;
                    }

                    if (!exists)
                    {
                        FileDescription file = new FileDescription(fileName);


                        this.resultingCollection.Add(file);

                        TreeListNode varNode = this.AttachmentCollList.AppendNode(
                        new object[] { Path.GetFileName(file.FileName) }, this.AttachmentCollList.Nodes.ParentNode, file);
                        varNode.ImageIndex = varNode.StateImageIndex = 23;
 
                    }
                    this.beBrowseForFile.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Moves each selected report node to the attachment list, keeping its Tag and icon.
        /// </summary>
        private void sbtnAdd_Click(object sender, EventArgs e)
        {
            foreach (TreeListNode node in this.AutomationReportlist.Selection)
            {
                if (node != null)
                {
                    this.resultingCollection.Add((FileDescription)node.Tag);

                    TreeListNode varNode = this.AttachmentCollList.AppendNode(
                        new object[] { !string.IsNullOrEmpty(((FileDescription)node.Tag).Description) ? ((FileDescription)node.Tag).ToString() : Path.GetFileName(((FileDescription)node.Tag).FileName) }, this.AttachmentCollList.Nodes.ParentNode, node.Tag);
                    varNode.ImageIndex = varNode.StateImageIndex = node.ImageIndex;
                    
                }
            }

            // Nodes are removed only after the loop, because removing them inside it would change
            // the Selection being looped over.
            this.AutomationReportlist.DeleteSelectedNodes();
        }

        /// <summary>
        /// Moves selected attachments back into the report list and drops them from
        /// resultingCollection; files added by browsing also end up in the report list.
        /// </summary>
        private void sbtnDelete_Click(object sender, EventArgs e)
        {
            foreach (TreeListNode node in this.AttachmentCollList.Selection)
            {
                if (node != null)
                {
                    FileDescription file = node.Tag as FileDescription;

                    if (file != null)
                    {
                        TreeListNode varNode = this.AutomationReportlist.AppendNode(
                            new object[] { !string.IsNullOrEmpty(file.Description) ? file.ToString() : Path.GetFileName(file.FileName) }, this.AutomationReportlist.Nodes.ParentNode, file);
                        this.resultingCollection.Remove(node.Tag as FileDescription);
                        varNode.StateImageIndex = varNode.ImageIndex = node.ImageIndex;
 
                    }
                }
            }

            this.AttachmentCollList.DeleteSelectedNodes();
        }

        /// <summary>
        /// Both lists share this tooltip controller, so the mouse point is tested against each list
        /// and a hit in the attachment list, checked last, wins. The tooltip shows the full path
        /// when there is no description, while the node text shows only the file name.
        /// </summary>
        private void toadToolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            TreeListHitInfo info = this.AutomationReportlist.CalcHitInfo(e.ControlMousePosition);
            if (info.Node != null && info.Column != null)
            {
                FileDescription file = info.Node.Tag as FileDescription;

                if (file != null)
                {
                    e.Info = new ToolTipControlInfo(info.Node,
                        !string.IsNullOrEmpty(file.Description) ? file.ToString() : file.FileName);
                }
            }

            info = this.AttachmentCollList.CalcHitInfo(e.ControlMousePosition);
            if (info.Node != null && info.Column != null)
            {
                FileDescription file = info.Node.Tag as FileDescription;

                if (file != null)
                {
                    e.Info = new ToolTipControlInfo(info.Node,
                        !string.IsNullOrEmpty(file.Description) ? file.ToString() : file.FileName);
                }
            }
        }

        #region Properties

        /// <summary>
        /// Returns the field itself, so callers see later changes, and their changes show up in
        /// this control's state.
        /// </summary>
        public List<FileDescription> EmailAttachments
        {
            get { return this.resultingCollection; }
        }

        public Activity Activity
        {
            get { return this.act; }
            set
            {
                // A new activity starts from empty lists. Assigning the same activity again runs
                // Initialize on the current contents and relies on the duplicate checks in
                // LoadExistingFiles and AddFilesToReportList.
                if (!object.ReferenceEquals(value, this.act))
                {
                    this.resultingCollection.Clear();
                    this.AttachmentCollList.ClearNodes();
                    this.AutomationReportlist.ClearNodes();
                }
                this.act = value;
                this.Initialize();
            }
        }

        public string AttachmentCaption
        {
            get { return this.AttachmentTitle.Caption; }
            set { this.AttachmentTitle.Caption = value; }
        }
        #endregion

        /// <summary>
        /// Double-click is a shortcut for Add; the handler never reads the null EventArgs.
        /// </summary>
        private void AutomationReportlist_DoubleClick(object sender, EventArgs e)
        {
            this.sbtnAdd_Click(this, null);
        }

        /// <summary>
        /// Double-click is a shortcut for Delete, moving the selection back to the report list.
        /// </summary>
        private void AttachmentCollList_DoubleClick(object sender, EventArgs e)
        {
            this.sbtnDelete_Click(this, null);
        }

        /// <summary>
        /// Renaming a node rewrites only the file-name part of its FileName: 'C:\out\a.txt' edited
        /// to 'b.txt' becomes 'C:\out\b.txt'. Empty edits are ignored, and the focused node is
        /// taken to be the edited one.
        /// </summary>
        private void AttachmentCollList_CellValueChanged(object sender, DevExpress.XtraTreeList.CellValueChangedEventArgs e)
        {
            TreeListNode node = this.AttachmentCollList.FocusedNode;
            if (!string.IsNullOrEmpty((string)e.Value) && node != null && node.Tag is FileDescription)
            {
                string oldName = ((FileDescription)node.Tag).FileName;
                string strippedName = Path.GetFileName(oldName);
                if (!string.IsNullOrEmpty(strippedName))
                {
                    ((FileDescription)node.Tag).FileName = oldName.Replace(strippedName, (string)e.Value);
                }
            }
        }



        #region Windows Form Designer generated code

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutomationFileCollectionControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.AutomationReportlist = new Quest.Toad.TreeList.ToadTreeList();
            this.Col1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.toadToolTipController1 = new Quest.Toad.Controls.ToadToolTipController();
            this.beBrowseForFile = new DevExpress.XtraEditors.ButtonEdit();
            this.sbtnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.panel2 = new System.Windows.Forms.Panel();
            this.AttachmentCollList = new Quest.Toad.TreeList.ToadTreeList();
            this.AttachmentTitle = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AutomationReportlist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.beBrowseForFile.Properties)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AttachmentCollList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.AutomationReportlist);
            this.helpTopicProvider.SetHelpFile(this.panel1, "");
            this.helpTopicProvider.SetHelpTopic(this.panel1, "");
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // AutomationReportlist
            // 
            this.AutomationReportlist.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.Col1});
            resources.ApplyResources(this.AutomationReportlist, "AutomationReportlist");
            this.helpTopicProvider.SetHelpFile(this.AutomationReportlist, "");
            this.helpTopicProvider.SetHelpTopic(this.AutomationReportlist, "");
            this.AutomationReportlist.Name = "AutomationReportlist";
            this.AutomationReportlist.OptionsBehavior.AllowIncrementalSearch = true;
            this.AutomationReportlist.OptionsBehavior.AutoNodeHeight = false;
            this.AutomationReportlist.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.AutomationReportlist.OptionsBehavior.Editable = false;
            this.AutomationReportlist.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.AutomationReportlist.OptionsSelection.MultiSelect = true;
            this.AutomationReportlist.OptionsView.ShowIndicator = false;
            this.AutomationReportlist.ToolTipController = this.toadToolTipController1;
            this.AutomationReportlist.TreeLevelWidth = 12;
            this.AutomationReportlist.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.AutomationReportlist.DoubleClick += new System.EventHandler(this.AutomationReportlist_DoubleClick);
            // 
            // Col1
            // 
            resources.ApplyResources(this.Col1, "Col1");
            this.Col1.FieldName = "Activity Reports";
            this.Col1.Name = "Col1";
            this.Col1.OptionsColumn.AllowEdit = false;
            this.Col1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.Col1.OptionsColumn.ReadOnly = true;
            this.Col1.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // toadToolTipController1
            // 
            this.toadToolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toadToolTipController1_GetActiveObjectInfo);
            // 
            // beBrowseForFile
            // 
            resources.ApplyResources(this.beBrowseForFile, "beBrowseForFile");
            this.helpTopicProvider.SetHelpFile(this.beBrowseForFile, "");
            this.helpTopicProvider.SetHelpTopic(this.beBrowseForFile, "");
            this.beBrowseForFile.Name = "beBrowseForFile";
            this.beBrowseForFile.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.beBrowseForFile.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.beBrowseForFile.Properties.EditValueChangedFiringMode = DevExpress.XtraEditors.Controls.EditValueChangedFiringMode.Buffered;
            this.beBrowseForFile.Click += new System.EventHandler(this.beBrowseForFile_Click);
            // 
            // sbtnAdd
            // 
            this.helpTopicProvider.SetHelpFile(this.sbtnAdd, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnAdd, "");
            resources.ApplyResources(this.sbtnAdd, "sbtnAdd");
            this.sbtnAdd.Name = "sbtnAdd";
            this.sbtnAdd.Click += new System.EventHandler(this.sbtnAdd_Click);
            // 
            // sbtnDelete
            // 
            this.helpTopicProvider.SetHelpFile(this.sbtnDelete, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnDelete, "");
            resources.ApplyResources(this.sbtnDelete, "sbtnDelete");
            this.sbtnDelete.Name = "sbtnDelete";
            this.sbtnDelete.Click += new System.EventHandler(this.sbtnDelete_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.AttachmentCollList);
            this.panel2.Controls.Add(this.beBrowseForFile);
            this.helpTopicProvider.SetHelpFile(this.panel2, "");
            this.helpTopicProvider.SetHelpTopic(this.panel2, "");
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // AttachmentCollList
            // 
            this.AttachmentCollList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.AttachmentTitle});
            resources.ApplyResources(this.AttachmentCollList, "AttachmentCollList");
            this.helpTopicProvider.SetHelpFile(this.AttachmentCollList, "");
            this.helpTopicProvider.SetHelpTopic(this.AttachmentCollList, "");
            this.AttachmentCollList.Name = "AttachmentCollList";
            this.AttachmentCollList.OptionsBehavior.AllowIncrementalSearch = true;
            this.AttachmentCollList.OptionsBehavior.AutoNodeHeight = false;
            this.AttachmentCollList.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.AttachmentCollList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.AttachmentCollList.OptionsSelection.MultiSelect = true;
            this.AttachmentCollList.OptionsView.ShowIndicator = false;
            this.AttachmentCollList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.AttachmentCollList.ToolTipController = this.toadToolTipController1;
            this.AttachmentCollList.TreeLevelWidth = 12;
            this.AttachmentCollList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.AttachmentCollList.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.AttachmentCollList_CellValueChanged);
            this.AttachmentCollList.DoubleClick += new System.EventHandler(this.AttachmentCollList_DoubleClick);
            // 
            // AttachmentTitle
            // 
            this.AttachmentTitle.AppearanceCell.Options.UseImage = true;
            resources.ApplyResources(this.AttachmentTitle, "AttachmentTitle");
            this.AttachmentTitle.ColumnEdit = this.repositoryItemTextEdit1;
            this.AttachmentTitle.FieldName = "treeListColumn1";
            this.AttachmentTitle.Name = "AttachmentTitle";
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.CheckFileExists = false;
            this.openFileDialog1.Multiselect = true;
            resources.ApplyResources(this.openFileDialog1, "openFileDialog1");
            this.openFileDialog1.ValidateNames = false;
            // 
            // AutomationFileCollectionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.sbtnDelete);
            this.Controls.Add(this.sbtnAdd);
            this.Controls.Add(this.panel1);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "AutomationFileCollectionControl";
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AutomationReportlist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.beBrowseForFile.Properties)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AttachmentCollList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
