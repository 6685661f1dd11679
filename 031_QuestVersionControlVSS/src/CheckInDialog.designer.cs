using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.VersionControl.Controls;


namespace Quest.VersionControl.VSS
{
    sealed partial class CheckInDialog
    {
        private CheckEdit cbDeleteLocalCopy;
        private LabelControl tlLocalPathLabel;
        private LabelControl tlLocalPath;
        private MemoEdit meComment;      
        private LabelControl toadLabel1;
        private CheckEdit ceIndividual;
        private PanelControl panelControl1;
        private PictureEdit pictureEdit;
        private PanelControl panelControlTop;
        private ButtonPanelControl buttonPanelControl1;
        private CheckEdit cbKeepCheckedOut;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckInDialog));
            this.meComment = new DevExpress.XtraEditors.MemoEdit();
            this.cbKeepCheckedOut = new DevExpress.XtraEditors.CheckEdit();
            this.ceIndividual = new DevExpress.XtraEditors.CheckEdit();
            this.cbDeleteLocalCopy = new DevExpress.XtraEditors.CheckEdit();
            this.toadLabel1 = new DevExpress.XtraEditors.LabelControl();
            this.tlLocalPathLabel = new DevExpress.XtraEditors.LabelControl();
            this.tlLocalPath = new DevExpress.XtraEditors.LabelControl();
            this.panelControlTop = new DevExpress.XtraEditors.PanelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.buttonPanelControl1 = new ButtonPanelControl();
            this.pictureEdit = new DevExpress.XtraEditors.PictureEdit();
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbKeepCheckedOut.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIndividual.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDeleteLocalCopy.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).BeginInit();
            this.panelControlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // meComment
            // 
            resources.ApplyResources(this.meComment, "meComment");
            this.meComment.Name = "meComment";
            this.meComment.TextChanged += new System.EventHandler(this.meComment_TextChanged);
            // 
            // cbKeepCheckedOut
            // 
            resources.ApplyResources(this.cbKeepCheckedOut, "cbKeepCheckedOut");
            this.cbKeepCheckedOut.Name = "cbKeepCheckedOut";
            this.cbKeepCheckedOut.Properties.Caption = resources.GetString("cbKeepCheckedOut.Properties.Caption");
            // 
            // ceIndividual
            // 
            resources.ApplyResources(this.ceIndividual, "ceIndividual");
            this.ceIndividual.Name = "ceIndividual";
            this.ceIndividual.Properties.Caption = resources.GetString("ceIndividual.Properties.Caption");
            // 
            // cbDeleteLocalCopy
            // 
            resources.ApplyResources(this.cbDeleteLocalCopy, "cbDeleteLocalCopy");
            this.cbDeleteLocalCopy.Name = "cbDeleteLocalCopy";
            this.cbDeleteLocalCopy.Properties.Caption = resources.GetString("cbDeleteLocalCopy.Properties.Caption");
            // 
            // toadLabel1
            // 
            resources.ApplyResources(this.toadLabel1, "toadLabel1");
            this.toadLabel1.Name = "toadLabel1";
            // 
            // tlLocalPathLabel
            // 
            resources.ApplyResources(this.tlLocalPathLabel, "tlLocalPathLabel");
            this.tlLocalPathLabel.Name = "tlLocalPathLabel";
            // 
            // tlLocalPath
            // 
            resources.ApplyResources(this.tlLocalPath, "tlLocalPath");
            this.tlLocalPath.Name = "tlLocalPath";
            // 
            // panelControlTop
            // 
            this.panelControlTop.Controls.Add(this.pictureEdit);
            this.panelControlTop.Controls.Add(this.tlLocalPath);
            this.panelControlTop.Controls.Add(this.tlLocalPathLabel);
            this.panelControlTop.Controls.Add(this.ceIndividual);
            resources.ApplyResources(this.panelControlTop, "panelControlTop");
            this.panelControlTop.Name = "panelControlTop";
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.toadLabel1);
            this.panelControl1.Controls.Add(this.cbDeleteLocalCopy);
            this.panelControl1.Controls.Add(this.meComment);
            this.panelControl1.Controls.Add(this.cbKeepCheckedOut);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.ButtonType = ButtonPanelType.OkCancel;
            this.buttonPanelControl1.DefaultResult = global::System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Expanded = false;
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            // 
            // pictureEdit
            // 
            resources.ApplyResources(this.pictureEdit, "pictureEdit");
            this.pictureEdit.Name = "pictureEdit";
            this.pictureEdit.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
            this.pictureEdit.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.buttonPanelControl1);
            this.Controls.Add(this.panelControlTop);
            this.Name = "CheckInDialog";
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbKeepCheckedOut.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIndividual.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDeleteLocalCopy.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).EndInit();
            this.panelControlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
