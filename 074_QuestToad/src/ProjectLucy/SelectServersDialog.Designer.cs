namespace Quest.Toad.ProjectLucy {
    partial class SelectServersDialog {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraTreeList.TreeList treeListConnections;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colConnectionName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLastUpload;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAutoUploadStatus;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnSet;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.treeListConnections = new DevExpress.XtraTreeList.TreeList();
            this.colConnectionName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colLastUpload = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAutoUploadStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnSet = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeListConnections)).BeginInit();
            this.SuspendLayout();
            // 
            // treeListConnections
            // 
            this.treeListConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.treeListConnections.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.treeListConnections.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colConnectionName,
            this.colLastUpload,
            this.colAutoUploadStatus});
            this.globalImageListManager.SetGlobalImages(this.treeListConnections, new string[] {
            "SelectImageList"});
            this.helpTopicProvider.SetHelpFile(this.treeListConnections, "");
            this.helpTopicProvider.SetHelpTopic(this.treeListConnections, "");
            this.treeListConnections.Location = new System.Drawing.Point(0, 0);
            this.treeListConnections.Name = "treeListConnections";
            this.treeListConnections.OptionsMenu.EnableColumnMenu = false;
            this.treeListConnections.OptionsPrint.UsePrintStyles = true;
            this.treeListConnections.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeListConnections.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.treeListConnections.OptionsView.ShowCheckBoxes = true;
            this.treeListConnections.OptionsView.ShowFocusedFrame = false;
            this.treeListConnections.OptionsView.ShowHorzLines = false;
            this.treeListConnections.OptionsView.ShowIndentAsRowStyle = true;
            this.treeListConnections.OptionsView.ShowIndicator = false;
            this.treeListConnections.OptionsView.ShowRoot = false;
            this.treeListConnections.OptionsView.ShowVertLines = false;
            this.treeListConnections.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowAlways;
            this.treeListConnections.Size = new System.Drawing.Size(700, 404);
            this.treeListConnections.TabIndex = 5;
            this.treeListConnections.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            this.treeListConnections.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.treeListConnections_AfterCheckNode);
            this.treeListConnections.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeListConnections_CustomDrawNodeCell);
            this.treeListConnections.CustomDrawNodeIndent += new DevExpress.XtraTreeList.CustomDrawNodeIndentEventHandler(this.treeListConnections_CustomDrawNodeIndent);
            this.treeListConnections.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeListConnections_MouseDown);
            // 
            // colConnectionName
            // 
            this.colConnectionName.Caption = "Connection";
            this.colConnectionName.FieldName = "Connection";
            this.colConnectionName.MinWidth = 49;
            this.colConnectionName.Name = "colConnectionName";
            this.colConnectionName.OptionsColumn.AllowEdit = false;
            this.colConnectionName.OptionsColumn.AllowMove = false;
            this.colConnectionName.OptionsColumn.AllowSort = false;
            this.colConnectionName.Visible = true;
            this.colConnectionName.VisibleIndex = 0;
            this.colConnectionName.Width = 279;
            // 
            // colLastUpload
            // 
            this.colLastUpload.Caption = "Last Upload";
            this.colLastUpload.FieldName = "Last Upload";
            this.colLastUpload.Name = "colLastUpload";
            this.colLastUpload.OptionsColumn.AllowEdit = false;
            this.colLastUpload.OptionsColumn.AllowFocus = false;
            this.colLastUpload.OptionsColumn.AllowMove = false;
            this.colLastUpload.OptionsColumn.AllowSort = false;
            this.colLastUpload.OptionsColumn.FixedWidth = true;
            this.colLastUpload.Visible = true;
            this.colLastUpload.VisibleIndex = 1;
            this.colLastUpload.Width = 160;
            // 
            // colAutoUploadStatus
            // 
            this.colAutoUploadStatus.Caption = "Auto Upload";
            this.colAutoUploadStatus.FieldName = "Auto Upload";
            this.colAutoUploadStatus.Name = "colAutoUploadStatus";
            this.colAutoUploadStatus.OptionsColumn.AllowEdit = false;
            this.colAutoUploadStatus.OptionsColumn.AllowFocus = false;
            this.colAutoUploadStatus.OptionsColumn.AllowMove = false;
            this.colAutoUploadStatus.OptionsColumn.AllowSort = false;
            this.colAutoUploadStatus.OptionsColumn.FixedWidth = true;
            this.colAutoUploadStatus.Visible = true;
            this.colAutoUploadStatus.VisibleIndex = 2;
            this.colAutoUploadStatus.Width = 120;
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
            this.labelControl3.LineLocation = DevExpress.XtraEditors.LineLocation.Center;
            this.labelControl3.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.labelControl3.LineVisible = true;
            this.labelControl3.Location = new System.Drawing.Point(0, 403);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(700, 4);
            this.labelControl3.TabIndex = 38;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.globalImageListManager.SetGlobalImages(this.btnCancel, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
            this.btnCancel.ImageIndex = 16;
            this.btnCancel.Location = new System.Drawing.Point(573, 417);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 23);
            this.btnCancel.TabIndex = 39;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSet
            // 
            this.btnSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSet.Enabled = false;
            this.globalImageListManager.SetGlobalImages(this.btnSet, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnSet, "");
            this.helpTopicProvider.SetHelpTopic(this.btnSet, "");
            this.btnSet.ImageIndex = 15;
            this.btnSet.Location = new System.Drawing.Point(443, 417);
            this.btnSet.Name = "btnSet";
            this.btnSet.Size = new System.Drawing.Size(120, 23);
            this.btnSet.TabIndex = 40;
            this.btnSet.Text = "Set Configuration";
            this.btnSet.Click += new System.EventHandler(this.btnSet_Click);
            // 
            // SelectServersDialog
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnSet);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.treeListConnections);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "SelectServersDialog";
            this.Size = new System.Drawing.Size(700, 450);
            ((System.ComponentModel.ISupportInitialize)(this.treeListConnections)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
