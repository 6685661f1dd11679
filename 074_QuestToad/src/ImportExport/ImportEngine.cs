/*
 * Runs a data import described by an XML template as a cancellable background task. A caller
 * builds the engine from template text or a file, may compare and swap the template's connection,
 * then calls LoadImportObjects to parse each ImportData element and Import or ImportNotinThread to
 * run them. The worker imports objects in turn, records warnings, errors and the last exception in
 * shared fields, and appends every event to a per-run log file under a lock. At the end it posts
 * status links to a summary and shows a finished dialog for the wizard entry point.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using Quest.Toad.Util;
using System.Xml;
using Quest.Toad.Plugin;
using Quest.Toad.Processing;
using System.IO;
using Quest.Toad.ImportExport;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using DevExpress.XtraEditors;
using System.Windows.Forms;

using System.Drawing;
using Quest.Toad.Help;
using System.Text.RegularExpressions;
using Quest.Toad.WebBrowser;
using ConfirmationForm = Quest.Toad.Gui.Confirmations.ConfirmationForm;

namespace Quest.Toad.ImportExport
{
		public sealed class ImportEngine : IBackgroundTask
	{
		/// <summary>
		/// This tag is lower-cased and searched for in links clicked in the direct-connect warning.
		/// A match sends the URL path to the help system instead of the shell.
		/// </summary>
		private const string helpTag = "HELPTOPICKPATH";
		/// <summary>
		/// List of StatusObjects.
		/// </summary>
		private List<StatusObject> importObjects;

		/// <summary>
		/// XML document.
		/// </summary>
		private XmlDocument xDoc;

		/// <summary>
		/// The import thread.
		/// </summary>
		private Thread thread;

		/// <summary>
		/// Progress text reported through IBackgroundTask; the worker rewrites it for each object,
		/// for example step 2 of 5.
		/// </summary>
		private string description = String.Empty;

		/// <summary>
		/// Set to the number of loaded objects when the worker starts.
		/// </summary>
		private int totalSteps;

		/// <summary>
		/// Counts every entry the worker has passed, including null or invalid ones it skipped.
		/// </summary>
		private int finishedSteps;

		/// <summary>
		/// Cancel writes this, possibly from another thread, and the worker loop reads it at the
		/// top of each pass. Volatile makes the worker see the change.
		/// </summary>
		private volatile bool cancelled;

		private string logFileName;

		private string templateFileName;

		/// <summary>
		/// Raw template XML; ReplaceConnection may rewrite it before LoadImportObjects parses it.
		/// </summary>
		private string xmlCommand;

		private DateTime startTime;

		/// <summary>
		/// Log files live in this subfolder of the application-data directory, which InitLogging
		/// creates if it is missing.
		/// </summary>
		private String logDir = Path.Combine(Global.ApplicationDataDirectory, "ImportExport");

		/// <summary>
		/// Whether import was cancelled with warnings/exceptions.
		/// </summary>
		private bool hadWarning;

		/// <summary>
		/// Set by any caught failure in construction, parsing or import. It selects the error
		/// status link and the restart link at the end.
		/// </summary>
		private bool hadError;

		/// <summary>
		/// Last recorded exception. Once it is non-null, the per-object finally in ImportThread
		/// cancels every remaining object.
		/// </summary>
		private Exception exception;

		private bool verbose;

		/// <summary>
		/// Replaced with the log file's text after the run and passed to the summary form.
		/// </summary>
		private String summary = "summary";

		private EntryPointType entryPointType = EntryPointType.ImportWizard;

		// Resource Strings
		private String IMPORT_START_1 = Global.GetString(typeof(ImportEngine), "Import Started [{0}]");
		private String IMPORT_1 = Global.GetString(typeof(ImportEngine), "Processing {0}");
		private String IMPORT_FINISH_1 = Global.GetString(typeof(ImportEngine), "Import Finished [{0}]");
		private String IMPORT_FINISH_DURATION = Global.GetString(typeof(ImportEngine), "Import time: {0} ");
		private String IMPORT_ERROR = Global.GetString(typeof(ImportEngine), "Error importing data, please check file format options.");
		private String IMPORT_ERROR_1 = Global.GetString(typeof(ImportEngine), "Error importing data, please check file format options: {0}");
		private String IMPORT_ERROR_DATABASE_1 = Global.GetString(typeof(ImportEngine), "Database error when inserting data: {0}");
		private String DESCRIPTIONBRIEF = Global.GetString(typeof(ImportEngine), "Import Data");
		private String DESCRIPTIONLONG_2 = Global.GetString(typeof(ImportEngine), "Import Data ({0} of {1})");
		private String IMPORT_DATA_ERROR = Global.GetString(typeof(ImportEngine), "Import Data Error");
		private String IMPORT_ERROR_CONTINUE_1 = Global.GetString(typeof(ImportEngine), "Error during import of {0}\r\nDo you want to continue?");
		private String IMPORT_FINISHED_LINK_1 = Global.GetString(typeof(ImportEngine), "Import Finished [{0}], click <link> for summary");
		private String IMPORT_FINISHED_ERRORS_LINK_1 = Global.GetString(typeof(ImportEngine), "Import Finished [{0}], errors detected, click <link> for summary.");
		private String IMPORT_FINISHED_WARNINGS_LINK_1 = Global.GetString(typeof(ImportEngine), "Import Finished [{0}], warnings detected, click <link> for summary.");
		private String IMPORT_VIEW_REPORT = Global.GetString(typeof(ImportEngine), "View Report");
		private String IMPORT_RESTART_WIZARD = Global.GetString(typeof(ImportEngine), "Restart Import Wizard");
		/// <summary>
		/// Both fields hold the prefix matched by connExp. CheckXmlAgainstCurrentConnection fills
		/// them and ReplaceConnection consumes them.
		/// </summary>
		private string orgConnStr = string.Empty;
		private string currConnStr = string.Empty;
		private Regex connExp = new Regex(@"[a-zA-Z0-9]+://[^@]*@[^/]*");

		// Constructors
		public ImportEngine()
		{
			InitLogging();
		}

		/// <summary>
		/// Creates the import engine with a description of the import to perform.
		/// </summary>
		/// <param name="xmlCommand"></param>
		public ImportEngine(String xmlCommand, bool verbose, EntryPointType entryPointType, bool fromAutomation)
		{
			// Failures here are stored rather than thrown, so the caller learns of them through
			// HadError and ExportException.
			try
			{
				this.verbose = verbose;
				this.entryPointType = entryPointType;
				InitLogging();
				this.xmlCommand = xmlCommand;
			}
			catch (Exception ex)
			{
				this.exception = ex;
				hadError = true;
			}
		}

		public ImportEngine(String fileName, bool verbose, EntryPointType entryPointType)
		{
			try
			{
				this.verbose = verbose;
				this.entryPointType = entryPointType;
				InitLogging();
				// The template file is read once, here; later steps work only on the text in
				// xmlCommand.
				xmlCommand = File.ReadAllText(fileName);
			}
			catch (Exception ex)
			{
				this.exception = ex;
				hadError = true;
			}
		}

		private void InitLogging()
		{
			if (!Directory.Exists(this.logDir))
				Directory.CreateDirectory(this.logDir);

			// The random base name of a temporary file keeps log names distinct between runs
			// inside logDir.
			logFileName = Path.Combine(this.logDir, string.Format("importlog_{0}.txt", Path.GetFileNameWithoutExtension(Path.GetTempFileName())));
		}

		/// <summary>
		/// Whether or not to use the current connection as the table connection in the Import Template XML
		/// </summary>
		bool useCurrConn;
		/// <summary>
		/// ReplaceConnection reads this flag, so it must be set before LoadImportObjects for the
		/// swap to happen.
		/// </summary>
		public bool UseCurrentConnection
		{
			get { return useCurrConn; }
			set { useCurrConn = value; }
		}

		/// <summary>
		/// Checks whether the connection in the xml file is the same as the current connection
		/// </summary>
		/// <returns></returns>
		public bool CheckXmlAgainstCurrentConnection()
		{
			// Takes the first prefix match in the template and in the current connection's path.
			// With no current connection, currConnStr keeps its earlier value, which is empty on
			// the first call.
			orgConnStr = connExp.Match(xmlCommand).Value;
			if (Global.CurrentConnection != null)
				currConnStr = connExp.Match(Global.CurrentConnection.TypeTrlPath).Value;

			// Returns true only when both prefixes are non-empty and CompareTo reports them equal;
			// anything else returns false.
			if (!string.IsNullOrEmpty(orgConnStr) && !string.IsNullOrEmpty(currConnStr))
			{
				if (orgConnStr.CompareTo(currConnStr) == 0)
					return true;
			}

			return false;
		}

		//Replaces the connection string in the XML file (if there is one) with
		//the current connection string (if there is one)
		private void ReplaceConnection()
		{
			// Acts only after CheckXmlAgainstCurrentConnection has filled both prefixes and
			// UseCurrentConnection is set. Replace swaps every occurrence of the template prefix,
			// not just the first.
			if (useCurrConn && !string.IsNullOrEmpty(orgConnStr) && !string.IsNullOrEmpty(currConnStr))
			{
				this.WriteLog(string.Format(Global.GetString(typeof(ImportEngine), "Replacing the connection {0} in template with current connection {1}."), orgConnStr, currConnStr), DateTime.Now);
				
				xmlCommand = xmlCommand.Replace(orgConnStr, currConnStr);
			}
		}


		public void LoadImportObjects()
		{
			// A fresh list is created on each call, so loading a second time discards the earlier
			// objects.
			importObjects = new List<StatusObject>();

			if (verbose && templateFileName != null)
				WriteLog(string.Format(Global.GetString(typeof(ImportEngine), "Import template file name: {0}"), templateFileName), DateTime.Now);
			if (verbose)
				WriteLog(Global.GetString(typeof(ImportEngine), "Loading Import Objects"), DateTime.Now);
			try
			{
				XmlDocument doc = new XmlDocument();
				// The connection swap must come before parsing, because each ImportData is built
				// from the rewritten XML.
				ReplaceConnection();
				doc.InnerXml = xmlCommand;

				// The // path selects ImportData elements at any depth in document order, and that
				// order becomes the import order.
				XmlNodeList exportDataElements = doc.SelectNodes(String.Format("//ImportData"));
				foreach (XmlElement e in exportDataElements)
				{
					importObjects.Add(new ImportData(e, verbose, entryPointType));
				}
			}
			catch (Exception ex)
			{
				// After a parse failure, importObjects keeps the objects built before it. The
				// error is logged, not thrown.
				hadError = true;
				exception = ex;
				String s = Global.GetString(typeof(ImportEngine), "Error parsing Import template: {0}", ex.Message);
				LogEvent(IMPORT_ERROR_1, s);
			}
		}

		/// <summary>
		/// The setter lets a caller supply objects directly. Import, ImportThread and Cancel treat
		/// every entry as ImportData.
		/// </summary>
		public List<StatusObject> StatusObjects
		{
			get
			{
				return importObjects;
			}
			set { importObjects = value; }
		}

		/// <summary>
		/// Runs the worker body on the caller's thread and skips the direct-connect check that
		/// Import performs.
		/// </summary>
		public void ImportNotinThread()
		{
			description = DESCRIPTIONBRIEF;
			ImportThread();
		}

		/// <summary>
		/// Start the import thread
		/// </summary>
		public void Import()
		{
			bool promted = false;
			IConnection sessionWarn = null;
			description = DESCRIPTIONBRIEF;
			// A null list skips the check and starts the thread, and the worker then returns
			// early.
			if (this.importObjects != null)
			{
				foreach (ImportData importObj in this.importObjects)
				{
					sessionWarn = importObj.TableTrl.Connection;
					this.LogEvent("Connecting to :{0}. ", sessionWarn.Description);
					// Only the first Oracle object with a direct connection, outside batch mode,
					// triggers the warning. OK starts the worker once; any other answer abandons
					// the whole import. The promted flag stops the fallback below from starting a
					// second thread.
					if (sessionWarn.ConnectOptions.ProviderType == "Oracle")
					{
						if (IsOracleDirectConnection(sessionWarn) && !Global.BatchMode)
						{
							promted = true;

							DialogResult directResult = WarnDirectConnect();

							if (directResult == DialogResult.OK)
								StartImportThread();
							else
								return;
							break;
						}
					}
				}
			}

			if (!promted)
				StartImportThread();
		}

		private void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// Navigation inside the embedded browser is always suppressed, and the clicked URL is
			// routed elsewhere.
			e.Cancel = true;

			// Links containing the lower-cased help tag open a help topic named by the URL path
			// without its leading slashes. Any other link goes to Process.Start.
			if (e.Url.OriginalString.Contains(helpTag.ToLower()))
			{
				HelpSystem.ShowTopic(e.Url.AbsolutePath.TrimStart(new char[] { '/' }));
			}
			else
			{
				Process.Start(e.Url.OriginalString);
			}
		}

		private void StartImportThread()
		{
			// The worker thread comes from the plugin helper and runs ImportThread.
			thread = Plugin.Plugin.CreateThread(ImportThread);
			thread.Start();
		}

		/// <summary>
		/// The import thread body.
		/// </summary>
		/// The import thread iterates through all the elements
		/// that should be imported and calls their import methods.
		/// Any messages will be logged.
		private void ImportThread()
		{
			// Wrapping this engine in BackgroundProcess exposes progress and cancellation through
			// the IBackgroundTask members. The finally block disposes it.
			BackgroundProcess process = new BackgroundProcess(this);
			IConnection conn = null;

			try
			{
				Global.DisplayStatusMessage(String.Format(IMPORT_START_1, Thread.CurrentThread.ManagedThreadId));
				startTime = DateTime.Now;
				LogEvent(IMPORT_START_1, startTime.ToString());
				// Returning here still runs the finally, which posts status and may delete the
				// log, but skips the finished dialog after the try.
				if (importObjects == null)
					return;

				finishedSteps = 0;
				totalSteps = importObjects.Count;

				// Get the Xml document
				xDoc = ImportWizard.GenerateXml(importObjects);

				// xDoc was just rebuilt from the loaded objects, and it is the document passed to
				// the report, restart link and finished form.
				foreach (ImportData import in importObjects)
				{
					// This is checked once per object, so a cancel takes effect before the next
					// object. ImportData.Cancel stops the object currently running.
					if (cancelled)
						break;

					description = string.Format(DESCRIPTIONLONG_2, finishedSteps + 1, importObjects.Count);

					// Null or invalid entries are skipped but still counted in finishedSteps.
					if (import != null && import.Valid)
					{
						conn = import.TableTrl.Connection;

						LogEvent(IMPORT_1, import.Text);

						try
						{
							import.Import(LogEventCallback);
						}
						catch (ImportCancelException)
						{
							// A cancelled object counts as a warning, not an error, and records no
							// exception.
							hadWarning = true;
						}
						catch (DatabaseException ex)
						{
							exception = ex;
							hadError = true;
							LogEvent(IMPORT_ERROR_DATABASE_1, ex.Message);
						}
						catch (InformationException ex)
						{
							exception = ex;
							hadError = true;
							LogEvent(IMPORT_ERROR_1, ex.Message);
						}
						catch (Exception ex)
						{
							exception = ex;
							hadError = true;
							string str = null;
							// With a connection the message includes the exception text; otherwise
							// the generic file-format hint is logged.
							if (conn != null)
							{
								str = string.Format(IMPORT_ERROR_1, ex.Message);
							}
							else
							{
								str = IMPORT_ERROR;
							}

							LogEvent(str);
						}
						finally
						{
							// Once any exception is recorded, including one stored earlier by a
							// constructor or LoadImportObjects, every object is cancelled and the
							// loop ends at its next pass.
							if (exception != null)
							{
								Cancel();
							}
						}

						// The imported-object notification is sent even when this object failed.
						NotificationManager.DBObjectAlert(this, import.TableTrl, ObjectActivity.Imported, null);
					}
					// Clearing conn lets the outer catch choose the generic message for failures
					// that happen outside an object's import.
					conn = null;
					finishedSteps++;
				}
			}
			catch (Exception ex)
			{
				// Failures outside the per-object handlers, such as building xDoc, are logged and
				// also raised as an error notification.
				hadError = true;
				exception = ex;
				string str = null;
				if (conn != null)
				{
					str = string.Format(IMPORT_ERROR_1, ex.Message);
				}
				else
				{
					str = IMPORT_ERROR;
				}
				LogEvent(str);
				Notification.NotificationManager.Exception(this, new InformationException(MessageBoxIcon.Error, str, ex));
			}
			finally
			{
				// The finish and duration lines are written before the log is read back, so the
				// summary includes them.
				LogEvent(IMPORT_FINISH_1, DateTime.Now.ToString());
				LogEvent(IMPORT_FINISH_DURATION, (DateTime.Now.Subtract(startTime)).ToString());
				try
				{
					summary = File.ReadAllText(logFileName);
				}
				catch
				{
					summary = string.Format("Error reading log file, please check {0}", logFileName);
				}

				// On error, the report link gets the live import objects, and a second link
				// carries xDoc to restart the wizard. The warning and success branches pass copies
				// instead.
				if (hadError)
				{
					Global.DisplayStatusMessage(null,
												String.Format(IMPORT_FINISHED_ERRORS_LINK_1, Thread.CurrentThread.ManagedThreadId),
												IMPORT_VIEW_REPORT, ViewReport,
												new object[] { importObjects, xDoc, summary });
					Global.DisplayStatusMessage(null, "<link>", IMPORT_RESTART_WIZARD, RestartWizard, xDoc);
				}
				else if (hadWarning)
				{
					// Make copies of each import object to retain status
					List<StatusObject> results = new List<StatusObject>();
					if (importObjects != null)
					foreach (StatusObject obj in importObjects)
					{
						results.Add(new StatusObject(obj));
					}

					Global.DisplayStatusMessage(null,
												String.Format(IMPORT_FINISHED_WARNINGS_LINK_1, Thread.CurrentThread.ManagedThreadId),
												IMPORT_VIEW_REPORT, ViewReport,
												new object[] { results, xDoc, summary });
				}
				else
				{
					// Make copies of each import object to retain status
					List<StatusObject> results = new List<StatusObject>();
					if (importObjects != null)
					foreach (StatusObject obj in importObjects)
					{
						results.Add(new StatusObject(obj));
					}

					Global.DisplayStatusMessage(null,
												String.Format(IMPORT_FINISHED_LINK_1, Thread.CurrentThread.ManagedThreadId),
												IMPORT_VIEW_REPORT, ViewReport,
												new object[] { results, xDoc, summary });
				}

				process.Dispose();
				// The log is deleted after its text has been read into summary, except in
				// automation runs, where it is kept.
				if (entryPointType != EntryPointType.Automation)
				{
					DeleteLog();
				}
			}

			// The finished dialog is UI work, so it is marshalled to the UI thread when the worker
			// is not already on it.
			if (Global.InvokeRequired)
				Global.Invoke(new MethodInvoker(ShowFinishedForm));
			else
				ShowFinishedForm();
		}

		private void ShowFinishedForm()
		{
			// Only the wizard entry point gets this dialog; other callers see just the status
			// links.
			if (entryPointType == EntryPointType.ImportWizard)
				ConfirmationForm.Show(
				Confirmations.ImportFinished,
				ConfirmationButtons.OK,
				SystemIcons.Information,
				Global.GetString(typeof(ImportEngine), "Import Finished"),
				Global.GetString(typeof(ImportEngine), "Import data summary results:"),
				null,
				new FinishedControl(importObjects, xDoc, summary, hadWarning, hadError));
		}
		/// <summary>
		/// Handles the callback from the ImportData class
		/// </summary>
		private void LogEventCallback(string message, LogEventType eventType, params object[] args)
		{
			// Warnings from ImportData set hadWarning. It selects the warning link unless an error
			// also occurred.
			if (eventType == LogEventType.Warning)
				hadWarning = true;

			LogEvent(message, args);
		}

		/// <summary>
		/// Adds an event to the Logfile and optionally the Output Window of Toad.
		/// </summary>
		/// <param name="message">Message to log.</param>
		private void LogEvent(string message, params object[] args)
		{
			// args is null only when a caller passes null explicitly. With no extra arguments it
			// is an empty array, and the message still goes through string.Format.
			if (args != null)
			{
				WriteLog(string.Format(message, args), DateTime.Now);
			}
			else
			{
				WriteLog(message, DateTime.Now);
			}
		}

		private static void ViewReport(object sender, OutputLinkArgs args)
		{
			// Tag is the three-item array built in ImportThread: status list, XML document and
			// summary text. A missing item keeps its default, and one of the wrong type becomes
			// null.
			object[] input = args.Tag as object[];

			if (input != null)
			{
				List<StatusObject> objectList = null;
				XmlDocument doc = null;
				string summary = string.Empty;
				if (input.Length > 0)
					objectList = input[0] as List<StatusObject>;

				if (input.Length > 1)
					doc = input[1] as XmlDocument;

				if (input.Length > 2)
					summary = input[2] as string;

				SummaryForm form = new SummaryForm(objectList, doc, summary);
				Global.MainForm.AddDocument(form);
			}
		}

		private static void RestartWizard(object sender, OutputLinkArgs args)
		{
			// Tag is the xDoc from ImportThread; the wizard reopens from it.
			XmlDocument doc = args.Tag as XmlDocument;

			if (doc != null)
			{
				ImportWizard.ImportControlFile(sender, doc);
			}
		}

		private static bool IsOracleDirectConnection(IConnection conn)
		{
			if (conn != null)
			{
				try
				{
					// Parses the connection's option XML and checks the first ConnectionType
					// element. Any parse failure or missing element is swallowed and yields false.
					XmlTextReader xReader = new XmlTextReader(new StringReader(conn.ConnectOptions.Xml));

					XmlDocument xDoc = new XmlDocument();
					xDoc.Load(xReader);

					XmlNodeList connectionElements = xDoc.GetElementsByTagName("ConnectionType");

					if (connectionElements.Item(0).InnerText == "Direct")
						return true;
				}
				catch { }
			}

			return false;
		}

		private DialogResult WarnDirectConnect()
		{
			// message stays empty, so the page shows only the download link.
			string message = string.Empty;
			string url = @"http://www.oracle.com/technetwork/database/features/instant-client/index-097480.html";			
			string title = Global.GetString(typeof(ImportEngine), "Oracle Instant Client Download");

			System.Windows.Forms.WebBrowser wb = new System.Windows.Forms.WebBrowser();			
			PanelControl pnlCtl = new PanelControl();
			pnlCtl.Controls.Add(wb);
			wb.Dock = DockStyle.Fill;

			Font font = pnlCtl.Appearance.Font;
			StringBuilder html = new StringBuilder("<head><body>\n");

			html.AppendLine("<style type=\"text/css\">");
			// Doubled braces escape the CSS block inside AppendFormat. The font is copied from the
			// panel so the page text matches the dialog.
			html.AppendFormat("p {{font-family: {0}, sans-serif; font-size: {1}pt}}\n", font.Name, font.SizeInPoints);
			html.AppendLine("</style>");

			html.AppendFormat("<p><a href=\"{0}\">{1}</a><br/>{2}</p>", url, title, message);

			html.AppendLine("\n</body></head>");
			wb.DocumentText = html.ToString();

			// Clicks on the link go to webBrowser_Navigating instead of navigating the embedded
			// browser.
			wb.Navigating += new WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);

			// Import uses this result to decide whether the worker starts; only OK proceeds.
			return ConfirmationForm.Show(Confirmations.ConnectionDirectConnect,
				ConfirmationButtons.OK,
				SystemIcons.Information,
				Global.GetString(typeof(ImportEngine), "Direct Connect"),
				Global.GetString(typeof(ImportEngine), "Import has detected you are not using an Oracle client.") +
				Global.GetString(typeof(ImportEngine), "\r\nSignificant performance gains will be realized by installing and configuring an Oracle client.\r\n"),
				"  ",
				pnlCtl);
		}


		// Implementation of IBackgroundTask

		// Properties
		#region IBackgroundTask Members

		#region Properties

		public string Description
		{
			get { return description; }
		}

		public bool CanCancel
		{
			// CanCancel and Processing always report true.
			get { return true; }
		}

		public int TotalSteps
		{
			get { return totalSteps; }
		}

		public bool Processing
		{
			get { return true; }
		}

		public int FinishedSteps
		{
			get { return finishedSteps; }
		}

		/// <summary>
		/// Cancels the import process by making sure that the current import 
		/// object is aborted and every thing thereafter is halted.
		/// </summary>
		public void Cancel()
		{
			// Sets the flag read by the worker loop and asks every loaded object to stop its
			// current work.
			this.cancelled = true;
			foreach (ImportData obj in importObjects)
			{
				obj.Cancel();
			}
		}

		#endregion Properties

		#endregion IBackgroundTask Members

		#region IVerboseExportImport Members

		/// <summary>
		/// Write to the log file
		/// </summary>
		public void WriteLog(string message, DateTime time)
		{
			bool locked = false;
			string lockObject = logFileName;
			try
			{
				// Locks on the log file name string so concurrent callers do not interleave lines.
				// locked records whether Enter succeeded, so Exit runs only in that case.
				Monitor.Enter(lockObject, ref locked);

				// Verbose automation runs outside batch mode also echo each message to an
				// output-window category.
				if (this.entryPointType == EntryPointType.Automation && !Global.BatchMode && this.verbose)
				{
					NotificationManager.SendOutput(this, 30,
						new OutputEventArgs.OutputCategory(Global.GetString(typeof(ImportEngine), "Automation Logging")), message);
				}

				// The file is opened in append mode on each call. Each line is prefixed with the
				// long time and the managed thread id, and write failures are ignored.
				using (StreamWriter sw = new StreamWriter(logFileName, true))
				{
					// log the event.
					try
					{
						sw.Write("{0} Thread ({1}) ", time.ToLongTimeString(), Thread.CurrentThread.ManagedThreadId);
						sw.WriteLine(message);
					}
					catch
					{ }
				}
			}
			finally
			{
				if (locked)
				{
					Monitor.Exit(lockObject);
				}
			}
		}


		/// <summary>
		/// Gets or sets the full path for the log file.
		/// </summary>
		public String LogFileName
		{
			get { return logFileName; }
			set { logFileName = value; }
		}

		/// <summary>
		/// Deletes the given file if it exists; the overload below does the same for this engine's
		/// own log.
		/// </summary>
		public void DeleteLog(string logfile)
		{
			if (File.Exists(logfile)) File.Delete(logfile);
		}

		public void DeleteLog()
		{
			if (File.Exists(logFileName)) File.Delete(logFileName);
		}

		/// <summary>
		/// Gets whether the log had Error(s).
		/// </summary>
		public bool HadError
		{
			get { return hadError; }
		}

		/// <summary>
		/// Gets the exception raised during the import.
		/// </summary>
		public Exception ExportException
		{
			get { return exception; }
		}

		/// <summary>
		/// Gets or sets whether to write verbose messages.
		/// </summary>
		public bool Verbose
		{
			get { return verbose; }
			set { verbose = value; }
		}

		#endregion IVerboseExportImport Members

		public List<StatusObject> ImportedStatusList
		{
			// Returns the same list as StatusObjects.
			get { return importObjects; }
		}
	}
}
