/*
 * Keeps a saved copy of every setting of a DefaultDescriptionActivity so it can be stored as XML
 * and turned back into an activity. Load builds a fresh activity from the snippet's properties,
 * while PopulateSnippet copies an activity's properties onto the snippet. The two lists of
 * assignments must stay in step, since a property missing from either one is lost on the round
 * trip. Save first runs PopulateSnippet and then writes the whole snippet with XmlSerializer, so
 * each public read/write property here becomes part of the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;

using Quest.Toad.Automation;

using Quest.Toad.Workflow.Activities.Database;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// The attribute names SnippetToolboxItem as the item type a designer toolbox uses for this
	/// class.
	/// </summary>
	[ToolboxItem(typeof(SnippetToolboxItem))]
	public sealed class DefaultDescriptionActivitySnippet : Snippet
	{
		/// <summary>
		/// Backing store for AttachmentFiles; it is created here and never set to null, so the
		/// property's getter and setter use it without checks.
		/// </summary>
		private List<FileDescription> attachments = new List<FileDescription>();

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to read a saved snippet back.
		/// </summary>
		public DefaultDescriptionActivitySnippet()
		{
		}

		public DefaultDescriptionActivitySnippet(string fileName) : base(fileName)
		{
		}

		public override Type ActivityType
		{
			get { return typeof (DefaultDescriptionActivity); }
		}

		/// <summary>
		/// Each call returns a new activity, and AttachmentFiles hands it a fresh array copied from
		/// the list, so later changes to the snippet's list do not reach it.
		/// </summary>
		public override Activity Load()
		{
			return new DefaultDescriptionActivity()
			{
				Name = Name,
				ScriptVersion = ScriptVersion,
				Description = Description,
				Enabled = Enabled,
				ScriptName = ScriptName,
				Notes = Notes,
				LoggingLevel = LoggingLevel,
				LogType = LogType,
				LogDir = LogDir,
				TruncateLog = TruncateLog,
				ContinueOnError = ContinueOnError,
				EmailOnError = EmailOnError,
				ShowEmailOnErrorWarning = ShowEmailOnErrorWarning,
				AttachLogFile = AttachLogFile,
				RelativePath = RelativePath,
				EmbedSql = EmbedSql,
				UseProjectManager = UseProjectManager,
				TestConnection = TestConnection,
				TestEmailTo = TestEmailTo,
				ProdConnection = ProdConnection,
				ProductionEmailTo = ProductionEmailTo,
				Mode = Mode,
				To = To,
				Cc = Cc,
				From = From,
				AttachmentFiles = AttachmentFiles,
				Subject = Subject,
				Body = Body,
				SmtpServer = SmtpServer,
				SmtpPort = SmtpPort,
				Authentication = Authentication
			};
		}

		public override void PopulateSnippet(Activity activity)
		{
			// Any other activity type leaves the snippet unchanged with no error, so Save would
			// then write the earlier values.
			DefaultDescriptionActivity cmdActivity = activity as DefaultDescriptionActivity;

			if (cmdActivity != null)
			{
				Name = cmdActivity.Name;
				ScriptVersion = cmdActivity.ScriptVersion;
				Description = cmdActivity.Description;
				Enabled = cmdActivity.Enabled;
				ScriptName = cmdActivity.ScriptName;
				Notes = cmdActivity.Notes;
				LoggingLevel = cmdActivity.LoggingLevel;
				LogType = cmdActivity.LogType;
				LogDir = cmdActivity.LogDir;
				TruncateLog = cmdActivity.TruncateLog;
				ContinueOnError = cmdActivity.ContinueOnError;
				EmailOnError = cmdActivity.EmailOnError;
				ShowEmailOnErrorWarning = cmdActivity.ShowEmailOnErrorWarning;
				AttachLogFile = cmdActivity.AttachLogFile;
				RelativePath = cmdActivity.RelativePath;
				EmbedSql = cmdActivity.EmbedSql;
				UseProjectManager = cmdActivity.UseProjectManager;
				TestConnection = cmdActivity.TestConnection;
				TestEmailTo = cmdActivity.TestEmailTo;
				ProdConnection = cmdActivity.ProdConnection;
				ProductionEmailTo = cmdActivity.ProductionEmailTo;
				Mode = cmdActivity.Mode;
				To = cmdActivity.To;
				Cc = cmdActivity.Cc;
				From = cmdActivity.From;
				AttachmentFiles = cmdActivity.AttachmentFiles;
				Subject = cmdActivity.Subject;
				Body = cmdActivity.Body;
				SmtpServer = cmdActivity.SmtpServer;
				SmtpPort = cmdActivity.SmtpPort;
				Authentication = cmdActivity.Authentication;

			}
		}

		public override void Save(Activity activity)
		{
			// Copying from the activity first makes the written file match its current settings.
			PopulateSnippet(activity);

			// GetType() gives the runtime type, which is always DefaultDescriptionActivitySnippet
			// because the class is sealed.
			XmlSerializer serializer = new XmlSerializer(GetType());
			// FileMode.Create overwrites an existing file, so a shorter document leaves no old
			// content behind.
			using (System.IO.FileStream stream = new System.IO.FileStream(
					FileName, System.IO.FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}

		public string Name { get; set; }

		public string ScriptVersion { get; set; }

		public string Description { get; set; }

		public bool Enabled { get; set; }

		public string ScriptName { get; set; }

		public string Notes { get; set; }

		public LoggingLevelEnum LoggingLevel { get; set; }

		public LoggingTypeEnum LogType { get; set; }

		public string LogDir { get; set; }

		public bool TruncateLog { get; set; }

		public ErrorAction ContinueOnError { get; set; }

		public bool EmailOnError { get; set; }

		public bool ShowEmailOnErrorWarning { get; set; }

		public bool AttachLogFile { get; set; }

		public bool RelativePath { get; set; }

		public bool EmbedSql { get; set; }

		public bool UseProjectManager { get; set; }

		public ConnectionDescription TestConnection { get; set; }

		public string TestEmailTo { get; set; }

		public ConnectionDescription ProdConnection { get; set; }

		public string ProductionEmailTo { get; set; }

		public Mode Mode { get; set; }

		public string To { get; set; }

		public string Cc { get; set; }

		public string From { get; set; }

		public FileDescription[] AttachmentFiles
		{
			// A new array is built on each read, so writing into the returned array does not
			// change the stored list.
			get { return attachments.ToArray(); }
			set
			{
				// Clearing first makes the setter replace rather than append; a null value makes
				// AddRange throw after the list has already been emptied.
				attachments.Clear();
				attachments.AddRange(value);
			}
		}

		public string Subject { get; set; }

		public string Body { get; set; }

		public string SmtpServer { get; set; }

		public int SmtpPort { get; set; }

		public SmtpServerAuthentication Authentication { get; set; }
	}
}
