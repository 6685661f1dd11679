/*
 * Modal dialog that hosts an EmailServerSettingsControl with OK and Cancel buttons. The
 * constructor sizes the form around the control and places the buttons in the bottom-right margin.
 * The properties pass straight through to the control, so a caller sets them before showing the
 * form and reads them back after it returns OK. UserName and Password are read from the
 * ServerAuthentication object and have no setters here.
 */
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Dialog around EmailServerSettingsControl: SMTP server, port and authentication, read back
    /// by the caller after OK.
    /// </summary>
    public class EmailServerSettingsForm : Form
    {
        private readonly EmailServerSettingsControl settings = new EmailServerSettingsControl();

        public EmailServerSettingsForm()
        {
            Text = Global.GetString(typeof(EmailServerSettingsForm), "Email Server Settings");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;

            // Each button's DialogResult closes the form with that result, and AcceptButton and
            // CancelButton below map Enter and Esc to them.
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Button cancel = new Button { Text = Global.GetString(typeof(EmailServerSettingsForm), "Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            settings.Location = new Point(8, 8);
            // The client area is the control plus an 8-pixel margin on each side and 48 pixels
            // below for the buttons; for example, a 400×300 control gives 416×348.
            ClientSize = new Size(settings.Width + 16, settings.Height + 48);
            // Both buttons sit 32 pixels above the bottom edge, with OK starting 168 and Cancel 84
            // pixels left of the right edge; at width 416 they start at x 248 and 332.
            ok.Location = new Point(ClientSize.Width - 168, ClientSize.Height - 32);
            cancel.Location = new Point(ClientSize.Width - 84, ClientSize.Height - 32);
            Controls.Add(settings);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Server
        {
            get { return settings.Server; }
            set { settings.Server = value; }
        }

        public int Port
        {
            get { return settings.Port; }
            set { settings.Port = value; }
        }

        public SmtpServerAuthentication ServerAuthentication
        {
            get { return settings.ServerAuthentication; }
            set { settings.ServerAuthentication = value; }
        }

        /// <summary>
        /// Whether the server needs a user name and password (a secure connection is chosen).
        /// </summary>
        public bool AuthenticationNeeded
        {
            // Any method other than None counts as needing credentials.
            get { return ServerAuthentication.AuthenticationMethod != AuthenticationMethod.None; }
        }

        public string UserName
        {
            // Read from the current ServerAuthentication; to change credentials, assign a new
            // ServerAuthentication.
            get { return ServerAuthentication.UserName; }
        }

        public string Password
        {
            get { return ServerAuthentication.Password; }
        }
    }
}
