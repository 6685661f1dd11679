// Stand-in for DevExpress: a link was added to a bar.
using System;

namespace DevExpress.XtraBars
{
    public delegate void LinkEventHandler(object sender, LinkEventArgs e);

    public class LinkEventArgs : EventArgs
    {
        public LinkEventArgs(BarItemLink link) { Link = link; }

        public BarItemLink Link { get; }
    }
}
