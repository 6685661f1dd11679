using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Util;
using Quest.Toad.Grouping;
using Quest.Toad.Controls;

namespace Quest.Toad.ProjectLucy
{
    public partial class CollectAndUploadNowDialog
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.treeListConnections = new DevExpress.XtraTreeList.TreeList();
            this.colConnectionName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colUpload = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colLastUpload = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAutoUploadStatus = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnUpload = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.lblHint = new DevExpress.XtraEditors.LabelControl();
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
            this.colUpload,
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
            this.treeListConnections.OptionsView.ShowFocusedFrame = false;
            this.treeListConnections.OptionsView.ShowHorzLines = false;
            this.treeListConnections.OptionsView.ShowIndicator = false;
            this.treeListConnections.OptionsView.ShowRoot = false;
            this.treeListConnections.OptionsView.ShowVertLines = false;
            this.treeListConnections.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
            this.treeListConnections.Size = new System.Drawing.Size(850, 466);
            this.treeListConnections.TabIndex = 4;
            this.treeListConnections.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;

            this.treeListConnections.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.treeListConnections_CustomDrawNodeCell);
            this.treeListConnections.CustomDrawNodeIndent += new DevExpress.XtraTreeList.CustomDrawNodeIndentEventHandler(this.treeListConnections_CustomDrawNodeIndent);
            this.treeListConnections.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeListConnections_ShowingEditor);
            this.treeListConnections.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeListConnections_MouseDown);

            // 
            // colConnectionName
            // 
            this.colConnectionName.Caption = "Connection";
            this.colConnectionName.FieldName = "Connection";
            this.colConnectionName.MinWidth = 33;
            this.colConnectionName.Name = "colConnectionName";
            this.colConnectionName.OptionsColumn.AllowEdit = false;
            this.colConnectionName.OptionsColumn.AllowMove = false;
            this.colConnectionName.OptionsColumn.AllowSort = false;
            this.colConnectionName.Visible = true;
            this.colConnectionName.VisibleIndex = 0;
            this.colConnectionName.Width = 279;
            // 
            // colUpload
            // 
            this.colUpload.AppearanceHeader.Options.UseTextOptions = true;
            this.colUpload.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colUpload.Caption = "Upload";
            this.colUpload.FieldName = "Upload";
            this.colUpload.Name = "colUpload";
            this.colUpload.OptionsColumn.AllowEdit = false;
            this.colUpload.OptionsColumn.AllowMove = false;
            this.colUpload.OptionsColumn.AllowSort = false;
            this.colUpload.OptionsColumn.FixedWidth = true;
            this.colUpload.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.colUpload.Visible = true;
            this.colUpload.VisibleIndex = 1;
            this.colUpload.Width = 100;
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
            this.colLastUpload.VisibleIndex = 2;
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
            this.colAutoUploadStatus.VisibleIndex = 3;
            this.colAutoUploadStatus.Width = 140;
            // 
            // btnUpload
            // 
            this.btnUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpload.Enabled = false;
            this.globalImageListManager.SetGlobalImages(this.btnUpload, new string[] {
            "ImageList"});
            this.helpTopicProvider.SetHelpFile(this.btnUpload, "");
            this.helpTopicProvider.SetHelpTopic(this.btnUpload, "");
            this.btnUpload.ImageIndex = 64;
            this.btnUpload.Location = new System.Drawing.Point(748, 478);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(95, 23);
            this.btnUpload.TabIndex = 5;
            this.btnUpload.Text = "Upload";
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // labelControl3
            // 
            this.labelControl3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Tahoma", 12F);
            this.labelControl3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
            this.labelControl3.LineLocation = DevExpress.XtraEditors.LineLocation.Right;
            this.labelControl3.LineOrientation = DevExpress.XtraEditors.LabelLineOrientation.Horizontal;
            this.labelControl3.LineVisible = true;
            this.labelControl3.Location = new System.Drawing.Point(0, 465);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(850, 4);
            this.labelControl3.TabIndex = 37;
            // 
            // lblHint
            // 
            this.lblHint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHint.Appearance.ImageAlign = ContentAlignment.MiddleLeft;
            this.lblHint.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.lblHint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.helpTopicProvider.SetHelpFile(this.lblHint, "");
            this.helpTopicProvider.SetHelpTopic(this.lblHint, "");
            this.lblHint.ImageAlignToText = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
            this.lblHint.Location = new System.Drawing.Point(10, 474);
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(733, 30);
            this.lblHint.TabIndex = 39;
            this.lblHint.Text = "Upload without collecting data is useful when you have scheduled automatic data collection while not enabling automatic upload.";
            this.lblHint.Visible=false;
            // 
            // CollectAndUploadNowDialog
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Window;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.treeListConnections);
            this.Controls.Add(this.labelControl3);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Flat;
            this.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "CollectAndUploadNowDialog";
            this.Size = new System.Drawing.Size(850, 510);
            ((System.ComponentModel.ISupportInitialize)(this.treeListConnections)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private DevExpress.XtraTreeList.TreeList treeListConnections;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colConnectionName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colUpload;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colLastUpload;
        private DevExpress.XtraEditors.SimpleButton btnUpload;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl lblHint;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAutoUploadStatus;
    }
}
