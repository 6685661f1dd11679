// Stand-in for Crystal Reports (CrystalDecisions.Windows.Forms): the viewer's navigation event and
// the kinds of its tool panel.
using System;

namespace CrystalDecisions.Windows.Forms
{
    public delegate void NavigateEventHandler(object source, NavigateEventArgs e);

    public class NavigateEventArgs : EventArgs
    {
        internal NavigateEventArgs(int newPageNumber)
        {
            NewPageNumber = newPageNumber;
        }

        public int NewPageNumber { get; private set; }
    }

    public enum ToolPanelViewType
    {
        None
    }
}
