using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.VersionControl.VSS
{
    sealed partial class CheckOutDialog
    {
        private IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CheckOutDialog));
            this.cbeReplaceWriteable = new DevExpress.XtraEditors.ComboBoxEdit();
            this.tlReplaceWriteable = new DevExpress.XtraEditors.LabelControl();
            this.tlLocalPath = new DevExpress.XtraEditors.LabelControl();
            this.tlLocalPathLabel = new DevExpress.XtraEditors.LabelControl();
            this.toadLabel1 = new DevExpress.XtraEditors.LabelControl();
            this.ceIndividual = new DevExpress.XtraEditors.CheckEdit();
            this.meComment = new DevExpress.XtraEditors.MemoEdit();
            this.panelControlTop = new DevExpress.XtraEditors.PanelControl();
            this.pictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.buttonPanelControl1 = new Quest.VersionControl.Controls.ButtonPanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.cbeReplaceWriteable.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIndividual.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).BeginInit();
            this.panelControlTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbeReplaceWriteable
            // 
            resources.ApplyResources(this.cbeReplaceWriteable, "cbeReplaceWriteable");
            this.cbeReplaceWriteable.Name = "cbeReplaceWriteable";
            this.cbeReplaceWriteable.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                    new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbeReplaceWriteable.Properties.Items.AddRange(new object[] {
                    resources.GetString("cbeReplaceWriteable.Properties.Items"),
                    resources.GetString("cbeReplaceWriteable.Properties.Items1"),
                    resources.GetString("cbeReplaceWriteable.Properties.Items2"),
                    resources.GetString("cbeReplaceWriteable.Properties.Items3")});
            // 
            // tlReplaceWriteable
            // 
            resources.ApplyResources(this.tlReplaceWriteable, "tlReplaceWriteable");
            this.tlReplaceWriteable.Name = "tlReplaceWriteable";
            // 
            // tlLocalPath
            // 
            resources.ApplyResources(this.tlLocalPath, "tlLocalPath");
            this.tlLocalPath.Name = "tlLocalPath";
            // 
            // tlLocalPathLabel
            // 
            resources.ApplyResources(this.tlLocalPathLabel, "tlLocalPathLabel");
            this.tlLocalPathLabel.Name = "tlLocalPathLabel";
            // 
            // toadLabel1
            // 
            resources.ApplyResources(this.toadLabel1, "toadLabel1");
            this.toadLabel1.Name = "toadLabel1";
            // 
            // ceIndividual
            // 
            resources.ApplyResources(this.ceIndividual, "ceIndividual");
            this.ceIndividual.Name = "ceIndividual";
            this.ceIndividual.Properties.Caption = resources.GetString("ceIndividual.Properties.Caption");
            // 
            // meComment
            // 
            resources.ApplyResources(this.meComment, "meComment");
            this.meComment.Name = "meComment";
            this.meComment.TextChanged += new System.EventHandler(this.meComment_TextChanged);
            // 
            // panelControlTop
            // 
            this.panelControlTop.Controls.Add(this.pictureEdit);
            this.panelControlTop.Controls.Add(this.tlLocalPath);
            this.panelControlTop.Controls.Add(this.ceIndividual);
            this.panelControlTop.Controls.Add(this.tlLocalPathLabel);
            resources.ApplyResources(this.panelControlTop, "panelControlTop");
            this.panelControlTop.Name = "panelControlTop";
            // 
            // pictureEdit
            // 
            resources.ApplyResources(this.pictureEdit, "pictureEdit");
            this.pictureEdit.Name = "pictureEdit";
            this.pictureEdit.Properties.Appearance.BackColor = global::System.Drawing.Color.Transparent;
            this.pictureEdit.Properties.Appearance.Options.UseBackColor = true;
            this.pictureEdit.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.toadLabel1);
            this.panelControl1.Controls.Add(this.meComment);
            this.panelControl1.Controls.Add(this.tlReplaceWriteable);
            this.panelControl1.Controls.Add(this.cbeReplaceWriteable);
            resources.ApplyResources(this.panelControl1, "panelControl1");
            this.panelControl1.Name = "panelControl1";
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.ButtonType = Quest.VersionControl.Controls.ButtonPanelType.OkCancel;
            this.buttonPanelControl1.DefaultResult = global::System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Expanded = false;
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.buttonPanelControl1);
            this.Controls.Add(this.panelControlTop);
            this.Name = "CheckOutDialog";
            ((System.ComponentModel.ISupportInitialize)(this.cbeReplaceWriteable.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ceIndividual.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.meComment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControlTop)).EndInit();
            this.panelControlTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.ComboBoxEdit cbeReplaceWriteable;
        private DevExpress.XtraEditors.LabelControl tlReplaceWriteable;
        private DevExpress.XtraEditors.LabelControl tlLocalPath;
        private DevExpress.XtraEditors.LabelControl tlLocalPathLabel;
        private DevExpress.XtraEditors.LabelControl toadLabel1;
        private DevExpress.XtraEditors.CheckEdit ceIndividual;
        private DevExpress.XtraEditors.MemoEdit meComment;
        private DevExpress.XtraEditors.PictureEdit pictureEdit;
        private DevExpress.XtraEditors.PanelControl panelControlTop;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private Quest.VersionControl.Controls.ButtonPanelControl buttonPanelControl1;

    }
}
