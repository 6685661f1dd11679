// Stand-in for MailBee.NET: an SMTP server to send through.
namespace MailBee.SmtpMail
{
    public class SmtpServer
    {
        public string Name { get; set; }
        public int Port { get; set; } = 25;
        public string AccountName { get; set; }
        public string Password { get; set; }
    }
}
