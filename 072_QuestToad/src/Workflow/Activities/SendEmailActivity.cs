/*
 * Script step that builds an e-mail from its properties, substituting bind variables into every
 * text field and attachment name, and hands it to ToadWorkflowService together with a server
 * description. Execute creates a private workflow queue, registers this step as its listener and
 * returns Executing. The service later puts either an exception or a list of send errors on that
 * queue, and OnEvent takes it off, tears the queue down, reports the outcome and closes the step.
 * SendExceptionEmail reuses CreateMessage and CreateServer but sends synchronously, outside the
 * queue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Text;
using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.Runtime;

using MailBee.Mime;
using MailBee.SmtpMail;

using Quest.Toad.ActionManagement;
using Quest.Toad.Automation;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Sends an email through an SMTP server. The mail is sent by ToadWorkflowService in the
	/// background; the step waits on its own workflow queue for the result of the send.
	/// </summary>
	[ActivityValidator(typeof(SendEmailActivityValidator))]
	[ToolboxBitmap(typeof(SendEmailActivity), "SendEmail.SendEmailActivityImage.png")]
	[ToolboxCaption(typeof(SendEmailActivity), "Send Email")]
	[InstanceNameBase("Send_Email_")]
	[ToolBoxOrder(6)]
	[ToolboxItem(typeof(FileToolBoxItem))]
	[Designer(typeof(SendEmailActivityDesigner))]
	[Snippet(typeof(SendEmailActivitySnippet))]
	[Description("Send an email with attachments")]
	public sealed class SendEmailActivity : BaseActivity, IAttachment, IActivityEventListener<QueueEventArgs>
	{
		private readonly SmtpServerAuthentication authentication = new SmtpServerAuthentication();
		private List<FileDescription> attachments = new List<FileDescription>();
		private string smtpServer = string.Empty;
		private int smtpPort;
		private string from = string.Empty;
		private string to = string.Empty;
		private string cc = string.Empty;
		private string bcc = string.Empty;
		private string subject = string.Empty;
		private string body = string.Empty;
		private string bodyFileName = string.Empty;
		private Emailinclude includeMessages = Emailinclude.None;
		/// <summary>
		/// Set on each run in Execute; only the name travels to the service, and OnEvent finds the
		/// queue again through the event arguments.
		/// </summary>
		private string queueName;

		protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
		{
			ToadWorkflowService service = executionContext.GetService<ToadWorkflowService>();
			try
			{
				if (Global.BatchMode)
				{
					ActionInvoker.AppendLogEntry("Automation." + executionContext.Activity.GetType().Name, null);
				}
				service.LogMessage(494, Global.GetString(GetType(), "Sending email to {0}", Substitute(To)));

				// The send result comes back as an item on this step's queue.
				queueName = QualifiedName + ":" + Guid.NewGuid();
				WorkflowQueuingService queuing = executionContext.GetService<WorkflowQueuingService>();
				// The Guid in the name keeps each run's queue distinct, even when the same step
				// runs more than once.
				WorkflowQueue queue = queuing.CreateWorkflowQueue(queueName, false);
				// Registration comes before the send so that the queued result triggers OnEvent on
				// this step.
				queue.RegisterForQueueItemAvailable(this);

				// CreateServer and CreateMessage run here, before the hand-off, so a missing body
				// file or a failed substitution throws into the catch below. The last argument
				// asks for verbose output only when automation logging is at Verbose.
				service.SendEmail(queueName, CreateServer(), CreateMessage(service), AutomationLogging.LogLevel == LoggingLevelEnum.Verbose);
				return ActivityExecutionStatus.Executing;
			}
			catch (Exception ex)
			{
				HandleException(ex, service);
			}
			// Reached only after a failure has been handed to HandleException; the step then
			// closes without waiting on the queue.
			return ActivityExecutionStatus.Closed;
		}

		void IActivityEventListener<QueueEventArgs>.OnEvent(object sender, QueueEventArgs e)
		{
			ActivityExecutionContext context = (ActivityExecutionContext)sender;
			ToadWorkflowService service = context.GetService<ToadWorkflowService>();
			WorkflowQueuingService queuing = context.GetService<WorkflowQueuingService>();
			WorkflowQueue queue = queuing.GetWorkflowQueue(e.QueueName);
			object result = queue.Dequeue();
			queue.UnregisterForQueueItemAvailable(this);
			// The single result is taken off, and the listener is removed and the queue deleted
			// before any reporting, so a failure in HandleException leaves no queue behind.
			queuing.DeleteWorkflowQueue(e.QueueName);

			try
			{
				// A failed setup queues the exception itself, a finished send the list of its errors.
				Exception error = result as Exception;
				List<Exception> errors = result as List<Exception>;
				if (error == null && errors != null && errors.Count > 0)
				{
					// Only the first send error is reported: a list of three errors passes
					// errors[0] to HandleException. An empty list, like null or any other object,
					// counts as success.
					error = errors[0];
				}
				if (error != null)
				{
					HandleException(error, service);
				}
				else
				{
					service.LogMessage(494, Global.GetString(GetType(), "Email sent"));
				}
			}
			finally
			{
				context.CloseActivity();
			}
		}

		/// <summary>
		/// Sends this email at once, with the messages and errors of the finished run. The program
		/// calls it when a script ends with errors and holds an exception email.
		/// </summary>
		public void SendExceptionEmail(ToadWorkflowService service)
		{
			try
			{
				using (Smtp client = new Smtp())
				{
					// Built from the same properties as a normal send, so the Include setting
					// applies here as well.
					client.Message = CreateMessage(service);
					StringBuilder sb = new StringBuilder(client.Message.BodyPlainText);
					foreach (Exception exception in service.GetExceptions())
					{
						sb.AppendLine(exception.Message);
					}
					client.Message.BodyPlainText = sb.ToString();
					client.SmtpServers.Add(CreateServer());
					// Waiting on the handle blocks until the send finishes, which makes this call
					// synchronous; EndSend then completes it.
					client.BeginSend(null, null, null, null).AsyncWaitHandle.WaitOne();
					client.EndSend();
				}
			}
			catch (Exception ex)
			{
				// Any failure, from reading the body file to the send itself, is logged and
				// swallowed, so the caller never sees an exception.
				service.LogError(ex);
			}
		}

		private SmtpServer CreateServer()
		{
			SmtpServer server = new SmtpServer();
			// The server name may hold bind variables; the port is taken as is and is 0 when never
			// set.
			server.Name = Substitute(SmtpServer);
			server.Port = SmtpPort;
			// Account name and password are set only for this authentication method; with any
			// other method the server gets no credentials.
			if (Authentication.AuthenticationMethod == AuthenticationMethod.AutomaticWithSSLOnConnect)
			{
				server.AccountName = Authentication.UserName;
				server.Password = Authentication.Password;
			}
			return server;
		}

		private MailMessage CreateMessage(ToadWorkflowService service)
		{
			MailMessage message = new MailMessage();
			message.From = Substitute(From);
			message.To = Substitute(To);
			message.Cc = Substitute(Cc);
			message.Bcc = Substitute(Bcc);
			message.Subject = Substitute(Subject);

			// A body file takes the place of the typed body.
			string text = !string.IsNullOrEmpty(BodyFileName)
				? File.ReadAllText(ToadFile.GenerateFullPath(Substitute(BodyFileName)))
				: Body;
			// Substitution runs on whichever text was chosen, so variables inside a body file are
			// replaced as well.
			StringBuilder sb = new StringBuilder(Substitute(text));
			// With Messages, the script's messages start on a new line after the body, one message
			// per line.
			if (IncludeMessages == Emailinclude.Messages)
			{
				sb.AppendLine();
				foreach (string line in service.GetMessages())
				{
					sb.AppendLine(line);
				}
			}
			message.BodyPlainText = sb.ToString();

			string logFile = Path.Combine(AutomationLogging.LogFileDir, AutomationLogging.LogName);
			// The log file is attached only for Log and only if it exists, so a run with no log
			// yet sends without it instead of failing.
			if (IncludeMessages == Emailinclude.Log && File.Exists(logFile))
			{
				message.Attachments.Add(logFile);
			}
			foreach (FileDescription file in Attachments)
			{
				// Entries with an empty file name are skipped; the rest are substituted and made
				// into full paths before being attached.
				if (!string.IsNullOrEmpty(file.FileName))
				{
					message.Attachments.Add(ToadFile.GenerateFullPath(Substitute(file.FileName)));
				}
			}
			return message;
		}

		private string Substitute(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			List<string> unsubstituted;
			// Names that cannot be resolved come back in the out list, which is ignored here.
			return BindVariableCheck.SubstituteVars(this, value, out unsubstituted);
		}

		public override Type SnippetType()
		{
			return typeof(SendEmailActivitySnippet);
		}

		protected override string GetItemDescription()
		{
			return Subject;
		}

		[Description("Please specify the SMTP server"), DisplayName("SMTP Server"), Category("Server"), PropertyOrder(1),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string SmtpServer
		{
			get { return smtpServer; }
			set { smtpServer = value; }
		}

		[Description("Please specify the SMTP port"), DisplayName("SMTP Port"), Category("Server"), PropertyOrder(2),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public int SmtpPort
		{
			get { return smtpPort; }
			set { smtpPort = value; }
		}

		[DisplayName("Authentication"), Category("Server"), PropertyOrder(3),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public SmtpServerAuthentication Authentication
		{
			get { return authentication; }
		}

		[Description("Please specify the sender address"), DisplayName("From"), Category("Email"), PropertyOrder(4),
		Editor(typeof(GetEmailAddressEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string From
		{
			get { return from; }
			// The address and text setters turn null into an empty string, so the stored values
			// are never null.
			set { from = value ?? string.Empty; }
		}

		[Description("Please specify the recipients"), DisplayName("To"), Category("Email"), PropertyOrder(5),
		Editor(typeof(GetEmailAddressEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string To
		{
			get { return to; }
			set { to = value ?? string.Empty; }
		}

		[DisplayName("Cc"), Category("Email"), PropertyOrder(6),
		Editor(typeof(GetEmailAddressEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Cc
		{
			get { return cc; }
			set { cc = value ?? string.Empty; }
		}

		[DisplayName("Bcc"), Category("Email"), PropertyOrder(7),
		Editor(typeof(GetEmailAddressEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Bcc
		{
			get { return bcc; }
			set { bcc = value ?? string.Empty; }
		}

		[DisplayName("Subject"), Category("Email"), PropertyOrder(8),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Subject
		{
			get { return subject; }
			set { subject = value ?? string.Empty; }
		}

		[DisplayName("Body"), Category("Email"), PropertyOrder(9),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string Body
		{
			get { return body; }
			set { body = value ?? string.Empty; }
		}

		[Description("File whose text is the body of the email"), DisplayName("Body File"), Category("Email"), PropertyOrder(10),
		Editor(typeof(SelectFileEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public string BodyFileName
		{
			get { return bodyFileName; }
			set { bodyFileName = value ?? string.Empty; }
		}

		[Description("Add the script's messages to the body, or its log as an attachment"), DisplayName("Include"),
		TypeConverter(typeof(EnumDescriptionConverter)), Category("Email"), PropertyOrder(11),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Emailinclude IncludeMessages
		{
			get { return includeMessages; }
			set { includeMessages = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public List<FileDescription> Attachments
		{
			get { return attachments; }
			// A null assignment becomes a new empty list, so CreateMessage can always enumerate
			// it.
			set { attachments = value ?? new List<FileDescription>(); }
		}

		/// <summary>
		/// The attachments as the script file stores them.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public FileDescription[] AttachmentFiles
		{
			get { return attachments.ToArray(); }
			// A stored array replaces the whole list; a missing one gives an empty list.
			set { attachments = new List<FileDescription>(value ?? new FileDescription[0]); }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override List<FileDescription> Items
		{
			// Returns the same list as Attachments, so items added through either one are visible
			// to both.
			get { return attachments; }
		}
	}
}
