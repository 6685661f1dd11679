// Stand-in for DevExpress: the link under the mouse changed.
using System;

namespace DevExpress.XtraBars
{
    public delegate void HighlightedLinkChangedEventHandler(object sender, HighlightedLinkChangedEventArgs e);

    public class HighlightedLinkChangedEventArgs : EventArgs
    {
        public HighlightedLinkChangedEventArgs(BarItemLink link, BarItemLink prevLink) { Link = link; PrevLink = prevLink; }

        public BarItemLink Link { get; }
        public BarItemLink PrevLink { get; }
    }
}
