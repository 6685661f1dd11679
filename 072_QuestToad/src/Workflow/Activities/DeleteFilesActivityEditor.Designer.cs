namespace Quest.Toad.Workflow.Activities
{
    partial class DeleteFilesActivityEditor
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DeleteFilesActivityEditor));
            this.lblAttachments = new DevExpress.XtraEditors.LabelControl();
            this.btnRemove = new DevExpress.XtraEditors.SimpleButton();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.lbFiles = new DevExpress.XtraEditors.ListBoxControl();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.lbFiles)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAttachments
            // 
            this.helpTopicProvider.SetHelpFile(this.lblAttachments, "");
            this.helpTopicProvider.SetHelpTopic(this.lblAttachments, "");
            resources.ApplyResources(this.lblAttachments, "lblAttachments");
            this.lblAttachments.Name = "lblAttachments";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.globalImageListManager.SetGlobalImageList(this.btnRemove, ((global::System.Collections.Specialized.StringCollection)(resources.GetObject("btnRemove.GlobalImageList"))));
            this.helpTopicProvider.SetHelpFile(this.btnRemove, "");
            this.helpTopicProvider.SetHelpTopic(this.btnRemove, "");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.globalImageListManager.SetGlobalImageList(this.btnAdd, ((global::System.Collections.Specialized.StringCollection)(resources.GetObject("btnAdd.GlobalImageList"))));
            this.helpTopicProvider.SetHelpFile(this.btnAdd, "");
            this.helpTopicProvider.SetHelpTopic(this.btnAdd, "");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lbFiles
            // 
            resources.ApplyResources(this.lbFiles, "lbFiles");
            this.helpTopicProvider.SetHelpFile(this.lbFiles, "");
            this.helpTopicProvider.SetHelpTopic(this.lbFiles, "");
            this.lbFiles.Name = "lbFiles";
            // 
            // openFileDialog
            // 
            this.openFileDialog.CheckFileExists = false;
            this.openFileDialog.CheckPathExists = false;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImageList(this.btnCancel, ((global::System.Collections.Specialized.StringCollection)(resources.GetObject("btnCancel.GlobalImageList"))));
            this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.globalImageListManager.SetGlobalImageList(this.btnOK, ((global::System.Collections.Specialized.StringCollection)(resources.GetObject("btnOK.GlobalImageList"))));
            this.helpTopicProvider.SetHelpFile(this.btnOK, "");
            this.helpTopicProvider.SetHelpTopic(this.btnOK, "");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // DeleteFilesActivityEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbFiles);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblAttachments);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DeleteFilesActivityEditor";
            this.toolTip.SetSuperTip(this, null);
            ((System.ComponentModel.ISupportInitialize)(this.lbFiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblAttachments;
        private DevExpress.XtraEditors.SimpleButton btnRemove;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.ListBoxControl lbFiles;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
    }
}
