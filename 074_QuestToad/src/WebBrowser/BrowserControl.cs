/*
 * Hosts an ActiveX web browser inside a Toad user control and sends its navigation through Toad's
 * own link schemes. Setting LocationURL, either directly or through the temporary HTML file that
 * LoadDocument writes, starts navigation. BeforeNavigate2 then catches toad, action and other
 * non-web schemes before the browser loads them. Download begin and complete events keep a count
 * that decides how long a BackgroundProcess lives, and that process reads progress back through
 * the IBackgroundTask members. DocumentComplete publishes the settled URL through
 * LocationURLChanged, and the Do and Can members pass editing, printing and saving commands on to
 * the browser.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using DevExpress.XtraBars;
using SHDocVw;
using AxSHDocVw;
using Quest.Toad.Controls;
using Quest.Toad.Trl;
using Quest.Toad.Gui;
using Quest.Toad.ActionManagement;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Util;
using Quest.Toad.Util.Extensions;
using Quest.Toad.Exceptions;
using Quest.Toad.Processing;
using Quest.Toad.Help;
using Quest.Toad.Map;

namespace Quest.Toad.WebBrowser
{
	public sealed class BrowserControl : BaseUserControl, IBackgroundTask
	{
		/// <summary>
		/// Key into the control's Events list for ActionComplete, which is raised when an action
		/// link is followed.
		/// </summary>
		private static readonly object actionCompleteEvent = new object();
		
		private AxWebBrowser browser;
		/// <summary>
		/// URL seen at the last DocumentComplete; it filters out repeated completions for the same
		/// address.
		/// </summary>
		private String lastLocationURL;
		private String locationURL;
		/// <summary>
		/// Progress range of the current download, reported as TotalSteps and FinishedSteps.
		/// </summary>
		private int maxSize;
		private int currentSize;
		private BackgroundProcess process;
		/// <summary>
		/// Number of downloads that have begun but not finished; the background process is disposed
		/// when it falls back to zero.
		/// </summary>
		private int downloads;
		/// <summary>
		/// Path of the HTML file written by LoadDocument, deleted when another location is set or
		/// the control is disposed.
		/// </summary>
		private String tempFile;
		private static readonly Object locationURLChangedEvent = new Object();
		
		public event EventHandler ActionComplete
		{
			add{Events.AddHandler(actionCompleteEvent, value);}
			remove {Events.RemoveHandler(actionCompleteEvent, value);}
		}
		
		private System.ComponentModel.Container components = null;
		
		public BrowserControl()
		{
			InitializeComponent();
			
			browser.Silent = true;
			Text = Global.GetString(typeof(BrowserControl), "Browser");
			browser.BeforeNavigate2 += new AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2EventHandler(this.browser_BeforeNavigate2);
			browser.StatusTextChange += new AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEventHandler(browser_StatusTextChange);
		}
		
		protected override void Dispose(bool disposing)
		{
			ClearTempFile();
			if (browser != null)
			{
				// Reads AxHost's non-public oleSite field by reflection so that its finalizer can
				// be suppressed; the lookup gives null where the field does not exist.
				FieldInfo data = typeof(AxHost).GetField("oleSite",
								 BindingFlags.Instance | BindingFlags.NonPublic);
				// Mono's AxHost has no OLE site field (the control is not hosted there).
				if (data != null && browser is AxHost)
				{
					GC.SuppressFinalize(data.GetValue(browser));
				}
			}
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			if (process != null)
			{
				process.Dispose();
				process = null;
			}
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserControl));
			this.browser = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.browser)).BeginInit();
			this.SuspendLayout();
			// 
			// browser
			// 
			resources.ApplyResources(this.browser, "browser");
			helpTopicProvider.SetHelpFile(this.browser, "");
			helpTopicProvider.SetHelpTopic(this.browser, "");
			this.browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("browser.OcxState")));
			this.browser.ProgressChange += new AxSHDocVw.DWebBrowserEvents2_ProgressChangeEventHandler(this.browser_ProgressChange);
			this.browser.TitleChange += new AxSHDocVw.DWebBrowserEvents2_TitleChangeEventHandler(this.browser_TitleChange);
			this.browser.NavigateError += new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(this.browser_NavigateError);
			this.browser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(this.browser_DocumentComplete);
			this.browser.DownloadComplete += new EventHandler(this.browser_DownloadComplete);
			this.browser.DownloadBegin += new EventHandler(this.browser_DownloadBegin);
			
			// 
			// BrowserControl
			// 
			this.Controls.Add(this.browser);
			helpTopicProvider.SetHelpFile(this, "");
			helpTopicProvider.SetHelpTopic(this, "");
			this.Name = "BrowserControl";
			resources.ApplyResources(this, "$this");
			((System.ComponentModel.ISupportInitialize)(this.browser)).EndInit();
			this.ResumeLayout(false);
		}
		
		public AxSHDocVw.AxWebBrowser Browser
		{
			get
			{
				return browser;
			}
		}
		
		public String LocationURL
		{
			get
			{
				return locationURL;
			}
			set
			{
				// Leaves the temp file alone when navigating to it, as LoadDocument does, and
				// deletes it for any other URL.
				if (tempFile != value)
					ClearTempFile();
				
				Text = Global.GetString(typeof(BrowserControl), "Web Page");
				// A new navigation drops the progress tracking of the previous one and resets the
				// download count.
				if (process != null)
				{
					process.Dispose();
					process = null;
					downloads = 0;
				}
				
				object Nothing = Type.Missing;
				
				locationURL = value;
				if (!String.IsNullOrEmpty(locationURL))
				{
					// Subscribed per navigation; the handler removes itself after its first call.
					browser.NavigateComplete2 += new AxSHDocVw.DWebBrowserEvents2_NavigateComplete2EventHandler(browser_NavigateComplete2);
					// A page on this machine (a help page, ShowHtml's file) needs no internet.
					if (Internet.IsConnectedToInternet() || locationURL.StartsWith("file://") || File.Exists(locationURL))
						browser.Navigate(value, ref Nothing, ref Nothing, ref Nothing, ref Nothing);
				}
			}
		}
		
		public void LoadDocument(String html)
		{
			ClearTempFile();
			// The file gets an .html extension so the browser renders it as a page.
			tempFile = Path.GetTempFileName() + ".html";
			File.WriteAllText(tempFile, html);
			LocationURL = tempFile;
		}
		
		private void ClearTempFile()
		{
			if (tempFile != null)
				try
				{
                    File.Delete(tempFile);
                }
				catch (IOException) {}
		}
		
        void browser_NavigateComplete2(object sender, DWebBrowserEvents2_NavigateComplete2Event e)
		{
			// Unsubscribing first means the toolbars are hidden only once, after the first
			// navigation completes.
			browser.NavigateComplete2 -= browser_NavigateComplete2;
			Object Nothing = Type.Missing;
			try
			{
				browser.ExecWB(OLECMDID.OLECMDID_HIDETOOLBARS, OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref Nothing, ref Nothing);
			}
			catch {}
		}
		
		public event EventHandler LocationURLChanged
		{
			add{Events.AddHandler(locationURLChangedEvent, value);}
			remove {Events.RemoveHandler(locationURLChangedEvent, value);}
		}
		
		#region IBackgroundTask Members
		public String Description
		{
			get
			{
				String result = "";
				try
				{
					// Any failure while reading the browser's URL leaves the description empty.
					result = Global.GetString(typeof(BrowserControl), "Loading {0}", browser.LocationURL);
				}
				catch
				{
				}
				return result;
			}
		}
		
		public bool CanCancel
		{
			get{return true;}
		}
		
		public int TotalSteps
		{
			get{return maxSize;}
		}
		
		public bool Processing
		{
			get{return true;}
		}
		
		public int FinishedSteps
		{
			get{return currentSize;}
		}
		
		/// <summary>
		/// Stops the browser, ignoring any COM error, and then ends progress tracking exactly as a
		/// navigation error would.
		/// </summary>
		public void Cancel()
		{
			try
			{
				browser.Stop();
			}
			catch {}
			if (process != null)
			{
				process.Dispose();
				process = null;
				downloads = 0;
			}
		}
		#endregion
		
		/// <summary>
		/// One background process is shared by overlapping downloads; each new download resets the
		/// progress range.
		/// </summary>
		private void browser_DownloadBegin(object sender, EventArgs e)
		{
			if (process == null)
				process = new BackgroundProcess(this);
			maxSize = 0;
			currentSize = 0;
			downloads++;
		}
		
		private void browser_ProgressChange(object sender, AxSHDocVw.DWebBrowserEvents2_ProgressChangeEvent e)
		{
			// handle flicker problem: use last size value if
			// the new value is not complete
			if ((e.progressMax >= 0) && (e.progress >= 0) &&
				(e.progressMax >= e.progress))
			{
				maxSize = e.progressMax;
				currentSize = e.progress;
			}
		}
		
		private void browser_TitleChange(object sender, DWebBrowserEvents2_TitleChangeEvent e)
		{
			Text = e.text;
			
			// Set the document form caption
			if (Parent is DocumentForm)
				Global.MainForm.UpdateEditControlCaption((DocumentForm)Parent);
		}
		
		/// <summary>
		/// Two begins followed by one completion leave downloads at 1, so the process stays open
		/// until the second completion arrives.
		/// </summary>
		private void browser_DownloadComplete(object sender, EventArgs e)
		{
			if (process != null)
			{
				downloads--;
				if (downloads <= 0)
				{
					process.Dispose();
					process = null;
				}
			}
		}
		
		private void browser_NavigateError(object sender, DWebBrowserEvents2_NavigateErrorEvent e)
		{
			if (process != null)
			{
				process.Dispose();
				process = null;
				downloads = 0;
			}
		}
		
		/// <summary>
		/// Parsing errors (ArgumentException) from the scheme checks fall through to ordinary
		/// navigation and location tracking.
		/// </summary>
		private void browser_BeforeNavigate2(object sender, AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2Event e)
		{
			String url = e.uRL.ToString();
			try
			{
				String scheme = TrlParser.GetScheme(url);
				if (scheme == "toad") // Special URL format for TRLs
				{
					// A toad link is resolved to a real URL, the original navigation is cancelled,
					// and the resolved URL is navigated to instead.
					url = ToadResolver.ResolveLink(url);
					if (TrlParser.GetScheme(url) == "toad") // Prevent recursive calls to toad scheme!
						throw new BaseException("Circular reference to toad scheme (" + e.uRL + " to " + url + ")");
					e.cancel = true;
					LocationURL = url;
					return;
				}
				else if (scheme == "action")
				{
					EventHandler handler = (EventHandler)Events[actionCompleteEvent];
					if (handler != null)
						handler(this, null);
					
					// The TRL's HostPort is matched against the action's module name and its Type
					// against the action ID.
					TrlParser trl = new TrlParser(url);
					// The first bar item whose action matches and whose first link is enabled and
					// visible is clicked, so the action runs through the normal UI path.
					foreach (BarItem item in Global.MainForm.BarManager.Items)
					{
						UIActionEntry uientry = UIActionEntry.GetUIActionEntry(item);
						if (uientry != null)
						{
							ActionEntry entry = uientry.InvocationPoint.Action;
							if ((entry.ActionID == trl.Type) && (entry.Module.Name == trl.HostPort) &&
							    (item.Links.Count > 0) && item.Enabled && item.Links[0].Enabled && item.Links[0].Visible)
							{
								UIActionEntry.Invoke(Global.MainForm.BarManager, new ItemClickEventArgs(item, item.Links[0]));
								e.cancel = true;
								return;
							}
						}
					}
					// With no matching bar item, the action is looked up by the name
					// "HostPort.Type" and invoked directly.
					ActionEntry action = ActionManager.GetActionByName(trl.HostPort + "." + trl.Type);
					if (action != null)
					{
						if (handler != null)
							handler(this, null);
						action.Invoker.Invoke(action);
					}
					e.cancel = true;
					return;
				}
				else
				{
					// Schemes whose handler is not the web handler open in the object viewer
					// rather than in the browser.
					TrlScheme schemehandler = TrlScheme.SchemeHandler(scheme);
					if (schemehandler.GetType() != typeof(WebTrlScheme))
					{
						e.cancel = true;
						ObjectViewerForm.ShowTrl(TrlScheme.CreateTrl(url));
						return;
					}
				}
			}
			catch (ArgumentException) {}
			
			// The location is tracked only while the browser is loading or complete.
			if ((browser.ReadyState == tagREADYSTATE.READYSTATE_COMPLETE) ||
				(browser.ReadyState == tagREADYSTATE.READYSTATE_LOADING))
			{
				// Update the location url only if the target frame is the
				// top level frame.
				if (e.targetFrameName == null)
					locationURL = e.uRL.ToString();
				else if (e.targetFrameName.ToString() == "bsscright") // Transform help Urls
				{
					// The help path prefix is compared case-insensitively and stripped. For
					// example, with a help path of C:\HELP\ and a URL of c:\help\a.htm, TopicPath
					// receives "a.htm".
					String helppath = HelpSystem.HelpPath.ToUpper();
					if (url.ToUpper().StartsWith(helppath))
						locationURL = HelpSystem.TopicPath(url.Substring(helppath.Length));
				}
			}
		}
		
		private void browser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			// Listeners are notified only when the browser's URL differs from the last one
			// recorded.
			if (lastLocationURL != browser.LocationURL)
			{ // When doing a document selection in the browser, the event window is called once for each line in the selection!
				locationURL = browser.LocationURL;
				lastLocationURL = browser.LocationURL;
				
				EventHandler handler = (EventHandler)Events[locationURLChangedEvent];
				if (handler != null)
					handler(this, null);
				
				// In the analysts app, reaching one of the landing pages closes the hosting form.
				if (MapValidation.IsAnalystsApp())
				{
					if (locationURL.Contains("analyst_comm_landing.htm") ||
					    locationURL.Contains("analyst_beta_landing.htm") ||
					    locationURL.Contains("analyst_trial_landing.htm"))
					{
						(Parent as BrowserForm).Close();
					}
				}
			}
		}
		
		private void browser_StatusTextChange(object sender, AxSHDocVw.DWebBrowserEvents2_StatusTextChangeEvent e)
		{
			Global.ShowStatusMessage(e.text);
		}
		
		/// <summary>
		/// Shows the browser's Save As dialog for the current page.
		/// </summary>
		public void DoFileSave()
		{
			object NoParam = new object();
			OLECMDEXECOPT Param = OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER;
			Browser.ExecWB(OLECMDID.OLECMDID_SAVEAS, Param, ref NoParam, ref NoParam);
		}
		
		/// <summary>
		/// Gives false once the control is disposing or disposed; otherwise it tests the ENABLED
		/// bit that the browser reports for cut.
		/// </summary>
		public bool CanCut
		{
			get
			{
				bool result = false;
				if (this.IsNotDisposingOrDisposed())
				{
					OLECMDF CutStatus = Browser.QueryStatusWB(OLECMDID.OLECMDID_CUT);
					if ((CutStatus & OLECMDF.OLECMDF_ENABLED) == OLECMDF.OLECMDF_ENABLED)
						result = true;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Same test as CanCut, applied to copy.
		/// </summary>
		public bool CanCopy
		{
			get
			{
				bool result = false;
				if (this.IsNotDisposingOrDisposed())
				{
					OLECMDF CopyStatus = Browser.QueryStatusWB(OLECMDID.OLECMDID_COPY);
					if ((CopyStatus & OLECMDF.OLECMDF_ENABLED) == OLECMDF.OLECMDF_ENABLED)
						result = true;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Same test as CanCut, applied to paste.
		/// </summary>
		public bool CanPaste
		{
			get
			{
				bool result = false;
				if (this.IsNotDisposingOrDisposed())
				{
					OLECMDF PasteStatus = Browser.QueryStatusWB(OLECMDID.OLECMDID_PASTE);
					if ((PasteStatus & OLECMDF.OLECMDF_ENABLED) == OLECMDF.OLECMDF_ENABLED)
						result = true;
				}
				return result;
			}
		}
		
		/// <summary>
		/// The prompt argument chooses between showing the print dialog and printing directly.
		/// </summary>
		public void DoPrint(bool prompt)
		{
			object NoParam = new object();
			OLECMDEXECOPT Param = prompt ? OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER : OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER;
			Browser.ExecWB(OLECMDID.OLECMDID_PRINT, Param, ref NoParam, ref NoParam);
		}

		/// <summary>
		/// Opens the browser's print preview for the current page.
		/// </summary>
		public void DoPrintPreview()
		{
			object NoParam = new object();
			OLECMDEXECOPT Param = OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER;
			Browser.ExecWB(OLECMDID.OLECMDID_PRINTPREVIEW, Param, ref NoParam, ref NoParam);
		}
		
		/// <summary>
		/// Sends the command to the loaded document through IOleCommandTarget and does nothing when
		/// the document does not support that interface.
		/// </summary>
		public void DoFind()
		{
			IOleCommandTarget Target;
			object NoParam = new object();
			Guid CommandGroup = new Guid("ED016940-BD5B-11CF-BA4E-00C04FD70816");
			Target = Browser.Document as IOleCommandTarget;
			if (Target != null)
				Target.Exec(ref CommandGroup, 0x01, 0, ref NoParam, ref NoParam);
		}
		
		/// <summary>
		/// Cut, copy and paste run without prompting the user; callers can check CanCut, CanCopy
		/// and CanPaste first.
		/// </summary>
		public void DoCut()
		{
			object NoParam = new object();
			Browser.ExecWB(OLECMDID.OLECMDID_CUT, OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref NoParam, ref NoParam);
		}
		
		public void DoCopy()
		{
			object NoParam = new object();
			Browser.ExecWB(OLECMDID.OLECMDID_COPY, OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref NoParam, ref NoParam);
		}
		
		public void DoPaste()
		{
			object NoParam = new object();
			Browser.ExecWB(OLECMDID.OLECMDID_PASTE, OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref NoParam, ref NoParam);
		}
	}
}
