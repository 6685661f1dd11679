using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.UI;
using System.IO;

namespace Quest.Toad.Automation {
	/// <summary>
	/// Settings for the Automation module.
	/// </summary>
	[Serializable()]
	public sealed class AutomationSettings : ModuleSettings {
		/// <summary>
		/// Defaults below apply to a new instance; when deserializing, the constructor overwrites
		/// them only for the keys it reads.
		/// </summary>
		private int smtpPort = 25;
		private string smtpServer = string.Empty;
		private string startTemplatePath = Path.Combine(Global.ApplicationDirectory, @"Plugins\Automation\Workflow\UI\Templates\Start.xoml");
		private bool displayMessages = true;
		private bool showOutputPanel = true;
		private bool includeEmail = true;
		private string defaultTo = string.Empty;
		private string defaultFrom = string.Empty;
		private AuthenticationMethod authMethod;
		private string userName = string.Empty;
		private string password = string.Empty;
		public const string SettingId = "Automation";
		private LoggingTypeEnum logType = LoggingTypeEnum.File;
		private LoggingLevelEnum logLevel = LoggingLevelEnum.Basic;
		private string logFileDir = Path.Combine(Global.ApplicationDataDirectory, "Automation");
		private string bakFileDir = Path.Combine(Global.ApplicationDataDirectory, "Automation\\bak");
		private bool truncateLog = true;
		private bool sendEmailOnError;
		private bool showEmailOnErrorWarning = true;
		private bool attachLogFileToErrorEmail = true;
		private string lastFileOpenPath = string.Empty;
		private ErrorAction onErrorAction;
		private bool useRelativePaths;
		private bool useEmbeddedSQL;
		private bool useProjectManager = true;
		private ErrorAction continueOnError;
		/// <summary>
		/// Default MAPI host is built from the user's Windows domain, so a user in domain X starts
		/// with "mail.X".
		/// </summary>
		private string mapiServer = "mail." + Environment.UserDomainName;
		private string prodEmailto = string.Empty;
		private List<string> listOfSuffixes = new List<string>();

		public AutomationSettings() {
		}

		/// <summary>
		/// The constructor is used on startup to deserialize the settings.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="sc"></param>
		public AutomationSettings(SerializationInfo info, StreamingContext sc)
			: base() {
			// Keys read outside a try must exist in every stored copy; a missing one throws and
			// the settings fail to load.
			if (info == null) {
				throw new ArgumentNullException("info", "The 'info' parameter cannot be null.");
			}
			smtpPort = info.GetInt32("SmtpPort");
			smtpServer = info.GetString("SmtpServer");
			displayMessages = info.GetBoolean("DisplayMessages");
			showOutputPanel = info.GetBoolean("ShowOutputPanel");
			includeEmail = info.GetBoolean("IncludeEmail");
			defaultTo = info.GetString("DefaultTo");
			defaultFrom = info.GetString("DefaultFrom");
			// Later keys may be absent from older stored settings; a SerializationException leaves
			// the field default or sets an empty value.
			try {
				authMethod = (AuthenticationMethod)info.GetValue("AuthenticationMethod", typeof(AuthenticationMethod));
			} catch (SerializationException) {
				authMethod = AuthenticationMethod.None;
			}
			try {
				userName = (string)info.GetValue("UserName", typeof(string));
			} catch (SerializationException) {
				userName = string.Empty;
			}
			try {
				password = Encryption.DeObfuscate((string)info.GetValue("Password", typeof(string)));
			} catch (SerializationException) {
				password = string.Empty;
			}
			try {
				lastFileOpenPath = info.GetString("LastFileOpenPath");
			} catch (SerializationException) {
				lastFileOpenPath = string.Empty;
			}
			try {
				sendEmailOnError = info.GetBoolean("SendEmailOnError");
			} catch (SerializationException) {
			}
			try {
				showEmailOnErrorWarning = info.GetBoolean("ShowEmailOnErrorWarning");
			} catch (SerializationException) {
			}
			try {
				// Any stored value other than "stopOnError" becomes continueOnError, including a
				// value that does not match either name.
				string continueOnError = info.GetString("ContinueOnError");
				if (continueOnError == "stopOnError") {
					this.continueOnError = ErrorAction.stopOnError;
				} else {
					this.continueOnError = ErrorAction.continueOnError;
				}
			} catch (SerializationException) {
			}
			try {
				useEmbeddedSQL = info.GetBoolean("UseEmbedSQL");
			} catch (SerializationException) {
			}
			try {
				useRelativePaths = info.GetBoolean("UseRelativePaths");
			} catch (SerializationException) {
			}
			try {
				useProjectManager = info.GetBoolean("UseProjectManager");
			} catch (SerializationException) {
			}
			try {
				prodEmailto = info.GetString("ProdEmailTo");
			} catch (SerializationException) {
			}
			try {
				logType = (LoggingTypeEnum)info.GetValue("LogType", typeof(LoggingTypeEnum));
			} catch (SerializationException) {
			}
			try {
				logLevel = (LoggingLevelEnum)info.GetValue("LogLevel", typeof(LoggingLevelEnum));
			} catch (SerializationException) {
			}
			try {
				logFileDir = info.GetString("LogFileDir");
			} catch (SerializationException) {
			}
			try {
				listOfSuffixes.Clear();
				string suffixes = info.GetString("SavedSuffixes");
				// Split never yields zero items, so the Count check below does not run after a
				// successful read; an empty string gives a single empty suffix.
				listOfSuffixes.AddRange(suffixes.Split(new string[] {"\r\n" }, StringSplitOptions.None));
				if (listOfSuffixes.Count == 0) {
					listOfSuffixes.Add(string.Empty);
					listOfSuffixes.AddRange(BindVariableCheck.PredefinedSuffixes);
				}
			} catch (SerializationException) {
				// When no suffixes were saved, the list starts with an empty entry followed by the
				// predefined suffixes.
				listOfSuffixes.Add(string.Empty);
				listOfSuffixes.AddRange(BindVariableCheck.PredefinedSuffixes);
			}
		}

		#region Public Properties
		/// <summary>
		/// The default startup schema file path.
		/// </summary>
		public string StartTemplatePath {
			get { return startTemplatePath; }
			set { startTemplatePath = value; }
		}

		/// <summary>
		/// The port used to send emails.
		/// </summary>
		[DefaultValue(25)]
		public int SmtpPort {
			get { return smtpPort; }
			set { smtpPort = value; }
		}

		/// <summary>
		/// The SMTP server used to send emails.
		/// </summary>
		[DefaultValue("")]
		public string SmtpServer {
			get { return smtpServer; }
			set { smtpServer = value; }
		}

		/// <summary>
		/// MAPI Server
		/// </summary>
		public string MAPIServer {
			get { return mapiServer; }
			set { mapiServer = value; }
		}

		/// <summary>
		/// Display message boxes upon success?
		/// </summary>
		[DefaultValue(true)]
		public bool DisplayMessages {
			get { return displayMessages; }
			set { displayMessages = value; }
		}

		/// <summary>
		/// Should we show the output window?
		/// </summary>
		[DefaultValue(true)]
		public bool ShowOutputPanel {
			get { return showOutputPanel; }
			set { showOutputPanel = value; }
		}

		/// <summary>
		/// Should we default to including the Email Activity?
		/// </summary>
		[DefaultValue(true)]
		public bool IncludeEmail {
			get { return includeEmail; }
			set { includeEmail = value; }
		}

		/// <summary>
		/// What is the default email to address?
		/// </summary>
		[DefaultValue("")]
		public string DefaultTo {
			get { return defaultTo; }
			set { defaultTo = value; }
		}

		/// <summary>
		/// What is the default email from address?
		/// </summary>
		[DefaultValue("")]
		public string DefaultFrom {
			get { return defaultFrom; }
			set { defaultFrom = value; }
		}

		/// <summary>
		/// To be used when the SMTP server requires
		/// authentication
		/// </summary>
		[DefaultValue(AuthenticationMethod.None)]
		public AuthenticationMethod AuthenticationMethod {
			get { return authMethod; }
			set { authMethod = value; }
		}

		/// <summary>
		/// User name to use to log onto the SMTP server if required.
		/// </summary>
		[DefaultValue("")]
		public string UserName {
			get { return userName; }
			set { userName = value; }
		}


		[DefaultValue("")]
		public string ProdEmailto {
			get { return prodEmailto; }
			set { prodEmailto = value; }
		}

		/// <summary>
		/// The password to use to log onto the SMTP server.
		/// </summary>
		[DefaultValue("")]
		public string Password {
			get { return password; }
			set { password = value; }
		}

		/// <summary>
		/// Indicates the method for log file generation
		/// </summary>
		[DefaultValue(LoggingTypeEnum.File)]
		public LoggingTypeEnum LogType {
			get { return logType; }
			set { logType = value; }
		}

		/// <summary>
		/// Logging level for log file generation
		/// </summary>
		[DefaultValue(LoggingLevelEnum.Basic)]
		public LoggingLevelEnum LogLevel {
			get { return logLevel; }
			set { logLevel = value; }
		}

		/// <summary>
		/// Indicates whether an existing logfile should be truncated or appended to
		/// </summary>
		[DefaultValue(true)]
		public bool TruncateLog {
			get { return truncateLog; }
			set { truncateLog = value; }
		}

		/// <summary>
		/// Indicates whether or not to send an email on any errors
		/// </summary>
		[DefaultValue(false)]
		public bool SendEmailOnError {
			get { return sendEmailOnError; }
			set { sendEmailOnError = value; }
		}

		/// <summary>
		/// Indicates if a dialog should be shown warning a user that a
		/// workflow may send an email on an error.
		/// </summary>
		[DefaultValue(true)]
		public bool ShowEmailOnErrorWarning {
			get { return showEmailOnErrorWarning; }
			set { showEmailOnErrorWarning = value; }
		}

		/// <summary>
		/// Indicates whether or not to attach logfile to any error email sent
		/// </summary>
		[DefaultValue(true)]
		public bool AttachLogFileToErrorEmail {
			get { return attachLogFileToErrorEmail; }
			set { attachLogFileToErrorEmail = value; }
		}

		/// <summary>
		/// Default setting for SetErrorVariable activities in new schemas.
		/// </summary>
		[DefaultValue(ErrorAction.stopOnError)]
		public ErrorAction OnErrorAction {
			get { return onErrorAction; }
			set { onErrorAction = value; }
		}

		/// <summary>
		/// Which directory should be used to hold the log files?
		/// </summary>
		public string LogFileDir {
			get { return logFileDir; }
			set { logFileDir = value; }
		}

		/// <summary>
		/// Directory for backup schemas
		/// </summary>
		public string BakFileDir {
			get { return bakFileDir; }
			set { bakFileDir = value; }
		}

		/// <summary>
		/// The path of the last opened schema
		/// </summary>
		public string LastFileOpenPath {
			get { return lastFileOpenPath; }
			set { lastFileOpenPath = value; }
		}

		/// <summary>
		/// Whether to use Toad relative paths for filename properties of Automation Activities
		/// </summary>
		public bool UseRelativePaths {
			get { return useRelativePaths; }
			// Also pushes the value into the static ToadFile setting, so changing it affects every
			// file property, not only this object.
			set { ToadFile.UseRelativePaths = useRelativePaths = value; }
		}

		/// <summary>
		/// Whether to use embedded Sql queries for filename properties of Automation Activities
		/// I.e., if embedded should strip out SQL from .sql file
		/// If not, should just save the reference
		/// </summary>
		public bool UseEmbeddedSQL {
			get { return useEmbeddedSQL; }
			// Like UseRelativePaths, the setter also updates the shared ToadFile flag.
			set { ToadFile.UseEmbeddedSql = useEmbeddedSQL = value; }
		}

		/// <summary>
		/// Whether to use the Toad project manager to add and remove files from the project
		/// </summary>
		public bool UseProjectManager {
			get { return useProjectManager; }
			set { useProjectManager = value; }
		}

		/// <summary>
		/// Whether to default workflows to continue or stop on error
		/// </summary>
		public ErrorAction ContinueOnError {
			get { return continueOnError; }
			set { continueOnError = value; }
		}

		/// <summary>
		/// Gets or sets the list of saved suffixes
		/// </summary>
		public string[] ArrayOfSuffixes {
			// An empty list is refilled with an empty entry plus the predefined suffixes, so
			// callers always get at least one element.
			get {
				if (listOfSuffixes.Count == 0) {
					listOfSuffixes.Add(string.Empty);
					listOfSuffixes.AddRange(BindVariableCheck.PredefinedSuffixes);
				}
				return listOfSuffixes.ToArray();
			}
			// Setting to null throws from AddRange after the list has already been cleared.
			set {
				listOfSuffixes.Clear();
				listOfSuffixes.AddRange(value);
			}
		}

		#endregion

		/// <summary>
		/// Shared instance supplied by the settings base class.
		/// </summary>
		public static AutomationSettings Instance {
			get { return (AutomationSettings)GetInstance(typeof(AutomationSettings)); }
		}

		// Overridden method to serialize the object
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			if (info == null) {
				throw new ArgumentNullException("info", "The 'info' parameter cannot be null.");
			}
			info.AddValue("SmtpPort", smtpPort);
			info.AddValue("SmtpServer", smtpServer);
			info.AddValue("DisplayMessages", displayMessages);
			info.AddValue("ShowOutputPanel", showOutputPanel);
			info.AddValue("IncludeEmail", includeEmail);
			info.AddValue("SendEmailOnError", sendEmailOnError);
			info.AddValue("ShowEmailOnErrorWarning", showEmailOnErrorWarning);
			info.AddValue("DefaultTo", defaultTo);
			info.AddValue("DefaultFrom", defaultFrom);
			info.AddValue("AuthenticationMethod", authMethod);
			info.AddValue("UserName", userName);
			info.AddValue("Password", Encryption.Obfuscate(password));
			info.AddValue("LastFileOpenPath", lastFileOpenPath);
			// The enum is written by value, while the reader expects a string and compares it with
			// "stopOnError".
			info.AddValue("ContinueOnError", continueOnError);
			info.AddValue("UseEmbedSQL", useEmbeddedSQL);
			info.AddValue("UseRelativePaths", useRelativePaths);
			info.AddValue("UseProjectManager", useProjectManager);
			info.AddValue("ProdEmailTo", prodEmailto);
			info.AddValue("LogType", logType);
			info.AddValue("LogLevel", logLevel);
			info.AddValue("LogFileDir", logFileDir);
			// Suffixes are joined with CRLF and the trailing separator is removed, e.g. ["", "a"]
			// is saved as "\r\na". An empty list writes no key, and loading then falls back to the
			// predefined suffixes.
			if (listOfSuffixes.Count > 0) {
				StringBuilder b = new StringBuilder();
				foreach (string s in listOfSuffixes) {
					b.Append(s);
					b.Append("\r\n");
				}
				string save = b.ToString();
				info.AddValue("SavedSuffixes", save.Remove(save.Length - 2));
			}
		}
	}
}
