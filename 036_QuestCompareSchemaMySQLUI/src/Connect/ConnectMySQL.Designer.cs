namespace Quest.Compare.Schema.MySQL.UI.Connect
{
    partial class ConnectMySQL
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
            this.gb_Connect = new System.Windows.Forms.GroupBox();
            this.connectOptions1 = new ConnectOptions();
            this.btn_Refresh = new System.Windows.Forms.Button();
            this.cbe_Database = new DevExpress.XtraEditors.ComboBoxEdit();
            this.te_password = new DevExpress.XtraEditors.TextEdit();
            this.te_User = new DevExpress.XtraEditors.TextEdit();
            this.te_host = new DevExpress.XtraEditors.TextEdit();
            this.lbl_Database = new System.Windows.Forms.Label();
            this.lbl_Password = new System.Windows.Forms.Label();
            this.lbl_User = new System.Windows.Forms.Label();
            this.lbl_Host = new System.Windows.Forms.Label();
            this.gb_Connect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbe_Database.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_User.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_host.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // gb_Connect
            // 
            this.gb_Connect.Controls.Add(this.connectOptions1);
            this.gb_Connect.Controls.Add(this.btn_Refresh);
            this.gb_Connect.Controls.Add(this.cbe_Database);
            this.gb_Connect.Controls.Add(this.te_password);
            this.gb_Connect.Controls.Add(this.te_User);
            this.gb_Connect.Controls.Add(this.te_host);
            this.gb_Connect.Controls.Add(this.lbl_Database);
            this.gb_Connect.Controls.Add(this.lbl_Password);
            this.gb_Connect.Controls.Add(this.lbl_User);
            this.gb_Connect.Controls.Add(this.lbl_Host);
            this.gb_Connect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gb_Connect.Location = new System.Drawing.Point(0, 0);
            this.gb_Connect.Name = "gb_Connect";
            this.gb_Connect.Size = new System.Drawing.Size(256, 267);
            this.gb_Connect.TabIndex = 0;
            this.gb_Connect.TabStop = false;
            this.gb_Connect.Text = "groupBox1";
            // 
            // connectOptions1
            // 
            this.connectOptions1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.connectOptions1.Location = new System.Drawing.Point(3, 153);
            this.connectOptions1.Name = "connectOptions1";
            this.connectOptions1.Protocol = "";
            this.connectOptions1.Security = "";
            this.connectOptions1.Size = new System.Drawing.Size(250, 111);
            this.connectOptions1.TabIndex = 10;
            this.connectOptions1.Timeout = 0;
            // 
            // btn_Refresh
            // 
            this.btn_Refresh.Location = new System.Drawing.Point(165, 124);
            this.btn_Refresh.Name = "btn_Refresh";
            this.btn_Refresh.TabIndex = 9;
            this.btn_Refresh.Text = "Refresh";
            this.btn_Refresh.Click += new System.EventHandler(this.btn_Refresh_Click);
            // 
            // cbe_Database
            // 
            this.cbe_Database.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbe_Database.EditValue = "";
            this.cbe_Database.Location = new System.Drawing.Point(114, 96);
            this.cbe_Database.Name = "cbe_Database";
            this.cbe_Database.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbe_Database.Size = new System.Drawing.Size(126, 22);
            this.cbe_Database.TabIndex = 7;
            this.cbe_Database.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
            // 
            // te_password
            // 
            this.te_password.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.te_password.EditValue = "";
            this.te_password.Location = new System.Drawing.Point(114, 70);
            this.te_password.Name = "te_password";
            this.te_password.Properties.PasswordChar = '*';
            this.te_password.Size = new System.Drawing.Size(126, 22);
            this.te_password.TabIndex = 5;
            this.te_password.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
            // 
            // te_User
            // 
            this.te_User.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.te_User.EditValue = "";
            this.te_User.Location = new System.Drawing.Point(114, 44);
            this.te_User.Name = "te_User";
            this.te_User.Size = new System.Drawing.Size(126, 22);
            this.te_User.TabIndex = 3;
            this.te_User.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
            // 
            // te_host
            // 
            this.te_host.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.te_host.EditValue = "";
            this.te_host.Location = new System.Drawing.Point(114, 18);
            this.te_host.Name = "te_host";
            this.te_host.Size = new System.Drawing.Size(126, 22);
            this.te_host.TabIndex = 1;
            this.te_host.EditValueChanged += new System.EventHandler(this.te_host_EditValueChanged);
            // 
            // lbl_Database
            // 
            this.lbl_Database.Location = new System.Drawing.Point(11, 101);
            this.lbl_Database.Name = "lbl_Database";
            this.lbl_Database.Size = new System.Drawing.Size(88, 13);
            this.lbl_Database.TabIndex = 6;
            this.lbl_Database.Text = "Database:";
            // 
            // lbl_Password
            // 
            this.lbl_Password.Location = new System.Drawing.Point(11, 75);
            this.lbl_Password.Name = "lbl_Password";
            this.lbl_Password.Size = new System.Drawing.Size(88, 13);
            this.lbl_Password.TabIndex = 4;
            this.lbl_Password.Text = "Password:";
            // 
            // lbl_User
            // 
            this.lbl_User.Location = new System.Drawing.Point(11, 49);
            this.lbl_User.Name = "lbl_User";
            this.lbl_User.Size = new System.Drawing.Size(88, 13);
            this.lbl_User.TabIndex = 2;
            this.lbl_User.Text = "User:";
            // 
            // lbl_Host
            // 
            this.lbl_Host.Location = new System.Drawing.Point(11, 23);
            this.lbl_Host.Name = "lbl_Host";
            this.lbl_Host.Size = new System.Drawing.Size(88, 13);
            this.lbl_Host.TabIndex = 0;
            this.lbl_Host.Text = "Host:";
            // 
            // ConnectMySQL
            // 
            this.Controls.Add(this.gb_Connect);
            this.Name = "ConnectMySQL";
            this.Size = new System.Drawing.Size(256, 267);
            this.gb_Connect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbe_Database.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_User.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_host.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gb_Connect;
        private DevExpress.XtraEditors.ComboBoxEdit cbe_Database;
        private DevExpress.XtraEditors.TextEdit te_password;
        private DevExpress.XtraEditors.TextEdit te_User;
        private DevExpress.XtraEditors.TextEdit te_host;
        private System.Windows.Forms.Label lbl_Database;
        private System.Windows.Forms.Label lbl_Password;
        private System.Windows.Forms.Label lbl_User;
        private System.Windows.Forms.Label lbl_Host;
        private System.Windows.Forms.Button btn_Refresh;
        private ConnectOptions connectOptions1;
    }
}
