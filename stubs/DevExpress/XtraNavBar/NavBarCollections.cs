// Stand-in for DevExpress: the groups, items and links of the navigation bar.
using System.Collections.ObjectModel;

namespace DevExpress.XtraNavBar
{
    public class NavGroupCollection : Collection<NavBarGroup>
    {
        readonly NavBarControl owner;
        public NavGroupCollection(NavBarControl owner) { this.owner = owner; }
        public NavBarGroup Add() { var g = new NavBarGroup(); Add(g); return g; }
        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }
        protected override void InsertItem(int index, NavBarGroup item) { item.NavBar = owner; base.InsertItem(index, item); owner.Relayout(); }
        protected override void RemoveItem(int index) { this[index].NavBar = null; base.RemoveItem(index); owner.Relayout(); }
        protected override void ClearItems() { base.ClearItems(); owner.Relayout(); }
    }

    public class NavItemCollection : Collection<NavBarItem>
    {
        readonly NavBarControl owner;
        public NavItemCollection(NavBarControl owner) { this.owner = owner; }
        public NavBarItem Add() { var i = new NavBarItem(); Add(i); return i; }
        public void AddRange(NavBarItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, NavBarItem item) { item.NavBar = owner; base.InsertItem(index, item); }
    }

    public class NavLinkCollection : Collection<NavBarItemLink>
    {
        readonly NavBarGroup owner;
        public NavLinkCollection(NavBarGroup owner) { this.owner = owner; }
        public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); Add(l); return l; }
        public void AddRange(NavBarItem[] items) { foreach (var i in items) Add(i); }
        /// <summary>Removes the item's links.</summary>
        public void Remove(NavBarItem item) { for (int i = Count - 1; i >= 0; i--) if (this[i].Item == item) RemoveAt(i); }
        protected override void InsertItem(int index, NavBarItemLink item) { item.Group = owner; base.InsertItem(index, item); owner.NavBar?.Relayout(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); owner.NavBar?.Relayout(); }
        protected override void ClearItems() { base.ClearItems(); owner.NavBar?.Relayout(); }
    }
}
