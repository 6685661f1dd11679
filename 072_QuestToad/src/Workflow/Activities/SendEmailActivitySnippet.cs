/*
 * Stores the settings of a send-email workflow activity so they can be written to an XML file and
 * turned back into a new activity. PopulateSnippet copies the activity's settings into the
 * snippet's properties. Save runs PopulateSnippet and then serializes the snippet to FileName.
 * Load builds a fresh SendEmailActivity from the properties. The password is held encoded through
 * Encryption in the snippet and decoded again when Load fills the activity's authentication
 * settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;
using Quest.Toad.Automation;
using Quest.Toad.Util;

namespace Quest.Toad.Workflow.Activities
{
    [ToolboxItem(typeof(SnippetToolboxItem))]
    public sealed class SendEmailActivitySnippet : Snippet
    {
        /// <summary>
        /// Backing list for AttachmentFiles; the property copies into and out of it, so callers
        /// never hold the list itself.
        /// </summary>
        private readonly List<FileDescription> attachments = new List<FileDescription>();

        public SendEmailActivitySnippet(){}
        public SendEmailActivitySnippet(string fileName) : base(fileName){}

        public override Type ActivityType
        {
            get { return typeof(SendEmailActivity); }
        }

        public override Activity Load()
        {
            // Authentication uses a nested initializer, which sets members on the object the new
            // activity's Authentication property already returns instead of assigning a new one.
            return new SendEmailActivity
                   {
                       SmtpServer = SmtpServer,
                       SmtpPort = SmtpPort,
                       Authentication=
                       {
                           AuthenticationMethod = AuthenticationMethod,
                           UserName = UserName,
                           Password = Encryption.DeObfuscate(Password)
                       },
                       From = From,
                       To = To,
                       Cc = Cc,
                       Bcc = Bcc,
                       Subject = Subject,
                       AttachmentFiles = AttachmentFiles,
                       Body = Body,
                       BodyFileName = BodyFileName,
                       IncludeMessages = IncludeMessages
                   };
        }

        public override void PopulateSnippet(Activity activity)
        {
            // Any other activity type leaves every property as it was, so a following Save writes
            // the earlier values.
            if (activity is SendEmailActivity)
            {
                SendEmailActivity a = activity as SendEmailActivity;
                this.SmtpServer = a.SmtpServer;
                this.SmtpPort = a.SmtpPort;
                this.From = a.From;
                this.To = a.To;
                this.Cc = a.Cc;
                this.Bcc = a.Bcc;
                this.Subject = a.Subject;
                this.AttachmentFiles = a.AttachmentFiles;
                this.Body = a.Body;
                this.BodyFileName = a.BodyFileName;
                this.IncludeMessages = a.IncludeMessages;
                this.AuthenticationMethod = a.Authentication.AuthenticationMethod;
                this.UserName = a.Authentication.UserName;
                this.Password = Encryption.Obfuscate(a.Authentication.Password);
            }
        }

        public override void Save(Activity activity)
        {
            PopulateSnippet(activity);
            // XmlSerializer writes the public read-write properties, the encoded Password among
            // them; FileMode.Create replaces any existing file at FileName.
            XmlSerializer xs = new XmlSerializer(this.GetType());
            using (FileStream fs = new FileStream(FileName, FileMode.Create))
                xs.Serialize(fs, this);
        }

        public int SmtpPort { get; set; }
        public string SmtpServer { get; set; }
        public AuthenticationMethod AuthenticationMethod { get; set; }
        public string UserName { get; set;}
        public string Password { get; set; }
        public string Body { get; set; }
        public string BodyFileName { get; set; }
        public Emailinclude IncludeMessages { get; set; }
        public string Subject { get; set; }
        public FileDescription[] AttachmentFiles
        {
            get
            {
                // A new array is returned on each call, so changes to it do not reach the snippet.
                return attachments.ToArray();
            }
            set
            {
                // The list is cleared before copying, so the assigned array replaces the old
                // attachments; a null array makes AddRange throw ArgumentNullException after the
                // clear.
                attachments.Clear();
                attachments.AddRange(value);
            }
        }

        public string From { get; set; }
        public string To { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
    }
}
