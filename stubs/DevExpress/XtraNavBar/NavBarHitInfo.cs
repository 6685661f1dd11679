// Stand-in for DevExpress: what lies at a point of the navigation bar.
using System.Drawing;

namespace DevExpress.XtraNavBar
{
    public class NavBarHitInfo
    {
        public NavBarHitInfo(NavBarControl navBar, Point point, NavBarGroup group, NavBarItemLink link, bool inGroupCaption)
        {
            NavBar = navBar; HitPoint = point; Group = group; Link = link; InGroupCaption = inGroupCaption;
        }

        public NavBarControl NavBar { get; }
        public Point HitPoint { get; }
        public NavBarGroup Group { get; }
        public NavBarItemLink Link { get; }
        public bool InGroup => Group != null;
        public bool InLink => Link != null;
        public bool InGroupCaption { get; }
    }
}
