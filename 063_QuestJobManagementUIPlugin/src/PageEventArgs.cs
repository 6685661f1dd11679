/*
 * Carries the page and index sent with a PageClick event. The constructor sets both values, and
 * they can only be read afterwards.
 */
using System;
using System.Windows.Forms;

namespace Quest.JobManagement.UI.Plugin

{
    public class PageEventArgs : EventArgs
    {

        private IPage _page;
        public IPage Page
        {
            get { return _page; }
        }

        private int _Index;
        public int Index
        {
            get { return _Index; }
        }

        public PageEventArgs(IPage page, int index)
        {
            _page = page;
            _Index = index;
        }


    }
}
