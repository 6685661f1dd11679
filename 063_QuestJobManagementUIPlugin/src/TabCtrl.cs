/*
 * User control that wraps one tab control and exposes it through ITabControl. Pages are added as
 * Page objects, so each tab's name and caption are the same string. Selecting a tab raises
 * PageClick with that page, before the selection completes.
 */
namespace Quest.JobManagement.UI.Plugin
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Quest.JobManagement.UI.TaskScheduler;
    using DevExpress.XtraTab;


    public class TabCtrl : DevExpress.XtraEditors.XtraUserControl, ITabControl
    {
        private DevExpress.XtraTab.XtraTabControl tcMain;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public TabCtrl()
        {
            InitializeComponent();

            tcMain.Selecting += new TabPageCancelEventHandler(tcMain_Selecting);
        }

        /// <summary>
        /// Turns the tab control's Selecting event into PageClick; a page that is not a Page
        /// arrives as null inside the event args.
        /// </summary>
        void tcMain_Selecting(object sender, TabPageCancelEventArgs e)
        {
            if (e.Page != null)
            {
                OnPageClick(new PageEventArgs(e.Page as Page));
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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
            this.tcMain = new DevExpress.XtraTab.XtraTabControl();
            this.SuspendLayout();
            // 
            // tcMain
            // 
            this.tcMain.Dock = DockStyle.Fill;
            this.tcMain.Size = new System.Drawing.Size(66, 18);
            this.tcMain.Location = new System.Drawing.Point(0, 0);
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedTabPageIndex = 0;
            this.tcMain.Size = new System.Drawing.Size(416, 256);
            this.tcMain.TabIndex = 1;
            this.Controls.Add(this.tcMain);
            // 
            // TabCtrl
            // 
            this.Name = "TabCtrl";
            this.Size = new System.Drawing.Size(416, 256);
            this.ResumeLayout(false);
        }
        #endregion
        /// <summary>
        /// Creates the page with the given name as its caption, adds it at the end, and returns it
        /// as IPage.
        /// </summary>
        public IPage AddTab(string strName)
        {
            Page p = new Page(strName);
            tcMain.TabPages.Add(p);
            return p;
        }

        /// <summary>
        /// Removes the first tab whose caption matches exactly, case included; the break stops the
        /// loop before it goes on over a collection it has just changed.
        /// </summary>
        public void RemoveTab(string strName)
        {
            foreach (XtraTabPage p in tcMain.TabPages)
            {
                if (string.Compare(p.Text, strName) == 0)
                {
                    tcMain.TabPages.Remove(p);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the control itself, so callers can place it in their own layouts.
        /// </summary>
        public Control Ctrl
        {
            get
            {
                return (this);
            }
        }

        /// <summary>
        /// Null when no tab is selected or the selected tab is not a Page.
        /// </summary>
        public IPage SelectedPage
        {
            get
            {
              return tcMain.SelectedTabPage as Page ;
            }
        }

        /// <summary>
        /// Compares against each tab's Name through the base tab type and does not stop at a match,
        /// so the last matching tab ends up selected.
        /// </summary>
        public void SelectPage(string PageName)
        {
             for (int j = 0; j < tcMain.TabPages.Count; j++)
              {
                  if (tcMain.TabPages[j].Name == PageName)
                  {
                      tcMain.SelectedTabPage = tcMain.TabPages[j];
                      tcMain.TabPages[j].Select();
                  }
            }
        }

        /// <summary>
        /// Raised from the Selecting handler with the page about to be shown.
        /// </summary>
        public event PageClickEventHandler PageClick;

        protected void OnPageClick(PageEventArgs e)
        {
            if (this.PageClick != null)
            {
                this.PageClick(this, e);
            }
        }
    }

    /// <summary>
    /// Carries the page involved in a PageClick; the field is read-only after construction.
    /// </summary>
    public class PageEventArgs : System.EventArgs
    {
        public readonly IPage m_page;
        public PageEventArgs(IPage page)
        {
            m_page = page;
        }
    }
}
