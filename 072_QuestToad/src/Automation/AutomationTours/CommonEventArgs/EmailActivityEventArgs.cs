using Quest.Toad.Workflow.Activities;
using Quest.Toad.Util;
using System.ComponentModel;

namespace Quest.Toad.Automation.AutomationTours.CommonEventArgs
{
	/// <summary>
	/// EmailActivityEventArgs holds the e-mail settings,
	/// defaulted from the automation settings.
	/// </summary>
	public sealed class EmailActivityEventArgs : System.EventArgs
	{
		public EmailActivityEventArgs( )
		{
			// In design mode no defaults are read and Authentication stays null, so consumers must
			// allow for a missing authentication object.
			if ( Global.InDesignMode == false )
			{
				Authentication = new SmtpServerAuthentication( );
				
				// Without loaded settings the object keeps a fresh authentication with method None
				// and null addresses.
				if ( AutomationSettings.Instance != null )
				{
					SmtpPort = AutomationSettings.Instance.SmtpPort;
					Authentication.AuthenticationMethod = AutomationSettings.Instance.AuthenticationMethod;
					SmtpServer = AutomationSettings.Instance.SmtpServer ;
					To = AutomationSettings.Instance.DefaultTo;
					From = AutomationSettings.Instance.DefaultFrom;
				}
			}
		}
		#region Public Properties
		/// <summary>
		/// email TO:
		/// </summary>
		public string To
		{
			get;
			set;
		}
		/// <summary>
		/// email FROM:
		/// </summary>
		public string From
		{
			get;
			set;
		}
		/// <summary>
		/// email CC:
		/// </summary>
		public string Cc
		{
			get;
			set;
		}
		public string Subject
		{
			get;
			set;
		}
		/// <summary>
		/// email body
		/// </summary>
		public string Body
		{
			get;
			set;
		}
		/// <summary>
		/// Smtp setings
		/// </summary>
		public string SmtpServer
		{
			get;
			set;
		}
		/// <summary>
		/// DefaultValue only affects designer display and serialization; the field itself starts at
		/// 0 unless the settings supply a port.
		/// </summary>
		[DefaultValue(25)]
		public int SmtpPort
		{
			get;
			set;
		}
		/// <summary>
		/// Smtp setings
		/// </summary>
		public SmtpServerAuthentication Authentication { get; set; }
		#endregion
	}
}
