using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using DevExpress.XtraEditors;
using Quest.Toad.Automation;
using Quest.Toad.Controls;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// The fields of an email (sender, recipients, subject, body, attachments) and its server
    /// settings. The texts are read from the edits; the attachments and server settings are kept
    /// here and changed through their dialogs.
    /// </summary>
    public class ComposeEmailControl : UserControl
    {
        private TextEdit teFrom;
        private TextEdit teTo;
        private TextEdit teCC;
        private TextEdit teBCC;
        private TextEdit teSubject;
        private MemoEdit meBody;
        private CheckEdit ceUseFileForBody;
        private SimpleButton sbtnAttachments;
        private SimpleButton sbtnEmailServerSettings;
        private List<FileDescription> attachments;
        private string server;
        private int port;
        private SmtpServerAuthentication serverAuthentication;
        private Activity activity;

        public ComposeEmailControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.teFrom = new TextEdit();
            this.teTo = new TextEdit();
            this.teCC = new TextEdit();
            this.teBCC = new TextEdit();
            this.teSubject = new TextEdit();
            this.meBody = new MemoEdit();
            this.ceUseFileForBody = new CheckEdit();
            this.sbtnAttachments = new SimpleButton();
            this.sbtnEmailServerSettings = new SimpleButton();
            this.SuspendLayout();
            int top = 8;
            foreach (KeyValuePair<string, TextEdit> field in new[] {
                new KeyValuePair<string, TextEdit>("From:", teFrom), new KeyValuePair<string, TextEdit>("To:", teTo),
                new KeyValuePair<string, TextEdit>("CC:", teCC), new KeyValuePair<string, TextEdit>("BCC:", teBCC),
                new KeyValuePair<string, TextEdit>("Subject:", teSubject) })
            {
                this.Controls.Add(new ToadLabel { Text = field.Key, Location = new Point(8, top + 3), AutoSize = true });
                field.Value.Location = new Point(65, top);
                field.Value.Size = new Size(300, 20);
                field.Value.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                this.Controls.Add(field.Value);
                top += 26;
            }
            // 
            // sbtnEmailServerSettings
            // 
            this.sbtnEmailServerSettings.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.sbtnEmailServerSettings.Location = new Point(375, 8);
            this.sbtnEmailServerSettings.Size = new Size(117, 23);
            this.sbtnEmailServerSettings.Text = "Server Settings...";
            this.sbtnEmailServerSettings.Click += new EventHandler(sbtnEmailServerSettings_Click);
            // 
            // sbtnAttachments
            // 
            this.sbtnAttachments.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.sbtnAttachments.Location = new Point(375, 37);
            this.sbtnAttachments.Size = new Size(117, 23);
            this.sbtnAttachments.Text = "Attachments...";
            this.sbtnAttachments.Click += new EventHandler(sbtnAttachments_Click);
            // 
            // ceUseFileForBody
            // 
            this.ceUseFileForBody.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.ceUseFileForBody.Location = new Point(375, 66);
            this.ceUseFileForBody.Size = new Size(117, 19);
            this.ceUseFileForBody.Properties.Caption = "Body is a file";
            // 
            // meBody
            // 
            this.meBody.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.meBody.Location = new Point(8, top);
            this.meBody.Size = new Size(484, 292 - top);
            this.Controls.Add(this.sbtnEmailServerSettings);
            this.Controls.Add(this.sbtnAttachments);
            this.Controls.Add(this.ceUseFileForBody);
            this.Controls.Add(this.meBody);
            this.Size = new Size(500, 300);
            this.ResumeLayout(false);
        }

        public string From
        {
            get { return teFrom.Text; }
            set { teFrom.Text = value; }
        }

        public string To
        {
            get { return teTo.Text; }
            set { teTo.Text = value; }
        }

        public string CC
        {
            get { return teCC.Text; }
            set { teCC.Text = value; }
        }

        public string BCC
        {
            get { return teBCC.Text; }
            set { teBCC.Text = value; }
        }

        public string Subject
        {
            get { return teSubject.Text; }
            set { teSubject.Text = value; }
        }

        /// <summary>
        /// The text of the email, or the name of the file that holds it (UseFileForBody).
        /// </summary>
        public string Body
        {
            get { return meBody.Text; }
            set { meBody.Text = value; }
        }

        public bool UseFileForBody
        {
            get { return ceUseFileForBody.Checked; }
            set { ceUseFileForBody.Checked = value; }
        }

        public List<FileDescription> Attachments
        {
            get { return attachments; }
            set { attachments = value; }
        }

        public string Server
        {
            get { return server; }
            set { server = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public SmtpServerAuthentication ServerAuthentication
        {
            get { return serverAuthentication; }
            set { serverAuthentication = value; }
        }

        public string UserName
        {
            get { return serverAuthentication.UserName; }
        }

        public string Password
        {
            get { return serverAuthentication.Password; }
        }

        /// <summary>
        /// The step whose outputs the attachments dialog offers.
        /// </summary>
        public Activity Activity
        {
            get { return activity; }
            set { activity = value; }
        }

        private void sbtnAttachments_Click(object sender, EventArgs e)
        {
            AutomationFileCollectionForm dlg = new AutomationFileCollectionForm();
            dlg.FileControl.Activity = activity;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                attachments = dlg.FileControl.EmailAttachments;
            }
        }

        private void sbtnEmailServerSettings_Click(object sender, EventArgs e)
        {
            EmailServerSettingsForm dlg = new EmailServerSettingsForm();
            dlg.Server = server;
            dlg.Port = port;
            dlg.ServerAuthentication = serverAuthentication ?? new SmtpServerAuthentication();
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                server = dlg.Server;
                port = dlg.Port;
                serverAuthentication = dlg.ServerAuthentication;
            }
        }
    }
}
