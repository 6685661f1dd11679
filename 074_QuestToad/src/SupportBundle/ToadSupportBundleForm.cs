/*
 * Builds a plain-text diagnostic report, shows it in a read-only memo, and then sends it to a
 * support recipient by mail or opens a web page instead. SupportBundle asks the user for a subject
 * and description, creates the form and adds it as a document. The Load handler sets the caption,
 * the zip FileName and the recipient fields, then enables timerEmail, whose first tick runs
 * BuildSupportBundle. That method gathers each section into supportText through AddText, which
 * also advances the progress counters that the IBackgroundTask members report. It then pushes the
 * text to the memo and picks a recipient from the license flags. Sending calls
 * CompressSupportBundle, which zips the report with files from the data directory, and then goes
 * through MAPI, falling back to a mailto launch.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.Gui.Confirmations;
using System.Drawing.Printing;
using Quest.Toad.Printing;
using System.Reflection;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using System.IO;
using DevExpress.XtraEditors.Repository;
using System.Text;
using System.Collections;
using System.Management;
using Quest.Toad.Map;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using System.Threading;
using System.Data;
using Ionic.Zlib;
using Ionic.Zip;
using Quest.Toad.EMail;
using System.Collections.Generic;
using Quest.Toad.Gui;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

namespace Quest.Toad.SupportBundle
{
	/// <summary>
	/// Summary description for ToadSupportBundleForm.
	/// </summary>
	public sealed class ToadSupportBundleForm : DocumentForm, IBackgroundTask
	{
		/// <summary>
		/// Module tag passed to the DebugLogging calls in this form, so its log entries can be
		/// grouped.
		/// </summary>
		private const string LOGMODULE = "SUPPORTBUNDLE";
		/// <summary>
		/// Row of asterisks written above and below each section heading, so sections stand out in
		/// the plain-text report.
		/// </summary>
		private const string barSeperator = "**********************************************************************";
		/// <summary>
		/// Parameterless signature used to marshal the static EMail* entry points through
		/// Global.Invoke when BuildSupportBundle finishes off the UI thread.
		/// </summary>
		private delegate void EmailDelegate();
		/// <summary>
		/// Internal browser URI that EMailQuestWebSupport opens instead of sending mail.
		/// </summary>
		private const string supportLink = "toad://supportbundle/";
		/// <summary>
		/// Notice block that ApplicationInfo writes between two separator rows at the top of the
		/// application section.
		/// </summary>
		private const string productSupportText =
				"NOTE:  We are eliminating automatic support case creation by email.  Before sending your Support Bundle, ensure your subject line includes an opened CaseID:### or a Service Request ID:###.  Without the CaseID or Service Request ID your Support Bundle request will be declined.\r\n\r\n" +
				"The quickest way to open a new service request is through our online Support Portal https://support.vendor.example/CaseManagement/CaseManagement.aspx.\r\n\r\n" +
				"You can also contact Support for assistance to create a new case, please visit https://support.vendor.example/ContactSupport.aspx.  Post case creation you will continue to have all communication options available including email, phone, or through the Support Portal to manage the lifecycle of your case. \r\n\r\n";

		/// <summary>
		/// Lets SetCursor re-invoke itself on the UI thread.
		/// </summary>
		private delegate void SetCursorCallback(Cursor cursor);
		/// <summary>
		/// Lets SetText re-invoke itself on the UI thread.
		/// </summary>
		private delegate void SetTextCallback(string text);

		/// <summary>
		/// Set by the three-argument constructor; when null, BuildSupportBundle skips the exception
		/// section.
		/// </summary>
		System.Exception exception;
		/// <summary>
		/// Holds the constructor's subject, but EMailSupport overwrites it with a placeholder
		/// before each mail is sent.
		/// </summary>
		string subject;
		/// <summary>
		/// Written first in the report, followed by a blank line, when it is not null or empty.
		/// </summary>
		string description;
		/// <summary>
		/// Created lazily by SendMail, kept for the form's lifetime and logged off in Dispose.
		/// </summary>
		Mapi mapi;
		/// <summary>
		/// Created at the start of BuildSupportBundle with this form as its task, then disposed and
		/// set to null in that method's finally block.
		/// </summary>
		BackgroundProcess process;
		/// <summary>
		/// Counts AddText calls; read through FinishedSteps.
		/// </summary>
		int progressStep;
		/// <summary>
		/// Expected total of AddText calls: 208, plus one when an exception is present.
		/// </summary>
		int progressSteps;
		 /// <summary>
		 /// The recipient fields are filled in the Load handler; EMailSupport mails to values that
		 /// contain an at sign and treats other values as web page addresses.
		 /// </summary>
		 string questSupportEMail;
		 string cloudSupportEmail;
		/// <summary>
		/// Rebuilt from scratch on each build, so a refresh does not append to the previous report.
		/// </summary>
		StringBuilder supportText;
		string toadListEMail;
		 string yahooSupportEMail;
		private System.ComponentModel.IContainer components;
		private PopupMenu popupMenu;
		private DevExpress.XtraBars.BarManager barManager;
		private Panel pnlClient;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraEditors.MemoEdit memedtSupportBundle;
		private SaveFileDialog saveFileDialog;
		private BackgroundWorker backgroundWorker;
		/// <summary>
		/// Enabled at the end of Load; because ticks arrive through the message loop, the build
		/// starts only after the Load handler has returned.
		/// </summary>
		private System.Windows.Forms.Timer timerEmail;

		public ToadSupportBundleForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			SupportsFiles = true;

			Load += ToadSupportBundleForm_Load;
		}


		/// <summary>
		/// Chaining to this() runs designer setup and the Load hookup before the fields are stored.
		/// </summary>
		public ToadSupportBundleForm(System.Exception exception, string subject, string description)
			: this()
		{
			this.subject = subject;
			this.description = description;
			this.exception = exception;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (mapi!=null)
				{
					mapi.Logoff();
				}
				mapi = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ToadSupportBundleForm ) );
			this.pnlClient = new System.Windows.Forms.Panel();
			this.memedtSupportBundle = new DevExpress.XtraEditors.MemoEdit();
			this.barManager = new DevExpress.XtraBars.BarManager();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.popupMenu = new DevExpress.XtraBars.PopupMenu();
			this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.timerEmail = new System.Windows.Forms.Timer( this.components );
			this.pnlClient.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.memedtSupportBundle.Properties ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.barManager ) ).BeginInit();
			( (System.ComponentModel.ISupportInitialize)( this.popupMenu ) ).BeginInit();
			this.SuspendLayout();
			// 
			// pnlClient
			// 
			this.pnlClient.Controls.Add( this.memedtSupportBundle );
			resources.ApplyResources( this.pnlClient, "pnlClient" );
			this.helpTopicProvider.SetHelpFile( this.pnlClient, "" );
			this.helpTopicProvider.SetHelpTopic( this.pnlClient, "" );
			this.pnlClient.Name = "pnlClient";
			// 
			// memedtSupportBundle
			// 
			resources.ApplyResources( this.memedtSupportBundle, "memedtSupportBundle" );
			this.helpTopicProvider.SetHelpFile( this.memedtSupportBundle, "" );
			this.helpTopicProvider.SetHelpTopic( this.memedtSupportBundle, "" );
			this.memedtSupportBundle.Name = "memedtSupportBundle";
			this.memedtSupportBundle.Properties.Appearance.Font = new System.Drawing.Font( "Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
			this.memedtSupportBundle.Properties.Appearance.Options.UseFont = true;
			this.memedtSupportBundle.Properties.ReadOnly = true;
			// 
			// barManager
			// 
			this.barManager.DockControls.Add( this.barDockControlTop );
			this.barManager.DockControls.Add( this.barDockControlBottom );
			this.barManager.DockControls.Add( this.barDockControlLeft );
			this.barManager.DockControls.Add( this.barDockControlRight );
			this.barManager.Form = this;
			this.barManager.MaxItemId = 0;
			// 
			// barDockControlTop
			// 
			this.helpTopicProvider.SetHelpFile( this.barDockControlTop, "" );
			this.helpTopicProvider.SetHelpTopic( this.barDockControlTop, "" );
			// 
			// barDockControlBottom
			// 
			this.helpTopicProvider.SetHelpFile( this.barDockControlBottom, "" );
			this.helpTopicProvider.SetHelpTopic( this.barDockControlBottom, "" );
			// 
			// barDockControlLeft
			// 
			this.helpTopicProvider.SetHelpFile( this.barDockControlLeft, "" );
			this.helpTopicProvider.SetHelpTopic( this.barDockControlLeft, "" );
			// 
			// barDockControlRight
			// 
			this.helpTopicProvider.SetHelpFile( this.barDockControlRight, "" );
			this.helpTopicProvider.SetHelpTopic( this.barDockControlRight, "" );
			// 
			// popupMenu
			// 
			this.popupMenu.Manager = this.barManager;
			this.popupMenu.Name = "popupMenu";
			// 
			// saveFileDialog
			// 
			resources.ApplyResources( this.saveFileDialog, "saveFileDialog" );
			// 
			// backgroundWorker
			// 
			this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler( this.backgroundWorker_DoWork );
			this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler( this.backgroundWorker_RunWorkerCompleted );
			// 
			// timerEmail
			// 
			this.timerEmail.Tick += new System.EventHandler( this.timerEmail_Tick );
			// 
			// ToadSupportBundleForm
			// 
			this.Controls.Add( this.pnlClient );
			this.Controls.Add( this.barDockControlLeft );
			this.Controls.Add( this.barDockControlRight );
			this.Controls.Add( this.barDockControlBottom );
			this.Controls.Add( this.barDockControlTop );
			this.helpTopicProvider.SetHelpFile( this, "" );
			this.helpTopicProvider.SetHelpTopic( this, "Troubleshooting\\Creating_support_bundles.htm" );
			this.Name = "ToadSupportBundleForm";
			resources.ApplyResources( this, "$this" );
			this.Load += new System.EventHandler( this.ToadSupportBundleForm_Load );
			this.pnlClient.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize)( this.memedtSupportBundle.Properties ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.barManager ) ).EndInit();
			( (System.ComponentModel.ISupportInitialize)( this.popupMenu ) ).EndInit();
			this.ResumeLayout( false );

		}
		#endregion

		/// <summary>
		/// Null when the active document is not a support bundle form, in which case the static
		/// EMail* methods do nothing.
		/// </summary>
		static ToadSupportBundleForm CurrentSupportBundleForm
		{
			get { return Global.MainForm.ActiveDocument as ToadSupportBundleForm; }
		}


		public static void OpenProductSupportPage()
		{
			BrowserForm.Open("toad://supportbundle");
		}


		/// <summary>
		/// Returns null without creating a form when the extra-info dialog reports cancel; each
		/// form created here gets the same fixed Guid.
		/// </summary>
		public static DocumentForm SupportBundle(System.Exception exception)
		{
			string subject;
			string description;

			if (ExtraSupportInfoForm.GetExtraSupportInfo(out subject, out description))
			{
				ToadSupportBundleForm doc = new ToadSupportBundleForm(exception, subject, description);
				doc.Guid = new Guid("1CA4DD1C-4F75-494a-84B0-56F3ED217E43");
				Global.MainForm.AddDocument(doc);
				return doc;
			}
			return null;
		}

		public override void UpdateStatus()
		{
			// Copy is enabled only while some memo text is selected.
			CanCopy = memedtSupportBundle.SelectionLength>0;
		}

		public override void DoCopy()
		{
			memedtSupportBundle.Copy();
		}

		/// <summary>
		/// A ".txt" extension, in any case, writes the memo text as a plain file and replaces any
		/// existing file; any other extension, ".zip" included, goes through CompressSupportBundle.
		/// For example, "bundle.TXT" gives a text file. Cancelling the dialog leaves IsModified
		/// unchanged.
		/// </summary>
		public override void DoFileSave(string file)
		{
			saveFileDialog.Filter = "Support Bundle (*.zip;*.txt)|*.zip;*.txt";
			saveFileDialog.FileName = file;
			if (saveFileDialog.ShowDialog()!=DialogResult.Cancel)
			{
				if (string.Compare(Path.GetExtension(saveFileDialog.FileName).ToUpper(), ".TXT", true) == 0)
				{
					if (File.Exists(saveFileDialog.FileName))
					{
						File.Delete(saveFileDialog.FileName);
					}

					StreamWriter tw = File.CreateText(saveFileDialog.FileName);
					tw.WriteLine(memedtSupportBundle.Text);
					tw.Close();
				}
				else
				{
					CompressSupportBundle(saveFileDialog.FileName);
				}
				IsModified = false;
			}
		}

		/// <summary>
		/// Save As shares the same dialog path as Save.
		/// </summary>
		public override void DoFileSaveAs(string file)
		{
			DoFileSave(file);
		}

		public override void DoSelectAll()
		{
			memedtSupportBundle.SelectAll();
		}

		/// <summary>
		/// Rebuilding also re-runs the recipient choice and send step at the end of
		/// BuildSupportBundle, not just the text.
		/// </summary>
		public override void DoRefresh()
		{
			BuildSupportBundle();
		}


        public override System.Drawing.Printing.PrintDocument GetPrintDocument()
        {
            // Prints the memo's current text, not a freshly gathered report.
            return PrintServices.GetPrintDocument(memedtSupportBundle.Text);
        }


		/// <summary>
		/// Each static EMail* entry point below resolves the active support bundle form and passes
		/// its own enum value to EMailSupport.
		/// </summary>
		public static void EMailToadYahooGroups()
		{
			ToadSupportBundleForm doc = CurrentSupportBundleForm;
			if (doc != null)
			{
				doc.EMailSupport(EMail.YahooGroup);
			}
		}

		public static void EMailCloudSupport()
		{
			ToadSupportBundleForm doc = CurrentSupportBundleForm;
			if (doc != null)
			{
				doc.EMailSupport(EMail.CloudSupport);
			}
		}

		public static void EMailToadMailingList()
		{
			ToadSupportBundleForm doc = CurrentSupportBundleForm;
			if (doc != null)
			{
				doc.EMailSupport(EMail.ToadMailList);
			}
		}

		/// <summary>
		/// The menu item is enabled only when a MAPI client is installed.
		/// </summary>
		public static void EMailToadMailingListUpdate(BarItem item)
		{
			item.Enabled = Mapi.IsMapiInstalled();
		}

		public static void EMailQuestSupport()
		{
			ToadSupportBundleForm doc = CurrentSupportBundleForm;
			if (doc != null)
			{
				doc.EMailSupport(EMail.QuestSupport);
			}
		}

		public static void EMailQuestSupportUpdate(BarItem item)
		{
			item.Enabled = Mapi.IsMapiInstalled();
		}


		/// <summary>
		/// Opens the web support page directly, with no mail or zip step.
		/// </summary>
		public static void EMailQuestWebSupport()
		{
			BrowserForm.Open(supportLink);
		}


		/// <summary>
		/// Maps the enum value to a recipient field set in Load; unknown values map to empty, and
		/// an empty recipient sends nothing. An address containing "@" is zipped and mailed; any
		/// other value is offered as a web page after a yes/no confirmation.
		/// </summary>
		internal void EMailSupport(EMail whoToEMail)
		{

			string to;
			switch(whoToEMail)
			{
				case EMail.QuestSupport:
					to = questSupportEMail;
					break;

				case EMail.ToadMailList:
					to = toadListEMail;
					break;

				case EMail.YahooGroup:
					to = yahooSupportEMail;
					break;
				
				case EMail.CloudSupport:
					to = cloudSupportEmail;
					break;
				
				default:
					to = string.Empty;
					break;
			}

			if (to.Length > 0)
			{
				if (to.Contains("@"))
				{
					// Replaces the stored subject with a placeholder that asks the user to add a
					// case or request ID before sending.
					subject = "<< Edit Subject - Requires your ICaseID:###I or IService Request:###I >>";
					SendEMail(to, subject, memedtSupportBundle.Text);
				}
				else
				{
					if (ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(ToadSupportBundleForm), "We are currently in the middle of upgrading our community infrastructure and it is unfortunately impossible to send a support bundle as an email.\r\n\r\nWould you like us to open the web page where you can post the support bundle?")) == DialogResult.Yes)
					{
						BrowserForm.Open(to);
					}
				}
			}
		}


		/// <summary>
		/// Compresses to FileName first, because SendMail attaches that same path; Busy and the
		/// hidden tooltips cover both steps.
		/// </summary>
		void SendEMail(string to, string subject, string body)
		{
			using (new Busy())
			{
				Global.MainForm.HideToolTips();
				DebugLogging.Debug(LOGMODULE, "Send EMail just before compressing Support Bundle");
				CompressSupportBundle(FileName);
				DebugLogging.Debug(LOGMODULE, "Send Email to {0}", to);
				SendMail(Global.MainForm, null, to, FileName, subject, body);
				DebugLogging.Debug(LOGMODULE, "Email Sent");
			}
		}



		/// <summary>
		/// One progress step per call, whatever the text length, so a multi-line block such as a
		/// stack trace counts as one step.
		/// </summary>
		void AddText(string text)
		{
			DebugLogging.Debug(LOGMODULE, "Added text: {0}", Global.SimplifyWhitespace(text));
			supportText.AppendLine(text);
			progressStep++;
		}

		/// <summary>
		/// Uses a blocking Invoke when called from another thread, so the memo is updated before
		/// the caller continues.
		/// </summary>
		void SetText(string text)
		{
			if (memedtSupportBundle.InvokeRequired)
			{
				SetTextCallback d = new SetTextCallback(SetText);
				Invoke(d, new object[] { text });
			}
			else
			{
				memedtSupportBundle.Text = text;
			}
		}

		/// <summary>
		/// Tests Global.InvokeRequired rather than the form's own, because the cursor being set
		/// belongs to the main form.
		/// </summary>
		void SetCursor(Cursor cursor)
		{
			if (Global.InvokeRequired)
			{
				SetCursorCallback d = new SetCursorCallback(SetCursor);
				Invoke(d, new object[] { cursor });
			}
			else
			{
				Global.MainForm.Cursor = cursor;
			}
		}

		/// <summary>
		/// Sections are appended in a fixed order: description, exception, application, system,
		/// hub, database, assemblies, licensing, then facility text. Most sections catch their own
		/// errors. If ExceptionInfo, LicenseInfo or a facility throws, SetText is skipped and the
		/// memo keeps the "please wait" text, but the finally block still restores the UI and runs
		/// the send step.
		/// </summary>
		void BuildSupportBundle()
		{
			DebugLogging.Debug(LOGMODULE, "Start of support bundle");
			SetText(Global.GetString(typeof(ToadSupportBundleForm), "Generating support bundle, please wait."));
			// Estimated total; FinishedSteps clamps when more AddText calls happen than this.
			progressSteps = 208;
			progressStep = 0;
			if (process == null)
			{
				process = new BackgroundProcess(this);
			}
			SetCursor(Cursors.WaitCursor);
			try
			{
				supportText = new StringBuilder();

				if (!string.IsNullOrEmpty(description))
				{
					supportText.Append(description);
					supportText.Append("\r\n\r\n");
				}

				if (exception != null)
				{
					// One more expected step for the exception section.
					progressSteps++;
					DebugLogging.Debug(LOGMODULE, "Get Exception info");
					ExceptionInfo();
					DebugLogging.Debug(LOGMODULE, "Exception info successfully retrieved");
				}

				DebugLogging.Debug(LOGMODULE, "Get Application info");
				ApplicationInfo();
				DebugLogging.Debug(LOGMODULE, "Application info successfully retrieved");
				DebugLogging.Debug(LOGMODULE, "Get System info");
				SystemInfo();
				DebugLogging.Debug(LOGMODULE, "System info successfully retrieved");
				DebugLogging.Debug(LOGMODULE, "Get Hub info");
				HubInfo();
				DebugLogging.Debug(LOGMODULE, "Hub info successfully retrieved");
				DebugLogging.Debug(LOGMODULE, "Get Database info");
				DatabaseInfo();
				DebugLogging.Debug(LOGMODULE, "Database info successfully retrieved");
				DebugLogging.Debug(LOGMODULE, "Get Loaded Assemblies info");
				AssemblyInfo();
                DebugLogging.Debug(LOGMODULE, "Loaded Assemblies info successfully retrieved");
				LicenseInfo();
                // Each facility registered under this path adds one text block;
                // CompressSupportBundle reads the same path to collect extra files.
                foreach (Quest.Toad.Util.Facility facility in FacilityFactory.GetFacilities("Module/SupportBundle"))
				{
                    supportText.AppendLine(((ISupportBundle)facility.Instance).AdditionalText());
				}

				SetText(supportText.ToString());
			}
			finally
			{
				// Runs even after a failure: clears status, restores the cursor, then logs the
				// license flags and picks a recipient.
				process.Dispose();
				process = null;
				Global.ShowStatusMessage("");
				SetCursor(Cursors.Default);

                DebugLogging.Debug(LOGMODULE, "Getting ready to send email");
			    DebugLogging.Debug(LOGMODULE, "Mapi installed: {0}", Mapi.IsMapiInstalled());

				bool IsValidFreeware = MapValidation.IsValidFreeware(Connection) || MapValidation.IsSybaseFreeware();
                bool IsNoExpireFreeware = MapValidation.isNoExpireFreeware();
                bool IsTrialNoExpireFreeware = MapValidation.isTrialInNoExpireFreeware();
                bool IsBeta = Global.IsBeta;
                string AppIdentityStr = MapValidation.ApplicationIdentityStr;
                var ApplicationPlatformType = MapValidation.ApplicationPlatformType;

                DebugLogging.Debug(LOGMODULE, "IsValidFreeware: {0}", IsValidFreeware);
                DebugLogging.Debug(LOGMODULE, "IsNoExpireFreeware: {0}", IsNoExpireFreeware);
                DebugLogging.Debug(LOGMODULE, "isTrialInNoExpireFreeware: {0}", IsTrialNoExpireFreeware);
                DebugLogging.Debug(LOGMODULE, "IsBeta: {0}", IsBeta);
                DebugLogging.Debug(LOGMODULE, "Identity String: {0}", AppIdentityStr);
                DebugLogging.Debug(LOGMODULE, "Platform Type: {0}", ApplicationPlatformType);

                // Logs the same condition that the else-if branch below tests.
                DebugLogging.Debug(LOGMODULE, "No Support: {0}",
		            ApplicationPlatformType == ApplicationPlatformType.MySQL || IsValidFreeware || ((IsNoExpireFreeware && !IsTrialNoExpireFreeware) || IsBeta));

				// The cloud platform check comes first and wins even for freeware. Next, a
				// matching platform, freeware, beta, or no-expire freeware that is not a trial
				// goes to the community recipient; everything else goes to vendor support. For
				// example, no-expire freeware that is also in trial, not beta, on another platform
				// reaches the last branch.
				if (ApplicationPlatformType == ApplicationPlatformType.ToadForCloud)
				{
					DebugLogging.Debug(LOGMODULE, "Application is Toad for Cloud Databases");
					// The EMail* methods read the memo and show dialogs, so they are marshalled to
					// the UI thread when the build runs elsewhere.
					if (Global.InvokeRequired)
					{
						Global.Invoke(new EmailDelegate(EMailCloudSupport));
					}
					else
					{
						EMailCloudSupport();
					}
				}
				else if (ApplicationPlatformType == ApplicationPlatformType.MySQL || IsValidFreeware || ((IsNoExpireFreeware && !IsTrialNoExpireFreeware) || IsBeta))
				{
					DebugLogging.Debug(LOGMODULE, "Application is Freeware");
                    if (Global.InvokeRequired)
                    {
						Global.Invoke(new EmailDelegate(EMailToadYahooGroups));
                    }
                    else
                    {
                        EMailToadYahooGroups();
                    }
				}
				else
				{
					DebugLogging.Debug(LOGMODULE, "Application is not Freeware");
					if (Global.InvokeRequired)
					{
						Global.Invoke(new EmailDelegate(EMailQuestSupport));
					}
					else
					{
						EMailQuestSupport();
					}
				}
			}
		}

		/// <summary>
		/// Writes the outer exception, then walks InnerException to the innermost one, each with
		/// its type, message and stack trace.
		/// </summary>
		void ExceptionInfo()
		{
			Global.ShowStatusMessage("Exception Information");
			AddText(barSeperator);
			AddText("Exception Information");
			AddText(barSeperator);
			AddText("Exception: " + exception.GetType());
			AddText("Message  : " + exception.Message);
			AddText("Stack Trace:");
			AddText(exception.StackTrace);

			System.Exception innerException = exception.InnerException;
			while (innerException != null)
			{
				AddText("Inner Exception: " + innerException.GetType());
				AddText("Message        : " + innerException.Message);
				AddText("Stack Trace:");
				AddText(innerException.StackTrace);
				innerException = innerException.InnerException;
			}
			AddText("");
		}

		/// <summary>
		/// Writes the notice, the title with identity, an optional client-info line and the local
		/// time; a failure is logged and the next section still runs.
		/// </summary>
		void ApplicationInfo()
		{
			try
			{
				Global.ShowStatusMessage("Application Information");
				AddText(barSeperator);
				AddText(productSupportText);
				AddText(barSeperator);

                AddText(string.Format("Support Bundle: {0} {1}", MapValidation.GenerateAppTitleFromInstalledPlugins(true), MapValidation.ApplicationIdentityStr));
			    string dbClientInfo = MapValidation.GetDB264BitClientInfo();
			    if (!string.IsNullOrEmpty(dbClientInfo))
			    {
                    AddText(dbClientInfo);
			    }
				AddText(DateTime.Now.ToString());
				AddText(barSeperator);
				AddText("");
			}
			catch (Exception e)
			{
                NotificationManager.PreProcessException(e);
                DebugLogging.Error(LOGMODULE, "An Error occured while getting application info (See exception trace for information)");
			}
		}

		/// <summary>
		/// Lists loaded assemblies sorted by full name through AssemblyCompare, then adds the file
		/// version of qp5.dll from the application directory when that file exists.
		/// </summary>
		void AssemblyInfo()
		{
			try
			{
				Global.ShowStatusMessage("Loaded Assemblies");
				AddText(barSeperator);
				AddText(string.Format("Loaded Assemblies"));
				AddText(barSeperator);
				Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
				foreach (Assembly assembly in new Util.Iterators.IterSort(assemblies, new AssemblyCompare()))
				{
					AddText(string.Format("  {0} {1}", assembly.FullName, assembly.Location));
				}
			    var qp5Path = Global.ApplicationDirectory + "\\qp5.dll";
			    if (File.Exists(qp5Path))
			    {
			        var info = System.Diagnostics.FileVersionInfo.GetVersionInfo(qp5Path);
			        AddText(string.Format("  QP5, Version={0}.{1}.{2}.{3}, {4}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart, info.FilePrivatePart, qp5Path));
			    }
			}
			catch (Exception e)
			{
                NotificationManager.PreProcessException(e);
                DebugLogging.Error(LOGMODULE, "An Error occured while getting application info (See exception trace for information)");
			}
		}

		/// <summary>
		/// Runs several WMI queries in sequence under a single try, so a failure in one sub-section
		/// skips the rest, while lines already appended stay in the report.
		/// </summary>
		void SystemInfo()
		{
			try
			{
				AddText(barSeperator);
				AddText("System Information");
				AddText(barSeperator);
				AddText("Operating System");
				Global.ShowStatusMessage("Operating System");

				ManagementObjectSearcher mosSearcher = new ManagementObjectSearcher("SELECT * From Win32_OperatingSystem");
				ManagementObjectCollection queryCollection = mosSearcher.Get();
				foreach (ManagementObject managementObject in queryCollection)
				{
					// Each operating system row is followed by the machine-level processor
					// architecture read from the registry.
					AddText("  " + managementObject["Caption"] + " " + managementObject["Version"] + " " + GetProcessorArchitecture());
					AddText("  Manufacturer: " + managementObject["Manufacturer"]);
					AddText("  Computer Name: " + managementObject["csname"]);
					AddText("  Windows Directory: " + managementObject["WindowsDirectory"]);
				}
				AddText("");

				AddText("Computer System");
				Global.ShowStatusMessage("Computer System");

				mosSearcher = new ManagementObjectSearcher("SELECT * From Win32_ComputerSystem");
				queryCollection = mosSearcher.Get();
				foreach (ManagementObject managementObject in queryCollection)
				{
					AddText("  Computer Manufacturer Name: " + managementObject["Manufacturer"]);
					AddText("  Computer Model: " + managementObject["model"]);
					AddText("  System Type: " + managementObject["SystemType"]);
					// The byte count is divided by 1024 inside formatSize; for example, 8589934592
					// bytes gives "8,388,608 KB".
					AddText("  Total Physical Memory: " + formatSize(long.Parse(managementObject["totalphysicalmemory"].ToString()), false));
					AddText("  Domain: " + managementObject["Domain"]);
					AddText("  User Name: " + managementObject["UserName"]);
				}
				AddText("");

				AddText("System Processor");
				Global.ShowStatusMessage("System Processor");

				mosSearcher = new ManagementObjectSearcher("SELECT * From Win32_processor");
				queryCollection = mosSearcher.Get();
				foreach (ManagementObject managementObject in queryCollection)
				{
					AddText("  Manufacturer: " + managementObject["Manufacturer"]);
					AddText("  Computer Processor: " + managementObject["Caption"]);
					// The clock speed is in MHz; for example, 2400 is shown as 2.4 GHz.
					AddText("  CPU Speed: " + formatSpeed(long.Parse(managementObject["MaxClockSpeed"].ToString())));
					AddText("  L2 Cache Size: " + formatSize(long.Parse(managementObject["L2CacheSize"].ToString()), false));
				}
				AddText("");

				AddText("System Bios");
				Global.ShowStatusMessage("System Bios");

				mosSearcher = new ManagementObjectSearcher("SELECT * From Win32_bios");
				queryCollection = mosSearcher.Get();
				foreach (ManagementObject managementObject in queryCollection)
				{
					AddText("  BIOS: " + managementObject["Caption"]);
					AddText("  BIOS Version: " + managementObject["version"]);
				}
				AddText("");


				AddText("System Time Zone");
				Global.ShowStatusMessage("System Time Zone");
				mosSearcher = new ManagementObjectSearcher("SELECT * From Win32_timezone");
				queryCollection = mosSearcher.Get();
				foreach (ManagementObject managementObject in queryCollection)
				{
					AddText("  Time Zone: " + managementObject["Caption"]);
				}
				AddText("");

				// Logical Memory Configuration isn't supported on Windows Server 2008, this data appears in "Performance Information" instead
				if ( Environment.OSVersion.Version.Major < 6 )
				{
					AddText("Logical Memory Configuration");
					Global.ShowStatusMessage("Logical Memory Configuration");
					mosSearcher = new ManagementObjectSearcher("SELECT * From Win32_LogicalMemoryConfiguration");
					queryCollection = mosSearcher.Get();
					foreach (ManagementObject managementObject in queryCollection)
					{
						// With formatOnly true the value is not divided, only grouped; for
						// example, 1048576 gives "1,048,576 KB".
						AddText("  Total Page File Space: " + formatSize(long.Parse(managementObject["TotalPageFileSpace"].ToString()), true));
						AddText("  Total Virtual Memory: " + formatSize(long.Parse(managementObject["TotalVirtualMemory"].ToString()), true));
						AddText("  Total Physical Memory: " + formatSize(long.Parse(managementObject["TotalPhysicalMemory"].ToString()), true));
					}
					AddText("");
				}

				AddText("Video Controller");
				Global.ShowStatusMessage("Video Controller");

				mosSearcher = new ManagementObjectSearcher("SELECT * From Win32_VideoController");
				queryCollection = mosSearcher.Get();
				foreach (ManagementObject managementObject in queryCollection)
				{
					AddText("  Name: " + managementObject["Name"]);
					AddText("  Processor: " + managementObject["VideoProcessor"]);
					AddText("  Mode: " + managementObject["VideoModeDescription"]);
					// A null value concatenates as an empty string, leaving just the label.
					if (managementObject["AdapterRAM"] == null)
					{
						AddText("  Video Ram: " + managementObject["AdapterRAM"]);
					}
					else
					{
						AddText("  Video Ram: " + formatSize(long.Parse(managementObject["AdapterRAM"].ToString()), false));
					}
					AddText("  PNP Device ID: " + managementObject["PNPDeviceID"]);
					AddText("  Status: " + managementObject["Status"]);
				}
				AddText("");

				AddText("Environment Variables");
				Global.ShowStatusMessage("Environment Variables");

				// Lists every variable of this process; Hashtable enumeration order is
				// unspecified.
				IDictionary environmentVariables = Environment.GetEnvironmentVariables();
				foreach (DictionaryEntry entry in environmentVariables)
				{
					AddText(string.Format("  {0} = {1}", entry.Key, entry.Value));
				}
				AddText("");

			}
			catch (Exception e)
			{
                NotificationManager.PreProcessException(e);
                DebugLogging.Error(LOGMODULE, "An Error occured while getting system info (See exception trace for information)");
			}
		}

		/// <summary>
		/// Reads PROCESSOR_ARCHITECTURE from the machine environment key in the registry rather
		/// than from the process environment.
		/// </summary>
		internal static string GetProcessorArchitecture()
		{
			// Get Environment Variable Using the Registry
			Microsoft.Win32.RegistryKey theKey = Microsoft.Win32.Registry.LocalMachine;

			theKey = theKey.OpenSubKey(@"System\CurrentControlSet\Control\Session Manager\Environment", false);
			string ret = theKey.GetValue("PROCESSOR_ARCHITECTURE").ToString();
			return ret;
		}

		/// <summary>
		/// Applies only to the "DB2" connection type: writes the server type, client version,
		/// client types and a dump of the vendor registry key.
		/// </summary>
		void DB2Info(IConnection conn)
		{
			if (conn.Type == "DB2")
			{
				AddText("  Server Type:  " + conn.DbType);

				AddText("  DB2 Client: " + conn.ClientVersion);
				AddText("  DB2 Client Type: " + GetDb2ClientType());
				AddText("  IBM DB2 Registry Info: ");
				AddText(Quest.Toad.SupportBundle.SupportBundle.GetRegistryInfo(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IBM")));
				Global.ShowStatusMessage("DB2 Client");
			}
		}

		/// <summary>
		/// Each of these type-specific helpers appends the connection's own SupportBundleInfo;
		/// because each tests a different Type string, at most one of the helpers matches a given
		/// connection.
		/// </summary>
		void OracleInfo(Quest.Toad.Db.Connection conn)
		{
			if (conn.Type == "Oracle")
			{
				AddText(conn.SupportBundleInfo);
			}
		}

		void SqlServerInfo(Quest.Toad.Db.Connection conn)
		{
			if (conn.Type == "SqlServer")
			{
				AddText(conn.SupportBundleInfo);
			}
		}

		void OdbcInfo(Quest.Toad.Db.Connection conn)
		{
			if (conn.Type == "Odbc")
			{
				AddText(conn.SupportBundleInfo);
			}
		}

		/// <summary>
		/// Builds "Version.Release.Modification", then two spaces and the service level. The int
		/// parsing drops leading zeros, so "07" becomes 7. A missing key yields an empty string.
		/// </summary>
		static string GetDb2ClientVersion()
		{
			string ret = "";
			Microsoft.Win32.RegistryKey info = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IBM\DB2\CurrentVersion");
			if (info != null)
			{
				ret = int.Parse(info.GetValue("Version").ToString()) + "." +
					  int.Parse(info.GetValue("Release").ToString()) + "." +
					  int.Parse(info.GetValue("Modification").ToString()) + "  " +
					  info.GetValue("Service Level");
			}
			return ret;
		}

		/// <summary>
		/// Joins subkey names that start with "DB2 " (with a space), each followed by two spaces;
		/// returns empty when the key is missing.
		/// </summary>
		static string GetDb2ClientType()
		{
			Microsoft.Win32.RegistryKey ibm = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\IBM\DB2");
			if (ibm != null)
			{
				StringBuilder clientTypes = new StringBuilder();

				foreach (string name in ibm.GetSubKeyNames())
				{
					string prefex = name.Substring(0, 4);
					if (string.Compare(prefex, "DB2 ") == 0)
					{
						clientTypes.Append(name);
						clientTypes.Append("  ");
					}
				}
				return clientTypes.ToString();
			}
			return "";
		}


		/// <summary>
		/// For the one connection type it checks, lists each VARIABLE object as four spaces and its
		/// name, then " = value" for each extra column; for example, one extra column "ON" gives "
		/// name = ON".
		/// </summary>
		void MySqlVariables(IConnection conn)
		{
			if (conn.Type == "MySQL")
			{
				AddText("  Database Variables:");
				Global.ShowStatusMessage("Database Variables");
				foreach (SqlTrl trl in TrlScheme.ListTypes(false, conn, "VARIABLE", null))
				{
					StringBuilder buffer = new StringBuilder("    ");
					buffer.Append(trl.Name);
					ITrlExtraColumns extraColumns = trl as ITrlExtraColumns;
					if (extraColumns != null)
					{
						foreach (TrlExtraColumnValue colVal in extraColumns.ExtraColumns)
						{
							buffer.Append(" = ");
							buffer.Append(colVal.Value);
						}
					}
					AddText(buffer.ToString());
				}
			}
		}

		/// <summary>
		/// The three license flags are tested independently, so several lines can appear. This
		/// section has no try block, so its errors reach BuildSupportBundle.
		/// </summary>
		void LicenseInfo()
		{
			AddText(barSeperator);
			AddText("Licensing");
			AddText(barSeperator);

			if (MapValidation.IsValidFreeware(Connection) || MapValidation.IsSybaseFreeware())
			{
				AddText("Freeware\n");
			}

			if (MapValidation.isNoExpireFreeware())
			{
				AddText("No Expiration Freeware\n");
			}
			if (MapValidation.isTrialInNoExpireFreeware())
			{
				AddText("Quest support available\n");
			}

			foreach (string s in MapValidation.ListLicensedUtilities())
			{
				AddText(s);
			}
		}


		/// <summary>
		/// Runs only when a "conf" directory exists under the internal database data directory. It
		/// tries the bundled database, ignoring connection failures, then writes the decoded base64
		/// support data to DataHubSupportBundle.zip in the data directory, replacing any earlier
		/// copy. No report text is added; the zip is picked up later by CompressSupportBundle's
		/// data-directory scan.
		/// </summary>
		private void HubInfo()
		{
			try
			{
				// Is hub installed?
                string dataDirectory = Path.Combine(ProductIdentity.Instance.InternalDatabaseDataDirectory, "conf");
				if ( Directory.Exists(dataDirectory) )
				{
					// Hub is installed, is it running?
					Provider provider = Provider.Instance("Local Storage");
					if (provider != null)
					{
						try
						{
							provider.ConnectToBundledDatabase(true);
						}
						catch
						{
							// Ignore failures - we might have a client hub
						}
					}
					IConnection conn = Quest.Toad.LocalStorage.LocalStorage.Provider.Connection;
					IDbConnection dbConn = conn.Db();

					try
					{
						// Locking the connection object keeps other code that locks the same
						// object from issuing commands on it concurrently.
						lock (dbConn)
						{
							IDbCommand cmd = dbConn.CreateCommand();
							try
							{
								cmd.CommandText = "select support_data from hub_information_schema.hub_get_support_data";

								string archiveDataAsBase64String = (string) cmd.ExecuteScalar();
                                string outputFileName = "DataHubSupportBundle.zip";
                                string outputFilePath = Path.Combine(Global.ApplicationDataDirectory, outputFileName);
                                if (File.Exists(outputFilePath))
                                {
                                    File.Delete(outputFilePath);
                                }
                                byte[] dataAsByteArray = Convert.FromBase64String(archiveDataAsBase64String);
                                FileStream FS = new FileStream(outputFilePath, FileMode.Create);
                                BinaryWriter BW = new BinaryWriter(FS);
                                BW.Write(dataAsByteArray);
                                BW.Close();

							}
							finally
							{
								cmd.Dispose();
							}
						}
					}
					finally
					{
						// Returns the connection even when the query or file write throws.
						conn.Release(dbConn);
					}
				}
			}
			catch (Exception e)
			{
                NotificationManager.PreProcessException(e);
                DebugLogging.Error(LOGMODULE, "An Error occured while getting hub info (See exception trace for information)");
			}
		}

		/// <summary>
		/// The current connection gets full details and the type-specific helpers; other
		/// connections get only their hint lines and the variables check. With no current
		/// connection, a note is written, plus client details when that platform is installed.
		/// </summary>
		void DatabaseInfo()
		{
			try
			{
				AddText(barSeperator);
				AddText("Connection Information");
				AddText(barSeperator);

				Connection conn = Global.CurrentConnection;

				if (conn == null)
				{
					AddText("No open connections.");
				    AddText("");
				    if (MapValidation.InstalledPlatforms.DB2Installed)
				    {
				        AddText("  DB2 Client: " + GetDb2ClientVersion());
				        AddText("  DB2 Client Type: " + GetDb2ClientType());
				    }
				}
				else
				{
					Global.ShowStatusMessage("Connection Information");
					AddText("Current Connection:");
					// Each line of the hint is indented by two spaces.
					string[] connectionHint = conn.Hint.Split('\n');
					foreach (string s in connectionHint)
					{
						AddText("  " + s);
					}

					MySqlVariables(conn);
					DB2Info(conn);
					OracleInfo(conn);
					SqlServerInfo(conn);
					OdbcInfo(conn);
				    AddText("");

					foreach (Connection co in Global.Connections)
					{
						if (co != conn)
						{
							AddText("Connection:");
							connectionHint = co.Hint.Split('\n');
							foreach (string s in connectionHint)
							{
								AddText("  " + s);
							}

							MySqlVariables(co);
							AddText("");
						}
					}
				}
			}
			catch (Exception e)
			{
                NotificationManager.PreProcessException(e);
                DebugLogging.Error(LOGMODULE, "An Error occured while getting database info (See exception trace for information)");
			}
		}

		/// <summary>
		/// 0 yields "Unknown" and any value under 1024 yields "1 KB". Otherwise the value is
		/// divided by 1024 (integer division) unless formatOnly is set, then grouped; for example,
		/// 1536 with formatOnly false gives "1 KB".
		/// </summary>
		static string formatSize(long size, bool formatOnly)
		{
			if (size == 0)
			{
				return "Unknown";
			}

            string sizeString;
			if (size < 1024)
			{
                if (size == 0)
                {
                    sizeString = "0";
                }
                else
                {
                    sizeString = "1";
                }
			}
			else
			{
				if (!formatOnly)
					size = size / 1024;
				System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                sizeString = size.ToString("#,#", nfi);
			}
		    return string.Format("{0} KB", sizeString);
		}

		/// <summary>
		/// Values under 1000 are shown in MHz; otherwise they are divided by 1000 and shown in GHz,
		/// for example 3500 becomes "3.5 GHz", using the current culture's decimal separator.
		/// </summary>
		static string formatSpeed(long speed)
		{
			string size;

			if (speed < 1000)
			{
				size = speed + " MHz";
			}
			else
			{
				float floatSpeed = speed / 1000f;
				size = floatSpeed + " GHz";
			}
			return size;
		}

		/// <summary>
		/// Writes the memo text to a .txt file in the data directory named after the target zip, so
		/// the directory scan picks it up. It then collects data-directory files, facility files,
		/// NGen.txt and the exe config. Errors are logged rather than thrown.
		/// </summary>
		void CompressSupportBundle(string filePath)
		{
			try
			{
				// Save support bundle text to data directory
				string fileName = Path.ChangeExtension(Path.GetFileName(filePath), ".txt");
				string txtFilePath = Path.Combine(Global.ApplicationDataDirectory, fileName);
				if (File.Exists(txtFilePath))
				{
					File.Delete(txtFilePath);
				}
				StreamWriter tw = File.CreateText(txtFilePath);
				tw.WriteLine(memedtSupportBundle.Text);
				tw.Close();

				// Deleting the old archive before the scan keeps an earlier bundle out of the new
				// one, since the FileName set in Load lies in the data directory.
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}

				List<string> fileList = new List<string>();
				GetDataDirectoryFiles(Global.ApplicationDataDirectory, fileList);

				foreach (Facility facility in FacilityFactory.GetFacilities("Module/SupportBundle"))
				{
					foreach (string s in ((ISupportBundle)facility.Instance).AdditionalFiles())
					{
						if (!fileList.Contains(s))
						{
							fileList.Add(s);
						}
					}
				}

                string ngenLogPath = Path.Combine(Global.ApplicationDirectory, "NGen.txt");
				if (File.Exists(ngenLogPath))
					fileList.Add(ngenLogPath);


                string notifyLogPath = Path.Combine(Global.ApplicationDirectory, "Toad.exe.config");
				if ( File.Exists( notifyLogPath ) )
					fileList.Add( notifyLogPath );


				if (fileList.Count > 0)
				{
					// The connection trace is closed before any file is added to the archive.
					ConnectionTrace.CloseTrace();
					ZipFile zipFile = new ZipFile();
					try
					{
						zipFile.CompressionLevel = CompressionLevel.BestCompression;
						
						// All files from the data directory go under one folder named from the UTC
						// time, down to ten-thousandths of a second, plus the K offset specifier.
						string tmpDir = string.Format("SupportBundle{0}", DateTime.UtcNow.ToString("yyyyMMddHHmmssffffK"));
						foreach (string file in fileList)
						{
                            if (file.StartsWith(Global.ApplicationDataDirectory))
                            {
                                if (Path.GetDirectoryName(file) == Global.ApplicationDataDirectory)
                                {
                                    zipFile.AddFile(file, tmpDir);
                                }
                                else
                                {
                                    // Keeps the subfolder path below the data directory; for
                                    // example, a file in <data>\Logs goes under "<folder>\Logs".
                                    var splitDir = tmpDir + Path.GetDirectoryName(file).Remove(0, Global.ApplicationDataDirectory.Length);
							        zipFile.AddFile(file, splitDir);
                                }
                            }
                            else if (file == ngenLogPath || file == notifyLogPath )
                            {
                                zipFile.AddFile(file, tmpDir);
                            }
                            else
                            {
                                // Files outside the data directory keep their own path in the
                                // archive.
                                zipFile.AddFile(file);
                            }
						}
						zipFile.Save(filePath);
					}
					finally
					{
						if (zipFile != null)
						{
							zipFile.Dispose();
						}
					}
				}

				// The temporary text copy is removed only once zipping has finished without
				// throwing.
				if (File.Exists(txtFilePath))
				{
					File.Delete(txtFilePath);
				}
			}
			catch (Exception e)
			{
                NotificationManager.PreProcessException(e);
                DebugLogging.Error(LOGMODULE, "An Error occured while compressing (See exception trace for information)");
			}
		}

		/// <summary>
		/// Recurses through the directory tree, skipping the named subdirectories by exact name.
		/// license.key is never added. ConnectionTrace.log, matched case-insensitively, is added
		/// only if the user agrees, and the question is asked for each such file found.
		/// </summary>
		private static void GetDataDirectoryFiles(string directoryPath, List<string> fileList)
		{
			DirectoryInfo dir = new DirectoryInfo(directoryPath);

			FileInfo[] files = dir.GetFiles();
			foreach (FileInfo file in files)
			{
				// Short-circuit evaluation means the dialog is shown only for the trace log.
				if (string.Compare(file.Name, "ConnectionTrace.log", true) != 0 ||
										ConfirmationForm.Show(ConfirmationButtons.YesNo, Global.ApplicationTitle, Global.GetString(typeof(ToadSupportBundleForm), "A SQL trace log file has been found. This file provides a sequential log of transactions between Toad and your database. Do you want to include this file in the support bundle?")) == DialogResult.Yes)
				{
					if (file.Name != "license.key")
					{
						fileList.Add(Path.Combine(file.DirectoryName, file.Name));
					}
				}
			}

			DirectoryInfo[] dirs = dir.GetDirectories();
			foreach (DirectoryInfo subDir in dirs)
			{
				if (subDir.Name != "Cache" &&
					subDir.Name != "Templates" &&
					subDir.Name != "PluginCache" &&
					subDir.Name != "Toad Shared" &&
					subDir.Name != "Toad Projects" &&
					subDir.Name != "SQLRecall" &&
					subDir.Name != "Document Recovery")
				{
					GetDataDirectoryFiles(subDir.FullName, fileList);
				}
			}
		}

		/// <summary>
		/// The owner form is disabled during the MAPI exchange and re-enabled in finally. If Logon
		/// returns false, nothing is sent and no fallback runs. A failed send other than a user
		/// abort throws MapiException, which leads to the mailto fallback below.
		/// </summary>
		private void SendMail(Form owner, string sender, string recipient, string attachment, string subject, string text)
		{
			try
			{
				IntPtr handle = IntPtr.Zero;
				if (owner != null)
				{
					owner.Enabled = false;
					handle = owner.Handle;
				}

				if (mapi == null)
				{
					mapi = new Mapi();
				}

				if (mapi.Logon(handle))
				{
					if (!string.IsNullOrEmpty(sender))
					{
						mapi.SetSender("", sender);
					}

					if (recipient.Length > 0)
					{
						mapi.AddRecip(recipient, null, false);
					}

					if (attachment.Length > 0)
					{
						mapi.Attach(attachment);
					}

					if (!mapi.Send(subject, text) && mapi.ErrorValue != Mapi.ReturnValue.MAPI_USER_ABORT)
					{
						throw new MapiException(mapi);
					}
					// Reset is called after each send on the session that is kept for reuse.
					mapi.Reset();
				}
			}
			catch (MapiException)
			{
				// Fallback: launches a mailto URI with recipient, subject and body; the %0A%0A in
				// the body text are encoded line breaks.
				string link = "mailto:{0}?subject={1}&body={2}";

				// FileName is already absolute from Load, so Path.Combine returns it unchanged.
				string fullFileName = Path.Combine(Global.ApplicationDataDirectory, FileName);

				string s = Global.GetString(typeof(ToadSupportBundleForm), "Please attach the following file and send it to {0}:%0A%0A{1}", recipient, fullFileName);

				if (string.IsNullOrEmpty(subject))
				{
					subject = "<< Edit Subject - Requires your ICaseID:###I or IService Request:###I >>";
				}

				string mailTo = string.Format(link, recipient, subject, s);

				try
				{
					System.Diagnostics.Process p = new System.Diagnostics.Process();
					p.StartInfo.FileName = mailTo;
					p.Start();
				}
				catch
				{
					// Shown when the mailto launch itself fails, telling the user which file to
					// send and where.
					ConfirmationForm.Show(ConfirmationButtons.OK, System.Drawing.SystemIcons.Information, Global.GetString(typeof(ToadSupportBundleForm), "E-mail Support Bundle"),
					                      Global.GetString(typeof(ToadSupportBundleForm), "Please e-mail the following file to {0}:\n\n{1}", recipient, fullFileName));
				}
			}
			finally
			{
				if (owner != null)
				{
					owner.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Starts from the default community link and replaces it for the listed platforms; on a
		/// beta build the platform's beta key wins. For example, the DB2 platform on a beta build
		/// resolves "db2betasupport". Unlisted platforms keep the default.
		/// </summary>
		private static string ResolveYahooSupportEmail()
		{
			string ret = ToadResolver.ResolveLink("communitysupport");

			switch (MapValidation.ApplicationPlatformType)
			{
				case ApplicationPlatformType.Analyst:
					ret = ToadResolver.ResolveLink("watsonsupport");
					break;
				case ApplicationPlatformType.DB2:
					ret = ToadResolver.ResolveLink("db2support");
					if (Global.IsBeta)
					{
						ret = ToadResolver.ResolveLink("db2betasupport");
					}
					break;
				case ApplicationPlatformType.MySQL:
					ret = ToadResolver.ResolveLink("mysqlsupport");
					if (Global.IsBeta)
					{
						ret = ToadResolver.ResolveLink("mysqlbetasupport");
					}
					break;
				case ApplicationPlatformType.Oracle:
					ret = ToadResolver.ResolveLink("oraclesupport");
					if (Global.IsBeta)
					{
						ret = ToadResolver.ResolveLink("oraclebetasupport");
					}
					break;
				case ApplicationPlatformType.SqlServer:
					ret = ToadResolver.ResolveLink("sqlserversupport");
					if (Global.IsBeta)
					{
						ret = ToadResolver.ResolveLink("sqlserverbetasupport");
					}
					break;
			}
			return ret;
		}

		#region IBackgroundTask Members

		public string Description
		{
			get { return Caption; }
		}


		public bool CanCancel
		{
			get { return false; }
		}


		public int TotalSteps
		{
			get { return progressSteps; }
		}


		public bool Processing
		{
			get { return true; }
		}


		public int FinishedSteps
		{
			// Clamps progress to the estimate; for example, 215 calls against 208 reports 208.
			get { return progressStep <= progressSteps ? progressStep : progressSteps; }
		}


		public void Cancel()
		{
		}

		#endregion

        /// <summary>
        /// Removes itself, sets the caption and a zip FileName in the data directory built from the
        /// localized pattern, and resolves the recipients. On a beta build of the analyst app,
        /// vendor-support mail uses the community recipient. It then sets command flags and starts
        /// the timer that triggers the build.
        /// </summary>
        private void ToadSupportBundleForm_Load(object sender, EventArgs e)
		{
		    Load -= ToadSupportBundleForm_Load;
			Caption = Global.GetString(typeof (ToadSupportBundleForm), "Support Bundle");
			FileName = Path.Combine(Global.ApplicationDataDirectory,
				Global.GetString(typeof (ToadSupportBundleForm), "ToadSupportBundle{0}.zip", MapValidation.ApplicationShortName));
			yahooSupportEMail = ResolveYahooSupportEmail();
			questSupportEMail = ToadResolver.ResolveEmail("toadsupport", "support@vendor.example");
			if (Global.IsBeta && MapValidation.IsAnalystsApp())
			{
				questSupportEMail = yahooSupportEMail;
			}
			cloudSupportEmail = "toad.cloud.support@vendor.example";
			toadListEMail = ToadResolver.ResolveEmail("communitysupport", "toad@community.example");
			CanCopy = true;
			CanSelectAll = true;
			CanSaveFile = true;
			CanSaveFileAs = false;
			CanRefresh = true;
			CanPrint = true;
			timerEmail.Enabled = true;
		}


		/// <summary>
		/// Runs the build on the worker thread, where SetText, SetCursor and the Global.Invoke
		/// branches marshal back to the UI thread.
		/// </summary>
		private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			BuildSupportBundle();
		}


		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			IsModified = true;
		}


		/// <summary>
		/// Disabling first makes the timer one-shot, so the build runs once per load.
		/// </summary>
		private void timerEmail_Tick(object sender, EventArgs e)
		{
			timerEmail.Enabled = false;
			BuildSupportBundle();
		}

		#region Nested type: AssemblyCompare

		/// <summary>
		/// Orders assemblies by full name using CaseInsensitiveComparer, which follows the current
		/// culture.
		/// </summary>
		private sealed class AssemblyCompare : IComparer
		{
			int IComparer.Compare(object x, object y)
			{
				// Compare the assembly full name
				string xFullName = ((Assembly) x).FullName;
				string yFullName = ((Assembly) y).FullName;
				return new CaseInsensitiveComparer().Compare(xFullName, yFullName);
			}
		}

		#endregion
	}
}
