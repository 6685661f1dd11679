namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    partial class AddAttachmentsControl
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PanelControl panelFiles;
        private Quest.Toad.TreeList.ToadTreeList AutomationReportlist;
        private DevExpress.XtraTreeList.Columns.TreeListColumn Col1;
        private Quest.Toad.TreeList.ToadTreeList AttachmentCollList;
        private DevExpress.XtraTreeList.Columns.TreeListColumn AttachmentTitle;
        private DevExpress.XtraEditors.SimpleButton sbtnDelete;
        private DevExpress.XtraEditors.SimpleButton sbtnAdd;
        private DevExpress.XtraEditors.LabelControl lblParagraph;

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
            this.panelFiles = new DevExpress.XtraEditors.PanelControl();
            this.AutomationReportlist = new Quest.Toad.TreeList.ToadTreeList();
            this.Col1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.AttachmentCollList = new Quest.Toad.TreeList.ToadTreeList();
            this.AttachmentTitle = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.sbtnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.sbtnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.lblParagraph = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelFiles)).BeginInit();
            this.panelFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.AutomationReportlist)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AttachmentCollList)).BeginInit();
            this.SuspendLayout();
            // 
            // panelFiles
            // 
            this.panelFiles.Controls.Add(this.AutomationReportlist);
            this.panelFiles.Controls.Add(this.AttachmentCollList);
            this.panelFiles.Controls.Add(this.sbtnDelete);
            this.panelFiles.Controls.Add(this.sbtnAdd);
            this.helpTopicProvider.SetHelpFile(this.panelFiles, "");
            this.helpTopicProvider.SetHelpTopic(this.panelFiles, "");
            this.panelFiles.Location = new System.Drawing.Point(20, 57);
            this.panelFiles.Name = "panelFiles";
            this.panelFiles.Size = new System.Drawing.Size(466, 249);
            this.panelFiles.TabIndex = 0;
            // 
            // AutomationReportlist
            // 
            this.AutomationReportlist.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.Col1});
            this.helpTopicProvider.SetHelpFile(this.AutomationReportlist, "");
            this.helpTopicProvider.SetHelpTopic(this.AutomationReportlist, "");
            this.AutomationReportlist.Location = new System.Drawing.Point(33, 30);
            this.AutomationReportlist.Name = "AutomationReportlist";
            this.AutomationReportlist.OptionsBehavior.AllowIncrementalSearch = true;
            this.AutomationReportlist.OptionsBehavior.AutoNodeHeight = false;
            this.AutomationReportlist.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.AutomationReportlist.OptionsBehavior.Editable = false;
            this.AutomationReportlist.OptionsPrint.UsePrintStyles = true;
            this.AutomationReportlist.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.AutomationReportlist.OptionsSelection.MultiSelect = true;
            this.AutomationReportlist.OptionsView.ShowIndicator = false;
            this.AutomationReportlist.Size = new System.Drawing.Size(146, 178);
            this.AutomationReportlist.TabIndex = 5;
            this.AutomationReportlist.TreeLevelWidth = 12;
            this.AutomationReportlist.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.AutomationReportlist.StateChanged += new System.EventHandler(this.AutomationReportlist_StateChanged);
            // 
            // Col1
            // 
            this.Col1.Caption = "Activity Reports";
            this.Col1.FieldName = "Activity Reports";
            this.Col1.ImageAlignment = System.Drawing.StringAlignment.Far;
            this.Col1.Name = "Col1";
            this.Col1.OptionsColumn.AllowEdit = false;
            this.Col1.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.Col1.OptionsColumn.ReadOnly = true;
            this.Col1.OptionsColumn.ShowInCustomizationForm = false;
            this.Col1.Visible = true;
            this.Col1.VisibleIndex = 0;
            // 
            // AttachmentCollList
            // 
            this.AttachmentCollList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.AttachmentTitle});
            this.helpTopicProvider.SetHelpFile(this.AttachmentCollList, "");
            this.helpTopicProvider.SetHelpTopic(this.AttachmentCollList, "");
            this.AttachmentCollList.Location = new System.Drawing.Point(280, 30);
            this.AttachmentCollList.Name = "AttachmentCollList";
            this.AttachmentCollList.OptionsBehavior.AllowIncrementalSearch = true;
            this.AttachmentCollList.OptionsBehavior.AutoNodeHeight = false;
            this.AttachmentCollList.OptionsBehavior.CloseEditorOnLostFocus = false;
            this.AttachmentCollList.OptionsBehavior.Editable = false;
            this.AttachmentCollList.OptionsPrint.UsePrintStyles = true;
            this.AttachmentCollList.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.AttachmentCollList.OptionsSelection.MultiSelect = true;
            this.AttachmentCollList.OptionsView.ShowIndicator = false;
            this.AttachmentCollList.Size = new System.Drawing.Size(146, 178);
            this.AttachmentCollList.TabIndex = 7;
            this.AttachmentCollList.TreeLevelWidth = 12;
            this.AttachmentCollList.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            this.AttachmentCollList.StateChanged += new System.EventHandler(this.AttachmentCollList_StateChanged);
            // 
            // AttachmentTitle
            // 
            this.AttachmentTitle.AppearanceCell.Options.UseImage = true;
            this.AttachmentTitle.Caption = "Email Attachments";
            this.AttachmentTitle.FieldName = "treeListColumn1";
            this.AttachmentTitle.ImageAlignment = System.Drawing.StringAlignment.Far;
            this.AttachmentTitle.Name = "AttachmentTitle";
            this.AttachmentTitle.OptionsColumn.AllowEdit = false;
            this.AttachmentTitle.OptionsColumn.ReadOnly = true;
            this.AttachmentTitle.Visible = true;
            this.AttachmentTitle.VisibleIndex = 0;
            // 
            // sbtnDelete
            // 
            this.helpTopicProvider.SetHelpFile(this.sbtnDelete, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnDelete, "");
            this.sbtnDelete.Location = new System.Drawing.Point(190, 114);
            this.sbtnDelete.Name = "sbtnDelete";
            this.sbtnDelete.Size = new System.Drawing.Size(75, 23);
            this.sbtnDelete.TabIndex = 8;
            this.sbtnDelete.Text = "&Delete";
            this.sbtnDelete.Click += new System.EventHandler(this.sbtnDelete_Click);
            // 
            // sbtnAdd
            // 
            this.helpTopicProvider.SetHelpFile(this.sbtnAdd, "");
            this.helpTopicProvider.SetHelpTopic(this.sbtnAdd, "");
            this.sbtnAdd.Location = new System.Drawing.Point(190, 72);
            this.sbtnAdd.Name = "sbtnAdd";
            this.sbtnAdd.Size = new System.Drawing.Size(75, 23);
            this.sbtnAdd.TabIndex = 6;
            this.sbtnAdd.Text = "&Add";
            this.sbtnAdd.Click += new System.EventHandler(this.sbtnAdd_Click);
            // 
            // lblParagraph
            // 
            this.lblParagraph.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            this.lblParagraph.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblParagraph.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.lblParagraph, "");
            this.helpTopicProvider.SetHelpTopic(this.lblParagraph, "");
            this.lblParagraph.Location = new System.Drawing.Point(20, 4);
            this.lblParagraph.Name = "lblParagraph";
            this.lblParagraph.Size = new System.Drawing.Size(466, 47);
            this.lblParagraph.TabIndex = 1;
            this.lblParagraph.Text = "You can easily add attachments to the e-mail by selecting files created during script execution. Select the generated report and click the Add button to add the report to the e-mail attachments.";
            // 
            // AddAttachmentsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblParagraph);
            this.Controls.Add(this.panelFiles);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "AddAttachmentsControl";
            ((System.ComponentModel.ISupportInitialize)(this.panelFiles)).EndInit();
            this.panelFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.AutomationReportlist)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AttachmentCollList)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
