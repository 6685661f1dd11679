// Stand-in for MailBee.NET: the error a mail operation throws.
namespace MailBee
{
    public class MailBeeException : System.Exception
    {
        public MailBeeException(string message, System.Exception inner) : base(message, inner)
        {
        }
    }
}
