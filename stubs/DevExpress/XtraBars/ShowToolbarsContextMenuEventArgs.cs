// Stand-in for DevExpress: raised before the menu that lists the toolbars opens.
using System;

namespace DevExpress.XtraBars
{
    public delegate void ShowToolbarsContextMenuEventHandler(object sender, ShowToolbarsContextMenuEventArgs e);

    public class ShowToolbarsContextMenuEventArgs : EventArgs
    {
        public ShowToolbarsContextMenuEventArgs(BarItemLinkCollection itemLinks) { ItemLinks = itemLinks; }

        public BarItemLinkCollection ItemLinks { get; }
    }
}
