// Stand-in for the Internet Explorer browser control host (AxSHDocVw). No browser engine is here:
// Navigate raises the control's events in order, keeps the address and shows it (with the text of
// a page on this machine, its tags left out), and a page that the code cancels in BeforeNavigate2
// is not "loaded".
using System;
using System.Windows.Forms;

namespace AxSHDocVw
{
    public class DWebBrowserEvents2_BeforeNavigate2Event
    {
        public object pDisp, uRL, flags, targetFrameName, postData, headers;
        public bool cancel;
    }

    public class DWebBrowserEvents2_NavigateComplete2Event
    {
        public object pDisp, uRL;
    }

    public class DWebBrowserEvents2_DocumentCompleteEvent
    {
        public object pDisp, uRL;
    }

    public class DWebBrowserEvents2_NavigateErrorEvent
    {
        public object pDisp, uRL, frame, statusCode;
        public bool cancel;
    }

    public class DWebBrowserEvents2_ProgressChangeEvent
    {
        public int progress, progressMax;
    }

    public class DWebBrowserEvents2_TitleChangeEvent
    {
        public string text;
    }

    public class DWebBrowserEvents2_StatusTextChangeEvent
    {
        public string text;
    }

    public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
    public delegate void DWebBrowserEvents2_NavigateComplete2EventHandler(object sender, DWebBrowserEvents2_NavigateComplete2Event e);
    public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
    public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);
    public delegate void DWebBrowserEvents2_ProgressChangeEventHandler(object sender, DWebBrowserEvents2_ProgressChangeEvent e);
    public delegate void DWebBrowserEvents2_TitleChangeEventHandler(object sender, DWebBrowserEvents2_TitleChangeEvent e);
    public delegate void DWebBrowserEvents2_StatusTextChangeEventHandler(object sender, DWebBrowserEvents2_StatusTextChangeEvent e);

    public class AxWebBrowser : Control, System.ComponentModel.ISupportInitialize
    {
        private readonly Label address = new Label { Dock = DockStyle.Top, AutoSize = false, Height = 20 };
        private readonly TextBox page = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public AxWebBrowser()
        {
            Controls.Add(page);
            Controls.Add(address);
        }

        public AxHost.State OcxState { get; set; }
        public bool Silent { get; set; }
        public string LocationURL { get; private set; }
        public SHDocVw.tagREADYSTATE ReadyState { get; private set; }
        /// <summary>
        /// Always null here, so code that reads the loaded page's document gets nothing; the real
        /// control returns the document of the loaded page.
        /// </summary>
        public object Document { get { return null; } }

        public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
        public event DWebBrowserEvents2_NavigateComplete2EventHandler NavigateComplete2;
        public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
        public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;
        public event DWebBrowserEvents2_ProgressChangeEventHandler ProgressChange;
        public event DWebBrowserEvents2_TitleChangeEventHandler TitleChange;
        public event DWebBrowserEvents2_StatusTextChangeEventHandler StatusTextChange;
        public event EventHandler DownloadBegin;
        public event EventHandler DownloadComplete;

        /// <summary>
        /// Runs the whole load before it returns and never raises NavigateError, even for a missing
        /// file. The real control loads in the background, raises these events later and reports
        /// failures through NavigateError.
        /// </summary>
        public void Navigate(string url, ref object flags, ref object targetFrameName, ref object postData, ref object headers)
        {
            var before = new DWebBrowserEvents2_BeforeNavigate2Event { uRL = url, flags = flags, targetFrameName = targetFrameName, postData = postData, headers = headers };
            BeforeNavigate2?.Invoke(this, before);
            if (before.cancel) return;
            ReadyState = SHDocVw.tagREADYSTATE.READYSTATE_LOADING;
            DownloadBegin?.Invoke(this, EventArgs.Empty);
            LocationURL = url;
            address.Text = url;
            page.Text = PageText(url);
            StatusTextChange?.Invoke(this, new DWebBrowserEvents2_StatusTextChangeEvent { text = url });
            ProgressChange?.Invoke(this, new DWebBrowserEvents2_ProgressChangeEvent { progress = 1, progressMax = 1 });
            NavigateComplete2?.Invoke(this, new DWebBrowserEvents2_NavigateComplete2Event { uRL = url });
            // The title is the address itself, not the page's title as in the real control.
            TitleChange?.Invoke(this, new DWebBrowserEvents2_TitleChangeEvent { text = url });
            DownloadComplete?.Invoke(this, EventArgs.Empty);
            ReadyState = SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE;
            DocumentComplete?.Invoke(this, new DWebBrowserEvents2_DocumentCompleteEvent { uRL = url });
        }

        /// <summary>The text of a page on this machine, a line a paragraph, its tags left out; empty for any other address.</summary>
        private static string PageText(string url)
        {
            string file = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            if (!System.IO.File.Exists(file)) return "";
            string text = System.Net.WebUtility.HtmlDecode(System.Text.RegularExpressions.Regex.Replace(System.IO.File.ReadAllText(file), "<[^>]*>", ""));
            return string.Join(Environment.NewLine, Array.FindAll(Array.ConvertAll(text.Split('\n'), l => l.Trim()), l => l.Length > 0));
        }

        /// <summary>Loads the current address again (level: normal, if expired or completely).</summary>
        public void Refresh2(ref object level)
        {
            // Goes through Navigate, so BeforeNavigate2 fires and a handler can cancel the
            // refresh; a refresh in the real control does not raise BeforeNavigate2.
            if (LocationURL == null) return;
            object none = null;
            Navigate(LocationURL, ref none, ref none, ref none, ref none);
        }

        public void Stop()
        {
            ReadyState = SHDocVw.tagREADYSTATE.READYSTATE_COMPLETE;
        }

        /// <summary>
        /// Does nothing for every command, so print, save-as and the rest have no effect here,
        /// while the real control carries them out.
        /// </summary>
        public void ExecWB(SHDocVw.OLECMDID command, SHDocVw.OLECMDEXECOPT option, ref object input, ref object output)
        {
        }

        public SHDocVw.OLECMDF QueryStatusWB(SHDocVw.OLECMDID command)
        {
            // Every command reports supported but never enabled, whatever the page; the real
            // control reports each command's own state.
            return SHDocVw.OLECMDF.OLECMDF_SUPPORTED;
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
