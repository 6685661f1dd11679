/*
 * Hosts an embedded web browser as a document window of the main form, plus the static entry
 * points used to open pages, guides, release notes and history steps. Most static methods act on
 * the active document when it is a BrowserForm, or get one from GetBrowser, which reuses an open
 * browser other than the help browser or creates one. Navigation goes through FileName, which
 * hands the location to the BrowserControl. The control's LocationURLChanged event then updates
 * the location bar, handles the freeware registration page and records history, kept newest first
 * with historyIndex -1 meaning the newest entry is showing.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Threading;
using System.Net;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using System.Linq;
using Quest.Toad.ProjectManager;
using Settings = Quest.Toad.Settings.CoordinatedSettings;

namespace Quest.Toad.WebBrowser
{
	/// <summary>
	/// Summary description for BrowserForm.
	/// </summary>
	public sealed class BrowserForm : DocumentForm, IHistoryControl
	{
		private static BrowserForm CurrentBrowser
		{
			get { return Global.MainForm.ActiveDocument as BrowserForm; }
		}

		/// <summary>
		/// Picks the browser to use: first the active document if it is a browser not tagged
		/// "HelpBrowser". Failing that, the first such browser among the open documents, which is
		/// then activated. Failing that, a newly created browser added to the main form. Returns
		/// null if any of this throws, so callers that check for null then do nothing.
		/// </summary>
		private static BrowserForm GetBrowser()
		{
			try
			{
				BrowserForm browser = CurrentBrowser;
				if( browser != null && (string)browser.Tag == "HelpBrowser" )
				{
					browser = null;
				}

				if( browser == null )
				{
					foreach( DocumentForm form in Global.MainForm.Documents )
					{
						BrowserForm brwForm = form as BrowserForm;
						if( brwForm != null )
						{
							browser = brwForm;
							// Help browsers are skipped and the scan continues with the next
							// document.
							if( (string)browser.Tag == "HelpBrowser" )
							{
								browser = null;
							}
							else
							{
								Global.MainForm.ActiveDocument = browser;
								break;
							}
						}
					}
				}

				if( browser == null )
				{
					browser = new BrowserForm();
					Global.MainForm.AddDocument( browser );
				}

				return browser;
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Every BrowserForm gets this same identifier in the constructor.
		/// </summary>
		private const string BrowserGuid = "26279632-6E63-4b29-B1C8-518B6E4B4E55";

		private class HistoryItem
		{
			public string Location;
			public string Description;

			public HistoryItem( string location, string description )
			{
				this.Location = location;
				this.Description = description;
			}
		}

		/// <summary>
		/// Index into historyList of the entry reached through history navigation; -1 means no
		/// history step is active and the newest entry, at index 0, is the current page.
		/// </summary>
		private int historyIndex = -1;
		/// <summary>
		/// Newest entry first; each holds the URL and the control's text at the moment the URL
		/// changed.
		/// </summary>
		private List<HistoryItem> historyList = new List<HistoryItem>();

		private BrowserControl browserControl;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public BrowserForm()
		{
			//
			// Required for Windows Form Designer support
			//
			this.InitializeComponent();

			this.Guid = new Guid( BrowserGuid );

			//
			// Enable Find support
			//
			this.CanRefresh = true;
			CanFind = true;
			SupportsFiles = false;

			//
			// Register event
			//
			this.Activated += new EventHandler( BrowserForm_Activated );
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Copies the page URL into the shared location bar so it matches whichever browser is
		/// active; a null or empty URL leaves the bar unchanged.
		/// </summary>
		private void BrowserForm_Activated(object sender, EventArgs e)
		{
			if (this.browserControl.LocationURL != null && this.browserControl.LocationURL.Length > 0)
			{
				ActionBarLocation.Text = this.browserControl.LocationURL;
			}
		}

		public static void LoadDocument(string html)
		{
			BrowserForm browser = GetBrowser();
			if( browser != null )
				browser.browserControl.LoadDocument( html );
		}

		public static void ViewSource()
		{
			try
			{
				BrowserForm browser = CurrentBrowser;
				if( browser != null )
				{
					IOleCommandTarget target;
					object omissing = new object();
					Guid group = new Guid("ED016940-BD5B-11CF-BA4E-00C04FD70816");

					target = browser.browserControl.Browser.Document as IOleCommandTarget;
					if( target != null )
					{
						// Sends a command in the given command group straight to the page's
						// document through its OLE command target; a document without that
						// interface, or any exception, makes this do nothing.
						target.Exec( ref group, 2L, 0L, ref omissing, ref omissing );
					}
				}
			}
			catch
			{
			}
		}

		public static void GoBack()
		{
			try
			{
				BrowserForm browser = CurrentBrowser;
				if( browser != null )
				{
					browser.HistoryGoBackward();
				}
			}
			catch
			{
			}
		}

		public void CanBack( BarItem item )
		{
			item.Enabled = this.HistoryCanGoBack;
		}

		public static void GoForward()
		{
            var browserForm = CurrentBrowser;
            if (browserForm != null)
            {
                browserForm.HistoryGoForward();
			}
		}

		public void CanForward( BarItem item )
		{
			item.Enabled = this.HistoryCanGoForward;
		}

		public static void Stop()
		{
			try
			{
				BrowserForm browser = CurrentBrowser;
				if( browser != null )
				{
					browser.browserControl.Cancel();
				}
			}
			catch
			{
			}
		}

		public static void AddProjectManager()
		{
			BrowserForm browser = CurrentBrowser;
			if (browser != null)
			{
				try
				{
					// The Uri constructor throws for a null or malformed URL, which lands in the
					// catch and shows the message; a failure inside ProjectManagerControl.Add
					// shows the same message.
					Uri uri = new Uri(browser.browserControl.LocationURL);
					ProjectManagerControl.Add(uri, ((Control)browser.browserControl).Text);
				}
				catch
				{
					Quest.Toad.Gui.Confirmations.ConfirmationForm.Show(ConfirmationButtons.OK, Global.ApplicationTitle, "There is no URL provided to add to Project Manager");
					return;
				}
			}
		}

		public static void Open()
		{
			string location = ActionBarLocation.Text;
			Open( location );
		}

		public static void Open(string location)
		{
			TrlScheme scheme;

			try
			{
				// First we have to ensure that we can load this
				scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(location));
				// Locations whose scheme is handled by something other than the web scheme are
				// shown in the object viewer instead of a browser; a scheme lookup that throws
				// falls through to loading the location in a browser.
				if (scheme.GetType() != typeof(Quest.Toad.WebBrowser.WebTrlScheme))
				{
					ObjectViewerForm.ShowTrl(TrlScheme.CreateTrl(location));
					return;
				}

			}
			catch
			{
				// ignore any problems deriving the scheme and just do the default handling below...
			}

			BrowserForm browser = GetBrowser();
			if( browser != null )
				browser.FileName = location;
		}

		/// <summary>
		/// Unlike Open, always creates a fresh browser document rather than reusing one.
		/// </summary>
		public static void OpenNewBrowser()
		{
			BrowserForm browser = new BrowserForm();
			Global.MainForm.AddDocument(browser);
			browser.FileName = ActionBarLocation.Text;
		}

		public static void OpenNewBrowser(string location)
		{
			BrowserForm browser = new BrowserForm();
			Global.MainForm.AddDocument(browser);
			browser.FileName = location;
		}

		public static void OpenHomePage()
		{
			BrowserForm browser = GetBrowser();
			if (browser != null)
			{
				string location = Global.Settings.StartupLocation;
				// An unset startup location falls back to the online home page setting.
				if (string.IsNullOrEmpty(location))
					location = ToadSettings.ToadStudioOnlineURL;
				browser.FileName = location;
			}
		}

		public static void PingHomePage()
		{
			// Runs on a separate thread so the network request does not block the caller.
			Plugin.Plugin.CreateThread(new ThreadStart(PingHomePageThread)).Start();
		}

		private static void PingHomePageThread()
		{
			try
			{
				if (Internet.IsConnectedToInternet())
				{
					string url = ToadResolver.ResolveLink(ToadSettings.ToadStudioOnlineURL);
					BrowserForm browser = CurrentBrowser;
					if (browser != null)
					{
						// if the current browser is on the online homepage there's no need to ping
						if (string.Compare(browser.FileName, url, true) == 0)
							return;
					}

					// Any failure, including no connection or an HTTP error from GetResponse, is
					// swallowed by the catch below.
					WebRequest req = WebRequest.Create(url);
					WebResponse response = req.GetResponse();

					// This forces a redirect to resolve if there is one
					string test = response.ResponseUri.ToString();

					// Get rid of response so we don't keep a connection open
					response.Close();
				}
			}
			catch
			{
			}
		}

		public static void OpenAnalystUserGuide()
		{
			string dir = Global.ApplicationDirectory;
			BrowserForm browser = GetBrowser();
			browser.FileName = dir + @"\" + "ToadDataPoint_User_Guide.pdf";
		}

        public static void OpenAnalystFreewareUpgrade()
        {
            BrowserForm browser = GetBrowser();
            browser.FileName = "toad://toadwatsononlinefreeware/";
        }

		public static void OpenGettingStartedGuide()
		{
			BrowserForm browser = GetBrowser();
			// When neither check matches, GetBrowser has still activated or created a browser, but
			// no location is set.
			if (MapValidation.IsCloudsApp() == true)
			{
				browser.FileName = "toad://toadcloudgettingstarted/";
			}
            else if (MapValidation.IsAnalystsApp() == true)
            {
                browser.FileName = Global.ApplicationDirectory + @"\" + "ToadDataPoint_GettingStarted.pdf";
            }
        }

		/// <summary>
		/// This method chooses the right Release Notes link to use
		/// </summary>
		public static void OpenReleaseNotes()
		{
			BrowserForm browser = GetBrowser();
			// Checked in order: cloud app, then analyst app, then installed database platforms.
			// The first matching branch decides the link, and the cloud branch uses its beta link
			// whether or not the build is beta.
			if (MapValidation.IsCloudsApp() == true)
			{
				browser.FileName = "toad://toadtcdrnbeta/";
			}
            else if (MapValidation.IsAnalystsApp() == true)
            {
                if (Global.IsBeta)
                {
                    browser.FileName = "toad://toadwatsonrnbeta/";
                }
                else
                {
                    browser.FileName = "toad://toadwatsonrn/";
                }
            }
            else
            {
                // With all four of MySQL, SQL Server, DB2 and Oracle installed, the SQL Server
                // notes are chosen. Otherwise the first installed platform in the order MySQL, SQL
                // Server, Sybase, DB2, Oracle decides. For example, Sybase plus Oracle picks the
                // Sybase notes, and with no platform installed no location is set.
                if ((MapValidation.InstalledPlatforms.MySQLInstalled == true)
                    && (MapValidation.InstalledPlatforms.SQLServerInstalled == true)
                    && (MapValidation.InstalledPlatforms.DB2Installed == true)
                    && (MapValidation.InstalledPlatforms.OracleInstalled == true))
                {
                    if (Global.IsBeta)
                    {
                        browser.FileName = "toad://toadsqlserverrnbeta/";
                    }
                    else
                    {
                        browser.FileName = "toad://toadsqlserverrn/";
                    }
                }
                else
                {
                    if (MapValidation.InstalledPlatforms.MySQLInstalled == true)
                    {
                        if (Global.IsBeta)
                        {
                            browser.FileName = "toad://toadmysqlrnbeta/";
                        }
                        else
                        {
                            browser.FileName = "toad://toadmysqlrn/";
                        }
                    }
                    else if (MapValidation.InstalledPlatforms.SQLServerInstalled == true)
                    {
                        if (Global.IsBeta)
                        {
                            browser.FileName = "toad://toadsqlserverrnbeta/";
                        }
                        else
                        {
                            browser.FileName = "toad://toadsqlserverrn/";
                        }
                    }
                    else if (MapValidation.InstalledPlatforms.SybaseInstalled == true)
                    {
                        if (Global.IsBeta)
                        {
                            browser.FileName = "toad://toadsybasernbeta/";
                        }
                        else
                        {
                            browser.FileName = "toad://toadsybasern/";
                        }
                    }
                    else if (MapValidation.InstalledPlatforms.DB2Installed == true)
                    {
                        if (Global.IsBeta)
                        {
                            browser.FileName = "toad://toaddb2rnbeta/";
                        }
                        else
                        {
                            browser.FileName = "toad://toaddb2rn/";
                        }
                    }
                    else if (MapValidation.InstalledPlatforms.OracleInstalled == true)
                    {
                        if (Global.IsBeta)
                        {
                            browser.FileName = "toad://toadoraclernbeta/";
                        }
                        else
                        {
                            browser.FileName = "toad://toadoraclern/";
                        }
                    }
                }

            }
		}

		public static void OpenKnowledgeXpert()
		{
			if( Global.MainForm.Connection != null )
			{
				BrowserForm browser = GetBrowser();
				// Only Oracle and SqlServer connection types get a page; other types still bring
				// forward a browser but leave its location unchanged.
				if( Global.MainForm.Connection.Type.Equals( "Oracle" ) )
				{
					browser.FileName = "toad://knowledgexpertonlineoracle/";
				}

				if( Global.MainForm.Connection.Type.Equals( "SqlServer" ) )
				{
					browser.FileName = "toad://sqlserverpedia/";
				}
			}
		}

		public static void OpenKnowledgeXpertUpdate(DevExpress.XtraBars.BarItem item)
		{
			// Keeps the menu item in step with the active connection. It is visible with a
			// type-specific caption for Oracle or SqlServer, where SqlServer also gets the
			// Ctrl+Alt+P shortcut. It is hidden when there is no connection or the type is another
			// one.
			item.Enabled = true;
			if( Global.MainForm.Connection != null )
			{
				if( Global.MainForm.Connection.Type.Equals( "Oracle" ) || Global.MainForm.Connection.Type.Equals( "SqlServer" ) )
				{
					item.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
					if( Global.MainForm.Connection.Type.Equals( "Oracle" ) )
					{
						item.Caption = Global.GetString( typeof( BrowserForm ), "&Knowledge Xpert Online" );
					}
					if( Global.MainForm.Connection.Type.Equals( "SqlServer" ) )
					{
						item.Caption = Global.GetString( typeof( BrowserForm ), "SQLServer&Pedia" );
						item.ItemShortcut = new BarShortcut( Keys.P | Keys.Control | Keys.Alt );
					}
					return;
				}
			}
			item.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
		}

		public override string ModuleCaption()
		{
			return this.browserControl.Text;
		}

		/// <summary>
		/// Browser documents have no database connection; assignments are ignored and CanHandle
		/// reports false for every connection.
		/// </summary>
		public override IConnection Connection
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public override string DocumentCaption()
		{
			return this.browserControl.Text;
		}

		public override bool CanHandle(IConnection connection)
		{
			return false;
		}

		public override void UpdateStatus()
		{
			if( !string.IsNullOrEmpty( this.FileName ) )
			{
				try
				{
					Uri uri = new Uri( this.FileName );
					// Saving is allowed for any non-file URI and for file paths that are not
					// existing directories; for example, a file URI to an existing folder gives
					// false. A FileName that cannot be parsed as a URI also gives false.
					this.CanSaveFile = !uri.IsFile || !Directory.Exists( uri.LocalPath );
				}
				catch
				{
					this.CanSaveFile = false;
				}
			}
			else
			{
				this.CanSaveFile = false;
			}
		}

		public override bool CanRename
		{
			get
			{
				return false;
			}
		}

		public override void DoFileOpen(string file)
		{
			this.FileName = file;
		}

		public override void DoRefresh()
		{
			// Refresh2 takes its level as a by-reference object, hence the boxed local.
			object zero = (int)Quest.Toad.WebBrowser.RefreshConstants.REFRESH_COMPLETELY;
			this.browserControl.Browser.Refresh2(ref zero);
		}

		public override bool CanCut
		{
			get
			{
				return this.browserControl.CanCut;
			}
		}

		public override bool CanCopy
		{
			get
			{
				return this.browserControl.CanCopy;
			}
		}

		public override bool CanPaste
		{
			get
			{
				return this.browserControl.CanPaste;
			}
		}

		public override void DoPrint(bool prompt)
		{
			this.browserControl.DoPrint( prompt );
		}

		public override void DoPrintPreview()
		{
			this.browserControl.DoPrintPreview();
		}

		public override void DoFileSave(string file)
		{
			// The target file name is not passed on; the browser control handles the save itself.
			this.browserControl.DoFileSave();
		}

		public override PrintDocument GetPrintDocument()
		{
			return null;
		}

		public override void DoFind()
		{
			this.browserControl.DoFind();
		}

		public override void DoCut()
		{
			this.browserControl.DoCut();
		}

		public override void DoCopy()
		{
			this.browserControl.DoCopy();
		}

		public override void DoPaste()
		{
			this.browserControl.DoPaste();
		}

		/// <summary>
		/// The document's file name is the control's current URL. Setting it hands a new location
		/// to the control, and history is recorded when the control raises LocationURLChanged, not
		/// here.
		/// </summary>
		public override string FileName
		{
			get
			{
				return this.browserControl.LocationURL;
			}
			set
			{
				this.browserControl.LocationURL = value;
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Designer-generated layout; it also subscribes browserControl_LocationURLChanged, on
		/// which history and the location bar depend.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserForm));
			this.browserControl = new Quest.Toad.WebBrowser.BrowserControl();
			this.SuspendLayout();
			// 
			// browserControl
			// 
			resources.ApplyResources(this.browserControl, "browserControl");
			this.helpTopicProvider.SetHelpFile(this.browserControl, "");
			this.helpTopicProvider.SetHelpTopic(this.browserControl, "");
			this.browserControl.LocationURL = null;
			this.browserControl.Name = "browserControl";
			this.browserControl.LocationURLChanged += new System.EventHandler(this.browserControl_LocationURLChanged);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.browserControl);
			this.helpTopicProvider.SetHelpFile(this, "");
			this.helpTopicProvider.SetHelpTopic(this, "Web_Browser.htm");
			this.Name = "BrowserForm";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Handles every URL change of the control, and the location bar is refreshed only when
		/// this form is the active document. A URL equal to the entry at historyIndex is not added
		/// to history, and neither is a URL equal to the newest entry when historyIndex is -1. This
		/// keeps history navigation and reloads from adding duplicates.
		/// </summary>
		private void browserControl_LocationURLChanged(object sender, EventArgs e)
		{
			if (Global.MainForm.ActiveDocument == this)
			{
				BrowserForm_Activated(null, null);
			}
			// When expired freeware reaches the registration-end page, the product is marked
			// registered and disabled actions and automatic connections are restored. The
			// thank-you message is queued with BeginInvoke so it appears after this handler
			// returns.
			if ( MapValidation.ExpiredFreeware && this.browserControl.LocationURL == Global.Settings.RegistrationEnd )
			{
				Global.Settings.RegisteredFreeware = true;
				Quest.Toad.ActionManagement.UIActionEntry.EnableExpiredActions();
				Global.ConnHierarchy.StartAutoConnections();
				Global.BeginInvoke(new System.Action(() =>
				{
					ConfirmationForm.Show(Global.GetString(typeof(BrowserForm), "Thank you for registering. The application is now enabled for use again."));
				}));
			}
			if ( historyIndex >= 0 && historyIndex < historyList.Count )
			{
				if ( historyList[historyIndex].Location == this.browserControl.LocationURL )
				{
					return;
				}
			}
			else if ( historyList.Count > 0 && historyList[0].Location == this.browserControl.LocationURL )
			{
				return;
			}

			// Leaving a page reached by going back discards the newer entries before it. For
			// example, with [C, B, A] and historyIndex 2 showing A, loading D removes C and B,
			// then inserts D to give [D, A] with historyIndex -1.
			if ( historyIndex > 0 )
			{
				historyList.RemoveRange( 0, historyIndex );
			}

			historyList.Insert( 0, new HistoryItem( this.browserControl.LocationURL, this.browserControl.Text ) );
			historyIndex = -1;
		}

		#region IHistoryControl Members
		public bool HistoryCanGoBack
		{
			// At historyIndex -1 the newest entry is current, so any second entry allows going
			// back; at index i it needs an entry at i + 1.
			get { return historyIndex < historyList.Count - 1 && historyList.Count > 1; }
		}

		public bool HistoryCanGoForward
		{
			// Index 0 is already the newest entry, so only a positive index has anything newer.
			get { return historyIndex > 0; }
		}

		public void HistoryGoForward()
		{
			if( this.historyIndex > 0 )
			{
				this.HistoryIndex = this.historyIndex - 1;
			}
			else if( CurrentBrowser != this )
			{
				// When this form is not the active browser, the step is passed to the active
				// browser instead.
				BrowserForm.GoForward();
			}
		}

		public void HistoryGoBackward()
		{
			// From the newest page, the first step back goes to index 1, since index 0 is the page
			// already showing.
			if( this.historyIndex < 0 )
			{
				if( this.historyList.Count > 1 )
				{
					this.HistoryIndex = 1;
				}
				return;
			}

			if( this.historyIndex < this.historyList.Count - 1 )
			{
				this.HistoryIndex = this.historyIndex + 1;
			}
		}

		public bool HistoryHasList
		{
			get { return true; }
		}

		public ArrayList HistoryList
		{
			get
			{
				// Descriptions only, newest first, in the same order that HistoryIndex counts
				// them.
				ArrayList list = new ArrayList();
				foreach( HistoryItem item in historyList )
				{
					list.Add( item.Description );
				}

				return list;
			}
		}

		public int HistoryIndex
		{
			get { return historyIndex; }
			set
			{
				// Out-of-range values are ignored. If the control then raises LocationURLChanged,
				// the handler finds this URL at historyIndex and leaves the list unchanged.
				if( value < historyList.Count && value >= 0 )
				{
					historyIndex = value;
					browserControl.LocationURL = historyList[historyIndex].Location;
				}
			}
		}
		#endregion
	}
}
