/*
 * Binds SMTP server, port and login settings to editor controls. Server and Port read and write
 * the editors directly. ServerAuthentication keeps a private settings object: the setter replaces
 * it with a clone, and the getter refreshes it from the check box and login boxes before returning
 * it. Ticking the secure connection box enables the login boxes, and the server field's button
 * asks MAPI for a default server.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    public partial class EmailServerSettingsControl : UserControl
    {
        /// <summary>
        /// Never null, since the constructor and both branches of the setter assign an instance.
        /// </summary>
        SmtpServerAuthentication serverAuthentication;

        /// <summary>
        /// Creates SMTP email server settings control object
        /// </summary>
        public EmailServerSettingsControl()
        {
            serverAuthentication = new SmtpServerAuthentication();

            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets SMTP server name or address
        /// </summary>
        public string Server
        {
            get
            {
                return btneServer.Text;
            }
            set
            {
                btneServer.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets SMTP server port
        /// </summary>
        public int Port
        {
            get
            {
                int port = 0;
                // Empty or non-numeric text leaves port at 0, so "abc" gives Port 0 rather than an
                // exception.
                int.TryParse(tePort.Text, out port);
                return port;
            }
            set
            {
                tePort.Text = value.ToString();
            }
        }

        /// <summary>
        /// Gets or sets authentication settings for SMTP server
        /// </summary>
        public SmtpServerAuthentication ServerAuthentication
        {
            get
            {
                // Only two methods come out of the getter, and the same instance is returned on
                // each get, so an earlier reference sees the values of the latest get.
                if (chkeUseSecureConn.Checked)
                    serverAuthentication.AuthenticationMethod = AuthenticationMethod.AutomaticWithSSLOnConnect;
                else
                    serverAuthentication.AuthenticationMethod = AuthenticationMethod.None;

                serverAuthentication.UserName = teUserName.Text;
                serverAuthentication.Password = tePassword.Text;

                return serverAuthentication;
            }
            set
            {
                // A null value resets the stored settings but leaves the check box and text boxes
                // as they were.
                if (value != null)
                {
                    // Cloning keeps the caller's object apart from the one the getter overwrites.
                    serverAuthentication = (SmtpServerAuthentication)value.Clone();

                    // Any method other than None ticks the box, so reading back yields
                    // AutomaticWithSSLOnConnect; a change of Checked also enables the login boxes
                    // through the handler.
                    chkeUseSecureConn.Checked = serverAuthentication.AuthenticationMethod != AuthenticationMethod.None;

                    teUserName.Text = serverAuthentication.UserName;
                    tePassword.Text = serverAuthentication.Password;
                }
                else
                    serverAuthentication = new SmtpServerAuthentication();
            }
        }

        private void chkeUseSecureConn_CheckedChanged(object sender, EventArgs e)
        {
            teUserName.Enabled = tePassword.Enabled = chkeUseSecureConn.Checked;
        }

        //gets default server address via MAPI
        private void btneServer_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Without MAPI only a warning is shown; if the lookup throws, its message is shown and
            // the server text stays as it was.
            if (!EMail.SMTP.MapiUtils.IsMapiInstalled())
                Gui.Confirmations.ConfirmationForm.Show(Global.MainForm, Gui.Confirmations.ConfirmationButtons.Ok, System.Windows.Forms.DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(this.GetType(), "MAPI is not installed.\nRequest for server address cannot be accomplished"));
            else
            {
                try
                {
                    btneServer.Text = EMail.SMTP.Mailer.GetSMPTPServer();
                }
                catch (Exception ex)
                {
                    Gui.Confirmations.ConfirmationForm.Show(Global.MainForm, Gui.Confirmations.ConfirmationButtons.Ok, System.Windows.Forms.DialogResult.Cancel, SystemIcons.Warning, Global.ApplicationTitle, Global.GetString(this.GetType(), ex.Message + "\nRequest for server address cannot be accomplished"));
                }
            }
        }
    }
}
