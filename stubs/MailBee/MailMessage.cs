// Stand-in for MailBee.NET: a mail message, kept as a System.Net.Mail message.
using System.Collections.Generic;

namespace MailBee.Mime
{
    public class MailMessage
    {
        internal readonly System.Net.Mail.MailMessage Message = new System.Net.Mail.MailMessage();

        /// <summary>Files attached to the message, by path.</summary>
        public readonly List<string> Attachments = new List<string>();

        public string From { get; set; }
        /// <summary>Recipients, comma separated (also To, Cc, Bcc).</summary>
        public string To { get; set; }
        public string Cc { get; set; }
        public string Bcc { get; set; }
        public string Subject { get; set; }
        public string BodyPlainText { get; set; }

        /// <summary>
        /// The System.Net.Mail message to send, with the values set on this one.
        /// </summary>
        internal System.Net.Mail.MailMessage ToMessage()
        {
            if (!string.IsNullOrEmpty(From)) Message.From = new System.Net.Mail.MailAddress(From);
            if (!string.IsNullOrEmpty(To)) Message.To.Add(To);
            if (!string.IsNullOrEmpty(Cc)) Message.CC.Add(Cc);
            if (!string.IsNullOrEmpty(Bcc)) Message.Bcc.Add(Bcc);
            if (Subject != null) Message.Subject = Subject;
            if (BodyPlainText != null) Message.Body = BodyPlainText;
            foreach (string file in Attachments)
                Message.Attachments.Add(new System.Net.Mail.Attachment(file));
            return Message;
        }
    }
}
