// Stand-in for DevExpress: a click on a data navigator button; a handler that does the work sets Handled.
using System;

namespace DevExpress.XtraEditors
{
    public class NavigatorButtonClickEventArgs : EventArgs
    {
        public NavigatorButtonClickEventArgs(NavigatorButton button) { Button = button; }

        public NavigatorButton Button { get; }
        public bool Handled { get; set; }
    }

    public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);
}
