/*
 * A DevExpress user control that collects SSH credentials in a plain user-name box and a password
 * box that masks input with '*', and exposes each box's Text as a string property.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
    public class SSHConnectOptions : UCBaseDC
    {
        TextEdit teSshUser;
        Label lblSshUser;
        TextEdit teSshPass;
        Label label1;
        
        public SSHConnectOptions()
        {
            InitializeComponent();
        }
        private void InitializeComponent()
        {
            teSshUser = new DevExpress.XtraEditors.TextEdit();
            this.lblSshUser = new System.Windows.Forms.Label();
            teSshPass = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.teSshUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSshPass.Properties)).BeginInit();
            this.SuspendLayout();
            // teSshUser
            this.teSshUser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)); this.teSshUser.EditValue = "";
            this.teSshUser.Location = new System.Drawing.Point(89, 2); this.teSshUser.Name = "teSshUser";
            this.teSshUser.Size = new System.Drawing.Size(126, 20);
            this.teSshUser.TabIndex = 16;
            // lblSshUser
            this.lblSshUser.AutoSize = true;
            this.lblSshUser.Location = new System.Drawing.Point(3, 5);
            this.lblSshUser.Name = "lblSshUser";
            this.lblSshUser.Size = new System.Drawing.Size(57, 13);
            this.lblSshUser.TabIndex = 15;
            this.lblSshUser.Text = "SSH User:";
            // teSshPass
            this.teSshPass.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)); this.teSshPass.EditValue = "";
            this.teSshPass.Location = new System.Drawing.Point(89, 28); this.teSshPass.Name = "teSshPass";
            this.teSshPass.Properties.PasswordChar = '*';
            this.teSshPass.Size = new System.Drawing.Size(126, 20);
            this.teSshPass.TabIndex = 20;
            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 19;
            this.label1.Text = "SSH Password:";
            // SSHConnectOptions
            this.Controls.Add(this.teSshPass);
            this.Controls.Add(this.label1); this.Controls.Add(teSshUser);
            this.Controls.Add(this.lblSshUser);
            this.Name = "SSHConnectOptions";
            this.Size = new System.Drawing.Size(215, 52);
            ((System.ComponentModel.ISupportInitialize)(this.teSshUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.teSshPass.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string SshUser
        {
            get { return this.teSshUser.Text; }
            set { this.teSshUser.Text = value; }
        }

        /// <summary>
        /// The getter returns the unmasked text, because PasswordChar only changes what the editor
        /// displays.
        /// </summary>
        public string SshPass
        {
            get { return this.teSshPass.Text; }
            set { this.teSshPass.Text = value; }
        }
    }
}
