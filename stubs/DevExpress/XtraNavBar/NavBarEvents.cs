// Stand-in for DevExpress: the events of the navigation bar and their arguments.
using System;

namespace DevExpress.XtraNavBar
{
    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; }
    }
    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; }
    }
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);
}
