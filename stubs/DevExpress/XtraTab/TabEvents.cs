// Stand-in for DevExpress: the events of the tab control and their arguments.
using System;

namespace DevExpress.XtraTab
{
    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

    public class TabPageCancelEventArgs : System.ComponentModel.CancelEventArgs
    {
        public TabPageCancelEventArgs(XtraTabPage page, bool cancel) : base(cancel) { Page = page; }
        public TabPageCancelEventArgs(XtraTabPage page, int pageIndex, bool cancel, System.Windows.Forms.TabControlAction action) : base(cancel)
        {
            Page = page; PageIndex = pageIndex; Action = (TabPageChangeAction)(int)action;
        }
        public int PageIndex { get; }
        public XtraTabPage Page { get; }
        public TabPageChangeAction Action { get; set; }
    }
    public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);

    public class TabPageChangingEventArgs : TabPageCancelEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(page, false) { PrevPage = prevPage; }
        public XtraTabPage PrevPage { get; }
    }
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);

    public class PageEventArgs : EventArgs
    {
        public PageEventArgs(XtraTabPage page) { Page = page; }
        public XtraTabPage Page { get; }
    }
    public delegate void PageEventHandler(object sender, PageEventArgs e);

    public class ClosePageButtonEventArgs : EventArgs
    {
        public ClosePageButtonEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; }
        public XtraTabPage Page { get; }
    }
}
