// Stand-in for DevExpress: an item as one group shows it.
namespace DevExpress.XtraNavBar
{
    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }

        public NavBarItem Item { get; }
        public NavBarGroup Group { get; internal set; }
        public string Caption => Item.Caption;
        public bool Visible => Item.Visible;
        public bool Enabled => Item.Enabled;
        public NavBarControl NavBar => Group?.NavBar;
    }
}
