// Stand-in for MailBee.NET: the SMTP session log, appended to a file while enabled.
namespace MailBee.SmtpMail
{
    public class SmtpLog
    {
        public bool Enabled { get; set; }
        public string Filename { get; set; }
        public string OldFilename { get; set; }
        public long MaxSize { get; set; }

        internal void Write(string line)
        {
            if (!Enabled || string.IsNullOrEmpty(Filename)) return;
            var file = new System.IO.FileInfo(Filename);
            if (MaxSize > 0 && file.Exists && file.Length > MaxSize && !string.IsNullOrEmpty(OldFilename))
            {
                System.IO.File.Copy(Filename, OldFilename, true);
                System.IO.File.Delete(Filename);
            }
            System.IO.File.AppendAllText(Filename, System.DateTime.Now.ToString("s") + " " + line + System.Environment.NewLine);
        }
    }
}
