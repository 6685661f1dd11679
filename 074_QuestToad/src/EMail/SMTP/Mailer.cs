using System;
using System.Net.Mail;

namespace Quest.Toad.EMail.SMTP
{
	/// <summary>Sending mail over SMTP.</summary>
	public static class Mailer
	{
		/// <summary>
		/// The SMTP server this computer sends through (the application's mail settings); throws
		/// when none is set.
		/// </summary>
		public static string GetSMPTPServer()
		{
			string host = new SmtpClient().Host;
			if (string.IsNullOrEmpty(host))
				throw new InvalidOperationException("No SMTP server is set up on this computer.");
			return host;
		}
	}
}
