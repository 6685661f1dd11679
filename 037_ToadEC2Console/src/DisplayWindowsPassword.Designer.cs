namespace Toad.EC2.Console {
	partial class DisplayWindowsPassword {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayWindowsPassword));
            this.pnlAdminPassword = new DevExpress.XtraEditors.GroupControl();
            this.leExplain = new DevExpress.XtraEditors.HyperLinkEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtWindowsAdminPassword = new DevExpress.XtraEditors.TextEdit();
            this.btnGetPEMFile = new DevExpress.XtraEditors.SimpleButton();
            this.txtPemFile = new DevExpress.XtraEditors.TextEdit();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.pnlAdminPassword)).BeginInit();
            this.pnlAdminPassword.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leExplain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWindowsAdminPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPemFile.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // pnlAdminPassword
            // 
            this.pnlAdminPassword.Controls.Add(this.leExplain);
            this.pnlAdminPassword.Controls.Add(this.labelControl1);
            this.pnlAdminPassword.Controls.Add(this.txtWindowsAdminPassword);
            this.pnlAdminPassword.Controls.Add(this.btnGetPEMFile);
            this.pnlAdminPassword.Controls.Add(this.txtPemFile);
            this.helpTopicProvider.SetHelpFile(this.pnlAdminPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.pnlAdminPassword, "");
            resources.ApplyResources(this.pnlAdminPassword, "pnlAdminPassword");
            this.pnlAdminPassword.Name = "pnlAdminPassword";
            // 
            // leExplain
            // 
            resources.ApplyResources(this.leExplain, "leExplain");
            this.helpTopicProvider.SetHelpFile(this.leExplain, "");
            this.helpTopicProvider.SetHelpTopic(this.leExplain, "");
            this.leExplain.Name = "leExplain";
            this.leExplain.Properties.Appearance.BackColor = ((System.Drawing.Color)(resources.GetObject("leExplain.Properties.Appearance.BackColor")));
            this.leExplain.Properties.Appearance.Options.UseBackColor = true;
            this.leExplain.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.leExplain.Properties.Caption = resources.GetString("leExplain.Properties.Caption");
            this.leExplain.OpenLink += new DevExpress.XtraEditors.Controls.OpenLinkEventHandler(this.leExplain_OpenLink);
            // 
            // labelControl1
            // 
            this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
            resources.ApplyResources(this.labelControl1, "labelControl1");
            this.labelControl1.Name = "labelControl1";
            // 
            // txtWindowsAdminPassword
            // 
            this.helpTopicProvider.SetHelpFile(this.txtWindowsAdminPassword, "");
            this.helpTopicProvider.SetHelpTopic(this.txtWindowsAdminPassword, "");
            resources.ApplyResources(this.txtWindowsAdminPassword, "txtWindowsAdminPassword");
            this.txtWindowsAdminPassword.Name = "txtWindowsAdminPassword";
            this.txtWindowsAdminPassword.Properties.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("txtWindowsAdminPassword.Properties.Appearance.Font")));
            this.txtWindowsAdminPassword.Properties.Appearance.Options.UseFont = true;
            this.txtWindowsAdminPassword.Properties.ReadOnly = true;
            // 
            // btnGetPEMFile
            // 
            this.globalImageListManager.SetGlobalImages(this.btnGetPEMFile, null);
            this.helpTopicProvider.SetHelpFile(this.btnGetPEMFile, "");
            this.helpTopicProvider.SetHelpTopic(this.btnGetPEMFile, "");
            resources.ApplyResources(this.btnGetPEMFile, "btnGetPEMFile");
            this.btnGetPEMFile.Name = "btnGetPEMFile";
            this.btnGetPEMFile.Click += new System.EventHandler(this.btnGetPEMFile_Click);
            // 
            // txtPemFile
            // 
            this.helpTopicProvider.SetHelpFile(this.txtPemFile, "");
            this.helpTopicProvider.SetHelpTopic(this.txtPemFile, "");
            resources.ApplyResources(this.txtPemFile, "txtPemFile");
            this.txtPemFile.Name = "txtPemFile";
            this.txtPemFile.Properties.ReadOnly = true;
            // 
            // btnClose
            // 
            this.globalImageListManager.SetGlobalImages(this.btnClose, null);
            this.helpTopicProvider.SetHelpFile(this.btnClose, "");
            this.helpTopicProvider.SetHelpTopic(this.btnClose, "");
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // DisplayWindowsPassword
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.pnlAdminPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "DisplayWindowsPassword";
            ((System.ComponentModel.ISupportInitialize)(this.pnlAdminPassword)).EndInit();
            this.pnlAdminPassword.ResumeLayout(false);
            this.pnlAdminPassword.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leExplain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtWindowsAdminPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPemFile.Properties)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraEditors.GroupControl pnlAdminPassword;
		private DevExpress.XtraEditors.LabelControl labelControl1;
		private DevExpress.XtraEditors.TextEdit txtWindowsAdminPassword;
		private DevExpress.XtraEditors.SimpleButton btnGetPEMFile;
		private DevExpress.XtraEditors.TextEdit txtPemFile;
		private DevExpress.XtraEditors.HyperLinkEdit leExplain;
		private DevExpress.XtraEditors.SimpleButton btnClose;
	}
}
