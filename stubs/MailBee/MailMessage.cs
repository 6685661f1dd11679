// Stand-in for MailBee.NET: a mail message, kept as a System.Net.Mail message.
namespace MailBee.Mime
{
    public class MailMessage
    {
        internal readonly System.Net.Mail.MailMessage Message = new System.Net.Mail.MailMessage();
    }
}
