/*
 * Designer for SendEmailActivity that sets its image, fills blank settings and shows a summary
 * tooltip. Initialize copies defaults from AutomationSettings.Instance into any empty port,
 * server, sender, recipient, description and credential fields. OnMouseEnter builds a tooltip from
 * the activity's current fields, using "..." for blanks, and passes title and body through
 * Global.GetString before ShowInfoTip.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing.Design;
using System.Workflow.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms.Design;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using Quest.Toad.Automation;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Quest.Toad.Controls;
using DevExpress.XtraEditors;
using Quest.Toad.Workflow;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Designer for email activity
    /// </summary>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.AllFlags)]
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = @"FullTrust")]
    public sealed class SendEmailActivityDesigner : BaseActivityDesigner
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SendEmailActivityDesigner()
        {
            this.ActivityImage = Quest.Toad.Properties.Resources.e_mail;
        }

        /// <summary>
        /// Initializes the activity designer
        /// </summary>
        /// <param name="activity"></param>
        protected override void Initialize(Activity activity)
        {
            // The base designer is initialized first, and the defaults are filled only afterwards.
            base.Initialize(activity);

            SendEmailActivity emailActivity = activity as SendEmailActivity;
            if (emailActivity != null)
            {
                AutomationSettings settings = AutomationSettings.Instance;
                if (settings != null)
                {
                    // A port of 0 means unset and is replaced by the configured SMTP port.
                    if (emailActivity.SmtpPort == 0)
                    {
                        emailActivity.SmtpPort = settings.SmtpPort;
                    }
                    if (string.IsNullOrEmpty(emailActivity.SmtpServer))
                    {
                        emailActivity.SmtpServer = settings.SmtpServer;
                    }
                    if (string.IsNullOrEmpty(emailActivity.From))
                    {
                        emailActivity.From = settings.DefaultFrom;
                    }
                    if (string.IsNullOrEmpty(emailActivity.To))
                    {
                        emailActivity.To = settings.DefaultTo;
                    }
                    if (string.IsNullOrEmpty(emailActivity.Description))
                    {
                        emailActivity.Description = "Send email";
                    }
                    SmtpServerAuthentication authentication = emailActivity.Authentication;
                    // The authentication method is copied only once, while the instance is still
                    // new. Clearing the flag keeps a later initialization from overwriting the
                    // method the user picked.
                    if (authentication.IsNewInstance)
                    {
                        authentication.AuthenticationMethod = settings.AuthenticationMethod;
                        authentication.IsNewInstance = false;
                    }
                    // User name and password are filled independently, so an existing user name
                    // keeps its value even when the password is taken from settings.
                    if (string.IsNullOrEmpty(authentication.UserName))
                    {
                        authentication.UserName = settings.UserName;
                    }
                    if (string.IsNullOrEmpty(authentication.Password))
                    {
                        authentication.Password = settings.Password;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the tooltip for the activity
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseEnter(MouseEventArgs e)
        {
            SendEmailActivity emailActivity = this.Activity as SendEmailActivity;
            if (emailActivity == null)
            {
                return;
            }

            StringBuilder emailContent = new StringBuilder();
            StringBuilder attachments = new StringBuilder();
            // Each attachment shows its description when present, otherwise just its file name,
            // and each is followed by ";". For example, two files give "a.txt;b.csv;".
            foreach (FileDescription file in emailActivity.Attachments)
            {
                attachments.AppendFormat("{0};", (!string.IsNullOrEmpty(file.Description) ? file.Description : Path.GetFileName(file.FileName)));
            }

            emailContent.AppendFormat("From: {0}{1}", (string.IsNullOrEmpty(emailActivity.From) ? "..." : emailActivity.From), Environment.NewLine);
            emailContent.AppendFormat("To: {0}{1}", (string.IsNullOrEmpty(emailActivity.To) ? "..." : emailActivity.To), Environment.NewLine);
            emailContent.AppendFormat("CC: {0}{1}", (string.IsNullOrEmpty(emailActivity.Cc) ? "..." : emailActivity.Cc), Environment.NewLine);
            emailContent.AppendFormat("Subject: {0}{1}", (string.IsNullOrEmpty(emailActivity.Subject) ? "..." : emailActivity.Subject), Environment.NewLine);
            // The Attachments line appears only when at least one attachment was listed.
            if (attachments.Length != 0)
            {
                emailContent.AppendFormat("Attachments: {0}{1}", attachments, Environment.NewLine);
            }
            // A blank line separates the header lines from the body.
            emailContent.AppendLine(string.Empty);
            emailContent.AppendFormat("{0}{1}", (string.IsNullOrEmpty(emailActivity.Body) ? "..." : emailActivity.Body), Environment.NewLine);
            // For example, an empty server with port 25 gives "Send email using server ...:25".
            string title = string.Format("Send email using server {0}:{1}", (string.IsNullOrEmpty(emailActivity.SmtpServer) ? "..." : emailActivity.SmtpServer), emailActivity.SmtpPort);
            // A non-empty Description replaces the server title.
            title = Global.GetString(GetType(), (!string.IsNullOrEmpty(emailActivity.Description) ? emailActivity.Description : title));
            string content = Global.GetString(GetType(), emailContent.ToString());
            ShowInfoTip(title, content);
        }
    }
}
