// Stand-in for DevExpress: the items of a navigation bar.
using System.Collections.ObjectModel;

namespace DevExpress.XtraNavBar
{
    public class NavItemCollection : Collection<NavBarItem>
    {
        readonly NavBarControl owner;
        public NavItemCollection(NavBarControl owner) { this.owner = owner; }
        public NavBarItem Add() { var i = new NavBarItem(); Add(i); return i; }
        public void AddRange(NavBarItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, NavBarItem item) { item.NavBar = owner; base.InsertItem(index, item); }
    }
}
