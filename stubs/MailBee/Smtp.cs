// Stand-in for MailBee.NET: an SMTP client that sends its message through the first of its servers
// with System.Net.Mail, in the background (BeginSend/EndSend).
using System;
using System.Collections.Generic;

namespace MailBee.SmtpMail
{
    public class Smtp : IDisposable
    {
        private Action send;

        public Smtp()
        {
            Log = new SmtpLog();
            SmtpServers = new List<SmtpServer>();
        }

        public SmtpLog Log { get; private set; }
        public MailBee.Mime.MailMessage Message { get; set; }
        public List<SmtpServer> SmtpServers { get; private set; }
        public bool IsConnected { get; private set; }

        /// <summary>
        /// senderEmail and recipients are ignored in this stub, so the addresses come from Message
        /// alone, whereas MailBee uses these arguments as the envelope sender and recipients.
        /// </summary>
        public IAsyncResult BeginSend(string senderEmail, object recipients, AsyncCallback callback, object state)
        {
            send = Send;
            return send.BeginInvoke(callback, state);
        }

        public void EndSend()
        {
            send = null;
            if (error != null)
            {
                Exception e = error;
                error = null;
                throw new MailBeeException(e.Message, e);
            }
        }

        private Exception error;

        private void Send()
        {
            SmtpServer server = SmtpServers[0];
            try
            {
                IsConnected = true;
                Log.Write("Connecting to " + server.Name + ":" + server.Port);
                using (var client = new System.Net.Mail.SmtpClient(server.Name, server.Port))
                {
                    if (!string.IsNullOrEmpty(server.AccountName))
                        client.Credentials = new System.Net.NetworkCredential(server.AccountName, server.Password);
                    client.Send(Message.ToMessage());
                }
                Log.Write("Message sent");
            }
            catch (Exception e)
            {
                Log.Write("Error: " + e.Message);
                error = e;
            }
            finally
            {
                IsConnected = false;
            }
        }

        public void Disconnect()
        {
            IsConnected = false;
        }

        public void Dispose()
        {
            Disconnect();
        }
    }
}
