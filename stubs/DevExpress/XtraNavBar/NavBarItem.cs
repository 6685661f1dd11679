// Stand-in for DevExpress: an item of the navigation bar; groups show it through links.
using System.Drawing;

namespace DevExpress.XtraNavBar
{
    public class NavBarItem : System.ComponentModel.Component
    {
        public NavBarItem() { }
        public NavBarItem(string caption) { Caption = caption; }

        public string Caption { get; set; } = "";
        public string Name { get; set; }
        public string Hint { get; set; }
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public int SmallImageIndex { get; set; } = -1;
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public NavBarControl NavBar { get; internal set; }

        public event NavBarLinkEventHandler LinkClicked;
        public event NavBarLinkEventHandler LinkPressed;

        internal void RaiseLinkClicked(NavBarItemLink link) => LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link));
        internal void RaiseLinkPressed(NavBarItemLink link) => LinkPressed?.Invoke(this, new NavBarLinkEventArgs(link));
    }
}
