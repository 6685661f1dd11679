namespace Quest.Toad.Workflow.Activities
{
    public partial class EmailServerSettingsControl
    {
        DevExpress.XtraEditors.ButtonEdit btneServer;
        System.Windows.Forms.GroupBox gbLogin;
        DevExpress.XtraEditors.CheckEdit chkeUseSecureConn;
        DevExpress.XtraEditors.TextEdit tePassword;
        DevExpress.XtraEditors.TextEdit teUserName;
        DevExpress.XtraEditors.TextEdit tePort;
        Controls.ToadLabel tlblPassword;
        Controls.ToadLabel tlblUserName;
        Controls.ToadLabel tlblPort;
        Controls.ToadLabel tlblServer;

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
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            this.tlblServer = new Toad.Controls.ToadLabel();
            this.tlblPort = new Toad.Controls.ToadLabel();
            this.tePort = new DevExpress.XtraEditors.TextEdit();
            this.gbLogin = new System.Windows.Forms.GroupBox();
            this.chkeUseSecureConn = new DevExpress.XtraEditors.CheckEdit();
            this.tePassword = new DevExpress.XtraEditors.TextEdit();
            this.teUserName = new DevExpress.XtraEditors.TextEdit();
            this.tlblPassword = new Toad.Controls.ToadLabel();
            this.tlblUserName = new Toad.Controls.ToadLabel();
            this.btneServer = new DevExpress.XtraEditors.ButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.tePort.Properties)).BeginInit();
            this.gbLogin.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeUseSecureConn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneServer.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tlblServer
            // 
            this.tlblServer.AutoSize = true;
            this.tlblServer.Location = new System.Drawing.Point(24, 15);
            this.tlblServer.Name = "tlblServer";
            this.tlblServer.Size = new System.Drawing.Size(41, 13);
            this.tlblServer.TabIndex = 0;
            this.tlblServer.Text = "Server:";
            this.tlblServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblPort
            // 
            this.tlblPort.AutoSize = true;
            this.tlblPort.Location = new System.Drawing.Point(24, 41);
            this.tlblPort.Name = "tlblPort";
            this.tlblPort.Size = new System.Drawing.Size(29, 13);
            this.tlblPort.TabIndex = 1;
            this.tlblPort.Text = "Port:";
            this.tlblPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tePort
            // 
            this.tePort.Location = new System.Drawing.Point(100, 38);
            this.tePort.Name = "tePort";
            this.tePort.Properties.DisplayFormat.FormatString = "99999";
            this.tePort.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.tePort.Properties.EditFormat.FormatString = "99999";
            this.tePort.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.tePort.Size = new System.Drawing.Size(229, 20);
            this.tePort.TabIndex = 2;
            // 
            // gbLogin
            // 
            this.gbLogin.Controls.Add(this.chkeUseSecureConn);
            this.gbLogin.Controls.Add(this.tePassword);
            this.gbLogin.Controls.Add(this.teUserName);
            this.gbLogin.Controls.Add(this.tlblPassword);
            this.gbLogin.Controls.Add(this.tlblUserName);
            this.gbLogin.Location = new System.Drawing.Point(12, 60);
            this.gbLogin.Name = "gbLogin";
            this.gbLogin.Size = new System.Drawing.Size(325, 97);
            this.gbLogin.TabIndex = 8;
            this.gbLogin.TabStop = false;
            // 
            // chkeUseSecureConn
            // 
            this.chkeUseSecureConn.Location = new System.Drawing.Point(86, 15);
            this.chkeUseSecureConn.Name = "chkeUseSecureConn";
            this.chkeUseSecureConn.Properties.AutoWidth = true;
            this.chkeUseSecureConn.Properties.Caption = "Use Secure SSL / TLS connection";
            this.chkeUseSecureConn.Size = new System.Drawing.Size(179, 19);
            this.chkeUseSecureConn.TabIndex = 3;
            this.chkeUseSecureConn.CheckedChanged += new System.EventHandler(this.chkeUseSecureConn_CheckedChanged);
            // 
            // tePassword
            // 
            this.tePassword.Enabled = false;
            this.tePassword.Location = new System.Drawing.Point(88, 66);
            this.tePassword.Name = "tePassword";
            this.tePassword.Properties.PasswordChar = '*';
            this.tePassword.Size = new System.Drawing.Size(229, 20);
            this.tePassword.TabIndex = 5;
            // 
            // teUserName
            // 
            this.teUserName.Enabled = false;
            this.teUserName.Location = new System.Drawing.Point(88, 40);
            this.teUserName.Name = "teUserName";
            this.teUserName.Size = new System.Drawing.Size(229, 20);
            this.teUserName.TabIndex = 4;
            // 
            // tlblPassword
            // 
            this.tlblPassword.AutoSize = true;
            this.tlblPassword.Location = new System.Drawing.Point(12, 69);
            this.tlblPassword.Name = "tlblPassword";
            this.tlblPassword.Size = new System.Drawing.Size(56, 13);
            this.tlblPassword.TabIndex = 9;
            this.tlblPassword.Text = "Password:";
            this.tlblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlblUserName
            // 
            this.tlblUserName.AutoSize = true;
            this.tlblUserName.Location = new System.Drawing.Point(12, 43);
            this.tlblUserName.Name = "tlblUserName";
            this.tlblUserName.Size = new System.Drawing.Size(61, 13);
            this.tlblUserName.TabIndex = 8;
            this.tlblUserName.Text = "User name:";
            this.tlblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btneServer
            // 
            this.btneServer.Location = new System.Drawing.Point(100, 12);
            this.btneServer.Name = "btneServer";
            this.btneServer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "Get default SMTP server address", null, null, true)});
            this.btneServer.Size = new System.Drawing.Size(229, 20);
            this.btneServer.TabIndex = 9;
            this.btneServer.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.btneServer_ButtonClick);
            // 
            // EmailServerSettingsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btneServer);
            this.Controls.Add(this.gbLogin);
            this.Controls.Add(this.tePort);
            this.Controls.Add(this.tlblPort);
            this.Controls.Add(this.tlblServer);
            this.Name = "EmailServerSettingsControl";
            this.Size = new System.Drawing.Size(347, 164);
            ((System.ComponentModel.ISupportInitialize)(this.tePort.Properties)).EndInit();
            this.gbLogin.ResumeLayout(false);
            this.gbLogin.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkeUseSecureConn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tePassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teUserName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btneServer.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
