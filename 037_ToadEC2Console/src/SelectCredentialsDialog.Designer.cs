namespace Toad.EC2.Console {
    partial class SelectCredentialsDialog {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectCredentialsDialog));
            this.lblCredentials = new DevExpress.XtraEditors.LabelControl();
            this.lblRegions = new DevExpress.XtraEditors.LabelControl();
            this.lstRegions = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnAddCredential = new DevExpress.XtraEditors.SimpleButton();
            this.btnRemoveCredential = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lstAccounts = new DevExpress.XtraEditors.ListBoxControl();
            this.btnEdit = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.lstRegions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstAccounts)).BeginInit();
            this.SuspendLayout();
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // lblCredentials
            // 
            this.helpTopicProvider.SetHelpFile(this.lblCredentials, "");
            this.helpTopicProvider.SetHelpTopic(this.lblCredentials, "");
            resources.ApplyResources(this.lblCredentials, "lblCredentials");
            this.lblCredentials.Name = "lblCredentials";
            // 
            // lblRegions
            // 
            this.helpTopicProvider.SetHelpFile(this.lblRegions, "");
            this.helpTopicProvider.SetHelpTopic(this.lblRegions, "");
            resources.ApplyResources(this.lblRegions, "lblRegions");
            this.lblRegions.Name = "lblRegions";
            // 
            // lstRegions
            // 
            this.helpTopicProvider.SetHelpFile(this.lstRegions, "");
            this.helpTopicProvider.SetHelpTopic(this.lstRegions, "");
            resources.ApplyResources(this.lstRegions, "lstRegions");
            this.lstRegions.Name = "lstRegions";
            this.lstRegions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("lstRegions.Properties.Buttons"))))});
            this.lstRegions.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // btnAddCredential
            // 
            this.globalImageListManager.SetGlobalImages(this.btnAddCredential, null);
            this.helpTopicProvider.SetHelpFile(this.btnAddCredential, "");
            this.helpTopicProvider.SetHelpTopic(this.btnAddCredential, "");
            resources.ApplyResources(this.btnAddCredential, "btnAddCredential");
            this.btnAddCredential.Name = "btnAddCredential";
            this.btnAddCredential.Click += new System.EventHandler(this.btnAddCredential_Click);
            // 
            // btnRemoveCredential
            // 
            resources.ApplyResources(this.btnRemoveCredential, "btnRemoveCredential");
            this.globalImageListManager.SetGlobalImages(this.btnRemoveCredential, null);
            this.helpTopicProvider.SetHelpFile(this.btnRemoveCredential, "");
            this.helpTopicProvider.SetHelpTopic(this.btnRemoveCredential, "");
            this.btnRemoveCredential.Name = "btnRemoveCredential";
            this.btnRemoveCredential.Click += new System.EventHandler(this.btnRemoveCredential_Click);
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
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
            this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
            this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            // 
            // lstAccounts
            // 
            this.helpTopicProvider.SetHelpFile(this.lstAccounts, "");
            this.helpTopicProvider.SetHelpTopic(this.lstAccounts, "");
            resources.ApplyResources(this.lstAccounts, "lstAccounts");
            this.lstAccounts.Name = "lstAccounts";
            this.lstAccounts.SelectedIndexChanged += new System.EventHandler(this.lstAccounts_SelectedIndexChanged);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.globalImageListManager.SetGlobalImages(this.btnEdit, null);
            this.helpTopicProvider.SetHelpFile(this.btnEdit, "");
            this.helpTopicProvider.SetHelpTopic(this.btnEdit, "");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // SelectCredentialsDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.lstAccounts);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnRemoveCredential);
            this.Controls.Add(this.btnAddCredential);
            this.Controls.Add(this.lstRegions);
            this.Controls.Add(this.lblRegions);
            this.Controls.Add(this.lblCredentials);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectCredentialsDialog";
            ((System.ComponentModel.ISupportInitialize)(this.lstRegions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstAccounts)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblCredentials;
        private DevExpress.XtraEditors.LabelControl lblRegions;
        private DevExpress.XtraEditors.ComboBoxEdit lstRegions;
        private DevExpress.XtraEditors.SimpleButton btnAddCredential;
        private DevExpress.XtraEditors.SimpleButton btnRemoveCredential;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ListBoxControl lstAccounts;
        private DevExpress.XtraEditors.SimpleButton btnEdit;
    }
}
