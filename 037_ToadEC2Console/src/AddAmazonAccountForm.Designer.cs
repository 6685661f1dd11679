namespace Toad.EC2.Console {
    partial class AddAmazonAccountForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddAmazonAccountForm));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txtAccountName = new DevExpress.XtraEditors.TextEdit();
            this.txtAccessKey = new DevExpress.XtraEditors.TextEdit();
            this.txtSecretKey = new DevExpress.XtraEditors.TextEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccountName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccessKey.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSecretKey.Properties)).BeginInit();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // labelControl1
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // labelControl2
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
            resources.ApplyResources(this.labelControl2, "labelControl2");
            this.labelControl2.Name = "labelControl2";
            // 
            // labelControl3
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
            resources.ApplyResources(this.labelControl3, "labelControl3");
            this.labelControl3.Name = "labelControl3";
            // 
            // txtAccountName
            // 
            this.helpTopicProvider.SetHelpFile(this.txtAccountName, "");
            this.helpTopicProvider.SetHelpTopic(this.txtAccountName, "");
            resources.ApplyResources(this.txtAccountName, "txtAccountName");
            this.txtAccountName.Name = "txtAccountName";
            // 
            // txtAccessKey
            // 
            this.helpTopicProvider.SetHelpFile(this.txtAccessKey, "");
            this.helpTopicProvider.SetHelpTopic(this.txtAccessKey, "");
            resources.ApplyResources(this.txtAccessKey, "txtAccessKey");
            this.txtAccessKey.Name = "txtAccessKey";
            // 
            // txtSecretKey
            // 
            this.helpTopicProvider.SetHelpFile(this.txtSecretKey, "");
            this.helpTopicProvider.SetHelpTopic(this.txtSecretKey, "");
            resources.ApplyResources(this.txtSecretKey, "txtSecretKey");
            this.txtSecretKey.Name = "txtSecretKey";
            this.txtSecretKey.Properties.PasswordChar = '*';
            // 
            // btnCancel
            // 
            this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
            this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.globalImageListManager.SetGlobalImages(this.btnOK, null);
            this.helpTopicProvider.SetHelpFile(this.btnOK, "");
            this.helpTopicProvider.SetHelpTopic(this.btnOK, "");
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // AddAmazonAccountForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtSecretKey);
            this.Controls.Add(this.txtAccessKey);
            this.Controls.Add(this.txtAccountName);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "AddAmazonAccountForm";
            ((System.ComponentModel.ISupportInitialize)(this.txtAccountName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAccessKey.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSecretKey.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txtAccountName;
        private DevExpress.XtraEditors.TextEdit txtAccessKey;
        private DevExpress.XtraEditors.TextEdit txtSecretKey;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
    }
}
