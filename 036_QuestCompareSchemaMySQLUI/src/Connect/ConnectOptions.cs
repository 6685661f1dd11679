/*
 * A user control for MySQL connection settings: port, timeout, security mode and protocol, plus
 * SSH credentials that pass through to an embedded SSH options control. Each property reads or
 * writes the live editor, so callers always see the current UI state, and the security combo's
 * selection change decides whether the SSH panel is visible.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Quest.Compare.Schema.MySQL.UI.Connect
{
	public partial class ConnectOptions : UCBaseDC
	{
		public ConnectOptions()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        #region Properties

        /// <summary>
        /// Reads and writes through the base Control.Text, and skips the write when the text
        /// already matches.
        /// </summary>
        public string Port
        {
            get { return ((Control)sePort).Text; }
            set
            {
                if (((Control)sePort).Text != value)
                {
                    ((Control)sePort).Text = value;
                }
            }
        }

        public int Timeout
        {
            get { return (int)seTimeout.Value; }
            set
            {
                if (seTimeout.Value != value)
                {
                    seTimeout.Value = value;
                }
            }
        }

        public string Security
        {
            get { return ((Control)cbeSecurity).Text; }
            set
            {
                // A value missing from the item list is ignored, so the current selection stays; a
                // match is applied by index rather than by text.
                if (((Control)cbeSecurity).Text != value && cbeSecurity.Properties.Items.Contains(value))
                {
                    cbeSecurity.SelectedIndex = cbeSecurity.Properties.Items.IndexOf(value);
                }
            }
        }

        public string Protocol
        {
            get { return ((Control)cbeProtocol).Text; }
            set
            {
                if (((Control)cbeProtocol).Text != value && cbeProtocol.Properties.Items.Contains(value))
                {
                    cbeProtocol.SelectedIndex = cbeProtocol.Properties.Items.IndexOf(value);
                }
            }
        }

        /// <summary>
        /// SSH credentials are not stored in this control; they go straight to the embedded SSH
        /// options control.
        /// </summary>
        public string SshLogin
        {
            get { return sshConnectOptions1.SshUser; }
            set { sshConnectOptions1.SshUser = value; }
        }

        public string SshPass
        {
            get { return sshConnectOptions1.SshPass; }
            set { sshConnectOptions1.SshPass = value; }
        }

        /// <summary>
        /// Exposes the combo boxes so callers can fill their item lists, which the Security and
        /// Protocol setters depend on.
        /// </summary>
        public ComboBoxEdit SecurityBox
        {
            get { return cbeSecurity;}
        }

        public ComboBoxEdit ProtocolBox
        {
            get { return cbeProtocol; }
        }
        #endregion

        private void cbeSecurity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbeSecurity.SelectedItem == "SSH")
                sshConnectOptions1.Show();
            else
                sshConnectOptions1.Hide();
        }
	}
}
